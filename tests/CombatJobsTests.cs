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
    public void Scratch8()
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
        GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_10 FormationsLogic/pinsFormationContainer/Slot_0");
        o.WriteLine("craftButton " + l.craftButton.activeInHierarchy + " tut " + m.GameDataList[0].TUTO);
        for (int k = 0; k < 30 && !l.nextB.activeSelf; k++) GameHost.Execute("wait 2");
        o.WriteLine(GameHost.Execute("show Levels/enemyKillsTxt") + GameHost.Execute("show Levels/nextB"));
        GameHost.Execute("call Levels.NextLevel");
        for (int k = 0; k < 30 && !l.nextB.activeSelf; k++) GameHost.Execute("wait 2");
        o.WriteLine(GameHost.Execute("show Levels/enemyKillsTxt") + GameHost.Execute("show Levels/nextB") + GameHost.Execute("show ChestPanel"));
        o.WriteLine(GameHost.Execute("show Chests"));
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        o.WriteLine("craftButton " + l.craftButton.activeInHierarchy + " tut " + m.GameDataList[0].TUTO);
        m.GameDataList[0].REPLICATIONS = 3;
        GameHost.Execute("call Levels.ToggleReplication");
        double mats = sdb.MaterialsList.Sum(x => x.CANTIDAD);
        double k0 = sdb.KillsList[2].MATADOS;
        GameHost.Execute("wait 10");
        o.WriteLine("repl " + m.GameDataList[0].REPLICATIONS + " on " + m.GameDataList[0].IS_REPLICATING + " kills " + (sdb.KillsList[2].MATADOS - k0) + " mats " + (sdb.MaterialsList.Sum(x => x.CANTIDAD) - mats) + GameHost.Execute("show Levels/replicationsText") + GameHost.Execute("show Levels/replicationgOn"));
        o.WriteLine("ERR: " + err);
    }

    [Fact]
    public void Scratch7()
    {
        var err = new StringWriter();
        Console.SetError(err);
        GameObject scripts = TestGame.NewGame(2);
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        Levels l = scripts.GetComponent<Levels>();
        for (int i = 0; i < 3; i++) GameHost.Execute("call TutorialManager.NextTutorial");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        for (int b = 1; b <= 6; b++) scripts.GetComponent<SpawnBalls>().SpawnBall(78 + b, 0);
        l.CheckActiveBosses();
        scripts.GetComponent<SpawnBalls>().SpawnBall(10, 0);
        GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_1 FormationsLogic/pinsFormationContainer/Slot_0");
        GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_10 FormationsLogic/pinsFormationContainer/Slot_1");
        for (int b = 1; b <= 6; b++)
        {
            o.WriteLine(GameHost.Execute("click Levels/_bossContainer/" + b + "/InfoButton"));
            o.WriteLine(GameHost.Execute("click Levels/_bossContainer/" + b + "/Fight"));
            for (int k = 0; k < 7; k++)
            {
                GameHost.Execute("wait 10");
                o.WriteLine(b + " " + GameHost.Execute("show Levels/mobName").Trim() + " " + GameHost.Execute("show Levels/vidaText").Trim() + " " + GameHost.Execute("show Levels/bossTimeTxt").Trim() + " act=" + scripts.GetComponent<SpawnBalls>().activeBolasContainer.transform.childCount+ " dead=" + scripts.GetComponent<SpawnBalls>().deadBolasContainer.transform.childCount);
                foreach (Transform tr in scripts.GetComponent<SpawnBalls>().deadBolasContainer.transform) { var pi = tr.GetComponent<PinInformation>(); var ba = pi.GetComponent<BallAttack>(); o.WriteLine("   " + pi.PIN_NAME + " heal=" + pi.IS_HEALING + " hpT=" + ba.hpTemp + " max=" + pi.PIN_HP_MAX + " rec=" + pi.PIN_RECOVERY_AMOUNT + " recpc=" + pi.PIN_RECOVERY + " t=" + ba.totalTime + "/" + ba.duration + " cr=" + (ba.attCR != null) + " inF=" + pi.IS_IN_FORMATION + " sup=" + pi.IS_SUP + " act=" + pi.gameObject.activeInHierarchy); }
            }
            o.WriteLine("KILLS " + sdb.BossSaveList[b].KILLS + " chest " + l.bossChestPanelGO.alpha + " " + GameHost.Execute("show Levels/_bossRewardsContainer"));
            GameHost.Execute("call Levels.ShowRewards");
            GameHost.Execute("call Levels.CloseBossRW");
        }
        o.WriteLine(GameHost.Execute("show Main/_notifContainer"));
        o.WriteLine(GameHost.Execute("show ObjectPoolMain"));
        o.WriteLine("ERR: " + err);
    }

    [Fact]
    public void Scratch6()
    {
        var err = new StringWriter();
        Console.SetError(err);
        GameObject scripts = TestGame.NewGame(2);
        TowerLogic t = scripts.GetComponent<TowerLogic>();
        scripts.GetComponent<SpawnBalls>().SpawnBall(144, 0);
        GameHost.Execute("hold C");
        GameHost.Execute("call TowerLogic.UnlockTower");
        GameHost.Execute("release C");
        o.WriteLine(GameHost.Execute("show TowerLogic/_floorContainer"));
        GameHost.Execute("enter TowerLogic/_floorContainer/PisoPrefab(Clone)[0]");
        o.WriteLine(GameHost.Execute("click TowerLogic/_floorContainer/PisoPrefab(Clone)[0]/showInfo/FightButton"));
        o.WriteLine("floor " + t.fightingFloor);
        GameHost.Execute("wait 2");
        o.WriteLine(GameHost.Execute("call Levels.ShowDropTooltip"));
        foreach (var n in new[]{"dropTTCG", "dropTTname","dM1n","dM1c","dm1prob","dM2n","dM2c","dm2prob","dM3n","dM3c","dm3prob","dM4n","dM4c","dm4prob","d1i","d2i","d3i","d4i","drop3TTGO","drop4TTGO"})
            o.WriteLine(GameHost.Execute("show Levels/" + n).TrimEnd());
        o.WriteLine("ERR: " + err);
    }

    [Fact]
    public void Scratch5()
    {
        var err = new StringWriter();
        Console.SetError(err);
        GameObject scripts = TestGame.NewGame(2);
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        for (int i = 0; i < 3; i++) GameHost.Execute("call TutorialManager.NextTutorial");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        sdb.PrestigeSaveList[3].COMPRADO = 1;
        sdb.PrestigeSaveList[4].COMPRADO = 1;
        scripts.GetComponent<SaveLoad>().SaveAll();
        scripts = TestGame.Restart(3);
        Levels l = scripts.GetComponent<Levels>();
        Main m = scripts.GetComponent<Main>();
        sdb = scripts.GetComponent<StaticDataBase>();
        o.WriteLine(GameHost.Execute("show Levels/restoOptionsButton") + GameHost.Execute("show Levels/aorUnlock")+ GameHost.Execute("show Levels/aofUnlock"));
        o.WriteLine(GameHost.Execute("call Levels.OpenRestOptions"));
        o.WriteLine(GameHost.Execute("call Levels.ToggleAOR"));
        o.WriteLine(GameHost.Execute("call Levels.ToggleAOF"));
        o.WriteLine(GameHost.Execute("show Levels/autoR") + GameHost.Execute("show Levels/autoF")+ GameHost.Execute("show Levels/restOptionsCG"));
        o.WriteLine(GameHost.Execute("call Levels.CloseRestOptions"));
        o.WriteLine(GameHost.Execute("show FormationsLogic/pinsFormationContainer"));
        o.WriteLine(GameHost.Execute("show Tablero"));
        o.WriteLine(GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_1 FormationsLogic/pinsFormationContainer/Slot_0"));
        for (int k = 0; k < 40; k++)
        {
            GameHost.Execute("wait 2");
            var pin = scripts.GetComponent<SpawnBalls>().activeBolasContainer.transform.childCount > 0 ? scripts.GetComponent<SpawnBalls>().activeBolasContainer.GetComponentInChildren<PinInformation>() : scripts.GetComponent<SpawnBalls>().deadBolasContainer.GetComponentInChildren<PinInformation>();
            o.WriteLine(k*2 + " rest=" + l.resting + " flame=" + l.restFlame.activeSelf + " hp=" + (pin == null ? "-" : pin.PIN_HP + " " + pin.IS_HEALING + " " + pin.transform.parent.name) + " mobhp=" + l.MONSTER_HP + " kills=" + sdb.KillsList[1].MATADOS);
        }
        o.WriteLine("ERR: " + err);
    }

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
