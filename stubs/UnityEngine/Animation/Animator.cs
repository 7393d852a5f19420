// Stand-in for Unity's Animator: keeps its parameters and the state last asked for; nothing moves.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Animator : Behaviour
    {
        [NonSerialized]
        Dictionary<string, bool> _bools = new Dictionary<string, bool>();
        [NonSerialized]
        Dictionary<string, float> _floats = new Dictionary<string, float>();
        [NonSerialized]
        Dictionary<string, int> _ints = new Dictionary<string, int>();

        public float speed = 1f;

        /// <summary>Stand-in member: the state last asked for with Play or CrossFade.</summary>
        [field: NonSerialized]
        public string LastState { get; private set; }

        /// <summary>A trigger stays set until ResetTrigger (no transition consumes it); GetBool reads it.</summary>
        public void SetTrigger(string p_name)
        {
            _bools[p_name] = true;
        }

        public void ResetTrigger(string p_name)
        {
            _bools[p_name] = false;
        }

        public void SetBool(string p_name, bool p_value)
        {
            _bools[p_name] = p_value;
        }

        public bool GetBool(string p_name)
        {
            bool value;
            return _bools.TryGetValue(p_name, out value) && value;
        }

        public void SetFloat(string p_name, float p_value)
        {
            _floats[p_name] = p_value;
        }

        public float GetFloat(string p_name)
        {
            float value;
            return _floats.TryGetValue(p_name, out value) ? value : 0f;
        }

        public void SetInteger(string p_name, int p_value)
        {
            _ints[p_name] = p_value;
        }

        public int GetInteger(string p_name)
        {
            int value;
            return _ints.TryGetValue(p_name, out value) ? value : 0;
        }

        public void Play(string p_stateName, int p_layer = -1, float p_normalizedTime = float.NegativeInfinity)
        {
            LastState = p_stateName;
        }

        public void CrossFade(string p_stateName, float p_normalizedTransitionDuration, int p_layer = -1, float p_normalizedTimeOffset = float.NegativeInfinity)
        {
            LastState = p_stateName;
        }
    }
}
