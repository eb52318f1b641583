using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The main menu: its panels and their buttons, the bag sort, the option toggles, the "Leader
/// ready" badge and the hard reset.
/// </summary>
public class ButtonsFunctions : MonoBehaviour
{
    private Main main;
    private StaticDataBase sdb;
    private SpawnBalls spawn;
    private CraftLogic craft;
    private SaveLoad sl;
    private PlayFabConnect p;
    private Levels l;
    private MapLogic mLogic;
    private Valentines val;
    private ChristEvent chr;
    private Utilities u;
    private BigNumbers bn;
    private SynthLogic syn;
    private TuningLogic tun;
    private CollecionLogic cLogic;
    private SacrificeLogic sac;

    // Main menu panels. The lock over each menu button is in Levels.CheckProgressUnlocks.
    public CanvasGroup boostCG;
    public CanvasGroup formationsCG;
    public CanvasGroup craftCG;
    public CanvasGroup collectionCG;
    public CanvasGroup bossCG;
    public CanvasGroup tuningCG;
    public CanvasGroup synCG;
    public CanvasGroup towerCG;
    public CanvasGroup recycleCG;
    public CanvasGroup shopCG;
    public CanvasGroup deriumCG;
    public CanvasGroup layoutsCG;
    public CanvasGroup trackerCG;
    public CanvasGroup optionsCG;
    public CanvasGroup christmasCG;
    public GameObject mapGO;

    public CanvasGroup bossRdyCG;
    public CanvasGroup hardResetCG;

    public TMP_Text playedSession;

    public bool hardreseted;
    public bool ordenActivo;

    // Option toggles: the image shows whether each is on (CraftLogic.ShowToggle).
    public Image namesButImg;
    public Image effectsButImg;
    public Image ttButtImg;
    public Image hitButtImg;
    public Image hsButtImg;
    public Image slimeButtImg;
    public Image hpBarButImg;
    public Image cdButImg;
    public Image autoPickAc;
    // The number format option shows a sample number in the chosen format.
    public TMP_Text textFormatText;

    private void Awake()
    {
        GameObject scriptObject = GameObject.Find("Scripts");
        main = scriptObject.GetComponent<Main>();
        sdb = scriptObject.GetComponent<StaticDataBase>();
        spawn = scriptObject.GetComponent<SpawnBalls>();
        craft = scriptObject.GetComponent<CraftLogic>();
        sl = scriptObject.GetComponent<SaveLoad>();
        p = scriptObject.GetComponent<PlayFabConnect>();
        l = scriptObject.GetComponent<Levels>();
        mLogic = scriptObject.GetComponent<MapLogic>();
        val = scriptObject.GetComponent<Valentines>();
        chr = scriptObject.GetComponent<ChristEvent>();
        u = scriptObject.GetComponent<Utilities>();
        bn = scriptObject.GetComponent<BigNumbers>();
        syn = scriptObject.GetComponent<SynthLogic>();
        tun = scriptObject.GetComponent<TuningLogic>();
        cLogic = scriptObject.GetComponent<CollecionLogic>();
        sac = scriptObject.GetComponent<SacrificeLogic>();
    }

    void Start()
    {
        // The game starts with every menu closed.
        CerrarMenus();
        HideHardReset();
    }

    #region Menus
    /// <summary>
    /// Closes every menu panel, so the fight view is visible. Called before a fight, a map change
    /// and a new season.
    /// </summary>
    public void CerrarMenus()
    {
        HideBoost();
        HideFormations();
        HideCraft();
        HideCollection();
        HideBoss();
        HideTuning();
        HideSynth();
        HideTower();
        HideRecycle();
        HideShop();
        HideDerium();
        HideLayouts();
        HideTracker();
        HideOptions();
        HideChristmas();
        HideValentines();
        HideMap();
    }

    // Only one menu is open at a time.
    private void AbrirMenu(CanvasGroup cg)
    {
        CerrarMenus();
        u.ChangeCG(cg, 1, true, true);
    }

    public void ShowBoost() { AbrirMenu(boostCG); }
    public void HideBoost() { u.ChangeCG(boostCG, 0, false, false); }

    public void ShowFormations() { AbrirMenu(formationsCG); }
    public void HideFormations() { u.ChangeCG(formationsCG, 0, false, false); }

    public void ShowCraft()
    {
        AbrirMenu(craftCG);
        // The craft materials are only refreshed while the panel is open.
        l.UpdateCraftMats();
    }
    public void HideCraft() { u.ChangeCG(craftCG, 0, false, false); }

    public void ShowCollection()
    {
        AbrirMenu(collectionCG);
        cLogic.UpdateCollectionTotal();
    }
    public void HideCollection() { u.ChangeCG(collectionCG, 0, false, false); }

    public void ShowBoss() { AbrirMenu(bossCG); }
    public void HideBoss() { u.ChangeCG(bossCG, 0, false, false); }

    public void ShowTuning()
    {
        AbrirMenu(tuningCG);
        // The list is built at load; pins got since then are added on opening.
        tun.CrearTuningListaPins();
        tun.UpdateCrysAmout();
    }
    public void HideTuning() { u.ChangeCG(tuningCG, 0, false, false); }

    public void ShowSynth()
    {
        AbrirMenu(synCG);
        // The machines of pins got since the load, the dismantle list and the cells are refreshed
        // on opening.
        syn.CheckMachinesVisible();
        syn.UpdateDismantlePins();
        syn.UpdateAllSoulsText();
        syn.UpdateCellPowerText();
    }
    public void HideSynth() { u.ChangeCG(synCG, 0, false, false); }

    public void ShowTower() { AbrirMenu(towerCG); }
    public void HideTower() { u.ChangeCG(towerCG, 0, false, false); }

    public void ShowRecycle()
    {
        AbrirMenu(recycleCG);
        // The list is built from the pins the player has now, so pins fused or removed since are
        // not offered, and the formation's are marked; ExecuteSacrifice keeps it after a recycle.
        main.OwnedPinsList.Clear();
        foreach (GameObject pin in main.OwnedList)
        {
            PinInformation info = pin.GetComponent<PinInformation>();
            main.OwnedPinsList.Add(new SavedPinsData(info.PIN_ID, info.BOOST_ID, pin.GetComponent<Draggable>().conectado, info.IS_IN_FORMATION, info.MIX_POS));
        }
        sac.BuildSacrificeList();
        sac.UpdateSacrificeText();
    }
    public void HideRecycle() { u.ChangeCG(recycleCG, 0, false, false); }

    public void ShowShop() { AbrirMenu(shopCG); }
    public void HideShop() { u.ChangeCG(shopCG, 0, false, false); }

    public void ShowDerium() { AbrirMenu(deriumCG); }
    public void HideDerium() { u.ChangeCG(deriumCG, 0, false, false); }

    public void ShowLayouts() { AbrirMenu(layoutsCG); }
    public void HideLayouts() { u.ChangeCG(layoutsCG, 0, false, false); }

    public void ShowTracker() { AbrirMenu(trackerCG); }
    public void HideTracker() { u.ChangeCG(trackerCG, 0, false, false); }

    public void ShowOptions() { AbrirMenu(optionsCG); }
    public void HideOptions() { u.ChangeCG(optionsCG, 0, false, false); }

    public void ShowChristmas()
    {
        AbrirMenu(christmasCG);
        // The present bars are only refreshed while the panel is open.
        chr.UdpateElfStats();
    }
    public void HideChristmas() { u.ChangeCG(christmasCG, 0, false, false); }

    public void ShowValentines()
    {
        AbrirMenu(val.valentinesCG);
        val.ShowValentines();
        // The chocolate counts are only refreshed while the panel is open.
        val.UpdateChocolateAmount();
    }
    public void HideValentines()
    {
        u.ChangeCG(val.valentinesCG, 0, false, false);
        val.HideValentines();
    }

    public void ShowMap()
    {
        CerrarMenus();
        mapGO.SetActive(true);
        // The fog is only lifted while the map is open.
        mLogic.Enable_Map_Zones();
        // Opening the map clears the "new map" badge a miniboss kill puts on its button.
        mLogic.HideNewMap();
    }
    public void HideMap() { mapGO.SetActive(false); }
    #endregion

    #region Sort
    /// <summary>
    /// Reorders the pins in the bag by SORT_ID (the pin's ORDEN), hidden pins included.
    /// </summary>
    public void OrdenarPinsAs()
    {
        OrdenarPins(false);
    }

    public void OrdenarPinsDes()
    {
        OrdenarPins(true);
    }

    private void OrdenarPins(bool descendente)
    {
        List<GameObject> pinsSortList = new List<GameObject>();
        foreach (Transform child in spawn.container.transform)
        {
            pinsSortList.Add(child.gameObject);
        }

        if (descendente)
        {
            pinsSortList = pinsSortList.OrderByDescending(go => go.GetComponent<PinInformation>().SORT_ID).ToList();
        }
        else
        {
            pinsSortList = pinsSortList.OrderBy(go => go.GetComponent<PinInformation>().SORT_ID).ToList();
        }

        for (int i = 0; i < pinsSortList.Count; i++)
        {
            pinsSortList[i].transform.SetSiblingIndex(i);
        }
    }
    #endregion

    #region Options
    public void ToggleNames()
    {
        main.GameDataList[0].SHOW_NAME = !main.GameDataList[0].SHOW_NAME;
        craft.ShowToggle(main.GameDataList[0].SHOW_NAME, namesButImg);
        // SpawnBall reads the flag only for new pins, so the pins already out are updated here.
        foreach (GameObject container in new GameObject[] { spawn.container, spawn.activeBolasContainer, spawn.deadBolasContainer, spawn.supBolasContainer })
        {
            foreach (Transform pin in container.transform)
            {
                pin.Find("name").gameObject.SetActive(main.GameDataList[0].SHOW_NAME);
            }
        }
        sl.SaveData();
    }

    public void ToggleEffects()
    {
        main.GameDataList[0].SHOW_FX = !main.GameDataList[0].SHOW_FX;
        craft.ShowToggle(main.GameDataList[0].SHOW_FX, effectsButImg);
        sl.SaveData();
    }

    public void ToggleTooltips()
    {
        main.GameDataList[0].SHOW_TOOLTIPS = !main.GameDataList[0].SHOW_TOOLTIPS;
        craft.ShowToggle(main.GameDataList[0].SHOW_TOOLTIPS, ttButtImg);
        sl.SaveData();
    }

    public void ToggleHits()
    {
        main.GameDataList[0].SHOW_HITS = !main.GameDataList[0].SHOW_HITS;
        craft.ShowToggle(main.GameDataList[0].SHOW_HITS, hitButtImg);
        sl.SaveData();
    }

    public void ToggleHighscores()
    {
        main.GameDataList[0].SEND_HIGHSCORES = !main.GameDataList[0].SEND_HIGHSCORES;
        craft.ShowToggle(main.GameDataList[0].SEND_HIGHSCORES, hsButtImg);
        sl.SaveData();
    }

    public void ToggleSlimeSound()
    {
        main.GameDataList[0].SS = !main.GameDataList[0].SS;
        craft.ShowToggle(main.GameDataList[0].SS, slimeButtImg);
        sl.SaveData();
    }

    public void ToggleHPBars()
    {
        main.GameDataList[0].SHOW_HP = !main.GameDataList[0].SHOW_HP;
        craft.ShowToggle(main.GameDataList[0].SHOW_HP, hpBarButImg);
        // The HP bars are otherwise redrawn only when HP changes.
        foreach (Transform pin in spawn.activeBolasContainer.transform)
        {
            pin.GetComponent<BallAttack>().UpdateHPbar();
        }
        sl.SaveData();
    }

    public void ToggleCDBars()
    {
        main.GameDataList[0].SHOW_BARS = !main.GameDataList[0].SHOW_BARS;
        craft.ShowToggle(main.GameDataList[0].SHOW_BARS, cdButImg);
        sl.SaveData();
    }

    public void ToggleAutoPick()
    {
        main.GameDataList[0].AUTO_PICK = !main.GameDataList[0].AUTO_PICK;
        craft.ShowToggle(main.GameDataList[0].AUTO_PICK, autoPickAc);
        sl.SaveData();
    }

    /// <summary>
    /// Cycles the number format through BigNumbers' three suffix lists: 1 K/M/B (a new game's),
    /// 2 a/b/c, 3 e3/e6/e9. Texts take the new format as they are next refreshed.
    /// </summary>
    public void ToggleTextFormat()
    {
        main.GameDataList[0].TEXT_FORMAT = main.GameDataList[0].TEXT_FORMAT % 3 + 1;
        textFormatText.text = bn.FormatearTexto(1234567);
        sl.SaveData();
    }
    #endregion

    #region Leaders
    /// <summary>
    /// Shows the "Leader ready" badge on the Leaders button when the Leaders are unlocked (craft
    /// 10) and an owned Leader is off cooldown.
    /// </summary>
    public void ShowBossRdyCG()
    {
        bool rdy = false;
        if (sdb.CraftsDataSaveList[10].TIMES_COMPLETED_TOTAL > 0)
        {
            foreach (var boss in sdb.BossDataList)
            {
                // BossTimer calls this before it clears IS_ON_CD, when RELOAD_TIME has already
                // reached 0.
                if (boss.ID > 0 && sdb.OwnedPinsStatsList[boss.ID + 78].OWNED > 0 &&
                    (!sdb.BossSaveList[boss.ID].IS_ON_CD || sdb.BossSaveList[boss.ID].RELOAD_TIME <= 0))
                {
                    rdy = true;
                }
            }
        }

        if (rdy)
        {
            u.ChangeCG(bossRdyCG, 1, false, false);
        }
        else
        {
            u.ChangeCG(bossRdyCG, 0, false, false);
        }
    }
    #endregion

    #region HardReset
    public void ShowHardReset() { u.ChangeCG(hardResetCG, 1, true, true); }
    public void HideHardReset() { u.ChangeCG(hardResetCG, 0, false, false); }

    /// <summary>
    /// Deletes every saved key on the server (a null value removes a key), then quits without
    /// saving. The next start is a new game.
    /// </summary>
    public void HardReset()
    {
        Dictionary<string, string> keys = new Dictionary<string, string>();
        keys.Add("NewData", null);
        keys.Add("NewMats", null);
        keys.Add("NewTuning", null);
        keys.Add("NewBoss", null);
        keys.Add("NewCodes", null);
        keys.Add("NewSeason", null);
        keys.Add("NewDerium", null);
        keys.Add("NewTower", null);
        keys.Add("Halloween", null);
        keys.Add("Christmas20", null);
        p.SetUserData(keys);

        hardreseted = true;
        // With hardreseted set, PlayerQuit turns down the first request without showing its
        // confirmation and lets the next one through.
        Application.Quit();
        Application.Quit();
    }
    #endregion
}
