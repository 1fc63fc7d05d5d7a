// Stand-in for the Unity engine: an animator that plays named states on unscaled time and sends their events.
using System.Collections.Generic;

namespace UnityEngine
{
    public class AnimationEvent
    {
        public float time;
        public string functionName;
        public string stringParameter;
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    public class Animator : Component
    {
        readonly Dictionary<string, (float length, AnimationEvent[] events)> states = new Dictionary<string, (float, AnimationEvent[])>();
        float time;

        /// <summary>The state playing, for the host's screen.</summary>
        public string state { get; private set; }

        /// <summary>For the host: a state's length in seconds and its events. A state not added lasts a second.</summary>
        public void AddState(string name, float length, params AnimationEvent[] events) => states[name] = (length, events);

        public void Play(string stateName)
        {
            state = stateName;
            time = 0;
        }

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex) =>
            new AnimatorStateInfo { normalizedTime = state == null ? 0 : time / (states.TryGetValue(state, out var s) ? s.length : 1) };

        internal void Advance(float dt)
        {
            if (state == null) return;
            float before = time;
            string playing = state;
            time += dt;
            if (states.TryGetValue(playing, out var s))
                foreach (AnimationEvent e in s.events)
                    if (before < e.time && e.time <= time && state == playing && gameObject.activeInHierarchy)
                        Engine.SendMessage(gameObject, e.functionName, e.stringParameter);
        }
    }
}
