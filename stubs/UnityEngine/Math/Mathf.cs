// Stand-in for Unity's Mathf: float math helpers with Unity's semantics (Sign(0) is 1, Round to even, clamped Lerp).
using System;

namespace UnityEngine;

public static class Mathf
{
    public const float PI = (float)Math.PI;
    public const float Infinity = float.PositiveInfinity;
    public const float NegativeInfinity = float.NegativeInfinity;
    public const float Deg2Rad = PI * 2f / 360f;
    public const float Rad2Deg = 1f / Deg2Rad;
    public static readonly float Epsilon = float.Epsilon;

    public static float Sin(float p_f) { return (float)Math.Sin(p_f); }
    public static float Cos(float p_f) { return (float)Math.Cos(p_f); }
    public static float Tan(float p_f) { return (float)Math.Tan(p_f); }
    public static float Asin(float p_f) { return (float)Math.Asin(p_f); }
    public static float Acos(float p_f) { return (float)Math.Acos(p_f); }
    public static float Atan(float p_f) { return (float)Math.Atan(p_f); }
    public static float Atan2(float p_y, float p_x) { return (float)Math.Atan2(p_y, p_x); }
    public static float Sqrt(float p_f) { return (float)Math.Sqrt(p_f); }
    public static float Pow(float p_f, float p_p) { return (float)Math.Pow(p_f, p_p); }
    public static float Exp(float p_power) { return (float)Math.Exp(p_power); }
    public static float Log(float p_f) { return (float)Math.Log(p_f); }
    public static float Log(float p_f, float p_p) { return (float)Math.Log(p_f, p_p); }
    public static float Log10(float p_f) { return (float)Math.Log10(p_f); }

    public static float Abs(float p_f) { return Math.Abs(p_f); }
    public static int Abs(int p_value) { return Math.Abs(p_value); }

    public static float Sign(float p_f) { return p_f >= 0f ? 1f : -1f; }

    public static float Floor(float p_f) { return (float)Math.Floor(p_f); }
    public static float Round(float p_f) { return (float)Math.Round(p_f); }

    public static float Min(float p_a, float p_b) { return p_a < p_b ? p_a : p_b; }
    public static int Min(int p_a, int p_b) { return p_a < p_b ? p_a : p_b; }
    public static float Max(float p_a, float p_b) { return p_a > p_b ? p_a : p_b; }
    public static int Max(int p_a, int p_b) { return p_a > p_b ? p_a : p_b; }

    public static float Min(params float[] p_values)
    {
        if (p_values.Length == 0) { return 0f; }
        float l_m = p_values[0];
        for (int i = 1; i < p_values.Length; i++) { if (p_values[i] < l_m) { l_m = p_values[i]; } }
        return l_m;
    }

    public static int Min(params int[] p_values)
    {
        if (p_values.Length == 0) { return 0; }
        int l_m = p_values[0];
        for (int i = 1; i < p_values.Length; i++) { if (p_values[i] < l_m) { l_m = p_values[i]; } }
        return l_m;
    }

    public static float Max(params float[] p_values)
    {
        if (p_values.Length == 0) { return 0f; }
        float l_m = p_values[0];
        for (int i = 1; i < p_values.Length; i++) { if (p_values[i] > l_m) { l_m = p_values[i]; } }
        return l_m;
    }

    public static int Max(params int[] p_values)
    {
        if (p_values.Length == 0) { return 0; }
        int l_m = p_values[0];
        for (int i = 1; i < p_values.Length; i++) { if (p_values[i] > l_m) { l_m = p_values[i]; } }
        return l_m;
    }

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
    public static float LerpUnclamped(float p_a, float p_b, float p_t) { return p_a + (p_b - p_a) * p_t; }

    public static float MoveTowards(float p_current, float p_target, float p_maxDelta)
    {
        if (Math.Abs(p_target - p_current) <= p_maxDelta) { return p_target; }
        return p_current + Sign(p_target - p_current) * p_maxDelta;
    }

    public static float Repeat(float p_t, float p_length)
    {
        return Clamp(p_t - (float)Math.Floor(p_t / p_length) * p_length, 0f, p_length);
    }

    public static float SmoothDamp(float p_current, float p_target, ref float p_currentVelocity, float p_smoothTime)
    {
        return SmoothDamp(p_current, p_target, ref p_currentVelocity, p_smoothTime, Infinity, Time.deltaTime);
    }

    public static float SmoothDamp(float p_current, float p_target, ref float p_currentVelocity, float p_smoothTime, float p_maxSpeed)
    {
        return SmoothDamp(p_current, p_target, ref p_currentVelocity, p_smoothTime, p_maxSpeed, Time.deltaTime);
    }

    // Critically damped spring, as in Unity (Game Programming Gems 4, ch. 1.10).
    public static float SmoothDamp(float p_current, float p_target, ref float p_currentVelocity, float p_smoothTime, float p_maxSpeed, float p_deltaTime)
    {
        p_smoothTime = Max(0.0001f, p_smoothTime);
        float l_omega = 2f / p_smoothTime;
        float l_x = l_omega * p_deltaTime;
        float l_exp = 1f / (1f + l_x + 0.48f * l_x * l_x + 0.235f * l_x * l_x * l_x);
        float l_change = p_current - p_target;
        float l_originalTo = p_target;

        float l_maxChange = p_maxSpeed * p_smoothTime;
        l_change = Clamp(l_change, -l_maxChange, l_maxChange);
        p_target = p_current - l_change;

        float l_temp = (p_currentVelocity + l_omega * l_change) * p_deltaTime;
        p_currentVelocity = (p_currentVelocity - l_omega * l_temp) * l_exp;
        float l_output = p_target + (l_change + l_temp) * l_exp;

        // No overshoot past the original target.
        if (l_originalTo - p_current > 0f == l_output > l_originalTo)
        {
            l_output = l_originalTo;
            p_currentVelocity = (l_output - l_originalTo) / p_deltaTime;
        }
        return l_output;
    }
}
