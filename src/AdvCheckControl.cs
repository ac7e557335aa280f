/*
 * Builds a list of scenario buttons at startup and starts the chosen scenario when one is clicked.
 * Start reads either .xml files under the project's GameBundles/importTxt folder or .bytes files
 * under StreamingAssets/scenario, depending on xml. It clones btn once per file into Canvas/Panel
 * and names both the clone and its Text child after the file name without extension. OnAvg reads
 * that name back from the selected object, so the button name carries the scenario choice.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using System.IO;
using CoreSystem.RootManagers;
using CoreSystem.AdvSystem;


public class AdvCheckControl : MonoBehaviour {  
    public bool xml = false;
    public GameObject btn;
    // Use this for initialization
    void Start () {
        string path;
        string[] allfilePath;
        if(xml){
            path =  Application.dataPath+ "/GameBundles/importTxt"; 
            // AllDirectories includes subfolders, so two files with the same name in different
            // folders give two buttons with the same name.
            allfilePath = Directory.GetFiles(path,"*.xml",SearchOption.AllDirectories);
        }
        else{
            path =  Application.streamingAssetsPath+ "/scenario"; 
            allfilePath = Directory.GetFiles(path,"*.bytes",SearchOption.AllDirectories);
        }
        for (int i=0; i<allfilePath.Length; i++) {
            string fileName = Path.GetFileNameWithoutExtension(allfilePath[i]);
             
            GameObject button = Instantiate(btn);
            // If Canvas/Panel is not in the scene, Find returns null and this line throws.
            button.transform.parent = GameObject.Find("Canvas/Panel").transform;
            button.name = fileName;
            
            Transform child = button.transform.Find("Text");
            Text label = child.transform.GetComponent<Text>();
            label.text = fileName;
            
        }
    
    }
    
    // Update is called once per frame
    void Update () {

    }

    public void OnAvg(BaseEventData eventData){
        AdvDataControlUser controlData = GameDatas.Instance.advDataUser;
        controlData.filename = eventData.selectedObject.name;
        // Index 0 makes the chosen scenario play from its start; with the root manager running the
        // flow moves to its "next" node, otherwise the AdvViews scene is loaded directly.
        controlData.indexNum = 0;

        if(RootManager.isStart){
			RootManager.Instance.GoNode("next");
		}
        else
            SceneManager.LoadScene("AdvViews");
    }
    public void OnDebugMain(){
        RootManager.Instance.GoNode("back");        
    }
}
