/*
 * Runs the tab bar shared by the extra scenes. The static Extramode and Pages keep their values
 * across scene loads, and Awake puts the check mark on the button for the starting mode. Choosing
 * a different tab sets Extramode and loads that tab's scene through a modal-restore callback.
 * ResetPages sets the mode back to CG and every page to 0. OnReturnTitle turns recollection mode
 * off and goes to the title.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using CoreSystem;
using CoreSystem.AdvSystem;
using CoreSystem.RootManagers;

public class ExtraMainControl : ComponentsBase
{
    /// <summary>
    /// The order fixes the numbers 0 to 4, which serve as tab button index, Pages index and
    /// ExtraSceneDatas.GetData argument (CG 0, ALL 1, BGM 3).
    /// </summary>
    public enum ExtraMode
    {
        CG,
        ALL,
        H,
        BGM,
        ETC,
    }
    public static ExtraMode Extramode;
    [SerializeField, SetComponent("button{0}", 5)]
    private coreButtonExpander[] _button;


    [SerializeField]
    public ExtraMode startExtramode;

    /// <summary>
    /// Holds one page index per mode, indexed by (int)ExtraMode.
    /// </summary>
    public static int[] Pages = new int[5];

    void Awake()
    {
        Extramode = startExtramode;

        for (int i = 0; i < 5; i++)
        {
            _button[i].CheckTarget.SetActive(i == (int)Extramode);
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
    }
    public static void ResetPages()
    {
        Extramode = ExtraMode.CG;
        for (int i = 0; i < 5; i++)
        {
            Pages[i] = 0;
        }
    }

    public void SetPages(coreButtonEventData e)
    {
        // Tapping the tab that is already active does nothing.
        if ((int)Extramode != e.buttonIndex)
        {
            // The scene change runs inside the callback given to restorModalEvent, not right away.
            CoreModalControl.Instance.restorModalEvent(() => {
                string sceneName = string.Empty;
                switch (e.buttonIndex)
                {
                    case 0:
                        Extramode = ExtraMode.CG;
                        sceneName = "ExtraCgScene";
                        break;
                    case 1:
                        Extramode = ExtraMode.ALL;
                        sceneName = "ExtraAllScene";
                        break;
                    case 2:
                        Extramode = ExtraMode.H;
                        sceneName = "ExtraHScene";
                        break;
                    case 3:
                        Extramode = ExtraMode.BGM;
                        sceneName = "ExtraBgmScene";
                        break;
                    case 4:
                        Extramode = ExtraMode.ETC;
                        sceneName = "ExtraEtcScene";
                        break;
                }
                SceneManager.LoadScene(sceneName);
            });
        }
    }

    /// <summary>
    /// 戻るボタンを押せばタイトルに戻るようにする
    /// </summary>
    /// <param name="ev"></param>
    public void OnReturnTitle(coreButtonEventData ev)
    {
        // Recollection mode is turned off before the title is loaded.
        AdventureDataControl.RecollectionMode = false;
        CoreModalControl.Instance.restorModalEvent(() =>
        {
            RootManager.Instance.GoToTitle();
        });
    }
}
