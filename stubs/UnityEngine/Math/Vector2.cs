// Stand-in for Unity's Vector2: a plain 2D vector with Unity's operators and helpers.
using System;
using System.Globalization;

namespace UnityEngine;

/// <summary>
/// A 2D value-type vector. == treats vectors less than 0.00001 apart as equal, while Equals
/// compares fields exactly. Normalize turns vectors no longer than that into zero. The implicit
/// casts drop z, or set it to 0 going the other way. ClampMagnitude((3, 4), 2) scales by 2/5 to
/// give (1.2, 1.6).
/// </summary>
[Serializable]
public struct Vector2 : IEquatable<Vector2>
{
    public const float kEpsilon = 0.00001f;

    public float x;
    public float y;

    public Vector2(float p_x, float p_y)
    {
        x = p_x;
        y = p_y;
    }

    public static Vector2 zero { get { return new Vector2(0f, 0f); } }
    public static Vector2 one { get { return new Vector2(1f, 1f); } }
    public static Vector2 up { get { return new Vector2(0f, 1f); } }
    public static Vector2 down { get { return new Vector2(0f, -1f); } }
    public static Vector2 left { get { return new Vector2(-1f, 0f); } }
    public static Vector2 right { get { return new Vector2(1f, 0f); } }

    public float sqrMagnitude { get { return x * x + y * y; } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y); } }

    public Vector2 normalized
    {
        get
        {
            Vector2 l_v = this;
            l_v.Normalize();
            return l_v;
        }
    }

    public void Normalize()
    {
        float l_mag = magnitude;
        if (l_mag > kEpsilon) { this = this / l_mag; }
        else { this = zero; }
    }

    public void Scale(Vector2 p_scale)
    {
        x *= p_scale.x;
        y *= p_scale.y;
    }

    public static Vector2 Scale(Vector2 p_a, Vector2 p_b)
    {
        return new Vector2(p_a.x * p_b.x, p_a.y * p_b.y);
    }

    public static float Distance(Vector2 p_a, Vector2 p_b)
    {
        return (p_a - p_b).magnitude;
    }

    public static Vector2 Lerp(Vector2 p_a, Vector2 p_b, float p_t)
    {
        return LerpUnclamped(p_a, p_b, Mathf.Clamp01(p_t));
    }

    public static Vector2 LerpUnclamped(Vector2 p_a, Vector2 p_b, float p_t)
    {
        return new Vector2(p_a.x + (p_b.x - p_a.x) * p_t, p_a.y + (p_b.y - p_a.y) * p_t);
    }

    public static Vector2 ClampMagnitude(Vector2 p_vector, float p_maxLength)
    {
        float l_sqr = p_vector.sqrMagnitude;
        if (l_sqr > p_maxLength * p_maxLength)
        {
            return p_vector / (float)Math.Sqrt(l_sqr) * p_maxLength;
        }
        return p_vector;
    }

    public static Vector2 operator +(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x + p_b.x, p_a.y + p_b.y); }
    public static Vector2 operator -(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x - p_b.x, p_a.y - p_b.y); }
    public static Vector2 operator *(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x * p_b.x, p_a.y * p_b.y); }
    public static Vector2 operator /(Vector2 p_a, Vector2 p_b) { return new Vector2(p_a.x / p_b.x, p_a.y / p_b.y); }
    public static Vector2 operator -(Vector2 p_a) { return new Vector2(-p_a.x, -p_a.y); }
    public static Vector2 operator *(Vector2 p_a, float p_d) { return new Vector2(p_a.x * p_d, p_a.y * p_d); }
    public static Vector2 operator *(float p_d, Vector2 p_a) { return new Vector2(p_a.x * p_d, p_a.y * p_d); }
    public static Vector2 operator /(Vector2 p_a, float p_d) { return new Vector2(p_a.x / p_d, p_a.y / p_d); }

    public static bool operator ==(Vector2 p_a, Vector2 p_b)
    {
        float l_dx = p_a.x - p_b.x;
        float l_dy = p_a.y - p_b.y;
        return l_dx * l_dx + l_dy * l_dy < kEpsilon * kEpsilon;
    }

    public static bool operator !=(Vector2 p_a, Vector2 p_b) { return !(p_a == p_b); }

    public static implicit operator Vector2(Vector3 p_v) { return new Vector2(p_v.x, p_v.y); }
    public static implicit operator Vector3(Vector2 p_v) { return new Vector3(p_v.x, p_v.y, 0f); }

    public bool Equals(Vector2 p_other) { return x.Equals(p_other.x) && y.Equals(p_other.y); }
    public override bool Equals(object p_other) { return p_other is Vector2 && Equals((Vector2)p_other); }
    public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2); }

    public override string ToString() { return ToString("F2"); }

    public string ToString(string p_format)
    {
        return "(" + x.ToString(p_format, CultureInfo.InvariantCulture) + ", " + y.ToString(p_format, CultureInfo.InvariantCulture) + ")";
    }
}
