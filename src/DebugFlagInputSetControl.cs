/*
 * Fills this object with _count copies of _prefab named "#0", "#1" and so on. Each copy's
 * DebugSystemFlag gets its index and _sysflag, and an optional Index child shows the number.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem.AdvSystem;
using System;

public class DebugFlagInputSetControl : MonoBehaviour {
    [SerializeField] GameObject _prefab;
    [SerializeField] int _count;
    [SerializeField] bool _sysflag = false;


	void Start () {
	}
	void Update () {
	}
	public void CreatePrefabs(){
	    for(int i = 0 ; i < _count ; i ++){
    		GameObject o = UnityEngine.Object.Instantiate(_prefab);
            o.transform.parent = transform;
            o.name = "#"+i;
            // The prefab must carry DebugSystemFlag, or GetComponent returns null and this throws.
            o.GetComponent<DebugSystemFlag>().index = i;
            o.GetComponent<DebugSystemFlag>().isSystem = _sysflag;
            Transform child = o.transform.Find("Index");
            if(child!=null)child.GetComponent<Text>().text = i.ToString();
	    }
	}
}
