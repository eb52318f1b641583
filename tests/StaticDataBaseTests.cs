using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using PlayFab;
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

        GameHost.Execute("drag Tablero/bc/bcmask/BolasContainer/Pin_1 FormationsLogic/pinsFormationContainer/Slot_0");
        Assert.True(alpha.IS_IN_FORMATION);
        GameHost.Execute("wait 40");
        Assert.True(sdb.KillsList[1].MATADOS >= 5);
        Assert.True(m.GameDataList[0].SPAWN1_CHARGE >= 5); // the bar at level 1 is full

        GameHost.Execute("call SpawnBalls.ClaimSpawn");
        Assert.Equal(2, sdb.NewPins[1].AM);
        Assert.Contains("name  text=\"Alpha\"", GameHost.Execute("show Tablero/bc/bcmask/BolasContainer/Pin_1"));
    }

    // The scripts index every list by id and save the save-state lists by position next to their
    // static twins, so entry i must have ID i and twin lists must have the same length.
    [Fact]
    public void EveryListIsIndexedByIdAndTwinListsMatch()
    {
        StaticDataBase sdb = new StaticDataBase();

        void ById<T>(List<T> list, int count, System.Func<T, int> id)
        {
            Assert.Equal(count, list.Count);
            for (int i = 0; i < list.Count; i++) Assert.Equal(i, id(list[i]));
        }

        ById(sdb.PinsList, 258, x => x.ID);
        ById(sdb.NewPins, 258, x => x.ID);
        ById(sdb.OwnedPinsStatsList, 258, x => x.ID);
        ById(sdb.MobsList, 36, x => x.ID);
        ById(sdb.KillsList, 36, x => x.ID);
        ById(sdb.FormationsList, 33, x => x.ID);
        ById(sdb.OwnedFormationsList, 33, x => x.ID);
        ById(sdb.CraftsDataList, 64, x => x.ID);
        ById(sdb.CraftsDataSaveList, 64, x => x.ID);
        ById(sdb.BossDataList, 7, x => x.ID);
        ById(sdb.BossSaveList, 7, x => x.ID);
        ById(sdb.MaterialsList, 13, x => x.ID);
        ById(sdb.MatsDataList, 13, x => x.ID);
        ById(sdb.MapDataList, 13, x => x.ID);
        ById(sdb.MapDataSaveList, 13, x => x.ID);
        ById(sdb.BossDropList, 57, x => x.ID);
        ById(sdb.DeriumShopList, 98, x => x.ID);
        ById(sdb.TuningStatsDataList, 11, x => x.ID);
        ById(sdb.PrestigeDataList, 224, x => x.ID);
        Assert.Equal(224, sdb.PrestigeSaveList.Count);
        foreach (List<ModsData> mods in new[] { sdb.ModsDataListMats, sdb.ModsDataListT1, sdb.ModsDataListT2, sdb.ModsDataListT3 })
        {
            ById(mods, mods.Count, x => x.ID);
            Assert.True(mods.Count(m => m.UNLOCK <= 1) >= 2);
        }

        // A formation's slots, its saved LISTA and its PINS agree.
        for (int i = 0; i < 33; i++)
        {
            int slots = sdb.FormationsList[i].IMAGELIST.Split(' ').Length;
            Assert.Equal(slots, sdb.OwnedFormationsList[i].PINS);
            Assert.Equal(slots, sdb.OwnedFormationsList[i].LISTA.Split(' ').Length);
        }

        // Each damage pin has its tuning entry, found by LIST_ID and by NAME.
        foreach (PinsData pin in sdb.PinsList.Where(p => p.TYPE == 1 && !new[] { 243, 244, 245, 246 }.Contains(p.ID)))
        {
            Assert.Single(sdb.TunedSaveDataList, t => t.LIST_ID == pin.ID && t.NOMBRE == pin.NAME && t.FACTOR > 0);
        }

        // Mobs are sorted by map, and each map's range holds exactly its mobs.
        for (int m = 1; m <= 12; m++)
        {
            MapData map = sdb.MapDataList[m];
            Assert.All(sdb.MobsList.Where(x => x.ID >= map.MIN_ID && x.ID <= map.MAX_ID), x => Assert.Equal(m, x.MAP));
            Assert.Equal(sdb.MobsList.Count(x => x.MAP == m), map.MAX_ID - map.MIN_ID + 1);
        }
    }
}
