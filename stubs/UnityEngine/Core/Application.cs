// Stand-in for Unity's Application and Debug: the save folder, the platform (desktop), quitting, URLs and the log.
using System;
using System.IO;

namespace UnityEngine;

public static class Application
{
    public static int targetFrameRate = -1;

    public static string persistentDataPath
    {
        get
        {
            string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
            if (string.IsNullOrEmpty(path))
            {
                path = Path.Combine(Directory.GetCurrentDirectory(), "save");
            }
            Directory.CreateDirectory(path);
            return path;
        }
    }

    public static RuntimePlatform platform
    {
        // Always LinuxPlayer in this stub, where Unity reports the platform actually running.
        get { return RuntimePlatform.LinuxPlayer; }
    }

    public static SystemLanguage systemLanguage
    {
        // Always English here, where Unity gives the device's language.
        get { return SystemLanguage.English; }
    }

    public static void Quit()
    {
        Engine.Report("application: quit");
        Engine.QuitRequested = true;
    }

    public static void OpenURL(string p_url)
    {
        // Only reports the URL, where Unity opens it in the system browser.
        Engine.Report("url: " + p_url);
    }
}

public enum RuntimePlatform
{
    OSXEditor = 0,
    OSXPlayer = 1,
    WindowsPlayer = 2,
    WindowsEditor = 7,
    IPhonePlayer = 8,
    Android = 11,
    LinuxPlayer = 13,
    LinuxEditor = 16
}

public enum SystemLanguage
{
    Afrikaans, Arabic, Basque, Belarusian, Bulgarian, Catalan, Chinese, Czech, Danish, Dutch, English, Estonian,
    Faroese, Finnish, French, German, Greek, Hebrew, Hungarian, Icelandic, Indonesian, Italian, Japanese, Korean,
    Latvian, Lithuanian, Norwegian, Polish, Portuguese, Romanian, Russian, SerboCroatian, Slovak, Slovenian,
    Spanish, Swedish, Thai, Turkish, Ukrainian, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown
}

public static class Debug
{
    public static void Log(object p_message)
    {
        Engine.Out.WriteLine(p_message);
    }

    public static void Log(object p_message, Object p_context)
    {
        Log(p_message);
    }

    public static void LogWarning(object p_message)
    {
        Log("Warning: " + p_message);
    }

    public static void LogWarning(object p_message, Object p_context)
    {
        LogWarning(p_message);
    }

    public static void LogError(object p_message)
    {
        Log("Error: " + p_message);
    }

    public static void LogError(object p_message, Object p_context)
    {
        LogError(p_message);
    }

    public static void LogException(Exception p_exception)
    {
        Engine.LogException(p_exception);
    }
}
