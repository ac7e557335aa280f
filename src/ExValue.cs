/*
 * Static lookup tables of game-specific names and image keys, read by index, plus GetBackImage,
 * which maps a scene value to a chapter background image name. Some arrays run in parallel and
 * share an index. rankValue and rankBackImage both have 18 entries, partyValue and flagImage both
 * have 14, and jobValue and jobImage both have 7. An index at or past an array's length throws
 * IndexOutOfRangeException.
 */
using CoreSystem.AdvSystem;
using UnityEngine;

/// <summary>
/// ゲーム　カスタマイズ時に書き換えるとよい。
/// </summary>
public class ExValue
{
	public ExValue ()
	{
	}
	/// <summary>
	/// に対応する背景image名を返す動的対応
	/// 基本的にnode.sceneByValueに対応して動くが最悪node.sceneByValueの値を直接上書き
	/// </summary>
	/// <returns>The back image.</returns>
	/// <param name="n">node.sceneByValueの値</param>
	public static string GetBackImage(int n){
		// Values are matched singly or in runs: 12 gives uiChapterCall_bg1, 17 gives bg11, 205
		// gives bg16. Values not listed, such as 16, 21, 27, 32, 44, 200 or any negative number,
		// fall through to bg0.
		switch(n){
		case 11:case 12:
			return "uiChapterCall_bg1";
		case 13:case 14:case 15:
			return "uiChapterCall_bg2";
		case 17:
			return "uiChapterCall_bg11";
		case 18:case 19:case 20:
			return "uiChapterCall_bg3";
		case 22:
			return "uiChapterCall_bg12";
		case 23:
			return "uiChapterCall_bg15";
		case 24:case 25:case 26:
			return "uiChapterCall_bg4";
		case 28:
			return "uiChapterCall_bg13";
		case 29:case 30:case 31:
			return "uiChapterCall_bg5";
		case 33:
			return "uiChapterCall_bg14";
		case 34:case 35:case 36:
			return "uiChapterCall_bg6";
		case 37:case 38:case 39:
			return "uiChapterCall_bg7";
		case 40:case 41:case 42:
			return "uiChapterCall_bg8";
		case 43:
			return "uiChapterCall_bg9";
		// Every value from 201 to 210 shares one image.
		case 201:case 202:case 203:case 204:case 205:case 206:case 207:case 208:case 209:case 210:
			return "uiChapterCall_bg16";
		default:
			return "uiChapterCall_bg0";
		}
	}
	
	/// <summary>
	/// Index 0 is the lowest rank E and 17 is S++; three steps per letter, e.g. 10 is "B+".
	/// </summary>
	public static string[] rankValue = new string[]{
		"E",
		"E+",
		"E++",
		"D",
		"D+",
		"D++",
		"C",
		"C+",
		"C++",
		"B",
		"B+",
		"B++",
		"A",
		"A+",
		"A++",
		"S",
		"S+",
		"S++"
	};

	/// <summary>
	/// Index i uses base image i / 3 with integer division, so ranks 9 to 11 (B, B+, B++) all give
	/// fc_base_03.
	/// </summary>
	public static string[] rankBackImage = new string[]{
		"fc_base_00",
		"fc_base_00",
		"fc_base_00",
		"fc_base_01",
		"fc_base_01",
		"fc_base_01",
		"fc_base_02",
		"fc_base_02",
		"fc_base_02",
		"fc_base_03",
		"fc_base_03",
		"fc_base_03",
		"fc_base_04",
		"fc_base_04",
		"fc_base_04",
		"fc_base_05",
		"fc_base_05",
		"fc_base_05",
	};


	//-------------------------------------------------
	//リソースイメージ
	public static string[] resourceImage = new string[]{
		"ui_icon_resource01",
		"ui_icon_resource02",
		"ui_icon_resource03",
		"ui_icon_resource04",
		"ui_icon_resource05",
	};
	//-------------------------------------------------
	public static string[] divineImage = new string[]{
		"ui_icon_w01",
		"ui_icon_w02",
		"ui_icon_w03",
		"ui_icon_w04",
		"ui_icon_w05",
		"ui_icon_w06",
	};
	//-------------------------------------------------
	//適性名前
	public static string[] jobValue = new string[]{
		"ブレイダー",
		"ランサー",
		"シューター",
		"キャスター",
		"ガーダー",
		"デストロイヤー",
		"ヒーラー",
	};
	//-------------------------------------------------
	//適性イメージ
	public static string[] jobImage = new string[]{
		"ui_icon_e01",
		"ui_icon_e02",
		"ui_icon_e03",
		"ui_icon_e04",
		"ui_icon_e05",
		"ui_icon_e06",
		"ui_icon_e07",
	};
	//-------------------------------------------------
	//アイテムイメージ
	public static string[] itemImage = new string[]{
		"ui_icon_item01",
		"ui_icon_item02",
		"ui_icon_item03",
		"ui_icon_item04",
		"ui_icon_item05",
		"ui_icon_item06",
		"ui_icon_item07",
		"ui_icon_item08",
		"ui_icon_item09",
		"ui_icon_item10",
		"ui_icon_item11",
		"ui_icon_item12",
		"ui_icon_item13",
	};
	//-------------------------------------------------
	//エリアイベントイメージ
	public static string[] missionIcon = new string[]{
		"ui_icon_map",
		"ui_icon_battle",
		"ui_icon_heart",
		"ui_icon_speak",
	};
	//-------------------------------------------------
	//所属値一覧
	public static string[] partyValue = new string[]{
		"予備軍",
		"ヴァーリ軍",
		"ヴァルハラ軍",
		"ヘルグリンド軍",
		"ギムレー軍",
		"ヨーツンヘイム軍",
		"神族軍",
		"所属不明軍",
		"魔族軍",
		"フリージ軍",
		"ヴェズルング軍",
		"スルト軍",
		"極夜の軍勢",
		"アースガルズ皇軍",
	};
	//所属イメージ
	public static string[] flagImage = new string[]{
		"ui_icon_flags_0",
		"ui_icon_flags_1",
		"ui_icon_flags_2",
		"ui_icon_flags_3",
		"ui_icon_flags_4",
		"ui_icon_flags_5",
		"ui_icon_flags_6",
		"ui_icon_flags_7",
		"ui_icon_flags_8",
		"ui_icon_flags_9",
		"ui_icon_flags_10",
		"ui_icon_flags_11",
		"ui_icon_flags_12",
		"ui_icon_flags_13",
	};
	//-------------------------------------------------
	//種別名一覧
	public static string[] typeValue = new string[]{
	    "亜人",
	    "魔獣",
	    "妖精",
	    "倭国",
	    "悪魔",
	    "不死",
	    "造魔",
	    "竜族",
	    "蟲族",
	    "兵卒",
	    "傭兵",
	    "聖職",
	    "神族",
	    "英雄",
	    "混沌",
	};

	/// <summary>
	/// Index i names medallion number i + 1 padded to two digits, so 0 gives ui_icon_mdr_01 and 39
	/// gives ui_icon_mdr_40.
	/// </summary>
	public static string[] MedalionImage = new string[]{   "ui_icon_mdr_01",
			"ui_icon_mdr_02",
			"ui_icon_mdr_03",
			"ui_icon_mdr_04",
			"ui_icon_mdr_05",
			"ui_icon_mdr_06",
			"ui_icon_mdr_07",
			"ui_icon_mdr_08",
			"ui_icon_mdr_09",
			"ui_icon_mdr_10",
			"ui_icon_mdr_11",
			"ui_icon_mdr_12",
			"ui_icon_mdr_13",
			"ui_icon_mdr_14",
			"ui_icon_mdr_15",
			"ui_icon_mdr_16",
			"ui_icon_mdr_17",
			"ui_icon_mdr_18",
			"ui_icon_mdr_19",
			"ui_icon_mdr_20",
			"ui_icon_mdr_21",
			"ui_icon_mdr_22",
			"ui_icon_mdr_23",
			"ui_icon_mdr_24",
			"ui_icon_mdr_25",
			"ui_icon_mdr_26",
			"ui_icon_mdr_27",
			"ui_icon_mdr_28",
			"ui_icon_mdr_29",
			"ui_icon_mdr_30",
			"ui_icon_mdr_31",
			"ui_icon_mdr_32",
			"ui_icon_mdr_33",
			"ui_icon_mdr_34",
			"ui_icon_mdr_35",
			"ui_icon_mdr_36",
			"ui_icon_mdr_37",
			"ui_icon_mdr_38",
			"ui_icon_mdr_39",
			"ui_icon_mdr_40"
	};
	//-------------------------------------------------
	public static string[] initDivName = new string[]{
	    "第１師団",
	    "第２師団",
	    "第３師団",
	    "第４師団",
	    "第５師団",
	    "第６師団",
	    "第７師団",
	    "第８師団",
	    "第９師団",
	    "第１０師団",
	};
}
