/*
 * Opens only once. The first OnOpen starts the view's handover motion, locks the settings panel's
 * return, points its backObject here and activates it, so starting from settings restores this
 * modal. Closing plays the start motion and then calls RootManager.GoNode with no node name.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;
using CoreSystem;
using CoreSystem.RootManagers;
using DG.Tweening;
using CoreSystem.AdvSystem;

public class HandoverControl : ControlBase
{
	[SerializeField, SetComponent("this")]
	TitleView _ViewBase;

	void Awake()
	{
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public override IEnumerator OnOpen()
	{
		// Repeat calls while shown skip the whole setup.
		if (IsShow)
		{
		}
		else
		{
			IsShow = true;
			StartCoroutine(_ViewBase.ShowHandoverMotion());

			var setting = CoreModalControl.Instance.GetModal<GameSettingControl>("SettingCanvas");
			if (setting != null)
			{
				setting.IsReturnLock = true;
				setting.backObject = this.gameObject;
			}
			CoreModalControl.Instance.activeModal("SettingCanvas");
		}

		yield break;
	}

	//クローズイベント
	public override IEnumerator OnClose()
	{
		IsShow = false;
		OnlockInput();
		yield return _ViewBase.OnStartMotion(null);
		RootManager.Instance.GoNode();
	}

	//開ける時に
	public override void OnKeyUpdate()
	{
	}


	//キャンセル
	public override void OnRightClick()
	{
	}

	//決定
	public override void OnClick()
	{
	}

	public override void OnAddModal()
	{
		CoreModalControl.Instance.activeModal(this.gameObject);
	}
}
