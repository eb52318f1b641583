using System;
using System.IO;
using System.Linq;
using PlayFab;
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

        GameHost.Execute("click ButtonsFunctions/sortDesBut");
        Assert.Equal(ids.OrderByDescending(x => x).ToArray(), BagSortIds());
    }

    [Fact]
    public void NamesToggleFlipsTheFlagShowsItsSpriteHidesNamesAndIsSaved()
    {
        Boot();
        spawn.SpawnBall(1, 0, false, false, false, false, 0, false);
        GameObject name = spawn.container.transform.GetChild(0).Find("name").gameObject;
        Assert.True(m.GameDataList[0].SHOW_NAME);
        Assert.True(name.activeSelf);

        GameHost.Execute("call ButtonsFunctions.ToggleNames");
        Assert.False(m.GameDataList[0].SHOW_NAME);
        Assert.Equal("activatedImg[0]", but.namesButImg.sprite.name);
        Assert.False(name.activeSelf);

        // Saved: a new start on the same server file loads the flag off.
        scripts = TestGame.Restart();
        Assert.False(scripts.GetComponent<Main>().GameDataList[0].SHOW_NAME);

        GameHost.Execute("call ButtonsFunctions.ToggleNames");
        Assert.True(scripts.GetComponent<Main>().GameDataList[0].SHOW_NAME);
        Assert.Equal("activatedImg[1]", scripts.GetComponent<ButtonsFunctions>().namesButImg.sprite.name);
    }
}
