/*
 * Shows and edits one integer flag, chosen by index from the system or the user flag array
 * according to isSystem.
 */
using UnityEngine;
using UnityEngine.UI;

//デバッグウィンドウ管理
public class DebugSystemFlag : MonoBehaviour, IDebugFlagSet
{
	[SerializeField] InputField _inputField;
	public bool isSystem;
	public int index;

	// Use this for initialization
	void Start()
	{
		OnChange();
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetInit(string s)
	{
	}

	//テキスト更新
	public void OnChange()
	{
		if (isSystem)
			_inputField.text = GameDatas.Instance.systemData.Flags[index].ToString();
		else
			_inputField.text = GameDatas.Instance.userData.Flags[index].ToString();
	}

	//追加
	public void OnSet(string s)
	{
		// int.Parse throws on non-integer text before anything is stored; on success OnChange
		// re-reads the array so the field shows the stored value.
		if (isSystem)
			GameDatas.Instance.systemData.Flags[index] = int.Parse(s);
		else
			GameDatas.Instance.userData.Flags[index] = int.Parse(s);

		OnChange();
	}
}
