/*
 * Draws value1 as a row of slots. A slot is active while its index is below floor(max1), fully
 * filled when value1 exceeds its index, and the slot at floor(value1) gets the fractional part.
 * For example, value 2.5 and max 4 activate slots 0 to 3, fill 0 and 1, fill 2 to 0.5 and leave 3
 * empty.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem
{
    /// <summary>
    /// フィルイメージを使った数値表示系。
    /// </summary>
    [DisallowMultipleComponent]
    [AddComponentMenu("Core/Value/valueSp2Control")]
    public class valueSp2Control : valueControl
    {
        #region フィールド
        [SerializeField]
        protected Image[] m_ImageTarget;
        [SerializeField]
        protected Image[] m_BarTarget;
        #endregion
        #region オーバーライドされたメソッド

        public override void drawValue()
        {
            double ret = m_value1;
            if (m_max1 < ret)
            {
                ret = m_max1;
            }
            if (m_min1 > ret)
            {
                ret = m_min1;
            }
            int v1 = (int)Mathf.Floor((float)m_value1);
            for (int i = 0; i < m_ImageTarget.Length; i++)
            {
                // m_BarTarget is indexed with the same i, so it needs at least as many entries as
                // m_ImageTarget.
                if (m_ImageTarget[i] == null) continue;
                bool fg = i < Mathf.Floor((float)m_max1);
                if (m_value1 > i)
                {
                    m_BarTarget[i].fillAmount = 1f;
                }
                else
                {
                    m_BarTarget[i].fillAmount = 0f;
                }
                m_ImageTarget[i].gameObject.SetActive(fg);
            }
            // A negative value, or one past the last bar, gets no partial fill; a whole value such
            // as 2 sets slot 2 to 0.
            if (v1 >= 0 && v1 < m_BarTarget.Length)
            {
                m_BarTarget[v1].fillAmount = (float)(m_value1 % 1);
            }
        }
        #endregion
    }
}
