/*
 * Shows one splash image chosen at run time, with an optional sound, then fades out and moves to
 * the next node. SetData stores the image name, sound name and hold time in static fields, so
 * every instance shares them and they must be set before OnOpen reads them. A click or the
 * sequence's end calls restorModal, and OnClose runs HideMotion.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System.Collections;
using System.Collections.Generic;
using CoreSystem.RootManagers;
using DG.Tweening;

public class SplashSceneControl : ControlBase {
	
	[SerializeField][SetComponent( "Image" )]
	private Image m_Image;
	[SerializeField][SetComponent( "MainImage" )]
	private Image m_MainImage;

	public static float duration = 3f;
	public static string imageFile = string.Empty;
	public static string soundFile = string.Empty;

	private Sequence seq;

	public override void ResetControlComponents() {
		SetControlComponents ();
	}
	public override void SetControlComponents(){
	}

	// Use this for initialization
	void Awake () {
		m_Image.enabled = true;
	}
	
	void Start () {
	}

	void Update () {
	}

	public void OnPointerClick() {
		if (IsShow) {
			CoreModalControl.Instance.restorModal (gameObject);
		}
	}

	public override IEnumerator OnOpen(){
		IsShow = true;
		// With no image name, the sprite already on MainImage is kept.
		if (!string.IsNullOrEmpty (imageFile)) {
			m_MainImage.sprite = AssetLoad.Resource<Sprite> (imageFile);
		}
		m_Image.color = new Color (0f, 0f, 0f, 1f);
		seq = DOTween.Sequence ();
		seq.Append(m_Image.DOFade (0f, 1f).SetEase(Ease.Linear));
		// The overlay clears over 1 s and then holds for duration, so with the default 3 s the
		// callback fires at 4 s.
		seq.AppendInterval (duration);
		seq.AppendCallback (OnPointerClick);
		seq.Play ();
		if (!string.IsNullOrEmpty (soundFile)) {
			SoundManager5.Instance.PlaySystem (soundFile);
		}
		CoreModalControl.Instance.SetLock(true, firstSelected);
		yield break;
	}

	public override IEnumerator OnClose(){
		IsShow = false;
		seq.Kill ();
		yield return StartCoroutine(HideMotion());
	}

	private IEnumerator HideMotion(){
		IsShow = false;
		CoreModalControl.Instance.SetLock(false);
		CoreModalControl.Instance.ResetFocus();
		seq.Kill ();
		m_Image.DOFade (1f, 0.5f).SetEase(Ease.Linear);
		SoundManager5.Instance.StopBgm (0.5f);
		yield return new WaitForSecondsSkip(0.5f);
		RootManager.Instance.GoNode ();
		yield break;
	}

	public override void OnKeyUpdate(){
	}

	public override void OnRightClick(){
	}
	public override void OnClick(){
	}
	public override void OnAddModal(){
		CoreModalControl.Instance.activeModal (gameObject);
	}

	/// <summary>
	/// The values persist after this instance closes, until the next SetData call.
	/// </summary>
	public void SetData(string imageName, string soundName, float seconds){
		imageFile = imageName;
		soundFile = soundName;
		duration = seconds;
	}
}
