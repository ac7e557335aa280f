using System;
using System.Collections.Generic;
using System.Linq;
using CoreSystem;
using CoreSystem.AdvSystem;
using CoreSystem.RootManagers;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;
using static DebugToolTests;
using static Scene;

/// <summary>The extras: the menu's tabs, the CG gallery and its viewer, the music room, scene replay.</summary>
public class ExtraTests
{
    static string Node { get { return GameDatas.Instance.rootManagerSave.currentNode.guid; } }
    static string SceneName { get { return SceneManager.GetActiveScene().name; } }
    static AdvDataControlSystem Logs { get { return GameDatas.Instance.systemData.advDataControl; } }

    /// <summary>The flow enters the extras node as the title's recollection button sends it; the node loads the mode's scene.</summary>
    static void ToExtras(ExtraMainControl.ExtraMode mode)
    {
        ExtraMainControl.Extramode = mode;
        AdventureDataControl.RecollectionMode = true;
        RootManager.Instance.GoToNodeGuid("extra", "rootnode");
        Engine.Step();
    }

    static ExtraMainControl Menu(ExtraMainControl.ExtraMode mode)
    {
        ExtraMainControl menu = Scene.Make<ExtraMainControl>("ExtraMenu", null, false);
        menu.startExtramode = mode;
        foreach (coreButtonExpander b in Get<coreButtonExpander[]>(menu, "_button")) { b.CheckTarget = Add<RectTransform>("Check", b).gameObject; }
        menu.gameObject.SetActive(true);
        return menu;
    }

    /// <summary>A list screen with its grid made from the cell prefab, as its scene holds it.</summary>
    static T ListScreen<T>(string name) where T : ControlBase
    {
        T screen = Scene.Make<T>(name, null, false);
        ExtraCgButtonHandler cell = Scene.Make<ExtraCgButtonHandler>("Cell");
        cell.transform.Find("Count").GetComponent<valueControl>().TextTarget = Add<Text>("Text", cell);
        Engine.RegisterResource("Cell", cell.gameObject);
        coreSimpleListExpander list = screen.transform.Find("Panel/Select/list").GetComponent<coreSimpleListExpander>();
        Set(list, "_selectedEventExpander", list.GetComponent<coreSelectedEventExpander>());
        Set(list, "_Prefab", cell.gameObject);
        Set(list, "_ListCounts", new Vector2(6f, 6f));
        screen.gameObject.SetActive(true);
        return screen;
    }

    static coreButtonEventData Cell(Component screen, int i)
    {
        return new coreButtonEventData { selectTarget = screen.transform.Find("Panel/Select/list").GetComponent<coreSimpleListExpander>().buff[i] };
    }

    /// <summary>A cell as shown: its thumbnail ("-" for none) and the seen count where shown; empty when the cell is hidden.</summary>
    static string Shown(Component screen, int i)
    {
        Transform cell = Cell(screen, i).selectTarget.transform;
        Image image = cell.Find("Image").GetComponent<Image>();
        valueControl count = cell.Find("Count").GetComponent<valueControl>();
        return !image.enabled ? "" : (image.overrideSprite ? image.overrideSprite.name : "-") + (count.TextTarget.enabled ? " " + count.value1 + "/" + count.max1 : "");
    }

    /// <summary>Which of the list's first two page buttons show once it holds n entries.</summary>
    static bool[] PagesFor(Component screen, int n, Action setButtons)
    {
        coreSelectedEventExpander pages = screen.transform.Find("Panel/Pages").GetComponent<coreSelectedEventExpander>();
        coreButtonExpander[] buttons = Enumerable.Range(0, 2).Select(i =>
        {
            Button b = Add<Button>("Page" + i, pages);
            pages.AddSelect(b);
            coreButtonExpander e = b.gameObject.AddComponent<coreButtonExpander>();
            e.buttonIndex = i;
            return e;
        }).ToArray();
        DataSet.LDExtraDataSet datas = Get<DataSet.LDExtraDataSet>(screen, "_datas");
        while (datas.Count < n) { datas.Add(new DataSet.ExtraDataSet()); }
        setButtons();
        return buttons.Select(b => b.gameObject.activeSelf).ToArray();
    }

    [Fact]
    public void MenuTabsLoadTheirScenesAndReturnGoesToTheTitle()
    {
        Play.Boot();
        ToExtras(ExtraMainControl.ExtraMode.CG);
        Assert.Equal(("extra", "ExtraCgScene"), (Node, SceneName));
        ExtraMainControl menu = Menu(ExtraMainControl.ExtraMode.CG);
        Scene.Modals();
        ModalTests.Settle();
        Assert.Equal(new[] { true, false, false, false, false }, Get<coreButtonExpander[]>(menu, "_button").Select(b => b.IsCheck));

        menu.SetPages(new coreButtonEventData(3));
        ModalTests.Settle();
        Assert.Equal((ExtraMainControl.ExtraMode.BGM, "ExtraBgmScene"), (ExtraMainControl.Extramode, SceneName));
        // The current mode's tab loads nothing.
        menu = Menu(ExtraMainControl.ExtraMode.BGM);
        Scene.Modals();
        ModalTests.Settle();
        Assert.True(Get<coreButtonExpander[]>(menu, "_button")[3].IsCheck);
        menu.SetPages(new coreButtonEventData(3));
        ModalTests.Settle();
        Assert.True(menu);

        menu.OnReturnTitle(null);
        ModalTests.Settle();
        Assert.Equal(("title", "TitleScene", false), (Node, SceneName, AdventureDataControl.RecollectionMode));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void GalleryUnlocksTheCgSeenInAScenarioAndTheViewerStepsThroughItsImages()
    {
        Play.Boot();
        RootManager.Instance.GoToNodeGuid("chapter1", "rootnode");
        Engine.Step();
        AdvScreen.Open();
        Assert.True(Engine.RunUntil(() => AdventureDataControl.stageStatus == AdvStageStatus.clickWaits, 600));
        Engine.Press("LeftButton");
        Engine.Run(2);
        // Chapter 1 has shown ev01 and passed its scene tag, which unlocks its replay.
        Assert.Equal("trial", Node);
        Assert.True(Logs.CheckSceneLog2("ch1"));

        // An append pack naming a data set that is not there adds nothing.
        GameDatas.Instance.appendDatas.Add(new Dictionary<string, string> { { "name", "gone" }, { "extra", "GoneExtraDataSet" } });
        ToExtras(ExtraMainControl.ExtraMode.CG);
        ExtraCgControl gallery = ListScreen<ExtraCgControl>("ExtraCgCanvas");
        ImageViewerControl viewer = Scene.Make<ImageViewerControl>("ViewCanvas");
        Scene.Modals();
        ModalTests.Settle();
        Image image = viewer.transform.Find("Panel/viewImage").GetComponent<Image>();
        // ev01 and ev02 with a variant each, and the bonus pack's ev03: one of five images seen.
        Assert.Equal(20d, gallery.transform.Find("Panel/ParText").GetComponent<valueControl>().value1);
        Assert.Equal(new[] { "thum_ev01 1/2", "-", "-", "" }, Enumerable.Range(0, 4).Select(i => Shown(gallery, i)));

        // A locked one doesn't open; a seen one shows its seen images, and a click past the last closes the viewer.
        gallery.OnViewShow(Cell(gallery, 1));
        ModalTests.Settle();
        Assert.False(viewer.IsShow);
        gallery.OnViewShow(Cell(gallery, 0));
        ModalTests.Settle();
        Assert.Equal(new[] { "ev01" }, viewer.Images);
        Assert.Equal(("ev01", 1f), (image.sprite.name, image.color.a));
        viewer.OnPointerClick(null);
        ModalTests.Settle();
        Assert.False(viewer.IsShow);
        Assert.Same(gallery.gameObject, CoreModalControl.Instance.avtiveGameObject);

        // Debug switch 0 unlocks all: every image of every entry.
        GameDatas.debugSwitch[0] = true;
        gallery.SetPages(0);
        Assert.Equal(new[] { "thum_ev01 2/2", "thum_ev02 2/2", "thum_ev03 1/1" }, Enumerable.Range(0, 3).Select(i => Shown(gallery, i)));
        gallery.OnViewShow(Cell(gallery, 1));
        ModalTests.Settle();
        Assert.Equal("ev02", image.sprite.name);
        viewer.OnPointerClick(null);
        ModalTests.Settle();
        Assert.Equal(("ev02_2", true), (image.sprite.name, viewer.IsShow));
        viewer.OnPointerClick(null);
        ModalTests.Settle();
        Assert.False(viewer.IsShow);

        // The next page is past the data: its cells are hidden.
        gallery.SetPages(new coreButtonEventData(1));
        Assert.Equal("", Shown(gallery, 0));
        gallery.SetPages(0);

        // An entry whose image no bundle holds shows no art, and the viewer opens on nothing.
        Get<DataSet.LDExtraDataSet>(gallery, "_datas")[2].file = "ev09";
        gallery.SetPages(0);
        Assert.Equal("- 1/1", Shown(gallery, 2));
        gallery.OnViewShow(Cell(gallery, 2));
        ModalTests.Settle();
        Assert.Null(image.sprite);
        viewer.OnPointerClick(null);
        ModalTests.Settle();
        Assert.False(viewer.IsShow);

        // A list of exactly one page (36) has no button to a second, empty one.
        Assert.Equal(new[] { true, false }, PagesFor(gallery, 36, gallery.SetButtons));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void MusicRoomPlaysPausesAndStopsAHeardTrackAndItsSliderFollows()
    {
        Play.Boot();
        ToExtras(ExtraMainControl.ExtraMode.BGM);
        Assert.Equal("ExtraBgmScene", SceneName);
        Logs.SetBgmLog("bgm/town");
        ExtraBgmControl room = Scene.Make<ExtraBgmControl>("ExtraBgmCanvas", null, false);
        Transform mode = room.transform.Find("Panel/BgmMode");
        coreButtonExpander[] tracks = Enumerable.Range(0, 68).Select(i => mode.Find("Track/Button_" + i).gameObject.AddComponent<coreButtonExpander>()).ToArray();
        foreach (coreButtonExpander t in tracks.Take(2)) { t.LabelTarget = Add<Text>("Text", t); }
        room.gameObject.SetActive(true);
        Scene.Modals();
        ModalTests.Settle();
        AudioManagerDatas bgm = SoundManager5.Instance.bgm;
        Slider slider = mode.Find("TrackSlider").GetComponent<Slider>();
        string Playing() { return mode.Find("PlayTrackText").GetComponent<Text>().text + (bgm.Source.isPlaying ? " " + bgm.file : ""); }

        // The title theme, heard only on the title screen, is listed but locked; the third button on is hidden.
        Assert.Equal(new[] { "1", "2" }, tracks.Take(2).Select(t => t.LabelTarget.text));
        Assert.Equal((false, true, false), (tracks[0].enabledEvent, tracks[1].enabledEvent, tracks[2].gameObject.activeSelf));
        Assert.Equal(-1, room.tracks);
        room.BgmPlay();
        Assert.Equal("", Playing());

        room.BgmPlayStop(new coreButtonEventData(1));
        Assert.Equal("町 bgm/town", Playing());
        Assert.Equal("thum_town", mode.Find("Images/Image").GetComponent<Image>().sprite.name);
        Engine.Run(30);
        Assert.InRange(slider.value, 0.45f, 0.55f);
        room.BgmPause();
        float at = slider.value;
        Engine.Run(30);
        Assert.Equal((false, at), (bgm.Source.isPlaying, slider.value));
        room.BgmPlay();
        Assert.Equal(at, bgm.PlayPar());
        Engine.Run(6);
        Assert.True(slider.value > at);

        // Tracks step round; pressing the playing track stops it.
        room.BgmTrack(true);
        Assert.Equal(0, room.tracks);
        room.BgmTrack(false);
        Assert.Equal(1, room.tracks);
        room.BgmPlayStop(new coreButtonEventData(1));
        Assert.Equal(("", 0f), (Playing(), slider.value));

        // Paused, another heard track selected plays instead of the paused one.
        Logs.SetBgmLog("bgm/title");
        room.BgmPlayStop(new coreButtonEventData(1));
        room.BgmPause();
        room.SelectTrack(0);
        room.BgmPlay();
        Assert.Equal("タイトル bgm/title", Playing());

        // A heard track the bundle lacks plays nothing, and its slider stays at the start.
        Get<DataSet.LDExtraDataSet>(room, "_datas")[1].ident = "lost";
        Logs.SetBgmLog("bgm/lost");
        room.BgmPlayStop(new coreButtonEventData(1));
        Engine.Run(2);
        Assert.Equal(("町", 0f), (Playing(), slider.value));
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AnUnlockedSceneReplaysItsNodeAndItsEndTagReturnsToTheExtras()
    {
        Play.Boot();
        ToExtras(ExtraMainControl.ExtraMode.ALL);
        Assert.Equal("ExtraAllScene", SceneName);
        ExtraSceneBaseControl scenes = ListScreen<ExtraSceneBaseControl>("ExtraAllCanvas");
        Scene.Modals();
        ModalTests.Settle();
        valueControl title = scenes.transform.Find("Panel/TitleText").GetComponent<valueControl>();
        scenes.OnViewTitle(Cell(scenes, 0));
        Assert.Equal(("-", "----"), (Shown(scenes, 0), title.text));
        scenes.OnViewShow(Cell(scenes, 0));
        ModalTests.Settle();
        Assert.Equal("extra", Node);

        Logs.SetSceneLog("ch1");
        scenes.SetPages(0);
        scenes.OnViewTitle(Cell(scenes, 0));
        Assert.Equal(("thum_ev01", "第一章"), (Shown(scenes, 0), title.text));
        // As in the gallery, one whole page has one page button.
        Assert.Equal(new[] { true, false }, PagesFor(scenes, 36, scenes.SetButtons));
        scenes.OnViewShow(Cell(scenes, 0));
        Assert.True(Engine.RunUntil(() => Node == "chapter1", 60));
        Engine.Step();
        Assert.Equal(("chapter1", "AdvViews", true), (Node, SceneName, AdventureDataControl.RecollectionMode));

        // The scenario's end moves the flow on: the node's end tag sends a replay back to the extras.
        RootManager.Instance.GoNode();
        Engine.Step();
        Assert.Equal(("extra", "ExtraAllScene"), (Node, SceneName));
        Assert.Empty(Engine.Errors);
    }
}
