/*
 * Toggle for the BGM named by this object's name in the system data's BGM log. OnSet adds or
 * removes that entry, then OnChange reads the log back so the toggle shows the stored state.
 */
using UnityEngine;
using UnityEngine.UI;

using CoreSystem.RootManagers;

public class DebugBgmFlag : MonoBehaviour {
    [SerializeField] Toggle _toggle;
	// Use this for initialization
	void Start () {
	    OnChange();
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	public void OnChange(){
	    _toggle.isOn = GameDatas.Instance.systemData.advDataControl.CheckBgmLog(gameObject.name);
	}
	public void OnSet(bool b){
        CoreSystem.AdvSystem.AdvDataControlSystem advData = GameDatas.Instance.systemData.advDataControl;
        if(b)       advData.SetBgmLog(gameObject.name);
        else        advData.RemoveBgmLog(gameObject.name);
        OnChange();
	}

}
