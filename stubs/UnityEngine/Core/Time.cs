// Stand-in for Unity's Time: frames of 1/60 s, game time scaled by timeScale, real time not.
namespace UnityEngine;

public static class Time
{
    static double s_time;
    static double s_realtime;

    public static float timeScale = 1f;
    public static float deltaTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    /// <summary>
    /// This stub returns the current frame's deltaTime unchanged, whereas Unity smooths it over
    /// several frames.
    /// </summary>
    public static float smoothDeltaTime { get { return deltaTime; } }
    public static float time { get { return (float)s_time; } }
    public static float realtimeSinceStartup { get { return (float)s_realtime; } }
    public static int frameCount { get; private set; }

    internal static void Advance(float p_seconds)
    {
        unscaledDeltaTime = p_seconds;
        deltaTime = p_seconds * timeScale;
        s_time += (double)p_seconds * timeScale;
        s_realtime += p_seconds;
        frameCount++;
    }

    internal static void Reset()
    {
        timeScale = 1f;
        deltaTime = 0f;
        unscaledDeltaTime = 0f;
        s_time = 0d;
        s_realtime = 0d;
        frameCount = 0;
    }
}
