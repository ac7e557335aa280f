/*
 * Hooks for debug-only actions on user data. UserDataSet.Start calls OnFunction, which forwards to
 * OnDebugLevel, and OnDebugEvent dispatches an event number. SwitchMemo (8 entries) and EventMemo
 * (16 entries) hold labels by index, empty where no action is named.
 */
using CoreSystem.RootManagers;
using CoreSystem.AdvSystem;
using UnityEngine;
using UnityEngine.UI;


public class DebugFunctionSet 
{
	public static string[] SwitchMemo = {
			"エキストラチェック",
			"",
			"ミッションフル",
			"",
			"",
			"",
			"",
			"",
	};
	public static string[] EventMemo = {
		"",
		"リソース追加",
		"ユニットをフル",
		"アイテム追加",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
		"",
	};

	public DebugFunctionSet ()
	{
	}

	public void OnFunction(UserDataSet _userdata){
		OnDebugLevel(_userdata);
	}

	/// <summary>
	/// デバッグレベルが０より大きい場合のみ行う
	/// 行う内容は各アドベンチャーゲームの内容による
	/// </summary>
	/// <param name="_userdata">userdata.</param>
	public void OnDebugLevel(UserDataSet _userdata){
		// Nothing runs at level 0, the default of GameDatas.debugLevel.
		if(GameDatas.debugLevel > 0){
		}
	}

	/// <summary>
	/// デバッグレベルが上記より大きい場合ステータス画面より呼び出し可能なスイッチ、デバッグ用イベント
	/// </summary>
	/// <param name="_userdata">userdata.</param>
	public void OnDebugEvent(int n,UserDataSet _userdata){
		// Cases 0 to 15 match EventMemo's 16 slots; any other number matches no case and does
		// nothing.
		switch(n){
		case 0:
			//内容はアドベンチャーゲームによる。
			break;
		case 1:
			break;
		case 2:
			break;
		case 3:
			break;
		case 4:
			break;
		case 5:
			break;
		case 6:
			break;
		case 7:
			break;
		case 8:
			break;
		case 9:
			break;
		case 10:
			break;
		case 11:
			break;
		case 12:
			break;
		case 13:
			break;
		case 14:
			break;
		case 15:
			break;
		}
	}
}	
