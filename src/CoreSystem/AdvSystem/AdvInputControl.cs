/*
 * Receives pointer clicks from the UI event system and checks for the right button; resetting only
 * reruns the empty setup method.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using DG.Tweening;
using UnityEngine.UI;

// マウス入力感知。
namespace CoreSystem.AdvSystem
{
    public class AdvInputControl : ComponentsBase, IPointerClickHandler
    {
        public override void ResetControlComponents()
        {
            this.SetControlComponents();
        }
        public override void SetControlComponents()
        {
        }
        void Start()
        {
        }
        void Update()
        {
        }
        public void OnPointerClick(PointerEventData eventData)
        {
            // Only the right mouse button is tested; other buttons pass through.
            if (eventData.button == PointerEventData.InputButton.Right)
            {

            }
        }
    }
}
