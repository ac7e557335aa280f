/*
 * Runs a scene-recollection list, paged like the CG list. The data set comes from _pageType, which
 * is also this list's slot in ExtraMainControl.Pages, and the page size from _pageMax. Unlocked
 * entries show their thumbnail and name, locked ones show "----", and no row shows a counter. The
 * completion percentage is unlocked entries over all entries. Picking an unlocked entry stores a
 * file and node from its data and closes the modal; after the fade, OnClose jumps there through
 * RootManager.GoToNode.
 */
using System;
using CoreSystem;
using CoreSystem.AdvSystem;
using CoreSystem.RootManagers;
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using DG.Tweening;
using System.Collections.Generic;

public class ExtraSceneBaseControl : ControlBase
{
    private DataSet.LDExtraDataSet _datas;
    [SerializeField, SetComponent("this")]
    private CanvasGroup _canvs;

    [SerializeField, SetComponent("Panel/ParText")]
    private valueControl _ParText;
    [SerializeField, SetComponent("Panel/TitleText")]
    private valueControl _TitleText;
    [SerializeField, SetComponent("Panel/Pages")]
    private coreSelectedEventExpander _coreSelectedEvent;

    [SerializeField, SetComponent("Front")]
    private Image _Front;
    [SerializeField, SetComponent("Panel/Select/list")]
    private coreSimpleListExpander _simpleListExpander;
    public double maxCount;
    public double nowCount;
    [SerializeField]
    protected Sprite _empty;
    /// <summary>
    /// Target file for the jump made after closing.
    /// </summary>
    private string _gotoFile = string.Empty;
    /// <summary>
    /// -1 means OnClose makes no jump.
    /// </summary>
    private int _gotoNode = -1;
    [SerializeField]
    private int _pageMax = 36;
    /// <summary>
    /// Chooses both the ExtraSceneDatas set and the Pages slot; the default 1 is ExtraMode.ALL.
    /// </summary>
    [SerializeField]
    private int _pageType = 1;
    public List<object> itemList = new List<object>();

    void OnDestroy()
    {
        AssetLoad.UnmountAssetBundle("extra", true);
    }
    void Awake()
    {
        AssetLoad.MountAssetBundle("extra");
        ExtraSceneDatas e = new ExtraSceneDatas();
        _datas = e.GetData(_pageType);
        maxCount = _datas.Count;
        nowCount = GetCount();
        _Front.rectTransform.anchoredPosition = Vector2.zero;
        _Front.color = Color.black;
        _TitleText.text = string.Empty;

        AdventureDataControl.OnResetControl();
    }

    public void SetPages(coreButtonEventData e)
    {
        ExtraMainControl.Pages[_pageType] = e.buttonIndex;
        _coreSelectedEvent.SetButtonGroupActiveCheck(ExtraMainControl.Pages[_pageType]);
        UpdateLists();
    }
    public void SetPages(int n)
    {
        ExtraMainControl.Pages[_pageType] = n;
        UpdateLists();
    }
    public void UpdateLists()
    {
        itemList.Clear();
        for (int j = 0; j < _pageMax; j++)
        {
            // With _pageMax 36, row 4 on page 1 reads entry 40.
            var i = _pageMax * ExtraMainControl.Pages[_pageType] + j;
            var data = new ExtraCgButtonHandler.ExtraButtonDatas(); ;
            if (i < _datas.Count)
            {
                var cg = _datas[i];

                data.ident = cg.ident;
                if (GameDatas.Instance.systemData.advDataControl.CheckSceneLog2(cg.ident) || cg.ident == "open" ||
                    GameDatas.debugSwitch[0])
                {
                    data.file = cg.file;
                    data.name = cg.name;
                }
                else
                {
                    data.file = string.Empty;
                    data.name = "----";
                }
                // now = -1 hides the counter, so scene cells show only the thumbnail and the
                // frame.
                data.now = -1;
                data.max = 0;
                data.view = true;
            }
            else
            {
                data.file = string.Empty;
                data.now = -1;
                data.max = 0;
                data.view = false;
                data.name = string.Empty;
            }
            itemList.Add(data);
        }
        _simpleListExpander.SetDatas(itemList, false);
    }

    public int GetCount()
    {
        int cnt = 0;
        foreach (var ev in _datas)
        {
            // Counts whole entries, not images; "open" counts only if it is in the log.
            if (_systemData.advDataControl.CheckSceneLog2(ev.ident))
            {
                cnt++;
            }
        }
        return cnt;
    }
    public void Init()
    {
        // For example, 12 unlocked out of 40 gives 30.
        var ParRate = (int)((nowCount / maxCount) * 100.0);
        Debug.Log("nowCount= " + nowCount + " maxCount=" + _datas.Count + "=" + ParRate);
        _ParText.value1 = ParRate;
        UpdateLists();
        SetButtons();
        _coreSelectedEvent.SetButtonGroupActiveCheck(ExtraMainControl.Pages[_pageType]);
    }

    public void SetButtons()
    {
        // Same rule as the CG list: (Count - 1) / _pageMax + 1 page buttons.
        int n = (_datas.Count - 1) / _pageMax;
        _coreSelectedEvent.InvokeButtonGroup((a) =>
        {
            a.gameObject.SetActive(a.buttonIndex < n + 1);
        });
    }
    #region 
    public void OnViewShow(coreButtonEventData ev)
    {
        var bt = (ExtraCgButtonHandler.ExtraButtonDatas)itemList[_simpleListExpander.GetViewCount(ev.selectTarget)];
        if (bt.view)
        {
            if (!string.IsNullOrEmpty(bt.file) || GameDatas.debugSwitch[0])
            {
                var cg= _datas.Find(a => a.ident == bt.ident);
                if (cg != null)
                {
                    // data[0] is used as the file and data[1] as the node number; int.Parse throws
                    // if data[1] is not an integer.
                    _gotoFile = cg.data[0];
                    _gotoNode = int.Parse(cg.data[1]);
                    // Closing the modal leads to OnClose, which makes the jump once the fade has
                    // finished.
                    CoreModalControl.Instance.restorModal(this.gameObject);
                }
            }
        }
    }

    #endregion
    #region 
    /// <summary>
    /// Shows the name of the row under selection, which is "----" for a locked entry and empty for
    /// a blank slot.
    /// </summary>
    public void OnViewTitle(coreButtonEventData ev)
    {
        _TitleText.text = string.Empty;
        var bt = (ExtraCgButtonHandler.ExtraButtonDatas)itemList[_simpleListExpander.GetViewCount(ev.selectTarget)];
        _TitleText.text = bt.name;
    }

    #endregion
    public override IEnumerator OnOpen()
    {
        if (IsShow)
        {
            OnUnlockInput();
        }
        else
        {
            IsShow = true;
            Init();
            OnlockInput();
            yield return StartCoroutine(ShowMotion());
        }
    }
    public override IEnumerator OnClose()
    {
        IsShow = false;
        OnlockInput();
        yield return StartCoroutine(CloseMotion());
        // The jump waits until the overlay is fully black, so the scene change happens behind it.
        if(_gotoNode != -1)
        RootManager.Instance.GoToNode(_gotoNode, _gotoFile);
    }
    public override void OnKeyUpdate()
    {
    }
    public override void OnAddModal()
    {
        CoreModalControl.Instance.activeModal(this.gameObject);
    }

    protected IEnumerator ShowMotion()
    {
        _Front.DOFade(0, 0.3f).SetEase(Ease.Linear);
        yield return new WaitForSecondsSkip(0.3f);
        OnUnlockInputFirst();
    }
    protected IEnumerator CloseMotion()
    {
        SoundManager5.Instance.StopBgm(0.5f);
        _Front.DOFade(1, 0.2f).SetEase(Ease.Linear);
        yield return new WaitForSecondsSkip(0.2f);
    }
}
