/*
 * Slider expander that, when its controls are reset, clears the base class's click, enter and exit
 * flags (m_enableClick, m_enableEnter, m_enableExit).
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

namespace CoreSystem
{
    /// <summary>
    /// スライダーのエキスパンダー
    /// </summary>
	[AddComponentMenu("Core/Expander/coreSliderExpander")]
    [DisallowMultipleComponent]
    [RequireComponent(typeof(Slider))]
    public class coreSliderExpander : coreExpanderBase<Slider>
    {
        /// <summary>
        /// 初期化する
        /// </summary>
        public override void ResetControlComponents()
        {
            m_enableClick = false;
            m_enableEnter = false;
            m_enableExit = false;
        }
    }
}
