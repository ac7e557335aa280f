/*
 * Plays a preview clip at the volume an audio option row would use. The GameObject's own name
 * picks the row: a name containing Volume selects a channel, and any other name is read as a
 * numbered voice. The level is converted to decibels and written to the mixer's exposed Test and
 * TestChild parameters. The clip is then handed to SoundManager5.
 */
using UnityEngine;
using UnityEngine.Audio;
using UnityEngine.UI;
using UnityEngine.Events;
using DG.Tweening;
using CoreSystem;
using CoreSystem.RootManagers;



	public class OptionTestPlay : ComponentsBase {
		[SerializeField]
		AudioMixer m_AudioMaster;
		[SerializeField]
		AudioClip m_AudioClip;
		AudioDataSet m_audioData;
		public AudioDataSet audioData {
			get {
				if (m_audioData == null) {
					m_audioData = GameDatas.Instance.optoinData.audioOption;
				}
				return m_audioData;
			}
		}
	
		// Use this for initialization
		void Start () {
		}
	
		// Update is called once per frame
		void Update () {
	
		}

		public void testSoundPlay () {
				SoundManager5.Instance.StopTest ();
				string voicename = string.Empty;
				int voiceno = -1;
				var tname = name;
				if (tname.IndexOf ("Volume") != -1) {//SystemVolume
						voicename = tname;

				} else {//Voice01
						voicename = "Voices";
						// For example, Voice03 becomes voiceno 3. A name that is not Voice
						// followed by digits makes int.Parse throw.
						voiceno = int.Parse (tname.Replace("Voice" ,string.Empty ));
				}
				// A Volume name other than the three listed leaves the mixer unchanged but still
				// plays the clip.
				switch (voicename) {
				case "SystemVolume":
						m_AudioMaster.SetFloat ("Test", par2db (audioData.SystemVolume));
						// TestChild at 0 dB leaves the child level neutral when a whole channel is
						// previewed.
						m_AudioMaster.SetFloat ("TestChild", 0f);
						break;
				case "FxVolume":
						m_AudioMaster.SetFloat ("Test", par2db (audioData.FxVolume));
						m_AudioMaster.SetFloat ("TestChild", 0f);
						break;
				case "VoiceVolume":
						m_AudioMaster.SetFloat ("Test", par2db (audioData.VoiceVolume));
						m_AudioMaster.SetFloat ("TestChild", 0f);
						break;
				case "Voices":
						m_AudioMaster.SetFloat ("Test", par2db (audioData.VoiceVolume));
						m_AudioMaster.SetFloat ("TestChild", par2db (audioData.subVoiceVolume[voiceno]));
						Debug.Log (voicename + "/" + voiceno + "/" + audioData.subVoiceVolume[voiceno]);
						break;
				}
		
		
				if (m_AudioClip != null ){
						SoundManager5.Instance.PlayTest (m_AudioClip, voicename  == "Voices");
				}
		}
	
		/// <summary>
		/// Maps a 0 to 1 level to decibels with 40 * log10, so 1 gives 0 and 0.5 gives about -12.
		/// Zero is pinned to -80 because log10(0) is negative infinity.
		/// </summary>
		public float par2db (float a)
		{
				if (a == 0) {
						return -80;
				}
				return  40 * Mathf.Log10 (a);
		}
	
		/// <summary>
		/// The inverse of par2db: 10^(y/40) against 40 * log10.
		/// </summary>
		public float db2par (float y)
		{
				// For example, y = -20 gives 10^-0.5, about 0.316.
				return Mathf.Pow (10, y / 40);
		}
	}
