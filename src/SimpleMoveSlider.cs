/*
 * Slides the object's x from 0 toward slide over time seconds, then snaps back and repeats, using
 * unscaled real time.
 */
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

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
        // For example, with time 2 at 3 seconds, elapsed is 1 and progress 0.5, so x is 15.5 for
        // slide 31.
        float elapsed = Time.realtimeSinceStartup % time;

        float progress = elapsed / time;
        Vector2 position = GetComponent<RectTransform>().anchoredPosition;
        position.x = (slide * progress);
        GetComponent<RectTransform>().anchoredPosition = position;

    }
}
