// Stand-in for Unity's UnityEvent: persistent (Inspector-style) calls invoked by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.ExceptionServices;

namespace UnityEngine.Events;

/// <summary>One call wired as in the Inspector: a public method of a target object, with an optional fixed argument.</summary>
[Serializable]
public class PersistentCall
{
    public Object m_target;
    public string m_method;
    public object m_argument;
}

[Serializable]
public abstract class UnityEventBase
{
    [SerializeField]
    List<PersistentCall> _persistentCalls = new List<PersistentCall>();

    /// <summary>Stand-in member: wires a public method of p_target, as the Inspector does; p_argument is the fixed argument, if any.</summary>
    public void AddPersistentListener(Object p_target, string p_method, object p_argument = null)
    {
        _persistentCalls.Add(new PersistentCall { m_target = p_target, m_method = p_method, m_argument = p_argument });
    }

    /// <summary>Stand-in member: the persistent calls, in order.</summary>
    public IEnumerable<(Object target, string method)> PersistentCalls
    {
        get { return _persistentCalls.Select(c => (c.m_target, c.m_method)); }
    }

    protected void InvokePersistent(object[] p_args)
    {
        foreach (PersistentCall call in _persistentCalls.ToArray())
        {
            if (call.m_target == null || string.IsNullOrEmpty(call.m_method))
            {
                continue;
            }
            object[] args = call.m_argument != null ? new object[] { call.m_argument } : p_args;
            MethodInfo method = FindMethod(call.m_target.GetType(), call.m_method, args, out object[] converted);
            if (method == null)
            {
                // A call whose method cannot be matched throws here; Unity drops such a call and
                // runs the others.
                throw new MissingMethodException(call.m_target.GetType().Name, call.m_method);
            }
            try
            {
                method.Invoke(call.m_target, converted);
            }
            catch (TargetInvocationException e)
            {
                ExceptionDispatchInfo.Capture(e.InnerException).Throw();
            }
        }
    }

    static MethodInfo FindMethod(Type p_type, string p_name, object[] p_args, out object[] p_converted)
    {
        // Resolved by name and arguments at each call, with the argument converted to fit; Unity
        // stores each persistent call's exact signature and argument type.
        MethodInfo[] methods = p_type.GetMethods(BindingFlags.Public | BindingFlags.Instance).Where(m => m.Name == p_name).ToArray();
        // Inspector calls take the fixed or the event's argument, or none.
        foreach (int count in new[] { p_args.Length, 0 })
        {
            foreach (MethodInfo method in methods)
            {
                ParameterInfo[] parameters = method.GetParameters();
                if (parameters.Length != count)
                {
                    continue;
                }
                object[] converted = new object[count];
                bool ok = true;
                for (int i = 0; i < count && ok; i++)
                {
                    ok = TryConvert(p_args[i], parameters[i].ParameterType, out converted[i]);
                }
                if (ok)
                {
                    p_converted = converted;
                    return method;
                }
            }
        }
        p_converted = null;
        return null;
    }

    static bool TryConvert(object p_value, Type p_type, out object p_result)
    {
        p_result = null;
        if (p_value == null)
        {
            return !p_type.IsValueType;
        }
        if (p_type.IsInstanceOfType(p_value))
        {
            p_result = p_value;
            return true;
        }
        try
        {
            if (p_type.IsEnum)
            {
                p_result = p_value is string s ? Enum.Parse(p_type, s) : Enum.ToObject(p_type, p_value);
                return true;
            }
            if (p_value is IConvertible && typeof(IConvertible).IsAssignableFrom(p_type))
            {
                p_result = Convert.ChangeType(p_value, p_type, System.Globalization.CultureInfo.InvariantCulture);
                return true;
            }
        }
        catch (Exception)
        {
        }
        return false;
    }
}

[Serializable]
public class UnityEvent : UnityEventBase
{
    /// <summary>
    /// Runs only persistent calls: this stub has no AddListener, which Unity's UnityEvent has for
    /// listeners added from code.
    /// </summary>
    public void Invoke()
    {
        InvokePersistent(new object[0]);
    }
}
