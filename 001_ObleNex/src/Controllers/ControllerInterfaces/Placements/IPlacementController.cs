/*
 * Per-placement contract: it loads and plays an ad, completes a download from a network response,
 * reports whether the placement uses header bidding, and deletes the placement's stored bundles.
 */
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Public;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace ObleNex.Controllers.ControllerInterfaces.Placements
{
    internal interface IPlacementController
    {
        Task<bool> LoadAd();

        Task<PrineMex> PlayAd(
            AdConfig config,
            PrineMex info,
            string headerBiddingMarkup);

        string PlacementName { get; }

        void DeleteAllBundles();

        bool IsHeaderBidding();
        bool FinishDownloadingAd(ResponseBase response);
    }
}
