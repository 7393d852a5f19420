// Stand-in for Unity's legacy Animation, AnimationState and AnimationClip: they keep what plays; nothing moves.
using System;
using System.Collections.Generic;

namespace UnityEngine;

/// <summary>A placeholder clip: a name, no curves.</summary>
public class AnimationClip : Object
{
    public float length;
}

public class AnimationState
{
    public string name;
    public AnimationClip clip;
    public float speed = 1f;
    public float time;
    public bool enabled;
}

public class Animation : Behaviour
{
    public AnimationClip clip;

    [NonSerialized]
    Dictionary<string, AnimationState> _states = new Dictionary<string, AnimationState>();
    [NonSerialized]
    bool _playing;

    /// <summary>True from Play() until Stop(): clips have no length, so nothing ends by itself.</summary>
    public bool isPlaying
    {
        get { return _playing; }
    }

    /// <summary>The state of that name, made on first use.</summary>
    public AnimationState this[string p_name]
    {
        get
        {
            AnimationState state;
            if (!_states.TryGetValue(p_name, out state))
            {
                state = new AnimationState();
                state.name = p_name;
                _states[p_name] = state;
            }
            return state;
        }
    }

    public bool Play()
    {
        return Play(clip != null ? clip.name : string.Empty);
    }

    public bool Play(string p_name)
    {
        _playing = true;
        this[p_name].enabled = true;
        return true;
    }

    public void CrossFade(string p_name, float p_fadeLength = 0.3f)
    {
        Play(p_name);
    }

    public void Rewind()
    {
        foreach (AnimationState state in _states.Values)
        {
            state.time = 0f;
        }
    }

    public void Rewind(string p_name)
    {
        this[p_name].time = 0f;
    }

    public void Stop()
    {
        _playing = false;
        foreach (AnimationState state in _states.Values)
        {
            state.enabled = false;
            state.time = 0f;
        }
    }

}
