using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CoreSystem
{
  /// <summary>
  /// Drags an expander's control with the pointer. While dragged it lets pointer hits through, so
  /// the coreDropReciever under the pointer gets the drop; the drop receivers' master then puts it
  /// back through ResetPosision.
  /// </summary>
  public class coreDrugExpanderBase<T, U> : coreDrugExpander, IBeginDragHandler, IDragHandler, IEndDragHandler
    where T : coreExpanderBase<U>
    where U : Selectable
  {
    /// <summary>
    /// Full-screen drop layer; it is shown while dragging and told the dragged object.
    /// </summary>
    [SerializeField]
    protected coreDropMasterReciever m_DropMaster;

    protected T m_ExpanderTarget;
    protected CanvasGroup m_CanvasGroup;
    bool m_IsDrug;

    protected override void Awake()
    {
      base.Awake();
      m_ExpanderTarget = GetComponent<T>();
      m_CanvasGroup = GetComponent<CanvasGroup>();
    }

    /// <summary>
    /// Only a left-button drag of a control whose events are on and which is interactable starts.
    /// </summary>
    public virtual void OnBeginDrag(PointerEventData eventData)
    {
      if(eventData.button != PointerEventData.InputButton.Left || !m_ExpanderTarget.enabledEvent || !m_ExpanderTarget.ButtonTarget.IsInteractable())
        return;

      m_IsDrug = true;
      m_ExpanderTarget.SetSnapPos();
      m_CanvasGroup.blocksRaycasts = false;
      coreExpanderEventBase.selectTarget = gameObject;
      if(m_DropMaster != null)
      {
        m_DropMaster.SetActive(true);
        m_DropMaster.SetDrugTarget(gameObject);
      }
    }

    /// <summary>
    /// Follows the pointer (screen position, as on a Screen Space Overlay canvas).
    /// </summary>
    public virtual void OnDrag(PointerEventData eventData)
    {
      if(m_IsDrug)
        transform.position = eventData.position;
    }

    /// <summary>
    /// Without a master nobody else puts the control back, so it goes back here.
    /// </summary>
    public virtual void OnEndDrag(PointerEventData eventData)
    {
      if(!m_IsDrug)
        return;
      m_IsDrug = false;
      m_CanvasGroup.blocksRaycasts = true;
      if(m_DropMaster == null)
        ResetPosision();
    }

    public override void ResetPosision()
    {
      m_ExpanderTarget.GetSnapPos();
      m_CanvasGroup.blocksRaycasts = true;
    }
  }
}
