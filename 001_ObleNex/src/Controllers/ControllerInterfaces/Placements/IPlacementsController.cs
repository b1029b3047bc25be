/*
 * Collection of placement controllers, returned as a concurrent dictionary with string keys and
 * looked up by name. It adds placements from server configuration, routes load and play calls to a
 * named placement, and answers whether a placement uses header bidding.
 */
using ObleNex.Models.ServerModels;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Public;
using System.Collections.Concurrent;
using System.Threading.Tasks;

namespace ObleNex.Controllers.ControllerInterfaces.Placements
{
    internal interface IPlacementsController:
        IBaseController
    {
        bool LoadAd(
            string placement);

        Task<PrineMex> PlayAd(
            string placement,
            AdConfig config,
            PrineMex retVal,
            string headerBiddingMarkup);

        void AddPlacement(PlacementConfigFromServer placementInfo);

        ConcurrentDictionary<string, IPlacementController> GetAllPlacementControllers();

        IPlacementController GetPlacementControllerByName(string targetPlacement);

        bool IsHeaderBiddingPlacement(string placement);
    }
}
