/*
 * Declares a Button drag handle whose body is empty, so all of its behaviour comes from
 * coreDrugExpanderBase typed to coreButtonExpander and Button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace CoreSystem
{
  [AddComponentMenu("Core/Expander/DrugDrop/coreButtonDrugExpander")]
  [RequireComponent(typeof(coreButtonExpander))]
  [RequireComponent(typeof(CanvasGroup))]
  [DisallowMultipleComponent]
  public class coreButtonDrugExpander : 
  coreDrugExpanderBase<coreButtonExpander, Button >, 
  IBeginDragHandler,IDragHandler,IEndDragHandler {
  }
}
