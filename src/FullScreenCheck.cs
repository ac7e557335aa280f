/*
 * Keeps a single persistent instance that holds the window at 1280x720 and keeps the current
 * fullscreen state. When startCheck is set, it applies the size once in Awake, and every frame it
 * applies it again whenever the screen size differs.
 */
using UnityEngine;
using UnityEngine.Events;

/// <summary>
/// 画面解像度の監視
/// </summary>
[AddComponentMenu("Core/FullScreenCheck")]
public class FullScreenCheck : MonoBehaviour
{
    public static FullScreenCheck Instance;

    /// <summary>
    /// デバッグ出力
    /// </summary>
    public bool debugOutput=false;

    public bool startCheck=true;

    /// <summary>
    /// Later copies destroy their own GameObject and return before DontDestroyOnLoad or the
    /// resolution call, so only the first instance survives scene loads.
    /// </summary>
    public void Awake()
    {
        // Instance自身のgameObjectでなければ死んでもらう
        if (Instance != null && Instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else Instance = this;
       

        // シーンを超えて破棄されないように
        DontDestroyOnLoad(this.gameObject);
        if(startCheck)
        {
            Screen.SetResolution(1280, 720, Screen.fullScreen);
        }
    }

    // Use this for initialization
    void Start ()
    {
        
    }

    // Update is called once per frame
    void Update()
    {

        Check();
	}

    /// <summary>
    /// 画面解像度の状態を監視
    /// </summary>
    private void Check()
    {
        // Calls SetResolution only when a dimension differs, so an unchanged window causes no
        // call.
        if (Screen.width != 1280 || Screen.height != 720)
        {
            Screen.SetResolution(1280, 720, Screen.fullScreen);
        }
       
    }
}
