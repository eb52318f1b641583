/*
 * Creates pin objects on the board and recomputes the numbers that depend on which pins are owned
 * and which container holds them. Awake caches the sibling components on the "Scripts" object, the
 * board containers and the prefabs. Start then runs a per-frame coroutine that, while auto spawn
 * is on, fills a timer bar and calls SpawnBall each time it passes its maximum. SpawnBall copies
 * static table data for one pin ID into a new PinInformation, places the object, adds it to
 * main.OwnedList and refreshes the occupied count. UpdatePinsStats recomputes every damage pin
 * through CalcularPinStats and then refreshes the support-derived public fields that other
 * components read.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;
using PlayFab;
using PlayFab.ClientModels;
using System.Linq;
using System;

/// <summary>
/// The public multiplier fields start at neutral values (1 for factors, 0 for additive bonuses) and
/// change only when UpdatePinsStats or one of the Get* methods rescans the containers, so they can
/// lag behind the board until one of those runs.
/// </summary>
public class SpawnBalls : MonoBehaviour
{
    //TABLE SCRIPTS
    private Main main;
    /// <summary>
    /// The component references below are filled once in Awake from the "Scripts" object and stay
    /// null until Awake has run.
    /// </summary>
    private StaticDataBase sdb;
    private ButtonsFunctions buttons;
    private PlayFabConnect p;
    private Levels l;
    private FormationsLogic fLogic;
    private CollecionLogic cLogic;
    private TuningLogic tLogic;
    private DPSmaths dps;
    private BigNumbers bn;
    private Season season;
    private DeriumShop der;
    private Valentines val;
    private AchievementManager ach;
    private Trophies trop;
    private TutorialManager tut;

    [HideInInspector]
    public int MAX_PINS;
    /// <summary>
    /// Loaded from Resources in Awake; SpawnBall instantiates one copy per pin under container.
    /// </summary>
    private GameObject PinPrefab;
    private GameObject supCharge;
    private GameObject rdyBar1;
    [HideInInspector]
    public GameObject explosion;
    [HideInInspector]
    public GameObject container;
    [HideInInspector]
    public GameObject effectsContainer;
    [HideInInspector]
    public GameObject effectsContainerFondo;
    [HideInInspector]
    public GameObject shiny;
    [HideInInspector]
    public GameObject spn;
    [HideInInspector]
    public GameObject spnCrit;
    [HideInInspector]
    public GameObject activeBolasContainer;
    [HideInInspector]
    public GameObject deadBolasContainer;
    [HideInInspector]
    public GameObject supBolasContainer;
    [HideInInspector]
    public GameObject arrastrandoContainer;
    /// <summary>
    /// Indexed by the IMG field of the static pin row in SpawnBall, so it needs an entry for every
    /// IMG value used in sdb.PinsList.
    /// </summary>
    public Sprite[] PinsImages;
    //POS STUFF
    [HideInInspector]
    public float containerX;
    [HideInInspector]
    public float containerY;
    //not yet in use
    private float startY;

    //spawn bar
    public Image barSpawn;
    public Text tSpawn;

    //SPAWNDROPBUTTONS
    public GameObject dropButton;

    //FORTUNE RATIO
    [HideInInspector]
    public float containerX1;
    [HideInInspector]
    public float containerX2;
    [HideInInspector]
    public float containerY1;
    [HideInInspector]
    public float containerY2;
    /// <summary>
    /// Number of owned pins whose OCUPA flag is set, refreshed by GetPinsOcupados; pLibres is
    /// MAX_PINS minus this and goes negative if capacity drops below the count.
    /// </summary>
    public int pOcupados;
    public int pLibres;
    public Text pinsAcoupadosText;
    /// <summary>
    /// Margin kept between a randomly placed pin and the edges of the spawn area in RandomPos.
    /// </summary>
    private float ballRadius = 25f;
    private float spawnCD = 10f;
    //AUTO SPAWN OPTION
    private bool baseAutoPin = true;
    //Extra Stats
    //Base Spawner
    private float baseSpawnCurr = 0f;
    /// <summary>
    /// Threshold for baseSpawnCurr, which grows by Time.deltaTime, so at a time scale of 1 the auto
    /// spawner fires roughly every 600 seconds.
    /// </summary>
    private float baseSpawnMax = 600f;
    //Base Spawner UI
    public Image baseAutoImage;
    public Text baseAutoText;
    //charges
    public Text autoText;
    //Auto Spawn Sprites
    public Sprite[] autoPinSprites;
    public Image autoPinImg;

    [HideInInspector]
    public double SCAN = 1;
    [HideInInspector]
    public double scannerMult = 1;
    [HideInInspector]
    public double smartMulti = 0;
    [HideInInspector]
    public double libraMulti = 1;
    [HideInInspector]
    public double libraMultiMax = 1;
    [HideInInspector]
    public double libraDec = 0;
    [HideInInspector]
    public double extMulti = 1;
    //BOO BOB WOLF BOB JACKBOB effects
    [HideInInspector]
    public float extraBobFuse = 0;

    //SNOWMAN EFFECT
    [HideInInspector]
    public float chanceTierUp;

    //SPOIL
    [HideInInspector]
    public double spoilMulti = 1;
    /// <summary>
    /// The spoil trio works like the libra trio: maximum from GetSpoilMulti, step-down in
    /// LibraUpdate, restore in ResetLibraMulti.
    /// </summary>
    [HideInInspector]
    public double spoilMultiMax = 1;
    [HideInInspector]
    public double spoilDec = 0;

    //ELF EFFECT
    [HideInInspector]
    public float elfFuseComboChance = 0;
    /// <summary>
    /// Factor of 1 means no elf bonus; GetElfMultipliers sets it to 1.05 while pin 145 is on the
    /// board.
    /// </summary>
    [HideInInspector]
    public double elfCellEffi = 1;

    //EVENT
    [HideInInspector]
    public double HallSpeedBuff = 1;
    /// <summary>
    /// Written by GetBnLchikaraMulti as half the level of a BoBnLove pin in the active container,
    /// and left untouched during a boss fight.
    /// </summary>
    [HideInInspector]
    public int BnLExtra = 0;

    //CHIKARA
    [HideInInspector]
    public int form2extraChikara = 0;

    /// <summary>
    /// Copied from main.GetUnlockedPins in UpdatePinsStats before the stat loop; CalcularPinStats
    /// turns it into a global bonus of 0.25 percent per unlocked pin.
    /// </summary>
    [HideInInspector]
    public int unlockedPins = 0;

    //Upgrade Bonus Reducer
    [HideInInspector]
    public float sonicReduction = 0;
    /// <summary>
    /// Both reducers are cached results of GetSonicReduction and GetGlueReduction, written only by
    /// UpdatePinsStats.
    /// </summary>
    [HideInInspector]
    public float glueReduction = 0;


    /// <summary>
    /// Starts false, so the first ToggleGravity call switches gravity on.
    /// </summary>
    bool gravityF = false;


    /// <summary>
    /// Uses GameObject.Find, which only finds active objects; if "Scripts" is missing the first
    /// GetComponent call throws, and a missing board path leaves that field null until it is first
    /// used.
    /// </summary>
    private void Awake()
    {
        GameObject manager = GameObject.Find("Scripts");
        sdb = manager.GetComponent<StaticDataBase>();
        main = manager.GetComponent<Main>();
        buttons = manager.GetComponent<ButtonsFunctions>();
        p = manager.GetComponent<PlayFabConnect>();
        l = manager.GetComponent<Levels>();
        fLogic = manager.GetComponent<FormationsLogic>();
        cLogic = manager.GetComponent<CollecionLogic>();
        tLogic = manager.GetComponent<TuningLogic>();
        dps = manager.GetComponent<DPSmaths>();
        bn = manager.GetComponent<BigNumbers>();
        season = manager.GetComponent<Season>();
        der = manager.GetComponent<DeriumShop>();
        val = manager.GetComponent<Valentines>();
        ach = manager.GetComponent<AchievementManager>();
        trop = manager.GetComponent<Trophies>();
        tut = manager.GetComponent<TutorialManager>();
        //START SPAWNER UI
        container = GameObject.Find("Tablero/bc/bcmask/BolasContainer");
        effectsContainer = GameObject.Find("Tablero/EffectsContainer");
        effectsContainerFondo = GameObject.Find("Tablero/EffectsContainerFondo");
        activeBolasContainer = GameObject.Find("Tablero/ActiveBolasContainer");
        deadBolasContainer = GameObject.Find("Tablero/DeadBolasContainer");
        supBolasContainer = GameObject.Find("Tablero/SupportBolasContainer");
        arrastrandoContainer = GameObject.Find("Tablero/Arrastrando");
        rdyBar1 = GameObject.Find("SpawnBars/SpawnBar1/rdyBar1");

        // Resources.Load with "as GameObject" yields null when the asset is absent, which would
        // only fail later inside SpawnBall.
        PinPrefab = Resources.Load("Pin") as GameObject;

        spn = Resources.Load("SpawnPrefab") as GameObject;
        spnCrit = Resources.Load("SpawnPrefabCrit") as GameObject;
    }

    /// <summary>
    /// The spawn area size is fixed here rather than read from the container, and the drop button
    /// stays hidden until SpawnBall creates pin ID 78.
    /// </summary>
    void Start()
    {
        //SPAWNER POZ
        containerX = 710;
        containerY = 330;
        StartCorroutines();
        dropButton.SetActive(false);
    }


    /// <summary>
    /// Each call starts another timer coroutine; two running at once would both add deltaTime to
    /// the shared baseSpawnCurr and spawn twice as often.
    /// </summary>
    public void StartCorroutines()
    {
        StartCoroutine(SpawnBallBASETimer());
    }

    /// <summary>
    /// Capacity is the static base plus the support values of owned pins with the listed IDs plus
    /// season, shop and trophy bonuses; for example base 40, two listed pins worth 5 and 10,
    /// extraBag 3 and the others 0 gives 58.
    /// </summary>
    public void UpdateMaxPins()
    {
        int supportOwned = 0;
        foreach(GameObject pin in main.OwnedList)
        {
            int ownedID = pin.GetComponent<PinInformation>().PIN_ID;
            //57, 58, 59, 60, 127, 252
            if(new int[] { 57, 58, 59, 60, 127, 252 }.Contains(ownedID))
            {
                supportOwned += (int)pin.GetComponent<PinInformation>().PIN_SUPPORT_VALUE;
            }

        }

        // Recounting right after the new capacity keeps pLibres and the "Pins x / y" label
        // consistent with it.
        MAX_PINS = sdb.GameDataStaticList[0].MAX_PINS + supportOwned + season.extraBag + der.deriumBag + trop.bonusExtraPins;
        GetPinsOcupados();
    }

    public void GetPinsOcupados()
    {
        pOcupados = GetOcupados();
        pLibres = MAX_PINS - pOcupados;
        pinsAcoupadosText.text = "Pins " + pOcupados + " / " + MAX_PINS;
    }

    /// <summary>
    /// Only pins with OCUPA set, which SpawnBall assigns from a fixed list of set names, take a
    /// slot; other owned pins do not count.
    /// </summary>
    public int GetOcupados()
    {
        int i = 0;

        foreach (GameObject pin in main.OwnedList)
        {
            if (pin.GetComponent<PinInformation>().OCUPA)
            {
                i++;
            }
        }
        return i;
    }

    /// <summary>
    /// Runs once per frame while baseAutoPin is true; when AUTO_SPAWN is off the counter and its
    /// bar freeze at their current values instead of resetting.
    /// </summary>
    IEnumerator SpawnBallBASETimer()
    {
        while (baseAutoPin)
        {
            
            if (main.GameDataList[0].AUTO_SPAWN)
            {
                // The counter must go past baseSpawnMax, so the spawn happens on the first frame
                // after 600 is exceeded; the spawned ID is season.spawnerTier, placed randomly
                // with auto sort, and this path does not compare pOcupados with MAX_PINS.
                if (baseSpawnCurr <= baseSpawnMax)
                {
                    baseSpawnCurr += Time.deltaTime;
                }
                else
                {
                    SpawnBall(season.spawnerTier, 0, false, false, true, false,0,true);
                    baseSpawnCurr = 0f;
                }
                // The bar and percentage text are refreshed every frame, including the frame the
                // counter resets, when they show 0.0%.
                baseAutoImage.fillAmount = baseSpawnCurr / baseSpawnMax;
                baseAutoText.text = (baseAutoImage.fillAmount * 100).ToString("F1") + "%";
            }
            yield return null;
        }
    }

    /// <summary>
    /// Shows the stored charge count through bn.DoubleNoDec; callers must invoke it after every
    /// change to AUTOCHARGES.
    /// </summary>
    public void UpdateAutochargesText()
    {
        autoText.text = (bn.DoubleNoDec(main.GameDataList[0].AUTOCHARGES));
    }

    /// <summary>
    /// The charge target is SPAWN1_LEVEL * 5 * season.pinTierCharge; for example level 3 with
    /// pinTierCharge 2 needs 30 charge. On success the charge resets, the level rises (raising the
    /// next target to 40), both PRES_COLL counters go up, pin 1 + chargedinTier spawns, and 1 +
    /// extraAutoCharges auto charges are granted.
    /// </summary>
    public void ClaimSpawn()
    {
        if (pOcupados < MAX_PINS)
        {
            if (main.GameDataList[0].SPAWN1_CHARGE >= (main.GameDataList[0].SPAWN1_LEVEL * 5 * season.pinTierCharge))
            {
                main.GameDataList[0].SPAWN1_CHARGE = 0;
                main.GameDataList[0].SPAWN1_LEVEL = main.GameDataList[0].SPAWN1_LEVEL + 1;
                main.GameDataList[0].PRES_COLL = main.GameDataList[0].PRES_COLL + 1;
                main.GameDataList[0].PRES_COLL1 = main.GameDataList[0].PRES_COLL1 + 1;


                // Spawning first lets SpawnBall refresh pOcupados before UpdateSpawnBar checks
                // free space, and UpdateSpawnBar then draws the empty bar at the new level.
                SpawnBall(1+season.chargedinTier, 0, false, false, true, false,0,true);
                UpdateSpawnBar();
                main.GameDataList[0].AUTOCHARGES = main.GameDataList[0].AUTOCHARGES + 1 + season.extraAutoCharges;
                UpdateAutochargesText();
                // Moves the tutorial on only once, since the flag is cleared before NextTutorial
                // is called.
                if (tut.tutorial8step)
                {
                    tut.tutorial8step = false;
                    tut.NextTutorial();
                }
            }
            else
            {
                main.ShowNotification("You need more Chikara to get this Pin.", false, false);
            }
        }
        else
        {
            main.ShowNotification("You have no more space for new Pins. Fuse some!", false, false);
        }
    }

    /// <summary>
    /// Needs one sprite per possible season.spawnerTier value, since the tier is used directly as
    /// the array index.
    /// </summary>
    public void UpdateAutoPinImg()
    {
        autoPinImg.sprite = autoPinSprites[season.spawnerTier];
    }



    /// <summary>
    /// Redraws the charge bar and, when the bar is full, auto-pick is on, at least one auto charge
    /// is left and a slot is free, claims the pin itself like ClaimSpawn but with the PRES_AUTO
    /// counters and by spending a charge instead of granting one. For example charge 30 of 30 with
    /// AUTOCHARGES 2 spawns a pin and leaves 1.
    /// </summary>
    public void UpdateSpawnBar()
    {
        float currSBar = main.GameDataList[0].SPAWN1_CHARGE;
        float maxSBar = main.GameDataList[0].SPAWN1_LEVEL * 5 * season.pinTierCharge;

        if(currSBar >= maxSBar)
        {
            barSpawn.GetComponent<Image>().color = new Color32(35, 255, 0, 255);
            if(main.GameDataList[0].AUTO_PICK && main.GameDataList[0].AUTOCHARGES > 0 && pOcupados < MAX_PINS)
            {
                main.GameDataList[0].SPAWN1_CHARGE = 0;
                main.GameDataList[0].SPAWN1_LEVEL = main.GameDataList[0].SPAWN1_LEVEL + 1;

                main.GameDataList[0].PRES_AUTO = main.GameDataList[0].PRES_AUTO + 1 + trop.bonusExtraCollect;
                main.GameDataList[0].PRES_AUTO1 = main.GameDataList[0].PRES_AUTO1 + 1 + trop.bonusExtraCollect;

                SpawnBall(1 + season.chargedinTier, 0, false, false, true, false, 0, true);
                // With trophy bonus 36, Random.Range(0, 100) > 10 holds about 90 percent of the
                // time, so roughly one auto claim in ten keeps its charge.
                if (trop.CheckBonus(36))
                {
                    if(UnityEngine.Random.Range(0f, 100f) > 10)
                    {
                        main.GameDataList[0].AUTOCHARGES = main.GameDataList[0].AUTOCHARGES - 1;
                    }
                }
                else
                {
                    main.GameDataList[0].AUTOCHARGES = main.GameDataList[0].AUTOCHARGES - 1;
                }
                
                // The local value is zeroed so this same call already draws the bar as empty; the
                // stored charge was reset above.
                currSBar = 0;
                UpdateAutochargesText();
            }
        }
        else
        {
            barSpawn.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
        }

        // Fill is a 0..1 ratio; when auto-pick does not fire it stays at or above 1 and the text
        // can show more than 100%.
        barSpawn.fillAmount = currSBar / maxSBar;
        tSpawn.text = season.pinTierString + " " + (barSpawn.fillAmount * 100).ToString("F1") + "%"; ;
    }

    /// <summary>
    /// _ID indexes sdb.PinsList, NewPins and OwnedPinsStatsList, so it must be valid in all three.
    /// _isLoadingPin marks pins rebuilt from saved data: it skips the owned counters, collection
    /// entries, spawn particles and auto sort. autoSort only matters for new pins, and the method
    /// can return early by dismantling the pin it just made.
    /// </summary>
    public void SpawnBall(int _ID, int _boostID, bool _isBoostConnected = false, bool _inForm = false, bool _isRandomSpawn = false, bool _isLoadingPin = false, int _fIndex = 0, bool autoSort = false)
    {
        GameObject Pin = Instantiate(PinPrefab, container.transform);
        PinInformation pInfo = Pin.GetComponent<PinInformation>();
        //SPRITE
        Pin.transform.GetComponent<Image>().sprite = PinsImages[sdb.PinsList[_ID].IMG];

        //NAME
        Pin.transform.Find("name").GetComponent<TextMeshProUGUI>().text = sdb.PinsList[_ID].NAME;
        //OBJECT NAME
        Pin.name = "Pin_" + _ID.ToString();

        // The prefab's skull child is hidden on every new pin.
        GameObject calavera = Pin.transform.Find("Calavera").gameObject;
        if (calavera.activeInHierarchy) { calavera.SetActive(false); }

        if (main.GameDataList[0].SHOW_NAME)
        {
            Pin.transform.Find("name").gameObject.SetActive(true);
        }
        else
        {
            Pin.transform.Find("name").gameObject.SetActive(false);
        }
        //set PIN_ID
        pInfo.PIN_ID = _ID;
        //set SORT_ID
        pInfo.SORT_ID = sdb.PinsList[_ID].ORDEN;
        //set COLOR
        pInfo.COLOR = sdb.PinsList[_ID].COLOR;
        //set PIN_LEVEL
        pInfo.PIN_LEVEL = sdb.PinsList[_ID].TIER;
        //set ORIGINSET
        pInfo.SET_NAME = sdb.PinsList[_ID].SET;
        pInfo.PIN_NAME = sdb.PinsList[_ID].NAME;
        pInfo.IS_IN_FORMATION = _inForm;

        // Name, set, color and the formation flag are assigned above because CalcularPinStats
        // reads them; it also overwrites the formation and level multipliers stored just before it
        // with its own totals.
        if(sdb.PinsList[_ID].TYPE == 1)
        {
            //set PIN_DAMAGE_BASE
            pInfo.PIN_DAMAGE_BASE = sdb.PinsList[_ID].PIN_VALUE;

            //set PIN_FORMATION_MULTIPLIER
            pInfo.PIN_FORMATION_MULTIPLIER = fLogic.getFormationDamage(pInfo.COLOR);

            //set PIN_LEVEL_MULTIAPLIER
            pInfo.PIN_LEVEL_MULTIPLIER = cLogic.GetPinLevelMulti(_ID);
            CalcularPinStats(pInfo);
        }else{
            //set SUP_VALUE
            pInfo.PIN_SUPPORT_VALUE = sdb.PinsList[_ID].PIN_VALUE;
        }

        //set RESULTADO
        pInfo.RESULTADO = sdb.PinsList[_ID].RESULTADO;

        pInfo.CLARIDAD = sdb.PinsList[_ID].LUZ;
        pInfo.VELOCIDAD = sdb.PinsList[_ID].SPEED;

        pInfo.MIX_POS = _fIndex;
        //TOP
        Pin.transform.Find("top").gameObject.SetActive(UpdateIsTopVisible(pInfo.PIN_NAME));


        //occupying formation slots
        if(new string[] {"Particles Set", "Sword Set", "Bubbles Set", "Wish Set", "Core Set", "Leaf Set", "Leaf Alchemy Set", "Alchemy Set", "Healing Set" }.Contains(pInfo.SET_NAME))
        {
            pInfo.OCUPA = true;
        }
        else
        {
            pInfo.OCUPA = false;
        }


        //BOOSTS
        //BOOST
        if (sdb.PinsList[_ID].TYPE == 1)
        {
            pInfo.IS_DMGER = true;
            pInfo.PIN_CD = sdb.PinsList[_ID].CD;
            pInfo.BOOST_ID = _boostID;
            pInfo.IS_BOOSTED_CONNECTED = _isBoostConnected;
        }
        else if (sdb.PinsList[_ID].TYPE == 2)
        {
            //SUP
            pInfo.IS_SUP = true;
            Destroy(Pin.GetComponent<BallAttack>());
        }
        else if (sdb.PinsList[_ID].TYPE == 3)
        {
            //PASSIVE
            pInfo.IS_PASSIVE = true;
            Destroy(Pin.GetComponent<BallAttack>());
        }
        // The first copy ever owned also creates its collection entry, with the creator chosen by
        // the same TYPE value.
        if (!_isLoadingPin)
        {
            sdb.NewPins[pInfo.PIN_ID].AM = sdb.NewPins[pInfo.PIN_ID].AM + 1;
            sdb.OwnedPinsStatsList[_ID].OWNED = sdb.OwnedPinsStatsList[_ID].OWNED + 1;
            if (sdb.OwnedPinsStatsList[_ID].OWNED == 1)
            {
                if (sdb.PinsList[pInfo.PIN_ID].TYPE == 1)
                {
                    cLogic.CreateCollectionPin(_ID, true);
                }
                else if (sdb.PinsList[pInfo.PIN_ID].TYPE == 2)
                {
                    cLogic.CreateCollectionSupportPin(_ID, true);
                }
                else if (sdb.PinsList[pInfo.PIN_ID].TYPE == 3)
                {
                    cLogic.CreateCollectionPassivePin(_ID, true);
                }
            }
        }




        Pin.transform.Find("Quitar").gameObject.SetActive(false); ;

        Pin.transform.Find("Tipos").gameObject.SetActive(false);
        //PIN TYPE ICONS
        if (pInfo.IS_DMGER)
        {
            if(pInfo.COLOR != 99)
            {
                Pin.transform.Find("Tipos/t1").GetComponent<Image>().sprite = fLogic.TiposImg[pInfo.COLOR];
                Pin.transform.Find("Tipos/t2").GetComponent<Image>().sprite = fLogic.TiposImg[pInfo.CLARIDAD];
                Pin.transform.Find("Tipos/t3").GetComponent<Image>().sprite = fLogic.TiposImg[pInfo.VELOCIDAD];
                Pin.transform.Find("Tipos/t4").GetComponent<Image>().sprite = fLogic.TiposImg[11];
                Pin.transform.Find("Tipos/t5").gameObject.SetActive(false);
                Pin.transform.Find("Tipos/t6").gameObject.SetActive(false);
            }
            else
            {
                Pin.transform.Find("Tipos/t1").GetComponent<Image>().sprite = fLogic.TiposImg[0];
                Pin.transform.Find("Tipos/t2").GetComponent<Image>().sprite = fLogic.TiposImg[1];
                Pin.transform.Find("Tipos/t3").GetComponent<Image>().sprite = fLogic.TiposImg[2];
                Pin.transform.Find("Tipos/t4").GetComponent<Image>().sprite = fLogic.TiposImg[3];
                Pin.transform.Find("Tipos/t5").GetComponent<Image>().sprite = fLogic.TiposImg[4];
                Pin.transform.Find("Tipos/t6").GetComponent<Image>().sprite = fLogic.TiposImg[11];
            }
        }
        else if (pInfo.IS_SUP)
        {
            Pin.transform.Find("Tipos/t1").GetComponent<Image>().sprite = fLogic.TiposImg[10];
            Pin.transform.Find("Tipos/t2").gameObject.SetActive(false);
            Pin.transform.Find("Tipos/t3").gameObject.SetActive(false);
            Pin.transform.Find("Tipos/t4").gameObject.SetActive(false);
            Pin.transform.Find("Tipos/t5").gameObject.SetActive(false);
            Pin.transform.Find("Tipos/t6").gameObject.SetActive(false);
        }
        else if (pInfo.IS_PASSIVE)
        {
            Pin.transform.Find("Tipos/t1").gameObject.SetActive(false);
            Pin.transform.Find("Tipos/t2").gameObject.SetActive(false);
            Pin.transform.Find("Tipos/t3").gameObject.SetActive(false);
            Pin.transform.Find("Tipos/t4").gameObject.SetActive(false);
            Pin.transform.Find("Tipos/t5").gameObject.SetActive(false);
            Pin.transform.Find("Tipos/t6").gameObject.SetActive(false);
        }

        //  COLOCAR EN EL BOOST TAL CUAL TE VIENE CUANDO SE INVOCA
        string boostName;
        GameObject booster;
        // Both operands of the single & are evaluated; a boosted pin is moved onto the booster
        // named after its BOOST_ID, marks that slot taken in l.bosterList and has its collider
        // disabled. Otherwise BOOST_ID is forced back to 0.
        if (_boostID != 0 & _isBoostConnected)
        {
            boostName = pInfo.BOOST_ID.ToString();
            booster = GameObject.Find("Tablero/BosterContainer/" + boostName);
            Pin.transform.position = booster.gameObject.transform.position;
            l.bosterList[_boostID] = true;
            Pin.GetComponent<CircleCollider2D>().enabled = false;
        }
        else
        {
            pInfo.BOOST_ID = 0;
        }

        ColocarPin(Pin, _isRandomSpawn);
        PinsOption(Pin);

        //ADD TO OWNED
        main.OwnedList.Add(Pin);
        if (main.GameDataList[0].SHOW_FX)
        {
            if (!_isLoadingPin)
            {
                GameObject Particles = Instantiate(spn, effectsContainer.transform);
                Particles.transform.position = Pin.transform.position;
            }
        }

        GetPinsOcupados();
        //enciende y apga
        if (_ID == 78)
        {
            dropButton.SetActive(true);
        }
        // Capacity is recomputed one second later through Invoke by method name, so the name
        // string must match UpdateMaxPins.
        if (new string[] { "Squares Set" }.Contains(pInfo.SET_NAME))
        {
            Invoke("UpdateMaxPins",1);
        }

        GetPinsOcupados();
        
        // HP starts full; for non-damage pins PIN_HP_MAX is never computed here, so it keeps
        // whatever the prefab's PinInformation holds.
        pInfo.PIN_HP = pInfo.PIN_HP_MAX;


        if(!_isLoadingPin && autoSort)
        {
            CheckAutoSort();
        }


        //shrink if its not at formation
        if (!pInfo.IS_IN_FORMATION)
        {
            Pin.transform.Find("Fondo").transform.gameObject.SetActive(false);
            Pin.transform.Find("cdBarFondo").transform.gameObject.SetActive(false);
            Pin.transform.Find("hpBarFondo").transform.gameObject.SetActive(false);
            Pin.GetComponent<VerticalLayoutGroup>().enabled = false;
            Pin.transform.Find("Fondo").GetComponent<LayoutElement>().enabled = false;
            Pin.transform.Find("Tipos").GetComponent<LayoutElement>().enabled = false;
            Pin.transform.Find("Tipos").GetComponent<GridLayoutGroup>().enabled = false;
            Pin.transform.Find("Quitar").GetComponent<LayoutElement>().enabled = false;
            Pin.transform.Find("Quitar").GetComponent<VerticalLayoutGroup>().enabled = false;
        }
        else
        {
            Pin.GetComponent<VerticalLayoutGroup>().enabled = true;
            Pin.transform.Find("cdBarFondo").transform.gameObject.SetActive(true);
            Pin.transform.Find("hpBarFondo").transform.gameObject.SetActive(true);
            Pin.transform.Find("Tipos").GetComponent<LayoutElement>().enabled = true;
            Pin.transform.Find("Tipos").GetComponent<GridLayoutGroup>().enabled = true;
            Pin.transform.Find("Quitar").GetComponent<LayoutElement>().enabled = true;
            Pin.transform.Find("Quitar").GetComponent<VerticalLayoutGroup>().enabled = true;
        }

        // Auto-dismantle runs only when the option panel is not fully visible and main.cargadoT is
        // set. The container's children named "Pin_<ID>", the new pin included, are counted; if
        // the count exceeds season.dismantleMin the new pin is dismantled and the method returns.
        // For example min 3 and this being the fourth copy gives 4 > 3, so it is dismantled.
        if(season.autoDismOptCG.alpha != 1 && main.cargadoT)
        {
            // The name matched for the auto-dismantle option depends on whether that achievement
            // is unlocked.
            string nombreFPAuto = ach.achievements["TACTICAL COMMANDER IV"].Unlocked ? "Forming Sx3+" : "Forming S++";
            int min = season.dismantleMin;

            if ((pInfo.PIN_NAME == "Plasma Sword" && main.GameDataList[0].AUTO_ROMPER_SW) || (pInfo.PIN_NAME == "Ice Shuriken" && main.GameDataList[0].AUTO_ROMPER_BUB) ||
            (pInfo.PIN_NAME == "Imperial Leaf" && main.GameDataList[0].AUTO_ROMPER_LEA) || (pInfo.PIN_NAME == "Nova Dragon" && main.GameDataList[0].AUTO_ROMPER_WISH))
            {
                int counter = 0;
                foreach (Transform node in container.transform)
                {
                    if(node.name == "Pin_" + pInfo.PIN_ID)
                    {
                        counter++;
                    }
                }

                if(counter > min)
                {
                    // The three branches differ only in the reward passed to RomperPinTemp: soul
                    // value, cell value, or the pin's own PIN_VALUE.
                    season.RomperPinTemp(Pin.transform, pInfo.PIN_ID, null, pInfo.SET_NAME, season.GetPinSoul(sdb.PinsList[pInfo.PIN_ID].TIER, 1, pInfo.SET_NAME), true);
                    return;
                }

            }else if(pInfo.PIN_NAME == "E-X-L" && main.GameDataList[0].AUTO_ROMPER_CELL)
            {
                int counter = 0;
                foreach (Transform node in container.transform)
                {
                    if (node.name == "Pin_" + pInfo.PIN_ID)
                    {
                        counter++;
                    }
                }

                if(counter > min)
                {
                    season.RomperPinTemp(Pin.transform, pInfo.PIN_ID, null, pInfo.SET_NAME, season.GetPinCells(sdb.PinsList[pInfo.PIN_ID].TIER, 1), true);
                    return;
                }
            }else if(pInfo.PIN_NAME == nombreFPAuto && main.GameDataList[0].AUTO_ROMPER_FP)
            {
                int counter = 0;
                foreach (Transform node in container.transform)
                {
                    if (node.name == "Pin_" + pInfo.PIN_ID)
                    {
                        counter++;
                    }
                }

                if (counter > min)
                {
                    season.RomperPinTemp(Pin.transform, pInfo.PIN_ID, null, pInfo.SET_NAME, sdb.PinsList[pInfo.PIN_ID].PIN_VALUE, true);
                    return;
                }
            }

        }

    }

    void UpdateDPSinvoked()
    {
    }

    /// <summary>
    /// X spans the container's world x plus 25 to x plus 710 minus 25; y is drawn relative to the
    /// container and then shifted by actCont, so the returned y always lies between 25 and 305
    /// whatever the container's height. With container x 100 the x range is 125 to 785.
    /// </summary>
    public Vector3 RandomPos()
    {
        float actCont = container.transform.position.y - containerY;
        float tmpx = UnityEngine.Random.Range(container.transform.position.x + ballRadius, (container.transform.position.x + containerX) - ballRadius);
        float tmpy = UnityEngine.Random.Range(container.transform.position.y - containerY + ballRadius, container.transform.position.y - ballRadius);
        return new Vector3(tmpx, tmpy - actCont, 1);
    }



    /// <summary>
    /// Random placement reparents and scatters the pin; otherwise it is put at the mouse position,
    /// which Input.mousePosition gives in screen pixels.
    /// </summary>
    void ColocarPin(GameObject Pin, bool _isRandom)
    {
        if (_isRandom)
        {
            Pin.transform.SetParent(container.transform);
            Pin.transform.position = RandomPos();
        }
        else
        {
            Pin.transform.position = Input.mousePosition;
        }
    }

    /// <summary>
    /// Cooldown and HP bars become visible only for damage pins inside a formation; the bar objects
    /// stay active and only their CanvasGroup alpha changes.
    /// </summary>
    public void PinsOption(GameObject pin)
    {
        PinInformation pInfo = pin.transform.GetComponent<PinInformation>();
        //HIDE CD BAR IF NEEDED
        if (pInfo.IS_IN_FORMATION && pInfo.IS_DMGER)
        {
            pin.transform.Find("cdBarFondo").GetComponent<CanvasGroup>().alpha = 1;
            pin.transform.Find("hpBarFondo").GetComponent<CanvasGroup>().alpha = 1;
        }
        else
        {
            pin.transform.Find("cdBarFondo").GetComponent<CanvasGroup>().alpha = 0;
            pin.transform.Find("hpBarFondo").GetComponent<CanvasGroup>().alpha = 0;
        }
    }

    /// <summary>
    /// Plain sum of SlowMo Set support values in the support container; 0 when there are none.
    /// </summary>
    public float GetGlueReduction()
    {
        float _tempRedGlue = 0;


        foreach (Transform supPin in supBolasContainer.transform)
        {
            PinInformation actInfoSup = supPin.GetComponent<PinInformation>();
            //SLOWMO ON
            if (actInfoSup.SET_NAME == "SlowMo Set")
            {
                _tempRedGlue += (float)actInfoSup.PIN_SUPPORT_VALUE;
            }
        }

        return _tempRedGlue;
    }

    /// <summary>
    /// Only the highest-tier Sonic pin counts, value divided by 10, and on equal tiers the first
    /// one found wins; der.timemachine is added and the total capped at 1.5. For example tier-3
    /// value 8 gives 0.8, plus 0.3 is 1.1, while plus 1.0 would be capped at 1.5.
    /// </summary>
    public float GetSonicReduction()
    {
        float _tempRedSonic = 0;

        int sonicTier = 0;


        foreach (Transform supPin in supBolasContainer.transform)
        {
            PinInformation actInfoSup = supPin.GetComponent<PinInformation>();
            if (actInfoSup.SET_NAME == "Sonic Set")
            {
                int thisTier = sdb.PinsList[actInfoSup.PIN_ID].TIER;

                if (thisTier > sonicTier)
                {
                    sonicTier = thisTier;
                    _tempRedSonic = (float)actInfoSup.PIN_SUPPORT_VALUE / 10;
                }
            }
        }
        _tempRedSonic += der.timemachine;
        if(_tempRedSonic > 1.5f) { _tempRedSonic = 1.5f; }
        return _tempRedSonic;
    }


    /// <summary>
    /// Stores the result in smartMulti instead of returning it; duplicates stack.
    /// </summary>
    public void GetSmart()
    {
        double _tempSmart = 0;


        foreach (Transform supPin in supBolasContainer.transform)
        {
            PinInformation actInfoSup = supPin.GetComponent<PinInformation>();
            if (actInfoSup.SET_NAME == "AI Set")
            {
                _tempSmart += actInfoSup.PIN_SUPPORT_VALUE;
            }
        }

        smartMulti = _tempSmart;
    }

    /// <summary>
    /// Starts at 1 and adds each Thor Set pin's support value divided by 100, so several Thor pins
    /// stack additively; CalcularPinStats applies it only to pins in a formation.
    /// </summary>
    public double SupportMultiplier()
    {
        double _tempSup = 1;

        foreach (Transform supPin in supBolasContainer.transform)
        {
            PinInformation actInfoSup = supPin.GetComponent<PinInformation>();
            //Thor SET ON
            if (actInfoSup.SET_NAME == "Thor Set")
            {
                _tempSup += ((actInfoSup.PIN_SUPPORT_VALUE) / 100);
            }
        }

        return _tempSup;

    }
    /// <summary>
    /// Additive crit-chance points from Critical Set supports, added inside CalcularPinStats before
    /// the formation crit factor.
    /// </summary>
    public double GetCritSetMulti()
    {
        double _tempc = 0;

        foreach (Transform supPin in supBolasContainer.transform)
        {
            PinInformation actInfoSup = supPin.GetComponent<PinInformation>();
            if (actInfoSup.SET_NAME == "Critical Set")
            {
                _tempc += actInfoSup.PIN_SUPPORT_VALUE;
            }
        }

        return _tempc;
    }

    //GET POTION SET MULTI
    public double GetPotionSetMulti()
    {
        double _tempPot = 0;

        foreach (Transform supPin in supBolasContainer.transform)
        {
            PinInformation actInfoSup = supPin.GetComponent<PinInformation>();
            if (actInfoSup.SET_NAME == "Healing Set")
            {
                _tempPot += actInfoSup.PIN_SUPPORT_VALUE;
            }
        }

        return _tempPot;
    }

    /// <summary>
    /// Each scanner pin stacks by its own ID: 166 and 167 raise both fields, 168 and 169 raise only
    /// scannerMult, and any other Scanner Set ID adds nothing. For example one 166 and one 167 give
    /// SCAN 1.85 and scannerMult 1.04.
    /// </summary>
    public void GetScannerMulti()
    {
        SCAN = 1;
        scannerMult = 1;

        foreach (Transform supPin in supBolasContainer.transform)
        {

            PinInformation actInfoSup = supPin.GetComponent<PinInformation>();
            //Scanner
            if (actInfoSup.SET_NAME == "Scanner Set")
            {
                int id = actInfoSup.PIN_ID;

                if (id == 166)
                {
                    SCAN += 0.25;
                    scannerMult += 0.01;
                }
                else if (id == 167)
                {
                    SCAN += 0.6;
                    scannerMult += 0.03;
                }
                else if (id == 168)
                {
                    scannerMult += 0.07;
                }
                else if (id == 169)
                {
                    scannerMult += 0.15;
                }

            }
        }
    }

    //LIBRA CHIKARAAAA

    public void GetLibraMulti()
    {
        // Only the highest-tier Libra support counts: the maximum is 1 + tier * 5 / 100 and the
        // step is tier / 100, so tier 4 gives 1.2 and 0.04. With no Libra pin the factor is 1 and
        // the step 1. Because this resets libraMulti to the maximum, every UpdatePinsStats undoes
        // any decay.
        double _libra = 1;
        double _libraPerc = 1;
        int tierL = 0;

        foreach (Transform supPin in supBolasContainer.transform)
        {

            PinInformation actInfoSup = supPin.GetComponent<PinInformation>();
            if (actInfoSup.SET_NAME == "Libra Set")
            {

                int currTierLibra = sdb.PinsList[actInfoSup.PIN_ID].TIER;


                if (currTierLibra > tierL)
                {
                    tierL = currTierLibra;
                    _libra = ((tierL * 5d) / 100) + 1;
                    _libraPerc = (double)tierL / 100;
                }
            }
        }
        libraMulti = _libra;
        libraDec = _libraPerc;
        libraMultiMax = _libra;
    }

    //RESETEAR LIBRA MULTI
    public void ResetLibraMulti()
    {
        // Restores both the libra and the spoil factor to the maxima last computed by their
        // getters.
        libraMulti = libraMultiMax;
        spoilMulti = spoilMultiMax;
    }

    /// <summary>
    /// Each call lowers both factors by their steps until the next step would cross the threshold,
    /// then snaps them to 1; libra 1.2 with step 0.04 goes 1.16, 1.12, 1.08, 1.04, then 1. Trophy
    /// bonus 45 stops the decay entirely, and the drop text is refreshed only when a step was
    /// taken.
    /// </summary>
    public void LibraUpdate()
    {
        //revisar si tiene ascension4
        if (!trop.CheckBonus(45))
        {
            bool changed = false;

            if (libraMulti > 1 + libraDec)
            {
                libraMulti = libraMulti - libraDec;
                changed = true;
            }
            else
            {
                libraMulti = 1;
            }

            if (spoilMulti >= 1 + spoilDec)
            {
                spoilMulti = spoilMulti - spoilDec;
                changed = true;
            }
            else
            {
                spoilMulti = 1;
            }

            if (changed)
            {
                l.UpdateDropText();
            }
        }
    }


    /// <summary>
    /// The highest Extinction tier plus one becomes extMulti, so a tier-3 pin gives 4; with none it
    /// is 1.
    /// </summary>
    public void GetExtintionMulti()
    {
        double _ext = 1;
        int tier = 0;


        foreach (Transform supPin in supBolasContainer.transform)
        {

            PinInformation actInfoSup = supPin.GetComponent<PinInformation>();
            if (actInfoSup.SET_NAME == "Extinction Set")
            {
                int currTierExt = sdb.PinsList[actInfoSup.PIN_ID].TIER;


                if (currTierExt > tier)
                {
                    tier = currTierExt;
                    _ext = (double)tier + 1;
                }
            }
        }
        extMulti = _ext;
    }
    /// <summary>
    /// Each listed pin in the active container adds its own amount, so duplicates stack; two
    /// WolfBoB plus one BooBoB give 1.75.
    /// </summary>
    public void GetExtraFuseBobs()
    {
        extraBobFuse = 0f;
        foreach (Transform ac in activeBolasContainer.transform)
        {
            PinInformation actInfoAc = ac.GetComponent<PinInformation>();
            if(new string[] { "BooBoB", "SkelleBoB", "WolfBoB", "Jack-O-BoB" }.Contains(actInfoAc.PIN_NAME))
            {
                switch (actInfoAc.PIN_NAME)
                {
                    case "BooBoB":
                        extraBobFuse += 0.25f;
                        break;
                    case "SkelleBoB":
                        extraBobFuse += 0.5f;
                        break;
                    case "WolfBoB":
                        extraBobFuse += 0.75f;
                        break;
                    case "Jack-O-BoB":
                        extraBobFuse += 1f;
                        break;
                }
            }
        }
    }

    /// <summary>
    /// Only support-container snowmen count, adding 5 or 15 percentage points each; duplicates
    /// stack.
    /// </summary>
    public void GetChanceTierUp()
    {
        chanceTierUp = 0f;
        foreach (Transform sup in supBolasContainer.transform)
        {
            PinInformation actInfoSup = sup.GetComponent<PinInformation>();
            if (new string[] { "Melted Snowman", "Revived Snowman" }.Contains(actInfoSup.PIN_NAME))
            {
                switch (actInfoSup.PIN_NAME)
                {
                    case "Melted Snowman":
                        chanceTierUp += 5f;
                        break;
                    case "Revived Snowman":
                        chanceTierUp += 15f;
                        break;
                }
            }
        }
    }

    public void GetSpoilMulti()
    {
        double _Spoil = 1;
        double _SpoilPerc = 1;
        int tierSp = 0;

        foreach (Transform supPin in supBolasContainer.transform)
        {

            PinInformation actInfoSup = supPin.GetComponent<PinInformation>();
            if (actInfoSup.SET_NAME == "Spoil Set")
            {

                int currTierSpoil = sdb.PinsList[actInfoSup.PIN_ID].TIER;


                if (currTierSpoil > tierSp)
                {
                    tierSp = currTierSpoil;
                    _Spoil = ((tierSp * 10d) / 100) + 1;
                    _SpoilPerc = (double)tierSp * 2 / 100;
                }
            }
        }
        spoilMulti = _Spoil;
        spoilDec = _SpoilPerc;
        spoilMultiMax = _Spoil;
    }

    //ELF EFFECT
    public void GetElfMultipliers()
    {
        // The elf values go back to no bonus first, so removing pin 145 removes its bonus.
        elfFuseComboChance = 0;
        // Any pin 145 among the container's children gives the fixed values; extra copies do not
        // add more.
        elfCellEffi = 1;
        foreach(Transform active in container.transform)
        {
            PinInformation activePin = active.GetComponent<PinInformation>();
            if (activePin.PIN_ID == 145)
            {
                elfFuseComboChance = 5;
                elfCellEffi = 1.05;
            }
        }
    }

    /// <summary>
    /// If any support pin has ID 248, the listed active pins get half their table cooldown;
    /// otherwise they get the full table value back. Only the active container is touched, so
    /// listed pins elsewhere keep their current PIN_CD.
    /// </summary>
    public void GetHalloweenSpeed()
    {
        bool found = false;
        foreach(Transform sup in supBolasContainer.transform)
        {
            PinInformation supPin = sup.GetComponent<PinInformation>();
            if(supPin.PIN_ID == 248)
            {
                foreach (Transform active in activeBolasContainer.transform)
                {
                    PinInformation activePin = active.GetComponent<PinInformation>();
                    if (new int[] { 243, 244, 245, 246 }.Contains(activePin.PIN_ID))
                    {
                        activePin.PIN_CD = sdb.PinsList[activePin.PIN_ID].CD / 2;
                    }
                }
                found = true;
                break;
            }
        }
        if (!found)
        {
            foreach (Transform active in activeBolasContainer.transform)
            {
                PinInformation activePin = active.GetComponent<PinInformation>();
                if (new int[] { 243, 244, 245, 246 }.Contains(activePin.PIN_ID))
                {
                    activePin.PIN_CD = sdb.PinsList[activePin.PIN_ID].CD;
                }
            }
        }
    }

    /// <summary>
    /// Skipped entirely while a boss is being fought, leaving BnLExtra as it was. Otherwise it
    /// resets to 0 and, if any tuned save entry is named BoBnLove, each BoBnLove pin in the active
    /// container sets it to half its level, so the last one found wins; mob stats are then
    /// refreshed either way.
    /// </summary>
    public void GetBnLchikaraMulti()
    {
        if (l.fightingBossID == 0)
        {
            BnLExtra = 0;
            foreach (Transform active in activeBolasContainer.transform)
            {

                PinInformation actInfoActive = active.GetComponent<PinInformation>();
                if (actInfoActive.PIN_NAME == "BoBnLove")
                {
                    foreach (PinsTunedSaveData pin in sdb.TunedSaveDataList)
                    {
                        if (pin.NOMBRE == "BoBnLove")
                        {
                            BnLExtra = (int)(cLogic.GetPinLevelInt(actInfoActive.PIN_ID) / 2);
                            break;
                        }
                    }
                }

            }
            l.UpdateMobStats();
        }
    }

    /// <summary>
    /// Each completion check scans the container's direct children for one fixed ID; a match adds a
    /// 1.1 damage factor in CalcularPinStats.
    /// </summary>
    public bool GetXMasCompletedBonus()
    {
        bool cond = false;
        foreach(Transform pin in container.transform)
        {
            if(pin.GetComponent<PinInformation>().PIN_ID == 147)
            {
                cond = true;
                break;
            }
        }

        return cond;
    }

    public bool GetValentinesCompletedBonus()
    {
        bool cond = false;
        foreach(Transform pin in container.transform)
        {
            if(pin.GetComponent<PinInformation>().PIN_ID == 174)
            {
                cond = true;
                break;
            }
        }


        return cond;
    }

    public bool GetHalloweenCompletedBonus()
    {
        bool cond = false;
        foreach (Transform pin in container.transform)
        {
            if (pin.GetComponent<PinInformation>().PIN_ID == 247)
            {
                cond = true;
                break;
            }
        }


        return cond;
    }
    public bool GetXMas20CompletedBonus()
    {
        bool cond = false;
        foreach (Transform pin in container.transform)
        {
            if (pin.GetComponent<PinInformation>().PIN_ID == 253)
            {
                cond = true;
                break;
            }
        }

        return cond;
    }

    /// <summary>
    /// Computes crit, leech, recovery, damage and max HP for one damage pin from event flags,
    /// formation, supports, level, tuning and achievements. It reads PIN_NAME, SET_NAME, COLOR,
    /// PIN_ID and IS_IN_FORMATION, so those must be set first, and it rescans the support container
    /// several times per pin.
    /// </summary>
    public void CalcularPinStats(PinInformation info)
    {
        double EventDefence = p.atBoBRdy ? 1.5 : 1;
        double EventGod = p.godBoBRdy ? 2 : 1;
        double EventCharge = p.eventCharge ? 1.25 : 1;
        double EventXmasCompleted = GetXMasCompletedBonus() ? 1.1 : 1;
        double EventXmas20Completed = GetXMas20CompletedBonus() ? 1.1 : 1;
        double EventValentinesCompleted = GetValentinesCompletedBonus() ? 1.1 : 1;
        double EventHalloweenCompleted = GetHalloweenCompletedBonus() ? 1.1 : 1;
        double FormationMulti = fLogic.getFormationDamage(info.COLOR);
        double SupportMulti = SupportMultiplier();
        double ColorBonus = 1;
        double lvlBonus = cLogic.GetPinLevelMulti(info.PIN_ID);
        // Collection bonus: 200 unlocked pins give 200 / 4 / 100 + 1 = 1.5.
        double collectioBonus = unlockedPins / 4d / 100 + 1; //ahora totalmente global
        double HpBonus = p.defBoBRdy ? 1.5 : 1;
        // Formation 13 multiplies only max HP by 5, not damage.
        double multi5 = fLogic.formationID == 13 ? 5 : 1;
        double energyMulti = 0;
        double gorillaMulti = der.energyBU;

        // Colors 0 to 4 can get a 1.5 event factor; any other color, including 99, keeps 1.
        switch (info.COLOR)
        {
            case 0:
                ColorBonus = p.eventRed ? 1.5 : 1;
                break;
            case 1:
                ColorBonus = p.eventBlue ? 1.5 : 1;
                break;
            case 2:
                ColorBonus = p.eventGreen ? 1.5 : 1;
                break;
            case 3:
                ColorBonus = p.eventPurple ? 1.5 : 1;
                break;
            case 4:
                ColorBonus = p.eventYellow ? 1.5 : 1;
                break;
        }

        double ddmgMulti = 1;
        double dhpMulti = 1;

        double EventSoul = p.eventHp ? 1.25 : 1;


        // Only the first tuned entry whose name matches is used. If none matches, crit, leech,
        // double hit and recovery keep their previous values on the pin, and the damage and HP
        // tuning factors stay at 1.
        foreach(PinsTunedSaveData cha in sdb.TunedSaveDataList)
        {
            if(cha.NOMBRE == info.PIN_NAME)
            {
                double _CHN = p.eventCritChan ? 1.5 : 1;
                double _FormationBonusCHAN = 0;
                // Formation 9 gives pins inside a formation +10 crit chance and, below, +50 crit
                // damage; pins outside or other formations get nothing.
                if (fLogic.formationID == 9)
                {
                    if (!info.IS_IN_FORMATION)
                    {
                        _FormationBonusCHAN = 0;
                    }
                    else
                    {
                        _FormationBonusCHAN = 10;
                    }
                }
                else
                {
                    _FormationBonusCHAN = 0;
                }
                //GetCritSetMulti
                double critSetBonus = GetCritSetMulti();
                double bonusE4C = ach.achievements["BILLI-CHARGER I"].Unlocked ? 5 : 0;

                ddmgMulti += cha.DAMAGE / 100;
                // For example tuned chance 10 with the crit event gives 15, plus 10 from formation
                // 9, 5 from Critical supports and 5 from the achievement makes 35, then times the
                // formation crit factor.
                info.PIN_CRIT_CHANCE = ((cha.CRIT_CHANCE * _CHN) + _FormationBonusCHAN + critSetBonus + bonusE4C) * fLogic.GetFormationBonusCritical(info.IS_IN_FORMATION);

                double _CRID = p.eventCritDmg ? 1.5 : 1;
                double _FormationBonusCRID = 0;
                if (fLogic.formationID == 9)
                {
                    if (!info.IS_IN_FORMATION)
                    {
                        _FormationBonusCRID = 0;
                    }
                    else
                    {
                        _FormationBonusCRID = 50;
                    }
                }
                else
                {
                    _FormationBonusCRID = 0;
                }

                double bonusE4CDps = ach.achievements["QUAD-CHARGER I"].Unlocked ? 25 : 0; 

                // Crit damage always carries a flat 50 on top of the tuned value before the
                // formation factor.
                info.PIN_CRIT_DMG = ((cha.CRI_DAMAGE * _CRID) + _FormationBonusCRID + 50 + bonusE4CDps) * fLogic.GetFormationBonusCritical(info.IS_IN_FORMATION);

                info.PIN_LEECH = cha.PIN_LEECH;
                info.PIN_DOUBLEHIT = cha.EXTRA_HIT;
                // Heal speed 10 gives 10 * 40 / 100 + 1 = 5; this value then multiplies the
                // recovery amount.
                info.PIN_RECOVERY = (cha.HEAL_SPEED * 40 / 100) + 1;
                info.TUN_SPECIALDROP_MULT = (cha.FREE_MIX / 100) + 1;
                double tempPotions = (GetPotionSetMulti() / 100) + 1;
                info.PIN_RECOVERY_AMOUNT = HpBonus * EventGod * tLogic.UPDATED_GRECOVERY_AMOUNT * tempPotions * info.PIN_RECOVERY * lvlBonus;
                // The banana line steps the recovery factor from 1.3 up to 2.5, applied before the
                // trophy doubling, so a Gorilla with trophy 42 ends at 5 times the base amount.
                if (info.PIN_NAME == "Rotten Banana") { info.PIN_RECOVERY_AMOUNT = info.PIN_RECOVERY_AMOUNT * 1.3; }
                else if (info.PIN_NAME == "Fresh Banana") { info.PIN_RECOVERY_AMOUNT = info.PIN_RECOVERY_AMOUNT * 1.6; }
                else if (info.PIN_NAME == "Banana Palm") { info.PIN_RECOVERY_AMOUNT = info.PIN_RECOVERY_AMOUNT * 1.9; }
                else if (info.PIN_NAME == "Monkey") { info.PIN_RECOVERY_AMOUNT = info.PIN_RECOVERY_AMOUNT * 2.2; }
                else if (info.PIN_NAME == "Gorilla") { info.PIN_RECOVERY_AMOUNT = info.PIN_RECOVERY_AMOUNT * 2.5; }

                if (trop.CheckBonus(42))
                {
                    info.PIN_RECOVERY_AMOUNT = info.PIN_RECOVERY_AMOUNT * 2;
                }

                info.PIN_RANDOM_MAT = cha.FREE_MIX;

                dhpMulti += cha.MAX_HEAL / 100;

                break;
            }
                
        }


        // These IDs replace the recovery amount with a fixed formula times 3 that ignores level
        // and tuning, and this applies even when no tuned entry was found.
        if (new int[] { 243, 244, 245, 246 }.Contains(info.PIN_ID))
        {
            info.PIN_RECOVERY_AMOUNT = HpBonus * EventGod * tLogic.UPDATED_GRECOVERY_AMOUNT * ((GetPotionSetMulti() / 100) + 1) * 3;
        }

        double EventCharge_PinTuningCharge_Phantom = tLogic.UPDATED_GCHARGE;
        double EventHP_PinTuningHP_PinTuningSoul = tLogic.UPDATED_GHP;

        // Every factor here is applied to all damage pins; set-specific and formation-only factors
        // follow.
        double BaseDamage = info.PIN_DAMAGE_BASE * EventDefence * EventGod * lvlBonus * ddmgMulti * EventCharge * ColorBonus
            * fLogic.FormationsCollectionMultiplier() * collectioBonus * EventXmasCompleted * EventXmas20Completed * EventValentinesCompleted * EventHalloweenCompleted * gorillaMulti * tLogic.getRankMulti() * ach.GetAchievementChargeBonus();


        // The charge bonus comes only from the first unlocked achievement in this order, highest
        // first, and is added to the charge factor rather than multiplied. TOTAL_SP 100000 gives
        // 100000 / 500 / 100 = 2, times 1.25 is 2.5, so damage is scaled by UPDATED_GCHARGE + 2.5.
        if(info.SET_NAME == "Particles Set")
        {
            double bonusE4P = 1;
            if (ach.achievements["PENTA-CHARGER I"].Unlocked)
            {
                bonusE4P = 1.25;
            }else if (ach.achievements["TRILLI-CHARGER II"].Unlocked)
            {
                bonusE4P = 1.15;
            }else if (ach.achievements["BILLI-CHARGER II"].Unlocked)
            {
                bonusE4P = 1.1;
            }else if (ach.achievements["MILLI-CHARGER I"].Unlocked)
            {
                bonusE4P = 1.05;
            }

            energyMulti = (main.GameDataList[0].TOTAL_SP/500)/ 100 * bonusE4P;
            BaseDamage = BaseDamage * (EventCharge_PinTuningCharge_Phantom + energyMulti);
        }
        else if (info.SET_NAME == "BoB Set")
        {
            BaseDamage = BaseDamage * EventCharge_PinTuningCharge_Phantom * season.greekBob;
        }
        else
        {
            BaseDamage = BaseDamage * EventCharge_PinTuningCharge_Phantom;
        }

        // Formation and Thor support factors apply only inside a formation. Leaf pins also get
        // their leaf factor raised to the number of green formation pins, so pin 148 with 3 greens
        // gives 1.7^3, about 4.91.
        if (info.IS_IN_FORMATION)
        {
            BaseDamage = BaseDamage * FormationMulti * SupportMulti;
            if(info.SET_NAME == "Leaf Set" || info.SET_NAME == "Leaf Alchemy Set")
            {
                double currLeafSetLVL = 1;
                int greens = GetGreens();
                currLeafSetLVL = Math.Pow(GetLeafMulti(info.PIN_ID), greens);
                BaseDamage = BaseDamage * currLeafSetLVL;
            }
        }

        info.PIN_DAMAGE_TOTAL = BaseDamage;
        // HP is floored to a whole number and uses the same level factor as damage plus the
        // formation-13 factor.
        info.PIN_HP_MAX = System.Math.Floor(sdb.PinsList[info.PIN_ID].HP * HpBonus * EventGod * dhpMulti * EventHP_PinTuningHP_PinTuningSoul * EventSoul * lvlBonus * multi5);
    }


    /// <summary>
    /// Globals and unlockedPins are refreshed first because CalcularPinStats reads them; the
    /// support getters run after the loop and write the shared fields, and GetLibraMulti and
    /// GetSpoilMulti reset any decay. The drop text is refreshed last so it sees the new values.
    /// </summary>
    public void UpdatePinsStats()
    {
        tLogic.UpdateAllGlobals();
        unlockedPins = main.GetUnlockedPins();
        foreach (GameObject pin in main.OwnedList)
        {
            PinInformation info = pin.GetComponent<PinInformation>();
            if (info.IS_DMGER)
            {
                CalcularPinStats(info);
            }
        }
        GetHalloweenSpeed();
        sonicReduction = GetSonicReduction();
        glueReduction = GetGlueReduction();
        GetScannerMulti();
        GetLibraMulti();
        GetBnLchikaraMulti();
        GetSpoilMulti();
        GetSmart();
        GetExtintionMulti();
        GetElfMultipliers();
        GetExtraFuseBobs();
        GetChanceTierUp();

        l.UpdateDropText();
    }

    /// <summary>
    /// When gravity is turned off, drag of 999 effectively freezes pins in place and the rotation
    /// is reset to the identity.
    /// </summary>
    public void ToggleGravity()
    {
        gravityF = !gravityF;
        if (gravityF)
        {
            // Every child of the container must have a Rigidbody2D; on, gravity scale 30 with drag
            // 2 lets pins fall and settle.
            foreach(Transform active in container.transform)
            {
                active.GetComponent<Rigidbody2D>().gravityScale = 30;
                active.GetComponent<Rigidbody2D>().drag = 2;
                active.GetComponent<Rigidbody2D>().angularDrag = 2;
            }
        }
        else
        {
            foreach (Transform active in container.transform)
            {
                active.GetComponent<Rigidbody2D>().gravityScale = 0;
                active.GetComponent<Rigidbody2D>().drag = 999;
                active.GetComponent<Rigidbody2D>().angularDrag = 999;
                active.rotation = Quaternion.identity;
            }

        }
    }
    //DIAMOND SORT SORT
    public void CheckAutoSort()
    {
        // Sorting happens only when season check 93 passes; descending wins when both sort flags
        // are set.
        if (season.GetSeason(93))
        {
            if (main.GameDataList[0].AUTODES)
            {
                buttons.OrdenarPinsDes();
            }
            else if (main.GameDataList[0].AUTOAS)
            {
                buttons.OrdenarPinsAs();
            }
        }
    }

    /// <summary>
    /// Counts green (COLOR 2) formation pins in both the active and dead containers, so a leaf pin
    /// in a formation counts itself.
    /// </summary>
    public int GetGreens()
    {
        int _green = 0;
        foreach (Transform act in activeBolasContainer.transform)
        {
            PinInformation actPin = act.GetComponent<PinInformation>();
            if (actPin.IS_IN_FORMATION && actPin.COLOR == 2)
            {
                _green++;
            }
        }

        foreach (Transform dead in deadBolasContainer.transform)
        {
            PinInformation deadPin = dead.GetComponent<PinInformation>();
            if (deadPin.IS_IN_FORMATION && deadPin.COLOR == 2)
            {
                _green++;
            }
        }

        return _green;
    }

    /// <summary>
    /// Leaf pins map to fixed per-ID factors; IDs 157 and 209 share the top value and any other ID
    /// gets 1, which makes the power in CalcularPinStats a no-op.
    /// </summary>
    public double GetLeafMulti(int id)
    {
        double _leaf = 1;
        switch (id)
        {
            case 148:
                _leaf = 1.7;
                break;
            case 149:
                _leaf = 1.8;
                break;
            case 150:
                _leaf = 1.91;
                break;
            case 151:
                _leaf = 2.03;
                break;
            case 152:
                _leaf = 2.17;
                break;
            case 153:
                _leaf = 2.33;
                break;
            case 154:
                _leaf = 2.51;
                break;
            case 155:
                _leaf = 2.72;
                break;
            case 156:
                _leaf = 2.97;
                break;
            case 157:
                _leaf = 3.28;
                break;
            case 209:
                _leaf = 3.28;
                break;

            default:
                _leaf = 1;
                break;
        }
        return _leaf;
    }

    /// <summary>
    /// Pins with exactly these names get their "top" marker shown in SpawnBall; matching is exact
    /// and case-sensitive.
    /// </summary>
    private bool UpdateIsTopVisible(string n)
    {
        return new string[] { "Omega", "E-X-L", "Plasma Sword", "Ice Shuriken", "Forming Sx3+", "Imperial Leaf", "ReJ", "Sith Leaf", "Nova Dragon", "Libra SS+", "Spoil SS+", "Spectre Potion", "Bright Debris" }.Contains(n);
    }

    void UpdateAllIsTopVisible()
    {
    }


}
