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
				Selectable e = _loop ? _select[ _select.Length - 1] : null;
				Selectable s = _loop ? _select[ 0] : null;

				List<Selectable> ss = new List<Selectable>();
				foreach( Selectable select in _select)
				{
					if( select.gameObject.activeSelf)
					{
						ss.Add( select);
					}
				}

				switch( _selectSide)
				{
				case PositionSides.Horizontal:
					NavigationSetters.HorizontalSetter( ss, e, s);
					break;
				case PositionSides.Vertical:
					NavigationSetters.VerticalSetter( ss, e, s);
					break;
				case PositionSides.Matrix:
					NavigationSetters.SetterSelectable( ss, _row);
					NavigationSetters.SideSetterSelectable( ss, _navigation, false);
					break;
				}
			}
		}
	}
}
