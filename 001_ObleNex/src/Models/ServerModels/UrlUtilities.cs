namespace ObleNex.Models.ServerModels
{
    internal static class UrlUtilities
    {
        /// <summary>
        /// Joins with exactly one slash: "https://a.example/" and "/config" give
        /// "https://a.example/config".
        /// </summary>
        internal static string UriCombine(string baseUrl, string path)
        {
            return baseUrl.TrimEnd('/') + "/" + path.TrimStart('/');
        }
    }
}
