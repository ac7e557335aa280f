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
        /// XmlDecoder.typeString by value. DOTween here offers only the quad, cubic and quart
        /// eases, so the other curves take the nearest of those and in-out curves run linear.
        /// </summary>
        private static readonly Ease[] m_eases =
        {
            Ease.InQuad, Ease.OutQuad, Ease.Linear,     // Quad
            Ease.InCubic, Ease.OutCubic, Ease.Linear,   // Cubic
            Ease.InQuart, Ease.OutQuart, Ease.Linear,   // Quart
            Ease.InQuart, Ease.OutQuart, Ease.Linear,   // Quint
            Ease.InQuad, Ease.OutQuad, Ease.Linear,     // Sine
            Ease.InQuart, Ease.OutQuart, Ease.Linear,   // Expo
            Ease.InQuad, Ease.OutQuad, Ease.Linear,     // Circ
            Ease.Linear, Ease.OutQuad,                  // linear, spring
            Ease.InQuad, Ease.OutQuad, Ease.Linear,     // Bounce
            Ease.InCubic, Ease.OutCubic, Ease.Linear,   // Back
            Ease.InQuart, Ease.OutQuart, Ease.Linear,   // Elastic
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

        // DOTween has no sprite colour tween here, so Update fades the colour of the current step.
        private Color _colorStart;
        private Color _colorEnd;
        private float _colorTime;
        private float _colorLength;

        private void Update()
        {
            if (_colorLength > 0)
            {
                _colorTime += Time.deltaTime;
                spriteRenderer.color = Color.Lerp(_colorStart, _colorEnd, _colorTime / _colorLength);
                if (_colorTime >= _colorLength)
                {
                    _colorLength = 0;
                }
            }
        }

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
        /// and colour; ed puts the end state of its moves instead.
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

            if (ed)
            {
                setData2Transform(d);
            }
            else
            {
                setTransform(d.transform, d.color);
            }
        }

        public void setData2Transform(ViewImageData d)
        {
            setEnd(d, true);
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
                setEnd(_moveData, _moveTrans);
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
            _colorLength = 0;
        }

        /// <summary>
        /// Puts the end state at once: the target of the last move that has one (shake and punch
        /// end where they began), else the data's own transform and colour; trans false puts only
        /// the colour.
        /// </summary>
        private void setEnd(ViewImageData d, bool trans)
        {
            TransformSerializer t = d.transform;
            ColorSerializer c = d.color;
            foreach (var m in d.moveData)
            {
                if (m.moveMode < (int)XmlDecoder.typeString.shake)
                {
                    t = m.transform;
                    c = m.color;
                }
            }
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
        /// Plays the moves one after another as one sequence. The last move's loop repeats the
        /// whole sequence (loop) or plays it back and forth (pingPong).
        /// </summary>
        private void playMove(ViewImageData d, bool trans, bool color)
        {
            stopTweenNext();
            color = color && spriteRenderer != null;
            _moveData = d;
            _moveTrans = trans;
            _sequence = DOTween.Sequence();

            Vector3 pos = transform.localPosition;
            ViewImageMoveData last = null;
            foreach (var m in d.moveData)
            {
                last = m;
                bool shake = m.moveMode >= (int)XmlDecoder.typeString.shake;
                if (m.moveDelay > 0)
                {
                    _sequence.AppendInterval(m.moveDelay);
                }
                if (color && !shake)
                {
                    Color c = m.color.ToColor();
                    float time = m.moveTime;
                    _sequence.AppendCallback(() =>
                    {
                        _colorStart = spriteRenderer.color;
                        _colorEnd = c;
                        _colorTime = 0;
                        _colorLength = time;
                        if (time <= 0)
                        {
                            spriteRenderer.color = c;
                        }
                    });
                }
                if (!trans)
                {
                    _sequence.AppendInterval(m.moveTime);
                }
                else if (shake)
                {
                    appendShake(m, pos);
                }
                else
                {
                    Ease ease = m_eases[m.moveMode];
                    pos = m.transform.position.ToVector3();
                    _sequence.Append(transform.DOLocalMove(pos, m.moveTime).SetEase(ease));
                    _sequence.Join(transform.DORotate(m.transform.rotation.ToVector3(), m.moveTime).SetEase(ease));
                    _sequence.Join(transform.DOScale(m.transform.scale.ToVector3(), m.moveTime).SetEase(ease));
                }
            }

            _moveNext = last != null && last.moveNext;
            if (last != null && last.moveLoop != (int)XmlDecoder.loopString.none)
            {
                _sequence.SetLoops(-1, last.moveLoop == (int)XmlDecoder.loopString.pingPong ? LoopType.Yoyo : LoopType.Restart);
            }
        }

        /// <summary>
        /// Shake and punch: short moves around pos that fade out and end back on it. The move's pos
        /// is the strength; only x and y are used, as z holds the stage depth offset.
        /// </summary>
        private void appendShake(ViewImageMoveData m, Vector3 pos)
        {
            const int steps = 10;
            Vector3 v = m.transform.position.ToVector3();
            v.z = 0;
            float time = m.moveTime / steps;
            for (int i = 1; i < steps; i++)
            {
                // A punch swings along the strength; a shake turns through the four diagonals.
                Vector3 w = m.moveMode == (int)XmlDecoder.typeString.punch
                    ? v * (i % 2 == 1 ? 1f : -1f)
                    : new Vector3(i % 2 == 1 ? -v.x : v.x, i / 2 % 2 == 0 ? v.y : -v.y, 0);
                _sequence.Append(transform.DOLocalMove(pos + w * ((steps - i) / (float)steps), time));
            }
            _sequence.Append(transform.DOLocalMove(pos, time));
        }
    }
}
