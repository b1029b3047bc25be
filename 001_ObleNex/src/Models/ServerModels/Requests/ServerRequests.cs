using System;
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using ObleNex.Models.SerializationModels;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;

namespace ObleNex.Models.ServerModels.Requests
{
    /// <summary>
    /// Class used to encapsulate HTTP Requests for the server we are interested in.
    /// </summary>
    class ServerRequests : RequestBase
    {
        /// <summary>
        /// JSON POST with the normal three attempts, 30 seconds apart by default.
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
