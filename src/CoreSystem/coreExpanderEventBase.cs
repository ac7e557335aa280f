/*
 * Common base for the expander components: static selection slots shared by all instances, a
 * button index, label, icon and check references, sound clips and a saved position. The sound
 * getters prefer a SoundResources asset when one is assigned, so the setters affect playback only
 * without it. Static helpers compute a rectangle from a RectTransform and find a child component
 * by name. The file also holds a small component that shows help text on select and clears it on
 * deselect.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Linq;

namespace CoreSystem {
	///====================================================================
	/// ★基本ExpanderBase
	///====================================================================
	public class coreExpanderEventBase : UIBehaviour {
		
        /// <summary>
        /// Static, so one value is shared by every expander; coreExpanderBase.OnSelect writes
        /// selectTarget and backupSelectTarget.
        /// </summary>
        public static GameObject 	selectTarget;
        public static GameObject 	selectTargetDrop;
        public static GameObject 	backupSelectTarget;
        /// <summary>
        /// Order matches the cases handled by SetButtonState in coreExpanderBase.
        /// </summary>
        public enum SelectionState{
	        Normal = 0,
	        Highlighted = 1,
	        Pressed = 2,
	        Disabled = 3,
        }
		/// <summary>
		/// Copied into each coreButtonEventData so listeners can tell buttons apart.
		/// </summary>
		public  int buttonIndex;

        [SerializeField] protected Text 			m_LabelTarget = null;	// ラベル
		public 	Text 	LabelTarget { get{ return m_LabelTarget; } set{ m_LabelTarget=value; } }	// ラベル
		[SerializeField] protected Color 			m_LabelColor;			// ラベル色
        [SerializeField] protected Image 			m_IconTarget = null;	// アイコン
		public	Image 	IconTarget { get{ return m_IconTarget; } }	// アイコン

        [SerializeField] protected GameObject 		m_CheckTarget;			// 選択中を示す画像
		public 	GameObject 	CheckTarget { 
            get{ return m_CheckTarget; } 
            set{ m_CheckTarget=value; }
        }	// 選択中を示す画像


        /// <summary>
        /// SetSnapPos captures the world position and GetSnapPos moves the object back to it. Only
        /// x and y are kept, so z becomes 0 on restore.
        /// </summary>
        protected Vector2 	m_SnapPos;
		public 	Vector2 	snapPos { get{ return m_SnapPos; } }

		/// <summary>
		/// SE
		/// </summary>
        [SerializeField] protected SoundResources _soundResources;
        
        [SerializeField] protected AudioClip  _ClickSound;
        [SerializeField] protected SoundResources.SoundType _ClickSoundType;

        [SerializeField] protected AudioClip  _EnterSound;
        [SerializeField] protected SoundResources.SoundType _EnterSoundType = SoundResources.SoundType.Enter;
        [SerializeField] protected AudioClip  _ExitSound;
        [SerializeField] protected SoundResources.SoundType _ExitSoundType = SoundResources.SoundType.Exit;
        [SerializeField] protected AudioClip  _SelectSound;
        [SerializeField] protected SoundResources.SoundType _SelectSoundType = SoundResources.SoundType.Select;

        /// <summary>
        /// When true, OnSelect still records selectTarget but never makes this object the
        /// backupSelectTarget.
        /// </summary>
        public  bool        Defocus;

        /// <summary>
        /// When false, hovering the pointer over the button selects it (see OnPointerEnter).
        /// </summary>
        [SerializeField] protected bool        m_SingleMode=true;

        /// <summary>
        /// When _soundResources is set, a clip given through the setter is ignored because the
        /// getter reads the asset.
        /// </summary>
        public AudioClip ClickSound { get { return ( _soundResources != null ) ?_soundResources.GetTypeAudio( _ClickSoundType ):_ClickSound; } set{ _ClickSound = value; } }
        public AudioClip EnterSound { get { return ( _soundResources != null ) ?_soundResources.GetTypeAudio( _EnterSoundType ):_EnterSound; } set{ _EnterSound = value; } }
        public AudioClip ExitSound { get { return ( _soundResources != null ) ?_soundResources.GetTypeAudio( _ExitSoundType ):_ExitSound; } set{ _ExitSound = value; } }
        public AudioClip SelectSound { get { return ( _soundResources != null ) ?_soundResources.GetTypeAudio( _SelectSoundType ):_SelectSound; } set{ _SelectSound = value; } }


        /// <summary>
        /// DragAndDrop設定
        /// </summary>
        public object DragData { get; set; }

        protected override void Awake() {
            base.Awake();
        }

        void Update() {
        }

        /// <summary>
        /// 座標の復元
        /// </summary>
        public void GetSnapPos(){
            transform.position = new Vector2( m_SnapPos.x , m_SnapPos.y );
		}
        /// <summary>
        /// 座標の取得
        /// </summary>
        public void SetSnapPos(){
            m_SnapPos = new Vector2( transform.position.x , transform.position.y );
		}

        public static Rect GetRectPos( GameObject obj ) {
            var rc=obj.GetComponent<RectTransform>();
            var pos=rc.position;
            var piv=rc.pivot;
            var sz=rc.rect;

            Debug.Log("targetsize("+obj.name+")= "+pos.x+","+pos.y+" "+sz.width+","+sz.height );
            // The rect starts at the bottom-left corner: position minus size times pivot. For
            // example, position (100,50), size 200x40 and pivot (0.5,0.5) give Rect(0,30,200,40).
            // Every call also writes a debug log.
            return new Rect(pos.x-sz.width*piv.x,pos.y-sz.height*piv.y,sz.width,sz.height);
        }

        public static T GetChildComponent<T>( GameObject go , string nm ) where T:MonoBehaviour
        {
            // Searches only active children, including go itself; FirstOrDefault returns null when
            // no name matches.
            var trs= go.GetComponentsInChildren<T>();
            return trs.FirstOrDefault(a=> a.name==nm);
        }
        public T GetFindComponent<T>( string s )
        {
            // The child at path s must exist; a failed Find leaves tr null and GetComponent then
            // throws.
            var tr = transform.Find( s );
            return tr.GetComponent<T>();
        }

		public bool IsCheck {
			get {
	            // Reports false when no check image is assigned; otherwise the check object's own
	            // active flag.
	            if( m_CheckTarget != null ) { return m_CheckTarget.activeSelf; }
	            return false;
	        }
		}
        public void SetActiveCheck( bool b) {
            if( m_CheckTarget != null ) { m_CheckTarget.SetActive(b); }
        }
    }

    ///====================================================================
    /// coreHelpExpander
    ///====================================================================
    [AddComponentMenu("Core/Expander/coreHelpExpander")]
    [DisallowMultipleComponent]
	public class coreHelpExpander : MonoBehaviour, ISelectHandler, IDeselectHandler {

        /// <summary>
        /// Target label that shows _help while this object is selected; both handlers do nothing
        /// when it is unset.
        /// </summary>
        [SerializeField] UnityEngine.UI.Text _text;
        [SerializeField,TextArea(2,2)] string _help;

        void Update() {
        }

        public virtual void OnSelect( BaseEventData eventData ) {
            if(_text!=null){ _text.text = _help; }
        }
        public virtual void OnDeselect( BaseEventData eventData ) {
            if(_text!=null){ _text.text = string.Empty; }
        }
    }
}
