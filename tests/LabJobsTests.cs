using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Xunit.Abstractions;

// J13 reward chests, J14 Synth Lab, J15 tuning, J25 trophies, J26 collection, each played from a
// new game through the start.
public class LabJobsTests
{
    readonly ITestOutputHelper o;
    public LabJobsTests(ITestOutputHelper o) { this.o = o; }

    GameObject scripts;
    StaticDataBase sdb;
    Main m;
    StringWriter err;

    // A new game past the tutorial's chests: Alpha (1) and The Beginning (61) in the bag.
    void NewGame()
    {
        err = new StringWriter();
        Console.SetError(err);
        scripts = TestGame.NewGame(2);
        Refs();
        for (int i = 0; i < 3; i++) GameHost.Execute("call TutorialManager.NextTutorial");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
    }

    void Restart()
    {
        scripts = TestGame.Restart(3);
        Refs();
    }

    void Refs()
    {
        sdb = scripts.GetComponent<StaticDataBase>();
        m = scripts.GetComponent<Main>();
    }

    string Show(string path) => GameHost.Execute("show " + path);

    [Fact]
    public void CriticalCraftChestOpensAgainOnCloseAndHiddenCraftsAreClaimedAtOnce()
    {
        NewGame();
        CraftLogic craft = scripts.GetComponent<CraftLogic>();
        scripts.GetComponent<SpawnBalls>().SpawnBall(71, 0);
        craft.critChance = 100f;
        sdb.MaterialsList[1].CANTIDAD = 10;
        int alphas = sdb.NewPins[1].AM;

        GameHost.Execute("click CraftLogic/_craftContainer/1/Start");
        GameHost.Execute("wait 31");
        Assert.Contains("Chest  image=chestImg[0]", Show("ChestPanel"));
        GameHost.Execute("call Chests.ClaimChest");
        Assert.Contains("RewardImg", Show("ChestPanel"));
        Assert.Equal(alphas + 1, sdb.NewPins[1].AM);

        // Closing a critical craft's chest opens the same reward again.
        GameHost.Execute("call Chests.CloseChest");
        Assert.Contains("Chest  image=chestImg[8]", Show("ChestPanel"));
        Assert.Contains("Critical Craft!", Show("Chests/encontradoText"));
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        Assert.Contains("(inactive)", Show("ChestPanel"));
        Assert.Equal(alphas + 2, sdb.NewPins[1].AM);
        Assert.Equal(2, m.GameDataList[0].PRES_CRAFT);

        // With completed crafts hidden, both chests are claimed without the panel.
        GameHost.Execute("call CraftLogic.ToggleShowCompletedCrafts");
        GameHost.Execute("click CraftLogic/_craftContainer/1/Start");
        GameHost.Execute("wait 31");
        Assert.Contains("(inactive)", Show("ChestPanel"));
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
        GameHost.Execute("click ButtonsFunctions/synBut");
        string lab = Show("SynthLogic/_containerDismantle");
        Assert.Contains("Beta\\nDismantle for 10 Cells", lab);
        Assert.Contains("Gamma\\nDismantle for 15 Cells", lab);
        Assert.DoesNotContain("Alpha", lab);
        Assert.DoesNotContain("(inactive)", Show("SynthLab/SacrificePanel/MachinesPanel/Mask/Machines/3"));

        GameHost.Execute("click SynthLogic/_containerDismantle/3");
        Assert.Equal(15, m.GameDataList[0].TOTAL_CELLS);
        Assert.Equal(0, sdb.NewPins[3].AM);
        Assert.Equal(1, sdb.OwnedPinsStatsList[3].RECYCLED);
        Assert.DoesNotContain("Pin_3", Show("Tablero/bc/bcmask/BolasContainer"));
        Assert.Contains("text=\"15\"", Show("SynthLogic/soulsText"));

        // Cells given to a machine level its pin: 1000 cells give 10 exp a second, level 2 at 1000.
        m.GameDataList[0].TOTAL_CELLS = 1000;
        GameHost.Execute("call SynthLogic.SelectCantidad1 max");
        SynthTimer beta = GameObject.Find("SynthLab/SacrificePanel/MachinesPanel/Mask/Machines/2").GetComponent<SynthTimer>();
        beta.AddCells();
        Assert.Equal(1000, beta.pinData.CELLS);
        Assert.Contains("text=\"0\"", Show("SynthLogic/soulsText"));
        GameHost.Execute("wait 101");
        Assert.Contains("text=\"L 2\"", Show("SynthLab/SacrificePanel/MachinesPanel/Mask/Machines/2/level"));
        Assert.Equal(1, m.GameDataList[0].PRES_LEVEL);

        // Offline: the time since the last save levels the machines at the next start.
        scripts.GetComponent<SaveLoad>().SaveSome();
        double saved = beta.pinData.EXP;
        GameHost.Execute("wait 200");
        Restart();
        double exp = sdb.TunedSaveDataList.First(t => t.LIST_ID == 2).EXP;
        Assert.InRange(exp, saved + 2000, saved + 2100);
        Assert.Contains("While you were away your machines gained 1 levels.", Show("Main/_notifContainer"));
        Assert.Equal("", err.ToString());
    }

    [Fact]
    public void DismantlingOverTheCellCapAsksAndTheConfirmedBreakFillsToTheCap()
    {
        NewGame();
        scripts.GetComponent<SpawnBalls>().SpawnBall(2, 0);
        m.GameDataList[0].TOTAL_CELLS = 9995;
        GameHost.Execute("click ButtonsFunctions/synBut");

        GameHost.Execute("click SynthLogic/_containerDismantle/2");
        Assert.Equal(9995, m.GameDataList[0].TOTAL_CELLS);
        Assert.Equal(1, sdb.NewPins[2].AM);
        Assert.DoesNotContain("(inactive)", Show("SynthLogic/breakConfirmCG"));

        GameHost.Execute("click SynthLogic/confirmBreakButt");
        Assert.Equal(10000, m.GameDataList[0].TOTAL_CELLS);
        Assert.Equal(0, sdb.NewPins[2].AM);
        Assert.Contains("(inactive)", Show("SynthLogic/breakConfirmCG"));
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

        GameHost.Execute("click ButtonsFunctions/tuningBut");
        Assert.Contains("text=\"1K\"", Show("TuningLogic/crysAmText"));
        GameHost.Execute("click TuningLogic/_pinsTuningContainer/1");
        Assert.Contains("Lv.1 Alpha", Show("TuningLogic/nombreText"));
        Assert.Contains("100 Crysblood\\n(0 Locks)", Show("TuningLogic/costeTxt"));

        GameHost.Execute("call TuningLogic.TryRoll");
        PinsTunedSaveData alpha = sdb.TunedSaveDataList.First(t => t.NOMBRE == "Alpha");
        Assert.Equal(900, sdb.MaterialsList[12].CANTIDAD);
        Assert.True(alpha.DAMAGE > 0);
        Assert.Equal(0, alpha.CRIT_CHANCE);
        Assert.Contains("| Discharge</color>\\n+" + alpha.DAMAGE + "%", Show("TuningLogic/tunTexts[0]"));
        Assert.NotEqual("StarImg[0]", scripts.GetComponent<TuningLogic>().tierStars[0].sprite.name);
        Assert.Equal(1, m.GameDataList[0].TOTAL_ROLLS);

        // A level 1 pin has one stat: locking it leaves nothing to roll.
        GameHost.Execute("call TuningLogic.BlockStat 0");
        GameHost.Execute("call TuningLogic.TryRoll");
        Assert.Contains("You have locked all the stats", Show("Main/popUpText"));
        Assert.Equal(900, sdb.MaterialsList[12].CANTIDAD);

        // Saved two seconds after the roll.
        double damage = alpha.DAMAGE;
        GameHost.Execute("wait 3");
        Restart();
        Assert.Equal(damage, sdb.TunedSaveDataList.First(t => t.NOMBRE == "Alpha").DAMAGE);
        Assert.Equal(900, sdb.MaterialsList[12].CANTIDAD);

        sdb.MaterialsList[12].CANTIDAD = 50;
        GameHost.Execute("click ButtonsFunctions/tuningBut");
        GameHost.Execute("click TuningLogic/_pinsTuningContainer/1");
        GameHost.Execute("call TuningLogic.TryRoll");
        Assert.Contains("Not enough Crysblood.", Show("Main/_notifContainer"));
        Assert.Equal(damage, sdb.TunedSaveDataList.First(t => t.NOMBRE == "Alpha").DAMAGE);
        Assert.Equal("", err.ToString());
    }

    [Fact]
    public void ScratchKills()
    {
        NewGame();
        scripts.GetComponent<PlayFabConnect>().isTest = true;
        sdb.CraftsDataSaveList[58].TIMES_COMPLETED_TOTAL = 1;
        o.WriteLine(GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_1 FormationsLogic/pinsFormationContainer/Slot_0"));
        for (int k = 0; k < 100 && !m.GameDataList[0].BOOL_BOOSTS.Contains("1"); k++)
        {
            GameHost.Execute("wait 10");
            o.WriteLine(k * 10 + " kills=" + sdb.KillsList[1].MATADOS + " boosts=" + m.GameDataList[0].BOOL_BOOSTS);
        }
        o.WriteLine(Show("Main/_notifContainer"));
        o.WriteLine(Show("CollecionLogic/_mobCollContainer/1"));
        GameHost.Execute("call CollecionLogic.CheckAllMobColVisible");
        o.WriteLine(Show("CollecionLogic/_mobCollContainer/1"));
        o.WriteLine("colors " + GameObject.Find("CollecionLogic/_mobCollContainer/1/SingMobList").transform.GetChild(0).GetComponent<Image>().color + " " + GameObject.Find("CollecionLogic/_mobCollContainer/1/SingMobList").transform.GetChild(1).GetComponent<Image>().color);
        o.WriteLine("ERR: " + err);
    }
}
