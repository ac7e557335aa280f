// Stand-in for UnityEngine.AudioSource (Unity): plays its clip for the clip's length as frames run; makes no sound.
using UnityEngine.Audio;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        float _volume = 1f;
        [System.NonSerialized]
        float _delay;
        [System.NonSerialized]
        bool _playing;

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool mute { get; set; }
        public AudioMixerGroup outputAudioMixerGroup { get; set; }
        public bool playOnAwake { get; set; } = true;
        [field: System.NonSerialized]
        public float time { get; set; }

        public float volume
        {
            get { return _volume; }
            set { _volume = Mathf.Clamp01(value); }
        }

        public bool isPlaying
        {
            get { return _playing; }
        }

        public void Play()
        {
            PlayDelayed(0f);
        }

        // Plays from time after the delay.
        public void PlayDelayed(float delay)
        {
            _delay = delay;
            _playing = clip != null;
        }

        public void Pause()
        {
            _playing = false;
        }

        public void Stop()
        {
            _playing = false;
            time = 0f;
        }

        void OnEnable()
        {
            if (playOnAwake && clip != null)
            {
                Play();
            }
        }

        void OnDisable()
        {
            Stop();
        }

        void Update()
        {
            if (!_playing || clip == null)
            {
                _playing = false;
                return;
            }
            // Playback advances by frame time from Time.deltaTime, while Unity plays on the audio
            // clock, apart from frames and Time.timeScale.
            float dt = Time.deltaTime;
            if (_delay > 0f)
            {
                _delay -= dt;
                if (_delay > 0f)
                {
                    return;
                }
                dt = -_delay;
            }
            time += dt;
            if (time >= clip.length)
            {
                if (loop && clip.length > 0f)
                {
                    time %= clip.length;
                }
                else
                {
                    Stop();
                }
            }
        }
    }
}
