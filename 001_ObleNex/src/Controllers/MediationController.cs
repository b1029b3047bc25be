/*
 * Links config and header-bidding data to ad loading. UpdateAfterConfigResponse, called from
 * ApplyConfig, stores a non-empty config extension in persistent settings. AsRealtimeAdUrlPost
 * then sends that extension along with an ordinal view count and the user agent.
 * GetMediationSuperTokenV4 merges those fields with CCPA, COPPA, GDPR and device fields into JSON
 * and turns the JSON into a token. LoadMediatedAd decodes header-bidding markup into an AdResponse
 * and hands it to the named placement's controller.
 */
using ObleNex.CrossCuttingConcerns;
using ObleNex.CrossCuttingConcerns.Utilities;

using ObleNex.Models;
using ObleNex.Models.HeaderBidding;
using ObleNex.Models.ServerModels;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;
using ObleNex.Models.SerializationModels;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ObleNex.Controllers
{
    internal class MediationController : ControllerInterfaces.IMediationController
    {
        #region Private Members
        private OrdinalViewCountModel m_ordinalViewCountModel = new OrdinalViewCountModel();
        #endregion

        #region Constructor/Destructor
        public MediationController()
        {

        }
        #endregion

        #region Main API and Utility Methods
        public void UpdateAfterConfigResponse(ConfigResponse response, ParseConfigResponseModel parser)
        {
            try
            {
                string configExtension = parser.GetConfigExtension();
                // An empty or missing extension keeps the value stored earlier rather than
                // clearing it.
                if (!string.IsNullOrEmpty(configExtension))
                {
                    InstanceController.PersistentSettingsController.ConfigExtension = configExtension;
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }
        /// <summary>
        /// Fields are merged in the order CCPA, COPPA, GDPR, device and then this controller's own
        /// fields. How duplicate keys are resolved is decided by
        /// DictionaryUtilities.MergeDictionaries.
        /// </summary>
        public string GetMediationSuperTokenV4(string targetPlacement)
        {
            ConcurrentDictionary<string, string> retval = new ConcurrentDictionary<string, string>();

            DictionaryUtilities.MergeDictionaries(retval, InstanceController.CcpaController.AsRealtimeAdUrlPost());
            DictionaryUtilities.MergeDictionaries(retval, InstanceController.CoppaController.AsRealtimeAdUrlPost());
            DictionaryUtilities.MergeDictionaries(retval, InstanceController.GdprController.AsRealtimeAdUrlPost());
            DictionaryUtilities.MergeDictionaries(retval, InstanceController.DeviceInfoController.AsRealtimeAdUrlPost());
            DictionaryUtilities.MergeDictionaries(retval, AsRealtimeAdUrlPost(targetPlacement));

            var jsonNode = JsonDictionaryModel.DictionaryToJson(retval);
            // The merged dictionary is serialised and formatted first; the token is produced from
            // that JSON text.
            var jsonString = JsonUtils.SafelyGetJsonObjectAsString(jsonNode);
            jsonString = JsonUtils.FormatJson(jsonString);
            var superToken = RealtimeAdsSuperToken.GetSuperTokenFromJson(jsonString);
            return superToken;
        }

        public Dictionary<string, string> AsRealtimeAdUrlPost(string targetPlacement = null)
        {
            // Starts empty, so an exception before the reassignment below returns an empty
            // dictionary. An exception during the user-agent Add returns the two entries already
            // present.
            Dictionary<string, string> retVal = new Dictionary<string, string>();
            try
            {
                int ordinal = m_ordinalViewCountModel.GetOrdinalRequestCount();

                retVal = new Dictionary<string, string>
                {
                    { "ext[config_extension]", InstanceController.PersistentSettingsController.ConfigExtension },
                    { "ordinal_view", ordinal.ToString() }
                };

                retVal.Add("request[sdk_user_agent]", VersionStringModels.PlatformSdkUserAgent(Constants.DEFAULT_PLUGIN_NAME));

                return retVal;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
                return retVal;
            }
        }

        /// <summary>
        /// The model is built before the checks and returned in every case, so callers always get a
        /// parser and must call IsValid themselves. The checks here only add log lines.
        /// </summary>
        public AdmForRealTimeAdParserModel GetAdmParser(string headerBiddingMarkup)
        {
            var retval = new AdmForRealTimeAdParserModel(headerBiddingMarkup);

            if (string.IsNullOrEmpty(headerBiddingMarkup))
            {
                Instrumentation.LogError("No header bidding markup to parse");
                return retval;
            }

            if (!retval.IsValid())
            {
                Instrumentation.LogError("Couldn't parse header bidding markup");
                return retval;
            }

            return retval;
        }

        public AdResponse SimulateAdResponseFromString(string adResponse, string placement)
        {
            var retval = new AdResponse
            {
                ResponseAsString = adResponse
            };
            return retval;
        }

        /// <summary>
        /// Returns false without touching any placement when the markup is blank, fails to parse,
        /// decodes to whitespace, or names an unknown placement. True means the decoded ad was
        /// passed to that placement's FinishDownloadingAd.
        /// </summary>
        public bool LoadMediatedAd(string placement, string headerBiddingMarkup)
        {

            AdmForRealTimeAdParserModel admForRealTimeAdParserModel = GetAdmParser(headerBiddingMarkup);
            if (string.IsNullOrWhiteSpace(headerBiddingMarkup) || !admForRealTimeAdParserModel.IsValid())
            {
                Instrumentation.LogWarning($"LoadMediatedAd: Please specify valid Ad Markup. {placement} {headerBiddingMarkup}");
                return false;
            }

            string adResponse = admForRealTimeAdParserModel.GetStringFromAdmRealTime();
            if( string.IsNullOrWhiteSpace(adResponse) )
            {
                Instrumentation.LogWarning($"LoadMediatedAd: Ad Markup is empty after decoding. {placement} {headerBiddingMarkup}");
                return false;
            }

            // The call goes through the static MediationController rather than this instance, so
            // whichever controller is registered there builds the response.
            AdResponse model = InstanceController.MediationController.SimulateAdResponseFromString(adResponse, placement);

            var pc = InstanceController.PlacementsController.GetPlacementControllerByName(placement);
            if (pc == null)
            {
                Instrumentation.LogError($"LoadMediatedAd: Placement {placement} doesn't exist.");
                return false;
            }
            pc.FinishDownloadingAd(model);

            return true;
        }
        #endregion
    }
}
