/*
 * Defines three banner cut-in views that are picked by token and played through OnOpenMotion. Each
 * view takes one string, splits it with GetParse, and runs a coroutine. The coroutine sets the
 * text and plays the sound if one is named. It then activates the 1280-wide panel and tweens its
 * height open, waits, tweens the height to zero, and deactivates the panel. cut1 shows text only,
 * at a height of 100. cut2 and cut3 also load an image that fades with a 150-high panel; only cut2
 * resizes the image to the sprite's native size.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

using CoreSystem;

using DG.Tweening;


public class InfoCut1View: ViewBase,ITnfoCutView {

	[SerializeField, SetComponent("cut1")]
	private GameObject _Panel;
	
	[SerializeField, SetComponent("cut1/Text")]
	private valueControl _Text;

	private void Start() {
		// Names this view for lookup; it is assigned in Start, so the view has no token before
		// Start runs.
		_Token = "cut1";
	}

    public Coroutine OnOpenMotion(string txt)
    {
        // Token 0 is ignored; token 1 is the text, token 2 the hold time in seconds, and token 3
        // the sound name. A malformed number makes float.Parse throw, and fewer than four tokens
        // causes an index error.
        string[] token = ComponentsBase.GetParse(txt);
        return this.StartCoroutine(ShowMotion(token[1], float.Parse(token[2]),token[3]));
    }

	private IEnumerator ShowMotion(string txt, float holdTime, string sound)
	{
		_Text.text = txt;
		if (!string.IsNullOrEmpty(sound)) 
		{
			SoundManager5.Instance.PlaySystem(sound);
		}
		_Panel.SetActive(true);
		// Grows the banner to 100 high over 0.3s, holds holdTime seconds after the grow ends, then
		// shrinks over 0.2s. With holdTime 2 the banner lasts 2.5s.
		_Panel.GetComponent<RectTransform>().DOSizeDelta(new Vector2(1280, 100), 0.3f);
		yield return new WaitForSecondsSkip(0.3f + holdTime);
		_Panel.GetComponent<RectTransform>().DOSizeDelta(new Vector2(1280, 0), 0.2f);
		yield return new WaitForSecondsSkip(0.2f);
		_Panel.SetActive(false);
		yield break;
	}

	public override void SetInitialize(object obj)
	{
	}
	
	//-----------------------------------------------------------
	//! フレーム更新
	public override void DrawUpdate()
	{
	}

}

/// <summary>
/// Same flow as cut1, but the tokens after the text and hold time are an image name and then a
/// sound name.
/// </summary>
public class InfoCut2View: ViewBase,ITnfoCutView {

	[SerializeField, SetComponent("cut2")]
	private GameObject _Panel;
	
	[SerializeField, SetComponent("cut2/Text")]
	private valueControl _Text;
	
	[SerializeField, SetComponent("cut2/Image")]
	private Image _Image;

	private void Start() {
		_Token = "cut2";
	}
	
    public Coroutine OnOpenMotion(string txt)
    {
        string[] token = GetParse(txt);
        return this.StartCoroutine(ShowMotion(token[1], float.Parse(token[2]), token[3], token[4]));
    }

	private IEnumerator ShowMotion(string txt, float holdTime, string image, string sound)
	{
		_Text.text = txt;
		_Image.sprite = BinaryLoad.Load<Sprite>(image);
		// Fits the Image to the loaded sprite's pixel size; cut3 skips this and keeps its layout
		// size.
		_Image.SetNativeSize();
		
		if (!string.IsNullOrEmpty(sound)) 
		{
			SoundManager5.Instance.PlaySystem(sound);
		}

		_Panel.SetActive(true);
		// The fade-in and the height grow both take 0.3s and start together. The wait covers that
		// 0.3s plus the hold, so with a hold of 1.5 the panel stays fully open for 1.5s.
		_Image.DOFade(1, 0.3f);
		_Panel.GetComponent<RectTransform>().DOSizeDelta(new Vector2(1280, 150), 0.3f);
		yield return new WaitForSecondsSkip(0.3f + holdTime);
		_Image.DOFade(0, 0.2f);
		_Panel.GetComponent<RectTransform>().DOSizeDelta(new Vector2(1280, 0), 0.2f);
		// Waits for the 0.2s fade and shrink before deactivating, so one cut-in lasts 0.5s plus
		// the hold time.
		yield return new WaitForSecondsSkip(0.2f);
		_Panel.SetActive(false);
		yield break;
	}

	public override void SetInitialize(object obj)
	{
	}
	
	//-----------------------------------------------------------
	//! フレーム更新
	public override void DrawUpdate()
	{
	}

}

/// <summary>
/// Plays like cut2 with the same token layout, but the Image keeps its own size.
/// </summary>
public class InfoCut3View: ViewBase,ITnfoCutView {

	[SerializeField, SetComponent("cut3")]
	private GameObject _Panel;
	
	[SerializeField, SetComponent("cut3/Text")]
	private valueControl _Text;
	
	[SerializeField, SetComponent("cut3/Image")]
	private Image _Image;

	/// <summary>
	/// Names this view for lookup once Start has run.
	/// </summary>
	private void Start() { _Token = "cut3"; }
	
    public Coroutine OnOpenMotion(string txt)
    {
        string[] token = GetParse(txt);
        return this.StartCoroutine(ShowMotion(token[1], float.Parse(token[2]),token[3], token[4]));
    }

	private IEnumerator ShowMotion(string txt, float holdTime, string image, string sound)
	{
		_Text.text = txt;
		_Image.sprite = BinaryLoad.Load<Sprite>(image);
		if (!string.IsNullOrEmpty(sound)) 
		{
			SoundManager5.Instance.PlaySystem(sound);
		}

		_Panel.SetActive(true);
		_Image.DOFade(1, 0.3f);
		_Panel.GetComponent<RectTransform>().DOSizeDelta(new Vector2(1280, 150), 0.3f);
		yield return new WaitForSecondsSkip(0.3f + holdTime);
		_Image.DOFade(0, 0.2f);
		_Panel.GetComponent<RectTransform>().DOSizeDelta(new Vector2(1280, 0), 0.2f);
		yield return new WaitForSecondsSkip(0.2f);
		_Panel.SetActive(false);
		yield break;
	}
	
	public override void SetInitialize(object obj)
	{
	}
	
	//-----------------------------------------------------------
	//! フレーム更新
	public override void DrawUpdate()
	{
	}

}
