// Stand-in for UnityEngine.EventSystems' UIBehaviour, EventSystem and event data (Unity): keeps the selection and sends select/deselect; reads no input.
using System;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected virtual void Awake() { }
        protected virtual void Start() { }
        public virtual bool IsActive() { return isActiveAndEnabled; }
    }

    public class EventSystem : UIBehaviour
    {
        [NonSerialized] GameObject m_Selected;
        [NonSerialized] bool m_Selecting;

        public static EventSystem current { get; set; }
        public bool sendNavigationEvents { get; set; } = true;
        public GameObject currentSelectedGameObject { get { return m_Selected; } }

        public void SetSelectedGameObject(GameObject selected) { SetSelectedGameObject(selected, new BaseEventData(this)); }
        public void SetSelectedGameObject(GameObject selected, BaseEventData pointer)
        {
            // As in Unity, a selection made from inside OnSelect/OnDeselect is ignored.
            if (m_Selecting || selected == m_Selected) { return; }
            m_Selecting = true;
            try
            {
                ExecuteEvents.Execute(m_Selected, pointer, ExecuteEvents.deselectHandler);
                m_Selected = selected;
                ExecuteEvents.Execute(selected, pointer, ExecuteEvents.selectHandler);
            }
            finally { m_Selecting = false; }
        }

        /// <summary>
        /// The last system enabled becomes current, and disabling it leaves null; Unity keeps a
        /// list, so the first enabled stays current and another enabled system takes over.
        /// </summary>
        void OnEnable() { current = this; }
        void OnDisable() { if (current == this) { current = null; } }
    }

    public class BaseEventData
    {
        readonly EventSystem m_EventSystem;
        public BaseEventData(EventSystem eventSystem) { m_EventSystem = eventSystem; }
        public GameObject selectedObject { get { return m_EventSystem.currentSelectedGameObject; } }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton { Left, Right, Middle }
        public PointerEventData(EventSystem eventSystem) : base(eventSystem) { }
        public InputButton button { get; set; }
        public bool dragging { get; set; }
        public Vector2 scrollDelta { get; set; }
        public Vector2 position { get; set; }
    }
}
