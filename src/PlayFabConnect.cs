using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using PlayFab;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;

/// <summary>
/// Connects the game to its server: signs in, loads the saved keys, saves, and makes the Derium
/// charges.
/// </summary>
public class PlayFabConnect : MonoBehaviour
{
    //Refs
    private Main m;
    private SaveLoad sl;
    private Utilities u;
    private BigNumbers b;
    private Levels l;
    private TowerLogic t;
    private ChristEvent chrEvent;
    private Christmas20 cris;
    private Halloween hall;
    private DeriumShop der;
    private Valentines val;
    private Chests ch;
    private StaticDataBase sdb;
    private Codes cod;
    private EventSkin skin;
    private AchievementManager ach;
    private Trophies trop;
    private TutorialManager tut;
    private Checkin cin;
    private FormationsLogic f;
    private SynthLogic syn;
    private SpawnBalls spawn;
    private CollecionLogic cLogic;
    private TuningLogic tun;
    private LogrosLogic logros;
    private FormationPresets pres;
    private FilterBag filt;
    private CraftLogic craft;
    private ButtonsFunctions but;

    // Compra con dinero real en curso (PlayFabSteamIAPCurrency la pone a false al terminar)
    public static bool comprando = false;

    public bool isTest = false;
    public bool cargaTodo = false;
    public CanvasGroup loadingCG;
    public GameObject extraSlotOffer;
    public bool extraCraftRdy = false;
    public string runningEvent = "normal";
    // LAST_SAVE tal y como se cargo; los guardados sobrescriben LAST_SAVE
    public double protectedLastSave = 0d;

    public bool newDataLoaded = false;
    public bool newMatsLoaded = false;
    public bool newTuningLoaded = false;
    public bool newBossLoaded = false;
    public bool newCodesLoaded = false;
    public bool newSeasonLoaded = false;
    public bool newDeriumLoaded = false;
    public bool newTowerLoaded = false;

    //Server buffs
    public bool eventDrop = false;
    public bool eventCharge = false;
    public bool eventHp = false;
    public bool eventRed = false;
    public bool eventBlue = false;
    public bool eventGreen = false;
    public bool eventPurple = false;
    public bool eventYellow = false;
    public bool eventCritChan = false;
    public bool eventCritDmg = false;

    //Player buffs (inventory items)
    public bool luckBoBRdy = false;
    public bool godBoBRdy = false;
    public bool atBoBRdy = false;
    public bool defBoBRdy = false;

    //Derium
    const string deriumVC = "DE";
    public int derium;
    public TMP_Text deriumText;

    private bool isNewGame;

    private void Awake()
    {
        GameObject s = GameObject.Find("Scripts");
        m = s.GetComponent<Main>();
        sl = s.GetComponent<SaveLoad>();
        u = s.GetComponent<Utilities>();
        b = s.GetComponent<BigNumbers>();
        l = s.GetComponent<Levels>();
        t = s.GetComponent<TowerLogic>();
        chrEvent = s.GetComponent<ChristEvent>();
        cris = s.GetComponent<Christmas20>();
        hall = s.GetComponent<Halloween>();
        der = s.GetComponent<DeriumShop>();
        val = s.GetComponent<Valentines>();
        ch = s.GetComponent<Chests>();
        sdb = s.GetComponent<StaticDataBase>();
        cod = s.GetComponent<Codes>();
        skin = s.GetComponent<EventSkin>();
        but = s.GetComponent<ButtonsFunctions>();
        ach = s.GetComponent<AchievementManager>();
        trop = s.GetComponent<Trophies>();
        tut = s.GetComponent<TutorialManager>();
        cin = s.GetComponent<Checkin>();
        f = s.GetComponent<FormationsLogic>();
        syn = s.GetComponent<SynthLogic>();
        spawn = s.GetComponent<SpawnBalls>();
        cLogic = s.GetComponent<CollecionLogic>();
        tun = s.GetComponent<TuningLogic>();
        logros = s.GetComponent<LogrosLogic>();
        pres = s.GetComponent<FormationPresets>();
        filt = s.GetComponent<FilterBag>();
        craft = s.GetComponent<CraftLogic>();
    }

    void Start()
    {
        u.ChangeCG(loadingCG, 1, true, true);
        // The load needs every other Start done first (achievements, trophies, pools), so the
        // login waits a moment.
        Invoke("Login", 0.1f);
    }

    #region Login and load
    void Login()
    {
        var request = new LoginWithCustomIDRequest
        {
            CustomId = Environment.MachineName,
            CreateAccount = true
        };
        PlayFabClientAPI.LoginWithCustomID(request, OnLoginSuccess, OnLoginError);
    }

    void OnLoginError(PlayFabError error)
    {
        m.ShowPopUp("Error connecting with the server.\nRetrying...");
        Invoke("Login", 10f);
    }

    void OnLoginSuccess(LoginResult result)
    {
        CargarPartida();
    }

    async void CargarPartida()
    {
        Dictionary<string, string> titleData;
        Dictionary<string, UserDataRecord> data;
        try
        {
            titleData = await PlayFabStaticStuff.GetTitleData(new string[0]);
            data = await PlayFabStaticStuff.GetUserData(new string[0]);
        }
        catch (Exception)
        {
            m.ShowPopUp("Error loading the game.\nRetrying...");
            Invoke("Login", 10f);
            return;
        }

        // Title data: codes, event and server buffs
        string valor;
        if (titleData.TryGetValue("Codes", out valor) && valor != "") cod.GetCodes(valor);
        if (titleData.TryGetValue("runningEvent", out valor)) runningEvent = valor;

        // NewData has to go first: SetData restores SELECTED_FORMATION and LAST_SAVE that the
        // rest reads. A missing key means there is nothing to load, so its flag is set here.
        isNewGame = !data.ContainsKey("NewData");
        UserDataRecord rec;
        if (data.TryGetValue("NewData", out rec)) sl.LoadNewData(rec.Value); else newDataLoaded = true;
        if (data.TryGetValue("NewMats", out rec)) sl.LoadNewMats(rec.Value); else newMatsLoaded = true;
        if (data.TryGetValue("NewTuning", out rec)) sl.LoadNewTuning(rec.Value); else newTuningLoaded = true;
        if (data.TryGetValue("NewBoss", out rec)) sl.LoadNewBoss(rec.Value); else newBossLoaded = true;
        sl.LoadNewCodes(data.TryGetValue("NewCodes", out rec) ? rec.Value : null);
        if (data.TryGetValue("NewSeason", out rec)) sl.LoadNewSeason(rec.Value); else newSeasonLoaded = true;
        if (data.TryGetValue("NewDerium", out rec)) sl.LoadNewDerium(rec.Value); else newDeriumLoaded = true;
        if (data.TryGetValue("NewTower", out rec)) sl.LoadNewTower(rec.Value); else newTowerLoaded = true;
        // A new game has no save for SetForm to build the selected formation's slots from
        if (isNewGame) f.BuildEmptyFormation(m.GameDataList[0].SELECTED_FORMATION);
        // Event progress (SetUserData saves it with NewData), then the event panels built from it;
        // a player with no Christmas save starts from the event's initial state
        if (data.TryGetValue("Halloween", out rec)) hall.SetHallSaveString(rec.Value);
        hall.SpawnPumpkins();
        hall.UpdateFearTank();
        cris.SetChSaveString(data.TryGetValue("Christmas20", out rec) ? rec.Value : cris.GetChSaveString());
        val.CheckBought();

        GetUserInventory();

        // Trophies and achievements from the loaded flags, then every bonus that depends on them
        trop.BoolBoostManager();
        ach.BoolAchManager();
        ach.UpdateProgress(true);
        ach.UpdateBonuses();
        ach.InitFirstLogroInfo();

        // Menus built from the save
        der.CreateDeriumShop();
        cLogic.CreateCollection();
        cLogic.BuildMobCollection();
        tun.CrearTuningListaPins();
        logros.CreateLogrosList();
        pres.InitPreset();
        filt.LoadFilter();
        syn.CreateMachinesInvoked();
        craft.CreateCraftList();

        // Leaders, unlocks and the fight where the save left it
        l.CreateBossesList();
        l.CheckProgressUnlocks(isNewGame);
        l.CheckRestOptionsVisible();
        l.UpdateToggleImgAll();
        l.ChangeToNewMap(m.GetFightingMobID());

        // Tower
        t.UpdateTempList();
        t.CreateFloorList();
        t.InitUpdateTempSlot();
        t.CheckinTowerUnlocked();
        t.UpdateKFtext();

        // LoadTheme skips the theme already shown; at load it runs in full, so its re-skin of the
        // option toggles shows the saved settings. The number format option shows the saved format.
        skin.currentTheme = "";
        skin.LoadTheme(runningEvent);
        but.textFormatText.text = b.FormatearTexto(1234567);

        // Seeds: the alchemy seed goes last so RandomContinuous is left on it
        t.GenerateFloorSeed();
        m.GenerateSeed();
        m.UpdateFusionImage();
        m.StartAutoFuseTimer();
        m.StartCoroutine(m.SlimeSpawn());
        ach.StartCoroutine(ach.CheckAchievements());
        ach.StartCoroutine(ach.PlayedTimeLoop());

        sl.StartAutoSaveCO();
        cin.CheckinCheck();
        cin.GetStreak();
        tut.CheckTutorial();

        Invoke("TerminarCarga", 1.2f);
    }

    /// <summary>
    /// SaveLoad spawns the saved pins 0.2 s after LoadNewData and SynthLogic builds the machines
    /// 1 s after CreateMachinesInvoked; the formation and the offline time need both.
    /// </summary>
    async void TerminarCarga()
    {
        // Offline gains. A new game has no last save (0), so it gets none.
        if (protectedLastSave > 0)
        {
            double offTime = await PlayFabStaticStuff.GetServerTime() - protectedLastSave;
            int levels = syn.CalculateOfflineExp(offTime);
            if (levels > 0)
                m.ShowNotification("While you were away your machines gained " + levels + " levels.", true);
        }

        spawn.UpdateMaxPins();
        spawn.UpdateSpawnBar();
        spawn.UpdateAutochargesText();
        spawn.UpdateAutoPinImg();

        // Places the formation, marks loading as done and hides loadingCG
        f.ColocarPins(true);

        cargaTodo = newDataLoaded && newMatsLoaded && newTuningLoaded && newBossLoaded && newCodesLoaded && newSeasonLoaded && newDeriumLoaded && newTowerLoaded;

        if (isNewGame)
            sl.SaveAll();
    }
    #endregion

    #region Save
    public void SetUserData(Dictionary<string, string> data, bool showNotif = false)
    {
        // The Halloween and Christmas progress goes with the main progress
        string newData;
        if (data.TryGetValue("NewData", out newData) && newData != null)
        {
            data["Halloween"] = hall.GetHallSaveString();
            data["Christmas20"] = cris.GetChSaveString();
        }
        PlayFabClientAPI.UpdateUserData(new UpdateUserDataRequest { Data = data },
            (result) =>
            {
                if (showNotif)
                    m.ShowNotification("Game saved!", true);
            },
            (error) =>
            {
                m.ShowNotification("Error saving the game.", false);
            });
    }
    #endregion

    #region Inventory
    public void GetUserInventory()
    {
        PlayFabClientAPI.GetUserInventory(new GetUserInventoryRequest(),
            (result) =>
            {
                result.VirtualCurrency.TryGetValue(deriumVC, out derium);

                extraCraftRdy = false;
                luckBoBRdy = false;
                godBoBRdy = false;
                atBoBRdy = false;
                defBoBRdy = false;
                foreach (ItemInstance item in result.Inventory)
                {
                    switch (item.ItemId)
                    {
                        case "ExtraCraft": extraCraftRdy = true; break;
                        case "LuckBoB": luckBoBRdy = true; break;
                        case "GodBoB": godBoBRdy = true; break;
                        case "AttackBoB": atBoBRdy = true; break;
                        case "DefBoB": defBoBRdy = true; break;
                    }
                }

                deriumText.text = b.DoubleNoDec(derium);
                hall.hallowingDeriumText.text = b.DoubleNoDec(derium);
            },
            (error) =>
            {
                m.ShowNotification("Error connecting.\nCould not get your Derium.", false);
            });
    }

    /// <summary>
    /// Takes the cost from the Derium balance on the server. The server refuses it when the
    /// balance does not cover it.
    /// </summary>
    async Task<bool> CobrarDerium(string itemId, int cost)
    {
        bool ok = await PlayFabPlayerData.AddInventoryItem(itemId, deriumVC, cost);
        if (ok)
            GetUserInventory();
        else
            m.ShowNotification("You don't have enough Derium.", false);
        return ok;
    }

    // ChristEvent and Halloween slot machines
    public async void EventRoll(int cost)
    {
        bool ok = await CobrarDerium("EventRoll", cost);
        if (chrEvent.procesandoEventRoll)
        {
            if (ok) chrEvent.RollEvent();
            else u.ChangeCG(chrEvent.rollEventButtonCG, 1, true, true);
            chrEvent.procesandoEventRoll = false;
        }
        if (hall.jugandoSlot)
        {
            if (ok) hall.RollEvent();
            else u.ChangeCG(hall.hallRollButCG, 1f, true, true);
            hall.jugandoSlot = false;
        }
    }

    public async void TowerRoll(int cost)
    {
        bool ok = await CobrarDerium("TowerRoll", cost);
        if (ok) t.RollFloor(t.rollingSpecial);
        t.buscandoTorre = false;
        t.buscandoTorreGO.SetActive(false);
    }

    public async void CrisRoll(int cost)
    {
        bool ok = await CobrarDerium("CrisRoll", cost);
        // On success rollingMini stays on until the reveal clears it
        if (ok) cris.RollMiniExe();
        else cris.rollingMini = false;
        cris.connectingGO.OcultarGO();
    }

    public async void CrisBoard(int cost)
    {
        bool ok = await CobrarDerium("CrisBoard", cost);
        // CreateBoard clears creatingBoard itself
        if (ok) cris.CreateBoard();
        else cris.creatingBoard = false;
        cris.connectingGO.OcultarGO();
    }

    public async void DeriumShopCompra(int cost)
    {
        bool ok = await CobrarDerium("DeriumShop", cost);
        if (ok) der.ComprarDeriumUpgrade();
        der.procesandoCompra = false;
        der.procesingDeriumCompraGO.SetActive(false);
    }

    // Valentines shop slot 3
    public async void EventCompra(int cost)
    {
        bool ok = await CobrarDerium("EventCompra", cost);
        if (ok)
        {
            ch.SpawnChest(1503, 15, 89, "Open, open, open!", "You have unlocked\n<color=red>" + sdb.FormationsList[20].NOMBRE + "</color> Formation!");
            val.ValentinesList[0].REW3 = true;
            val.CheckBought();
        }
        val.procesandoEventCompra = false;
    }

    public async void PumpUnlock(int cost)
    {
        bool ok = await CobrarDerium("PumpUnlock", cost);
        if (ok) hall.UnlockPumpkinExe();
        hall.unlockingPumpkin = false;
        hall.unlockingPumpkinGO.SetActive(false);
    }
    #endregion
}
