using UnityEngine;
using Xunit;

public class StaticDataBaseTests
{
    // A new game's first minute: the tutorial's Alpha comes from this content, charges the first
    // mob in The Beginning and its kills fill the Chikara bar for a second, named pin.
    [Fact]
    public void ANewGameChargesTheFirstMobAndClaimsANamedPin()
    {
        GameObject scripts = TestGame.NewGame(2);
        StaticDataBase sdb = scripts.GetComponent<StaticDataBase>();
        Main m = scripts.GetComponent<Main>();
        Assert.Contains("Mutated Lamp", GameHost.Execute("show Levels/mobName"));

        // Tutorial steps 1-3, then its two chests: the Alpha Pin and The Beginning.
        for (int i = 0; i < 3; i++) GameHost.Execute("call TutorialManager.NextTutorial");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
        GameHost.Execute("call Chests.ClaimChest");
        PinInformation alpha = GameObject.Find("Tablero/bc/bcmask/BolasContainer/Pin_1").GetComponent<PinInformation>();
        Assert.Equal("Alpha", alpha.PIN_NAME);
        Assert.Equal(1, alpha.PIN_LEVEL);
        Assert.Equal(sdb.PinsList[1].PIN_VALUE, alpha.PIN_DAMAGE_BASE);
        Assert.Equal(sdb.PinsList[1].CD, alpha.PIN_CD);
        Assert.Equal(1, sdb.OwnedFormationsList[0].LEVEL);

        TestGame.ToFormation(1, 0);
        Assert.True(alpha.IS_IN_FORMATION);
        GameHost.Execute("wait 40");
        Assert.True(sdb.KillsList[1].MATADOS >= 5);
        Assert.True(m.GameDataList[0].SPAWN1_CHARGE >= 5); // the bar at level 1 is full

        GameHost.Execute("call SpawnBalls.ClaimSpawn");
        Assert.Equal(2, sdb.NewPins[1].AM);
        Assert.Contains("name  text=\"Alpha\"", GameHost.Execute("show Tablero/bc/bcmask/BolasContainer/Pin_1"));
    }
}
