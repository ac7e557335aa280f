/*
 * Loops tweens on a UI graphic: alpha fades between _start and _end, and scale, anchored position
 * and rotation animate too, each only when its time is above zero. Start records the graphic's
 * starting scale, position and rotation, and StartFlash and StopFlash restore them before
 * animating or on stopping. A _startmode flag lets StartFlash run once until StopFlash clears it.
 * When _sync is set, Update starts or stops the flashing to follow that object's active state, and
 * SetEnabled does the same on demand.
 */
using UnityEngine;
using UnityEngine.UI;
using DG.Tweening;

namespace CoreSystem
{
    [AddComponentMenu("Core/Class/FlashObject")]
    public class FlashObject : MonoBehaviour
    {
        [SerializeField]
        private Graphic _image;

        /// <summary>
        /// Switched on by StartFlash(true) and off by StopFlash(false), as these are called from
        /// this class.
        /// </summary>
        [SerializeField]
        private Image _imageEnb;
        public bool OnStart = true;

        [SerializeField]
        private float _time = 1.0f;
        [SerializeField]
        private float _start = 1.0f;
        [SerializeField]
        private float _end = 0.0f;
        [SerializeField]
        private float _scaltime = 0.0f;
        /// <summary>
        /// The start values are read from the RectTransform at Start, not serialized.
        /// </summary>
        private Vector3 _scalstart;
        [SerializeField]
        private Vector3 _scalend = Vector2.one;
        [SerializeField]
        private float _movetime = 0.0f;
        private Vector2 _movestart;
        [SerializeField]
        private Vector2 _moveend = Vector2.zero;
        [SerializeField]
        private float _angletime = 0.0f;
        private Vector3 _anglestart;
        [SerializeField]
        private Vector3 _angleend = Vector3.zero;

        [SerializeField]
        private Ease _ease = Ease.Linear;
        [SerializeField]
        private LoopType _loopType = LoopType.Yoyo;

        [SerializeField]
        private GameObject _sync;


        void Start()
        {
            RectTransform r = _image.GetComponent<RectTransform>();
            if (r != null)
            {
                _scalstart = r.localScale;
                _movestart = r.anchoredPosition;
                _anglestart = r.localEulerAngles;
            }
            if (OnStart) StartFlash(true);
            else StopFlash(false);
        }

        // Update is called once per frame
        void Update()
        {
            // Acts only on a change of state, because _startmode guards both branches, so the
            // tweens are not restarted each frame.
            if (_sync != null)
            {
                if (_sync.activeSelf)
                {
                    if (!_startmode) StartFlash(true);
                }
                else
                {
                    if (_startmode) StopFlash(false);
                }
            }
        }

        bool _startmode = false;
        public void StartFlash(bool b)
        {
            if (!_startmode)
            {
                _startmode = true;
                if (_imageEnb != null) _imageEnb.enabled = b;

                _image.DOKill();

                // Alpha is reset to _start before fading; e.g. _start 1, _end 0, _time 1 with Yoyo
                // fades 1→0 in one second and back in the next, without end.
                var c = _image.color;
                c.a = _start;
                _image.color = c;

                if (_time > 0)
                {
                    _image.DOFade(_end, _time).SetEase(_ease).SetLoops(-1, _loopType);
                }

                RectTransform r = _image.GetComponent<RectTransform>();
                if (r != null)
                {
                    r.DOKill();

                    r.localScale = _scalstart;
                    r.anchoredPosition = _movestart;
                    r.localEulerAngles = _anglestart;

                    if (_scaltime > 0)
                    {
                        r.DOScale(_scalend, _scaltime).SetEase(_ease).SetLoops(-1, _loopType);
                    }

                    if (_movetime > 0)
                    {
                        // The move target is an offset from the start: start (10,0) with _moveend
                        // (0,5) tweens to (10,5).
                        r.DOAnchorPos(_movestart + _moveend, _movetime).SetEase(_ease).SetLoops(-1, _loopType);
                    }

                    if (_angletime > 0)
                    {
                        // Rotation jumps back to the start angle on each loop, whatever _loopType
                        // is set to.
                        r.DORotate(_angleend, _angletime, RotateMode.Fast).SetEase(_ease).SetLoops(-1, LoopType.Restart);
                    }
                }
            }
        }

        public void StopFlash(bool b)
        {
            if (_imageEnb != null) _imageEnb.enabled = b;

            _image.DOKill();

            var c = _image.color;
            c.a = _start;
            _image.color = c;

            RectTransform r = _image.GetComponent<RectTransform>();
            if (r != null)
            {
                r.DOKill();
                r.localScale = _scalstart;
                r.anchoredPosition = _movestart;
                r.localEulerAngles = _anglestart;
            }
            // Cleared last so the next StartFlash rebuilds the tweens.
            _startmode = false;
        }

        public void SetEnabled(bool b)
        {
            if (b)
                StartFlash(true);
            else StopFlash(false);
        }

    }
}
