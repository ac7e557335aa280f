/*
 * Acts as the event callback class for the adventure script system. callFunction stores the view
 * roots, selection index and event type it is given, then hands the method name to ExecNcalc.
 * ParameterSetter fills the dictionary of flags that scripts can test. ParameterGetter writes
 * values set by a script back into the user data. SetInt and SetString write one flag directly and
 * log it.
 */
using CoreSystem;
using CoreSystem.AdvSystem;
using DataSet;
using System.Collections.Generic;
using UnityEngine;

namespace CoreSystem.AdvSystem
{
	public class AdvEventUser : EventClassBase
	{
		private ViewControlRoot _cuts;
		private ViewControlData _stage;
		private int _select;
		protected EventType _type;
		
        string[] memberIdList = {
            "t","a","b","c","e","f","g","h","i","j","k","l"
        };
		
		//呼び出しメソッド
		//毎回変更
		public override object callFunction(string name, object[] arg)
		{
			// arg must hold at least four elements in this order: a ViewControlRoot, a
			// ViewControlData, a boxed int and an EventType. A shorter array or a different type
			// throws before anything runs.
			this._cuts=(ViewControlRoot)arg[0];
			this._stage=(ViewControlData)arg[1];
			this._select=(int)arg[2];
			this._type=(EventType)arg[3];
			// The fields are set before ExecNcalc so that methods it calls, such as selectEvent
			// reading _type, see this call's values.
			return ExecNcalc(name);
		}
		
		//フラグを初期化するメソッド１
		//めったに変更しない
		public static void InitializationSystemFlags(DataFlagSet Flg, SystemDataSet dat) {
		}
		
		//フラグを初期化するメソッド２
		//めったに変更しない
		public static void InitializationUserFlags(DataFlagSet Flg, UserDataSet dat)
		{
		}
		
		//フラグを設定するメソッド
		//NCalchでフラグを参照するメソッド
		//これはパラメータで渡すフラグです。
		//毎回変更する
		//フラグ参照するには何らかの値を指定しないと、フラグが未定義になり
		//テキストファイル内の条件分岐処理ができないので注意する。
		public override void ParameterSetter(Dictionary<string, object> pam) {
			// Dictionary.Add throws on a duplicate key, so pam must not already hold any of these
			// names.
			pam.Add("debugLevel", _userData.debugLevel);
            // Starting at index 1 adds a lover_ and a spawn_ key, each set to 0, for the eleven
            // entries after the first. The first entry gets no keys.
            for(var i = 1; i < memberIdList.Length; ++i) {
                pam.Add("lover_"+memberIdList[i], 0);
                pam.Add("spawn_"+memberIdList[i], 0);
            }
            pam.Add("law", 0);
            pam.Add("chaos", 0);
            pam.Add("ambition", 0);
            pam.Add("route", 0);
            // The defaults are added first, so every name listed here is defined even when the
            // user data has never set it.
            _userData.Flg.ToObjectCopy(pam);
		}
		
		//フラグを設定するメソッド
		//ＡＤＶ内でフラグを作成するメソッド
		//毎回変更する
		public override void ParameterGetter(string name, object value)
		{
			// The cast needs a boxed int; any other type throws.
			if (name == "debugLevel") {
				_userData.debugLevel=(int)value;
			}
			_userData.Flg.ContainsKeyValue(name, value);
		}
		
		//str =フラグの変数名
		//n = フラグに与える値。
		//めったに変更しない
		public int SetInt(string s, int n)
		{
			_userData.Flg[s]=n;
			Debug.Log("testEvent."+s+"= "+n);
			return -1;
		}
		
		//めったに変更しない
		public int SetString(string s, string n)
		{
			_userData.Flg[s]=n;
			Debug.Log("testEvent."+s+"= "+n);
			return -1;
		}
		
		public int selectEvent() {
			switch(_type) {
			case EventType.Pre:
				break;
			case EventType.Post:
				break;
			case EventType.Select:
				break;
			}
			return -1;
		}
		//ON_DEBUG_MENUのON_FILE_TEST
		public int OnFileTest() {
			return -1;
		}

		public int OnLoadData()
		{
			return -1;
		}

	}
}
