/*
 * Applies the shared expander base to a Scrollbar, which Unity adds to the same GameObject if it
 * is missing.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

namespace CoreSystem
{
	[ AddComponentMenu( "Core/Expander/coreScrollbarExpander")]
	[ RequireComponent( typeof( Scrollbar))]
	[ DisallowMultipleComponent()]
	public class coreScrollbarExpander : coreExpanderBase<Scrollbar>
	{
	}
}
