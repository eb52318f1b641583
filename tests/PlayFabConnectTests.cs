using System;
using System.IO;
using PlayFab;
using UnityEngine;
using Xunit;

public class PlayFabConnectTests
{
    // Starts the game on the given server file and lets the load finish.
    GameObject Boot(string file)
    {
        Environment.SetEnvironmentVariable("PLAYFAB_STANDIN_FILE", file);
        PlayFabStandIn.Reset();
        GameObject scripts = GameHost.Boot();
        GameHost.Execute("wait 2");
        return scripts;
    }

    string NewFile()
    {
        return Path.Combine(Path.GetTempPath(), "pfconnect-test-" + Guid.NewGuid() + ".json");
    }

    [Fact]
    public void SavedGameLoadsTheSameProgress()
    {
        string file = NewFile();
        GameObject scripts = Boot(file);
        Assert.Equal(0f, scripts.GetComponent<PlayFabConnect>().loadingCG.alpha);

        Main m = scripts.GetComponent<Main>();
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        scripts.GetComponent<SpawnBalls>().SpawnBall(1, 0, false, false, true);
        m.GameDataList[0].TOTAL_KILLS = 1234;
        m.GameDataList[0].TUTO = 15;
        sdb.MaterialsList[1].CANTIDAD = 77;
        scripts.GetComponent<SaveLoad>().SaveAll();
        int pins = sdb.NewPins[1].AM;
        Assert.True(pins > 0);

        scripts = Boot(file);
        m = scripts.GetComponent<Main>();
        sdb = scripts.GetComponent<StaticDataBase>();
        PlayFabConnect p = scripts.GetComponent<PlayFabConnect>();
        Assert.True(p.cargaTodo);
        Assert.Equal(0f, p.loadingCG.alpha);
        Assert.Equal(1234, m.GameDataList[0].TOTAL_KILLS);
        Assert.Equal(15, m.GameDataList[0].TUTO);
        Assert.Equal(77, sdb.MaterialsList[1].CANTIDAD);
        Assert.Equal(pins, sdb.NewPins[1].AM);
        Assert.Equal(pins, scripts.GetComponent<SpawnBalls>().container.transform.childCount);
    }

    [Fact]
    public void DeriumSpendWithTooSmallBalanceIsRefusedAndClearsTheBusyFlag()
    {
        GameObject scripts = Boot(NewFile());
        PlayFabConnect p = scripts.GetComponent<PlayFabConnect>();
        Halloween hall = scripts.GetComponent<Halloween>();

        // The first check-in grants 100 Derium; a pumpkin slot costs 250.
        GameHost.Execute("call Checkin.CheckIn");
        Assert.Equal(100, p.derium);

        GameHost.Execute("call Halloween.UnlockPumpkin");
        Assert.False(hall.unlockingPumpkin);
        Assert.False(hall.unlockingPumpkinGO.activeSelf);
        Assert.Equal(100, p.derium);
        Assert.Contains("enough Derium", GameHost.Execute("show Main/_notifContainer"));
    }
}
