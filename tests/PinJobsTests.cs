/*
 * Drives a running game through its pin-handling jobs and checks the saved and on-screen state
 * after each step. Each test builds a game through a TestGame helper, then Refs caches the scripts
 * object and the Main, StaticDataBase and SpawnBalls components that the asserts read. Actions are
 * sent as text commands to GameHost.Execute (drag, click, wait, hold, call, type, show), with
 * direct component calls where a command can't express a step. Tests that restart call Refs again
 * with the object the restart returns, so later asserts read the reloaded components.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

// The player's pin jobs: fusing by drag and double-click, choosing and levelling
// formations, formation layouts, gravity and filter bags.
public class PinJobsTests
{
    /// <summary>
    /// Component cache filled by Refs; after a restart it points at the old objects until Refs runs
    /// on the returned one.
    /// </summary>
    GameObject scripts;
    Main m;
    StaticDataBase sdb;
    SpawnBalls spawn;

    void Refs(GameObject s)
    {
        scripts = s;
        m = s.GetComponent<Main>();
        sdb = s.GetComponent<StaticDataBase>();
        spawn = s.GetComponent<SpawnBalls>();
    }

    // A new game through the tutorial's first chests: the Alpha Pin and The Beginning formation.
    void NewGameWithAlpha()
    {
        // Most tests start here; the double-click test needs Derium and builds its game with
        // NewGameWithDerium instead.
        Refs(TestGame.NewGamePastTutorial());
    }

    // The chest a kill on mob 20 gives: The Charfire formation (3).
    void GainCharfire()
    {
        // The chest is claimed and then closed, in that order, after which The Charfire (3) shows
        // up in the formation list.
        scripts.GetComponent<Chests>().SpawnChest(2000, 7, 20, "You lucky!", "");
        GameHost.Execute("call Chests.ClaimChest");
        GameHost.Execute("call Chests.CloseChest");
    }

    [Fact]
    public void DraggingFusesEqualPinsMapPiecesAndReagentsAndAttachesToABooster()
    {
        NewGameWithAlpha();
        // Alpha charges in the formation; two claims bring two more Alphas to the bag.
        TestGame.ToFormation(1, 0);
        GameHost.Execute("wait 40");
        GameHost.Execute("call SpawnBalls.ClaimSpawn");
        GameHost.Execute("wait 120");
        GameHost.Execute("call SpawnBalls.ClaimSpawn");
        // Only the two claimed Alphas are counted; the one placed by ToFormation sits in the
        // formation, not the bag.
        Assert.Equal(2, TestGame.InBag(spawn, 1));

        // Pin_1[0] and Pin_1[1] address the first and second object of that name in the bag.
        GameHost.Execute("drag " + TestGame.Bag + "Pin_1[0] " + TestGame.Bag + "Pin_1[1]");
        Assert.Equal(0, TestGame.InBag(spawn, 1));
        Assert.Equal(1, TestGame.InBag(spawn, 2));
        // AM counts owned pins wherever they sit, so the formation Alpha keeps pin 1 at 1 after
        // both bag Alphas fuse into one Beta; MIXED records the two Alphas used and TOTAL_FUSE the
        // single fusion.
        Assert.Equal(1, sdb.NewPins[1].AM);
        Assert.Equal(1, sdb.NewPins[2].AM);
        Assert.Equal(2, sdb.OwnedPinsStatsList[1].MIXED);
        Assert.Equal(1, m.GameDataList[0].TOTAL_FUSE);

        // The Beta onto the first booster: it sits there and the booster is taken.
        GameObject beta = GameObject.Find(TestGame.Bag + "Pin_2");
        // The booster is looked up before the drag so its position can be compared with the Beta's
        // afterwards.
        GameObject booster = GameObject.Find("Tablero/BosterContainer/1");
        GameHost.Execute("drag " + TestGame.Bag + "Pin_2 Tablero/BosterContainer/1");
        // bosterList is indexed by booster number, so entry 1 is the first booster's taken flag.
        Assert.True(scripts.GetComponent<Levels>().bosterList[1]);
        Assert.Equal(booster.transform.position, beta.transform.position);
        Assert.Equal(1, beta.GetComponent<PinInformation>().BOOST_ID);

        // Moved off onto the board, it frees the booster.
        Levels levels = scripts.GetComponent<Levels>();
        Draggable betaDrag = beta.GetComponent<Draggable>();
        // Tablero/bc is a board spot with no booster, used as a neutral drop target throughout.
        GameHost.Execute("drag " + TestGame.Bag + "Pin_2 Tablero/bc");
        Assert.False(levels.bosterList[1]);
        Assert.False(betaDrag.conectado);

        // A drag touching the free second booster and a non-matching pin (The Beginning) leaves
        // nothing behind: a later drag that touches nothing attaches it to no booster.
        var data = new PointerEventData();
        // The drag is driven by hand so collisions can be injected between OnDrag and OnEndDrag,
        // which the drag command cannot do.
        betaDrag.OnBeginDrag(data);
        betaDrag.OnDrag(data);
        EngineHost.Collide(beta, GameObject.Find(TestGame.Bag + "Pin_61"));
        EngineHost.Collide(beta, GameObject.Find("Tablero/BosterContainer/2"));
        betaDrag.OnEndDrag(data);
        // This drag touches nothing, so it shows whether the earlier collisions left a booster or
        // pin target pending.
        GameHost.Execute("drag " + TestGame.Bag + "Pin_2 Tablero/bc");
        Assert.False(betaDrag.conectado);
        // Boosters 0 and 2 both stay free, so the hovered second booster was not taken.
        Assert.False(levels.bosterList[0]);
        Assert.False(levels.bosterList[2]);

        // The freed first booster takes it again.
        GameHost.Execute("drag " + TestGame.Bag + "Pin_2 Tablero/BosterContainer/1");
        Assert.True(levels.bosterList[1]);
        Assert.True(betaDrag.conectado);

        // The four map pieces fuse in two steps into the tower map, which lifts the tower lock.
        foreach (int id in new[] { 210, 211, 212, 213 }) spawn.SpawnBall(id, 0);
        // The first two drags fuse pieces into 214 and 215, and the third fuses those two into
        // 216.
        GameHost.Execute("drag " + TestGame.Bag + "Pin_210 " + TestGame.Bag + "Pin_211");
        GameHost.Execute("drag " + TestGame.Bag + "Pin_213 " + TestGame.Bag + "Pin_212");
        GameHost.Execute("drag " + TestGame.Bag + "Pin_214 " + TestGame.Bag + "Pin_215");
        Assert.Equal(1, TestGame.InBag(spawn, 216));
        Assert.Equal(1, sdb.NewPins[216].AM);
        // All six ids, the four pieces and both halves, must end with none owned.
        Assert.All(new[] { 210, 211, 212, 213, 214, 215 }, id => Assert.Equal(0, sdb.NewPins[id].AM));
        Assert.Contains("You found something!", TestGame.Notifications());
        Assert.False(scripts.GetComponent<Levels>().towerButton.activeSelf);

        // A reagent: ReA (199) dragged onto a Small Potion (129), on a seeded roll that succeeds
        // (chance 50 + 3 × tier 1): both are used up and one of the two results appears.
        spawn.SpawnBall(199, 0);
        spawn.SpawnBall(129, 0);
        // RANDOM_STEP is the position the next seeded roll will use; the loop moves it forward
        // until the roll at that step is 53 or less and writes it back, so the drag's roll
        // succeeds. A step rolling 80, for example, is skipped, and the first later step rolling
        // 53 or lower is kept.
        int step = (int)m.GameDataList[0].RANDOM_STEP;
        while (RandomContinuous.NextFeatureRange(step, 0, 100) > 53) step++;
        m.GameDataList[0].RANDOM_STEP = step;
        GameHost.Execute("drag " + TestGame.Bag + "Pin_199 " + TestGame.Bag + "Pin_129");
        Assert.Equal(0, TestGame.InBag(spawn, 199) + TestGame.InBag(spawn, 129));
        // Which of the two results appears depends on the roll, so only their sum is fixed at 1.
        Assert.Equal(1, TestGame.InBag(spawn, 179) + TestGame.InBag(spawn, 189));
        Assert.Equal(0, sdb.NewPins[199].AM + sdb.NewPins[129].AM);
        Assert.Contains("You have applied the reagent successfully!", TestGame.Notifications());
    }

    [Fact]
    public void DoubleClickFusesOnceBoughtAndPullsOutOfTheFormation()
    {
        // Derium for the two shop items (300 each), as check-ins over some days would give.
        Refs(TestGame.NewGameWithDerium(600));
        spawn.SpawnBall(1, 0);
        spawn.SpawnBall(1, 0);

        // Not bought: a double click does nothing.
        GameHost.Execute("click " + TestGame.Bag + "Pin_1[0]");
        // The 0.2 s gap makes the two clicks count as a double click.
        GameHost.Execute("wait 0.2");
        GameHost.Execute("click " + TestGame.Bag + "Pin_1[0]");
        Assert.Equal(2, TestGame.InBag(spawn, 1));

        GameHost.Execute("click DeriumShop/_deriumShopContainer/1/bg2/buybut");
        // The wait keeps the second buy clear of the shop's buy cooldown.
        GameHost.Execute("wait 6");
        GameHost.Execute("click DeriumShop/_deriumShopContainer/93/bg2/buybut");
        Assert.True(sdb.DeriumShopList[1].BOUGHT);
        Assert.True(sdb.DeriumShopList[93].BOUGHT);
        Assert.Equal(0, scripts.GetComponent<PlayFabConnect>().derium);

        GameHost.Execute("wait 3");
        GameHost.Execute("click " + TestGame.Bag + "Pin_1[0]");
        GameHost.Execute("wait 0.2");
        GameHost.Execute("click " + TestGame.Bag + "Pin_1[0]");
        GameHost.Execute("wait 0.1");
        // The short wait lets the fusion finish before the bag is counted.
        Assert.Equal(0, TestGame.InBag(spawn, 1));
        Assert.Equal(1, TestGame.InBag(spawn, 2));
        Assert.Equal(2, sdb.OwnedPinsStatsList[1].MIXED);

        // The Beta placed in the formation comes back to the bag on a double click.
        TestGame.ToFormation(2, 0);
        GameObject beta = GameObject.Find("Tablero/ActiveBolasContainer/Pin_2");
        Assert.NotNull(beta);
        GameHost.Execute("wait 3");
        GameHost.Execute("click Tablero/ActiveBolasContainer/Pin_2");
        GameHost.Execute("wait 0.2");
        GameHost.Execute("click Tablero/ActiveBolasContainer/Pin_2");
        Assert.False(beta.GetComponent<PinInformation>().IS_IN_FORMATION);
        // Back in the bag means reparented under the spawn container, not only flagged out of the
        // formation.
        Assert.Same(spawn.container.transform, beta.transform.parent);
        // The saved slot list of formation 0 goes back to all zeros once its only pin leaves.
        Assert.Equal("0 0 0 0", sdb.OwnedFormationsList[0].LISTA);
    }

    [Fact]
    public void FormationsAreListedLevelledWithCtrlAndShiftStepsAndSelected()
    {
        NewGameWithAlpha();
        TestGame.ToFormation(1, 0);
        GainCharfire();
        FormationsLogic f = scripts.GetComponent<FormationsLogic>();
        // Owned formations are listed as children named by formation id: 0 for The Beginning, 3
        // for The Charfire.
        Assert.Equal(new[] { "0", "3" }, f.formationsContainer.transform.Cast<Transform>().Select(t => t.name).ToArray());

        // Formation points, as dismantling Forming pins gives them.
        m.GameDataList[0].TEMP_FP = 40;
        // Refreshes the level-up buttons after FP is written directly, so the lvlup click below
        // finds them active.
        f.UpdateFormationsLevelUpActive();
        const string Lvl = "click FormationsLogic/formationsContainer/0/lvlup";
        GameHost.Execute(Lvl);
        // A plain click adds one level, 1 to 2; the shown name is LEVEL minus one, so LEVEL 2
        // reads Lv.1.
        Assert.Equal(2, sdb.OwnedFormationsList[0].LEVEL);
        Assert.Equal("The Beginning Lv.1", f.formationName.text);
        GameHost.Execute("hold LeftControl");
        GameHost.Execute(Lvl);
        GameHost.Execute("release LeftControl");
        // With Ctrl held a click adds 10 levels, 2 to 12.
        Assert.Equal(12, sdb.OwnedFormationsList[0].LEVEL);
        GameHost.Execute("hold LeftShift");
        GameHost.Execute(Lvl);
        // With Shift held a click adds 25, 12 to 37; the 36 levels gained so far cost 36 of the 40
        // FP.
        Assert.Equal(37, sdb.OwnedFormationsList[0].LEVEL);
        Assert.Equal(4, m.GameDataList[0].TEMP_FP);
        GameHost.Execute(Lvl);
        GameHost.Execute("release LeftShift");
        // The next Shift step is refused with 4 FP left, and the level stays at 37.
        Assert.Equal(37, sdb.OwnedFormationsList[0].LEVEL);
        Assert.Contains("You don't have enough Formation points (FP)", TestGame.Notifications());
        // The list entry uses the same minus-one display: LEVEL 37 reads Lv.36.
        Assert.Contains("The Beginning Lv.36", GameHost.Execute("show FormationsLogic/formationsContainer/0/Nombre"));

        GameHost.Execute("click FormationsLogic/formationsContainer/3/Seleccionar");
        Assert.Equal(3, f.formationID);
        Assert.Equal(3, m.GameDataList[0].SELECTED_FORMATION);
        // The slot panel gets one slot per space-separated entry in formation 3's IMAGELIST.
        Assert.Equal(sdb.FormationsList[3].IMAGELIST.Split(' ').Length, f.pinsFormationContainer.transform.childCount);
        // Switching formation sends the Alpha back to the bag.
        Assert.False(GameObject.Find(TestGame.Bag + "Pin_1").GetComponent<PinInformation>().IS_IN_FORMATION);
        // The selected formation's Seleccionar button hides and the previous one's shows again.
        Assert.False(GameObject.Find("FormationsLogic/formationsContainer/3/Seleccionar").activeSelf);
        Assert.True(GameObject.Find("FormationsLogic/formationsContainer/0/Seleccionar").activeSelf);
    }

    [Fact]
    public void ALayoutIsSavedPreviewedLoadedAndKeptAcrossARestart()
    {
        NewGameWithAlpha();
        TestGame.ToFormation(1, 0);
        GainCharfire();
        GameHost.Execute("call FormationPresets.ShowPreset");
        // PresetInputs[0] is the name field of layout 0; SavePreset 0 then stores the current
        // formation and its pins under that name.
        GameHost.Execute("type FormationPresets/PresetInputs[0] Alpha first");
        GameHost.Execute("call FormationPresets.SavePreset 0");
        FormationPresets pres = scripts.GetComponent<FormationPresets>();
        // Only a saved layout gets a load button.
        Assert.True(pres.loadButtons[0].activeSelf);
        Assert.False(pres.loadButtons[1].activeSelf);

        GameHost.Execute("call FormationPresets.ShowPreview 0");
        Assert.True(pres.previewGO.activeSelf);
        Assert.Equal("The Beginning", pres.previewName.text);
        // The preview's first slot shows the Alpha sprite, PinsImages[1] after pin id 1.
        Assert.Equal("PinsImages[1]", pres.previewPins[0].GetComponent<Image>().sprite.name);

        // Another formation, then the layout brings back The Beginning with Alpha in its slot.
        GameHost.Execute("click FormationsLogic/formationsContainer/3/Seleccionar");
        GameHost.Execute("call FormationPresets.LoadPreset 0");
        // The wait lets the layout finish placing its pins before the board is checked.
        GameHost.Execute("wait 1");
        FormationsLogic f = scripts.GetComponent<FormationsLogic>();
        Assert.Equal(0, f.formationID);
        Assert.NotNull(GameObject.Find("Tablero/ActiveBolasContainer/Pin_1"));
        // The first slot of the panel is marked used by the loaded Alpha.
        Assert.True(f.pinsFormationContainer.transform.GetChild(0).GetComponent<EmptyPinFormation>().USADO);

        // Saved before the restart so the layout's name and pins come back from the save.
        scripts.GetComponent<SaveLoad>().SaveAll();
        Refs(TestGame.Restart(3));
        pres = scripts.GetComponent<FormationPresets>();
        Assert.Equal("Alpha first", pres.PresetInputs[0].text);
        // PINS holds one pin id per slot, 0 for empty: Alpha (1) in the first of four.
        Assert.Equal("1 0 0 0", pres.PresetList[0].PINS);
        GameHost.Execute("call FormationPresets.ShowPreset");
        Assert.True(pres.loadButtons[0].activeSelf);
    }

    [Fact]
    public void GravityTogglesAndFilterBagsHideAndShowPinsAndAreSaved()
    {
        NewGameWithAlpha();
        spawn.SpawnBall(199, 0);
        Rigidbody2D body = GameObject.Find(TestGame.Bag + "Pin_1").GetComponent<Rigidbody2D>();
        // ToggleGravity flips bag pins between a gravity scale of 30 and 0; at 0 a drag of 999
        // holds them still.
        GameHost.Execute("call SpawnBalls.ToggleGravity");
        Assert.Equal(30, body.gravityScale);
        GameHost.Execute("call SpawnBalls.ToggleGravity");
        Assert.Equal(0, body.gravityScale);
        Assert.Equal(999, body.drag);

        // Bag 0 without Attack and Particles hides Alpha only.
        GameHost.Execute("call FilterBag.ShowFilterOptions true");
        // Options are toggled for bag 0 while the options panel is open, and FILTER is checked
        // once it closes.
        GameHost.Execute("call FilterBag.UpdateOptionsBag 0");
        GameHost.Execute("call FilterBag.ToggleFilterOption 0");
        GameHost.Execute("call FilterBag.ToggleFilterOption 3");
        GameHost.Execute("call FilterBag.ShowFilterOptions false");
        // FILTER holds one $-prefixed group of ten flags per bag; options 0 and 3 of bag 0 are the
        // two zeros.
        Assert.Equal("$0110111111$1111111111$1111111111", m.GameDataList[0].FILTER);
        GameHost.Execute("call FilterBag.UpdateSelectedBag 0");
        string shown = GameHost.Execute("show " + TestGame.Bag.TrimEnd('/'));
        // The trailing space keeps Pin_1 from matching Pin_199.
        Assert.DoesNotContain("Pin_1 ", shown);
        Assert.Contains("Pin_61", shown);
        Assert.Contains("Pin_199", shown);
        // Bag 101 shows no pins and bag 100 shows them all again.
        GameHost.Execute("call FilterBag.UpdateSelectedBag 101");
        Assert.DoesNotContain("Pin_", GameHost.Execute("show " + TestGame.Bag.TrimEnd('/')));
        GameHost.Execute("call FilterBag.UpdateSelectedBag 100");
        Assert.Contains("Pin_1 ", GameHost.Execute("show " + TestGame.Bag.TrimEnd('/')));

        scripts.GetComponent<SaveLoad>().SaveAll();
        Refs(TestGame.Restart(3));
        // Each option still switched on is listed one per line; the two switched off are absent
        // after reloading.
        Assert.Equal("Support\nPassive\nSword\nBubbles\nLeaf\nWish\nCore\nAlchemy\n", scripts.GetComponent<FilterBag>().GetFiltersText(0));
    }
}
