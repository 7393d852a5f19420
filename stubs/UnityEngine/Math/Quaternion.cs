// Stand-in for Unity's Quaternion: rotations, with Unity's Euler order (z, then x, then y) in degrees.
using System;
using System.Globalization;

namespace UnityEngine;

/// <summary>
/// Quaternion maths in Unity's conventions. AngleAxis builds (axis·sin(θ/2), cos(θ/2)). Euler
/// multiplies the y, x and z rotations in that order, so z is applied first; Euler(0, 90, 0) gives
/// (0, 0.7071, 0, 0.7071). The product a * b applies b before a. == compares by dot product, so it
/// tolerates rounding, while Equals needs exact fields.
/// </summary>
[Serializable]
public struct Quaternion : IEquatable<Quaternion>
{
    public const float kEpsilon = 0.000001f;

    public float x;
    public float y;
    public float z;
    public float w;

    public Quaternion(float p_x, float p_y, float p_z, float p_w)
    {
        x = p_x;
        y = p_y;
        z = p_z;
        w = p_w;
    }

    public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

    public static Quaternion AngleAxis(float p_angle, Vector3 p_axis)
    {
        Vector3 l_axis = p_axis.normalized;
        float l_half = p_angle * Mathf.Deg2Rad * 0.5f;
        float l_sin = (float)Math.Sin(l_half);
        return new Quaternion(l_axis.x * l_sin, l_axis.y * l_sin, l_axis.z * l_sin, (float)Math.Cos(l_half));
    }

    public static Quaternion Euler(float p_x, float p_y, float p_z)
    {
        return AngleAxis(p_y, Vector3.up) * AngleAxis(p_x, Vector3.right) * AngleAxis(p_z, Vector3.forward);
    }

    public static Quaternion Inverse(Quaternion p_rotation)
    {
        return new Quaternion(-p_rotation.x, -p_rotation.y, -p_rotation.z, p_rotation.w);
    }

    public static float Dot(Quaternion p_a, Quaternion p_b)
    {
        return p_a.x * p_b.x + p_a.y * p_b.y + p_a.z * p_b.z + p_a.w * p_b.w;
    }

    public static Quaternion operator *(Quaternion p_a, Quaternion p_b)
    {
        return new Quaternion(
            p_a.w * p_b.x + p_a.x * p_b.w + p_a.y * p_b.z - p_a.z * p_b.y,
            p_a.w * p_b.y + p_a.y * p_b.w + p_a.z * p_b.x - p_a.x * p_b.z,
            p_a.w * p_b.z + p_a.z * p_b.w + p_a.x * p_b.y - p_a.y * p_b.x,
            p_a.w * p_b.w - p_a.x * p_b.x - p_a.y * p_b.y - p_a.z * p_b.z);
    }

    public static Vector3 operator *(Quaternion p_rotation, Vector3 p_point)
    {
        float l_x = p_rotation.x * 2f;
        float l_y = p_rotation.y * 2f;
        float l_z = p_rotation.z * 2f;
        float l_xx = p_rotation.x * l_x;
        float l_yy = p_rotation.y * l_y;
        float l_zz = p_rotation.z * l_z;
        float l_xy = p_rotation.x * l_y;
        float l_xz = p_rotation.x * l_z;
        float l_yz = p_rotation.y * l_z;
        float l_wx = p_rotation.w * l_x;
        float l_wy = p_rotation.w * l_y;
        float l_wz = p_rotation.w * l_z;

        return new Vector3(
            (1f - (l_yy + l_zz)) * p_point.x + (l_xy - l_wz) * p_point.y + (l_xz + l_wy) * p_point.z,
            (l_xy + l_wz) * p_point.x + (1f - (l_xx + l_zz)) * p_point.y + (l_yz - l_wx) * p_point.z,
            (l_xz - l_wy) * p_point.x + (l_yz + l_wx) * p_point.y + (1f - (l_xx + l_yy)) * p_point.z);
    }

    public static bool operator ==(Quaternion p_a, Quaternion p_b) { return Dot(p_a, p_b) > 1f - kEpsilon; }
    public static bool operator !=(Quaternion p_a, Quaternion p_b) { return !(p_a == p_b); }

    public bool Equals(Quaternion p_other) { return x.Equals(p_other.x) && y.Equals(p_other.y) && z.Equals(p_other.z) && w.Equals(p_other.w); }
    public override bool Equals(object p_other) { return p_other is Quaternion && Equals((Quaternion)p_other); }
    public override int GetHashCode() { return x.GetHashCode() ^ (y.GetHashCode() << 2) ^ (z.GetHashCode() >> 2) ^ (w.GetHashCode() >> 1); }

    public override string ToString()
    {
        CultureInfo l_c = CultureInfo.InvariantCulture;
        return "(" + x.ToString("F5", l_c) + ", " + y.ToString("F5", l_c) + ", " + z.ToString("F5", l_c) + ", " + w.ToString("F5", l_c) + ")";
    }
}
