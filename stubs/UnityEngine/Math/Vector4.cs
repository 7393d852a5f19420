// Stand-in for Unity's Vector4: a plain 4D vector (also what a Color converts to).
using System;
using System.Globalization;

namespace UnityEngine;

[Serializable]
public struct Vector4 : IEquatable<Vector4>
{
    public const float kEpsilon = 0.00001f;

    public float x;
    public float y;
    public float z;
    public float w;

    public Vector4(float p_x, float p_y, float p_z, float p_w)
    {
        x = p_x;
        y = p_y;
        z = p_z;
        w = p_w;
    }

    public Vector4(float p_x, float p_y, float p_z)
    {
        x = p_x;
        y = p_y;
        z = p_z;
        w = 0f;
    }

    public static Vector4 zero { get { return new Vector4(0f, 0f, 0f, 0f); } }
    public static Vector4 one { get { return new Vector4(1f, 1f, 1f, 1f); } }

    public float sqrMagnitude { get { return Dot(this, this); } }
    public float magnitude { get { return (float)Math.Sqrt(Dot(this, this)); } }

    public Vector4 normalized
    {
        get
        {
            float l_mag = magnitude;
            return l_mag > kEpsilon ? this / l_mag : zero;
        }
    }

    public static float Dot(Vector4 p_a, Vector4 p_b)
    {
        return p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z + p_a.w * p_b.w;
    }

    public static Vector4 Lerp(Vector4 p_a, Vector4 p_b, float p_t)
    {
        p_t = Mathf.Clamp01(p_t);
        return p_a + (p_b - p_a) * p_t;
    }

    public static Vector4 operator +(Vector4 p_a, Vector4 p_b) { return new Vector4(p_a.x + p_b.x, p_a.y + p_b.y, p_a.z + p_b.z, p_a.w + p_b.w); }
    public static Vector4 operator -(Vector4 p_a, Vector4 p_b) { return new Vector4(p_a.x - p_b.x, p_a.y - p_b.y, p_a.z - p_b.z, p_a.w - p_b.w); }
    public static Vector4 operator -(Vector4 p_a) { return new Vector4(-p_a.x, -p_a.y, -p_a.z, -p_a.w); }
    public static Vector4 operator *(Vector4 p_a, float p_d) { return new Vector4(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d, p_a.w * p_d); }
    public static Vector4 operator *(float p_d, Vector4 p_a) { return new Vector4(p_a.x * p_d, p_a.y * p_d, p_a.z * p_d, p_a.w * p_d); }
    public static Vector4 operator /(Vector4 p_a, float p_d) { return new Vector4(p_a.x / p_d, p_a.y / p_d, p_a.z / p_d, p_a.w / p_d); }

    public static bool operator ==(Vector4 p_a, Vector4 p_b) { return (p_a - p_b).sqrMagnitude < kEpsilon * kEpsilon; }
    public static bool operator !=(Vector4 p_a, Vector4 p_b) { return !(p_a == p_b); }

    public static implicit operator Vector4(Vector3 p_v) { return new Vector4(p_v.x, p_v.y, p_v.z, 0f); }
    public static implicit operator Vector3(Vector4 p_v) { return new Vector3(p_v.x, p_v.y, p_v.z); }
    public static implicit operator Vector4(Vector2 p_v) { return new Vector4(p_v.x, p_v.y, 0f, 0f); }
    public static implicit operator Vector2(Vector4 p_v) { return new Vector2(p_v.x, p_v.y); }

    public bool Equals(Vector4 p_other) { return x.Equals(p_other.x) && y.Equals(p_other.y) && z.Equals(p_other.z) && w.Equals(p_other.w); }
    public override bool Equals(object p_other) { return p_other is Vector4 && Equals((Vector4)p_other); }
    public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

    public override string ToString()
    {
        CultureInfo l_c = CultureInfo.InvariantCulture;
        return "(" + x.ToString("F2", l_c) + ", " + y.ToString("F2", l_c) + ", " + z.ToString("F2", l_c) + ", " + w.ToString("F2", l_c) + ")";
    }
}
