using UnityEngine;
using UnityEngine.UI;

//デバッグウィンドウ管理
public class DebugNodeFlag : MonoBehaviour
{
	[SerializeField] Toggle _toggle;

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
		// The toggle mirrors the image log entry named after this GameObject.
		_toggle.isOn = GameDatas.Instance.systemData.advDataControl.CheckImageLog2(gameObject.name);
	}

	//セット
	public void OnSet(bool b)
	{
		var system = GameDatas.Instance.systemData.advDataControl;
		if (b) system.SetImageLog(gameObject.name);
		else system.RemoveImageLog(gameObject.name);
		OnChange();
	}
}
