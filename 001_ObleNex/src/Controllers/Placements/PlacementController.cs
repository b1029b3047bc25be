/*
 * Runs one ad slot through loading and playing. LoadAd checks for a sleep period, a ready bundle
 * and a pending response, then sends an ad request. The answer comes back later through the
 * RequestComplete event. Its handler keeps only this slot's group and passes successful replies to
 * FinishDownloadingAd, which parses the reply, may start a sleep period, saves a creative bundle
 * and starts its asset download. PlayAd then takes the next playable bundle, marks it seen and
 * builds a DisplayAdController from the stored response. Every step reads and updates
 * m_haveGoodAdResponse, m_sleepUntil and the bundle list, and reports readiness through
 * CalreRen.NotifyAdPlayable.
 */
using System;
using System.Threading.Tasks;
using System.Timers;
using ObleNex.Controllers.ControllerInterfaces;
using ObleNex.Controllers.ControllerInterfaces.Placements;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models;
using ObleNex.Models.CreativeBundles;
using ObleNex.Models.HeaderBidding;
using ObleNex.Models.ServerModels;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Public;

namespace ObleNex.Controllers.Placements
{
    /// <summary>
    /// Each instance handles one slot. Every instance gets every request completion and filters
    /// them by its own group name.
    /// </summary>
    class PlacementController : IPlacementController
    {
        public PlacementModel? m_placementModel;

        /// <summary>
        /// Holds the last response accepted by FinishDownloadingAd. ResetAdResponse clears only the
        /// flag below, so this object stays readable after a reset.
        /// </summary>
        private AdResponse? m_adResponse = null;
        internal DisplayAdController? CurrentDisplayAdController { get; private set; } = null;

        private CreativeBundleList m_creativeBundleList = new CreativeBundleList();

        /// <summary>
        /// Set to true as soon as a reply arrives and cleared by ResetAdResponse. While it is true,
        /// LoadAd sends no new request, and PlayAd needs it to be true to show an ad.
        /// </summary>
        private bool m_haveGoodAdResponse = false;
        /// <summary>
        /// A UTC time. MinValue means the slot is not sleeping, and CheckForSleep moves it forward
        /// when the server sends a sleep time.
        /// </summary>
        private DateTime m_sleepUntil = DateTime.MinValue;

        public PlacementController(PlacementConfigFromServer placementInfo)
        {
            m_placementModel = new PlacementModel(placementInfo);
            // Removing the handler before adding it keeps this instance's handler registered once,
            // even if the subscription code runs again.
            InstanceController.RequestController.RequestComplete -= RequestController_RequestComplete;
            InstanceController.RequestController.RequestComplete += RequestController_RequestComplete;
        }

        /// <summary>
        /// Throws if m_placementModel has been set to null, because the field is public and
        /// writable.
        /// </summary>
        public string PlacementName => m_placementModel.Name;

        // Loads the ad into local storage so it's ready to play as soon as possible.
        public async Task<bool> LoadAd()
        {
            try
            {
                // A true result means only that a request was sent or a bundle is already ready.
                // The ad itself arrives later through RequestController_RequestComplete.
                if (InstanceController.RequestController == null)
                {
                    Instrumentation.LogError("Can't load Ad if we don't have a RequestController.");
                    return false;
                }

                // Example: a sleep time of 60 seconds makes every call in the next 60 seconds
                // return false. Listeners are still told whether an older ready bundle can play.
                if (m_sleepUntil > DateTime.UtcNow)
                {
                    Instrumentation.LogMessage($"Placement {m_placementModel.Name} is sleeping...");
                    CalreRen.NotifyAdPlayable(this, new AdPlayableEventArgs(m_creativeBundleList.GetReadyBundleCount() > 0, m_placementModel.Name));
                    return false;
                }

                // Any ready bundle counts as loaded, so no other ad is requested.
                if (m_creativeBundleList.GetReadyBundleCount() > 0)
                {
                    CalreRen.NotifyAdPlayable(this, new AdPlayableEventArgs(true, m_placementModel.Name));
                    Instrumentation.LogWarning($"{m_placementModel.Name} already has an ad bundle loaded.");
                    return true;
                }

                // A reply is already being handled and its assets may still be downloading, so a
                // second request is not sent.
                if (m_haveGoodAdResponse)
                {
                    Instrumentation.LogWarning($"{m_placementModel.Name} already has an ad response.");
                    return false;
                }

                // Stale or bad bundles are removed before the request, so the ready count seen
                // later reflects only usable bundles.
                await m_creativeBundleList.CheckForStaleOrBadBundles();
                await InstanceController.RequestController.SendAdRequest(m_placementModel.Name, m_placementModel.IsHeaderBidding);

                return true;
            }
            catch (Exception e)
            {
                // Even on failure, listeners get an answer that matches the bundles that are still
                // ready.
                CalreRen.NotifyAdPlayable(this, new AdPlayableEventArgs(m_creativeBundleList.GetReadyBundleCount() > 0, m_placementModel.Name));
                Instrumentation.LogException(e);
                return false;
            }
        }

        /// <summary>
        /// Fills in and returns the caller's info object. Success is set to false on each failure
        /// path and is otherwise left as the caller set it. Playing needs both a ready bundle and a
        /// good response flag.
        /// </summary>
        public async Task<PrineMex> PlayAd(AdConfig adConfig, PrineMex info, string? headerBiddingMarkup)
        {
            try
            {
                if (m_creativeBundleList.GetReadyBundleCount() <= 0)
                {
                    ResetAdResponse();
                    CalreRen.NotifyAdPlayable(this, new AdPlayableEventArgs(false, m_placementModel.Name));
                    info.Success = false;
                    info.ErrorMessage = $"{m_placementModel.Name} doesn't have any bundles to play!";
                    Instrumentation.LogWarning(info.ErrorMessage);
                    return info;
                }

                var controller = await m_creativeBundleList.GetNextPlayableBundleController();
                if (controller == null)
                {
                    ResetAdResponse();
                    info.Success = false;
                    info.ErrorMessage = "Can't play an ad if no creative bundles have been loaded.";
                    Instrumentation.LogError(info.ErrorMessage);
                    return info;
                }
                // The event id is written before the response check, so it is also on info when
                // that check fails.
                info.ZentezaEventId = controller.GetCurrentBundleEventId();
                if (m_haveGoodAdResponse)
                {
                    // The bundle is marked seen before the display controller is built, so a later
                    // GetNextPlayableBundleController call does not return it again.
                    controller.SetBundleStatus(CreativeBundleModel.AdBundleState.SEEN);
                    m_creativeBundleList.RememberBundleWasSeen(controller);

                    CurrentDisplayAdController = new DisplayAdController(controller.FolderName, m_adResponse.TemplateType, m_placementModel.IsIncentivized, this, m_adResponse, adConfig);
                    
                    // Clearing the flag lets the next LoadAd send a new request. m_adResponse
                    // itself is kept, which is why its fields can still be read on the next line.
                    ResetAdResponse();

                    CalreRen.NotifyAdStart(this, new AdStartEventArgs(m_adResponse.EventId, PlacementName, m_adResponse.CampaignId, m_adResponse.CreativeId));
                }
                else
                {
                    ResetAdResponse();
                    info.Success = false;
                    info.ErrorMessage = "Can't play an ad if we don't have a good response.";
                    Instrumentation.LogError(info.ErrorMessage);
                    return info;
                }

                // Example: with one ready bundle, marking it seen drops the count to 0, so
                // listeners are told the slot can no longer play.
                if(m_creativeBundleList.GetReadyBundleCount() <= 0)
                {
                    ResetAdResponse();
                    CalreRen.NotifyAdPlayable(this, new AdPlayableEventArgs(false, m_placementModel.Name));
                }
                // The impression trackers in the header-bidding markup are sent one after another,
                // each awaited. This only happens when the slot uses header bidding and markup was
                // passed in.
                if (IsHeaderBidding() && !string.IsNullOrEmpty(headerBiddingMarkup))
                {
                    var admParser = new AdmForRealTimeAdParserModel(headerBiddingMarkup);
                    var impressionTrackers = admParser.GetTrackingUrlsFromAdmRealTime();
                    if(impressionTrackers != null && impressionTrackers.Count > 0)
                    {
                        foreach(var url in impressionTrackers)
                        {
                            await InstanceController.RequestController.SendTpat(url);
                        }
                    }
                }

                return info;
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
                info.Success = false;
                info.ErrorMessage = e.ToString();
                return info;
            }
        }

        /// <summary>
        /// Runs for every completed request from the shared RequestController. Any exception,
        /// including a null response, is logged and not rethrown.
        /// </summary>
        private void RequestController_RequestComplete(object? sender, ResponseBase? response)
        {
            try
            {
                // A failed asset download for this slot cancels the pending response; the whole
                // ad_part group name ties it to this slot.
                if (response.Result == NetworkResultStatus.ERROR && response.OriginalRequest.Group == RequestController.GetCustomGroupName(InstanceController.NameSpace, $"_{m_placementModel.Name}_ad_part"))
                {
                    // Clearing the flag drops the pending reply, so LoadAd may request again.
                    ResetAdResponse();
                    return;
                }

                // Only this slot's ad requests are handled; every slot gets every completion
                // event, and a slot named like the end of another's name must not take its ads.
                if (response.OriginalRequest.Group != RequestController.GetCustomGroupName(InstanceController.NameSpace, $"_{m_placementModel.Name}_ad_request"))
                {
                    return;
                }

                // Non-200 statuses go through the same not-ready path as a failed download:
                // notify, log, then clear the flag.
                if (response.Status != 200)
                {
                    CalreRen.NotifyAdPlayable(this, new AdPlayableEventArgs(m_creativeBundleList.GetReadyBundleCount() > 0, m_placementModel.Name));
                    Instrumentation.LogError("Didn't get ad part response - got network error");
                    ResetAdResponse();
                    return;
                }

                FinishDownloadingAd(response);
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
            }
        }

        /// <summary>
        /// The response must be an AdResponse, or the cast throws. Called from the handler, that
        /// exception is logged there. The flag is set before parsing, and each failure below clears
        /// it again.
        /// </summary>
        public bool FinishDownloadingAd(ResponseBase response)
        {
            m_adResponse = (AdResponse)response;
            m_haveGoodAdResponse = true;

            // Parses the raw reply text once. The same parser drives the sleep check and
            // m_adResponse.Parse.
            var parser = new Models.ServerModels.Responses.JSON.ParseAdResponseModel(response.ResponseAsString);

            if (parser.FailedToParse())
            {
                Instrumentation.LogError($"Bad response from /ads for {m_placementModel.Name}!");
                ResetAdResponse();
                CalreRen.NotifyAdPlayable(this, new AdPlayableEventArgs(m_creativeBundleList.GetReadyBundleCount() > 0, m_placementModel.Name));
                return false;
            }

            // A sleep reply saves no bundle. LoadAd then refuses requests until m_sleepUntil has
            // passed.
            if (CheckForSleep(parser))
            {
                ResetAdResponse();
                Instrumentation.LogWarning($"Sleep code for {m_placementModel.Name}; Reason: {parser.GetSleepReason()}!");
                CalreRen.NotifyAdPlayable(this, new AdPlayableEventArgs(m_creativeBundleList.GetReadyBundleCount() > 0, m_placementModel.Name));
                return false;
            }

            // Runs only after the parse and sleep checks pass, so m_adResponse is filled only from
            // a usable reply.
            m_adResponse.Parse(parser);

            // This will either add a new bundle the list, or overwrite an old bundle.
            var controller = m_creativeBundleList.SaveCreativeInfo(m_adResponse, m_placementModel.Name);
            // The bundle is in the LOAD state while its assets download. Until PlayAd or a reset
            // clears the flag, LoadAd will not request again.
            controller.SetBundleStatus(CreativeBundleModel.AdBundleState.LOAD);
            controller.DownloadAssets(controller);
            return true;
        }

        /// <summary>
        /// Example: a sleep time of 300 sets m_sleepUntil to the current UTC time plus 300 seconds.
        /// Zero or a negative value leaves m_sleepUntil unchanged and returns false.
        /// </summary>
        private bool CheckForSleep(Models.ServerModels.Responses.JSON.ParseAdResponseModel parser)
        {
            var sleepTimeInSeconds = parser.GetSleepTimeInSeconds();
            if (sleepTimeInSeconds > 0)
            {
                m_sleepUntil = DateTime.UtcNow.AddSeconds(sleepTimeInSeconds);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Only the flag is cleared. m_adResponse, the bundles and m_sleepUntil are left unchanged.
        /// </summary>
        private void ResetAdResponse()
        {
            m_haveGoodAdResponse = false;
        }

        /// <summary>
        /// Resets the slot to its starting state: no bundles, no pending reply, no display
        /// controller and no sleep. Listeners are then told it cannot play.
        /// </summary>
        public void DeleteAllBundles()
        {
            if (m_creativeBundleList == null)
            {
                Instrumentation.LogError($"Can't delete bundles if creative bundle list is null!");
                return;
            }

            m_creativeBundleList.DeleteAllBundles();
            ResetAdResponse();
            CurrentDisplayAdController = null;
            // Clearing the sleep lets the next LoadAd send a request at once, even if the server
            // had asked for a pause.
            m_sleepUntil = DateTime.MinValue;
            CalreRen.NotifyAdPlayable(this, new AdPlayableEventArgs(false, m_placementModel.Name));
        }

        public bool IsHeaderBidding()
        {
            return m_placementModel.IsHeaderBidding;
        }
    }
}
