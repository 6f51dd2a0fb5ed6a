// Stand-in for UnityEngine.ParticleSystem (play state, time and module settings; no particles drawn)
using System;

namespace UnityEngine
{
    public class ParticleSystem : Component
    {
        [Serializable]
        public struct MinMaxCurve
        {
            public float constant;
            public MinMaxCurve(float constant) { this.constant = constant; }
            public static implicit operator MinMaxCurve(float constant) { return new MinMaxCurve(constant); }
        }

        [Serializable]
        public struct Burst
        {
            public float time;
            public MinMaxCurve count;
            public Burst(float time, short count) { this.time = time; this.count = count; }
        }

        // modules are views on the system's own settings, as in Unity
        public struct MainModule
        {
            readonly ParticleSystem ps;
            internal MainModule(ParticleSystem ps) { this.ps = ps; }
            public MinMaxCurve startSize { get { return ps.startSize; } set { ps.startSize = value; } }
        }

        public struct EmissionModule
        {
            readonly ParticleSystem ps;
            internal EmissionModule(ParticleSystem ps) { this.ps = ps; }
            public int burstCount { get { return ps.bursts.Length; } }
            public void SetBursts(Burst[] bursts) { ps.bursts = (Burst[])bursts.Clone(); }
        }

        // settings (prefab fields)
        internal float duration = 5f;
        internal bool loop = true;
        internal MinMaxCurve startSize = 1f, startLifetime = 5f;
        internal Burst[] bursts = new Burst[0];
        [NonSerialized] bool _playing, _paused;
        [NonSerialized] float _time;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool isPlaying { get { return _playing && !_paused; } }
        public bool isStopped { get { return !_playing; } }

        ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { if (!p._playing) p._time = 0f; p._playing = true; p._paused = false; }
        }
        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p._playing = p._paused = false;
        }
        // fast-forwards and leaves the system paused, as Unity does
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p._time = (restart ? 0f : p._time) + t; p._playing = p._paused = true; }
        }

        // a one-shot system stops once its duration and the last particle's life are over
        void Update()
        {
            if (!isPlaying) return;
            _time += Time.deltaTime;
            if (!loop && _time >= duration + startLifetime.constant) _playing = false;
        }
    }
}
