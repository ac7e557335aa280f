/*
 * Shows value1, minus any running count-up, left-aligned in three characters, followed by an arrow
 * and the difference to value2.
 */
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem
{
    /// <summary>
    /// 数値比較アップダウン付き表示系。
    /// </summary>
    [DisallowMultipleComponent]
    public class valueSta2Control : valueControl
    {
        #region オーバーライドされたメソッド

        public override void drawValue()
        {
            double v1 = m_value1 - aniCount;
            double v2 = m_value2;

            if (m_TextTarget != null)
            {
                int shown = (int)v1;
                // ud is value2 minus the truncated shown value: shown 5 and value2 8 give "5   ↑3"
                // with a cyan arrow.
                int ud = (int)v2 - shown;
                string format = "{0,-3}";
                if(ud>0)
                {
                    format = "{0,-3} <color=cyan>↑{1}</color>";
                }
                else if(ud<0)
                {
                    format = "{0,-3} <color=red>↓{1}</color>";
                }
                else if(shown==0 && ud==0)
                {
                    // Nothing is shown when the value is 0 and there is no difference.
                    format = string.Empty;
                }
                m_TextTarget.text = string.Format(format, shown, Mathf.Abs(ud));
            }
        }
        #endregion
    }
}
