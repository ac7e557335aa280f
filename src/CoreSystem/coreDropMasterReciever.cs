/*
 * Holds the object being dragged and the drop state shared with coreDropReciever targets.
 * SetDrugTarget stores the target and clears IsDroping. A receiver sets IsDroping during its drop
 * and then calls ResetDrag, which calls ResetPosision on the target's coreDrugExpander, clears
 * both fields and hides this object. Update performs the same reset once the left mouse button is
 * up, no touch is active, a target is set and no drop is in progress.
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
  [AddComponentMenu("Core/Expander/DrugDrop/coreDropMasterReciever")]
  [DisallowMultipleComponent]
  public class coreDropMasterReciever : MonoBehaviour,IDropHandler
  {
    

    public GameObject DrugTarget;
    public bool IsDroping;

    void Start()
    {
    }

    void Update()
    {
      // A release that lands on no receiver is caught here on the next frame and resets the drag.
      if(!Input.GetMouseButton(0) && !CoreModalControl.IsTouch && DrugTarget != null && !IsDroping){
        ResetDrag();
      }
    }
    
    #region IDropHandler

    public void OnDrop(PointerEventData eventData)
    {
      
    }


    public void OnPointerEnter(PointerEventData eventData)
    {
      
    }

    public void ResetDrag()
    {
      // While this object is inactive the call does nothing, and DrugTarget and IsDroping keep
      // their values.
      if(!gameObject.activeSelf)
        return;
    
      // The target must carry a coreDrugExpander, since GetComponent's result is used without a
      // check.
      if(DrugTarget != null)  
        DrugTarget.GetComponent<coreDrugExpander>().ResetPosision();
      DrugTarget = null;
      IsDroping = false;
      gameObject.SetActive(false);
      Debug.Log("coreDropMasterReciever.SetDrugTarget.ResetDrag.IsDroping= "+IsDroping+" DrugTarget="+DrugTarget);
    }
    

    public bool activeSelf { 
      get{
        return gameObject.activeSelf;
      }
    }
    public void SetActive(bool b)
    {
      gameObject.SetActive(b);
    }

    public void SetDrugTarget(GameObject obj)
    {
      Debug.Log("coreDropMasterReciever.SetDrugTarget.startDrug= "+obj);
      IsDroping = false;
      DrugTarget = obj;
    }
    #endregion
  }
}
