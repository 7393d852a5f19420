// Stand-in for Unity's Object: names, destroyed-object null semantics, Destroy, Instantiate and lookups.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public class Object
{
    static int s_nextId = 1;
    readonly int _id = s_nextId++;
    string _name = string.Empty;
    internal bool _destroyed;

    public virtual string name
    {
        get { return _name; }
        set { _name = value; }
    }

    public int GetInstanceID()
    {
        return _id;
    }

    public override string ToString()
    {
        // Unity prints the type's full name, as in "Cube (UnityEngine.GameObject)"; this stub
        // prints only the short name.
        return name + " (" + GetType().Name + ")";
    }

    internal static bool IsNull(Object p_object)
    {
        return ReferenceEquals(p_object, null) || p_object._destroyed;
    }

    public static bool operator ==(Object p_a, Object p_b)
    {
        bool aNull = IsNull(p_a);
        bool bNull = IsNull(p_b);
        if (aNull || bNull)
        {
            return aNull && bNull;
        }
        return ReferenceEquals(p_a, p_b);
    }

    public static bool operator !=(Object p_a, Object p_b)
    {
        return !(p_a == p_b);
    }

    public static implicit operator bool(Object p_object)
    {
        return !IsNull(p_object);
    }

    public override bool Equals(object p_other)
    {
        if (p_other != null && !(p_other is Object))
        {
            return false;
        }
        return ReferenceEquals(this, p_other) || this == (Object)p_other;
    }

    public override int GetHashCode()
    {
        return _id;
    }

    public static void Destroy(Object p_object)
    {
        Destroy(p_object, 0f);
    }

    public static void Destroy(Object p_object, float p_delay)
    {
        Engine.Destroy(p_object, p_delay);
    }

    public static void DontDestroyOnLoad(Object p_object)
    {
        GameObject go = p_object as GameObject ?? (p_object as Component)?.gameObject;
        if (go != null)
        {
            go.transform.root.gameObject._dontDestroy = true;
        }
    }

    public static T Instantiate<T>(T p_original) where T : Object
    {
        return (T)Cloner.Instantiate(p_original, null, null, null, false);
    }

    public static T Instantiate<T>(T p_original, Transform p_parent) where T : Object
    {
        return (T)Cloner.Instantiate(p_original, p_parent, null, null, false);
    }

    public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation) where T : Object
    {
        return (T)Cloner.Instantiate(p_original, null, p_position, p_rotation, true);
    }

    public static T Instantiate<T>(T p_original, Vector3 p_position, Quaternion p_rotation, Transform p_parent) where T : Object
    {
        return (T)Cloner.Instantiate(p_original, p_parent, p_position, p_rotation, true);
    }

    public static T FindObjectOfType<T>() where T : Object
    {
        return (T)FindObjectOfType(typeof(T));
    }

    public static Object FindObjectOfType(Type p_type)
    {
        return FindObjectsOfType(p_type).FirstOrDefault();
    }

    public static T[] FindObjectsOfType<T>() where T : Object
    {
        return FindObjectsOfType(typeof(T)).Cast<T>().ToArray();
    }

    public static Object[] FindObjectsOfType(Type p_type)
    {
        List<Object> result = new List<Object>();
        foreach (GameObject go in Engine.Objects)
        {
            if (!go.activeInHierarchy)
            {
                continue;
            }
            if (p_type.IsInstanceOfType(go))
            {
                result.Add(go);
            }
            foreach (Component component in go.Components)
            {
                if (p_type.IsInstanceOfType(component) && !(component is Behaviour b && !b.enabled))
                {
                    result.Add(component);
                }
            }
        }
        return result.ToArray();
    }
}
