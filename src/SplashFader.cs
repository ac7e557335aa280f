/*
 * Plays a configurable series of splash images, each fading in, holding and fading out with
 * optional zoom, then moves to the next node. Start hides the cover panel, resets every image and
 * calls Show, which chains all images into one sequence in array order. The sequence's end, or a
 * click that first fades the cover panel to black, calls ShowEnd.
 */
using UnityEngine;
using System.Runtime.Serialization;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem.RootManagers;
using DG.Tweening;

public class SplashFader : ComponentsBase, IPointerClickHandler {
	
	[DataContract]
	[System.Serializable]
	public class SplashFaderData{
		[DataMember]public Image Images;//フェード画像
		[DataMember]public float FadeTimeIn;//フェード時間
		[DataMember]public float ImageInterval;//インターバル
		[DataMember]public float FadeTimeOut;//フェード時間
		[DataMember]public FadeMode fadeMode;

		public SplashFaderData(){
			FadeTimeIn = 1f;//フェード時間
			ImageInterval = 1f;//インターバル
			FadeTimeOut = 1f;//フェード時間
			fadeMode = FadeMode.Fade;
		}

		/// <summary>
		/// Makes the image transparent and, for the zoom modes, shrinks it to 0.8 so the fade-in
		/// can scale it up to full size.
		/// </summary>
		public void StartReset(){
			Images.color = new Color (1f, 1f, 1f, 0f);	
			switch(fadeMode){
			case FadeMode.ZInFade:
			case FadeMode.ZInOutFade:
				Images.transform.localScale = new Vector3(0.8f, 0.8f, 1f);
				break;
			}
		}
	}
	public SplashFaderData[] ImageDatas = new SplashFaderData[1];

	/// <summary>
	/// Fade only fades; ZInFade also zooms from 0.8 to 1 while fading in; ZInOutFade also grows to
	/// 1.2 while fading out.
	/// </summary>
	public enum FadeMode{
		Fade,
		ZInFade,
		ZInOutFade,
	}
	[SerializeField]
	[SetComponent( "Panel" )]
	private Image m_Panel;//フェード画像
	public float clickTimeout;//押せるようになるまで
	public bool clickWait;//押せるようになるまで
	public AudioClip AudioDatas;

	private Sequence seq;
	

	// Use this for initialization
	void Start () {
		m_Panel.color = new Color (0f, 0f, 0f, 0f);
		foreach (var item in ImageDatas) {
			item.StartReset ();
		}
		Show ();
	}

	// Update is called once per frame
	void Update () {
	}

	public void Show(){
		IsShow = true;
		seq = DOTween.Sequence ();
		//演出を書き出していく
		foreach(var item in ImageDatas){
			switch(item.fadeMode){
			case FadeMode.Fade:
				//フェードインさせる
				seq.Append(item.Images.DOFade (1f, item.FadeTimeIn).SetEase(Ease.Linear));
				seq.AppendInterval (item.ImageInterval);
				seq.Append(item.Images.DOFade (0f, item.FadeTimeOut).SetEase(Ease.Linear));
				break;
			case FadeMode.ZInFade:
				seq.Append(item.Images.DOFade (1f, item.FadeTimeIn).SetEase(Ease.Linear));
				seq.Join(item.Images.transform.DOScale (1f, item.FadeTimeIn).SetEase(Ease.OutQuad));
				seq.AppendInterval (item.ImageInterval);
				seq.Append(item.Images.DOFade (0f, item.FadeTimeOut).SetEase(Ease.Linear));
				break;
			case FadeMode.ZInOutFade:
				seq.Append(item.Images.DOFade (1f, item.FadeTimeIn).SetEase(Ease.Linear));
				seq.Join(item.Images.transform.DOScale (1f, item.FadeTimeIn).SetEase(Ease.OutQuad));
				seq.AppendInterval (item.ImageInterval);
				seq.Append(item.Images.DOFade (0f, item.FadeTimeOut).SetEase(Ease.Linear));
				seq.Join(item.Images.transform.DOScale (1.2f, item.FadeTimeOut).SetEase(Ease.InQuad));
				break;
			}
		}
		//押せるようになるまで待機時間
		if (clickTimeout > 0) {
			seq.AppendInterval (clickTimeout);		
		}
		//押せるようになるまで待機時間終了後または演出終了後にshowendを呼び出す
		if (!clickWait) {
			seq.AppendCallback (ShowEnd);
		}
		// The clip starts while the sequence is being built, not when it ends.
		if (AudioDatas != null) {
			soundManager.PlaySystem (string.Empty, AudioDatas);		
		}
	}
	protected void ShowEnd(){
		IsShow = false;
		RootManager.Instance.GoNode ();
	}
	
	public void OnPointerClick(PointerEventData eventData) {
			// A click while showing kills the remaining show and fades the cover panel to black
			// before leaving; a second click, or one after the sequence ended, goes nowhere.
			if (IsShow) {
				IsShow = false;
				seq.Kill ();
				m_Panel.DOFade (1f, 0.5f).SetDelay (0.3f).SetEase(Ease.Linear).OnComplete(ShowEnd);
			}
	}
}
