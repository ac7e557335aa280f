using System.Collections.Generic;
using UnityEngine;

namespace CoreSystem.AdvSystem
{
    /// <summary>
    /// Holds the ten character sprites and a sub sprite layer for each of them; applies the
    /// cut's sprite data.
    /// </summary>
    public class CharsStageHandler : ComponentsBase
    {
        [SerializeField]
        [SetComponent("Sprite{0}", 10)]
        private MoveHandler[] m_Sprites = new MoveHandler[10];

        public MoveHandler[] Sprites
        {
            get
            {
                return m_Sprites;
            }
        }

        [SerializeField]
        [SetComponent("SubSprite{0}", 10)]
        private MoveHandler[] m_subSprites = new MoveHandler[10];

        public MoveHandler[] subSprites
        {
            get
            {
                return m_subSprites;
            }
        }

        public void SetClear()
        {
            setClearSprites(m_Sprites);
            setClearSprites(m_subSprites);
        }

        public void SetSprite(List<ViewImageData> listobj, bool sk, bool ed)
        {
            setSprites(m_Sprites, listobj, sk, ed);
        }

        public void SetSubSprite(List<ViewImageData> listobj, bool sk, bool ed)
        {
            setSprites(m_subSprites, listobj, sk, ed);
        }

        private void setClearSprites(MoveHandler[] sprites)
        {
            foreach (var sp in sprites)
            {
                sp.moveInit();
                sp.imageClear();
                sp.transform.localPosition = Vector3.zero;
                sp.transform.localScale = Vector3.one;
                sp.transform.localEulerAngles = Vector3.zero;
            }
        }

        /// <summary>
        /// As BackStageHandler.SetBGSprite: the list describes the whole layer, so a slot that is
        /// not mentioned or is disabled is cleared. Ids past the layer (the hidden main slots 10
        /// to 19, kept only to find the speaker's face) are skipped.
        /// </summary>
        private void setSprites(MoveHandler[] sprites, List<ViewImageData> listobj, bool sk, bool ed)
        {
            bool[] b = new bool[sprites.Length];

            foreach (var obj in listobj)
            {
                if (obj != null && obj.id < sprites.Length)
                {
                    var sp = sprites[obj.id];
                    sp.spriteRenderer.enabled = obj.enable;
                    if (obj.enable)
                    {
                        sp.updateSpriteData(obj, obj.pivot.x, obj.pivot.y, ed);
                        if (sk)
                        {
                            sp.setData2Transform(obj);
                        }
                        b[obj.id] = true;
                    }
                }
            }

            for (int i = 0; i < b.Length; i++)
            {
                if (!b[i])
                {
                    sprites[i].imageClear();
                }
            }
        }
    }
}
