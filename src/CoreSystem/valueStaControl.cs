/*
 * Formats value1 and value2 with explicit signs through the template. {0} and {2} get "+" or "-",
 * and {1} and {3} get the truncated numbers. With m_upd, an arrow for the sign of the unclamped
 * value2 goes in front.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem
{
    /// <summary>
    /// 数値比較アップダウン付き表示系。
    /// </summary>
    [DisallowMultipleComponent]
    public class valueStaControl : valueControl
    {
        #region フィールド
        [SerializeField]
        private bool m_upd;
        #endregion
        #region オーバーライドされたメソッド

        public override void drawValue()
        {
            double v1 = m_value1 - aniCount;
            // A max of 0 means no upper limit here, unlike the clamp used by the other displays.
            if (m_max1 < v1 && m_max1!=0)
            {
                v1 = m_max1;
            }
            if (m_min1 > v1)
            {
                v1 = m_min1;
            }
            double v2 = m_value2;
            if (m_max2 < v2 && m_max2 != 0)
            {
                v2 = m_max2;
            }
            if (m_min2 > v2)
            {
                v2 = m_min2;
            }
            string pl = "+";
            if (v1 < 0)
            {
                pl = "-";
            }
            string pl2 = "+";
            if (v2 < 0)
            {
                pl2 = "-";
            }
            // Only value2 is made absolute: -3.7 truncates to -3 and shows as "-" with 3, while
            // {1} keeps its own minus sign.
            v2 = Mathf.Abs((int)v2);

            if (m_TextTarget != null)
            {
                string str = string.Empty;
                // m_fix must hold a valid format string, since string.Format throws on null or on
                // a bad placeholder.
                str = string.Format(m_fix, pl, (int)v1, pl2, (int)v2);
                string str2 = string.Empty;
                if (m_upd)
                {

                    if (m_value2 > 0)
                    {
                        str2 = "<color=cyan>↑</color>";
                    }
                    else if (m_value2 < 0)
                    {
                        str2 = "<color=red>↓</color>";
                    }
                }
                m_TextTarget.text = str2 + str;
            }
        }
        #endregion
    }
}
