/*
 * Shows the text value, optionally turning ';' separators into line breaks, and inserts it into
 * the template when the template contains {0}.
 */
using System;
using UnityEngine;

namespace CoreSystem
{
    /// <summary>
    /// テキスト表示系。
    /// </summary>
        [DisallowMultipleComponent]
    [AddComponentMenu("Core/Value/valueTextControl")]
    public class valueTextControl : valueControl
    {
        #region フィールド
        [SerializeField]
        protected bool m_split;
        #endregion
        #region オーバーライドされたメソッド

        public override void drawValue()
        {
            string str = m_text;

            if (m_split)
            {
                // TrimEnd strips every trailing ';', so "a;b;;" becomes "a\nb"; a null text throws
                // here.
                str = str.EndsWith(";") ? str.TrimEnd(';') : str;
                str = str.Replace(';', '\n');
            }

            if (m_TextTarget != null)
            {
                // Without a {0} in the template, the text is shown alone.
                if (!string.IsNullOrEmpty(m_fix) && (m_fix.IndexOf("{0}") != -1))
                {
                    m_TextTarget.text = string.Format(m_fix, str);
                }
                else
                {
                    m_TextTarget.text = str;
                }
            }
        }
        #endregion
    }
}
