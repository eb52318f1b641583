/*
 * Shows the player's pin collection and a mob bestiary as Unity UI. It reads static definitions
 * and save data from StaticDataBase, and buff flags from sibling components on the "Scripts"
 * object. CreateCollection rebuilds one tile per pin of type 1, 2 or 3, names each tile with its
 * numeric pin id, orders the tiles by ORDEN and, a second later, syncs each tile's toggle with
 * FUSABLE. UpdateStats fills the detail panel for one pin through GetStats and records it as the
 * selection that ChargeDesglose breaks down factor by factor. BuildMobCollection creates map
 * panels and mob buttons, which CheckAllMobColVisible and UpdateMobStatsCol later reach again by
 * name, position and id.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

/// <summary>
/// Every method reads through the references cached in Awake, so none can be called before Awake
/// has run. Every lookup of a tile or panel depends on the naming and ordering scheme set when
/// those objects are created.
/// </summary>
public class CollecionLogic : MonoBehaviour
{
    private Main main;
    private StaticDataBase sdb;
    private SpawnBalls spawn;
    private FormationsLogic fLogic;
    private BigNumbers bn;
    private Utilities u;
    private PlayFabConnect p;
    private TuningLogic tLogic;
    private Levels l;
    private DeriumShop der;
    private Season season;
    private MapLogic mlogic;
    private AchievementManager ach;
    private Trophies trop;
    /// <summary>
    /// Id of the pin last passed to UpdateStats. ChargeDesglose reads it, so before any UpdateStats
    /// call the breakdown describes pin id 1.
    /// </summary>
    private int selectedCollectionpin = 1;

    /// <summary>
    /// Rebuilt from scratch on each OrdenarColeccion call. After sorting it holds the tiles in
    /// ORDEN order.
    /// </summary>
    public List<GameObject> collectionSortList = new List<GameObject>();

    [Header("<< COLLECCION PINS >>")]
    public GameObject collectionContainer;
    public GameObject collectionPin;

    [Space(10f)]
    public Sprite locked;

    public TMP_Text dmgTT;
    public TMP_Text cdTT;
    public TMP_Text cpsTT;
    public TMP_Text hpTT;
    public TMP_Text critTT;
    public TMP_Text critDmgTT;
    public TMP_Text leechTT;
    public TMP_Text doubleTT;
    public TMP_Text recSpTT;
    public TMP_Text recAmTT;
    public TMP_Text dmgBTT;
    public TMP_Text cdBTT;
    public TMP_Text cpsBTT;
    public TMP_Text hpBTT;
    public TMP_Text nameTT;
    public TMP_Text fraseTT;
    public TMP_Text setTT;
    public TMP_Text descTT;
    public TMP_Text tipoTT;
    public TMP_Text currStatsTT;
    public Image pinImg;
    public CanvasGroup statsBCG;
    public CanvasGroup statsCG;

    [Space(10f)]
    public CanvasGroup collectionDesgloseBut;

    public Text chargeDesgloseText;
    public CanvasGroup chargeDesgloseCG;

    [Space(10f)]
    public TMP_Text totalCollectionText;

    [Header("<< MOBS COLLECCION >>")]
    public GameObject mobColPrefab;

    public GameObject mobColPanelPrefab;
    public Transform _mobCollContainer;
    public Transform _mobListContainer;
    public Text mobNameTextCol;
    public Text mobMapTextCol;
    public Text d1Col;
    public Text d2Col;
    public Text d3Col;
    public Text d4Col;
    public TMP_Text mobDescTextCol;
    public Image mobImageCol;
    public Image d1ImgCol;
    public Image d2ImgCol;
    public Image d3ImgCol;
    public Image d4ImgCol;
    public Image fondoImg;
    public CanvasGroup mobsColCG;

    private void Awake()
    {
        // All collaborators live on one scene object named "Scripts". GameObject.Find returns null
        // when no active object has that name, and every later call here would then fail.
        var s = GameObject.Find("Scripts");
        main = s.GetComponent<Main>();
        sdb = s.GetComponent<StaticDataBase>();
        spawn = s.GetComponent<SpawnBalls>();
        fLogic = s.GetComponent<FormationsLogic>();
        bn = s.GetComponent<BigNumbers>();
        u = s.GetComponent<Utilities>();
        p = s.GetComponent<PlayFabConnect>();
        tLogic = s.GetComponent<TuningLogic>();
        l = s.GetComponent<Levels>();
        der = s.GetComponent<DeriumShop>();
        season = s.GetComponent<Season>();
        mlogic = s.GetComponent<MapLogic>();
        ach = s.GetComponent<AchievementManager>();
        trop = s.GetComponent<Trophies>();
    }

    private void Start()
    {
        // Starts with the charge breakdown hidden. This relies on u, which Awake assigns before
        // Start runs.
        ChargeDesgloseClear();
    }

    public void CreateCollection()
    {
        // Se destruyen todos los pines de la coleccion
        foreach (Transform child in collectionContainer.transform)
        {
            // Destroy is deferred until the end of the frame, so the old tiles are still children
            // when OrdenarColeccion runs below. They are sorted along with the new ones by their
            // numeric names and disappear afterwards.
            Destroy(child.gameObject);
        }

        // Crear todos los pines
        for (int id = 0; id < sdb.OwnedPinsStatsList.Count; id++)
        {
            // The loops run to OwnedPinsStatsList.Count while the builders index PinsList by the
            // same id, so PinsList must be at least that long. There are three passes, one per
            // TYPE, and each builder only acts on its own type. Ids with any other TYPE get no
            // tile.
            CreateCollectionPin(id, false);
        }

        for (int id = 0; id < sdb.OwnedPinsStatsList.Count; id++)
        {
            CreateCollectionSupportPin(id, false);
        }

        for (int id = 0; id < sdb.OwnedPinsStatsList.Count; id++)
        {
            CreateCollectionPassivePin(id, false);
        }

        // Sorting after all three passes interleaves tiles of every type by ORDEN and replaces the
        // creation order.
        OrdenarColeccion();
        // Runs one second later through Invoke. By then the deferred Destroy calls have completed,
        // so only the new tiles are iterated.
        Invoke(nameof(InvokedUpdateFusableToggle), 1f);
    }

    /// <summary>
    /// Target of the delayed Invoke in CreateCollection; it forwards to UpdateFusableToggle.
    /// </summary>
    void InvokedUpdateFusableToggle()
    {
        UpdateFusableToggle();
    }

    /// <summary>
    /// Builds or refreshes the tile of one TYPE 1 pin; any other type returns without touching
    /// anything. With _isUpdate false a new tile is instantiated and named with the id. With
    /// _isUpdate true the existing tile is found by that name; Transform.Find returns null if it
    /// was never created, and the .gameObject access would then throw.
    /// </summary>
    public void CreateCollectionPin(int id, bool _isUpdate)
    {
        if (sdb.PinsList[id].TYPE == 1)
        {
            GameObject newCollectionPin;
            if (!_isUpdate)
            {
                newCollectionPin = Instantiate(collectionPin, collectionContainer.transform);
                newCollectionPin.name = id.ToString();
            }
            else
            {
                newCollectionPin = collectionContainer.transform.Find(id.ToString()).gameObject;
            }

            // Both branches set the name, sprite, icon slots, alpha and toggle. A refresh with
            // _isUpdate true therefore fully overwrites the tile's earlier owned or unowned look.
            if (sdb.OwnedPinsStatsList[id].OWNED > 0)
            {
                newCollectionPin.transform.Find("Name").GetComponent<TMP_Text>().text = sdb.PinsList[id].NAME;
                newCollectionPin.transform.Find("PinImg").GetComponent<Image>().sprite =
                    spawn.PinsImages[sdb.PinsList[id].IMG];
                // COLOR, LUZ and SPEED are used directly as indices into TiposImg, each on its own
                // icon slot. A COLOR of 99 instead shows only the icon at index 11 and hides the
                // other two slots.
                if (sdb.PinsList[id].COLOR != 99)
                {
                    newCollectionPin.transform.Find("PinImg/Tipos/t1").GetComponent<Image>().sprite =
                        fLogic.TiposImg[sdb.PinsList[id].COLOR];
                    newCollectionPin.transform.Find("PinImg/Tipos/t2").GetComponent<Image>().sprite =
                        fLogic.TiposImg[sdb.PinsList[id].LUZ];
                    newCollectionPin.transform.Find("PinImg/Tipos/t3").GetComponent<Image>().sprite =
                        fLogic.TiposImg[sdb.PinsList[id].SPEED];
                    newCollectionPin.transform.Find("PinImg/Tipos/t1").gameObject.SetActive(true);
                    newCollectionPin.transform.Find("PinImg/Tipos/t2").gameObject.SetActive(true);
                    newCollectionPin.transform.Find("PinImg/Tipos/t3").gameObject.SetActive(true);
                }
                else
                {
                    newCollectionPin.transform.Find("PinImg/Tipos/t1").GetComponent<Image>().sprite =
                        fLogic.TiposImg[11];
                    newCollectionPin.transform.Find("PinImg/Tipos/t1").gameObject.SetActive(true);
                    newCollectionPin.transform.Find("PinImg/Tipos/t2").gameObject.SetActive(false);
                    newCollectionPin.transform.Find("PinImg/Tipos/t3").gameObject.SetActive(false);
                }

                #region disable pins season off

                // Owned tiles get full opacity; the unowned branch uses alpha 70 of 255 to dim
                // them.
                newCollectionPin.GetComponent<Image>().color = new Color32(255, 255, 255, 255);

                // While GetSeason(28) is true, the toggle shows for owned attack pins outside
                // Event Set and BoB Set that are not named Omega. Every other owned attack pin
                // gets the toggle's CanvasGroup at alpha 0 with both flags false.
                if (season.GetSeason(28))
                {
                    if (sdb.PinsList[id].SET == "Event Set" ||
                        sdb.PinsList[id].SET == "BoB Set" ||
                        sdb.PinsList[id].NAME == "Omega")
                    {
                        u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 0.00f, false,
                            false);
                    }
                    else
                    {
                        u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 1.00f, true,
                            true);
                    }
                }
                else
                {
                    u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 0.00f, false,
                        false);
                }

                #endregion
            }
            else
            {
                newCollectionPin.transform.Find("Name").GetComponent<TMP_Text>().text = "";
                newCollectionPin.transform.Find("PinImg").GetComponent<Image>().sprite = spawn.PinsImages[0];
                newCollectionPin.transform.Find("PinImg/Tipos/t1").gameObject.SetActive(false);
                newCollectionPin.transform.Find("PinImg/Tipos/t2").gameObject.SetActive(false);
                newCollectionPin.transform.Find("PinImg/Tipos/t3").gameObject.SetActive(false);
                newCollectionPin.GetComponent<Image>().color = new Color32(255, 255, 255, 70);
                u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 0.00f, false, false);
            }

            // SETS WITHOUT TOGGLE
            if (season.GetSeason(28))
            {
                // Runs after the owned and unowned branches. A Transformer Set pin therefore loses
                // its toggle while GetSeason(28) is true, even when the block above turned it on.
                if (sdb.PinsList[id].SET == "Transformer Set")
                {
                    u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 0.00f, false,
                        false);
                }
            }
        }
    }

    /// <summary>
    /// Derives a pin's level from its tuning EXP and FACTOR by inverting a quadratic: with k =
    /// level − 1, level k + 1 needs EXP ≥ FACTOR·k·(k + 1). The entry is matched by LIST_ID and the
    /// first match wins. A pin with no entry uses EXP 0 and FACTOR 500, which gives level 1.
    /// </summary>
    public int GetPinLevelInt(int id)
    {
        double unitExp = 0;
        double factor = 500;
        foreach (PinsTunedSaveData item in sdb.TunedSaveDataList)
        {
            if (item.LIST_ID == id)
            {
                unitExp = item.EXP;
                factor = item.FACTOR;
                break;
            }
        }

        // Example with FACTOR 500 and EXP 1000: sqrt(250000 + 2000000) = 1500, and (1500 − 500) /
        // 1000 = 1, which floors to 1 plus 1, so level 2. EXP 2999 still gives level 2 (1.9996
        // floors to 1), and EXP 3000 gives level 3.
        return (int)(Math.Floor((Math.Sqrt(Math.Pow(factor, 2) + factor * 4 * unitExp) - factor) / (factor * 2)) + 1);
    }

    /// <summary>
    /// Turns a level into a charge multiplier: one percent per level above 1, plus five percent for
    /// each full ten levels. Level 1 gives 1.00, level 11 gives 1 + (10 + 5) / 100 = 1.15, and
    /// level 25 gives 1 + (24 + 10) / 100 = 1.34. Each call reruns the TunedSaveDataList scan
    /// inside GetPinLevelInt.
    /// </summary>
    public double GetPinLevelMulti(int ID)
    {
        var level = GetPinLevelInt(ID) - 1;
        return 1 + (level + Math.Floor(level / 10d) * 5) / 100f;
    }

    /// <summary>
    /// Same create-or-refresh contract as CreateCollectionPin, for TYPE 2 pins. Owned tiles show
    /// the single type icon at TiposImg index 10.
    /// </summary>
    public void CreateCollectionSupportPin(int id, bool _isUpdate)
    {
        if (sdb.PinsList[id].TYPE == 2)
        {
            GameObject newCollectionPin;
            if (!_isUpdate)
            {
                newCollectionPin = Instantiate(collectionPin, collectionContainer.transform);
                newCollectionPin.name = id.ToString();
            }
            else
            {
                newCollectionPin = collectionContainer.transform.Find(id.ToString()).gameObject;
            }

            if (sdb.OwnedPinsStatsList[id].OWNED > 0)
            {
                newCollectionPin.transform.Find("Name").GetComponent<TMP_Text>().text = sdb.PinsList[id].NAME;
                newCollectionPin.transform.Find("PinImg").GetComponent<Image>().sprite =
                    spawn.PinsImages[sdb.PinsList[id].IMG];
                newCollectionPin.transform.Find("PinImg/Tipos/t1").GetComponent<Image>().sprite =
                    fLogic.TiposImg[10];
                newCollectionPin.transform.Find("PinImg/Tipos/t1").gameObject.SetActive(true);

                newCollectionPin.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                // The season block below overwrites this state in both of its branches. The toggle
                // ends up showing only for Healing Set pins while GetSeason(28) is true.
                u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 1.00f, true, true);

                #region disable pins season off

                if (season.GetSeason(28))
                {
                    if (sdb.PinsList[id].SET == "Healing Set")
                    {
                        u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 1.00f, true,
                            true);
                    }
                    else
                    {
                        u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 0.00f, false,
                            false);
                    }
                }
                else
                {
                    u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 0.00f, false,
                        false);
                }

                #endregion
            }
            else
            {
                newCollectionPin.transform.Find("Name").GetComponent<TMP_Text>().text = "";
                newCollectionPin.transform.Find("PinImg").GetComponent<Image>().sprite = spawn.PinsImages[0];
                newCollectionPin.GetComponent<Image>().color = new Color32(255, 255, 255, 70);
                newCollectionPin.transform.Find("PinImg/Tipos/t1").gameObject.SetActive(false);
                u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 0.00f, false, false);
            }

            // Applied to owned and unowned tiles alike, since neither branch above touches these
            // two slots.
            newCollectionPin.transform.Find("PinImg/Tipos/t2").gameObject.SetActive(false);
            newCollectionPin.transform.Find("PinImg/Tipos/t3").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// TYPE 3 variant of the same contract. Owned tiles show name and image, and the toggle ends up
    /// visible only for Core Set, Alchemy Set and Trash Set pins while GetSeason(28) is true.
    /// </summary>
    public void CreateCollectionPassivePin(int id, bool _isUpdate)
    {
        if (sdb.PinsList[id].TYPE == 3)
        {
            GameObject newCollectionPin;
            if (!_isUpdate)
            {
                newCollectionPin = Instantiate(collectionPin, collectionContainer.transform);
                newCollectionPin.name = id.ToString();
            }
            else
            {
                newCollectionPin = collectionContainer.transform.Find(id.ToString()).gameObject;
            }

            if (sdb.OwnedPinsStatsList[id].OWNED > 0)
            {
                newCollectionPin.transform.Find("Name").GetComponent<TMP_Text>().text = sdb.PinsList[id].NAME;
                newCollectionPin.transform.Find("PinImg").GetComponent<Image>().sprite =
                    spawn.PinsImages[sdb.PinsList[id].IMG];

                #region disable pins season off

                newCollectionPin.GetComponent<Image>().color = new Color32(255, 255, 255, 255);
                u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 1.00f, true, true);

                if (season.GetSeason(28))
                {
                    if (sdb.PinsList[id].SET == "Core Set" ||
                        sdb.PinsList[id].SET == "Alchemy Set" ||
                        sdb.PinsList[id].SET == "Trash Set")
                    {
                        u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 1.00f, true,
                            true);
                    }
                    else
                    {
                        u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 0.00f, false,
                            false);
                    }
                }
                else
                {
                    u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 0.00f, false,
                        false);
                }

                #endregion
            }
            else
            {
                newCollectionPin.transform.Find("Name").GetComponent<TMP_Text>().text = "";
                newCollectionPin.transform.Find("PinImg").GetComponent<Image>().sprite = spawn.PinsImages[0];
                newCollectionPin.GetComponent<Image>().color = new Color32(255, 255, 255, 70);
                u.ChangeCG(newCollectionPin.transform.Find("Toggle").GetComponent<CanvasGroup>(), 0.00f, false, false);
            }

            // All three icon slots are hidden after either branch, so passive tiles never show
            // type icons.
            newCollectionPin.transform.Find("PinImg/Tipos/t1").gameObject.SetActive(false);
            newCollectionPin.transform.Find("PinImg/Tipos/t2").gameObject.SetActive(false);
            newCollectionPin.transform.Find("PinImg/Tipos/t3").gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Reorders the container's children by each pin's ORDEN through SetSiblingIndex, which sets
    /// Unity UI draw and layout order. Enumerable.OrderBy is stable, so tiles with equal ORDEN keep
    /// their current relative order.
    /// </summary>
    public void OrdenarColeccion()
    {
        collectionSortList.Clear();
        foreach (Transform child in collectionContainer.transform)
        {
            collectionSortList.Add(child.gameObject);
        }

        // Sort key is the pin's ORDEN from PinsList, looked up by parsing each child's name, so
        // every child of collectionContainer must be named with its numeric pin id.
        collectionSortList = collectionSortList.OrderBy(go => sdb.PinsList[int.Parse(go.name)].ORDEN).ToList();
        for (int i = 0; i < collectionSortList.Count; i++)
        {
            // Assigning indices from 0 upward places each tile ahead of all tiles not yet placed,
            // so the final sibling order matches the sorted list.
            collectionSortList[i].transform.SetSiblingIndex(i);
        }
    }

    /// <summary>
    /// Fills the detail panel for one pin and stores it in selectedCollectionpin for
    /// ChargeDesglose. Unowned pins show "No data" with stats and the breakdown button hidden.
    /// Owned pins branch on TYPE; any other TYPE only gets the shared fields set before the switch.
    /// </summary>
    public void UpdateStats(int id)
    {
        // Refreshes the tuning globals first, because GetStats reads UPDATED_GCHARGE, UPDATED_GHP
        // and UPDATED_GRECOVERY_AMOUNT from tLogic.
        tLogic.UpdateAllGlobals();

        selectedCollectionpin = id;
        if (sdb.OwnedPinsStatsList[id].OWNED > 0)
        {
            nameTT.text = sdb.PinsList[id].NAME;
            setTT.text = sdb.PinsList[id].SET + " | Tier " + sdb.PinsList[id].TIER;
            descTT.text = sdb.PinsList[id].INFO;
            fraseTT.text = sdb.PinsList[id].FRASE;
            pinImg.sprite = spawn.PinsImages[sdb.PinsList[id].IMG];

            switch (sdb.PinsList[id].TYPE)
            {
                case 1:
                    // These four TYPE 1 ids are labelled as support pins: no level, no stats and
                    // no breakdown button.
                    if (new int[] { 243, 244, 245, 246 }.Contains(id))
                    {
                        u.ChangeCG(collectionDesgloseBut, 0.00f, false, false);

                        tipoTT.text = "Support Pin";
                        nameTT.text = sdb.PinsList[id].NAME;
                        u.ChangeCG(statsBCG, 0.00f, false, false);
                        u.ChangeCG(statsCG, 0.00f, false, false);
                    }
                    else
                    {
                        u.ChangeCG(collectionDesgloseBut, 1.00f, true, true);

                        nameTT.text = sdb.PinsList[id].NAME + "\nLv." + GetPinLevelInt(id);
                        tipoTT.text = "Attack Pin";
                        // GameObject.Find only returns active objects. This throws unless the
                        // SynthLab machine object for this id is active and has a "level" child
                        // with a Text; the label copies that Text.
                        currStatsTT.text = "Stats at " +
                                           GameObject.Find(
                                                   "SynthLab/SacrificePanel/MachinesPanel/Mask/Machines/" + id +
                                                   "/level")
                                               .GetComponent<Text>().text;
                        // The B labels show the unmodified PinsList values, and the plain labels
                        // below show the boosted results from GetStats. Charges per second here is
                        // base PIN_VALUE divided by CD.
                        dmgBTT.text = bn.Double2dec(sdb.PinsList[id].PIN_VALUE);
                        cdBTT.text = bn.Double2dec(sdb.PinsList[id].CD) + "s";
                        cpsBTT.text = bn.Double2dec(sdb.PinsList[id].PIN_VALUE / sdb.PinsList[id].CD);
                        hpBTT.text = bn.Double2dec(sdb.PinsList[id].HP);

                        // GetStats returns nine fields and a trailing slash, so Split yields ten
                        // parts and the last is empty. Index 6 is always the constant 2 and index
                        // 7 is recoverySpeed; they feed recSpTT and recAmTT in that order. Index 8
                        // is the unformatted charge.
                        var splitStats = GetStats(id).Split('/');
                        var dmg = splitStats[0];
                        var hp = splitStats[1];
                        var crit = splitStats[2];
                        var critDmg = splitStats[3];
                        var leech = splitStats[4];
                        var expl = splitStats[5];
                        var recSp = splitStats[6];
                        var recAm = splitStats[7];

                        dmgTT.text = dmg;
                        cdTT.text = bn.Double2dec(sdb.PinsList[id].CD) + "s";
                        // Charges per second divides the raw charge from index 8, not the
                        // formatted index 0, by the unmodified CD. double.Parse uses the current
                        // culture, the same one the string concatenation in GetStats used.
                        cpsTT.text = bn.Double2dec(double.Parse(splitStats[8]) / sdb.PinsList[id].CD);
                        hpTT.text = hp;

                        critTT.text = crit + "%";
                        critDmgTT.text = "+" + critDmg + "%";
                        leechTT.text = leech + "%";
                        doubleTT.text = expl + "%";
                        recSpTT.text = recSp + "s";
                        recAmTT.text = recAm;

                        // The stats panels go to full alpha with both flags false, while the
                        // breakdown button above was set with both flags true.
                        u.ChangeCG(statsBCG, 1.00f, false, false);
                        u.ChangeCG(statsCG, 1.00f, false, false);
                    }

                    break;
                case 2:
                    u.ChangeCG(collectionDesgloseBut, 0.00f, false, false);

                    tipoTT.text = "Support Pin";
                    nameTT.text = sdb.PinsList[id].NAME;
                    u.ChangeCG(statsBCG, 0.00f, false, false);
                    u.ChangeCG(statsCG, 0.00f, false, false);
                    break;
                case 3:
                    u.ChangeCG(collectionDesgloseBut, 0.00f, false, false);

                    tipoTT.text = "Passive Pin";
                    nameTT.text = sdb.PinsList[id].NAME;
                    // Only the passive branch clears these three labels; the support branches
                    // leave whatever values they held.
                    dmgTT.text = "";
                    cdTT.text = "";
                    cpsTT.text = "";
                    u.ChangeCG(statsBCG, 0.00f, false, false);
                    u.ChangeCG(statsCG, 0.00f, false, false);
                    break;
            }
        }
        else
        {
            nameTT.text = "No data";
            setTT.text = "- ERROR -";
            descTT.text = "";
            fraseTT.text = "";
            tipoTT.text = "";
            pinImg.sprite = spawn.PinsImages[0];
            u.ChangeCG(statsBCG, 0.00f, false, false);
            u.ChangeCG(statsCG, 0.00f, false, false);
            u.ChangeCG(collectionDesgloseBut, 0.00f, false, false);
        }
    }

    /// <summary>
    /// Computes a pin's boosted charge, HP, crit, leech, extra hits and recovery speed. It combines
    /// base PinsList values, the pin's tuning entry (matched by NAME, first match wins), event
    /// flags on p, holiday-completion bonuses, achievements and tLogic globals. The result is one
    /// string, "charge/hp/crit/critDmg/leech/extraHits/2/recoverySpeed/rawCharge/", with every
    /// field formatted by Double2dec except the raw charge, which UpdateStats parses back.
    /// </summary>
    public string GetStats(int id)
    {
        // Each flag becomes a factor of 1 when off, so the products below need no branching. The
        // float literals widen to double.
        double atBoB = p.atBoBRdy ? 1.50f : 1.00f;
        double godBoB = p.godBoBRdy ? 2.00f : 1.00f;
        double pinCharge = p.eventCharge ? 1.25f : 1.00f;
        double xMasBonus1 = spawn.GetXMasCompletedBonus() ? 1.1 : 1.00f;
        double xMasBonus2 = spawn.GetXMas20CompletedBonus() ? 1.1 : 1.00f;
        double vBonus1 = spawn.GetValentinesCompletedBonus() ? 1.10 : 1.00f;
        double hBonus1 = spawn.GetHalloweenCompletedBonus() ? 1.10 : 1.00f;
        double eventEffect = 1.00f;
        double pEffect = GetPinLevelMulti(id);
        // Collection bonus is a quarter percent per unlocked pin: 200 unlocked gives 200 / 4 / 100
        // + 1 = 1.5. This matches the "+50%" that UpdateCollectionTotal shows for the same count.
        double pinCount = main.GetUnlockedPins() / 4d / 100d + 1;
        double gParticles = 0;
        double defBoB = p.defBoBRdy ? 1.50f : 1.00f;
        double HPevent = p.eventHp ? 1.25f : 1.00f;
        double energyBU = der.energyBU;

        // Only COLOR 0 to 4 map to an event flag; any other COLOR, including 99, keeps eventEffect
        // at 1.
        switch (sdb.PinsList[id].COLOR)
        {
            case 0:
                eventEffect = p.eventRed ? 1.50f : 1.00f;
                break;
            case 1:
                eventEffect = p.eventBlue ? 1.50f : 1.00f;
                break;
            case 2:
                eventEffect = p.eventGreen ? 1.50f : 1.00f;
                break;
            case 3:
                eventEffect = p.eventPurple ? 1.50f : 1.00f;
                break;
            case 4:
                eventEffect = p.eventYellow ? 1.50f : 1.00f;
                break;
        }

        double dischargeMult = 1.00f;
        double critChance = 0.00f;
        double critDamage = 0.00f;
        double leech = 0.00f;
        double explosions = 0.00f;
        double recoverySpeed = 0.00f;
        double recoveryAmount = 1.00f;
        // Without a tuning entry for this name, several values keep their defaults. Charge gets no
        // discharge bonus, crit chance, crit damage, leech and extra hits stay 0, and
        // recoveryAmount stays 1. recoverySpeed stays 0, so every multiplier below leaves it at 0.
        foreach (PinsTunedSaveData item in sdb.TunedSaveDataList)
        {
            if (item.NOMBRE == sdb.PinsList[id].NAME)
            {
                dischargeMult += item.DAMAGE / 100;
                double critChanceEvent = p.eventCritChan ? 1.50f : 1.00f;
                double critChanceAns = ach.achievements["BILLI-CHARGER I"].Unlocked ? 5.00f : 0.00f;
                // The event factor scales the tuned chance before the flat 5 from the achievement
                // is added. A tuned 10 with both active gives 10 × 1.5 + 5 = 20.
                critChance = item.CRIT_CHANCE * critChanceEvent + critChanceAns;
                double critDamageAns = ach.achievements["QUAD-CHARGER I"].Unlocked ? 25.00f : 0.00f;
                double critDamageEvent = p.eventCritDmg ? 1.50f : 1.00f;
                // Crit damage starts from a flat 50 whenever a tuning entry exists. A tuned 20
                // with the achievement and no event gives 20 + 50 + 25 = 95.
                critDamage = item.CRI_DAMAGE * critDamageEvent + 50.00f + critDamageAns;
                leech = item.PIN_LEECH;
                explosions = item.EXTRA_HIT;
                // HEAL_SPEED 10 gives a factor of 10 × 40 / 100 + 1 = 5. That factor is then
                // scaled by defence BoB, god BoB and the global recovery value.
                recoverySpeed = defBoB * godBoB * tLogic.UPDATED_GRECOVERY_AMOUNT * (item.HEAL_SPEED * 40 / 100 + 1);
                recoveryAmount += item.MAX_HEAL / 100;
                break;
            }
        }

        // Name-based multipliers apply first, then the Transformer Set factor and the
        // CheckBonus(42) doubling stack on top. For example, Monkey with that bonus gets 2.2 × 2 =
        // 4.4 times.
        if (sdb.PinsList[id].NAME == "Fresh Banana")
        {
            recoverySpeed *= 1.60;
        }
        else if (sdb.PinsList[id].NAME == "Banana Palm")
        {
            recoverySpeed *= 1.90;
        }
        else if (sdb.PinsList[id].NAME == "Monkey")
        {
            recoverySpeed *= 2.2;
        }
        else if (sdb.PinsList[id].NAME == "Gorilla")
        {
            recoverySpeed *= 2.50;
        }

        if (sdb.PinsList[id].SET == "Transformer Set")
        {
            recoverySpeed *= season.nano;
        }

        if (trop.CheckBonus(42))
        {
            recoverySpeed *= 2;
        }

        double gCharge = tLogic.UPDATED_GCHARGE;
        double gHP = tLogic.UPDATED_GHP;
        // Pure product with PIN_VALUE as the only base term, so any factor of 0 zeroes the charge.
        // The set-dependent global multiplier is applied below.
        double charge = sdb.PinsList[id].PIN_VALUE *
                       atBoB *
                       godBoB *
                       pEffect *
                       dischargeMult *
                       pinCharge *
                       eventEffect *
                       fLogic.FormationsCollectionMultiplier() *
                       pinCount *
                       xMasBonus1 *
                       xMasBonus2 *
                       vBonus1 *
                       hBonus1 *
                       energyBU *
                       tLogic.getRankMulti() *
                       ach.GetAchievementChargeBonus();

        if (sdb.PinsList[id].SET == "Particles Set")
        {
            double ansBonus = 1.00f;
            if (ach.achievements["PENTA-CHARGER I"].Unlocked)
                ansBonus = 1.25f;
            else if (ach.achievements["TRILLI-CHARGER II"].Unlocked)
                ansBonus = 1.15;
            else if (ach.achievements["BILLI-CHARGER II"].Unlocked)
                ansBonus = 1.10;
            else if (ach.achievements["MILLI-CHARGER I"].Unlocked) ansBonus = 1.05;

            gParticles = main.GameDataList[0].TOTAL_SP / 500d / 100d * ansBonus;
            charge *= gCharge + gParticles;
        }
        else if (sdb.PinsList[id].SET == "BoB Set")
        {
            // BoB Set multiplies by gCharge and season.greekBob; every other set uses gCharge
            // alone.
            charge = charge * gCharge * season.greekBob;
        }
        else
        {
            charge *= gCharge;
        }

        // HP is floored and uses its own factor set: defence and god BoB, recoveryAmount from
        // MAX_HEAL, global HP, the HP event and the level multiplier. None of the charge-side
        // bonuses apply.
        double hp = Math.Floor(sdb.PinsList[id].HP * defBoB * godBoB * recoveryAmount * gHP * HPevent * pEffect);

        // The last field uses the default double-to-string conversion rather than Double2dec, so
        // it can be parsed back as a number.
        return bn.Double2dec(charge) + "/" +
               bn.Double2dec(hp) + "/" +
               bn.Double2dec(critChance) + "/" +
               bn.Double2dec(critDamage) + "/" +
               bn.Double2dec(leech) + "/" +
               bn.Double2dec(explosions) + "/" +
               bn.Double2dec(2) + "/" +
               bn.Double2dec(recoverySpeed) + "/" +
               charge + "/";
    }

    /// <summary>
    /// Hides the breakdown panel; Start calls it so the panel begins hidden.
    /// </summary>
    public void ChargeDesgloseClear()
    {
        u.ChangeCG(chargeDesgloseCG, 0f, false, false);
    }

    /// <summary>
    /// Rebuilds the breakdown text for selectedCollectionpin, one row per factor with the running
    /// total, then shows the panel. Level, collection, energy, rank, formations and achievements
    /// always get a row; the other factors only add a row when they apply. The global discharge row
    /// uses tLogic.GetGlobalDamage rather than UPDATED_GCHARGE, so this total is computed
    /// separately from GetStats.
    /// </summary>
    public void ChargeDesglose()
    {
        int id = selectedCollectionpin;
        chargeDesgloseText.text = "TOTAL CHARGE\n------------";

        double f = sdb.PinsList[id].PIN_VALUE;
        // Each row pads the label to 16, the factor to 9 and the result to 10 characters,
        // left-aligned. The leading "\n" counts toward the label's 16.
        chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nBase",
            "",
            " --> " + bn.Double2dec(f));

        // GetPinLevelMulti and GetPinLevelInt each rescan TunedSaveDataList, so this row repeats
        // the scan several times.
        f *= GetPinLevelMulti(id);
        chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nLevel (" + bn.miles(GetPinLevelInt(id)) + ")",
            " x" + bn.Double2dec(GetPinLevelMulti(id)),
            " --> " + bn.Double2dec(f));

        f *= main.GetUnlockedPins() / 4d / 100d + 1;
        chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nCollection",
            " x" + bn.Double2dec(main.GetUnlockedPins() / 4d / 100d + 1),
            " --> " + bn.Double2dec(f));

        f *= der.energyBU;
        chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nEnergy Backup",
            " x" + bn.Double2dec(der.energyBU),
            " --> " + bn.Double2dec(f));

        f *= tLogic.getRankMulti();
        chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nTuning Rank",
            " x" + bn.Double2dec(tLogic.getRankMulti()),
            " --> " + bn.Double2dec(f));

        // Only the first entry whose NOMBRE matches counts, and a DAMAGE of 0 or less adds no row.
        foreach (PinsTunedSaveData item in sdb.TunedSaveDataList)
        {
            if (item.NOMBRE == sdb.PinsList[id].NAME)
            {
                if (item.DAMAGE > 0)
                {
                    f *= 1 + (item.DAMAGE / 100);
                    chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nDischarge",
                        " x" + bn.Double2dec(1 + (item.DAMAGE / 100)),
                        " --> " + bn.Double2dec(f));
                }

                break;
            }
        }

        var gDamage = tLogic.GetGlobalDamage();
        if (sdb.PinsList[id].SET == "Particles Set")
        {
            double ansBonus = 1.00f;
            if (ach.achievements["PENTA-CHARGER I"].Unlocked)
                ansBonus = 1.25f;
            else if (ach.achievements["TRILLI-CHARGER II"].Unlocked)
                ansBonus = 1.15;
            else if (ach.achievements["BILLI-CHARGER II"].Unlocked)
                ansBonus = 1.10;
            else if (ach.achievements["MILLI-CHARGER I"].Unlocked) ansBonus = 1.05;

            var gPart = main.GameDataList[0].TOTAL_SP / 500d / 100d * ansBonus;
            // The bitwise | evaluates both sides and gives the same result as || on bools. Both
            // bonuses fold into one factor; with gDamage 0 and gPart 0.25 the row shows x1.25.
            if (gDamage > 0 | gPart > 0)
            {
                f *= 1 + (gDamage / 100) + gPart;
                chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nSeason+G.Disch.",
                    " x" + bn.Double2dec(1 + (gDamage / 100) + gPart),
                    " --> " + bn.Double2dec(f));
            }
        }
        else if (gDamage > 0)
        {
            // Sets other than Particles Set use global discharge alone, and only when it is
            // positive.
            f *= 1 + (gDamage / 100);
            chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nG. Discharge",
                " x" + bn.Double2dec(1 + (gDamage / 100)),
                " --> " + bn.Double2dec(f));
        }

        if (sdb.PinsList[id].SET == "BoB Set")
        {
            f *= season.greekBob;
            chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nSeason BoB",
                " x" + bn.Double2dec(season.greekBob),
                " --> " + bn.Double2dec(f));
        }

        f *= fLogic.FormationsCollectionMultiplier();
        chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nFormations",
            " x" + bn.Double2dec(fLogic.FormationsCollectionMultiplier()),
            " --> " + bn.Double2dec(f));

        f *= ach.GetAchievementChargeBonus();
        chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nAchievements",
            " x" + bn.Double2dec(ach.GetAchievementChargeBonus()),
            " --> " + bn.Double2dec(f));

        // The buff rows reuse GetStats' factors: god BoB x2, attack BoB x1.5, charge event x1.25
        // and each holiday completion x1.1.
        if (p.godBoBRdy)
        {
            f *= 2;
            chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nGod BoB",
                " x2",
                " --> " + bn.Double2dec(f));
        }

        if (p.atBoBRdy)
        {
            f *= 1.50;
            chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nAttack BoB",
                " x1.5",
                " --> " + bn.Double2dec(f));
        }

        if (p.eventCharge)
        {
            f *= 1.25f;
            chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nEvent",
                " x1.25",
                " --> " + bn.Double2dec(f));
        }

        if (spawn.GetXMasCompletedBonus())
        {
            f *= 1.1;
            chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nX-Mas 19 Pin",
                " x1.1",
                " --> " + bn.Double2dec(f));
        }

        if (spawn.GetXMas20CompletedBonus())
        {
            f *= 1.1;
            chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nX-Mas 20 Pin",
                " x1.1",
                " --> " + bn.Double2dec(f));
        }

        if (spawn.GetValentinesCompletedBonus())
        {
            f *= 1.1;
            chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nValentines Pin",
                " x1.1",
                " --> " + bn.Double2dec(f));
        }

        if (spawn.GetHalloweenCompletedBonus())
        {
            f *= 1.1;
            chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nHalloween Pin",
                " x1.1",
                " --> " + bn.Double2dec(f));
        }

        // Only COLOR 0 to 4 have a matching event flag. Each adds x1.5 under the same "Server
        // Buff" label.
        switch (sdb.PinsList[id].COLOR)
        {
            case 0:
                if (p.eventRed)
                {
                    f *= 1.50;
                    chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nServer Buff",
                        " x1.5",
                        " --> " + bn.Double2dec(f));
                }

                break;
            case 1:
                if (p.eventBlue)
                {
                    f *= 1.50;
                    chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nServer Buff",
                        " x1.5",
                        " --> " + bn.Double2dec(f));
                }

                break;
            case 2:
                if (p.eventGreen)
                {
                    f *= 1.50;
                    chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nServer Buff",
                        " x1.5",
                        " --> " + bn.Double2dec(f));
                }

                break;
            case 3:
                if (p.eventPurple)
                {
                    f *= 1.50;
                    chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nServer Buff",
                        " x1.5",
                        " --> " + bn.Double2dec(f));
                }

                break;
            case 4:
                if (p.eventYellow)
                {
                    f *= 1.50;
                    chargeDesgloseText.text += string.Format("{0,-16}{1,-9}{2,-10}", "\nServer Buff",
                        " x1.5",
                        " --> " + bn.Double2dec(f));
                }

                break;
        }

        // Shown only after the whole text is built, with both flags false.
        u.ChangeCG(chargeDesgloseCG, 1f, false, false);
    }

    /// <summary>
    /// Writes "unlocked / total (+X% all Pins charge)" with X = unlocked / 4. For example, 120
    /// unlocked shows +30%, the same quarter-percent rate GetStats applies.
    /// </summary>
    public void UpdateCollectionTotal()
    {
        var total = main.GetTotalPins();
        var unlocked = main.GetUnlockedPins();
        totalCollectionText.text = unlocked + " / " + total + " (+" +
                                   bn.Double2dec(unlocked / 4d) +
                                   "% all Pins charge)";
    }

    /// <summary>
    /// Creates one panel per active map, named 1..maxMapActive, then fills each with its mobs. Mobs
    /// of maps past maxMapActive have no panel and are left out.
    /// </summary>
    public void BuildMobCollection()
    {
        // Panels are created for maps 1 to maxMapActive in order, so child index i holds map i +
        // 1. CheckAllMobColVisible depends on that order.
        int maxMapN = mlogic.maxMapActive;

        // crea panel de mob collection
        for (int i = 0; i < maxMapN; i++)
        {
            var mapBoxO = Instantiate(mobColPanelPrefab, _mobCollContainer.transform);
            mapBoxO.name = (i + 1).ToString();
            mapBoxO.transform.Find("MapNum").GetComponent<Text>().text = (i + 1).ToString();
        }

        foreach (MobsData item in sdb.MobsList)
        {
            // ID 0 is skipped, and ID must fit in mobImg because the sprite index is ID − 1. Mobs
            // of inactive maps are skipped before their panel is looked up.
            if (item.ID > 0 && item.ID <= l.mobImg.Length && item.MAP <= mlogic.maxMapActive)
            {
                // busca el mapa
                var mapN = item.MAP;
                // Finds the panel by the map-number name given above; a MAP below 1 has no panel
                // and Find returns null.
                var map = _mobCollContainer.transform.Find(item.MAP.ToString());

                // actualiza el header
                map.transform.GetChild(0).GetComponent<Text>().text = mapN.ToString();

                // instancia el boton del mob
                Transform mobsPanel = map.transform.GetChild(1);
                // The listener lambda captures item, and since C# 5 a foreach variable is new on
                // each iteration. Each button therefore passes its own mob ID to
                // UpdateMobStatsCol.
                var newBox = Instantiate(mobColPrefab, mobsPanel.transform);

                // agrega el onClick
                newBox.transform.GetComponent<Button>().onClick
                    .AddListener(() => { UpdateMobStatsCol(item.ID); });
                // The button is named with its MOB number, but CheckAllMobColVisible finds it by
                // child position MOB − 1. Within each map, mobs must therefore arrive in MOB order
                // with none skipped.
                newBox.name = item.MOB.ToString();

                // actualiza la imagen
                var img = newBox.GetComponent<Image>();
                img.sprite = l.mobImg[item.ID - 1];

                // update visible
                UpdateMobColVisible(item.ID, img);
            }
        }
    }

    /// <summary>
    /// Fills the mob detail view only for mobs with at least one kill; otherwise the view keeps
    /// showing the previous mob. The id indexes KillsList and MobsList directly and mobImg at id −
    /// 1, so these must line up by id.
    /// </summary>
    public void UpdateMobStatsCol(int id)
    {
        if (sdb.KillsList[id].MATADOS_TOTAL > 0)
        {
            MobsData data = sdb.MobsList[id];
            // mapsFondos is indexed by MAP directly, while the mob sprite uses id − 1.
            fondoImg.sprite = l.mapsFondos[data.MAP];
            mobNameTextCol.text = data.NAME;
            mobImageCol.sprite = l.mobImg[id - 1];
            mobMapTextCol.text = "Map " + data.MAP + " - " + data.MOB;
            mobDescTextCol.text = "<sprite index=0> DMG: " + data.DMG +
                                  "\n<sprite index=3> HP: " + bn.DoubleNoDec(data.HP) +
                                  "\n<sprite index=1> SPD: " + data.CD +
                                  "\n<sprite index=4> TGT: " + data.TARGETS +
                                  "\n<sprite index=10> Chikara: " + bn.DoubleNoDec(data.CHARGE_POINTS);

            // Chance multipliers shared by all four drops: drop event 1.5, luck BoB 1.25 and god
            // BoB 1.5, each 1 when off.
            double dropMulti = p.eventDrop ? 1.50f : 1.00f;
            double luckyBoBM = p.luckBoBRdy ? 1.25f : 1.00f;
            double godBoBM = p.godBoBRdy ? 1.50f : 1.00f;
            double dropRate1 = 1.00f, dropRate2 = 1.00f, dropRate3 = 1.00f, dropRate4 = 1.00f;
            double DROP_AM_1 = 1.00f, DROP_AM_2 = 1.00f, DROP_AM_3 = 1.00f, DROP_AM_4 = 1.00f;


            // SPECIAL drops multiply their chance by der.specialBU, season.magnet,
            // spawn.scannerMult, spawn.libraMulti and fLogic.farmFormBonus, and add der.ancient
            // and season.replicate to the amount. MATERIAL drops keep their chance and get a
            // floored, scaled amount. SPECIAL takes precedence when both are set. A drop that is
            // neither shows amount 1 and its plain chance.
            if (sdb.BossDropList[sdb.MobsList[id].DROP_1_ID].SPECIAL)
            {
                dropRate1 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus;
                DROP_AM_1 = sdb.MobsList[id].DROP_1_AM + der.ancient + season.replicate;
            }
            else if (sdb.BossDropList[sdb.MobsList[id].DROP_1_ID].MATERIAL)
            {
                // A base amount of 3 with materialsBU 1.5 and spoilMulti 1 gives floor(4.5) = 4.
                DROP_AM_1 =
                    (int)Math.Floor(sdb.MobsList[id].DROP_1_AM * der.materialsBU * (float)spawn.spoilMulti);
            }

            if (sdb.BossDropList[sdb.MobsList[id].DROP_2_ID].SPECIAL)
            {
                dropRate2 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus;
                DROP_AM_2 = sdb.MobsList[id].DROP_2_AM + der.ancient + season.replicate;
            }
            else if (sdb.BossDropList[sdb.MobsList[id].DROP_2_ID].MATERIAL)
            {
                DROP_AM_2 =
                    (int)Math.Floor(sdb.MobsList[id].DROP_2_AM * der.materialsBU * (float)spawn.spoilMulti);
            }

            if (sdb.BossDropList[sdb.MobsList[id].DROP_3_ID].SPECIAL)
            {
                dropRate3 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus;
                DROP_AM_3 = sdb.MobsList[id].DROP_3_AM + der.ancient + season.replicate;
            }
            else if (sdb.BossDropList[sdb.MobsList[id].DROP_3_ID].MATERIAL)
            {
                DROP_AM_3 =
                    (int)Math.Floor(sdb.MobsList[id].DROP_3_AM * der.materialsBU * (float)spawn.spoilMulti);
            }

            if (sdb.BossDropList[sdb.MobsList[id].DROP_4_ID].SPECIAL)
            {
                dropRate4 = der.specialBU * season.magnet * (float)spawn.scannerMult * (float)spawn.libraMulti * (float)fLogic.farmFormBonus;
                DROP_AM_4 = sdb.MobsList[id].DROP_4_AM + der.ancient + season.replicate;
            }
            else if (sdb.BossDropList[sdb.MobsList[id].DROP_4_ID].MATERIAL)
            {
                DROP_AM_4 =
                    (int)Math.Floor(sdb.MobsList[id].DROP_4_AM * der.materialsBU * (float)spawn.spoilMulti);
            }

            // The name is padded to 12, the amount to 9 and the chance text to 7 characters,
            // left-aligned. DROP_1_CHANCE 2 with the drop event and luck BoB on gives 2 × 1.5 ×
            // 1.25 = 3.75 before Double3dec formats it.
            d1Col.text =
                $"{sdb.BossDropList[sdb.MobsList[id].DROP_1_ID].NAME,-12}{bn.DoubleNoDec(DROP_AM_1),-9}{bn.Double3dec(sdb.MobsList[id].DROP_1_CHANCE * dropMulti * luckyBoBM * godBoBM * dropRate1) + "%",-7}\n";
            d2Col.text =
                $"{sdb.BossDropList[sdb.MobsList[id].DROP_2_ID].NAME,-12}{bn.DoubleNoDec(DROP_AM_2),-9}{bn.Double3dec(sdb.MobsList[id].DROP_2_CHANCE * dropMulti * luckyBoBM * godBoBM * dropRate2) + "%",-7}\n";
            d3Col.text =
                $"{sdb.BossDropList[sdb.MobsList[id].DROP_3_ID].NAME,-12}{bn.DoubleNoDec(DROP_AM_3),-9}{bn.Double3dec(sdb.MobsList[id].DROP_3_CHANCE * dropMulti * luckyBoBM * godBoBM * dropRate3) + "%",-7}\n";
            d4Col.text =
                $"{sdb.BossDropList[sdb.MobsList[id].DROP_4_ID].NAME,-12}{bn.DoubleNoDec(DROP_AM_4),-9}{bn.Double3dec(sdb.MobsList[id].DROP_4_CHANCE * dropMulti * luckyBoBM * godBoBM * dropRate4) + " % ",-7}\n";
            // Reward images are indexed by the drop id itself, the same index used for
            // BossDropList.
            d1ImgCol.sprite = l.bossRewardImg[sdb.MobsList[id].DROP_1_ID];
            d2ImgCol.sprite = l.bossRewardImg[sdb.MobsList[id].DROP_2_ID];
            d3ImgCol.sprite = l.bossRewardImg[sdb.MobsList[id].DROP_3_ID];
            d4ImgCol.sprite = l.bossRewardImg[sdb.MobsList[id].DROP_4_ID];
        }
    }

    /// <summary>
    /// Recolours every bestiary button from current kill counts. Each image is found by position:
    /// panel MAP − 1, its "SingMobList" child, then button MOB − 1. This only works after
    /// BuildMobCollection, with the ordering it produces.
    /// </summary>
    public void CheckAllMobColVisible()
    {
        foreach (MobsData item in sdb.MobsList)
        {
            if (item.ID > 0 && item.MAP <= mlogic.maxMapActive)
            {
                var mapN = item.MAP;
                Image img = _mobCollContainer
                    .transform.GetChild(mapN - 1)
                    .transform.Find("SingMobList")
                    .transform.GetChild(item.MOB - 1)
                    .GetComponent<Image>();
                UpdateMobColVisible(item.ID, img);
            }
        }
    }

    /// <summary>
    /// Killed mobs show in full colour; the others keep their sprite shape but are tinted black.
    /// </summary>
    private void UpdateMobColVisible(int id, Image img)
    {
        img.color = sdb.KillsList[id].MATADOS_TOTAL > 0
            ? new Color32(255, 255, 255, 255)
            : new Color32(0, 0, 0, 255);
    }

    /// <summary>
    /// Shows the bestiary panel at full alpha with both flags true; HideMobsCol sets alpha 0 and
    /// both flags false.
    /// </summary>
    public void ShowMobsCol()
    {
        u.ChangeCG(mobsColCG, 1f, true, true);
    }

    public void HideMobsCol()
    {
        u.ChangeCG(mobsColCG, 0f, false, false);
    }

    /// <summary>
    /// Sets every tile's toggle from NewPins[id].FUSABLE, with id parsed from the tile name. Every
    /// child must have a numeric name and a Toggle below it. Assigning isOn raises onValueChanged
    /// when the value changes, so any listener on the toggle runs here too.
    /// </summary>
    public void UpdateFusableToggle()
    {
        foreach (Transform child in collectionContainer.transform)
        {
            var pinId = int.Parse(child.name);
            var toggle = child.GetComponentInChildren<Toggle>();

            if (sdb.NewPins[pinId].FUSABLE)
                toggle.isOn = true;
            else
                toggle.isOn = false;
        }
    }
}
