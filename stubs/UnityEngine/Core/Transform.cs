// Stand-in for Unity's Transform and RectTransform: the hierarchy and position, rotation and scale.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine;

public class Transform : Component, IEnumerable
{
    Transform _parent;
    readonly List<Transform> _children = new List<Transform>();
    Vector3 _localPosition;
    Quaternion _localRotation = Quaternion.identity;
    Vector3 _localScale = Vector3.one;

    internal void CopyFrom(Transform p_other)
    {
        _parent = p_other._parent;
        if (_parent != null)
        {
            _parent._children[_parent._children.IndexOf(p_other)] = this;
        }
        _children.AddRange(p_other._children);
        foreach (Transform child in _children)
        {
            child._parent = this;
        }
        p_other._children.Clear();
        _localPosition = p_other._localPosition;
        _localRotation = p_other._localRotation;
        _localScale = p_other._localScale;
    }

    internal void CopyLocal(Transform p_other)
    {
        _localPosition = p_other._localPosition;
        _localRotation = p_other._localRotation;
        _localScale = p_other._localScale;
        if (this is RectTransform rect && p_other is RectTransform other)
        {
            rect.pivot = other.pivot;
            rect.sizeDelta = other.sizeDelta;
            rect.offsetMax = other.offsetMax;
        }
    }

    public Transform parent
    {
        get { return _parent; }
        set { SetParent(value, true); }
    }

    public Transform root
    {
        get { return _parent == null ? this : _parent.root; }
    }

    public int childCount
    {
        get { return _children.Count; }
    }

    public Transform GetChild(int p_index)
    {
        return _children[p_index];
    }

    public IEnumerator GetEnumerator()
    {
        return _children.ToArray().GetEnumerator();
    }

    internal void SetParentSilently(Transform p_parent)
    {
        _parent = p_parent;
        p_parent._children.Add(this);
    }

    public void SetParent(Transform p_parent)
    {
        SetParent(p_parent, true);
    }

    public void SetParent(Transform p_parent, bool p_worldPositionStays)
    {
        if (ReferenceEquals(p_parent, this))
        {
            return;
        }
        Vector3 position = this.position;
        Quaternion rotation = this.rotation;
        Vector3 scale = lossyScale;
        if (_parent != null)
        {
            _parent._children.Remove(this);
        }
        _parent = p_parent;
        if (_parent != null)
        {
            _parent._children.Add(this);
        }
        if (p_worldPositionStays)
        {
            this.position = position;
            this.rotation = rotation;
            Vector3 parentScale = _parent == null ? Vector3.one : _parent.lossyScale;
            _localScale = new Vector3(Divide(scale.x, parentScale.x), Divide(scale.y, parentScale.y), Divide(scale.z, parentScale.z));
        }
        if (gameObject != null)
        {
            Engine.RefreshActive(gameObject);
        }
    }

    static float Divide(float p_a, float p_b)
    {
        return p_b == 0f ? p_a : p_a / p_b;
    }

    public Transform Find(string p_path)
    {
        Transform current = this;
        foreach (string part in p_path.Split('/'))
        {
            Transform next = null;
            foreach (Transform child in current._children)
            {
                if (child.name == part)
                {
                    next = child;
                    break;
                }
            }
            if (next == null)
            {
                return null;
            }
            current = next;
        }
        return current;
    }

    public Vector3 localPosition
    {
        get { return _localPosition; }
        set { _localPosition = value; }
    }

    public Vector3 localScale
    {
        get { return _localScale; }
        set { _localScale = value; }
    }

    public Vector3 position
    {
        get { return _parent == null ? _localPosition : _parent.TransformPoint(_localPosition); }
        set { _localPosition = _parent == null ? value : _parent.InverseTransformPoint(value); }
    }

    public Quaternion rotation
    {
        get { return _parent == null ? _localRotation : _parent.rotation * _localRotation; }
        set { _localRotation = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
    }

    public Vector3 lossyScale
    {
        // This stub multiplies local scales axis by axis and ignores rotation; Unity derives
        // lossyScale from the world matrix, so under a rotated, unevenly scaled parent the two
        // give different values.
        get { return _parent == null ? _localScale : Vector3.Scale(_parent.lossyScale, _localScale); }
    }

    public Vector3 TransformPoint(Vector3 p_point)
    {
        Vector3 local = _localRotation * Vector3.Scale(_localScale, p_point) + _localPosition;
        return _parent == null ? local : _parent.TransformPoint(local);
    }

    public Vector3 InverseTransformPoint(Vector3 p_point)
    {
        Vector3 local = _parent == null ? p_point : _parent.InverseTransformPoint(p_point);
        Vector3 unrotated = Quaternion.Inverse(_localRotation) * (local - _localPosition);
        return new Vector3(Divide(unrotated.x, _localScale.x), Divide(unrotated.y, _localScale.y), Divide(unrotated.z, _localScale.z));
    }

}

public class RectTransform : Transform
{
    public Vector2 pivot = new Vector2(0.5f, 0.5f);
    public Vector2 sizeDelta = new Vector2(100f, 100f);
    /// <summary>
    /// offsetMax is a stored field here, independent of the other values; in Unity it is derived
    /// from the anchors, anchoredPosition, sizeDelta and pivot, and setting it changes them.
    /// </summary>
    public Vector2 offsetMax;

    /// <summary>
    /// This stub has no anchors and maps anchoredPosition straight onto localPosition; Unity
    /// measures it from the anchor reference point, so the two agree only in some anchor layouts.
    /// </summary>
    public Vector2 anchoredPosition
    {
        get { return localPosition; }
        set { localPosition = new Vector3(value.x, value.y, localPosition.z); }
    }

    /// <summary>
    /// The rect comes from sizeDelta and pivot alone; in Unity its size also depends on the
    /// anchors, and matches sizeDelta only when the anchors meet at one point.
    /// </summary>
    public Rect rect
    {
        get { return new Rect(-sizeDelta.x * pivot.x, -sizeDelta.y * pivot.y, sizeDelta.x, sizeDelta.y); }
    }

}
