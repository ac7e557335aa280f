/*
 * Forwards UI selection of this object to a receiver interface, passing its RectTransform to
 * SetScreenFoucas.
 */
using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// スクロールしてる時用
/// </summary>
public class ObjectRectActiveReciever : MonoBehaviour, ISelectHandler
{
    private IObjectRectActiveReciever _objectRectActiveReciever;
    private RectTransform _rectTransform;

    public void Set( IObjectRectActiveReciever o)
    {
        this._objectRectActiveReciever = o;
        this._rectTransform = this.GetComponent<RectTransform>();
    }

    /// <summary>
    /// Set must run first; until then the receiver is null and a selection throws.
    /// </summary>
    public void OnSelect(BaseEventData eventData)
    {
        _objectRectActiveReciever.SetScreenFoucas(_rectTransform);
    }

}
