using System;

namespace ObleNex.CrossCuttingConcerns.Utilities
{
    internal static class TimeUtilities
    {
        /// <summary>
        /// Now, in seconds since the Unix epoch.
        /// </summary>
        internal static long GetTimeStamp()
        {
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds();
        }
    }
}
