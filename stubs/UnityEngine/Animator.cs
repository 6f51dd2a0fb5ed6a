// Stand-in for UnityEngine.Animator and Animation (remember what was played; an Animator's end events fire after their delay)
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        // not Unity API: per state, the message its clip's end event sends and when (prefab data)
        [Serializable]
        public class EndEvent
        {
            public string state, message;
            public float delay;
        }
        public List<EndEvent> endEvents = new List<EndEvent>();
        [NonSerialized] public List<string> played = new List<string>(); // not Unity API: states entered, in order
        [NonSerialized] List<KeyValuePair<string, float>> pending = new List<KeyValuePair<string, float>>();

        // entering a state replaces the clip that was playing, so its end event is dropped
        void Enter(string state)
        {
            played.Add(state);
            pending.Clear();
            foreach (EndEvent e in endEvents)
                if (e.state == state) pending.Add(new KeyValuePair<string, float>(e.message, e.delay));
        }
        public void Play(string stateName) { Enter(stateName); }
        public void CrossFade(string stateName, float transitionDuration) { Enter(stateName); }
        public void SetTrigger(string name) { Enter(name); }

        void Update()
        {
            for (int i = 0; i < pending.Count; i++)
            {
                var p = pending[i];
                if (p.Value > Time.deltaTime) { pending[i] = new KeyValuePair<string, float>(p.Key, p.Value - Time.deltaTime); continue; }
                pending.RemoveAt(i);
                gameObject.SendMessage(p.Key, SendMessageOptions.DontRequireReceiver);
                i = -1; // the receiver may have entered a new state
            }
        }
    }

    // legacy clips: the clip is art, so a clip plays until stopped or replaced
    public class Animation : Behaviour
    {
        [NonSerialized] public List<string> played = new List<string>(); // not Unity API: clips played, in order
        [NonSerialized] string playing;

        public bool isPlaying { get { return playing != null; } }
        public bool Play(string animation) { played.Add(animation); playing = animation; return true; }
        public void CrossFade(string animation) { Play(animation); }
        public void Stop() { playing = null; }
    }
}
