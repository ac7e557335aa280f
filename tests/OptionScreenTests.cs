/*
 * Drives the option screen from start to finish. Build recreates the OptionControl frame and its
 * four pages with the wiring their scene holds. The modal system opens the frame, and Opened waits
 * until a named page is the active, locked modal before its panel is touched. Clicks, slider
 * values and toggle states flow through each page's shared change event into OnSetParam. The tests
 * then check the drawn text, the GameDatas option sets and the mixer's decibel levels. The first
 * test also reboots into the same home, to show that closing the screen stored the options for the
 * next start.
 */
using System.Linq;
using CoreSystem;
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class OptionScreenTests
{
    /// <summary>
    /// Read through GameDatas.Instance on every use rather than cached, so asserts after the second
    /// Program.Boot see whatever instance is current then.
    /// </summary>
    static OptionDataSet Options { get { return GameDatas.Instance.optoinData; } }

    /// <summary>The option screen as its scene holds it: the frame, its four pages, and the modal system.</summary>
    static OptionControl Build()
    {
        // The modal system must exist before the frame, because Show and Opened go through
        // CoreModalControl.Instance.
        Scene.Modals();
        OptionControl options = Scene.Make<OptionControl>("OptionControl");
        // Gives every valueControl under the frame a Text to draw into, so shown values can be
        // read back.
        SaveLoadScreenTests.Ui(options.gameObject);
        // Each name is the one Opened compares with the active modal object, so
        // OptionBattle2Control is looked up as "OptionBattle".
        Page<OptionSystemControl>("OptionSystem", options);
        Page<OptionAdvControl>("OptionAdv", options);
        Page<OptionBattle2Control>("OptionBattle", options);
        Page<OptionVolumeControl>("OptionAudio", options);
        // One frame lets the frame and pages finish starting before a test calls Show.
        Engine.Step();
        return options;
    }

    /// <summary>A page with its selectors' parts (six choices a side selector, five toggles) and the listeners the editor set.</summary>
    static void Page<T>(string name, OptionControl options) where T : ControlBase, IOptionHandler
    {
        // Made inactive so the page's Awake does not run until its selectors have their parts; it
        // is switched on at the end.
        T page = Scene.Make<T>(name, null, false);
        // Every page but the volume page gets the frame as m_OptionControl.
        if (!(page is OptionVolumeControl)) { Scene.Set(page, "m_OptionControl", options); }
        // One event per page, shared by all its selectors, so any slider, toggle or side change
        // ends in the page's OnSetParam.
        ButtonSelectorEvent changed = new ButtonSelectorEvent();
        changed.AddListener(page.OnSetParam);
        foreach (SliderSelector s in page.GetComponentsInChildren<SliderSelector>(true))
        {
            Slider slider = s.gameObject.AddComponent<Slider>();
            // The default Slider range is 0 to 1, which would clamp the text speed of 8 or the
            // battle speed of 1.5; 10 leaves room for both.
            slider.maxValue = 10f;
            slider.onValueChanged.AddListener(s.OnChanged);
            Scene.Set(s, "_sliderButton", slider);
            Scene.Set(s, "_OnChanged", changed);
        }
        foreach (ToggleSelector s in page.GetComponentsInChildren<ToggleSelector>(true))
        {
            // Five flags, one per child Toggle0 to Toggle4.
            s.select = new bool[5];
            Scene.Set(s, "_toggleButton", Enumerable.Range(0, 5).Select(i =>
            {
                Toggle t = Child(s, "Toggle" + i).AddComponent<Toggle>();
                // The Select lambda's i is a new variable on each call, so Toggle1 reports index 1
                // to OnChanged, as the Confirmation check relies on.
                t.onValueChanged.AddListener(b => s.OnChanged(i, b));
                return t;
            }).ToArray());
            Scene.Set(s, "_OnChanged", changed);
        }
        foreach (SideSelector s in page.GetComponentsInChildren<SideSelector>(true))
        {
            // Six choices, index 0 to 5, each with a matching Mark image, so index 2 after three
            // Rights shows "2" and lights Mark2.
            Scene.Set(s, "_textSelect", new[] { "0", "1", "2", "3", "4", "5" });
            Scene.Set(s, "_subSelect", Enumerable.Range(0, 6).Select(i => Child(s, "Mark" + i).AddComponent<Image>()).ToArray());
            Scene.Set(s, "_ButtonText", s.gameObject.AddComponent<Text>());
            Scene.Set(s, "_OnChanged", changed);
            // Press clicks these children by the path "selector/Left" or "selector/Right".
            Child(s, "Left").AddComponent<Button>().onClick.AddListener(s.OnLeft);
            Child(s, "Right").AddComponent<Button>().onClick.AddListener(s.OnRight);
        }
        SaveLoadScreenTests.Ui(page.gameObject);
        // Activation comes last so Awake and OnEnable see all of the wiring.
        page.gameObject.SetActive(true);
    }

    static GameObject Child(Component parent, string name)
    {
        GameObject go = new GameObject(name);
        go.transform.SetParent(parent.transform, false);
        return go;
    }

    /// <summary>Frames until the page is open and takes input.</summary>
    static Transform Opened(string page)
    {
        CoreModalControl m = CoreModalControl.Instance;
        // Waits up to 120 frames for four things at once: standby, an empty queue, the lock held,
        // and the named page active. Opening or switching a page passes through states where only
        // some of them hold.
        Assert.True(Engine.RunUntil(() => m.IsStandby && m.modalCue.Length == 0 && m.GetLock() && m.avtiveGameObject?.name == page, 120));
        // Pages keep their selectors under a "Panel" child, and every path given to Part and Press
        // is relative to it.
        return m.avtiveGameObject.transform.Find("Panel");
    }

    static T Part<T>(Transform panel, string path) { return panel.Find(path).GetComponent<T>(); }

    static void Press(Transform panel, string selector, string side) { Scene.Click(panel.Find(selector + "/" + side).gameObject); }

    /// <summary>
    /// The same curve the mixer values are compared against: 0.5 gives about -12.04 dB, 0.4 about
    /// -15.92 dB and 1 gives 0.
    /// </summary>
    static float Db(float v) { return 40f * Mathf.Log10(v); }

    static float Mixer(string name)
    {
        SoundManager5.Instance.audioMixer.GetFloat(name, out float v);
        return v;
    }

    [Fact]
    public void PagesShowAndChangeTheOptionsAndClosingWritesThemForTheNextStart()
    {
        Play.Boot();
        OptionControl options = Build();
        options.Show();
        Transform panel = Opened("OptionSystem");
        // On a fresh boot the window size is at index 0 and the Confirmation toggle at index 1 is
        // on.
        Assert.Equal(0, Part<SideSelector>(panel, "WindowSize").select);
        Assert.True(Part<ToggleSelector>(panel, "Confirmation").select[1]);
        // Sizes the display can't hold are refused: 2560x1440 on a 1920x1080 display stays at 1920x1080.
        for (int i = 0; i < 3; i++) { Press(panel, "WindowSize", "Right"); }
        Assert.Equal(2, Options.defaultOption.windowSize);
        Assert.Equal(2, Part<SideSelector>(panel, "WindowSize").select);
        Press(panel, "FullScreen", "Right");
        Assert.True(Screen.fullScreen);
        Press(panel, "FullScreen", "Left");
        Assert.False(Screen.fullScreen);
        // Setting isOn fires onValueChanged, which runs OnChanged(1, false) and then OnSetParam,
        // and that clears quickSaveDialog at once.
        panel.Find("Confirmation/Toggle1").GetComponent<Toggle>().isOn = false;
        Assert.False(Options.defaultOption.quickSaveDialog);

        // The index in the event data picks the page: 1 for the adv page, 2 for the battle page, 3
        // for the audio page.
        options.OnOpenShift(new coreButtonEventData(1));
        panel = Opened("OptionAdv");
        Assert.Equal(5f, Part<SliderSelector>(panel, "TextSpeed").select);
        // Setting Slider.value fires onValueChanged, so each line goes through the same path as a
        // drag.
        Part<Slider>(panel, "TextSpeed").value = 8f;
        Part<Slider>(panel, "TextAuto").value = 1.5f;
        Part<Slider>(panel, "WindowAlpha").value = 0.5f;
        // One step right on TextSkip turns skipModeType on, as the check after the reboot shows.
        Press(panel, "TextSkip", "Right");
        Assert.Equal("1.5秒", Part<Text>(panel, "TextAuto/waitText").text);
        // The window alpha goes straight into the alpha of the window image's colour.
        Assert.Equal(0.5f, Part<Image>(panel, "windowImageBak/windowImage").color.a);

        options.OnOpenShift(new coreButtonEventData(2));
        panel = Opened("OptionBattle");
        Assert.Equal("1.00倍", Part<Text>(panel, "BattleSpeed/WaitText").text);
        Part<Slider>(panel, "BattleSpeed").value = 1.5f;
        // The battle speed is drawn with two decimals: 1 shows 1.00 and 1.5 shows 1.50, each with
        // the unit suffix.
        Assert.Equal("1.50倍", Part<Text>(panel, "BattleSpeed/WaitText").text);

        options.OnOpenShift(new coreButtonEventData(3));
        panel = Opened("OptionAudio");
        Assert.Equal(0.7f, Part<SliderSelector>(panel, "BgmVolume").select);
        Part<Slider>(panel, "BgmVolume").value = 0.4f;
        options.Hide();
        // Sixty frames let the close finish before the error log is checked.
        Engine.Run(60);
        Assert.Empty(Engine.Errors);

        // Passing the old home keeps the files written on close, while statics return to their
        // first values, so the boot below has to read the options back.
        Play.Reset(Play.Home);
        Program.Boot();
        Engine.Step();
        Assert.Equal(2, Options.defaultOption.windowSize);
        Assert.False(Options.defaultOption.quickSaveDialog);
        Assert.Equal((8f, 1.5f, 0.5f, true), (Options.advOption.textSpeeds, Options.advOption.autoModeTime, Options.advOption.windowAlpha, Options.advOption.skipModeType));
        Assert.Equal(1.5f, Options.battleOption.batttleSpeed);
        Assert.Equal(0.4f, Options.audioOption.BgmVolume);
        // The audio page hands the volumes read back to the mixer when it registers.
        Build();
        Assert.Equal(Db(0.4f), Mixer("BgmVolume"));
    }

    [Fact]
    public void VolumesReachTheMixerAtOnceAndTheTestSoundsPlay()
    {
        Play.Boot();
        OptionControl options = Build();
        // Set before Show so the screen opens straight on the audio page; the first test opened on
        // the system page.
        OptionControl.IsMode = 3;
        options.Show();
        Transform panel = Opened("OptionAudio");
        // While the page is open, effects and voices are silent but for the test sounds.
        Assert.Equal(-80f, Mixer("FxVolume"));
        Part<Slider>(panel, "SystemVolume").value = 0.5f;
        // The system level reaches the mixer while the page is open, as Db(0.5), about -12.04 dB.
        Assert.Equal(Db(0.5f), Mixer("SystemVolume"));
        Part<Slider>(panel, "FxVolume").value = 0.5f;
        Part<Slider>(panel, "Voice3").value = 0.5f;
        // Fx and Voice3 were changed too, but FxVolume stays at -80 while the page is open.
        Assert.Equal(-80f, Mixer("FxVolume"));

        AudioMixer mixer = SoundManager5.Instance.audioMixer;
        AudioSource test = SoundManager5.Instance.test.Source;
        // Each row gives the slider object, the mixer group the test source must use, and the
        // expected Test and TestChild levels. The system sound goes to "test" at -12.04 dB with
        // TestChild at 0; Voice3 goes to "testChild" with the levels swapped.
        foreach (var (name, group, level, child) in new[] { ("SystemVolume", "test", Db(0.5f), 0f), ("Voice3", "testChild", 0f, Db(0.5f)) })
        {
            OptionTestPlay play = panel.Find(name).gameObject.AddComponent<OptionTestPlay>();
            Scene.Set(play, "m_AudioMaster", mixer);
            // A 0.1 s mono clip: 4410 samples at 44100 Hz.
            Scene.Set(play, "m_AudioClip", AudioClip.Create("test", 4410, 1, 44100, false));
            play.testSoundPlay();
            Assert.True(test.isPlaying);
            Assert.Equal(group, test.outputAudioMixerGroup.name);
            Assert.Equal((level, child), (Mixer("Test"), Mixer("TestChild")));
        }
        // The page's level comes back from the mixer's dB.
        Assert.Equal(0.5f, panel.Find("SystemVolume").GetComponent<OptionTestPlay>().db2par(Mixer("SystemVolume")), 5);

        options.Hide();
        Engine.Run(60);
        Assert.False(test.isPlaying);
        // After the close the Fx level set while the page was open, 0.5, is applied as Db(0.5).
        Assert.Equal(Db(0.5f), Mixer("FxVolume"));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void ResetAsksThenPutsEveryPageBackToTheDefaults()
    {
        Play.Boot();
        // Non-default values are set before Build, so the pages must read them and the reset has
        // something to undo.
        Options.defaultOption.windowSize = 1;
        Options.defaultOption.quickSaveDialog = false;
        Options.advOption.textSpeeds = 9f;
        Options.battleOption.batttleSpeed = 2f;
        Options.audioOption.MasterVolume = 0.2f;
        OptionControl options = Build();
        options.Show();
        Transform panel = Opened("OptionSystem");
        Assert.Equal(1, Part<SideSelector>(panel, "WindowSize").select);

        // The reset waits on a Yes/No dialog; Answer(true) confirms it and returns the question
        // shown.
        options.OnResetSetting();
        Assert.Equal("設定を初期状態に戻しますか?", SaveLoadScreenTests.Answer(true));
        Assert.Equal(0, Part<SideSelector>(panel, "WindowSize").select);
        Assert.True(Options.defaultOption.quickSaveDialog);
        // The defaults on every page: text speed 5, battle speed 1, master volume 0.7.
        Assert.Equal((5f, 1f, 0.7f), (Options.advOption.textSpeeds, Options.battleOption.batttleSpeed, Options.audioOption.MasterVolume));
    }
}
