/*
 * Reads settings from a /config response: placements, refresh time, endpoint URLs, GDPR consent
 * texts and a few flags. Each getter looks up a section from the parsed root and reads a field
 * through the ParserBase Safely* helpers. Those helpers give an empty string, 0 or false for a
 * missing or mistyped field. Callers walk placements by taking GetNumPlacements, fetching each
 * index with GetPlacementByIndex, and passing the returned object to the per-placement getters.
 */
using System;
using System.Text.Json;
using System.Text.Json.Nodes;
using ObleNex.CrossCuttingConcerns;
#nullable enable

namespace ObleNex.Models.ServerModels.Responses.JSON
{
    /// <summary>
    /// Parses the /config endpoint.  Empty returns
    /// mean the field requested could not be found, or wasn't valid.  Clients should always verify
    /// that the Object is not empty before using it.  Using defaults.
    /// </summary>
    class ParseConfigResponseModel : ParserBase
    {
        private const string k_placements = "placements";
        private const string k_reference_id = "reference_id";
        private const string k_id = "id";
        private const string k_is_auto_cached = "is_auto_cached";
        private const string k_is_incentivized = "is_incentivized";
        private const string k_header_bidding = "header_bidding";
        private const string k_max_hb_cache = "max_hb_cache";
        private const string k_config = "config";
        private const string k_template = "template";
        private const string k_refresh_time = "refresh_time";
        private const string k_disable_ad_id = "disable_ad_id";
        private const string k_heartbeat_check_enabled = "heartbeat_check_enabled";
        private const string k_gdpr = "gdpr";
        private const string k_endpoints = "endpoints";
        private const string k_ads = "ads";
        private const string k_log = "log";
        private const string k_new = "new";
        private const string k_ri = "ri";
        private const string k_sdk_bi = "sdk_bi";
        private const string k_config_extension = "config_extension";

        /// <summary>
        /// Construction of ParseConfigResponseModel will cause the given jsonString to be parsed.
        /// </summary>
        /// <param name="jsonText"></param>
        public ParseConfigResponseModel(string jsonText) : base(jsonText)
        { }


        //** PUBLIC METHODS

        internal string GetConfigExtension()
        {
            // When parsing failed the root is null. SafelyGetStringValue treats a null object as
            // missing, so the result is an empty string.
            var root = SafelyGetMainObject();
            return SafelyGetStringValue(root, k_config_extension);
        }

        /// <summary>
        /// Any failure is logged and counted as 0 placements. This includes no parsed response and
        /// a missing or non-array "placements".
        /// </summary>
        internal int GetNumPlacements()
        {
            try
            {
                JsonArray placementsArray = GetPlacementsArray();
                return placementsArray.Count;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(GetNumPlacements));
                return 0;
            }
        }

        internal JsonObject GetPlacementByIndex(int index)
        {
            try
            {
                JsonArray placementsArray = GetPlacementsArray();
                if(placementsArray == null || placementsArray.Count <= 0)
                {
                    return null;
                }

                // An index outside 0 to count-1 throws inside the try, so it is logged and null is
                // returned. The same happens for an element that is not an object.
                JsonObject result = placementsArray[index].AsObject();
                return result;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(GetPlacementByIndex));
                return null;
            }
        }

        /// <summary>
        /// The per-placement getters take the object from GetPlacementByIndex. A null placement
        /// gives the default value, because JsonObjectHasKeyAndValue rejects null.
        /// </summary>
        internal string GetIdFromPlacement(JsonObject currentPlacement)
        {
            return SafelyGetStringValue(currentPlacement, k_id);
        }

        internal string GetReferenceIdFromPlacement(JsonObject currentPlacement)
        {
            return SafelyGetStringValue(currentPlacement, k_reference_id);
        }

        internal bool GetAutoCachedFromPlacement(JsonObject currentPlacement)
        {
            return SafelyGetBoolValue(currentPlacement, k_is_auto_cached);
        }

        internal bool GetIsIncentivizedFromPlacement(JsonObject currentPlacement)
        {
            return SafelyGetBoolValue(currentPlacement, k_is_incentivized);
        }

        internal bool GetIsHeaderBiddingFromPlacement(JsonObject currentPlacement)
        {
            return SafelyGetBoolValue(currentPlacement, k_header_bidding);
        }

        internal int GetMaxHbCacheFromPlacement(JsonObject currentPlacement)
        {
            // max_hb_cache must convert to an int; a fractional or too-large value is logged and
            // read as 0.
            return SafelyGetIntValue(currentPlacement, k_max_hb_cache);
        }

        internal long GetRefreshTime()
        {
            try
            {
                // A missing config section throws and takes the 24-hour default below. A config
                // section without refresh_time gives 0 from SafelyGetLongValue instead.
                JsonObject configSection = GetConfigSection();
                return SafelyGetLongValue(configSection, k_refresh_time);
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(GetRefreshTime));
                // 24 × 60 × 60 × 1000 = 86,400,000 ms.
                return 24L * 60L * 60L * 1000L; //milliseconds in 24 hrs.
            }
        }

        internal bool GetDisableAdId()
        {
            // GetMainSection has no null guard, so this getter expects a parsed response.
            return SafelyGetBoolValue(GetMainSection(), k_disable_ad_id);
        }

        internal bool GetHeartbeatEnabled()
        {
            JsonObject templateSection = GetTemplateSection();
            if (templateSection == null)   // Not all apps have the "template" section of the config response.
            {
                return false;
            }
            return SafelyGetBoolValue(templateSection, k_heartbeat_check_enabled);
        }

        internal string GetLogEndpoint()
        {
            // The endpoint and GDPR getters catch nothing themselves. If "endpoints" or "gdpr" is
            // missing, or the response did not parse, the section lookup throws to the caller. A
            // missing field inside a present section just gives an empty string or false.
            JsonObject endpointSection = GetEndpointSection();
            return SafelyGetStringValue(endpointSection, k_log);
        }

        internal string GetNewEndpoint()
        {
            JsonObject endpointSection = GetEndpointSection();
            return SafelyGetStringValue(endpointSection, k_new);
        }

        internal string GetEarlyRewardEndpoint()
        {
            JsonObject endpointSection = GetEndpointSection();
            return SafelyGetStringValue(endpointSection, k_ri);
        }

        internal string GetSdkBiEndpoint()
        {
            JsonObject endpointSection = GetEndpointSection();
            return SafelyGetStringValue(endpointSection, k_sdk_bi);
        }

        internal string GetAdEndpoint()
        {
            JsonObject endpointSection = GetEndpointSection();
            return SafelyGetStringValue(endpointSection, k_ads);
        }

        internal bool GetGdprEnabled()
        {
            JsonObject gdprSection = GetGdprSection();
            // GDPR counts as enabled only for a JSON true; a string "true" is logged and read as
            // false.
            return SafelyGetBoolValue(gdprSection, "is_country_data_protected");
        }

        internal string GetGdprConsentTitle()
        {
            JsonObject gdprSection = GetGdprSection();
            return SafelyGetStringValue(gdprSection, "consent_title");
        }

        internal string GetGdprConsentMessage()
        {
            JsonObject gdprSection = GetGdprSection();
            return SafelyGetStringValue(gdprSection, "consent_message");
        }

        internal string GetGdprConsentAcceptButtonText()
        {
            JsonObject gdprSection = GetGdprSection();
            return SafelyGetStringValue(gdprSection, "button_accept");
        }

        internal string GetGdprConsentDenyButtonText()
        {
            JsonObject gdprSection = GetGdprSection();
            return SafelyGetStringValue(gdprSection, "button_deny");
        }

        internal string GetGdprConsentMessageVersion()
        {
            JsonObject gdprSection = GetGdprSection();
            return SafelyGetStringValue(gdprSection, "consent_message_version");
        }

        //** PRIVATE HELPER METHODS.

        private JsonObject GetEndpointSection()
        {
            return m_jsonResponse![k_endpoints]!.AsObject();
        }

        private JsonObject GetConfigSection()
        {
            return m_jsonResponse![k_config]!.AsObject();
        }

        private JsonObject? GetTemplateSection()
        {
            // Unlike the other section lookups, this one cannot throw. A non-object root, a
            // missing "template" key, or a template that is null or not an object all give null.
            return (m_jsonResponse as JsonObject)?.TryGetPropertyValue(k_template, out JsonNode? templateNode) == true
                ? templateNode as JsonObject
                : null;
        } 

        private JsonObject GetMainSection()
        {
            return m_jsonResponse!.AsObject();
        }

        private JsonArray GetPlacementsArray()
        {
            // GetNumPlacements and GetPlacementByIndex both wrap this call in try/catch.
            return m_jsonResponse![k_placements]!.AsArray();
        }

        private JsonObject GetGdprSection()
        {
            return m_jsonResponse![k_gdpr]!.AsObject();
        }
    }
}
#nullable disable
