// Stand-in for Unity's Rect: a 2D rectangle given by its corner (x, y) and its size.
using System;
using System.Globalization;

namespace UnityEngine;

/// <summary>
/// A rectangle held as its corner and size; Equals compares each field exactly, and ToString prints
/// two decimals in the invariant culture.
/// </summary>
[Serializable]
public struct Rect : IEquatable<Rect>
{
    public float x;
    public float y;
    public float width;
    public float height;

    public Rect(float p_x, float p_y, float p_width, float p_height)
    {
        x = p_x;
        y = p_y;
        width = p_width;
        height = p_height;
    }

    public Vector2 size
    {
        get { return new Vector2(width, height); }
        set { width = value.x; height = value.y; }
    }

    public bool Equals(Rect p_other) { return x.Equals(p_other.x) && y.Equals(p_other.y) && width.Equals(p_other.width) && height.Equals(p_other.height); }
    public override bool Equals(object p_other) { return p_other is Rect && Equals((Rect)p_other); }
    public override int GetHashCode() { return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1); }

    public override string ToString()
    {
        CultureInfo l_c = CultureInfo.InvariantCulture;
        return "(x:" + x.ToString("F2", l_c) + ", y:" + y.ToString("F2", l_c) + ", width:" + width.ToString("F2", l_c) + ", height:" + height.ToString("F2", l_c) + ")";
    }
}
