/*
 * Controls one adventure-player scene. Awake mounts the character and effect asset bundles, clears
 * the background, character, camera and UI handlers, and applies any background texture passed in
 * through a static field. It then hides the message window and hands itself to the data model.
 * StartAvg applies the window alpha from the model's options and starts playback, and OnDestroy
 * unmounts the bundles. The static fields, such as advMode and staticBackGround, are shared by all
 * instances and outlive the component.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem.AdvSystem
{
    /// <summary>
    /// データ制御部。
    /// </summary>
    public class AdventureDataControl : ComponentsBase
    {
        #region フィールド
        [SetComponent("BackStageHandler")]
        public BackStageHandler BackStage;
        [SetComponent("CharsStageHandler")]
        public CharsStageHandler CharsStage;
        [SetComponent("MainCameraHandler")]
        public MainCameraHandler MainCamera;
        [SetComponent("UiControl")]
        public AdventureUiControl UiBase;
        [SerializeField][SetComponent("Stage/RawImage")]
        private RawImage _RawImage;

        public static AdvStageStatus stageStatus;
        public AdvStageStatus v_stageStatus;
        public AdvOptionDataSet options;

        /// <summary>
        /// 完読以外読み込まない
        /// </summary>
        public static bool RecollectionMode;
        /// <summary>
        /// Set before the scene starts to show that texture behind the stage. Awake consumes it and
        /// resets it to null, so it applies to one scene start only.
        /// </summary>
        public static Texture2D staticBackGround;

        /// <summary>
        /// スキップモード管理。
        /// </summary>
        public bool v_skipMode;
        /// <summary>
        /// 回想モード管理。
        /// </summary>
        public bool v_sceneRecollectionMode;
        public static AdvMode advMode = AdvMode.Standby;
        [SerializeField]
        [SetComponent("AdvPlayer")]
        public AdventureDataModel avgDataModel;
        #endregion

        #region メソッド
        #region MonoBehaviour
        void OnDestroy()
        {
            AssetLoad.UnmountAssetBundles();
        }
        void Awake()
        {
            AssetLoad.MountAssetBundle("advChars");
            AssetLoad.MountAssetBundle("advEffects");
            BackStage.SetClear();
            CharsStage.SetClear();
            MainCamera.SetClear();
            UiBase.SetClear();
            // With a texture, the RawImage is tinted opaque white so the texture shows unchanged,
            // and the camera clears to transparent; without one, both are black.
            if (staticBackGround != null)
            {
                _RawImage.color = new Color(1, 1, 1, 1);
                _RawImage.texture = staticBackGround;
                MainCamera.targetCamera.backgroundColor = Color.clear;
            }
            else
            {
                _RawImage.color = new Color(0, 0, 0, 1);
                _RawImage.texture = null;
                MainCamera.targetCamera.backgroundColor = Color.black;
            }
            staticBackGround = null;
            UiBase.NoneWaits();
            UiBase.windowHide();

            // The model receives this control only after every handler has been cleared and the
            // window hidden.
            avgDataModel.SetControl(this);

        }

        void Start()
        {
        }

        void Update()
        {
        }
        #endregion
        /// <summary>
        /// Overwrites each pixel of mip level 0 with black. GetPixels and SetPixels need a readable
        /// texture, and nothing changes on screen until Apply uploads the pixels.
        /// </summary>
        public void FillColor(Texture2D t)
        {
            var colors = t.GetPixels();  // 一番目のMipmapの色配列を取得
            for (int i = 0; i < colors.Length; i++)
            {
                colors[i] = Color.black;  // 色配列を書き換え
            }
            t.SetPixels(colors);  // Mipmapに上部分色配列を登録（引数のlevelを省略した場合は、一番目のMipmapが対象となる）
            t.Apply();  // 変更したMip mapをアプリケーションに適用する。
        }

        public void StartAvg()
        {
            // Uses the model's options, not this component's own options field.
            this.UiBase.SetWindowAlpha(avgDataModel.options.windowAlpha);
            avgDataModel.OnStartAvg();
        }
        public static void OnResetControl()
        {
            AdventureDataModel.SetStandby();
        }
        #endregion
    }
}
