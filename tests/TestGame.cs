using System;
using System.IO;
using PlayFab;
using UnityEngine;

// Starts a fresh game through the start (GameHost) on a server file of its own.
public static class TestGame
{
    public static GameObject NewGame(double waitSeconds = 1)
    {
        return NewGameWithDerium(0, waitSeconds);
    }

    // A new player whose server account already holds this much Derium (as check-ins give).
    public static GameObject NewGameWithDerium(int derium, double waitSeconds = 2)
    {
        string file = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".json");
        if (derium > 0) File.WriteAllText(file, "{\"VirtualCurrency\":{\"DE\":" + derium + "}}");
        Environment.SetEnvironmentVariable("PLAYFAB_STANDIN_FILE", file);
        return Restart(waitSeconds);
    }

    // A new game past the tutorial's two chests: the Alpha Pin (1) and The Beginning (61, its
    // formation) in the bag.
    public static GameObject NewGamePastTutorial()
    {
        GameObject scripts = NewGame(2);
        for (int i = 0; i < 3; i++) GameHost.Execute("call TutorialManager.NextTutorial");
        for (int i = 0; i < 2; i++)
        {
            GameHost.Execute("call Chests.ClaimChest");
            GameHost.Execute("call Chests.CloseChest");
        }
        return scripts;
    }

    // Starts the game again on the same server file, as a player reopening it.
    public static GameObject Restart(double waitSeconds = 1)
    {
        PlayFabStandIn.Reset();
        GameObject scripts = GameHost.Boot();
        GameHost.Execute("wait " + waitSeconds);
        return scripts;
    }
}
