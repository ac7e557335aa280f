/*
 * A generic UI component that sits beside a Selectable of type T and turns EventSystem callbacks
 * (click, enter, exit, submit, select, deselect) into coreButtonEvent invocations. Each invocation
 * carries a coreButtonEventData holding this GameObject, the pointer data and buttonIndex. Each
 * pointer, submit and select handler first checks its own enable flag, the enabledEvent switch and
 * the target's active and interactable state, then plays an optional sound and invokes its event.
 * Submit falls back to the click path when no persistent submit listener exists, and double-tap
 * mode relies on a static field. Further helpers force the target's sprite to a chosen
 * SelectionState through overrideSprite.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using System;

namespace CoreSystem {
	///====================================================================
	/// coreExpanderBase
	///====================================================================
	public class coreExpanderBase<T>:coreExpanderEventBase, IPointerClickHandler
																			,IPointerEnterHandler, IPointerExitHandler
																			,ISubmitHandler, ISelectHandler, IDeselectHandler
																			,ICallButtonEvent 
																			where T : Selectable {

		/// <summary>
		/// Master switch for click, enter, exit, submit and select handling; OnDeselect ignores it,
		/// and OnPointerEnter still updates the selection before checking it.
		/// </summary>
		public bool enabledEvent = true;

		[SerializeField]
		protected T m_ButtonTarget = null;
		public T ButtonTarget { get { return m_ButtonTarget; } }

		[SerializeField] protected coreButtonEvent m_OnClick;	// クリック時
		[SerializeField] protected coreButtonEvent m_OnEnter;	// エンター時
		[SerializeField] protected coreButtonEvent m_OnExit;	// イグジット時
		[SerializeField] protected coreButtonEvent m_OnSelect; // セレクト時
		[SerializeField] protected coreButtonEvent m_OnDeselect;// デセレクト時
		[SerializeField] protected coreButtonEvent m_OnSubmit; // サブミット時

		public void AddClick( UnityAction<coreButtonEventData> ev ) { m_OnClick.AddListener( ev ); }
		/// <summary>
		/// RemoveAllListeners clears only run-time listeners, so listeners assigned in the
		/// inspector stay and fire alongside the new one.
		/// </summary>
		public void SetClick( UnityAction<coreButtonEventData> ev ) { m_OnClick.RemoveAllListeners(); m_OnClick.AddListener( ev ); }
		/// <summary>
		/// Swaps the whole event object, so listeners on the previous instance no longer fire from
		/// this button.
		/// </summary>
		public void SetClick( coreButtonEvent ev ) { m_OnClick = ev; }
		public void RemoveClick( UnityAction<coreButtonEventData> ev ) { m_OnClick.RemoveListener( ev ); }
		public coreButtonEvent GetClick() { return m_OnClick; }
		/// <summary>
		/// Drops both persistent and run-time listeners, so clicks no longer invoke anything.
		/// </summary>
		public void ResetClick() { m_OnClick = new coreButtonEvent(); }

		/// <summary>
		/// Enter and exit listeners run only while enableEnter or enableExit is true, and
		/// ResetControlComponents turns both off.
		/// </summary>
		public void AddEnter( UnityAction<coreButtonEventData> ev ) { m_OnEnter.AddListener( ev ); }
		public void RemoveEnter( UnityAction<coreButtonEventData> ev ) { m_OnEnter.RemoveListener( ev ); }
		public void SetEnter( coreButtonEvent ev ) { m_OnEnter = ev; }
		public void ResetEnter() { m_OnEnter = new coreButtonEvent(); }
		public void AddExit( UnityAction<coreButtonEventData> ev ) { m_OnExit.AddListener( ev ); }
		public void RemoveExit( UnityAction<coreButtonEventData> ev ) { m_OnExit.RemoveListener( ev ); }
		public void SetExit( coreButtonEvent ev ) { m_OnExit = ev; }
		public void ResetExit() { m_OnExit = new coreButtonEvent(); }

		public void AddOnSelect( UnityAction<coreButtonEventData> ev ) { m_OnSelect.AddListener( ev ); } 
		public void SetOnSelect( UnityAction<coreButtonEventData> ev ) { m_OnSelect.RemoveAllListeners(); m_OnSelect.AddListener( ev ); }
		public void SetOnSelect( coreButtonEvent ev ) { m_OnSelect = ev; }
		public void RemoveOnSelect( UnityAction<coreButtonEventData> ev ) { m_OnSelect.RemoveListener( ev ); }
		public void ResetSelect() { m_OnSelect = new coreButtonEvent(); }
        public coreButtonEvent GetOnSelect() { return m_OnSelect;}

		public void AddOnSubmit( UnityAction<coreButtonEventData> ev ) { m_OnSubmit.AddListener( ev ); } 
		public void SetOnSubmit( UnityAction<coreButtonEventData> ev ) { m_OnSubmit.RemoveAllListeners(); m_OnSubmit.AddListener( ev ); }
		public void SetOnSubmit( coreButtonEvent ev ) { m_OnSubmit = ev; }
		public void RemoveOnSubmit( UnityAction<coreButtonEventData> ev ) { m_OnSubmit.RemoveListener( ev ); }
        public coreButtonEvent GetOnSubmit() { return m_OnSubmit;}


		// コマンド有効化
        [SerializeField] protected bool m_enableClick;
		/// <summary>
		/// Setting through this property also recolours label and icon via SetLabel; writing
		/// m_enableClick directly, as ResetControlComponents does, leaves the colours unchanged.
		/// </summary>
		public bool enableClick { 
            get { return m_enableClick; } 
            set { m_enableClick = value; SetLabel( m_enableClick ); }
        }
        [SerializeField] protected bool m_enableEnter;
		public bool enableEnter { 
            get { return m_enableEnter; }
            set { m_enableEnter = value; }
        }
        [SerializeField] protected bool m_enableExit;
		public bool enableExit { 
            get { return m_enableExit; } 
            set { m_enableExit = value; }
        }

		// 状態取得
        [SerializeField] protected bool m_enableSelect;
		public bool enableSelect { 
            get { return m_enableSelect; } 
            set { m_enableSelect = value; }
        }
        [SerializeField] protected bool m_enableSubmit;
		public bool enableSubmit { 
            get { return m_enableSubmit; } 
            set { m_enableSubmit = value; }
        }

		/// <summary>
		/// Enables or disables this component and the Selectable together; the getter reports only
		/// this component's own flag.
		/// </summary>
		public bool ButtonEnabled {
			get{ return enabled; }
			set{
				enabled = value;
				m_ButtonTarget.enabled = enabled;
			}
		}
		/// <summary>
		/// A non-interactable target makes IsActiveButton true, which blocks click, enter and exit
		/// handling.
		/// </summary>
		public bool interactable {
			get { return m_ButtonTarget.interactable; }
			set { m_ButtonTarget.interactable = value; }
		}

        /// <summary>
        /// クリック時の排他制御を有効にする
        /// </summary>
        public bool ClickLock;

        /// <summary>
        /// ダブルタップ
        /// </summary>
        [SerializeField] protected bool m_DoubleTap = false;

        /// <summary>
        /// ボタンが使用不可能な状態かどうか
        /// </summary>
        private bool IsActiveButton { get { return !m_ButtonTarget.IsActive() || !m_ButtonTarget.IsInteractable(); } }

        /// <summary>
        /// 必要なコンポーネントの設定
        /// </summary>
        public virtual void ResetControlComponents() {
            // Default setup handles clicks only; hover enter and exit are switched off.
            m_enableClick = true;
            m_enableEnter = false;
            m_enableExit = false;
        }

		public virtual void SetControlComponents() {
            // Each reference is looked up only while still null, so inspector assignments take
            // priority. The label is the first Text found on this object or its children, and the
            // icon is the Image on a direct child named "Icon".
            if( m_ButtonTarget == null ) m_ButtonTarget = GetComponent<T>();
            if( m_LabelTarget == null ) m_LabelTarget = transform.GetComponentInChildren<Text>();
            if( m_IconTarget == null ) {
                Transform tr = transform.Find("Icon");
                if( tr != null ) { m_IconTarget = tr.GetComponent<Image>(); }
            }
        }

        protected override void Awake() {
            base.Awake();
        }

        void Update() {
        }

        protected int m_pointerId;

        public virtual void OnPointerClick( PointerEventData eventData ) {
            // In double-tap mode on touch input, a tap on an object other than the recorded one
            // only records it and returns. The field is not cleared afterwards, so later single
            // taps on that same object pass until another double-tap button records itself.
            if( m_DoubleTap && CoreModalControl.IsTouch ) {
                if( m_DoubleTapTarget==null || m_DoubleTapTarget!=this.gameObject ) {
                    m_DoubleTapTarget = this.gameObject;
                    return;
                }
            }else{
                // This branch also covers double-tap mode without touch. There only the left mouse
                // button proceeds, so right and middle clicks are dropped.
                if( CoreModalControl.IsTouch == false && eventData.button != PointerEventData.InputButton.Left ) {
                    return;
                }
            }

            // A click that ends a drag is ignored, as is any click while the target is inactive or
            // non-interactable.
            if( IsActiveButton || m_enableClick == false || eventData.dragging || !enabledEvent ) {
                return;
            }
            // SetLock(false) is called before the sound and listeners run.
            if( ClickLock ) { CoreModalControl.Instance.SetLock( false ); }
            if( ClickSound != null && SoundManager5.Instance != null ) {
                SoundManager5.Instance.PlaySystem( string.Empty, ClickSound );
            }

            // selectTargetDrop is always null for click, enter, exit, select and deselect data.
            m_OnClick.Invoke( new coreButtonEventData(gameObject, null, eventData, buttonIndex ) );
        }

        /// <summary>
        /// Submit
        /// </summary>
        public void OnSubmit( BaseEventData eventData ) {
            // Only enabledEvent is checked here; if the call falls back to OnPointerClick, all of
            // the click gates apply as well.
            if( enabledEvent == false ) { return; }

            // A synthetic left-button pointer lets the mouse-button filter in OnPointerClick pass
            // and gives listeners non-null eventData. Its dragging flag is false.
            var pointer = new PointerEventData( EventSystem.current );
            pointer.button = PointerEventData.InputButton.Left;

			// IsEvent counts only persistent listeners. With just run-time listeners from
			// AddOnSubmit, submit is routed to OnPointerClick, so m_OnClick fires instead and
			// double-tap mode can swallow the first submit on touch.
			if( m_OnSubmit.IsEvent ) {
                m_OnSubmit.Invoke( new coreButtonEventData(gameObject, null, pointer, buttonIndex ) );
            }else{
                OnPointerClick(pointer);
            }
        }

		/// <summary>
		/// true paints label and icon white; false paints both with m_LabelColor.
		/// </summary>
		public void SetLabel( bool b ) {
			if( m_LabelTarget != null ) {
				if( b ) { m_LabelTarget.color = Color.white; }
				else { m_LabelTarget.color = m_LabelColor; }
			}
			if( m_IconTarget != null ) {
				if( b ) { m_IconTarget.color = Color.white; }
				else { m_IconTarget.color = m_LabelColor; }
			}
		}

		public virtual void OnPointerEnter( PointerEventData eventData ) {
			// With m_SingleMode off, hovering makes this object the current selection via
			// CoreModalControl. This happens even when the button is inactive or events are
			// disabled.
			if(!m_SingleMode){
				CoreModalControl.Instance.SetSelect(gameObject);
			}

			if( IsActiveButton || m_enableEnter==false || !enabledEvent ) {
                return;
            }
            if( EnterSound != null && SoundManager5.Instance != null ) {
                SoundManager5.Instance.PlaySystem( "bExp", EnterSound );
            }

            m_OnEnter.Invoke( new coreButtonEventData(gameObject, null, eventData, buttonIndex ) );
		}

		public void OnPointerExit( PointerEventData eventData ) {
			// Exit uses its own flag, so a button can report enter without exit or the reverse.
			if( IsActiveButton || m_enableExit==false || !enabledEvent) {
                return;
            }
			if( ExitSound != null && SoundManager5.Instance != null ) {
                SoundManager5.Instance.PlaySystem( "bExp", ExitSound );
            }

            m_OnExit.Invoke( new coreButtonEventData(gameObject, null, eventData, buttonIndex ) );
		}

        /// <summary>
        /// Clears overrideSprite on every active Image under tr, including tr itself, so each falls
        /// back to its own sprite.
        /// </summary>
        public static void buttonAllOverride( Transform tr ) {
            var trs = tr.GetComponentsInChildren<Image>();
            foreach( var t in trs ) {
                t.overrideSprite = null;
            }
        }

        public void SetButtonStateReset() {
            m_ButtonTarget.image.overrideSprite = null;
        }
        public void SetButtonDisable() {
            // With Normal, the override is cleared, so a disabled button shows its plain sprite.
            SetButtonDisable(SelectionState.Normal);
        }
        /// <summary>
        /// Disables the Selectable and then draws the chosen state's sprite, so the sprite stays
        /// frozen and the Selectable no longer changes it.
        /// </summary>
        public void SetButtonDisable( SelectionState st ) {
            m_ButtonTarget.enabled = false;
            SetButtonState( st );
        }
        /// <summary>
        /// The sprite is reset before the Selectable is re-enabled, so its transition starts from
        /// the normal look.
        /// </summary>
        public void SetButtonEnable() {
            SetButtonState( SelectionState.Normal );
            m_ButtonTarget.enabled = true;
        }

        /// <summary>
        /// Reads sprites from the target's spriteState; a missing sprite there leaves
        /// overrideSprite null, which shows the Image's own sprite. Normal always clears the
        /// override.
        /// </summary>
        public void SetButtonState( SelectionState st ) {
            switch( st ) {
            case SelectionState.Normal:
                m_ButtonTarget.image.overrideSprite = null;
                break;
            case SelectionState.Highlighted:
                m_ButtonTarget.image.overrideSprite = m_ButtonTarget.spriteState.highlightedSprite;
                break;
            case SelectionState.Pressed:
                m_ButtonTarget.image.overrideSprite = m_ButtonTarget.spriteState.pressedSprite;
                break;
            case SelectionState.Disabled:
                m_ButtonTarget.image.overrideSprite = m_ButtonTarget.spriteState.disabledSprite;
                break;
            }
        }

        public virtual void OnSelect( BaseEventData eventData ) {
            if( enabledEvent==false ) { return; }
			if( SelectSound != null && SoundManager5.Instance != null ) {
                SoundManager5.Instance.PlaySystem( "bExp", SelectSound );
            }
            // A fresh PointerEventData is built because selection can come from keyboard or
            // controller navigation, where no pointer data exists.
            m_OnSelect.Invoke( new coreButtonEventData(gameObject, null, new PointerEventData(EventSystem.current),buttonIndex ) );

            // The static selectTarget is updated after listeners run. backupSelectTarget changes
            // only for objects that are active and not marked Defocus.
            selectTarget = this.gameObject;

            if( Defocus == false && this.gameObject.activeSelf) {
                backupSelectTarget = this.gameObject;
            }
        }

        public virtual void OnDeselect( BaseEventData eventData ) {
            // Runs even when enabledEvent is false, and plays no sound.
            m_OnDeselect.Invoke( new coreButtonEventData(gameObject, null, new PointerEventData(EventSystem.current), buttonIndex ) );
        }
        
		public void OnPointerDown( PointerEventData eventData ) {
		}
		
        /// <summary>
        /// TriggerEvent and ExecuteClick both pass this GameObject to
        /// CoreModalControl.ExecuteEventClick.
        /// </summary>
        public void TriggerEvent() {
            CoreModalControl.ExecuteEventClick(gameObject);
        }
		public void ExecuteClick() {
			CoreModalControl.ExecuteEventClick(gameObject);
		}
		public void ExecuteEnter() {
			CoreModalControl.ExecuteEventEnter(gameObject);
		}
		public void EventSubmit() {
			CoreModalControl.ExecuteEventSubmit( gameObject );
		}

        /// <summary>
        /// A static field in a generic class exists once per closed type, so
        /// coreExpanderBase&lt;Button&gt; and coreExpanderBase&lt;Toggle&gt; each track their own
        /// last double-tap target.
        /// </summary>
        public static GameObject m_DoubleTapTarget = null;

		public void SetBaseColor( Color c ) {
			// Colours targetGraphic, which can be a different graphic from the image whose sprite
			// SetButtonState replaces.
			m_ButtonTarget.targetGraphic.color = c;
		}
    }

    ///====================================================================
    /// coreButtonEventData
    ///====================================================================
    public class coreButtonEventData {
        public GameObject selectTarget = null;
        public GameObject selectTargetDrop = null;
        public PointerEventData eventData = null;
        /// <summary>
        /// -1 marks a missing index; every constructor calls Clear first, so fields it does not set
        /// stay null or -1.
        /// </summary>
        public int buttonIndex = -1;

        public coreButtonEventData(){ Clear(); }
        public coreButtonEventData(int o){ Clear(); buttonIndex = o; }
        public coreButtonEventData(GameObject target){ Clear(); selectTarget = target; }
        public coreButtonEventData(GameObject target, int o){ Clear(); selectTarget = target; buttonIndex = o; }
        /// <summary>
        /// A null target leaves all defaults; otherwise the object and index are copied from the
        /// component.
        /// </summary>
        public coreButtonEventData(coreExpanderEventBase target){ 
            Clear(); 
            if(target != null){ selectTarget = target.gameObject; buttonIndex = target.buttonIndex; }
        }

        public coreButtonEventData(GameObject target , GameObject droptarget ,PointerEventData ev , int o ){
            Clear(); selectTarget = target; selectTargetDrop = droptarget; eventData = ev; buttonIndex = o;
        }

        public void Clear() {
            selectTarget = null; selectTargetDrop = null; eventData = null; buttonIndex = -1;
        }
    }
    [System.Serializable] public class coreButtonEvent : UnityEngine.Events.UnityEvent<coreButtonEventData> {
        /// <summary>
        /// Counts only persistent (inspector) listeners; run-time AddListener calls do not make
        /// this true.
        /// </summary>
        public bool IsEvent { get { return GetPersistentEventCount()>0; } }
    }
    [System.Serializable] public class coreRightButtonEvent : UnityEngine.Events.UnityEvent<UnityEngine.EventSystems.PointerEventData> {
    }
}
