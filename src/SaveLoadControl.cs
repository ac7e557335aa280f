/*
 * Drives the save/load modal. It turns the selected button on the current page into a save number,
 * confirms the action through queued dialogs, and calls GameDatas to write, read or delete that
 * slot, while SaveLoadView draws the list and holds the screenshot. Slot 0 is the quick-save slot,
 * and buttons 1 to 10 on page p become save numbers p*10+1 to p*10+10. The selected button index
 * is copied into m_isProcessNumber before a dialog is queued, and the dialog callbacks read that
 * copy. The static _enableLoading flag marks a save, load or delete in progress, so OnOpen does
 * not unlock input meanwhile.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using DG.Tweening;
using CoreSystem;
using CoreSystem.RootManagers;

public class SaveLoadControl : ControlBase
{

    public enum ModeType
    {
        Save,
        Load
    };

    /// <summary>
    /// Set only through setMode. It decides whether the exec button saves or loads, and it is
    /// passed on to the view.
    /// </summary>
    ModeType m_mode;
    /// <summary>
    /// Index of the selected button on the page, from 0 to 10, not a save number; -1 means no
    /// button, which OnOpen checks before using it as an index.
    /// </summary>
    int m_targetNumber =1;
    /// <summary>
    /// Copy of the selected index taken when an action starts. The queued dialog callbacks turn
    /// this into a save number, so a later selection that changes m_targetNumber does not change
    /// which slot they act on.
    /// </summary>
    int m_isProcessNumber = -1;
    /// <summary>
    /// Static, so every instance reads the same flag. It is true from a confirmed save, load or
    /// delete until that save or delete finishes.
    /// </summary>
    static private bool _enableLoading = false;

    public bool IsHandOver;
    public bool IsTitle;

    [SerializeField, SetComponent("this")]
    SaveLoadView _ViewBase;

    [SerializeField, SetComponent("Panel/RawImage")]
    RawImage _front;

    [SerializeField, SetComponent("Panel/ButtonPanel/ButtonH")]
    Button m_HomeButtom;

    [SerializeField, SetComponent("Panel/ButtonPanel/ButtonR")]
    Button m_ReturnButtom;

    /// <summary>
    /// JPG bytes of a fixed thumbnail. It is filled only when a hand-over save is opened, and it is
    /// written in place of the view's screenshot.
    /// </summary>
    byte[] m_shot;

    public ModeType mode { get { return m_mode; } }

    public SaveLoadControl()
    {
    }

    GameDatas.SaveLoadAttach[] dataList
    {
        get
        {
            return GameDatas.Instance.savedataList;
        }
    }

    /// <summary>
    /// Maps a page button index to a save number on the current page. On page 3, n = 4 gives 34,
    /// while 0 (quick save) and negatives such as -1 come back unchanged.
    /// </summary>
    public int GetSaveNumber(int n)
    {
        if(n > 0)
        {
            return (GameDatas.Instance.optoinData.currentUserPage *10)+n;
        }
        return n;
    }

    public static bool enableLoading
    {
        get
        {
            return _enableLoading;
        }
    }

    // Use this for initialization
    void Start()
    {
        // Cleared at start because the static flag outlives any single instance.
        _enableLoading = false;
        CoreModalControl.Instance.addModal(gameObject);
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Must run before the panel is shown. It arms the view's screenshot for the next show motion
    /// and gives the view the mode used for titles and button states.
    /// </summary>
    public void setMode(ModeType md)
    {
        m_mode = md;
        _ViewBase.SetSnapEnable(true);
        _ViewBase.SetInit(m_mode);
    }

    public void Show(ModeType md)
    {
        setMode(md);
        CoreModalControl.Instance.activeModal(gameObject);
    }

    /// <summary>
    /// Also runs when the modal is already showing. In that case it only refreshes the list, the
    /// exec/delete buttons and the info panel, and unlocks input unless an operation is in
    /// progress; otherwise it plays the show motion first.
    /// </summary>
    public override IEnumerator OnOpen()
    {
        _ViewBase.DrawUpdate();
        _ViewBase.OnPageMove(GameDatas.Instance.optoinData.currentUserPage);
        _ViewBase.SetExecButtom(GetSaveNumber(m_targetNumber),GetSaveNumber(m_targetNumber));
        _ViewBase.SetInfoPanel(GetSaveNumber(m_targetNumber));
        // On the title screen the home button is disabled, and during a hand-over save the return
        // button is disabled.
        m_HomeButtom.interactable = !IsTitle;
        m_ReturnButtom.interactable = !IsHandOver;

        if (IsShow)
        {
            if (!enableLoading)
            {
                if (m_targetNumber != -1)
                {
                    OnUnlockInputFirst(_ViewBase.pageButtons[m_targetNumber]);
                }
                else
                {
                    OnUnlockInput();
                }
            }
        }
        else
        {
            _enableLoading = false;
            IsShow = true;
            // A hand-over save points the root manager at the start node, gives it a fixed save
            // name, resets the user data and uses a packaged thumbnail instead of a screenshot.
            if (m_mode == ModeType.Save && IsHandOver)
            {
                GameDatas.Instance.rootManagerSave.currentNode.guid = "start";
                GameDatas.Instance.rootManagerSave.currentNode.file = "rootnode";
                GameDatas.Instance.rootManagerSave.SaveName = "引継ぎ用セーブデータ";
                GameDatas.Instance.rootManagerSave.SaveSubName = String.Empty;
                GameDatas.Instance.userData.OnDataReset();
                Texture2D tex = AssetLoad.Resource<Texture2D>("thum_save/thum_handover.png");
                m_shot = tex.EncodeToJPG();
            }
            // Input stays locked until the show motion completes; focus then goes to the selected
            // slot's button.
            yield return StartCoroutine(_ViewBase.OnShowMotion());
            if (m_targetNumber != -1)
            {
                OnUnlockInputFirst(_ViewBase.pageButtons[m_targetNumber]);
            }else{
                OnUnlockInputFirst();
            }
        }
    }

    public void OnCloseWindow(coreButtonEventData e)
    {
        // During a hand-over save this handler leaves the modal in place.
        if (!IsHandOver)
        {
            CoreModalControl.Instance.restorModal();
        }
    }

    public override IEnumerator OnClose()
    {
        // Cleared first, so a later OnOpen takes the full show path again.
        IsShow = false;
        yield return StartCoroutine(_ViewBase.OnHideMotion());
        _ViewBase.SetPanelActive(false);
    }

    void OnCloseEnd()
    {
        _ViewBase.SetPanelActive(false);
    }


    /// <summary>
    /// The selection updates even on a right click or a drag, but the delete dialog opens only for
    /// a left click that is not a drag.
    /// </summary>
    public void OnDeletSaveLoad(coreButtonEventData ev)
    {
        OnSelected(ev);
        m_targetNumber = ev.buttonIndex;
        m_isProcessNumber = m_targetNumber;
        if (!ev.eventData.dragging && ev.eventData.button == PointerEventData.InputButton.Left)
        {
            Debug.Log("OnDeletSaveLoad= " + ev.selectTarget.name + " = " + m_isProcessNumber);
            dialogcontrol.QueueDialog("消去しますか?", b =>
            {
                if (b)
                {
                    _enableLoading = true;
                    dialogcontrol.QueueDialog("消去しています", d =>
                    {
                        // The list entry is nulled as well as the stored data, so DrawUpdate draws
                        // the slot as empty without reloading the list.
                        GameDatas.Instance.deleteSaveUserDatas(GetSaveNumber(m_isProcessNumber));
                        GameDatas.Instance.savedataList[GetSaveNumber(m_isProcessNumber)] = null;
                        _enableLoading = false;
                        _ViewBase.DrawUpdate();
                    }, 0f);
                }
            }, DialogControl.Mode.YesNo);
        }
    }

    public void OnSelected(int n)
    {
        m_targetNumber = n;
        _ViewBase.SetExecButtom(m_targetNumber, GetSaveNumber(m_targetNumber));
        _ViewBase.SetInfoPanel(GetSaveNumber(m_targetNumber));
    }

    public void OnSelected(coreButtonEventData ev)
    {
        m_targetNumber = ev.buttonIndex;
        _ViewBase.SetExecButtom(m_targetNumber, GetSaveNumber(m_targetNumber));
        _ViewBase.SetInfoPanel(GetSaveNumber(m_targetNumber));
    }

    /// <summary>
    /// Save refuses slot 0 and save numbers above 100, and asks to overwrite rather than to save
    /// when the slot already holds data; load ignores an empty slot. For example, page 10, button 1
    /// is save number 101 and is refused.
    /// </summary>
    public void OnSaveLoad(coreButtonEventData ev)
    {
        OnSelected(ev);
        m_isProcessNumber = m_targetNumber;
        Debug.Log("OnSaveLoad= " + m_targetNumber + "/" + m_isProcessNumber);
        switch (m_mode)
        {
            case ModeType.Save:
                // Index 0 is the quick-save slot, which only the quick save writes.
                if (m_isProcessNumber == 0)
                {
                    break;
                }
                if (GetSaveNumber(m_isProcessNumber) > 100)
                {
                    break;
                }
                string message = "保存しますか?";
                if (dataList[GetSaveNumber(m_isProcessNumber)] != null)
                {
                    message = "上書きしますか?";
                }
                dialogcontrol.QueueDialog(message, b =>
                {
                    if (b)
                    {
                        _enableLoading = true;
                        dialogcontrol.QueueDialog("セーブしています", userSaveExecCallback, 0f);
                    }
                }, DialogControl.Mode.YesNo);
                break;

            case ModeType.Load:
                if (dataList[GetSaveNumber(m_isProcessNumber)] == null)
                {
                    return;
                }

                dialogcontrol.QueueDialog("読み込みますか?", b =>
                {
                    if (b)
                    {
                        _enableLoading = true;
                        _front.gameObject.SetActive(true);
                        _front.color = Color.clear;
                        // The front image fades from clear to opaque over 0.3 seconds, and the
                        // load starts only when the fade completes.
                        _front.DOFade(1.0f, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
                        {
                            userLoadExecCallback(true);
                        });

                    }
                }, DialogControl.Mode.YesNo);
                break;
        }
    }

    /// <summary>
    /// Runs the same checks and actions as OnSaveLoad on the already selected slot, but with no
    /// confirmation, no new selection and without setting _enableLoading.
    /// </summary>
    public void OnSaveLoadSkip(coreButtonEventData ev)
    {
        m_isProcessNumber = m_targetNumber;
        Debug.Log("OnSaveLoad= " + m_targetNumber + "/" + m_isProcessNumber);
        switch (m_mode)
        {
            case ModeType.Save:
                if (m_isProcessNumber == 0)
                {
                    break;
                }
                // Save numbers above 100 are refused, as in OnSaveLoad.
                if (GetSaveNumber(m_isProcessNumber) > 100)
                {
                    break;
                }

                dialogcontrol.QueueDialog("セーブしています", userSaveExecCallback, 0f);
                break;

            case ModeType.Load:
                if (dataList[GetSaveNumber(m_isProcessNumber)] == null)
                {
                    return;
                }

                _front.gameObject.SetActive(true);
                _front.color = Color.clear;
                _front.DOFade(1.0f, 0.3f).SetEase(Ease.Linear).OnComplete(() =>
                {
                    userLoadExecCallback(true);
                });
                break;
        }
    }

    /// <summary>
    /// The bool from the dialog is ignored; this loads the save number of the slot captured in
    /// m_isProcessNumber.
    /// </summary>
    public void userLoadExecCallback(bool b)
    {
        GameDatas.Instance.loadProcess(GetSaveNumber(m_isProcessNumber));
    }

    /// <summary>
    /// Runs from the progress dialog. It clears the in-progress flag, writes the slot with either
    /// the hand-over thumbnail bytes or the view's screenshot, records the slot, then saves the
    /// system data.
    /// </summary>
    public void userSaveExecCallback(bool b)
    {
        _enableLoading = false;
        if (IsHandOver)
        {
            GameDatas.Instance.saveUserDatas(GetSaveNumber(m_isProcessNumber), m_shot);
        }
        else
        {
            GameDatas.Instance.saveUserDatas(GetSaveNumber(m_isProcessNumber), _ViewBase.shot);
        }
        GameDatas.Instance.saveloadUserCheckAdd(GetSaveNumber(m_isProcessNumber));
        GameDatas.Instance.SaveSystemDatas();
    }


    public void OnQuickSaveCall()
    {
        StartCoroutine(OnQuickSaveShow(true,null));
    }

    public void OnQuickSaveCall(GameObject obj)
    {
        StartCoroutine(OnQuickSaveShow(true, obj));
    }

    /// <summary>
    /// The screenshot is taken before any of its dialogs is queued, so they are not in the image.
    /// </summary>
    IEnumerator OnQuickSaveShow(bool snap,GameObject obj)
    {
        if (snap)
        {
            yield return StartCoroutine(_ViewBase.snapScreen());
        }
        // The quickSaveDialog option chooses between a Yes/No confirmation and saving at once; obj
        // is passed on to the confirmation dialog.
        if (GameDatas.Instance.optoinData.defaultOption.quickSaveDialog)
        {
            dialogcontrol.QueueDialog("クイックセーブしますか?", b =>
            {
                if (b)
                {
                    dialogcontrol.QueueDialog("セーブしています", OnQuickSaveShowCallbackExec, 0f);
                }
            }, DialogControl.Mode.YesNo, obj);
        }
        else
        {
            dialogcontrol.QueueDialog("セーブしています", OnQuickSaveShowCallbackExec, 0f);
        }
    }

    /// <summary>
    /// Quick save always writes save number 0 with the view's last screenshot.
    /// </summary>
    public void OnQuickSaveShowCallbackExec(bool b)
    {
        GameDatas.Instance.saveUserDatas(0, _ViewBase.shot);
        GameDatas.Instance.saveloadUserCheckAdd(0);
        GameDatas.Instance.SaveSystemDatas();
    }

    public void OnQuickLoad(coreButtonEventData ev)
    {
        OnQuickLoadCall();
    }

    public bool OnQuickLoadCall()
    {
        return OnQuickLoadCall(null);
    }

    /// <summary>
    /// Returns false only when the quick-save slot is empty. True means a dialog was queued, even
    /// if the user later declines.
    /// </summary>
    public bool OnQuickLoadCall(GameObject obj)
    {
        if (dataList[0] == null)
        {
            return false;
        }
        if (GameDatas.Instance.optoinData.defaultOption.quickLoadDialog)
        {
            dialogcontrol.QueueDialog("クイックロードしますか?", b =>
            {
                if (b)
                {
                    dialogcontrol.QueueDialog("クイックロードしています", OnQuickLoadCallback, 0f);
                }
            }, DialogControl.Mode.YesNo, obj);
        }
        else
        {
            dialogcontrol.QueueDialog("クイックロードしています", OnQuickLoadCallback, 0f);
        }
        return true;
    }
    /// <summary>
    /// Waits for the end of the frame before loading slot 0.
    /// </summary>
    public IEnumerator OnQuickLoadCallback()
    {
        yield return new WaitForEndOfFrame();
        GameDatas.Instance.loadProcess(0);
    }
    /// <summary>
    /// Loads slot 0 only when the dialog passes true.
    /// </summary>
    public void OnQuickLoadCallback(bool b)
    {
        if (b)
        {
            GameDatas.Instance.loadProcess(0);
        }
    }

    /// <summary>
    /// Wraps an out-of-range page: -1 becomes 10 and 11 becomes 0, so pages run from 0 to 10.
    /// </summary>
    public void OnPageMove(int n)
    {
        if (n < 0)
        {
            n = 10;
        }
        if (n > 10)
        {
            n = 0;
        }
        GameDatas.Instance.optoinData.currentUserPage = n;
        _ViewBase.OnPageMove(GameDatas.Instance.optoinData.currentUserPage);
        // The selected button index stays the same across pages, so the exec button and info panel
        // are refreshed for the same position on the new page.
        _ViewBase.SetExecButtom(GetSaveNumber(m_targetNumber),GetSaveNumber(m_targetNumber));
        _ViewBase.SetInfoPanel(GetSaveNumber(m_targetNumber));
    }

    public void OnPageMoveCount(int n)
    {
        // Moves relative to the current page. From page 0, a step of -1 gives -1, which wraps to
        // page 10.
        n = GameDatas.Instance.optoinData.currentUserPage + n;
        if (n <0 )
        {
            n = 10;
        }
        if(n > 10)
        {
            n = 0;
        }
        OnPageMove(n);
    }

    public void OnTitleGobback()
    {
        dialogcontrol.QueueDialog("タイトルに戻りますか?,保存されてないデータは破棄されます", b =>
        {
            if (b)
            {
                RootManager.Instance.GoToTitle();
            }
        }, DialogControl.Mode.YesNo);
    }

    public void onQuit()
    {
        Application.Quit();
    }

    /// <summary>
    /// Turns input buttons into clicks on named panel objects. Because this is an else-if chain,
    /// only the first pressed button acts in a frame, and the scroll wheel is read only when none
    /// was pressed. Cancel, SaveMode and LoadMode all click the return button.
    /// </summary>
    public override void OnKeyUpdate()
    {
        if (Input.GetButtonDown("PageSubmit"))
        {
            CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonExec");
        }
        else if (Input.GetButtonDown("ResetMode"))
        {
            CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonDel");
        }
        else if (Input.GetButtonDown("Cancel"))
        {
            CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonR");
        }
        else if (Input.GetButtonDown("SaveMode"))
        {
            CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonR");
        }
        else if (Input.GetButtonDown("LoadMode"))
        {
            CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonR");
        }
        else
        {
            if (Input.GetAxisRaw("Mouse ScrollWheel") > 0f) // forward
            {
                CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/Tab/<<-");
            }
            else if (Input.GetAxisRaw("Mouse ScrollWheel") < 0f) // back
            {
                CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/Tab/->>");
            }
        }
    }

    /// <summary>
    /// A right click also acts as the return button.
    /// </summary>
    public override void OnRightClick()
    {
        CoreModalControl.ExecuteEventClick("Panel/ButtonPanel/ButtonR");
    }
    public override void OnClick()
    {
    }

    public override void OnAddModal()
    {
        m_targetNumber = GameDatas.Instance.optoinData.GetSaveTarget(10);
    }
    /// <summary>
    /// Moves the view's page directly, without the exec-button and info-panel refresh that
    /// OnPageMove(int) does.
    /// </summary>
    public void OnPageMove(coreButtonEventData ev)
    {
        _ViewBase.OnPageMove(ev.buttonIndex);
    }
}
