// Stand-in for Unity Analytics: a custom event is reported with its values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;

namespace UnityEngine.Analytics;

public static class Analytics
{
    /// <summary>
    /// Only reports the event and returns void; Unity's CustomEvent sends it and returns an
    /// AnalyticsResult.
    /// </summary>
    public static void CustomEvent(string p_name, IDictionary<string, object> p_data)
    {
        StringBuilder line = new StringBuilder("analytics: " + p_name);
        if (p_data != null)
        {
            foreach (KeyValuePair<string, object> pair in p_data)
            {
                line.Append(' ').Append(pair.Key).Append('=').Append(Convert.ToString(pair.Value, CultureInfo.InvariantCulture));
            }
        }
        Engine.Report(line.ToString());
    }
}
