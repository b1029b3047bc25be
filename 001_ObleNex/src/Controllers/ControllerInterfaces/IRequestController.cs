using System;
using System.Threading.Tasks;
using System.Collections.Concurrent;
using ObleNex.Models.ServerModels.Requests;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.CrossCuttingConcerns;

namespace ObleNex.Controllers.ControllerInterfaces
{
    /// <summary>
    /// The Request Controller handles any net IO from the SDK.  Some of these are generic, some are
    /// specific, but the functionality is all the same.
    /// </summary>
    internal interface IRequestController :
        IBaseController
    {
        /// <summary>
        /// Send the config request to the server
        /// </summary>
        Task SendConfigRequest();

        /// <summary>
        /// Ask the servers if we have an ad ready to play. This happens when the publisher says "load ad X".
        /// </summary>
        Task SendAdRequest(string placementName, bool isHeaderBidding);

        /// <summary>
        /// Request that a particular asset be downloaded from a 3rd party web server.
        /// </summary>
        /// <param name="uri">The full, absolute URL to be fetched from a webserver</param>
        /// <param name="eventId">Which ad this is working on behalf of</param>
        /// <param name="key">The location where the asset is from in the template</param>
        bool DownloadAsset(string placementName, string uri, string eventId, string key, string folderName);

        /// <summary>
        /// When we get a response from a queued request that has responses,
        /// check to see what we should do next.
        /// </summary>
        Task<bool> CheckForPendingRequests();

        /// <summary>
        /// Sends a tracking URL. Macros are expected to have been replaced by the TPAT controller.
        /// </summary>
        Task SendTpat(string url);

        /// <summary>
        /// Raised for every completed request. Subscribers filter by OriginalRequest.Group.
        /// </summary>
        event EventHandler<ResponseBase> RequestComplete;

        string ConfigGroup { get; }

        string TPATGroup { get; }

        /// <summary>
        /// Drops queued requests that have not been sent yet.
        /// </summary>
        void ClearPendingRequests();
    }
}
