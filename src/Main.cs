using PlayFab;
using PlayFab.ClientModels;
using Steamworks;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class Main : MonoBehaviour
{
    //Refs
    StaticDataBase sdb;
    SpawnBalls spawn;
    PlayFabConnect p;
    BigNumbers b;
    Levels l;
    Utilities u;
    FormationsLogic fLogic;
    DPSmaths dps;
    Talking talk;
    Season season;
    Chests ch;
    DeriumShop der;
    SaveLoad sl;
    Valentines val;
    TowerLogic t;
    AchievementManager ach;
    CraftLogic craft;
    Trophies trop;
    FormationPresets fp;
    TutorialManager tut;

    public float spawnTime = 2f;
    public List<GameDataSave> GameDataList = new List<GameDataSave>();
    public List<SavedPinsData> OwnedPinsList = new List<SavedPinsData>();
    public List<GameObject> OwnedList = new List<GameObject>();///Esta lista la uso básicamente cuando le doy al botón fuse all, para ir aumentanto  un contador y que vaya fusionando
    [HideInInspector] public Text DPStext, sortTypeText;
    public bool invocando;
    public bool cargadoT;

    public CanvasGroup popUpCG;//Referencia a los canvas Group del Pop up de contar monedas y mensajes en general, del del tooltip, y a los del link que aparece al pasar la rueda por el mapa
    public CanvasGroup toolTip;
    public CanvasGroup nodeTTCG;

    public Text popUpText;//Referencia al texto del Pop Up
    public Text infoNode;

    public TMPro.TextMeshProUGUI toolTipTxt, staticTooltip;
    private GameObject sortGO;//Referencia al gameobject donde están los botones de ordenar por color

    public GameObject tutorialGO;//Referencia al gameobject del Tutorial
    public GameObject notiPrefab, _notifContainer;

    #region Notification
    /// <summary>
    /// Any notification can be dismissed by clicking it. Non-permanent ones also get a SelfDelete
    /// with a 5 second lifetime.
    /// </summary>
    public void ShowNotification(string texto, bool isGood, bool isPerm = false)
    {
        GameObject Not = Instantiate(notiPrefab, _notifContainer.transform);
        Not.GetComponentInChildren<Text>().text = texto;
        Not.transform.Find("good").gameObject.SetActive(isGood);
        Not.AddComponent<Button>().onClick.AddListener(() => { Destroy(Not); });

        if (!isPerm)
        {
            SelfDelete sd = Not.AddComponent<SelfDelete>();
            sd.timeAlive = 5;
        }
    }
    #endregion

    public bool CHRISTMAS_EVENT_ON;
    public bool didAlchemy;

    bool falseShowTT = false;
    bool showingNSFW = false;
    public InputField inpField;
    public GameObject nsfwGO;

    private void Awake()
    {
        // Caps the frame rate at 30. Peke's per-tick shrink step is tuned in wall-clock seconds,
        // not frames.
        Application.targetFrameRate = 30;

        GameObject d = GameObject.Find("Scripts");
        sdb = d.GetComponent<StaticDataBase>();
        spawn = d.GetComponent<SpawnBalls>();
        p = d.GetComponent<PlayFabConnect>();
        b = d.GetComponent<BigNumbers>();
        l = d.GetComponent<Levels>();
        u = d.GetComponent<Utilities>();
        fLogic = d.GetComponent<FormationsLogic>();
        dps = d.GetComponent<DPSmaths>();
        talk = d.GetComponent<Talking>();
        season = d.GetComponent<Season>();
        ch = d.GetComponent<Chests>();
        der = d.GetComponent<DeriumShop>();
        sl = d.GetComponent<SaveLoad>();
        val = d.GetComponent<Valentines>();
        t = d.GetComponent<TowerLogic>();
        ach = d.GetComponent<AchievementManager>();
        craft = d.GetComponent<CraftLogic>();
        trop = d.GetComponent<Trophies>();
        fp = d.GetComponent<FormationPresets>();
        tut = d.GetComponent<TutorialManager>();

        DPStext = GameObject.Find("ActiveFormation/dpsFondo/DPStext").GetComponent<Text>();
        sortGO = GameObject.Find("SortButtons");

        //Creamos la partida nueva, los datos del juego...
        GameDataList.Add(new GameDataSave(0d, 0d, 0d, 0d, 0d, 0d, 0d,
            true, true, true, true, true, true, true, true, false, 1, 1, 0d, 1, 0, 0, 1, "1.001", 0d, 0, false,
            0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d, false, 0, false, false, true, true, 0d, 0d, 0, 0d,
            false, false, false, false, 0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d, 0d, true, true, false, true, false, false,
            0d, true, true, 0d, 0d, false, false, false, false, 0d, false, 0d, 0d, 0d, false, 0d, 1d, 0d, 0, false,
            0, false, 0, 1, false, false, false, false, 0, "", 0, false, "", 0, 0, 0d, "", 0d, 0d, 0d, 0d));
    }

    void Update()
    {
        // Holding T shows tooltips for the moment only if they were off. falseShowTT records that
        // they were forced on, so releasing T turns them back off, once.
        if (Input.GetKeyDown(KeyCode.T) && !GameDataList[0].SHOW_TOOLTIPS)
        {
            falseShowTT = true;
            GameDataList[0].SHOW_TOOLTIPS = true;
        }
        if (Input.GetKeyUp(KeyCode.T) && falseShowTT)
        {
            falseShowTT = false;
            GameDataList[0].SHOW_TOOLTIPS = false;
        }

        // Space is ignored while the formation options are open, while the input field has focus,
        // and before cargadoT is set.
        if(!fp.FormationOptionsGO.activeInHierarchy && Input.GetKeyDown(KeyCode.Space) && !inpField.isFocused && cargadoT)
        {
            showingNSFW = !showingNSFW;
            UpdateNSFW();
        }
    }

    public void CheckGoogleSearch()
    {
        // Needs an exact, case-sensitive match with the whole input text.
        if (inpField.text=="is Pridavik real?")
        {
            //Steam
            if (!ach.BOOL_ACH["GOOLGER"])
            {
                ach.EarnAchievement("GOOLGER");
                ach.BOOL_ACH["GOOLGER"] = true;
                ach.BuildBoolAchString();
                SteamUserStats.SetAchievement("arks");
            }
            ShowNotification("No.", false);
        }
    }

    public void UpdateNSFW()
    {
        if (showingNSFW)
        {
            nsfwGO.SetActive(true);
            if (!ach.BOOL_ACH["PRODUCTIVE"])
            {
                ach.EarnAchievement("PRODUCTIVE");
                ach.BOOL_ACH["PRODUCTIVE"] = true;
                ach.BuildBoolAchString();
            }
        }
        else
        {
            nsfwGO.SetActive(false);
        }
    }

    public void HideNSFW()
    {
        nsfwGO.SetActive(false);
        showingNSFW = false;
    }

    void Start()
    {
        u.ChangeCG(nodeTTCG, 0, false, false);

        imgCG = l.mobImagen.transform.GetComponent<CanvasGroup>();
        StartCoroutine(Peke());

        ClosePopUp();
        UpdateNSFW();
        tutorialGO.SetActive(false);
        HideFusion();
        HideFusion2();
        statsUIGO.SetActive(false);

        staticTooltip.text = "";
    }

    bool inv;
    /// <summary>
    /// The inv flag drops repeat requests until InvokedMS runs. The delay is shortened by
    /// sonicReduction, and a result at or below zero fires on the next frame.
    /// </summary>
    public void InvokedMobSpawn(float spawnTime)
    {
        if (!inv)
        {
            inv = true;
            Invoke("InvokedMS", spawnTime-(spawn.sonicReduction));
        }
    }

    /// <summary>
    /// Picks the next opponent in priority order: boss first, then event mob, then tower floor,
    /// then normal mob. It then resets the shrink and spin animation that Peke applied.
    /// </summary>
    private void InvokedMS()
    {
        if (l.fightingBoss)//Si al morir estabamos luchando con el jefe, al volver a salir salimos otra vez contra el jefe
        {
            l.UpdateBossImg();
            l.StartBossCR(sdb.BossDataList[l.fightingBossID].KILL_TIME);

            l.leaveBossButton.SetActive(true);
        }
        else if (val.fightingEventMob)//Si estamos luchando con el mob del evento
        {
            l.mobImagen.sprite = val.eventMobImg[0];

            l.leaveBossButton.SetActive(true);
        }
        else
        {
            if(t.fightingFloor)//Si ya estamos peleando por el piso
            {
                l.mobImagen.sprite = l.mobImg[t.fightingFloorData.MOB_IMG];
            }
            else
            {
                l.UpdateMonsterImg();
            }

            l.UpdateDropText();
            l.UpdateMobStats();
            l.UpdateMonsterHP();

            l.bossTimeTxt.text = "";
        }

        l.cambiandoMob = false;
        invocando = false;

        l.mobImagen.transform.localScale = Vector3.one;
        // _currentScale has to be reset together with the transform, or the next Peke pass would
        // keep shrinking from the old value.
        _currentScale = 1;
        imgCG.alpha = 1f;

        l.mobImagen.transform.eulerAngles = new Vector3(0, 0, 0);

        inv = false;
    }

    CanvasGroup imgCG;
    /// <summary>
    /// TargetScale and InitScale are not read anywhere. The animation relies only
    /// on _dx.
    /// </summary>
    const float TargetScale = 0.001f, InitScale = 1;
    private float _currentScale = 1f;
    private float _deltaTime = 0.01f;
    private float _dx = 0.01998f;

    /// <summary>
    /// Runs for the whole life of the object. While invocando is set, it shrinks the mob by 0.01998
    /// every 0.01 seconds, so 1 reaches about 0 after roughly 50 steps, and it spins it 20 degrees
    /// per step. It does not stop at zero on its own, and the scale can go negative.
    /// </summary>
    IEnumerator Peke()
    {
        while (true)
        {
            if (invocando)
            {
                l.mobAttackBar.fillAmount = 0;

                _currentScale -= _dx;
                l.mobImagen.transform.localScale = Vector3.one * _currentScale;
                l.mobImagen.transform.Rotate(new Vector3(0, 0, 20));
            }

            yield return new WaitForSeconds(_deltaTime);
        }
    }

    public void ClosePopUp()
    {
        u.ChangeCG(popUpCG, 0, false, false);
    }

    public void ShowPopUp(string s)
    {
        u.ChangeCG(popUpCG, 1, true, true);
        popUpText.text = s;
    }

    public void ToggleTutorial(bool puedeClickarse)
    {
        if(puedeClickarse)
        {
            tutorialGO.SetActive(!tutorialGO.activeInHierarchy);
            if(tutorialGO.activeInHierarchy)
            {
                tut.UpdateBlocks();
            }
        }
    }

    public int GetFightingMobID()
    {
        return GameDataList[0].FIGHTING_MOB_ID;
    }

    public int GetMaxMob()
    {
        return GameDataList[0].MAX_MOB;
    }
    
    public int GetMap()
    {
        return sdb.MobsList[GetFightingMobID()].MAP;
    }

    /// <summary>
    /// Moves to the next map once the current max mob has at least one kill and the next mob
    /// belongs to a higher map. At the last mob, it stays on that mob's map.
    /// </summary>
    public int GetMaxMap()
    {
        if(GetMaxMob()+1<sdb.MobsList.Count)
        {
            if (sdb.MobsList[GetMaxMob()].MAP < sdb.MobsList[GetMaxMob() + 1].MAP && sdb.KillsList[GetMaxMob()].MATADOS > 0)
            {
                return sdb.MobsList[GetMaxMob() + 1].MAP;
            }
            else
            {
                return sdb.MobsList[GetMaxMob()].MAP;
            }
        }
        else
        {
            return sdb.MobsList[GetMaxMob()].MAP;
        }
    }

    public bool slimeSpawnEnabled = true;

    public void ToggleSlimeSpawn()
    {
        slimeSpawnEnabled = !slimeSpawnEnabled;
        if(slimeSpawnEnabled)
        {
            slimeSpawnEnabledImg.sprite = craft.activatedImg[1];
        }
        else
        {
            slimeSpawnEnabledImg.sprite = craft.activatedImg[0];
        }
    }

    public void CheckSlimeSpawnEnableUnlocked()
    {
        if(ach.achievements["SLIME HUNTER S"].Unlocked)
        {
            slimeToggleGO.SetActive(true);
        }
        else
        {
            slimeToggleGO.SetActive(false);
        }
    }

    public GameObject containerSlime, slimePref, slimeAlertContainer, slimeAlertPrefab, slimeToggleGO;
    public AudioSource bubbleSound;
    public Image slimeSpawnEnabledImg;

    //the slime spawn stuff
    public IEnumerator SlimeSpawn()
    {
        while(true)
        {
            float time = Random.Range(8000f, 20000f);
            yield return new WaitForSeconds(time);
            if(slimeSpawnEnabled)
            {
                if(GameDataList[0].SS)
                {
                    bubbleSound.Play();
                }
                
                // With derium_slimeHunter, the reward pin is spawned and counted right away and
                // saved. Without it, a clickable bubble is placed at a random screen position
                // instead.
                if(der.derium_slimeHunter)
                {
                    spawn.SpawnBall(129, 0, false, false, true);

                    GameDataList[0].SLIMES++;
                    ach.UpdateProgress(false, "slimehunter"); //Steam Slimehaunt
                    sl.SaveSome(false);
                }
                else
                {
                    Instantiate(slimeAlertPrefab, slimeAlertContainer.transform);
                    GameObject go = Instantiate(slimePref, containerSlime.transform);
                    go.GetComponent<Button>().onClick.AddListener(() => { SlimeRew(go); });

                    float x = Random.Range(100f, 860f);
                    float y = Random.Range(100f, 500f);
                    go.transform.position = new Vector3(x, y, 0);
                }
            }
        }
    }
    /// <summary>
    /// Clears every pending alert, not just the one for this bubble. The count is not saved here,
    /// unlike the automatic path.
    /// </summary>
    public void SlimeRew(GameObject go) //Slime bubble reward
    {
        foreach (Transform g in slimeAlertContainer.transform)
        {
            Destroy(g.gameObject);
        }
        ch.SpawnChest(4, 0, 38, "BLOOP BLOOOOP!", "You found a\nSmall Potion Pin!");

        GameDataList[0].SLIMES++;
        ach.UpdateProgress(false, "slimehunter"); //Steam Slimehaunt
        Destroy(go);
    }

    #region Autofusion
    public float fuseT = 0, fuseD = 300;
    public bool autofusing;
    public Coroutine tickCR;
    public Image autoChargeImg;

    //Start coroutine, not functional way, but better than the previous
    public void StartAutoFuseTimer()
    {
        // Copies the duration from season when starting. Later changes need UpdateFuseTime.
        fuseD = season.autoFtime;
        tickCR = StartCoroutine(StartAutoF());
    }

    public void UpdateFuseTime()
    {
        fuseD = season.autoFtime;
    }

    /// <summary>
    /// Accumulates frame time until fuseT passes fuseD, then fires and resets. With fuseD at 300,
    /// that is about one fusion attempt every 300 seconds. The loop ends as soon as AUTOF turns
    /// false, so it has to be restarted afterwards.
    /// </summary>
    public IEnumerator StartAutoF()
    {
        while (GameDataList[0].AUTOF)
        {
            if(fuseT <= fuseD)
            {
                fuseT += Time.deltaTime;
            }
            else
            {
                if(season.GetSeason(28))//Si está activo el auto fuser sin las restricciones
                {
                    AutoFuseExe();
                    if(season.GetSeason(212))
                    {
                        // elfFuseComboChance adds to the combo chance of autoCombo.
                        if (Random.Range(0f, 100f) <= season.autoCombo + spawn.elfFuseComboChance)
                        {
                            if (season.GetSeason(217))
                            {
                                Invoke("AutoFuseExe", 0.1f);
                                Invoke("AutoFuseExe", 0.2f);
                            }
                            else
                            {
                                Invoke("AutoFuseExe", 0.1f);
                            }
                        }
                    }
                }
                // Reset even when season 28 is inactive, so the timer keeps cycling without fusing
                // anything.
                fuseT = 0;
            }

            autoChargeImg.fillAmount = fuseT / fuseD;
            yield return null;
        }
    }

    /// <summary>
    /// Fuses at most one pair per call. AUTOFULL raises each per-set tier cap by 1, for example
    /// Core Set goes from below 10 to below 11.
    /// </summary>
    public void AutoFuseExe()
    {
        int coreLeafTierCap = 10, swordBubblesTierCap = 7, trashTierCap = 3, alchemyTierCap = 10, healingTierCap = 8;
        if (GameDataList[0].AUTOFULL)
        {
            coreLeafTierCap = 11;
            swordBubblesTierCap = 8;
            trashTierCap = 4;
            alchemyTierCap = 11;
            healingTierCap = 9;
        }
        //Lo que hacemos es asegurarnos que no están desbloqueados los acorns, ya que si no lo están, los acorns son el sustituto de los pins.
        if (season.DismPinsCG.alpha != 1)
        {
            //Empezamos a recorrer los pins que tenemos equipados
            foreach (Transform pinT in spawn.container.transform)
            {
                //Guardamos una referencia a cada pin y en un aux el id del mismo
                PinInformation p = pinT.GetComponent<PinInformation>();
                // Only the first pin, in sibling order, that qualifies and has a partner is fused.
                int SEARCH = p.PIN_ID;

                if ((p.SET_NAME == "Particles Set" && GameDataList[0].AUTOPART && sdb.PinsList[p.PIN_ID].TIER < 24) ||
                    (p.SET_NAME == "Core Set" && GameDataList[0].AUTOCORE && sdb.PinsList[p.PIN_ID].TIER < coreLeafTierCap) ||
                    (p.SET_NAME == "Sword Set" && GameDataList[0].AUTOCORE10 && sdb.PinsList[p.PIN_ID].TIER < swordBubblesTierCap) ||
                    (p.SET_NAME == "Bubbles Set" && GameDataList[0].AUTOBUB && sdb.PinsList[p.PIN_ID].TIER < swordBubblesTierCap) ||
                    (p.SET_NAME == "Leaf Set" && GameDataList[0].AUTOLEAF && sdb.PinsList[p.PIN_ID].TIER < coreLeafTierCap) ||
                    (p.SET_NAME == "Alchemy Set" && GameDataList[0].AUTOALCH && sdb.PinsList[p.PIN_ID].TIER < alchemyTierCap) ||
                    (p.SET_NAME == "Healing Set" && GameDataList[0].AUTOHEAL && sdb.PinsList[p.PIN_ID].TIER < healingTierCap) ||
                    (p.SET_NAME == "Wish Set" && GameDataList[0].AUTOWISH && sdb.PinsList[p.PIN_ID].TIER < 10) ||
                    (p.SET_NAME == "Trash Set" && GameDataList[0].AUTOSCRAP && sdb.PinsList[p.PIN_ID].TIER < trashTierCap))
                {
                    //Comprobamos que el pin tenga RESULTADO
                    if (p.RESULTADO > 0)
                    {
                        //Comprobamos si es un pin fusionable o no
                        if (sdb.NewPins[SEARCH].FUSABLE)
                        {
                            bool existe = false;
                            int count = 0;
                            //Si lo es, empezamos a recorrer los pins spawneados para ver cuantos de ese mismo nos quedan
                            foreach (Transform g1 in spawn.container.transform)
                            {
                                //Para no contar el mismo pin, si ya hemos contado más de 1 (2) salimos del bucle, ya que ya tenemos que fusionar esos.
                                if (g1.GetComponent<PinInformation>().PIN_ID == SEARCH)
                                {
                                    count++;
                                    // The count includes pinT itself, so reaching 2 means one
                                    // other matching pin exists.
                                    if (count == 2)
                                    {
                                        existe = true;
                                        break;
                                    }
                                }
                            }
                            //Comprobamos que encontramos 2 pins iguales (sin contar con el mismo pin en el que le hemos dado click)
                            if (existe)
                            {
                                //Los destruimos a los dos, y spawneamos uno nuevo con el valor de RESULTADO del pin en el que hemos cliqueado
                                sdb.NewPins[SEARCH].AM -= 2;

                                GameDataList[0].TOTAL_FUSE++;
                                GameDataList[0].PRES_FUSE += 1 + trop.bonuseExtraFuse;
                                GameDataList[0].PRES_FUSE1 += 1 + trop.bonuseExtraFuse;
                                // A crit roll can spawn the tier above RESULTADO, but only for
                                // Particles Set, with season 18 active, at tiers up to
                                // maxCritTier.
                                if (GameDataList[0].CRIT && p.SET_NAME == "Particles Set" && season.GetSeason(18) && sdb.PinsList[p.PIN_ID].TIER <= season.maxCritTier)
                                {
                                    if (Random.Range(0f, 100f) <= season.highTierChance)
                                    {
                                        spawn.SpawnBall(p.RESULTADO + 1, 0, false, false, true);
                                        if (GameDataList[0].SHOW_FX)
                                        {
                                            Instantiate(spawn.spnCrit, spawn.effectsContainer.transform).transform.position = transform.position;
                                        }
                                    }
                                    else
                                    {
                                        spawn.SpawnBall(p.RESULTADO, 0, false, false, true);
                                    }
                                }
                                else
                                {
                                    // Pin 235 ignores RESULTADO and yields pin 179 or pin 189 with
                                    // even odds, because Random.Range(1, 3) returns 1 or 2.
                                    if (p.PIN_ID == 235)
                                    {
                                        if (Random.Range(1, 3) == 1)
                                        {
                                            spawn.SpawnBall(179, 0, false, false, true);
                                        }
                                        else
                                        {
                                            spawn.SpawnBall(189, 0, false, false, true);
                                        }
                                    }
                                    else
                                    {
                                        spawn.SpawnBall(p.RESULTADO, 0, false, false, true);
                                    }
                                }

                                //Sumamos 2 al contador de Mixed en el save data del pin actual
                                sdb.OwnedPinsStatsList[SEARCH].MIXED += 2;

                                //Guardamos el índice del pin actual para no eliminarlo de la cadena de ownedList, ya que quiero mandarme el gameobject a su spot en memoria (global save) para serializarlo correctamente y que no se rompa nada
                                int YO = pinT.transform.GetSiblingIndex();

                                //Ademas, guardamos el índice del pin que ha generado esta fusión para no destruirlo cambiando las posiciones de memoria de todos los spawneados despues de este.
                                foreach (Transform g2 in spawn.container.transform)
                                {
                                    if (g2.GetSiblingIndex() != YO)
                                    {
                                        if (g2.GetComponent<PinInformation>().PIN_ID == SEARCH)
                                        {
                                            OwnedList.Remove(g2.gameObject);
                                            Destroy(g2.gameObject);
                                            break;
                                        }
                                    }
                                }
                                //Desactivamos los dos pins
                                OwnedList.Remove(pinT.gameObject);

                                // Called before Destroy takes effect, so both pins are still
                                // children at this point. The destroyed partner is still counted
                                // too.
                                spawn.GetPinsOcupados();

                                Destroy(pinT.gameObject);
                                // Leaving right away is required, because the container's children
                                // are changing while the foreach is walking them.
                                break;
                            }
                        }
                    }
                }
            }
        }
    }
    #endregion

    public int GetTotalPins()
    {
        //restando id 0
        return sdb.PinsList.Count - 1;
    }

    public int GetUnlockedPins()
    {
        int aux = 0;

        foreach (OwnedPinsSaveInfo p in sdb.OwnedPinsStatsList)
        {
            if (p.OWNED > 0)
            {
                aux++;
            }
        }
        return aux;
    }

    #region Snowman functions
    public Animator anim;
    public void SnowManMove()
    {
        anim.enabled = !anim.enabled;
    }
    #endregion

    #region Random Seed
    public void GenerateSeed()
    {
        // A seed of 0 or above 100000000 is replaced, and the step resets to 0. Any other seed is
        // kept, so the sequence continues where it left off after a load.
        if(GameDataList[0].RANDOM_SEED == 0)
        {
            GameDataList[0].RANDOM_SEED = Random.Range(1, 100000000);
            GameDataList[0].RANDOM_STEP = 0;
        }
        else if(GameDataList[0].RANDOM_SEED>100000000)
        {
            GameDataList[0].RANDOM_SEED = Random.Range(1, 100000000);
            GameDataList[0].RANDOM_STEP = 0;
        }
        
        RandomContinuous.Init((int)GameDataList[0].RANDOM_SEED);
    }

    /// <summary>
    /// extraTry is not used. Each call consumes one step, so results depend on the order of calls
    /// made against the saved step.
    /// </summary>
    public float GetRandomSeed(int extraTry)
    {
        float r = RandomContinuous.NextFeatureRange((int)GameDataList[0].RANDOM_STEP, 0, 100);
        GameDataList[0].RANDOM_STEP++;
        return r;
    }

    public int GetRandomInt(int min, int max)
    {
        int r = RandomContinuous.NextFeatureRangeInt((int)GameDataList[0].RANDOM_STEP, min, max);
        GameDataList[0].RANDOM_STEP++;
        return r;
    }
    #endregion

    UnityEngine.Random.State randomState;

    #region Fusionator
    public GameObject fusionatorGO, fusionatorSelecGO, _fusionContainer, fusionPinPrefab;
    /// <summary>
    /// Only pins from these sets with a RESULTADO above 0 are offered for Fusionator selection.
    /// </summary>
    private string[] AllowedFusePins = new string[] { "Particles Set", "Sword Set", "Bubbles Set", "Leaf Set", "Wish Set", "Libra Set",
        "Spoil Set", "Alchemy Set", "Trash Set", "Healing Set", "Core Set" };
    public Image fusionImg1, fusionImg2;


    public void UpdateFusionator()
    {
        if (ach.achievements["FUSIONATOR"].Unlocked)
        {
            ShowFusion();
        }
    }

    /// <summary>
    /// ShowFusion deactivates the object and HideFusion activates it, the opposite of what the
    /// names suggest. Callers depend on this.
    /// </summary>
    public void ShowFusion()
    {
        fusionatorGO.SetActive(false);
    }
    public void HideFusion()
    {
        fusionatorGO.SetActive(true);
    }
    public void ShowFusion2()
    {
        fusionatorSelecGO.SetActive(true);
        UpdateFusionList();
    }
    public void HideFusion2()
    {
        fusionatorSelecGO.SetActive(false);
    }

    public void SelectFusionatorPin(int id)
    {
        GameDataList[0].FUSION_PIN = id;
        UpdateFusionImage();
        HideFusion2();
    }

    public void UpdateFusionImage()
    {
        fusionImg1.sprite = spawn.PinsImages[GameDataList[0].FUSION_PIN];
        fusionImg2.sprite = spawn.PinsImages[GameDataList[0].FUSION_PIN];
    }

    private void UpdateFusionList()
    {
        foreach(Transform t in _fusionContainer.transform)
        {
            Destroy(t.gameObject);
        }

        foreach(OwnedPinsSaveInfo o in sdb.OwnedPinsStatsList)
        {
            if(o.OWNED>0)
            {
                if(sdb.PinsList[o.ID].RESULTADO > 0 && AllowedFusePins.Contains(sdb.PinsList[o.ID].SET))
                {
                    GameObject go = Instantiate(fusionPinPrefab, _fusionContainer.transform);
                    go.name = o.ID.ToString();
                    // o is the foreach variable and is scoped per iteration in C# 5 and later, so
                    // each button keeps its own ID.
                    go.GetComponent<Button>().onClick.AddListener(() => { SelectFusionatorPin(o.ID); });
                    go.GetComponent<Image>().sprite = spawn.PinsImages[o.ID];
                }
            }
        }
    }

    /// <summary>
    /// Only the first pin matching FUSION_PIN is considered. If it has no partner, the method stops
    /// without looking any further.
    /// </summary>
    public void FusionatorExe()
    {
        foreach (Transform g in spawn.container.transform)
        {
            //Guardamos una referencia a cada pin y en un aux el id del mismo
            PinInformation p = g.GetComponent<PinInformation>();
            int SEARCH = p.PIN_ID;

            //Vamos a comprobar si este pin es el pin que queremos fusionar.
            if (SEARCH == GameDataList[0].FUSION_PIN)
            {
                bool existe = false;
                int count = 0;
                //Si lo es, empezamos a recorrer los pins spawneados para ver cuantos de ese mismo nos quedan
                foreach (Transform g1 in spawn.container.transform)
                {
                    //Para no contar el mismo pin, si ya hemos contado más de 1 (2) salimos del bucle, ya que ya tenemos que fusionar esos.
                    if (g1.GetComponent<PinInformation>().PIN_ID == SEARCH)
                    {
                        count++;
                        if (count == 2)
                        {
                            existe = true;
                            break;
                        }
                    }
                }
                //Comprobamos que encontramos 2 pins iguales (sin contar con el mismo pin en el que le hemos dado click)
                if (existe)
                {
                    //Los destruimos a los dos, y spawneamos uno nuevo con el valor de RESULTADO del pin en el que hemos cliqueado
                    sdb.NewPins[SEARCH].AM -= 2;

                    GameDataList[0].TOTAL_FUSE++;
                    GameDataList[0].PRES_FUSE += 1 + trop.bonuseExtraFuse;
                    GameDataList[0].PRES_FUSE1 += 1 + trop.bonuseExtraFuse;
                    if (GameDataList[0].CRIT && p.SET_NAME == "Particles Set" && season.GetSeason(18) && sdb.PinsList[p.PIN_ID].TIER <= season.maxCritTier)
                    {
                        if (Random.Range(0f, 100f) <= season.highTierChance)
                        {
                            spawn.SpawnBall(p.RESULTADO + 1, 0, false, false, true);
                            if (GameDataList[0].SHOW_FX)
                            {
                                Instantiate(spawn.spnCrit, spawn.effectsContainer.transform).transform.position = transform.position;
                            }
                        }
                        else
                        {
                            spawn.SpawnBall(p.RESULTADO, 0, false, false, true);
                        }
                    }
                    else
                    {
                        if (p.PIN_ID == 235)
                        {
                            if (Random.Range(1, 3) == 1)
                            {
                                spawn.SpawnBall(179, 0, false, false, true);
                            }
                            else
                            {
                                spawn.SpawnBall(189, 0, false, false, true);
                            }
                        }
                        else
                        {
                            spawn.SpawnBall(p.RESULTADO, 0, false, false, true);
                        }
                    }

                    //Sumamos 2 al contador de Mixed en el save data del pin actual
                    sdb.OwnedPinsStatsList[SEARCH].MIXED += 2;

                    //Guardamos el índice del pin actual para no eliminarlo de la cadena de ownedList, ya que quiero mandarme el gameobject a su spot en memoria (global save) para serializarlo correctamente y que no se rompa nada
                    int YO = g.transform.GetSiblingIndex();

                    //Ademas, guardamos el índice del pin que ha generado esta fusión para no destruirlo cambiando las posiciones de memoria de todos los spawneados despues de este.
                    foreach (Transform g2 in spawn.container.transform)
                    {
                        if (g2.GetSiblingIndex() != YO)
                        {
                            if (g2.GetComponent<PinInformation>().PIN_ID == SEARCH)
                            {
                                OwnedList.Remove(g2.gameObject);
                                Destroy(g2.gameObject);
                                break;
                            }
                        }
                    }
                    //Desactivamos los dos pins
                    OwnedList.Remove(g.gameObject);

                    spawn.GetPinsOcupados();

                    Destroy(g.gameObject);
                    break;
                }
                else
                {
                    break;
                }
            }
        }
    }
    #endregion

    #region StaticTooltip
    public void UpdateStaticTooltop(string t)
    {
        staticTooltip.text = t;
    }
    #endregion
    #region StandardValues UI
    public GameObject statsUIGO;
    public void ToggleStatsUI()
    {
        statsUIGO.SetActive(!statsUIGO.activeInHierarchy);
    }
    #endregion

    /// <summary>
    /// First zeroes every amount, then sets all entries except ID 0 to 1. Slot 0 is always left at
    /// 0.
    /// </summary>
    public void SuperCheat()
    {
        foreach(NewPinsSave n in sdb.NewPins)
        {
            n.AM = 0;
        }

        foreach (NewPinsSave n in sdb.NewPins)
        {
            if (n.ID > 0)
            {
                n.AM = 1;
            }
        }

        foreach (CraftsDataSave a in sdb.CraftsDataSaveList)
        {
            a.TIMES_COMPLETED_TOTAL = 1;
        }

        foreach (FormationsOwned f in sdb.OwnedFormationsList)
        {
            f.LEVEL = 1;
        }

        foreach (PinsTunedSaveData t in sdb.TunedSaveDataList)
        {
            t.EXP = 500000;
        }
    }

    
    public void Cheat()
    {
        sdb.OwnedFormationsList[32].LEVEL = 1;
    }
}
