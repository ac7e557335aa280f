using UnityEngine;

public class CreateTest : MonoBehaviour { 
	public GameObject start;


	// Use this for initialization
	void Start () {
    // Opens the assigned object as a modal as soon as the scene starts.
    CoreModalControl.Instance.activeModal(start);
	}
	
	// Update is called once per frame
	void Update () {
	
	}

}
