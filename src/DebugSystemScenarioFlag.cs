using UnityEngine;
using UnityEngine.UI;

//デバッグウィンドウ管理
public class DebugSystemScenarioFlag : MonoBehaviour
{
	[SerializeField] Text _text;
	// Use this for initialization
	void Start()
	{
		OnChange();
	}

	// Update is called once per frame
	void Update()
	{
	}

	//テキスト更新
	public void OnChange()
	{
		_text.text = string.Empty;
		// Joins every system scenario log entry with a trailing comma, e.g. "a,b,".
		foreach (var f in GameDatas.Instance.systemData.advDataControl.scenarioLog)
		{
			_text.text += f + ",";
		}
	}
}
