// Stand-in for Unity's Time: frames of 1/60 s, game time scaled by timeScale, real time not.
namespace UnityEngine;

public static class Time
{
    public static float timeScale = 1f;
    public static float deltaTime { get; private set; }
    public static float unscaledDeltaTime { get; private set; }
    public static float smoothDeltaTime { get { return deltaTime; } }
    public static float time { get; private set; }
    public static float unscaledTime { get; private set; }
    public static float realtimeSinceStartup { get; private set; }
    public static int frameCount { get; private set; }

    static float _levelLoadTime;

    internal static void Advance(float p_seconds)
    {
        unscaledDeltaTime = p_seconds;
        deltaTime = p_seconds * timeScale;
        time += deltaTime;
        unscaledTime += p_seconds;
        realtimeSinceStartup += p_seconds;
        frameCount++;
    }

    internal static void SceneLoaded()
    {
        _levelLoadTime = time;
    }

    internal static void Reset()
    {
        timeScale = 1f;
        deltaTime = 0f;
        unscaledDeltaTime = 0f;
        time = 0f;
        unscaledTime = 0f;
        realtimeSinceStartup = 0f;
        frameCount = 0;
        _levelLoadTime = 0f;
    }
}
