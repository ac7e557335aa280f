/*
 * Serializable choice entry pairing display text with a jump label and jump file; a new entry has
 * id -1, empty strings and enable off, and the copy constructor copies all five fields.
 */
using System.Runtime.Serialization;
using UnityEngine;

namespace CoreSystem.AdvSystem
{
	//ユーザーが任意でジャンプする
	[DataContract]
	public class ViewSelectData
	{
		public ViewSelectData() {
			text = string.Empty;
			id = -1;
			jumplabel = string.Empty;
			jumpfile = string.Empty;
			enable = false;
		}
		public ViewSelectData(ViewSelectData d) {
			id = d.id;
			text = d.text;
			jumplabel = d.jumplabel;
			jumpfile = d.jumpfile;
			enable = d.enable;
		}

		[DataMember]public int id;
		[DataMember]public string text;
		[DataMember]public string jumplabel;
		[DataMember]public string jumpfile;
		[DataMember]public bool enable;
	}
}
