/*
 * Selectable that, when selected, runs the base selection handling and then invokes ThrowEvent
 * once, at the end of that frame.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using UnityEngine.Events;
using UnityEngine.EventSystems;

/// <summary>
/// MEMO:　バトンパスみたいなものです。FocusInSceneのOnSelectイベントから操作すると
/// 勝手にフォーカスを返してしまうのでそうミラーするためのお話です
/// </summary>
[AddComponentMenu("Core/ThrowSelectable")]
[DisallowMultipleComponent()]
public class PrevSelectable : Selectable
{
    public static Selectable PrevSelect;

    public UnityEvent ThrowEvent;

    public override void OnSelect(BaseEventData eventData)
    {
        base.OnSelect(eventData);
        StartCoroutine( ThrowEventInvoke() );
    }

    public IEnumerator ThrowEventInvoke()
    {
        // Waiting until the end of the frame keeps listeners from running inside the OnSelect call
        // itself.
        yield return new WaitForEndOfFrame();

        ThrowEvent.Invoke();

    }

}
