// Stand-in for Unity's GradientColorKey: a colour at a time (0 to 1) of a Gradient.
using System;

namespace UnityEngine;

[Serializable]
public struct GradientColorKey
{
    public Color color;
    public float time;

    public GradientColorKey(Color p_color, float p_time)
    {
        color = p_color;
        time = p_time;
    }
}
