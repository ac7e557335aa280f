/*
 * Binds the audio option sliders to AudioDataSet and the sound manager. Master, BGM and system
 * volumes reach the mixer the moment a slider moves. Effect, voice, voice-back and per-voice
 * volumes are only stored. On open, inOptionValueSet sets the effect, voice and v00 to v19 mixer
 * volumes to 0 and refreshes the sliders. On close, test playback is stopped and SetOptionValueSet
 * hands the whole data set to the sound manager.
 */
using UnityEngine;
using System.Collections;
using CoreSystem;
using System.Collections.Generic;
using CoreSystem.RootManagers;

	public class OptionVolumeControl : ControlBase, IOptionHandler {
	
		[SerializeField, SetComponent("./OptionControl")]
		OptionControl _OptionControl;
		[SerializeField, SetComponent("Panel")]
		GameObject _Panel;
		[SerializeField , SetComponent("Panel/optionButtons")]
		RectTransform _buttons;
		[SerializeField]
		RectTransform _button;
		Transform _buttonsBack;
		[SerializeField, SetComponent("Panel/MasterVolume")]
		SliderSelector _MasterSlider;
		[SerializeField, SetComponent("Panel/BgmVolume")]
		SliderSelector _BgmSlider;
		[SerializeField, SetComponent("Panel/SystemVolume")]
		SliderSelector _SystemSlider;
		[SerializeField, SetComponent("Panel/VoiceVolume")]
		SliderSelector _VoiceSlider;
		[SerializeField, SetComponent("Panel/VoiceBackVolume")]
		SliderSelector _VoiceBackVolume;
		[SerializeField, SetComponent("Panel/FxVolume")]
		SliderSelector _FxSlider;
		[SerializeField, SetComponent("Panel/Voice{0}",20)]
		SliderSelector[] _SubVoiceSlider;

		AudioDataSet m_audioData;
		public AudioDataSet audioData {
			get{
				// Null-coalescing cache: the value is fetched from GameDatas on the first read and
				// reused afterwards.
				m_audioData = m_audioData?? GameDatas.Instance.optoinData.audioOption;
				return m_audioData;
			}
		}
		#region implemented abstract members of ModalController


		
		public override void OnAddModal ()
		{
				_Panel.SetActive (false);
				_Panel.GetComponent<RectTransform> ().anchoredPosition=new Vector2(1200f,0 );
				// Also pushes the current data to the sound manager, so it has the stored values
				// before the panel first opens.
				SetOptionValueSet ();
		
		
		}


		#endregion



		// Use this for initialization
		void Start () {
				CoreModalControl.Instance.addModal (gameObject);
		}
		// Update is called once per frame
		void Update () {
		}

		public void ResetOptionValue ()
		{
				// Resets the data and redraws the sliders. The sound manager receives the reset
				// values only when SetOptionValueSet next runs.
				audioData.ResetValue ();
				SetOptionViewValue ();
		}
	
		//Mixerの入力に対してコールバック指示します
		public void OnSetParam (string s, float value)
		{
				switch (s) {
					case "MasterVolume":
							// These three reach the mixer at once, so the change can be heard
							// while dragging.
							audioData.MasterVolume = value;
							soundManager.SetMixerVolume ("MasterVolume", audioData.MasterVolume);
							break;
					case "BgmVolume":
							audioData.BgmVolume = value;
							soundManager.SetMixerVolume ("BgmVolume", audioData.BgmVolume);
							break;
					case "SystemVolume":
							audioData.SystemVolume = value;
							soundManager.SetMixerVolume ("SystemVolume", audioData.SystemVolume);
							break;
					case "FxVolume":
							// Stored only. OptionTestPlay reads this value for its preview, and
							// the sound manager receives it through SetOptionValueSet.
							audioData.FxVolume = value;
							break;
	
					case "VoiceVolume":
							audioData.VoiceVolume = value;
							break;

					case "VoiceBackVolume":
							audioData.VoiceBackVolume = value;
							break;

					// The number in the widget name is the subVoiceVolume index.
					case "Voice0":
							audioData.subVoiceVolume [0] = value;
							break;
					case "Voice1":
							audioData.subVoiceVolume [1] = value;
							break;
					case "Voice2":
							audioData.subVoiceVolume [2] = value;
							break;
					case "Voice3":
							audioData.subVoiceVolume [3] = value;
							break;
					case "Voice4":
							audioData.subVoiceVolume [4] = value;
							break;
					case "Voice5":
							audioData.subVoiceVolume [5] = value;
							break;
					case "Voice6":
							audioData.subVoiceVolume [6] = value;
							break;
					case "Voice7":
							audioData.subVoiceVolume [7] = value;
							break;
						
					case "Voice8":
							audioData.subVoiceVolume [8] = value;
							break;
					case "Voice9":
							audioData.subVoiceVolume [9] = value;
							break;
					case "Voice10":
							audioData.subVoiceVolume [10] = value;
							break;
					case "Voice11":
							audioData.subVoiceVolume [11] = value;
							break;
					case "Voice12":
							audioData.subVoiceVolume [12] = value;
							break;
					case "Voice13":
							audioData.subVoiceVolume [13] = value;
							break;
					case "Voice14":
							audioData.subVoiceVolume [14] = value;
							break;
					case "Voice15":
							audioData.subVoiceVolume [15] = value;
							break;		
					case "Voice16":
							audioData.subVoiceVolume [16] = value;
							break;
					case "Voice17":
							audioData.subVoiceVolume [17] = value;
							break;
					case "Voice18":
							audioData.subVoiceVolume [18] = value;
							break;
					case "Voice19":
							audioData.subVoiceVolume [19] = value;
							break;
					case "Voice20":
							audioData.subVoiceVolume [20] = value;
							break;
					case "Voice21":
							audioData.subVoiceVolume [21] = value;
							break;

				}
		}
	
		public void SetOptionViewValue ()
		{
				
				
						//All系
						_MasterSlider.SetSelect (audioData.MasterVolume);
						_BgmSlider.SetSelect (audioData.BgmVolume);
						_SystemSlider.SetSelect (audioData.SystemVolume);
						_FxSlider.SetSelect (audioData.FxVolume);
						_VoiceSlider.SetSelect (audioData.VoiceVolume);

						_VoiceBackVolume.SetSelect (audioData.VoiceBackVolume);
						// Driven by the slider array, so only as many subVoiceVolume entries are
						// shown as there are sliders.
						for (int i=0; i< _SubVoiceSlider.Length; i++) {
								_SubVoiceSlider [i].SetSelect (audioData.subVoiceVolume [i]);
						}
		
		
		}
		public void inOptionValueSet ()
		{
				soundManager.SetMixerVolume ("FxVolume", 0);
				soundManager.SetMixerVolume ("VoiceVolume", 0);
				for (int i=0; i< _SubVoiceSlider.Length; i++) {
					// Mixer names are zero-padded, so i = 3 gives v03Volume.
					string name =string.Format ("v{0:00}Volume",i );
					soundManager.SetMixerVolume (name, 0);
				}
				SetOptionViewValue ();
	
	
		
		}
		public void SetOptionValueSet ()//設定の終了
		{
			Debug.Log ("SetOptionValueSet=" + soundManager);
			// Called from OnAddModal and OnClose, so the sound manager gets the full data set at
			// registration and after each editing session.
			soundManager.SetOptionValue(audioData);
		}
	
		public override IEnumerator OnOpen ()
		{
				IsShow = true;
		// Runs before the panel is shown, so the effect and voice channels sit at 0 while editing.
		inOptionValueSet ();
		SetOptionViewValue ();
		_Panel.GetComponent<RectTransform> ().anchoredPosition=Vector2.zero;
		_Panel.SetActive (true);
		_buttonsBack = SetParentObject (_button, _buttons);
		OnUnlockInputFirst();
		yield break;
		
		}
		
	
		public override IEnumerator OnClose ()
		{
		SetParentObject (_button, _buttonsBack);
		// Stops any test playback before the final values are handed over.
		soundManager.StopTest ();
		SetOptionValueSet ();
		_Panel.SetActive (false);
		_Panel.GetComponent<RectTransform> ().anchoredPosition=new Vector2(1200f,0 );
		yield break;
		}

		public override void OnKeyUpdate ()
		{
				_OptionControl.OnKeyUpdate ();
		}
		public override void OnRightClick ()
		{
				CoreModalControl.ExecuteEventClick ("optionButtons/ButtonPanels/ReturnButton");
		}
	}
