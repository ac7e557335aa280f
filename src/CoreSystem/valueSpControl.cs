/*
 * Shows max1 and the clamped value1 as fill amounts over the fixed capacity m_SpMax, each being
 * floor(value) / m_SpMax. For example, max 60 with m_SpMax 100 fills the first image to 0.6.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace CoreSystem
{
    /// <summary>
    /// フィルイメージを使った数値表示系。
    /// </summary>
    [DisallowMultipleComponent]
    public class valueSpControl : valueControl
    {
        #region フィールド
        [SerializeField]
        protected Image m_ImageTarget1;
        [SerializeField]
        protected Image m_ImageTarget2;
        [SerializeField]
        protected int m_SpMax;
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

            // 最大値増減サンプル
            if (m_ImageTarget1!=null)
            {
                // With m_SpMax at 0 the double division gives infinity or NaN instead of throwing.
                m_ImageTarget1.fillAmount =(float)(System.Math.Floor(m_max1) / m_SpMax);
            }
            if (m_ImageTarget2!=null)
            {
                m_ImageTarget2.fillAmount = (float)(System.Math.Floor(ret) / m_SpMax);
            }
        }
        #endregion
    }
}
