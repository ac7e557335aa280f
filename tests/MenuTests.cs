/*
 * These tests build each menu screen into the scene, start the modal system, run engine frames and
 * use Time.realtimeSinceStartup to measure how long the flow takes to reach the expected node.
 * Until turns "reach this node" into a duration, and Splash wraps the boot, the jump to chapter1,
 * the build and an optional input at 1 s, then checks that the flow stays put. Make gives its copy
 * set serialized fields, as a loaded scene would, while SaveLoad and TitleScene assemble screens
 * with the child parts their views read. The flow's position comes from the GameDatas save set,
 * and the modal helpers Settle and Answer come from ModalTests.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using CoreSystem;
using CoreSystem.AdvSystem;
using CoreSystem.RootManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>The menu screens: splashes, title, new-game settings, handover, help, movie, information cut-ins.</summary>
public class MenuTests
{
    /// <summary>
    /// This re-reads the singleton on each access, so it follows the instance created by the latest
    /// boot.
    /// </summary>
    static RootManagerSaveSet Position { get { return GameDatas.Instance.rootManagerSave; } }

    /// <summary>Frames until the flow reaches the node and its scene; the seconds it took.</summary>
    static float Until(string guid)
    {
        // Only the time spent inside this helper is measured, so callers add any time that passed
        // before they called it.
        float start = Time.realtimeSinceStartup;
        // The cap of 1200 frames is 20 s at the 60 frames per second that Splash counts as one
        // second, and the assert fails if the node is not reached in that time.
        Assert.True(Engine.RunUntil(() => Position.currentNode.guid == guid, 1200));
        float seconds = Time.realtimeSinceStartup - start;
        // The node's scene loads at the end of a frame.
        Engine.Step();
        // This check comes after the scene load, so errors raised while the new scene starts also
        // fail the test.
        Assert.Empty(Engine.Errors);
        return seconds;
    }

    /// <summary>A screen as its scene loads it: the engine's copy of the plain serialized fields the inspector set.</summary>
    static T Make<T>(params (string field, object value)[] fields) where T : Component
    {
        // The template's fields are set before it is copied, so the copy starts with them the way
        // a component does when its scene is loaded.
        T saved = Scene.Make<T>(typeof(T).Name, null, false);
        foreach (var (field, value) in fields)
        {
            Scene.Set(saved, field, value);
        }
        T c = UnityEngine.Object.Instantiate(saved.gameObject).GetComponent<T>();
        // The copy is activated only once it holds every field, so its start-up code sees them
        // set.
        c.gameObject.SetActive(true);
        return c;
    }

    static Image Img() { return new GameObject("Image", typeof(Image)).GetComponent<Image>(); }

    /// <summary>The flow at chapter1, a splash built there with the modal system, an input a second later where given;
    /// the seconds until the flow reaches the node (GoNode: trial, GoToTitle: title), where it then stays.</summary>
    static float Splash(Func<Component> build, string node, Action<Component> input = null)
    {
        // Every call boots again, so one splash case cannot leave state behind for the next.
        Play.Boot();
        RootManager.Instance.GoToNodeGuid("chapter1", "rootnode");
        Engine.Step();
        Component splash = build();
        Scene.Modals();
        float seconds = 0f;
        // The input comes after 60 frames, and seconds starts at 1 to count them, because Until
        // measures only from its own start.
        if (input != null)
        {
            Engine.Run(60);
            input(splash);
            seconds = 1f;
        }
        seconds += Until(node);
        // Another second of frames followed by the same check shows that the flow stays at the
        // node and does not move on again.
        Engine.Run(60);
        Assert.Equal(node, Position.currentNode.guid);
        return seconds;
    }

    [Fact]
    public void SplashSceneShowsTheFlowsLogoAndSoundThenMovesOn()
    {
        Play.Boot();
        // The splash reads its image, time and sound from the splash node's event, as the flow
        // test saw.
        SplashSceneControl splash = Scene.Make<SplashSceneControl>("SplashCanvas");
        Scene.Modals();
        Engine.Run(5);
        // The splash node's event gave "logo;2;se_logo": 1 s fade in, 2 s shown, 0.5 s fade out.
        Assert.Equal("logo", splash.transform.Find("MainImage").GetComponent<Image>().sprite.name);
        Assert.Contains(SoundManager5.Instance.audios, a => a.Source.isPlaying && a.Source.clip.name == "se_logo");
        // The phases add up to 1 + 2 + 0.5 = 3.5 s, which falls inside the 3.3–3.6 range.
        Assert.InRange(Until("title"), 3.3f, 3.6f);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void ModalSplashesShowForTheirTimeOrUntilAClickThenMoveOn()
    {
        Func<Component> single = () => Make<SplashSingleControl>(("m_Image", Img()), ("m_MainImage", Img()), ("m_intervalTime", 2f));
        Func<Component> images = () => Make<SplashImageControl>(("m_Image", new[] { Img(), Img() }), ("m_timeOut", 2f));
        Func<Component> notice = () => Make<SplashControl2>(("m_Image", Img()), ("m_Logo", Img()), ("m_Warning", Img()));
        // The single splash set to 2 s goes on at about 2.5 s, and a Space press at 1 s ends it at
        // about 1.5 s, roughly half a second after the timeout or the input.
        Assert.InRange(Splash(single, "trial"), 2.5f, 2.7f);
        Assert.InRange(Splash(single, "trial", s => Engine.PressKey(KeyCode.Space)), 1.5f, 1.7f);
        // Two images with a 2 s time-out give about 4.5 s; a click at 1 s again ends at about 1.5
        // s.
        Assert.InRange(Splash(images, "trial"), 4.5f, 4.7f);
        Assert.InRange(Splash(images, "trial", s => ((SplashImageControl)s).OnPointerClick()), 1.5f, 1.7f);
        // The notice splash, with no timing fields set, runs about 11.2 s unless clicked.
        Assert.InRange(Splash(notice, "title"), 11.1f, 11.3f);
        Assert.InRange(Splash(notice, "title", s => ((SplashControl2)s).OnPointerClick()), 1.5f, 1.7f);
    }

    [Fact]
    public void SceneSplashesAndTheTrialCaptionShowForTheirTimeOrUntilAClickThenMoveOn()
    {
        // The camera splash's sequence lasts about 13 s; this is the longest case here.
        Func<Component> camera = () => Make<SplashControl>(("m_Camera", new GameObject("Camera").transform), ("m_Image", Img()));
        Func<Component> fader = () => Make<SplashFader>(("ImageDatas", new[] { new SplashFader.SplashFaderData { Images = Img() } }));
        Func<Component> waiting = () => Make<SplashFader>(("ImageDatas", new[] { new SplashFader.SplashFaderData { Images = Img() } }), ("clickWait", true));
        Func<Component> trial = () => Make<trial_capBtl>(("TrialImage", Img()), ("m_Image", Img()));
        // A second click, or one after the screen has gone on, moves the flow no further.
        Action<Component> click = s => { Scene.Click(s.gameObject); Scene.Click(s.gameObject); };
        Assert.InRange(Splash(camera, "title"), 13f, 13.2f);
        int titles = 0;
        // The handler counts scene loads from the click onward; the flow reaches the title about 1
        // s in, right after the click.
        Assert.InRange(Splash(camera, "title", s => { SceneManager.sceneLoaded += (scene, mode) => titles++; click(s); }), 0.9f, 1.1f);
        // Its sequence, which would have gone to the title at 13 s, ended with the click.
        Engine.Run(780);
        // Exactly one load after 780 more frames (13 s) proves that the clicked sequence did not
        // also reach the title at its own end.
        Assert.Equal(1, titles);
        Assert.InRange(Splash(fader, "trial"), 3f, 3.2f);
        // With clickWait set, a click at 1 s leads on at about 1.8–2 s, while without it the fader
        // goes on by itself at about 3 s.
        Assert.InRange(Splash(waiting, "trial", click), 1.8f, 2f);
        // SplashTemp with no fields set moves on within the first frames.
        Assert.InRange(Splash(() => Make<SplashTemp>(), "trial"), 0f, 0.1f);
        // The trial caption shows for about 5 s, or goes on about 0.8–1 s after a click at 1 s.
        Assert.InRange(Splash(trial, "trial"), 5f, 5.2f);
        Assert.InRange(Splash(trial, "trial", click), 1.8f, 2f);
    }

    /// <summary>The save/load screen with what its view reads below it (slot handlers, info panel, buttons).</summary>
    static SaveLoadControl SaveLoad()
    {
        // The screen stays inactive while the parts its view reads are added, and it is switched
        // on only at the end.
        SaveLoadControl saveLoad = Scene.Make<SaveLoadControl>("SaveLoad", null, false);
        SaveLoadView view = saveLoad.GetComponent<SaveLoadView>();
        foreach (GameObject slot in view.pageButtons)
        {
            slot.AddComponent<Button>();
            // Each page slot gets a Button and a wired SaveloadButtonHandler, since the view reads
            // these from its slots.
            Scene.Wire(slot.AddComponent<SaveloadButtonHandler>());
        }
        Scene.Set(view, "m_saveloadInfoHandler", Scene.Make<SaveloadInfoHandler>("Info", saveLoad.transform));
        // Each valueControl is given a Text to write into.
        foreach (valueControl v in saveLoad.GetComponentsInChildren<valueControl>(true)) { v.TextTarget = v.gameObject.AddComponent<Text>(); }
        // The execute and delete buttons under Panel/ButtonPanel each need a Button, an Image and
        // a Text child.
        foreach (string name in new[] { "ButtonExec", "ButtonDel" })
        {
            GameObject button = saveLoad.transform.Find("Panel/ButtonPanel/" + name).gameObject;
            button.AddComponent<Button>();
            button.AddComponent<Image>();
            new GameObject("Text", typeof(Text)).transform.SetParent(button.transform, false);
        }
        saveLoad.gameObject.SetActive(true);
        return saveLoad;
    }

    /// <summary>The title scene where the flow is: the title and the modals it opens.</summary>
    static TitleControl TitleScene()
    {
        // The title's modals are all made before Scene.Modals, so the modal system can find them
        // when it starts.
        TitleControl title = Scene.Make<TitleControl>("TitleCanvas");
        title.firstSelected = new GameObject("NewGame", typeof(Button));
        Scene.Make<GameSettingControl>("SettingCanvas");
        SaveLoad();
        Scene.Make<OptionControl>("OptionScene");
        Scene.Modals();
        ModalTests.Settle();
        return title;
    }

    static TitleControl Title()
    {
        Play.Boot();
        // Boot leaves the flow at splash, and its default out-link leads to the title.
        RootManager.Instance.GoNode();
        Engine.Step();
        return TitleScene();
    }

    static string Checked(GameSettingControl setting)
    {
        // The names are sorted before joining, so child order does not matter; with the defaults
        // the result is "Toggle_22,Toggle_30".
        return string.Join(",", setting.GetComponentsInChildren<coreButtonExpander>(true).Where(e => e.IsCheck).Select(e => e.name).OrderBy(n => n));
    }

    [Fact]
    public void NewGameGoesThroughTheSettingsToTheStartNode()
    {
        TitleControl title = Title();
        CoreModalControl modals = CoreModalControl.Instance;
        GameSettingControl setting = modals.GetModal<GameSettingControl>("SettingCanvas");
        foreach (coreButtonExpander e in setting.GetComponentsInChildren<coreButtonExpander>(true)) { e.CheckTarget = new GameObject("Check"); }
        RectTransform menu = (RectTransform)title.transform.Find("Menu");
        Assert.Equal(1f, title.canvasGroup.alpha);

        // Opening the settings also slides the title menu out to x = -1280.
        title.OnInitStart(null);
        ModalTests.Settle();
        Assert.Same(setting.gameObject, modals.avtiveGameObject);
        Assert.Equal(-1280f, menu.anchoredPosition.x);
        Assert.Equal("Toggle_22,Toggle_30", Checked(setting));
        // These four choices change the checked set to Toggle_24, Toggle_33 and Toggle_41 and set
        // the level display to 9.
        setting.OnDifficulty(new coreButtonEventData(4));
        setting.OnDifficulty2(new coreButtonEventData(12));
        setting.OnStartTime(new coreButtonEventData(3));
        setting.OnBonus(new coreButtonEventData(1));
        Assert.Equal("Toggle_24,Toggle_33,Toggle_41", Checked(setting));
        Assert.Equal(9, setting.transform.Find("Setting/Paper/blevel/Level").GetComponent<valueControl>().value1);

        // Return brings the menu back; opened again, the choices start over.
        setting.OnReturn(null);
        ModalTests.Settle();
        Assert.Same(title.gameObject, modals.avtiveGameObject);
        Assert.Equal(0f, menu.anchoredPosition.x);
        title.OnInitStart(null);
        ModalTests.Settle();
        // Reopening shows the default choices again, not the ones picked before Return.
        Assert.Equal("Toggle_22,Toggle_30", Checked(setting));

        setting.OnStartDay(null);
        // OnStartDay in the settings takes the flow to the start node and its AdvViews scene.
        Until("start");
        Assert.Equal("AdvViews", SceneManager.GetActiveScene().name);
    }

    [Fact]
    public void TitleOpensLoadAndOptionsAsksBeforeQuittingAndTakesItsOutLinks()
    {
        TitleControl title = Title();
        CoreModalControl modals = CoreModalControl.Instance;
        SaveLoadControl saveLoad = modals.GetModal<SaveLoadControl>("SaveLoad");
        title.OnLoadShow(null);
        ModalTests.Settle();
        Assert.Same(saveLoad.gameObject, modals.avtiveGameObject);
        // Opened from the title, the save/load screen is in Load mode with IsTitle set.
        Assert.Equal((SaveLoadControl.ModeType.Load, true), (saveLoad.mode, saveLoad.IsTitle));
        // With no argument restorModal closes the active modal, so the options can be opened next
        // from the title.
        modals.restorModal();
        title.OnOptionShow(null);
        ModalTests.Settle();
        OptionControl options = modals.GetModal<OptionControl>("OptionScene");
        Assert.Equal((options.gameObject, true), (modals.avtiveGameObject, options.IsTitle));
        modals.restorModal(options.gameObject);
        ModalTests.Settle();
        Assert.Same(title.gameObject, modals.avtiveGameObject);

        // Quitting only opens a dialog, and the engine quits after the yes answer.
        title.onQuit();
        Engine.Step();
        ModalTests.Answer("yesButton");
        Engine.Step();
        Assert.True(Engine.HasQuit);

        // Each Title() call reboots, so every out-link is taken from a fresh title; the
        // recollection link also turns RecollectionMode on.
        Title().OnSceneRecollection(null);
        Until("extra");
        Assert.True(AdventureDataControl.RecollectionMode);
        Title().OnSceneTutorial(null);
        Until("tutorial");
        Title().OnStartDay(null);
        Until("start");
    }

    [Fact]
    public void HandoverSaveStartsAtTheRootStartWithTheFlagsKeptAndTheTitleLoadsIt()
    {
        Play.Boot();
        RootManager.Instance.GoToNodeGuid("chapter1", "rootnode");
        Engine.Step();
        GameDatas.Instance.userData.Flg["scenarioRestriction"] = true;
        Scene.Make<HandoverControl>("HandoverCanvas");
        GameSettingControl setting = Scene.Make<GameSettingControl>("SettingCanvas");
        Scene.Modals();
        ModalTests.Settle();
        setting.OnReturn(null);
        ModalTests.Settle();
        // Here the settings modal is still active after Return, unlike on the title where Return
        // brings the menu back.
        Assert.Same(setting.gameObject, CoreModalControl.Instance.avtiveGameObject);
        setting.OnStartDay(null);
        Until("trial");

        // The next scene saves the carry-over, then goes home to the title.
        Scene.Make<HandoverSaveSceneControl>("HandoverSaveCanvas");
        SaveLoadControl saveLoad = SaveLoad();
        Scene.Modals();
        ModalTests.Settle();
        // The screen is in Save mode with IsHandOver set, and the current node has already become
        // start in rootnode, so the slot saves that position.
        Assert.Equal((SaveLoadControl.ModeType.Save, true), (saveLoad.mode, saveLoad.IsHandOver));
        Assert.Equal(("start", "rootnode"), (Position.currentNode.guid, Position.currentNode.file));
        // Choosing slot 1 asks for confirmation first; the file exists only after the yes answer.
        saveLoad.OnSaveLoad(new coreButtonEventData(1));
        ModalTests.Answer("yesButton");
        ModalTests.Settle();
        Assert.True(File.Exists(Path.Combine(Play.SaveDir, "userdata1.dat")));
        saveLoad.OnTitleGobback();
        ModalTests.Answer("yesButton");
        Until("title");

        TitleControl title = TitleScene();
        // At the title the flag is false again; loading slot 1 brings back true, showing that the
        // handover save kept it.
        Assert.Equal(false, GameDatas.Instance.userData.Flg["scenarioRestriction"]);
        title.OnLoadShow(null);
        ModalTests.Settle();
        CoreModalControl.Instance.GetModal<SaveLoadControl>("SaveLoad").OnSaveLoad(new coreButtonEventData(1));
        ModalTests.Answer("yesButton");
        Until("start");
        Assert.Equal("AdvViews", SceneManager.GetActiveScene().name);
        Assert.Equal(true, GameDatas.Instance.userData.Flg["scenarioRestriction"]);
    }

    [Fact]
    public void HelpPagesThroughItsPagesAndCloses()
    {
        Play.Reset();
        HelpControl help = Scene.Make<HelpControl>("HelpScene");
        CoreModalControl modals = Scene.Modals();
        ModalTests.Settle();
        // The page names are split on semicolons, and the trailing empty entry is not counted,
        // which gives two pages.
        help.SetData("help1;help2;");
        modals.activeModal("HelpScene");
        ModalTests.Settle();
        Image page = help.transform.Find("Stage").GetComponent<Image>();
        valueControl count = help.transform.Find("Stage/panel/Text").GetComponent<valueControl>();
        Assert.Equal(("help1", 1d, 2d), (page.sprite.name, count.value1, count.max1));
        help.OnNextDone(null);
        // A second Next on the last page leaves it at page 2.
        help.OnNextDone(null);
        Assert.Equal(("help2", 2d), (page.sprite.name, count.value1));
        help.OnRevDone(null);
        Assert.Equal(("help1", 1d), (page.sprite.name, count.value1));
        // A right mouse press closes the help and empties the modal stack.
        Engine.PressMouse(1);
        ModalTests.Settle();
        Assert.False(page.gameObject.activeSelf);
        Assert.Empty(modals.modalStack);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MovieNodePlaysItsMovieForItsTimeAClickSkipsItAndAMissingOneIsPassedOver()
    {
        // Each case lists the range of seconds, counted from its Until call, that it takes to
        // reach chapter1.
        foreach (var (play, from, to) in new[] { ("through", 3f, 3.2f), ("skip", 0.5f, 0.7f), ("missing", 0.5f, 0.7f) })
        {
            Play.Boot();
            RootManager.Instance.GoToNodeGuid("movie", "rootnode");
            Engine.Step();
            // The movie name is set before the control is made so that it reads the missing name.
            if (play == "missing") { moviePlayControl.movieName = "missing"; }
            moviePlayControl movie = Scene.Make<moviePlayControl>("MovieCanvas");
            Scene.Modals();
            if (play != "missing")
            {
                // After one second of frames the first movie's texture is shown in RawImage.
                Engine.Run(60);
                Assert.Equal("opening", movie.transform.Find("RawImage").GetComponent<RawImage>().texture.name);
            }
            // A left mouse press skips the movie, and the flow reaches chapter1 about 0.5–0.7 s
            // later.
            if (play == "skip") { Engine.PressMouse(0); }
            Assert.InRange(Until("chapter1"), from, to);
            Assert.Equal("AdvViews", SceneManager.GetActiveScene().name);
        }
    }

    [Fact]
    public void InformationCutinsShowInTurnInTheirViewsAndLogLinesGoAfterTheirTime()
    {
        Play.Boot();
        InformationCutinControl cutins = Scene.Make<InformationCutinControl>("InfoCanvas");
        GameObject stage = cutins.transform.Find("Stage").gameObject;
        // Both views are wired before SetControlComponents so that the control can find them.
        Scene.Wire(stage.AddComponent<InfoCut1View>());
        Scene.Wire(stage.AddComponent<InfoCut2View>());
        cutins.SetControlComponents();
        Scene.Modals();
        Engine.Step();
        // A cut-in of a class no view shows is passed over.
        InformationCutinControl.QueueInfo("info Lost 1 se_logo", "", "cut9");
        // The arguments are the info string, the log text and the cut-in class that picks the
        // view.
        InformationCutinControl.QueueInfo("info Found 1 se_logo", "Found the key", "cut1");
        InformationCutinControl.QueueInfo("info Picture 1 logo se_logo", "", "cut2");
        valueControl text1 = stage.transform.Find("cut1/Text").GetComponent<valueControl>();
        valueControl text2 = stage.transform.Find("cut2/Text").GetComponent<valueControl>();
        Assert.True(Engine.RunUntil(() => text1.text == "Found"));
        // The second cut-in waits and shows no text while the first is showing, and only the first
        // has written its log line.
        Assert.Equal("", text2.text);
        Assert.Equal(new[] { "Found the key" }, GameDatas.Instance.userData.activeLogControl.ActiveLog);
        float start = Time.realtimeSinceStartup;
        Assert.True(Engine.RunUntil(() => text2.text == "Picture"));
        // The second shows about 1.5–1.7 s after the first appeared, and the first is hidden by
        // then.
        Assert.InRange(Time.realtimeSinceStartup - start, 1.5f, 1.7f);
        Assert.False(stage.transform.Find("cut1").gameObject.activeSelf);
        Assert.Equal("logo", stage.transform.Find("cut2/Image").GetComponent<Image>().sprite.name);

        // The log-line template needs a RectTransform, a CanvasGroup and a Text child; it is
        // registered as the "LogLine" resource.
        GameObject line = new GameObject("LogLine", typeof(RectTransform), typeof(CanvasGroup));
        new GameObject("Text", typeof(Text)).transform.SetParent(line.transform, false);
        line.AddComponent<InformationLogHandler>().SetControlComponents();
        Engine.RegisterResource("LogLine", line);
        // Each log gets its own block of lines and a 1 s TimeOut, so two logs can run at once.
        Func<(InformationLogControl, Transform)> makeLog = () =>
        {
            InformationLogControl control = Scene.Make<InformationLogControl>("InfoLog");
            Transform block = new GameObject("Lines", typeof(RectTransform)).transform;
            Scene.Set(control, "m_LogLine", line);
            Scene.Set(control, "m_LogLines", block.gameObject);
            control.TimeOut = 1f;
            return (control, block);
        };
        var (log, lines) = makeLog();
        log.QueueDialog("first");
        log.QueueDialog("second");
        // Two frames let both queued lines appear, in the order they were queued.
        Engine.Run(2);
        Assert.Equal(new[] { "first", "second" }, lines.Cast<Transform>().Select(t => t.Find("Text").GetComponent<Text>().text));
        start = Time.realtimeSinceStartup;
        Assert.True(Engine.RunUntil(() => lines.childCount == 1));
        // With TimeOut 1 the first line goes about 1.6–1.9 s later, and the second remains.
        Assert.InRange(Time.realtimeSinceStartup - start, 1.6f, 1.9f);
        Assert.Equal("second", lines.GetChild(0).Find("Text").GetComponent<Text>().text);

        // The queue, then the log, cleared while a line goes (the second time with another log's line sliding in):
        // the new line ends where a first line shows, and every line still goes after its time.
        var (other, otherLines) = makeLog();
        foreach (bool clearLog in new[] { false, true })
        {
            // This waits until the block has begun to slide up, which means a line is on its way
            // out when the clear happens.
            Assert.True(Engine.RunUntil(() => lines.GetComponent<RectTransform>().anchoredPosition.y > 0));
            if (clearLog)
            {
                other.QueueDialog("other");
                Engine.Run(2);
                log.ClearLog();
            }
            else
            {
                log.ClearCue();
            }
            log.QueueDialog("new");
            Engine.Run(60);
            Assert.Equal(new[] { "new" }, lines.Cast<Transform>().Select(t => t.Find("Text").GetComponent<Text>().text));
            Assert.Equal(Vector2.zero, lines.GetComponent<RectTransform>().anchoredPosition);
            // After the clear only "new" is left, the block is back at zero and the line sits at y
            // = -24, where a first line shows.
            Assert.Equal(-24f, lines.GetChild(0).GetComponent<RectTransform>().anchoredPosition.y);
        }
        // Every remaining line of both logs goes within 300 frames, which is 5 s.
        Assert.True(Engine.RunUntil(() => lines.childCount == 0 && otherLines.childCount == 0, 300));
        Assert.Empty(Engine.Errors);
    }
}
