/*
 * Tracks download completion for one bundle by listening to the request controller's completion
 * event. The constructor derives a group name for the placement's ad parts and subscribes. Each
 * completed response in that group either marks the shared model BAD, on a network error, or
 * records its URL and relative path as downloaded. Once the model reports every part as
 * downloaded, the handler unsubscribes and announces that the placement's ad is playable.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Runtime.CompilerServices;
using ObleNex.Models.CreativeBundles;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.SerializationModels;
using ObleNex.Controllers.ControllerInterfaces.Creatives;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Public;

namespace ObleNex.Controllers.CreativeBundles.CreativeBundleLoaders
{
    internal class BaseBundleLoaderController
    {
        protected AdResponse m_adResponse;
        protected CreativeBundleModel m_model;

        protected string m_placementName;
        protected string m_folderName;
        protected string m_groupName;

        public ConcurrentDictionary<string, string> PartsUrls { get; set; } = new ConcurrentDictionary<string, string>();

        public BaseBundleLoaderController(AdResponse adResponse, CreativeBundleModel model, string placementName, string folderName)
        {
            m_adResponse = adResponse;
            m_model = model;

            m_placementName = placementName;
            m_folderName = folderName;

            // For example, placement "home" gives the suffix "_home_ad_part", combined with the
            // instance namespace. Only responses whose request group equals this name are handled
            // below.
            m_groupName = RequestController.GetCustomGroupName(InstanceController.NameSpace, $"_{ placementName }_ad_part");

            // Removing the handler before adding it keeps this instance from being subscribed
            // twice, so this loader handles each response once.
            InstanceController.RequestController.RequestComplete -= RequestController_RequestComplete;
            InstanceController.RequestController.RequestComplete += RequestController_RequestComplete;
        }

        private void RequestController_RequestComplete(object sender, ResponseBase response)
        {
            try
            {
                // Every completed request raises the event, so responses from any other group are
                // ignored here.
                if(!m_groupName.Equals(response.OriginalRequest.Group))
                {
                    //
                    // Not Interested in this response
                    //
                    return;
                }

                if (response.Result == NetworkResultStatus.ERROR)
                {
                    Instrumentation.LogError("Didn't get ad part - got network error");
                    // One failed part makes the whole bundle unusable, and the bundle controller
                    // sees this status through the shared model.
                    m_model.Status = CreativeBundleModel.AdBundleState.BAD;

                    //
                    // This stops us from using the response we don't expect.
                    //
                    InstanceController.RequestController.RequestComplete -= RequestController_RequestComplete;

                    return;
                }

                // The cast assumes every non-error response in this group is an AssetResponse; any
                // other type throws InvalidCastException, which the catch below logs.
                AssetResponse assetResponse = (AssetResponse)response;

                // Keyed by request URL, so a repeated response for the same URL is ignored instead
                // of throwing.
                m_model.UrlsDownloaded.TryAdd(assetResponse.OriginalRequest.Url, assetResponse.AssetRelativePath);

                if (m_model.CheckIfAllPartsHaveBeenDownloaded())
                {
                    // Unsubscribing before notifying means this loader raises the playable
                    // notification at most once.
                    InstanceController.RequestController.RequestComplete -= RequestController_RequestComplete;
                    CalreRen.NotifyAdPlayable(this, new AdPlayableEventArgs(true, m_placementName));
                }
            }
            catch(Exception e)
            {
                Instrumentation.LogException(e);
            }
        }
    }
}
