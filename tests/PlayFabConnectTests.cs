/*
 * Checks that a saved game reloads with the same progress after a restart, and that a Derium spend
 * larger than the balance is refused and leaves no busy state behind.
 */
using UnityEngine;
using Xunit;

public class PlayFabConnectTests
{
    [Fact]
    public void SavedGameLoadsTheSameProgress()
    {
        GameObject scripts = TestGame.NewGame(2);
        // A zero alpha on the loading overlay means the start-up load has finished.
        Assert.Equal(0f, scripts.GetComponent<PlayFabConnect>().loadingCG.alpha);

        Main m = scripts.GetComponent<Main>();
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        scripts.GetComponent<SpawnBalls>().SpawnBall(1, 0, false, false, true);
        m.GameDataList[0].TOTAL_KILLS = 1234;
        m.GameDataList[0].TUTO = 15;
        sdb.MaterialsList[1].CANTIDAD = 77;
        scripts.GetComponent<SaveLoad>().SaveAll();
        // The owned count is read after spawning so the reloaded count can be compared against it.
        int pins = sdb.NewPins[1].AM;
        Assert.True(pins > 0);

        scripts = TestGame.Restart(2);
        m = scripts.GetComponent<Main>();
        sdb = scripts.GetComponent<StaticDataBase>();
        PlayFabConnect p = scripts.GetComponent<PlayFabConnect>();
        Assert.True(p.cargaTodo);
        Assert.Equal(0f, p.loadingCG.alpha);
        Assert.Equal(1234, m.GameDataList[0].TOTAL_KILLS);
        Assert.Equal(15, m.GameDataList[0].TUTO);
        Assert.Equal(77, sdb.MaterialsList[1].CANTIDAD);
        Assert.Equal(pins, sdb.NewPins[1].AM);
        // Every owned Alpha is rebuilt as a child of the bag container on reload.
        Assert.Equal(pins, scripts.GetComponent<SpawnBalls>().container.transform.childCount);
    }

    [Fact]
    public void DeriumSpendWithTooSmallBalanceIsRefusedAndClearsTheBusyFlag()
    {
        GameObject scripts = TestGame.NewGame(2);
        PlayFabConnect p = scripts.GetComponent<PlayFabConnect>();
        Halloween hall = scripts.GetComponent<Halloween>();

        // The first check-in grants 100 Derium; a pumpkin slot costs 250.
        GameHost.Execute("call Checkin.CheckIn");
        Assert.Equal(100, p.derium);

        GameHost.Execute("call Halloween.UnlockPumpkin");
        // The refusal resets the unlocking flag and hides its indicator as well as leaving the
        // balance at 100.
        Assert.False(hall.unlockingPumpkin);
        Assert.False(hall.unlockingPumpkinGO.activeSelf);
        Assert.Equal(100, p.derium);
        Assert.Contains("enough Derium", TestGame.Notifications());
    }
}
