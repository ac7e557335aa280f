/*
 * Shows a value as a row of image blocks: each block below m_max1 is shown, and blocks below the
 * clamped value take the enabled colour while the rest take the disabled colour.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

namespace CoreSystem
{
    [AddComponentMenu("Core/Value/valueBlockControl")]
    [DisallowMultipleComponent]
    public class valueBlockControl : valueControl
    {
        [SerializeField]
        private Image[] _blocks;    ///< Target Image ※1を任意で入れても良い

        [SerializeField]
        private Color _enabledColor  = Color.white;      ///< Block Color A
        [SerializeField]
        private Color _disabledColor = Color.black;      ///< Block Color B

        public Color enabledColor
        {
            get { return _enabledColor; }
        }

        public Color disabledColor
        {
            get { return _disabledColor; }
        }
        public Image[] blocks
        {
            get { return _blocks; }
        }

        public override void drawValue()
        {
            var viewValue = GetClamp(m_value1 - aniCount, m_min1, m_max1);

            for (var i = 0; i < _blocks.Length; i++)
            {
                if (_blocks[i] != null)
                {
                    // Example: with m_max1 at 3, a value of 2 and five blocks, blocks 0 and 1 are
                    // enabled, block 2 is disabled and blocks 3 and 4 are hidden; null entries are
                    // skipped.
                    _blocks[i].gameObject.SetActive(i < m_max1);
                    _blocks[i].color = (i < viewValue) ? _enabledColor : _disabledColor;
                }
            }
        }
    }
}
