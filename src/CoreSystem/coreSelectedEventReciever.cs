using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using CoreSystem;

namespace CoreSystem
{
	[ AddComponentMenu( "Core/Expander/Navigation/coreSelectedEventReciever")]
	[ DisallowMultipleComponent()]
	public class coreSelectedEventReciever : MonoBehaviour, ISubmitHandler, ISelectHandler, IPointerClickHandler
	{
		private Button _ButtonTarget;

		#if UNITY_EDITOR
		[ SerializeField]
		[ Tooltip( "selectしたときon(true)にするパネル"
		)]
		private GameObject _Panel;
		[ SerializeField]
		private bool _IsPanel = true;
		[ SerializeField]
		[ Tooltip( "ボタンを押したときon(true)にするステートオン表現用オブジェクト"
		)]
		private GameObject _Toggle;

		private Sprite _swapOrig;
		[ SerializeField]
		[ Tooltip( "ボタンを押したとき_Toggle.activeをオンにするかどうか、デフォルトはオン"
		)]
		private Sprite _swapSprite;
		[ SerializeField]
		[ Tooltip( "ボタンを押したとき_Toggle.activeをオンにするかどうか、デフォルトはオン"
		)]
		private bool _IsOn = true;
		[ SerializeField]
		[ Tooltip( "コールバック先のGameObject"
		)]
		private coreSelectedEventExpander _reciever;
		[ SerializeField]
		[ Tooltip( "コールバック時のインデックス番号"
		)]
		private int _recieverIndex = 0;
		#else

		[ SerializeField]
		private GameObject _Panel;
		[ SerializeField]
		private bool _IsPanel = true;
		[ SerializeField]
		private GameObject _Toggle;
		private Sprite _swapOrig;
		[ SerializeField]
		private Sprite _swapSprite;
		[ SerializeField]
		private bool _IsOn = true;
		[ SerializeField]
		private coreSelectedEventExpander _reciever;
		[ SerializeField]
		private int _recieverIndex = 0;
		#endif

		public GameObject Panel
		{
			get
			{
				return _Panel;
			}
		}

		public bool IsPanel
		{
			get
			{
				return _IsPanel;
			}
		}

		public GameObject Toggle
		{
			get
			{
				return _Toggle;
			}
		}

		public bool IsOn
		{
			get
			{
				return _IsOn;
			}
		}

		public coreSelectedEventExpander reciever
		{
			get
			{
				return _reciever;
			}
		}

		public int recieverIndex
		{
			get
			{
				return _recieverIndex;
			}
			set
			{
				_recieverIndex = value;
			}
		}

		void Awake()
		{
			_ButtonTarget = gameObject.GetComponent<Button>();

			if( _ButtonTarget != null)
			{
				_swapOrig = _ButtonTarget.image.sprite;
			}

			if( _reciever != null)
			{
				_reciever.AddSelect( this.GetComponent<Selectable>());
			}

			SetActivePanel( _IsPanel);

			SetActiveOn( _IsOn);
		}

		public void OnSelect( BaseEventData eventData)
		{
			if( _reciever != null)
			{
				_reciever.SetSelect( gameObject.GetComponent<Selectable>());
			}
		}

		public void SetReciever( coreSelectedEventExpander rc)
		{
			_reciever = rc;
		}

		/// <summary>
		/// Panelのアクティブオンオフ
		/// デフォルトはオン
		/// </summary>
		public void SetActivePanel( bool b)
		{
			_IsPanel = b;

			if( _Panel != null)
			{
				_Panel.SetActive( _IsPanel);
			}
		}

		/// <summary>
		/// Toggleのアクティブオンオフ
		/// デフォルトはオン
		/// </summary>
		public void SetActiveOn( bool b)
		{
			_IsOn = b;

			if( _Toggle != null)
			{
				_Toggle.SetActive( _IsOn);
			}
			if( _swapSprite != null && _ButtonTarget != null)
			{
				if( _IsOn)
				{
					_ButtonTarget.image.sprite = _swapSprite;
				}
				else
				{
					_ButtonTarget.image.sprite = _swapOrig;
				}
			}
		}

		public void OnPointerClick( PointerEventData eventData)
		{
			if( _reciever != null)
			{
				_reciever.SetToggleGroup( _ButtonTarget);
			}
		}

		public void OnSubmit( BaseEventData eventData)
		{
			if( _reciever != null)
			{
				_reciever.SetToggleGroup( _ButtonTarget);
			}
		}

		/// <summary>
		/// 子のコンポーネントを見つける
		/// </summary>
		public T GetFindComponent<T>( string s)
		{
			return transform.Find( s).GetComponent<T>();
		}
	}
}
