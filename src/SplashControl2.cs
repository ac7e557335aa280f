/*
 * Shows a timed logo and warning screen as a modal, then fades to black and moves to the title.
 * OnOpen builds and plays the sequence and locks modal input. The sequence's end and a click while
 * showing both hand the object back through restorModal, and OnClose kills the sequence and runs
 * HideMotion for the fade and scene change.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem.RootManagers;
using DG.Tweening;

public class SplashControl2 : ControlBase {

	[SerializeField]
	private Image m_Image;//フェード画像
	[SerializeField]
	private Image m_Logo;//フェード画像
	[SerializeField]
	private Image m_Warning;//フェード画像

	private Sequence seq;

	public override void ResetControlComponents() {
		SetControlComponents ();
	}
	public override void SetControlComponents(){
	}

	// Use this for initialization
	void Start () {
	}
	// Update is called once per frame
	void Update () {
	}

	public void OnPointerClick() {
		if (IsShow) {
			CoreModalControl.Instance.restorModal (gameObject);
		}
	}

	public override IEnumerator OnOpen(){
		IsShow = true;
		m_Image.color = new Color (0f, 0f, 0f, 1f);
		m_Logo.color = new Color (1f, 1f, 1f, 1f);
		m_Logo.rectTransform.localScale = new Vector3 (0.8f, 0.8f, 1f);
		m_Warning.color = new Color (1f, 1f, 1f, 0f);

		// Timeline: the 1 s fade and 2 s logo zoom run together for 2 s, then a 3 s hold, then the
		// warning fade after its 0.5 s delay (ending at 5.6 s), then the delayed logo fade-out
		// (ending at 6.6 s), then 4 s more, so the callback fires at about 10.6 s.
		seq = DOTween.Sequence ();
		seq.Append(m_Image.DOFade (0f, 1f).SetEase(Ease.Linear));
		seq.Join(m_Logo.rectTransform.DOScale (1f, 2f).SetEase(Ease.OutQuart));
		seq.AppendInterval (3f);
		
		seq.Append(m_Warning.DOFade (1f, 0.1f).SetEase(Ease.Linear).SetDelay(0.5f));
		seq.Append(m_Logo.DOFade (0, 0.5f).SetEase(Ease.Linear).SetDelay(0.5f));

		seq.AppendInterval (4f);

		seq.AppendCallback (OnPointerClick);
		seq.Play ();
		CoreModalControl.Instance.SetLock(true, firstSelected);
		yield break;
	}
	
	public override IEnumerator OnClose(){
		IsShow = false;
		seq.Kill ();
		yield return StartCoroutine(HideMotion());
	}
	
	//モーション完了まで待機
	private IEnumerator HideMotion(){
		IsShow = false;
		//ロック解除
		CoreModalControl.Instance.SetLock(false);
		CoreModalControl.Instance.ResetFocus();
		seq.Kill ();
		m_Image.DOFade (1f, 0.5f).SetEase(Ease.Linear);
		yield return new WaitForSecondsSkip(0.5f);
		RootManager.Instance.GoToTitle ();
		yield return null;
	}

	//キー操作受付との更新入力
	public override void OnKeyUpdate(){
	}
	//モーダル操作中に右クリック押したときの処理
	public override void OnRightClick(){
	}
	//確定操作時
	public override void OnClick(){
	}
	//モーダル最前面登録時
	public override void OnAddModal(){
		CoreModalControl.Instance.activeModal (gameObject);
	}

}
