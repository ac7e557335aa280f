/*
 * Gives the same listing as the user scenario view, but over the system data's scenario log, whose
 * elements are listed directly rather than through keys. Add and remove edit that log from the add
 * field and redraw.
 */
using UnityEngine;
using UnityEngine.UI;

//デバッグウィンドウ管理
public class DebugSystemScenarioHander : MonoBehaviour
{
	[SerializeField] Text _text;
	[SerializeField] InputField _addInput;
	[SerializeField] InputField _findInput;
	string _finds = string.Empty;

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
		foreach (var f in GameDatas.Instance.systemData.advDataControl.scenarioLog)
		{
			// Each entry is padded to 15 columns; when both tests match, the bold tags end up
			// inside the red ones.
			var s = string.Format("{0,-15}", f);
			if (s == _addInput.text)
			{
				s = "<b>" + s + "</b>";
			}
			if (!string.IsNullOrEmpty(_findInput.text) && s.IndexOf(_findInput.text) != -1)
			{
				s = "<color=red>" + s + "</color>";
			}
			_text.text += s;
		}
	}

	//追加
	public void OnAddLog()
	{
		GameDatas.Instance.systemData.advDataControl.SetSceneLog(_addInput.text);
		OnChange();
	}

	//削除
	public void OnRemoveLog()
	{
		GameDatas.Instance.systemData.advDataControl.RemoveSceneLog(_addInput.text);
		OnChange();
	}
}
