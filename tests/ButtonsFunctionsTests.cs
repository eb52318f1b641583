using System.Linq;
using UnityEngine;
using Xunit;

public class ButtonsFunctionsTests
{
    GameObject scripts;
    ButtonsFunctions but;
    SpawnBalls spawn;
    Main m;

    // A fresh game on its own server file.
    void Boot()
    {
        scripts = TestGame.NewGame();
        but = scripts.GetComponent<ButtonsFunctions>();
        spawn = scripts.GetComponent<SpawnBalls>();
        m = scripts.GetComponent<Main>();
    }

    int[] BagSortIds()
    {
        return Enumerable.Range(0, spawn.container.transform.childCount)
            .Select(i => spawn.container.transform.GetChild(i).GetComponent<PinInformation>().SORT_ID).ToArray();
    }

    [Fact]
    public void SortOrdersTheBagBySortIdBothWays()
    {
        Boot();
        foreach (int id in new[] { 61, 1, 94, 5, 30 })
        {
            spawn.SpawnBall(id, 0, false, false, false, false, 0, false);
        }
        int[] ids = BagSortIds();
        Assert.Equal(5, ids.Length);
        Assert.NotEqual(ids.OrderBy(x => x).ToArray(), ids);

        GameHost.Execute("call ButtonsFunctions.OrdenarPinsAs");
        Assert.Equal(ids.OrderBy(x => x).ToArray(), BagSortIds());

        GameHost.Execute("call ButtonsFunctions.OrdenarPinsDes");
        Assert.Equal(ids.OrderByDescending(x => x).ToArray(), BagSortIds());
    }

    // The option toggles flip their flag and image; after a restart the images (the theme's on
    // and off sprites, normalSprites[3] and [2]) and the number format show the saved settings.
    [Fact]
    public void OptionTogglesAreSavedAndShownAfterARestart()
    {
        Boot();
        spawn.SpawnBall(1, 0, false, false, false, false, 0, false);
        GameObject name = spawn.container.transform.GetChild(0).Find("name").gameObject;
        Assert.True(name.activeSelf);

        GameHost.Execute("call ButtonsFunctions.ToggleNames");
        GameHost.Execute("call ButtonsFunctions.ToggleTextFormat");
        Assert.False(m.GameDataList[0].SHOW_NAME);
        Assert.Equal("normalSprites[2]", but.namesButImg.sprite.name);
        Assert.False(name.activeSelf);

        but = TestGame.Restart().GetComponent<ButtonsFunctions>();
        Assert.Equal("normalSprites[2]", but.namesButImg.sprite.name);
        Assert.Equal("normalSprites[3]", but.ttButtImg.sprite.name);
        Assert.Equal("1.23b", but.textFormatText.text);

        // A whole scaled value takes the chosen format too: 2,000 kills show as 2a.
        but.GetComponent<Main>().GameDataList[0].TOTAL_KILLS = 2000;
        GameHost.Execute("click AchievementManager/catContainer/CombatCat/achievementPrefab(Clone)[4]");
        Assert.Contains(">2a<", TestGame.Show("AchievementManager/textInfo"));
    }
}
