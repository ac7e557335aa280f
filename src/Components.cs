/*
 * Shared base for the program's MonoBehaviour UI scripts, plus custom coroutine yield
 * instructions. ComponentsBase caches sibling components on first access, exposes global
 * singletons and game data, resolves children by path, keeps one saved anchored position for later
 * restore, and offers enum, string and digit helpers. StartCoroutineCounter raises a static
 * counter that drops again when the wrapped coroutine ends, and WaitForCoroutine yields until that
 * counter is back to zero. The WaitForSecondsSkip family waits on real time, not scaled time, and
 * a wait can end early through OnSkip, a callback returning false, or, for WaitForSecondsSkip, the
 * shared modal counter being zero.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using System.Text.RegularExpressions;
using DG.Tweening;
using CoreSystem;

public abstract class ComponentsBase : MonoBehaviour
{
    /// <summary>
    /// _storPosition is the one saved slot shared by StorPositions, RestorPositions,
    /// SetAnchoredPositionZero and RestorAnchoredPosition, so each save replaces the previous one.
    /// </summary>
    protected Vector2 _storPosition;
    public Vector2 storPosition { get; set; }

    [System.NonSerialized]
    public bool IsShow = false;
    protected bool isMotion;

    /// <summary>
    /// An object without a RectTransform leaves the saved value unchanged.
    /// </summary>
    protected void StorPositions(GameObject o)
    {
        var rect = o.GetComponent<RectTransform>();
        if (rect != null) _storPosition = rect.anchoredPosition;
    }

    /// <summary>
    /// Writes the saved slot onto o, which need not be the object the position was read from.
    /// </summary>
    protected void RestorPositions(GameObject o)
    {
        SetPositions(o, _storPosition);
    }

    protected void SetPositions(GameObject o,Vector2 v)
    {
        var rect = o.GetComponent<RectTransform>();
        if (rect != null) rect.anchoredPosition = v;
    }

    public EventSystem eventSystem
    {
        get { return EventSystem.current; }
    }

    /// <summary>
    /// Static, so one count is shared by every ComponentsBase instance; the setter clamps
    /// negatives, e.g. decrementing from 0 keeps 0.
    /// </summary>
    private static int _stakCounter = 0;
    public static int stakCounter
    {
        get { return _stakCounter; }
        set { _stakCounter = value < 0 ? 0 : value; }
    }

    /// <summary>
    /// Each cached getter calls GetComponent on first use and keeps the result; when the component
    /// is missing the field stays null, so the lookup repeats on every access.
    /// </summary>
    private CanvasGroup _canvasGroup;
    public CanvasGroup canvasGroup
    {
        get
        {
            _canvasGroup = _canvasGroup ?? GetComponent<CanvasGroup>();
            return _canvasGroup;
        }
    }

    private RectTransform _rectTransform;
    public RectTransform rectTransform
    {
        get
        {
            _rectTransform = _rectTransform ?? GetComponent<RectTransform>();
            return _rectTransform;
        }
    }
    private Image _canvasImage;
    public Image canvasImage
    {
        get
        {
            _canvasImage = _canvasImage ?? GetComponent<Image>();
            return _canvasImage;
        }
    }

    public SoundManager5 soundManager
    {
        get { return SoundManager5.Instance; }
    }


    private GraphicRaycaster _raphicRaycaster;
    public GraphicRaycaster graphicRaycaster
    {
        get
        {
            _raphicRaycaster = _raphicRaycaster ?? GetComponent<GraphicRaycaster>();
            return _raphicRaycaster;
        }
    }

    private SpriteRenderer _spriteRenderer;
    public SpriteRenderer spriteRenderer
    {
        get
        {
            _spriteRenderer = _spriteRenderer ?? GetComponent<SpriteRenderer>();
            return _spriteRenderer;
        }
    }


    private Text _uiText;
    public Text uiText
    {
        get
        {
            _uiText = _uiText ?? GetComponent<Text>();
            return _uiText;
        }
    }

    private coreSelectedEventReciever _selectedEventReciever;
    public coreSelectedEventReciever selectedEventReciever
    {
        get
        {
            _selectedEventReciever = _selectedEventReciever ?? GetComponent<coreSelectedEventReciever>();
            return _selectedEventReciever;
        }
    }

    public CoreModalControl modalControl
    {
        get { return CoreModalControl.Instance; }
    }


    /// <summary>
    /// These data accessors return null instead of throwing while GameDatas.Instance does not
    /// exist.
    /// </summary>
    protected UserDataSet _userData
    {
        get { return GameDatas.Instance != null ? GameDatas.Instance.userData : null; }
    }
    protected SystemDataSet _systemData
    {
        get { return GameDatas.Instance != null ? GameDatas.Instance.systemData : null; }
    }
    protected OptionDataSet _optoinData
    {
        get { return GameDatas.Instance != null ? GameDatas.Instance.optoinData : null; }
    }


    protected void AttributeCheckComponents(bool b)
    {
    }

    /// <summary>
    /// Resolves fn three ways: "this" is this object; a leading "./" searches the whole scene with
    /// GameObject.Find after removing every "./" from fn, which finds only active objects; anything
    /// else is a path under this transform. For GameObject it returns the object itself, otherwise
    /// its component of type T, or null if a lookup fails. obj is not read.
    /// </summary>
    protected T SetComponents<T>(T obj, string fn) where T : UnityEngine.Object
    {
        GameObject target = null;
        if (fn == "this") target = this.gameObject;
        else if (fn.IndexOf("./") == 0) target = GameObject.Find(fn.Replace("./", string.Empty));
        else
        {
            var child = transform.Find(fn);
            target = child != null ? child.gameObject : null;
        }

        if (target == null) return null;
        if (typeof(T) == typeof(GameObject)) return target.gameObject as T;
        else return target.GetComponent<T>();

    }

    /// <summary>
    /// Lazy fill: a non-null obj comes back unchanged, so the child path s is searched only while
    /// the field is still empty, e.g. field = CheckComponents(field, "Panel/Title").
    /// </summary>
    protected T CheckComponents<T>(T obj, string s) where T : UnityEngine.Object
    {

        if (obj == null)
        {
            Transform trans = transform.Find(s);
            if (trans != null)
            {
                if (typeof(T).Equals(typeof(GameObject))) return trans.gameObject as T;
                else return trans.GetComponent<T>();
            }
            return null;
        }
        return obj;
    }


    /// <summary>
    /// Unlike CheckComponents, it searches s on every call and ignores obj, replacing any value
    /// already set.
    /// </summary>
    protected T SetCheckComponents<T>(T obj, string s) where T : UnityEngine.Object
    {
        Transform trans = transform.Find(s);
        if (trans != null)
        {
            if (typeof(T).Equals(typeof(GameObject))) return trans.gameObject as T;
            else return trans.GetComponent<T>();
        }
        return null;
    }

    protected GameObject CheckGameObjects(GameObject obj, string s)
    {
        if (obj == null)
        {
            Transform trans = transform.Find(s);
            if (trans != null)
            {
                return trans.gameObject;
            }
            return null;
        }
        return obj;
    }

    /// <summary>
    /// Same lazy pattern, but it searches the whole scene by object name instead of under this
    /// transform, returning default(T) when nothing is found.
    /// </summary>
    protected T CheckHierarchy<T>(T obj, string s)
    {
        if (obj == null)
        {
            GameObject go = GameObject.Find(s);
            if (go != null)
            {
                return go.GetComponent<T>();
            }
            return default(T);
        }
        return obj;
    }

    /// <summary>
    /// Empty hooks for subclasses to override; the base does nothing when they are called.
    /// </summary>
    public virtual void ResetControlComponents()
    {
    }

    public virtual void ResetComponent()
    {
    }

    public virtual void SetControlComponents()
    {
    }

    public virtual void OnValidateComponent()
    {
    }

    /// <summary>
    /// Enum.Parse throws for a name that is not a member of T.
    /// </summary>
    public static T String2Enum<T>(string s) where T : struct
    {
        return (T)System.Enum.Parse(typeof(T), s);
    }

    public static T Int2Enum<T>(int i) where T : struct
    {
        return (T)System.Enum.ToObject(typeof(T), i);
    }

    public static string Enum2String<T>(T e) where T : struct
    {
        return System.Enum.GetName(typeof(T), e);
    }

    /// <summary>
    /// Enum.ToObject accepts integers with no named member, and Enum.GetName then returns null, so
    /// this can yield null.
    /// </summary>
    public static string Int2EnumString<T>(int i) where T : struct
    {
        return ComponentsBase.Enum2String(ComponentsBase.Int2Enum<T>(i));
    }

    /// <summary>
    /// Expects the child at path s to exist.
    /// </summary>
    public T GetFindComponent<T>(string s)
    {
        return transform.Find(s).GetComponent<T>();
    }

    public void RestorAnchoredPosition()
    {
        if (rectTransform != null) rectTransform.anchoredPosition = _storPosition;
    }

    /// <summary>
    /// Saves the current position into the shared slot before zeroing it, so a later
    /// RestorAnchoredPosition puts it back.
    /// </summary>
    public void SetAnchoredPositionZero()
    {
        if (rectTransform != null)
        {
            _storPosition = rectTransform.anchoredPosition;
            rectTransform.anchoredPosition = Vector2.zero;
        }
    }

    /// <summary>
    /// Decrements only after the inner coroutine has run to its end, so stakCounter tracks the
    /// counted coroutines still running.
    /// </summary>
    IEnumerator CountWait(IEnumerator routine)
    {
        yield return StartCoroutine(routine);
        stakCounter--;
    }

    /// <summary>
    /// The counter is raised before the wrapper starts, so a WaitForCoroutine begun right after
    /// this call already sees it.
    /// </summary>
    public Coroutine StartCoroutineCounter(IEnumerator routine)
    {
        stakCounter++;
        return StartCoroutine(CountWait(routine));
    }


    /// <summary>
    /// Splits on c and trims each piece into a fixed 20-slot array, leaving unused slots null; e.g.
    /// "a, b" with ',' gives "a", "b", then 18 nulls.
    /// </summary>
    public static string[] GetParse(string s, char c = ' ')
    {
        string[] pieces = s.Split(c);
        string[] parsed = new string[20];

        for (int i = 0; i < pieces.Length; i++)
        {
            if (pieces[i] != null) parsed[i] = pieces[i].Trim();
        }
        return parsed;
    }

    /// <summary>
    /// Removes all double quotes, then splits a call string into name and arguments: Move("x", 3)
    /// gives slot 0 "Move", slot 1 "x", slot 2 "3". Input with no parenthesised part returns all 20
    /// slots null, and arguments are split on every comma.
    /// </summary>
    public static string[] GetFuncParse(string s)
    {
        string[] parsed = new string[20];
        Regex regex = new Regex(@"(.+)\((.+)\)");
        MatchCollection results = regex.Matches(s.Replace("\"", string.Empty));
        if (results.Count > 0)
        {
            parsed[0] = results[0].Groups[1].Value.Trim();
            string argList = results[0].Groups[2].Value.Trim();
            string[] args = argList.Split(',');
            for (int i = 0; i < args.Length; i++)
            {
                if (args[i] != null) parsed[i + 1] = args[i].Trim();
            }

        }
        return parsed;
    }

    /// <summary>
    /// Takes the c lowest decimal digits of n, least significant first: n=345, c=4 gives
    /// 345%10/1=5, 345%100/10=4.5→4, 345%1000/100=3.45→3, 345%10000/1000→0, so [5,4,3,0]; digits
    /// above position c are dropped.
    /// </summary>
    public static int[] GetNumberParse(int n, int c)
    {
        var digits = new int[c];
        for (int i = 0; i < c; i++)
        {
            float remainder = n % Mathf.Pow(10, i + 1);
            float placeValue = (i == 0 ? 1 : Mathf.Pow(10, i));
            digits[i] = (int)(remainder / placeValue);
        }
        return digits;

    }
    /// <summary>
    /// Inverse of GetNumberParse: [5,4,3,0] gives 5+40+300+0=345. Expects at least one element.
    /// </summary>
    public static int SetNumberParse(int[] n)
    {
        int number = n[0];
        for (int i = 1; i < n.Length; i++)
        {
            number += (int)(n[i] * Mathf.Pow(10, i));
        }
        return number;
    }
}

/// <summary>
/// A negative duration waits until the wait is skipped. Each instance raises
/// CoreModalControl.WaitForSecondsCounter when built and lowers it once keepWaiting reports the
/// wait finished.
/// </summary>
public class WaitForSecondsSkip : CustomYieldInstruction
{
    float _wait;
    System.Func<bool> _func;

    public WaitForSecondsSkip(float f)
    {
        SetWaitForSecondsSkip(f, null);
    }

    public WaitForSecondsSkip(float f, System.Func<bool> fc)
    {
        SetWaitForSecondsSkip(f, fc);
    }

    

    public override bool keepWaiting
    {
        get
        {
            // While the shared counter is zero, every pending wait of this type ends at its next
            // check.
            if (CoreModalControl.WaitForSecondsCounter == 0)
            {
                _wait = 0;
            }

            if(_func != null)
            {
                // The callback is a keep-going condition: returning false ends the wait.
                if(_func() == false) _wait = 0;
            }

            // Built with f=2 at realtime 10, _wait is 12, so waiting stays true until
            // realtimeSinceStartup reaches 12; a negative _wait waits without end, and OnSkip sets
            // 0, a time already passed.
            var waiting = _wait < 0 ? true : Time.realtimeSinceStartup < _wait;
            if (waiting == false)
            {
                CoreModalControl.WaitForSecondsCounter--;
                Debug.Log("WaitForSecondsCounter= " + CoreModalControl.WaitForSecondsCounter);
            }
            return waiting;
        }
    }

    void SetWaitForSecondsSkip(float f, System.Func<bool> fc)
    {
        _func = fc;
        CoreModalControl.WaitForSecondsCounter++;

        if (f < 0) _wait = f;
        else _wait = Time.realtimeSinceStartup + f;
    }

    public void OnSkip()
    {
        _wait = 0;
    }
}

/// <summary>
/// Behaves like WaitForSecondsSkip but leaves the shared counter alone, so it is neither counted
/// nor ended when that counter is zero.
/// </summary>
public class WaitForSecondsSkipFunc : CustomYieldInstruction
{
    float _wait;
    System.Func<bool> _func;

    public WaitForSecondsSkipFunc(float f, System.Func<bool> fc)
    {
        SetWaitForSecondsSkip(f, fc);
    }


    public override bool keepWaiting
    {
        get
        {
            if (_func != null)
            {
                if (_func() == false) _wait = 0;
            }
            return _wait < 0 ? true : Time.realtimeSinceStartup < _wait;
        }
    }

    void SetWaitForSecondsSkip(float f, System.Func<bool> fc)
    {
        _func = fc;

        if (f < 0) _wait = f;
        else _wait = Time.realtimeSinceStartup + f;
    }

    public void OnSkip()
    {
        _wait = 0;
    }
}


/// <summary>
/// Ends early only through OnSkip. The constructor writes the new instance into cm so the caller
/// keeps a handle, e.g. new WaitForSecondsSkipEvent(3f, ref handle), then later handle.OnSkip().
/// </summary>
public class WaitForSecondsSkipEvent : CustomYieldInstruction
{
    float _wait;

    public WaitForSecondsSkipEvent(float f,ref WaitForSecondsSkipEvent cm)
    {
        cm = this;
        if (f < 0) _wait = f;
        else _wait = Time.realtimeSinceStartup + f;
    }


    public override bool keepWaiting
    {
        get
        {
            return _wait < 0 ? true : Time.realtimeSinceStartup < _wait;
        }
    }

    public void OnSkip()
    {
        _wait = 0;
    }
}

/// <summary>
/// Yields until no coroutine started through StartCoroutineCounter is still running.
/// </summary>
public class WaitForCoroutine : CustomYieldInstruction
{

    public WaitForCoroutine()
    {
    }

    public override bool keepWaiting
    {
        get
        {
            return ComponentsBase.stakCounter > 0;
        }
    }
}
