using UnityEngine;
using UnityEngine.UI;
using CoreSystem.AdvSystem;
using CoreSystem.RootManagers;

public class DebugEventControl : MonoBehaviour {
	//　仮　debug用を書いています
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Leaves the debug screen and returns straight to the title.
	/// </summary>
	public void OnReturnTitle(){
	    RootManager.Instance.GoToTitle();
	}
}
