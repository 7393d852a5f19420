// Stand-in for Unity's Gradient: colour keys and alpha keys, blended linearly between neighbouring keys.
using System;

namespace UnityEngine;

/// <summary>
/// Evaluate lerps colour and alpha separately between the nearest keys around the time and holds
/// the end values outside them; Unity's Fixed mode is missing.
/// </summary>
[Serializable]
public class Gradient
{
    public GradientColorKey[] colorKeys;
    public GradientAlphaKey[] alphaKeys;

    // As in Unity, a new gradient is opaque white from end to end.
    public Gradient()
    {
        colorKeys = new GradientColorKey[] { new GradientColorKey(Color.white, 0f), new GradientColorKey(Color.white, 1f) };
        alphaKeys = new GradientAlphaKey[] { new GradientAlphaKey(1f, 0f), new GradientAlphaKey(1f, 1f) };
    }

    /// <summary>
    /// Keeps the given arrays, so later edits to them change this gradient; Unity copies the keys.
    /// </summary>
    public void SetKeys(GradientColorKey[] p_colorKeys, GradientAlphaKey[] p_alphaKeys)
    {
        colorKeys = p_colorKeys;
        alphaKeys = p_alphaKeys;
    }

    public Color Evaluate(float p_time)
    {
        Color l_color = EvaluateColor(p_time);
        l_color.a = EvaluateAlpha(p_time);
        return l_color;
    }

    private Color EvaluateColor(float p_time)
    {
        if (colorKeys == null || colorKeys.Length == 0) { return Color.white; }
        int l_lo = -1;
        int l_hi = -1;
        for (int i = 0; i < colorKeys.Length; i++)
        {
            float l_t = colorKeys[i].time;
            if (l_t <= p_time) { if (l_lo < 0 || l_t >= colorKeys[l_lo].time) { l_lo = i; } }
            else if (l_hi < 0 || l_t < colorKeys[l_hi].time) { l_hi = i; }
        }
        if (l_lo < 0) { return colorKeys[l_hi].color; }
        if (l_hi < 0) { return colorKeys[l_lo].color; }
        GradientColorKey l_k0 = colorKeys[l_lo];
        GradientColorKey l_k1 = colorKeys[l_hi];
        return Color.Lerp(l_k0.color, l_k1.color, (p_time - l_k0.time) / (l_k1.time - l_k0.time));
    }

    private float EvaluateAlpha(float p_time)
    {
        if (alphaKeys == null || alphaKeys.Length == 0) { return 1f; }
        int l_lo = -1;
        int l_hi = -1;
        for (int i = 0; i < alphaKeys.Length; i++)
        {
            float l_t = alphaKeys[i].time;
            if (l_t <= p_time) { if (l_lo < 0 || l_t >= alphaKeys[l_lo].time) { l_lo = i; } }
            else if (l_hi < 0 || l_t < alphaKeys[l_hi].time) { l_hi = i; }
        }
        if (l_lo < 0) { return alphaKeys[l_hi].alpha; }
        if (l_hi < 0) { return alphaKeys[l_lo].alpha; }
        GradientAlphaKey l_k0 = alphaKeys[l_lo];
        GradientAlphaKey l_k1 = alphaKeys[l_hi];
        return Mathf.Lerp(l_k0.alpha, l_k1.alpha, (p_time - l_k0.time) / (l_k1.time - l_k0.time));
    }
}
