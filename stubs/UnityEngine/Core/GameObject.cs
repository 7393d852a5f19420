// Stand-in for Unity's GameObject: components, activation and lookups; lifecycle calls go through Engine.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine;

public sealed class GameObject : Object
{
    readonly List<Component> _components = new List<Component>();
    Transform _transform;
    bool _activeSelf = true;
    internal bool _dontDestroy;
    internal bool _asset;

    /// <summary>
    /// Any string is accepted here; Unity throws when a tag is set that is not defined in the tag
    /// manager.
    /// </summary>
    public string tag = "Untagged";

    public GameObject() : this("New Game Object")
    {
    }

    public GameObject(string p_name, params Type[] p_components)
    {
        name = p_name;
        _asset = Engine.BuildingAsset;
        _transform = new Transform();
        AttachComponent(_transform);
        Engine.Register(this);
        foreach (Type type in p_components)
        {
            AddComponent(type);
        }
    }

    internal IEnumerable<Component> Components
    {
        get { return _components.ToArray(); }
    }

    internal List<Component> ComponentList
    {
        get { return _components; }
    }

    public Transform transform
    {
        get { return _transform; }
    }

    public GameObject gameObject
    {
        get { return this; }
    }

    public bool activeSelf
    {
        get { return _activeSelf; }
    }

    public bool activeInHierarchy
    {
        get
        {
            Transform parent = _transform.parent;
            return _activeSelf && !_destroyed && (parent == null || parent.gameObject.activeInHierarchy);
        }
    }

    public void SetActive(bool p_value)
    {
        if (_activeSelf != p_value)
        {
            _activeSelf = p_value;
            Engine.RefreshActive(this);
        }
    }

    internal void SetActiveSilently(bool p_value)
    {
        _activeSelf = p_value;
    }

    internal void ReplaceTransform(Type p_type)
    {
        AddComponent(p_type);
    }

    public bool CompareTag(string p_tag)
    {
        return tag == p_tag;
    }

    internal void AttachComponent(Component p_component)
    {
        p_component._gameObject = this;
        _components.Add(p_component);
    }

    public T AddComponent<T>() where T : Component
    {
        return (T)AddComponent(typeof(T));
    }

    public Component AddComponent(Type p_type)
    {
        if (typeof(Transform).IsAssignableFrom(p_type))
        {
            if (!p_type.IsInstanceOfType(_transform))
            {
                Transform replacement = (Transform)Activator.CreateInstance(p_type, true);
                replacement.CopyFrom(_transform);
                _components[_components.IndexOf(_transform)] = replacement;
                replacement._gameObject = this;
                _transform._gameObject = null;
                _transform = replacement;
            }
            return _transform;
        }
        Component component = (Component)Activator.CreateInstance(p_type, true);
        AttachComponent(component);
        foreach (RequireComponent require in p_type.GetCustomAttributes(typeof(RequireComponent), true))
        {
            foreach (Type needed in new[] { require.m_Type0, require.m_Type1 })
            {
                if (needed != null && GetComponent(needed) == null)
                {
                    AddComponent(needed);
                }
            }
        }
        Engine.ComponentAdded(component);
        return component;
    }

    internal void RemoveComponent(Component p_component)
    {
        _components.Remove(p_component);
    }

    public T GetComponent<T>()
    {
        return (T)(object)GetComponent(typeof(T));
    }

    public Component GetComponent(Type p_type)
    {
        foreach (Component component in _components)
        {
            if (p_type.IsInstanceOfType(component) && !component._destroyed)
            {
                return component;
            }
        }
        return null;
    }

    public T[] GetComponents<T>()
    {
        return _components.Where(c => c is T && !c._destroyed).Cast<T>().ToArray();
    }

    public T GetComponentInChildren<T>()
    {
        return GetComponentInChildren<T>(false);
    }

    public T GetComponentInChildren<T>(bool p_includeInactive)
    {
        return (T)(object)GetComponentInChildren(typeof(T), p_includeInactive);
    }

    public Component GetComponentInChildren(Type p_type, bool p_includeInactive = false)
    {
        if (!p_includeInactive && !activeInHierarchy)
        {
            return null;
        }
        Component own = GetComponent(p_type);
        if (own != null)
        {
            return own;
        }
        for (int i = 0; i < _transform.childCount; i++)
        {
            Component found = _transform.GetChild(i).gameObject.GetComponentInChildren(p_type, p_includeInactive);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    public T[] GetComponentsInChildren<T>()
    {
        return GetComponentsInChildren<T>(false);
    }

    public T[] GetComponentsInChildren<T>(bool p_includeInactive)
    {
        List<T> result = new List<T>();
        CollectInChildren(result, p_includeInactive);
        return result.ToArray();
    }

    void CollectInChildren<T>(List<T> p_result, bool p_includeInactive)
    {
        if (!p_includeInactive && !activeInHierarchy)
        {
            return;
        }
        p_result.AddRange(GetComponents<T>());
        for (int i = 0; i < _transform.childCount; i++)
        {
            _transform.GetChild(i).gameObject.CollectInChildren(p_result, p_includeInactive);
        }
    }

    /// <summary>
    /// Inactive objects are searched too; Unity's overload without includeInactive skips inactive
    /// GameObjects.
    /// </summary>
    public T GetComponentInParent<T>()
    {
        for (Transform t = _transform; t != null; t = t.parent)
        {
            T found = t.gameObject.GetComponent<T>();
            if (found != null)
            {
                return found;
            }
        }
        return default(T);
    }

    /// <summary>
    /// A name containing '/' is compared whole here; Unity treats it as a path through the
    /// hierarchy.
    /// </summary>
    public static GameObject Find(string p_name)
    {
        return Engine.Objects.FirstOrDefault(g => g.name == p_name && g.activeInHierarchy);
    }

}
