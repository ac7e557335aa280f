/*
 * When this object is selected, it invokes call and then, on the next Update, moves the selection
 * to `to`, so focus passes through it to another object. The move happens in Update, not inside
 * OnSelect.
 */
using UnityEngine;
using UnityEngine.Events;

using UnityEngine.EventSystems;
using UnityEngine.UI;
using DG.Tweening;

public class SelectedMover : MonoBehaviour, ISelectHandler, IDeselectHandler
{
    [SerializeField]
    GameObject to;//選択したボタンor移動先
    [SerializeField]
    UnityEvent call;
    GameObject togo;
    // Use this for initialization
    void Start()
    {

    }
    // Update is called once per frame
    void Update()
    {
        if(togo != null)
        {
            EventSystem.current.SetSelectedGameObject(togo);
            togo = null;
        }
    }

    public void OnDeselect(BaseEventData eventData)
    {
    }

      public void OnSelect(BaseEventData eventData)
    {
        call.Invoke();
        togo = to;
    }
}
