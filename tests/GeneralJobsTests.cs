using System.Linq;
using UnityEngine;
using Xunit;

public class GeneralJobsTests
{
    // the tutorial's last steps give the Help Pin, whose click opens the help panels that
    // progress has unlocked; finishing the tutorial hides Aigua and saves it.
    [Fact]
    public void TutorialGivesTheHelpPinThatOpensTheUnlockedPanelsAndItsEndIsSaved()
    {
        GameObject scripts = TestGame.NewGame(2);
        Main m = scripts.GetComponent<Main>();
        TutorialManager tut = scripts.GetComponent<TutorialManager>();
        m.GameDataList[0].TUTO = 11;
        tut.CheckTutorial();

        GameHost.Execute("call TutorialManager.NextTutorial");
        GameHost.Execute("call Chests.ClaimChest");
        Assert.Equal(13, m.GameDataList[0].TUTO);
        Assert.Contains("Help Pin", GameHost.Execute("show TutorialManager/TutorialText"));

        Assert.Contains("(inactive)", GameHost.Execute("show Main/tutorialGO"));
        GameHost.Execute("click Tablero/bc/bcmask/BolasContainer/Pin_94");
        string panels = GameHost.Execute("show Main/tutorialGO");
        Assert.Contains("Welcome", panels);
        Assert.Contains("Discord", panels);
        Assert.DoesNotContain("Formations", panels);
        GameHost.Execute("click Tablero/bc/bcmask/BolasContainer/Pin_94");
        Assert.Contains("(inactive)", GameHost.Execute("show Main/tutorialGO"));

        GameHost.Execute("call TutorialManager.NextTutorial");
        GameHost.Execute("call TutorialManager.NextTutorial");
        Assert.False(tut.AiguaGO.activeSelf);

        scripts = TestGame.Restart(2);
        Assert.Equal(15, scripts.GetComponent<Main>().GameDataList[0].TUTO);
    }

    // The lists sit in catContainer and show one at a time: a category button's list is shown
    // and the one shown before is hidden; combat is first, its first tile selected.
    [Fact]
    public void AchievementCategoryButtonsShowTheirListAndHideThePreviousOne()
    {
        TestGame.NewGame();
        string choose(string cat) => GameHost.Execute("call AchievementManager.ChangeCategory AchievementManager/categoryButtons/" + cat);
        string lists() => string.Join(",", EngineHost.Children(GameObject.Find("AchievementManager/catContainer")).Where(l => l.activeSelf).Select(l => l.name));
        Assert.Equal("CombatCat", lists());
        Assert.True(GameObject.Find("AchievementManager/catContainer/CombatCat").transform.GetChild(0).GetChild(3).gameObject.activeSelf);
        Assert.Equal("", choose("TowerCat"));
        Assert.Equal("TowerCat", lists());
        Assert.Contains("achievementPrefab(Clone)", GameHost.Execute("show AchievementManager/catContainer/TowerCat"));
        choose("CombatCat");
        Assert.Equal("CombatCat", lists());
    }

    // Space shows the fake-productivity overlay, and holding T shows tooltips while they are off.
    [Fact]
    public void SpaceOverlayAndHeldTTooltips()
    {
        GameObject scripts = TestGame.NewGame(2);
        Main m = scripts.GetComponent<Main>();
        AchievementManager ach = scripts.GetComponent<AchievementManager>();

        GameHost.Execute("key Space");
        Assert.True(m.nsfwGO.activeSelf);
        Assert.True(ach.BOOL_ACH["PRODUCTIVE"]);
        GameHost.Execute("key Space");
        Assert.False(m.nsfwGO.activeSelf);

        GameHost.Execute("call ButtonsFunctions.ToggleTooltips");
        GameHost.Execute("hold T");
        Assert.True(m.GameDataList[0].SHOW_TOOLTIPS);
        GameHost.Execute("release T");
        Assert.False(m.GameDataList[0].SHOW_TOOLTIPS);
    }

    // A second click on a menu's slide toggle within its 0.4 s slide sends the menu back where it
    // was, however often it is clicked so.
    [Fact]
    public void MenuToggleClickedDuringItsSlideSlidesBack()
    {
        TestGame.NewGame();
        GameObject toggle = new GameObject("MenuToggle");
        MenuMove menu = toggle.AddComponent<MenuMove>();
        toggle.AddComponent<UnityEngine.UI.Button>().onClick.AddListener(menu.MoverMenu);
        GameHost.Execute("wait 0.1");
        float x = menu.go.transform.localPosition.x;
        for (int i = 0; i < 2; i++)
        {
            GameHost.Execute("click MenuToggle");
            GameHost.Execute("wait 0.1");
            GameHost.Execute("click MenuToggle");
            GameHost.Execute("wait 1");
            Assert.Equal(x, menu.go.transform.localPosition.x, 3);
        }
    }

    // manual save and its cooldown, the autosave, the quit confirmation, and the hard reset
    // that leaves a new game (event progress included).
    [Fact]
    public void ManualSaveCooldownAutosaveQuitConfirmationAndHardReset()
    {
        GameObject scripts = TestGame.NewGame(2);
        Main m = scripts.GetComponent<Main>();
        m.GameDataList[0].TUTO = 15;

        GameHost.Execute("call SaveLoad.ManualSave");
        GameHost.Execute("call SaveLoad.ManualSave");
        string notes = TestGame.Notifications();
        Assert.Contains("Game saved!", notes);
        Assert.Contains("Manual save has 1 minute cooldown.", notes);

        m.GameDataList[0].TOTAL_KILLS = 77;
        GameHost.Execute("wait 1801");
        scripts = TestGame.Restart(2);
        Assert.Equal(77, scripts.GetComponent<Main>().GameDataList[0].TOTAL_KILLS);

        Assert.StartsWith("quit cancelled", GameHost.Execute("quit"));
        Assert.True(scripts.GetComponent<PlayerQuit>().confirmGO.activeSelf);
        // Yes saves and quits at once
        GameHost.Execute("call PlayerQuit.ConfirmYes");
        Assert.True(EngineHost.HasQuit);
        Assert.Equal("quit\n", GameHost.Execute("quit"));

        scripts = TestGame.Restart(2);
        scripts.GetComponent<Halloween>().HalloweenList[0].CANDIES = 500;
        scripts.GetComponent<SaveLoad>().SaveAll();
        GameHost.Execute("call ButtonsFunctions.HardReset");
        Assert.True(EngineHost.HasQuit);

        scripts = TestGame.Restart(2);
        Assert.Equal(0, scripts.GetComponent<Main>().GameDataList[0].TOTAL_KILLS);
        Assert.Equal(0, scripts.GetComponent<Halloween>().HalloweenList[0].CANDIES);
    }
}
