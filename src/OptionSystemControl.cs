/*
 * Binds the system option panel to DefaultDataSet and to live engine state. Full-screen mode and
 * quality level are read from and written to Screen and QualitySettings directly. Window size,
 * frame-rate choice, confirmation dialogs and move speed are stored in the data set. OnSetParam
 * takes widget changes by name and, after every change, clamps the stored window size to what the
 * display resolution can hold. Update keeps the full-screen selector matching Screen.fullScreen.
 */
using UnityEngine;
using System.Collections;
using CoreSystem;
using System.Collections.Generic;
using CoreSystem.RootManagers;

	public class OptionSystemControl : ControlBase, IOptionHandler {

		[SerializeField]
		OptionControl m_OptionControl;
		[SerializeField, SetComponent("Panel")]
		GameObject m_Panel;
		[SerializeField ,SetComponent("Panel/optionButtons")]
		RectTransform _buttons;
		[SerializeField]
		RectTransform _button;
		Transform _buttonsBack;


		[SerializeField, SetComponent("Panel/FullScreen")]

		SideSelector m_FullScreen;
		[SerializeField, SetComponent("Panel/WindowSize")]
		SideSelector m_windowSize;
		[SerializeField, SetComponent("Panel/Confirmation")]
		ToggleSelector m_Toggle;
		[SerializeField, SetComponent("Panel/Qsetting")]
		SideSelector m_Qsetting;
		[SerializeField, SetComponent("Panel/Qsetting2")]
		SideSelector m_Qsetting2;
		[SerializeField, SetComponent("Panel/MoveSpeed")]
		SliderSelector m_MoveSpeed;

		DefaultDataSet m_defaultOption;
		public DefaultDataSet defaultOption {
			get {
				if (m_defaultOption == null) {
					m_defaultOption = GameDatas.Instance.optoinData.defaultOption;
				}
				return m_defaultOption;
			}
		}




	
		void Start () {
		CoreModalControl.Instance.addModal (gameObject);
		}
		
		// Update is called once per frame
		void Update () {
				// Screen.fullScreen can change without this panel's involvement, so the selector
				// is re-synced every frame.
				if (Screen.fullScreen != m_FullScreen.GetSelectBool ()) {
						m_FullScreen.SetSelect (Screen.fullScreen);
	
				}

	
		}


		public override void OnAddModal ()
		{
			m_Panel.SetActive (false);
			m_Panel.GetComponent<RectTransform> ().anchoredPosition=new Vector2(1200f,0 );
		}
		public void ResetOptionValue ()
		{
			defaultOption.ResetValue ();
			SetOptionViewValue ();
			SetOptionValueSet ();
		}
			public  void OnSetParam (string s, float value)
		{
			// Starts from the stored size so every call, not only WindowSize changes, goes through
			// the fit check below.
			int ssize = defaultOption.windowSize;
			switch (s) {
			case "FullScreen":
				// Full screen is changed only when GameDatas.IsFullScreenCheckMinSize() returns
				// false.
				if (!GameDatas.IsFullScreenCheckMinSize ()) {
					Screen.fullScreen = value > 0;
				}
				break;
			case "WindowSize":
				// A new size is taken only while windowed. In full screen the stored size is kept.
				if (!Screen.fullScreen) {
					ssize = (int)value;
				}
				break;
			case "Qsetting":
				// Applied at once. The true argument lets the costly parts of the quality switch
				// apply now.
				QualitySettings.SetQualityLevel ((int)value,true);
				break;
			case "Qsetting2":
				defaultOption.targetFrameRate = (int)value;

		
				break;
			case "Confirmation_0":
				defaultOption.quickLoadDialog = value > 0;
				break;
			case "Confirmation_1":
				defaultOption.quickSaveDialog = value > 0;
				break;
			case "Confirmation_2":
				defaultOption.quitDialog = value > 0;
				break;
			case "Confirmation_3":
				defaultOption.sleepDialog =  value > 0;
				break;
			case "Confirmation_4":
				defaultOption.battleStartDialog = value > 0;
				break;
			case "MoveSpeed":
				defaultOption.movespeed =  value;
				break;
			}
			// ScreenSizeValue holds width and height pairs, so size 3 reads indices 6 and 7. The
			// size steps down while its pair exceeds the monitor's current resolution. Size 0 is
			// never checked, and a value of 0 or less skips the loop.
			while (ssize >0) {
				int x = GameDatas.ScreenSizeValue [ssize * 2];
				int y = GameDatas.ScreenSizeValue [ssize * 2 + 1];
				if (Screen.currentResolution.width <x || Screen.currentResolution.height < y ) {
					ssize --;	
					continue;
				}
				break;
			}
			// The clamped size goes to both the selector and the data set, so the widget shows the
			// size actually kept.
			m_windowSize.SetSelect (ssize);
			defaultOption.windowSize = ssize;
			

		}
	
		public void SetOptionViewValue ()
		{
			//All系
			m_FullScreen.SetSelect (Screen.fullScreen);
			m_windowSize.SetSelect (defaultOption.windowSize);
			// Quality level and full screen come from the engine, not from the data set.
			m_Qsetting.SetSelect (QualitySettings.GetQualityLevel ());
			m_Qsetting2.SetSelect (defaultOption.targetFrameRate);
			m_Toggle.SetSelect (0, defaultOption.quickLoadDialog);
			m_Toggle.SetSelect (1, defaultOption.quickSaveDialog);
			m_Toggle.SetSelect (2, defaultOption.quitDialog);
			m_Toggle.SetSelect (3, defaultOption.sleepDialog);
			m_Toggle.SetSelect (4, defaultOption.battleStartDialog);
		
			m_MoveSpeed.SetSelect (defaultOption.movespeed);

			SetOptionValueSet ();
	
		}
	
		public void SetOptionValueSet ()
		{
		}
	

	
		public override IEnumerator OnOpen ()
		{
				IsShow = true;
		SetOptionViewValue ();
		m_Panel.GetComponent<RectTransform> ().anchoredPosition=Vector2.zero;
		m_Panel.SetActive (true);
		// Borrows the shared button strip and remembers its old parent for OnClose.
		_buttonsBack = SetParentObject (_button,_buttons );
		
		OnUnlockInputFirst();
		yield break;
		}

		public override IEnumerator OnClose ()
		{
		SetParentObject (_button, _buttonsBack);
		IsShow = false;
		m_Panel.SetActive (false);
		m_Panel.GetComponent<RectTransform> ().anchoredPosition=new Vector2(1200f,0 );
		yield break;
		}
		public override void OnKeyUpdate ()
		{
		m_OptionControl.OnKeyUpdate ();
		}
		public override void OnRightClick ()
		{
				CoreModalControl.ExecuteEventClick ("optionButtons/ButtonPanels/ReturnButton");
		}
	}
