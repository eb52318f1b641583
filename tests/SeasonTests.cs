/*
 * Drives the season tree, the season reset and the auto-fuse loop through GameHost commands and
 * checks the saved data after each step. Boot starts a fresh game and caches Season,
 * StaticDataBase and Main; each test then writes the season-point balance TEMP_SP or progress
 * counters directly before acting.
 */
using UnityEngine;
using Xunit;

public class SeasonTests
{
    GameObject scripts;
    Season season;
    StaticDataBase sdb;
    Main m;

    // A fresh game on its own server file.
    void Boot()
    {
        scripts = TestGame.NewGame();
        season = scripts.GetComponent<Season>();
        sdb = scripts.GetComponent<StaticDataBase>();
        m = scripts.GetComponent<Main>();
    }

    [Fact]
    public void BuyingANodeSpendsItsCostAndGivesItsBonusAndRefusalsKeepThePoints()
    {
        Boot();
        GameDataSave gd = m.GameDataList[0];
        gd.TEMP_SP = 30;

        // Magnet 1 (29) needs the root (0), not bought yet.
        GameHost.Execute("click Season/treeContainer/29");
        Assert.False(season.GetSeason(29));
        // A refused node spends nothing and leaves the magnet multiplier at its base of 1.
        Assert.Equal(30, gd.TEMP_SP);
        Assert.Equal(1, season.magnet);

        GameHost.Execute("click Season/treeContainer/0");
        GameHost.Execute("click Season/treeContainer/29");
        Assert.True(season.GetSeason(29));
        Assert.Equal(1, sdb.PrestigeSaveList[29].COMPRADO);
        // The root and Magnet 1 together cost 6 of the 30 points.
        Assert.Equal(24, gd.TEMP_SP);
        // Magnet 1 raises the multiplier to 1.02, compared to 6 decimal places.
        Assert.Equal(1.02, season.magnet, 6);
        Assert.Equal("boughtSprite", GameObject.Find("Season/treeContainer/29/Imagen").GetComponent<UnityEngine.UI.Image>().sprite.name);

        // Auto Fuse I (28) shows the auto-fuse panel.
        GameHost.Execute("click Season/treeContainer/28");
        Assert.True(season.GetSeason(28));
        Assert.Equal(1, season.aFuseCG.alpha);
        Assert.Equal(4, gd.TEMP_SP);

        // Magnet 2 costs 10: refused, nothing spent.
        GameHost.Execute("click Season/treeContainer/30");
        Assert.False(season.GetSeason(30));
        Assert.Equal(4, gd.TEMP_SP);
        Assert.Equal(1.02, season.magnet, 6);
    }

    [Fact]
    public void NewSeasonAwardsThePointsShownAndResetsTheSeasonButKeepsTunedStats()
    {
        Boot();
        GameDataSave gd = m.GameDataList[0];
        Levels levels = scripts.GetComponent<Levels>();
        sdb.KillsList[35].MATADOS = 1;
        gd.PRES_KILLS1 = 1000;
        gd.PRES_LEADER1 = 2;
        gd.PRES_KILLS = 5000;
        gd.TOTAL_CELLS = 50;
        sdb.TunedSaveDataList[0].DAMAGE = 7;
        sdb.TunedSaveDataList[0].EXP = 100;
        levels.CheckProgressUnlocks(false);

        // 1000 kills / 100 + 2 Leaders x 10.
        GameHost.Execute("call Season.UpdateResumenTotalSP");
        Assert.Contains("30 Season Points", season.resumenSPText.text);

        GameHost.Execute("call Season.NewSeason");
        // The 30 awarded goes into both the spendable and lifetime totals and is kept as the last
        // season's award.
        Assert.Equal(30, gd.TEMP_SP);
        Assert.Equal(30, gd.TOTAL_SP);
        Assert.Equal(30, gd.LAST_SEASON_POINTS);
        Assert.Equal(1, gd.SEASONNUM);
        Assert.Equal(0, gd.PRES_KILLS1);
        Assert.Equal(0, gd.PRES_LEADER1);
        // Season counters reset while lifetime kills stay; tuned damage survives but tuned
        // experience is wiped.
        Assert.Equal(5000, gd.PRES_KILLS);
        Assert.Equal(0, sdb.KillsList[35].MATADOS);
        Assert.Equal(0, gd.TOTAL_CELLS);
        Assert.Equal(0, sdb.TunedSaveDataList[0].EXP);
        Assert.Equal(7, sdb.TunedSaveDataList[0].DAMAGE);
        // The fight starts again from mob 1.
        Assert.Equal(1, gd.FIGHTING_MOB_ID);
        Assert.False(levels.confirmResetButton.activeSelf);
    }

    [Fact]
    public void AutoFuseToggleStartsTheLoopThatFusesAPairAfterAutoFtime()
    {
        Boot();
        SpawnBalls spawn = scripts.GetComponent<SpawnBalls>();
        // 21 points cover the root and Auto Fuse I.
        m.GameDataList[0].TEMP_SP = 21;
        GameHost.Execute("click Season/treeContainer/0");
        GameHost.Execute("click Season/treeContainer/28");
        Assert.True(season.GetSeason(28));
        // Two Core I (109) pins, whose set's autofuse flag is on; they fuse into E2XV (110).
        m.GameDataList[0].AUTOCORE = true;
        spawn.SpawnBall(109, 0, false, false, false, false, 0, false);
        spawn.SpawnBall(109, 0, false, false, false, false, 0, false);

        // A new game has AUTOF on: off, the loop stops and nothing fuses.
        GameHost.Execute("call Season.ToggleAutoFuse");
        Assert.False(m.GameDataList[0].AUTOF);
        // Waiting one second past autoFtime gives the loop time for a tick, had it been running.
        GameHost.Execute("wait " + (season.autoFtime + 1));
        Assert.Equal(2, TestGame.InBag(spawn, 109));

        // On again, the loop runs again and fuses the pair.
        GameHost.Execute("call Season.ToggleAutoFuse");
        Assert.True(m.GameDataList[0].AUTOF);
        GameHost.Execute("wait " + (season.autoFtime + 1));
        Assert.Equal(0, TestGame.InBag(spawn, 109));
        Assert.Equal(1, TestGame.InBag(spawn, 110));
    }
}
