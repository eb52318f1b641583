/*
 * Builds the game's achievement catalogue at startup, tracks progress against live save data, and
 * turns earned achievements into popups, point totals and bonus numbers for gameplay. Start
 * creates one tile per achievement, plus transparent EMPTY fillers, under named category objects.
 * It stores each real achievement in a dictionary keyed by title, with its threshold and a type
 * string. GetCurrentProgress and UpdateAch switch on that type string to read the matching counter
 * from the components fetched in Awake. When an UpdateProgress check earns something, the points
 * panel, the bonus fields set in UpdateBonuses and several other components are refreshed.
 * Flag-only achievements keep their state in BOOL_ACH, which is saved and restored as a character
 * string; total points also go to a PlayFab leaderboard, and some counters and flags go to Steam.
 */
using PlayFab;
using PlayFab.ClientModels;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Steamworks;
using TMPro;
/// <summary>
/// Tile layout, dictionary, bonus fields, save-string flags, leaderboard and Steam sync all live on
/// this one component, and other scripts reach it either through Instance or through a direct
/// component reference.
/// </summary>
public class AchievementManager : MonoBehaviour
{
    /// <summary>
    /// These are the components on the "Scripts" object that Awake fills in. The progress switches,
    /// the bonus refresh and the Steam sync read through them, so they must be set before any check
    /// runs.
    /// </summary>
    Main m;
    BigNumbers bn;
    StaticDataBase sdb;
    TuningLogic tun;
    Utilities u;
    Chests ch;
    Checkin cin;
    Season season;
    public GameObject achievementPrefab, catContainer, visualAchievement;
    /// <summary>
    /// The category tab currently shown. Start clicks it once, and ChangeCategory clicks it again
    /// when switching before replacing it with the new tab.
    /// </summary>
    public AchievementButton activeButton;
    /// <summary>
    /// Sprite table indexed by each achievement's Img number. Every Img passed to CreateAchievement
    /// for a real achievement must be a valid index here. EMPTY fillers pass 0, but their sprite is
    /// never assigned.
    /// </summary>
    public Sprite[] achImg;
    public Sprite[] hasRewardBordeImg;
    public ScrollRect scrollRect;
    public Text textInfo, rewInfoTxt;
    /// <summary>
    /// Keyed by exact title, and only real achievements are added. Dictionary.Add throws on a
    /// duplicate title, and every lookup elsewhere (UpdateBonuses, GetCombatMax, BoolAchManager)
    /// throws if a title is misspelled.
    /// </summary>
    public Dictionary<string, Achievement> achievements = new Dictionary<string, Achievement>();
    /// <summary>
    /// On/off state for achievements that have no counter. InitBoolAch adds the keys and
    /// BoolAchManager restores their values from the save string. UpdateInfo reads this for any
    /// achievement whose threshold is 0 and that has no dependencies, so each such title needs a
    /// key here.
    /// </summary>
    public Dictionary<string, bool> BOOL_ACH = new Dictionary<string, bool>();
    /// <summary>
    /// Two parallel lists filled in Start, where the same index pairs a point threshold with a
    /// reward id. For example, index 1 pairs 40 points with id 10000, so both lists must stay the
    /// same length and order.
    /// </summary>
    public readonly List<int> REWARD_POINTS = new List<int>(),
        REWARD_IDS = new List<int>();
    /// <summary>
    /// Title currently shown in the info panel; UpdateInfo sets it on every tile click.
    /// </summary>
    public string selectedTitle = "";
    /// <summary>
    /// Seconds FadeAchievement takes to raise a popup's alpha from 0 to 1. A value of 1.0 gives a
    /// rate of 1 alpha per second.
    /// </summary>
    private float fadeTime = 1.0f;
    private static AchievementManager instance;
    /// <summary>
    /// Lazy lookup of the scene's AchievementManager. The first access searches the scene and
    /// caches the result. FindObjectOfType returns null when none exists, so Instance is null in
    /// that case and the search runs again on the next access.
    /// </summary>
    public static AchievementManager Instance
    {
        get
        {
            if (instance == null)
                instance = FindObjectOfType<AchievementManager>();
            return instance;
        }
    }

    //Dynamic Bonus from culmulative achievements
    public int achExtraKill=0, achExtraKill1=0, achExtraKill2=0, achExtraKill3=0,
        achExtraTune1=0,
        tuneDice=0, tuneDice1=0, tuneDice2=0, tuneDice3=0, tuneDice4=0, tuneDice5=0,
        floorminq = 0, floorminq1 = 0, floorminq2 = 0, floorminq3 = 0, floorminq4 = 0,
        floorqMats = 0, floorqMats1 = 0, floorqMats2 = 0, floorqMats3 = 0,
        towerfgpr = 0, towerfgpr1 = 0, towerfgpr2 = 0, towerfgpr3 = 0;
    /// <summary>
    /// Pass counter for CheckAchievements. It cycles 1 to 5 and resets at 5, so the pins check runs
    /// on every fifth pass.
    /// </summary>
    private int ChecksDone = 0;

    public GameObject combatcat, prevSelectAnimation, rewardInfoGO;
    public Image imgInfo, imgInfoFondo;
    /// <summary>
    /// Awake runs before Start, so the component references and the Steam name list are ready
    /// before the catalogue is built. GameObject.Find returns null when there is no object named
    /// "Scripts", and the GetComponent calls on it would then throw.
    /// </summary>
    private void Awake()
    {
        var ScriptGO = GameObject.Find("Scripts");
        m = ScriptGO.GetComponent<Main>();
        bn = ScriptGO.GetComponent<BigNumbers>();
        sdb = ScriptGO.GetComponent<StaticDataBase>();
        tun = ScriptGO.GetComponent<TuningLogic>();
        u = ScriptGO.GetComponent<Utilities>();
        ch = ScriptGO.GetComponent<Chests>();
        cin = ScriptGO.GetComponent<Checkin>();
        season = ScriptGO.GetComponent<Season>();
        AddSteamAch();
    }
    // Configura todos los logros 
    void Start()
    {
        //Each List has the Number from linear values in the Custom Rewards
        //REWARD_POINTS = {20,40,60,100,130,160,200,250,300,350}
        Utilities.AddMany(REWARD_POINTS, new int[] { 20, 40, 60, 100, 130, 160, 200, 250, 300, 350 });
        //REWARD_IDS = {crystals x4, 10000 gold, crystals x 5, 10001 minerals, Season Keys+300 x5, Fluid Set+500, Forming Set+1K, Processing Set+1.5k, Heated Set+2K, Meltdown Set+2.5k}
        Utilities.AddMany(REWARD_IDS, new int[] { 4, 10000, 5, 10001, 300, 500, 1000, 1500, 2000, 2500 });
        //CreateAchievement(link to Achievement Categories in the hierarchy, title, Description, Points, Image in the list, Progression Us, type in this manager to check, Detail for Season Theatre panel description, Dependences)
        CreateAchievement("CombatCat", "OVERCHARGE I", "Overcharge 10 enemies", 5, 1, 10, "kills", null, null);
        // Within each type, tiers are created in rising threshold order. UpdateProgress with a
        // type name tests only the first locked entry of that type it meets, so a tier added out
        // of order would block or skip the ones after it. The reward text is only shown in the UI;
        // the actual bonus effects are computed by title in UpdateBonuses.
        CreateAchievement("CombatCat", "OVERCHARGE II", "Overcharge 100 enemies", 5, 2, 100, "kills", null, null);
        CreateAchievement("CombatCat", "OVERCHARGE III", "Overcharge 1K enemies", 10, 3, 1000, "kills", null, null);
        CreateAchievement("CombatCat", "OVERCHARGE IV", "Overcharge 10K enemies", 10, 4, 10000, "kills", null, null);
        CreateAchievement("CombatCat", "OVERCHARGE V", "Overcharge 100K enemies", 20, 5, 100000, "kills", null, null);
        CreateAchievement("CombatCat", "OVERCHARGE VI", "Overcharge 1M enemies", 20, 6, 1000000, "kills", "Adds an extra kill in the season counter", null);
        CreateAchievement("CombatCat", "OVERCHARGE VII", "Overcharge 5M enemies", 40, 7, 5000000, "kills", null, null);
        CreateAchievement("CombatCat", "OVERCHARGE VIII", "Overcharge 10M enemies", 40, 8, 10000000, "kills", "Adds an extra kill in the season counter", null);
        CreateAchievement("CombatCat", "OVERCHARGE IX", "Overcharge 20M enemies", 100, 9, 20000000, "kills", null, null);
        CreateAchievement("CombatCat", "OVERCHARGE X", "Overcharge 50M enemies", 100, 10, 50000000, "kills", "Adds an extra kill in the season counter", null);
        //Empty slots to fill all the row on visual achievements
        for (int i = 0; i < 3; i++)
        {
            // Each run of real achievements plus its EMPTY fillers adds up to 13 tiles. For
            // example, 10 OVERCHARGE tiers plus 3 fillers make 13, and 16 charger tiers plus 10
            // fillers make 26. Adding or removing a tier in a block needs the filler count changed
            // by the same amount to keep that total.
            CreateAchievement("CombatCat", "EMPTY", "", 0, 0, 0);
        }
        CreateAchievement("CombatCat", "CHARGER I", "Charge a total of 5K energy", 5, 11, 5000, "charge", null, null);
        CreateAchievement("CombatCat", "CHARGER II", "Charge a total of 25K energy", 5, 12, 25000, "charge", null, null);
        CreateAchievement("CombatCat", "CHARGER III", "Charge a total of 100K energy", 5, 13, 100000, "charge", null, null);
        CreateAchievement("CombatCat", "MILLI-CHARGER I", "Charge a total of 1M energy", 10, 14, 1000000, "charge", "Particles Set charge season bonus +5%", null);
        CreateAchievement("CombatCat", "MILLI-CHARGER II", "Charge a total of 10M energy", 10, 15, 10000000, "charge", null, null);
        CreateAchievement("CombatCat", "MILLI-CHARGER III", "Charge a total of 100M energy", 10, 16, 100000000, "charge", null, null);
        CreateAchievement("CombatCat", "BILLI-CHARGER I", "Charge a total of 1B energy", 20, 17, 1000000000, "charge", "Critical Charge Chance +5%", null);
        // Thresholds above the int range are passed as long literals and stored in the double
        // progress parameter. Even the largest, 1000000000000000000, is a power of ten that double
        // holds exactly, so the >= comparison against TOTAL_CHARGE is not thrown off by rounding.
        CreateAchievement("CombatCat", "BILLI-CHARGER II", "Charge a total of 10B energy", 20, 18, 10000000000, "charge", "Particles Set charge season bonus +5%", null);
        CreateAchievement("CombatCat", "BILLI-CHARGER III", "Charge a total of 100B energy", 20, 19, 100000000000, "charge", null, null);
        CreateAchievement("CombatCat", "TRILLI-CHARGER I", "Charge a total of 1T energy", 40, 20, 1000000000000, "charge", null, null);
        CreateAchievement("CombatCat", "TRILLI-CHARGER II", "Charge a total of 10T energy", 40, 21, 10000000000000, "charge", "Particles Set charge season bonus +5%", null);
        CreateAchievement("CombatCat", "TRILLI-CHARGER III", "Charge a total of 100T energy", 40, 22, 100000000000000, "charge", null, null);
        CreateAchievement("CombatCat", "QUAD-CHARGER I", "Charge a total of 1Qa energy", 100, 23, 1000000000000000, "charge", "Critical Charge Damage +25%", null);
        CreateAchievement("CombatCat", "QUAD-CHARGER II", "Charge a total of 10Qa energy", 100, 24, 10000000000000000, "charge", null, null);
        CreateAchievement("CombatCat", "QUAD-CHARGER III", "Charge a total of 100Qa energy", 100, 25, 100000000000000000, "charge", null, null);
        CreateAchievement("CombatCat", "PENTA-CHARGER I", "Charge a total of 1Qi energy", 100, 26, 1000000000000000000, "charge", "Particles Set charge season bonus +10%", null);
        //Empty slots
        for (int i = 0; i < 10; i++)
        {
            CreateAchievement("CombatCat", "EMPTY", "", 0, 0, 0);
        }
        // Image indices only pick a sprite and need not follow tier order. The last three
        // LEADICATOR tiers use 79 to 81, while the tiers before them use 53 to 62.
        CreateAchievement("CombatCat", "LEADICATOR I", "Overcharge 5 Leaders", 5, 53, 5, "bosses", null, null);
        CreateAchievement("CombatCat", "LEADICATOR II", "Overcharge 10 Leaders", 5, 54, 10, "bosses", null, null);
        CreateAchievement("CombatCat", "LEADICATOR III", "Overcharge 20 Leaders", 10, 55, 20, "bosses", null, null);
        CreateAchievement("CombatCat", "LEADICATOR IV", "Overcharge 50 Leaders", 10, 56, 50, "bosses", null, null);
        CreateAchievement("CombatCat", "LEADICATOR V", "Overcharge 100 Leaders", 20, 57, 100, "bosses", "Season points for killing Leaders +10", null);
        CreateAchievement("CombatCat", "LEADICATOR VI", "Overcharge 300 Leaders", 20, 58, 300, "bosses", null, null);
        CreateAchievement("CombatCat", "LEADICATOR VII", "Overcharge 500 Leaders", 20, 59, 500, "bosses", null, null);
        CreateAchievement("CombatCat", "LEADICATOR VIII", "Overcharge 1K Leaders", 40, 60, 1000, "bosses", "Season points for killing Leaders +10", null);
        CreateAchievement("CombatCat", "LEADICATOR IX", "Overcharge 2K Leaders", 40, 61, 2000, "bosses", "Leader items drop rate +25%", null);
        CreateAchievement("CombatCat", "LEADICATOR X", "Overcharge 5K Leaders", 40, 62, 5000, "bosses", "Season points for killing Leaders +20", null);
        CreateAchievement("CombatCat", "LEADICATOR XI", "Overcharge 10K Leaders", 100, 79, 10000, "bosses", "Leader items drop rate +25%", null);
        CreateAchievement("CombatCat", "LEADICATOR XII", "Overcharge 20K Leaders", 100, 80, 20000, "bosses", "Doubles Leaders maximum rewards (not Crysblood)", null);
        CreateAchievement("CombatCat", "LEADICATOR XIII", "Overcharge 40K Leaders", 100, 81, 40000, "bosses", "Triples Leaders maximum rewards (not Crysblood)", null);

        // FormCat types read the owned formations list. "forms" counts formations with a level
        // above 0, "formslvl" sums levels beyond the first, and "forms1k" counts formations at
        // level 1000 or more. All three are recomputed from the list on every check.
        CreateAchievement("FormCat", "FORMER I", "Get 2 formations", 5, 48, 2, "forms", null, null);
        CreateAchievement("FormCat", "FORMER II", "Get 5 formations", 10, 49, 5, "forms", null, null);
        CreateAchievement("FormCat", "FORMER III", "Get 10 formations", 20, 50, 10, "forms", null, null);
        CreateAchievement("FormCat", "FORMER IV", "Get 15 formations", 40, 51, 15, "forms", null, null);
        CreateAchievement("FormCat", "FORMER V", "Get 20 formations", 100, 52, 20, "forms", null, null);
        //Empty slots
        for (int i = 0; i < 8; i++)
        {
            CreateAchievement("FormCat", "EMPTY", "", 0, 0, 0);
        }
        CreateAchievement("FormCat", "TACTICAL COMMANDER I", "Have 50 total Formation levels", 5, 36, 50, "formslvl", null, null);
        CreateAchievement("FormCat", "TACTICAL COMMANDER II", "Have 200 total Formation levels", 10, 37, 200, "formslvl", null, null);
        CreateAchievement("FormCat", "TACTICAL COMMANDER III", "Have 500 total Formation levels", 10, 38, 500, "formslvl", null, null);
        CreateAchievement("FormCat", "TACTICAL COMMANDER IV", "Have 1.5K total Formation levels", 20, 39, 1500, "formslvl", "Unlock an extra Forming Set tier", null);
        CreateAchievement("FormCat", "TACTICAL COMMANDER V", "Have 4K total Formation levels", 40, 40, 4000, "formslvl", null, null);
        CreateAchievement("FormCat", "TACTICAL COMMANDER VI", "Have 10K total Formation levels", 100, 41, 10000, "formslvl", "Maximum formation level +200", null);
        //Empty slots
        for (int i = 0; i < 7; i++)
        {
            CreateAchievement("FormCat", "EMPTY", "", 0, 0, 0);
        }
        CreateAchievement("FormCat", "TACTICAL PERFECTION I", "Have 1 level 1K Formation", 20, 42, 1, "forms1k", null, null);
        CreateAchievement("FormCat", "TACTICAL PERFECTION II", "Have 2 level 1K Formation", 20, 43, 2, "forms1k", null, null);
        CreateAchievement("FormCat", "TACTICAL PERFECTION III", "Have 3 level 1K Formation", 40, 44, 3, "forms1k", null, null);
        CreateAchievement("FormCat", "TACTICAL PERFECTION IV", "Have 5 level 1K Formation", 40, 45, 5, "forms1k", null, null);
        CreateAchievement("FormCat", "TACTICAL PERFECTION V", "Have 8 level 1K Formation", 100, 46, 8, "forms1k", null, null);
        CreateAchievement("FormCat", "TACTICAL PERFECTION VI", "Have 15 level 1K Formation", 100, 47, 15, "forms1k", null, null);
        //Empty slots
        for (int i = 0; i < 7; i++)
        {
            CreateAchievement("FormCat", "EMPTY", "", 0, 0, 0);
        }
        CreateAchievement("CollectionCat", "COLLECTOR I", "Discover 10 different Pins", 5, 95, 10, "collpins", null, null);
        CreateAchievement("CollectionCat", "COLLECTOR II", "Discover 25 different Pins", 10, 96, 25, "collpins", null, null);
        CreateAchievement("CollectionCat", "COLLECTOR III", "Discover 50 different Pins", 10, 97, 50, "collpins", null, null);
        CreateAchievement("CollectionCat", "COLLECTOR IV", "Discover 75 different Pins", 20, 98, 75, "collpins", null, null);
        CreateAchievement("CollectionCat", "COLLECTOR V", "Discover 100 different Pins", 20, 99, 100, "collpins", null, null);
        CreateAchievement("CollectionCat", "COLLECTOR VI", "Discover 140 different Pins", 40, 100, 140, "collpins", null, null);
        CreateAchievement("CollectionCat", "COLLECTOR VII", "Discover 180 different Pins", 40, 101, 180, "collpins", null, null);
        CreateAchievement("CollectionCat", "COLLECTOR VIII", "Discover 230 different Pins", 100, 102, 230, "collpins", null, null);
        //Empty slots
        for (int i = 0; i < 5; i++)
        {
            CreateAchievement("CollectionCat", "EMPTY", "", 0, 0, 0);
        }
        // "tunedpins" counts entries in the tuned list with a non-zero DAMAGE value, while
        // "totaltunes" below reads the total roll counter. So tuning the same pin again raises
        // only the second count.
        CreateAchievement("TuningCat", "NEED FOR PINS I", "Tune your first Pin", 5, 27, 1, "tunedpins", null, null);
        CreateAchievement("TuningCat", "NEED FOR PINS II", "Tune 5 different Pins", 5, 28, 5, "tunedpins", null, null);
        CreateAchievement("TuningCat", "NEED FOR PINS III", "Tune 10 different Pins", 10, 29, 10, "tunedpins", null, null);
        CreateAchievement("TuningCat", "NEED FOR PINS IV", "Tune 20 different Pins", 10, 30, 20, "tunedpins", null, null);
        CreateAchievement("TuningCat", "NEED FOR PINS V", "Tune 30 different Pins", 20, 31, 30, "tunedpins", null, null);
        CreateAchievement("TuningCat", "NEED FOR PINS VI", "Tune 40 different Pins", 20, 32, 40, "tunedpins", "Each tune will count as 2 when seasoning", null);
        CreateAchievement("TuningCat", "NEED FOR PINS VII", "Tune 50 different Pins", 40, 33, 50, "tunedpins", null, null);
        CreateAchievement("TuningCat", "NEED FOR PINS VIII", "Tune 60 different Pins", 40, 34, 60, "tunedpins", null, null);
        CreateAchievement("TuningCat", "NEED FOR PINS IX", "Tune 70 different Pins", 100, 35, 70, "tunedpins", null, null);
        //Empty slots
        for (int i = 0; i < 4; i++)
        {
            CreateAchievement("TuningCat", "EMPTY", "", 0, 0, 0);
        }
        // The "srank" progress is the sum of the two rank counters on the tuning component, so
        // both S+ and S++ results count toward these thresholds.
        CreateAchievement("TuningCat", "PERFECT TUNING I", "Get 10 S+ Rank Stats tuned", 5, 103, 10, "srank", null, null);
        CreateAchievement("TuningCat", "PERFECT TUNING II", "Get 20 S+ Rank Stats tuned", 5, 104, 20, "srank", null, null);
        CreateAchievement("TuningCat", "PERFECT TUNING III", "Get 50 S+ Rank Stats tuned", 10, 105, 50, "srank", null, null);
        CreateAchievement("TuningCat", "PERFECT TUNING IV", "Get 100 S+ Rank Stats tuned", 10, 106, 100, "srank", null, null);
        CreateAchievement("TuningCat", "PERFECT TUNING V", "Get 200 S+ Rank Stats tuned", 20, 107, 200, "srank", "Increases the minimum possible tuned value by 10%", null);
        CreateAchievement("TuningCat", "PERFECT TUNING VI", "Get 300 S+ Rank Stats tuned", 20, 108, 300, "srank", null, null);
        CreateAchievement("TuningCat", "PERFECT TUNING VII", "Get 400 S+ Rank Stats tuned", 40, 109, 400, "srank", "Increases the minimum possible tuned value by 10%", null);
        CreateAchievement("TuningCat", "PERFECT TUNING VIII", "Get 500 S+ Rank Stats tuned", 40, 110, 500, "srank", "10% chance to get an S++ instead of an S+ rank", null);
        CreateAchievement("TuningCat", "PERFECT TUNING IX", "Get 600 S+ Rank Stats tuned", 40, 111, 600, "srank", "Increases the minimum possible tuned value by 10%", null);
        CreateAchievement("TuningCat", "PERFECT TUNING X", "Get 700 S+ Rank Stats tuned", 100, 112, 700, "srank", null, null);
        CreateAchievement("TuningCat", "PERFECT TUNING XI", "Get 800 S+ Rank Stats tuned", 100, 113, 800, "srank", "Increases the minimum possible tuned value by 20%", null);
        //Empty slots
        for (int i = 0; i < 2; i++)
        {
            CreateAchievement("TuningCat", "EMPTY", "", 0, 0, 0);
        }
        CreateAchievement("TuningCat", "STATS PROFICIENCY I", "Tune your Pins 25 times", 5, 114, 25, "totaltunes", null, null);
        CreateAchievement("TuningCat", "STATS PROFICIENCY II", "Tune your Pins 50 times", 5, 115, 50, "totaltunes", null, null);
        CreateAchievement("TuningCat", "STATS PROFICIENCY III", "Tune your Pins 100 times", 10, 116, 100, "totaltunes", null, null);
        CreateAchievement("TuningCat", "STATS PROFICIENCY IV", "Tune your Pins 200 times", 10, 117, 200, "totaltunes", "Unlocks x10 multitune, need Golden Lock", null);
        CreateAchievement("TuningCat", "STATS PROFICIENCY V", "Tune your Pins 400 times", 20, 118, 400, "totaltunes", "Unlocks x20 multitune, need Golden Lock", null);
        CreateAchievement("TuningCat", "STATS PROFICIENCY VI", "Tune your Pins 800 times", 20, 119, 800, "totaltunes", "Adds 1 to the d100 tuning dice result", null);
        CreateAchievement("TuningCat", "STATS PROFICIENCY VII", "Tune your Pins 2K times", 40, 120, 2000, "totaltunes", "Adds 1 to the d100 tuning dice result", null);
        CreateAchievement("TuningCat", "STATS PROFICIENCY VIII", "Tune your Pins 5K times", 40, 121, 5000, "totaltunes", "Adds 1 to the d100 tuning dice result", null);
        CreateAchievement("TuningCat", "STATS PROFICIENCY IX", "Tune your Pins 10K times", 100, 122, 10000, "totaltunes", "Adds 1 to the d100 tuning dice result", null);
        CreateAchievement("TuningCat", "STATS PROFICIENCY X", "Tune your Pins 20K times", 100, 123, 20000, "totaltunes", "Adds 1 to the d100 tuning dice result", null);
        //Empty slots
        for (int i = 0; i < 3; i++)
        {
            CreateAchievement("TuningCat", "EMPTY", "", 0, 0, 0);
        }
        // The "towerq" progress is FLOOR_LVL read directly, so each threshold here is a floor
        // quality value from 5 to 50.
        CreateAchievement("TowerCat", "FINE TOWER", "Reach maximum floor quality 5", 20, 147, 5, "towerq", null, null);
        CreateAchievement("TowerCat", "GREAT TOWER", "Reach maximum floor quality 10", 20, 148, 10, "towerq", null, null);
        CreateAchievement("TowerCat", "EXCELLENT TOWER", "Reach maximum floor quality 15", 20, 149, 15, "towerq", "Minimum floor quality +1", null);
        CreateAchievement("TowerCat", "WORTHY TOWER", "Reach maximum floor quality 20", 40, 150, 20, "towerq", "Tower enemy stats -10%", null);
        CreateAchievement("TowerCat", "ADMIRABLE TOWER", "Reach maximum floor quality 25", 40, 151, 25, "towerq", null, null);
        CreateAchievement("TowerCat", "MAGNIFICENT TOWER", "Reach maximum floor quality 30", 40, 152, 30, "towerq", "Minimum floor quality +2", null);
        CreateAchievement("TowerCat", "GLORIOUS TOWER", "Reach maximum floor quality 35", 100, 153, 35, "towerq", null, null);
        CreateAchievement("TowerCat", "MAJESTIC TOWER", "Reach maximum floor quality 40", 100, 154, 40, "towerq", "Minimum floor quality +3", null);
        CreateAchievement("TowerCat", "FABLED TOWER", "Reach maximum floor quality 45", 100, 155, 45, "towerq", null, null);
        CreateAchievement("TowerCat", "SUPREME TOWER", "Reach maximum floor quality 50", 100, 156, 50, "towerq", "Minimum floor quality +4", null);
        //Empty slots
        for (int i = 0; i < 3; i++)
        {
            CreateAchievement("TowerCat", "EMPTY", "", 0, 0, 0);
        }
        // The "towerf" progress is PISOS minus 1, so BASIC TOWER with threshold 1 needs PISOS of
        // at least 2. Likewise, INFINITY TOWER with threshold 10 needs PISOS of 11.
        CreateAchievement("TowerCat", "BASIC TOWER", "Unlock the first floor", 20, 157, 1, "towerf", null, null);
        CreateAchievement("TowerCat", "SKY TOWER", "Unlock 2 tower floor slots", 20, 158, 2, "towerf", null, null);
        CreateAchievement("TowerCat", "STRATOSPHERE TOWER", "Unlock 3 tower floor slots", 20, 159, 3, "towerf", "Adds an extra q+1 to GPR Season Upgrade", null);
        CreateAchievement("TowerCat", "MESOSPHERE TOWER", "Unlock 4 tower floor slots", 40, 160, 4, "towerf", "Floor materials +5%", null);
        CreateAchievement("TowerCat", "SPACE TOWER", "Unlock 5 tower floor slots", 40, 161, 5, "towerf", null, null);
        CreateAchievement("TowerCat", "DEEP SPACE TOWER", "Unlock 6 tower floor slots", 40, 162, 6, "towerf", "Adds an extra q+1 to GPR Season Upgrade", null);
        CreateAchievement("TowerCat", "INTERGALACTIC TOWER", "Unlock 7 tower floor slots", 100, 163, 7, "towerf", "Floor materials +10%", null);
        CreateAchievement("TowerCat", "UNIVERSE TOWER", "Unlock 8 tower floor slots", 100, 164, 8, "towerf", null, null);
        CreateAchievement("TowerCat", "MULTIVERSE TOWER", "Unlock 9 tower floor slots", 100, 165, 9, "towerf", "Adds an extra q+1 to GPR Season Upgrade", null);
        CreateAchievement("TowerCat", "INFINITY TOWER", "Unlock 10 tower floor slots", 100, 166, 10, "towerf", "Floor materials +20%", null);
        //Empty slots
        for (int i = 0; i < 3; i++)
        {
            CreateAchievement("TowerCat", "EMPTY", "", 0, 0, 0);
        }
        // The "seaupg" progress counts every PrestigeSaveList entry with COMPRADO above 0, however
        // many times the entry was bought.
        CreateAchievement("SeasonCat", "WOOD SOLDIER", "Unlock 5 Season upgrades", 5, 124, 5, "seaupg", null, null);
        CreateAchievement("SeasonCat", "COPPER SOLDIER", "Unlock 10 Season upgrades", 10, 125, 10, "seaupg", null, null);
        CreateAchievement("SeasonCat", "BRONZE SOLDIER", "Unlock 20 Season upgrades", 10, 126, 20, "seaupg", null, null);
        CreateAchievement("SeasonCat", "SILVER SOLDIER", "Unlock 50 Season upgrades", 20, 127, 50, "seaupg", null, null);
        CreateAchievement("SeasonCat", "GOLD SOLDIER", "Unlock 100 Season upgrades", 20, 128, 100, "seaupg", null, null);
        CreateAchievement("SeasonCat", "PLATINUM SOLDIER", "Unlock 150 Season upgrades", 40, 129, 150, "seaupg", null, null);
        CreateAchievement("SeasonCat", "DIAMOND SOLDIER", "Unlock 200 Season upgrades", 40, 130, 200, "seaupg", null, null);
        CreateAchievement("SeasonCat", "DERIUM SOLDIER", "Unlock 220 Season upgrades", 100, 131, 220, "seaupg", null, null);
        //Empty slots
        for (int i = 0; i < 5; i++)
        {
            CreateAchievement("SeasonCat", "EMPTY", "", 0, 0, 0);
        }
        // The threshold is 3 because "fusio" counts three fixed PrestigeSaveList entries (211, 216
        // and 217), each only when its COMPRADO equals exactly 1. SendSteamAchievements repeats
        // the same three-entry test.
        CreateAchievement("SeasonCat", "FUSIONATOR", "Unlock Auto Fuse VI, Auto Fuse Combo V and Auto Fuse Extra Combo season upgrades", 100, 168, 3, "fusio", "Unlock the Fusionator", null);
        //Empty slots
        for (int i = 0; i < 12; i++)
        {
            CreateAchievement("SeasonCat", "EMPTY", "", 0, 0, 0);
        }
        // The aggregate achievements have threshold 0, and each dependency title must already be
        // in the dictionary when this line runs, or the lookup throws. That is why these come
        // after the combat tiers. Their shown progress is the number of unlocked dependencies out
        // of the list length.
        CreateAchievement("GeneralCat", "COMBAT APRENTICE", "Complete every Easy Combat achievement", 20, 136, 0, "combatall1", null, new string[] { "OVERCHARGE I", "OVERCHARGE II", "CHARGER I", "CHARGER II", "CHARGER III", "LEADICATOR I", "LEADICATOR II" });
        CreateAchievement("GeneralCat", "COMBAT SOLDIER", "Complete every Normal Combat achievement", 40, 137, 0, "combatall2", null, new string[] { "OVERCHARGE III", "OVERCHARGE IV", "MILLI-CHARGER I", "MILLI-CHARGER II", "MILLI-CHARGER III", "LEADICATOR III", "LEADICATOR IV" });
        CreateAchievement("GeneralCat", "COMBAT HERO", "Complete every Hard Combat achievement", 40, 138, 0, "combatall3", null, new string[] { "OVERCHARGE V", "OVERCHARGE VI", "BILLI-CHARGER I", "BILLI-CHARGER II", "BILLI-CHARGER III", "LEADICATOR V", "LEADICATOR VI", "LEADICATOR VII" });
        CreateAchievement("GeneralCat", "COMBAT DEMIGOD", "Complete every Very Hard Combat achievement", 100, 139, 0, "combatall4", null, new string[] { "OVERCHARGE VII", "OVERCHARGE VIII", "TRILLI-CHARGER I", "TRILLI-CHARGER II", "TRILLI-CHARGER III", "LEADICATOR VIII", "LEADICATOR IX", "LEADICATOR X" });
        CreateAchievement("GeneralCat", "COMBAT GOD", "Complete every Extreme Combat achievement", 100, 140, 0, "combatall5", null, new string[] { "OVERCHARGE IX", "OVERCHARGE X", "QUAD-CHARGER I", "QUAD-CHARGER II", "QUAD-CHARGER III", "PENTA-CHARGER I", "LEADICATOR XI", "LEADICATOR XII", "LEADICATOR XIII" });
        //Empty slots
        for (int i = 0; i < 8; i++)
        {
            CreateAchievement("GeneralCat", "EMPTY", "", 0, 0, 0);
        }
        // These use threshold 0 and a type that no progress switch handles, so their numeric
        // progress is 0. Their real state lives in BOOL_ACH, and they are earned through
        // BoolAchManager rather than through UpdateAch.
        CreateAchievement("GeneralCat", "DISCORDER", "Visit the Official Discord", 5, 78, 0, "discord1", null, null);
        CreateAchievement("GeneralCat", "WIKIER", "Visit the Official Wiki", 5, 132, 0, "wiki", null, null);
        CreateAchievement("GeneralCat", "TWITCHER", "Visit the Twitch Channel", 5, 76, 0, "twitch", null, null);
        CreateAchievement("GeneralCat", "TWITCHER OMEGA", "Visit the Twitch Channel during a Stream", 20, 77, 0, "twitch2", null, null);
        CreateAchievement("GeneralCat", "NEWSER", "Check the News", 5, 133, 0, "news", null, null);
        CreateAchievement("GeneralCat", "CHANGELOGGER", "Check the ChangeLog", 5, 135, 0, "changelog", null, null);
        CreateAchievement("GeneralCat", "COUPONER", "Redeem a Code", 5, 134, 0, "code", null, null);
        CreateAchievement("GeneralCat", "PRODUCTIVE", "Your boss will be proud", 5, 167, 0, "prod", null, null);
        CreateAchievement("GeneralCat", "GOOLGER", "is Arkshija real?", 5, 169, 0, "goolg", null, null);
        CreateAchievement("GeneralCat", "MISSCLICK?", "Bad UI design or a feature?", 5, 170, 0, "missc", null, null);
        //Empty slots
        for (int i = 0; i < 3; i++)
        {
            CreateAchievement("GeneralCat", "EMPTY", "", 0, 0, 0);
        }
        // The "slimehunter" progress reads the SLIMES counter. The S tier's reward is tied to
        // CheckSlimeSpawnEnableUnlocked, which UpdateBonuses calls after each refresh.
        CreateAchievement("GeneralCat", "SLIME HUNTER D","Catch 1 Slime", 5, 141, 1, "slimehunter", null, null);
        CreateAchievement("GeneralCat", "SLIME HUNTER C", "Catch 5 Slimes", 5, 142, 5, "slimehunter", null, null);
        CreateAchievement("GeneralCat", "SLIME HUNTER B", "Catch 10 Slimes", 10, 143, 10, "slimehunter", null, null);
        CreateAchievement("GeneralCat", "SLIME HUNTER A", "Catch 25 Slimes", 20, 144, 25, "slimehunter", null, null);
        CreateAchievement("GeneralCat", "SLIME HUNTER S", "Catch 50 Slimes", 40, 145, 50, "slimehunter", "You can disable Slimes spawn", null);
        CreateAchievement("GeneralCat", "SLIME HUNTER S+", "Catch 100 Slimes", 100, 146, 100, "slimehunter", null, null);
        //Empty slots
        for (int i = 0; i < 7; i++)
        {
            CreateAchievement("GeneralCat", "EMPTY", "", 0, 0, 0);
        }
        // Playtime thresholds are in seconds. For example, 86400 is 24 × 3600, 2592000 is 30 days
        // and 31104000 is 360 days. Every threshold is a multiple of 3600, which matters because
        // PlayedTimeLoop checks this type only when PLAYED_TIME reaches a whole hour.
        CreateAchievement("GeneralCat", "GRASS IDLER", "Play for 1 hour", 5, 82, 3600, "playtime", null, null);
        CreateAchievement("GeneralCat", "WOOD IDLER", "Play for 5 hours", 5, 83, 18000, "playtime", null, null);
        CreateAchievement("GeneralCat", "SNOW IDLER", "Play for 10 hours", 5, 84, 36000, "playtime", null, null);
        CreateAchievement("GeneralCat", "ICE IDLER", "Play for 1 day", 10, 85, 86400, "playtime", null, null);
        CreateAchievement("GeneralCat", "CLAY IDLER", "Play for 2 days", 10, 86, 172800, "playtime", null, null);
        CreateAchievement("GeneralCat", "IRON IDLER", "Play for 5 days", 10, 87, 432000, "playtime", null, null);
        CreateAchievement("GeneralCat", "GOLD IDLER", "Play for 10 days", 20, 88, 864000, "playtime", null, null);
        CreateAchievement("GeneralCat", "GEMSTONE IDLER", "Play for 20 days", 20, 89, 1728000, "playtime", null, null);
        CreateAchievement("GeneralCat", "MAGMA IDLER", "Play for 1 month", 20, 90, 2592000, "playtime", null, null);
        CreateAchievement("GeneralCat", "DIAMOND IDLER", "Play for 2 months", 40, 91, 5184000, "playtime", null, null);
        CreateAchievement("GeneralCat", "STARDUST IDLER", "Play for 3 months", 40, 92, 7776000, "playtime", null, null);
        CreateAchievement("GeneralCat", "CRYSBLOOD IDLER", "Play for 6 months", 100, 93, 15552000, "playtime", null, null);
        CreateAchievement("GeneralCat", "DERIUM IDLER", "Play for 1 year", 100, 94, 31104000, "playtime", null, null);

        // The "streak" progress reads cStreak from the check-in component. LOGGER KAPPA is also a
        // BOOL_ACH key, so a stored flag can earn it even when the current streak is lower.
        CreateAchievement("GeneralCat", "LOGGER ALPHA", "Checkin for the first time", 5, 63, 1, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER BETA", "Checkin streak of 3", 5, 64, 3, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER GAMMA", "Checkin streak of 7", 10, 65, 7, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER DELTA", "Checkin streak of 10", 10, 66, 10, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER EPSILON", "Checkin streak of 14", 20, 67, 14, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER ZETA", "Checkin streak of 17", 20, 68, 17, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER ETA", "Checkin streak of 21", 40, 69, 21, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER THETA", "Checkin streak of 25", 40, 70, 25, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER IOTA", "Checkin streak of 29", 100, 71, 29, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER KAPPA", "Checkin streak of 40", 100, 72, 40, "streak", "Your streak will never be broken", null);
        CreateAchievement("GeneralCat", "LOGGER LAMBDA", "Checkin streak of 50", 100, 73, 50, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER MU", "Checkin streak of 75", 100, 74, 75, "streak", null, null);
        CreateAchievement("GeneralCat", "LOGGER NU", "Checkin streak of 100", 100, 75, 100, "streak", null, null);

        // All children of catContainer are hidden, then the initial tab is clicked. InitBoolAch
        // must come after every CreateAchievement call, because it earns flag achievements by
        // looking up their titles. The leaderboard panel starts hidden.
        foreach (Transform child in catContainer.transform)
        {
            child.gameObject.SetActive(false);
        }
        activeButton.Click();
        InitBoolAch();
        achLBGO.SetActive(false);
    }
    /// <summary>
    /// Recomputes every bonus from the Unlocked flags, so calling it repeatedly gives the same
    /// result. Each sub-field holds that tier's contribution and the plain field holds the sum. For
    /// example, with only MAGNIFICENT TOWER and SUPREME TOWER unlocked, floorminq is 0 + 2 + 0 + 4
    /// = 6. Renaming any title used here breaks the lookup.
    /// </summary>
    public void UpdateBonuses()
    {
        achExtraKill1 = achievements["OVERCHARGE VI"].Unlocked ? 1 : 0;
        achExtraKill2 = achievements["OVERCHARGE VIII"].Unlocked ? 1 : 0;
        achExtraKill3 = achievements["OVERCHARGE X"].Unlocked ? 1 : 0;
        achExtraKill = achExtraKill1 + achExtraKill2 + achExtraKill3;
        tuneDice1 = achievements["STATS PROFICIENCY VI"].Unlocked ? 1 : 0;
        tuneDice2 = achievements["STATS PROFICIENCY VII"].Unlocked ? 1 : 0;
        tuneDice3 = achievements["STATS PROFICIENCY VIII"].Unlocked ? 1 : 0;
        tuneDice4 = achievements["STATS PROFICIENCY IX"].Unlocked ? 1 : 0;
        tuneDice5 = achievements["STATS PROFICIENCY X"].Unlocked ? 1 : 0;
        tuneDice = tuneDice1 + tuneDice2 + tuneDice3 + tuneDice4 + tuneDice5;
        achExtraTune1 = achievements["NEED FOR PINS VI"].Unlocked ? 1 : 0;
        floorminq1 = achievements["EXCELLENT TOWER"].Unlocked ? 1 : 0;
        floorminq2 = achievements["MAGNIFICENT TOWER"].Unlocked ? 2 : 0;
        floorminq3 = achievements["MAJESTIC TOWER"].Unlocked ? 3 : 0;
        floorminq4 = achievements["SUPREME TOWER"].Unlocked ? 4 : 0;
        floorminq = floorminq1 + floorminq2 + floorminq3 + floorminq4;
        floorqMats1 = achievements["MESOSPHERE TOWER"].Unlocked ? 5 : 0;
        floorqMats2 = achievements["INTERGALACTIC TOWER"].Unlocked ? 10 : 0;
        floorqMats3 = achievements["INFINITY TOWER"].Unlocked ? 20 : 0;
        floorqMats = floorqMats1 + floorqMats2 + floorqMats3;
        towerfgpr1 = achievements["STRATOSPHERE TOWER"].Unlocked ? 1 : 0;
        towerfgpr2 = achievements["DEEP SPACE TOWER"].Unlocked ? 1 : 0;
        towerfgpr3 = achievements["MULTIVERSE TOWER"].Unlocked ? 1 : 0;
        towerfgpr = towerfgpr1 + towerfgpr2 + towerfgpr3;
        // These two calls come after every field is assigned, so both run with the new totals.
        m.CheckSlimeSpawnEnableUnlocked();
        season.SeasonBonuses();
    }
    public IEnumerator CheckAchievements()  //Update the logros progress consistently
    {
        while (true)
        {
            UpdateProgress(false, "kills");
            UpdateProgress(false, "charge");
            ChecksDone++;
            if (ChecksDone == 5)
            {
                UpdateProgress(false, "collpins");
                ChecksDone = 0;
            }
            yield return new WaitForSeconds(5);
        }

    }
    /// <summary>
    /// The popup appears only when Achievement.EarnAchievement returns true, show is set, and more
    /// than 10 seconds of fixed time have passed since the game started. BoolAchManager passes
    /// false for show. The popup is parented to the object named "EarnCanvas" and destroys itself
    /// when clicked. An unknown title throws.
    /// </summary>
    public void EarnAchievement(string title, bool show = true)
    {
        if (achievements[title].EarnAchievement())
        {
            if (show && Time.fixedTime > 10)
            {
                //Show a visual achievement earned
                GameObject achievement = Instantiate(visualAchievement);
                achievement.transform.SetParent(GameObject.Find("EarnCanvas").transform, false);
                achievement.GetComponent<Button>().onClick.AddListener(() => HideAchievement(achievement));
                SetAchievementInfo(true, achievement, title, false);
                StartCoroutine(FadeAchievement(achievement));
            }
        }
    }
    private void HideAchievement(GameObject achievement)
    {
        Destroy(achievement);
    }
    /// <summary>
    /// The prefab's children are used by index. Child 0 holds the icon, child 1 holds the content
    /// with the reward badge at child 1/1, and child 3 is the selection marker that UpdateInfo
    /// toggles. EMPTY tiles are made transparent, get no click handler and never enter the
    /// dictionary. Real tiles get their background tint from the point tier.
    /// </summary>
    public void CreateAchievement(string parent, string title, string description, int points, int img, double progress, string type = null, string reward = null, string[] dependencies = null)
    {
        GameObject achievement = Instantiate(achievementPrefab);
        achievement.transform.SetParent(GameObject.Find(parent).transform, false);
        if (title != "EMPTY")
        {
            achievement.transform.GetComponent<Image>().color = GetTierColor(points);
            achievement.transform.GetChild(1).gameObject.SetActive(true);
            achievement.transform.GetChild(2).gameObject.SetActive(false);
            achievement.transform.GetChild(3).gameObject.SetActive(false);
            if (reward != null)
            {
                achievement.transform.GetChild(1).GetChild(1).gameObject.SetActive(true);
            }
            else
            {
                achievement.transform.GetChild(1).GetChild(1).gameObject.SetActive(false);
            }


            Achievement newaux = new Achievement(name, description, points, achievement, img, progress, type, reward);
            achievements.Add(title, newaux);
            SetAchievementInfo(false, achievement, title, false);
            if (dependencies != null)
            {
                foreach (string i in dependencies)
                {
                    // Each dependency records the title that depends on it in its Child field. If
                    // two aggregates listed the same dependency, the one created later would
                    // overwrite the first.
                    Achievement son = achievements[i];
                    son.Child = title;
                    newaux.AddDependency(son);
                }
            }
            // The lambda captures this call's title and tile, so each tile opens its own details
            // when clicked.
            achievement.GetComponent<Button>().onClick.AddListener(() => UpdateInfo(title, achievement));
        }
        else
        {
            achievement.transform.GetComponent<Image>().color = new Color32(0, 0, 0, 0);
            achievement.transform.GetChild(0).GetComponent<Image>().color = new Color32(0, 0, 0, 0);
            achievement.transform.GetChild(1).gameObject.SetActive(false);
            achievement.transform.GetChild(2).gameObject.SetActive(false);
            achievement.transform.GetChild(3).gameObject.SetActive(false);
            SetAchievementInfo(false, achievement, title, true);
        }
    }
    /// <summary>
    /// Maps a point value to the tile and panel tint: 5, 10, 20, 40 and 100 each get a pastel
    /// colour. Any other value, including the 0 used by fillers, falls to the darker default grey.
    /// </summary>
    Color32 GetTierColor(double p)
    {
        switch (p)
        {
            case 5:
                //GREY
                return new Color32(225, 225, 225, 255);
            case 10:
                //CYAN
                return new Color32(180, 255, 255, 255);
            case 20:
                //PURPLE
                return new Color32(220, 180, 255, 255);
            case 40:
                //GREEN
                return new Color32(180, 255, 200, 255);
            case 100:
                //RED
                return new Color32(255, 180, 200, 255);
            default:
                //GREY
                return new Color32(180, 180, 180, 255);
        }
    }
    /// <summary>
    /// Hex versions of the GetTierColor tints for rich-text tags, each channel written in base 16.
    /// For example, 220, 180, 255 becomes DC, B4, FF. The default case does not match
    /// GetTierColor's default.
    /// </summary>
    string GetTierColorHex(double p)
    {
        switch (p)
        {
            case 5:
                //GREY
                return "E1E1E1";
            case 10:
                //CYAN
                return "B4FFFF";
            case 20:
                //PURPLE
                return "DCB4FF";
            case 40:
                //GREEN
                return "B4FFC8";
            case 100:
                //RED
                return "FFB4C8";
            default:
                //GREY
                return "E1E1E1";
        }
    }
    /// <summary>
    /// This relies on child 0 of combatcat being the tile created for OVERCHARGE I, since
    /// UpdateInfo highlights whatever tile it is given.
    /// </summary>
    public void InitFirstLogroInfo()
    {
        UpdateInfo("OVERCHARGE I", combatcat.transform.GetChild(0).gameObject);
    }
    /// <summary>
    /// isVisual chooses between the earned popup and a grid tile. A popup gets the tier tint, icon,
    /// title text and an outline colour from GetColor. A grid tile gets only its icon, and for
    /// EMPTY fillers it is left unchanged because they have no dictionary entry.
    /// </summary>
    public void SetAchievementInfo(bool isVisual, GameObject achievement, string title, bool isEmpty)
    {
        if (!isVisual)
        {
            if (!isEmpty)
            {
                achievement.transform.GetChild(0).GetComponent<Image>().sprite = achImg[achievements[title].Img];
            }

        }
        else
        {
            //Is a visual achievement earned
            achievement.transform.GetChild(0).transform.GetChild(0).GetComponent<Image>().color = GetTierColor(achievements[title].Points);
            achievement.transform.GetChild(0).transform.GetChild(1).GetComponent<Image>().sprite = achImg[achievements[title].Img];
            achievement.transform.GetChild(1).GetComponent<Text>().text = title + "\nACHIEVEMENT COMPLETED!";
            achievement.transform.GetChild(1).GetComponent<Outline>().effectColor = GetColor(achievements[title].Points);
        }
    }
    /// <summary>
    /// Shows the selection marker on the clicked tile and hides the previous tile's marker, except
    /// when the same tile is clicked again. It then builds the rich-text details in one of four
    /// formats: aggregate, flag-only, playtime or plain counter. colorCode is green once progress
    /// reaches the target, and the reward line reuses it.
    /// </summary>
    public void UpdateInfo(string title, GameObject selectAnimation)
    {
        selectAnimation.transform.GetChild(3).gameObject.SetActive(true);
        if (achievements[title].Reward != null)
        {
            selectAnimation.transform.GetChild(3).GetChild(0).gameObject.SetActive(true);
        }
        else
        {
            selectAnimation.transform.GetChild(3).GetChild(0).gameObject.SetActive(false);
        }
        if (prevSelectAnimation != null && prevSelectAnimation != selectAnimation)
        {
            prevSelectAnimation.transform.GetChild(3).gameObject.SetActive(false);
        }
        prevSelectAnimation = selectAnimation;

        selectedTitle = title;
        imgInfo.sprite = achImg[achievements[title].Img];
        imgInfoFondo.color = GetTierColor(achievements[title].Points);
        string colorCode;
        if (achievements[title].Dependencies.Count > 0)
        {
            // For aggregates, progress is the number of unlocked dependencies against the
            // dependency count. For example, 4 of COMBAT APRENTICE's 7 dependencies gives 4
            // against 7 in the red code; all 7 turns it green.
            colorCode = (GetCurrentProgress(title) >= GetMaxProgress(title)) ? "#7EFF7E" : "#FF7E7E";
            textInfo.text = "<color=#" + GetTierColorHex(achievements[title].Points) + ">" + title + " (" + achievements[title].Points + "p)</color>" + "\n<size=14 ><color=#FFFFFF>" + achievements[title].Description + "</color>\n<color=" + colorCode + ">" + bn.Double2dec(GetCurrentProgress(title)) + "</color><color=#FFFFFF> / " + bn.DoubleNoDec(GetMaxProgress(title)) + "</color></size>";
        }
        else
        {
            colorCode = (GetCurrentProgress(title) >= achievements[title].MaxProgression) ? "#7EFF7E" : "#FF7E7E";
            // A threshold of 0 marks a flag-only achievement, whose text comes from BOOL_ACH
            // instead of a number. Reading BOOL_ACH[title] throws if the title was never added in
            // InitBoolAch.
            if (achievements[title].MaxProgression == 0)
            {
                string text = (BOOL_ACH[title]) ? "Completed" : "Incomplete";
                string color = (BOOL_ACH[title]) ? "#7EFF7E" : "#FF7E7E";
                textInfo.text = "<color=#" + GetTierColorHex(achievements[title].Points) + ">" + title + " (" + achievements[title].Points + "p)</color>" + "\n<size=14 ><color=#FFFFFF>" + achievements[title].Description + "</color>\n<color=" + color + ">" + text + "</color></size>";
            }
            else
            {
                // Playtime progress and target are both seconds, so both are formatted as
                // durations instead of plain numbers.
                if (achievements[title].Type == "playtime")
                {
                    textInfo.text = "<color=#" + GetTierColorHex(achievements[title].Points) + ">" + title + " (" + achievements[title].Points + "p)</color>" + "\n<size=14 ><color=#FFFFFF>" + achievements[title].Description + "</color>\n<color=" + colorCode + ">" + Utilities.TimeFormatDHMS(GetCurrentProgress(title)) + "</color><color=#FFFFFF> / " + Utilities.TimeFormatDHMS(achievements[title].MaxProgression) + "</color></size>";
                }
                else
                {
                    textInfo.text = "<color=#" + GetTierColorHex(achievements[title].Points) + ">" + title + " (" + achievements[title].Points + "p)</color>" + "\n<size=14 ><color=#FFFFFF>" + achievements[title].Description + "</color>\n<color=" + colorCode + ">" + bn.Double2dec(GetCurrentProgress(title)) + "</color><color=#FFFFFF> / " + bn.DoubleNoDec(achievements[title].MaxProgression) + "</color></size>";
                }
            }
        }
        if (achievements[title].Reward != null)
        {
            rewardInfoGO.SetActive(true);
            rewInfoTxt.text = "<color=" + colorCode + ">" + achievements[title].Reward + "</color>";
        }
        else
        {
            rewInfoTxt.text = "";
            rewardInfoGO.SetActive(false);
        }
    }
    /// <summary>
    /// Returns the live counter for an achievement's type. Types with no case here, such as the
    /// flag-only ones, give 0. This switch mirrors the one in UpdateAch case by case, so any new
    /// type has to be added to both.
    /// </summary>
    double GetCurrentProgress(string nombre)
    {
        switch (achievements[nombre].Type)
        {
            //each case should be the key from the dictionary as value 
            case "kills":
                return m.GameDataList[0].TOTAL_KILLS;
            case "charge":
                return m.GameDataList[0].TOTAL_CHARGE;
            case "forms":
                return GetFormationsUnlocked();
            case "formslvl":
                return GetFormationsLevels();
            case "forms1k":
                return GetFormations1k();
            case "tunedpins":
                return GetTotalTuned();
            case "totaltunes":
                return m.GameDataList[0].TOTAL_ROLLS;
            case "srank":
                return tun.sPlusRanks + tun.sPlusPlusRanks;
            case "collpins":
                return GetColPins();
            case "bosses":
                return m.GameDataList[0].PRES_LEADER;
            case "seaupg":
                return GetSeasonUpgrades();
            case "combatall1":
                return GetCombat(1);
            case "combatall2":
                return GetCombat(2);
            case "combatall3":
                return GetCombat(3);
            case "combatall4":
                return GetCombat(4);
            case "combatall5":
                return GetCombat(5);
            case "playtime":
                return m.GameDataList[0].PLAYED_TIME;
            case "streak":
                return cin.cStreak;
            case "slimehunter":
                return m.GameDataList[0].SLIMES;
            case "towerq":
                return m.GameDataList[0].FLOOR_LVL;
            case "towerf":
                return m.GameDataList[0].PISOS - 1;
            case "fusio":
                double c = 0;
                if (sdb.PrestigeSaveList[211].COMPRADO == 1)
                {
                    c++;
                }
                if (sdb.PrestigeSaveList[216].COMPRADO == 1)
                {
                    c++;
                }
                if (sdb.PrestigeSaveList[217].COMPRADO == 1)
                {
                    c++;
                }
                return c;

            default:
                return 0;
        }
    }
    /// <summary>
    /// Only the aggregate types have a computed target. Every other type returns 0, and its callers
    /// use MaxProgression instead.
    /// </summary>
    double GetMaxProgress(string nombre)
    {
        switch (achievements[nombre].Type)
        {
            //each case should be the key from the dictionary as value 
            case "combatall1":
                return GetCombatMax(1);
            case "combatall2":
                return GetCombatMax(2);
            case "combatall3":
                return GetCombatMax(3);
            case "combatall4":
                return GetCombatMax(4);
            case "combatall5":
                return GetCombatMax(5);
            default:
                return 0;
        }

    }
    /// <summary>
    /// With updateTodo true, every achievement is tested without a popup. Otherwise only the first
    /// locked entry of achType met while enumerating is tested, with a popup, and the loop stops
    /// there. When anything was earned, the points text, bonuses, season total and fusionator are
    /// refreshed once, then the flag is cleared.
    /// </summary>
    public void UpdateProgress(bool updateTodo, string achType = null)
    {
        if (updateTodo)
        {
            foreach (KeyValuePair<string, Achievement> ach in achievements)
            {
                UpdateAch(ach, false);
            }
        }
        else
        {
            foreach (KeyValuePair<string, Achievement> ach in achievements)
            {
                if (ach.Value.Type == achType && !ach.Value.Unlocked)
                {
                    UpdateAch(ach, true);
                    break;
                }
            }
        }
        // isAchUpdated is set only inside UpdateAch, so the refresh below runs once per call
        // rather than once per earned achievement.
        if (isAchUpdated)
        {
            UpdatePointsText();
            UpdateBonuses();
            season.UpdateResumenTotalSP();
            m.UpdateFusionator();
            isAchUpdated = false;
        }
    }
    /// <summary>
    /// Only achievements with a threshold above 0 are tested, which excludes the flag-only and
    /// aggregate entries. An achievement is earned when it is still locked and the live value
    /// reaches its threshold, and isAchUpdated is then set for the caller to act on.
    /// </summary>
    private void UpdateAch(KeyValuePair<string, Achievement> ach, bool show)
    {
        double achProgress, achMax;
        if (ach.Value.MaxProgression > 0)
        {
            switch (ach.Value.Type)
            {
                //each case should be the key from the dictionary as value 
                case "kills":
                    achProgress = m.GameDataList[0].TOTAL_KILLS;
                    break;
                case "charge":
                    achProgress = m.GameDataList[0].TOTAL_CHARGE;
                    break;
                case "forms":
                    achProgress = GetFormationsUnlocked();
                    break;
                case "formslvl":
                    achProgress = GetFormationsLevels();
                    break;
                case "forms1k":
                    achProgress = GetFormations1k();
                    break;
                case "tunedpins":
                    achProgress = GetTotalTuned();
                    break;
                case "totaltunes":
                    achProgress = m.GameDataList[0].TOTAL_ROLLS;
                    break;
                case "srank":
                    achProgress = tun.sPlusRanks + tun.sPlusPlusRanks;
                    break;
                case "collpins":
                    achProgress = GetColPins();
                    break;
                case "bosses":
                    achProgress = m.GameDataList[0].PRES_LEADER;
                    break;
                case "seaupg":
                    achProgress = GetSeasonUpgrades();
                    break;
                case "combatall1":
                    achProgress = GetCombat(1);
                    break;
                case "combatall2":
                    achProgress = GetCombat(2);
                    break;
                case "combatall3":
                    achProgress = GetCombat(3);
                    break;
                case "combatall4":
                    achProgress = GetCombat(4);
                    break;
                case "combatall5":
                    achProgress = GetCombat(5);
                    break;
                case "playtime":
                    achProgress = m.GameDataList[0].PLAYED_TIME;
                    break;
                case "streak":
                    achProgress = cin.cStreak;
                    break;
                case "slimehunter":
                    achProgress = m.GameDataList[0].SLIMES;
                    break;
                case "towerq":
                    achProgress = m.GameDataList[0].FLOOR_LVL;
                    break;
                case "towerf":
                    // Same floor offset as GetCurrentProgress, so the two switches give the same
                    // value for "towerf".
                    achProgress = m.GameDataList[0].PISOS - 1;
                    break;
                case "fusio":
                    double c = 0;
                    if (sdb.PrestigeSaveList[211].COMPRADO == 1)
                    {
                        c++;
                    }
                    if (sdb.PrestigeSaveList[216].COMPRADO == 1)
                    {
                        c++;
                    }
                    if (sdb.PrestigeSaveList[217].COMPRADO == 1)
                    {
                        c++;
                    }
                    achProgress = c;
                    break;

                default:
                    achProgress = 0;
                    break;
            }
            achMax = ach.Value.MaxProgression;
            if (!(ach.Value.Unlocked) && achProgress >= achMax)
            {
                EarnAchievement(ach.Key, show);
                isAchUpdated = true;
            }
        }
    }
    /// <summary>
    /// Points the scroll view at the chosen tab's list, clicks the new tab, then clicks the old one
    /// before storing the new one as active. Choosing the tab that is already active clicks that
    /// same button twice.
    /// </summary>
    public void ChangeCategory(GameObject button)
    {
        var ach = button.GetComponent<AchievementButton>();
        scrollRect.content = ach.achievementList.GetComponent<RectTransform>();
        ach.Click();
        activeButton.Click();
        activeButton = ach;
    }
    /// <summary>
    /// Outline colours for the earned popup, all at alpha 170. Unlike GetTierColor, this switch has
    /// a case for 2 and none for 40, so 40-point achievements get the dark grey default.
    /// </summary>
    Color32 GetColor(int points)
    {
        switch (points)
        {
            case 2:
                return new Color32(120, 120, 120, 170);
            case 5:
                return new Color32(0, 150, 180, 170);
            case 10:
                return new Color32(0, 150, 0, 170);
            case 20:
                return new Color32(190, 0, 255, 170);
            case 100:
                return new Color32(255, 0, 0, 170);
            default:
                //Dark grey
                return new Color32(120, 120, 120, 170);
        }
    }
    //UI PointsText START
    public Text AchCompletedTxt, AchRewardsTxt, AchChargeBonusTxt, AchPointTxt, AchBonusTxt, AchNextTxt;
    public Image AchCompletedBar, AchRewardsBar;
    /// <summary>
    /// Set by UpdateAch when something is earned and cleared by UpdateProgress after the refresh.
    /// </summary>
    bool isAchUpdated;
    /// <summary>
    /// Builds the summary texts and bars from four counts. For example, 30 completed out of 120
    /// shows 25% and fills the bar to 0.25. The totals count only dictionary entries, so EMPTY
    /// fillers never count.
    /// </summary>
    public void UpdatePointsText()
    {
        int complete = GetCompletedAchievements();
        int totalAch = GetAchievementAmount();
        int activeRe = GetActiveRewards();
        int totalRew = GetTotalRewards();

        AchCompletedTxt.text = "Completed: " + bn.DoubleNoDec(complete) + "/" + bn.DoubleNoDec(totalAch) + " (" + bn.Double2dec((complete * 100.0d) / totalAch) + "%)";
        AchRewardsTxt.text = "Active Rewards: " + bn.DoubleNoDec(activeRe) + "/" + bn.DoubleNoDec(totalRew) + " (" + bn.Double2dec((activeRe * 100.0d) / totalRew) + "%)";
        AchChargeBonusTxt.text = "Charge Bonus: x" + bn.Double2dec(GetAchievementChargeBonus());
        AchPointTxt.text = bn.miles(GetTotalPoints()) + "p";
        AchCompletedBar.fillAmount = (float)complete / totalAch;
        AchRewardsBar.fillAmount = (float)activeRe / totalRew;

    }
    /// <summary>
    /// Counts achievements with any reward text, locked or not. This is the denominator for the
    /// active rewards figure.
    /// </summary>
    private int GetTotalRewards()
    {
        int a = 0;
        foreach (KeyValuePair<string, Achievement> ach in achievements)
        {
            if (ach.Value.Reward != null)
            {
                a++;
            }
        }
        return a;
    }
    /// <summary>
    /// Counts reward achievements whose live progress meets MaxProgression, using the current
    /// counter rather than the Unlocked flag.
    /// </summary>
    private int GetActiveRewards()
    {
        int a = 0;
        foreach (KeyValuePair<string, Achievement> ach in achievements)
        {
            if (ach.Value.Reward != null && GetCurrentProgress(ach.Key) >= achievements[ach.Key].MaxProgression)
            {
                a++;
            }
        }
        return a;
    }
    /// <summary>
    /// Sums the points of unlocked achievements. The result feeds the points text, the charge bonus
    /// and the leaderboard value.
    /// </summary>
    private int GetTotalPoints()
    {
        int a = 0;
        foreach (KeyValuePair<string, Achievement> ach in achievements)
        {
            if (ach.Value.Unlocked)
            {
                a += ach.Value.Points;
            }
        }
        return a;
    }
    private int GetCompletedAchievements()
    {
        int a = 0;
        foreach (KeyValuePair<string, Achievement> ach in achievements)
        {
            if (ach.Value.Unlocked)
            {
                a++;
            }
        }
        return a;
    }
    private int GetAchievementAmount()
    {
        int a = 0;
        foreach (KeyValuePair<string, Achievement> ach in achievements)
        {
            a++;
        }
        return a;
    }
    /// <summary>
    /// Adds 1 to the total points divided by 5000. For example, 2500 points gives 1.5 and 0 points
    /// gives 1.
    /// </summary>
    public double GetAchievementChargeBonus()
    {
        return (GetTotalPoints() / 5000.0d) + 1;
    }

    //UI PointsText END
    //UTILITIES START
    private IEnumerator FadeAchievement(GameObject achievement)
    {
        // Raises the popup's alpha linearly each frame. Alpha is set from progress before progress
        // advances, and the loop exits once progress reaches 1.
        CanvasGroup canvasGroup = achievement.GetComponent<CanvasGroup>();

        float rate = 1.0f / fadeTime;
        int startAlpha = 0, endAlpha = 1;
        float progress = 0.0f;

        while (progress < 1.0f)
        {
            canvasGroup.alpha = Mathf.Lerp(startAlpha, endAlpha, progress);
            progress += rate * Time.deltaTime;
            yield return null;
        }
    }
    /// <summary>
    /// A formation counts as unlocked once its LEVEL is above 0.
    /// </summary>
    public double GetFormationsUnlocked()
    {
        double n = 0;
        foreach (FormationsOwned formacion in sdb.OwnedFormationsList)
        {
            if (formacion.LEVEL > 0)
            {
                n++;
            }
        }
        return n;
    }
    /// <summary>
    /// Each unlocked formation adds its levels beyond the first. A level 1 formation adds 0 and a
    /// level 51 formation adds 50, so two such formations give 50.
    /// </summary>
    public double GetFormationsLevels()
    {
        double n = 0;
        foreach (FormationsOwned formacion in sdb.OwnedFormationsList)
        {
            if (formacion.LEVEL > 0)
            {
                n += formacion.LEVEL - 1;
            }
        }
        return n;
    }
    /// <summary>
    /// Counts formations at level 1000 or above. This is the "forms1k" progress.
    /// </summary>
    public double GetFormations1k()
    {
        double n = 0;
        foreach (FormationsOwned formacion in sdb.OwnedFormationsList)
        {
            if (formacion.LEVEL >= 1000)
            {
                n++;
            }
        }
        return n;
    }
    /// <summary>
    /// A pin counts as tuned when its saved DAMAGE value is non-zero.
    /// </summary>
    public double GetTotalTuned()
    {
        double n = 0;
        foreach (PinsTunedSaveData p in sdb.TunedSaveDataList)
        {
            if (p.DAMAGE != 0)
            {
                n++;
            }
        }
        return n;
    }
    /// <summary>
    /// A pin counts as discovered when OWNED is above 0. SendSteamStats also sends this count to
    /// Steam.
    /// </summary>
    public double GetColPins()
    {
        double n = 0;
        foreach (OwnedPinsSaveInfo pin in sdb.OwnedPinsStatsList)
        {
            if (pin.OWNED > 0)
            {
                n++;
            }
        }
        return n;
    }
    /// <summary>
    /// Counts every prestige entry bought at least once. "fusio" and the Steam omega check instead
    /// require COMPRADO to equal exactly 1.
    /// </summary>
    public double GetSeasonUpgrades()
    {
        double n = 0;
        foreach (PrestigeSaveData p in sdb.PrestigeSaveList)
        {
            if (p.COMPRADO > 0)
            {
                n++;
            }
        }
        return n;
    }
    /// <summary>
    /// Maps 1 to 5 to the five COMBAT aggregate titles and counts how many of that title's
    /// dependencies are unlocked. Any other number maps to an empty title, which the dictionary
    /// lookup then throws on.
    /// </summary>
    private double GetCombat(int num)
    {
        int n = 0;
        string combat;
        switch (num)
        {
            case 1:
                combat = "COMBAT APRENTICE";
                break;
            case 2:
                combat = "COMBAT SOLDIER";
                break;
            case 3:
                combat = "COMBAT HERO";
                break;
            case 4:
                combat = "COMBAT DEMIGOD";
                break;
            case 5:
                combat = "COMBAT GOD";
                break;
            default:
                combat = "";
                break;
        }

        foreach (Achievement son in achievements[combat].Dependencies)
        {
            if (son.Unlocked)
            {
                n++;
            }
        }
        return n;
    }
    /// <summary>
    /// Returns the dependency count of the matching aggregate, or 0 for a number outside 1 to 5.
    /// </summary>
    private double GetCombatMax(int num)
    {
        switch (num)
        {
            case 1:
                return achievements["COMBAT APRENTICE"].Dependencies.Count;
            case 2:
                return achievements["COMBAT SOLDIER"].Dependencies.Count;
            case 3:
                return achievements["COMBAT HERO"].Dependencies.Count;
            case 4:
                return achievements["COMBAT DEMIGOD"].Dependencies.Count;
            case 5:
                return achievements["COMBAT GOD"].Dependencies.Count;
            default:
                return 0;
        }
    }
    /// <summary>
    /// Adds the eleven flag keys, all false, then restores saved values. Dictionary.Add throws if
    /// this runs twice. The order here matches the character positions used in BoolAchManager and
    /// BuildBoolAchString.
    /// </summary>
    void InitBoolAch()
    {
        BOOL_ACH.Add("DISCORDER", false);
        BOOL_ACH.Add("WIKIER", false);
        BOOL_ACH.Add("TWITCHER", false);
        BOOL_ACH.Add("TWITCHER OMEGA", false);
        BOOL_ACH.Add("NEWSER", false);
        BOOL_ACH.Add("CHANGELOGGER", false);
        BOOL_ACH.Add("COUPONER", false);
        BOOL_ACH.Add("LOGGER KAPPA", false);
        //Events
        BOOL_ACH.Add("PRODUCTIVE", false);
        BOOL_ACH.Add("GOOLGER", false);
        BOOL_ACH.Add("MISSCLICK?", false);
        BoolAchManager();
    }
    /// <summary>
    /// An empty save string leaves every flag false. A non-empty one must have at least 11
    /// characters: position 0 maps to DISCORDER and position 10 to MISSCLICK?. Each flag that is
    /// true is then earned with no popup.
    /// </summary>
    public void BoolAchManager()
    {
        //obtener el string en el save y convertirlo en bools
        string boolAch = m.GameDataList[0].BOOL_ACHIEVEMENTS;
        if (boolAch != "")
        {
            char[] achChar = boolAch.ToCharArray();
            BOOL_ACH["DISCORDER"] = Utilities.StringToBool(achChar[0].ToString());
            BOOL_ACH["WIKIER"] = Utilities.StringToBool(achChar[1].ToString());
            BOOL_ACH["TWITCHER"] = Utilities.StringToBool(achChar[2].ToString());
            BOOL_ACH["TWITCHER OMEGA"] = Utilities.StringToBool(achChar[3].ToString());
            BOOL_ACH["NEWSER"] = Utilities.StringToBool(achChar[4].ToString());
            BOOL_ACH["CHANGELOGGER"] = Utilities.StringToBool(achChar[5].ToString());
            BOOL_ACH["COUPONER"] = Utilities.StringToBool(achChar[6].ToString());
            BOOL_ACH["LOGGER KAPPA"] = Utilities.StringToBool(achChar[7].ToString());
            BOOL_ACH["PRODUCTIVE"] = Utilities.StringToBool(achChar[8].ToString());
            BOOL_ACH["GOOLGER"] = Utilities.StringToBool(achChar[9].ToString());
            BOOL_ACH["MISSCLICK?"] = Utilities.StringToBool(achChar[10].ToString());
        }
        if (BOOL_ACH["DISCORDER"])
        {
            EarnAchievement("DISCORDER", false);
        }
        if (BOOL_ACH["WIKIER"])
        {
            EarnAchievement("WIKIER", false);
        }
        if (BOOL_ACH["TWITCHER"])
        {
            EarnAchievement("TWITCHER", false);
        }
        if (BOOL_ACH["TWITCHER OMEGA"])
        {
            EarnAchievement("TWITCHER OMEGA", false);
        }
        if (BOOL_ACH["NEWSER"])
        {
            EarnAchievement("NEWSER", false);
        }
        if (BOOL_ACH["CHANGELOGGER"])
        {
            EarnAchievement("CHANGELOGGER", false);
        }
        if (BOOL_ACH["COUPONER"])
        {
            EarnAchievement("COUPONER", false);
        }
        if (BOOL_ACH["LOGGER KAPPA"])
        {
            EarnAchievement("LOGGER KAPPA", false);
        }
        if (BOOL_ACH["PRODUCTIVE"])
        {
            EarnAchievement("PRODUCTIVE", false);
        }
        if (BOOL_ACH["GOOLGER"])
        {
            EarnAchievement("GOOLGER", false);
        }
        if (BOOL_ACH["MISSCLICK?"])
        {
            EarnAchievement("MISSCLICK?", false);
        }
    }
    /// <summary>
    /// Writes the eleven flags in the same positions BoolAchManager reads. A new flag must be
    /// appended in the same slot in InitBoolAch, BoolAchManager and here.
    /// </summary>
    public void BuildBoolAchString()
    {
        string boolAch = "";
        //cambiar el string en el save
        boolAch += Utilities.BoolToString(BOOL_ACH["DISCORDER"]);
        boolAch += Utilities.BoolToString(BOOL_ACH["WIKIER"]);
        boolAch += Utilities.BoolToString(BOOL_ACH["TWITCHER"]);
        boolAch += Utilities.BoolToString(BOOL_ACH["TWITCHER OMEGA"]);
        boolAch += Utilities.BoolToString(BOOL_ACH["NEWSER"]);
        boolAch += Utilities.BoolToString(BOOL_ACH["CHANGELOGGER"]);
        boolAch += Utilities.BoolToString(BOOL_ACH["COUPONER"]);
        boolAch += Utilities.BoolToString(BOOL_ACH["LOGGER KAPPA"]);
        boolAch += Utilities.BoolToString(BOOL_ACH["PRODUCTIVE"]);
        boolAch += Utilities.BoolToString(BOOL_ACH["GOOLGER"]);
        boolAch += Utilities.BoolToString(BOOL_ACH["MISSCLICK?"]);
        m.GameDataList[0].BOOL_ACHIEVEMENTS = boolAch;
    }
    /// <summary>
    /// Seconds counted by PlayedTimeLoop since it started, separate from the saved PLAYED_TIME
    /// total.
    /// </summary>
    public int sessionTime;
    Coroutine playedTimeCR;
    /// <summary>
    /// Once started as a coroutine, this adds one second to the session and saved counters every
    /// second. Playtime tiers are tested only when PLAYED_TIME is an exact multiple of 3600. For
    /// example, when 7199 ticks to 7200 a check runs, and like every UpdateProgress type check it
    /// tests only the lowest locked tier.
    /// </summary>
    public IEnumerator PlayedTimeLoop()
    {
        while (true)
        {
            sessionTime++;
            m.GameDataList[0].PLAYED_TIME++;
            if ((m.GameDataList[0].PLAYED_TIME % 3600) == 0)
            {
                UpdateProgress(false, "playtime");
            }
            yield return new WaitForSeconds(1);
        }
    }

    //AchLeaderboard
    bool obteniendoLB;
    /// <summary>
    /// Panel holding the leaderboard list. Start hides it, GetAchLeaderboard shows it and
    /// CloseAchLeaderboard hides it again.
    /// </summary>
    public GameObject achLBGO;
    public Text achLBList;
    /// <summary>
    /// The busy flag blocks overlapping requests. A request first uploads the player's points and
    /// then fetches the board. Every success and error path clears the flag, so a new request can
    /// start afterwards.
    /// </summary>
    public void GetAchLeaderboard()
    {
        if (!obteniendoLB)
        {
            obteniendoLB = true;
            achLBGO.SetActive(true);
            SendAchLeaderboardStats();
        }
    }
    /// <summary>
    /// Leaderboard positions start at 0, so 1 is added for display. The first three places get
    /// colour tags. Each row uses left-aligned padded columns of width 3 and 20 for the rank and
    /// name, and the points column is 5 wide in the coloured rows and 3 wide in the rest.
    /// </summary>
    void OnGetAchLeaderboard(GetLeaderboardResult result)
    {
        achLBList.text = "";
        foreach (var item in result.Leaderboard)
        {
            int n = item.Position + 1;

            switch (n)
            {
                case 1:
                    //GOLD
                    string text = string.Format("<color=#F9FF00>{0,-3}{1,-20}{2,-5}</color>\n", n + ".", item.DisplayName, bn.miles(item.StatValue) + "p");
                    achLBList.text += text;
                    break;
                case 2:
                    //SILVER
                    text = string.Format("<color=#BEBEBE>{0,-3}{1,-20}{2,-5}</color>\n", n + ".", item.DisplayName, bn.miles(item.StatValue) + "p");
                    achLBList.text += text;
                    break;
                case 3:
                    //BRONZE
                    text = string.Format("<color=#F6C17C>{0,-3}{1,-20}{2,-5}</color>\n", n + ".", item.DisplayName, bn.miles(item.StatValue) + "p");
                    achLBList.text += text;
                    break;
                default:
                    text = string.Format("{0,-3}{1,-20}{2,-3}\n", n + ".", item.DisplayName, bn.miles(item.StatValue) + "p");
                    achLBList.text += text;
                    break;
            }
        }
        
        obteniendoLB = false;
    }
    void OnErrorAchLeaderboard(PlayFabError error)
    {
        // The flag is cleared on a failed fetch as well, so the button works again after an error.
        m.ShowNotification("Error accessing the Leaderboard", false, false);
        obteniendoLB = false;
    }
    public void CloseAchLeaderboard()
    {
        achLBGO.SetActive(false);
    }

    /// <summary>
    /// When SEND_HIGHSCORES is false the uploaded value is 0, not the real point total. The
    /// statistic name here must match the one GetAchLB reads. The board is fetched only after a
    /// successful upload.
    /// </summary>
    void SendAchLeaderboardStats()
    {
        int playerStat = 0;
        if (m.GameDataList[0].SEND_HIGHSCORES)
        {
            playerStat = GetTotalPoints();
        }
        var requestA = new UpdatePlayerStatisticsRequest
        {
            Statistics = new List<StatisticUpdate>
            { 
                new StatisticUpdate { StatisticName = "Achievements", Value = playerStat },
            }

        };
        PlayFabClientAPI.UpdatePlayerStatistics(requestA,
            result =>
            {
                GetAchLB();
            },
            error =>
            {
                m.ShowNotification("Error sending your stats", false, false);
                Debug.Log(error.ErrorMessage + "\n" + error.ErrorDetails);
                obteniendoLB = false;
            });
    }
    /// <summary>
    /// Requests the top 100 entries starting from position 0 of the same "Achievements" statistic
    /// the upload writes.
    /// </summary>
    void GetAchLB()
    {
        var request = new GetLeaderboardRequest
        {
            StartPosition = 0,
            StatisticName = "Achievements",
            MaxResultsCount = 100
        };
        PlayFabClientAPI.GetLeaderboard(request, OnGetAchLeaderboard, OnErrorAchLeaderboard);
    }
    //AchLeaderboard END

    //Steam
    public void SendSteamStats()
    {
        // Each counter is cast to int before being set. StoreStats at the end commits all the
        // values set in this call.
        SteamUserStats.SetStat("overcharges", (int)m.GameDataList[0].TOTAL_KILLS);
        SteamUserStats.SetStat("leaders", (int)m.GameDataList[0].PRES_LEADER);   
        SteamUserStats.SetStat("splus", (int)tun.sPlusPlusRanks + (int)tun.sPlusRanks);
        SteamUserStats.SetStat("pins",(int)GetColPins());
        SteamUserStats.SetStat("tunes", (int)GetTotalTuned());
        SteamUserStats.SetStat("slimes", m.GameDataList[0].SLIMES);
        SteamUserStats.SetStat("playtime", m.GameDataList[0].PLAYED_TIME);
        SteamUserStats.StoreStats();
    }
    /// <summary>
    /// Filled once in Awake with the Steam achievement names.
    /// </summary>
    List<string> SteamAchStrings = new List<string>();
    void AddSteamAch()
    {
        Utilities.AddMany(SteamAchStrings, new string[] { "over1", "over2", "over3", "over4", "over5", "leader1", "leader2", "leader3", "pins1", "pins2", "pins3", "tune1", "tune2", "tune3", "tune4", "splus1", "splus2", "splus3", "splus4", "splus5", "slime1", "slime2", "slime3", "play1", "play2", "play3", "play4", "play5", "stream", "tutorial", "tower", "coupon", "arks", "alch1", "omega" });
    }
    /// <summary>
    /// Sets a Steam achievement for each local condition that holds. "omega" requires all three
    /// prestige entries 211, 216 and 217 to have COMPRADO equal to 1, the same test as the
    /// FUSIONATOR progress.
    /// </summary>
    public void SendSteamAchievements()
    {
        if (m.GameDataList[0].TOWER_UNLOCKED)
        {
            SteamUserStats.SetAchievement("tower");
        }
        if (BOOL_ACH["COUPONER"])
        {
            SteamUserStats.SetAchievement("coupon");
        }
        if (BOOL_ACH["GOOLGER"])
        {
            SteamUserStats.SetAchievement("arks");
        }
        if (m.didAlchemy)
        {
            SteamUserStats.SetAchievement("alch1");
        }
        int n = 0;
        if (sdb.PrestigeSaveList[211].COMPRADO == 1)
        {
            n++;
        }
        if (sdb.PrestigeSaveList[216].COMPRADO == 1)
        {
            n++;
        }
        if (sdb.PrestigeSaveList[217].COMPRADO == 1)
        {
            n++;
        }
        if (n == 3)
        {
            SteamUserStats.SetAchievement("omega");
        }
    }
    //UTILITIES END
}
