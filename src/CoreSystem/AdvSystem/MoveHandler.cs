using UnityEngine;
using DG.Tweening;

namespace CoreSystem.AdvSystem
{
    /// <summary>
    /// One stage object (sprite, light or camera): shows its image data and plays the moves queued
    /// in ViewImageData.moveData with DOTween.
    /// </summary>
    public class MoveHandler : ComponentsBase
    {
        /// <summary>
        /// Sprites drawn over the image (ViewImageData.addimage), e.g. a face over the body.
        /// </summary>
        [SerializeField]
        [SetComponent("add{0}", 2)]
        private SpriteRenderer[] m_addSprites = new SpriteRenderer[2];

        /// <summary>
        /// XmlDecoder.typeString by value; spring, which DOTween lacks, overshoots as OutBack.
        /// </summary>
        private static readonly Ease[] m_eases =
        {
            Ease.InQuad, Ease.OutQuad, Ease.InOutQuad,
            Ease.InCubic, Ease.OutCubic, Ease.InOutCubic,
            Ease.InQuart, Ease.OutQuart, Ease.InOutQuart,
            Ease.InQuint, Ease.OutQuint, Ease.InOutQuint,
            Ease.InSine, Ease.OutSine, Ease.InOutSine,
            Ease.InExpo, Ease.OutExpo, Ease.InOutExpo,
            Ease.InCirc, Ease.OutCirc, Ease.InOutCirc,
            Ease.Linear, Ease.OutBack,
            Ease.InBounce, Ease.OutBounce, Ease.InOutBounce,
            Ease.InBack, Ease.OutBack, Ease.InOutBack,
            Ease.InElastic, Ease.OutElastic, Ease.InOutElastic,
        };

        private Light _lights;
        public Light lights
        {
            get
            {
                _lights = _lights ?? GetComponent<Light>();
                return _lights;
            }
        }

        private Sequence _sequence;
        /// <summary>
        /// The data being played; stopTween puts its end state.
        /// </summary>
        private ViewImageData _moveData;
        private bool _moveTrans;
        /// <summary>
        /// The last move has next set: the moves go on past the click into the next cut.
        /// </summary>
        private bool _moveNext;

        public void moveInit()
        {
            stopTweenNext();
            _moveData = null;
        }

        public void imageClear()
        {
            BinaryLoad.updatePng2Sprite(spriteRenderer, string.Empty, 0.5f, 0.5f, BinaryLoad.LoadType.Auto);
            foreach (var sp in m_addSprites)
            {
                if (sp != null)
                {
                    BinaryLoad.updatePng2Sprite(sp, string.Empty, 0.5f, 0.5f, BinaryLoad.LoadType.Auto);
                }
            }
            spriteRenderer.enabled = false;
        }

        /// <summary>
        /// Loads the image and its overlays with the given pivot and puts the data's own transform
        /// and colour, where its moves end, so ed (the end state) puts the same.
        /// </summary>
        public void updateSpriteData(ViewImageData d, float pivotX, float pivotY, bool ed)
        {
            BinaryLoad.updatePng2Sprite(spriteRenderer, d.image, pivotX, pivotY, BinaryLoad.LoadType.Auto);
            for (int i = 0; i < m_addSprites.Length; i++)
            {
                if (m_addSprites[i] != null)
                {
                    BinaryLoad.updatePng2Sprite(m_addSprites[i], d.addimage[i], pivotX, pivotY, BinaryLoad.LoadType.Auto);
                    m_addSprites[i].flipX = d.flip;
                }
            }
            spriteRenderer.flipX = d.flip;
            spriteRenderer.sortingOrder = d.abs;

            var bill = GetComponent<SpriteBillboard>();
            if (bill != null)
            {
                bill.enabled = d.bill;
            }

            setTransform(d.transform, d.color);
        }

        public void setData2Transform(ViewImageData d)
        {
            setTransform(d.transform, d.color);
        }

        public void updateCam2Transform(ViewImageData d)
        {
            setTransform(d.transform, null);
        }

        public void setMoveTween(ViewImageData d)
        {
            playMove(d, true, true);
        }

        public void setColorTween(ViewImageData d)
        {
            playMove(d, false, true);
        }

        public void setCamMoveTween(ViewImageData d)
        {
            playMove(d, true, false);
        }

        /// <summary>
        /// Ends the moves at their end state, except moves marked next, which run on.
        /// </summary>
        public void stopTween()
        {
            if (_moveData != null && !_moveNext)
            {
                stopTweenNext();
                setEnd(_moveData.transform, _moveData.color, _moveTrans);
                _moveData = null;
            }
        }

        /// <summary>
        /// Kills every move where it stands; used when the end state is already placed.
        /// </summary>
        public void stopTweenNext()
        {
            _sequence.Kill();
            _sequence = null;
        }

        /// <summary>
        /// Puts a state at once: the data's own transform and colour, where every move ends (shake
        /// and punch end where they began), or a move's, where it starts; trans false puts only
        /// the colour.
        /// </summary>
        private void setEnd(TransformSerializer t, ColorSerializer c, bool trans)
        {
            if (trans)
            {
                setTransform(t, c);
            }
            else
            {
                spriteRenderer.color = c.ToColor();
            }
        }

        private void setTransform(TransformSerializer t, ColorSerializer c)
        {
            transform.localPosition = t.position.ToVector3();
            transform.localEulerAngles = t.rotation.ToVector3();
            transform.localScale = t.scale.ToVector3();
            if (c != null && spriteRenderer != null)
            {
                spriteRenderer.color = c.ToColor();
            }
        }

        /// <summary>
        /// Plays the moves one after another as one sequence. A move's values are where the image
        /// comes from: each move starts there and eases to the data's own transform and colour.
        /// The last move's loop repeats the whole sequence (loop) or plays it back and forth (pingPong).
        /// </summary>
        private void playMove(ViewImageData d, bool trans, bool color)
        {
            stopTweenNext();
            color = color && spriteRenderer != null;
            _moveData = d;
            _moveTrans = trans;
            _sequence = DOTween.Sequence();

            ViewImageMoveData last = null;
            foreach (var m in d.moveData)
            {
                last = m;
                bool shake = m.moveMode >= (int)XmlDecoder.typeString.shake;
                if (!shake)
                {
                    _sequence.AppendCallback(() => setEnd(m.transform, m.color, trans));
                }
                if (m.moveDelay > 0)
                {
                    _sequence.AppendInterval(m.moveDelay);
                }
                if (!trans)
                {
                    _sequence.AppendInterval(m.moveTime);
                }
                else if (shake)
                {
                    // The move's pos is the strength; z holds the stage depth offset and is left out.
                    Vector3 v = m.transform.position.ToVector3();
                    v.z = 0;
                    _sequence.Append(m.moveMode == (int)XmlDecoder.typeString.punch
                        ? transform.DOPunchPosition(v, m.moveTime)
                        : transform.DOShakePosition(m.moveTime, v));
                }
                else
                {
                    Ease ease = m_eases[m.moveMode];
                    _sequence.Append(transform.DOLocalMove(d.transform.position.ToVector3(), m.moveTime).SetEase(ease));
                    _sequence.Join(transform.DORotate(d.transform.rotation.ToVector3(), m.moveTime).SetEase(ease));
                    _sequence.Join(transform.DOScale(d.transform.scale.ToVector3(), m.moveTime).SetEase(ease));
                }
                if (color && !shake)
                {
                    _sequence.Join(spriteRenderer.DOColor(d.color.ToColor(), m.moveTime).SetEase(m_eases[m.moveMode]));
                }
            }

            _moveNext = last != null && last.moveNext;
            if (last != null && last.moveLoop != (int)XmlDecoder.loopString.none)
            {
                _sequence.SetLoops(-1, last.moveLoop == (int)XmlDecoder.loopString.pingPong ? LoopType.Yoyo : LoopType.Restart);
            }
        }
    }
}
