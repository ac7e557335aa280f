/*
 * Lets UI events move RootManager to another node. String forms call GoNode with a name and
 * integer forms call GoNextNode; the selection variants use the selected object's name.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem.RootManagers;

public class DebugTopSceneControl : MonoBehaviour
{
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{
	}

	//次イベント
	public void OnNext()
	{
		RootManager.Instance.GoNode("next");
	}

	//ジャンプイベント
	public void OnJump()
	{
		RootManager.Instance.GoNode("jump");
	}
	public void OnJump(string s)
	{
		RootManager.Instance.GoNode(s);
	}

	public void OnJump(int n)
	{
		RootManager.Instance.GoNextNode(n);
	}
	public void OnJumpId(string s)
	{
		RootManager.Instance.GoNextNode(int.Parse(s));
	}

	//選択されたアイテムにジャンプ
	public void OnJumpNext()
	{
		GameObject current = EventSystem.current.currentSelectedGameObject;
		RootManager.Instance.GoNode(current.name);
	}
	//選択されたアイテムにジャンプ
	public void OnJumpName()
	{
		GameObject current = EventSystem.current.currentSelectedGameObject;
		// The selected object's name must parse as an integer, so a button named "12" jumps to 12
		// and a non-numeric name throws.
		RootManager.Instance.GoNextNode(int.Parse(current.name));
	}
}
