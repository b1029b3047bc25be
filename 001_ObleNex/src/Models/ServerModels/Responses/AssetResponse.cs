namespace ObleNex.Models.ServerModels.Responses
{
    internal class AssetResponse : ResponseBase
    {
        /// <summary>
        /// Where the downloaded file was stored, relative to the app's data.
        /// </summary>
        public string AssetRelativePath { get; set; } = string.Empty;
    }
}
