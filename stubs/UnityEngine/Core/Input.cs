// Stand-in for Unity's Input: the host queues touches and key presses, each read during one frame.
using System.Collections.Generic;

namespace UnityEngine;

public static class Input
{
    static readonly Queue<KeyValuePair<bool, KeyCode>> s_queue = new Queue<KeyValuePair<bool, KeyCode>>();
    static bool s_touchDown;
    static bool s_touchUp;
    static bool s_touching;
    static KeyCode? s_keyDown;
    static KeyCode? s_keyUp;
    static KeyCode? s_keyHeld;
    static bool s_busy;

    /// <summary>Queues one touch (pressed one frame, released the next).</summary>
    public static void QueueTap()
    {
        s_queue.Enqueue(new KeyValuePair<bool, KeyCode>(true, KeyCode.None));
    }

    /// <summary>Queues one key press (down one frame, up the next).</summary>
    public static void QueueKey(KeyCode p_key)
    {
        s_queue.Enqueue(new KeyValuePair<bool, KeyCode>(false, p_key));
    }

    /// <summary>True while queued input has not been read yet.</summary>
    public static bool Pending
    {
        get { return s_queue.Count > 0 || s_busy; }
    }

    internal static void BeginFrame()
    {
        s_touchDown = false;
        s_touchUp = false;
        s_keyDown = null;
        s_keyUp = null;
        if (s_touching)
        {
            s_touching = false;
            s_touchUp = true;
            s_busy = false;
        }
        else if (s_keyHeld.HasValue)
        {
            s_keyUp = s_keyHeld;
            s_keyHeld = null;
            s_busy = false;
        }
        else if (s_queue.Count > 0)
        {
            var next = s_queue.Dequeue();
            s_busy = true;
            if (next.Key)
            {
                s_touchDown = true;
                s_touching = true;
            }
            else
            {
                s_keyDown = next.Value;
                s_keyHeld = next.Value;
            }
        }
    }

    internal static void Reset()
    {
        s_queue.Clear();
        s_touchDown = s_touchUp = s_touching = s_busy = false;
        s_keyDown = s_keyUp = s_keyHeld = null;
    }

    public static bool GetMouseButtonDown(int p_button)
    {
        // Only button 0 can read true here, and only from a queued tap; Unity reports the real
        // buttons 0, 1 and 2.
        return p_button == 0 && s_touchDown;
    }

    public static bool GetKeyUp(KeyCode p_key)
    {
        return s_keyUp == p_key;
    }

}

public enum KeyCode
{
    None = 0,
    Backspace = 8,
    Tab = 9,
    Return = 13,
    Escape = 27,
    Space = 32,
    A = 97, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
    UpArrow = 273,
    DownArrow = 274,
    RightArrow = 275,
    LeftArrow = 276,
    Mouse0 = 323
}

public static class Screen
{
    /// <summary>
    /// Fixed, settable fields in this stub; in Unity, width and height are read-only properties
    /// taken from the display.
    /// </summary>
    public static int width = 1080;
    public static int height = 1920;
    public static int sleepTimeout = SleepTimeout.SystemSetting;
}
