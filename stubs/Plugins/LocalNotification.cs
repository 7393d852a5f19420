// Stand-in for the mobile notifications sample's LocalNotification: reports notifications scheduled and cancelled.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace NotificationSamples;

public static class LocalNotification
{
    // Scheduled notifications by id, with the time they are due.
    private static Dictionary<int, DateTime> _scheduled = new Dictionary<int, DateTime>();

    public static void SendNotification(int p_id, TimeSpan p_delay, string p_title, string p_message)
    {
        _scheduled[p_id] = DateTime.Now + p_delay;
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
