/*
 * Drives the lab systems of a game past its tutorial: crafting chests, the Synth Lab machines and
 * dismantling, tuning rolls, trophies, the collection and recycling. It works through the command
 * host and checks both the state in StaticDataBase and Main and the text that the panels show.
 * Each test keeps err, a StringWriter handed to the new game, and most end by asserting it is
 * empty, so logged error text fails them. Restart reloads the save into a new game object, and
 * Refs fetches the components from it again. Tests that need persisted state call SaveAll,
 * SaveSome or the quit confirmation before restarting.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

// Reward chests, the Synth Lab, tuning, recycling, trophies and the collection, each played from
// a new game through the start.
public class LabJobsTests
{
    GameObject scripts;
    StaticDataBase sdb;
    Main m;
    /// <summary>
    /// Collects the error text of the game under test.
    /// </summary>
    StringWriter err;

    // A new game past the tutorial's chests: Alpha (1) and The Beginning (61) in the bag.
    void NewGame()
    {
        // A fresh writer per test keeps an earlier test's errors from carrying over.
        err = new StringWriter();
        scripts = TestGame.NewGamePastTutorial(err);
        Refs();
    }

    void Restart()
    {
        // Restart hands back a new scripts object, so Refs must run again or sdb and m would still
        // point into the old game.
        scripts = TestGame.Restart(3);
        Refs();
    }

    void Refs()
    {
        sdb = scripts.GetComponent<StaticDataBase>();
        m = scripts.GetComponent<Main>();
    }

    [Fact]
    public void CriticalCraftChestOpensAgainOnCloseAndHiddenCraftsAreClaimedAtOnce()
    {
        NewGame();
        CraftLogic craft = scripts.GetComponent<CraftLogic>();
        scripts.GetComponent<SpawnBalls>().SpawnBall(71, 0);
        // A 100% chance makes every completion critical. The 10 Grass pays for exactly two starts
        // of 5 each, one in each half of the test.
        craft.critChance = 100f;
        sdb.MaterialsList[1].CANTIDAD = 10;
        int alphas = sdb.NewPins[1].AM;

        GameHost.Execute("click CraftLogic/_craftContainer/1/Start");
        GameHost.Execute("wait 31");
        // Waiting 31 s passes the craft's 30 s. The panel opens on the closed chest, and the claim
        // reveals the reward and adds one Alpha.
        Assert.Contains("Chest  image=chestImg[0]", TestGame.Show("ChestPanel"));
        GameHost.Execute("call Chests.ClaimChest");
        Assert.Contains("RewardImg", TestGame.Show("ChestPanel"));
        Assert.Equal(alphas + 1, sdb.NewPins[1].AM);

        // Closing a critical craft's chest opens the same reward again.
        GameHost.Execute("call Chests.CloseChest");
        // The reopened chest uses a different image and the critical text, and claiming it adds
        // the second Alpha and the second PRES_CRAFT.
        Assert.Contains("Chest  image=chestImg[8]", TestGame.Show("ChestPanel"));
        Assert.Contains("Critical Craft!", TestGame.Show("Chests/encontradoText"));
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        Assert.Contains("(inactive)", TestGame.Show("ChestPanel"));
        Assert.Equal(alphas + 2, sdb.NewPins[1].AM);
        Assert.Equal(2, m.GameDataList[0].PRES_CRAFT);

        // With completed crafts hidden, both chests are claimed without the panel.
        GameHost.Execute("call CraftLogic.ToggleShowCompletedCrafts");
        GameHost.Execute("click CraftLogic/_craftContainer/1/Start");
        GameHost.Execute("wait 31");
        Assert.Contains("(inactive)", TestGame.Show("ChestPanel"));
        Assert.Equal(alphas + 4, sdb.NewPins[1].AM);
        Assert.Equal(301, scripts.GetComponent<Chests>().chestID);
        Assert.Equal("", err.ToString());
    }

    [Fact]
    public void SynthLabDismantlesPinsForCellsAndMachinesLevelPinsOnlineAndOffline()
    {
        NewGame();
        SpawnBalls spawn = scripts.GetComponent<SpawnBalls>();
        spawn.SpawnBall(2, 0);
        spawn.SpawnBall(3, 0);

        // Opening the lab shows the machines of the pins got since the load and lists them to dismantle.
        GameHost.Execute("call ButtonsFunctions.ShowSynth");
        string lab = TestGame.Show("SynthLogic/_containerDismantle");
        // Only Beta and Gamma are listed. Alpha is absent, which matches the comment above this
        // step: only pins gained since the load are offered.
        Assert.Contains("Beta\\nDismantle for 10 Cells", lab);
        Assert.Contains("Gamma\\nDismantle for 15 Cells", lab);
        Assert.DoesNotContain("Alpha", lab);
        Assert.DoesNotContain("(inactive)", TestGame.Show("SynthLab/SacrificePanel/MachinesPanel/Mask/Machines/3"));

        // Dismantling Gamma gives its 15 Cells, drops its count to 0, records one recycle and
        // removes it from the board.
        GameHost.Execute("click SynthLogic/_containerDismantle/3");
        Assert.Equal(15, m.GameDataList[0].TOTAL_CELLS);
        Assert.Equal(0, sdb.NewPins[3].AM);
        Assert.Equal(1, sdb.OwnedPinsStatsList[3].RECYCLED);
        Assert.DoesNotContain("Pin_3", TestGame.Show("Tablero/bc/bcmask/BolasContainer"));
        Assert.Contains("text=\"15\"", TestGame.Show("SynthLogic/soulsText"));

        // Cells given to a machine by its add button level its pin: 1000 cells give 10 exp a
        // second, level 2 at 1000.
        m.GameDataList[0].TOTAL_CELLS = 1000;
        // Selecting max with 1000 cells moves all of them into Beta's machine, so the cells
        // readout falls to 0.
        GameHost.Execute("call SynthLogic.SelectCantidad1 max");
        SynthTimer beta = GameObject.Find("SynthLab/SacrificePanel/MachinesPanel/Mask/Machines/2").GetComponent<SynthTimer>();
        GameHost.Execute("click SynthLab/SacrificePanel/MachinesPanel/Mask/Machines/2/add");
        Assert.Equal(1000, beta.pinData.CELLS);
        Assert.Contains("text=\"0\"", TestGame.Show("SynthLogic/soulsText"));
        // 10 exp a second for 101 s gives 1010 exp, which passes the 1000 needed for level 2.
        GameHost.Execute("wait 101");
        Assert.Contains("text=\"L 2\"", TestGame.Show("SynthLab/SacrificePanel/MachinesPanel/Mask/Machines/2/level"));
        Assert.Equal(1, m.GameDataList[0].PRES_LEVEL);

        // Offline: the time since the last save levels the machines at the next start.
        scripts.GetComponent<SaveLoad>().SaveSome();
        double saved = beta.pinData.EXP;
        GameHost.Execute("wait 200");
        Restart();
        double exp = sdb.TunedSaveDataList.First(t => t.LIST_ID == 2).EXP;
        // 200 s at 10 exp a second is 2000. The upper margin of 100 allows for the time between
        // the save and the restart.
        Assert.InRange(exp, saved + 2000, saved + 2100);
        Assert.Contains("While you were away your machines gained 1 levels.", TestGame.Notifications());

        // Its remove button takes the chosen amount back.
        GameHost.Execute("call ButtonsFunctions.ShowSynth");
        GameHost.Execute("call SynthLogic.SelectCantidad1 10");
        GameHost.Execute("click SynthLab/SacrificePanel/MachinesPanel/Mask/Machines/2/remove");
        // Removing 10 takes Beta from 1000 cells to 990 and puts 10 back in the readout.
        Assert.Equal(990, sdb.TunedSaveDataList.First(t => t.LIST_ID == 2).CELLS);
        Assert.Contains("text=\"10\"", TestGame.Show("SynthLogic/soulsText"));
        Assert.Equal("", err.ToString());
    }

    [Fact]
    public void DismantlingOverTheCellCapAsksAndTheConfirmedBreakFillsToTheCap()
    {
        NewGame();
        scripts.GetComponent<SpawnBalls>().SpawnBall(2, 0);
        // 9995 plus Beta's 10 Cells would pass the 10000 cap, so the click only opens the
        // confirmation and changes nothing yet.
        m.GameDataList[0].TOTAL_CELLS = 9995;
        GameHost.Execute("call ButtonsFunctions.ShowSynth");

        GameHost.Execute("click SynthLogic/_containerDismantle/2");
        Assert.Equal(9995, m.GameDataList[0].TOTAL_CELLS);
        Assert.Equal(1, sdb.NewPins[2].AM);
        Assert.DoesNotContain("(inactive)", TestGame.Show("SynthLogic/breakConfirmCG"));

        GameHost.Execute("click SynthLogic/confirmBreakButt");
        // The confirmed break fills to the cap: 9995 + 10 is cut to 10000, so 5 Cells are lost.
        Assert.Equal(10000, m.GameDataList[0].TOTAL_CELLS);
        Assert.Equal(0, sdb.NewPins[2].AM);
        Assert.Contains("(inactive)", TestGame.Show("SynthLogic/breakConfirmCG"));

        // With two copies, the confirmed break takes the clicked row's own copy.
        SpawnBalls spawn = scripts.GetComponent<SpawnBalls>();
        spawn.SpawnBall(2, 0);
        spawn.SpawnBall(2, 0);
        // References to both Beta objects are kept so the test can tell which one the break
        // removes.
        GameObject[] betas = spawn.container.transform.Cast<Transform>()
            .Where(p => p.GetComponent<PinInformation>().PIN_ID == 2).Select(p => p.gameObject).ToArray();
        GameHost.Execute("call ButtonsFunctions.ShowSynth");
        // [1] picks the second row with that name. The confirm must destroy that row's own copy,
        // not the first Beta found.
        GameHost.Execute("click SynthLogic/_containerDismantle/2[1]");
        GameHost.Execute("click SynthLogic/confirmBreakButt");
        // The wait lets the destruction take effect, so the destroyed object compares equal to
        // null under Unity's equality.
        GameHost.Execute("wait 0.1");
        Assert.True(betas[0] != null);
        Assert.True(betas[1] == null);
        Assert.Equal(1, sdb.NewPins[2].AM);
    }

    [Fact]
    public void TuningRollSpendsCrysbloodSetsTheSelectedPinsStatsAndIsSaved()
    {
        NewGame();
        // The promo code gives 1000 Crysblood.
        GameHost.Execute("type Codes/iFieldCode CRYSBLOOD");
        GameHost.Execute("call Codes.RedeemCode");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        Assert.Equal(1000, sdb.MaterialsList[12].CANTIDAD);

        GameHost.Execute("call ButtonsFunctions.ShowTuning");
        Assert.Contains("text=\"1K\"", TestGame.Show("TuningLogic/crysAmText"));
        GameHost.Execute("click TuningLogic/_pinsTuningContainer/1");
        Assert.Contains("Lv.1 Alpha", TestGame.Show("TuningLogic/nombreText"));
        // A level 1 pin with no locks costs 100 Crysblood a roll.
        Assert.Contains("100 Crysblood\\n(0 Locks)", TestGame.Show("TuningLogic/costeTxt"));

        // The roll takes 1000 - 100 = 900. Level 1 has only the Discharge stat, so DAMAGE is set
        // and CRIT_CHANCE stays 0.
        GameHost.Execute("call TuningLogic.TryRoll");
        PinsTunedSaveData alpha = sdb.TunedSaveDataList.First(t => t.NOMBRE == "Alpha");
        Assert.Equal(900, sdb.MaterialsList[12].CANTIDAD);
        Assert.True(alpha.DAMAGE > 0);
        Assert.Equal(0, alpha.CRIT_CHANCE);
        Assert.Contains("| Discharge</color>\\n+" + alpha.DAMAGE + "%", TestGame.Show("TuningLogic/tunTexts[0]"));
        // The first tier star changes from its default sprite once a stat has been rolled.
        Assert.NotEqual("StarImg[0]", scripts.GetComponent<TuningLogic>().tierStars[0].sprite.name);
        Assert.Equal(1, m.GameDataList[0].TOTAL_ROLLS);

        // A level 1 pin has one stat: locking it leaves nothing to roll.
        GameHost.Execute("call TuningLogic.BlockStat 0");
        // With the only stat locked, the roll is refused before any Crysblood is taken, so 900
        // remain.
        GameHost.Execute("call TuningLogic.TryRoll");
        Assert.Contains("You have locked all the stats", TestGame.Show("Main/popUpText"));
        Assert.Equal(900, sdb.MaterialsList[12].CANTIDAD);

        // Saved two seconds after the roll.
        double damage = alpha.DAMAGE;
        // Waiting 3 s passes the save made two seconds after the roll, so the restart must keep
        // both DAMAGE and the 900.
        GameHost.Execute("wait 3");
        Restart();
        Assert.Equal(damage, sdb.TunedSaveDataList.First(t => t.NOMBRE == "Alpha").DAMAGE);
        Assert.Equal(900, sdb.MaterialsList[12].CANTIDAD);

        // 50 is below the 100 cost, so the roll is refused and DAMAGE keeps its saved value.
        sdb.MaterialsList[12].CANTIDAD = 50;
        GameHost.Execute("call ButtonsFunctions.ShowTuning");
        GameHost.Execute("click TuningLogic/_pinsTuningContainer/1");
        GameHost.Execute("call TuningLogic.TryRoll");
        Assert.Contains("Not enough Crysblood.", TestGame.Notifications());
        Assert.Equal(damage, sdb.TunedSaveDataList.First(t => t.NOMBRE == "Alpha").DAMAGE);
        Assert.Equal("", err.ToString());
    }

    [Fact]
    public void TrophyTileShowsItsBoostAndAnUnlockedTrophyGivesItsBonusAndIsSaved()
    {
        NewGame();
        Trophies trop = scripts.GetComponent<Trophies>();
        GameHost.Execute("call ButtonsFunctions.ShowBoost");
        // 63 trophies, none unlocked.
        Assert.Contains("0/63 | 0% | 0p", TestGame.Show("Trophies/progressInfo"));

        // A tile click only tells the boost (it toggles it in the test build alone).
        GameHost.Execute("click \"Trophies/mythicalContainer/Multi Cable\"");
        Assert.Contains("[ Multi Cable ] Doubles base maximum cells cap", TestGame.Show("Trophies/bonusInfo"));
        Assert.False(trop.trophyList[29].UNLOCKED);

        // What a lucky roll on a tower kill does.
        trop.UpdateUnlocked(30);
        // UpdateUnlocked takes a number one above the list index: 30 unlocks trophyList[29]. One
        // of 63 gives 1.58%.
        Assert.Contains("1/63 | 1.58% | 6p", TestGame.Show("Trophies/progressInfo"));
        Assert.Contains("(1p) 1 : 247,500", TestGame.Show("Trophies/rareT"));
        // bonusCellsCap becomes 2, which doubles the 10000 base seen in the dismantle test to the
        // 20,000 shown in the Synth Lab.
        Assert.Equal(2, trop.bonusCellsCap);
        GameHost.Execute("call Trophies.ShowSummary");
        // The summary lists the new boost under the active boosts, in green.
        Assert.Contains("<color=#7EFF7E>Doubles base maximum cells cap</color>\\n\\n\\n\\n<color=#FF7E7E>[ INACTIVE BOOSTS ]", TestGame.Show("Trophies/trophiesSummaryText"));
        GameHost.Execute("call Trophies.HideSummary");
        Assert.Contains("(inactive)", TestGame.Show("Trophies/summaryGO"));
        GameHost.Execute("call ButtonsFunctions.ShowSynth");
        Assert.Contains("text=\"20,000\"", TestGame.Show("SynthLogic/capTxt"));

        Restart();
        trop = scripts.GetComponent<Trophies>();
        Assert.True(trop.trophyList[29].UNLOCKED);
        Assert.Equal(2, trop.bonusCellsCap);
        // BOOL_BOOSTS holds one character per trophy, 63 in all, and position 29 is '1' for the
        // unlocked one.
        Assert.Equal(new string('0', 29) + "1" + new string('0', 33), m.GameDataList[0].BOOL_BOOSTS);
        Assert.Contains("1/63 | 1.58% | 6p", TestGame.Show("Trophies/progressInfo"));
        Assert.Equal("", err.ToString());
    }

    [Fact]
    public void CollectionShowsOwnedPinsTheirStatsKilledMobsAndKeepsTheFusableToggle()
    {
        NewGame();
        // The autofuse season node shows the fusable toggles.
        sdb.PrestigeSaveList[28].COMPRADO = 1;
        scripts.GetComponent<SaveLoad>().SaveAll();
        Restart();

        GameHost.Execute("call ButtonsFunctions.ShowCollection");
        // Two owned pins, Alpha and The Beginning, give 2 of 257.
        Assert.Contains("2 / 257 (+0.5% all Pins charge)", TestGame.Show("CollecionLogic/totalCollectionText"));
        Assert.Contains("Name  text=\"Alpha\"", TestGame.Show("CollecionLogic/collectionContainer/1"));
        // An unowned pin's tile shows the first pin image until the pin is owned.
        Assert.Contains("PinImg  image=PinsImages[0]", TestGame.Show("CollecionLogic/collectionContainer/2"));
        scripts.GetComponent<SpawnBalls>().SpawnBall(2, 0);
        // Spawning Beta updates its tile at once. The total moves to 3 when the panel is opened
        // again.
        Assert.Contains("Name  text=\"Beta\"", TestGame.Show("CollecionLogic/collectionContainer/2"));
        GameHost.Execute("call ButtonsFunctions.ShowCollection");
        Assert.Contains("3 / 257", TestGame.Show("CollecionLogic/totalCollectionText"));

        // Rebuilt twice, the collection still holds one tile a pin.
        for (int i = 0; i < 2; i++)
        {
            // Each rebuild is followed by a wait so the old tiles are gone before the count. After
            // two rebuilds there must still be 257 tiles, not 514.
            GameHost.Execute("call CollecionLogic.CreateCollection");
            GameHost.Execute("wait 2");
        }
        Assert.Equal(257, scripts.GetComponent<CollecionLogic>().collectionContainer.transform.childCount);

        GameHost.Execute("call CollecionLogic.UpdateStats 1");
        Assert.Contains("Alpha\\nLv.1", TestGame.Show("CollecionLogic/nameTT"));
        Assert.Contains("Stats at L 1", TestGame.Show("CollecionLogic/currStatsTT"));

        // Beta's toggle off keeps it from autofuse, across a restart.
        Assert.Contains("Toggle  alpha=1", TestGame.Show("CollecionLogic/collectionContainer/2"));
        // Turning Beta's toggle off clears FUSABLE. SaveSome keeps it over the restart, while
        // Alpha's toggle stays on.
        GameHost.Execute("click CollecionLogic/collectionContainer/2/Toggle");
        Assert.False(sdb.NewPins[2].FUSABLE);
        scripts.GetComponent<SaveLoad>().SaveSome();
        Restart();
        Assert.False(sdb.NewPins[2].FUSABLE);
        Assert.False(GameObject.Find("CollecionLogic/collectionContainer/2").transform.GetComponentInChildren<Toggle>().isOn);
        Assert.True(GameObject.Find("CollecionLogic/collectionContainer/1").transform.GetComponentInChildren<Toggle>().isOn);

        // A killed mob is lit in the mob collection and tells its stats; an unkilled one stays dark.
        TestGame.ToFormation(1, 0);
        // Fighting formation 1 for 12 s must kill at least one mob of kind 1.
        GameHost.Execute("wait 12");
        Assert.True(sdb.KillsList[1].MATADOS_TOTAL > 0);
        GameHost.Execute("call CollecionLogic.ShowMobsCol");
        GameHost.Execute("call CollecionLogic.CheckAllMobColVisible");
        Transform mobs = GameObject.Find("CollecionLogic/_mobCollContainer/1/SingMobList").transform;
        // A killed mob's tile is white and an unkilled one is black.
        Assert.Equal(Color.white, mobs.GetChild(0).GetComponent<Image>().color);
        Assert.Equal(Color.black, mobs.GetChild(1).GetComponent<Image>().color);
        GameHost.Execute("click CollecionLogic/_mobCollContainer/1/SingMobList/1");
        Assert.Contains("Mutated Lamp", TestGame.Show("CollecionLogic/mobNameTextCol"));
        Assert.Contains("Map 1 - 1", TestGame.Show("CollecionLogic/mobMapTextCol"));
        // Clicking the dark tile leaves the lit mob's name in the panel.
        GameHost.Execute("click CollecionLogic/_mobCollContainer/1/SingMobList/2");
        Assert.Contains("Mutated Lamp", TestGame.Show("CollecionLogic/mobNameTextCol"));
        Assert.Equal("", err.ToString());
    }

    // A build with 11 active maps leaves map 12's mobs out of the mob collection.
    [Fact]
    public void MobCollectionLeavesOutTheMobsOfMapsPastTheActiveOnes()
    {
        err = new StringWriter();
        // NewGame(0) is used here rather than NewGamePastTutorial, so err is attached to the
        // console error stream directly.
        System.Console.SetError(err);
        scripts = TestGame.NewGame(0);
        // The mob collection is built after this change; the wait lets that happen, and only the
        // 11 active maps get a container.
        scripts.GetComponent<MapLogic>().maxMapActive = 11;
        GameHost.Execute("wait 2");
        Assert.Equal(11, scripts.GetComponent<CollecionLogic>()._mobCollContainer.childCount);
        Assert.Equal("", err.ToString());
    }

    // Recycle lists the bag's recyclable pins, not the formation's; a confirmed recycle takes the
    // pin from the bag and the save and stores its value; a pin fused away is not offered again.
    [Fact]
    public void RecycleListsTheBagsPinsAndRecyclesOneForItsValue()
    {
        const string list = "Recycle/SacrificePanel/MaskPanel/SacrificeList";
        NewGame();
        scripts.GetComponent<SpawnBalls>().SpawnBall(112, 0);
        scripts.GetComponent<SpawnBalls>().SpawnBall(114, 0);
        // Moving Alpha into formation 1 keeps it off the recycle list, which shows only the bag.
        TestGame.ToFormation(1, 0);
        GameHost.Execute("call ButtonsFunctions.ShowRecycle");
        Assert.Contains("\"ECL\"", TestGame.Show(list));
        Assert.DoesNotContain("\"Alpha\"", TestGame.Show(list));

        // Turns on the confirmation step, so the click on the second row opens the dialog instead
        // of recycling at once.
        GameHost.Execute("call SacrificeLogic.SwitchSacrificeConfirmation");
        GameHost.Execute("click " + list + "/SacrificePrefab(Clone)[1]");
        Assert.Contains("The EM Pin will be recycled for 6", TestGame.Show("SacrificeLogic/confirmationTxt"));
        // Confirming removes EM from the list, stores its 6 and records the recycle.
        GameHost.Execute("click SacrificeLogic/siButton");
        Assert.DoesNotContain("\"EM\"", TestGame.Show(list));
        Assert.Contains("6 stored", TestGame.Show("SacrificeLogic/sacrificeTxt"));
        Assert.Equal(1, sdb.OwnedPinsStatsList[114].RECYCLED);
        // ConfirmYes saves before the restart, so the count of 0 and the 6 in TEMP_SP come back.
        GameHost.Execute("call PlayerQuit.ConfirmYes");
        Restart();
        Assert.Equal(0, sdb.NewPins[114].AM);
        Assert.Equal(6, m.GameDataList[0].TEMP_SP);

        scripts.GetComponent<SpawnBalls>().SpawnBall(112, 0);
        GameHost.Execute("call ButtonsFunctions.ShowRecycle");
        // Dragging one ECL onto the other fuses them, so no ECL row is left to recycle.
        GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_112[0] Tablero/bc/bcmask/BolasContainer/Pin_112[1]");
        GameHost.Execute("call ButtonsFunctions.ShowRecycle");
        Assert.DoesNotContain("\"ECL\"", TestGame.Show(list));
    }
}
