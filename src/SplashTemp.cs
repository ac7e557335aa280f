using CoreSystem.RootManagers;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

//=============================================================
public class SplashTemp : ComponentsBase, IPointerClickHandler
{
    public Image TrialImage;
    [SerializeField]
    [SetComponent("Panel")]
    private Image m_Image;
    //=============================================================
    private Sequence seq;
    // Use this for initialization
    void Start()
    {
        Show();
    }

    // Update is called once per frame
    void Update()
    {

    }

    //=============================================================
    public void Show()
    {
        // The sequence holds only the end callback, so the splash moves on almost at once unless a
        // tap kills it first.
        IsShow = true;
        seq = DOTween.Sequence();
        seq.AppendCallback(ShowEnd);
        seq.Play();
    }
    //=============================================================
    protected void ShowEnd()
    {
        IsShow = false;
        // Both the timed path and the tap path end here, so the next node is entered from one
        // place.
        RootManager.Instance.GoNode();
    }

    //=============================================================

    public void OnPointerClick(PointerEventData eventData)
    {
        // Only a tap while showing counts. Killing the sequence first stops its callback from also
        // calling ShowEnd and advancing twice.
        if (IsShow)
        {
            IsShow = false;
            seq.Kill();
            // On a tap the panel fades to opaque over 0.5 s after a 0.3 s delay, then the screen
            // moves on.
            m_Image.DOFade(1, 0.5f).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(ShowEnd);
        }

    }
    //=============================================================
}
