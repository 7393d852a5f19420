// Stand-in for Unity's Color: RGBA floats with Unity's operators, named colours and HSV conversion.
using System;
using System.Globalization;

namespace UnityEngine;

[Serializable]
public struct Color : IEquatable<Color>
{
    public float r;
    public float g;
    public float b;
    public float a;

    public Color(float p_r, float p_g, float p_b, float p_a)
    {
        r = p_r;
        g = p_g;
        b = p_b;
        a = p_a;
    }

    public Color(float p_r, float p_g, float p_b)
    {
        r = p_r;
        g = p_g;
        b = p_b;
        a = 1f;
    }

    public static Color white { get { return new Color(1f, 1f, 1f, 1f); } }
    public static Color black { get { return new Color(0f, 0f, 0f, 1f); } }
    public static Color clear { get { return new Color(0f, 0f, 0f, 0f); } }
    public static Color gray { get { return new Color(0.5f, 0.5f, 0.5f, 1f); } }

    public static Color Lerp(Color p_a, Color p_b, float p_t)
    {
        return LerpUnclamped(p_a, p_b, Mathf.Clamp01(p_t));
    }

    public static Color LerpUnclamped(Color p_a, Color p_b, float p_t)
    {
        return new Color(
            p_a.r + (p_b.r - p_a.r) * p_t,
            p_a.g + (p_b.g - p_a.g) * p_t,
            p_a.b + (p_b.b - p_a.b) * p_t,
            p_a.a + (p_b.a - p_a.a) * p_t);
    }

    // Hue, saturation and value, each in [0, 1].
    public static void RGBToHSV(Color p_rgb, out float p_h, out float p_s, out float p_v)
    {
        float l_max = Math.Max(p_rgb.r, Math.Max(p_rgb.g, p_rgb.b));
        float l_min = Math.Min(p_rgb.r, Math.Min(p_rgb.g, p_rgb.b));
        float l_delta = l_max - l_min;
        p_v = l_max;
        if (l_max == 0f)
        {
            p_s = 0f;
            p_h = 0f;
            return;
        }
        p_s = l_delta / l_max;
        if (l_delta == 0f)
        {
            p_h = 0f;
            return;
        }
        float l_h;
        if (p_rgb.b > p_rgb.g && p_rgb.b > p_rgb.r) { l_h = 4f + (p_rgb.r - p_rgb.g) / l_delta; }
        else if (p_rgb.g > p_rgb.r) { l_h = 2f + (p_rgb.b - p_rgb.r) / l_delta; }
        else { l_h = (p_rgb.g - p_rgb.b) / l_delta; }
        l_h /= 6f;
        if (l_h < 0f) { l_h += 1f; }
        p_h = l_h;
    }

    public static Color HSVToRGB(float p_h, float p_s, float p_v)
    {
        return HSVToRGB(p_h, p_s, p_v, true);
    }

    public static Color HSVToRGB(float p_h, float p_s, float p_v, bool p_hdr)
    {
        Color l_c = white;
        if (p_s == 0f)
        {
            l_c.r = l_c.g = l_c.b = p_v;
            return l_c;
        }
        if (p_v == 0f)
        {
            l_c.r = l_c.g = l_c.b = 0f;
            return l_c;
        }
        float l_h6 = p_h * 6f;
        int l_sector = (int)Math.Floor(l_h6);
        float l_f = l_h6 - l_sector;
        float l_p = p_v * (1f - p_s);
        float l_q = p_v * (1f - p_s * l_f);
        float l_t = p_v * (1f - p_s * (1f - l_f));
        switch (((l_sector % 6) + 6) % 6)
        {
            case 0: l_c.r = p_v; l_c.g = l_t; l_c.b = l_p; break;
            case 1: l_c.r = l_q; l_c.g = p_v; l_c.b = l_p; break;
            case 2: l_c.r = l_p; l_c.g = p_v; l_c.b = l_t; break;
            case 3: l_c.r = l_p; l_c.g = l_q; l_c.b = p_v; break;
            case 4: l_c.r = l_t; l_c.g = l_p; l_c.b = p_v; break;
            default: l_c.r = p_v; l_c.g = l_p; l_c.b = l_q; break;
        }
        if (!p_hdr)
        {
            l_c.r = Mathf.Clamp01(l_c.r);
            l_c.g = Mathf.Clamp01(l_c.g);
            l_c.b = Mathf.Clamp01(l_c.b);
        }
        return l_c;
    }

    public static Color operator +(Color p_a, Color p_b) { return new Color(p_a.r + p_b.r, p_a.g + p_b.g, p_a.b + p_b.b, p_a.a + p_b.a); }
    public static Color operator -(Color p_a, Color p_b) { return new Color(p_a.r - p_b.r, p_a.g - p_b.g, p_a.b - p_b.b, p_a.a - p_b.a); }
    public static Color operator *(Color p_a, Color p_b) { return new Color(p_a.r * p_b.r, p_a.g * p_b.g, p_a.b * p_b.b, p_a.a * p_b.a); }
    public static Color operator *(Color p_a, float p_f) { return new Color(p_a.r * p_f, p_a.g * p_f, p_a.b * p_f, p_a.a * p_f); }
    public static Color operator *(float p_f, Color p_a) { return new Color(p_a.r * p_f, p_a.g * p_f, p_a.b * p_f, p_a.a * p_f); }
    public static Color operator /(Color p_a, float p_f) { return new Color(p_a.r / p_f, p_a.g / p_f, p_a.b / p_f, p_a.a / p_f); }

    /// <summary>
    /// This stub tests exact float equality; Unity's Color == treats colours as equal when they are
    /// only approximately the same.
    /// </summary>
    public static bool operator ==(Color p_a, Color p_b) { return p_a.Equals(p_b); }
    public static bool operator !=(Color p_a, Color p_b) { return !(p_a == p_b); }

    public bool Equals(Color p_other) { return r.Equals(p_other.r) && g.Equals(p_other.g) && b.Equals(p_other.b) && a.Equals(p_other.a); }
    public override bool Equals(object p_other) { return p_other is Color && Equals((Color)p_other); }
    public override int GetHashCode() { return System.HashCode.Combine(r, g, b, a); }

    public override string ToString()
    {
        CultureInfo l_c = CultureInfo.InvariantCulture;
        return "RGBA(" + r.ToString("F3", l_c) + ", " + g.ToString("F3", l_c) + ", " + b.ToString("F3", l_c) + ", " + a.ToString("F3", l_c) + ")";
    }
}
