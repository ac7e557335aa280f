using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using CoreSystem;

namespace CoreSystem
{
	[ AddComponentMenu( "Core/Expander/List/coreSimpleListExpander")]
	[ DisallowMultipleComponent()]
	[ RequireComponent( typeof( coreSelectedEventExpander))]
	//ListスクロールExpander
	public class coreSimpleListExpander : ComponentsBase, IScrollHandler
	{
		#if UNITY_EDITOR
		[ SerializeField]
		[ Tooltip( "リストへの選択のための処理"
		)]
		[ SetComponent( "this")]
		private coreSelectedEventExpander _selectedEventExpander = null;
		private RectTransform _targetRect;
		[ SerializeField]
		[ Tooltip( "生成するリストボタンのGameObject"
		)]
		private GameObject _Prefab;
		[ SerializeField]
		[ Tooltip( "リストが反転しているか"
		)]
		private bool _ListHight;
		[ SerializeField]
		[ Tooltip( "スライダーの割当"
		)]
		private Slider _slider;
		private List<GameObject> _buff = null;
		private List<object> _List = null;
		[ NonSerialized()]
		public int MaxCount = 0;
		public int MaxLine = 0;
		[ SerializeField]
		[ Tooltip( "Viewの計算用"
		)]
		private int _viewCount;
		[ SerializeField]
		[ Tooltip( "Viewの計算用"
		)]
		private int _viewLine;
		[ SerializeField]
		[ Tooltip( "選択インデックスの情報"
		)]
		private GameObject _infoList;
		private GameObject GameObject;
		private GameObject _targetUp;
		private GameObject _targetDown;
		[ SerializeField]
		[ Tooltip( "選択したものの上にまだありますよのアイコン"
		)]
		private RectTransform _upAw;
		private bool _upAwe = false;
		[ SerializeField]
		[ Tooltip( "選択したものの下にまだありますよのアイコン"
		)]
		private RectTransform _downAw;
		private bool _downAwe = false;
		[ SerializeField]
		[ Tooltip( "縦横の数"
		)]
		private Vector2 _ListCounts = Vector2.one;
		[ SerializeField]
		[ Tooltip( "このListの遷移先設定用Navigation"
		)]
		private Navigation _navigation;
		[ SerializeField]
		[ Tooltip( "選択したときに実行するメソッドを登録する先"
		)]
		private coreButtonEvent m_OnSelect;
		#else
		[ SerializeField]
		private coreSelectedEventExpander _selectedEventExpander = null;
		private RectTransform _targetRect;
		[ SerializeField]
		private GameObject _Prefab;
		[ SerializeField]
		private bool _ListHight;
		[ SerializeField]
		private Slider _slider;
		private List<GameObject> _buff = null;
		private List<object> _List = null;
		[ NonSerialized()]
		public int MaxCount = 0;
		public int MaxLine = 0;
		[ SerializeField]
		private int _viewCount;
		[ SerializeField]
		private int _viewLine;
		[ SerializeField]
		private GameObject _infoList;
		private GameObject GameObject;
		private GameObject _targetUp;
		private GameObject _targetDown;
		[ SerializeField]
		private RectTransform _upAw;
		private bool _upAwe = false;
		[ SerializeField]
		private RectTransform _downAw;
		private bool _downAwe = false;
		[ SerializeField]
		private Vector2 _ListCounts = Vector2.one;
		[ SerializeField]
		private Navigation _navigation;
		[ SerializeField]
		private coreButtonEvent m_OnSelect;
		#endif
		public coreSelectedEventExpander selectedEventExpander
		{
			get
			{
				return _selectedEventExpander;
			}
		}

		public RectTransform targetRect
		{
			get
			{
				_targetRect = _targetRect ?? GetComponent<RectTransform>();

				return _targetRect;
			}
		}

		public GameObject[] buff
		{
			get
			{
				return _buff.ToArray();
			}
		}

		public int viewCount
		{
			get
			{
				return _viewCount;
			}
			set
			{
				_viewCount = value;
			}
		}

		public int viewLine
		{
			get
			{
				return _viewLine;
			}
			set
			{
				_viewLine = value;
			}
		}

		public bool IsStart
		{
			get
			{
				return _viewLine == 0;
			}
		}

		public bool IsEnd
		{
			get
			{
				return _viewLine == MaxLine;
			}
		}

		public GameObject NavigationUp
		{
			get
			{
				return _navigation.selectOnUp != null ? _navigation.selectOnUp.gameObject : null;
			}
		}

		public GameObject NavigationDown
		{
			get
			{
				return _navigation.selectOnDown != null ? _navigation.selectOnDown.gameObject : null;
			}
		}

		public GameObject NavigationLeft
		{
			get
			{
				return _navigation.selectOnLeft != null ? _navigation.selectOnLeft.gameObject : null;
			}
		}

		public GameObject NavigationRight
		{
			get
			{
				return _navigation.selectOnRight != null ? _navigation.selectOnRight.gameObject : null;
			}
		}

		public enum SelectDirect
		{
			none,
			up,
			down,
			left,
			right,
			fit
		}

		void Awake()
		{
			//初期化
			CreatBuff() ;

			//親のOnSelectにイベント登録
			_selectedEventExpander.OnSelectEvent.AddListener( OnSelectReciever);

			//親の選択自体を0番目に選択させる
			_selectedEventExpander.SelectSelectable = _buff[ 0].GetComponent<Selectable>();
		}

		void Start()
		{
		}

		void Update()
		{
		}

		public void OnSelectReciever( coreButtonEventData e)
		{
			_viewCount = GetRecieverIndex( _selectedEventExpander.SelectSelectable);

			//呼出し先のMethodを実行させる
			if( m_OnSelect.IsEvent)
			{
				m_OnSelect.Invoke( e);
			}

			SetViewDatas();
		}

		public void SetDatas( List<object> o, bool rs)
		{
			_List = o;
			MaxCount = _List.Count / (int)_ListCounts.x;

			int mod = _List.Count % (int)_ListCounts.x;
			MaxLine = MaxCount - ( int)_ListCounts.y + ( mod > 0 ? 1 : 0);

			if( _slider != null)
			{
				_slider.minValue = 0;
				_slider.maxValue = MaxLine < 0 ? 0 : MaxLine;
			}

			if( rs)
			{
				_viewCount = 0;
				_viewLine = 0;

				if( _slider != null)
				{
					_slider.value = 0;
				}
			}

			SetViewDatas() ;
		}

		/// <summary>
		/// リストやボタンの作成
		/// </summary>
		public void CreatBuff()
		{
			if( _buff != null)
			{
				return;
			}

			_buff = new List<GameObject>();

			_targetUp = new GameObject( "targetUp");
			_targetUp.transform.SetParent( targetRect);
			coreSimpleListExpanderTransition ctu = _targetUp.AddComponent<coreSimpleListExpanderTransition>();
			ctu.SetInit( this);
			ctu.selectDirect = SelectDirect.up;
			_targetDown = new GameObject( "targetDown");
			_targetDown.transform.SetParent( targetRect);
			coreSimpleListExpanderTransition ctd = _targetDown.AddComponent<coreSimpleListExpanderTransition>();
			ctd.SetInit( this);
			ctd.selectDirect = SelectDirect.down;

			ResetBuff();

			GameObject g = null;
			Vector2 size = _Prefab.GetComponent<RectTransform>().sizeDelta;

			int cnt = 0;
			for( int i = 0; i < (int)_ListCounts.y; ++i)
			{
				for( int j = 0; j < (int)_ListCounts.x; ++j)
				{
					g = GameObject.Instantiate( _Prefab);
					g.transform.SetParent( targetRect);
					g.name = cnt.ToString();
					RectTransform rt = g.GetComponent<RectTransform>();
					rt.localScale = Vector3.one;
					rt.anchorMax = new Vector2( 0f, 1f);
					rt.anchorMin = new Vector2( 0f, 1f);
					rt.pivot = new Vector2( 0f, 1f);
					rt.anchoredPosition = new Vector2( size.x * j, -size.y * i);

					coreSimpleListExpanderReciever csl = g.AddComponent<coreSimpleListExpanderReciever>();
					csl.Set( this);
					csl.listIndex = cnt;

					if( i == 0)
					{
						csl.selectDirection = SelectDirect.up;
					}
					else if( i == (int)_ListCounts.y - 1)
					{
						csl.selectDirection = SelectDirect.down;
					}
					else
					{
						csl.selectDirection = SelectDirect.fit;
					}

					_buff.Add( g);
					cnt++;
				}
			}

			//navigation
			//水平垂直
			NavigationSetters.SetterSelectable( _buff, (int)_ListCounts.x);
			NavigationSetters.SideSetter( _buff, _targetUp, PositionSide.Up, (int)_ListCounts.x);
			NavigationSetters.SideSetter( _buff, _targetDown, PositionSide.Down, (int)_ListCounts.x);

			//水平ナビゲーション
			if( _navigation.selectOnLeft != null)
			{
				NavigationSetters.SideSetter( NavigationSetters.ToSelectable( _buff), _navigation.selectOnLeft, PositionSide.Left, (int)_ListCounts.x);
			}
			if( _navigation.selectOnRight != null)
			{
				NavigationSetters.SideSetter( NavigationSetters.ToSelectable( _buff), _navigation.selectOnRight, PositionSide.Right, (int)_ListCounts.x);
			}
		}

		public void ResetBuff()
		{
			_buff = _buff ?? new List<GameObject>();

			for( int i = 0; i < _buff.Count; ++i)
			{
				GameObject.Destroy( _buff[ i]);
			}

			_buff.Clear();
		}

		public void UpdateViewDatas()
		{
			SetViewDatas();
		}


		/// <summary>
		/// リストに対応するデータの反映
		/// </summary>
		public void SetViewDatas()
		{
			if( _List != null)
			{
				for( int i = 0; i < _buff.Count; ++i)
				{
					if( _buff[ i] != null)
					{
						int n = _viewLine * (int)_ListCounts.x + i;

						if( _ListHight)
						{
							n = _viewLine * (int)_ListCounts.x + _buff.Count - 1 - i;
						}

						object o = n < _List.Count ? _List[ n] : null;
						_buff[ i].GetComponent<ICoreSimpleListExpander>().OnDrawData( o, true, n);
						_buff[ i].name = n.ToString();
						_buff[ i].GetComponent<coreSimpleListExpanderReciever>().listIndex = n;
					}
				}

				if( _infoList != null)
				{
					ICoreSimpleListExpander info = _infoList.GetComponent<ICoreSimpleListExpander>();

					if( info != null &&
						_viewCount < _List.Count)
					{
						info.OnDrawData( _List[ _viewCount], false, _viewCount);
					}
					else if( info != null)
					{
						info.OnDrawData( null, false, -1);
					}
				}

				if( _upAw != null)
				{
					_upAw.gameObject.SetActive( _viewLine > 0);
				}
				if( _downAw != null)
				{
					_downAw.gameObject.SetActive( _viewLine < MaxLine);
				}
			}
		}

		public GameObject GetBuff( int n)
		{
			if( n < _buff.Count)
			{
				return _buff[ n];
			}

			return null;
		}

		public void SetScroll( float n)
		{
			if( _ListHight)
			{
				n = -n;
			}

			if( _slider != null)
			{
				if( n > 0)
				{
					_slider.value--;
				}
				if( n < 0)
				{
					_slider.value++;
				}

				SetScrollAbs( ( int)_slider.value);
			}
		}

		public void SetScrollAbs( int n)
		{
			_viewCount = GetRecieverIndex( _selectedEventExpander.SelectSelectable) + ( n - _viewLine) * ( int)_ListCounts.x;
			_viewLine = n;

			SetViewDatas();
		}

		/// <summary>
		/// 指定のインデックスを垂直スクロール
		/// </summary>
		public void SetScrollIndex( int n)
		{
			if( MaxLine > 0)
			{
				_viewLine = n / ( int)_ListCounts.x;
				_viewLine = _viewLine < MaxLine ? _viewLine : MaxLine;

				if( _slider != null)
				{
					_slider.value = _viewLine;
				}
	
				_selectedEventExpander.SetSelectSelectable( GetBuffIndex( n));
	
				SetViewDatas();
			}
		}

		/// <summary>
		/// 指定のリストインデックスのボタンを返す
		/// </summary>
		public GameObject GetBuffIndex( int n)
		{
			int sl = n / ( int)_ListCounts.x;
			sl = sl < MaxLine ? sl : MaxLine ;
			int idx = n - sl * ( int)_ListCounts.x;
			return _buff[ idx];
		}

		public void OnScroll( PointerEventData eventData)
		{
			SetScroll( eventData.scrollDelta.y);
		}

		public void OnScroll( float n)
		{
			SetScrollAbs( ( int)n);
		}

		/// <summary>
		/// ボタンから配列インデックスを求める
		/// </summary>
		public int GetViewCount( GameObject obj)
		{
			int ret = 0;

			if( obj != null)
			{
				coreSimpleListExpanderReciever sl = obj.GetComponent<coreSimpleListExpanderReciever>();

				if( sl != null)
				{
					ret = sl.listIndex;
				}
			}

			return ret;
		}

		/// <summary>
		/// ボタンから配列インデックスを求める
		/// </summary>
		public int GetRecieverIndex( Selectable sl)
		{
			int ret = 0;

			if( sl != null)
			{
				coreSimpleListExpanderReciever reciever = sl.GetComponent<coreSimpleListExpanderReciever>();
				ret = reciever.listIndex;
			}

			return ret;
		}

		public object ListData
		{
			get
			{
				return GetListData();
			}
		}

		public object GetListData()
		{
			if( _viewCount < _List.Count)
			{
				return _List[ _viewCount];
			}

			return null;
		}
	}
}
