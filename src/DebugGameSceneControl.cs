/*
 * Debug menu buttons: start normal loading through GameDatas, go to the "avgsingle" root node, or
 * return through "back".
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CoreSystem.RootManagers;
using UnityEngine.UI;


public class DebugGameSceneControl : MonoBehaviour {

	void Start () {
	}
	void Update () {
	}
	public void OnNormalStart(){
	    GameDatas.Instance.loadProcessStart();
	}
	public void OnAvgSingle(){
		RootManager.Instance.GoNode("avgsingle");
	}
	public void OnReturn(){
		RootManager.Instance.GoNode("back");
	}

}
