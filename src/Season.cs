using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The season-upgrade tree: its nodes, the bonuses the bought nodes give, the dismantle pools and
/// the New Season. Which node gives which bonus is written in SeasonBonuses, and the same ids carry
/// the matching NAME/DESC in StaticDataBaseSeason.cs.
/// </summary>
public class Season : MonoBehaviour
{
    private Main main;
    private Utilities u;
    private StaticDataBase sdb;
    private BigNumbers bn;
    private Trophies trop;
    private AchievementManager ach;
    private SaveLoad sl;
    private Levels levels;
    private SpawnBalls spawn;
    private SynthLogic syn;
    private PrestigeLogic prestige;
    private CraftLogic craft;
    private EventSkin skin;

    // Bonuses, neutral while nothing is bought. SeasonBonuses recomputes them.
    public double magnet = 1, replicate = 0, cellsEfi = 1, cellsCap = 1, offEffi = 1, greekBob = 1, towerExtraChikara = 1, nano = 1;
    public double gopow = 0, gohp = 0, codex = 0;
    public int maxCritTier = 0, towerGPR = 0, spawnerTier = 1, chargedinTier = 0, pinTierCharge = 1, extraBag = 0, extraAutoCharges = 0;
    public float highTierChance = 0, towerExtraQ = 0, autoFtime = 300, autoCombo = 0;
    public string pinTierString = "T1";
    // Auto-dismantle keeps this many copies of a pin.
    public int dismantleMin = 1;

    // Held keys: C confirms a dismantle, Ctrl and Shift raise the formation level step.
    public bool confirmDismantle, pulsadoCTRL, pulsadoSHIFT;

    public CanvasGroup critCG, aFuseCG, aAdv, DismPinsCG, autoDismOptCG;

    // Option toggles on those panels: the image shows whether each is on (CraftLogic.ShowToggle).
    // AUTOF and AUTO_PROG show EventSkin's autofuseActivado and autoAdvanceF/T instead.
    public Image critImg;
    public Image autoPartImg, autoCoreImg, autoCore10Img, autoBubImg, autoLeafImg, autoAlchImg, autoHealImg, autoWishImg, autoScrapImg, autoFullImg;
    public Image autoAsImg, autoDesImg, autoSpawnImg;
    public Image romperSwImg, romperBubImg, romperLeaImg, romperWishImg, romperCellImg, romperFpImg;

    public GameObject nodePrefab;
    public GameObject treeContainer;
    public Sprite[] nodeImages;
    // What the node's child "Imagen" shows.
    public Sprite lockedSprite, availableSprite, boughtSprite;
    public Text resumenSPText;
    public Text tempValuesText;

    private List<NodeTT> nodes = new List<NodeTT>();

    private void Awake()
    {
        GameObject scripts = GameObject.Find("Scripts");
        main = scripts.GetComponent<Main>();
        u = scripts.GetComponent<Utilities>();
        sdb = scripts.GetComponent<StaticDataBase>();
        bn = scripts.GetComponent<BigNumbers>();
        trop = scripts.GetComponent<Trophies>();
        ach = scripts.GetComponent<AchievementManager>();
        sl = scripts.GetComponent<SaveLoad>();
        levels = scripts.GetComponent<Levels>();
        spawn = scripts.GetComponent<SpawnBalls>();
        syn = scripts.GetComponent<SynthLogic>();
        prestige = scripts.GetComponent<PrestigeLogic>();
        craft = scripts.GetComponent<CraftLogic>();
        skin = scripts.GetComponent<EventSkin>();
    }

    void Start()
    {
        CreateSeasonTree();
        HideDismPins();
        HideAutoDismOpt();
        StartCoroutine(UpdateTextsCR());
    }

    // The counters rise during play with no call here, so the summary and the pools are refreshed
    // every few seconds. The wait comes first: the achievements exist only after their Start.
    IEnumerator UpdateTextsCR()
    {
        while (true)
        {
            yield return new WaitForSeconds(5);
            UpdateResumenTotalSP();
            UpdateTempValues();
        }
    }

    private void Update()
    {
        if (Input.GetKeyDown(KeyCode.C))
            confirmDismantle = true;
        if (Input.GetKeyUp(KeyCode.C))
            confirmDismantle = false;

        if (Input.GetKeyDown(KeyCode.LeftControl))
            pulsadoCTRL = true;
        if (Input.GetKeyUp(KeyCode.LeftControl))
            pulsadoCTRL = false;

        if (Input.GetKeyDown(KeyCode.LeftShift))
            pulsadoSHIFT = true;
        if (Input.GetKeyUp(KeyCode.LeftShift))
            pulsadoSHIFT = false;
    }

    public bool GetSeason(int id)
    {
        return sdb.PrestigeSaveList[id].COMPRADO == 1;
    }

    // How many nodes of a chain first..last are bought.
    int Count(int first, int last)
    {
        int c = 0;
        for (int i = first; i <= last; i++)
        {
            if (GetSeason(i)) c++;
        }
        return c;
    }

    // REQ_SKILL -1 means no prerequisite.
    bool ReqsBought(PrestigeData pd)
    {
        return (pd.REQ_SKILL1 < 0 || GetSeason(pd.REQ_SKILL1)) && (pd.REQ_SKILL2 < 0 || GetSeason(pd.REQ_SKILL2)) && (pd.REQ_SKILL3 < 0 || GetSeason(pd.REQ_SKILL3));
    }

    #region TREE
    public void CreateSeasonTree()
    {
        foreach (PrestigeData pd in sdb.PrestigeDataList)
        {
            GameObject g = Instantiate(nodePrefab, treeContainer.transform);
            g.name = "" + pd.ID;
            g.transform.localPosition = new Vector3(pd.POS_X, pd.POS_Y, 0);
            g.GetComponent<Image>().sprite = nodeImages[pd.IMG];
            NodeTT n = g.GetComponent<NodeTT>();
            n.ID = pd.ID;
            n.pd = pd;
            nodes.Add(n);
            int id = pd.ID;
            g.GetComponent<Button>().onClick.AddListener(() => BuyNode(id));
        }
        UpdateNodes();
    }

    void UpdateNodes()
    {
        foreach (NodeTT n in nodes)
        {
            if (GetSeason(n.ID))
                n.lockedGO.sprite = boughtSprite;
            else if (ReqsBought(n.pd))
                n.lockedGO.sprite = availableSprite;
            else
                n.lockedGO.sprite = lockedSprite;
        }
    }

    /// <summary>
    /// The cost is the one NodeTT shows: REQ_POINTS scaled by the trophy cost bonus, in Season
    /// Points for a plain node and in Souls (TEMP_S) for a special one.
    /// </summary>
    public void BuyNode(int id)
    {
        PrestigeData pd = sdb.PrestigeDataList[id];
        GameDataSave gd = main.GameDataList[0];
        double cost = pd.REQ_POINTS * trop.bonusSeasonCost;

        if (GetSeason(id))
        {
            main.ShowNotification(pd.NAME + " is already unlocked", false);
            return;
        }
        if (!ReqsBought(pd))
        {
            main.ShowNotification("Unlock the previous Season upgrades first", false);
            return;
        }
        if (!pd.IS_SPECIAL)
        {
            if (gd.TEMP_SP < cost)
            {
                main.ShowNotification("You don't have enough Season Points (" + bn.miles(cost) + " needed)", false);
                return;
            }
            gd.TEMP_SP -= cost;
        }
        else
        {
            if (gd.TEMP_S < cost)
            {
                main.ShowNotification("You don't have enough Souls (" + bn.miles(cost) + " needed)", false);
                return;
            }
            gd.TEMP_S -= cost;
        }

        sdb.PrestigeSaveList[id].COMPRADO = 1;
        SeasonBonuses();

        levels.CheckProgressUnlocks(false);
        levels.CheckRestOptionsVisible();
        levels.CheckLeadersLevelVisible();
        spawn.UpdateMaxPins();
        spawn.UpdateAutoPinImg();
        spawn.UpdateSpawnBar();
        main.UpdateFuseTime();
        syn.UpdateCellPowerText();
        syn.UpdateSoulsCapText();
        UpdateTempValues();

        sl.SaveCosas(new string[] { "NewSeason", "NewData" });
        ach.UpdateProgress(false, "seaupg");
        if (id == 211 || id == 216 || id == 217)
        {
            ach.UpdateProgress(false, "fusio");
        }
        main.ShowNotification(pd.NAME + " unlocked!", true);
    }

    /// <summary>
    /// Every bonus from scratch off the bought nodes, so calling it again never stacks. Chains are
    /// bought in order, so the count of a chain is its tier.
    /// </summary>
    public void SeasonBonuses()
    {
        extraBag = Count(1, 2) + Count(151, 160);
        cellsEfi = 1 + 0.05 * (Count(6, 17) + Count(164, 185));
        maxCritTier = GetSeason(18) ? 5 + Count(19, 27) : 0;
        highTierChance = GetSeason(18) ? 5 + Count(19, 27) : 0;
        magnet = 1 + 0.02 * (Count(29, 40) + Count(186, 206));
        cellsCap = 1 + 0.1 * Count(41, 52);
        offEffi = 1 + 0.05 * Count(53, 60);
        greekBob = 1 + 0.05 * Count(61, 72);
        nano = 1 + 0.05 * Count(73, 84);
        towerExtraChikara = 1 + 0.05 * Count(85, 92);
        spawnerTier = 1 + Count(95, 99);
        chargedinTier = Count(101, 104);
        // A pin one tier higher is worth two of the tier below, so each tier doubles the bar.
        pinTierCharge = 1 << chargedinTier;
        pinTierString = "T" + (1 + chargedinTier);
        gopow = Count(105, 116);
        gohp = Count(117, 128);
        codex = Count(129, 140);
        extraAutoCharges = Count(141, 150);
        replicate = Count(161, 163);
        // Auto Fuse I 300 s, II-V 240/180/120/60 s, VI 30 s.
        autoFtime = 300 - 60 * Count(207, 210) - (GetSeason(211) ? 30 : 0);
        if (trop.CheckBonus(29))
        {
            autoFtime /= 1.5f;
        }
        autoCombo = 10 * Count(212, 216);
        towerExtraQ = 5 * Count(219, 223);
        towerGPR = ach.towerfgpr;

        UpdateNodes();
    }
    #endregion

    #region DISMANTLE
    public void ShowDismPins()
    {
        if (GetSeason(5))
            u.ChangeCG(DismPinsCG, 1, true, true);
        else
            main.ShowNotification("Unlock " + sdb.PrestigeDataList[5].NAME + " in the Season tree first", false);
    }

    public void HideDismPins()
    {
        u.ChangeCG(DismPinsCG, 0, false, false);
    }

    public void ShowAutoDismOpt()
    {
        if (GetSeason(218))
            u.ChangeCG(autoDismOptCG, 1, true, true);
        else
            main.ShowNotification("Unlock " + sdb.PrestigeDataList[218].NAME + " in the Season tree first", false);
    }

    public void HideAutoDismOpt()
    {
        u.ChangeCG(autoDismOptCG, 0, false, false);
    }

    // Souls for dismantling; trophy 60 adds 10%.
    public double GetPinSoul(int tier, int amount, string setName)
    {
        return tier * amount * trop.bonusExtraDismantle;
    }

    // Cells for dismantling; trophy 60 adds 10%.
    public double GetPinCells(int tier, int amount)
    {
        return 10 * tier * amount * trop.bonusExtraDismantle;
    }

    /// <summary>
    /// Undoes the spawn of a pin dismantled on arrival and credits what it gives: cells for
    /// E-X-L, formation points for the Forming pins, souls for the rest.
    /// </summary>
    public void RomperPinTemp(Transform pin, int pinId, GameObject row, string setName, double amount, bool auto)
    {
        GameDataSave gd = main.GameDataList[0];
        main.OwnedList.Remove(pin.gameObject);
        sdb.OwnedPinsStatsList[pinId].RECYCLED += 1;
        sdb.NewPins[pinId].AM -= 1;
        Destroy(pin.gameObject);

        string pinName = sdb.PinsList[pinId].NAME;
        if (pinName == "E-X-L")
            gd.TEMP_C += amount;
        else if (pinName == "Forming S++" || pinName == "Forming Sx3+")
            gd.TEMP_FP += amount * trop.bonusExtraDismantle;
        else
            gd.TEMP_S += amount;

        spawn.GetPinsOcupados();
        UpdateTempValues();
    }

    public void UpdateTempValues()
    {
        GameDataSave gd = main.GameDataList[0];
        tempValuesText.text = string.Format("{0,-20}{1,-12}\n", "Souls: ", bn.DoubleNoDec(gd.TEMP_S));
        tempValuesText.text += string.Format("{0,-20}{1,-12}\n", "Cells: ", bn.DoubleNoDec(gd.TEMP_C));
        tempValuesText.text += string.Format("{0,-20}{1,-12}", "Formation Points: ", bn.DoubleNoDec(gd.TEMP_FP));
    }
    #endregion

    #region OPTIONS
    // The toggles on Season's panels, as ButtonsFunctions' option toggles: flip the flag, show it,
    // save. Critical fusion and the autofuse sets are on critCG and aFuseCG, auto advance on aAdv,
    // the auto-dismantle pins on autoDismOptCG.
    void ShowAndSave(bool b, Image img)
    {
        craft.ShowToggle(b, img);
        sl.SaveData();
    }

    public void ToggleAutoFuse()
    {
        GameDataSave gd = main.GameDataList[0];
        gd.AUTOF = !gd.AUTOF;
        skin.autofuseActivado.gameObject.SetActive(gd.AUTOF);
        // Main's loop ends once AUTOF is off, so turning it on starts it again.
        if (gd.AUTOF)
            main.StartAutoFuseTimer();
        sl.SaveData();
    }

    public void ToggleAutoAdvance()
    {
        GameDataSave gd = main.GameDataList[0];
        gd.AUTO_PROG = !gd.AUTO_PROG;
        skin.autoAdvanceT.gameObject.SetActive(gd.AUTO_PROG);
        skin.autoAdvanceF.gameObject.SetActive(!gd.AUTO_PROG);
        sl.SaveData();
    }

    public void ToggleCrit()
    {
        main.GameDataList[0].CRIT = !main.GameDataList[0].CRIT;
        ShowAndSave(main.GameDataList[0].CRIT, critImg);
    }

    public void ToggleAutoPart()
    {
        main.GameDataList[0].AUTOPART = !main.GameDataList[0].AUTOPART;
        ShowAndSave(main.GameDataList[0].AUTOPART, autoPartImg);
    }

    public void ToggleAutoCore()
    {
        main.GameDataList[0].AUTOCORE = !main.GameDataList[0].AUTOCORE;
        ShowAndSave(main.GameDataList[0].AUTOCORE, autoCoreImg);
    }

    public void ToggleAutoCore10()
    {
        main.GameDataList[0].AUTOCORE10 = !main.GameDataList[0].AUTOCORE10;
        ShowAndSave(main.GameDataList[0].AUTOCORE10, autoCore10Img);
    }

    public void ToggleAutoBub()
    {
        main.GameDataList[0].AUTOBUB = !main.GameDataList[0].AUTOBUB;
        ShowAndSave(main.GameDataList[0].AUTOBUB, autoBubImg);
    }

    public void ToggleAutoLeaf()
    {
        main.GameDataList[0].AUTOLEAF = !main.GameDataList[0].AUTOLEAF;
        ShowAndSave(main.GameDataList[0].AUTOLEAF, autoLeafImg);
    }

    public void ToggleAutoAlch()
    {
        main.GameDataList[0].AUTOALCH = !main.GameDataList[0].AUTOALCH;
        ShowAndSave(main.GameDataList[0].AUTOALCH, autoAlchImg);
    }

    public void ToggleAutoHeal()
    {
        main.GameDataList[0].AUTOHEAL = !main.GameDataList[0].AUTOHEAL;
        ShowAndSave(main.GameDataList[0].AUTOHEAL, autoHealImg);
    }

    public void ToggleAutoWish()
    {
        main.GameDataList[0].AUTOWISH = !main.GameDataList[0].AUTOWISH;
        ShowAndSave(main.GameDataList[0].AUTOWISH, autoWishImg);
    }

    public void ToggleAutoScrap()
    {
        main.GameDataList[0].AUTOSCRAP = !main.GameDataList[0].AUTOSCRAP;
        ShowAndSave(main.GameDataList[0].AUTOSCRAP, autoScrapImg);
    }

    public void ToggleAutoFull()
    {
        main.GameDataList[0].AUTOFULL = !main.GameDataList[0].AUTOFULL;
        ShowAndSave(main.GameDataList[0].AUTOFULL, autoFullImg);
    }

    public void ToggleAutoSortAs()
    {
        main.GameDataList[0].AUTOAS = !main.GameDataList[0].AUTOAS;
        ShowAndSave(main.GameDataList[0].AUTOAS, autoAsImg);
    }

    public void ToggleAutoSortDes()
    {
        main.GameDataList[0].AUTODES = !main.GameDataList[0].AUTODES;
        ShowAndSave(main.GameDataList[0].AUTODES, autoDesImg);
    }

    public void ToggleAutoSpawn()
    {
        main.GameDataList[0].AUTO_SPAWN = !main.GameDataList[0].AUTO_SPAWN;
        ShowAndSave(main.GameDataList[0].AUTO_SPAWN, autoSpawnImg);
    }

    public void ToggleAutoRomperSW()
    {
        main.GameDataList[0].AUTO_ROMPER_SW = !main.GameDataList[0].AUTO_ROMPER_SW;
        ShowAndSave(main.GameDataList[0].AUTO_ROMPER_SW, romperSwImg);
    }

    public void ToggleAutoRomperBub()
    {
        main.GameDataList[0].AUTO_ROMPER_BUB = !main.GameDataList[0].AUTO_ROMPER_BUB;
        ShowAndSave(main.GameDataList[0].AUTO_ROMPER_BUB, romperBubImg);
    }

    public void ToggleAutoRomperLea()
    {
        main.GameDataList[0].AUTO_ROMPER_LEA = !main.GameDataList[0].AUTO_ROMPER_LEA;
        ShowAndSave(main.GameDataList[0].AUTO_ROMPER_LEA, romperLeaImg);
    }

    public void ToggleAutoRomperWish()
    {
        main.GameDataList[0].AUTO_ROMPER_WISH = !main.GameDataList[0].AUTO_ROMPER_WISH;
        ShowAndSave(main.GameDataList[0].AUTO_ROMPER_WISH, romperWishImg);
    }

    public void ToggleAutoRomperCell()
    {
        main.GameDataList[0].AUTO_ROMPER_CELL = !main.GameDataList[0].AUTO_ROMPER_CELL;
        ShowAndSave(main.GameDataList[0].AUTO_ROMPER_CELL, romperCellImg);
    }

    public void ToggleAutoRomperFP()
    {
        main.GameDataList[0].AUTO_ROMPER_FP = !main.GameDataList[0].AUTO_ROMPER_FP;
        ShowAndSave(main.GameDataList[0].AUTO_ROMPER_FP, romperFpImg);
    }
    #endregion

    #region NEW SEASON
    static readonly string[] spNames = { "Kills", "Leaders", "Fusions", "Crafts", "Collects", "Auto collects", "Pin levels", "Tunings", "Materials" };

    /// <summary>
    /// The Season Points formula, the one place it is written: this season's counters (PRES_*1)
    /// by category. Each Leader gives 10, plus the LEADICATOR V, VIII and X bonuses.
    /// </summary>
    double[] GetSeasonPointsParts()
    {
        GameDataSave gd = main.GameDataList[0];
        int leaderSP = 10
            + (ach.achievements["LEADICATOR V"].Unlocked ? 10 : 0)
            + (ach.achievements["LEADICATOR VIII"].Unlocked ? 10 : 0)
            + (ach.achievements["LEADICATOR X"].Unlocked ? 20 : 0);
        return new double[]
        {
            Math.Floor(gd.PRES_KILLS1 / 100),
            gd.PRES_LEADER1 * leaderSP,
            Math.Floor(gd.PRES_FUSE1 / 100),
            gd.PRES_CRAFT1 * 2,
            Math.Floor(gd.PRES_COLL1 / 10),
            Math.Floor(gd.PRES_AUTO1 / 50),
            gd.PRES_LEVEL1,
            gd.PRES_TUNE1,
            Math.Floor(gd.PRES_MATS1 / 1000)
        };
    }

    public double GetSeasonPoints()
    {
        return GetSeasonPointsParts().Sum();
    }

    public void UpdateResumenTotalSP()
    {
        double[] parts = GetSeasonPointsParts();
        resumenSPText.text = "";
        for (int i = 0; i < parts.Length; i++)
        {
            resumenSPText.text += string.Format("{0,-16}{1,-12}\n", spNames[i] + ": ", bn.miles(parts[i]) + " SP");
        }
        resumenSPText.text += string.Format("{0,-16}{1,-12}", "Total: ", bn.miles(parts.Sum()) + " Season Points");
    }

    /// <summary>
    /// Starts a New Season once the last mob (KillsList[35]) has a kill: awards the Season Points,
    /// resets kills, crafts, cells, Pin levels and the season counters. Tuned stats and formations
    /// are kept (Talking.cs:60, 70, 77).
    /// </summary>
    public void NewSeason()
    {
        if (sdb.KillsList[35].MATADOS < 1)
        {
            main.ShowNotification("Overcharge " + sdb.MobsList[35].NAME + " to start a New Season", false);
            return;
        }

        GameDataSave gd = main.GameDataList[0];
        double sp = GetSeasonPoints();

        // Closes the menus, resets kills and crafts.
        prestige.ExecutePrestige();

        gd.TEMP_SP += sp;
        gd.TOTAL_SP += sp;
        gd.LAST_SEASON_POINTS = sp;
        gd.SEASONNUM += 1;

        gd.PRES_KILLS1 = 0;
        gd.PRES_LEADER1 = 0;
        gd.PRES_FUSE1 = 0;
        gd.PRES_CRAFT1 = 0;
        gd.PRES_COLL1 = 0;
        gd.PRES_AUTO1 = 0;
        gd.PRES_LEVEL1 = 0;
        gd.PRES_TUNE1 = 0;
        gd.PRES_MATS1 = 0;

        // Cells and Pin levels go; the tuned stats stay.
        syn.GetAllCells();
        foreach (PinsTunedSaveData item in sdb.TunedSaveDataList)
        {
            item.CELLS = 0;
            item.EXP = 0;
        }
        gd.TOTAL_CELLS = 0;
        syn.CreateMachines();
        syn.UpdateAllSoulsText();
        spawn.UpdatePinsStats();

        // Back to the first mob.
        gd.MAX_MOB = 1;
        levels.ChangeToNewMap(1);
        levels.NewSeasonExc.alpha = 0;
        levels.CheckProgressUnlocks(false);

        UpdateResumenTotalSP();
        main.ShowNotification("Season " + (gd.SEASONNUM + 1) + " started! You got " + bn.miles(sp) + " Season Points", true);
        sl.SaveAll();
    }
    #endregion
}
