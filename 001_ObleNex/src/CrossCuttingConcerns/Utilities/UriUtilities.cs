using System;

namespace ObleNex.CrossCuttingConcerns.Utilities
{
    internal static class UriUtilities
    {
        /// <summary>
        /// True only for an absolute http or https address.
        /// </summary>
        internal static bool IsValidUrl(string url)
        {
            return Uri.TryCreate(url, UriKind.Absolute, out Uri? uri) &&
                (uri.Scheme == Uri.UriSchemeHttp || uri.Scheme == Uri.UriSchemeHttps);
        }
    }
}
