// The start: plays the host's part of the Unity engine for the game's scripts. It builds the
// scene's "Scripts" object with the game's components, runs their Awake and Start, then reads
// commands (one a line) and runs frames between them. No game logic: every job runs through the
// scripts; what a scene would hold is supplied by the engine stand-in (UnityEngine.EngineHost).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static class GameHost
{
    /// <summary>The components the scripts fetch from GameObject.Find("Scripts").</summary>
    public static readonly Type[] ScriptsComponents =
    {
        typeof(Main), typeof(StaticDataBase), typeof(PlayFabConnect), typeof(SpawnBalls), typeof(Utilities),
        typeof(BigNumbers), typeof(Levels), typeof(SaveLoad), typeof(AchievementManager), typeof(ButtonsFunctions),
        typeof(FormationsLogic), typeof(Season), typeof(Chests), typeof(Trophies), typeof(CraftLogic),
        typeof(DeriumShop), typeof(TowerLogic), typeof(DPSmaths), typeof(MapLogic), typeof(TutorialManager),
        typeof(CollecionLogic), typeof(TuningLogic), typeof(Valentines), typeof(FormationPresets), typeof(Christmas20),
        typeof(FilterBag), typeof(SynthLogic), typeof(Checkin), typeof(ChristEvent), typeof(Codes),
        typeof(Halloween), typeof(ObjectPoolMain), typeof(SacrificeLogic), typeof(SteamStatsAndAchievements), typeof(Talking),
    };

    /// <summary>Behaviours the scene holds that look up "Scripts" but that nothing fetches.</summary>
    public static readonly Type[] SceneBehaviours =
    {
        typeof(PrestigeLogic), typeof(LogrosLogic), typeof(EventSkin), typeof(ResolutionManager),
        typeof(QuitConfirmation), typeof(PlayerQuit), typeof(GameLog), typeof(Insignias),
    };

    /// <summary>Starts a fresh game: a new scene, the "Scripts" object with every component
    /// added, then all Awake, then all Start. Returns the "Scripts" object.</summary>
    public static GameObject Boot()
    {
        EngineHost.Reset();
        var scripts = GameObject.Find("Scripts");
        foreach (var t in ScriptsComponents.Concat(SceneBehaviours))
            EngineHost.AddComponentWithoutAwake(scripts, t);
        WireScene(scripts);
        EngineHost.RunAwake();
        WirePrefabs(scripts);
        EngineHost.RunStart();
        return scripts;
    }

    /// <summary>What the scene wires that the stand-in's rules cannot know: the arrays whose
    /// length is a count of the scene's objects (their elements are then filled with blank objects): the 12
    /// material slots (materials 1-12) and the 4 formation presets; the Help Pin's panels, whose
    /// names TutorialBlockID reads to pick each one's unlock rule, in Main's one tutorialGO; the
    /// tuning stars and the place of the Synth Lab machines.</summary>
    static void WireScene(GameObject scripts)
    {
        var levels = scripts.GetComponent<Levels>();
        levels.mats = new GameObject[12];
        levels.matsCraft = new GameObject[12];
        var presets = scripts.GetComponent<FormationPresets>();
        presets.PresetInputs = new TMP_InputField[4];
        presets.loadButtons = new GameObject[4];
        string[] helps = { "Welcome", "Pins", "First", "Fusing", "Formations", "Slots", "Craft", "Derium", "Lab", "Cells",
            "Tuning", "Leaders", "Alchemy", "Season", "Tower", "BlackMarket", "Achievements", "Boost", "Discord", "Support" };
        scripts.GetComponent<Main>().tutorialGO = GameObject.Find("Main/tutorialGO");
        scripts.GetComponent<TutorialManager>().TutorialBlocksGO = helps.Select(h => GameObject.Find("Main/tutorialGO/" + h)).ToArray();
        // The tuning panel's stars are the star container's children, one per tuning stat
        var tun = scripts.GetComponent<TuningLogic>();
        tun._starsContainer = GameObject.Find("TuningLogic/_starsContainer");
        tun.tierStars = Enumerable.Range(0, scripts.GetComponent<StaticDataBase>().TuningStatsDataList.Count)
            .Select(i => tun._starsContainer.transform.GetChild(i).GetComponent<Image>()).ToArray();
        // The Synth Lab machines sit where the collection's stats panel reads a machine's level
        scripts.GetComponent<SynthLogic>()._containerMachines = GameObject.Find("SynthLab/SacrificePanel/MachinesPanel/Mask/Machines");
    }

    /// <summary>What the prefabs and scene objects hold that the scripts never add themselves
    /// and that the stand-in's blank objects lack: the Pin prefab's components and tag, the
    /// formation slot prefab's tag and the boosters' tag (the drop rules read the tags); the tower
    /// floor prefab's hover that shows its info and fight button; the map panel and its zones; the
    /// Synth Lab machine prefab and its buttons, the collection tile's fusable toggle and the mob
    /// collection's map panel prefab; the promo code field; the achievement category buttons.</summary>
    static void WirePrefabs(GameObject scripts)
    {
        // The Christmas board tells hidden cells by the name of their sprite
        scripts.GetComponent<Christmas20>().minisprite[0].name = "unknownMaterial";
        var pin = (GameObject)Resources.Load("Pin");
        pin.tag = "Bola1";
        foreach (var t in new[] { typeof(Image), typeof(PinInformation), typeof(Draggable), typeof(BallAttack), typeof(DobleClick),
                     typeof(Button), typeof(CircleCollider2D), typeof(Rigidbody2D), typeof(VerticalLayoutGroup) })
            pin.AddComponent(t);
        var slot = scripts.GetComponent<FormationsLogic>().emptyPinPrefab;
        slot.tag = "EmptyPin";
        slot.AddComponent<EmptyPinFormation>();
        for (int i = 1; i <= 3; i++)
            GameObject.Find("Tablero/BosterContainer/" + i).tag = "Boster";
        var piso = scripts.GetComponent<TowerLogic>().PisoPrefab;
        var hover = piso.AddComponent<ShowHideTowerInfo>();
        hover.infoGO = piso.transform.Find("infoPanel").gameObject;
        hover.fightBut = piso.transform.Find("showInfo/FightButton").gameObject;
        // The map panel that ShowMap opens (its fog is Map/MapPanel/MapImg/nieblas) and its
        // zones "1".."12", which preview and travel on hover and click.
        scripts.GetComponent<ButtonsFunctions>().mapGO = GameObject.Find("Map");
        for (int i = 1; i <= 12; i++)
            GameObject.Find("Map/MapPanel/MapImg/" + i).AddComponent<MapClick>();
        // The Synth Lab machine prefab: its SynthTimer shows the level and the cells in the
        // children "level" (read by the collection's stats panel) and "cells" (read by GetAllCells)
        var machine = scripts.GetComponent<SynthLogic>().machinePrefab;
        var timer = machine.AddComponent<SynthTimer>();
        timer.levelT = machine.transform.Find("level").GetComponent<Text>();
        timer.cellsT = machine.transform.Find("cells").GetComponent<Text>();
        // and its buttons "add" and "remove", bound to its own SynthTimer (each copy to its own)
        EngineHost.Bind(machine.transform.Find("add").GetComponent<Button>().onClick, timer, nameof(SynthTimer.AddCells));
        EngineHost.Bind(machine.transform.Find("remove").GetComponent<Button>().onClick, timer, nameof(SynthTimer.QuitarCells), false);
        // The collection tile's toggle marks its pin fusable or not
        var toggle = scripts.GetComponent<CollecionLogic>().collectionPin.transform.Find("Toggle");
        EngineHost.Bind(toggle.GetComponent<Toggle>().onValueChanged, toggle.GetComponent<ToggleScript>(), nameof(ToggleScript.CheckPinFusable), toggle.GetComponent<Toggle>());
        // The mob collection's map panel prefab: its header, then its mob list, as
        // BuildMobCollection (GetChild) and CheckAllMobColVisible (Find) both read them
        var mobPanel = scripts.GetComponent<CollecionLogic>().mobColPanelPrefab.transform;
        mobPanel.Find("MapNum");
        mobPanel.Find("SingMobList");
        // The promo code field shows the redeem button as it changes, as the scene binds it
        var codes = scripts.GetComponent<Codes>();
        EngineHost.Bind(codes.iFieldCode.onValueChanged, codes, nameof(Codes.CheckCodePositive));
        // The achievement category buttons, one per list in catContainer that AchievementManager.Start
        // fills, each showing its neutral sprite; the combat one is the first shown and selected
        var achievements = scripts.GetComponent<AchievementManager>();
        foreach (var cat in new[] { "CombatCat", "FormCat", "TuningCat", "CollectionCat", "SeasonCat", "TowerCat", "GeneralCat" })
        {
            var button = GameObject.Find("AchievementManager/categoryButtons/" + cat).AddComponent<AchievementButton>();
            button.achievementList = GameObject.Find("AchievementManager/catContainer/" + cat);
            button.GetComponent<Image>().sprite = button.neutral;
            if (cat == "CombatCat") (achievements.activeButton, achievements.combatcat) = (button, button.achievementList);
        }
    }

    /// <summary>Runs one command line and returns what it printed.</summary>
    public static string Execute(string line)
    {
        var output = new StringWriter();
        Execute(line, output);
        return output.ToString();
    }

    public static int Main()
    {
        Boot();
        string line;
        while (!EngineHost.HasQuit && (line = Console.ReadLine()) != null)
        {
            Console.Write(Execute(line));
            Console.Out.Flush();
        }
        return 0;
    }

    static void Execute(string line, TextWriter o)
    {
        var words = Split(line);
        if (words.Count == 0 || words[0].StartsWith("#")) return;
        string cmd = words[0];
        GameObject go, target;
        switch (cmd)
        {
            case "wait":
                if (words.Count != 2 || !double.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out double s) || s < 0)
                { o.WriteLine("error: usage: wait SECONDS"); return; }
                EngineHost.Wait(s);
                return;
            case "show":
                if (words.Count != 2) { o.WriteLine("error: usage: show PATH"); return; }
                if ((go = Resolve(words[1], o)) == null) return;
                Show(go, 0, o);
                return;
            case "call":
                if (words.Count < 2) { o.WriteLine("error: usage: call Component.Method [args]"); return; }
                Call(words[1], words.Skip(2).ToArray(), o);
                break;
            case "click":
            case "enter":
            case "exit":
                if (words.Count != 2) { o.WriteLine("error: usage: " + cmd + " PATH"); return; }
                if ((go = Pointable(words[1], o)) == null) return;
                if (cmd == "click") EngineHost.Click(go);
                else if (cmd == "enter") EngineHost.PointerEnter(go);
                else EngineHost.PointerExit(go);
                break;
            case "drag":
                if (words.Count != 3) { o.WriteLine("error: usage: drag PATH TARGET"); return; }
                if ((go = Pointable(words[1], o)) == null || (target = Resolve(words[2], o)) == null) return;
                if (!EngineHost.Drag(go, target)) { o.WriteLine("error: nothing at " + words[1] + " can be dragged"); return; }
                break;
            case "key":
            case "hold":
            case "release":
                if (words.Count != 2 || !Enum.TryParse(words[1], true, out KeyCode key) || !Enum.IsDefined(key))
                { o.WriteLine("error: usage: " + cmd + " KEY (a KeyCode name such as Space, T, LeftShift)"); return; }
                if (cmd == "key") EngineHost.PressKey(key);
                else if (cmd == "hold") EngineHost.HoldKey(key);
                else EngineHost.ReleaseKey(key);
                break;
            case "type":
                if (words.Count < 2) { o.WriteLine("error: usage: type PATH TEXT"); return; }
                if ((go = Pointable(words[1], o)) == null) return;
                if (!EngineHost.Type(go, string.Join(" ", words.Skip(2))))
                { o.WriteLine("error: no input field at " + words[1]); return; }
                break;
            case "quit":
                if (EngineHost.Quit()) { o.WriteLine("quit"); return; }
                o.WriteLine("quit cancelled by the game (Application.wantsToQuit)");
                break;
            default:
                o.WriteLine("error: unknown command " + cmd + " (wait, call, click, enter, exit, drag, key, hold, release, type, show, quit)");
                return;
        }
        // The game quit itself (Application.Quit): the start ends
        if (EngineHost.HasQuit) { o.WriteLine("quit"); return; }
        EngineHost.Step();
    }

    // Words split on spaces; "double quotes" keep spaces in one word.
    static List<string> Split(string line)
    {
        var words = new List<string>();
        var word = new StringBuilder();
        bool quoted = false, any = false;
        foreach (char c in line.Trim())
        {
            if (c == '"') { quoted = !quoted; any = true; }
            else if (char.IsWhiteSpace(c) && !quoted)
            {
                if (any) words.Add(word.ToString());
                word.Clear();
                any = false;
            }
            else { word.Append(c); any = true; }
        }
        if (any) words.Add(word.ToString());
        return words;
    }

    static GameObject Resolve(string path, TextWriter o)
    {
        var go = EngineHost.Resolve(path);
        if (go == null) o.WriteLine("error: no object at " + path);
        return go;
    }

    static GameObject Pointable(string path, TextWriter o)
    {
        var go = Resolve(path, o);
        if (go == null) return null;
        if (!go.activeInHierarchy) { o.WriteLine("error: " + path + " is inactive"); return null; }
        if (!EngineHost.TakesPointer(go)) { o.WriteLine("error: " + path + " does not take the pointer (a CanvasGroup blocks raycasts)"); return null; }
        return go;
    }

    static void Call(string target, string[] args, TextWriter o)
    {
        int dot = target.IndexOf('.');
        if (dot <= 0) { o.WriteLine("error: usage: call Component.Method [args]"); return; }
        string compName = target.Substring(0, dot), methodName = target.Substring(dot + 1);
        var scripts = EngineHost.Resolve("Scripts");
        var comp = scripts == null ? null : EngineHost.Components(scripts).FirstOrDefault(c => c.GetType().Name == compName);
        if (comp == null) { o.WriteLine("error: no component " + compName + " on Scripts"); return; }
        var methods = comp.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance)
            .Where(m => m.Name == methodName && m.GetParameters().Length >= args.Length &&
                        m.GetParameters().Count(p => !p.IsOptional) <= args.Length).ToList();
        if (methods.Count == 0) { o.WriteLine("error: no public method " + compName + "." + methodName + " taking " + args.Length + " argument(s)"); return; }
        foreach (var m in methods)
        {
            var values = Convert(m.GetParameters(), args);
            if (values == null) continue;
            try
            {
                object result = m.Invoke(comp, BindingFlags.DoNotWrapExceptions, null, values, null);
                if (m.ReturnType != typeof(void)) o.WriteLine("=> " + Format(result));
            }
            catch (Exception e) { EngineHost.LogException(e); }
            return;
        }
        o.WriteLine("error: cannot convert the arguments for " + compName + "." + methodName + "(" +
            string.Join(", ", methods[0].GetParameters().Select(p => p.ParameterType.Name + " " + p.Name)) + ")");
    }

    static object[] Convert(ParameterInfo[] ps, string[] args)
    {
        var values = new object[ps.Length];
        for (int i = 0; i < ps.Length; i++)
        {
            Type t = ps[i].ParameterType;
            if (i >= args.Length) { values[i] = ps[i].DefaultValue; continue; }
            try
            {
                if (t == typeof(string)) values[i] = args[i];
                else if (t.IsEnum) values[i] = Enum.Parse(t, args[i], true);
                else if (t == typeof(bool)) values[i] = bool.Parse(args[i]);
                else if (t.IsPrimitive || t == typeof(decimal)) values[i] = System.Convert.ChangeType(args[i], t, CultureInfo.InvariantCulture);
                else if (t == typeof(GameObject) && EngineHost.Resolve(args[i]) is GameObject g) values[i] = g;
                else return null;
            }
            catch (FormatException) { return null; }
            catch (OverflowException) { return null; }
            catch (ArgumentException) { return null; }
        }
        return values;
    }

    static string Format(object v) => v switch
    {
        null => "null",
        string s => "\"" + s + "\"",
        IFormattable f => f.ToString(null, CultureInfo.InvariantCulture),
        _ => v.ToString(),
    };

    static string Num(float f) => f.ToString("0.###", CultureInfo.InvariantCulture);

    static string Quote(string s) => "\"" + (s ?? "").Replace("\\", "\\\\").Replace("\n", "\\n").Replace("\"", "\\\"") + "\"";

    // The object and its active descendants, one a line, indented, with what they show.
    static void Show(GameObject go, int depth, TextWriter o)
    {
        var line = new StringBuilder(new string(' ', depth * 2)).Append(go.name);
        if (!go.activeInHierarchy)
        {
            o.WriteLine(line.Append("  (inactive)"));
            return;
        }
        foreach (var c in EngineHost.Components(go))
        {
            switch (c)
            {
                case Text t: line.Append("  text=").Append(Quote(t.text)); break;
                case TMP_Text t: line.Append("  text=").Append(Quote(t.text)); break;
                case InputField f: line.Append("  input=").Append(Quote(f.text)); break;
                case Image i: line.Append("  image=").Append(i.sprite == null ? "none" : i.sprite.name).Append(" fill=").Append(Num(i.fillAmount)); break;
                case CanvasGroup g: line.Append("  alpha=").Append(Num(g.alpha)); break;
            }
        }
        o.WriteLine(line);
        foreach (var child in EngineHost.Children(go))
            if (child.activeSelf) Show(child, depth + 1, o);
    }
}
