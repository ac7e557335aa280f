using UnityEngine;
using UnityEngine.UI;

//デバッグウィンドウ管理
public class DebugScenarioFlag : MonoBehaviour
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
		// The toggle mirrors the user scene log entry named after this GameObject.
		_toggle.isOn = GameDatas.Instance.advDataUser.CheckSceneLog(gameObject.name);
	}

	//セット
	public void OnSet(bool b)
	{
		if (b) GameDatas.Instance.advDataUser.SetSceneLog(gameObject.name);
		else GameDatas.Instance.advDataUser.RemoveSceneLog(gameObject.name);
		OnChange();
	}
}
