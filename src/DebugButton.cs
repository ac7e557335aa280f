/*
 * Debug buttons that move the root manager's flow. OnNext, OnNextWin and OnNextLose all go to the
 * "next" node, OnJump goes to "jump" or a numbered next node, and OnJumpID uses id either way.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;
using CoreSystem.RootManagers;
using CoreSystem.AdvSystem;

public class DebugButton : MonoBehaviour {
	public string title = string.Empty;
	public bool numeric = true;
	public string id = string.Empty;
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	public void OnNext(){
		RootManager.Instance.GoNode("next");	
	}
	public void OnNextWin(){
		RootManager.Instance.GoNode("next");	
	}
	public void OnNextLose(){
		RootManager.Instance.GoNode("next");	
	}
    public void OnJump(){
		RootManager.Instance.GoNode("jump");	
	}
    public void OnJump(int n){
		RootManager.Instance.GoNextNode(n);	
	}
    public void OnJumpID(){
		// int.Parse throws when id is not a whole number, including the empty default.
		if(numeric)	RootManager.Instance.GoNextNode( int.Parse( id ) );
		else		RootManager.Instance.GoNode( id );	
	}
}
