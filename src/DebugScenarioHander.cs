/*
 * Lists the user's scenario log keys in one text field. The entry equal to the add field is shown
 * bold, and entries containing the find field are shown red. The add and remove buttons edit the
 * log using the add field's text and then redraw.
 */
using UnityEngine;
using UnityEngine.UI;

//デバッグウィンドウ管理
public class DebugScenarioHander : MonoBehaviour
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
		foreach (var f in GameDatas.Instance.advDataUser.scenarioLog.Keys)
		{
			// Left-aligns each key in 15 columns, so "s01" gets twelve trailing spaces; entries
			// are joined with no separator.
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
		GameDatas.Instance.advDataUser.SetSceneLog(_addInput.text);
		OnChange();
	}

	//削除
	public void OnRemoveLog()
	{
		GameDatas.Instance.advDataUser.RemoveSceneLog(_addInput.text);
		OnChange();
	}
}
