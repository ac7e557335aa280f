/*
 * These tests check GameDatas persistence: save slots written as files under Play.SaveDir, listed
 * with name, time and image, loaded back into the flow, and deleted. They also cover system and
 * option data reloaded across Play.Reset, append packs, and screen settings taken from the
 * options. Finally they check that an unknown event, an unreadable file or a node with no way out
 * still leaves the game running. After every reset the singleton is fetched again and the old
 * reference is not reused.
 */
using System.IO;
using CoreSystem.RootManagers;
using UnityEngine;
using UnityStandIn;
using Xunit;

public class GameDataTests
{
    /// <summary>
    /// A null outName takes the node's default out-link, and the frame lets the new node's scene
    /// load.
    /// </summary>
    static void Go(string outName)
    {
        RootManager.Instance.GoNode(outName);
        Engine.Step();
    }

    [Fact]
    public void SaveListLoadAndDeleteSlots()
    {
        Play.Boot();
        Scene.Modals();
        Engine.Step();
        // Leaving splash goes to the title, and the "start" link leads from the title into the
        // start node, so the save below records that node.
        Go(null);
        Go("start");
        GameDatas data = GameDatas.Instance;
        data.advDataUser.indexNum = 4;
        data.userData.Flg["scenarioRestriction"] = true;
        data.userData.Flg["greeting"] = "Hello!World";
        // Slot 3 is saved without an image and slot 0 with a 320×180 JPG, which is why only slot 0
        // lists an image below.
        data.saveUserDatas(3, (byte[])null);
        data.saveUserDatas(0, new Texture2D(320, 180).EncodeToJPG());
        Assert.True(File.Exists(Path.Combine(Play.SaveDir, "userdata3.dat")));

        RootManager.Instance.GoToTitle();
        Engine.Step();
        // These values are changed after saving, so the later load can only have its 4 and true
        // from the file.
        data.advDataUser.indexNum = 0;
        data.userData.Flg["scenarioRestriction"] = false;
        data.saveloadUserCheckAll();
        // The expected name keeps its trailing space exactly.
        Assert.Equal("Prologue ", data.savedataList[3].datas.name);
        // Only the date prefix in yyyy/MM/dd form is compared, so the time of day cannot make this
        // fail.
        Assert.StartsWith(System.DateTime.Now.ToString("yyyy/MM/dd"), data.savedataList[3].datas.saveTime);
        Assert.NotNull(data.savedataList[0].image);
        // Slot 1 was never saved and is listed as null.
        Assert.Null(data.savedataList[1]);

        // The loaded node's scene appears only after a frame, so the engine is stepped before the
        // scene is checked.
        data.loadProcess(3);
        Engine.Step();
        Assert.Equal("start", data.rootManagerSave.currentNode.guid);
        Assert.Equal("AdvViews", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
        Assert.Equal(4, GameDatas.Instance.advDataUser.indexNum);
        Assert.Equal(true, GameDatas.Instance.userData.Flg["scenarioRestriction"]);
        Assert.Equal("Hello!World", GameDatas.Instance.userData.Flg["greeting"]);
        // Loading records slot 3 as the current user number.
        Assert.Equal(3, data.optoinData.currentUserNo);

        data.deleteSaveUserDatas(3);
        Assert.False(File.Exists(Path.Combine(Play.SaveDir, "userdata3.dat")));
    }

    [Fact]
    public void SystemAndOptionDataPersistAndComeBackWhenBroken()
    {
        Play.Reset();
        GameDatas data = GameDatas.GetInstance();
        data.optoinData.advOption.textSpeeds = 9;
        data.systemData.advDataControl.SetBgmLog("bgm/title");
        data.SaveSystemDatas();

        // Resetting with the same home directory makes the new instance read the files that
        // SaveSystemDatas just wrote.
        Play.Reset(Play.Home);
        data = GameDatas.GetInstance();
        Assert.Equal(9, data.optoinData.advOption.textSpeeds);
        Assert.True(data.systemData.advDataControl.CheckBgmLog("title"));
        data.optoinData.advOption.ResetValue();
        // ResetValue sets textSpeeds to 5, which is the default that returns when the files are
        // unusable below.
        Assert.Equal(5, data.optoinData.advOption.textSpeeds);

        // With system.dat unreadable and systemdata.dat gone, the reset falls back to defaults and
        // writes systemdata.dat anew.
        File.WriteAllText(Path.Combine(Play.SaveDir, "system.dat"), "broken");
        File.Delete(Path.Combine(Play.SaveDir, "systemdata.dat"));
        Play.Reset(Play.Home);
        data = GameDatas.GetInstance();
        Assert.Equal(5, data.optoinData.advOption.textSpeeds);
        Assert.False(data.systemData.advDataControl.CheckBgmLog("title"));
        Assert.True(File.Exists(Path.Combine(Play.SaveDir, "systemdata.dat")));
    }

    [Fact]
    public void AppendPacksAreReadAtStart()
    {
        Play.Reset();
        Assert.Contains("+bonus ", GameDatas.GetInstance().AppendVersion);
        Assert.Equal(new[] { "BonusExtraDataSet" }, GameDatas.Instance.GetAppendToken("extra"));
    }

    [Fact]
    public void ScreenFollowsTheOptions()
    {
        Play.Reset();
        GameDatas.GetInstance().optoinData.defaultOption.windowSize = 1;
        GameDatas.Instance.optoinData.defaultOption.targetFrameRate = 1;
        GameDatas.FullScreenCheck();
        // A windowSize of 1 gives 1600×900 and a targetFrameRate option of 1 gives 60 fps; a
        // windowSize of 5 then gives 1280×720.
        Assert.Equal((1600, 900), (Screen.width, Screen.height));
        Assert.Equal(60, Application.targetFrameRate);
        GameDatas.Instance.optoinData.defaultOption.windowSize = 5;
        GameDatas.FullScreenCheck();
        Assert.Equal((1280, 720), (Screen.width, Screen.height));
    }

    [Fact]
    public void UnknownEventsUnreadableSavesAndDeadEndsAreSurvived()
    {
        Play.Boot();
        RootManagerDataNode node = RootManager.Instance.GetCurrentNode();
        // An event name with no handler returns -1 and does not throw; the arguments are the save
        // set, the node, the Pre event type and -1.
        Assert.Equal(-1, RootManager.Instance.nodeEvent.callFunction("NoSuchEvent()", new object[] { GameDatas.Instance.rootManagerSave, node, CoreSystem.EventClassBase.EventType.Pre, -1 }));

        File.WriteAllText(Path.Combine(Play.SaveDir, "userdata5.dat"), "broken");
        GameDatas.Instance.saveloadUserCheckAll();
        // An unreadable slot file is listed as null, like an empty slot.
        Assert.Null(GameDatas.Instance.savedataList[5]);

        // A node without out-links can't be left: the flow enters it again.
        node.outNode.Clear();
        RootManager.Instance.GoNode();
        Engine.Step();
        Assert.Equal("splash", GameDatas.Instance.rootManagerSave.currentNode.guid);
        Assert.Equal("SplashScene", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
    }
}
