// Stand-in for Unity's Bounds: an axis-aligned box given by its center and extents (half its size).
using System;

namespace UnityEngine;

[Serializable]
public struct Bounds : IEquatable<Bounds>
{
    public Vector3 center;
    public Vector3 extents;

    public Bounds(Vector3 p_center, Vector3 p_size)
    {
        center = p_center;
        extents = p_size * 0.5f;
    }

    public Vector3 size
    {
        get { return extents * 2f; }
        set { extents = value * 0.5f; }
    }

    public Vector3 min
    {
        get { return center - extents; }
        set { SetMinMax(value, max); }
    }

    public Vector3 max
    {
        get { return center + extents; }
        set { SetMinMax(min, value); }
    }

    public void SetMinMax(Vector3 p_min, Vector3 p_max)
    {
        extents = (p_max - p_min) * 0.5f;
        center = p_min + extents;
    }

    public bool Contains(Vector3 p_point)
    {
        Vector3 l_min = min;
        Vector3 l_max = max;
        return p_point.x >= l_min.x && p_point.x <= l_max.x
            && p_point.y >= l_min.y && p_point.y <= l_max.y
            && p_point.z >= l_min.z && p_point.z <= l_max.z;
    }

    public void Encapsulate(Vector3 p_point)
    {
        Vector3 l_min = min;
        Vector3 l_max = max;
        SetMinMax(
            new Vector3(Math.Min(l_min.x, p_point.x), Math.Min(l_min.y, p_point.y), Math.Min(l_min.z, p_point.z)),
            new Vector3(Math.Max(l_max.x, p_point.x), Math.Max(l_max.y, p_point.y), Math.Max(l_max.z, p_point.z)));
    }

    public void Encapsulate(Bounds p_bounds)
    {
        Encapsulate(p_bounds.min);
        Encapsulate(p_bounds.max);
    }

    public static bool operator ==(Bounds p_a, Bounds p_b) { return p_a.center == p_b.center && p_a.extents == p_b.extents; }
    public static bool operator !=(Bounds p_a, Bounds p_b) { return !(p_a == p_b); }

    public bool Equals(Bounds p_other) { return center.Equals(p_other.center) && extents.Equals(p_other.extents); }
    public override bool Equals(object p_other) { return p_other is Bounds && Equals((Bounds)p_other); }
    public override int GetHashCode() { return center.GetHashCode() ^ (extents.GetHashCode() << 2); }

    public override string ToString()
    {
        return "Center: " + center + ", Extents: " + extents;
    }
}
