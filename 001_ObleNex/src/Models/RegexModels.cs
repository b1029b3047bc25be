using System;
using System.Text.RegularExpressions;

namespace ObleNex.Models
{
    internal static class RegexModels
    {
        /// <summary>
        /// A Store product id is twelve capital letters and digits, standing as a whole path
        /// segment or as a query value, e.g. ".../store/apps/9WZDNCRFHVJL" or "?ProductId=9WZDNCRFHVJL".
        /// </summary>
        private static readonly Regex s_productIdRegex = new Regex(@"[/=]([0-9A-Z]{12})(?=$|[/?&#])", RegexOptions.None, TimeSpan.FromSeconds(0.5));

        /// <summary>
        /// False when the link is not a Microsoft Store link or holds no product id.
        /// </summary>
        internal static bool GetProductId(Uri url, out string productId)
        {
            productId = string.Empty;
            bool isStoreLink = url.Scheme.Equals("ms-windows-store", StringComparison.OrdinalIgnoreCase) ||
                url.Host.EndsWith("microsoft.com", StringComparison.OrdinalIgnoreCase);
            if (!isStoreLink)
            {
                return false;
            }

            Match match = s_productIdRegex.Match(url.PathAndQuery);
            if (!match.Success)
            {
                return false;
            }

            productId = match.Groups[1].Value;
            return true;
        }
    }
}
