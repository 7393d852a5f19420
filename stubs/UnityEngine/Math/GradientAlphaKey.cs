// Stand-in for Unity's GradientAlphaKey: an alpha at a time (0 to 1) of a Gradient.
using System;

namespace UnityEngine;

[Serializable]
public struct GradientAlphaKey
{
    public float alpha;
    public float time;

    public GradientAlphaKey(float p_alpha, float p_time)
    {
        alpha = p_alpha;
        time = p_time;
    }
}
