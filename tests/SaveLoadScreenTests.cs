/*
 * Tests the save/load screen against real files in a temporary home. AtStart boots to the
 * prologue's start node, and Build wires the screen's slots, info panel and exec/delete buttons as
 * its scene does. The screen's handlers are then called with slot click data, and Answer clicks
 * yes or no in the dialog. Results are checked in the view's slot texts, the userdata files under
 * Play.SaveDir, and the node, scene and cut restored in GameDatas. Answer and Ui are internal so
 * the option screen tests can reuse them.
 */
using System;
using System.IO;
using CoreSystem;
using CoreSystem.RootManagers;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

public class SaveLoadScreenTests
{
    static GameDatas Data { get { return GameDatas.Instance; } }

    /// <summary>A start (home: keep the saves of an earlier one) on to the prologue's ADV node; the start lists the slots.</summary>
    static void AtStart(string home = null, bool debugBuild = false)
    {
        // With home null, Play.Reset makes a new empty home; passing Play.Home reboots over the
        // files an earlier start wrote, so the slots are read again.
        Play.Reset(home);
        // Set before Program.Boot, because the slot list read during boot depends on it; the
        // foreign-save test relies on this.
        Engine.IsDebugBuild = debugBuild;
        Program.Boot();
        Engine.Step();
        // Two node moves, each followed by a frame so the move lands before the next one.
        RootManager.Instance.GoNode();
        Engine.Step();
        RootManager.Instance.GoNode("start");
        Engine.Step();
    }

    static SaveLoadControl Open(SaveLoadControl.ModeType mode)
    {
        SaveLoadControl screen = Build();
        screen.Show(mode);
        // Show only starts the opening; waits up to 120 frames until the modal system is idle and
        // the screen reports itself shown.
        Assert.True(Engine.RunUntil(() => CoreModalControl.Instance.IsStandby && screen.IsShow, 120));
        return screen;
    }

    /// <summary>The save/load screen as its scene holds it, with the modal system.</summary>
    static SaveLoadControl Build()
    {
        Scene.Modals();
        SaveLoadControl screen = Scene.Make<SaveLoadControl>("SaveLoad", null, false);
        SaveLoadView view = screen.GetComponent<SaveLoadView>();
        GameObject info = new GameObject("Info");
        info.transform.SetParent(screen.transform.Find("Panel"), false);
        // The info panel sits at Panel/Info; Wire fills its own [SetComponent] fields, and the
        // test later reads Panel/Info/TextTitle.
        Scene.Set(view, "m_saveloadInfoHandler", Scene.Wire(info.AddComponent<SaveloadInfoHandler>()));
        // pageButtons already holds the slot objects here, filled when the view's fields were
        // wired; each gets a Button and a wired handler.
        foreach (GameObject slot in view.pageButtons)
        {
            slot.AddComponent<Button>();
            Scene.Wire(slot.AddComponent<SaveloadButtonHandler>());
        }
        foreach (string b in new[] { "ButtonExec", "ButtonDel" })
        {
            GameObject button = screen.transform.Find("Panel/ButtonPanel/" + b).gameObject;
            button.AddComponent<Button>();
            button.AddComponent<Image>();
            // The exec and delete buttons each get a Text child as well as a Button and an Image.
            new GameObject("Text", typeof(Text)).transform.SetParent(button.transform, false);
        }
        Ui(screen.gameObject);
        screen.gameObject.SetActive(true);
        Engine.Step();
        return screen;
    }

    /// <summary>Waits for the Yes/No dialog, presses yes or no, lets the screens settle; returns the question.</summary>
    internal static string Answer(bool yes)
    {
        // "Dialog" is the copy made from the dialog prefab when Scene.Modals ran.
        DialogControl dialog = GameObject.Find("Dialog").GetComponent<DialogControl>();
        CoreModalControl modals = CoreModalControl.Instance;
        // execQueue stays null until the screen asks something, so the wait fails after 60 frames
        // when no Yes/No question is queued.
        Assert.True(Engine.RunUntil(() => dialog.execQueue?.mode == DialogControl.Mode.YesNo && modals.IsStandby && modals.GetLock(), 60));
        // Read before the click, since answering moves the dialog on.
        string question = dialog.transform.Find("Back/Panel/Text").GetComponent<Text>().text;
        Scene.Click(dialog.transform.Find(yes ? "Back/Panel/yesButton" : "Back/Panel/noButton").gameObject);
        // Sixty frames let the answer's work finish: a file written, a slot redrawn or a scene
        // loaded.
        Engine.Run(60);
        return question;
    }

    /// <summary>Every valueControl drawing into a Text on its object, as the scene has them.</summary>
    internal static void Ui(GameObject root)
    {
        foreach (valueControl v in root.GetComponentsInChildren<valueControl>(true)) { v.TextTarget = v.gameObject.AddComponent<Text>(); }
    }

    /// <summary>A left click on slot button i, as the slot's expander reports it.</summary>
    static coreButtonEventData Slot(SaveLoadControl screen, int i)
    {
        PointerEventData click = new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left };
        // The slot index goes in as the last argument; the screen uses it to pick the slot on the
        // current page.
        return new coreButtonEventData(screen.GetComponent<SaveLoadView>().pageButtons[i], null, click, i);
    }

    static string Shown(SaveLoadControl screen, int i, string part)
    {
        // part names a child of the slot button, such as TextTitle, TextDate, TextTime or
        // TextIndex.
        return screen.GetComponent<SaveLoadView>().pageButtons[i].transform.Find(part).GetComponent<valueControl>().text;
    }

    static bool Asks()
    {
        // Called after an action the screen should refuse; the tests expect false there.
        return GameObject.Find("Dialog").GetComponent<DialogControl>().CheckDialog();
    }

    /// <summary>
    /// Slot n maps to userdata{n}.dat; slot 0 holds the quick save.
    /// </summary>
    static string SaveFile(int n) { return Path.Combine(Play.SaveDir, "userdata" + n + ".dat"); }

    /// <summary>A save of the current play in slot n, as the screen writes it.</summary>
    static void Save(int n, int cut)
    {
        Data.advDataUser.indexNum = cut;
        // The cast selects the byte[] overload, so the save is written with no thumbnail data.
        Data.saveUserDatas(n, (byte[])null);
        // Records slot n as used, so the screen lists it when it opens.
        Data.saveloadUserCheckAdd(n);
    }

    static void AssertAt(string guid, string scene, int cut)
    {
        Assert.Equal(guid, Data.rootManagerSave.currentNode.guid);
        Assert.Equal(scene, SceneManager.GetActiveScene().name);
        Assert.Equal(cut, Data.advDataUser.indexNum);
        Assert.Equal("prologue", Data.advDataUser.filename);
    }

    [Fact]
    public void SaveAsksThenWritesAndShowsTheSlotAndOverwritingAsksAgain()
    {
        AtStart();
        // The cut saved into slot 3 is 4; the later change to 9 is declined, so the file still
        // holds 4.
        Data.advDataUser.indexNum = 4;
        SaveLoadControl screen = Open(SaveLoadControl.ModeType.Save);
        Assert.Equal("セーブデータがありません", Shown(screen, 3, "TextTitle"));

        screen.OnSaveLoad(Slot(screen, 3));
        Assert.Equal("保存しますか?", Answer(true));
        Assert.True(File.Exists(SaveFile(3)));
        Assert.Equal("Prologue ", Shown(screen, 3, "TextTitle"));
        Assert.StartsWith(DateTime.Now.ToString("yyyy/MM/dd"), Shown(screen, 3, "TextDate"));
        // Less than a minute of play is drawn as 0:00:ss.
        Assert.Matches(@"^0:00:\d\d$", Shown(screen, 3, "TextTime"));
        Image thumbnail = screen.GetComponent<SaveLoadView>().pageButtons[3].transform.Find("Image").GetComponent<Image>();
        // A save made through the screen stores a 320 by 180 thumbnail and draws it at full
        // colour.
        Assert.Equal((320, 180), (thumbnail.sprite.texture.width, thumbnail.sprite.texture.height));
        Assert.Equal(Color.white, thumbnail.color);
        Assert.Equal("Prologue ", screen.transform.Find("Panel/Info/TextTitle").GetComponent<valueControl>().text);

        Data.advDataUser.indexNum = 9;
        screen.OnSaveLoad(Slot(screen, 3));
        // The second save to a used slot asks a different question; answering no leaves the file
        // as it was.
        Assert.Equal("上書きしますか?", Answer(false));
        GameDataValue saved = new GameDataValue();
        saved.LoadData(SaveFile(3));
        Assert.Equal(4, saved.datas.advDataControlUser.indexNum);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void LoadAsksThenReentersTheSavedNodeAtItsCutAndAnEmptySlotIsRefused()
    {
        AtStart();
        Save(5, 4);
        // The load is made from the title, so success means the saved node and scene are entered
        // again.
        RootManager.Instance.GoToTitle();
        Engine.Step();
        SaveLoadControl screen = Open(SaveLoadControl.ModeType.Load);

        // Slot 6 holds no save, so the screen asks nothing.
        screen.OnSaveLoad(Slot(screen, 6));
        Assert.False(Asks());
        screen.OnSaveLoad(Slot(screen, 5));
        Assert.Equal("読み込みますか?", Answer(true));
        // Back at the start node in the AdvViews scene, at the saved cut of 4.
        AssertAt("start", "AdvViews", 4);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void QuickSaveAndQuickLoadUseSlotZero()
    {
        AtStart();
        SaveLoadControl screen = Build();
        // False while no quick save exists.
        Assert.False(screen.OnQuickLoadCall());
        Data.advDataUser.indexNum = 2;
        screen.OnQuickSaveCall();
        Assert.Equal("クイックセーブしますか?", Answer(true));
        Assert.True(File.Exists(SaveFile(0)));
        Assert.NotNull(Data.savedataList[0].image);

        Data.advDataUser.indexNum = 7;
        // Now true because slot 0 exists; the load replaces the cut of 7 with the saved 2.
        Assert.True(screen.OnQuickLoadCall());
        Assert.Equal("クイックロードしますか?", Answer(true));
        AssertAt("start", "AdvViews", 2);
    }

    [Fact]
    public void PagesMoveBothWaysAndADeletedSlotShowsEmpty()
    {
        AtStart();
        // A page shows ten slots, so slot n sits at position n mod 10 on page n / 10: slot 3 is at
        // position 3 of page 0, slot 13 at position 3 of page 1.
        Save(3, 1);
        Save(13, 2);
        SaveLoadControl screen = Open(SaveLoadControl.ModeType.Save);
        Assert.Equal(("No. 3", "Prologue "), (Shown(screen, 3, "TextIndex"), Shown(screen, 3, "TextTitle")));
        screen.OnPageMoveCount(1);
        Assert.Equal(("No. 13", "Prologue "), (Shown(screen, 3, "TextIndex"), Shown(screen, 3, "TextTitle")));
        Assert.Equal(("No. 14", "セーブデータがありません"), (Shown(screen, 4, "TextIndex"), Shown(screen, 4, "TextTitle")));

        // Position 3 on page 1 is slot 13, so only userdata13 goes and userdata3 stays.
        screen.OnDeletSaveLoad(Slot(screen, 3));
        Assert.Equal("消去しますか?", Answer(true));
        Assert.False(File.Exists(SaveFile(13)));
        Assert.Equal("セーブデータがありません", Shown(screen, 3, "TextTitle"));
        Assert.True(File.Exists(SaveFile(3)));

        // Back from the first page wraps to the last, whose numbers above 100 take no saves, asked or not.
        screen.OnPageMoveCount(-1);
        Assert.Equal("No. 3", Shown(screen, 3, "TextIndex"));
        screen.OnPageMoveCount(-1);
        // The last page begins at 100, so position 1 there is No. 101.
        Assert.Equal("No. 101", Shown(screen, 1, "TextIndex"));
        screen.OnSaveLoad(Slot(screen, 1));
        Assert.False(Asks());
        screen.OnSaveLoadSkip(Slot(screen, 1));
        Assert.False(Asks());
    }

    [Fact]
    public void UnreadableAndForeignSavesShowEmptyAndAreNotLoadedOutsideDebugBuilds()
    {
        AtStart();
        // An unreadable file in slot 7.
        File.WriteAllText(SaveFile(7), "broken");
        string product = Engine.ProductName;
        // Slot 8 is saved while the product name differs, and the name is then put back.
        Engine.ProductName = "AnotherGame";
        Save(8, 1);
        Engine.ProductName = product;
        // Rebooting over the same home makes the slot list read both files again.
        AtStart(Play.Home);
        SaveLoadControl screen = Open(SaveLoadControl.ModeType.Load);
        foreach (int n in new[] { 7, 8 })
        {
            Assert.Equal("セーブデータがありません", Shown(screen, n, "TextTitle"));
            screen.OnSaveLoad(Slot(screen, n));
            Assert.False(Asks());
        }
        // In a debug build the foreign save in slot 8 is loaded into the list, while the
        // unreadable slot 7 stays empty.
        AtStart(Play.Home, true);
        Assert.Null(Data.savedataList[7]);
        Assert.NotNull(Data.savedataList[8]);
    }

    [Fact]
    public void ReturnToTheTitleAsksFirstFromEitherScreen()
    {
        AtStart();
        SaveLoadControl screen = Open(SaveLoadControl.ModeType.Save);
        screen.OnTitleGobback();
        // Answering no keeps the game in AdvViews.
        Assert.Equal("タイトルに戻りますか?", Answer(false));
        Assert.Equal("AdvViews", SceneManager.GetActiveScene().name);
        screen.OnTitleGobback();
        Answer(true);
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);

        RootManager.Instance.GoNode("start");
        Engine.Step();
        Scene.Modals();
        // The option screen asks the same question through its own OnTitleGobback.
        OptionControl options = Scene.Make<OptionControl>("OptionScene");
        Engine.Step();
        options.OnTitleGobback();
        Assert.Equal("タイトルに戻りますか?", Answer(true));
        Assert.Equal("TitleScene", SceneManager.GetActiveScene().name);
    }
}
