/*
 * Plays the timed and seasonal events from a new game through the same command host that the
 * player's clicks use: the slime bubble, the Valentines shop and chocolate drops, the Halloween
 * pumpkin garden, the Christmas present slot and elves, and the Christmas20 hitters and board.
 * Games that pay in Derium come from NewGameWithDerium, which seeds the account balance and the
 * runningEvent title key. The price checks read the balance back from PlayFabConnect.derium, so
 * each expected amount is the start value minus the prices paid. Save-and-restart checks call
 * SaveAll first and then fetch components again from the scripts object that Restart returns.
 */
using PlayFab;
using UnityEngine;
using Xunit;

public class EventJobsTests
{
    // A new player whose server account holds this much Derium, with title data set as the
    // server would have it before the game signs in.
    static GameObject NewGameWithDerium(int derium, string runningEvent = "normal")
    {
        // derium is the balance that the price checks below count down from. runningEvent picks
        // which event's theme and drops are active, and it is "normal" unless a test asks for
        // another.
        GameObject scripts = TestGame.NewGameWithDerium(derium, 0);
        PlayFabStandIn.SetTitleData("runningEvent", runningEvent);
        // Lets two seconds of game time pass before the test issues any command.
        GameHost.Execute("wait 2");
        return scripts;
    }

    [Fact]
    public void SlimeBubbleComesWithinItsTimeAndClickingItGivesTheSmallPotionPin()
    {
        GameObject scripts = TestGame.NewGame();
        Main m = scripts.GetComponent<Main>();
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();

        // Waiting past 20000 s gives the bubble time to appear. Both the bubble in containerSlime
        // and its alert must then exist.
        GameHost.Execute("wait 20001");
        Assert.NotEqual(0, m.containerSlime.transform.childCount);
        Assert.NotEqual(0, m.slimeAlertContainer.transform.childCount);

        // The click targets the spawned clone by name. It counts one slime, removes the alert and
        // opens the chest panel with the slime text.
        GameHost.Execute("click Main/containerSlime/slimePref(Clone)");
        Assert.Equal(1, m.GameDataList[0].SLIMES);
        Assert.Equal(0, m.slimeAlertContainer.transform.childCount);
        Assert.Contains("BLOOP BLOOOOP!", GameHost.Execute("show Chests/encontradoText"));

        // The count is read before the claim, so the +1 check holds whatever amount of pin 129 the
        // new game starts with.
        int pins = sdb.NewPins[129].AM;
        GameHost.Execute("call Chests.ClaimChest");
        Assert.Equal(pins + 1, sdb.NewPins[129].AM);
    }

    [Fact]
    public void ValentinesShopSellsForChocolateAndDeriumUnderItsTheme()
    {
        // 5000 Derium is exactly the price of shop slot 3, so buying it leaves a balance of 0.
        GameObject scripts = NewGameWithDerium(5000, "valentines");
        Valentines val = scripts.GetComponent<Valentines>();
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        PlayFabConnect p = scripts.GetComponent<PlayFabConnect>();
        // Under the valentines theme, the craft panel's second activated image comes from the
        // valentines sprite set.
        Assert.Equal("valentinesSprites[3]", scripts.GetComponent<CraftLogic>().activatedImg[1].name);

        // The 10 chocolates a player starts with buy The Cupid Formation, which opens the exchange.
        GameHost.Execute("call ButtonsFunctions.ShowValentines");
        Assert.Contains("x10", GameHost.Execute("show Valentines/ch1"));
        // Converting chocolate before the first shop item is bought is refused with a popup.
        GameHost.Execute("call Valentines.ConvertChocolate 1");
        Assert.Contains("buy The Cupid Formation first", GameHost.Execute("show Main/popUpText"));
        // Slot 1 is paid with the starting chocolates. Its chest gives formation 18 at level 1 and
        // hides that slot's buy button.
        GameHost.Execute("call Valentines.BuyShopItem 1");
        GameHost.Execute("call Chests.ClaimChest");
        Assert.Equal(1, sdb.OwnedFormationsList[18].LEVEL);
        Assert.False(val.shopBuy1.activeSelf);

        // Slot 3 is paid in Derium.
        GameHost.Execute("call Valentines.BuyShopItem 3");
        // The test does not wait here, so the purchase must already be recorded and the processing
        // flag cleared when BuyShopItem returns.
        Assert.True(val.ValentinesList[0].REW3);
        Assert.False(val.procesandoEventCompra);
        Assert.False(val.shopBuy3.activeSelf);
        Assert.Equal(0, p.derium);
        GameHost.Execute("call Chests.ClaimChest");
        Assert.Equal(1, sdb.OwnedFormationsList[20].LEVEL);
        Assert.Contains("3.33%", GameHost.Execute("show Valentines/eventPCtext"));
    }

    // While the event runs, hits on the Candy House (it never dies) drop chocolates of the five
    // tiers, 22 stored each, counted for the readout.
    [Fact]
    public void ValentinesChocolatesDropWhileFightingTheCandyHouse()
    {
        Valentines val = NewGameWithDerium(0, "valentines").GetComponent<Valentines>();
        TestGame.PassTutorial();
        TestGame.ToFormation(1, 0);
        // Summons the house, opens the panel that shows the counts, and then lets 120 s of
        // fighting run.
        foreach (string c in new[] { "call Valentines.SummonHouse", "call ButtonsFunctions.ShowValentines", "wait 120" })
            GameHost.Execute(c);

        Assert.True(val.totalChoc > 0);
        // totalChoc must equal the sum of the five per-tier counters of this session.
        Assert.Equal(val.totalChoc, val.choc1temp + val.choc2temp + val.choc3temp + val.choc4temp + val.choc5temp);
        // Each tier-1 drop adds 22 to the stored CHOCO_AM1 on top of its starting value. The
        // comparison uses 6 decimals because the value is a double.
        Assert.Equal(220.86 + 22 * val.choc1temp, val.ValentinesList[0].CHOCO_AM1, 6);
        // The panel shows the 10 starting chocolates plus this session's tier-1 drops, so 3 drops
        // read x13.
        Assert.Contains("x" + (10 + val.choc1temp), GameHost.Execute("show Valentines/ch1"));
        Assert.DoesNotContain("): 0\n", GameHost.Execute("show Valentines/ChocPStext"));

        // Once the event is over, nothing drops
        double total = val.totalChoc;
        // Setting the flag directly ends the event without a restart, and 60 more seconds must
        // leave the total unchanged.
        val.GetComponent<PlayFabConnect>().runningEvent = "normal";
        GameHost.Execute("wait 60");
        Assert.Equal(total, val.totalChoc);
    }

    [Fact]
    public void HalloweenPumpkinsGrowFromTheSlotMachineAndTheGardenIsSaved()
    {
        GameObject scripts = NewGameWithDerium(1000);
        Halloween hall = scripts.GetComponent<Halloween>();
        PlayFabConnect p = scripts.GetComponent<PlayFabConnect>();
        Main m = scripts.GetComponent<Main>();

        // The first four slots are clicked without any purchase, and slot 0 then shows an empty
        // pumpkin at 0.0%.
        for (int i = 0; i < 4; i++) GameHost.Execute("call Halloween.ClickPumpkin " + i);
        Assert.Contains("0.0%", GameHost.Execute("show Halloween/_pumpContainer/pumpkin0"));

        // A locked slot asks first, then costs 250 Derium.
        GameHost.Execute("call Halloween.ClickPumpkin 4");
        Assert.True(hall.confirmationpumpkinGO.activeSelf);
        // Confirming unlocks slot 4: 1000 - 250 = 750 Derium.
        GameHost.Execute("call Halloween.ConfirmBuy");
        Assert.True(hall.SeedsList[4].UNLOCKED);
        Assert.Equal(750, p.derium);

        // Each roll costs 50 and gives 10 candies to the planted pumpkins; a full one is harvested
        // into fear.
        int full = -1;
        // Rolls until some planted pumpkin is full, at most 8 times, which costs at most 400
        // Derium.
        for (int roll = 1; full < 0 && roll <= 8; roll++)
        {
            GameHost.Execute("call Halloween.TryHallSlot");
            // The wait lets the roll settle before the balances are read. After roll 3, candies
            // are 30 and Derium is 750 - 150 = 600.
            GameHost.Execute("wait 5");
            Assert.Equal(roll * 10, hall.HalloweenList[0].CANDIES);
            Assert.Equal(750 - roll * 50, p.derium);
            // A pumpkin is full once its CHARGES reach the CANDIES_TO_HARVEST entry for its TIER.
            full = hall.SeedsList.FindIndex(s => s.PLANTED && s.CHARGES >= hall.CANDIES_TO_HARVEST[s.TIER]);
        }
        Assert.True(full >= 0);
        // Harvesting unplants the pumpkin and adds fear points. The tank bar is filled as fear /
        // 5, so 2 fear points fill it to 0.4.
        GameHost.Execute("call Halloween.ClickPumpkin " + full);
        Assert.False(hall.SeedsList[full].PLANTED);
        Assert.True(hall.HalloweenList[0].FEAR_POINTS > 0);
        Assert.Equal(hall.HalloweenList[0].FEAR_POINTS / 5f, hall.tankBar.fillAmount, 3);

        // The garden and the candies come back after a restart.
        scripts.GetComponent<SaveLoad>().SaveAll();
        // These values are taken after SaveAll, so the restart must bring back exactly these
        // numbers.
        int candies = hall.HalloweenList[0].CANDIES, fear = hall.HalloweenList[0].FEAR_POINTS;
        // Restart returns a new scripts object, so hall has to be fetched again from it.
        scripts = TestGame.Restart(2);
        hall = scripts.GetComponent<Halloween>();
        Assert.Equal(candies, hall.HalloweenList[0].CANDIES);
        Assert.Equal(fear, hall.HalloweenList[0].FEAR_POINTS);
        Assert.True(hall.SeedsList[4].UNLOCKED);
        Assert.Equal(fear / 5f, hall.tankBar.fillAmount, 3);
    }

    [Fact]
    public void ChristmasSlotGivesPresentsAndAClaimedPresentGoalAddsAWorkingElf()
    {
        // 50 Derium pays for exactly one slot roll and leaves 0.
        GameObject scripts = NewGameWithDerium(50);
        ChristEvent chr = scripts.GetComponent<ChristEvent>();
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();

        GameHost.Execute("call ButtonsFunctions.ShowChristmas");
        // The roll and the 5 s wait give 25 presents. The processing flag is cleared afterwards,
        // so another roll could start.
        GameHost.Execute("call ChristEvent.TryEventRoll");
        GameHost.Execute("wait 5");
        Assert.Equal(25, sdb.ChristSaveList[0].PRESENTS);
        Assert.Equal(0, scripts.GetComponent<PlayFabConnect>().derium);
        Assert.False(chr.procesandoEventRoll);

        sdb.ChristSaveList[0].PRESENTS = 2000;
        // Claiming goal 1 adds one elf and shows its reward text. Over the next 11 s the working
        // elf must bring the count to at least 2003.
        GameHost.Execute("call ChristEvent.ClaimRewardElf 1");
        Assert.Equal(1, sdb.ChristSaveList[0].ELFS);
        Assert.Contains("Lambda", GameHost.Execute("show Chests/rewardText"));
        GameHost.Execute("wait 11");
        Assert.True(sdb.ChristSaveList[0].PRESENTS >= 2003);
    }

    [Fact]
    public void Christmas20HittersEarnPoopsTheBoardRevealsAPrizeAndProgressIsSaved()
    {
        // 125 Derium = 50 to deal the board + 75 for one reveal, so nothing is left after both.
        GameObject scripts = NewGameWithDerium(125);
        Christmas20 cris = scripts.GetComponent<Christmas20>();
        Main m = scripts.GetComponent<Main>();

        GameHost.Execute("call Christmas20.ShowC20");
        // Fifteen hits earn the poops that pay for the first Snowman Arm, which the click on
        // child3 buys.
        for (int i = 0; i < 15; i++) GameHost.Execute("call Christmas20.HitCagatio");
        GameHost.Execute("click Christmas20/dpsContainer/0/child3");
        Assert.Equal(1, cris.cUpgList[0].AMOUNT);
        Assert.Contains("Lv.1 Snowman Arm", GameHost.Execute("show Christmas20/dpsContainer/0/child0"));
        // One arm at level 1 makes 1 poop a second, a tenth every 0.1 s.
        GameHost.Execute("wait 10");
        // 10 s at 1 poop a second gives 10. The 0.2 margin allows for the last tick landing on
        // either side of the wait.
        Assert.InRange(cris.cDataList[0].DAMAGE, 9.8, 10.2);

        // Board: 50 Derium to deal, 75 to play one reveal.
        GameHost.Execute("call Christmas20.ShowMinigame");
        GameHost.Execute("call Christmas20.TryCreateBoard");
        // The board is dealt and shuffled first, and TryMinigame then pays for the reveals.
        GameHost.Execute("call Christmas20.Barajar");
        GameHost.Execute("call Christmas20.TryMinigame");
        Assert.Contains("10 more tries", GameHost.Execute("show Christmas20/playTxt"));
        int rcap = m.GameDataList[0].REPLICATIONS;
        // Revealing cell 250 sets salidoSnow, adds 5 to REPLICATIONS and uses one of the 10 tries.
        GameHost.Execute("click Christmas20/minigameContainer/250");
        Assert.True(cris.salidoSnow);
        Assert.Equal(rcap + 5, m.GameDataList[0].REPLICATIONS);
        Assert.Contains("9 more tries", GameHost.Execute("show Christmas20/playTxt"));
        Assert.Equal(0, scripts.GetComponent<PlayFabConnect>().derium);

        // After the save and restart, the arm count, the revealed prize and the arm label must all
        // come back.
        scripts.GetComponent<SaveLoad>().SaveAll();
        scripts = TestGame.Restart(2);
        cris = scripts.GetComponent<Christmas20>();
        Assert.Equal(1, cris.cUpgList[0].AMOUNT);
        Assert.True(cris.salidoSnow);
        Assert.Contains("Lv.1 Snowman Arm", GameHost.Execute("show Christmas20/dpsContainer/0/child0"));
    }
}
