// Stand-in for UnityEngine.AudioClip, AudioSource and AudioListener (no sound output)

namespace UnityEngine
{
    public class AudioClip : Object { }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float pitch = 1f;
        public bool loop;

        /// <summary>
        /// No sound: unlike Unity, these calls do nothing.
        /// </summary>
        public void Play() { }
        public void Stop() { }
        public void PlayOneShot(AudioClip clip, float volumeScale = 1f) { }
    }

    public class AudioListener : Behaviour
    {
        public static float volume = 1f;
        static AudioListener() { EngineLoop.onResetWorld += () => volume = 1f; }
    }
}
