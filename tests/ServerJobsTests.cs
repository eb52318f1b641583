using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading;
using Steamworks;
using UnityEngine;
using Xunit;

// The player's jobs that rest on the server: the tower, the Derium shop, promo codes, the daily
// check-in and achievements with their leaderboard and Steam stats.
public class ServerJobsTests
{
    // the key opens the tower, dismantled pins buy a second slot, an expedition rolls a floor
    // into it and the floor is fought; all of it is there again after a restart.
    [Fact]
    public void TheTowerOpensRollsAFloorIntoABoughtSlotAndFightsIt()
    {
        SteamUserStats.Reset();
        Stopwatch started = Stopwatch.StartNew();
        GameObject scripts = TestGame.NewGameWithDerium(5000);
        TowerLogic t = scripts.GetComponent<TowerLogic>();
        GameDataSave gd = scripts.GetComponent<Main>().GameDataList[0];
        PlayFabConnect p = scripts.GetComponent<PlayFabConnect>();
        SpawnBalls spawn = scripts.GetComponent<SpawnBalls>();
        spawn.SpawnBall(144, 0);
        for (int i = 0; i < 6; i++) spawn.SpawnBall(32, 0);

        GameHost.Execute("call TowerLogic.UnlockTower");
        Assert.False(gd.TOWER_UNLOCKED);
        GameHost.Execute("hold C");
        GameHost.Execute("call TowerLogic.UnlockTower");
        Assert.True(gd.TOWER_UNLOCKED);
        Assert.Equal(1, gd.PISOS);
        Assert.False(t.towerBlockGO.activeSelf);
        Assert.Contains("tower", SteamUserStats.Achievements);

        // Six pins of 5 Key Fragments pay the second slot (30).
        GameHost.Execute("call TowerLogic.ShowBuySlot");
        for (int i = 0; i < 6; i++) GameHost.Execute("click TowerLogic/TowerDismantleContainer/32[0]");
        GameHost.Execute("release C");
        Assert.Equal(30, gd.KF);
        GameHost.Execute("call TowerLogic.BuyTowerSlot");
        Assert.Equal(2, gd.PISOS);
        Assert.Equal(0, gd.KF);

        // The first expedition waits out the 5 s cooldown (real time) from the start.
        Thread.Sleep(Math.Max(0, 5500 - (int)started.ElapsedMilliseconds));
        GameHost.Execute("call TowerLogic.ShowRollFloorWindo");
        GameHost.Execute("call TowerLogic.RollTorreCheck false");
        Assert.Single(t.TempFloorList);
        Assert.Equal(4800, p.derium);
        Assert.Contains("NOICE!", TestGame.Notifications());

        GameHost.Execute("hold C");
        GameHost.Execute("click TowerLogic/_ownedFloorListContainer/EmptyFloor/Replace");
        GameHost.Execute("release C");
        Assert.Equal(2, t.FloorList.Count);
        Assert.Empty(t.TempFloorList);

        GameHost.Execute("enter TowerLogic/_floorContainer/PisoPrefab(Clone)[1]");
        GameHost.Execute("click TowerLogic/_floorContainer/PisoPrefab(Clone)[1]/showInfo/FightButton");
        Assert.True(t.fightingFloor);
        Assert.Same(t.FloorList[1], t.fightingFloorData);
        GameHost.Execute("wait 2");
        Assert.Equal(t.FloorList[1].HP, scripts.GetComponent<Levels>().MONSTER_HP_MAX);

        GameHost.Execute("call PlayerQuit.ConfirmYes");
        scripts = TestGame.Restart(2);
        t = scripts.GetComponent<TowerLogic>();
        gd = scripts.GetComponent<Main>().GameDataList[0];
        Assert.True(gd.TOWER_UNLOCKED);
        Assert.False(t.towerBlockGO.activeSelf);
        Assert.Equal(2, gd.PISOS);
        Assert.Equal(2, t.FloorList.Count);
        Assert.Equal(2, t._floorContainer.transform.Cast<Transform>().Count(c => c.name == "PisoPrefab(Clone)"));
    }

    // every normal expedition of four stars or more brings a tier-2 drop.
    [Fact]
    public void AFourStarExpeditionAlwaysBringsATierTwoDrop()
    {
        TowerLogic t = TestGame.NewGame(2).GetComponent<TowerLogic>();
        GameHost.Execute("hold C");
        for (int fourStars = 0; fourStars < 12;)
        {
            GameHost.Execute("call TowerLogic.RollFloor false");
            FloorData f = t.TempFloorList[0];
            if (t.GetFloorTier(f.HP_TIER + f.DMG_TIER + f.SPEED_TIER + f.TARGET_TIER) >= 4)
            {
                fourStars++;
                Assert.True(f.DROP3 > 0);
            }
            GameHost.Execute("call TowerLogic.DiscardTempSlotFloor");
        }
    }

    // a chained upgrade is charged, gives its bonus and shows the next tier; the 5 s buy
    // cooldown refuses a second buy; a repeatable pack can be bought after it; all kept on restart.
    [Fact]
    public void TheDeriumShopSellsAnUpgradeAndARepeatablePack()
    {
        GameObject scripts = TestGame.NewGameWithDerium(1000);
        DeriumShop der = scripts.GetComponent<DeriumShop>();
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        PlayFabConnect p = scripts.GetComponent<PlayFabConnect>();
        GameDataSave gd = scripts.GetComponent<Main>().GameDataList[0];

        GameHost.Execute("click DeriumShop/_deriumShopContainer/4/bg2/buybut");
        Assert.True(sdb.DeriumShopList[4].BOUGHT);
        Assert.Equal(1.05, der.energyBU);
        Assert.Equal(950, p.derium);
        Assert.Contains("deriumText  text=\"950\"", GameHost.Execute("show PlayFabConnect/deriumText"));
        Assert.False(der._deriumShopContainer.transform.Find("4").gameObject.activeSelf);
        Assert.True(der._deriumShopContainer.transform.Find("5").gameObject.activeSelf);

        GameHost.Execute("click DeriumShop/_deriumShopContainerRep/83/bg2/buybut");
        Assert.Contains("Wait 5 seconds to buy more stuff.", TestGame.Notifications());
        Assert.Equal(0, gd.REPLICATIONS);

        GameHost.Execute("wait 5.1");
        GameHost.Execute("click DeriumShop/_deriumShopContainerRep/83/bg2/buybut");
        Assert.Equal(100, gd.REPLICATIONS);
        Assert.Equal(900, p.derium);
        Assert.False(sdb.DeriumShopList[83].BOUGHT);

        scripts = TestGame.Restart(2);
        Assert.True(scripts.GetComponent<StaticDataBase>().DeriumShopList[4].BOUGHT);
        Assert.Equal(1.05, scripts.GetComponent<DeriumShop>().energyBU);
        Assert.Equal(100, scripts.GetComponent<Main>().GameDataList[0].REPLICATIONS);
        Assert.Equal(900, scripts.GetComponent<PlayFabConnect>().derium);
    }

    // an unknown code is refused, a listed one gives its chest and the achievement once; the
    // used code is refused again, also after a restart.
    [Fact]
    public void APromoCodeGivesItsRewardOnce()
    {
        SteamUserStats.Reset();
        GameObject scripts = TestGame.NewGame(2);
        Codes codes = scripts.GetComponent<Codes>();

        GameHost.Execute("type Codes/iFieldCode NOPE");
        GameHost.Execute("call Codes.CheckCodePositive");
        Assert.Equal(1f, codes.redeemCG.alpha);
        GameHost.Execute("call Codes.RedeemCode");
        Assert.Contains("This code does not exist or already expired.", TestGame.Notifications());

        GameHost.Execute("wait 5.1");
        GameHost.Execute("type Codes/iFieldCode RCAP");
        GameHost.Execute("call Codes.RedeemCode");
        Assert.Contains("You got 100 RCap!!!", GameHost.Execute("show Chests/rewardText"));
        GameHost.Execute("call Chests.ClaimChest");
        Assert.Equal(100, scripts.GetComponent<Main>().GameDataList[0].REPLICATIONS);
        Assert.Contains("text=\"100\"", GameHost.Execute("show Levels/replicationsText"));
        Assert.True(scripts.GetComponent<AchievementManager>().achievements["COUPONER"].Unlocked);
        Assert.Contains("coupon", SteamUserStats.Achievements);

        scripts = TestGame.Restart(2);
        Assert.Equal(100, scripts.GetComponent<Main>().GameDataList[0].REPLICATIONS);
        GameHost.Execute("type Codes/iFieldCode RCAP");
        GameHost.Execute("call Codes.RedeemCode");
        Assert.Contains("You already used this code.", TestGame.Notifications());
        Assert.Equal(100, scripts.GetComponent<Main>().GameDataList[0].REPLICATIONS);
    }

    // the first check-in pays day 1 and marks it; a second one the same day pays nothing;
    // the next day the streak goes on, and after a missed day it starts again, unless a streak of
    // 40 has earned LOGGER KAPPA ("Your streak will never be broken").
    [Fact]
    public void TheDailyCheckInPaysOncePerDayAndKeepsTheStreak()
    {
        GameObject scripts = TestGame.NewGame(2);
        Checkin cin = scripts.GetComponent<Checkin>();
        Assert.Equal(1f, cin.checkinButton.alpha);

        GameHost.Execute("call Checkin.CheckIn");
        Assert.Equal(100, scripts.GetComponent<PlayFabConnect>().derium);
        Assert.Equal(.4f, cin.checkinButton.alpha);
        Assert.Contains("Success!", TestGame.Notifications());
        Assert.Matches(@"^Last Checkin: \d\d/\d\d/\d{4}$", cin.lastCheckinText.text);
        Assert.True(cin._rewContainer.transform.Find("1/done").gameObject.activeSelf);
        Assert.False(cin._rewContainer.transform.Find("2/done").gameObject.activeSelf);

        scripts = TestGame.Restart(2);
        GameHost.Execute("call Checkin.CheckIn");
        Assert.Equal(100, scripts.GetComponent<PlayFabConnect>().derium);

        // A day later: the last check-in was yesterday.
        EditLastCheckIn(-1);
        cin = TestGame.Restart(2).GetComponent<Checkin>();
        GameHost.Execute("call Checkin.CheckIn");
        Assert.Equal(200, cin.GetComponent<PlayFabConnect>().derium);
        Assert.Equal(2, cin.cStreak);
        Assert.True(cin._rewContainer.transform.Find("2/done").gameObject.activeSelf);

        // Two days later: yesterday was missed.
        EditLastCheckIn(-2);
        cin = TestGame.Restart(2).GetComponent<Checkin>();
        GameHost.Execute("call Checkin.CheckIn");
        Assert.Contains("Your consecutive login streak has been broken.", TestGame.Notifications());
        Assert.Equal(1, cin.cStreak);

        // Day 40 of a streak, then a missed day.
        EditLastCheckIn(-1, 39);
        cin = TestGame.Restart(2).GetComponent<Checkin>();
        GameHost.Execute("call Checkin.CheckIn");
        Assert.Equal(40, cin.cStreak);
        Assert.True(cin.GetComponent<AchievementManager>().achievements["LOGGER KAPPA"].Unlocked);
        EditLastCheckIn(-2);
        cin = TestGame.Restart(2).GetComponent<Checkin>();
        GameHost.Execute("call Checkin.CheckIn");
        Assert.DoesNotContain("broken", TestGame.Notifications());
        Assert.Equal(41, cin.cStreak);
    }

    // Moves the server's record of the last check-in by whole days and, if given, sets the streak.
    static void EditLastCheckIn(int days, int streak = 0)
    {
        string file = Environment.GetEnvironmentVariable("PLAYFAB_STANDIN_FILE");
        string text = Regex.Replace(File.ReadAllText(file), @"NextEligibleGrant\\"":(\d+)",
            x => "NextEligibleGrant\\\":" + (long.Parse(x.Groups[1].Value) + days));
        if (streak > 0) text = Regex.Replace(text, @"LoginStreak\\"":\d+", "LoginStreak\\\":" + streak);
        File.WriteAllText(file, text);
    }

    // kills earn an achievement on the 5 s check with its pop-up, which a click hides; its
    // tile shows its progress; the leaderboard lists the points; a save sends the Steam stats.
    [Fact]
    public void KillsEarnAnAchievementThatReachesTheLeaderboardAndSteam()
    {
        SteamUserStats.Reset();
        GameObject scripts = TestGame.NewGame(11);
        AchievementManager ach = scripts.GetComponent<AchievementManager>();
        scripts.GetComponent<Main>().GameDataList[0].TOTAL_KILLS = 10;

        GameHost.Execute("wait 5");
        Assert.True(ach.achievements["OVERCHARGE I"].Unlocked);
        Assert.Contains("OVERCHARGE I\\nACHIEVEMENT COMPLETED!", GameHost.Execute("show EarnCanvas"));
        GameHost.Execute("click EarnCanvas/visualAchievement(Clone)");
        Assert.DoesNotContain("visualAchievement", GameHost.Execute("show EarnCanvas"));

        GameHost.Execute("click AchievementManager/catContainer/CombatCat/achievementPrefab(Clone)[0]");
        Assert.Contains("OVERCHARGE I (5p)", ach.textInfo.text);
        Assert.Contains("<color=#7EFF7E>10</color>", ach.textInfo.text);

        GameHost.Execute("call ButtonsFunctions.ToggleHighscores");
        GameHost.Execute("call AchievementManager.GetAchLeaderboard");
        int points = ach.achievements.Values.Where(a => a.Unlocked).Sum(a => a.Points);
        Assert.Contains("1. Player", ach.achLBList.text);
        Assert.Contains(points + "p", ach.achLBList.text);

        GameHost.Execute("call SaveLoad.SaveAll");
        Assert.Equal(10, SteamUserStats.StoredStats["overcharges"]);
        Assert.True(SteamUserStats.StoredStats["playtime"] >= 10);
    }
}
