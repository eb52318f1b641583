using System;
using System.IO;
using UnityEngine;
using Xunit;

public class CraftLogicTests
{
    GameObject scripts;
    CraftLogic craft;
    StaticDataBase sdb;
    Main m;

    // A fresh game on its own server file; the craft panel built as after a load. Craft 1
    // ("Chiiro") needs 5 Grass (material 1), takes 30 s and gives chest 301 (pin 1).
    void Boot()
    {
        scripts = TestGame.NewGame();
        craft = scripts.GetComponent<CraftLogic>();
        sdb = scripts.GetComponent<StaticDataBase>();
        m = scripts.GetComponent<Main>();
        craft.critChance = 0f;
    }

    [Fact]
    public void StartTakesMaterialsAndSlotAndCompletionCountsAndGivesChest()
    {
        Boot();
        scripts.GetComponent<SpawnBalls>().SpawnBall(71, 0);
        sdb.MaterialsList[1].CANTIDAD = 8;
        int pinsBefore = sdb.NewPins[1].AM;

        Assert.Equal("", GameHost.Execute("click CraftLogic/_craftContainer/1/Start"));
        Assert.Equal(3, sdb.MaterialsList[1].CANTIDAD);
        Assert.True(sdb.CraftsDataSaveList[1].IS_CRAFTING);
        Assert.Equal(1, craft.craftSim);

        GameHost.Execute("wait 31");
        Assert.False(sdb.CraftsDataSaveList[1].IS_CRAFTING);
        Assert.Equal(0, craft.craftSim);
        Assert.Equal(1, sdb.CraftsDataSaveList[1].TIMES_COMPLETED);
        Assert.Equal(1, sdb.CraftsDataSaveList[1].TIMES_COMPLETED_TOTAL);
        Assert.Equal(1, m.GameDataList[0].TOTAL_CRAFTS);
        Chests ch = scripts.GetComponent<Chests>();
        Assert.Equal(301, ch.chestID);

        ch.ClaimChest();
        Assert.Equal(pinsBefore + 1, sdb.NewPins[1].AM);
        Assert.Equal(1, m.GameDataList[0].PRES_CRAFT);
    }

    // The server's clock goes on from its file when the game is reopened in a new process (a copy
    // of the file, so nothing of this process's clock is kept): the craft has no more time left.
    [Fact]
    public void AfterAReopenACraftHasNoMoreTimeLeft()
    {
        Boot();
        scripts.GetComponent<SpawnBalls>().SpawnBall(71, 0);
        sdb.MaterialsList[1].CANTIDAD = 5;
        GameHost.Execute("click CraftLogic/_craftContainer/1/Start");
        GameHost.Execute("wait 25");
        GameHost.Execute("call PlayerQuit.ConfirmYes");

        string copy = Path.GetTempFileName();
        File.Copy(Environment.GetEnvironmentVariable("PLAYFAB_STANDIN_FILE"), copy, true);
        Environment.SetEnvironmentVariable("PLAYFAB_STANDIN_FILE", copy);
        TestGame.Restart();
        Assert.Contains("Tiempo  text=\"00:00:0", GameHost.Execute("show CraftLogic/_craftContainer/1"));
    }

    [Fact]
    public void WithoutMaterialsOrFreeSlotTheCraftIsRefused()
    {
        Boot();
        // No Craft I pin: no slot.
        sdb.MaterialsList[1].CANTIDAD = 10;
        craft.StartCraft(1);
        Assert.False(sdb.CraftsDataSaveList[1].IS_CRAFTING);
        Assert.Equal(10, sdb.MaterialsList[1].CANTIDAD);
        Assert.Contains("No free crafting slot", TestGame.Notifications());

        scripts.GetComponent<SpawnBalls>().SpawnBall(71, 0);
        sdb.MaterialsList[1].CANTIDAD = 4;
        craft.StartCraft(1);
        Assert.False(sdb.CraftsDataSaveList[1].IS_CRAFTING);
        Assert.Equal(4, sdb.MaterialsList[1].CANTIDAD);
        Assert.Contains("Not enough Grass", TestGame.Notifications());
    }
}
