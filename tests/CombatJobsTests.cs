using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class CombatJobsTests
{
    readonly ITestOutputHelper o;
    public CombatJobsTests(ITestOutputHelper o) { this.o = o; }

    [Fact]
    public void Scratch4()
    {
        var err = new StringWriter();
        Console.SetError(err);
        GameObject scripts = TestGame.NewGame(2);
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        Levels l = scripts.GetComponent<Levels>();
        Main m = scripts.GetComponent<Main>();
        for (int i = 0; i < 3; i++) GameHost.Execute("call TutorialManager.NextTutorial");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        scripts.GetComponent<SpawnBalls>().SpawnBall(79, 0);
        l.CheckActiveBosses();
        o.WriteLine(GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_1 FormationsLogic/pinsFormationContainer/Slot_0"));
        o.WriteLine(GameHost.Execute("click Levels/_bossContainer/1/Fight"));
        o.WriteLine(GameHost.Execute("wait 3"));
        o.WriteLine(GameHost.Execute("show Levels/bossTimeTxt") + GameHost.Execute("show Levels/vidaText"));
        o.WriteLine(GameHost.Execute("call Levels.ToggleRest"));
        o.WriteLine(GameHost.Execute("click Levels/_bossContainer/1/Fight"));
        o.WriteLine(GameHost.Execute("show Main/_notifContainer"));
        o.WriteLine(GameHost.Execute("wait 60"));
        o.WriteLine(GameHost.Execute("show Levels/bossTimeTxt") + GameHost.Execute("show Levels/mobName")+ GameHost.Execute("show Levels/leaveBossButton"));
        o.WriteLine("fb " + l.fightingBoss + " " + l.cycleLeader + " " + l.fightingBossID);
        o.WriteLine(GameHost.Execute("wait 2"));
        o.WriteLine(GameHost.Execute("show Levels/bossTimeTxt") + GameHost.Execute("show Levels/mobName") + GameHost.Execute("show Levels/vidaText"));
        // second try, leave
        o.WriteLine(GameHost.Execute("click Levels/_bossContainer/1/Fight"));
        o.WriteLine(GameHost.Execute("wait 3"));
        o.WriteLine(GameHost.Execute("show Levels/bossTimeTxt") + GameHost.Execute("show Levels/leaveBossButton"));
        o.WriteLine(GameHost.Execute("call Levels.LeaveBoss"));
        o.WriteLine(GameHost.Execute("wait 2"));
        o.WriteLine(GameHost.Execute("show Levels/bossTimeTxt") + GameHost.Execute("show Levels/mobName") + GameHost.Execute("show Levels/vidaText"));
        o.WriteLine("fb " + l.fightingBoss + " " + l.cycleLeader + " " + l.fightingBossID);
        // kill, save, restart mid-cooldown
        scripts.GetComponent<SpawnBalls>().SpawnBall(10, 0);
        o.WriteLine(GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_10 FormationsLogic/pinsFormationContainer/Slot_1"));
        o.WriteLine(GameHost.Execute("show FormationsLogic/pinsFormationContainer"));
        o.WriteLine(GameHost.Execute("click Levels/_bossContainer/1/Fight"));
        o.WriteLine(GameHost.Execute("wait 8"));
        o.WriteLine(GameHost.Execute("show Levels/_bossContainer") + GameHost.Execute("show Levels/_bossRewardsContainer"));
        o.WriteLine("KILLS " + sdb.BossSaveList[1].KILLS + " CD " + sdb.BossSaveList[1].IS_ON_CD + " " + sdb.BossSaveList[1].RELOAD_TIME);
        o.WriteLine(GameHost.Execute("click Levels/_bossContainer/1/Fight"));
        o.WriteLine(GameHost.Execute("wait 600"));
        scripts.GetComponent<SaveLoad>().SaveAll();
        o.WriteLine(GameHost.Execute("wait 100"));
        scripts = TestGame.Restart(3);
        sdb = scripts.GetComponent<StaticDataBase>();
        o.WriteLine(GameHost.Execute("show Levels/_bossContainer"));
        o.WriteLine("KILLS " + sdb.BossSaveList[1].KILLS + " CD " + sdb.BossSaveList[1].IS_ON_CD + " " + sdb.BossSaveList[1].RELOAD_TIME);
        o.WriteLine("ERR: " + err);
    }

    [Fact]
    public void Scratch3()
    {
        var err = new StringWriter();
        Console.SetError(err);
        GameObject scripts = TestGame.NewGame(2);
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        Levels l = scripts.GetComponent<Levels>();
        Main m = scripts.GetComponent<Main>();
        for (int i = 0; i < 3; i++) GameHost.Execute("call TutorialManager.NextTutorial");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        scripts.GetComponent<SpawnBalls>().SpawnBall(24, 0);
        o.WriteLine(GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_24 FormationsLogic/pinsFormationContainer/Slot_0"));
        m.GameDataList[0].AUTO_PROG = true;
        for (int map = 1; map <= 12; map++)
        {
            o.WriteLine(GameHost.Execute("call ButtonsFunctions.ShowMap"));
            o.WriteLine(GameHost.Execute("call MapLogic.Change_Map " + map));
            for (int k = 0; k < 12; k++)
            {
                GameHost.Execute("wait 10");
                o.WriteLine(map + " " + GameHost.Execute("show Levels/mobName").Trim() + " " + GameHost.Execute("show Levels/enemyKillsTxt").Trim()+ " " + GameHost.Execute("show Levels/bossTimeTxt").Trim());
                if (ChestOpen()) { o.WriteLine(GameHost.Execute("show ChestPanel")); GameHost.Execute("call Chests.ClaimChest"); GameHost.Execute("call Chests.CloseChest"); }
            }
        }
        o.WriteLine("mats " + string.Join(",", sdb.MaterialsList.Select(x => x.CANTIDAD)));
        o.WriteLine("pins " + scripts.GetComponent<SpawnBalls>().container.transform.childCount);
        o.WriteLine(GameHost.Execute("show Tablero/bc/bcmask/BolasContainer"));
        o.WriteLine("ERR: " + err);
    }
    static bool ChestOpen() => GameObject.Find("ChestPanel").activeSelf && GameObject.Find("ChestPanel/Chest").activeSelf;

    [Fact]
    public void Scratch2()
    {
        var err = new StringWriter();
        Console.SetError(err);
        GameObject scripts = TestGame.NewGame(2);
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        Levels l = scripts.GetComponent<Levels>();
        Main m = scripts.GetComponent<Main>();
        for (int i = 0; i < 3; i++) GameHost.Execute("call TutorialManager.NextTutorial");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_1 FormationsLogic/pinsFormationContainer/Slot_0");
        o.WriteLine(GameHost.Execute("call Levels.ShowDropTooltip"));
        o.WriteLine(GameHost.Execute("show Levels/dropTTCG"));
        foreach (var n in new[]{"dropTTname","dM1n","dM1c","dm1prob","dM2n","dM2c","dm2prob","dM3n","dM3c","dm3prob","dM4n","dM4c","dm4prob","d1i","d2i","d3i","d4i","drop3TTGO","drop4TTGO"})
            o.WriteLine(GameHost.Execute("show Levels/" + n).TrimEnd());
        o.WriteLine(GameHost.Execute("call Levels.HideDropTooltip"));
        o.WriteLine(GameHost.Execute("show Levels/dropTTCG"));
        // map
        o.WriteLine(GameHost.Execute("call ButtonsFunctions.ShowMap"));
        o.WriteLine(GameHost.Execute("show ButtonsFunctions/mapGO"));
        o.WriteLine(GameHost.Execute("show Map"));
        o.WriteLine(GameHost.Execute("call MapLogic.ShowFondo 1"));
        o.WriteLine(GameHost.Execute("show MapLogic"));
        o.WriteLine(GameHost.Execute("call MapLogic.Change_Map 2"));
        m.GameDataList[0].MAX_MOB = 4;
        o.WriteLine(GameHost.Execute("call MapLogic.ShowFondo 2"));
        o.WriteLine(GameHost.Execute("call MapLogic.Change_Map 2"));
        o.WriteLine(GameHost.Execute("wait 2"));
        o.WriteLine(GameHost.Execute("show Levels/mobName") + GameHost.Execute("show Levels/mapText")+ GameHost.Execute("show MapLogic"));
        o.WriteLine("HMAP " + m.GameDataList[0].H_MAP + " min " + scripts.GetComponent<MapLogic>().MAP_MIN_ID);
        // rest
        o.WriteLine(GameHost.Execute("call Levels.ToggleRest"));
        o.WriteLine(GameHost.Execute("show Levels/restFlame"));
        o.WriteLine(GameHost.Execute("call Levels.ToggleReplication"));
        o.WriteLine(GameHost.Execute("show Main/_notifContainer"));
        m.GameDataList[0].REPLICATIONS = 5;
        o.WriteLine(GameHost.Execute("call Levels.ToggleReplication"));
        o.WriteLine(GameHost.Execute("show Levels/replicationgOn"));
        o.WriteLine(GameHost.Execute("wait 30"));
        o.WriteLine(GameHost.Execute("show Levels/enemyKillsTxt"));
        o.WriteLine(GameHost.Execute("call Levels.ToggleRest"));
        o.WriteLine(GameHost.Execute("wait 60"));
        o.WriteLine(GameHost.Execute("show Levels/enemyKillsTxt") + GameHost.Execute("show Levels/replicationsText"));
        o.WriteLine("REPL " + m.GameDataList[0].REPLICATIONS);
        o.WriteLine("ERR: " + err);
    }

    [Fact]
    public void Scratch()
    {
        var err = new StringWriter();
        Console.SetError(err);
        GameObject scripts = TestGame.NewGame(2);
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        Levels l = scripts.GetComponent<Levels>();
        Main m = scripts.GetComponent<Main>();
        for (int i = 0; i < 3; i++) GameHost.Execute("call TutorialManager.NextTutorial");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        scripts.GetComponent<SpawnBalls>().SpawnBall(10, 0);
        scripts.GetComponent<SpawnBalls>().SpawnBall(79, 0);
        sdb.CraftsDataSaveList[10].TIMES_COMPLETED_TOTAL = 1;
        l.CheckActiveBosses();
        o.WriteLine(GameHost.Execute("show Tablero/bc/bcmask/BolasContainer"));
        o.WriteLine(GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_10 FormationsLogic/pinsFormationContainer/Slot_1"));
        o.WriteLine(GameHost.Execute("call ButtonsFunctions.ShowBoss"));
        o.WriteLine(GameHost.Execute("show Levels/_bossContainer"));
        o.WriteLine(GameHost.Execute("click Levels/_bossContainer/1/InfoButton"));
        o.WriteLine(GameHost.Execute("click Levels/_bossContainer/1/Fight"));
        o.WriteLine(GameHost.Execute("wait 1"));
        o.WriteLine(GameHost.Execute("show Levels"));
        o.WriteLine(GameHost.Execute("wait 5"));
        o.WriteLine(GameHost.Execute("show Levels"));
        o.WriteLine(GameHost.Execute("show Levels/_bossContainer"));
        o.WriteLine("KILLS " + sdb.BossSaveList[1].KILLS + " EXP " + sdb.BossSaveList[1].EXP + " CD " + sdb.BossSaveList[1].IS_ON_CD + " " + sdb.BossSaveList[1].RELOAD_TIME + " crys " + sdb.MaterialsList[12].CANTIDAD);
        o.WriteLine(GameHost.Execute("call Levels.ShowRewards"));
        o.WriteLine(GameHost.Execute("show Levels/_bossRewardsContainer"));
        o.WriteLine(GameHost.Execute("call Levels.CloseBossRW"));
        o.WriteLine(GameHost.Execute("wait 3700"));
        o.WriteLine(GameHost.Execute("show Levels/_bossContainer"));
        o.WriteLine("KILLS " + sdb.BossSaveList[1].KILLS + " EXP " + sdb.BossSaveList[1].EXP + " CD " + sdb.BossSaveList[1].IS_ON_CD + " " + sdb.BossSaveList[1].RELOAD_TIME);
        o.WriteLine("ERR: " + err);
    }
}
