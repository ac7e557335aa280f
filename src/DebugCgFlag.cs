/*
 * Toggle bound to one entry, keyed by this object's name, in either the system data's seen-image
 * log or its BGM log, as chosen by _flagType. SetInit renames the object and its Label text to the
 * key and syncs the toggle. OnChange copies the stored state into the toggle, and OnSet writes the
 * toggle's state into the log.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;

using CoreSystem.RootManagers;

using CoreSystem.AdvSystem;


public class DebugCgFlag : MonoBehaviour,IDebugFlagSet {
    [SerializeField] Toggle _toggle;
    [SerializeField] FlagType _flagType = FlagType.image;
    public enum FlagType{ image, bgm }

	void Start () {
	    _toggle = GetComponent<Toggle>();
	    OnChange();
	}
	
	void Update () {
	
	}
	
	public void SetInit(string s){
        gameObject.name = s;
		transform.Find("Label").GetComponent<Text>().text = s;
	    // Fetching the toggle here lets SetInit work when called right after instantiation, before
	    // Start has run.
	    _toggle = GetComponent<Toggle>();
	    OnChange();
	}

	public void OnChange(){
		switch(_flagType){
		case FlagType.image:	_toggle.isOn = GameDatas.Instance.systemData.advDataControl.CheckImageLog2(gameObject.name);	break;
		case FlagType.bgm:		_toggle.isOn = GameDatas.Instance.systemData.advDataControl.CheckBgmLog(gameObject.name);	break;
		}
	}
	public void OnSet(bool b){
		CoreSystem.AdvSystem.AdvDataControlSystem advData = GameDatas.Instance.systemData.advDataControl;
		switch(_flagType){
		case FlagType.image:
			if(b)	advData.SetImageLog(gameObject.name);
			else	advData.RemoveImageLog(gameObject.name);
			break;
		case FlagType.bgm:
			if(b)	advData.SetBgmLog(gameObject.name);
			else	advData.RemoveBgmLog(gameObject.name);
			break;
		}
	}

}
