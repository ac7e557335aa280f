using UnityEngine;

/// <summary>
/// Owner of a scrolling list: brings a selected item's rect into view.
/// </summary>
public interface IObjectRectActiveReciever
{
    void SetScreenFoucas(RectTransform rt);
}
