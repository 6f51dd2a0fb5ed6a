// Stand-in for UnityEngine.ParticleSystem (play state and module settings; no particles drawn)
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
            public MinMaxCurve count;
            /// <summary>
            /// The time argument is dropped; Unity's burst keeps it as the point in the cycle where
            /// it fires.
            /// </summary>
            public Burst(float time, short count) { this.count = count; }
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
            public void SetBursts(Burst[] bursts) { ps.bursts = (Burst[])bursts.Clone(); }
        }

        // settings (prefab fields)
        internal MinMaxCurve startSize = 1f;
        internal Burst[] bursts = new Burst[0];
        [NonSerialized] bool _playing, _paused;

        public MainModule main { get { return new MainModule(this); } }
        public EmissionModule emission { get { return new EmissionModule(this); } }
        public bool isPlaying { get { return _playing && !_paused; } }

        ParticleSystem[] Systems(bool withChildren) { return withChildren ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this }; }

        public void Play(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) { p._playing = true; p._paused = false; }
        }
        public void Stop(bool withChildren = true)
        {
            foreach (ParticleSystem p in Systems(withChildren)) p._playing = p._paused = false;
        }
        // leaves the system paused, as Unity does
        public void Simulate(float t, bool withChildren = true, bool restart = true)
        {
            // t and restart are ignored; Unity advances the simulation by t seconds.
            foreach (ParticleSystem p in Systems(withChildren)) p._playing = p._paused = true;
        }
    }
}
