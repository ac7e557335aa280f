/*
 * Keeps the battle option panel and the battle option data in step. SetOptionViewValue copies
 * battleOption into the confirmation toggle, the speed and movement sliders with their labels, and
 * the side selectors. OnSetParam writes each widget change back, keyed by the widget's name.
 * OnOpen moves the panel on screen and borrows the shared _button strip under _buttons, keeping
 * its old parent so OnClose can hand it back before parking the panel. Key input goes to
 * OptionControl, and a right click fires the shared return button.
 */
using UnityEngine;
using System.Collections;
using CoreSystem;
using System.Collections.Generic;
using CoreSystem.RootManagers;
using UnityEngine.UI;
using DG.Tweening;

public class OptionBattle2Control : ControlBase, IOptionHandler {

		[SerializeField]
		OptionControl m_OptionControl;
		[SerializeField,SetComponent("Panel")]
		GameObject m_Panel;
		[SerializeField ,SetComponent("Panel/optionButtons")]
		RectTransform _buttons;
		[SerializeField]
		RectTransform _button;
		Transform _buttonsBack;
		
		[SerializeField, SetComponent("Panel/Confirmation")]
		ToggleSelector m_Toggle;
	
	  	[SerializeField,SetComponent("Panel/BattleSpeed")]
		SliderSelector m_BattleSpeed;
	
	  	[SerializeField,SetComponent("Panel/BattleMoved")]
		SliderSelector m_BattleMoved;
	
		[SerializeField,SetComponent("Panel/BattleSpeed/WaitText")]
		Text m_WaitText;
		[SerializeField,SetComponent("Panel/BattleMoved/MoveText")]
		Text m_MoveText;
		
		[SerializeField,SetComponent("Panel/BattleCry")]
		SideSelector m_BattleCry;
		[SerializeField,SetComponent("Panel/Cutin")]
		SideSelector m_Cutin;
		[SerializeField,SetComponent("Panel/Particle")]
		SideSelector m_Particle;
		[SerializeField,SetComponent("Panel/Script")]
		SideSelector m_Scripts;

		BattleOptionDataSet m_battleOption;
		/// <summary>
		/// Read from GameDatas on first access and cached in m_battleOption, so later reads skip
		/// the lookup.
		/// </summary>
		public BattleOptionDataSet battleOption {
			get {
				if (m_battleOption == null) {
					m_battleOption = GameDatas.Instance.optoinData.battleOption;
				}
				return m_battleOption ;
			}
		}
		DungeonOptionDataSet m_dungeonOption;
		public DungeonOptionDataSet dungeonOption {
			get {
				if (m_dungeonOption == null) {
					m_dungeonOption = GameDatas.Instance.optoinData.dungeonOption;
				}
				return m_dungeonOption;
			}
		}


		public override void ResetControlComponents ()
		{
			SetControlComponents ();
		}
	
		public override void SetControlComponents ()
		{
		}
	
		void Start () {
		CoreModalControl.Instance.addModal (gameObject);
		}
		
		// Update is called once per frame
		void Update () {
		}


		public override void OnAddModal ()
		{
			// Hidden and parked 1200 units to the right, the same resting place that OnClose
			// returns it to.
			m_Panel.SetActive (false);
			m_Panel.GetComponent<RectTransform> ().anchoredPosition=new Vector2(1200f,0 );
		}
		/// <summary>
		/// Reached through IOptionHandler, for example from OptionControl.OnResetSetting. The data
		/// is reset first so the widgets then redraw from the restored values.
		/// </summary>
		public void ResetOptionValue ()
		{
			battleOption.ResetValue ();
			SetOptionViewValue ();
			SetOptionValueSet ();
		}
		/// <summary>
		/// s names the widget that changed. Toggles and side selectors also send floats, so any
		/// value above 0 counts as true. Names not listed here are ignored.
		/// </summary>
		public  void OnSetParam (string s, float value)
		{
		
			switch (s) {
			case "Confirmation_0":
				battleOption.clickWait = value > 0;
				break;
			case "BattleSpeed":
				battleOption.batttleSpeed = value;
				// The label tracks the slider while it moves and shows two decimals, so 1.5
				// appears as 1.50 before the suffix.
				m_WaitText.text = string.Format ("{0:0.00}倍", battleOption.batttleSpeed);
                Debug.Log(m_WaitText.text);
                break;
			case "BattleMoved":
				battleOption.batttleMoved = value;
				m_MoveText.text = string.Format ("{0:0.00}倍", battleOption.batttleMoved);
				break;
			case "BattleCry":
				battleOption.voice = value > 0;
				break;
			case "Cutin":
				battleOption.cutIn = value > 0;
				break;
			case "Particle":
				battleOption.particle = value > 0;
				break;
			case "Script":
					// The cast truncates, so a value of 2.7 stores 2.
					battleOption.script = (int)value;
				break;				
					
			}
		}
	
		/// <summary>
		/// OnOpen calls this, so the widgets show the current data every time the panel opens.
		/// </summary>
		public void SetOptionViewValue ()
		{
			m_Toggle.SetSelect(0,battleOption.clickWait );
			m_BattleSpeed.SetSelect(battleOption.batttleSpeed);
			m_BattleMoved.SetSelect(battleOption.batttleMoved);
			m_WaitText.text =string.Format("{0:0.00}倍",battleOption.batttleSpeed);
			m_MoveText.text =string.Format("{0:0.00}倍",battleOption.batttleMoved);
			m_BattleCry.SetSelect(battleOption.voice);
			m_Cutin.SetSelect(battleOption.cutIn);
			m_Particle.SetSelect(battleOption.particle);
			m_Scripts.SetSelect(battleOption.script);

			
		}
		
		public void SetOptionValueSet (){
		}
	
		IEnumerator ShowMotion ()
		{
				GetComponent<CanvasGroup> ().alpha = 0;
				m_Panel.SetActive (true);
				GetComponent<CanvasGroup> ().DOFade (1, 0.1f).SetEase (Ease.Linear);
				yield return new WaitForSecondsSkip (0.1f);
				OnUnlockInputFirst();

		}
	

	
		public override IEnumerator OnOpen ()
		{
				IsShow = true;
				SetOptionViewValue ();
		   		m_Panel.GetComponent<RectTransform> ().anchoredPosition=Vector2.zero;
				m_Panel.SetActive (true);
				// Moves the shared button strip under this panel and keeps its former parent in
				// _buttonsBack. OnClose needs that value, so it depends on an earlier OnOpen.
				_buttonsBack = SetParentObject (_button,_buttons );
		
				OnUnlockInputFirst();
				yield break;
		}

		public override IEnumerator OnClose ()
		{
				SetParentObject (_button, _buttonsBack);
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
