/*
 * Per-user game data on UserDataSetBase. Start builds a new flag set, lets AdvEventUser and
 * DefaultNodeEventClass register user flags in it, then runs DebugFunctionSet's hook on this data.
 * OnDataResetData ignores its list and clears the shared scenario log.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Runtime.Serialization;
using CoreSystem.RootManagers;
using CoreSystem.AdvSystem;

[DataContract]
public class UserDataSet : UserDataSetBase{
	public UserDataSet (){
	}
	
	/// <summary>
	/// はじめに呼ばれる情報の初期化処理をここに記述
	/// 料理のイメージではdataの初期化（材料）
	/// </summary>
	public override void Awake(){
	}
	
	/// <summary>
	/// initialize情報処理をメイン処理
	/// 料理のイメージでは完成させるための調理の過程
	/// </summary>
	public override void Start(){
		// A new set replaces Flg, so flags held before Start are dropped before the two
		// registrations run.
		Flg = new DataFlagSet();
		AdvEventUser.InitializationUserFlags(Flg,this);
		DefaultNodeEventClass.InitializationUserFlags(Flg,this);
		OnCreateData();
		DebugFunctionSet dbf = new DebugFunctionSet();
		dbf.OnFunction(this);
	}

	private void OnCreateData(){
	}
	/// <summary>
	/// ロード後に行う処理を記入
	/// 料理のイメージでは完成品
	/// </summary>
	public override void OnRestor(){
	}

	/// <summary>
	/// ゲームデータ削除時修正
	/// </summary>
	public override void OnDataReset(){
	}
	/// <summary>
	/// データリセット時の追加メソッド
	/// </summary>
	public void OnDataResetData(List<bool> b){
		GameDatas.Instance.advDataUser.scenarioLog.Clear();
	}
	

}
