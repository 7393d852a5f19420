// Stand-in for Unity's Mathf: float math helpers with Unity's semantics (Sign(0) is 1, clamped Lerp).
using System;

namespace UnityEngine;

/// <summary>
/// Float and int helpers on System.Math with Unity's results: Lerp clamps t to [0, 1], and Repeat
/// wraps, so Repeat(-0.5, 2) gives 1.5.
/// </summary>
public static class Mathf
{
    public const float PI = (float)Math.PI;
    public const float Infinity = float.PositiveInfinity;
    public const float Deg2Rad = PI * 2f / 360f;

    public static float Abs(float p_f) { return Math.Abs(p_f); }

    public static float Sign(float p_f) { return p_f >= 0f ? 1f : -1f; }

    public static float Min(float p_a, float p_b) { return p_a < p_b ? p_a : p_b; }
    public static int Min(int p_a, int p_b) { return p_a < p_b ? p_a : p_b; }
    public static float Max(float p_a, float p_b) { return p_a > p_b ? p_a : p_b; }

    public static float Clamp(float p_value, float p_min, float p_max)
    {
        if (p_value < p_min) { return p_min; }
        if (p_value > p_max) { return p_max; }
        return p_value;
    }

    public static int Clamp(int p_value, int p_min, int p_max)
    {
        if (p_value < p_min) { return p_min; }
        if (p_value > p_max) { return p_max; }
        return p_value;
    }

    public static float Clamp01(float p_value)
    {
        if (p_value < 0f) { return 0f; }
        if (p_value > 1f) { return 1f; }
        return p_value;
    }

    public static float Lerp(float p_a, float p_b, float p_t) { return p_a + (p_b - p_a) * Clamp01(p_t); }

    public static float Repeat(float p_t, float p_length)
    {
        return Clamp(p_t - (float)Math.Floor(p_t / p_length) * p_length, 0f, p_length);
    }
}
