// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener (play state only; no sound output)
using System;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        internal float _length;
        public float length { get { return _length; } }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f, pitch = 1f;
        public bool loop, mute;
        [NonSerialized] bool _playing, _paused;
        [NonSerialized] float _time;

        public bool isPlaying { get { return _playing && !_paused; } }
        public void Play() { _playing = clip != null; _paused = false; _time = 0f; }
        public void Stop() { _playing = _paused = false; }
        public void Pause() { _paused = _playing; }
        // a one-shot mixes over the source and leaves its state alone
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }

        // a clip that is not looped ends after its length
        void Update()
        {
            if (!isPlaying) return;
            _time += Time.deltaTime * Math.Abs(pitch);
            if (clip == null || (!loop && _time >= clip.length)) Stop();
        }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        public static bool pause;
        static AudioListener() { EngineLoop.onResetWorld += () => { volume = 1f; pause = false; }; }
    }
}
