/*
 * Supplies flag defaults and per-node event methods for node flow; most of them test recollection
 * mode and the extra-menu mode before choosing a next node or scene. Methods return 1 after
 * redirecting the flow and otherwise hand back the inherited _return value.
 */
using System.Collections.Generic;
using UnityEngine;
using CoreSystem.RootManagers;
using CoreSystem.AdvSystem;

public class DefaultNodeEventClass : RootManagerEvent
{
	public DefaultNodeEventClass ()
	{
	}

	public static void InitializationSystemFlags (DataFlagSet Flg, SystemDataSet dat)
	{
		//追加システムフラグはここに定義する
	}

	public static void InitializationUserFlags (DataFlagSet Flg, UserDataSet dat)
	{
		//シナリオ制限
		Flg ["scenarioRestriction"] = false;
		//追加ユーザーフラグはここに定義する
	}

	public override void ParameterSetter (Dictionary<string, object> pam)
	{
		base.ParameterSetter (pam);
	}

	public override void ParameterGetter (string name, object value)
	{
		base.ParameterGetter (name, value);
	}

	/// <summary>
	/// In recollection mode, an end marker matching the current extra mode (EoS or EoH for ALL, EoH
	/// for H, EoE for ETC) returns to the Extra root node and reports 1. Outside recollection,
	/// badEnd sets the title node as the target but still returns _return.
	/// </summary>
	public int OnTagEvent ()
	{
		if (AdventureDataControl.RecollectionMode) {
			if (ExtraMainControl.Extramode == ExtraMainControl.ExtraMode.ALL) {
				if (IsTags (_tag, "EoS;") || IsTags (_tag, "EoH;")) {
					SetGoNode ("Extra", "rootnode");
					return 1;
				}
			} else if (ExtraMainControl.Extramode == ExtraMainControl.ExtraMode.H) {
				if (IsTags (_tag, "EoH;")) {
					SetGoNode ("Extra", "rootnode");
					return 1;
				}
			} else if (ExtraMainControl.Extramode == ExtraMainControl.ExtraMode.ETC) {
				if (IsTags (_tag, "EoE;")) {
					SetGoNode ("Extra", "rootnode");
					return 1;
				}
			}
		}
		if (IsTags (_tag, "badEnd;") && !AdventureDataControl.RecollectionMode) {
			SetGoNodeGuid ("title");
		}

		return _return;
	}

	/// <summary>
	/// Picks the scene name for the current extra mode; the result is 0 in every case, including
	/// normal play or an unlisted mode.
	/// </summary>
	public int OnExtraSetup () {
		if (AdventureDataControl.RecollectionMode) {
			switch (ExtraMainControl.Extramode) {
			case ExtraMainControl.ExtraMode.CG:
				_node.sceneName = "ExtraCgScene";
				return 0;
			case ExtraMainControl.ExtraMode.ALL:
				_node.sceneName = "ExtraAllScene";
				return 0;
			case ExtraMainControl.ExtraMode.H:
				_node.sceneName = "ExtraHScene";
				return 0;
			case ExtraMainControl.ExtraMode.BGM:
				_node.sceneName = "ExtraBgmScene";
				return 0;
			case ExtraMainControl.ExtraMode.ETC:
				_node.sceneName = "ExtraEtcScene";
				return 0;
			}
		}
		return 0;
	}

	public int OnBgmOverride () {
		_node.MainBgm = "bgm/td14_bgm10";
		Debug.Log ("_node.MainBgm = \"bgm/td14_bgm10\"");
		return 0;
	}

	/// <summary>
	/// arg is indexed by the debug level: with level 1 and arg {"a","b"} the next node becomes the
	/// guid of b. A level at or beyond arg.Length leaves the flow unchanged.
	/// </summary>
	public int SetDebugRoot (object[] arg) {
		if (GameDatas.debugLevel < arg.Length) {
			string s = (string)arg [GameDatas.debugLevel];
			_savenode.nextNode.guid = _node.GetNodeGuid (s);
			return 1;
		}

		return _return;
	}

	public int ReturnRc (int ix) {
		if (AdventureDataControl.RecollectionMode) {
			SetGoNode (ix);
			return 1;
		}
		return _return;
	}

	public int Temp (object[] arg) {
		return _return;
	}

	public int Temp2 (object[] arg)
	{
		return 1;
	}

	public int Temp3 ()
	{
		return _return;
	}


	public int Node4 (object[] arg)
	{
		return _return;
	}

	/// <summary>
	/// Any string other than exactly true turns recollection mode off.
	/// </summary>
	public int SetSceneMode (string s) {
		AdventureDataControl.RecollectionMode = (s == "true") ? true : false;
		return _return;
	}

	/// <summary>
	/// Only at user debug level 1, and only when the save data holds a record for the current node,
	/// does this pick the named selection target and store ix as that record's count.
	/// </summary>
	public int eventFire (string name, int ix)
	{
		if (GameDatas.Instance.userData.debugLevel == 1) {
			RootManagerSaveSet.isNodeData data = _savenode.isNodes.Find (a => a.guid == _node.guid);
			if (data != null) {
				SetSelectGoNode (name);
				data.count = ix;
				return 1;
			}
		}
		return _return;
	}
}
