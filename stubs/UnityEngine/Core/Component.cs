// Stand-in for Unity's Component and Behaviour: the link to the GameObject and the enabled flag.
using System;

namespace UnityEngine;

public class Component : Object
{
    internal GameObject _gameObject;
    internal bool _awoken;
    internal bool _enabledCalled;
    internal bool _started;

    public GameObject gameObject
    {
        get { return _gameObject; }
    }

    public virtual Transform transform
    {
        get { return _gameObject == null ? null : _gameObject.transform; }
    }

    public override string name
    {
        get { return _gameObject == null ? base.name : _gameObject.name; }
        set { if (_gameObject != null) { _gameObject.name = value; } else { base.name = value; } }
    }

    public string tag
    {
        get { return _gameObject.tag; }
        set { _gameObject.tag = value; }
    }

    public bool CompareTag(string p_tag)
    {
        return _gameObject.CompareTag(p_tag);
    }

    public T GetComponent<T>()
    {
        return _gameObject.GetComponent<T>();
    }

    public Component GetComponent(Type p_type)
    {
        return _gameObject.GetComponent(p_type);
    }

    public T[] GetComponents<T>()
    {
        return _gameObject.GetComponents<T>();
    }

    public T GetComponentInChildren<T>()
    {
        return _gameObject.GetComponentInChildren<T>();
    }

    public T GetComponentInChildren<T>(bool p_includeInactive)
    {
        return _gameObject.GetComponentInChildren<T>(p_includeInactive);
    }

    public T[] GetComponentsInChildren<T>()
    {
        return _gameObject.GetComponentsInChildren<T>();
    }

    public T[] GetComponentsInChildren<T>(bool p_includeInactive)
    {
        return _gameObject.GetComponentsInChildren<T>(p_includeInactive);
    }

    public T GetComponentInParent<T>()
    {
        return _gameObject.GetComponentInParent<T>();
    }
}

public class Behaviour : Component
{
    bool _enabled = true;

    public bool enabled
    {
        get { return _enabled; }
        set
        {
            if (_enabled != value)
            {
                _enabled = value;
                if (_gameObject != null)
                {
                    Engine.RefreshBehaviour(this);
                }
            }
        }
    }

    internal void SetEnabledSilently(bool p_value)
    {
        _enabled = p_value;
    }

    public bool isActiveAndEnabled
    {
        get { return _enabled && _gameObject != null && _gameObject.activeInHierarchy; }
    }
}
