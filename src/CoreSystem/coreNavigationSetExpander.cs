using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CoreSystem;

namespace CoreSystem
{
	[ DisallowMultipleComponent()]
	public class coreNavigationSetExpander : MonoBehaviour
	{
		#if UNITY_EDITOR
		[ SerializeField]
		[ Tooltip( "ボタンの1つ前"
		)]
		private Selectable[] _select;
		[ SerializeField]
		[ Tooltip( "ループするかどうか"
		)]
		private bool _loop = false;
		[ SerializeField]
		private PositionSides _selectSide = PositionSides.Horizontal;
		[ SerializeField]
		[ Tooltip( "マトリックス配置の時の行数"
		)]
		private int _row = 0;
		[ SerializeField]
		[ Tooltip( "どの配置も一番上と一番下をくっつける"
		)]
		private Navigation _navigation;
		#else
		[ SerializeField]
		private Selectable[] _select;
		[ SerializeField]
		private bool _loop = false;
		[ SerializeField]
		private PositionSides _selectSide = PositionSides.Horizontal;
		[ SerializeField]
		private int _row = 0;
		[ SerializeField]
		private Navigation _navigation;
		#endif

		public enum PositionSides
		{
			Vertical = 0,
			Horizontal = 1,
			Matrix = 2
		}

		void Awake()
		{
			SetNavigation();
		}

		public void SetNavigation()
		{
			if( _select.Length > 1)
			{
				Selectable last = _loop ? _select[ _select.Length - 1] : null;
				Selectable first = _loop ? _select[ 0] : null;

				List<Selectable> actives = new List<Selectable>();
				foreach( Selectable select in _select)
				{
					if( select.gameObject.activeSelf)
					{
						actives.Add( select);
					}
				}

				switch( _selectSide)
				{
				case PositionSides.Horizontal:
					NavigationSetters.HorizontalSetter( actives, last, first);
					break;
				case PositionSides.Vertical:
					NavigationSetters.VerticalSetter( actives, last, first);
					break;
				case PositionSides.Matrix:
					NavigationSetters.SetterSelectable( actives, _row);
					NavigationSetters.SideSetterSelectable( actives, _navigation, false);
					break;
				}
			}
		}
	}
}
