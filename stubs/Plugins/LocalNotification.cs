// Stand-in for the mobile notifications sample's LocalNotification: reports notifications scheduled and cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NotificationSamples;

public static class LocalNotification
{
    // The ids of the scheduled notifications.
    private static HashSet<int> _scheduled = new HashSet<int>();

    public static void SendNotification(int p_id, TimeSpan p_delay, string p_title, string p_message)
    {
        _scheduled.Add(p_id);
        Engine.Report("notification: #" + p_id + " scheduled in " + (int)p_delay.TotalSeconds + " s: \"" + p_title + "\" \"" + p_message + "\"");
    }

    public static void CancelNotification(int p_id)
    {
        if (_scheduled.Remove(p_id))
        {
            Engine.Report("notification: #" + p_id + " cancelled");
        }
    }
}
