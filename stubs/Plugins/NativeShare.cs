// Stand-in for the native share plug-in: reports the share sheet with its text and file.
using UnityEngine;

public static class NativeShare
{
    /// <summary>
    /// The sheet opens after p_delay real seconds, once the screenshot file is written.
    /// </summary>
    public static void Share(string p_text, string p_filePath, float p_delay)
    {
        Engine.After(p_delay, () => Engine.Report("share: \"" + p_text + "\" with " + p_filePath));
    }
}
