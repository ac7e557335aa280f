using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;

public class DebugLevelDropdown : MonoBehaviour {

	// Use this for initialization
	void Start () {
	    Dropdown d = GetComponent<Dropdown>();
	    // The dropdown's option order must match the debug level numbers.
	    d.value = GameDatas.debugLevel;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	/// <summary>
	/// Sets the static level only; the debugLevel field in OptionDataSet is not touched.
	/// </summary>
	public void OnChengeLevel(int i){
	    GameDatas.debugLevel = i;
	}
}
