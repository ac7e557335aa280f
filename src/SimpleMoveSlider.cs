using UnityEngine;
using UnityEngine.Events;

using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

/// <summary>
/// Loops the anchored x position from 0 up to slide once every time seconds, using real time so it
/// keeps running while timeScale is zero.
/// </summary>
public class SimpleMoveSlider : MonoBehaviour
{
    [SerializeField]
    float slide = 31f;
    [SerializeField]
    float time = 2f;
	// Use this for initialization
	void Start ()
    {
		
	}
	
	// Update is called once per frame
	void Update ()
    {
        // A time of zero makes the modulo NaN, and x becomes NaN.
        float s = Time.realtimeSinceStartup % time;

        float d = s / time;
        Vector2 p = GetComponent<RectTransform>().anchoredPosition;
        p.x = (slide * d);
        GetComponent<RectTransform>().anchoredPosition = p;

    }
}
