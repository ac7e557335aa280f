/*
 * Draws the save/load panel: eleven slot buttons, the exec and delete buttons, the info panel, the
 * page tabs and a running play time. Button 0 is the quick-save slot and buttons 1 to 10 show the
 * current page. SaveLoadControl sets the mode with SetInit, drives OnShowMotion and OnHideMotion,
 * and calls DrawUpdate, SetExecButtom and SetInfoPanel after each change. When enabled, the show
 * motion captures a 320x180 screenshot before the panel appears, and the control reads it through
 * shot when saving.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using DG.Tweening;
using CoreSystem;
using CoreSystem.RootManagers;

public class SaveLoadView : ViewBase
{
    [SerializeField, SetComponent("this")]
    SaveLoadControl m_saveLoadControl;

    [SerializeField]
    SaveloadInfoHandler m_saveloadInfoHandler;

    /// <summary>
    /// Set by the control before showing. When true, the show motion takes a new screenshot first.
    /// </summary>
    bool m_snapEnable;

    /// <summary>
    /// Eleven slot buttons: index 0 is the quick-save slot, and 1 to 10 are the slots of the
    /// current page.
    /// </summary>
    [SerializeField, SetComponent("Panel/ListPanel/saveload_{0}", 11)]
    GameObject[] m_pageButtons;
    [SerializeField, SetComponent("Panel")]
    GameObject m_Panel;

    [SerializeField, SetComponent("Panel/ButtonPanel/NowPlayTimes")]
    Text m_playTimeText;

    [SerializeField, SetComponent("Panel/ButtonPanel/TitleText")]
    Text m_titleText;


    [SerializeField, SetComponent("Panel/ButtonPanel/Tab/ButtonP{0}", 11)]
    coreButtonExpander[] _ButtonP;

    [SerializeField, SetComponent("Panel/ButtonPanel/ButtonExec")]
    GameObject m_ExecButtom;

    [SerializeField, SetComponent("Panel/ButtonPanel/ButtonDel")]
    GameObject m_DelButtom;

    /// <summary>
    /// The last screenshot. It is replaced each time snapScreen runs and is read by the control for
    /// normal and quick saves.
    /// </summary>
    Texture2D m_shot;
    //保存するモード
    SaveLoadControl.ModeType m_mode;
    [SerializeField, SetComponent("Panel/ListPanel/selectedAw")]
    GameObject m_selectedAw;

    GameDatas.SaveLoadAttach[] dataList
    {
        get
        {
            return GameDatas.Instance.savedataList;
        }
    }

    public GameObject[] pageButtons
    {
        get
        {
            return m_pageButtons;
        }
    }

    public Texture2D shot { get { return m_shot; } }

    //--------------------------------------------------------------------

    public override void ResetControlComponents()
    {
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
    }

    // Use this for initialization
    void Awake()
    {
        // The panel starts hidden; ShowMotion activates it.
        IsShow = false;
        m_Panel.SetActive(false);
    }

    void Start()
    {
    }


    // Update is called once per frame
    void Update()
    {
        // Nothing to update while the panel is hidden.
        if (!m_Panel.gameObject.activeSelf)
        {
            return;
        }
        // Play time in ticks is the time since the session start plus the play time stored before
        // it. Hours include whole days, so 1 day and 2 hours shows as 26:mm:ss.
        long t = DateTime.Now.Ticks - GameDatas.Instance.startPlayTimes.Ticks + GameDatas.Instance.gamePlayTimes;
        TimeSpan ts = new TimeSpan(t);
        m_playTimeText.text = string.Format("プレイ時間 {0}:{1:00}:{2:00}", ts.Days * 24 + ts.Hours,ts.Minutes,ts.Seconds);
    }

    /// <summary>
    /// slot is the button index and decides the rules, while saveNumber picks the data. Slot 0
    /// never enables exec in Save mode, Load needs data in the slot, and delete is enabled whenever
    /// the slot holds data. For example, in Save mode, slot 3 on an empty slot enables exec but not
    /// delete.
    /// </summary>
    public void SetExecButtom(int slot,int saveNumber)
    {
        bool execButt = false;
        bool delB = false;

        if (slot == 0)
        {
            if (m_mode == SaveLoadControl.ModeType.Load)
            {
                if (dataList[saveNumber] != null)
                {
                    execButt = true;
                }
            }
        }
        else
        {
            if (m_mode == SaveLoadControl.ModeType.Load)
            {
                if (dataList[saveNumber] != null)
                {
                    execButt = true;
                }
            }
            else
            {
                if (m_mode == SaveLoadControl.ModeType.Save)
                {
                    execButt = true;
                }

            }
        }

        if (dataList[saveNumber] != null)
        {
            delB = true;
        }

        if (m_ExecButtom != null)
        {
            m_ExecButtom.GetComponent<Button>().interactable = execButt;
            // raycastTarget follows interactable, so a disabled button's image is also left out of
            // pointer raycasts.
            m_ExecButtom.GetComponent<Image>().raycastTarget = execButt;
        }
        if (m_DelButtom != null)
        {
            m_DelButtom.GetComponent<Button>().interactable = delB;
            m_DelButtom.GetComponent<Image>().raycastTarget = delB;
        }
    }
    public void SetInfoPanel(int n)
    {
        // -1 means no selection, and draws an empty panel for index 0.
        if (n == -1)
        {
            m_saveloadInfoHandler.DataDraw(0, null, false);
        }
        else
        {
            m_saveloadInfoHandler.DataDraw(n, dataList[n], false);
        }
    }

    public void SetPanelActive(bool b)
    {
        m_Panel.SetActive(b);
    }

    public void SetSnapEnable(bool b)
    {
        m_snapEnable = b;
    }
    public void SnapScreenCall()
    {
        StartCoroutine(snapScreen());
    }
    /// <summary>
    /// Redraws the list and blanks the info panel, then sets the title and exec text from the mode.
    /// It sets vertical navigation over the slot buttons, passing buttons 10 and 0 as well, and
    /// finally plays ShowMotion.
    /// </summary>
    public IEnumerator OnShowMotion()
    {
        DrawUpdate();
        m_saveloadInfoHandler.DataDraw(0, null, false);

        Text t = m_ExecButtom.transform.Find("Text").GetComponent<Text>();
        switch (m_mode)
        {
            case SaveLoadControl.ModeType.Save:
                if (m_saveLoadControl.IsHandOver)
                {
                    m_titleText.text = "引継ぎ用セーブ";
                }
                else
                {
                    m_titleText.text = "セーブ";
                }
                if (t != null)
                {
                    t.text = "セーブ";
                }
                NavigationSetters.VerticalSetter(NavigationSetters.ToSelectable(m_pageButtons), NavigationSetters.ToSelectable(m_pageButtons[10]), NavigationSetters.ToSelectable(m_pageButtons[0]));
                break;

            case SaveLoadControl.ModeType.Load:
                m_titleText.text = "ロード";
                if (t != null)
                {
                    t.text = "ロード";
                }
                NavigationSetters.VerticalSetter(NavigationSetters.ToSelectable(m_pageButtons), NavigationSetters.ToSelectable(m_pageButtons[10]), NavigationSetters.ToSelectable(m_pageButtons[0]));
                break;
        }
        yield return StartCoroutine(ShowMotion());
    }

    IEnumerator ShowMotion()
    {
        IsShow = true;
        // The screenshot is taken while the panel is still inactive, so the panel is not in the
        // image.
        if (m_snapEnable)
        {
            yield return StartCoroutine(snapScreen());
        }
        m_Panel.SetActive(true);
        RectTransform panelTransform = m_Panel.GetComponent<RectTransform>();
        panelTransform.anchoredPosition = Vector2.zero;
        // The panel starts at 1.05 scale and fully transparent, then shrinks to 1 over 0.4 s while
        // fading in over 0.2 s. The wait matches the longer tween.
        panelTransform.localScale = new Vector2(1.05f, 1.05f);
        canvasGroup.alpha = 0.0f;
        panelTransform.DOScale(1, 0.4f).SetEase(Ease.OutCubic);
        canvasGroup.DOFade(1, 0.2f).SetEase(Ease.Linear);
        yield return new WaitForSecondsSkip(0.4f);
        // Only the tab for the current page shows as active.
        for (int i = 0; i < 11; i++)
        {
            _ButtonP[i].SetActiveCheck(GameDatas.Instance.optoinData.currentUserPage == i);
        }
        DrawUpdate();
    }

    public IEnumerator OnHideMotion()
    {
        yield return StartCoroutine(HideMotion());
    }

    IEnumerator HideMotion()
    {
        //二重表示防止
        IsShow = false;
        RectTransform panelTransform = m_Panel.GetComponent<RectTransform>();
        panelTransform.anchoredPosition = new Vector2(0, 0);
        panelTransform.localScale = Vector3.one;
        panelTransform.DOScale(new Vector2(1.05f, 1.05f), 0.2f).SetEase(Ease.InCubic);
        canvasGroup.DOFade(0, 0.2f).SetEase(Ease.Linear);
        // Waits 0.3 s, past the 0.2 s tweens, before moving the panel to x = -1280 and
        // deactivating it.
        yield return new WaitForSecondsSkip(0.3f);
        panelTransform.anchoredPosition = new Vector2(-1280, 0);
        m_Panel.SetActive(false);
    }

    IEnumerator SaveSystemDatas()
    {
        GameDatas.Instance.SaveSystemDatas();
        yield break;
    }


    /// <summary>
    /// Stores the page in the option data, marks its tab and redraws the slots. n is not
    /// range-checked here; the control's callers wrap it first.
    /// </summary>
    public void OnPageMove(int  n)
    {
        GameDatas.Instance.optoinData.currentUserPage = n;

        for (int i = 0; i < 11; i++)
        {
            _ButtonP[i].SetActiveCheck((n == i) ? true : false);
        }
        DrawUpdate();

    }

    public IEnumerator snapScreen()
    {
        // ReadPixels needs the finished frame, hence the wait for the end of frame.
        yield return new WaitForEndOfFrame();
        Debug.Log(string.Format("Screen= {0}x{1}", Screen.width, Screen.height));
        m_shot = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
        m_shot.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0, false);
        // Scales to 320x180, the rect the slot buttons use for thumbnails.
        TextureScale.Point(m_shot, 320, 180);
        Debug.Log(string.Format("m_shot= {0}x{1}", m_shot.width, m_shot.height));
        Debug.Log("set snapImage=" + m_shot);
    }

    public void SetInit(SaveLoadControl.ModeType mode)
    {
        m_mode = mode;
    }

    public override void SetInitialize(object obj)
    {
    }
    /// <summary>
    /// Button 0 always shows save number 0, and button i shows save number page*10+i, so page 2
    /// fills 21 to 30. Only the slot whose number equals newUserNo is marked new.
    /// </summary>
    public override void DrawUpdate()
    {
        SaveloadButtonHandler sah = m_pageButtons[0].GetComponent<SaveloadButtonHandler>();
        if (dataList[0] != null)
        {
            sah.DataDraw(0,dataList[0] , false,m_mode);
        }
        else
        {
            sah.DataDraw(0, null, false, m_mode);
        }
        for (int i = 1; i < 11; i++)
        {
            int n = GameDatas.Instance.optoinData.currentUserPage * 10 + i;
            sah = m_pageButtons[i].GetComponent<SaveloadButtonHandler>();
            if (dataList[n] != null)
            {
                sah.DataDraw(n, dataList[n],
                    (GameDatas.Instance.optoinData.newUserNo == n) ? true : false,
                    m_mode);
            }
            else
            {
                sah.DataDraw(n, null, false, m_mode);
            }
        }
    }
}
