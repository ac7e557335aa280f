/*
 * Runs the adventure-text options panel as a modal. On open it looks up the adventure UI window if
 * that is not yet cached, copies the stored option values into the sliders and selectors, shows
 * the panel, and moves a button under the panel's button group. Each control change arrives in
 * OnSetParam as a name and a float. The value is written into the adventure option data, turned
 * into a bool by testing for above zero or into an int by truncation. Window alpha is applied to
 * the adventure window whenever it is set. On close, the button returns to its saved parent and
 * the panel is hidden at x 1200.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections;
using System.Collections.Generic;

using CoreSystem;
using CoreSystem.AdvSystem;
using UnityEngine.Video;


public class OptionAdvControl:ControlBase,IOptionHandler {
	
	/// <summary>
	/// Key input during this modal is forwarded to this control.
	/// </summary>
	[SerializeField]
	private OptionControl m_OptionControl;
	
	[SerializeField, SetComponent("Panel")]
	private GameObject m_Panel;
	
	[SerializeField, SetComponent("Panel/optionButtons")]
	private RectTransform _buttons;
	
	[SerializeField]
	private RectTransform _button;
	
	/// <summary>
	/// Parent returned when the button is moved in OnOpen; OnClose puts the button back under it.
	/// </summary>
	private Transform _buttonsBack;

	[SerializeField, SetComponent("Panel/TextAuto")]
	private SliderSelector m_TextAuto;

	[SerializeField, SetComponent("Panel/TextAuto/waitText")]
	private Text m_TextAutoText;

	[SerializeField, SetComponent("Panel/TextSpeed")]
	private SliderSelector m_TextSpeed;

	[SerializeField, SetComponent("Panel/TextSkip")]
	private SideSelector m_TextSkip;
	
	[SerializeField, SetComponent("Panel/TextColor")]
	private SideSelector m_TextColor;

	[SerializeField, SetComponent("Panel/TextSkipSelect")]
	private SideSelector m_TextSkipSelect;

	[SerializeField, SetComponent("Panel/TextSkipScene")]
	private SideSelector m_TextSkipScene;
	
	[SerializeField, SetComponent("Panel/WindowAlpha")]
	private SliderSelector m_WindowAlpha;
	
	[SerializeField, SetComponent("Panel/SceneJump")]
	private SideSelector m_SceneJump;
	
	[SerializeField, SetComponent("Panel/SceneSkip")]
	private SideSelector m_SceneSkip;
	
	[SerializeField, SetComponent("Panel/SceneHSkip")]
	private SideSelector m_SceneHSkip;
	
	[SerializeField, SetComponent("Panel/SceneHSkipEx")]
	private SideSelector m_SceneHSkipEx;
	
	[SerializeField, SetComponent("Panel/windowImageBak/windowImage")]
	private Image m_windowImage;
	
	[SerializeField, SetComponent("Panel/BackVoice")]
	private SideSelector m_backVoice;
	
	[SerializeField, SetComponent("Panel/viceCut")]
	private SideSelector m_viceCut;

	[SerializeField, SetComponent("Panel/moveAction")]
	private SideSelector m_moveAction;

	/// <summary>
	/// Cached by OnOpen's lookup. While it is null, a window alpha is stored and previewed but not
	/// applied to the adventure window.
	/// </summary>
	private GameObject m_AdvWindow;

	public AdvOptionDataSet avgOption
	{
		// Fetched from GameDatas on first read; later reads return the same cached reference.
		get {
			if (m_avgOption == null)
				m_avgOption = GameDatas.Instance.optoinData.advOption;
			return m_avgOption;
		}
	}

	public DefaultDataSet defaultOption
	{
		get {
			if (m_defaultOption == null)
				m_defaultOption = GameDatas.Instance.optoinData.defaultOption;
			return m_defaultOption;
		}
	}

	AdvOptionDataSet	m_avgOption;

	DefaultDataSet	m_defaultOption;


	static Dictionary<string, int> jh;
	
	//-----------------------------------------------------------
	//! 初期化
	private void Start()
	{
		CoreModalControl.Instance.addModal(gameObject);
	}

	public override void OnAddModal()
	{
		m_Panel.SetActive(false);
		// Hidden and placed at x 1200, the same state OnClose leaves the panel in.
		m_Panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(1200, 0);
	}

	//-----------------------------------------------------------
	//! フレーム更新
	private void Update()
	{
	}
	
	//-----------------------------------------------------------
	//! オプション値のリセット
	public void ResetOptionValue()
	{
		// The stored values are reset first; the controls are then redrawn from them and the
		// window alpha is applied again.
		defaultOption.ResetValue();
		avgOption.ResetValue();
		
		SetOptionViewValue();
		SetOptionValueSet();
	}

	/// <summary>
	/// s is the control's name, and a name with no case here changes nothing.
	/// </summary>
	public void OnSetParam(string s, float value)
	{
		switch (s) {
		case "TextSpeed":
			avgOption.textSpeeds = value;
			break;
		
		case "TextAuto":
			avgOption.autoModeTime = value;
			// One decimal place plus the seconds suffix, so 3 shows as 3.0秒.
			m_TextAutoText.text = String.Format("{0:0.0}秒",avgOption.autoModeTime);
			break;
		
		case "TextSkip":
			// Toggles arrive as floats, and only a value above zero means on; 0 and negative
			// values both mean off.
			avgOption.skipModeType = value > 0f;
			break;
		
		case "TextColor":
			avgOption.skipModeColor = value > 0f;
			break;

		case "TextSkipSelect":
			avgOption.skipModeSelect = value > 0f;
			break;

		case "TextSkipScene":
			avgOption.skipModeScene = value > 0f;
			break;
		
		case "SceneJump":
			avgOption.sceneJump = value > 0f;
			break;
		
		case "SceneSkip":
			// The cast truncates toward zero, so 1.9 becomes 1.
			avgOption.sceneSkipS = (int)value;
			break;
		
		case "SceneHSkip":
			avgOption.sceneSkipH = (int)value;
			break;
		
		case "SceneHSkipEx":
			avgOption.sceneSkipT = value > 0f;
			break;
		
		case "viceCut":
			avgOption.VoiceCutEnable = value > 0f;
			break;
		
		case "BackVoice":
			avgOption.backVoiceEnable = value > 0f;
			// Turning the background voice off also stops the voice when voice.next is set;
			// turning it on starts nothing.
			if (!avgOption.backVoiceEnable && soundManager.voice.next) 
			{
				soundManager.StopVoice();
			}
			break;
		case "moveAction":
			avgOption.MoveActionEnable = value > 0f;
			break;
		case "WindowAlpha":
			avgOption.windowAlpha = value;
			// The alpha is previewed on the sample window image and applied to the adventure
			// window right away.
			m_windowImage.color = new Color(1, 1, 1, value);
			SetOptionValueSet();
			break;
		}
	}
	
	
	//-----------------------------------------------------------
	//! オプション設定を現在のオプション値に復元
	public void SetOptionViewValue()
	{
		// Each selector is set from the stored option value; the auto-wait label is rewritten here
		// as well.
		m_TextAuto.SetSelect(avgOption.autoModeTime);
		m_TextAutoText.text = String.Format("{0:0.0}秒",avgOption.autoModeTime);
		m_TextSpeed.SetSelect(avgOption.textSpeeds);
		m_TextSkip.SetSelect(avgOption.skipModeType);
		m_TextColor.SetSelect(avgOption.skipModeColor);
		m_TextSkipSelect.SetSelect(avgOption.skipModeSelect);
		m_TextSkipScene.SetSelect(avgOption.skipModeScene);
		m_WindowAlpha.SetSelect(avgOption.windowAlpha);
		m_SceneJump.SetSelect(avgOption.sceneJump);
		m_SceneSkip.SetSelect(avgOption.sceneSkipS);
		m_SceneHSkip.SetSelect(avgOption.sceneSkipH);
		m_SceneHSkipEx.SetSelect(avgOption.sceneSkipT);
		m_backVoice.SetSelect(avgOption.backVoiceEnable);
		m_viceCut.SetSelect(avgOption.VoiceCutEnable);
		m_moveAction.SetSelect(avgOption.MoveActionEnable);

		SetOptionValueSet();
	}
	
	//-----------------------------------------------------------
	//!	現在のオプション値をシステムに反映させる
	public void SetOptionValueSet()
	{
		// A GameObject tests false when null or destroyed, so nothing is applied before OnOpen has
		// found the window.
		if (m_AdvWindow) {
			m_AdvWindow.GetComponent<AdventureUiControl>().SetWindowAlpha(avgOption.windowAlpha);
		}
	}

	//-----------------------------------------------------------
	//! モーダル状態へ移行するときに呼ばれる
	/*! @brief モーダル状態への移行アニメーション
	 */
	public override IEnumerator OnOpen()
	{
		//! これからモーダル開始するっていうフラグを建てる
		IsShow = true;

		if (!m_AdvWindow) {
			// Looked up by hierarchy path only when not yet cached, and only when the panel opens.
			m_AdvWindow = GameObject.Find("AdvMain/UiControl");
		}

		//! 現在のステータスをコントロールに反映
		SetOptionViewValue();
		
		//! 開始位置の座標を設定
		m_Panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(0f, 0f);
		m_Panel.SetActive(true);
		
		// The parent saved here is the one OnClose restores, so a close must follow an open.
		_buttonsBack = SetParentObject(_button, _buttons);

		//! 入力を再開
		OnUnlockInputFirst();
		//! コルーチン終了
		yield break;
	}
	
	//-----------------------------------------------------------
	//! モーダル状態へ移行するときの待機動作
	public override IEnumerator OnClose()
	{
		SetParentObject(_button, _buttonsBack);
		m_Panel.SetActive(false);
		m_Panel.GetComponent<RectTransform>().anchoredPosition = new Vector2(1200, 0);

		
		//! コルーチン終了
		yield break;
	}
	
	//---------------------------------------------------------
	//!	モード中のキー入力を検出する
	public override void OnKeyUpdate()
	{
		m_OptionControl.OnKeyUpdate();
	}
	
	public override void OnRightClick()
	{
		// Right-click triggers the return button found at this path, just as pressing it would.
		CoreModalControl.ExecuteEventClick("optionButtons/ButtonPanels/ReturnButton");
	}
}
