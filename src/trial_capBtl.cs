/*
 * Shows a trial image for a fixed time and then advances the root node. Show fades TrialImage in
 * over 1 s, holds it for 3 s, fades it out over 1 s and then calls ShowEnd, 5 s in total. A tap
 * while showing cancels that sequence. The Panel image then fades to opaque over 0.5 s after a 0.3
 * s delay and calls ShowEnd.
 */
using CoreSystem.RootManagers;
using UnityEngine.UI;
using DG.Tweening;
using UnityEngine;
using UnityEngine.EventSystems;

//=============================================================
public class trial_capBtl : ComponentsBase, IPointerClickHandler
{
    public Image TrialImage;
    [SerializeField]
    private Image m_Image;
    //=============================================================
    private Sequence seq;
    public override void ResetControlComponents()
    {
        m_Image = null;
        SetControlComponents();
    }

    public override void SetControlComponents()
    {
        // The Panel image is looked up by the name "Panel". ResetControlComponents clears the
        // field first, so the lookup starts from null.
        m_Image = CheckComponents<Image>(m_Image, "Panel");
    }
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
        IsShow = true;
        // Alpha is set to 0 before the sequence, so the fade-in always starts from transparent.
        TrialImage.color = new Color(1, 1, 1, 0);
        seq = DOTween.Sequence();
        seq.Append(TrialImage.DOFade(1, 1).SetEase(Ease.Linear));
        seq.AppendInterval(3);
        seq.Append(TrialImage.DOFade(0, 1).SetEase(Ease.Linear));
        seq.AppendCallback(ShowEnd);
        seq.Play();
    }
    //=============================================================
    protected void ShowEnd()
    {
        IsShow = false;
        RootManager.Instance.GoNode();
    }

    //=============================================================

    public void OnPointerClick(PointerEventData eventData)
    {
        // Killing the sequence stops its ShowEnd callback, and only a tap while showing counts, so
        // taps advance once and not twice.
        if (IsShow)
        {
            IsShow = false;
            seq.Kill();
            m_Image.DOFade(1, 0.5f).SetDelay(0.3f).SetEase(Ease.Linear).OnComplete(ShowEnd);
        }

    }
    //=============================================================
}
