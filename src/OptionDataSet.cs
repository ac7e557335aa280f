/*
 * Serializable option data for the whole game, grouped into sub-objects for general, adventure,
 * audio, battle and dungeon settings. Fields marked DataMember form the saved shape;
 * AdvOptionDataSet's two folder names are not marked. The constructor and each group's ResetValue
 * set every default, so a new object is fully filled, and calling ResetValue again restores one
 * group. GetSaveTarget derives a save slot from the current user, and SetSystemInfo builds a
 * device description string.
 */
using System;
using UnityEngine;
using System.Runtime.Serialization;
using CoreSystem.AdvSystem;
using System.Security.AccessControl;

[DataContract]
public class OptionDataSet : IGameDatasDataBase
{
	[DataMember]
	public bool fullScreen;			//フルスクリーン
    [DataMember]
    public int currentUserNo;
    [DataMember]
    public string currentUserName;
    [DataMember]
    public int newUserNo;
    [DataMember]
    public int currentUserPage;
	[DataMember]
	public int debugLevel;
	[DataMember]
	public string systemInfo;		//gameプレイ時デバッグログに設定されるシステム情報
	[DataMember]
	public string systemInfo2;	//gameプレイ時デバッグログに設定されるシステム情報
	[DataMember]
	public DefaultDataSet defaultOption;
	[DataMember]
	public AdvOptionDataSet advOption;
	[DataMember]
	public AudioDataSet audioOption;
	[DataMember]
	public BattleOptionDataSet battleOption;
	[DataMember]
	public DungeonOptionDataSet dungeonOption;
    [DataMember]
	public string gameSeriale;
    [DataMember]
	public string eqCode;
    [DataMember]
	public string productName;
	//===============================================================

	public OptionDataSet ()
	{
		fullScreen = false;
        // Starts at 1, a valid user; GetSaveTarget treats 0 or less as no user.
        currentUserNo = 1;
        currentUserName = string.Empty;
        newUserNo = -1;
        currentUserPage = 0;
		debugLevel = 0;
		systemInfo = string.Empty;
		systemInfo2 = string.Empty;
		defaultOption = new DefaultDataSet();
		advOption = new AdvOptionDataSet();
		audioOption = new AudioDataSet();
		battleOption = new BattleOptionDataSet();
		dungeonOption = new DungeonOptionDataSet();
	}
    /// <summary>
    /// Wraps user numbers into slots 1 to n: with n = 3, users 1, 3, 4 and 5 give 1, 3, 1 and 2. A
    /// user of 0 or less gives 0, and n = 0 with a positive user throws DivideByZeroException.
    /// </summary>
    public int GetSaveTarget(int n){
        if(currentUserNo > 0){
            return (currentUserNo - 1) % n + 1;
        }
        return 0;
    }

	public void SetSystemInfo(){
		Resolution r = Screen.currentResolution;
		// systemInfo2 is rebuilt on every call from the version, OS, graphics API, device name,
		// video memory in MB and current resolution with refresh rate.
		systemInfo2 = string.Format( "Version {0} {1} {2} {3}/{4}MB {5}x{6}@{7}Hz",GameDatas.Instance.systemVersion,UnityEngine.SystemInfo.operatingSystem,UnityEngine.SystemInfo.graphicsDeviceType,UnityEngine.SystemInfo.graphicsDeviceName,UnityEngine.SystemInfo.graphicsMemorySize,r.width,r.height,r.refreshRate );
		// systemInfo is filled only while empty, so it keeps the first description recorded.
		if(string.IsNullOrEmpty(systemInfo))	systemInfo = systemInfo2;
	}
	/// <summary>
	/// Both values are stored as given, with no check.
	/// </summary>
	public void SetSeriale(string s,string n){
		gameSeriale = s;
		eqCode = n;
	}
	public void OnLoadDataEnd(){
	}
	public object OnTestOutPut(){return this;}
}

[DataContract]
public class DefaultDataSet  : IOptionDataSetBase{
    [DataMember]
	public bool quitDialog;
    [DataMember]
	public bool quickSaveDialog;
    [DataMember]
	public bool quickLoadDialog;
    [DataMember]
	public bool sleepDialog;
    [DataMember]
	public bool battleStartDialog;
    [DataMember]
	public int windowSize;
    /// <summary>
    /// Ten flags, each set to true by ResetValue.
    /// </summary>
    [DataMember]
	public bool[] Dialogs;
    [DataMember]
	public int controlerMode;
    [DataMember]
	public float movespeed;
    [DataMember]
	public int targetFrameRate;
	public DefaultDataSet(){
		ResetValue();
	}	
	public void ResetValue(){	
	    quitDialog = true;
	    quickSaveDialog = true;
	    quickLoadDialog = true;
	    sleepDialog = true;
	    battleStartDialog = true;
	    windowSize = 0;
	    // A new array replaces the old one, so any other holder of the old array no longer sees
	    // these values.
	    Dialogs = new bool[]{true,true,true,true,true,true,true,true,true,true};
	    controlerMode = 0;
	    movespeed = 0.3f;//stick
	    targetFrameRate = 1;
    }
}

/// <summary>
///音声BGMSEデータ系
/// </summary>
[DataContract]
public class AudioDataSet  : IOptionDataSetBase{
    [DataMember]
	public float MasterVolume;
    [DataMember]
	public float BgmVolume;
    [DataMember]
	public float SystemVolume;
    [DataMember]
	public float FxVolume;
    [DataMember]
	public float VoiceVolume;
    [DataMember]
	public float VoiceBackVolume;
    [DataMember]
	public bool MasterVolumeMute;
    [DataMember]
	public bool BgmVolumeMute;
    [DataMember]
	public bool SystemVolumeMute;
    [DataMember]
	public bool FxVolumeMute;
    [DataMember]
	public bool VoiceVolumeMute;
    /// <summary>
    /// Allocated once with 30 slots; ResetValue sets each slot to 1 but never changes its length.
    /// </summary>
    [DataMember]
	public float[] subVoiceVolume = new float[30];
	public AudioDataSet(){
		ResetValue();
	}	
	/// <summary>
	/// The mute flags are left as they are; on a new object they are false.
	/// </summary>
	public void ResetValue(){	
		MasterVolume = 0.7f;
		BgmVolume = 0.7f;
		SystemVolume = 1;
		FxVolume = 0.7f;
		VoiceVolume = 1;
		VoiceBackVolume = 0.7f;
		for(int i = 0 ; i < subVoiceVolume.Length ; i++){
			subVoiceVolume[i] = 1;
		}
	}
}

[DataContract]
public class BattleOptionDataSet  : IOptionDataSetBase{
    [DataMember]
	public bool clickWait;
    [DataMember]
	public float batttleSpeed;
    [DataMember]
	public float batttleMoved;
    [DataMember]
	public bool voice;
    [DataMember]
	public bool particle;
    [DataMember]
	public bool cutIn;
    [DataMember]
	public int script;
	public BattleOptionDataSet(){
		ResetValue();
	}	
	/// <summary>
	/// Speed and move values reset to 1; every switch is on except script, which goes to 0.
	/// </summary>
	public void ResetValue(){	
		clickWait = true;
		batttleSpeed = 1;
		batttleMoved = 1f;
		voice = true;
		particle = true;
		cutIn = true;
		script = 0;
	}
}

[DataContract]
public class DungeonOptionDataSet : IOptionDataSetBase{
    [DataMember]
	public bool moveSpeed;
    [DataMember]
	public bool RootSearch;
	public DungeonOptionDataSet(){
		ResetValue();
	}
	
	/// <summary>
	/// Both switches are reset to on.
	/// </summary>
	public void ResetValue(){
		moveSpeed = true;
		RootSearch = true;
	}
}

namespace CoreSystem.AdvSystem
{
	/// <summary>
	/// アドベンチャーのオプション
	/// </summary>
	[DataContract]
	public class AdvOptionDataSet : IOptionDataSetBase{
		[DataMember]
		public float textSpeeds;
		[DataMember]
		public float autoModeTime;
		[DataMember]
		public bool skipModeType;
		[DataMember]
		public bool skipModeColor;
		[DataMember]
		public bool skipModeSelect;
		[DataMember]
		public bool skipModeScene;
		[DataMember]
		public float windowAlpha;
		[DataMember]
		public bool sceneJump;
		[DataMember]
		public int sceneSkipS;
		[DataMember]
		public int sceneSkipH;
		[DataMember]
		public bool sceneSkipT;
		[DataMember]
		public bool VoiceCutEnable;
		[DataMember]
		public bool backVoiceEnable;
		[DataMember]
		public bool MoveActionEnable;
		/// <summary>
		/// Folder under StreamingAssets that holds the scenario files; not saved.
		/// </summary>
		public string loadDataDir = "scenario";
		/// <summary>
		/// Background images whose path holds this folder are recorded as seen CG; not saved.
		/// </summary>
		public string savedImageDir = "advEvents";
		public AdvOptionDataSet(){
			ResetValue();
		}
		/// <summary>
		/// Text speed 5 and auto wait 3; color and choice skipping are on, while type and scene
		/// skipping are off; window alpha is 0.8, and voice cut, background voice and move actions
		/// are on.
		/// </summary>
		public void ResetValue(){
			textSpeeds = 5;
			autoModeTime = 3;
			skipModeType = false;
			skipModeColor = true;
			skipModeSelect = true;
			skipModeScene = false;
			windowAlpha = 0.8f;
			sceneJump = false;
			sceneSkipS = 0;
			sceneSkipH = 0;
			sceneSkipT = false;
			VoiceCutEnable = true;
			backVoiceEnable = true;
			MoveActionEnable = true;
		}
	}
}
