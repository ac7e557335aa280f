/*
 * Serializable description of a named method call with string options, a flag for expecting a
 * return value, jump labels for that value and a test-mode value; the copy constructor gives the
 * copy its own option and label lists.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;
using UnityEngine;

namespace CoreSystem.AdvSystem
{
	//外部から任意でイベント呼び出しできる
	[DataContract]
	public class ViewCallbackEventData
	{
		public ViewCallbackEventData() {
			func = string.Empty;
			option = new List<string>();
			returnType = false;
			label = new List<string>();
			testMode = -1;
		}
		public ViewCallbackEventData(ViewCallbackEventData d) {
			func = d.func;
            option = new List<string>(d.option);
			returnType = d.returnType;
            label = new List<string>(d.label);
			testMode = d.testMode;
		}
		[DataMember]public string func;						//メソッド名
		[DataMember]public List<string> option;				//オプション
		[DataMember]public bool returnType;					//戻り値受け取り型
		[DataMember]public List<string> label;				//戻り値でのジャンプ先ラベル。要素３個
		[DataMember]public int testMode;					//デバッグ時の戻り値強制
	}
}
