using UnityEngine;
using UnityEngine.SceneManagement;
using CoreSystem.RootManagers;

public class DebugRootManagerStart : MonoBehaviour
{
    /// <summary>
    /// Static, so the redirect happens at most once per run even when the scene loads again.
    /// </summary>
    static bool IsStart = false;

    [SerializeField] int _number;
    [SerializeField] string _file;

    // Use this for initialization
    void Start ()
    {
        // Only a scene played directly, without the root manager having started, is sent to the
        // init scene.
        if (!IsStart && !RootManager.isStart)
        {
            SceneManager.LoadScene("DebugInitGameScene");
            IsStart = true;
        }
    }
	
	// Update is called once per frame
	void Update ()
    {
		
	}
}
