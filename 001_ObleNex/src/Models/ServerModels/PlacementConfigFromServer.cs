namespace ObleNex.Models.ServerModels
{
    /// <summary>
    /// One placement as the /config response lists it.
    /// </summary>
    public sealed class PlacementConfigFromServer
    {
        public string Name { get; set; } = string.Empty;
        public bool IsAutoCached { get; set; }
        public bool IsIncentivized { get; set; }
        public bool IsHeaderBidding { get; set; }
        public int MaxHeaderBiddingCache { get; set; }
    }
}
