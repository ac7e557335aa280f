using UnityEngine;
using System.Collections;
using DG.Tweening;
using UnityEngine.UI;

#if UNITY_EDITOR
using UnityEditor;
#endif

// 数値表示系。
// Numerical display system.
namespace CoreSystem
{
    public class valueControl : MonoBehaviour
    {
        /// <summary>
        /// フォーマットがフォーマットエラーを起こされないために+1する
        /// +1 so that the format will not cause a format error
        /// </summary>
        public bool plusOne;

        #region フィールド
        [SerializeField]
        protected Text m_TextTarget;
        [SerializeField]
        protected Text m_TextTarget2;
        [SerializeField]
        protected bool m_zeroNone;
        [SerializeField]
        protected double m_value1;
        [SerializeField]
        protected double m_max1;
        [SerializeField]
        protected double m_min1;
        [SerializeField]
        protected double m_value2;
        [SerializeField]
        protected double m_max2;
        [SerializeField]
        protected double m_min2;
        [SerializeField]
        protected string m_text;
        [SerializeField]
        protected string m_mode;
        [SerializeField]
        protected string m_fix;
        protected string m_Image1;
        protected string m_Image2;
        [SerializeField]
        protected Image m_targetImage;
        [SerializeField]
        protected bool m_toOverride;

        protected float times = 0.5f;
        protected double aniCount;
        protected double maxCount;
        #endregion

        #region プロパティ
        public Text TextTarget
        {
            get
            {
                return this.m_TextTarget;
            }
            set
            {
                this.m_TextTarget = value;
            }
        }
        public Text TextTarget2
        {
            get
            {
                return this.m_TextTarget2;
            }
            set
            {
                this.m_TextTarget2 = value;
            }
        }
        public bool zeroNone
        {
            get
            {
                return m_zeroNone;
            }
            set
            {
                m_zeroNone = value;
                drawValue();
            }
        }
        public double value1
        {
            get
            {
                return m_value1;
            }
            set
            {
                m_value1 = value;
                drawValue();
            }
        }
        public double max1
        {
            get
            {
                return m_max1;
            }
            set
            {
                m_max1 = value;
                drawValue();
            }
        }
        public double min1
        {
            get
            {
                return m_min1;
            }
            set
            {
                m_min1 = value;
                drawValue();
            }
        }
        public double value2
        {
            get
            {
                return m_value2;
            }
            set
            {
                m_value2 = value;
                drawValue();
            }
        }
        public double max2
        {
            get
            {
                return m_max2;
            }
            set
            {
                m_max2 = value;
                drawValue();
            }
        }
        public double min2
        {
            get
            {
                return m_min2;
            }
            set
            {
                m_min2 = value;
                drawValue();
            }
        }
        public string text
        {
            get
            {
                return this.m_text;
            }
            set
            {
                m_text = value;
                drawValue();
            }
        }
        public string text2
        {
            get
            {
                if (this.m_TextTarget2 != null)
                { return this.m_TextTarget2.text; }
                return string.Empty;
            }
            set
            {
                if (this.m_TextTarget2 != null)
                {
                    this.m_TextTarget2.text = value;
                }
            }
        }
        [SerializeField]
        public Color color
        {
            get
            {
                return this.m_TextTarget.color;
            }
            set
            {
                this.m_TextTarget.color = value;
            }
        }
        [SerializeField]
        public Color color2
        {
            get
            {
                if (this.m_TextTarget2 != null)
                { return this.m_TextTarget2.color; }
                return Color.clear;
            }
            set
            {
                if (this.m_TextTarget2 != null)
                {
                    this.m_TextTarget2.color = value;
                }
            }
        }
        public string mode
        {
            get
            {
                return this.m_mode;
            }
            set
            {
                m_mode = value;
            }
        }
        public string fix
        {
            get
            {
                return this.m_fix;
            }
            set
            {
                m_fix = value;
            }
        }
        public Image targetImage
        {
            get
            {
                return this.m_targetImage;
            }
        }
        #endregion
        public virtual void drawValue()
        {
        }
        public void SetTextImaage(string v1, string v2)
        {
            SetTextImaage(v1, v2, string.Empty);
        }
        public void SetTextImaage(string v1, string v2, string v3)
        {
            m_text = v1;
            m_Image1 = v2;
            m_Image2 = v3;
            drawValue();
        }
        public void Set(string v1)
        {
            m_text = v1;
            drawValue();
        }
        public void Set(double v1)
        {
            m_value1 = v1;
            drawValue();
        }
        public void Set(int v1)
        {
            Set((double)v1);
        }
        public void Set(float v1)
        {
            Set((double)v1);
        }
        public void Set(double v1, double m1)
        {
            m_max1 = m1;
            m_value1 = v1;
            drawValue();
        }
        public void Set(int v1, int m1)
        {
            Set((double)v1, (double)m1);
        }
        public void Set(float v1, float m1)
        {
            Set((double)v1, (double)m1);
        }
        public void Set2(double v1, double v2)
        {
            m_value1 = v1;
            m_value2 = v2;
            drawValue();
        }
        public void Set2(int v1, int v2)
        {
            Set2((double)v1, (double)v2);
        }
        public void Set2(float v1, float v2)
        {
            Set2((double)v1, (double)v2);
        }
        public void Set2(double v1, double m1, double v2, double m2)
        {
            m_max1 = m1;
            m_value1 = v1;
            m_max2 = m2;
            m_value2 = v2;
            drawValue();
        }
        public void Set2(int v1, int m1, int v2, int m2)
        {
            Set2((double)v1, (double)m1, (double)v2, (double)m2);
        }
        public void Set2(float v1, float m1, float v2, float m2)
        {
            Set2((double)v1, (double)m1, (double)v2, (double)m2);
        }
        public void SetMin()
        {
            m_value1 = m_min1;
            drawValue();
        }
        public void SetMax()
        {
            m_value1 = m_max1;
            drawValue();
        }
        public void SetActive(bool fl)
        {
            this.gameObject.SetActive(fl);
        }
        public bool Check(double v1)
        {
            if (m_value1 != v1)
            {
                m_value1 = v1;
                drawValue();
                return true;
            }
            return false;
        }
        public bool Check(int v1)
        {
            return Check((double)v1);
        }
        public bool Check(float v1)
        {
            return Check((double)v1);
        }
        public bool Check2(double v1)
        {
            if (m_value2 != v1)
            {
                m_value2 = v1;
                drawValue();
                return true;
            }
            return false;
        }
        public bool Check2(int v1)
        {
            return Check2((double)v1);
        }
        public bool Check2(float v1)
        {
            return Check2((double)v1);
        }
        public bool Check(double v1, double m1)
        {
            if (m_value1 != v1 || m_max1 != m1)
            {
                m_max1 = m1;
                m_value1 = v1;
                drawValue();
                return true;
            }
            return false;
        }
        public bool Check(int v1, int m1)
        {
            return Check((double)v1, (double)m1);
        }
        public bool Check(float v1, float m1)
        {
            return Check((double)v1, (double)m1);
        }
        public static bool CheckText(Text txt, string str)
        {
            return CheckText(txt, true, str);
        }
        public static bool CheckText(Text txt, bool b, string str)
        {
            if (txt.text != str)
            {
                    if (b)
                { txt.text = str; }
                else { txt.text = string.Empty; }
                return true;
            }
            return false;
        }

        #region アニメーション
        /// <summary>
        /// アニメーションを止めて即更新する
        /// </summary>
        public void StopAnimeted()
        {
            if (countupCoroutine != null)
            {
                StopCoroutine(countupCoroutine);
                aniCount = 0;
                maxCount = 0;
                drawValue();
            }
        }
        public void SetAnimeted(double num, float tm)
        {
            if (m_value1 == num) { return; }
            if (countupCoroutine != null)
            {
                StopCoroutine(countupCoroutine);
            }
            times = tm;
            maxCount = num - m_value1;
            aniCount = 0;
            m_value1 = num;
            countupCoroutine = execTransScene();
            StartCoroutine(countupCoroutine);
        }
        protected IEnumerator countupCoroutine;
        protected  IEnumerator execTransScene()
        {
            float time = 0;
            // NOTE: ガクガクを防ぐために１フレーム待つ
            yield return 0;
            while (time <= times)
            {
                time += Time.deltaTime;

                float t = (time / times);
                if (t > 1f) t = 1f;

                aniCount = maxCount * (1 - t);
                drawValue();
                yield return 0;
            }
            aniCount = 0;
            maxCount = 0;
            drawValue();
        }
        #endregion
        #region オーバーライドされたメソッド
        public void ValueReset()
        {
            m_value1 = 0;
            m_value2 = 0;
            drawValue();
        }
        public void ValueResetMax()
        {
            m_value1 = 0;
            m_value2 = 0;
            m_max1 = 0;
            m_max2 = 0;
            drawValue();
        }
        public int GetInt(double v)
        {
            return ((int)(System.Math.Floor(v)));
        }
        public double GetClamp(double v, double min, double max)
        {
            if (max < v)
            {
                v = max;
            }
            if (min > v)
            {
                v = min;
            }
            return v;
        }
        public string GetString(string fix, double v1, double v2, double v3, double v4,bool b)
        {
            if (string.IsNullOrEmpty(fix)) { return string.Empty; }
            if (b)
            {
                fix = fix.Replace("{0}", string.Empty);
                fix = fix.Replace("{1}", string.Empty);
                fix = fix.Replace("{2}", string.Empty);
                fix = fix.Replace("{3}", string.Empty);
            }
            return GetString(fix, v1, v2, v3, v4);
        }

        public string GetString(string fix, double v1, double v2, double v3 = 0, double v4 = 0)
        {
            string ret = string.Empty;
            if (string.IsNullOrEmpty(fix)) { return string.Empty; }
            try
            {
                if ((fix.IndexOf("{0") != -1) &&
                    (fix.IndexOf("{1") != -1) &&
                    (fix.IndexOf("{2") != -1) &&
                    (fix.IndexOf("{3") != -1))
                {
                    ret = string.Format(fix,
                        System.Math.Floor(v1),
                        System.Math.Floor(v2),
                        System.Math.Floor(v3),
                        System.Math.Floor(v4));
                }
                else if ((fix.IndexOf("{0") != -1) &&
                        (fix.IndexOf("{1") != -1) &&
                        (fix.IndexOf("{2") != -1))
                {
                    ret = string.Format(fix,
                    System.Math.Floor(v1),
                    System.Math.Floor(v2),
                    System.Math.Floor(v3));
                }
                else if ((fix.IndexOf("{0") != -1) &&
                    (fix.IndexOf("{2") != -1))
                {
                    ret = string.Format(fix,
                        System.Math.Floor(v1),
                        System.Math.Floor(v2),
                        System.Math.Floor(v3));
                }
                else if ((fix.IndexOf("{0") != -1) &&
                            (fix.IndexOf("{1") != -1))
                {
                    ret = string.Format(fix,
                        System.Math.Floor(v1),
                        System.Math.Floor(v2));
                }
                else if (fix.IndexOf("{0") != -1)
                {
                    ret = string.Format(fix,
                        System.Math.Floor(v1));
                }
                else
                {
                    ret = fix;
                }
            }
            catch (System.FormatException)
            {
            }
            return ret;
        }
        public string GetStringP(string fix, double v1, double v2, double v3, double v4, string pp)
        {
            string ret = string.Empty;
            if (string.IsNullOrEmpty(fix)) { return string.Empty; }
            try
            {
                if ((fix.IndexOf("{0") != -1) ||
                    (fix.IndexOf("{1") != -1) ||
                    (fix.IndexOf("{2") != -1) ||
                    (fix.IndexOf("{3") != -1))
                {
                    ret = string.Format(fix,
                        System.Math.Floor(v1).ToString(pp),
                        System.Math.Floor(v2),
                        System.Math.Floor(v3).ToString(pp),
                        System.Math.Floor(v4));
                }
                else
                {
                    ret = fix;
                }
            }
            catch (System.FormatException)
            {
            }
            return ret;
        }
        #endregion

        /// <summary>
        /// 画像の再利用判定
        /// </summary>
        public bool TestImage(string v1, string v2)
        {
            bool ret=false;
            if (!string.IsNullOrEmpty(v1))
            {
                if (!string.IsNullOrEmpty(v2))
                {
                    ret = (m_Image1 != v1) || (m_Image2 != v2);

                }
                else
                {
                    ret = m_Image1 != v1;
                }
                if (ret)
                {
                    m_Image1 = v1;
                    m_Image2 = v2;
                }
            }
            return ret;
        }
        /// <summary>
        /// 画像の再利用判定してから画像を入れ替える
        /// </summary>
        public void SetImage(string v1)
        {
            if (m_targetImage == null) { return; }
            SetImage(v1, string.Empty);
        }
        /// <summary>
        /// 画像の再利用判定してから画像を入れ替える
        /// </summary>
        public void SetImage(string v1, string v2)
        {
            if (m_targetImage == null) { return; }
            if (TestImage(v1, v2))
            {
                m_Image1 = v1;
                m_Image2 = v2;
                Sprite spr = null;
                if (!string.IsNullOrEmpty(m_Image2))
                {
                    spr = BinaryLoad.LoadSpriteMultiple(m_Image1, m_Image2);
                }
                else
                {
                    spr = BinaryLoad.Load<Sprite>(m_Image1);
                }
                if (m_toOverride)
                {
                    m_targetImage.overrideSprite = spr;
                }
                else
                {
                    m_targetImage.sprite = spr;
                }
            }
        }
        /// <summary>
        /// 画像の再利用判定をリセット。
        /// </summary>
        public void ResetImage()
        {
            if (m_targetImage == null) { return; }
            m_Image1 = string.Empty;
            m_Image2 = string.Empty;
            if (m_toOverride)
            {
                m_targetImage.overrideSprite = null;
            }
            else
            {
                m_targetImage.sprite = null;
            }
        }
        /// <summary>
        /// 画像を表示/非表示にする
        /// </summary>
        public void enableImage(bool b)
        {
            if (m_targetImage == null) { return; }
            m_targetImage.enabled = b;
        }
    }
}
