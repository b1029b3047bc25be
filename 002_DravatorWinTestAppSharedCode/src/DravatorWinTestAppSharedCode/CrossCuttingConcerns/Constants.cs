/*
 * Collects fixed values used elsewhere: the dialog title and not-implemented message used by
 * Instrumentation, connection-type labels, a default app ID and a log size limit.
 */
namespace DravatorWinTestAppSharedCode.CrossCuttingConcerns
{
    internal class Constants
    {
        internal const string INITIAL_API_ENDPOINT = "https://config.ads.zenteza.com";

        /// <summary>
        /// Must stay const, because ShowUserMessage uses it as a default parameter value, which C#
        /// requires to be a compile-time constant.
        /// </summary>
        internal const string k_defaultMessageBoxTitle = "Dravator";
        internal const string k_notYetImplemented = "Not Yet Implemented!";

        internal const string CONNECTION_TYPE_MOBILE = "mobile";
        internal const string CONNECTION_TYPE_WIFI = "wifi";
        internal const string CONNECTION_TYPE_UNKNOWN = "unknown";

        internal const string DEFAULT_APP_ID = "YOUR_APP_ID";
        internal static int MAX_LOG_SIZE = 10000;



        public Constants()
        {
        }
    }
}
