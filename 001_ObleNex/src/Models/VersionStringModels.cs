using System;

namespace ObleNex.Models
{
    internal static class VersionStringModels
    {
        /// <summary>
        /// The SDK assembly's version, e.g. "1.0.0".
        /// </summary>
        internal static string SdkVersion => typeof(VersionStringModels).Assembly.GetName().Version!.ToString(3);

        /// <summary>
        /// SDK version, plugin name and OS version, e.g. "ObleNex/1.0.0 (native; Windows 10.0.19045.0)".
        /// </summary>
        internal static string PlatformSdkUserAgent(string pluginName)
        {
            return $"ObleNex/{SdkVersion} ({pluginName}; Windows {Environment.OSVersion.Version})";
        }
    }
}
