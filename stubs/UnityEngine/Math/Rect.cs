// Stand-in for Unity's Rect: a 2D rectangle given by its corner (x, y) and its size.
using System;
using System.Globalization;

namespace UnityEngine;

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

    public Rect(Vector2 p_position, Vector2 p_size)
    {
        x = p_position.x;
        y = p_position.y;
        width = p_size.x;
        height = p_size.y;
    }

    public static Rect zero { get { return new Rect(0f, 0f, 0f, 0f); } }

    public Vector2 position
    {
        get { return new Vector2(x, y); }
        set { x = value.x; y = value.y; }
    }

    public Vector2 size
    {
        get { return new Vector2(width, height); }
        set { width = value.x; height = value.y; }
    }

    public Vector2 center
    {
        get { return new Vector2(x + width / 2f, y + height / 2f); }
        set { x = value.x - width / 2f; y = value.y - height / 2f; }
    }

    public float xMin
    {
        get { return x; }
        set { float l_max = xMax; x = value; width = l_max - x; }
    }

    public float yMin
    {
        get { return y; }
        set { float l_max = yMax; y = value; height = l_max - y; }
    }

    public float xMax
    {
        get { return x + width; }
        set { width = value - x; }
    }

    public float yMax
    {
        get { return y + height; }
        set { height = value - y; }
    }

    public Vector2 min
    {
        get { return new Vector2(xMin, yMin); }
        set { xMin = value.x; yMin = value.y; }
    }

    public Vector2 max
    {
        get { return new Vector2(xMax, yMax); }
        set { xMax = value.x; yMax = value.y; }
    }

    public bool Contains(Vector2 p_point)
    {
        return p_point.x >= xMin && p_point.x < xMax && p_point.y >= yMin && p_point.y < yMax;
    }

    public bool Contains(Vector3 p_point)
    {
        return Contains(new Vector2(p_point.x, p_point.y));
    }

    public static bool operator ==(Rect p_a, Rect p_b) { return p_a.Equals(p_b); }
    public static bool operator !=(Rect p_a, Rect p_b) { return !p_a.Equals(p_b); }

    public bool Equals(Rect p_other) { return x.Equals(p_other.x) && y.Equals(p_other.y) && width.Equals(p_other.width) && height.Equals(p_other.height); }
    public override bool Equals(object p_other) { return p_other is Rect && Equals((Rect)p_other); }
    public override int GetHashCode() { return x.GetHashCode() ^ (width.GetHashCode() << 2) ^ (y.GetHashCode() >> 2) ^ (height.GetHashCode() >> 1); }

    public override string ToString()
    {
        CultureInfo l_c = CultureInfo.InvariantCulture;
        return "(x:" + x.ToString("F2", l_c) + ", y:" + y.ToString("F2", l_c) + ", width:" + width.ToString("F2", l_c) + ", height:" + height.ToString("F2", l_c) + ")";
    }
}
