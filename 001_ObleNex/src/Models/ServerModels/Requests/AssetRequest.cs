using System;
using System.Linq;

using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using ObleNex.Models.SerializationModels;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;

namespace ObleNex.Models.ServerModels.Requests
{
    /// <summary>
    /// Encapsulates an HTTP Request that is used when requesting an Asset from the bundle on the server.
    /// </summary>
    class AssetRequest : RequestBase
    {
        public string FileName { get; set; }
        public string BundleFolderName { get; set; }
        /// <summary>
        /// Downloaded as a file with any content type accepted.
        /// </summary>
        public override void ConfigureRequestOptions()
        {
            AsFile = true;
            Method = NetworkRequestMethod.GET;
            RetryCount = RequestRetryModel.RetryAttemptsNormal;
            RetryPeriod = RequestRetryModel.DelayForSoftError;
            ExpectedContentType = NetworkResultContentType.ANY;
            When = DateTime.UtcNow;
        }
    }
}
