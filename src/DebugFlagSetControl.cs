/*
 * Rebuilds its children as one _prefab copy per file matching _files under the project's data
 * folder joined with _directory, subfolders included. Each copy, and its optional Label, is named
 * after the file name without extension.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem.AdvSystem;
using System.IO;
using System;

public class DebugFlagSetControl : MonoBehaviour {
    [SerializeField] GameObject _prefab;
    [SerializeField] string _directory = "GameBundles/advEvents";
    [SerializeField] string _files = "*.bytes";


	void Start () {
	}
	void Update () {
	}
    public void CreatePrefabs(){
        // Goes from the last child back so removing one does not shift the indices still to visit,
        // and DestroyImmediate clears old children before new ones are added.
        for(int i = gameObject.transform.childCount -1 ; i >= 0 ; i--)	DestroyImmediate(gameObject.transform.GetChild(i).gameObject);
	    string path = Application.dataPath + "/" + _directory; 
	    string[] filePath = Directory.GetFiles(path,_files,SearchOption.AllDirectories);
	    Debug.Log("filePath= "+filePath.Length);
	    foreach( string file in filePath ){
    		GameObject o = UnityEngine.Object.Instantiate(_prefab);
            o.transform.parent = transform;
            o.name = Path.GetFileNameWithoutExtension(file);
            Transform child = o.transform.Find("Label");
            if(child!=null)child.GetComponent<Text>().text = o.name;
	    }
	}
}
