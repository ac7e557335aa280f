/*
 * Plays a modal slideshow of images with optional background music, then fades out and moves to
 * the next node. OnOpen makes every image opaque and fades them out one by one. The end of the
 * sequence or a click while showing calls restorModal. OnClose runs HideMotion, which stops the
 * music, unlocks input and fades the first image back in before leaving.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem.RootManagers;
using DG.Tweening;

public class SplashImageControl : ControlBase {

	[SerializeField]
	private Image[] m_Image;//フェード画像
	[SerializeField]
	private AudioClip m_bgm;
	[SerializeField]
	private float m_fadein=1;
	[SerializeField]
	private float m_timeOut=5;//表示時間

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
		if (m_bgm != null) {
			SoundManager5.Instance.PlayBgm (m_bgm);
		}
		foreach (var img in m_Image) {
			img.color = new Color (1f, 1f, 1f, 1f);
		}

		// The first image fades at once and each later one after an m_timeOut hold, so three
		// images with the default 5 s take 1+5+1+5+1 = 13 s before the callback.
		seq = DOTween.Sequence ();
		seq.Append(m_Image[0].DOFade (0f, 1f).SetEase(Ease.Linear));
		for (int i = 1; i < m_Image.Length; i++) {
			seq.AppendInterval (m_timeOut);
			seq.Append(m_Image[i].DOFade (0f, 1f).SetEase(Ease.Linear));
		}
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
		if (m_bgm != null) {
			SoundManager5.Instance.StopBgm (0.5f);
		}
		//ロック解除
		CoreModalControl.Instance.SetLock(false);
		CoreModalControl.Instance.ResetFocus();
		seq.Kill ();
		m_Image[0].DOFade (1f, 0.5f).SetEase(Ease.Linear);
		yield return new WaitForSecondsSkip(0.5f);
		RootManager.Instance.GoNode ();
		yield break;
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
