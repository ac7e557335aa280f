// Stand-in for DOTween (DG.Tweening, Demigiant): tweens and sequences move their targets' values as frames run; draws nothing.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
    public delegate void TweenCallback();

    /// <summary>
    /// Only these curves exist in this stub; DOTween also has Unset, the Flash eases and custom
    /// curves.
    /// </summary>
    public enum Ease
    {
        Linear, InSine, OutSine, InOutSine, InQuad, OutQuad, InOutQuad, InCubic, OutCubic, InOutCubic, InQuart, OutQuart, InOutQuart,
        InQuint, OutQuint, InOutQuint, InExpo, OutExpo, InOutExpo, InCirc, OutCirc, InOutCirc, InElastic, OutElastic, InOutElastic,
        InBack, OutBack, InOutBack, InBounce, OutBounce, InOutBounce
    }
    /// <summary>
    /// This stub has no Incremental mode, unlike DOTween's LoopType.
    /// </summary>
    public enum LoopType { Restart, Yoyo }
    /// <summary>
    /// Only Fast exists in this stub; DOTween also has FastBeyond360 and the axis-add modes.
    /// </summary>
    public enum RotateMode { Fast }
    /// <summary>
    /// Only None exists in this stub, unlike DOTween's other scramble modes, and DOText here
    /// ignores the value anyway.
    /// </summary>
    public enum ScrambleMode { None }

    public abstract class Tween
    {
        internal object target;
        internal float duration, delay, elapsed;
        internal Ease ease = Ease.OutQuad;
        internal int loops = 1;
        internal LoopType loopType;
        internal TweenCallback onComplete;
        internal Sequence parent;
        internal bool playing = true, started, completed, killed;
        internal float born = Time.realtimeSinceStartup;

        // Delay plus every loop; infinite when looping forever.
        internal float Length
        {
            get { return loops < 0 ? float.PositiveInfinity : delay + duration * loops; }
        }

        // Moves to time t (from the start, delay included); cb: run a sequence's own callbacks.
        internal void Goto(float t, bool cb)
        {
            if (killed || completed && t >= Length)
            {
                return;
            }
            if (target is UnityEngine.Object o && o == null)
            {
                killed = true;
                return;
            }
            float len = Length;
            elapsed = Math.Min(t, len);
            if (elapsed < delay)
            {
                return;
            }
            if (!started)
            {
                started = true;
                Startup();
            }
            // Loop k and the time x within it; the end is exact.
            float x = elapsed - delay;
            int k = duration > 0 ? (int)(x / duration) : 0;
            if (elapsed >= len)
            {
                k = loops - 1;
                x = duration;
            }
            else
            {
                x -= k * duration;
            }
            if (loopType == LoopType.Yoyo && k % 2 == 1)
            {
                x = duration - x;
            }
            Set(x, cb);
            if (elapsed >= len && !killed)
            {
                completed = true;
                killed = parent == null;
                onComplete?.Invoke();
            }
        }

        internal virtual void Startup()
        {
        }

        internal abstract void Set(float x, bool cb);

        internal virtual void Rewind()
        {
            elapsed = 0;
            completed = false;
            if (started)
            {
                Set(0, false);
            }
        }

        internal bool Complete(bool cb)
        {
            if (killed || loops < 0)
            {
                return false;
            }
            Goto(Length, cb);
            return true;
        }
    }

    // A tween over one value: begin reads the start value and returns the setter over eased progress.
    public class Tweener : Tween
    {
        Func<Action<float>> begin;
        Action<float> set;

        internal Tweener(object target, float duration, Func<Action<float>> begin)
        {
            this.target = target;
            this.duration = duration;
            this.begin = begin;
            DOTween.Add(this);
        }

        internal override void Startup()
        {
            set = begin();
        }

        internal override void Set(float x, bool cb)
        {
            float p = duration > 0 ? x / duration : 1;
            if (ease != Ease.Linear)
            {
                // Each family's In curve; Out mirrors it and InOut joins the two halves.
                int family = ((int)ease - 1) / 3, kind = ((int)ease - 1) % 3;
                p = kind == 0 ? In(family, p) : kind == 1 ? 1 - In(family, 1 - p) : p < 0.5f ? In(family, 2 * p) / 2 : 1 - In(family, 2 - 2 * p) / 2;
            }
            set(p);
        }

        static float In(int family, float p)
        {
            switch (family)
            {
                case 0: return 1 - (float)Math.Cos(p * Math.PI / 2);
                case 1: case 2: case 3: case 4: return (float)Math.Pow(p, family + 1);
                case 5: return p == 0 ? 0 : (float)Math.Pow(2, 10 * p - 10);
                case 6: return 1 - (float)Math.Sqrt(1 - p * p);
                case 7: return p == 0 || p == 1 ? p : -(float)(Math.Pow(2, 10 * p - 10) * Math.Sin((10 * p - 10.75) * 2 * Math.PI / 3));
                case 8: return 2.70158f * p * p * p - 1.70158f * p * p;
                default: return 1 - Bounce(1 - p);
            }
        }

        static float Bounce(float p)
        {
            const float n = 7.5625f, d = 2.75f;
            if (p < 1 / d) { return n * p * p; }
            if (p < 2 / d) { p -= 1.5f / d; return n * p * p + 0.75f; }
            if (p < 2.5f / d) { p -= 2.25f / d; return n * p * p + 0.9375f; }
            p -= 2.625f / d;
            return n * p * p + 0.984375f;
        }
    }

    public sealed class Sequence : Tween
    {
        readonly List<(float at, Tween t, TweenCallback cb)> items = new List<(float, Tween, TweenCallback)>();
        float last, pos = -1;

        internal Sequence()
        {
            DOTween.Add(this);
        }

        public Sequence Append(Tween t)
        {
            return Insert(duration, t);
        }

        public Sequence Join(Tween t)
        {
            return Insert(last, t);
        }

        public Sequence AppendInterval(float interval)
        {
            last = duration;
            duration += interval;
            return this;
        }

        public Sequence AppendCallback(TweenCallback callback)
        {
            last = duration;
            items.Add((duration, null, callback));
            return this;
        }

        Sequence Insert(float at, Tween t)
        {
            DOTween.tweens.Remove(t);
            t.parent = this;
            last = at;
            duration = Math.Max(duration, at + t.Length);
            items.Add((at, t, null));
            return this;
        }

        internal override void Set(float x, bool cb)
        {
            foreach (var (at, t, call) in items.ToArray())
            {
                if (killed)
                {
                    return;
                }
                if (x < at)
                {
                    continue;
                }
                if (t != null)
                {
                    t.Goto(x >= duration ? t.Length : x - at, cb);
                }
                else if (cb && pos < at)
                {
                    call();
                }
            }
            pos = x;
        }

        internal override void Rewind()
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                items[i].t?.Rewind();
            }
            elapsed = 0;
            pos = -1;
            completed = false;
        }
    }

    public static class DOTween
    {
        internal static readonly List<Tween> tweens = new List<Tween>();
        static DOTweenDriver driver;

        internal static void Add(Tween t)
        {
            if (driver == null)
            {
                tweens.Clear();
                var go = new GameObject("[DOTween]");
                UnityEngine.Object.DontDestroyOnLoad(go);
                driver = go.AddComponent<DOTweenDriver>();
            }
            tweens.Add(t);
        }

        public static Sequence Sequence()
        {
            return new Sequence();
        }

        public static int CompleteAll(bool withCallbacks = false)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                n += t.Complete(withCallbacks) ? 1 : 0;
            }
            return n;
        }

        // Runs fn on the live top-level tweens of target.
        internal static int Each(object target, Func<Tween, bool> fn)
        {
            int n = 0;
            foreach (Tween t in tweens.ToArray())
            {
                n += t.target == target && !t.killed && fn(t) ? 1 : 0;
            }
            return n;
        }

        internal static void Update(float dt)
        {
            // Time.realtimeSinceStartup moves once a frame, so it tells a tween made this frame.
            foreach (Tween t in tweens.ToArray())
            {
                if (t.playing && Time.realtimeSinceStartup > t.born)
                {
                    t.Goto(t.elapsed + dt, true);
                }
            }
            tweens.RemoveAll(t => t.killed);
        }
    }

    // The hidden per-frame driver; a tween first moves on the frame after the one it was made in.
    sealed class DOTweenDriver : MonoBehaviour
    {
        void Update()
        {
            DOTween.Update(Time.deltaTime);
        }
    }

    public static class TweenSettingsExtensions
    {
        public static T SetEase<T>(this T t, Ease ease) where T : Tween
        {
            t.ease = ease;
            return t;
        }

        public static T SetDelay<T>(this T t, float delay) where T : Tween
        {
            t.delay = delay;
            return t;
        }

        public static T SetLoops<T>(this T t, int loops, LoopType loopType) where T : Tween
        {
            t.loops = loops;
            t.loopType = loopType;
            return t;
        }

        public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
        {
            t.onComplete = action;
            return t;
        }
    }

    public static class TweenExtensions
    {
        public static void Kill(this Tween t, bool complete = false)
        {
            if (t != null)
            {
                if (complete)
                {
                    t.Complete(false);
                }
                t.killed = true;
            }
        }

        public static void Complete(this Tween t, bool withCallbacks = false)
        {
            t?.Complete(withCallbacks);
        }

        public static T Play<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.playing = true;
            }
            return t;
        }

        public static T Pause<T>(this T t) where T : Tween
        {
            if (t != null)
            {
                t.playing = false;
            }
            return t;
        }

        public static void Restart(this Tween t)
        {
            if (t != null && !t.killed)
            {
                t.Rewind();
                t.playing = true;
            }
        }
    }

    public static class ShortcutExtensions
    {
        static float L(float a, float b, float p)
        {
            return a * (1 - p) + b * p;
        }

        static Vector2 L(Vector2 a, Vector2 b, float p)
        {
            return new Vector2(L(a.x, b.x, p), L(a.y, b.y, p));
        }

        static Vector3 L(Vector3 a, Vector3 b, float p)
        {
            return new Vector3(L(a.x, b.x, p), L(a.y, b.y, p), L(a.z, b.z, p));
        }

        // Shortest turn from a to b, in degrees.
        static float Turn(float a, float b)
        {
            return a + (((b - a) % 360 + 540) % 360 - 180);
        }

        public static int DOKill(this Component target, bool complete = false)
        {
            return DOTween.Each(target, t =>
            {
                t.Kill(complete);
                return true;
            });
        }

        public static int DOComplete(this Component target, bool withCallbacks = false)
        {
            return DOTween.Each(target, t => t.Complete(withCallbacks));
        }

        public static Tweener DOFade(this AudioSource target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float a = target.volume;
                return p => target.volume = L(a, endValue, p);
            });
        }

        public static Tweener DOFade(this CanvasGroup target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float a = target.alpha;
                return p => target.alpha = L(a, endValue, p);
            });
        }

        public static Tweener DOFade(this Graphic target, float endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float a = target.color.a;
                return p =>
                {
                    Color c = target.color;
                    c.a = L(a, endValue, p);
                    target.color = c;
                };
            });
        }

        public static Tweener DOFloat(this Material target, float endValue, string property, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                float a = target.GetFloat(property);
                return p => target.SetFloat(property, L(a, endValue, p));
            });
        }

        /// <summary>
        /// snapping is ignored in this stub, as it is in DOAnchorPos and DOSizeDelta below; in
        /// DOTween, true rounds the tweened values to whole numbers.
        /// </summary>
        public static Tweener DOLocalMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 a = target.localPosition;
                return p => target.localPosition = L(a, endValue, p);
            });
        }

        public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 a = target.eulerAngles;
                Vector3 b = new Vector3(Turn(a.x, endValue.x), Turn(a.y, endValue.y), Turn(a.z, endValue.z));
                return p => target.eulerAngles = L(a, b, p);
            });
        }

        public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Color a = target.color;
                return p => target.color = Color.Lerp(a, endValue, p);
            });
        }

        // Swings around the start position along alternating diagonals, dying out and ending where it began.
        public static Tweener DOShakePosition(this Transform target, float duration, Vector3 strength, int vibrato = 10)
        {
            // DOTween shakes in random directions and takes a randomness argument. This stub
            // instead cycles through the same four diagonals every time, so repeated shakes move
            // identically.
            return Swing(target, duration, vibrato, k => new Vector3(k % 2 == 0 ? strength.x : -strength.x, k / 2 % 2 == 0 ? strength.y : -strength.y, k % 2 == 0 ? strength.z : -strength.z));
        }

        // Swings back and forth along the punch, dying out and ending where it began.
        public static Tweener DOPunchPosition(this Transform target, Vector3 punch, float duration, int vibrato = 10)
        {
            return Swing(target, duration, vibrato, k => k % 2 == 0 ? punch : punch * -1f);
        }

        static Tweener Swing(Transform target, float duration, int vibrato, Func<int, Vector3> at)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 a = target.localPosition;
                return p =>
                {
                    float step = p * vibrato;
                    int k = Math.Min((int)step, vibrato - 1);
                    float swing = (float)Math.Sin((step - k) * Math.PI);
                    target.localPosition = p >= 1 ? a : a + at(k) * (swing * (1 - p));
                };
            });
        }

        public static Tweener DOScale(this Transform target, float endValue, float duration)
        {
            return target.DOScale(new Vector3(endValue, endValue, endValue), duration);
        }

        public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
        {
            return new Tweener(target, duration, () =>
            {
                Vector3 a = target.localScale;
                return p => target.localScale = L(a, endValue, p);
            });
        }

        public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 a = target.anchoredPosition;
                return p => target.anchoredPosition = L(a, endValue, p);
            });
        }

        public static Tweener DOSizeDelta(this RectTransform target, Vector2 endValue, float duration, bool snapping = false)
        {
            return new Tweener(target, duration, () =>
            {
                Vector2 a = target.sizeDelta;
                return p => target.sizeDelta = L(a, endValue, p);
            });
        }

        // Reveals endValue a character at a time.
        public static Tweener DOText(this Text target, string endValue, float duration, bool richTextEnabled = true, ScrambleMode scrambleMode = ScrambleMode.None, string scrambleChars = null)
        {
            // richTextEnabled, scrambleMode and scrambleChars are ignored here, and the text is
            // cut by plain characters. A rich-text tag can therefore show half-written, where
            // DOTween keeps tags whole while richTextEnabled is true.
            return new Tweener(target, duration, () => p => target.text = endValue.Substring(0, (int)(endValue.Length * Math.Min(p, 1f))));
        }
    }
}
