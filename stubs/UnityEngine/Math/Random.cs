// Stand-in for Unity's Random: every draw comes from one System.Random, seeded by InitState (the host's --seed).
using System;

namespace UnityEngine;

public static class Random
{
    private static System.Random _random = new System.Random();

    public static void InitState(int p_seed)
    {
        _random = new System.Random(p_seed);
    }

    // In [0, 1].
    public static float value { get { return (float)_random.NextDouble(); } }

    // Float: between min and max, both ends included (as in Unity, up to rounding).
    public static float Range(float p_min, float p_max)
    {
        return p_min + (p_max - p_min) * (float)_random.NextDouble();
    }

    // Int: min included, max excluded; min when max is not above min.
    public static int Range(int p_min, int p_max)
    {
        if (p_max <= p_min) { return p_min; }
        return _random.Next(p_min, p_max);
    }

}
