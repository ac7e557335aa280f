/*
 * Queues modal dialogs and shows them one at a time. The QueueDialog overloads store a
 * DialogQueueData and set isDialog. Once CoreModalControl reports standby and nothing is shown,
 * LateUpdate dequeues one request, and ShowDialog picks the buttons and text for its Mode, wires
 * its callback into the shared event and activates the modal. When the modal opens, OnOpen focuses
 * a button, or for Info answers and hides by itself. A button press goes through onButtonEvent to
 * the callback and Hide, and OnClose then resets the state so the next request can be shown.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;


[Serializable]
public class UnityEventDialog : UnityEvent<bool>
{
}
public class DialogControl : ControlBase
{
    /// <summary>
    /// Each value keeps its stated number.
    /// </summary>
    public enum Mode
    {
        YesNo = 0,
        Check = 1,
        Quit = 2,
        Info = 3,
        Yes = 4,
    }
    /// <summary>
    /// One pending request. time is read only for Info dialogs, as the seconds to stay open after
    /// answering, and back is passed to CoreModalControl when the dialog is activated.
    /// </summary>
    public class DialogQueueData
    {
        public string text;
        public UnityAction<bool> callback;
        public Mode mode;
        public float time;
        public GameObject back;
        public DialogQueueData(string text, UnityAction<bool> callback, Mode mode, float time, GameObject back)
        {
            this.text = text;
            this.callback = callback;
            this.mode = mode;
            this.time = time;
            this.back = back;
        }
    }
    /// <summary>
    /// ShowDialog replaces every listener with the current request's callback, and OnClose removes
    /// them all.
    /// </summary>
    public UnityEventDialog callback = new UnityEventDialog();
    private Queue<DialogQueueData> DialogQueue = new Queue<DialogQueueData>();

    [SerializeField]
    [SetComponent("Panel")]
    GameObject m_Panel;
    [SerializeField]
    [SetComponent("Back")]
    GameObject m_Back;

    [SerializeField]
    [SetComponent("Back/Panel/Text")]
    Text m_Text;
    [SerializeField]
    [SetComponent("Back/Panel/Text2")]
    Text m_Text2;

    [SerializeField]
    [SetComponent("Back/Panel/yesButton")]
    Button m_yesButton;
    [SerializeField]
    [SetComponent("Back/Panel/noButton")]
    Button m_noButton;
    [SerializeField]
    [SetComponent("Back/Panel/okButton")]
    Button m_okButton;

    /// <summary>
    /// The request on screen. OnClose sets it to null, so setFoucs, ShowEnd and onButtonEvent rely
    /// on a dialog being open.
    /// </summary>
    public DialogQueueData execQueue;
    /// <summary>
    /// Each ShowDialog resets this to false; it becomes true only when the quit dialog is
    /// confirmed.
    /// </summary>
    public static bool Quiting = false;
    /// <summary>
    /// Static, so it is shared by all instances. It is true from the first enqueue until OnClose
    /// finds the queue empty.
    /// </summary>
    public static bool isDialog = false;

    /// <summary>
    /// Starts hidden with the panel and backdrop centred, so the first queued request is shown
    /// through LateUpdate.
    /// </summary>
    void Awake()
    {
        m_Back.SetActive(false);
        m_Panel.SetActive(false);
        m_Panel.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        m_Back.GetComponent<RectTransform>().anchoredPosition = Vector2.zero;
        IsShow = false;
        isDialog = false;
    }

    public override void OnAddModal()
    {
    }
    void OnDestroy()
    {
    
    }

    // Use this for initialization
    void Start()
    {
        // Registers with the modal controller, whose standby state, activeModal and restorModal
        // then decide when this dialog opens and closes.
        CoreModalControl.Instance.addModal(this.gameObject);
    }

    public bool CheckDialog()
    {
        return DialogQueue.Count > 0 || IsShow;
    }

    /// <summary>
    /// When show is false, no dialog is shown. The callback is answered true at once, and cb is
    /// reopened.
    /// </summary>
    public void QueueDialogSwitch(string text, UnityAction<bool> onAnswer, Mode mode, bool show,ControlBase cb)
    {
        if (show)
        {
            isDialog = true;
            // Same as QueueDialog without a backdrop; the answer comes later from a button.
            DialogQueue.Enqueue(new DialogQueueData(text, onAnswer, mode, 0f,null));
            Debug.Log("QueueDialog( " + IsShow + "," + text + "," + onAnswer + "," + mode + " )= " + DialogQueue.Count);
        }
        else
        {
            onAnswer(true);
            if(cb != null)
            {
                // Runs cb's OnOpen as a coroutine on cb itself.
                cb.StartCoroutine(cb.OnOpen());
            }
        }

    }

    public void QueueDialog(string text, UnityAction<bool> onAnswer, Mode mode)
    {
        isDialog = true;
        DialogQueue.Enqueue(new DialogQueueData(text, onAnswer, mode, 0f,null));
        Debug.Log("QueueDialog( " + IsShow + "," + text + "," + onAnswer + "," + mode + " )= " + DialogQueue.Count);
    }

    public void QueueDialog(string text, UnityAction<bool> onAnswer, Mode mode,GameObject back)
                {
                    isDialog = true;
                    DialogQueue.Enqueue(new DialogQueueData(text, onAnswer, mode, 0f, back));
                    Debug.Log("QueueDialog( " + IsShow + "," + text + "," + onAnswer + "," + mode + " )= " + DialogQueue.Count);
                }

                /// <summary>
                /// Always creates an Info dialog. A time of 0 closes it right after the callback,
                /// and a positive time keeps it open that many more seconds.
                /// </summary>
                public void QueueDialog(string text, UnityAction<bool> onAnswer, float time)
    {
        isDialog = true;
        DialogQueue.Enqueue(new DialogQueueData(text, onAnswer, Mode.Info, time,null));
        Debug.Log("QueueDialog( " + IsShow + "," + text + "," + onAnswer + "," + time + " )= " + DialogQueue.Count);
    }


    public void QueueDialog(string text, UnityAction<bool> onAnswer, float time, GameObject back)
    {
        isDialog = true;
        DialogQueue.Enqueue(new DialogQueueData(text, onAnswer, Mode.Info, time, back));
        Debug.Log("QueueDialog( " + IsShow + "," + text + "," + onAnswer + "," + time + " )= " + DialogQueue.Count);
    }

    public void ShowDialog(string text, UnityAction<bool> onAnswer, Mode mode)
    {
        // Shows at once, without the queue or the standby check in LateUpdate.
        ShowDialog(new DialogQueueData(text, onAnswer, mode, 0f,null));
    }
    public void ShowDialog(DialogQueueData request)
    {
        m_Panel.SetActive(true);
        execQueue = request;
        IsShow = true;

        m_yesButton.image.overrideSprite = null;
        m_noButton.image.overrideSprite = null;
        m_okButton.image.overrideSprite = null;

        Quiting = false;
        switch (execQueue.mode)
        {
            // Shows both buttons, but onButtonEvent reports only a yes press.
            case Mode.Yes:
                m_yesButton.gameObject.SetActive(true);
                m_noButton.gameObject.SetActive(true);
                m_okButton.gameObject.SetActive(false);
                showTextSetter(execQueue.text);
                break;
            case Mode.YesNo:
                m_yesButton.gameObject.SetActive(true);
                m_noButton.gameObject.SetActive(true);
                m_okButton.gameObject.SetActive(false);
                showTextSetter(execQueue.text);
                break;
            case Mode.Check:
                m_yesButton.gameObject.SetActive(false);
                m_noButton.gameObject.SetActive(false);
                m_okButton.gameObject.SetActive(true);
                showTextSetter(execQueue.text);
                break;
            case Mode.Info:
                m_yesButton.gameObject.SetActive(false);
                m_noButton.gameObject.SetActive(false);
                m_okButton.gameObject.SetActive(false);
                showTextSetter(execQueue.text);
                break;
            case Mode.Quit:
                m_yesButton.gameObject.SetActive(true);
                m_noButton.gameObject.SetActive(true);
                m_okButton.gameObject.SetActive(false);
                // The quit dialog ignores the request's text and callback: it writes fixed text
                // and answers through onEndExec.
                execQueue.callback = onEndExec;
                m_Text.text = "ゲームを終了しますか？";
                m_Text2.text = "保存されてないデータは破棄されます";
                break;
        }
        callback.RemoveAllListeners();
        if (execQueue.callback != null)
        {
            callback.AddListener(execQueue.callback);
        }
        Debug.Log("showDialog( " + execQueue.text + "," + execQueue.callback + "," + execQueue.mode + " )");
        CoreModalControl.Instance.activeModal(this.gameObject,execQueue.back);
    }
    /// <summary>
    /// Focuses No for YesNo and Quit, Yes for Yes and OK for Check. Info passes null to SetLock.
    /// </summary>
    void setFoucs()
    {
        GameObject button = null;
        switch (execQueue.mode)
        {
            case Mode.Yes:
                button = m_yesButton.gameObject;
                break;
            case Mode.YesNo:
                button = m_noButton.gameObject;
                break;
            case Mode.Check:
                button = m_okButton.gameObject;
                break;
            case Mode.Info:
                break;
            case Mode.Quit:
                button = m_noButton.gameObject;
                break;
        }
        CoreModalControl.Instance.SetLock(true, button);
    }
    public void Show()
    {
        CoreModalControl.Instance.activeModal(this.gameObject);
    }
    protected void ShowEnd()
    {
        if (execQueue.mode == Mode.Info)
        {
            StartCoroutine(infoCallback());
        }
    }
    /// <summary>
    /// Waits one frame, answers true, optionally waits time seconds, then hides. For example, time
    /// 2 keeps the message up two seconds after the callback has run.
    /// </summary>
    private IEnumerator infoCallback()
    {
        yield return null;
        callback.Invoke(true);
        if (execQueue.time > 0)
        {
            yield return new WaitForSecondsSkip(execQueue.time);
        }
        Hide();
        yield return null;
    }
    public void Hide()
    {
        // Tells the controller whether another request is waiting.
        CoreModalControl.Instance.restorModal(this.gameObject, DialogQueue.Count > 0);
    }
    public void testshow()
    {
        ShowDialog(string.Empty, null, Mode.Quit);
    }
    /// <summary>
    /// Does nothing while a dialog is shown. Otherwise it queues the quit dialog, whose null
    /// callback ShowDialog replaces with onEndExec.
    /// </summary>
    public void quitDialog()
    {
        if (!IsShow)
        {
            QueueDialog(string.Empty, null, Mode.Quit);
        }
    }

    /// <summary>
    /// The first comma-separated part becomes the heading. Each later part becomes a line of
    /// m_Text2, with trailing ';' removed and inner ';' turned into breaks. For example, "A,b;c;,d"
    /// gives heading "A" and body "b\nc\nd\n". Text without a comma empties m_Text2.
    /// </summary>
    void showTextSetter(string txt)
    {
        string[] parts = txt.Split(',');
        m_Text.text = parts[0];
        string lines = string.Empty;
        for (int i = 1; i < parts.Length; i++)
        {
            lines = lines + ((parts[i].TrimEnd(';')).Replace(';', '\n')) + '\n';
        }
        m_Text2.text = lines;
    }


    /// <summary>
    /// true quits the application; false only clears Quiting.
    /// </summary>
    public void onEndExec(bool b)
    {
        if(b)
        {
            Quiting = true;
            Application.Quit();
        }
        else
        {
            Quiting = false;
        }
    }

    /// <summary>
    /// In Yes mode a no press closes the dialog without any callback. Every other mode passes the
    /// pressed value. Hide runs in both cases.
    /// </summary>
    public void onButtonEvent(bool b)
    {
        switch (execQueue.mode)
        {
            case Mode.Yes:
                if (b)
                {
                    callback.Invoke(true);
                }
                break;
            default:
                callback.Invoke(b);
                break;
        }

        Hide();
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Keeps the backdrop active while requests wait and the controller is on standby, and starts
    /// the next request only when none is shown. With an empty queue, the backdrop is hidden once
    /// the dialog has closed.
    /// </summary>
    void LateUpdate()
    {
        if (DialogQueue.Count > 0 && CoreModalControl.Instance.IsStandby)
        {
            if (m_Back.activeSelf == false)
            {
                m_Back.SetActive(true);
            }
            if (!IsShow)
            {
                IsShow = true;
                DialogQueueData request = DialogQueue.Dequeue();
                ShowDialog(request);
            }
        }
        else
        {
            if (!IsShow && m_Back.activeSelf == true)
            {
                m_Back.SetActive(false);
            }
        }
    }


    void FixedUpdate()
    {
    }

    /// <summary>
    /// Runs when the modal opens. For Info it waits for infoCallback, which answers and hides,
    /// before focusing.
    /// </summary>
    public override IEnumerator OnOpen()
    {
        IsShow = true;
        GetComponent<CanvasGroup>().alpha = 1f;
        if (execQueue.mode == Mode.Info)
        {
            yield return StartCoroutine(infoCallback());
        }
        setFoucs();
    }

    IEnumerator ShowMotionNone()
    {
        IsShow = true;
        m_Panel.GetComponent<RectTransform>().localScale = new Vector3(1f, 1f, 1f);
        m_Back.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        GetComponent<CanvasGroup>().alpha = 1f;
        yield return null;
        setFoucs();
        if (execQueue.mode == Mode.Info)
        {
            yield return StartCoroutine(infoCallback());
        }
    }

    IEnumerator ShowMotion()
    {
        IsShow = true;
        // Grows the panel from 0.8 by 0.5 scale to full size while fading in over 0.1 seconds. It
        // then waits 0.2 seconds before the Info handling and the focus.
        m_Panel.GetComponent<RectTransform>().localScale = new Vector3(0.8f, 0.5f, 1.0f);
        m_Back.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
        GetComponent<CanvasGroup>().alpha = 0f;
        DG.Tweening.Sequence seq = DG.Tweening.DOTween.Sequence();
        seq.Append(m_Panel.GetComponent<RectTransform>().DOScale(1f, 0.1f).SetEase(DG.Tweening.Ease.OutCubic));
        seq.Join(GetComponent<CanvasGroup>().DOFade(1f, 0.1f).SetEase(DG.Tweening.Ease.Linear));
        yield return new WaitForSecondsSkip(0.2f);
        if (execQueue.mode == Mode.Info)
        {
            yield return StartCoroutine(infoCallback());
        }
        setFoucs();
    }

    /// <summary>
    /// Clears the listeners and the current request and hides the panel. isDialog is cleared only
    /// when nothing more is queued, and IsShow false lets LateUpdate show the next request.
    /// </summary>
    public override IEnumerator OnClose()
    {
        callback.RemoveAllListeners();
        execQueue = null;
        m_Panel.SetActive(false);
        if (DialogQueue.Count == 0)
        {
            isDialog = false;
        }
        IsShow = false;
        yield break;
    }
    public override void OnKeyUpdate()
    {
    }

    public override void OnRightClick()
    {
        // Sends a click to both No and OK. A Button ignores clicks while its object is inactive,
        // so only the one shown for the mode answers.
        ExecuteEvents.Execute(m_noButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
        ExecuteEvents.Execute(m_okButton.gameObject, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
    }
    public override void OnClick()
    {
    }
}
