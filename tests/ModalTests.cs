using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityStandIn;
using Xunit;

/// <summary>The modal system and its dialogs; the helpers here serve the menu screens' tests too.</summary>
public class ModalTests
{
    /// <summary>Frames until every queued open and close has run.</summary>
    public static void Settle()
    {
        CoreModalControl m = CoreModalControl.Instance;
        // Twice over: a step taken from the queue starts to move only in the next frame.
        for (int i = 0; i < 2; i++)
        {
            Assert.True(Engine.RunUntil(() => m.IsStandby && m.modalCue.Length == 0, 1200));
            Engine.Step();
        }
    }

    /// <summary>Frames until the dialog is open and takes input.</summary>
    public static DialogControl Dialog()
    {
        DialogControl dialog = CoreModalControl.Instance.GetModal<DialogControl>("Dialog");
        Assert.True(Engine.RunUntil(() => dialog.execQueue != null && CoreModalControl.Instance.IsStandby && CoreModalControl.Instance.GetLock(), 600));
        return dialog;
    }

    /// <summary>A text or button of the dialog.</summary>
    public static GameObject Part(DialogControl dialog, string name) { return dialog.transform.Find("Back/Panel/" + name).gameObject; }

    /// <summary>Clicks a button of the dialog once it is open.</summary>
    public static void Answer(string button) { Scene.Click(Part(Dialog(), button)); }

    [Fact]
    public void ModalsOpenInTurnLockInputWhileTheyMoveAndGiveTheSelectionBack()
    {
        Play.Reset();
        HelpControl help = Scene.Make<HelpControl>("HelpScene");
        help.SetData("logo");
        help.firstSelected = new GameObject("Close", typeof(Button));
        Scene.Make<HelpControl>("MoreHelp").SetData("logo");
        GameSettingControl setting = Scene.Make<GameSettingControl>("SettingCanvas");
        setting.firstSelected = new GameObject("Start", typeof(Button));
        CoreModalControl modals = Scene.Modals();
        modals.startGameObject = "HelpScene";
        Settle();
        Assert.Equal(new[] { "Dialog", "HelpScene", "MoreHelp", "SettingCanvas" }, modals.controlList.Select(g => g.name).OrderBy(n => n));
        Assert.Same(help.gameObject, modals.avtiveGameObject);
        Assert.Same(help.firstSelected, modals.SelectedGameObject);

        // The player moves to another button, which opens the settings (asked twice: queued once).
        GameObject next = new GameObject("Next", typeof(Button));
        modals.SetSelect(next);
        modals.activeModal("SettingCanvas", next);
        modals.activeModal("SettingCanvas");
        Assert.Single(modals.modalCue);
        Engine.Run(30);
        Assert.Equal(CoreModalControl.State.Open, modals.ModalState);
        Assert.False(modals.GetLock());
        Assert.False(setting.graphicRaycaster.enabled);
        Settle();
        Assert.True(setting.graphicRaycaster.enabled);
        Assert.Same(setting.firstSelected, modals.SelectedGameObject);
        Assert.Equal(new[] { setting.gameObject, help.gameObject }, modals.modalStack);

        // Closing queues the close and the previous modal's reopening, which gets its button back.
        modals.restorModal(setting.gameObject);
        Assert.Equal(new[] { setting.gameObject, help.gameObject }, modals.modalCue.Select(c => c.obj));
        Settle();
        Assert.Same(help.gameObject, modals.avtiveGameObject);
        Assert.Same(next, modals.SelectedGameObject);
        Assert.True(modals.GetLock());

        // Two opens asked in one frame: the second waits until the first has opened.
        modals.activeModal("SettingCanvas");
        modals.activeModal("MoreHelp");
        Engine.Run(30);
        Assert.Equal(new[] { setting.gameObject, help.gameObject }, modals.modalStack);
        Settle();
        Assert.Equal(new[] { "MoreHelp", "SettingCanvas", "HelpScene" }, modals.modalStack.Select(g => g.name));

        // Closing them all leaves none active; a switch from the only one opens the other alone.
        modals.restorModal((GameObject)null);
        Settle();
        Assert.Null(modals.avtiveGameObject);
        Assert.False(modals.IsActive("HelpScene"));
        modals.activeModal("HelpScene");
        Settle();
        modals.switchModal(setting.gameObject, null);
        Settle();
        Assert.True(modals.IsActive("SettingCanvas"));
        Assert.Equal(new[] { setting.gameObject }, modals.modalStack);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void AModalNameNoObjectHasChangesNothing()
    {
        Play.Reset();
        CoreModalControl modals = Scene.Modals();
        Settle();
        modals.activeModal("NoSuchScreen");
        modals.callOpen("NoSuchScreen");
        modals.callClose("NoSuchScreen");
        Assert.Empty(modals.modalCue);
        Assert.Null(modals.GetModal("NoSuchScreen"));
        Assert.False(modals.IsActive("NoSuchScreen"));
        Assert.False(modals.IsActive("Dialog"));
        Engine.Run(5);
        Assert.Null(modals.avtiveGameObject);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void DialogsShowInTurnAndEachAnswerReachesItsOwnCallback()
    {
        Play.Reset();
        Scene.Make<HelpControl>("HelpScene").SetData("logo");
        CoreModalControl modals = Scene.Modals();
        modals.startGameObject = "HelpScene";
        Settle();
        DialogControl dialog = modals.GetModal<DialogControl>("Dialog");
        List<string> answers = new List<string>();
        dialog.QueueDialog("Save?,Slot 1;now;", b => answers.Add("save " + b), DialogControl.Mode.YesNo);
        dialog.QueueDialog("Saved", b => answers.Add("saved " + b), DialogControl.Mode.Check);

        Dialog();
        Assert.Equal("Save?", Part(dialog, "Text").GetComponent<Text>().text);
        Assert.Equal("Slot 1\nnow\n", Part(dialog, "Text2").GetComponent<Text>().text);
        Assert.True(Part(dialog, "yesButton").activeSelf && !Part(dialog, "okButton").activeSelf);
        Assert.Same(Part(dialog, "noButton"), modals.SelectedGameObject);
        // Answered while the second waits: only the first hears it, then the second shows.
        Answer("yesButton");
        Assert.Equal(new[] { "save True" }, answers);
        Dialog();
        Assert.Equal("Saved", Part(dialog, "Text").GetComponent<Text>().text);
        Assert.True(Part(dialog, "okButton").activeSelf && !Part(dialog, "yesButton").activeSelf);
        Answer("okButton");
        Settle();
        Assert.Equal(new[] { "save True", "saved True" }, answers);
        Assert.False(dialog.IsShow);
        Assert.False(dialog.transform.Find("Back").gameObject.activeSelf);

        // Asked to show nothing, it answers at once and reopens the caller, which takes its input back.
        HelpControl help = modals.GetModal<HelpControl>("HelpScene");
        modals.SetLock(false);
        help.DialogFunction(() => answers.Add("unasked"), "Save?", false, help);
        Assert.True(modals.GetLock());
        modals.SetLock(false);
        help.DialogFunction(string.Empty, "unchecked", o => answers.Add((string)o), help);
        Assert.True(modals.GetLock());
        Assert.Equal(new[] { "save True", "saved True", "unasked", "unchecked" }, answers);
        Assert.Empty(Engine.Errors);
    }

    [Fact]
    public void QuittingAsksFirstAndQuitsOnlyOnYes()
    {
        Play.Reset();
        Scene.Modals();
        Settle();
        Engine.Press("Quit");
        Engine.Step();
        Assert.False(Engine.HasQuit);
        DialogControl dialog = Dialog();
        Assert.Equal("ゲームを終了しますか？", Part(dialog, "Text").GetComponent<Text>().text);
        Answer("noButton");
        Settle();
        Assert.False(Engine.HasQuit);

        Engine.Press("Quit");
        Engine.Step();
        Answer("yesButton");
        Engine.Step();
        Assert.True(Engine.HasQuit);
    }
}
