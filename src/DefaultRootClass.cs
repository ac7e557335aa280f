/*
 * Root-manager event handlers that prepare subsystems before a node runs; each returns 0. The
 * adventure starters set AdventureDataControl's mode and the shared user data's scenario file,
 * jump label and start index, from the node's options or its name. The movie and splash starters
 * copy options into static settings on their controls. Five starters only return 0.
 */
using CoreSystem.RootManagers;
using CoreSystem.AdvSystem;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using MsgPack.Serialization;
using System.Globalization;

/// <summary>
///エラー回避暫定用
/// </summary>
public class DefaultRootClass : RootManagerEvent
{
	public int Setinitialize(){
		Debug.Log("Setinitialize= "+_savenode.currentNode.guid);
		return 0;
	}
	//-------------------------------------------------------------------------

	public int SetTitleStarter(){
		return 0;
	}


	public int SetAvgStarter(){
		AdventureDataControl.advMode = AdvMode.normal;
		AdvDataControlUser controlData = GameDatas.Instance.advDataUser;
		Debug.Log("controlData.jumpfile= "+controlData.jumpfile);
		Debug.Log("controlData.jumplabel= "+controlData.jumplabel);

		// With no options the filename and label keep their values and neither isLoaded nor
		// indexNum is touched; with {"ch01", ""} filename becomes ch01 and the empty label option
		// leaves jumplabel as it was.
		if(_option != null && _option.Length > 0){
			if(!string.IsNullOrEmpty( _option[0] ))	controlData.filename = _option[0];
			if(_option.Length > 1 ){
				if(!string.IsNullOrEmpty( _option[1] ))	controlData.jumplabel =  _option[1];
			}
			AdventureDataModel.isLoaded = GameDatas.isLoaded;
			// A fresh start resets the index so playback begins at the top; after loading a save
			// the saved index is kept.
			if(!GameDatas.isLoaded)	controlData.indexNum = 0;
		}
		return 0;
	}
	public int SetAvgStarterName(){
		AdventureDataControl.advMode = AdvMode.normal;
		AdvDataControlUser controlData = GameDatas.Instance.advDataUser;
		// The scenario file is taken from the node's name rather than from its options.
		controlData.filename = _node.Name;
		AdventureDataModel.isLoaded = GameDatas.isLoaded;
		if(!GameDatas.isLoaded)	controlData.indexNum = 0;
		return 0;
	}
	public int SetAvgStarterMode(){
		// "simple" and "locked" choose those modes; any other text, the empty string included,
		// gives normal.
		switch(_option[0]){
		case "simple":
				AdventureDataControl.advMode = AdvMode.simple;
				break;
		case "locked":
				AdventureDataControl.advMode = AdvMode.locked;
				break;
		default:
				AdventureDataControl.advMode = AdvMode.normal;
				break;
		}
		AdventureDataControl.OnResetControl();
		AdvDataControlUser controlData = GameDatas.Instance.advDataUser;
		Debug.Log("controlData.jumpfile= "+controlData.jumpfile);
		Debug.Log("controlData.jumplabel= "+controlData.jumplabel);
		AdventureDataModel.isLoaded = GameDatas.isLoaded;
		if(!GameDatas.isLoaded)	controlData.indexNum = 0;
		return 0;
	}
	//-------------------------------------------------------------------------
	public int OnMainMenuStarter(){
		return 0;
	}
	//-------------------------------------------------------------------------
	public int onDgnStarter(){
		return 0;
	}
	//-------------------------------------------------------------------------
	public int onBatStarter(){
		return 0;
	}
	//-------------------------------------------------------------------------
	public int onTopStarter(){
		return 0;
	}
	/// <summary>
	/// Both the movie name and its duration must be non-empty, or neither is set. The duration goes
	/// through float.Parse with a dot as the decimal mark, so text that is not a number throws.
	/// </summary>
	public int SetMovieStarter(){
		if( _option.Length > 1 && _option[0] != string.Empty && _option[1] != string.Empty){
			moviePlayControl.movieName = _option[0];
			moviePlayControl.duration = float.Parse(_option[1], CultureInfo.InvariantCulture);
		}
		return 0;
	}
	
	public int SetSplashSceneStarter(){
		// Same rule as SetMovieStarter for image and duration; e.g. {"logo", "2.5", ""} sets image
		// logo for 2.5 and leaves soundFile unchanged, since the third option is checked on its
		// own.
		if( _option.Length > 1 && _option[0] != string.Empty && _option[1] != string.Empty){
			SplashSceneControl.imageFile = _option[0];
			SplashSceneControl.duration = float.Parse(_option[1], CultureInfo.InvariantCulture);
		}
		if( _option.Length > 2 && _option[2] != string.Empty ){
			SplashSceneControl.soundFile = _option[2];
		}
		return 0;
	}

}
