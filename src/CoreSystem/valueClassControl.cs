/*
 * Turns m_value1 into a rank label: the value is bounded to its range, then the rank lists pick
 * the name and colour written to the text target.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using CoreSystem;
using System;

namespace CoreSystem
{
    /// <summary>
    /// テキストの変化により、ランク表示を変える.
    /// </summary>
    [AddComponentMenu("Core/Value/valueClassControl")]
    [DisallowMultipleComponent]
    public class valueClassControl : valueControl
    {
        /// <summary>ランクの名称設定.</summary>
        [SerializeField] private List<String> m_ClassName;
        /// <summary>ランクの境界値.</summary>
        [SerializeField] private List<int> m_ClassNum;
        /// <summary>ランクごとの色.</summary>
        [SerializeField] private List<Color> m_ClassColor;

        public override void drawValue()
        {
            // 上限判定.
            var viewValue1 = m_value1;
            // A maximum of 0 means no upper bound; the lower bound is always applied.
            if (m_max1 < viewValue1 && m_max1 != 0)
            {
                viewValue1 = m_max1;
            }
            // 下限判定.
            if (m_min1 > viewValue1)
            {
                viewValue1 = m_min1;
            }
            // 上限判定.
            var viewValue2 = m_value2;
            if (m_max2 < viewValue2 && m_max2 != 0)
            {
                viewValue2 = m_max2;
            }
            // 下限判定.
            if (m_min2 > viewValue2)
            {
                viewValue2 = m_min2;
            }
            if (m_TextTarget != null)
            {
                Color nowColor = Color.white;
                String ClassName = string.Empty;
                // The loop does not stop at the first match, so the last index whose boundary is
                // above the value wins: with boundaries 30, 20, 10 and a value of 15, indices 0
                // and 1 match and index 1 is used. With no match the text is empty and white.
                for (int i = 0; i < m_ClassName.Count; i++)
                {
                    // m_ClassNum needs at least as many entries as m_ClassName; a shorter colour
                    // list leaves the colour from the last match that had one.
                    if (viewValue1 < m_ClassNum[i])
                    {
                        if (i < m_ClassName.Count)
                            ClassName = m_ClassName[i];
                        if (i < m_ClassColor.Count)
                            nowColor = m_ClassColor[i];
                    }
                }

                m_TextTarget.text = ClassName;
                m_TextTarget.color = nowColor;
            }
        }
    }
}
