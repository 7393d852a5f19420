// Stand-in for Unity's Color32: RGBA bytes, converting to and from Color.
using System;

namespace UnityEngine;

[Serializable]
public struct Color32
{
    public byte r;
    public byte g;
    public byte b;
    public byte a;

    public Color32(byte p_r, byte p_g, byte p_b, byte p_a)
    {
        r = p_r;
        g = p_g;
        b = p_b;
        a = p_a;
    }

    public static implicit operator Color32(Color p_c)
    {
        return new Color32(ToByte(p_c.r), ToByte(p_c.g), ToByte(p_c.b), ToByte(p_c.a));
    }

    public static implicit operator Color(Color32 p_c)
    {
        return new Color(p_c.r / 255f, p_c.g / 255f, p_c.b / 255f, p_c.a / 255f);
    }

    private static byte ToByte(float p_f)
    {
        return (byte)Math.Round(Mathf.Clamp01(p_f) * 255f);
    }

    public static Color32 Lerp(Color32 p_a, Color32 p_b, float p_t)
    {
        p_t = Mathf.Clamp01(p_t);
        return new Color32(
            (byte)(p_a.r + (p_b.r - p_a.r) * p_t),
            (byte)(p_a.g + (p_b.g - p_a.g) * p_t),
            (byte)(p_a.b + (p_b.b - p_a.b) * p_t),
            (byte)(p_a.a + (p_b.a - p_a.a) * p_t));
    }

    public override string ToString()
    {
        return "RGBA(" + r + ", " + g + ", " + b + ", " + a + ")";
    }
}
