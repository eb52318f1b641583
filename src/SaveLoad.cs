/*
 * Turns the live game state into delimited strings, hands them to PlayFabConnect.SetUserData under
 * the keys NewData, NewMats, NewTuning, NewBoss, NewCodes, NewSeason, NewDerium and NewTower, and
 * parses those same strings back into memory. Each Get*String and Set* pair shares one layout: '?'
 * splits the sections of NewData, '!' starts a record and a space separates fields, so a writer
 * and its reader must always change together. Each Load* entry point runs its Set* and then raises
 * a matching newXLoaded flag on PlayFabConnect. Saves come from a 30-minute autosave coroutine,
 * from a manual save held back by a 60-second cooldown, or from the public Save* methods.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using PlayFab.ClientModels;
using TMPro;
using UnityEngine;

/// <summary>
/// Holds no game data of its own; it reads and writes the fields of Main.GameDataList[0], the
/// StaticDataBase lists, Codes.UsedCodes, the TowerLogic floor lists and
/// FormationPresets.PresetList.
/// </summary>
public class SaveLoad : MonoBehaviour
{
    /// <summary>
    /// References to sibling components on the "Scripts" object, all filled in Awake and never
    /// reassigned in this class.
    /// </summary>
    private Main m;
    private PlayFabConnect p;
    private SpawnBalls spawn;
    private Codes cod;
    private StaticDataBase sdb;
    private FormationsLogic f;
    private CraftLogic craft;
    private ButtonsFunctions buttons;
    private Levels l;
    private Valentines val;
    private TowerLogic t;
    private Halloween hall;
    private Chests ch;
    private Christmas20 cris;
    private Trophies trop;
    private AchievementManager ach;
    private TutorialManager tut;
    private SteamStatsAndAchievements steamAch;
    private FormationPresets pres;
    
    private FilterBag filt;

    /// <summary>
    /// Autosave interval in seconds: 1800 s is 30 minutes of frame time counted by StartSaveCR.
    /// </summary>
    float duration = 1800f;

    string saveStringShop;
    
    /// <summary>
    /// Handle from StartAutoSaveCO, kept so the autosave loop can be stopped from outside; the loop
    /// itself never ends on its own.
    /// </summary>
    public Coroutine autoSaveCO;
    public GameObject saveContainer, savePrefab;
    int tries;

    /// <summary>
    /// Seconds since the last save, shared by the autosave coroutine and every method that resets
    /// it to 0, so a manual save or full save restarts the 30-minute countdown.
    /// </summary>
    float totalTime;
    public TMP_Text saveTimeText;
    /// <summary>
    /// True while the 60-second manual-save cooldown runs; ManualSave refuses to save while it is
    /// set.
    /// </summary>
    public bool isCdSave;

    /// <summary>
    /// Cooldown coroutine handle, used by SaveCD to stop itself once the 60 seconds are up.
    /// </summary>
    Coroutine saveCDCO;
    float durationCD;
    float totalTimeCD;
    
    /// <summary>
    /// Every lookup goes through one GameObject.Find("Scripts"); if no object has that name, Find
    /// returns null and the first GetComponent call throws, so that object must exist before this
    /// component wakes.
    /// </summary>
    private void Awake()
    {
        var scripts = GameObject.Find("Scripts");
        m = scripts.GetComponent<Main>();
        p = scripts.GetComponent<PlayFabConnect>();
        spawn = scripts.GetComponent<SpawnBalls>();
        cod = scripts.GetComponent<Codes>();
        sdb = scripts.GetComponent<StaticDataBase>();
        f = scripts.GetComponent<FormationsLogic>();
        craft = scripts.GetComponent<CraftLogic>();
        buttons = scripts.GetComponent<ButtonsFunctions>();
        l = scripts.GetComponent<Levels>();
        val = scripts.GetComponent<Valentines>();
        t = scripts.GetComponent<TowerLogic>();
        hall = scripts.GetComponent<Halloween>();
        ch = scripts.GetComponent<Chests>();
        cris = scripts.GetComponent<Christmas20>();
        trop = scripts.GetComponent<Trophies>();
        ach = scripts.GetComponent<AchievementManager>();
        tut = scripts.GetComponent<TutorialManager>();
        steamAch = scripts.GetComponent<SteamStatsAndAchievements>();
        pres = scripts.GetComponent<FormationPresets>();
        filt = scripts.GetComponent<FilterBag>();
    }

    void Start()
    {
    }

    /// <summary>
    /// Parameterless wrappers, the shape MonoBehaviour.Invoke needs, since Invoke calls by name and
    /// cannot pass SaveSome's argument.
    /// </summary>
    void InvokedSaveAll()
    {
        SaveAll();
    }

    void InvokedSaveSome()
    {
        SaveSome(false);
    }

    /// <summary>
    /// Async void: the caller continues at once and the save happens after the server time returns,
    /// so the strings capture the state at that later moment and any exception cannot be caught by
    /// the caller.
    /// </summary>
    public async void SaveAll()
    {
        // The timestamp comes from the server rather than the local clock, so LAST_SAVE does not
        // depend on the player's system time.
        var actualTime = await PlayFabStaticStuff.GetServerTime();
        var date = Utilities.ConvertFromUnixToDays(actualTime);
        var hours = date.Hour;
        // Sets the day flag for hours 7 through 18; for example 06:59 and 19:00 both count as
        // night, while 07:00 and 18:59 count as day.
        if (hours >= 7 && hours < 19) trop.isDay = true;
        else trop.isDay = false;
        // LAST_SAVE is set before SaveNewData runs, so the NewData string below already carries
        // this timestamp in field 43.
        m.GameDataList[0].LAST_SAVE = actualTime;
        
        
        // Builds all eight keys in one dictionary so they go out in a single SetUserData call.
        Dictionary<string, string> keys = new Dictionary<string, string>();
        keys.Add("NewData", SaveNewData());
        keys.Add("NewMats", SaveNewMats());
        keys.Add("NewTuning", SaveNewTuning());
        keys.Add("NewBoss", SaveNewBoss());
        keys.Add("NewCodes", SaveNewCodes());
        keys.Add("NewSeason", SaveNewSeason());
        keys.Add("NewDerium", SaveNewDerium());
        keys.Add("NewTower", SaveNewTower());
        p.SetUserData(keys);
        
        steamAch.UpdateSteamAch();

        // Resetting here restarts the autosave countdown, so a full save pushes the next autosave
        // back a full 30 minutes.
        totalTime = 0;
    }

    /// <summary>
    /// Lighter save used by the autosave and manual save: it writes five keys and leaves NewCodes,
    /// NewSeason and NewDerium as they were on the server.
    /// </summary>
    public async void SaveSome(bool showNotif = false)
    {
        var data = m.GameDataList[0];
        var actualTime = await PlayFabStaticStuff.GetServerTime();
        data.LAST_SAVE = actualTime;


        Dictionary<string, string> keys = new Dictionary<string, string>();
        keys.Add("NewData", SaveNewData());
        keys.Add("NewMats", SaveNewMats());
        keys.Add("NewTuning", SaveNewTuning());
        keys.Add("NewBoss", SaveNewBoss());
        keys.Add("NewTower", SaveNewTower());
        // showNotif goes through to PlayFabConnect; the autosave and ManualSave pass true, while
        // InvokedSaveSome passes false.
        p.SetUserData(keys, showNotif);

        steamAch.UpdateSteamAch();
        totalTime = 0;
    }
    
    /// <summary>
    /// Saves only the keys named in s, after stamping LAST_SAVE with server time; unlike SaveAll
    /// and SaveSome it leaves totalTime and the Steam stats untouched.
    /// </summary>
    public async void SaveCosas(string[] s)
    {
        var data = m.GameDataList[0];
        var actualTime = await PlayFabStaticStuff.GetServerTime();
        data.LAST_SAVE = actualTime;
        
        Dictionary<string, string> keys = new Dictionary<string, string>();
        for (int i = 0; i < s.Length; i++)
        {
            // Names outside the eight known keys match no case and are ignored; a name listed
            // twice reaches Dictionary.Add a second time and throws ArgumentException after the
            // await, where the caller cannot see it.
            switch (s[i])
            {
                case "NewData":
                    keys.Add("NewData", SaveNewData());
                    break;
                case "NewMats":
                    keys.Add("NewMats", SaveNewMats());
                    break;
                case "NewTuning":
                    keys.Add("NewTuning", SaveNewTuning());
                    break;
                case "NewBoss":
                    keys.Add("NewBoss", SaveNewBoss());
                    break;
                case "NewCodes":
                    keys.Add("NewCodes", SaveNewCodes());
                    break;
                case "NewSeason":
                    keys.Add("NewSeason", SaveNewSeason());
                    break;
                case "NewDerium":
                    keys.Add("NewDerium", SaveNewDerium());
                    break;
                case "NewTower":
                    keys.Add("NewTower", SaveNewTower());
                    break;
            }
        }
        p.SetUserData(keys);
    }

    /// <summary>
    /// The single-key savers write at once without fetching server time, so the NewData sent here
    /// carries whatever LAST_SAVE was set by the previous timed save.
    /// </summary>
    public void SaveData()
    {
        Dictionary<string, string> keys = new Dictionary<string, string>();
        keys.Add("NewData", SaveNewData());
        p.SetUserData(keys);
    }

    public void SaveCodes()
    {
        Dictionary<string, string> keys = new Dictionary<string, string>();
        keys.Add("NewCodes", SaveNewCodes());
        p.SetUserData(keys);
    }

    public void SaveMats()
    {
        Dictionary<string, string> keys = new Dictionary<string, string>();
        keys.Add("NewMats", SaveNewMats());
        p.SetUserData(keys);
    }

    public void SaveDerium()
    {
        Dictionary<string, string> keys = new Dictionary<string, string>();
        keys.Add("NewDerium", SaveNewDerium());
        p.SetUserData(keys);
    }

    public void SaveTower()
    {
        Dictionary<string, string> keys = new Dictionary<string, string>();
        keys.Add("NewTower", SaveNewTower());
        p.SetUserData(keys);
    }

    /// <summary>
    /// Places a new savePrefab under saveContainer and moves it to the container's own world
    /// position.
    /// </summary>
    void SpawnSaved()
    {
        var saved = Instantiate(savePrefab, saveContainer.transform);
        saved.transform.position = saveContainer.transform.position;
    }

    /// <summary>
    /// Each call starts another loop; two running loops would both advance the shared totalTime and
    /// reach the interval twice as fast.
    /// </summary>
    public void StartAutoSaveCO()
    {
        autoSaveCO = StartCoroutine(StartSaveCR());
    }

    /// <summary>
    /// Loops every frame for as long as the coroutine runs: reaching the interval resets totalTime
    /// to 0, which keeps the while condition true, so only StopCoroutine ends it.
    /// </summary>
    IEnumerator StartSaveCR()
    {
        while (totalTime < duration)
        {
            totalTime += Time.deltaTime;
            // Remaining seconds for the label; for example with totalTime at 1799.5 the text shows
            // 0.5 s left.
            float totalTimeReversed = duration - totalTime;
            // The labels are refreshed only while the options panel is fully visible (alpha
            // exactly 1), to avoid formatting text nobody can see.
            if (buttons.optionsCG.alpha == 1)
            {
                saveTimeText.text = "Save (auto: " + Utilities.TimeFormatMS(totalTimeReversed) + ")";
                buttons.playedSession.text = Utilities.TimeFormatDHMS(ach.sessionTime);
            }
            // The save only fires once TUTO has reached the tutorial's button-enable state. If
            // that is not yet the case, the save is skipped and the countdown starts again.
            if (totalTime >= duration && m.GameDataList[0].TUTO >= tut.TutorialEnableButtonsState)
            {
                // SaveSome also zeroes totalTime, but only after its server-time await, so the
                // reset on the next line is what keeps this branch from firing again on the next
                // frame.
                SaveSome(true);
                totalTime = 0;
            }
            else if (totalTime >= duration)
                totalTime = 0;

            yield return null;
        }
    }

    /// <summary>
    /// Sets the flag before the coroutine starts, so ManualSave is blocked from this call on.
    /// </summary>
    public void StartSaveCD()
    {
        isCdSave = true;
        saveCDCO = StartCoroutine(SaveCD());
    }

    /// <summary>
    /// Runs the 60-second cooldown; durationCD and totalTimeCD are shared fields, so starting a
    /// second cooldown resets the timer of any one already running.
    /// </summary>
    IEnumerator SaveCD()
    {
        isCdSave = true;
        durationCD = 60;
        totalTimeCD = 0;
        // Ends after one frame past 60 seconds: once totalTimeCD reaches durationCD the flag
        // clears, the coroutine stops itself and the counter returns to 0.
        while (totalTimeCD <= durationCD)
        {
            totalTimeCD += Time.deltaTime;
            if (totalTimeCD >= durationCD)
            {
                isCdSave = false;
                // By now saveCDCO has been assigned, since the first 60 seconds pass long after
                // StartCoroutine returns.
                StopCoroutine(saveCDCO);
                totalTimeCD = 0;
            }

            yield return null;
        }
    }
    
    /// <summary>
    /// Saves with a notification, then starts the cooldown and restarts the autosave countdown;
    /// during the cooldown it only shows the notice.
    /// </summary>
    public void ManualSave()
    {
        if (!isCdSave)
        {
            SaveSome(true);
            StartSaveCD();
            // Zeroed here at once, not only inside SaveSome after its await, so the autosave
            // cannot fire in the gap.
            totalTime = 0;
        }
        else
        {
            m.ShowNotification("Manual save has 1 minute cooldown.", false, false);
        }
        
    }
    
    /// <summary>
    /// Called through Invoke 0.2 s after SetPins, so the pin counts loaded from NewData are in
    /// place before balls are spawned; it spawns one ball per unit of AM for each pin.
    /// </summary>
    void SpawnPinsOnLoadInvoked()
    {
        for (int i = 0; i < sdb.NewPins.Count; i++)
        {
            if (sdb.NewPins[i].AM > 0)
            {
                // The pin with ID 170 is spawned once however large its AM is; the inner check
                // reads the list at index 170, which is the same entry only while list index and
                // ID match.
                if (sdb.NewPins[i].ID == 170)
                {
                    if (sdb.NewPins[170].AM > 0) spawn.SpawnBall(sdb.NewPins[i].ID, 0, false, false, true, true, 0);
                }
                else
                {
                    // For any other pin, an AM of 3 spawns three balls with the same arguments.
                    for (int j = 0; j < sdb.NewPins[i].AM; j++)
                    {
                        spawn.SpawnBall(sdb.NewPins[i].ID, 0, false, false, true, true, 0);
                    }    
                }
                
            }
        }
    }

    #region SAVE

    /// <summary>
    /// The concatenation order here fixes the section indices LoadNewData reads: data, formations,
    /// pins, collection, mobs, map, crafts, layouts; each part begins with '?'.
    /// </summary>
    public string SaveNewData()
    {
        string saveStringData = "";
        
        saveStringData += GetDataString();
        saveStringData += GetFormString();
        saveStringData += GetPinsString();
        saveStringData += GetCollString();
        saveStringData += GetMobsString();
        saveStringData += GetMapString();
        saveStringData += GetCraftString();
        // The layouts section is produced by FormationPresets, and LoadNewData expects it as the
        // eighth '?' section, read back by SetLayout.
        saveStringData += pres.GetLayoutsString();
        return saveStringData;
    }

    /// <summary>
    /// Because '?' splits the sections, no field anywhere in NewData may contain that character, or
    /// every later section shifts by one.
    /// </summary>
    public void LoadNewData(string cadena)
    {
        string[] all = cadena.Split('?');
        // The string starts with '?', so the first split element is empty; skipping it makes index
        // 0 the data section.
        all = all.Skip(1).ToArray();

        // SetData must run before SetForm, which reads SELECTED_FORMATION set from field 11 of the
        // data section.
        SetData(all[0]);
        SetForm(all[1]);
        SetPins(all[2]);
        SetColl(all[3]);
        SetMobs(all[4]);
        SetMap(all[5]);
        SetCraft(all[6]);
        SetLayout(all[7]);

        // Copies the LAST_SAVE just read by SetData into PlayFabConnect.
        p.protectedLastSave = m.GameDataList[0].LAST_SAVE;
        // Set only after all eight sections parsed; any parse exception above leaves the flag
        // false.
        p.newDataLoaded = true;
    }

    /// <summary>
    /// Writes 69 space-terminated fields (indices 0 to 68 in SetData) and then '!' followed by one
    /// character per flag for 40 flags; every field ends with a space, so the split in SetData
    /// yields one extra empty element.
    /// </summary>
    string GetDataString()
    {
        string saveStringData = "";
        // Doubles use ToString() in the current culture, which may write a comma as decimal point,
        // for example "1234,5"; SetData turns commas into points before parsing with the invariant
        // culture.
        saveStringData += "?" + m.GameDataList[0].TOTAL_CHARGE.ToString() + " ";
        saveStringData += m.GameDataList[0].TOTAL_KILLS.ToString() + " ";
        saveStringData += m.GameDataList[0].TOTAL_ROLLS.ToString() + " ";
        saveStringData += m.GameDataList[0].TOTAL_CRAFTS.ToString() + " ";
        saveStringData += m.GameDataList[0].TOTAL_FUSE.ToString() + " ";
        saveStringData += m.GameDataList[0].TEMP_SP.ToString() + " ";
        saveStringData += m.GameDataList[0].TOTAL_SP.ToString() + " ";
        saveStringData += m.GameDataList[0].MAX_MOB.ToString() + " ";
        saveStringData += m.GameDataList[0].FIGHTING_MOB_ID.ToString() + " ";
        saveStringData += m.GameDataList[0].MAP_PROGRESS_POINTS.ToString() + " ";
        saveStringData += m.GameDataList[0].TEXT_FORMAT.ToString() + " ";
        saveStringData += m.GameDataList[0].SELECTED_FORMATION.ToString() + " ";
        saveStringData += m.GameDataList[0].SPAWN1_CHARGE.ToString() + " ";
        saveStringData += m.GameDataList[0].SPAWN1_LEVEL.ToString() + " ";
        // Written as-is, so this string must contain no space, '!' or '?', or SetData would read
        // every later field from the wrong position.
        saveStringData += m.GameDataList[0].LAST_VERSION_CHECKED + " ";
        saveStringData += m.GameDataList[0].TOTAL_CELLS.ToString() + " ";
        saveStringData += m.GameDataList[0].AUTOCHARGES.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_CRAFT.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_COLL.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_AUTO.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_FUSE.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_LEADER.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_MAP.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_TUNE.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_LEVEL.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_KILLS.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_MATS.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_DISC.ToString() + " ";
        saveStringData += m.GameDataList[0].SEASONNUM.ToString() + " ";
        saveStringData += m.GameDataList[0].TEMP_SOULS.ToString() + " ";
        saveStringData += m.GameDataList[0].TOTAL_SOULS.ToString() + " ";
        saveStringData += m.GameDataList[0].H_MAP.ToString() + " ";
        saveStringData += m.GameDataList[0].S_CELLS.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_CRAFT1.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_COLL1.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_AUTO1.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_FUSE1.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_LEADER1.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_TUNE1.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_LEVEL1.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_KILLS1.ToString() + " ";
        saveStringData += m.GameDataList[0].PRES_MATS1.ToString() + " ";
        saveStringData += m.GameDataList[0].LAST_SEASON_POINTS.ToString() + " ";
        saveStringData += m.GameDataList[0].LAST_SAVE.ToString() + " ";
        saveStringData += m.GameDataList[0].TEMP_S.ToString() + " ";
        saveStringData += m.GameDataList[0].TEMP_C.ToString() + " ";
        saveStringData += m.GameDataList[0].TEMP_FP.ToString() + " ";
        saveStringData += m.GameDataList[0].CELLS_TO_NEXT.ToString() + " ";
        saveStringData += m.GameDataList[0].RANDOM_SEED.ToString() + " ";
        saveStringData += m.GameDataList[0].RANDOM_STEP.ToString() + " ";
        saveStringData += m.GameDataList[0].FLOOR_SEED.ToString() + " ";
        saveStringData += m.GameDataList[0].FLOOR_LVL.ToString() + " ";
        saveStringData += m.GameDataList[0].FLOOR_SEED_STEP.ToString() + " ";
        saveStringData += m.GameDataList[0].OFFLINE_ROLLS.ToString() + " ";
        saveStringData += m.GameDataList[0].REPLICATIONS.ToString() + " ";
        saveStringData += m.GameDataList[0].KF.ToString() + " ";
        saveStringData += m.GameDataList[0].PISOS.ToString() + " ";
        // BOOL_ACHIEVEMENTS, BOOL_BOOSTS and FILTER are stored raw as well and fall under the same
        // rule: no space, '!' or '?'.
        saveStringData += m.GameDataList[0].BOOL_ACHIEVEMENTS + " ";
        saveStringData += m.GameDataList[0].PLAYED_TIME.ToString() + " ";
        saveStringData += m.GameDataList[0].SLIMES.ToString() + " ";
        saveStringData += m.GameDataList[0].BOOL_BOOSTS + " ";
        saveStringData += m.GameDataList[0].TUTO.ToString() + " ";
        saveStringData += m.GameDataList[0].FUSION_PIN.ToString() + " ";
        saveStringData += m.GameDataList[0].TOP_CPS.ToString() + " ";
        saveStringData += m.GameDataList[0].FILTER + " ";
        saveStringData += m.GameDataList[0].TOWER_KILLS.ToString() + " ";
        saveStringData += m.GameDataList[0].REAL_KILLS.ToString() + " ";
        saveStringData += m.GameDataList[0].NORMAL_EXP.ToString() + " ";
        saveStringData += m.GameDataList[0].SPECIAL_EXP.ToString() + " ";
        // Everything after this '!' is read one character at a time, so each flag must encode as
        // exactly one character.
        saveStringData += "!";
        saveStringData += Utilities.BoolToString(m.GameDataList[0].SHOW_BARS);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].SHOW_HP);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].SHOW_TIMERS);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].SHOW_NAME);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].SHOW_FX);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].SHOW_TOOLTIPS);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].SHOW_COMPLETED_CRAFTS);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].SHOW_HITS);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].SEND_HIGHSCORES);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTO_PICK);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].PINSFIXED);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].RESETCELLS);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].RESETLVL);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].CRIT);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOF);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOAS);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTODES);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTO_PROG);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].SS);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOPART);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOCORE);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOCORE10);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOBUB);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AOR_ON);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AOF_ON);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOLEAF);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTO_SPAWN);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTO_ROMPER_SW);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTO_ROMPER_BUB);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTO_ROMPER_LEA);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTO_ROMPER_CELL);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTO_ROMPER_FP);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOALCH);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].IS_REPLICATING);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].TOWER_UNLOCKED);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOHEAL);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOWISH);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOSCRAP);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTOFULL);
        saveStringData += Utilities.BoolToString(m.GameDataList[0].AUTO_ROMPER_WISH);
        return saveStringData;
    }

    /// <summary>
    /// Writes each formation's LEVEL followed by a space, then '!' and the LISTA of the selected
    /// formation only; other formations' LISTA values are not saved here.
    /// </summary>
    string GetFormString()
    {
        int selForm = m.GameDataList[0].SELECTED_FORMATION;
        string saveStringFormations = "?";
        foreach (var elem in sdb.OwnedFormationsList)
        {
            saveStringFormations += elem.LEVEL.ToString() + ' ';
        }
        // SELECTED_FORMATION must be a valid index into OwnedFormationsList, otherwise this
        // indexer throws and the whole NewData save fails.
        saveStringFormations += "!" + sdb.OwnedFormationsList[selForm].LISTA;
        return saveStringFormations;
    }

    /// <summary>
    /// One record per pin, "AM.flag " with a trailing space; for AM 3 the record is "3." plus the
    /// FUSABLE character and a space.
    /// </summary>
    string GetPinsString()
    {
        string saveStringPins = "?";
        foreach (var elem in sdb.NewPins)
        {
            saveStringPins += elem.AM.ToString() + '.' + Utilities.BoolToString(elem.FUSABLE) + ' ';
        }
        return saveStringPins;
    }

    /// <summary>
    /// One OWNED count per collection entry, each followed by a space.
    /// </summary>
    string GetCollString()
    {
        string saveStringColl = "?";
        foreach (var elem in sdb.OwnedPinsStatsList)
        {
            saveStringColl += elem.OWNED.ToString() + ' ';
        }
        return saveStringColl;
    }

    /// <summary>
    /// Records are "!kills total"; two entries with 3/10 and 0/4 give "?!3 10!0 4".
    /// </summary>
    string GetMobsString()
    {
        string saveStringKills = "?";
        foreach (var elem in sdb.KillsList)
        {
            saveStringKills += '!' + elem.MATADOS.ToString() + ' ' + elem.MATADOS_TOTAL.ToString();
        }
        return saveStringKills;
    }

    /// <summary>
    /// One "!zone" record per map entry.
    /// </summary>
    string GetMapString()
    {
        string saveStringMap = "?";
        foreach (var elem in sdb.MapDataSaveList)
        {
            saveStringMap += '!' + elem.MAX_ZONE_REACHED.ToString();
        }
        return saveStringMap;
    }

    /// <summary>
    /// Five fields per craft record: unlocked flag, crafting flag, completed count, lifetime
    /// completed count and FINISH_TIME.
    /// </summary>
    string GetCraftString()
    {
        string saveStringCraft = "?";
        foreach (var elem in sdb.CraftsDataSaveList)
        {
            saveStringCraft += '!' + Utilities.BoolToString(elem.UNLOCKED) + ' ' + Utilities.BoolToString(elem.IS_CRAFTING) + ' ' + elem.TIMES_COMPLETED.ToString() + ' ' + elem.TIMES_COMPLETED_TOTAL.ToString() + ' ' + elem.FINISH_TIME.ToString();
        }
        return saveStringCraft;
    }

    /// <summary>
    /// all[0] holds the numeric and text fields, all[1] the flag characters; a string without '!'
    /// makes all[1] throw.
    /// </summary>
    void SetData(string s)
    {
        string[] all = s.Split('!');
        string[] data = all[0].Split(' ');
        // Replacing ',' with '.' and parsing with the invariant culture reads a value written
        // under either decimal convention: "1234,5" and "1234.5" both give 1234.5.
        m.GameDataList[0].TOTAL_CHARGE = double.Parse(data[0].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TOTAL_KILLS = double.Parse(data[1].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TOTAL_ROLLS = double.Parse(data[2].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TOTAL_CRAFTS = double.Parse(data[3].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TOTAL_FUSE = double.Parse(data[4].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TEMP_SP = double.Parse(data[5].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TOTAL_SP = double.Parse(data[6].Replace(",", "."), CultureInfo.InvariantCulture);
        // Integer fields use int.Parse with no culture and no comma fix, so they must be plain
        // whole numbers.
        m.GameDataList[0].MAX_MOB = int.Parse(data[7]);
        m.GameDataList[0].FIGHTING_MOB_ID = int.Parse(data[8]);
        m.GameDataList[0].MAP_PROGRESS_POINTS = double.Parse(data[9].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TEXT_FORMAT = int.Parse(data[10]);
        m.GameDataList[0].SELECTED_FORMATION = int.Parse(data[11]);
        m.GameDataList[0].SPAWN1_CHARGE = int.Parse(data[12]);
        m.GameDataList[0].SPAWN1_LEVEL = int.Parse(data[13]);
        m.GameDataList[0].LAST_VERSION_CHECKED = data[14];
        m.GameDataList[0].TOTAL_CELLS = double.Parse(data[15].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].AUTOCHARGES = int.Parse(data[16]);
        m.GameDataList[0].PRES_CRAFT = double.Parse(data[17].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_COLL = double.Parse(data[18].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_AUTO = double.Parse(data[19].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_FUSE = double.Parse(data[20].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_LEADER = double.Parse(data[21].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_MAP = double.Parse(data[22].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_TUNE = double.Parse(data[23].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_LEVEL = double.Parse(data[24].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_KILLS = double.Parse(data[25].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_MATS = double.Parse(data[26].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_DISC = double.Parse(data[27].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].SEASONNUM = int.Parse(data[28]);
        m.GameDataList[0].TEMP_SOULS = double.Parse(data[29].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TOTAL_SOULS = double.Parse(data[30].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].H_MAP = int.Parse(data[31]);
        m.GameDataList[0].S_CELLS = double.Parse(data[32].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_CRAFT1 = double.Parse(data[33].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_COLL1 = double.Parse(data[34].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_AUTO1 = double.Parse(data[35].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_FUSE1 = double.Parse(data[36].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_LEADER1 = double.Parse(data[37].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_TUNE1 = double.Parse(data[38].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_LEVEL1 = double.Parse(data[39].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_KILLS1 = double.Parse(data[40].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].PRES_MATS1 = double.Parse(data[41].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].LAST_SEASON_POINTS = double.Parse(data[42].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].LAST_SAVE = double.Parse(data[43].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TEMP_S = double.Parse(data[44].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TEMP_C = double.Parse(data[45].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].TEMP_FP = double.Parse(data[46].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].CELLS_TO_NEXT = double.Parse(data[47].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].RANDOM_SEED = double.Parse(data[48].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].RANDOM_STEP = double.Parse(data[49].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].FLOOR_SEED = double.Parse(data[50].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].FLOOR_LVL = double.Parse(data[51].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].FLOOR_SEED_STEP = double.Parse(data[52].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].OFFLINE_ROLLS = int.Parse(data[53]);
        m.GameDataList[0].REPLICATIONS = int.Parse(data[54]);
        m.GameDataList[0].KF = int.Parse(data[55]);
        m.GameDataList[0].PISOS = int.Parse(data[56]);
        m.GameDataList[0].BOOL_ACHIEVEMENTS = data[57];
        m.GameDataList[0].PLAYED_TIME = int.Parse(data[58]);
        m.GameDataList[0].SLIMES = int.Parse(data[59]);
        m.GameDataList[0].BOOL_BOOSTS = data[60];
        m.GameDataList[0].TUTO = int.Parse(data[61]);
        m.GameDataList[0].FUSION_PIN = int.Parse(data[62]);
        m.GameDataList[0].TOP_CPS = double.Parse(data[63].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].FILTER = data[64];
        m.GameDataList[0].TOWER_KILLS = double.Parse(data[65].Replace(",", "."), CultureInfo.InvariantCulture);
        m.GameDataList[0].REAL_KILLS = double.Parse(data[66].Replace(",", "."), CultureInfo.InvariantCulture);
        // These two fields are optional: when the string ends after REAL_KILLS, the trailing space
        // leaves an empty element at 67, the check fails and NORMAL_EXP and SPECIAL_EXP keep their
        // current values.
        if (data.Length > 67 && data[67] != "")
        {
            m.GameDataList[0].NORMAL_EXP = double.Parse(data[67].Replace(",", "."), CultureInfo.InvariantCulture);
            m.GameDataList[0].SPECIAL_EXP = double.Parse(data[68].Replace(",", "."), CultureInfo.InvariantCulture);
        }
       

        // Flags are read by position 0 to 39, so all[1] needs at least 40 characters, or indexing
        // throws partway through.
        char[] booleans = all[1].ToCharArray();
        m.GameDataList[0].SHOW_BARS = Utilities.StringToBool(booleans[0].ToString());
        m.GameDataList[0].SHOW_HP = Utilities.StringToBool(booleans[1].ToString());
        m.GameDataList[0].SHOW_TIMERS = Utilities.StringToBool(booleans[2].ToString());
        m.GameDataList[0].SHOW_NAME = Utilities.StringToBool(booleans[3].ToString());
        m.GameDataList[0].SHOW_FX = Utilities.StringToBool(booleans[4].ToString());
        m.GameDataList[0].SHOW_TOOLTIPS = Utilities.StringToBool(booleans[5].ToString());
        m.GameDataList[0].SHOW_COMPLETED_CRAFTS = Utilities.StringToBool(booleans[6].ToString());
        m.GameDataList[0].SHOW_HITS = Utilities.StringToBool(booleans[7].ToString());
        m.GameDataList[0].SEND_HIGHSCORES = Utilities.StringToBool(booleans[8].ToString());
        m.GameDataList[0].AUTO_PICK = Utilities.StringToBool(booleans[9].ToString());
        m.GameDataList[0].PINSFIXED = Utilities.StringToBool(booleans[10].ToString());
        m.GameDataList[0].RESETCELLS = Utilities.StringToBool(booleans[11].ToString());
        m.GameDataList[0].RESETLVL = Utilities.StringToBool(booleans[12].ToString());
        m.GameDataList[0].CRIT = Utilities.StringToBool(booleans[13].ToString());
        m.GameDataList[0].AUTOF = Utilities.StringToBool(booleans[14].ToString());
        m.GameDataList[0].AUTOAS = Utilities.StringToBool(booleans[15].ToString());
        m.GameDataList[0].AUTODES = Utilities.StringToBool(booleans[16].ToString());
        m.GameDataList[0].AUTO_PROG = Utilities.StringToBool(booleans[17].ToString());
        m.GameDataList[0].SS = Utilities.StringToBool(booleans[18].ToString());
        m.GameDataList[0].AUTOPART = Utilities.StringToBool(booleans[19].ToString());
        m.GameDataList[0].AUTOCORE = Utilities.StringToBool(booleans[20].ToString());
        m.GameDataList[0].AUTOCORE10 = Utilities.StringToBool(booleans[21].ToString());
        m.GameDataList[0].AUTOBUB = Utilities.StringToBool(booleans[22].ToString());
        m.GameDataList[0].AOR_ON = Utilities.StringToBool(booleans[23].ToString());
        m.GameDataList[0].AOF_ON = Utilities.StringToBool(booleans[24].ToString());
        m.GameDataList[0].AUTOLEAF = Utilities.StringToBool(booleans[25].ToString());
        m.GameDataList[0].AUTO_SPAWN = Utilities.StringToBool(booleans[26].ToString());
        m.GameDataList[0].AUTO_ROMPER_SW = Utilities.StringToBool(booleans[27].ToString());
        m.GameDataList[0].AUTO_ROMPER_BUB = Utilities.StringToBool(booleans[28].ToString());
        m.GameDataList[0].AUTO_ROMPER_LEA = Utilities.StringToBool(booleans[29].ToString());
        m.GameDataList[0].AUTO_ROMPER_CELL = Utilities.StringToBool(booleans[30].ToString());
        m.GameDataList[0].AUTO_ROMPER_FP = Utilities.StringToBool(booleans[31].ToString());
        m.GameDataList[0].AUTOALCH = Utilities.StringToBool(booleans[32].ToString());
        m.GameDataList[0].IS_REPLICATING = Utilities.StringToBool(booleans[33].ToString());
        m.GameDataList[0].TOWER_UNLOCKED = Utilities.StringToBool(booleans[34].ToString());
        m.GameDataList[0].AUTOHEAL = Utilities.StringToBool(booleans[35].ToString());
        m.GameDataList[0].AUTOWISH = Utilities.StringToBool(booleans[36].ToString());
        m.GameDataList[0].AUTOSCRAP = Utilities.StringToBool(booleans[37].ToString());
        m.GameDataList[0].AUTOFULL = Utilities.StringToBool(booleans[38].ToString());
        m.GameDataList[0].AUTO_ROMPER_WISH = Utilities.StringToBool(booleans[39].ToString());
    }

    /// <summary>
    /// Reads the level list before '!' and the selected formation's LISTA after it, then rebuilds
    /// the formation display.
    /// </summary>
    void SetForm(string s)
    {
        // Taken from the data already loaded by SetData, so the LISTA below goes to the formation
        // that was selected when the save was written.
        int selForm = m.GameDataList[0].SELECTED_FORMATION;
        string[] all = s.Split('!');
        // A space-separated list is the layout GetFormString writes; a list without spaces is read
        // as one digit per formation.
        if (all[0].Contains(' '))
        {
            string[] data = all[0].Split(' ');
            // Stops one short because the trailing space leaves an empty last element; more levels
            // than formations would index past OwnedFormationsList.
            for (int i = 0; i < data.Length-1; i++)
            {
                sdb.OwnedFormationsList[i].LEVEL = int.Parse(data[i]);
            }
        }
        else
        {
            // In this branch each level must be a single digit 0 to 9, and the string must hold at
            // least one character per formation.
            var data = all[0].ToCharArray();
            for (int i = 0; i < sdb.OwnedFormationsList.Count; i++)
            {
                sdb.OwnedFormationsList[i].LEVEL = int.Parse(data[i].ToString());
            }
        }

        sdb.OwnedFormationsList[selForm].LISTA = all[1];
        
        // Runs only after every level and the LISTA are set, so the rebuilt formations use the
        // loaded values.
        f.SpawnFormations();
        f.BuildEmptyFormation(m.GameDataList[0].SELECTED_FORMATION, false);
    }

    /// <summary>
    /// Each record is "AM" or "AM.flag"; the final empty element from the trailing space is skipped
    /// by the loop bound.
    /// </summary>
    void SetPins(string s)
    {
        string[] all = s.Split(' ');
        for (int i = 0; i < all.Length-1; i++)
        {
            string[] pin = all[i].Split('.');
            sdb.NewPins[i].AM = int.Parse(pin[0]);
            // A record without a '.' part has FUSABLE default to true; for example "3" gives AM 3
            // and FUSABLE true.
            sdb.NewPins[i].FUSABLE = (pin.Length == 2) ? Utilities.StringToBool(pin[1]) : true;
        }
        // Spawning is delayed 0.2 s and runs by name, so SpawnPinsOnLoadInvoked sees the counts
        // set above.
        Invoke("SpawnPinsOnLoadInvoked", 0.2f);
    }

    /// <summary>
    /// Parses the space-terminated OWNED counts by position; more counts than entries would index
    /// past OwnedPinsStatsList.
    /// </summary>
    void SetColl(string s)
    {
        string[] all = s.Split(' ');
        for (int i = 0; i < all.Length-1; i++)
        {
            sdb.OwnedPinsStatsList[i].OWNED = int.Parse(all[i]);
        }
    }

    /// <summary>
    /// The section starts with '!', so the first split element is empty and is skipped.
    /// </summary>
    void SetMobs(string s)
    {
        string[] all = s.Split('!');
        all = all.Skip(1).ToArray();
        
        // The loop follows the record count, so the string may hold fewer records than KillsList
        // but not more.
        for (int i = 0; i < all.Length; i++)
        {
            string[] kills = all[i].Split(' ');
            sdb.KillsList[i].MATADOS = double.Parse(kills[0].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.KillsList[i].MATADOS_TOTAL = double.Parse(kills[1].Replace(",", "."), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Unlike the mobs reader, this loop follows MapDataSaveList.Count, so the string must hold at
    /// least one record per map entry.
    /// </summary>
    void SetMap(string s)
    {
        string[] all = s.Split('!');
        all = all.Skip(1).ToArray();
        
        for (int i = 0; i < sdb.MapDataSaveList.Count; i++)
        {
            sdb.MapDataSaveList[i].MAX_ZONE_REACHED = int.Parse(all[i]);
        }
    }

    /// <summary>
    /// Loops over the records present; each must have all five fields in the order GetCraftString
    /// writes them.
    /// </summary>
    void SetCraft(string s)
    {
        string[] all = s.Split('!');
        all = all.Skip(1).ToArray();
        
        for (int i = 0; i < all.Length; i++)
        {
            string[] data = all[i].Split(' ');
            sdb.CraftsDataSaveList[i].UNLOCKED = Utilities.StringToBool(data[0]);
            sdb.CraftsDataSaveList[i].IS_CRAFTING = Utilities.StringToBool(data[1]);
            sdb.CraftsDataSaveList[i].TIMES_COMPLETED = int.Parse(data[2]);
            sdb.CraftsDataSaveList[i].TIMES_COMPLETED_TOTAL = int.Parse(data[3]);
            sdb.CraftsDataSaveList[i].FINISH_TIME = double.Parse(data[4].Replace(",", "."), CultureInfo.InvariantCulture);
        }
    }

    /// <summary>
    /// Each preset is "!name$formId$pins"; GetLayoutsString leaves '?', '!' and '$' out of the
    /// name, and the pins are digits and spaces.
    /// </summary>
    void SetLayout(string s)
    {
        string[] all = s.Split('!');

        all = all.Skip(1).ToArray();

        // The loop follows the record count, so PresetList must have at least as many entries as
        // the string has records.
        for (int i = 0; i < all.Length; i++)
        {
            string[] data = all[i].Split('$');
            pres.PresetList[i].NOM = data[0];
            pres.PresetList[i].FORM_ID = int.Parse(data[1]);
            pres.PresetList[i].PINS = data[2];
        }
    }
    
    /// <summary>
    /// The NewMats string is a '?' followed by one "!amount total" record per material.
    /// </summary>
    public string SaveNewMats()
    {
        return GetMatsString();
    }

    public void LoadNewMats(string cadena)
    {
        SetMats(cadena);
        p.newMatsLoaded = true;
    }

    /// <summary>
    /// The leading '?' has no meaning for the reader: SetMats drops the first split element, which
    /// is that '?'.
    /// </summary>
    string GetMatsString()
    {
        string saveStringMats = "?";
        foreach (var elem in sdb.MaterialsList)
        {
            saveStringMats += "!" + elem.CANTIDAD.ToString() + " " + elem.CANTIDAD_TOTAL.ToString();
        }
        return saveStringMats;
    }
    
    /// <summary>
    /// Reads one record per entry of MaterialsList, so the string must hold at least that many
    /// records.
    /// </summary>
    void SetMats(string s)
    {
        string[] all = s.Split('!');
        // Splitting "?!5 9!2 2" on '!' gives "?", "5 9" and "2 2"; skipping the first leaves only
        // real records.
        all = all.Skip(1).ToArray();
        
        for (int i = 0; i < sdb.MaterialsList.Count; i++)
        {
            string[] data = all[i].Split(' ');
            sdb.MaterialsList[i].CANTIDAD = double.Parse(data[0].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.MaterialsList[i].CANTIDAD_TOTAL = double.Parse(data[1].Replace(",", "."), CultureInfo.InvariantCulture);
        }
        // Called once after all amounts are set, so it sees the loaded values.
        l.CreateMainMats();
    }
    
    public string SaveNewTuning()
    {
        return GetTuningString();
    }

    public void LoadNewTuning(string cadena)
    {
        SetTuning(cadena);
        p.newTuningLoaded = true;
    }
    
    /// <summary>
    /// Thirteen fields per tuning record, in the order SetTuning reads them by index 0 to 12.
    /// </summary>
    string GetTuningString()
    {
        string saveStringTuning = "";
        foreach (var elem in sdb.TunedSaveDataList)
        {
            saveStringTuning += "!" + elem.DAMAGE.ToString() + " " + elem.CRIT_CHANCE.ToString() + " " + elem.CRI_DAMAGE.ToString() + " " + elem.PIN_LEECH.ToString() + " " + elem.EXTRA_HIT.ToString() + " " + elem.MAX_HEAL.ToString() + " " + elem.HEAL_SPEED.ToString() + " " + elem.GLOBAL_DAMAGE.ToString() + " " + elem.GLOBAL_HEAL_SPEED.ToString() + " " + elem.GLOBAL_MAX_HEAL.ToString() + " " + elem.FREE_MIX.ToString()+ " " + elem.EXP.ToString()+ " " + elem.CELLS.ToString();
        }
        return saveStringTuning;
    }
    
    /// <summary>
    /// The loop follows the record count; more records than TunedSaveDataList entries would index
    /// past the list.
    /// </summary>
    void SetTuning(string s)
    {
        string[] all = s.Split('!');
        all = all.Skip(1).ToArray();
        
        for (int i = 0; i < all.Length; i++)
        {
            string[] data = all[i].Split(' ');
            sdb.TunedSaveDataList[i].DAMAGE = double.Parse(data[0].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].CRIT_CHANCE = double.Parse(data[1].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].CRI_DAMAGE = double.Parse(data[2].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].PIN_LEECH = double.Parse(data[3].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].EXTRA_HIT = double.Parse(data[4].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].MAX_HEAL = double.Parse(data[5].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].HEAL_SPEED = double.Parse(data[6].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].GLOBAL_DAMAGE = double.Parse(data[7].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].GLOBAL_HEAL_SPEED = double.Parse(data[8].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].GLOBAL_MAX_HEAL = double.Parse(data[9].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].FREE_MIX = double.Parse(data[10].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].EXP = double.Parse(data[11].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.TunedSaveDataList[i].CELLS = double.Parse(data[12].Replace(",", "."), CultureInfo.InvariantCulture);
        }
    }
    
    public string SaveNewBoss()
    {
        return GetBossString();
    }

    public void LoadNewBoss(string cadena)
    {
        SetBoss(cadena);
        p.newBossLoaded = true;
    }
    
    /// <summary>
    /// Five fields per boss record: KILLS, RELOAD_TIME, EXP, the cooldown flag and LVL_SEL.
    /// </summary>
    string GetBossString()
    {
        string saveStringBoss = "";
        foreach (var elem in sdb.BossSaveList)
        {
            saveStringBoss += "!" + elem.KILLS.ToString() + " " + elem.RELOAD_TIME.ToString() + " " + elem.EXP.ToString() + " " + Utilities.BoolToString(elem.IS_ON_CD)+ " " + elem.LVL_SEL.ToString(); 
        }
        return saveStringBoss;
    }

    /// <summary>
    /// KILLS must be a whole number for int.Parse, while LVL_SEL is read as a double.
    /// </summary>
    void SetBoss(string s)
    {
        string[] all = s.Split('!');
        all = all.Skip(1).ToArray();
        
        for (int i = 0; i < all.Length; i++)
        {
            string[] data = all[i].Split(' ');
            sdb.BossSaveList[i].KILLS = int.Parse(data[0]);
            sdb.BossSaveList[i].RELOAD_TIME = double.Parse(data[1].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.BossSaveList[i].EXP = double.Parse(data[2].Replace(",", "."), CultureInfo.InvariantCulture);
            sdb.BossSaveList[i].IS_ON_CD = Utilities.StringToBool(data[3]);
            sdb.BossSaveList[i].LVL_SEL = double.Parse(data[4].Replace(",", "."), CultureInfo.InvariantCulture);
        }
    }
    
    public string SaveNewCodes()
    {
        return GetCodesString();
    }

    public void LoadNewCodes(string cadena)
    {
        SetCodes(cadena);
        p.newCodesLoaded = true;
    }
    
    /// <summary>
    /// Only the used code strings are saved; their int values are not, and SetCodes gives every
    /// code the value 0.
    /// </summary>
    string GetCodesString()
    {
        string saveStringCodes = "";
        foreach (KeyValuePair<string, int> elem in cod.UsedCodes)
        {
            saveStringCodes += "!" + elem.Key;
        }
        return saveStringCodes;
    }
    
    /// <summary>
    /// Rebuilds UsedCodes from "!code!code" records, with every value set to 0.
    /// </summary>
    void SetCodes(string s)
    {
        // Replaced before the null check, so a null string leaves an empty dictionary rather than
        // the old codes.
        cod.UsedCodes = new Dictionary<string, int>();
        // An empty string gets past this check, splits to one empty element, and after Skip(1)
        // adds no codes.
        if (s is null) return;
        string[] all = s.Split('!');
        all = all.Skip(1).ToArray();
        
        for (int i = 0; i < all.Length; i++)
        {
            // A code appearing twice in the string makes Dictionary.Add throw ArgumentException,
            // and a code containing '!' splits into two entries.
            cod.UsedCodes.Add(all[i], 0);
        }
    }
    
    public string SaveNewSeason()
    {
        return GetSeasonString();
    }

    public void LoadNewSeason(string cadena)
    {
        SetSeason(cadena);
        p.newSeasonLoaded = true;
    }
    
    /// <summary>
    /// One character per entry, with no separators, so each COMPRADO value must be a single digit 0
    /// to 9; a value of 10 would write two characters and shift every later entry.
    /// </summary>
    string GetSeasonString()
    {
        string saveStringSeason = "";
        foreach (var elem in sdb.PrestigeSaveList)
        {
            saveStringSeason += elem.COMPRADO.ToString();
        }
        return saveStringSeason;
    }

    /// <summary>
    /// Reads one digit per character by position; a string longer than PrestigeSaveList would index
    /// past the list.
    /// </summary>
    void SetSeason(string s)
    {
        char[] all = s.ToCharArray();
        
        for (int i = 0; i < all.Length; i++)
        {
            sdb.PrestigeSaveList[i].COMPRADO = int.Parse(all[i].ToString());
        }
    }

    public string SaveNewDerium()
    {
        return GetDeriumString();
    }

    public void LoadNewDerium(string cadena)
    {
        SetDerium(cadena);
        p.newDeriumLoaded = true;
    }
    /// <summary>
    /// One flag character per shop entry, with no separators.
    /// </summary>
    string GetDeriumString()
    {
        string saveStringDerium = "";
        foreach (var elem in sdb.DeriumShopList)
        {
            saveStringDerium += Utilities.BoolToString(elem.BOUGHT);
        }
        return saveStringDerium;
    }
    
    /// <summary>
    /// Reads the flags by position; a shorter string leaves the remaining entries unchanged.
    /// </summary>
    void SetDerium(string s)
    {
        char[] all = s.ToCharArray();
        
        for (int i = 0; i < all.Length; i++)
        {
            sdb.DeriumShopList[i].BOUGHT = Utilities.StringToBool(all[i].ToString());
        }
    }
    
    public string SaveNewTower()
    {
        return GetTowerString();
    }

    public void LoadNewTower(string cadena)
    {
        SetTower(cadena);
        p.newTowerLoaded = true;
    }
    
    /// <summary>
    /// Always writes two or more records: first the current temporary floor or "!?", then each
    /// saved floor or a single "!?"; only entry 0 of TempFloorList is saved.
    /// </summary>
    string GetTowerString()
    {
        string saveStringTower = "";
        // Seventeen fields per floor, in the order the FloorData constructor in SetTower reads
        // them.
        if (t.TempFloorList.Count > 0)
        {
            saveStringTower += "!" + t.TempFloorList[0].MOB_IMG.ToString() + " " + t.TempFloorList[0].QUALITY.ToString() + " " + t.TempFloorList[0].HP_TIER.ToString() + " " + t.TempFloorList[0].HP.ToString() + " " + t.TempFloorList[0].DMG_TIER.ToString() + " " + t.TempFloorList[0].DMG.ToString() + " " + t.TempFloorList[0].SPEED_TIER.ToString() + " " + t.TempFloorList[0].SPEED.ToString() + " " + t.TempFloorList[0].TARGET_TIER.ToString() + " " + t.TempFloorList[0].TARGET.ToString()+ " " + t.TempFloorList[0].KILLS.ToString() + " " + t.TempFloorList[0].DROP1.ToString()+ " " + t.TempFloorList[0].DROP2.ToString()+ " " + t.TempFloorList[0].DROP3.ToString()+ " " + t.TempFloorList[0].DROP4.ToString()+ " " + t.TempFloorList[0].DROP3_CHANCE.ToString()+ " " + t.TempFloorList[0].DROP4_CHANCE.ToString();
        }
        else
        {
            // The "?" placeholder keeps the record count fixed, so SetTower can always find the
            // saved floors from index 1.
            saveStringTower += "!?";
        }

        if (t.FloorList.Count > 0)
        {
            foreach (var fl in t.FloorList)
            {
                saveStringTower += "!" + fl.MOB_IMG.ToString() + " " + fl.QUALITY.ToString() + " " + fl.HP_TIER.ToString() + " " + fl.HP.ToString() + " " + fl.DMG_TIER.ToString() + " " + fl.DMG.ToString() + " " + fl.SPEED_TIER.ToString() + " " + fl.SPEED.ToString() + " " + fl.TARGET_TIER.ToString() + " " + fl.TARGET.ToString() + " " + fl.KILLS.ToString() + " " + fl.DROP1.ToString() + " " + fl.DROP2.ToString() + " " + fl.DROP3.ToString() + " " + fl.DROP4.ToString() + " " + fl.DROP3_CHANCE.ToString() + " " + fl.DROP4_CHANCE.ToString();
            }
        }
        else
        {
            saveStringTower += "!?";
        }

        return saveStringTower;
    }

    /// <summary>
    /// With both lists empty the string is "!?!?", which splits to "", "?" and "?"; after Skip(1)
    /// both placeholders remain and both lists stay empty.
    /// </summary>
    void SetTower(string s)
    {
        // Both lists are replaced before parsing, so floors held before the load are discarded
        // even if parsing then throws.
        t.FloorList = new List<FloorData>();
        t.TempFloorList = new List<FloorData>();
        string[] all = s.Split('!');
        all = all.Skip(1).ToArray();
        // The string must hold at least two records, as GetTowerString writes; an empty string
        // leaves no all[0] and this index throws.
        if (all[0] != "?")
        {
            string[] data = all[0].Split(' ');
            t.TempFloorList.Add(new FloorData(int.Parse(data[0]), int.Parse(data[1]), int.Parse(data[2]), double.Parse(data[3].Replace(",", "."), CultureInfo.InvariantCulture), int.Parse(data[4]), double.Parse(data[5].Replace(",", "."), CultureInfo.InvariantCulture),int.Parse(data[6]), double.Parse(data[7].Replace(",", "."), CultureInfo.InvariantCulture),int.Parse(data[8]), double.Parse(data[9].Replace(",", "."), CultureInfo.InvariantCulture), double.Parse(data[10].Replace(",", "."), CultureInfo.InvariantCulture), int.Parse(data[11]), int.Parse(data[12]), int.Parse(data[13]), int.Parse(data[14]), float.Parse(data[15].Replace(",", "."), CultureInfo.InvariantCulture), float.Parse(data[16].Replace(",", "."), CultureInfo.InvariantCulture)));
        }

        // Only the first saved-floor record is tested for the placeholder; when it is a real
        // floor, every record from index 1 on is parsed as one.
        if (all[1] != "?")
        {
            // Starts at 1 because index 0 is the temporary floor; each record must have all 17
            // fields or int.Parse or the index throws.
            for (int i = 1; i < all.Length; i++)
            {
                string[] data = all[i].Split(' ');
                t.FloorList.Add(new FloorData(int.Parse(data[0]), int.Parse(data[1]), int.Parse(data[2]), double.Parse(data[3].Replace(",", "."), CultureInfo.InvariantCulture), int.Parse(data[4]), double.Parse(data[5].Replace(",", "."), CultureInfo.InvariantCulture),int.Parse(data[6]), double.Parse(data[7].Replace(",", "."), CultureInfo.InvariantCulture),int.Parse(data[8]), double.Parse(data[9].Replace(",", "."), CultureInfo.InvariantCulture), double.Parse(data[10].Replace(",", "."), CultureInfo.InvariantCulture), int.Parse(data[11]), int.Parse(data[12]), int.Parse(data[13]), int.Parse(data[14]), float.Parse(data[15].Replace(",", "."), CultureInfo.InvariantCulture), float.Parse(data[16].Replace(",", "."), CultureInfo.InvariantCulture)));
            }            
        }
    }
    
    #endregion
}
