// Stand-in for UnityEngine: the legacy Animation component, keeping the state of its named clips.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [Serializable]
    public class AnimationState
    {
        public float time { get; set; }

        public float length { get; set; }

        public float speed { get; set; } = 1f;
    }

    public class Animation : Behaviour
    {
        private readonly Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();

        public AnimationState this[string name]
        {
            get
            {
                AnimationState state;
                // An unknown name gets a new state here, unlike Unity, which returns null.
                if (!_states.TryGetValue(name, out state))
                {
                    state = new AnimationState();
                    _states[name] = state;
                }
                return state;
            }
        }

        public bool Play()
        {
            return _states.Count > 0;
        }
    }
}
