using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

namespace CoreSystem
{
	/// <summary>
	/// Links Selectables with explicit navigation. A grid is a list in rows of cols items; each
	/// setter changes only the directions it is about and keeps the others.
	/// </summary>
	public static class NavigationSetters
	{
		public static Selectable ToSelectable( GameObject o)
		{
			return o.GetComponent<Selectable>();
		}

		public static List<Selectable> ToSelectable( IEnumerable<GameObject> list)
		{
			List<Selectable> ret = new List<Selectable>();
			foreach( GameObject o in list)
			{
				ret.Add( ToSelectable( o));
			}
			return ret;
		}

		/// <summary>
		/// Leaves the object out of navigation: no links and no automatic moves.
		/// </summary>
		public static void ResetNavigation( GameObject o)
		{
			ToSelectable( o).navigation = new Navigation();
		}

		/// <summary>
		/// A column: each item goes up and down to its neighbours; the first goes up to top and the
		/// last down to bottom (null for none).
		/// </summary>
		public static void VerticalSetter( List<Selectable> list, Selectable top, Selectable bottom)
		{
			for( int i = 0; i < list.Count; ++i)
			{
				Set( list[ i], PositionSide.Up, i > 0 ? list[ i - 1] : top);
				Set( list[ i], PositionSide.Down, i < list.Count - 1 ? list[ i + 1] : bottom);
			}
		}

		/// <summary>
		/// A row: as VerticalSetter, with left and right.
		/// </summary>
		public static void HorizontalSetter( List<Selectable> list, Selectable left = null, Selectable right = null)
		{
			for( int i = 0; i < list.Count; ++i)
			{
				Set( list[ i], PositionSide.Left, i > 0 ? list[ i - 1] : left);
				Set( list[ i], PositionSide.Right, i < list.Count - 1 ? list[ i + 1] : right);
			}
		}

		/// <summary>
		/// A grid of cols items a row: links each item to its neighbours in all four directions; the
		/// sides at the grid's edges are left empty for SideSetter. With no columns it links nothing.
		/// </summary>
		public static void SetterSelectable( List<Selectable> list, int cols)
		{
			for( int i = 0; cols > 0 && i < list.Count; ++i)
			{
				Set( list[ i], PositionSide.Up, i >= cols ? list[ i - cols] : null);
				Set( list[ i], PositionSide.Down, i + cols < list.Count ? list[ i + cols] : null);
				Set( list[ i], PositionSide.Left, i % cols > 0 ? list[ i - 1] : null);
				Set( list[ i], PositionSide.Right, i % cols < cols - 1 && i + 1 < list.Count ? list[ i + 1] : null);
			}
		}

		public static void SetterSelectable( List<GameObject> list, int cols)
		{
			SetterSelectable( ToSelectable( list), cols);
		}

		/// <summary>
		/// Links the grid's edge on one side to target: the first row for Up, the items with none
		/// below for Down, the first or last column for Left and Right.
		/// </summary>
		public static void SideSetter( List<Selectable> list, Selectable target, PositionSide side, int cols)
		{
			for( int i = 0; i < list.Count; ++i)
			{
				bool edge = false;
				switch( side)
				{
				case PositionSide.Up:
					edge = i < cols;
					break;
				case PositionSide.Down:
					edge = i + cols >= list.Count;
					break;
				case PositionSide.Left:
					edge = i % cols == 0;
					break;
				case PositionSide.Right:
					edge = i % cols == cols - 1 || i == list.Count - 1;
					break;
				}
				if( edge)
				{
					Set( list[ i], side, target);
				}
			}
		}

		public static void SideSetter( List<GameObject> list, GameObject target, PositionSide side, int cols)
		{
			SideSetter( ToSelectable( list), ToSelectable( target), side, cols);
		}

		public static void SideSetterSelectable( List<GameObject> list, Selectable target, PositionSide side, int cols)
		{
			SideSetter( ToSelectable( list), target, side, cols);
		}

		/// <summary>
		/// Links every side still empty (the grid's edges after SetterSelectable) to nav's target on
		/// that side. With loop, where nav has none, Up and Left go to the last item and Down and
		/// Right to the first, as VerticalSetter/HorizontalSetter loop.
		/// </summary>
		public static void SideSetterSelectable( List<Selectable> list, Navigation nav, bool loop)
		{
			Selectable[] targets = { nav.selectOnUp, nav.selectOnDown, nav.selectOnLeft, nav.selectOnRight };
			foreach( Selectable s in list)
			{
				for( int d = 0; d < 4; ++d)
				{
					Selectable t = targets[ d];
					if( t == null && loop)
					{
						t = d % 2 == 0 ? list[ list.Count - 1] : list[ 0];
					}
					if( Get( s, (PositionSide)d) == null)
					{
						Set( s, (PositionSide)d, t);
					}
				}
			}
		}

		static Selectable Get( Selectable s, PositionSide side)
		{
			Navigation n = s.navigation;
			switch( side)
			{
			case PositionSide.Up:
				return n.selectOnUp;
			case PositionSide.Down:
				return n.selectOnDown;
			case PositionSide.Left:
				return n.selectOnLeft;
			default:
				return n.selectOnRight;
			}
		}

		static void Set( Selectable s, PositionSide side, Selectable target)
		{
			Navigation n = s.navigation;
			n.mode = Navigation.Mode.Explicit;
			switch( side)
			{
			case PositionSide.Up:
				n.selectOnUp = target;
				break;
			case PositionSide.Down:
				n.selectOnDown = target;
				break;
			case PositionSide.Left:
				n.selectOnLeft = target;
				break;
			case PositionSide.Right:
				n.selectOnRight = target;
				break;
			}
			s.navigation = n;
		}
	}
}
