using System;
using System.Globalization;

namespace Bloop
{
    public static class Utils
    {
        /// <summary>
        /// Seconds added to the clock: the host's `background S` moves it on by the time the app was away.
        /// </summary>
        public static int ClockOffset;

        /// <summary>
        /// Unix time in seconds.
        /// </summary>
        public static int Timestamp()
        {
            return (int)DateTimeOffset.UtcNow.ToUnixTimeSeconds() + ClockOffset;
        }

        /// <summary>
        /// Groups thousands: 12345 gives "12,345".
        /// </summary>
        public static string FormatNumber(int p_number)
        {
            return p_number.ToString("N0", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Seconds as hh:mm:ss; a negative time shows as 00:00:00.
        /// </summary>
        public static string FormatTime(int p_seconds)
        {
            int seconds = Math.Max(0, p_seconds);
            return string.Format("{0:00}:{1:00}:{2:00}", seconds / 3600, (seconds / 60) % 60, seconds % 60);
        }

        /// <summary>
        /// The remainder, always in [0, p_mod): ModPositive(-1, 365) gives 364.
        /// </summary>
        public static int ModPositive(int p_value, int p_mod)
        {
            return ((p_value % p_mod) + p_mod) % p_mod;
        }
    }
}
