/*
 * Runs the fight jobs end to end through the scripted host. Each test starts a game past the
 * tutorial, with a writer that collects errors, and puts pins in the formation with
 * TestGame.ToFormation. It then moves simulated time with "wait" and acts with "call", "click" and
 * "enter" commands. Results are checked both on the game's objects and on the printed text that
 * TestGame.Show gives for a UI path. Each test ends by asserting that the error writer is empty,
 * so an error logged anywhere in the run fails it.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

// The player's fight jobs: the formation fights the enemy, moving between enemies, the map, the
// drop tooltip, the Leaders, resting and the replicator.
public class CombatJobsTests
{
    // Alpha charges Mutated Lamp to kills; each kill rolls its drops, and the materials land
    // in their slots.
    [Fact]
    public void TheFormationKillsTheMobAndItsDropsReachTheMaterialSlots()
    {
        var errors = new StringWriter();
        GameObject scripts = TestGame.NewGamePastTutorial(errors);
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        GameDataSave gd = scripts.GetComponent<Main>().GameDataList[0];
        TestGame.ToFormation(1, 0);
        GameHost.Execute("wait 3.1");
        // Just over three seconds in, at least one hit has landed: its damage number is a pooled
        // bullet object whose text reads 1.
        Assert.Contains("bulletPrefab(Clone)  text=\"1\"", TestGame.Show("ObjectPoolMain/_dmgContainer"));

        GameHost.Execute("wait 180");
        double kills = sdb.KillsList[1].MATADOS;
        // 180 s of fighting are expected to give at least 20 kills of mob 1; the kills text then
        // reads that count over the 10 needed.
        Assert.True(kills >= 20);
        Assert.Contains("text=\"" + kills + " / 10\"", TestGame.Show("Levels/enemyKillsTxt"));
        // The per-mob kill count and the save's REAL_KILLS must rise together.
        Assert.Equal(kills, gd.REAL_KILLS);
        // Every dropped material must also be added to PRES_MATS, so the sum over all material
        // amounts equals it.
        double mats = sdb.MaterialsList.Sum(x => x.CANTIDAD);
        Assert.True(mats > 0);
        Assert.Equal(mats, gd.PRES_MATS);
        // The first material slot shows MaterialsList[1], so slot indexes run one below list
        // indexes.
        Assert.Contains("text=\"" + sdb.MaterialsList[1].CANTIDAD + "\"", TestGame.Show("Levels/mats[0]"));
        Assert.Equal("", errors.ToString());

        // The kill milestones, built at load, show the kills made
        GameHost.Execute("call PlayerQuit.ConfirmYes");
        // gd still refers to the save object from before the restart, so this checks that its
        // TOTAL_KILLS carries through the quit and reload into the milestone text.
        TestGame.Restart();
        string first = TestGame.Show("LogrosLogic/_achContainer/achPrefab(Clone)[0]");
        Assert.Contains("desc  text=\"Kill 100 enemies\"", first);
        // The milestone target is 100, so the percent equals the kill count: 23 kills read "23
        // (23%)".
        Assert.Contains("progress  text=\"" + gd.TOTAL_KILLS + " (" + gd.TOTAL_KILLS + "%)\"", first);
        Assert.Contains("dif  text=\"E\"", first);
    }

    // With Alpha tuned to always crit, its hit numbers show in red.
    [Fact]
    public void ACritShowsItsHitNumberInRed()
    {
        var errors = new StringWriter();
        GameObject scripts = TestGame.NewGamePastTutorial(errors);
        scripts.GetComponent<StaticDataBase>().TunedSaveDataList[0].CRIT_CHANCE = 100;
        TestGame.ToFormation(1, 0);
        GameHost.Execute("wait 3.1");
        var shown = scripts.GetComponent<ObjectPoolMain>().bullets.Where(b => b.gameObject.activeSelf).ToList();
        Assert.NotEmpty(shown);
        Assert.All(shown, b => Assert.Equal(Color.red, b.GetComponent<UnityEngine.UI.Text>().color));
        Assert.Equal("", errors.ToString());
    }

    // Next shows once 10 kills are made; Prev goes back; 10 kills on the second mob give the
    // craft chest; the miniboss's 15 s timer runs out and sends the player back, and a second
    // try gets the full 15 s again; with auto advance on, Kappa goes on by itself and beats the
    // miniboss in time.
    [Fact]
    public void NextAndPrevMoveBetweenMobsAndTheMinibossTimerSendsBack()
    {
        var errors = new StringWriter();
        GameObject scripts = TestGame.NewGamePastTutorial(errors);
        Levels l = scripts.GetComponent<Levels>();
        GameDataSave gd = scripts.GetComponent<Main>().GameDataList[0];
        TestGame.ToFormation(1, 0);
        Assert.False(l.nextB.activeSelf);
        // Polls in 5 s steps, for at most 300 s, until Next appears, which the next line expects
        // only after 10 kills.
        for (int i = 0; i < 60 && !l.nextB.activeSelf; i++) GameHost.Execute("wait 5");
        Assert.True(scripts.GetComponent<StaticDataBase>().KillsList[1].MATADOS >= 10);

        GameHost.Execute("call Levels.NextLevel");
        Assert.Contains("Enemy 1-2", TestGame.Show("Levels/mobName"));
        Assert.True(l.prevB.activeSelf);
        Assert.False(l.nextB.activeSelf);
        GameHost.Execute("call Levels.PrevLevel");
        Assert.Contains("Mutated Lamp", TestGame.Show("Levels/mobName"));
        GameHost.Execute("call Levels.NextLevel");
        for (int i = 0; i < 100 && !l.nextB.activeSelf; i++) GameHost.Execute("wait 5");
        // The second mob's 10 kills give the craft chest, which is claimed and closed before
        // moving on.
        Assert.Contains("Woooooohuuuuu!11!!", TestGame.Show("Chests/encontradoText"));
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");

        GameHost.Execute("call Levels.NextLevel");
        GameHost.Execute("wait 3");
        Assert.Contains("Enemy 1-3", TestGame.Show("Levels/mobName"));
        // Mob 3 is the miniboss with a 15 s timer: after the 3 s wait the display reads 11.xx or
        // 12.xx s.
        Assert.Matches("bossTimeTxt  text=\"1[12]\\.\\d\\ds\"", TestGame.Show("Levels/bossTimeTxt"));
        // 12.5 s more runs past what is left, so the player is sent back to mob 2.
        GameHost.Execute("wait 12.5");
        Assert.Equal(2, gd.FIGHTING_MOB_ID);
        Assert.Contains("Enemy 1-2", TestGame.Show("Levels/mobName"));
        GameHost.Execute("call Levels.NextLevel");
        // On the second try, 14 s leave under 2 s on the display, which shows the timer restarted
        // from 15 rather than going on from where it ran out; 1.5 s more sends the player back
        // again.
        GameHost.Execute("wait 14");
        Assert.Equal(3, gd.FIGHTING_MOB_ID);
        Assert.Matches("bossTimeTxt  text=\"[01]\\.\\d\\ds\"", TestGame.Show("Levels/bossTimeTxt"));
        GameHost.Execute("wait 1.5");
        Assert.Equal(2, gd.FIGHTING_MOB_ID);

        // A stronger pin in a second slot plus auto advance are expected to take mob 3 within 10
        // s, leaving the miniboss flag off and kills recorded on mob 3.
        scripts.GetComponent<SpawnBalls>().SpawnBall(10, 0);
        TestGame.ToFormation(10, 1);
        GameHost.Execute("call Season.ToggleAutoAdvance");
        Assert.True(gd.AUTO_PROG);
        GameHost.Execute("wait 10");
        Assert.Equal(3, gd.FIGHTING_MOB_ID);
        Assert.False(l._isFightingMiniboss);
        Assert.True(scripts.GetComponent<StaticDataBase>().KillsList[3].MATADOS > 0);
        Assert.Equal("", errors.ToString());
    }

    // once the miniboss of Map 1 falls, the map lifts Map 2's fog; hovering a zone previews
    // it (an unreached one shows nothing new) and clicking it travels there and closes the map.
    [Fact]
    public void TheMapPreviewsAReachedZoneAndTravelsThere()
    {
        var errors = new StringWriter();
        GameObject scripts = TestGame.NewGamePastTutorial(errors);
        GameDataSave gd = scripts.GetComponent<Main>().GameDataList[0];
        MapLogic ml = scripts.GetComponent<MapLogic>();
        scripts.GetComponent<StaticDataBase>().CraftsDataSaveList[2].TIMES_COMPLETED_TOTAL = 1;
        scripts.GetComponent<SpawnBalls>().SpawnBall(10, 0);
        TestGame.ToFormation(10, 0);
        // AUTO_PROG is set on the save directly rather than by the toggle; after 90 s the furthest
        // mob is 3 and the new-map notice is shown.
        gd.AUTO_PROG = true;
        GameHost.Execute("wait 90");
        Assert.Equal(3, gd.MAX_MOB);
        Assert.Equal(1f, ml.newMapCG.alpha);

        GameHost.Execute("call ButtonsFunctions.ShowMap");
        // Opening the map hides the notice, and the third printed line of the fog tree shows alpha
        // 0, the fog over Map 2 lifted.
        Assert.Equal(0f, ml.newMapCG.alpha);
        Assert.Contains("alpha=0", TestGame.Show("Map/MapPanel/MapImg/nieblas").Split('\n')[2]);
        // Zone names are not map numbers: zone 3 previews Map 1 and zone 2 previews Map 2.
        GameHost.Execute("enter Map/MapPanel/MapImg/3");
        Assert.Contains("Map 1", TestGame.Show("MapLogic/fondoTitle"));
        GameHost.Execute("enter Map/MapPanel/MapImg/2");
        Assert.Contains("Map 2", TestGame.Show("MapLogic/fondoTitle"));
        Assert.True(ml.uncMats[2].activeSelf);
        GameHost.Execute("click Map/MapPanel/MapImg/3");
        Assert.Equal(3, gd.FIGHTING_MOB_ID);

        GameHost.Execute("click Map/MapPanel/MapImg/2");
        // Travelling to Map 2 puts the fight on mob 4, its first enemy, sets H_MAP, closes the map
        // and swaps the shown location.
        Assert.Equal(4, gd.FIGHTING_MOB_ID);
        Assert.Equal(2, gd.H_MAP);
        Assert.False(scripts.GetComponent<ButtonsFunctions>().mapGO.activeSelf);
        Assert.True(ml.Locations[2].activeSelf && !ml.Locations[1].activeSelf);
        GameHost.Execute("wait 3");
        Assert.Contains("Enemy 2-1", TestGame.Show("Levels/mobName"));
        Assert.Contains("Map 2", TestGame.Show("Levels/mapText"));

        // Once reached, Map 12 lists its tenth material among the common ones.
        gd.MAX_MOB = 35;
        GameHost.Execute("call ButtonsFunctions.ShowMap");
        GameHost.Execute("enter Map/MapPanel/MapImg/12");
        Assert.Contains("Map 12", TestGame.Show("MapLogic/fondoTitle"));
        Assert.True(ml.commonMats[9].activeSelf);
        Assert.Equal("", errors.ToString());
    }

    // the tooltip lists the fought mob's drops with amount, chance and icon.
    [Fact]
    public void TheDropTooltipListsTheMobsDrops()
    {
        var errors = new StringWriter();
        GameObject scripts = TestGame.NewGamePastTutorial(errors);
        Levels l = scripts.GetComponent<Levels>();
        // The tooltip is shown and hidden through its CanvasGroup alpha; the rows check the first
        // drop's name, amount, chance and icon, the second drop's name and the third drop's
        // chance.
        GameHost.Execute("call Levels.ShowDropTooltip");
        Assert.Equal(1f, l.dropTTCG.alpha);
        Assert.Contains("Mutated Lamp", TestGame.Show("Levels/dropTTname"));
        Assert.Contains("Grass", TestGame.Show("Levels/dM1n"));
        Assert.Contains("\"3\"", TestGame.Show("Levels/dM1c"));
        Assert.Contains("25%", TestGame.Show("Levels/dm1prob"));
        Assert.Contains("bossRewardImg[1]", TestGame.Show("Levels/d1i"));
        Assert.Contains("Wood", TestGame.Show("Levels/dM2n"));
        Assert.Contains("1.5%", TestGame.Show("Levels/dm3prob"));
        GameHost.Execute("call Levels.HideDropTooltip");
        Assert.Equal(0f, l.dropTTCG.alpha);
        Assert.Equal("", errors.ToString());
    }

    // the Leader 1 craft lists Leader 1; Kappa beats it inside its time; the kill pays
    // Crysblood and XP and starts the hour's cooldown, which goes on across a restart and ends
    // with the Leader ready again.
    [Fact]
    public void ALeaderIsFoughtRewardedAndComesBackAfterItsCooldown()
    {
        var errors = new StringWriter();
        GameObject scripts = TestGame.NewGamePastTutorial(errors);
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        Levels l = scripts.GetComponent<Levels>();
        // Marking craft 10 done and claiming its chest is the setup after which Leader 1 is
        // listed.
        sdb.CraftsDataSaveList[10].TIMES_COMPLETED_TOTAL = 1;
        scripts.GetComponent<Chests>().SpawnChest(310, 0, 10, "Craft completed!", "");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        scripts.GetComponent<SpawnBalls>().SpawnBall(10, 0);
        TestGame.ToFormation(10, 0);

        GameHost.Execute("call ButtonsFunctions.ShowBoss");
        // Before any fight, Leader 1 is level 1 at 0.00% and ready, and Leader 2 stays hidden.
        Assert.Contains("Leader 1 Lv.1 (0.00%)", TestGame.Show("Levels/_bossContainer/1/Nombre"));
        Assert.Contains("READY", TestGame.Show("Levels/_bossContainer/1/Time"));
        Assert.False(l._bossContainer.transform.Find("2").gameObject.activeSelf);
        GameHost.Execute("click Levels/_bossContainer/1/InfoButton");
        Assert.Contains("RESISTANCES | <color=red>50% </color>", TestGame.Show("Levels/bossInfoTxt2"));
        GameHost.Execute("click Levels/_bossContainer/1/Fight");
        Assert.Contains("Challenge #1", TestGame.Show("Levels/mapText"));
        GameHost.Execute("click Levels/_bossContainer/1/Fight");
        Assert.Contains("You are already fighting a Leader.", TestGame.Notifications());

        // Within 8 s the leader falls once, for 10 EXP and 25 of material 12, the Crysblood.
        GameHost.Execute("wait 8");
        Assert.Equal(1, sdb.BossSaveList[1].KILLS);
        Assert.Equal(10, sdb.BossSaveList[1].EXP);
        Assert.Equal(25, sdb.MaterialsList[12].CANTIDAD);
        // 10 EXP reads as 50.00%, so level 1 here takes 20 EXP.
        Assert.Contains("Leader 1 Lv.1 (50.00%)", TestGame.Show("Levels/_bossContainer/1/Nombre"));
        // The hour's cooldown starts at the kill, so seconds later it reads 00:59: and the Fight
        // button is hidden.
        Assert.Contains("00:59:", TestGame.Show("Levels/_bossContainer/1/Time"));
        Assert.False(l._bossContainer.transform.Find("1/Fight").gameObject.activeSelf);
        Assert.Equal(1f, l.bossChestPanelGO.alpha);
        GameHost.Execute("call Levels.ShowRewards");
        Assert.Contains("x25", TestGame.Show("Levels/_bossRewardsContainer"));
        GameHost.Execute("call Levels.CloseBossRW");
        Assert.False(l.cycleLeader);

        GameHost.Execute("wait 600");
        GameHost.Execute("call SaveLoad.SaveAll");
        GameHost.Execute("wait 100");
        scripts = TestGame.Restart(2);
        l = scripts.GetComponent<Levels>();
        // About 700 s have passed since the kill, 600 before the save and 100 after it, so the
        // hour shows 00:48:; 2900 s more end it.
        Assert.Contains("00:48:", TestGame.Show("Levels/_bossContainer/1/Time"));
        GameHost.Execute("wait 2900");
        Assert.Contains("READY!", TestGame.Show("Levels/_bossContainer/1/Time"));
        Assert.True(l._bossContainer.transform.Find("1/Fight").gameObject.activeSelf);
        Assert.False(scripts.GetComponent<StaticDataBase>().BossSaveList[1].IS_ON_CD);
        Assert.Equal("", errors.ToString());
    }

    // with the season's rest options, resting starts when the last pin falls and ends when
    // the pins are healed; the enemy waits meanwhile. The replicator needs RCap and spends one a
    // kill for a second loot roll.
    [Fact]
    public void RestHealsThePinsAndTheReplicatorSpendsRCapPerKill()
    {
        var errors = new StringWriter();
        GameObject scripts = TestGame.NewGamePastTutorial(errors);
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        // Buying prestige items 3 and 4 gives the season's rest options; they are saved and the
        // game restarted before the test relies on them.
        sdb.PrestigeSaveList[3].COMPRADO = 1;
        sdb.PrestigeSaveList[4].COMPRADO = 1;
        GameHost.Execute("call SaveLoad.SaveAll");
        scripts = TestGame.Restart(2);
        sdb = scripts.GetComponent<StaticDataBase>();
        Levels l = scripts.GetComponent<Levels>();
        GameDataSave gd = scripts.GetComponent<Main>().GameDataList[0];
        SpawnBalls spawn = scripts.GetComponent<SpawnBalls>();

        Assert.Equal(1f, l.restoOptionsButton.alpha);
        GameHost.Execute("call Levels.OpenRestOptions");
        GameHost.Execute("call Levels.ToggleAOR");
        GameHost.Execute("call Levels.ToggleAOF");
        Assert.True(gd.AOR_ON && gd.AOF_ON && l.autoR.activeSelf && l.autoF.activeSelf);
        GameHost.Execute("call Levels.CloseRestOptions");
        GameHost.Execute("call Levels.ToggleRest");
        Assert.True(l.resting && l.restFlame.activeSelf);
        GameHost.Execute("call Levels.ToggleRest");
        Assert.False(l.resting || l.restFlame.activeSelf);

        // With only pin 1 placed, the fight goes on until that pin falls; resting then begins with
        // it in the dead container.
        TestGame.ToFormation(1, 0);
        for (int i = 0; i < 100 && !l.resting; i++) GameHost.Execute("wait 1");
        Assert.True(l.resting);
        Assert.Equal(1, spawn.deadBolasContainer.transform.childCount);
        // While resting, the enemy's attack bar stays frozen: five seconds later its fill is
        // unchanged.
        float bar = l.mobAttackBar.fillAmount;
        GameHost.Execute("wait 5");
        Assert.Equal(bar, l.mobAttackBar.fillAmount);
        // Rest ends within 30 s once the pin is healed, and the pin is back among the active ones.
        for (int i = 0; i < 30 && l.resting; i++) GameHost.Execute("wait 1");
        Assert.False(l.resting);
        Assert.Equal(1, spawn.activeBolasContainer.transform.childCount);

        GameHost.Execute("call Levels.ToggleReplication");
        Assert.Contains("You have no RCap.", TestGame.Notifications());
        gd.REPLICATIONS = 2;
        GameHost.Execute("call Levels.ToggleReplication");
        Assert.True(gd.IS_REPLICATING && l.replicationgOn.activeSelf);
        // Starting from 2 RCap, three more kills leave 0, and the replications text reads 0.
        double kills = sdb.KillsList[1].MATADOS;
        for (int i = 0; i < 60 && sdb.KillsList[1].MATADOS < kills + 3; i++) GameHost.Execute("wait 1");
        Assert.Equal(0, gd.REPLICATIONS);
        Assert.Contains("text=\"0\"", TestGame.Show("Levels/replicationsText"));
        Assert.Equal("", errors.ToString());
    }
}
