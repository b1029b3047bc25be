/*
 * Copies three fields of a server placement config at construction; IsAutoCached and
 * MaxHeaderBiddingCache are not kept, and the setters are private.
 */
using ObleNex.Models.ServerModels;

namespace ObleNex.Models
{
    /// <summary>
    /// What a placement controller keeps of its placement's config.
    /// </summary>
    internal class PlacementModel
    {
        public string Name { get; private set; }
        public bool IsHeaderBidding { get; private set; }
        public bool IsIncentivized { get; private set; }

        public PlacementModel(PlacementConfigFromServer placementInfo)
        {
            Name = placementInfo.Name;
            IsHeaderBidding = placementInfo.IsHeaderBidding;
            IsIncentivized = placementInfo.IsIncentivized;
        }
    }
}
