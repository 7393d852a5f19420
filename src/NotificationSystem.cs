using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.ExceptionServices;

/// <summary>
/// Event hub: Publish calls, on each subscriber, the HandleEvent overload whose parameter is the
/// event's type. Destroyed subscribers are dropped; a subscriber is kept once however often it
/// subscribes.
/// </summary>
public static class NotificationSystem
{
    private static List<object> _subscribers = new List<object>();
    // Per subscriber type, the HandleEvent method for each event type (null when there is none).
    private static Dictionary<Type, Dictionary<Type, MethodInfo>> _methods = new Dictionary<Type, Dictionary<Type, MethodInfo>>();

    public static void Subscribe(object p_subscriber)
    {
        if (p_subscriber == null)
        {
            return;
        }
        for (int i = 0; i < _subscribers.Count; i++)
        {
            if (ReferenceEquals(_subscribers[i], p_subscriber))
            {
                return;
            }
        }
        _subscribers.Add(p_subscriber);
    }

    public static void Publish(object p_event)
    {
        if (p_event == null)
        {
            return;
        }
        Type eventType = p_event.GetType();
        object[] args = new object[] { p_event };
        // A copy, so handlers may subscribe or destroy objects while the event goes round.
        object[] subscribers = _subscribers.ToArray();
        for (int i = 0; i < subscribers.Length; i++)
        {
            object subscriber = subscribers[i];
            if (IsDestroyed(subscriber))
            {
                _subscribers.Remove(subscriber);
                continue;
            }
            MethodInfo method = GetMethod(subscriber.GetType(), eventType);
            if (method != null)
            {
                try
                {
                    method.Invoke(subscriber, args);
                }
                catch (TargetInvocationException e)
                {
                    ExceptionDispatchInfo.Capture(e.InnerException).Throw();
                }
            }
        }
    }

    private static bool IsDestroyed(object p_subscriber)
    {
        UnityEngine.Object unityObject = p_subscriber as UnityEngine.Object;
        return !ReferenceEquals(unityObject, null) && unityObject == null;
    }

    private static MethodInfo GetMethod(Type p_subscriberType, Type p_eventType)
    {
        Dictionary<Type, MethodInfo> methods;
        if (!_methods.TryGetValue(p_subscriberType, out methods))
        {
            methods = new Dictionary<Type, MethodInfo>();
            _methods[p_subscriberType] = methods;
        }
        MethodInfo result;
        if (!methods.TryGetValue(p_eventType, out result))
        {
            result = p_subscriberType.GetMethod("HandleEvent", BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new Type[] { p_eventType }, null);
            if (result != null && result.GetParameters()[0].ParameterType != p_eventType)
            {
                result = null;
            }
            methods[p_eventType] = result;
        }
        return result;
    }
}
