using UnityEngine;

public class bg3dPrefabs : MonoBehaviour {

	// Use this for initialization
	void Awake () {

		GameObject prefab = (GameObject)Resources.Load ("shops");
		GameObject instance =  Instantiate(prefab, this.transform.position, Quaternion.identity);
        instance.transform.parent = this.transform;

	}
	
	void Start () {
	
	}
        // Update is called once per frame
        void Update()
        {

        }
}
