/*
 * Fills one save-slot entry: DataDraw frees the previous thumbnail and writes the slot label. For
 * a null record it blanks the fields and hides the detail panel; otherwise it copies the record's
 * header, keyed values and thumbnail into the bound controls and shows the panel.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class SaveloadInfoHandler : ComponentsBase {

	#region Variables (serialized)

	[SerializeField][SetComponent( "TextIndex" )]
	CoreSystem.valueControl TextIndex;
	[SerializeField][SetComponent( "TextDate" )]
	CoreSystem.valueControl TextDate;
	[SerializeField][SetComponent( "TextTime" )]
	CoreSystem.valueControl TextTime;
	[SerializeField][SetComponent( "TextTitle" )]
	CoreSystem.valueControl TextTitle;
	[SerializeField][SetComponent( "panel/TextMemo" )]
	CoreSystem.valueControl TextMemo;
	[SerializeField][SetComponent( "SnapImage" )]
	Image SnapImage;
	[SerializeField][SetComponent( "panel/Stage" )]
	CoreSystem.valueControl _Stage;
	[SerializeField][SetComponent( "panel/Turn" )]
	CoreSystem.valueControl _Turn;
	[SerializeField][SetComponent( "panel/Turn/day{0}", 2 )]
	GameObject[] _Day;
	[SerializeField][SetComponent( "panel/Turn/week{0}", 6 )]
	GameObject[] _week;
	[SerializeField][SetComponent( "panel/Clear" )]
	CoreSystem.valueControl _Clear;
	[SerializeField][SetComponent( "panel/Def" )]
	CoreSystem.valueControl _Def;
	[SerializeField][SetComponent( "panel/resource{0}", 4 )]
	CoreSystem.valueControl[] _resource;
	[SerializeField][SetComponent( "panel/law" )]
	CoreSystem.valueControl _law;
	[SerializeField][SetComponent( "panel/chaos" )]
	CoreSystem.valueControl _chaos;
	[SerializeField][SetComponent( "panel/ruin" )]
	CoreSystem.valueControl _ruin;
	[SerializeField][SetComponent( "panel/missionText" )]
	CoreSystem.valueControl _missionText;
		[SerializeField][SetComponent( "panel")]
		GameObject _panel;
	#endregion

	int m_number=0;

	public void Hide(){
	}

	public void DataDraw(int n, GameDatas.SaveLoadAttach saveData, bool isNew){
		m_number = n;
		// The thumbnail made at the last draw goes, with its texture.
		if(SnapImage.sprite != null){
			BinaryLoad.DestroySprite(SnapImage.sprite);
		}

		TextIndex.text = (m_number==0)?"Quick Save":string.Format("No. {0}", m_number);
		// A null record means an empty slot, drawn with fixed dash placeholders, a gray title, a
		// black thumbnail and the detail panel hidden.
		if(saveData == null){
			TextDate.text = "----/--/-- --:--:--";
			TextTime.text = "-:--:--";
			TextMemo.text = "";
			TextTitle.color = Color.gray;
			TextTitle.text = "セーブデータがありません";
			SnapImage.color = Color.black;
			SnapImage.sprite = null;
			_panel.SetActive(false);
		}
		else{
			var userdata = saveData.datas;
			var values = userdata.values;
			TextDate.text = string.Format("{0}", userdata.saveTime);
			// playTime is read as TimeSpan ticks, and days are folded into the hours so they are
			// not capped at 24; 1 day 2 h 3 min 4 s prints as 26:03:04.
			var ts = new TimeSpan(userdata.playTime);
			TextTime.text = string.Format("{0}:{1:00}:{2:00}", ts.Days*24+ts.Hours, ts.Minutes, ts.Seconds);
			TextTitle.color = Color.white;
			TextTitle.text = string.Format("{0}", userdata.name);
			{
				// The stage shown is one past the stored clear count, so a save with no cleared
				// mission shows stage 1.
				_Stage.value1 = values.GetValue("missionClear", 0)+1;
				_Turn.value1 = values.GetValue("turn", 0);
				// All six week markers are switched off before the stored week value picks the one
				// to show.
				foreach(var week in _week)week.SetActive(false);
				_week[values.GetValue("week", 0)].SetActive(true);
				_Clear.value1 = values.GetValue("clear", 0);
				_Def.text = values.GetValue("difficulty", "");
				// One star is appended per point of difficulty2, so a count of 3 gives the
				// difficulty name followed by three stars.
				for(int i=0; i<values.GetValue("difficulty2", 0); i++)_Def.text+="★";
				_resource[0].value1 = values.GetValue("resource0", 0);
				_resource[1].value1 = values.GetValue("resource1", 0);
				_resource[2].value1 = values.GetValue("resource2", 0);
				_resource[3].value1 = values.GetValue("resource3", 0);
				_law.value1 = values.GetValue("law", 0);
				_chaos.value1 = values.GetValue("chaos", 0);
				_ruin.value1 = values.GetValue("ambition", 0);
				_missionText.text = values.GetValue("name", "");
				TextMemo.text = values.GetValue("comment", "");
			}
			// The bytes are decoded into a new 320 by 180 texture and wrapped in a sprite pivoted
			// at the bottom-left; a null or zero-length image leaves no sprite and a black frame.
			if(saveData.image !=null && saveData.image.Length>0){
				var texture = new Texture2D(320, 180);
				texture.LoadImage(saveData.image);
				SnapImage.sprite = Sprite.Create(texture, new Rect(0, 0, 320, 180), Vector2.zero);
				SnapImage.color = Color.white;
			}
			else{
				SnapImage.sprite = null;
				SnapImage.color = Color.black;
			}
			_panel.SetActive(true);
		}
	}
}
