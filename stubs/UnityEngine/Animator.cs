// Stand-in for UnityEngine.Animator and Animation (the clips are art; an Animator's end events fire after their delay)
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
        [NonSerialized] List<KeyValuePair<string, float>> pending = new List<KeyValuePair<string, float>>();

        // entering a state replaces the clip that was playing, so its end event is dropped
        public void Play(string stateName)
        {
            pending.Clear();
            foreach (EndEvent e in endEvents)
                if (e.state == stateName) pending.Add(new KeyValuePair<string, float>(e.message, e.delay));
        }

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

    // legacy clips: the clip is art
    public class Animation : Behaviour
    {
        public void CrossFade(string animation) { }
    }
}
