// Stand-in for Unity's MonoBehaviour: coroutines and Invoke, run by Engine's frame loop.
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{
    public Coroutine StartCoroutine(IEnumerator p_routine)
    {
        return Engine.StartCoroutine(this, p_routine);
    }

    public void StopAllCoroutines()
    {
        Engine.StopCoroutines(c => ReferenceEquals(c.m_owner, this));
    }

    public void Invoke(string p_method, float p_delay)
    {
        Engine.Invoke(this, p_method, p_delay, -1f);
    }

    public void InvokeRepeating(string p_method, float p_delay, float p_repeatRate)
    {
        Engine.Invoke(this, p_method, p_delay, p_repeatRate);
    }
}

/// <summary>A running coroutine and what it waits for: the next frame, a game time, the end of the frame or another coroutine.</summary>
public class Coroutine : YieldInstruction
{
    internal MonoBehaviour m_owner;
    internal IEnumerator m_routine;
    internal Coroutine m_waitFor;
    internal bool m_done;
    internal int m_frame;
    internal float m_time;
    internal bool m_endOfFrame;
}

public class YieldInstruction
{
}

public sealed class WaitForSeconds : YieldInstruction
{
    internal float m_seconds;

    public WaitForSeconds(float p_seconds)
    {
        m_seconds = p_seconds;
    }
}

public sealed class WaitForEndOfFrame : YieldInstruction
{
}
