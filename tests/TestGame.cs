using System;
using System.IO;
using PlayFab;
using UnityEngine;

// Starts a fresh game through the start (GameHost) on a server file of its own.
public static class TestGame
{
    public static GameObject NewGame(double waitSeconds = 1)
    {
        Environment.SetEnvironmentVariable("PLAYFAB_STANDIN_FILE", Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid() + ".json"));
        return Restart(waitSeconds);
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
