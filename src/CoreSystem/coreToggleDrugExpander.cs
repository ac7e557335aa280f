using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{
    /// <summary>
    /// トグル拡張
    /// </summary>
	[AddComponentMenu("Core/Expander/coreToggleDrugExpander")]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(coreToggleExpander))]
    [RequireComponent(typeof(CanvasGroup))]
    public class coreToggleDrugExpander : coreDrugExpanderBase<coreToggleExpander, Toggle>,
            IBeginDragHandler, IDragHandler, IEndDragHandler
    {
    }
}
