/*
 * Draws a clamped value as text and as an image fill: m_value1 minus aniCount is clamped by
 * GetClamp to m_min1..m_max1, then shown beside m_max1 and as its share of m_max1.
 */
using UnityEngine;
using UnityEngine.UI;
using CoreSystem;

namespace CoreSystem
{
    [AddComponentMenu("Core/Value/valueBarControl")]
    [DisallowMultipleComponent]
    public class valueBarControl : valueControl
    {
        [SerializeField]
        protected Image m_ImageTarget;

        public Image ImageTarget
        {
            get
            {
                return m_ImageTarget;
            }
        }

        public override void drawValue()
        {
            var viewValue = GetClamp(m_value1 - aniCount, m_min1, m_max1);

            if (m_TextTarget != null)
            {
                m_TextTarget.text = GetString(m_fix, GetInt(viewValue), GetInt(m_max1));
            }

            if (m_ImageTarget != null)
            {
                // A clamped value of 30 with a maximum of 120 fills 0.25 of the image.
                m_ImageTarget.fillAmount = (float)(viewValue / m_max1);
            }
        }
    }
}
