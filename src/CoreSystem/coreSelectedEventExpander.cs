using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System;
using System.Collections.Generic;
using CoreSystem;


namespace CoreSystem
{
	[ AddComponentMenu( "Core/Expander/Navigation/coreSelectedEventExpander")]
	[ DisallowMultipleComponent()]
	public class coreSelectedEventExpander : Selectable
	{
		#if UNITY_EDITOR
		[ SerializeField]
		protected coreButtonEvent _OnSelect;

		[ SerializeField]
		private bool _selectOnce;
		#else
		[ SerializeField]
		protected coreButtonEvent _OnSelect;
		[ SerializeField]
		private bool _selectOnce;
		#endif

		public static Dictionary<int, Selectable> _backendSelects = new Dictionary<int, Selectable>();


		private HashSet<Selectable> _selectLists = new HashSet<Selectable>();
		private HashSet<coreButtonExpander> _ButtonLists = new HashSet<coreButtonExpander>();

		public Selectable SelectSelectable;

		protected PositionSide _IsDefault = PositionSide.Up;
		public int SelectButtonIndex;
		public int SelectIndex;
		public Selectable SelectToggleGroup;


		public coreButtonEvent OnSelectEvent
		{
			get
			{
				return _OnSelect;
			}
		}

		public void AddSelect( Selectable s)
		{
			_selectLists.Add( s);
		}

		public override void OnSelect( BaseEventData eventData)
		{
			base.OnSelect( eventData);

			SelectSelectable = GetSelectObjectBack( SelectSelectable);

			if( SelectSelectable != null)
			{
				coreSelectedEventReciever reciever = SelectSelectable.GetComponent<coreSelectedEventReciever>();

				if( reciever != null)
				{
					SelectIndex = reciever.recieverIndex;
				}
			}

			if( SelectSelectable != null)
			{
				CoreModalControl.SetfocusActiveSelect( SelectSelectable.gameObject);
			}
		}

		public void SetSelect( GameObject s)
		{
			SetSelect( s.GetComponent<Selectable>());
		}

		public void SetSelect( Selectable s)
		{
			_backendSelects[ GetInstanceID()] = s;

			SelectSelectable = s;

			SelectedEvent( SelectSelectable) ;
		}

		public Selectable GetSelectObjectBack( Selectable s)
		{
			Selectable ret = s;

			if( _backendSelects.ContainsKey( GetInstanceID()))
			{
				Selectable backend = _backendSelects[ GetInstanceID()];

				ret = backend != null ? backend : s;
			}

			return ret;
		}

		public Selectable GetSelectObjectBack()
		{
			return GetSelectObjectBack( null);
		}

		/// <summary>
		/// 現在の選択を走らせる
		/// </summary>
		public void SetSelect()
		{
			SelectedEvent( SelectSelectable) ;
		}

		/// <summary>
		/// 現在の選択をD-PascaPointer基準にしてズラす
		/// </summary>
		public void SetSelect( PositionSide p)
		{
			switch( p)
			{
			case PositionSide.Up:
				SelectSelectable = SelectSelectable.navigation.selectOnUp != null ? SelectSelectable.navigation.selectOnUp : SelectSelectable;
				break;
			case PositionSide.Down:
				SelectSelectable = SelectSelectable.navigation.selectOnDown != null ? SelectSelectable.navigation.selectOnDown : SelectSelectable;
				break;
			case PositionSide.Left:
				SelectSelectable = SelectSelectable.navigation.selectOnLeft != null ? SelectSelectable.navigation.selectOnLeft : SelectSelectable;
				break;
			case PositionSide.Right:
				SelectSelectable = SelectSelectable.navigation.selectOnRight != null ? SelectSelectable.navigation.selectOnRight : SelectSelectable;
				break;
			}

			SelectedEvent( SelectSelectable) ;
		}

		public void SetSelectFoucs( PositionSide p)
		{
			CoreModalControl.SetfocusActiveSelect( SelectSelectable.gameObject);
		}

		protected Selectable ScanNavigation()
		{
			Selectable ret = null;

			switch( _IsDefault)
			{
			case PositionSide.Up:
				ret = navigation.selectOnUp;
				break;
			case PositionSide.Down:
				ret = navigation.selectOnDown;
				break;
			case PositionSide.Left:
				ret = navigation.selectOnLeft;
				break;
			case PositionSide.Right:
				ret = navigation.selectOnRight;
				break;
			}

			if( ret == null)
			{
				if( navigation.selectOnUp != null)
				{
					ret = navigation.selectOnUp;
				}
				else if( navigation.selectOnDown != null)
				{
					ret = navigation.selectOnDown;
				}
				else if( navigation.selectOnLeft != null)
				{
					ret = navigation.selectOnLeft;
				}
				else if( navigation.selectOnRight != null)
				{
					ret = navigation.selectOnRight;
				}
			}

			return ret;
		}

		/// <summary>
		/// OnSelectに登録されているメソッドたちを実行させる
		/// </summary>
		protected void SelectedEvent( Selectable s)
		{
			if( _OnSelect.IsEvent && s != null)
			{
				coreButtonEventData cb = new coreButtonEventData();
				cb.selectTarget = s.gameObject;
				cb.buttonIndex = s.GetComponent<coreExpanderEventBase>().buttonIndex;
				_OnSelect.Invoke( cb) ;
			}
		}

		public void SetSelectSelectable( Selectable s)
		{
			SelectSelectable = s;
		}

		public void SetSelectSelectable( GameObject s)
		{
			SelectSelectable = s.GetComponent<Selectable>();
		}

		/// <summary>
		/// 現在の選択をD-PascaLeftに移動して、D-PascaLeftのメソッドを起動させる
		/// </summary>
		public void SetSelectSLeft()
		{
			Selectable sl = SelectSelectable.navigation.selectOnLeft;

			if( sl != null)
			{
				SelectSelectable = sl;
				SelectedEvent( SelectSelectable);
				sl.GetComponent<ICallButtonEvent>().ExecuteClick();
			}
		}

		public void SetSelectIndexAdd()
		{
			SetSelectIndex( SelectIndex + 1) ;
		}

		public void SetSelectIndexSub()
		{
			SetSelectIndex( SelectIndex - 1) ;
		}

		public void SetSelectIndex( int n)
		{
			SelectIndex = n;

			// 超えたら戻る
			int max = _selectLists.Count - 1;
			SelectIndex = SelectIndex > max ? max : SelectIndex;
			SelectIndex = SelectIndex < 0 ? 0 : SelectIndex;

			SelectIndex = SelectIndex > max ? 0 : SelectIndex;
			SelectIndex = SelectIndex < 0 ? max : SelectIndex;
			foreach( var selectable in _selectLists)
			{
				if( (selectable != null) &&
					(selectable.GetComponent<coreSelectedEventReciever>().recieverIndex == SelectIndex))
				{
					SelectSelectable = selectable;
					SelectedEvent( SelectSelectable);
					return;
				}
			}
		}

		/// <summary>
		/// 現在の選択をD-PascaRightに移動して、D-PascaRightのメソッドを起動させる
		/// </summary>
		public void SetSelectSRight()
		{
			Selectable sl = SelectSelectable.navigation.selectOnRight;

			if( sl != null)
			{
				SelectSelectable = sl;
				SelectedEvent( SelectSelectable);
				sl.GetComponent<ICallButtonEvent>().ExecuteClick();
			}
		}

		/// <summary>
		/// トグルのアクティブをリセットする
		/// </summary>
		public void ResetToggleGroup()
		{
			foreach( var selectable in _selectLists)
			{
				selectable.GetComponent<coreSelectedEventReciever>().SetActiveOn( false);
			}
		}

		/// <summary>
		/// トグルアクティブの設定
		/// </summary>
		public void SetToggleGroup( Selectable s)
		{
			SelectToggleGroup = s;

			if( _selectOnce)
			{
				foreach( var selectable in _selectLists)
				{
					selectable.GetComponent<coreSelectedEventReciever>().SetActiveOn( selectable == SelectToggleGroup);
				}
			}
		}

		/// <summary>
		/// トグルに登録されてるGameobject群を取得
		/// </summary>
		public List<GameObject> GetToggleGroup()
		{
			List<GameObject> ret = new List<GameObject>();

			foreach( var selectable in _selectLists)
			{
				ret.Add( selectable.gameObject);
			}

			return ret;
		}

		/// <summary>
		/// ボタンのアクティブをリセットする
		/// </summary>
		public void ResetButtonGroup()
		{
			foreach( var button in _ButtonLists)
			{
				button.SetActiveCheck( false);
			}
		}

		/// <summary>
		/// ボタンアクティブの設定
		/// </summary>
		public void SetButtonGroup( int s)
		{
			SelectButtonIndex = s;

			foreach( var button in _ButtonLists)
			{
				button.SetActiveCheck( button.buttonIndex == SelectButtonIndex);
			}
		}

		public void GetBttonGroup( bool b)
		{
			if( _ButtonLists.Count == 0 || b)
			{
				_ButtonLists.Clear();

				foreach( var selectable in _selectLists)
				{
					coreButtonExpander cb = selectable.GetComponent<coreButtonExpander>();

					if( cb != null)
					{
						_ButtonLists.Add( cb);
					}
				}
			}
		}

		public List<coreButtonExpander> GetBttonGroup()
		{
			List<coreButtonExpander> ret = new List<coreButtonExpander>();

			foreach( var selectable in _selectLists)
			{
				coreButtonExpander cb = selectable.GetComponent<coreButtonExpander>();

				if( cb != null)
				{
					ret.Add( cb);
				}
			}

			return ret;
		}

		public void InvokeButtonGroup( Action<coreButtonExpander> ac)
		{
			foreach( var selectable in _selectLists)
			{
				coreButtonExpander cb = selectable.GetComponent<coreButtonExpander>();

				if( cb != null)
				{
					ac.Invoke( cb);
				}
			}
		}

		public void SetButtonGroupActiveCheck( int s)
		{
			foreach( var selectable in _selectLists)
			{
				coreButtonExpander cb = selectable.GetComponent<coreButtonExpander>();

				if( cb != null)
				{
					cb.SetActiveCheck( cb.buttonIndex == s);
				}
			}
		}
	}
}
