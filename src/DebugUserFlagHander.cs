/*
 * Lists the user flag table as key=value cells, highlighted bold and red like the scenario views.
 * Its add and remove buttons edit the user scenario log and then redraw the flag list.
 */
using UnityEngine;
using UnityEngine.UI;

//デバッグウィンドウ管理
public class DebugUserFlagHander : MonoBehaviour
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
		foreach (var f in GameDatas.Instance.userData.Flg.ToDictionary())
		{
			var s = string.Format("{0}={1}", f.Key, f.Value);
			// Pads with spaces and keeps twenty characters: "hp=5" becomes a 20-wide cell and
			// longer pairs are cut to twenty.
			s = (s + "                              ").Substring(0, 20);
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
