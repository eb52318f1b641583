/*
 * Manages the 63 trophy boosts: their unlocked flags, one UI tile per trophy, the bonus
 * multipliers derived from the flags, and the random rolls that unlock them. Awake defines the
 * trophies. BoolBoostManager restores the flags from GameDataList[0].BOOL_BOOSTS and then calls
 * CreateTrophies, which builds each tile inside a container chosen by the trophy's CHANCE tier.
 * RollTrop draws once per tier from pools of still-locked trophies. A hit goes through
 * UpdateUnlocked, which sets the flag, recomputes bonuses, progress and odds text, writes the flag
 * string back and saves. Trophies are addressed by IMG, which equals list position plus one, so
 * the order built in Awake must be kept.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using System.Linq;

public class Trophies : MonoBehaviour
{
    Main main;
    StaticDataBase sdb;
    BigNumbers bn;
    SpawnBalls spawn;
    PlayFabConnect play;
    SaveLoad sl;

    /// <summary>
    /// Master list in IMG order: index plus one is each trophy's IMG, and this order defines the
    /// BOOL_BOOSTS flag string.
    /// </summary>
    public List<Trofeos> trophyList = new List<Trofeos>();
    public GameObject trophyPrefab;
    public GameObject globalContainer;
    public GameObject rareContainer;
    public GameObject epicContainer;
    public GameObject uniqueContainer;
    public GameObject legendaryContainer;
    public GameObject relicContainer;
    public GameObject mythicalContainer;
    public GameObject primalContainer;
    public Sprite[] trophiesImg;
    public Text bonusInfo, progressInfo;
    /// <summary>
    /// Count of unlocked trophies, refreshed only by UpdateProgressText. Each unlocked trophy
    /// shrinks every tier's odds denominator by 1%, so UpdateProgressText must run before the odds
    /// are rolled or shown.
    /// </summary>
    double tUnlocked;
    public bool isDay = true;
    /// <summary>
    /// Integer boosts that UpdateBonuses resets to 0, or for bonusExtraChikara to 1, and then sets
    /// from the unlocked trophies.
    /// </summary>
    public int bonusExtraTune = 0;
    public int bonuseExtraFuse = 0;
    public int bonuseExtraKill = 0;
    public int bonusExtraPins = 0;
    public int extraTrophyKills = 0;
    public int bonusExtaLeaders = 0;
    public int bonusExtraCollect = 0;
    public int bonusExtraLevels = 0;
    public int bonusExtraCraft = 0;
    public Text trophiesSummaryText, rareT, epT, uniqT, legT, relT, mytT, primT;
    /// <summary>
    /// Multipliers read by other systems, where 1 means no effect. UpdateBonuses resets each one to
    /// its default before applying the unlocked trophies.
    /// </summary>
    public double bonusToweMatDropAm = 1, bonusCellsEffi = 1, bonusCraftCost = 1, bonusEnemyHP = 1, bonusEnemyHPboss = 1, bonusCellsCap = 1, bonusEnemyCD = 1;
    public double bonusSeasonCost = 1, bonusExtraCell = 1, bonusExtraDismantle = 1, bonusExtra777 = 1, bonusExtraTowerStats = 1;
    public int bonusExtraChikara = 1;
    public GameObject summaryGO;
    /// <summary>
    /// Odds denominators per tier, indexed from 0 for rare to 6 for primal, matching the CHANCE
    /// values set in Awake. Before bonuses, a roll succeeds about once in this many tries.
    /// </summary>
    float[] trophyChances = new float[] { 250000, 500000, 1000000, 2000000, 5000000, 10000000, 1000000000 };

    /// <summary>
    /// Much smaller denominators that randomTrophy uses instead of trophyChances when play.isTest
    /// is true.
    /// </summary>
    float[] trophyChances2 = new float[] { 100, 200, 300, 400, 500, 600, 1000 }; //TEST

    public float bonusTrophyChance = 1;
    public float bonusExtraTowerStatsSpeed = 1;
    /// <summary>
    /// Locked trophies grouped by tier. UpdateLists rebuilds them and randomTrophy draws from them,
    /// so an unlocked trophy is never drawn again.
    /// </summary>
    List<Trofeos> rareList = new List<Trofeos>();
    List<Trofeos> epicList = new List<Trofeos>();
    List<Trofeos> uniqueList = new List<Trofeos>();
    List<Trofeos> legendaryList = new List<Trofeos>();
    List<Trofeos> relicList = new List<Trofeos>();
    List<Trofeos> mythicalList = new List<Trofeos>();
    List<Trofeos> primalList = new List<Trofeos>();

    double[] trophyChancesDouble = new double[] { 250000, 500000, 1000000, 2000000, 5000000, 10000000, 1000000000 };
    /// <summary>
    /// Double counterpart of bonusTrophyChance, used by UpdateTrophyRateText.
    /// </summary>
    public double bonusTrophyChanceDouble = 1;

    void Awake()
    {
        // All dependencies live on one scene object named "Scripts", which must exist when Awake
        // runs.
        GameObject scripts= GameObject.Find("Scripts");

        main = scripts.GetComponent<Main>();
        sdb = scripts.GetComponent<StaticDataBase>();
        bn = scripts.GetComponent<BigNumbers>();
        spawn = scripts.GetComponent<SpawnBalls>();
        play = scripts.GetComponent<PlayFabConnect>();
        sl = scripts.GetComponent<SaveLoad>();

        // Each entry's IMG equals its position plus one, which CheckBonus, CheatToggle,
        // UpdateUnlocked and the trophiesImg lookup rely on. CHANCE must be one of the seven
        // trophyChances values; otherwise the trophy is left out of the tier pools and
        // UpdateUnlocked cannot find its tile.
        trophyList.Add(new Trofeos(1, "Red Gem", "Red Pins have (cooldown/10)% chance to find Crysblood on hitting an enemy", 250000, false));
        trophyList.Add(new Trofeos(2, "Blue Gem", "Blue Pins have (cooldown/10)% chance to find Crysblood on hitting an enemy", 250000, false));
        trophyList.Add(new Trofeos(3, "Green Gem", "Green Pins have (cooldown/10)% chance to find Crysblood on hitting an enemy", 250000, false));
        trophyList.Add(new Trofeos(4, "Yellow Gem", "Yellow Pins have (cooldown/10)% chance to find Crysblood on hitting an enemy", 250000, false));
        trophyList.Add(new Trofeos(5, "Purple Gem", "Purple Pins have (cooldown/10)% chance to find Crysblood on hitting an enemy", 250000, false));

        trophyList.Add(new Trofeos(6, "White Pearl", "All Pins have (cooldown/100)% chance to find Stardust on hitting an enemy", 500000, false));

        trophyList.Add(new Trofeos(7, "BoB's Lollipop", "Tower material drop amount +20%", 250000, false));
        trophyList.Add(new Trofeos(8, "O'Conner's Keys", "Each tune count as one more for season points", 500000, false));
        trophyList.Add(new Trofeos(9, "Toretto's Keys", "Tuning minimum Rank=C", 2000000, false));
        trophyList.Add(new Trofeos(10, "Broken Counter", "Autofuse count as one more for season points", 1000000, false));

        trophyList.Add(new Trofeos(11, "Ralvik's Apple", "Cells Efficiency +2%", 250000, false));
        trophyList.Add(new Trofeos(12, "Tovan's Taco", "Cells Efficiency +2%", 250000, false));
        trophyList.Add(new Trofeos(13, "Brimlow's Tornado", "Cells Efficiency +2%", 250000, false));
        trophyList.Add(new Trofeos(14, "Zanth's Cueball", "Cells Efficiency +2%", 250000, false));
        trophyList.Add(new Trofeos(15, "Quorren's Top Hat", "Cells Efficiency +2%", 250000, false));
        trophyList.Add(new Trofeos(16, "Ispen's Soul Dragon", "Cells Efficiency +2%", 250000, false));
        trophyList.Add(new Trofeos(17, "Marvu's Lucky Card", "Cells Efficiency +2%", 250000, false));
        trophyList.Add(new Trofeos(18, "Dolric's Methanol Liquor", "Cells Efficiency +2%", 250000, false));
        trophyList.Add(new Trofeos(19, "Fennick's Marbleking", "Cells Efficiency +2%", 250000, false));

        trophyList.Add(new Trofeos(20, "Golden Mirror", "Overcharged enemies count as one more for season points", 500000, false));
        trophyList.Add(new Trofeos(21, "Unicorn Horn", "Crafting cost -20%", 1000000, false));
        trophyList.Add(new Trofeos(22, "Moon Candle", "Improves dropped items roll by 5% during night (server time)", 5000000, false));
        trophyList.Add(new Trofeos(23, "Sun Stone", "Improves dropped items roll by 5% during day (server time)", 5000000, false));
        trophyList.Add(new Trofeos(24, "Rusted Lock", "Adds 1 to the d100 tuning dice result for each locked stat", 10000000, false));
        trophyList.Add(new Trofeos(25, "Toothless Skull", "Non Leaders enemies HP -20%", 1000000, false));
        trophyList.Add(new Trofeos(26, "Triple Cherry", "Leaders HP -20%", 500000, false));
        trophyList.Add(new Trofeos(27, "The Red Pill", "Trophies drop 10% more often", 1000000, false));
        trophyList.Add(new Trofeos(28, "The Blue Pill", "Trophies drop 20% more often", 2000000, false));
        trophyList.Add(new Trofeos(29, "Short Wick Bomb", "Auto Fuse Speed x1.5", 10000000, false));

        trophyList.Add(new Trofeos(30, "Multi Cable", "Doubles base maximum cells cap", 10000000, false));
        trophyList.Add(new Trofeos(31, "Inverted Mouse", "Season Upgrades cost -10%", 500000, false));
        trophyList.Add(new Trofeos(32, "Monkey Barrel", "Tower enemy kills count as 2 extra kills", 1000000, false));
        trophyList.Add(new Trofeos(33, "Wac Cola", "Leaders kills count as one more for season points", 500000, false));
        trophyList.Add(new Trofeos(34, "Wac Fries", "Autocollect count as one more for season points", 500000, false));
        trophyList.Add(new Trofeos(35, "Wac Burger", "Pin Levels count as one more for season points", 500000, false));
        trophyList.Add(new Trofeos(36, "Single Leaf Clover", "10% Chance autocollect do not consume charges", 250000, false));
        trophyList.Add(new Trofeos(37, "Inverted Hammer", "Crafts count as one more for season points", 5000000, false));
        trophyList.Add(new Trofeos(38, "Raw Meat", "1% Chance to add autocollect charge on enemy kill", 500000, false));
        trophyList.Add(new Trofeos(39, "Water Drop Echo", "On Critical Charge 10% chance to attack again. Can chain more attacks.", 2000000, false));

        trophyList.Add(new Trofeos(40, "Power Crystal", "10% Chance to double Chikara after overcharge.", 500000, false));
        trophyList.Add(new Trofeos(41, "Golden Sextant", "Add 1 bonus quality to all expeditions", 2000000, false));
        trophyList.Add(new Trofeos(42, "Surgeon BoB", "Pins recover x2 HP while resting", 1000000, false));
        trophyList.Add(new Trofeos(43, "Divine Intervention", "Pins have a 5% chance to fully heal instead of dying", 1000000, false));
        trophyList.Add(new Trofeos(44, "Magnet Rod", "Increase Tower material drops below 1% chance to 1% chance", 5000000, false));
        trophyList.Add(new Trofeos(45, "Dev's AR Cat", "Libra and Spoil bonuses stay at their maximum value", 10000000, false));
        trophyList.Add(new Trofeos(46, "Rotten Cheese", "All enemies cooldown +20%", 5000000, false));
        trophyList.Add(new Trofeos(47, "Red Cactus", "New floors enemy HP/DMG/SPD 10% weaker", 5000000, false));
        trophyList.Add(new Trofeos(48, "Overclocked Factory", "Exp x2 when 20+ machines have the same amount of cells and there aren't any other machines with a higher amount of cells", 10000000, false));
        trophyList.Add(new Trofeos(49, "Extra Extra Cells", "Extra Cells count 3 times for maximum cells", 2000000, false));

        trophyList.Add(new Trofeos(50, "BoB's S Belt","Maximum Pins storage +5", 250000, false));
        trophyList.Add(new Trofeos(51, "BoB's M Belt", "Maximum Pins storage +15", 1000000, false));
        trophyList.Add(new Trofeos(52, "BoB's L Belt", "Maximum Pins storage +30", 5000000, false));

        trophyList.Add(new Trofeos(53, "RCap Replicator", "RCap has a 25% chance to not be consumed on kill", 1000000, false));
        trophyList.Add(new Trofeos(54, "Chikara Capacitor", "Get x2 more Chikara", 2000000, false));
        trophyList.Add(new Trofeos(55, "Angelic Guide", "Minimum 1 floor star in each category", 5000000, false));
        trophyList.Add(new Trofeos(56, "Demonic Guide", "Chance for 5 floor stars in each category x2", 10000000, false));

        trophyList.Add(new Trofeos(57, "Lucky 7", "Special drop rate +7.77% (multiplicative)", 5000000, false));
        trophyList.Add(new Trofeos(58, "Wireless Charger", "Normal enemies spawn 20% charged", 1000000, false));
        trophyList.Add(new Trofeos(59, "Vengeful Spirit", "Pins cooldown -0.5s when get hit", 1000000, false));
        trophyList.Add(new Trofeos(60, "Garbage", "Dismantle rewards +10% (souls, formation points, cells, extra cells, and key fragments)", 2000000, false));

        // The three primal entries use the 1000000000 tier, and UpdateProgressText counts each one
        // as 10 points.
        trophyList.Add(new Trofeos(61, "Primal 1", "Does nothing. Show how lucky you are!", 1000000000, false));
        trophyList.Add(new Trofeos(62, "Primal 2", "Does nothing. Show how lucky you are!", 1000000000, false));
        trophyList.Add(new Trofeos(63, "Primal 3", "Does nothing. Show how lucky you are!", 1000000000, false));

    }

    /// <summary>
    /// Runs after Awake, so bn is already set when UpdateProgressText uses it. Tiles are not built
    /// here; they are built later when BoolBoostManager calls CreateTrophies.
    /// </summary>
    private void Start()
    {

        bonusInfo.text = "";
        UpdateProgressText();
        HideSummary();
    }

    /// <summary>
    /// Instantiates one tile per trophy, and each call adds a whole new set. Tiles start under
    /// rareContainer and are then moved by tier. Each tile is named after its trophy's NAME, which
    /// UpdateUnlocked uses to find it.
    /// </summary>
    public void CreateTrophies()
    {
        foreach (Trofeos t in trophyList)
        {
            GameObject spawnin = Instantiate(trophyPrefab, rareContainer.transform, false);
            spawnin.name = t.NAME;

            // Exact float match on the tier value. 250000 needs no move because the tile was
            // created under rareContainer.
            switch (t.CHANCE)
            {
                case 250000:
                    break;
                case 500000:
                    spawnin.transform.SetParent(epicContainer.transform, false);
                    break;
                case 1000000:
                    spawnin.transform.SetParent(uniqueContainer.transform, false);
                    break;
                case 2000000:
                    spawnin.transform.SetParent(legendaryContainer.transform, false);
                    break;
                case 5000000:
                    spawnin.transform.SetParent(relicContainer.transform, false);
                    break;
                case 10000000:
                    spawnin.transform.SetParent(mythicalContainer.transform, false);
                    break;
                case 1000000000:
                    spawnin.transform.SetParent(primalContainer.transform, false);
                    break;

            }

            // The prefab must have the icon at child 1, the unlocked animation at child 2 and the
            // name label at child 3.
            Image img = spawnin.transform.GetChild(1).GetComponent<Image>();
            // IMG is 1-based, so IMG 1 uses trophiesImg[0]. The array needs at least as many
            // sprites as the highest IMG.
            img.sprite = trophiesImg[t.IMG - 1];

            GameObject anim = spawnin.transform.GetChild(2).gameObject;

            spawnin.transform.GetChild(3).GetComponent<Text>().text = t.NAME;

            // A locked trophy shows a faded icon at 25% alpha and its animation is hidden.
            if (!t.UNLOCKED)
            {
                img.color = new Color(1f, 1f, 1f, 0.25f);
                anim.SetActive(false);
            }


            Button aButton = spawnin.AddComponent<Button>();

            // force the button to never highlight itself:
            aButton.transition = Selectable.Transition.None;

            // The foreach variable is captured fresh on each iteration, so each button passes its
            // own trophy's IMG, icon and animation.
            aButton.onClick.AddListener(delegate {
                CheatToggle(t.IMG, img, anim);
            });
        }

        // Bonuses and tUnlocked must be computed before the odds text, which reads
        // bonusTrophyChanceDouble and tUnlocked. UpdateLists then fills the roll pools.
        UpdateBonuses();
        UpdateProgressText();
        UpdateTrophyRateText();
        UpdateLists();
    }

    /// <summary>
    /// Counts unlocked trophies into tUnlocked and sums points by tier: 1, 2, 3, 4, 5, 6 and 10
    /// points from rare to primal.
    /// </summary>
    void UpdateProgressText()
    {
        tUnlocked = 0;
        double totalPoints = 0;
        trophyList.ForEach(delegate (Trofeos x) {
            if (x.UNLOCKED)
            {
                tUnlocked++;

                switch (x.CHANCE)
                {
                    case 250000:
                        totalPoints++;
                        break;
                    case 500000:
                        totalPoints += 2;
                        break;
                    case 1000000:
                        totalPoints += 3;
                        break;
                    case 2000000:
                        totalPoints += 4;
                        break;
                    case 5000000:
                        totalPoints += 5;
                        break;
                    case 10000000:
                        totalPoints += 6;
                        break;
                    case 1000000000:
                        totalPoints += 10;
                        break;
                }
            }
        });
        // Example: with Red Gem (1p) and Toretto's Keys (4p) unlocked out of 63, the text shows
        // 2/63, then 200/63 ≈ 3.17 formatted by bn.Double2dec, then 5p.
        progressInfo.text = tUnlocked.ToString() + "/" + trophyList.Count.ToString() + " | " + bn.Double2dec((tUnlocked * 100) / trophyList.Count) + "% | " + totalPoints + "p";
    }

    /// <summary>
    /// Always shows the clicked trophy's name and bonus. Only when play.isTest is set does it also
    /// flip the unlocked flag and refresh what depends on it. Unlike UpdateUnlocked, it calls
    /// neither sl.SaveData nor UpdateLists.
    /// </summary>
    void CheatToggle(int i, Image img, GameObject anim)
    {
        Trofeos t = trophyList[i - 1];
        bonusInfo.text = "[ " + t.NAME + " ] " + t.BONUS;
        if (play.isTest)
        {
            t.UNLOCKED = !t.UNLOCKED;
            if (t.UNLOCKED)
            {
                img.color = new Color(1f, 1f, 1f, 1f);
                anim.SetActive(true);
            }
            else
            {
                img.color = new Color(1f, 1f, 1f, 0.2f);
                anim.SetActive(false);
            }

            // Same refresh order as UpdateUnlocked: bonuses and tUnlocked are updated before the
            // odds text that reads both.
            UpdateBonuses();
            UpdateProgressText();
            spawn.UpdateMaxPins();
            UpdateTrophyRateText();
            BuildBoolBoostString();
        }
    }

    /// <summary>
    /// Recomputes every boost from scratch: all fields go back to their defaults, then each
    /// unlocked trophy sets or adds its value. The reset is what keeps repeated calls from stacking
    /// the += fields. Trophies with no branch here leave every field at its default.
    /// </summary>
    public void UpdateBonuses()
    {
        //set all to default
        bonusCellsEffi = 1;
        bonusToweMatDropAm = 1;
        bonusExtraTune = 0;
        bonuseExtraFuse = 0;
        bonuseExtraKill = 0;
        bonusCraftCost = 1;
        bonusEnemyHP = 1;
        bonusEnemyHPboss = 1;
        bonusExtraPins = 0;
        bonusEnemyCD = 1;
        bonusCellsCap = 1;
        bonusSeasonCost = 1;
        extraTrophyKills = 0;
        bonusExtaLeaders = 0;
        bonusExtraCollect = 0;
        bonusExtraLevels = 0;
        bonusExtraCraft = 0;
        bonusExtraChikara = 1;
        bonusExtraCell = 1;
        bonusTrophyChance = 1;
        bonusTrophyChanceDouble = 1;
        bonusExtraDismantle = 1;
        bonusExtra777 = 1;
        bonusExtraTowerStats = 1;
        bonusExtraTowerStatsSpeed = 1;

        if(CheckBonus(7))
        {
            bonusToweMatDropAm = 1.2;
        }
        if(CheckBonus(8))
        {
            bonusExtraTune = 1;
        }
        if(CheckBonus(10))
        {
            bonuseExtraFuse = 1;
        }

        if (CheckBonus(11))
        {
            // Trophies 11 to 19 stack additively, so all nine together give 1 + 9 × 0.02 = 1.18.
            bonusCellsEffi += 0.02;
        }
        if (CheckBonus(12))
        {
            bonusCellsEffi += 0.02;
        }
        if (CheckBonus(13))
        {
            bonusCellsEffi += 0.02;
        }
        if (CheckBonus(14))
        {
            bonusCellsEffi += 0.02;
        }
        if (CheckBonus(15))
        {
            bonusCellsEffi += 0.02;
        }
        if (CheckBonus(16))
        {
            bonusCellsEffi += 0.02;
        }
        if (CheckBonus(17))
        {
            bonusCellsEffi += 0.02;
        }
        if (CheckBonus(18))
        {
            bonusCellsEffi += 0.02;
        }
        if (CheckBonus(19))
        {
            bonusCellsEffi += 0.02;
        }

        if (CheckBonus(20))
        {
            bonuseExtraKill = 1;
        }
        if (CheckBonus(21))
        {
            bonusCraftCost = 0.8;
        }

        if (CheckBonus(25))
        {
            bonusEnemyHP = 0.8;
        }
        if (CheckBonus(26))
        {
            bonusEnemyHPboss = 0.8;
        }
        if (CheckBonus(27))
        {
            // The pills lower the odds denominator rather than raise a chance. With both pills the
            // factor is 1 − 0.1 − 0.2 = 0.7, so 250000 becomes 175000 before the unlocked-count
            // discount.
            bonusTrophyChance += -0.1f;
            bonusTrophyChanceDouble += -0.1;
        }
        if (CheckBonus(28))
        {
            bonusTrophyChance += -0.2f;
            bonusTrophyChanceDouble += -0.2;
        }

        if (CheckBonus(30))
        {
            bonusCellsCap = 2;
        }
        if (CheckBonus(31))
        {
            bonusSeasonCost = 0.9;
        }
        if (CheckBonus(32))
        {
            extraTrophyKills = 2;
        }
        if (CheckBonus(33))
        {
            bonusExtaLeaders = 1;
        }
        if (CheckBonus(34))
        {
            bonusExtraCollect = 1;
        }
        if (CheckBonus(35))
        {
            bonusExtraLevels = 1;
        }
        if (CheckBonus(37))
        {
            bonusExtraCraft = 1;
        }


        if (CheckBonus(46))
        {
            bonusEnemyCD = 1.2;
        }
        if (CheckBonus(47))
        {
            // Trophy 47 sets two values: 0.9 in bonusExtraTowerStats and 1.1 in
            // bonusExtraTowerStatsSpeed.
            bonusExtraTowerStats = 0.9;
            bonusExtraTowerStatsSpeed = 1.1f;
        }
        if (CheckBonus(49))
        {
            bonusExtraCell = 3;
        }

        if (CheckBonus(50))
        {
            // The three belts stack: 5 + 15 + 30 = 50 extra pins when all are unlocked.
            bonusExtraPins += 5;
        }
        if (CheckBonus(51))
        {
            bonusExtraPins += 15;
        }
        if (CheckBonus(52))
        {
            bonusExtraPins += 30;
        }

        if (CheckBonus(54))
        {
            bonusExtraChikara = 2;
        }

        if (CheckBonus(57))
        {
            bonusExtra777 = 1.0777;
        }
        if (CheckBonus(60))
        {
            bonusExtraDismantle = 1.1;
        }
    }

    /// <summary>
    /// i is the 1-based IMG and is read as trophyList[i - 1]. A value outside 1..Count throws
    /// ArgumentOutOfRangeException.
    /// </summary>
    public bool CheckBonus(int i)
    {
        if (trophyList[i-1].UNLOCKED)
            return true;
        else
            return false;
    }

    /// <summary>
    /// Rolls every tier once and independently, so one call can unlock up to seven trophies.
    /// Nothing happens until CraftsDataSaveList[58] has been completed at least once. The second
    /// argument selects the tier's entry in the odds arrays.
    /// </summary>
    internal void RollTrop()
    {
        if (sdb.CraftsDataSaveList[58].TIMES_COMPLETED_TOTAL>0)
        {
            randomTrophy(rareList, 0);
            randomTrophy(epicList, 1);
            randomTrophy(uniqueList, 2);
            randomTrophy(legendaryList, 3);
            randomTrophy(relicList, 4);
            randomTrophy(mythicalList, 5);
            randomTrophy(primalList, 6);
        }

    }

    /// <summary>
    /// A tier with an empty locked pool is skipped. The roll is uniform over [0, denominator] and
    /// succeeds when it lands at or below 1, so the chance is about 1 in the denominator.
    /// </summary>
    void randomTrophy(List<Trofeos> l, int i)
    {
        if (l.Count > 0)
        {
            float prob;

            if (play.isTest)
            {
                prob = UnityEngine.Random.Range(0, trophyChances2[i] * bonusTrophyChance * (1-((float)(tUnlocked / 100))));
            }
            else
            {
                // Example: rare tier, no pills, 10 trophies unlocked gives 250000 × 1 × (1 −
                // 10/100) = 225000, so about 1 in 225000. tUnlocked is a double, so tUnlocked /
                // 100 is not integer division.
                prob = UnityEngine.Random.Range(0, trophyChances[i] * bonusTrophyChance * (1-((float)(tUnlocked / 100))));
            }

            if (prob <= 1)
            {
                // The int overload of Range excludes l.Count, so rand is always a valid index. The
                // chosen trophy is then matched in trophyList by NAME to get its IMG; the names
                // set in Awake are all distinct.
                int rand = UnityEngine.Random.Range(0, l.Count);
                foreach (Trofeos t in trophyList)
                {
                    if (t.NAME == l[rand].NAME)
                    {
                        UpdateUnlocked(t.IMG);
                        main.ShowNotification("You got the " + t.NAME + " boost!", true, true);
                        return;
                    }
                }
            }
        }
    }
    /// <summary>
    /// Unlocks trophy IMG i only if its tile exists under its tier container, so CreateTrophies
    /// must have run first; if no tile matches, the flag stays as it was. A match refreshes the
    /// icon, animation, bonuses, progress, bonus text, pin cap, odds text and flag string, then
    /// saves and rebuilds the pools. Calling it on an already unlocked trophy repeats all of these
    /// steps.
    /// </summary>
    public void UpdateUnlocked(int i)
    {
        Transform x = null;
        switch (trophyList[i - 1].CHANCE)
        {
            case 250000:
                x = rareContainer.transform;
                break;
            case 500000:
                x = epicContainer.transform;
                break;
            case 1000000:
                x = uniqueContainer.transform;
                break;
            case 2000000:
                x = legendaryContainer.transform;
                break;
            case 5000000:
                x = relicContainer.transform;
                break;
            case 10000000:
                x = mythicalContainer.transform;
                break;
            case 1000000000:
                x = primalContainer.transform;
                break;
        }

        if (x != null)
        {
            foreach (Transform atrophy in x)
            {
                if (atrophy.name == trophyList[i - 1].NAME)
                {
                    Trofeos t = trophyList[i - 1];
                    t.UNLOCKED = true;

                    atrophy.transform.GetChild(1).GetComponent<Image>().color = new Color(1f, 1f, 1f, 1f);
                    atrophy.transform.GetChild(2).gameObject.SetActive(true);

                    UpdateBonuses();
                    UpdateProgressText();
                    bonusInfo.text = "[ " + t.NAME + " ] " + t.BONUS;
                    spawn.UpdateMaxPins();
                    UpdateTrophyRateText();
                    BuildBoolBoostString();

                    // BuildBoolBoostString runs first, so GameDataList[0].BOOL_BOOSTS already
                    // holds the new flag when SaveData is called.
                    sl.SaveData();
                    // Rebuilding the pools drops this trophy from its tier pool, so later rolls
                    // cannot pick it.
                    UpdateLists();

                    return;
                }
            }
        }
    }

    /// <summary>
    /// Refills the seven tier pools with locked trophies only. A trophy whose CHANCE matches no
    /// tier goes into none of them.
    /// </summary>
    void UpdateLists() {


        rareList.Clear();
        epicList.Clear();
        uniqueList.Clear();
        legendaryList.Clear();
        relicList.Clear();
        mythicalList.Clear();
        primalList.Clear();

        foreach (Trofeos t in trophyList)
        {
            if (!t.UNLOCKED)
            {
                switch (t.CHANCE)
                {
                    case 250000:
                        rareList.Add(t);
                        break;
                    case 500000:
                        epicList.Add(t);
                        break;
                    case 1000000:
                        uniqueList.Add(t);
                        break;
                    case 2000000:
                        legendaryList.Add(t);
                        break;
                    case 5000000:
                        relicList.Add(t);
                        break;
                    case 10000000:
                        mythicalList.Add(t);
                        break;
                    case 1000000000:
                        primalList.Add(t);
                        break;
                }
            }
        }

    }

    /// <summary>
    /// Builds the rich-text summary. The first pass totals the grouped trophies: cells efficiency
    /// 11–19 at +2% each, pin belts 50–52 at 5, 15 and 30, and pills 27–28 at 10% and 20%.
    /// </summary>
    public void UpdateSummary()
    {
        trophiesSummaryText.text = "<color=#7EFF7E>[ ACTIVE BOOSTS ]</color>\n\n";

        int cEff = 0;
        int pins = 0;
        int dropr = 0;

        foreach (Trofeos t in trophyList)
        {
            if (t.UNLOCKED)
            {
                if (t.IMG >= 11 && t.IMG <= 19)
                {
                    cEff += 2;
                }
                else if (t.IMG >= 50 && t.IMG <= 52)
                {
                    switch (t.IMG)
                    {
                        case 50:
                            pins += 5;
                            break;
                        case 51:
                            pins += 15;
                            break;
                        case 52:
                            pins += 30;
                            break;
                    }
                }
                else if (t.IMG >= 27 && t.IMG <= 28)
                {
                    switch (t.IMG)
                    {
                        case 27:
                            dropr += 10;
                            break;
                        case 28:
                            dropr += 20;
                            break;
                    }
                }
            }

        }

        // The second pass prints each group as one line, at the position of the group's first
        // unlocked member, and prints every other unlocked trophy's own BONUS line. Example: with
        // 11, 12 and 15 unlocked, the summary shows a single line reading Cells Efficiency +6%.
        bool cEffShown = false;
        bool pinsShown = false;
        bool droprShown = false;

        foreach (Trofeos t in trophyList)
        {
            if (t.UNLOCKED)
            {
                if (t.IMG >= 11 && t.IMG <= 19)
                {
                    if (!cEffShown && cEff > 0)
                    {
                        trophiesSummaryText.text += "<color=#7EFF7E>Cells Efficiency +" + cEff.ToString() + "%</color>\n";
                        cEffShown = true;
                    }
                }
                else if (t.IMG >= 50 && t.IMG <= 52)
                {
                    if (!pinsShown && pins > 0)
                    {
                        trophiesSummaryText.text += "<color=#7EFF7E>Maximum Pins storage +" + pins.ToString() + "</color>\n";
                        pinsShown = true;
                    }
                }
                else if (t.IMG >= 27 && t.IMG <= 28)
                {
                    if (!droprShown && dropr > 0)
                    {
                        trophiesSummaryText.text += "<color=#7EFF7E>Trophies drop +" + dropr.ToString() + "% more often</color>\n";
                        droprShown = true;
                    }
                }
                else
                {
                    trophiesSummaryText.text += "<color=#7EFF7E>" + t.BONUS + "</color>\n";
                }
            }
        }

        //inactive boosts
        trophiesSummaryText.text += "\n\n\n<color=#FF7E7E>[ INACTIVE BOOSTS ]</color>\n\n";

        // Locked trophies are listed one by one with their own text, with no grouping.
        foreach (Trofeos t in trophyList)
        {
            if (!t.UNLOCKED)
            {
                trophiesSummaryText.text += "<color=#FF7E7E>" + t.BONUS + "</color>\n";
            }
        }
    }

    /// <summary>
    /// Rebuilds the text on every open so it reflects the current flags.
    /// </summary>
    public void ShowSummary()
    {
        UpdateSummary();
        summaryGO.SetActive(true);
    }

    public void HideSummary()
    {
        summaryGO.SetActive(false);
    }

    /// <summary>
    /// Shows the one-in-N odds per tier using the same formula as randomTrophy. It always uses
    /// trophyChances, even when play.isTest is set. Example: both pills and 10 unlocked give 250000
    /// × 0.7 × 0.9 = 157500 for rare.
    /// </summary>
    public void UpdateTrophyRateText()
    {
        double trophyBonus = bonusTrophyChanceDouble * (1 - (tUnlocked / 100));

        rareT.text = "(1p) 1 : " + bn.miles(trophyChances[0] * trophyBonus);
        epT.text = "(2p) 1 : " + bn.miles(trophyChances[1] * trophyBonus);
        uniqT.text = "(3p) 1 : " + bn.miles(trophyChances[2] * trophyBonus);
        legT.text = "(4p) 1 : " + bn.miles(trophyChances[3] * trophyBonus);
        relT.text = "(5p) 1 : " + bn.miles(trophyChances[4] * trophyBonus);
        mytT.text = "(6p) 1 : " + bn.miles(trophyChances[5] * trophyBonus);
        primT.text = "(10p) 1 : " + bn.miles(trophyChances[6] * trophyBonus);
    }

    /// <summary>
    /// Writes the flags in trophyList order, one '1' or '0' per trophy. For example, if only the
    /// first two are unlocked, the string is "11" followed by 61 zeros.
    /// </summary>
    public void BuildBoolBoostString()
    {
        string s = "";

        foreach (Trofeos t in trophyList)
        {
            s += t.UNLOCKED ? "1" : "0";
        }

        main.GameDataList[0].BOOL_BOOSTS = s;
    }

    /// <summary>
    /// Restores the flags from the saved string: character i goes to trophyList[i], converted with
    /// Utilities.StringToBool. An empty string leaves the locked defaults from Awake. It then calls
    /// CreateTrophies, so it should run only once, since each call instantiates a new set of tiles.
    /// </summary>
    public void BoolBoostManager() {

        string s = main.GameDataList[0].BOOL_BOOSTS;

        if (s != "")
        {
            char[] charArr = s.ToCharArray();

            for (int i = 0; i < charArr.Length; i++)
            {
                trophyList[i].UNLOCKED=Utilities.StringToBool(charArr[i].ToString());
            }
        }

        CreateTrophies();

    }

}
