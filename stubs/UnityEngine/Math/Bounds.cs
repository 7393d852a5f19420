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

    public bool Equals(Bounds p_other) { return center.Equals(p_other.center) && extents.Equals(p_other.extents); }
    public override bool Equals(object p_other) { return p_other is Bounds && Equals((Bounds)p_other); }
    public override int GetHashCode() { return center.GetHashCode() ^ (extents.GetHashCode() << 2); }

    public override string ToString()
    {
        return "Center: " + center + ", Extents: " + extents;
    }
}
