// Stand-in for Unity's ParticleSystem: keeps whether it plays, is paused or emits; no particles.
using System;

namespace UnityEngine;

/// <summary>
/// Play, Stop and Pause set flags on this system, or on all systems below it when children are
/// included. Stop ends isPlaying at once, unlike Unity.
/// </summary>
public class ParticleSystem : Component
{
    [NonSerialized]
    bool _playing;
    [NonSerialized]
    bool _paused;

    public bool isPlaying
    {
        get { return _playing; }
    }

    public bool isPaused
    {
        get { return _paused; }
    }

    public bool isEmitting
    {
        get { return _playing; }
    }

    public void Play(bool p_withChildren = true)
    {
        foreach (ParticleSystem system in Systems(p_withChildren))
        {
            system._playing = true;
            system._paused = false;
        }
    }

    public void Stop(bool p_withChildren = true)
    {
        foreach (ParticleSystem system in Systems(p_withChildren))
        {
            system._playing = false;
            system._paused = false;
        }
    }

    public void Pause(bool p_withChildren = true)
    {
        foreach (ParticleSystem system in Systems(p_withChildren))
        {
            if (system._playing)
            {
                system._playing = false;
                system._paused = true;
            }
        }
    }

    public void Clear(bool p_withChildren = true)
    {
    }

    ParticleSystem[] Systems(bool p_withChildren)
    {
        return p_withChildren && gameObject != null ? GetComponentsInChildren<ParticleSystem>(true) : new[] { this };
    }
}
