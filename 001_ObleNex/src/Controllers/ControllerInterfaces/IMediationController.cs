using ObleNex.Models.HeaderBidding;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;

namespace ObleNex.Controllers.ControllerInterfaces
{
    internal interface IMediationController
    {
        /// <summary>
        /// Parses the header-bidding markup that is used to load a mediated ad.
        /// </summary>
        AdmForRealTimeAdParserModel GetAdmParser(string headerBiddingMarkup);

        string GetMediationSuperTokenV4(string targetPlacement);

        bool LoadMediatedAd(string placement, string headerBiddingMarkup);

        /// <summary>
        /// Emulation of what the Ads response parser would have done with a response from server
        /// </summary>
        AdResponse SimulateAdResponseFromString(string adResponse, string placement);

        /// <summary>
        /// Used for Header Bidding
        /// </summary>
        void UpdateAfterConfigResponse(ConfigResponse response, ParseConfigResponseModel parser);

    }
}
