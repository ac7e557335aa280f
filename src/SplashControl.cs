using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem.RootManagers;
using DG.Tweening;

/// <summary>
/// Camera push-in splash that goes to the title when the sequence ends or on any click.
/// </summary>
public class SplashControl : MonoBehaviour, IPointerClickHandler {
	[SerializeField]
	private Transform m_Camera;//カメラの移動させる為子供格納
	[SerializeField]
	private Image m_Image;//フェード画像
	public bool IsShow = false;
	private Sequence mySequence2;

	void Start () {
		Show ();
	}

	// Update is called once per frame
	void Update () {
	}

	public void Show(){
		IsShow = true;
		//カメラを一番処置
		m_Camera.localPosition = new Vector3 (0f, 0f, -5f);
		m_Image.color = new Color (0f, 0f, 0f, 1f);
		//スプラッシュ用シーケンス
		mySequence2 = DOTween.Sequence ();

		//カメラを前に押し出す
		mySequence2.Append (m_Camera.DOLocalMove(new Vector3( 0f, 0f, -17f), 2f).SetDelay(1f).SetEase(Ease.OutCubic));
		//同時にフェードインさせる
		mySequence2.Join(m_Image.DOFade(0f, 0.5f).SetDelay(1f).SetEase(Ease.Linear));
	

		//3秒後起動
		mySequence2.AppendInterval (3f);
		//カメラをさらに前に押し出す
		mySequence2.Append (m_Camera.transform.DOLocalMove(new Vector3( 0f, 0f, -30.4f), 1f).SetEase(Ease.InQuart));
		// The fade to black runs alongside the camera push and the fade back out runs alongside
		// the next push, so the jump between positions happens under cover.
		mySequence2.Join(m_Image.DOFade(1f, 1f).SetEase(Ease.Linear).SetEase(Ease.Linear));

		mySequence2.Append (m_Camera.transform.DOLocalMove(new Vector3( 0f, 0f, -43.4f), 1f).SetEase(Ease.OutQuart));
		mySequence2.Join(m_Image.DOFade(0f, 1f).SetEase(Ease.Linear).SetEase(Ease.Linear));
                
		mySequence2.AppendInterval (3f);
		mySequence2.Append (m_Camera.transform.DOLocalMove(new Vector3( 0f, 0f, -200f), 2f).SetEase(Ease.InQuart));
		mySequence2.Join(m_Image.DOFade(1f, 1f).SetDelay(0.5f).SetEase(Ease.Linear));
		// The title is reached through this callback or a click, which kills the sequence.
		mySequence2.AppendCallback (ShowEnd);
		//シーケンス起動
		mySequence2.Play ();

	}
	public void ShowEnd(){
		IsShow = false;
		RootManager.Instance.GoToTitle ();
	}

	public void OnPointerClick(PointerEventData eventData) {
		// Only while showing, so a second click or one after the sequence ended goes nowhere.
		if (IsShow) {
			mySequence2.Kill ();
			ShowEnd ();
		}
	}
}
