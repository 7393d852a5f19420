// Stand-in for Unity's Instantiate: copies a GameObject with its children and components; references that point
// inside the original point inside the copy.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine;

static class Cloner
{
    const BindingFlags Fields = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

    public static Object Instantiate(Object p_original, Transform p_parent, Vector3? p_position, Quaternion? p_rotation, bool p_worldPositionStays)
    {
        if (Object.IsNull(p_original))
        {
            throw new ArgumentException("The Object you want to instantiate is null.");
        }
        GameObject source = p_original as GameObject ?? (p_original as Component)?.gameObject;
        if (source == null)
        {
            Object copy = (Object)Serialized.Create(p_original.GetType());
            CopyFields(p_original, copy, new Dictionary<object, object>());
            copy.name = p_original.name + "(Clone)";
            return copy;
        }
        Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
        GameObject clone = CopyTree(source, map);
        foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
        {
            if (pair.Key is Component component && !(component is Transform))
            {
                CopyFields(component, pair.Value, map);
            }
        }
        clone.name = source.name + "(Clone)";
        Transform transform = clone.transform;
        if (p_parent != null)
        {
            transform.SetParent(p_parent, false);
            if (p_worldPositionStays)
            {
                transform.position = source.transform.position;
                transform.rotation = source.transform.rotation;
            }
        }
        if (p_position.HasValue)
        {
            transform.position = p_position.Value;
        }
        if (p_rotation.HasValue)
        {
            transform.rotation = p_rotation.Value;
        }
        Engine.RefreshActive(clone);
        return p_original is Component original ? (Object)map[original] : clone;
    }

    static GameObject CopyTree(GameObject p_source, Dictionary<object, object> p_map)
    {
        GameObject copy = new GameObject(p_source.name);
        copy.tag = p_source.tag;
        copy.SetActiveSilently(p_source.activeSelf);
        p_map[p_source] = copy;
        foreach (Component component in p_source.ComponentList)
        {
            if (component is Transform transform)
            {
                if (copy.transform.GetType() != transform.GetType())
                {
                    copy.ReplaceTransform(transform.GetType());
                }
                copy.transform.CopyLocal(transform);
                p_map[transform] = copy.transform;
                continue;
            }
            Component clone = (Component)Activator.CreateInstance(component.GetType(), true);
            copy.AttachComponent(clone);
            if (component is Behaviour behaviour)
            {
                ((Behaviour)clone).SetEnabledSilently(behaviour.enabled);
            }
            p_map[component] = clone;
        }
        for (int i = 0; i < p_source.transform.childCount; i++)
        {
            GameObject child = CopyTree(p_source.transform.GetChild(i).gameObject, p_map);
            child.transform.SetParentSilently(copy.transform);
        }
        return copy;
    }

    static readonly Dictionary<Type, FieldInfo[]> s_copied = new Dictionary<Type, FieldInfo[]>();

    /// <summary>The fields a copy takes: the serialised ones of a game type; all but [NonSerialized] of an engine type.</summary>
    static FieldInfo[] Copied(Type p_type)
    {
        FieldInfo[] fields;
        if (!s_copied.TryGetValue(p_type, out fields))
        {
            if (p_type.Assembly != typeof(Object).Assembly)
            {
                fields = Serialized.Of(p_type);
            }
            else
            {
                List<FieldInfo> all = new List<FieldInfo>();
                for (Type type = p_type; type != null && type != typeof(object) && type != typeof(Object)
                    && type != typeof(Component) && type != typeof(Behaviour) && type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    all.AddRange(type.GetFields(Fields).Where(f => !f.IsNotSerialized && !f.IsInitOnly));
                }
                fields = all.ToArray();
            }
            s_copied[p_type] = fields;
        }
        return fields;
    }

    static void CopyFields(object p_source, object p_target, Dictionary<object, object> p_map)
    {
        foreach (FieldInfo field in Copied(p_source.GetType()))
        {
            field.SetValue(p_target, Map(field.GetValue(p_source), p_map));
        }
    }

    static object Map(object p_value, Dictionary<object, object> p_map)
    {
        if (p_value == null || p_value is string || p_value.GetType().IsPrimitive || p_value.GetType().IsEnum)
        {
            return p_value;
        }
        object mapped;
        if (p_map.TryGetValue(p_value, out mapped))
        {
            return mapped;
        }
        if (p_value is Object || p_value is Delegate)
        {
            return p_value;
        }
        Type type = p_value.GetType();
        if (p_value is Array array)
        {
            Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
            for (int i = 0; i < array.Length; i++)
            {
                copy.SetValue(Map(array.GetValue(i), p_map), i);
            }
            return copy;
        }
        if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
        {
            IList copy = (IList)Activator.CreateInstance(type);
            foreach (object item in (IList)p_value)
            {
                copy.Add(Map(item, p_map));
            }
            return copy;
        }
        if (type.IsSerializable && !type.IsGenericType || (type.Assembly == typeof(Object).Assembly && type.IsClass))
        {
            object copy = Serialized.Create(type);
            // A plain object reached twice in one Instantiate is copied once, and both fields
            // share that copy; Unity's serializer, outside SerializeReference, gives each field
            // its own copy.
            p_map[p_value] = copy;
            CopyFields(p_value, copy, p_map);
            return copy;
        }
        return p_value;
    }
}
