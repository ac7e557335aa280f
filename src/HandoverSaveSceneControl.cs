/*
 * A modal that plays a short fade when opened and then opens the save/load modal in save mode,
 * flagged as a handover. When opened, it fades its front image to transparent over one real-time
 * second. IsShow is set when the fade starts and cleared in OnClose, so an OnOpen while the modal
 * is shown returns at once. Hide gives the modal back through CoreModalControl.
 */
using System.Collections;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

/// <summary>
/// 引継ぎ完了セーブコントロール
/// </summary>
public class HandoverSaveSceneControl : ControlBase
{
	[SerializeField] [SetComponent("front")] private Image _front;
	
	private void Awake()
	{
		// The front image is switched on so ShowMotion has something to fade out. IsShow starts
		// false so the first OnOpen goes ahead.
		_front.gameObject.SetActive(true);
		IsShow = false;
	}

	public override void OnAddModal()
	{
		CoreModalControl.Instance.activeModal(gameObject);
	}

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	IEnumerator ShowMotion()
	{
		IsShow = true;
		_front.DOFade(0, 1).SetEase(Ease.Linear);
		// DOFade is not awaited itself. This real-time wait matches its 1-second length and
		// ignores Time.timeScale.
		yield return new WaitForSecondsRealtime(1);
	}

	public void Hide()
	{
		CoreModalControl.Instance.restorModal(gameObject);
	}

	IEnumerator SaveSystemDatas()
	{
		GameDatas.Instance.SaveSystemDatas();
		yield break;
	}

	// 開く時の動作
	public override IEnumerator OnOpen()
	{
		if (IsShow)
		{
			// 二重起動させない
			yield break;
		}
		
		// The fade finishes before the save modal is activated on top.
		yield return StartCoroutine(ShowMotion());

		//セーブ画面を開く
		var saveLoad = CoreModalControl.Instance.GetModal<SaveLoadControl>("SaveLoad");
		// If no modal named SaveLoad is found, nothing else opens and IsShow stays true until
		// OnClose runs.
		if (saveLoad != null)
		{
			saveLoad.setMode(SaveLoadControl.ModeType.Save);
			saveLoad.IsHandOver = true;	// 引継ぎ
			CoreModalControl.Instance.activeModal(saveLoad.gameObject);
		}
	}
	
	/// 閉じる時の動作
	public override IEnumerator OnClose()
	{
		IsShow = false;
		yield break;
	}

	public override void OnKeyUpdate(){}
}
