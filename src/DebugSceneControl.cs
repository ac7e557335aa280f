using UnityEngine;
using UnityEngine.UI;
using CoreSystem.RootManagers;

//デバッグウィンドウ管理
public class DebugSceneControl : MonoBehaviour
{

	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
	}

	//タイトルに戻る
	public void OnReturnTitle()
	{
		// Leaves the debug view and returns to the title through the root manager.
		RootManager.Instance.GoToTitle();
	}
}
