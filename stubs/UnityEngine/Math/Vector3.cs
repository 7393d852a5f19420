// Stand-in for Unity's Vector3: a plain 3D vector with Unity's operators and helpers.
using System;
using System.Globalization;

namespace UnityEngine;

/// <summary>
/// A 3D value-type vector. == treats vectors less than 0.00001 apart as equal, while Equals
/// compares fields exactly. The static Normalize, used by normalized and the instance Normalize,
/// turns vectors no longer than that into zero. The two-argument constructor sets z to 0.
/// ClampMagnitude((0, 3, 4), 2) scales by 2/5 to give (0, 1.2, 1.6).
/// </summary>
[Serializable]
public struct Vector3 : IEquatable<Vector3>
{
    public const float kEpsilon = 0.00001f;

    public float x;
    public float y;
    public float z;

    public Vector3(float p_x, float p_y, float p_z)
    {
        x = p_x;
        y = p_y;
        z = p_z;
    }

    public Vector3(float p_x, float p_y)
    {
        x = p_x;
        y = p_y;
        z = 0f;
    }

    public static Vector3 zero { get { return new Vector3(0f, 0f, 0f); } }
    public static Vector3 one { get { return new Vector3(1f, 1f, 1f); } }
    public static Vector3 up { get { return new Vector3(0f, 1f, 0f); } }
    public static Vector3 down { get { return new Vector3(0f, -1f, 0f); } }
    public static Vector3 left { get { return new Vector3(-1f, 0f, 0f); } }
    public static Vector3 right { get { return new Vector3(1f, 0f, 0f); } }
    public static Vector3 forward { get { return new Vector3(0f, 0f, 1f); } }
    public static Vector3 back { get { return new Vector3(0f, 0f, -1f); } }

    public float sqrMagnitude { get { return x * x + y * y + z * z; } }
    public float magnitude { get { return (float)Math.Sqrt(x * x + y * y + z * z); } }

    public Vector3 normalized { get { return Normalize(this); } }

    public void Normalize()
    {
        this = Normalize(this);
    }

    public static Vector3 Normalize(Vector3 p_value)
    {
        float l_mag = p_value.magnitude;
        if (l_mag > kEpsilon) { return p_value / l_mag; }
        return zero;
    }

    public void Scale(Vector3 p_scale)
    {
        x *= p_scale.x;
        y *= p_scale.y;
        z *= p_scale.z;
    }

    public static Vector3 Scale(Vector3 p_a, Vector3 p_b)
    {
        return new Vector3(p_a.x * p_b.x, p_a.y * p_b.y, p_a.z * p_b.z);
    }

    public static float Distance(Vector3 p_a, Vector3 p_b)
    {
        return (p_a - p_b).magnitude;
    }

    public static Vector3 Lerp(Vector3 p_a, Vector3 p_b, float p_t)
    {
        return LerpUnclamped(p_a, p_b, Mathf.Clamp01(p_t));
    }

    public static Vector3 LerpUnclamped(Vector3 p_a, Vector3 p_b, float p_t)
    {
        return new Vector3(p_a.x + (p_b.x - p_a.x) * p_t, p_a.y + (p_b.y - p_a.y) * p_t, p_a.z + (p_b.z - p_a.z) * p_t);
    }

    public static Vector3 ClampMagnitude(Vector3 p_vector, float p_maxLength)
    {
        float l_sqr = p_vector.sqrMagnitude;
        if (l_sqr > p_maxLength * p_maxLength)
        {
            return p_vector / (float)Math.Sqrt(l_sqr) * p_maxLength;
        }
        return p_vector;
    }

    public static Vector3 operator +(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z); }
    public static Vector3 operator -(Vector3 p_a, Vector3 p_b) { return new Vector3(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z); }
    public static Vector3 operator -(Vector3 p_a) { return new Vector3(-p_a.x, -p_a.y, -p_a.z); }
    public static Vector3 operator *(Vector3 p_a, float p_d) { return new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d); }
    public static Vector3 operator *(float p_d, Vector3 p_a) { return new Vector3(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d); }
    public static Vector3 operator /(Vector3 p_a, float p_d) { return new Vector3(p_a.x / p_d, p_a.y / p_d, p_a.z / p_d); }

    public static bool operator ==(Vector3 p_a, Vector3 p_b)
    {
        float l_dx = p_a.x - p_b.x;
        float l_dy = p_a.y - p_b.y;
        float l_dz = p_a.z - p_b.z;
        return l_dx * l_dx + l_dy * l_dy + l_dz * l_dz < kEpsilon * kEpsilon;
    }

    public static bool operator !=(Vector3 p_a, Vector3 p_b) { return !(p_a == p_b); }

    public bool Equals(Vector3 p_other) { return x.Equals(p_other.x) && y.Equals(p_other.y) && z.Equals(p_other.z); }
    public override bool Equals(object p_other) { return p_other is Vector3 && Equals((Vector3)p_other); }
    public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2); }

    public override string ToString() { return ToString("F2"); }

    public string ToString(string p_format)
    {
        return "(" + x.ToString(p_format, CultureInfo.InvariantCulture) + ", " + y.ToString(p_format, CultureInfo.InvariantCulture) + ", " + z.ToString(p_format, CultureInfo.InvariantCulture) + ")";
    }
}
