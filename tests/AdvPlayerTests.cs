using System.IO;
using System.Linq;
using CoreSystem;
using CoreSystem.AdvSystem;
using CoreSystem.RootManagers;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class AdvPlayerTests
{
    static AdventureUiControl ui;
    static AdventureDataControl Main { get { return ui.advDataControl; } }
    static AdvDataControlSystem Logs { get { return GameDatas.Instance.systemData.advDataControl; } }
    static AdvOptionDataSet Options { get { return GameDatas.Instance.optoinData.advOption; } }
    static string Line { get { return ui.CanvasWindow.CanvasName.text + ":" + ui.CanvasWindow.CanvasText.text; } }
    static string Node { get { return GameDatas.Instance.rootManagerSave.currentNode.guid; } }
    static string Image(MoveHandler m) { return m.spriteRenderer.enabled ? m.spriteRenderer.sprite.name : null; }
    static bool Choosing { get { return AdventureDataControl.stageStatus == AdvStageStatus.execViewSelector && ui.CanvasSelect.IsShow; } }

    /// <summary>From the title through an out-link to an ADV node; its screen plays the scenario up to the first stop.</summary>
    static void Enter(string outName)
    {
        Play.Boot();
        RootManager.Instance.GoNode();
        Engine.Step();
        RootManager.Instance.GoNode(outName);
        Engine.Step();
        Open();
    }

    /// <summary>The screen opens itself and plays up to the first stop.</summary>
    static void Open()
    {
        ui = AdvScreen.Open();
        Assert.True(Engine.RunUntil(() => ui.IsShow, 60));
        Wait();
    }

    /// <summary>From the next frame, until a line waits for a click or the choices wait for a pick.</summary>
    static void Wait()
    {
        Engine.Step();
        Assert.True(Engine.RunUntil(() => AdventureDataControl.stageStatus == AdvStageStatus.clickWaits || Choosing, 600));
    }

    static void Click()
    {
        Engine.Press("LeftButton");
        Wait();
    }

    /// <summary>The last click: the scenario ends and the flow takes the out-link.</summary>
    static void ClickToEnd()
    {
        Engine.Press("LeftButton");
        Engine.Run(2);
    }

    static void Choose(int n)
    {
        ui.CanvasSelect.OnSelectDone(new coreButtonEventData(n));
        Wait();
    }

    [Fact]
    public void ImportMakesTheCutsThePlayerReads()
    {
        Play.Reset();
        string assets = Path.Combine(Play.Home, "Assets"), shipped = Engine.DataPath;
        foreach (string d in Directory.GetDirectories(shipped, "*", SearchOption.AllDirectories))
        {
            Directory.CreateDirectory(Path.Combine(assets, Path.GetRelativePath(shipped, d)));
        }
        foreach (string f in Directory.GetFiles(shipped, "*", SearchOption.AllDirectories).Where(f => !f.Contains("scenario")))
        {
            File.Copy(f, Path.Combine(assets, Path.GetRelativePath(shipped, f)));
        }
        // A Cut without its type is rejected by the decoder and gets no file.
        File.WriteAllText(Path.Combine(assets, "GameBundles", "importTxt", "broken.xml"), "<Scene>\n<Cut>\n<Text>x</Text>\n</Cut>\n</Scene>\n");
        // On a system whose decimal mark is a comma, the scripts' dot-decimal values read the same.
        Engine.DataPath = assets;
        System.Globalization.CultureInfo culture = System.Globalization.CultureInfo.CurrentCulture;
        System.Globalization.CultureInfo.CurrentCulture = new System.Globalization.CultureInfo("de-DE");
        try { Program.Import(); }
        finally { Engine.DataPath = shipped; System.Globalization.CultureInfo.CurrentCulture = culture; }

        // Only the top-level sources become scenarios; the imported piece lives inside the prologue.
        string[] made = Directory.GetFiles(Path.Combine(assets, "StreamingAssets", "scenario")).Select(Path.GetFileName).OrderBy(f => f).ToArray();
        Assert.Equal(new[] { "chapter1.bytes", "prologue.bytes" }, made);
        var cuts = BinaryLoad.LoadFromBinaryFileZip<ViewControlRoot>(Path.Combine(assets, "StreamingAssets", "scenario", "prologue.bytes")).cuts;
        Assert.Equal(BinaryLoad.LoadFromBinaryFileZip<ViewControlRoot>(Application.streamingAssetsPath + "/scenario/prologue.bytes").cuts.Count, cuts.Count);
        // The imported cut: its character shorthand mapped through the name table, the first character kept from the cut before.
        Assert.Equal(("レオナ", "advchars/cn01_100", "advchars/fn01_100"), (cuts[1].window.name, cuts[1].mainimage[1].image, cuts[1].mainimage[1].addimage[0]));
        Assert.Equal("advchars/cn00_100", cuts[1].mainimage[0].image);
        Assert.Equal(0.5f, cuts[0].preWait);
        Assert.Equal("choose", cuts[2].jumplabel);
        Assert.Equal("choose", cuts[6].labelname);
        Assert.Equal(new[] { "park", "sea" }, cuts.Single(c => c.select_enable).select.Select(s => s.jumplabel));
        Assert.Equal(new[] { "walk", "swim" }, cuts.Single(c => c.preEvent != null && c.preEvent.func == "sea").preEvent.label);
        Assert.Equal("memo", cuts.Single(c => c.controlCall == 1).jumplabel);
        Assert.Single(cuts, c => c.controlCall == 2);
        Assert.Equal(new[] { "next", "bad" }, cuts.Where(c => c.jumplabel == "QUIT").Select(c => c.jumpOtption));
    }

    [Fact]
    public void TheFlowsNodePlaysItsScenarioAndMovesOnByItsOutLink()
    {
        Enter("start");
        Assert.Equal("ハイン:おはよう、レオナ。", Line);
        Assert.Equal(("town", "cn00_100"), (Image(Main.BackStage.bgSprites[0]), Image(Main.CharsStage.Sprites[0])));
        Assert.Equal("fn00_100", Main.CharsStage.Sprites[0].transform.Find("add0").GetComponent<SpriteRenderer>().sprite.name);
        // She slid in from further out, transparent, to her place on the left.
        Assert.Equal((-400f, 1f), (Main.CharsStage.Sprites[0].transform.localPosition.x, Main.CharsStage.Sprites[0].spriteRenderer.color.a));
        Assert.Null(Image(Main.CharsStage.Sprites[1]));
        Assert.Equal("bgm/town", SoundManager5.Instance.bgm.file);
        Assert.True(SoundManager5.Instance.bgm.Source.isPlaying);
        Assert.Equal("voice/hain01", SoundManager5.Instance.voice.file);
        Assert.True(Logs.GetReadLog("prologue", 0));
        Assert.False(Logs.GetReadLog("prologue", 1));

        Click();
        Assert.Equal("レオナ:おはよう、ハイン。", Line);
        Assert.Equal("cn01_100", Image(Main.CharsStage.Sprites[1]));
        Click();
        Assert.True(Choosing);
        Choose(0);
        Assert.Equal("ハイン:公園にしよう。", Line);
        // The sub-call shows its line and comes back; the flag left at 0 sends IF to its first label.
        Click();
        Assert.Equal(":二人は出かける支度をした。", Line);
        // With voice 0 muted, the line in voice 1's folder still speaks.
        GameDatas.Instance.optoinData.audioOption.subVoiceVolume[0] = 0;
        Click();
        Assert.Equal(("レオナ:歩いて行きましょう。", "voice1/leona01"), (Line, SoundManager5.Instance.voice.file));
        ClickToEnd();
        Assert.Equal("movie", Node);
        Assert.True(Logs.CheckBgmLog("town"));

        // Chapter 1 shows its CG, which the gallery's log keeps, and ends through the node's first out-link.
        // Its cut is made from a template whose character it replaces with a fresh one.
        RootManager.Instance.GoNode();
        Engine.Step();
        Assert.Equal("chapter1", Node);
        Open();
        Assert.Equal(":夏の終わり。", Line);
        Assert.Equal(("ev01", "cn01_100"), (Image(Main.BackStage.bgSprites[5]), Image(Main.CharsStage.Sprites[0])));
        Assert.True(Logs.CheckImageLog("ev01"));
        ClickToEnd();
        Assert.Equal("trial", Node);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void TheSecondChoiceSetsTheFlagThatIfTests()
    {
        Enter("start");
        GameDatas.Instance.optoinData.defaultOption.quitDialog = false;
        // Scene jump passes over the lines up to the choice without reading them.
        ui.OnSceneJump();
        Wait();
        Assert.True(Choosing);
        Assert.False(Logs.GetReadLog("prologue", 1));
        Assert.Equal(new[] { "公園へ行く", "海へ行く" }, ui.CanvasSelect.GetComponentsInChildren<CoreSystem.coreButtonExpander>().Select(b => b.LabelTarget.text));

        int at = GameDatas.Instance.advDataUser.indexNum;
        Choose(1);
        Assert.Equal("ハイン:海にしよう。", Line);
        Assert.False(ui.CanvasSelect.IsShow);
        Assert.True(Logs.GetSelectLog("prologue", at, 1));
        Assert.False(Logs.GetSelectLog("prologue", at, 0));
        Assert.Equal(1, GameDatas.Instance.userData.Flg["sea"]);
        Click();
        Click();
        Assert.Equal("レオナ:泳ぎましょう。", Line);
        Assert.Equal("beach", Image(Main.BackStage.bgSprites[0]));
        // The old BGM fades out first.
        Assert.True(Engine.RunUntil(() => SoundManager5.Instance.bgm.file == "bgm/sea", 30));
        ClickToEnd();
        Assert.Equal("title", Node);
    }

    [Fact]
    public void TheTutorialNodeStartsAtItsLabel()
    {
        Enter("tutorial");
        Assert.Equal(":チュートリアル：クリックで次へ進みます。", Line);
        Assert.Null(Image(Main.BackStage.bgSprites[0]));
        ClickToEnd();
        Assert.Equal("title", Node);
    }

    [Fact]
    public void SkipStopsAtUnreadLinesAndChoicesAndAutoMovesOnAlone()
    {
        Enter("start");
        // With the option to skip unread text, skip runs through line 1 and stops at the choice.
        Options.skipModeType = true;
        ui.OnSkipMode();
        Wait();
        Engine.Step();
        // The choice releases the skip lock; the next frame ends skip.
        Assert.True(Choosing);
        Assert.True(Logs.GetReadLog("prologue", 1));
        Assert.False(ui.advDataModel.IsSkiping);

        Choose(0);
        Options.skipModeType = false;
        ui.OnSkipMode();
        Wait();
        Assert.Equal(":二人は出かける支度をした。", Line);
        Assert.False(ui.advDataModel.IsSkiping);

        ui.OnWindowHide();
        Assert.False(ui.CanvasWindow.gameObject.activeSelf);
        ui.OnWindowShow();
        Assert.True(ui.CanvasWindow.gameObject.activeSelf);

        // Auto goes on at once, then waits the option's time after each line.
        ui.OnAutoMode();
        Wait();
        Assert.Equal("レオナ:歩いて行きましょう。", Line);
        int shown = Engine.FrameCount;
        // Halfway through the wait, the bar is half full.
        Engine.Run(90);
        Assert.InRange(ui.autoBarFillAmount, 0.4f, 0.6f);
        Assert.True(Engine.RunUntil(() => Node == "movie", 400));
        Assert.InRange(Engine.FrameCount - shown, 175, 190);
    }

    [Fact]
    public void TheBacklogListsTheLastLinesAndReplaysTheirVoices()
    {
        Enter("start");
        Click();
        ui.OnLogShow(null);
        Engine.Run(3);
        CanvasLogControl log = ui.AdvCanvasLogHandler;
        Assert.True(log.IsShow);
        Transform panels = log.transform.Find("logObject/logPanel/Panel");
        string Row(int i, string part) { return panels.GetChild(i).Find("panel/" + part).GetComponent<UnityEngine.UI.Text>().text; }
        Assert.Equal(("【レオナ】", "おはよう、ハイン。"), (Row(0, "NameText"), Row(0, "Text")));
        Assert.Equal(("【ハイン】", "おはよう、レオナ。"), (Row(1, "NameText"), Row(1, "Text")));
        Assert.False(panels.GetChild(0).Find("panel/VoiceImage").gameObject.activeSelf);
        Assert.True(panels.GetChild(1).Find("panel/VoiceImage").gameObject.activeSelf);
        Assert.False(panels.GetChild(2).gameObject.activeSelf);
        // Two lines fill less than the screen: a step down stays put.
        log.OnUpDownList(true);
        log.LogUpdate();
        Assert.Equal(0, panels.GetComponent<RectTransform>().anchoredPosition.y);
        Assert.Equal(("おはよう、ハイン。", "おはよう、レオナ。"), (Row(0, "Text"), Row(1, "Text")));

        Assert.False(SoundManager5.Instance.IsVoicePlay());
        panels.GetChild(1).GetComponent<LogPanelHandler>().OnPlayVoice();
        Assert.Equal("voice/hain01", SoundManager5.Instance.voice.file);
        Assert.True(SoundManager5.Instance.IsVoicePlay());

        log.Hide();
        Engine.Run(3);
        Assert.False(log.IsShow);
    }

    [Fact]
    public void ASavedGameResumesAtTheSameCut()
    {
        Enter("start");
        Click();
        GameDatas.Instance.saveUserDatas(1, (byte[])null);
        RootManager.Instance.GoToTitle();
        Engine.Step();

        GameDatas.Instance.loadProcess(1);
        Engine.Step();
        Assert.Equal("start", Node);
        Open();
        Assert.Equal("レオナ:おはよう、ハイン。", Line);
        Assert.Equal(("town", "cn00_100", "cn01_100"), (Image(Main.BackStage.bgSprites[0]), Image(Main.CharsStage.Sprites[0]), Image(Main.CharsStage.Sprites[1])));
        Assert.Equal("bgm/town", SoundManager5.Instance.bgm.file);
    }

    /// <summary>From the title to the ADV node, its player reading these scenarios (name, then the Scene's lines) from a folder of their own.</summary>
    static void EnterWith(params string[] scenarios)
    {
        Play.Boot();
        string dir = Path.Combine(Play.Home, "scenario");
        Directory.CreateDirectory(dir);
        for (int i = 0; i < scenarios.Length; i += 2)
        {
            File.WriteAllText(Path.Combine(dir, scenarios[i] + ".xml"), "<Scene>\n" + scenarios[i + 1] + "</Scene>\n");
            BinaryLoad.SaveToBinaryFileZip(new XmlDecoder().getDecodeExec(Path.Combine(dir, scenarios[i] + ".xml")), Path.Combine(dir, scenarios[i] + ".bytes"));
        }
        Options.loadDataDir = Path.GetRelativePath(Application.streamingAssetsPath, dir);
        RootManager.Instance.GoNode();
        Engine.Step();
        RootManager.Instance.GoNode("start");
        Engine.Step();
    }

    [Fact]
    public void AChoiceNamingAnotherFilePlaysThatFileFromItsLabel()
    {
        EnterWith("ask", "<Cut type=\"new\">\n<Text>here</Text>\n</Cut>\n<Cut type=\"select\">\n<Text>where?</Text>\n"
            + "<Select_0 enable=\"true\" label=\"there\" file=\"other\">there</Select_0>\n</Cut>\n",
            "other", "<Cut type=\"new\">\n<Text>first</Text>\n</Cut>\n<?LABEL there?>\n<Cut type=\"new\">\n"
            + "<PointLight val=\"1\" color=\"1x0x0\"/>\n<SpotLightLeft val=\"1\" color=\"0x0x1\"/>\n<Text>arrived</Text>\n</Cut>\n");
        GameDatas.Instance.advDataUser.filename = "ask";
        Open();
        Click();
        Assert.True(Choosing);
        Choose(0);
        Assert.Equal((":arrived", "other"), (Line, GameDatas.Instance.advDataUser.filename));
        // The stage's lights read back with the colours the cut gave them.
        ViewLightData lights = Main.BackStage.GetLights();
        Assert.Equal((1f, 0f, 0f, 1f), (lights.point.color.r, lights.point.color.g, lights.spotL.color.r, lights.spotL.color.b));
    }

    [Fact]
    public void AMissingFileStopsThePlayerAndBadJumpsAndReturnsArePassedOver()
    {
        EnterWith("errors", "<Cut type=\"new\">\n<Text>one</Text>\n</Cut>\n<?RETURN?>\n"
            + "<Cut type=\"new\">\n<Text>two</Text>\n</Cut>\n<?GOTO nowhere?>\n");

        // The file is missing: the error is logged, the player ends and nothing plays; the flow stays at the node.
        GameDatas.Instance.advDataUser.filename = "missing";
        ui = AdvScreen.Open();
        Engine.Run(30);
        Assert.True(ui.IsShow);
        Assert.Null(ui.advDataModel.cutdata);
        Assert.Empty(Engine.Errors);
        Assert.False(ui.CanvasWindow.gameObject.activeSelf);
        Assert.Equal("start", Node);

        // A RETURN with no call made goes on to the next cut; a GOTO to a missing label starts the file again.
        GameDatas.Instance.advDataUser.filename = "errors";
        UnityEngine.SceneManagement.SceneManager.LoadScene("AdvViews");
        Engine.Step();
        Open();
        Assert.Equal(":one", Line);
        Click();
        Assert.Equal(":two", Line);
        Assert.False(GameDatas.Instance.advDataUser.IsEnableCallStack);
        Click();
        Assert.Equal(":one", Line);
        Assert.Equal(0, GameDatas.Instance.advDataUser.indexNum);
    }
}
