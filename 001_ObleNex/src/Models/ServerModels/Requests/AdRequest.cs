/*
 * Request for a single ad, configured as a JSON POST with normal retries; it keeps the placement
 * name and header-bidding flag in private fields.
 */
using System;
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using ObleNex.Models.SerializationModels;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;

namespace ObleNex.Models.ServerModels.Requests
{
    /// <summary>
    /// Encapsulates an HTTP Request that is used when requesting an Ad (not in the bundle or cache)
    /// </summary>
    class AdRequest : RequestBase
    {
        private string placementName;
        private bool isHeaderBidding;
        /// <summary>
        /// The base constructor has already run ConfigureRequestOptions before these fields are
        /// assigned.
        /// </summary>
        public AdRequest(string placementName, bool isHeaderBidding)
        {
            this.placementName = placementName;
            this.isHeaderBidding = isHeaderBidding;
        }
        /// <summary>
        /// Retry count and spacing are copied from RequestRetryModel's current values, which are 3
        /// attempts and 30 seconds by default.
        /// </summary>
        public override void ConfigureRequestOptions()
        {
            Method = NetworkRequestMethod.POSTJSON;
            RetryCount = RequestRetryModel.RetryAttemptsNormal;
            RetryPeriod = RequestRetryModel.DelayForSoftError;
            ExpectedContentType = NetworkResultContentType.JSON;
            When = DateTime.UtcNow;
        }
    }
}
