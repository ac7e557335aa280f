/*
 * Holds one cut of a scenario as stored in the scenario files. The default constructor gives every
 * list and sub-object a fresh instance. The copy constructor builds new instances of them all,
 * which lets XmlDecoder start a cut from an earlier one without sharing state.
 */
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace CoreSystem.AdvSystem
{
	/// <summary>
	/// One cut of a scenario: what the stage, window, sound and choices show, and where it goes next.
	/// </summary>
	[DataContract]
	public class ViewControlData
	{
		/// <summary>
		/// Every member starts non-null here, including preEvent, whose func
		/// ViewControlDataLoad.Optimization reads without a null check.
		/// </summary>
		public ViewControlData() {
			window_enable = false;
			window = new ViewTextData();
			audio = new ViewAudioData();
			select_enable = false;
			select = new List<ViewSelectData>();
			preEvent = new ViewCallbackEventData();
			anime = new ViewAnimeData();
			bgimage = new List<ViewImageData>();
			mainimage = new List<ViewImageData>();
			subimage = new List<ViewImageData>();
			camrrapos = new ViewImageData();
			bg3dimage = new ViewImageData();
			effect = new ViewEffectsData();
			lights = new ViewLightData();
			preWait = 0;
			postWait = 0;
			fileTag = string.Empty;
			controlCall = 0;
			controlCut = false;
			subTitle = string.Empty;
			jumplabel = string.Empty;
			jumpfile = string.Empty;
			jumpOtption = string.Empty;
			labelname = string.Empty;
			cutTag = string.Empty;
			cutLine = 0;
			followCamera = 0;
		}
		/// <summary>
		/// Deep copy: every list and sub-object is new, so changing the copy leaves the source as it is.
		/// </summary>
		public ViewControlData(ViewControlData d) {
			window_enable = d.window_enable;
			// Only window and preEvent are checked for null, as Optimization may drop them; any
			// other list or sub-object left null in the source makes this copy throw.
			window = d.window != null ? new ViewTextData(d.window) : null;
			audio = new ViewAudioData(d.audio);
			select_enable = d.select_enable;
			// ConvertAll gives a new list of copied choices, so editing a copied choice leaves the
			// source's choice untouched.
			select = d.select.ConvertAll(a => new ViewSelectData(a));
			preEvent = d.preEvent != null ? new ViewCallbackEventData(d.preEvent) : null;
			anime = new ViewAnimeData(d.anime);
			bgimage = d.bgimage.ConvertAll(a => new ViewImageData(a));
			mainimage = d.mainimage.ConvertAll(a => new ViewImageData(a));
			subimage = d.subimage.ConvertAll(a => new ViewImageData(a));
			camrrapos = new ViewImageData(d.camrrapos);
			bg3dimage = new ViewImageData(d.bg3dimage);
			effect = new ViewEffectsData(d.effect);
			lights = new ViewLightData(d.lights);
			preWait = d.preWait;
			postWait = d.postWait;
			fileTag = d.fileTag;
			controlCall = d.controlCall;
			controlCut = d.controlCut;
			subTitle = d.subTitle;
			jumplabel = d.jumplabel;
			jumpfile = d.jumpfile;
			jumpOtption = d.jumpOtption;
			labelname = d.labelname;
			cutTag = d.cutTag;
			cutLine = d.cutLine;
			followCamera = d.followCamera;
		}

		/// <summary>
		/// If both this and select_enable are false, Optimization stores the cut with a null
		/// window.
		/// </summary>
		[DataMember]public bool window_enable;				//ウィンドウ表示
		[DataMember]public ViewTextData window;				//ウィンドウ（表示しないカットではnull）
		[DataMember]public ViewAudioData audio;				//音声
		[DataMember]public bool select_enable;				//選択肢カット
		[DataMember]public List<ViewSelectData> select;		//選択肢
		[DataMember]public ViewCallbackEventData preEvent;	//前イベント（無いカットではnull）
		[DataMember]public ViewAnimeData anime;				//アニメ
		[DataMember]public List<ViewImageData> bgimage;		//背景 0-7
		/// <summary>
		/// Ids 10 to 19 fall past CharsStageHandler's ten sprites, so setSprites skips them and
		/// they are never drawn.
		/// </summary>
		[DataMember]public List<ViewImageData> mainimage;	//キャラ 0-19
		[DataMember]public List<ViewImageData> subimage;	//サブ 0-9
		[DataMember]public ViewImageData camrrapos;			//カメラ
		[DataMember]public ViewImageData bg3dimage;			//3D背景
		[DataMember]public ViewEffectsData effect;			//エフェクト
		[DataMember]public ViewLightData lights;			//ライト
		[DataMember]public float preWait;					//移動開始後の待ち
		[DataMember]public float postWait;
		/// <summary>
		/// AdvDataControlSystem splits this on ';' and drops empty parts and "saveTagControl", so
		/// "s01;saveTagControl;" yields the single scene tag "s01".
		/// </summary>
		[DataMember]public string fileTag;					//シーンタグ
		[DataMember]public int controlCall;					//1:呼び出し 2:戻り
		[DataMember]public bool controlCut;					//制御カット（表示しない）
		[DataMember]public string subTitle;
		[DataMember]public string jumplabel;
		[DataMember]public string jumpfile;
		[DataMember]public string jumpOtption;				//終了時のルートノード出口
		[DataMember]public string labelname;
		[DataMember]public string cutTag;
		[DataMember]public int cutLine;						//スクリプトの行
		[DataMember]public int followCamera;
	}
}
