// Stand-in for Unity's AndroidJavaObject and AndroidJavaClass: no Java here, every call does nothing and returns the default.
using System;

namespace UnityEngine;

/// <summary>
/// The constructors ignore the class name and arguments, so no Java object stands behind these,
/// unlike on Android.
/// </summary>
public class AndroidJavaObject : IDisposable
{
    public AndroidJavaObject(string p_className, params object[] p_args)
    {
    }

    public void Call(string p_methodName, params object[] p_args)
    {
    }

    public T Call<T>(string p_methodName, params object[] p_args)
    {
        return default(T);
    }

    public void CallStatic(string p_methodName, params object[] p_args)
    {
    }

    public T CallStatic<T>(string p_methodName, params object[] p_args)
    {
        return default(T);
    }

    public T Get<T>(string p_fieldName)
    {
        return default(T);
    }

    public T GetStatic<T>(string p_fieldName)
    {
        return default(T);
    }

    public void Dispose()
    {
    }
}

public class AndroidJavaClass : AndroidJavaObject
{
    public AndroidJavaClass(string p_className) : base(p_className)
    {
    }
}
