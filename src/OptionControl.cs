/*
 * Drives the option screen shell: a back panel with tab buttons that switch among four sub-panels,
 * which are addressed as modals named OptionSystem, OptionAdv, OptionBattle and OptionAudio. The
 * static IsMode holds the selected tab, so the choice survives closing and reopening and decides
 * which sub-panel ShowMotion activates after the open animation. Closing restores the button
 * strip's parent, saves option data and plays the reverse animation. OnKeyUpdate turns keys into
 * clicks on named buttons, and the sub-panels forward their key handling here. Reset and
 * return-to-title both ask through a yes/no dialog first.
 */
using UnityEngine;
using System.Collections;
using CoreSystem;
using CoreSystem.RootManagers;
using DG.Tweening;

	public class OptionControl : ControlBase {
		/// <summary>
		///  只有有余裕才改这个 
		/// </summary>
		public static int IsMode = 0;


		[SerializeField ,SetComponent("BackPanel")]
		RectTransform m_BackPanel;
		[SerializeField ,SetComponent("BackPanel/optionButtons/ButtonPanels")]
		RectTransform _button;
		[SerializeField,SetComponent("BackPanel/Help/HelpText")]
		valueControl m_HelpText;
	
		[SerializeField, SetComponent("BackPanel/optionButtons/ButtonPanels/MainButton")]
		coreButtonExpander _MainButton;
		[SerializeField, SetComponent("BackPanel/optionButtons/ButtonPanels/AvgButton")]
		coreButtonExpander _AvgButton;
		[SerializeField, SetComponent("BackPanel/optionButtons/ButtonPanels/BattleButton")]
		coreButtonExpander _BattleButton;
		[SerializeField, SetComponent("BackPanel/optionButtons/ButtonPanels/AudioButton")]
		coreButtonExpander _AudioButton;

		[SerializeField, SetComponent("BackPanel/optionButtons/ButtonPanels/TitleButton")]
		coreButtonExpander _TitleButton;

		/// <summary>
		/// When true, OnTitleGobback does nothing and OnButtonUpdate draws the title button as
		/// checked.
		/// </summary>
		public bool IsTitle;

		Transform _buttonsBack;
		void Awake ()
		{
			IsShow = false;
		}

		#region implemented abstract members of ModalController

		public override void OnAddModal ()
		{
			// Captures the strip's original parent so OnClose can reparent it after a sub-panel
			// has borrowed it with SetParentObject.
			_buttonsBack = _button.parent;
			m_BackPanel.gameObject.SetActive (false);
		}

		#endregion




		void Start () {
		CoreModalControl.Instance.addModal (gameObject);
		}
		
		// Update is called once per frame
		void Update () {
		}
		

	
	//	コピーしてから改造してくだされ
	public void OnResetSetting ()
		{
				dialogcontrol.QueueDialog ("設定を初期状態に戻しますか?",  (b) => {
					// Only a yes answer resets. Each sub-panel is looked up by GameObject name,
					// skipped if none is found, and told to reset through IOptionHandler.
					if(b){


						var sys = GameObject.Find ("OptionSystem");
						if (sys) {
							sys.GetComponent<IOptionHandler> ().ResetOptionValue ();
						}
		
						var adv = GameObject.Find ("OptionAdv");
						if (adv) {
							adv.GetComponent<IOptionHandler> ().ResetOptionValue ();
						}		
		
						var battle = GameObject.Find ("OptionBattle");
						if (battle) {
							battle.GetComponent<IOptionHandler> ().ResetOptionValue ();
						}
		
						var audio = GameObject.Find ("OptionAudio");
						if (audio) {
							audio.GetComponent<IOptionHandler> ().ResetOptionValue ();
						}
					}
			}, DialogControl.Mode.YesNo);
	}
	public void OnTitleGobback(){
			// Skipped entirely when IsTitle is set. Otherwise a yes answer goes to the title
			// through RootManager.
			if (!IsTitle) {
				dialogcontrol.QueueDialog ("タイトルに戻りますか?,保存されてないデータは破棄されます", (b) => {
										if(b){
												RootManager.Instance.GoToTitle();
										}
					}, DialogControl.Mode.YesNo);
			}
	}
		 
	public void onQuit(){
		Application.Quit();
		}
		

	public void OnOpenShift (coreButtonEventData e)
		{
				// Switches sub-panel only when the clicked tab differs, so clicking the active tab
				// again does not reload it. The tab highlights are refreshed in either case.
				if (IsMode != e.buttonIndex) {
						IsMode = e.buttonIndex;
						OpenShift (IsMode);
				}
				OnButtonUpdate ();
		}

		public  void OpenShift (int mode)
		{
				// Indexes outside 0 to 3 switch nothing.
				switch (mode) {
					case 0:
							CoreModalControl.Instance.switchModal ("OptionSystem");
						break;
					case 1:
							CoreModalControl.Instance.switchModal ("OptionAdv");
						break;
					case 2:
							CoreModalControl.Instance.switchModal ("OptionBattle");
						break;
					case 3:
							CoreModalControl.Instance.switchModal ("OptionAudio");
						break;
				}
		}

		public void OnButtonUpdate ()
		{
				// Exactly one of the four tab buttons is checked for IsMode 0 to 3, and none is
				// checked for any other value.
				_MainButton.SetActiveCheck (IsMode == 0);
				_AvgButton.SetActiveCheck (IsMode == 1);
				_BattleButton.SetActiveCheck (IsMode == 2);
				_AudioButton.SetActiveCheck (IsMode == 3);
				_TitleButton.SetActiveCheck(IsTitle);
		}

		public void Show(){
	
			CoreModalControl.Instance.activeModal (gameObject);
		}
	
		IEnumerator ShowMotion ()
		{
				IsShow = true;
				m_BackPanel.gameObject.SetActive (true);
				m_BackPanel.anchoredPosition = Vector2.zero;
				// Starts slightly enlarged and transparent, then shrinks from 1.05 to 1 over 0.4 s
				// while fading in over 0.2 s.
				m_BackPanel.localScale = new Vector2 (1.05f, 1.05f);
				canvasGroup.alpha = 0;
				m_BackPanel.DOScale (1f, 0.4f).SetEase (Ease.OutCubic);
				canvasGroup.DOFade (1, 0.2f).SetEase (Ease.Linear);
				// Waiting the full 0.4 s lets both tweens finish before the sub-panel chosen by
				// IsMode is activated.
				yield return new WaitForSecondsSkip (0.4f);
				OnButtonUpdate ();
				switch (IsMode) {
					case 0:
							CoreModalControl.Instance.activeModal ("OptionSystem");
						break;
					case 1:
							CoreModalControl.Instance.activeModal ("OptionAdv");
						break;
					case 2:
							CoreModalControl.Instance.activeModal ("OptionBattle");
						break;
					case 3:
							CoreModalControl.Instance.activeModal ("OptionAudio");
						break;
				}
		}

		public void Hide(){
		CoreModalControl.Instance.restorModal (gameObject);

		}
		IEnumerator HideMotion ()
		{
	
				var trans = m_BackPanel.GetComponent<RectTransform> ();
				trans.anchoredPosition = new Vector2 (0f, 0);
				trans.localScale = Vector3.one;
				// The reverse of ShowMotion: the panel grows to 1.05 and fades out over 0.2 s.
				trans.DOScale (new Vector2 (1.05f, 1.05f), 0.2f).SetEase (Ease.InCubic);
				canvasGroup.DOFade (0, 0.2f).SetEase (Ease.Linear);
				// Waits 0.3 s, past the end of the 0.2 s tweens, then parks the panel at x = 16 *
				// 80 = 1280 and hides it.
				yield return new WaitForSecondsSkip (0.3f);
				m_BackPanel.anchoredPosition = new Vector2 (16 * 80, 0f);
				m_BackPanel.gameObject.SetActive (false);
		}


	IEnumerator SaveSystemDatas ()
		{
				GameDatas.Instance.SaveSystemDatas ();
				yield break;
		}
	


		public override IEnumerator OnOpen ()
		{
				// Opening again while already shown does nothing, so the help text is cleared and
				// the animation plays only on the first open.
				if (IsShow) {
						
				} else {
						m_HelpText.text=string.Empty;
						yield return StartCoroutine (ShowMotion());
				}
		}

		public override IEnumerator OnClose ()
		{
				// Puts _button back under the parent captured in OnAddModal before saving options
				// and animating out.
				SetParentObject (_button, _buttonsBack);
				GameDatas.Instance.SaveOptionDatas();

				IsShow = false;
				yield return StartCoroutine (HideMotion());
		}

		public override void OnKeyUpdate ()
		{
			// This is an else-if chain, so only the first matching input acts in a frame, in this
			// order. ConfigMode and Cancel both fire the return button, and F5 to F8 click the
			// four tab buttons in IsMode order.
			if (Input.GetButtonDown ("ConfigMode")) {
						CoreModalControl.ExecuteEventClick ("optionButtons/ButtonPanels/ReturnButton");
			} else if (Input.GetButtonDown ("ResetMode")) {
						CoreModalControl.ExecuteEventClick ("optionButtons/ButtonPanels/ResetButton");
			} else if (Input.GetButtonDown ("HomeMode")) {
						CoreModalControl.ExecuteEventClick ("optionButtons/ButtonPanels/TitleButton");
			} else if (Input.GetKeyDown(KeyCode.F5)) {
						CoreModalControl.ExecuteEventClick ("optionButtons/ButtonPanels/MainButton");
			} else if (Input.GetKeyDown(KeyCode.F6)) {
						CoreModalControl.ExecuteEventClick ("optionButtons/ButtonPanels/AvgButton");
			} else if (Input.GetKeyDown(KeyCode.F7)) {
						CoreModalControl.ExecuteEventClick ("optionButtons/ButtonPanels/BattleButton");
			} else if (Input.GetKeyDown(KeyCode.F8)) {
						CoreModalControl.ExecuteEventClick ("optionButtons/ButtonPanels/AudioButton");
			} else if (Input.GetButtonDown ("Cancel")) {
						CoreModalControl.ExecuteEventClick ("optionButtons/ButtonPanels/ReturnButton");
			} else if (Input.GetButtonDown ("RightButton")) {
						CoreModalControl.ExecuteEventClick ("Panel/->>");
			} else if (Input.GetButtonDown ("LeftButton")) {
						CoreModalControl.ExecuteEventClick ("Panel/<<-");
			}

		}
	}
