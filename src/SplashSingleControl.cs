/*
 * Fades a single splash in from black, holds, then hands itself back to the modal control; closing
 * fades to black and moves to the next node.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem.RootManagers;
using DG.Tweening;

public class SplashSingleControl : ControlBase {
	[SerializeField]
	private Image m_Image;//フェード画像
	[SerializeField]
	private Image m_MainImage;//フェード画像
	[SerializeField]
	private float m_intervalTime;

	// Use this for initialization
	void Awake () {
		m_Image.enabled = true;
	}
	
	void Start () {
	}
	
	void Update () {
	}

	public override IEnumerator OnOpen(){
		IsShow = true;
		yield return StartCoroutine(ShowMotion());
		CoreModalControl.Instance.restorModal (gameObject);
	}

	//モーション完了まで待機
	private IEnumerator ShowMotion(){
		IsShow = false;
		m_Image.color = new Color (0f, 0f, 0f, 1f);
		m_Image.DOFade (0f, 1f).SetEase(Ease.Linear);
		yield return new WaitForSecondsSkip(m_intervalTime);
		// Killing without completing leaves the overlay where it stands, so an m_intervalTime
		// under the 1 s fade, say 0.5 s, leaves it about half dark.
		m_Image.DOKill(false);
	}

	public override IEnumerator OnClose(){
		IsShow = false;
		yield return StartCoroutine(HideMotion());
		RootManager.Instance.GoNode ();
	}
	
	//モーション完了まで待機
	private IEnumerator HideMotion(){
		// GoNode runs only after this 0.5 s fade to black finishes.
		m_Image.DOFade (1f, 0.5f).SetEase(Ease.Linear);
		yield return new WaitForSecondsSkip(0.5f);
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
