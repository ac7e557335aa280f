// Stand-in for UnityEngine.UI.Selectable and its Navigation/ColorBlock/SpriteState structs (Unity): keeps state, selects through the EventSystem; draws nothing.
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public struct Navigation
    {
        public enum Mode { None = 0, Horizontal = 1, Vertical = 2, Automatic = 3, Explicit = 4 }
        public Mode mode { get; set; }
        public Selectable selectOnUp { get; set; }
        public Selectable selectOnDown { get; set; }
        public Selectable selectOnLeft { get; set; }
        public Selectable selectOnRight { get; set; }
    }

    public struct ColorBlock
    {
        public Color normalColor { get; set; }
    }

    public struct SpriteState
    {
        public Sprite highlightedSprite { get; set; }
        public Sprite pressedSprite { get; set; }
        public Sprite disabledSprite { get; set; }
    }

    public class Selectable : UIBehaviour, ISelectHandler, IDeselectHandler
    {
        public enum Transition { None, ColorTint, SpriteSwap, Animation }

        Graphic m_TargetGraphic;

        public bool interactable { get; set; } = true;
        public Navigation navigation { get; set; } = new Navigation { mode = Navigation.Mode.Automatic };
        public ColorBlock colors { get; set; } = new ColorBlock { normalColor = Color.white };
        public SpriteState spriteState { get; set; }
        public Transition transition { get; set; } = Transition.ColorTint;
        // Unset, it falls back to a Graphic on the same object, as the editor sets it when the component is added.
        public Graphic targetGraphic
        {
            get { if (m_TargetGraphic == null) { m_TargetGraphic = GetComponent<Graphic>(); } return m_TargetGraphic; }
            set { m_TargetGraphic = value; }
        }
        public Image image { get { return targetGraphic as Image; } set { targetGraphic = value; } }

        public virtual bool IsInteractable() { return interactable; }
        public virtual void Select() { if (EventSystem.current != null) { EventSystem.current.SetSelectedGameObject(gameObject); } }
        public virtual void OnSelect(BaseEventData eventData) { }
        public virtual void OnDeselect(BaseEventData eventData) { }
        // Disabling clears the drawn state: a sprite-swap selectable drops its override sprite.
        void OnDisable() { if (transition == Transition.SpriteSwap && image != null) { image.overrideSprite = null; } }
    }
}
