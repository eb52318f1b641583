using System;
using System.IO;
using System.Linq;
using PlayFab;
using UnityEngine;

// Starts a fresh game through the start (GameHost) on a server file of its own.
public static class TestGame
{
    // The bag's path, where the pins got lie.
    public const string Bag = "Tablero/bc/bcmask/BolasContainer/";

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
        PassTutorial();
        return scripts;
    }

    // The same, with the scripts' exceptions caught in errors.
    public static GameObject NewGamePastTutorial(StringWriter errors)
    {
        Console.SetError(errors);
        return NewGamePastTutorial();
    }

    // Tutorial steps 1-3, then its two chests claimed and closed: the Alpha Pin and The Beginning.
    public static void PassTutorial()
    {
        for (int i = 0; i < 3; i++) GameHost.Execute("call TutorialManager.NextTutorial");
        for (int i = 0; i < 2; i++)
        {
            GameHost.Execute("call Chests.ClaimChest");
            GameHost.Execute("call Chests.CloseChest");
        }
    }

    // Starts the game again on the same server file, as a player reopening it.
    public static GameObject Restart(double waitSeconds = 1)
    {
        PlayFabStandIn.Reset();
        GameObject scripts = GameHost.Boot();
        GameHost.Execute("wait " + waitSeconds);
        return scripts;
    }

    // What the object at this path shows.
    public static string Show(string path)
    {
        return GameHost.Execute("show " + path);
    }

    // What the notifications show.
    public static string Notifications()
    {
        return GameHost.Execute("show Main/_notifContainer");
    }

    // How many pins of this id lie in the bag.
    public static int InBag(SpawnBalls spawn, int id)
    {
        return spawn.container.transform.Cast<Transform>().Count(t => t.GetComponent<PinInformation>().PIN_ID == id);
    }

    // Drags the bag's pin of this id to this slot of the formation.
    public static void ToFormation(int pinId, int slot)
    {
        GameHost.Execute("drag " + Bag + "Pin_" + pinId + " FormationsLogic/pinsFormationContainer/Slot_" + slot);
    }
}
