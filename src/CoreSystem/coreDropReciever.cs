/*
 * A drop target that reacts only to left-button drops. It builds a coreButtonEventData from the
 * parent's current drag target (or null when no parent is set), this object, the event data and
 * buttonIndex, and invokes m_OnDrop with it. With a parent set, IsDroping is raised before the
 * listeners run and ResetDrag follows after them.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CoreSystem
{
  /// <summary>
  /// ドラッグすると反応するドロップ先
  /// </summary>
  [AddComponentMenu("Core/Expander/DrugDrop/coreDropReciever")]
  [DisallowMultipleComponent]
  public class coreDropReciever : MonoBehaviour,IDropHandler
  {

    [SerializeField]
    coreDropMasterReciever _parent;
    
    [SerializeField]
    coreButtonEvent m_OnDrop;
    
    /// <summary>
    /// Passed to listeners unchanged in each drop event, so one handler can tell several receivers
    /// apart.
    /// </summary>
    public int buttonIndex = -1;
    
    public void AddEndDrag(UnityAction<coreButtonEventData> ev)
    {
      m_OnDrop.AddListener(ev);
    }
    public void RemoveEndDrag(UnityAction<coreButtonEventData> ev)
    {
      m_OnDrop.RemoveListener(ev);
    }

    /// <summary>
    /// This overload drops every listener added in code and keeps only ev; the other overload swaps
    /// the whole event object.
    /// </summary>
    public void SetEndDrag(UnityAction<coreButtonEventData> ev)
    {
      m_OnDrop.RemoveAllListeners();
      m_OnDrop.AddListener(ev);
    }
    public void SetEndDrag(coreButtonEvent ev)
    {
      m_OnDrop = ev;
    }

    #region IDropHandler

    public void OnDrop(PointerEventData eventData)
    {
      if(eventData.button != PointerEventData.InputButton.Left)
        return;

      if(_parent != null)
      {
        _parent.IsDroping = true;
      }
      // Listeners run while the parent still holds DrugTarget, because ResetDrag clears it only
      // afterwards.
      m_OnDrop.Invoke(new coreButtonEventData ((_parent != null) ? _parent.DrugTarget : null, gameObject, eventData, buttonIndex ));
      if(_parent != null)
      {
        _parent.ResetDrag();
      }
    }
    #endregion
  }
}
