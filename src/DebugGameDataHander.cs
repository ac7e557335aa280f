/*
 * Holds input field arrays for resources, medals and divisions; the get and set handlers have no
 * statements, so pressing them changes nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem.AdvSystem;

public class DebugGameDataHander : MonoBehaviour {
    [SerializeField] InputField[] _resource;
    [SerializeField] InputField[] _medals;
    [SerializeField] InputField[] _div;

	void Start () {
	}
	
	void Update () {
	
	}
	public void OnGetResource(){
	}
	public void OnSetResource(){
	}
	public void OnGetMedal(){
	}
	public void OnSetMedal(){
	}
	public void OnSetDiv(){
	}

}
