namespace ObleNex.CrossCuttingConcerns
{
    internal static class Constants
    {
        /// <summary>
        /// The url parameter of the MRAID open and openPrivacy commands.
        /// </summary>
        internal const string k_url = "url";

        /// <summary>
        /// Plugin name in the user agent when no engine plugin wraps the SDK.
        /// </summary>
        internal const string DEFAULT_PLUGIN_NAME = "native";

        /// <summary>
        /// Request header that names the Windows UI platform the SDK runs on.
        /// </summary>
        internal const string WINDOWS_PLATFORM = "X-Zenteza-Platform";

        /// <summary>
        /// Creative tokens that decide whether the ad starts with its sound off.
        /// </summary>
        internal const string TEMPLATESETTINGS_NORMAL_REPLACEMENTS_START_MUTED = "START_MUTED";
        internal const string TEMPLATESETTINGS_NORMAL_REPLACEMENTS_REAL_START_MUTED = "REAL_START_MUTED";

        internal const string APIPARAM_TRUE = "true";

        /// <summary>
        /// Run on each creative page: keeps the creative's own mraidBridge, or leaves one whose
        /// notify calls do nothing, and evaluates to true.
        /// </summary>
        internal const string MRAID_INJECTION =
            "(function(){window.zenteza=window.zenteza||{};" +
            "var bridge=window.zenteza.mraidBridge=window.zenteza.mraidBridge||{};" +
            "['notifyContainer','notifyPropertiesChange','notifyReadyEvent','notifyCommandComplete'].forEach(function(name){bridge[name]=bridge[name]||function(){};});" +
            "return true;})();";

        /// <summary>
        /// Milliseconds between two checks of the crash watchdog.
        /// </summary>
        internal const int CHECK_FOR_BAD_CREATIVES_WAIT = 1000;
    }
}
