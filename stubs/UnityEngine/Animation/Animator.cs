// Stand-in for Unity's Animator: keeps no parameters or state; a state's (or bool's) clip only sets objects active or not.
using System;
using System.Collections.Generic;

namespace UnityEngine;

public class Animator : Behaviour
{
    public float speed = 1f;

    /// <summary>Stand-in member: what a state's clip does to the objects it animates (their active flag).</summary>
    [Serializable]
    public class Clip
    {
        public string m_state;
        public GameObject m_target;
        public bool m_active;
    }

    [SerializeField]
    List<Clip> _clips = new List<Clip>();

    /// <summary>Stand-in member: the clip of a state (or of the trigger that leads to it) sets p_target active or not.</summary>
    public void AddClip(string p_state, GameObject p_target, bool p_active)
    {
        _clips.Add(new Clip { m_state = p_state, m_target = p_target, m_active = p_active });
    }

    void Enter(string p_state)
    {
        foreach (Clip clip in _clips)
        {
            if (clip.m_state == p_state && clip.m_target != null)
            {
                clip.m_target.SetActive(clip.m_active);
            }
        }
    }

    /// <summary>A trigger plays the clip of its name, as a state does.</summary>
    public void SetTrigger(string p_name)
    {
        Enter(p_name);
    }

    /// <summary>A bool's clip (AddClip under the bool's name) sets its target as the clip says while the bool is true, the other way while false.</summary>
    public void SetBool(string p_name, bool p_value)
    {
        foreach (Clip clip in _clips)
        {
            if (clip.m_state == p_name && clip.m_target != null)
            {
                clip.m_target.SetActive(p_value == clip.m_active);
            }
        }
    }

    public void Play(string p_stateName, int p_layer = -1, float p_normalizedTime = float.NegativeInfinity)
    {
        Enter(p_stateName);
    }

    public void CrossFade(string p_stateName, float p_normalizedTransitionDuration, int p_layer = -1, float p_normalizedTimeOffset = float.NegativeInfinity)
    {
        Enter(p_stateName);
    }
}
