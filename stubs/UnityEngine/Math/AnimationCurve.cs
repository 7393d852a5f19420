// Stand-in for Unity's AnimationCurve: keys evaluated by cubic Hermite interpolation, clamped outside the key range.
using System;

namespace UnityEngine;

[Serializable]
public class AnimationCurve
{
    /// <summary>
    /// Here keys is the curve's own array, so writing into it changes the curve; Unity's keys
    /// getter returns a copy.
    /// </summary>
    public Keyframe[] keys;

    public AnimationCurve()
    {
        keys = new Keyframe[0];
    }

    public AnimationCurve(params Keyframe[] p_keys)
    {
        keys = p_keys ?? new Keyframe[0];
    }

    public int length { get { return keys == null ? 0 : keys.Length; } }

    public Keyframe this[int p_index] { get { return keys[p_index]; } }

    public float Evaluate(float p_time)
    {
        if (keys == null || keys.Length == 0) { return 0f; }

        // The keys on each side of the time: the last at or before it, the first after it.
        int l_lo = -1;
        int l_hi = -1;
        for (int i = 0; i < keys.Length; i++)
        {
            float l_t = keys[i].time;
            if (l_t <= p_time) { if (l_lo < 0 || l_t >= keys[l_lo].time) { l_lo = i; } }
            else if (l_hi < 0 || l_t < keys[l_hi].time) { l_hi = i; }
        }
        // Before the first key or after the last, this stub always holds the end key's value;
        // Unity applies preWrapMode and postWrapMode there.
        if (l_lo < 0) { return keys[l_hi].value; }
        if (l_hi < 0) { return keys[l_lo].value; }

        Keyframe l_k0 = keys[l_lo];
        Keyframe l_k1 = keys[l_hi];
        // An infinite tangent is a step: the value holds until the next key.
        if (float.IsInfinity(l_k0.outTangent) || float.IsInfinity(l_k1.inTangent)) { return l_k0.value; }

        float l_dt = l_k1.time - l_k0.time;
        float l_s = (p_time - l_k0.time) / l_dt;
        float l_s2 = l_s * l_s;
        float l_s3 = l_s2 * l_s;
        float l_m0 = l_k0.outTangent * l_dt;
        float l_m1 = l_k1.inTangent * l_dt;
        return (2f * l_s3 - 3f * l_s2 + 1f) * l_k0.value
            + (l_s3 - 2f * l_s2 + l_s) * l_m0
            + (-2f * l_s3 + 3f * l_s2) * l_k1.value
            + (l_s3 - l_s2) * l_m1;
    }

    public static AnimationCurve Linear(float p_timeStart, float p_valueStart, float p_timeEnd, float p_valueEnd)
    {
        if (p_timeStart == p_timeEnd) { return new AnimationCurve(new Keyframe(p_timeStart, p_valueStart)); }
        float l_tangent = (p_valueEnd - p_valueStart) / (p_timeEnd - p_timeStart);
        return new AnimationCurve(new Keyframe(p_timeStart, p_valueStart, 0f, l_tangent), new Keyframe(p_timeEnd, p_valueEnd, l_tangent, 0f));
    }

    public static AnimationCurve EaseInOut(float p_timeStart, float p_valueStart, float p_timeEnd, float p_valueEnd)
    {
        if (p_timeStart == p_timeEnd) { return new AnimationCurve(new Keyframe(p_timeStart, p_valueStart)); }
        return new AnimationCurve(new Keyframe(p_timeStart, p_valueStart, 0f, 0f), new Keyframe(p_timeEnd, p_valueEnd, 0f, 0f));
    }
}
