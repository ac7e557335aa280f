/*
 * Number display like valueSetControl that also colours the text by the sign of the clamped first
 * value: blue when positive, white at zero and red when negative by default. Any <c>…</c> pair in
 * the template becomes a rich-text colour tag with that colour.
 */
using System;
using UnityEngine;

namespace CoreSystem
{
    /// <summary>
    /// 一般的は現在数値表示系。
    /// </summary>
    [DisallowMultipleComponent]
    [AddComponentMenu("Core/Value/valueSetColorControl")]
    public class valueSetColorControl : valueSetControl
    {
        #region フィールド
        [SerializeField]
        protected Color _colorPlus = Color.blue;
        [SerializeField]
        protected Color _colorZero = Color.white;
        [SerializeField]
        protected Color _colorMinus = Color.red;

        #endregion

        #region オーバーライドされたメソッド

        public override void drawValue()
        {
            // aniCount is the part of a running count-up not yet shown, so value 100 with aniCount
            // 30 draws 70 before clamping to min1..max1.
            double ret = GetClamp(m_value1 - aniCount, m_min1, m_max1);
            double ret2 = GetClamp(m_value2, m_min2, m_max2);
            bool fg = m_zeroNone && ((ret == 0) && (ret2 == 0)) ? true : false;

            if (m_TextTarget != null)
            {
                m_TextTarget.text = string.Empty;
                if(m_targetImage!=null)
                {
                    m_targetImage.enabled = !fg;
                }
                int v1 = GetInt(ret);
                // The maxima come unclamped from the properties, while the values are clamped.
                int v3 = GetInt(max1);
                int v2 = GetInt(ret2);
                int v4 = GetInt(max2);
                if (plusOne)
                {
                    v1 = v1 + 1;
                    v3 = v3 + 1;
                    v2 = v2 + 1;
                    v4 = v4 + 1;
                }

                string col = ColorUtility.ToHtmlStringRGBA(_colorZero);
                if(ret>0)
                {
                    col = ColorUtility.ToHtmlStringRGBA(_colorPlus);
                }
                else if(ret<0)
                {
                    col = ColorUtility.ToHtmlStringRGBA(_colorMinus);
                }

                // For example, with "<c>{0}</c>" and a positive value of 5 this yields
                // "<color=#0000FFFF>5</color>".
                string fs=this.m_fix.Replace("<c>", "<color=#"+col+">");
                fs = fs.Replace("</c>", "</color>");

                // Same placeholder order as valueSetControl.
                m_TextTarget.text =
                    GetStringP(fs, v1, v3, v2, v4, m_mode);
            }
        }
        #endregion
    }
}
