// Stand-in for UnityEngine.UI's Button, Toggle, ToggleGroup, Slider, Scrollbar, Dropdown and InputField (Unity): keep their values and raise their events; draw nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Button : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ButtonClickedEvent : UnityEvent { }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) { Press(); } }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
        void Press() { if (IsActive() && IsInteractable()) { onClick.Invoke(); } }
    }

    public class Toggle : Selectable, IPointerClickHandler, ISubmitHandler
    {
        [Serializable] public class ToggleEvent : UnityEvent<bool> { }

        bool m_IsOn;

        public ToggleEvent onValueChanged { get; set; } = new ToggleEvent();
        public ToggleGroup group { get; set; }
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (value == m_IsOn) { return; }
                m_IsOn = value;
                // Code may switch a grouped toggle off here; in Unity, with allowSwitchOff off and
                // no other toggle on, it stays on, and the group is told only while both are
                // active.
                if (value && group != null) { group.NotifyToggleOn(this); }
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData) { if (eventData.button == PointerEventData.InputButton.Left) { Press(); } }
        public virtual void OnSubmit(BaseEventData eventData) { Press(); }
        // In a group the toggle that is on stays on when pressed (allowSwitchOff off).
        void Press() { if (IsActive() && IsInteractable() && !(m_IsOn && group != null)) { isOn = !m_IsOn; } }
    }

    public class ToggleGroup : UIBehaviour
    {
        IEnumerable<Toggle> Toggles() { return FindObjectsOfType<Toggle>().Where(t => t.group == this && t.isActiveAndEnabled); }
        internal void NotifyToggleOn(Toggle on) { foreach (Toggle t in Toggles()) { if (t != on) { t.isOn = false; } } }
        public void SetAllTogglesOff() { foreach (Toggle t in Toggles()) { t.isOn = false; } }
    }

    public class Slider : Selectable
    {
        [Serializable] public class SliderEvent : UnityEvent<float> { }

        float m_Value, m_MinValue, m_MaxValue = 1f;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();
        public float minValue { get { return m_MinValue; } set { m_MinValue = value; this.value = m_Value; } }
        public float maxValue { get { return m_MaxValue; } set { m_MaxValue = value; this.value = m_Value; } }
        public float value
        {
            get { return m_Value; }
            set
            {
                float v = Mathf.Clamp(value, m_MinValue, m_MaxValue);
                if (v == m_Value) { return; }
                m_Value = v;
                onValueChanged.Invoke(v);
            }
        }
    }

    public class Scrollbar : Selectable { }

    public class Dropdown : Selectable
    {
        [Serializable] public class DropdownEvent : UnityEvent<int> { }

        int m_Value;

        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();
        public int value
        {
            get { return m_Value; }
            // Any int is kept, while Unity's Dropdown clamps the value to its option indices.
            set { if (value == m_Value) { return; } m_Value = value; onValueChanged.Invoke(value); }
        }
    }

    public class InputField : Selectable
    {
        string m_Text = "";
        /// <summary>
        /// Only null is turned into empty, while Unity's setter also applies the character limit
        /// and validation and raises onValueChanged.
        /// </summary>
        public string text { get { return m_Text; } set { m_Text = value ?? ""; } }
    }
}
