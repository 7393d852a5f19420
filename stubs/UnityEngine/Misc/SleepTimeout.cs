// Stand-in for Unity's SleepTimeout: the constants of Screen.sleepTimeout.
using System;

namespace UnityEngine;

public sealed class SleepTimeout
{
    public const int NeverSleep = -1;
    public const int SystemSetting = -2;
}
