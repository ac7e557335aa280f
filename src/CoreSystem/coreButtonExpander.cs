/*
 * A Button expander that skips pointer-enter handling while the left mouse button is held.
 * Otherwise it runs the base handling and passes m_SelectThrow, when set, to
 * CoreModalControl.SetSelect.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CoreSystem
{
  [AddComponentMenu("Core/Expander/Button/coreButtonExpander")]
  [RequireComponent( typeof( Button ))]
  [DisallowMultipleComponent]
  public class coreButtonExpander : coreExpanderBase<Button> {


    private GameObject goFocusSelect;

    [SerializeField]
    protected GameObject m_SelectThrow;

    [SerializeField]
    protected GameObject _CheckTarget;

    /// <summary>
    /// These overrides do not call base, so the base class's Awake and Start code never runs for
    /// this component.
    /// </summary>
    protected override void Awake()
    {
    }
    
    protected override void Start()
    {
      
    }

    public override void OnPointerEnter(PointerEventData eventData)
    {
      // Mouse button 0 is the left button, so a drag passing over this button does not trigger the
      // enter handling or the selection.
      if(!Input.GetMouseButton(0)){
	base.OnPointerEnter(eventData);
	if(m_SelectThrow != null)
	  CoreModalControl.Instance.SetSelect(m_SelectThrow);
      }
    }
  }
}
