// Stand-in for UnityEngine.UI's Graphic, Image, RawImage, Text, CanvasScaler and GraphicRaycaster (Unity): keep their values; no drawing, no layout.
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [RequireComponent(typeof(RectTransform))]
    public abstract class Graphic : UIBehaviour
    {
        Material m_Material;

        public virtual Color color { get; set; } = Color.white;
        // Unset, a plain material of its own stands in for Unity's default UI material.
        public virtual Material material { get { return m_Material != null ? m_Material : (m_Material = new Material()); } set { m_Material = value; } }
        public bool raycastTarget { get; set; } = true;
        public RectTransform rectTransform { get { return transform as RectTransform; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Image : MaskableGraphic
    {
        Sprite m_OverrideSprite;
        float m_FillAmount = 1f;

        public Sprite sprite { get; set; }
        public Sprite overrideSprite { get { return m_OverrideSprite != null ? m_OverrideSprite : sprite; } set { m_OverrideSprite = value; } }
        public float fillAmount { get { return m_FillAmount; } set { m_FillAmount = Mathf.Clamp01(value); } }

        // Sizes the rect to the shown sprite's pixel size.
        public void SetNativeSize()
        {
            Sprite s = overrideSprite;
            if (s != null) { rectTransform.sizeDelta = new Vector2(s.rect.width, s.rect.height); }
        }
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture { get; set; }
    }

    public class Text : MaskableGraphic
    {
        string m_Text = "";

        public virtual string text { get { return m_Text; } set { m_Text = value ?? ""; } }
        public int fontSize { get; set; } = 14;
        // Rough size: half an em per narrow character, a whole one per wide (CJK) one, a line per row.
        public virtual float preferredWidth { get { return m_Text.Split('\n').Max(l => l.Sum(c => c < 0x2000 ? 0.5f : 1f)) * fontSize; } }
        public virtual float preferredHeight { get { return m_Text.Split('\n').Length * fontSize; } }
    }

    public class CanvasScaler : UIBehaviour
    {
        public enum ScaleMode { ConstantPixelSize, ScaleWithScreenSize, ConstantPhysicalSize }
        public enum ScreenMatchMode { MatchWidthOrHeight, Expand, Shrink }

        public ScaleMode uiScaleMode { get; set; }
        public Vector2 referenceResolution { get; set; } = new Vector2(800, 600);
        public ScreenMatchMode screenMatchMode { get; set; }
    }

    public class GraphicRaycaster : UIBehaviour { }
}
