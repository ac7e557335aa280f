/*
 * Describes the audio of one view as a list of sound entries plus single entries for voice,
 * voiceback, bgm, atoms and systemsound, each a ValueData with a file name, delay, tag and two
 * flags. Clear rebuilds everything to empty. Reset replaces only the sound list, voice,
 * systemsound and the two stop flags, so bgm, atoms and voiceback carry over. The copy constructor
 * builds a new ValueData for every entry and a new list, so the copy holds no ValueData object of
 * its source.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Runtime.Serialization;


namespace CoreSystem.AdvSystem
{
	[DataContract]
	public class ViewAudioData
	{
		[DataContract]
		public class ValueData
		{
			public ValueData()
			{
				Clear();
			}
			public ValueData(ValueData d)
			{
				file = d.file;
				delay = d.delay;
				next = d.next;
				restor = d.restor;
				tag = d.tag;
			}
			public void Clear()
			{
				file = string.Empty;
				delay = 0;
				next = false;
				restor = false;
				tag = string.Empty;
			}
			/// <summary>
			/// An entry counts as set only when its file name is neither null nor empty; Clear
			/// makes it empty, so a cleared entry reports false.
			/// </summary>
			public bool hasFile()
			{
				return !string.IsNullOrEmpty(file);
			}
			
			[DataMember]public string file;
			[DataMember]public float delay;
			[DataMember]public bool next;
			[DataMember]public bool restor;
			[DataMember]public string tag;
		}
		
		public ViewAudioData() {
			Clear();
		}
		public ViewAudioData(ViewAudioData d) {
			
			sound = new List<ValueData>();
			foreach(var s in d.sound) {
				sound.Add(new ValueData(s));
			}
			voice = new ValueData(d.voice);
			voiceback = new ValueData(d.voiceback); 
			bgm = new ValueData(d.bgm);
			atoms = new ValueData(d.atoms);
			systemsound = new ValueData(d.systemsound);
			soundstop = d.soundstop;
			voicestop = d.voicestop;
		}

		public void Clear() {
			
			sound = new List<ValueData>();
			soundstop = false;
			voice = new ValueData();
			voicestop = false;
			voiceback = new ValueData();
			bgm = new ValueData();
			atoms = new ValueData();
			systemsound = new ValueData();
		}
		//音声と音の停止フラグだけリセット
		public void Reset() {
			sound = new List<ValueData>();
			voice = new ValueData();
			systemsound = new ValueData();
			soundstop = false;
			voicestop = false;
		}
		
		[DataMember]public List<ValueData> sound;				//サウンド
		[DataMember]public bool soundstop;						//サウンドの途中停止フラグ

		[DataMember]public ValueData voice;						

		[DataMember]public bool voicestop;						//音声の途中停止フラグ

		[DataMember]public ValueData voiceback;						//バックで再生するセリフ		

		[DataMember]public ValueData bgm;						//bgm

		[DataMember]public ValueData atoms;						//自然音

		[DataMember]public ValueData systemsound;				//システムサウンド
	}
}
