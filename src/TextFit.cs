/*
 * Resizes a RectTransform to fit a Text: setting text stores it on the Text found on this object,
 * then copies its preferred width and/or height to target.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Text文章が収まるサイズに調整するクラス.
/// </summary>
public class TextFit : MonoBehaviour
{
    /// <summary>横方向にも調整.</summary>
    [SerializeField] private bool HorizontalFit;
    /// <summary>縦方向に調整.</summary>
    [SerializeField] private bool VerticalFit;
    /// <summary>調整対象.</summary>
    [SerializeField] private RectTransform target;

    private Text _uiText;
    public Text uiText {
        // Looked up once and cached in _uiText.
        get {
            _uiText = _uiText ?? GetComponent<Text> ();
            return _uiText;
        }
    }

    /// <summary>文字列有りVersion.</summary>
    public string text {
        get {
            return uiText.text;
        }
        set {
            uiText.text = value;
            // Only this setter refits; changing the Text directly, or changing color, leaves the
            // size as it was.
            SetFit ();
        }
    }

    public Color color {
        get {
            return uiText.color;
        }
        set {
            uiText.color = value;
        }
    }

    // Use this for initialization
    void Start ()
    {

    }

    // Update is called once per frame
    void Update ()
    {

    }

    public void SetFit ()
    {
        // An axis whose flag is off keeps its current size; target must be assigned.
        var sizeDelta = target.sizeDelta;
        target.sizeDelta = new Vector2 (
            HorizontalFit ? uiText.preferredWidth : sizeDelta.x,
            VerticalFit ? uiText.preferredHeight : sizeDelta.y
        );
    }
}
