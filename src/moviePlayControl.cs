/*
 * Plays a movie loaded from Resources inside a modal. Opening locks input, puts the movie texture
 * on the RawImage, routes its audio through the BGM source and waits for the static duration plus
 * half a second, or until skipped, before restoring the modal. Closing stops the movie, fades the
 * image out over half a second and advances the root node. movieName and duration are static, so
 * they must be set before the modal opens.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;
using CoreSystem;
using CoreSystem.RootManagers;

public class moviePlayControl : ControlBase {
	//ムービー
	public static string movieName;
	public static float duration;
	MovieTexture movie;

	[SerializeField]
	[SetComponent("RawImage")]
	private RawImage m_Image;

	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {	
	}

	public override void OnKeyUpdate() {
	}
	
	public void OnPointerClick(coreButtonEventData e) {
		CoreModalControl.Instance.restorModal(gameObject);
	}
	public override System.Collections.IEnumerator OnOpen() {
		OnlockInput ();
		yield return StartCoroutine(ShowMotion ());
		yield break;
	}
	
	public override System.Collections.IEnumerator OnClose() {
		OnlockInput ();
		yield return StartCoroutine(CloseMotion ());
		yield break;
	}
	
	public override void OnAddModal() {
		CoreModalControl.Instance.activeModal(gameObject);
	}
	
	//=============================================================
	IEnumerator ShowMotion() {
		IsShow = true;
		// If nothing loads under movieName, the image and audio are left untouched and the modal
		// is restored at once.
		movie = Resources.Load<MovieTexture>(movieName);
		if (movie != null) {
			m_Image.texture = movie;
			m_Image.color = new Color (1f, 1f, 1f, 1f);

			soundManager.bgm.Source.clip = movie.audioClip;
			movie.Play();

			// The clip is always assigned, but it only plays when movie mute is off.
			if(!soundManager.isMovieMute()) {
				soundManager.bgm.Source.Play();
			}

			yield return 0;
			OnUnlockInput ();
			Debug.Log("waittime="+duration);
			yield return new WaitForSecondsSkip(duration+0.5f);
		}
		CoreModalControl.Instance.restorModal(this.gameObject);
		yield break;
	}
	
	IEnumerator CloseMotion() {
		IsShow = false;
		if (movie != null) {
			movie.Stop ();
		}
		yield return 0;
		m_Image.DOFade (0, 0.5f).SetEase (Ease.Linear);
		yield return new WaitForSecondsSkip (0.5f);
		RootManager.Instance.GoNode();
	}
}
