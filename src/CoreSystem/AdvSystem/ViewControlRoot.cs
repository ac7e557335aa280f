using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CoreSystem.AdvSystem
{
	/// <summary>
	/// One compiled scenario file: its cuts in order, its labels and the event run when it loads.
	/// </summary>
	[DataContract]
	public class ViewControlRoot
	{
		public ViewControlRoot() {
			fileName = string.Empty;
			fileEvent = string.Empty;
			cuts = new List<ViewControlData>();
			count = 0;
			labels = new Dictionary<string, int>();
		}
		/// <summary>
		/// Registers a label at the cut index it names; the first definition of a label wins.
		/// </summary>
		public void setLabel(int index, string label) {
			if (!labels.ContainsKey(label)) {
				labels[label] = index;
			}
		}

		[DataMember]public string fileName;					//ファイル名
		[DataMember]public string fileEvent;				//ロード時のイベント（;区切り）
		[DataMember]public List<ViewControlData> cuts;		//カット
		[DataMember]public int count;						//カット数
		[DataMember]public Dictionary<string, int> labels;	//ラベル→カット番号
	}
}
