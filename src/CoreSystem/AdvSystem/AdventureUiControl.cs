/*
 * Runs the adventure screen's in-play interface: the text window, the control bar, the skip, auto
 * and scene-jump modes, and the modals opened from the system buttons. Update decides each frame
 * whether skip mode runs, using the held left button or the static
 * AdventureDataModel.LockSkipButton. Keyboard shortcuts in OnKeyUpdate and the window toggle do
 * not call handlers directly; they click named child buttons through
 * CoreModalControl.ExecuteEventClick, so they run whatever those buttons are wired to. Most
 * actions depend on the shared AdventureDataControl.stageStatus being clickWaits or on advMode
 * being Play. The save, load, quick save, quick load, option and log handlers all do nothing while
 * the log is open, stop auto mode, and give activeModal either the selection's back object during
 * a choice or the page button.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace CoreSystem.AdvSystem
{
    public class AdventureUiControl : ControlBase
    {

        [SerializeField]
        [SetComponent("WindowHandler")]
        private WindowHandler _CanvasWindow;

        public WindowHandler CanvasWindow
        {
            get
            {
                return _CanvasWindow;
            }
        }

        [SerializeField]
        [SetComponent("FixEffect")]
        private RawImage _CanvasFixEffect;


        public RawImage CanvasFixEffect
        {
            get
            {
                return _CanvasFixEffect;
            }
        }

        [SerializeField]
        [SetComponent("CanvasUIHandler")]
        private CanvasUIHandler _CanvasUi;

        public CanvasUIHandler CanvasUi
        {
            get
            {
                return _CanvasUi;
            }
        }

        [SerializeField]
        [SetComponent("./AdvMain/CanvasLogControl3")]
        private CanvasLogControl _AdvCanvasLogHandler;

        public CanvasLogControl AdvCanvasLogHandler
        {
            get
            {
                return _AdvCanvasLogHandler;
            }
        }

        [SerializeField]
        [SetComponent("AutoBar")]
        private Image _autoBar;

        /// <summary>
        /// Reads as 0 while the bar image is disabled, and writes are dropped while it is disabled:
        /// setting 0.5 on a disabled bar changes nothing, and a read still returns 0.
        /// </summary>
        public float autoBarFillAmount
        {
            get
            {
                if (_autoBar.enabled)
                {
                    return _autoBar.fillAmount;
                }
                return 0.0f;

            }
            set
            {
                if (_autoBar.enabled)
                {
                    _autoBar.fillAmount = value;
                }
            }
        }

        [SerializeField]
        [SetComponent("./AdvMain/SelectHandler")]
        private CanvasSelectHandler _CanvasSelect;

        public CanvasSelectHandler CanvasSelect
        {
            get
            {
                return _CanvasSelect;
            }
        }

        [SetComponent("./AdvMain/AdvPlayer")]
        public AdventureDataModel advDataModel;

        [SetComponent("./AdvMain")]
        public AdventureDataControl advDataControl;

        /// <summary>
        /// Read from the GameDatas singleton on every access rather than held here, so it always
        /// reflects the current option data.
        /// </summary>
        public AdvOptionDataSet options
        {
            get
            {
                return GameDatas.Instance.optoinData.advOption;
            }
        }

        [SerializeField]
        [SetComponent("CanvasUIHandler/SystemButton/PageButton")]
        private GameObject _PageButton;

        [SerializeField]
        [SetComponent("WindowOnButton")]
        private GameObject _WindowOnButton;
        /// <summary>
        /// Bound to the same SkipImage paths as AdventureSkipControl's public fields; ShowSceneJump
        /// writes through these private ones.
        /// </summary>
        [SerializeField]
        [SetComponent("SkipImage")]
        private GameObject sceneSkipPanel;
        [SerializeField]
        [SetComponent("SkipImage/TextInfo")]
        private Text sceneSkipInfo;

        bool openSystem = false;

        /// <summary>
        /// When left empty, OnHelpManuScene does nothing, so help only opens for scenes that set an
        /// image name.
        /// </summary>
        [SerializeField]
        string _helpImage = string.Empty;

        private void Start()
        {
        }

        private void Update()
        {
            

            // Skip may only run while neither auto nor scene jump is active; if either one is,
            // skip is stopped again every frame.
            if (!advDataModel.IsAuting && !advDataModel.IsJumping)
            {
                // Holding LeftButton keeps skip on only while held. OnSkipMode sets the static
                // lock so skip keeps going without the button, and this class never clears that
                // lock.
                if (Input.GetButton("LeftButton") || AdventureDataModel.LockSkipButton)
                {
                    advDataModel.OnSkipMode();
                }
                else
                {
                    advDataModel.OnSkipStop();
                }
            }
            else
            {
                advDataModel.OnSkipStop();
            }
        }


        //ウインドウ表示
        public void windowShow()
        {
            // windowShow and windowHide set the window and control bar to one state and the
            // WindowOnButton to the other, so that button is visible exactly while the window is
            // hidden.
            _CanvasWindow.gameObject.SetActive(true);
            _CanvasUi.gameObject.SetActive(true);

            _WindowOnButton.SetActive(false);
        }

        //ウインドウ非表示
        public void windowHide()
        {
            _CanvasWindow.gameObject.SetActive(false);
            _CanvasUi.gameObject.SetActive(false);

            _WindowOnButton.SetActive(true);
        }

        //ウインドウ表示イベント
        public void OnWindowShow()
        {
            // Any stage other than clickWaits ignores the request; the same check guards
            // OnWindowHide and windowShowHide.
            if (AdventureDataControl.stageStatus != AdvStageStatus.clickWaits)
            {
                return;
            }
            windowShow();
        }

        //ウインドウ非表示イベント
        public void OnWindowHide()
        {
            if (AdventureDataControl.stageStatus != AdvStageStatus.clickWaits)
            {
                return;
            }
            windowHide();
        }

        //ウインドウ表示非表示イベント
        public void windowShowHide()
        {
            if (AdventureDataControl.stageStatus != AdvStageStatus.clickWaits)
            {
                return;
            }
            // Whether the window is active picks which button's click to trigger, so the toggle
            // follows the handlers wired to WindowOnButton and WindowOffButton.
            if (!_CanvasWindow.isActiveAndEnabled)
            {
                CoreModalControl.ExecuteEventClick("WindowOnButton");
            }
            else
            {
                CoreModalControl.ExecuteEventClick("CanvasUIHandler/SystemButton/WindowOffButton");
            }
        }

        //文字ボックス透明度調整
        public void SetWindowAlpha(float al)
        {
            _CanvasWindow.SetWindowAlpha(al);
        }

        //待機中にする
        public void OnClickWait(bool b)
        {
            // Puts the bar in Wait mode; b decides whether the window's wait mark shows.
            // OnExecClick passes true.
            _CanvasUi.SetModes(CanvasUIHandler.ModeType.Wait);
            _CanvasWindow.SetMark(b);
        }

        //選択肢待機中にする
        public void onClickSelectWait()
        {
            // The four mode setters each pair a bar mode with a mark state: Wait uses the caller's
            // flag, Select shows the mark, and None and Text hide it.
            _CanvasUi.SetModes(CanvasUIHandler.ModeType.Select);
            _CanvasWindow.SetMark(true);
        }

        //待機中を解除する
        public void NoneWaits()
        {
            _CanvasUi.SetModes(CanvasUIHandler.ModeType.None);
            _CanvasWindow.SetMark(false);
        }

        //ボタン革新状態にする
        public void onClickTextWait()
        {
            _CanvasUi.SetModes(CanvasUIHandler.ModeType.Text);
            _CanvasWindow.SetMark(false);
        }

        //入力関係------------------------------------------------
        public void OnClickButton()
        {
            // OnClickButton, onClick and onClickInput share this check. Mode None, as set by
            // NoneWaits, means no input is expected, so the click is dropped; any other mode
            // advances the story.
            Debug.Log("onClick");

            if (_CanvasUi.mode == CanvasUIHandler.ModeType.None)
            {
                return;
            }
            OnExecClick();
        }


        //入力関係------------------------------------------------
        public void onClick(coreButtonEventData ev)
        {
            Debug.Log("onClick");

            if (_CanvasUi.mode == CanvasUIHandler.ModeType.None)
            {
                return;
            }
            OnExecClick();
        }

        public void onClickInput()
        {
            Debug.Log("onClick");

            if (_CanvasUi.mode == CanvasUIHandler.ModeType.None)
            {
                return;
            }
            OnExecClick();
        }

        //スキップモードに
        public void OnSkipMode()
        {
            // Only sets the static lock that Update reads, so skip begins on the next Update, and
            // only while advMode is Play.
            if (AdventureDataControl.advMode != AdvModeStatus.Play)
            {
                return;
            }
            AdventureDataModel.LockSkipButton = true;
        }

        //オートモードに
        public void OnAutoMode()
        {

            // Ignored outside Play; otherwise the data model starts auto mode.
            if (AdventureDataControl.advMode != AdvModeStatus.Play)
            {
                return;
            }
            advDataModel.OnAutoMode();
        }


        //シーンジャンプ
        public void OnSceneJump()
        {
            if (AdventureDataControl.advMode != AdvModeStatus.Play)
            {
                return;
            }

            // With the quitDialog option on, the jump waits for a Yes in a queued Yes/No dialog,
            // and a No does nothing; with it off, the jump happens at once.
            if (GameDatas.Instance.optoinData.defaultOption.quitDialog)
            {
                dialogcontrol.QueueDialog(
                    "シーンジャンプしますか？",
                    (b) =>
                    {
                        if (b)
                        {
                            advDataModel.OnSceneJump();
                        }
                    },
                    DialogControl.Mode.YesNo
                );
            }
            else
            {
                advDataModel.OnSceneJump();
            }
        }

        public void ShowSceneJump(bool show, string text)
        {
            // Writes the text and the active state only when they differ, so calling this every
            // frame neither reassigns the Text nor calls SetActive again.
            if (text != sceneSkipInfo.text)
            {
                sceneSkipInfo.text = text;
            }
            if (sceneSkipPanel.activeSelf != show)
            {
                sceneSkipPanel.SetActive(show);
            }
        }



        //表示物リセット
        public void SetClear()
        {
            // Hides the fixed effect image, drops its texture and resets its local transform to
            // zero position, unit scale and no rotation, then clears the text window and the
            // choices.
            _CanvasFixEffect.enabled = false;
            _CanvasFixEffect.texture = null;
            _CanvasFixEffect.transform.localPosition = Vector3.zero;
            _CanvasFixEffect.transform.localScale = Vector3.one;
            _CanvasFixEffect.transform.localEulerAngles = Vector3.zero;

            _CanvasWindow.SetClear();

            _CanvasSelect.selectReset();
        }

        public override IEnumerator OnOpen()
        {
            // The first open starts the adventure and unlocks input through OnUnlockInputFirst; an
            // open while IsShow is still true only unlocks input. OnClose clears IsShow, so an
            // open after a close starts the adventure again.
            if (!IsShow)
            {
                IsShow = true;
                advDataControl.StartAvg();
                OnUnlockInputFirst();
            }
            else
            {
                OnUnlockInput();
            }

            yield break;
        }

        public override IEnumerator OnClose()
        {
            IsShow = false;
            yield break;
        }

        public override void OnKeyUpdate()
        {
            // Shortcuts act only when not skipping and only while waiting for a click. The else-if
            // chain lets just the first matching input act in a frame: with RightButton and
            // SaveMode both pressed, only the auto toggle is clicked.
            if (advDataModel.IsSkiping == false)
            {
                if (AdventureDataControl.stageStatus == AdvStageStatus.clickWaits)
                {
                    if (Input.GetButtonDown("RightButton"))
                    {
                        CoreModalControl.ExecuteEventClick("CanvasUIHandler/ControlButton/AutoToggle");
                    }
                    else if (Input.GetButtonDown("HomeMode") || Input.GetAxisRaw("Mouse ScrollWheel") > 0)
                    {
                        CoreModalControl.ExecuteEventClick("CanvasUIHandler/SystemButton/LogButton");
                    }
                    else if (Input.GetButtonDown("SaveMode"))
                    {
                        CoreModalControl.ExecuteEventClick("CanvasUIHandler/SystemButton/SaveButton");
                    }
                    else if (Input.GetButtonDown("LoadMode"))
                    {
                        CoreModalControl.ExecuteEventClick("CanvasUIHandler/SystemButton/LoadButton");
                    }
                    else if (Input.GetButtonDown("QuickSaveMode"))
                    {
                        CoreModalControl.ExecuteEventClick("CanvasUIHandler/SystemButton/QSaveButton");
                    }
                    else if (Input.GetButtonDown("QuickLoadMode"))
                    {
                        CoreModalControl.ExecuteEventClick("CanvasUIHandler/SystemButton/QLoadButton");
                    }
                    else if (Input.GetButtonDown("ConfigMode"))
                    {
                        CoreModalControl.ExecuteEventClick("CanvasUIHandler/SystemButton/OptionButton");
                    }
                    else if (Input.GetKeyDown(KeyCode.Space))
                    {
                        windowShowHide();
                    }
                    else if (Input.GetButtonDown("Task"))
                    {
                        // Unlike the other shortcuts, Task only moves the selection to the save
                        // button and clicks nothing.
                        CoreModalControl.SetfocusActiveSelect("CanvasUIHandler/SystemButton/SaveButton");
                    }
                    else if (Input.GetAxisRaw("Mouse ScrollWheel") < 0)
                    {
                        CoreModalControl.ExecuteEventClick("CanvasUIHandler/SystemButton/PageButton");
                    }
                    else if (Input.GetButtonDown("HelpMode"))
                    {
                        CoreModalControl.ExecuteEventClick("uiInfo_bt_que");
                    }
                }
            }
        }

        public override void OnRightClick()
        {
            // The window toggles on right click only while GetSelect reports the page button as
            // selected.
            if (CoreModalControl.Instance.GetSelect(_PageButton))
            {
                windowShowHide();
            }
        }

        public override void OnClick()
        {
            // A click stops at most one running mode, checked in the order skip, scene jump, auto;
            // if skip and auto are both on, a first click stops skip and a second stops auto.
            if (advDataModel.IsSkiping)
            {
                advDataModel.OnSkipStop();
            }
            else if (advDataModel.IsJumping)
            {
                advDataModel.OnSceneJumpStop();
            }
            else if (advDataModel.IsAuting)
            {
                advDataModel.OnAutoModeStop();
            }
        }

        public void OnExecClick()
        {
            // The wait state and mark are set before OnNext runs, so anything OnNext changes on
            // the bar or window comes after this wait setting.
            OnClickWait(true);
            advDataModel.OnNext();
        }

        public override void OnAddModal()
        {
            CoreModalControl.Instance.activeModal(gameObject);
        }

        public void OnSaveShow(coreButtonEventData ev)
        {
            // Ignored while the log is open. The shared SaveLoad modal is set to Save mode before
            // activation; if no modal by that name is found, nothing opens, though auto mode has
            // already been stopped.
            if (_AdvCanvasLogHandler.IsShow)
            {
                return;
            }
            advDataModel.OnAutoModeStop();
            SaveLoadControl modal = CoreModalControl.Instance.GetModal<SaveLoadControl>("SaveLoad");
            if (modal != null)
            {
                modal.setMode(SaveLoadControl.ModeType.Save);
                if (AdventureDataControl.stageStatus == AdvStageStatus.execViewSelector)
                {
                    CoreModalControl.Instance.activeModal(modal.gameObject, _CanvasSelect.GetSelectedBack());
                }
                else
                {
                    CoreModalControl.Instance.activeModal(modal.gameObject, _PageButton);
                }
            }
        }

        public void OnLoadShow(coreButtonEventData ev)
        {
            if (_AdvCanvasLogHandler.IsShow)
            {
                return;
            }
            advDataModel.OnAutoModeStop();

            SaveLoadControl modal = CoreModalControl.Instance.GetModal<SaveLoadControl>("SaveLoad");
            if (modal != null)
            {
                modal.setMode(SaveLoadControl.ModeType.Load);
                if (AdventureDataControl.stageStatus == AdvStageStatus.execViewSelector)
                {
                    CoreModalControl.Instance.activeModal(modal.gameObject, _CanvasSelect.GetSelectedBack());
                }
                else
                {
                    CoreModalControl.Instance.activeModal(modal.gameObject, _PageButton);
                }
            }
        }

        public void OnQuickSave(coreButtonEventData ev)
        {
            if (_AdvCanvasLogHandler.IsShow)
            {
                return;
            }
            advDataModel.OnAutoModeStop();

            SaveLoadControl modal = CoreModalControl.Instance.GetModal<SaveLoadControl>("SaveLoad");
            if (modal != null)
            {
                // Quick save activates no modal; it passes the same selection back object or page
                // button straight to OnQuickSaveCall.
                if (AdventureDataControl.stageStatus == AdvStageStatus.execViewSelector)
                {
                    modal.OnQuickSaveCall(_CanvasSelect.GetSelectedBack());
                }
                else
                {
                    modal.OnQuickSaveCall(_PageButton);
                }
            }
        }


        public void OnQuickLoad(coreButtonEventData ev)
        {
            if (_AdvCanvasLogHandler.IsShow)
            {
                return;
            }
            advDataModel.OnAutoModeStop();

            SaveLoadControl modal = CoreModalControl.Instance.GetModal<SaveLoadControl>("SaveLoad");
            if (modal != null)
            {
                // OnQuickLoadCall reports whether a load was queued. When it returns false,
                // OnUnlockInput runs here; when it returns true, input is left as it is.
                var queued = false;
                if (AdventureDataControl.stageStatus == AdvStageStatus.execViewSelector)
                {
                    queued = modal.OnQuickLoadCall(_CanvasSelect.GetSelectedBack());
                }
                else
                {
                    queued = modal.OnQuickLoadCall(_PageButton);
                }
                if(queued == false)
                {
                    OnUnlockInput();
                }
            }
        }

        public void OnOptionShow(coreButtonEventData ev)
        {
            if (_AdvCanvasLogHandler.IsShow)
            {
                return;
            }
            advDataModel.OnAutoModeStop();

            // The options modal is activated by the name OptionScene, with no lookup of a
            // component first.
            if (AdventureDataControl.stageStatus == AdvStageStatus.execViewSelector)
            {
                CoreModalControl.Instance.activeModal("OptionScene", _CanvasSelect.GetSelectedBack());
            }
            else
            {
                CoreModalControl.Instance.activeModal("OptionScene", _PageButton);
            }
        }

        public void OnLogShow(coreButtonEventData ev)
        {
            if (_AdvCanvasLogHandler.IsShow)
            {
                return;
            }

            advDataModel.OnAutoModeStop();

            // The log modal is this control's own log object rather than one looked up by name.
            GameObject logObject = _AdvCanvasLogHandler.gameObject;
            if (logObject != null)
            {
                if (AdventureDataControl.stageStatus == AdvStageStatus.execViewSelector)
                {
                    CoreModalControl.Instance.activeModal(logObject, _CanvasSelect.GetSelectedBack());
                }
                else
                {
                    CoreModalControl.Instance.activeModal(logObject, _PageButton);
                }
            }
        }

        public void OnLogShowSelect(coreButtonEventData ev)
        {
            if (_AdvCanvasLogHandler.IsShow)
            {
                return;
            }

            advDataModel.OnAutoModeStop();

            // Same guard and auto stop as OnLogShow, but activeModal gets only the log object,
            // never the selection's back object or the page button.
            CoreModalControl.Instance.activeModal(_AdvCanvasLogHandler.gameObject);
        }

        //ヘルプメニューボタンが押されたら
        public void OnHelpManuScene(coreButtonEventData ev)
        {
            // Only runs when a help image name is set and a HelpScene modal with HelpControl is
            // found; SetData is given the image name before activation.
            if (!string.IsNullOrEmpty(_helpImage))
            {
                HelpControl modal = CoreModalControl.Instance.GetModal<HelpControl>("HelpScene");
                if (modal != null)
                {
                    modal.SetData(_helpImage);
                    CoreModalControl.Instance.activeModal(modal.gameObject);
                }
            }
        }
    }
}
