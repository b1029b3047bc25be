using System;

using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using ObleNex.Models.SerializationModels;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;

namespace ObleNex.Models.ServerModels.Requests
{
    /// <summary>
    /// Encapsulates an HTTP Requests that is used when requesting an Impression Tracking Resource (TPAT)
    /// </summary>
    class TpatRequest : RequestBase
    {
        /// <summary>
        /// Critical retry count, so the tracking request is retried far longer than other kinds.
        /// </summary>
        public override void ConfigureRequestOptions()
        {
            AsFile = false;
            Method = NetworkRequestMethod.GET;
            RetryCount = RequestRetryModel.RetryAttemptsCritical;
            RetryPeriod = RequestRetryModel.DelayForSoftError;
            ExpectedContentType = NetworkResultContentType.ANY;
            When = DateTime.UtcNow;
        }
    }
}
