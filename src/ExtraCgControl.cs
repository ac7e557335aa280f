/*
 * Runs the CG gallery page. Awake loads the CG entries, sums every entry's image count into
 * maxCount and sums the logged images into nowCount, and Init turns these into a completion
 * percentage. UpdateLists builds 36 rows for the page held in ExtraMainControl.Pages[CG] and hands
 * them to the list expander. OnViewShow collects the viewable images of a picked entry and opens
 * them in the ImageViewerControl modal. The first OnOpen resets the page to 0 and runs Init before
 * fading in.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using DG.Tweening;
using System.Collections.Generic;
using CoreSystem;

public class ExtraCgControl : ControlBase
{
    private DataSet.LDExtraDataSet _datas;
    [SerializeField, SetComponent("this")]
    private CanvasGroup _canvs;

    [SerializeField, SetComponent("Panel/ParText")]
    private valueControl _ParText;
    [SerializeField, SetComponent("Panel/Select/list")]
    private coreSimpleListExpander _simpleListExpander;
    [SerializeField, SetComponent("Panel/Pages")]
    private coreSelectedEventExpander _coreSelectedEvent;

    [SerializeField, SetComponent("Front")]
    private Image _Front;
    public double maxCount;
    public double nowCount;
    public List<object> itemList = new List<object>();

    void OnDestroy()
    {
        AssetLoad.UnmountAssetBundle("extra",true);
    }
    void Awake()
    {
        AssetLoad.MountAssetBundle("extra");
        ExtraSceneDatas e = new ExtraSceneDatas();
        _datas = e.GetData((int)ExtraMainControl.ExtraMode.CG);
        maxCount = 0;
        foreach (var data in _datas)
        {
            // An entry with dataCount 2 counts 3 images: its base file plus data[0] and data[1].
            maxCount += data.dataCount+1;
        }
        nowCount = GetCount();
        _Front.rectTransform.anchoredPosition = Vector2.zero;
        _Front.color = Color.black;
    }

    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {

    }
    public void SetPages(coreButtonEventData e)
    {
        // The page number is the button index, stored in the static CG slot of
        // ExtraMainControl.Pages.
        ExtraMainControl.Pages[(int)ExtraMainControl.ExtraMode.CG] = e.buttonIndex;
        _coreSelectedEvent.SetButtonGroupActiveCheck(ExtraMainControl.Pages[(int)ExtraMainControl.ExtraMode.CG]);
        UpdateLists();
    }
    public void SetPages(int n)
    {
        ExtraMainControl.Pages[(int)ExtraMainControl.ExtraMode.CG] = n;
        UpdateLists();
    }
    public void Init()
    {

        // For example, 45 of 180 gives 25; the int cast truncates, so 179 of 180 shows 99.
        var ParRate = (int)((nowCount / maxCount) * 100.0);
        Debug.Log("nowCount= " + nowCount + " maxCount=" + _datas.Count + "=" + ParRate);
        _ParText.value1 = ParRate;
        UpdateLists();
        SetButtons();
        _coreSelectedEvent.SetButtonGroupActiveCheck(ExtraMainControl.Pages[(int)ExtraMainControl.ExtraMode.CG]);
    }
    public void UpdateLists()
    {
        itemList.Clear();
        for (int j = 0; j < 36; j++)
        {
            // Row j on page p maps to entry 36 * p + j; on page 2, j = 5 reads entry 77.
            var i = 36 * ExtraMainControl.Pages[(int)ExtraMainControl.ExtraMode.CG] + j;
            var data = new ExtraCgButtonHandler.ExtraButtonDatas(); ;
            if (i < _datas.Count)
            {
                var cg = _datas[i];

                data.ident = cg.ident;
                // The entry "open" always shows its thumbnail; other entries need their ident in
                // the image log.
                if (GameDatas.Instance.systemData.advDataControl.CheckImageLog2(cg.ident) || cg.ident == "open" ||
                    GameDatas.debugSwitch[0])
                {
                    data.file = cg.file;
                }
                else
                {
                    data.file = string.Empty;
                }

                if (GameDatas.debugSwitch[0])
                {
                    // Debug mode shows every counter as full.
                    data.now = cg.dataCount + 1;
                }
                else
                {
                    data.now = GameDatas.Instance.systemData.advDataControl.GetImageLogCount(cg.ident);
                }

                data.max = cg.dataCount + 1;
                data.view = true;
            }
            else
            {
                data.file = string.Empty;
                // now = -1 hides the counter text and view = false hides the image, giving an
                // empty slot.
                data.now = -1;
                data.max = 0;
                data.view = false;
            }
            itemList.Add(data);
        }
        _simpleListExpander.SetDatas(itemList, false);
    }
    public int GetCount()
    {
        int cnt = 0;
        var currentData = GameDatas.Instance.systemData.advDataControl;
        for (int i = 0; i < _datas.Count; i++)
        {
            var cg = _datas[i];

            // Adds the logged image count of each entry, so partly seen entries add to the
            // percentage.
            cnt += currentData.GetImageLogCount(cg.ident);
            
        }
        return cnt;
    }
    public void SetButtons()
    {
        // Page buttons shown = (Count - 1) / 36 + 1: 36 entries give one page, and so does none.
        int n = (_datas.Count - 1) / 36;
        _coreSelectedEvent.InvokeButtonGroup((a) =>
        {
            a.gameObject.SetActive(a.buttonIndex < n + 1);
        });
    }
    #region 
    public void OnViewShow(coreButtonEventData ev)
    {
        // GetViewCount turns the selected cell into its index in itemList.
        var bt = (ExtraCgButtonHandler.ExtraButtonDatas)itemList[_simpleListExpander.GetViewCount(ev.selectTarget)];
        if (bt.view)
        {
            if (!string.IsNullOrEmpty(bt.file) || GameDatas.debugSwitch[0])
            {
                List<string> filelist = new List<string>();
                var cg = _datas.Find(a => a.ident == bt.ident);
                // The viewer list is built in order, from the base file and then data[0] to
                // data[dataCount-1]; only files found in the image log are added, or all of them
                // in debug mode.
                if (GameDatas.Instance.systemData.advDataControl.CheckImageLog(cg.file) ||
                    GameDatas.debugSwitch[0])
                {
                    filelist.Add(cg.file);
                }
                for (int i = 0; i < cg.dataCount; i++)
                {
                    if (GameDatas.Instance.systemData.advDataControl.CheckImageLog(cg.data[i]) ||
                        GameDatas.debugSwitch[0])
                    {
                        filelist.Add(cg.data[i]);
                    }
                }

                if (cg != null)
                {
                    var img = CoreModalControl.Instance.GetModal<ImageViewerControl>("ViewCanvas");
                    if (img != null)
                    {
                        img.Set(filelist.ToArray());
                        CoreModalControl.Instance.activeModal(img.gameObject);
                    }
                }
            }
        }
    }

    #endregion
    public override IEnumerator OnOpen()
    {
        // A second OnOpen while shown, such as after the image viewer closes, only unlocks input
        // and keeps the current page.
        if (IsShow)
        {
            OnUnlockInput();
        }
        else
        {
            IsShow = true;
            ExtraMainControl.Pages[(int)ExtraMainControl.ExtraMode.CG] = 0;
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
    }
    public override void OnKeyUpdate()
    {
    }
    public override void OnAddModal()
    {
        CoreModalControl.Instance.activeModal(this.gameObject);
    }

    IEnumerator ShowMotion()
    {
        _Front.DOFade(0, 0.3f).SetEase(Ease.Linear);
        yield return new WaitForSecondsSkip(0.3f);
        OnUnlockInputFirst();
    }
    IEnumerator CloseMotion()
    {
        SoundManager5.Instance.StopBgm(0.5f);
        _Front.DOFade(1, 0.2f).SetEase(Ease.Linear);
        yield return new WaitForSecondsSkip(0.2f);
    }
}
