/*
 * Drives one message window, writing the speaker name, body text, colors, window sprite and alpha,
 * the continue mark and an automatic face image into child UI objects bound by path. SetName
 * caches the speaker, so SetClear can empty the body text and reset scale and rotation while the
 * name plate keeps its name. SetTexts applies a whole ViewTextData at once.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using System;

namespace CoreSystem.AdvSystem
{
    public class WindowHandler : ComponentsBase
    {
        [SerializeField]
        [SetComponent("windowImage/NameSize/NameImage/Name")]
        TextFit m_CanvasName;
        [SerializeField]
        [SetComponent("windowImage/NameSize")]
        GameObject m_CanvasNameSize;
        [SerializeField]
        [SetComponent("windowImage/Text")]
        Text m_CanvasText;
        [SerializeField]
        [SetComponent("windowImage/MarkImage")]
        Image m_markImage;

        [SerializeField]
        [SetComponent("windowImage/FaceImageAuto")]
        GameObject m_CanvasFaceImage;
        [SerializeField]
        [SetComponent("./FaceSprite")]
        MoveHandler _FaceSprite;
        [SerializeField]
        [SetComponent("windowImage")]
        Image m_CanvasWindowImage;
        [SerializeField]
        [SetComponent("windowImage/NameSize/NameImage")]
        Image m_CanvasNameImage;

        /// <summary>
        /// Holds the last name given to SetName. SetClear writes it back, so clearing a page does
        /// not drop the speaker.
        /// </summary>
        string m_nameCache = string.Empty;

        public TextFit CanvasName
        {
            get { return m_CanvasName; }
        }
        public Text CanvasText
        {
            get { return m_CanvasText; }
        }
        public GameObject CanvasFaceImage
        {
            get { return m_CanvasFaceImage; }
        }
        // Use this for initialization
        void Start()
        {
        }
        // Update is called once per frame
        void Update()
        {
        }
        public void SetClear()
        {
            m_CanvasText.text = string.Empty;
            m_CanvasText.transform.localScale = Vector3.one;
            m_CanvasText.transform.localEulerAngles = Vector3.zero;

            m_CanvasName.text = m_nameCache;
            m_CanvasName.transform.localScale = Vector3.one;
            m_CanvasName.transform.localEulerAngles = Vector3.zero;

            m_CanvasWindowImage.enabled = true;
            m_CanvasWindowImage.sprite = null;
        }
        public void SetMark(bool b)
        {
            m_markImage.gameObject.SetActive(b);
        }


        /// <summary>
        /// A null obj leaves the window unchanged. Otherwise the text and name are set first, then
        /// the font size and both colors from obj.
        /// </summary>
        public void SetTexts(ViewTextData obj)
        {
            if (obj != null)
            {

                SetText(obj.name, obj.text);
                m_CanvasText.fontSize = obj.textsize;
                m_CanvasText.color = obj.textcolor.ToColor();
                m_CanvasName.color = obj.namecolor.ToColor();
            }
        }

        public void SetText(string nam,string txt)
        {
            // Each ';' in txt becomes a line break, so "Hello;there" shows on two lines.
            m_CanvasText.text = txt.Replace(";", "\n");
            SetName(nam);
        }
        public void SetName(string nam)
        {
            m_nameCache = nam;
            // The name plate is hidden when the name is null or empty and shown otherwise.
            m_CanvasNameSize.SetActive(string.IsNullOrEmpty(m_nameCache) == false);
            m_CanvasName.text = m_nameCache;
        }

        public void SetColor(Color c)
        {
            m_CanvasText.color = c;
            m_CanvasName.color = c;
        }        
        public void SetWindowImage(string fn)
        {
            Sprite sprite = Resources.Load<Sprite>(fn);
            // A path with no Sprite resource keeps the current sprite.
            if (sprite != null) { m_CanvasWindowImage.sprite = sprite; }
        }
        public void SetWindowAlpha(float al)
        {
            // Both images become white with alpha al, which replaces any earlier tint on them.
            m_CanvasWindowImage.color = new Color(1,1,1,al);
            m_CanvasNameImage.color = new Color(1, 1, 1, al);
        }

        public void SetFaceImageEnable(bool en)
        {
            m_CanvasFaceImage.SetActive(en);
        }

        /// <summary>
        /// Copies the face image, the extra image and the position from vt into a new enabled
        /// ViewImageData. It then hands that data to the face sprite together with its own pivot.
        /// </summary>
        public void SetAutoFaceImage(ViewTextData vt)
        {
            ViewImageData face = new ViewImageData();
            face.image = vt.faceimage;
            face.addimage = vt.addimage;
            face.transform = vt.facepos;
            face.enable = true;
            _FaceSprite.updateSpriteData(
                face,
                face.pivot.x,
                face.pivot.y,
                true);
        }
    }

}
