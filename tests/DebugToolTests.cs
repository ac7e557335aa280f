/*
 * Drives the developer tools and the text overlay through xUnit facts, starting each from
 * Play.Boot, which starts the flow, or from Play.Reset, which does not. Add and Inactive build
 * components on fresh GameObjects, and Scene.Set fills their serialized private fields before
 * Engine.Step lets them start. Go pairs a button's action with the next frame, then checks the
 * flow's current node guid and the active scene name together. Position reads the save set through
 * the GameDatas singleton on every access, so it follows whichever instance the fact's boot or
 * reset left.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using CoreSystem.RootManagers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>The developer tools: debug window, flag editors, scenario checker, debug starts; and the text overlay.</summary>
public class DebugToolTests
{
    /// <summary>
    /// Not cached: a cached copy could point at a save set from an earlier fact.
    /// </summary>
    static RootManagerSaveSet Position { get { return GameDatas.Instance.rootManagerSave; } }

    /// <summary>A component on a new object (under parent).</summary>
    internal static T Add<T>(string name, Component parent = null) where T : Component
    {
        GameObject go = new GameObject(name);
        // Parenting keeps the local transform values and lets tests reach the child later by name
        // through transform.Find.
        if (parent != null) { go.transform.SetParent(parent.transform, false); }
        return go.AddComponent<T>();
    }

    /// <summary>A component on a new inactive object: its Awake waits for the fields the test sets.</summary>
    internal static T Inactive<T>(string name) where T : Component
    {
        GameObject go = new GameObject(name);
        go.SetActive(false);
        return go.AddComponent<T>();
    }

    /// <summary>Runs a button's move, then the frame that loads the scene.</summary>
    static void Go(Action move, string guid, string scene)
    {
        move();
        // The checks come after this single step, so a move whose scene load needs more than one
        // frame fails the asserts below.
        Engine.Step();
        Assert.Equal(guid, Position.currentNode.guid);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
    }

    static void Select(string name)
    {
        // Selection needs an EventSystem, and one is created only when none is current.
        if (EventSystem.current == null) { new GameObject("EventSystem", typeof(EventSystem)); }
        // If no object has the name, an empty one is made, so the handlers called next read only
        // the selected object's name.
        EventSystem.current.SetSelectedGameObject(GameObject.Find(name) ?? new GameObject(name));
    }

    [Fact]
    public void DebugWindowShowsTheNodeSetsLevelAndSwitchesAndMovesTheFlow()
    {
        Play.Boot();
        Engine.IsDebugBuild = true;
        // Inactive so that the window's Awake waits until all four serialized fields below are
        // filled.
        DebugWindowControl prefab = Inactive<DebugWindowControl>("DebugCanvasPrefab");
        Scene.Set(prefab, "_mainpanel", Add<RectTransform>("DebugCanvasPanel", prefab).gameObject);
        Scene.Set(prefab, "_NodeID", Add<Text>("NodeID", prefab));
        Scene.Set(prefab, "_debugLevel", Add<DebugLevelDropdown>("Level", prefab).gameObject.AddComponent<Dropdown>());
        // Eight toggles fill the switch array, but only Toggle0 is wired to a handler below.
        Scene.Set(prefab, "_debugSwitchs", Enumerable.Range(0, 8).Select(i => Add<Toggle>("Toggle" + i, prefab)).ToArray());
        // Registered under the prefab's name, but the instance is then found as DebugCanvas, not
        // by that name.
        Engine.RegisterResource("DebugCanvasPrefab", prefab.gameObject);
        Scene.Modals();
        DebugWindowControl win = GameObject.Find("DebugCanvas").GetComponent<DebugWindowControl>();
        GameObject panel = win.transform.Find("DebugCanvasPanel").gameObject;
        Text nodeId = win.transform.Find("NodeID").GetComponent<Text>();
        Dropdown level = win.transform.Find("Level").GetComponent<Dropdown>();
        Toggle extras = win.transform.Find("Toggle0").GetComponent<Toggle>();
        // The listeners are wired by hand, so setting level.value and extras.isOn below is what
        // reaches GameDatas.
        level.onValueChanged.AddListener(level.GetComponent<DebugLevelDropdown>().OnChengeLevel);
        extras.onValueChanged.AddListener(win.SetDebugSwitch0);
        // Each press is followed by two frames so the toggle is handled before the next assert.
        void F12() { Engine.PressKey(KeyCode.F12); Engine.Run(2); }
        Engine.Step();
        Assert.False(panel.activeSelf);

        GameDatas.debugLevel = 1;
        F12();
        Assert.True(panel.activeSelf);
        Assert.Equal("splash", nodeId.text);
        Assert.Equal(1, level.value);
        level.value = 2;
        extras.isOn = true;
        Assert.Equal(2, GameDatas.debugLevel);
        Assert.True(GameDatas.debugSwitch[0]);
        F12();
        Assert.False(panel.activeSelf);
        // The third press reopens the panel, so nodeId can show "title" after the next move.
        F12();

        // Traced from splash: OnNext goes to title, OnJump("debug") to debug, OnJump with no
        // argument to chapter1, and OnJumpId("13") back to debug.
        Go(win.OnNext, "title", "TitleScene");
        Assert.Equal("title", nodeId.text);
        Go(() => win.OnJump("debug"), "debug", "DebugScene");
        Go(win.OnJump, "chapter1", "AdvViews");
        Go(() => win.OnJumpId("13"), "debug", "DebugScene");
        // With the object "4" selected, OnJumpName goes to title; with "tutorial" selected,
        // OnJumpNext goes to the tutorial node.
        Select("4");
        Go(win.OnJumpName, "title", "TitleScene");
        Select("tutorial");
        Go(win.OnJumpNext, "tutorial", "AdvViews");
    }

    /// <summary>
    /// Id 99 names no node, so the current node's guid ends empty while the previous one stays
    /// splash.
    /// </summary>
    [Fact]
    public void DebugJumpToAnIdTheGraphLacksStopsTheFlowAtNoNode()
    {
        Play.Boot();
        DebugButton button = Add<DebugButton>("Jump");
        button.id = "99";
        button.OnJumpID();
        Assert.Equal("", Position.currentNode.guid);
        Assert.Equal("splash", Position.prevNode.guid);
    }

    [Fact]
    public void FlagTogglesShowTheLogsAndWriteChangesBack()
    {
        // Reset, not Boot: these editors only read and write GameDatas and need no flow.
        Play.Reset();
        GameDatas data = GameDatas.GetInstance();
        var system = data.systemData.advDataControl;
        system.SetBgmLog("bgm/title");
        system.SetImageLog("cg01");
        system.SetSceneLog("prologue");
        data.advDataUser.SetSceneLog("prologue");

        DebugCgFlag cg = Add<Toggle>("Cg").gameObject.AddComponent<DebugCgFlag>();
        Scene.Set(cg, "_flagType", DebugCgFlag.FlagType.bgm);
        Add<Text>("Label", cg);
        cg.SetInit("title");
        Assert.Equal("title", cg.transform.Find("Label").GetComponent<Text>().text);
        Assert.True(cg.GetComponent<Toggle>().isOn);
        cg.OnSet(false);
        Assert.False(system.CheckBgmLog("title"));

        // The object's name is what these flag editors edit: "ending" is an unheard track and
        // "cg01" a seen image, so they start off and on.
        DebugBgmFlag bgm = Add<DebugBgmFlag>("ending");
        Scene.Set(bgm, "_toggle", bgm.gameObject.AddComponent<Toggle>());
        DebugNodeFlag node = Add<DebugNodeFlag>("cg01");
        Scene.Set(node, "_toggle", node.gameObject.AddComponent<Toggle>());
        DebugSystemScenarioFlag scenarios = Add<DebugSystemScenarioFlag>("Scenarios");
        Scene.Set(scenarios, "_text", scenarios.gameObject.AddComponent<Text>());

        // One scenario toggle per source file, named after it.
        DebugScenarioFlag prefab = Add<Toggle>("Flag").gameObject.AddComponent<DebugScenarioFlag>();
        Scene.Set(prefab, "_toggle", prefab.GetComponent<Toggle>());
        Add<Text>("Label", prefab);
        Engine.RegisterResource("Flag", prefab.gameObject);
        DebugFlagSetControl files = Add<DebugFlagSetControl>("Files");
        Scene.Set(files, "_prefab", prefab.gameObject);
        // One toggle is made per .xml file under this directory, named after the file without its
        // extension and labelled the same.
        Scene.Set(files, "_directory", "GameBundles/importTxt");
        Scene.Set(files, "_files", "*.xml");
        files.CreatePrefabs();
        // The step lets every editor start and read the seeded logs; prologue is in the user scene
        // log, so its toggle starts on.
        Engine.Step();

        Assert.False(bgm.GetComponent<Toggle>().isOn);
        Assert.True(node.GetComponent<Toggle>().isOn);
        // Each logged scenario is followed by a comma, so the one entry gives "prologue,".
        Assert.Equal("prologue,", scenarios.GetComponent<Text>().text);
        Assert.True(files.transform.Find("prologue").GetComponent<Toggle>().isOn);
        Assert.Equal("chapter1", files.transform.Find("chapter1/Label").GetComponent<Text>().text);
        Assert.False(files.transform.Find("chapter1").GetComponent<Toggle>().isOn);

        bgm.OnSet(true);
        node.OnSet(false);
        // A scenario toggle writes to the user scene log, not the system log.
        files.transform.Find("chapter1").GetComponent<DebugScenarioFlag>().OnSet(true);
        Assert.True(bgm.GetComponent<Toggle>().isOn && system.CheckBgmLog("ending"));
        Assert.False(node.GetComponent<Toggle>().isOn || system.CheckImageLog2("cg01"));
        Assert.True(data.advDataUser.CheckSceneLog("chapter1"));
    }

    [Fact]
    public void FlagNumbersAndLogListsShowAndChangeTheData()
    {
        Play.Reset();
        GameDatas data = GameDatas.GetInstance();
        data.userData.Flags[2] = 7;
        data.systemData.Flags[3] = 5;
        data.advDataUser.SetSceneLog("prologue");

        // One number field per user flag, and one for a system flag.
        DebugSystemFlag prefab = Add<InputField>("Flag").gameObject.AddComponent<DebugSystemFlag>();
        Scene.Set(prefab, "_inputField", prefab.GetComponent<InputField>());
        Add<Text>("Index", prefab);
        Engine.RegisterResource("Flag", prefab.gameObject);
        DebugFlagInputSetControl userFlags = Add<DebugFlagInputSetControl>("UserFlags");
        Scene.Set(userFlags, "_prefab", prefab.gameObject);
        // A count of 3 gives fields named #0 to #2, each with its index as text.
        Scene.Set(userFlags, "_count", 3);
        userFlags.CreatePrefabs();
        // A clone marked as a system flag with index 3 reads systemData.Flags[3], which is 5,
        // instead of a user flag.
        DebugSystemFlag systemFlag = UnityEngine.Object.Instantiate(prefab.gameObject).GetComponent<DebugSystemFlag>();
        systemFlag.isSystem = true;
        systemFlag.index = 3;

        Text[] lists = Enumerable.Range(0, 3).Select(i => Add<Text>("List" + i)).ToArray();
        DebugScenarioHander user = MakeHander<DebugScenarioHander>(lists[0]);
        DebugSystemScenarioHander system = MakeHander<DebugSystemScenarioHander>(lists[1]);
        MakeHander<DebugUserFlagHander>(lists[2]);
        Engine.Step();

        DebugSystemFlag third = userFlags.transform.Find("#2").GetComponent<DebugSystemFlag>();
        Assert.Equal("2", third.transform.Find("Index").GetComponent<Text>().text);
        Assert.Equal("7", third.GetComponent<InputField>().text);
        Assert.Equal("5", systemFlag.GetComponent<InputField>().text);
        // OnSet parses the typed string and writes the number back into the flag array.
        third.OnSet("8");
        systemFlag.OnSet("9");
        Assert.Equal(8, data.userData.Flags[2]);
        Assert.Equal(9, data.systemData.Flags[3]);

        Assert.Equal("prologue       ", lists[0].text);
        Assert.Equal("scenarioRestriction=", lists[2].text);
        // Index 0 is the add input and index 1 the find input, in the order MakeHander adds them.
        user.GetComponents<InputField>()[0].text = "chapter1";
        user.GetComponents<InputField>()[1].text = "chap";
        user.OnAddLog();
        Assert.True(data.advDataUser.CheckSceneLog("chapter1"));
        // The added chapter1 contains the find text "chap", so it is wrapped in a red color tag.
        Assert.Contains("<color=red>chapter1       </color>", lists[0].text);
        system.GetComponents<InputField>()[0].text = "ending";
        system.OnAddLog();
        Assert.Equal("ending         ", lists[1].text);
        // Removing the typed "ending" leaves the system scenario log empty.
        system.OnRemoveLog();
        Assert.Empty(data.systemData.advDataControl.scenarioLog);
    }

    /// <summary>
    /// Each handler gets its own object named after its type, the shared list Text, and two input
    /// fields: add first, then find.
    /// </summary>
    static T MakeHander<T>(Text list) where T : Component
    {
        T h = Add<T>(typeof(T).Name);
        Scene.Set(h, "_text", list);
        Scene.Set(h, "_addInput", h.gameObject.AddComponent<InputField>());
        Scene.Set(h, "_findInput", h.gameObject.AddComponent<InputField>());
        return h;
    }

    [Fact]
    public void ScenarioCheckerListsTheScenariosAndPlaysTheChosenOne()
    {
        Play.Boot();
        // From splash, GoNode(null) moves on to title.
        Go(() => RootManager.Instance.GoNode(null), "title", "TitleScene");
        Go(() => RootManager.Instance.GoNode("debug"), "debug", "DebugScene");
        Go(Add<DebugGameSceneControl>("Debug").OnAvgSingle, "advcheck", "AdvCheckScene");

        Add<RectTransform>("Panel", Add<Canvas>("Canvas"));
        GameObject button = new GameObject("Button");
        Add<Text>("Text", button.transform);
        Engine.RegisterResource("Button", button);
        AdvCheckControl bytes = Add<AdvCheckControl>("Checker");
        bytes.btn = button;
        AdvCheckControl xml = Add<AdvCheckControl>("XmlChecker");
        xml.btn = button;
        xml.xml = true;
        Engine.Step();

        Transform panel = GameObject.Find("Canvas/Panel").transform;
        string[] names = panel.Cast<Transform>().Select(t => t.name).ToArray();
        string[] scenarios = Directory.GetFiles(Application.streamingAssetsPath + "/scenario", "*.bytes").Select(Path.GetFileNameWithoutExtension).ToArray();
        string[] sources = Directory.GetFiles(Application.dataPath + "/GameBundles/importTxt", "*.xml", SearchOption.AllDirectories).Select(Path.GetFileNameWithoutExtension).ToArray();
        Assert.Contains("prologue", scenarios);
        // Sorted on both sides, the panel holds exactly one button per .bytes scenario and per
        // .xml source, from both checkers together.
        Assert.Equal(scenarios.Concat(sources).OrderBy(s => s), names.OrderBy(s => s));
        Assert.Equal("chapter1", panel.Find("chapter1/Text").GetComponent<Text>().text);

        Go(xml.OnDebugMain, "debug", "DebugScene");
        Go(() => RootManager.Instance.GoNode("avgsingle"), "advcheck", "AdvCheckScene");
        Select("chapter1");
        GameDatas.Instance.advDataUser.indexNum = 5;
        // The selected object's name, "chapter1", becomes the scenario file that is played.
        Go(() => bytes.OnAvg(new BaseEventData(EventSystem.current)), "advsingle", "AdvViews");
        Assert.Equal("chapter1", GameDatas.Instance.advDataUser.filename);
        Assert.Equal(0, GameDatas.Instance.advDataUser.indexNum);
    }

    [Fact]
    public void DebugStartRedirectsOnlyASceneStartedWithoutTheFlow()
    {
        Play.Reset();
        Add<DebugRootManagerStart>("Start");
        Engine.Step();
        // Without Play.Boot there is no flow, so a debug start loads DebugInitGameScene.
        Assert.Equal("DebugInitGameScene", SceneManager.GetActiveScene().name);
        GameObject kept = Add<DebugRootManagerStart>("Start").gameObject;
        Engine.Run(2);
        // A destroyed Unity object tests false, so true means this second start was kept after two
        // frames.
        Assert.True(kept);

        Play.Boot();
        Add<DebugRootManagerStart>("Start");
        Engine.Step();
        // Once the flow is booted, a debug start leaves the splash scene in place.
        Assert.Equal("SplashScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void DebugSceneButtonsMoveTheFlowAsTheySay()
    {
        Play.Boot();
        // OnJump("next") from splash goes to title.
        Go(() => Add<DebugTopSceneControl>("Top").OnJump("next"), "title", "TitleScene");
        DebugButton button = Add<DebugButton>("Button");
        // When not numeric, the id is used as a node name rather than a number.
        button.numeric = false;
        button.id = "debug";
        Go(button.OnJumpID, "debug", "DebugScene");
        Go(Add<DebugTopSceneControl>("Top").OnNext, "start", "AdvViews");
        Go(Add<DebugSceneControl>("Scene").OnReturnTitle, "title", "TitleScene");
        Go(() => Add<DebugButton>("Button").OnJump(13), "debug", "DebugScene");
        Go(Add<DebugButton>("Button").OnJump, "chapter1", "AdvViews");
        Go(Add<DebugEventControl>("Event").OnReturnTitle, "title", "TitleScene");
        Go(() => Add<DebugTopSceneControl>("Top").OnJumpId("13"), "debug", "DebugScene");
        Go(Add<DebugGameSceneControl>("Game").OnReturn, "title", "TitleScene");
        Go(() => RootManager.Instance.GoNode("start"), "start", "AdvViews");
        // From start, OnNextWin goes to the movie node.
        Go(Add<DebugButton>("Button").OnNextWin, "movie", "MovieScene");

        // A normal start re-enters the current node as a loaded game: its pre events do not run.
        GameDatas.Instance.userData.Flg["scenarioRestriction"] = false;
        Go(() => RootManager.Instance.GoToNode("prologue", "rootnode"), "start", "AdvViews");
        Assert.Equal(true, GameDatas.Instance.userData.Flg["scenarioRestriction"]);
        Scene.Modals();
        Go(Add<DebugGameSceneControl>("Game").OnNormalStart, "start", "AdvViews");
        Assert.Equal(true, GameDatas.Instance.userData.Flg["scenarioRestriction"]);
    }

    static textViewControl MakeTextView()
    {
        textViewControl view = Scene.Make<textViewControl>("textView");
        // The text view's three image children are made without Image components, so each gets one
        // here.
        for (int i = 0; i < 3; i++) { view.transform.Find("textView_Image" + i).gameObject.AddComponent<Image>(); }
        return view;
    }

    [Fact]
    public void TextOverlayPagesThroughTheCsvOnClicksAndCallsBack()
    {
        Play.Reset();
        List<textViewControlData> pages = new List<textViewControlData>();
        new textViewCsvDecoder().setDecode(pages, "textview", "intro");
        // The CSV holds two pages for id intro; page 1 has two images, the first at (300, 20)
        // turned 15 degrees.
        Assert.Equal(2, pages.Count);
        Assert.Equal("Guide", pages[1].name);
        Assert.Equal(new Vector3(300f, 20f, 0f), pages[1].image[0].pos);
        Assert.Equal(15f, pages[1].image[0].rot);
        Assert.Equal("textview/guide", pages[1].image[1].image);
        Assert.False(pages[1].image[1].posover);

        textViewControl view = MakeTextView();
        Text text = view.transform.Find("textView_backPanel/textView_backText").GetComponent<Text>();
        Image[] images = Enumerable.Range(0, 3).Select(i => view.transform.Find("textView_Image" + i).GetComponent<Image>()).ToArray();
        Assert.False(view.gameObject.activeSelf);
        int calls = 0;
        view.setViewDataFile("textview", "intro");
        view.showTextData(() => calls++);
        Assert.True(view.gameObject.activeSelf);
        Assert.Equal("Welcome to the sample.\nClick to go on.\n", text.text);
        Assert.Equal("guide", images[0].sprite.name);
        Assert.Equal(new Vector2(-300f, 0f), images[0].rectTransform.anchoredPosition);
        Assert.Equal(new[] { true, false, false }, images.Select(i => i.enabled));

        ExecuteEvents.Execute(view.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        Assert.Equal("The second page, in turn\nshows two images.\n", text.text);
        Assert.Equal(new[] { true, true, false }, images.Select(i => i.enabled));
        Assert.Equal(new Vector3(0.5f, 0.5f, 0f), images[0].rectTransform.localScale);
        // The callback waits for the last page to be passed, not for each page change.
        Assert.Equal(0, calls);
        // A space press on the last page closes the view and calls back exactly once.
        Engine.PressKey(KeyCode.Space);
        Engine.Run(2);
        Assert.Equal(1, calls);
        Assert.False(view.gameObject.activeSelf);
    }

    [Fact]
    public void TextOverlayShowsNothingForAnIdTheCsvLacksAndCodePagesFromTheSampleButton()
    {
        Play.Reset();
        textViewControl view = MakeTextView();
        testbt2 sample = Add<testbt2>("Sample");
        Scene.Set(sample, "textview", view);
        sample.filename = "textview";
        sample.idname = "missing";
        sample.onTestbt2();
        // The id "missing" is not in the CSV, so the view stays hidden.
        Assert.False(view.gameObject.activeSelf);

        sample.onTestbt();
        Assert.True(view.gameObject.activeSelf);
        Assert.StartsWith("テストメッセージ\n見たいな感じですよ\n", view.transform.Find("textView_backPanel/textView_backText").GetComponent<Text>().text);
        // Two clicks close the pages set up by the sample button.
        view.onClick();
        view.onClick();
        Assert.False(view.gameObject.activeSelf);
    }
}
