// Stand-in for Unity's MonoBehaviour: coroutines and Invoke, run by Engine's frame loop.
using System.Collections;

namespace UnityEngine;

public class MonoBehaviour : Behaviour
{

    public Coroutine StartCoroutine(IEnumerator p_routine)
    {
        return Engine.StartCoroutine(this, p_routine);
    }

    public Coroutine StartCoroutine(string p_method)
    {
        return StartCoroutine((IEnumerator)Engine.Call(this, p_method, null));
    }

    public void StopCoroutine(Coroutine p_routine)
    {
        Engine.StopCoroutines(this, c => c == p_routine);
    }

    public void StopCoroutine(IEnumerator p_routine)
    {
        Engine.StopCoroutines(this, c => c.m_routine == p_routine);
    }

    public void StopCoroutine(string p_method)
    {
        Engine.StopCoroutines(this, c => c.m_method == p_method);
    }

    public void Invoke(string p_method, float p_delay)
    {
        Engine.Invoke(this, p_method, p_delay, -1f);
    }

    public void InvokeRepeating(string p_method, float p_delay, float p_repeatRate)
    {
        Engine.Invoke(this, p_method, p_delay, p_repeatRate);
    }

    public void CancelInvoke()
    {
        Engine.CancelInvoke(this, null);
    }

    public void CancelInvoke(string p_method)
    {
        Engine.CancelInvoke(this, p_method);
    }

    public bool IsInvoking()
    {
        return Engine.IsInvoking(this, null);
    }

    public bool IsInvoking(string p_method)
    {
        return Engine.IsInvoking(this, p_method);
    }

    public static void print(object p_message)
    {
        Debug.Log(p_message);
    }
}

public class Coroutine : YieldInstruction
{
    internal MonoBehaviour m_owner;
    internal IEnumerator m_routine;
    internal string m_method;
    internal object m_waitFor;
    internal bool m_done;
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

public sealed class WaitForFixedUpdate : YieldInstruction
{
}

public abstract class CustomYieldInstruction : IEnumerator
{
    public abstract bool keepWaiting { get; }

    public object Current
    {
        get { return null; }
    }

    public bool MoveNext()
    {
        return keepWaiting;
    }

    public virtual void Reset()
    {
    }
}

public sealed class WaitForSecondsRealtime : CustomYieldInstruction
{
    readonly float _end;

    public WaitForSecondsRealtime(float p_seconds)
    {
        _end = Time.realtimeSinceStartup + p_seconds;
    }

    public override bool keepWaiting
    {
        get { return Time.realtimeSinceStartup < _end; }
    }
}

public sealed class WaitUntil : CustomYieldInstruction
{
    readonly System.Func<bool> _predicate;

    public WaitUntil(System.Func<bool> p_predicate)
    {
        _predicate = p_predicate;
    }

    public override bool keepWaiting
    {
        get { return !_predicate(); }
    }
}

public sealed class WaitWhile : CustomYieldInstruction
{
    readonly System.Func<bool> _predicate;

    public WaitWhile(System.Func<bool> p_predicate)
    {
        _predicate = p_predicate;
    }

    public override bool keepWaiting
    {
        get { return _predicate(); }
    }
}
