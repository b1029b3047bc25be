/*
 * Reads fields from an /ads response by drilling into the first entry of the "ads" array and its
 * "ad_markup" object, which the constructor caches once. The simple getters pass that cached
 * object to the ParserBase Safely* helpers, so a missing field yields an empty string, 0 or false.
 * When parsing failed or "ads" is absent, the cached section is null and the same defaults come
 * back. Replacement maps come from "templateSettings", which is re-walked from the root on every
 * call. TPAT URLs come from the "tpat" object.
 */
#nullable enable

using ObleNex.Models.SerializationModels;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Text.Json.Nodes;

using ObleNex.CrossCuttingConcerns;
using ObleNex.CrossCuttingConcerns.Utilities;
using System;

namespace ObleNex.Models.ServerModels.Responses.JSON
{
    /// <summary>
    /// Parses the JSON text from the /ads endpoint.
    /// </summary>
    class ParseAdResponseModel : ParserBase
    {
        private const string k_adMarkup = "ad_markup";
        private const string k_templateSettings = "templateSettings";
        private const string k_normal_replacements = "normal_replacements";
        private const string k_cacheable_replacements = "cacheable_replacements";
        private const string k_id = "id";
        private const string k_sleep = "sleep";
        private const string k_sleepReason = "info";
        private const string k_ads = "ads";
        private const string k_adType = "adType";
        private const string k_callToActionDest = "callToActionDest";
        private const string k_callToActionUrl = "callToActionUrl";
        private const string k_campaign = "campaign";
        private const string k_templateUrl = "templateURL";
        private const string k_expiry = "expiry";
        private const string k_bidToken = "bid_token";
        private const string k_tpat = "tpat";
        private const string k_templateType = "template_type";
        private const string k_isIncentivized = "";
        

        private JsonObject m_adMarkupSection;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="jsonText">JSON from /ads endpoint.</param>
        public ParseAdResponseModel(string jsonText) : base(jsonText)
        {
            // This runs after ParserBase has parsed the text, so m_jsonResponse is already set or
            // null.
            m_adMarkupSection = GetAdMarkupSection();
        }

        /// <summary>
        /// A sleep value that is absent or not a whole number gives 0.
        /// </summary>
        internal long GetSleepTimeInSeconds() => SafelyGetLongValue(m_adMarkupSection, k_sleep);
        internal string GetSleepReason() => SafelyGetStringValue(m_adMarkupSection, k_sleepReason);

        public string GetAdType() => SafelyGetStringValue(m_adMarkupSection, k_adType);
        internal string CallToActionDest() => SafelyGetStringValue(m_adMarkupSection, k_callToActionDest);
        internal string CallToActionUrl() => SafelyGetStringValue(m_adMarkupSection, k_callToActionUrl);
        internal string TemplateUrl() => SafelyGetStringValue(m_adMarkupSection, k_templateUrl);
        /// <summary>
        /// Expiry is read as a double; a value that is absent or not numeric gives 0.
        /// </summary>
        internal double Expiry() => SafelyGetDoubleValue(m_adMarkupSection, k_expiry);

        /// <summary>
        /// The campaign field holds pipe-separated parts, so "c1|cr9" gives "c1". A value with no
        /// '|' is returned whole, and a missing field gives an empty string.
        /// </summary>
        internal string CampaignId()
        {
            var fullCampaign = SafelyGetStringValue(m_adMarkupSection, k_campaign);
            return fullCampaign.Split('|')[0];
        }

        /// <summary>
        /// For "c1|cr9|x" this returns "cr9". Without a '|' it returns an empty string instead of
        /// indexing past the split.
        /// </summary>
        internal string CreativeId()
        {
            var fullCampaign = SafelyGetStringValue(m_adMarkupSection, k_campaign);
            if (!fullCampaign.Contains("|"))
            {
                return string.Empty;
            }

            return fullCampaign.Split('|')[1];
        }

        internal string GetId() => SafelyGetStringValue(m_adMarkupSection, k_id);
        internal string GetTemplateType() => SafelyGetStringValue(m_adMarkupSection, k_templateType);
        internal bool GetIsIncentivized() => SafelyGetBoolValue(m_adMarkupSection, k_isIncentivized);
        internal string BidToken() => SafelyGetStringValue(m_adMarkupSection, k_bidToken);


        /// <summary>
        /// Copies each entry of templateSettings.normal_replacements as a string. A null, number,
        /// bool, object or array value fails inside SafelyGetStringValue and is stored as an empty
        /// string.
        /// </summary>
        internal ConcurrentDictionary<string, string> GetNormalReplacements()
        {
            ConcurrentDictionary<string, string> replacements = new();
            JsonObject replacementsJson = GetNormalReplacementsSection();
            FillDictionaryWithJsonObjectKeysAndValues(replacementsJson, replacements);

            return replacements;
        }

        /// <summary>
        /// Each cacheable entry must be an object with non-null "extension" and "url" values. Only
        /// the url is kept, under the entry's key. An entry lacking either value is logged and left
        /// out.
        /// </summary>
        internal ConcurrentDictionary<string, string> GetCacheableReplacements()
        {
            ConcurrentDictionary<string, string> replacements = new();
            JsonObject cacheableJson = GetCacheableReplacementsSection();

            foreach (var key in cacheableJson)
            {
                string nextKey = key.Key;
                JsonObject nextJson = cacheableJson[nextKey].AsObject();
                if (JsonObjectHasKeyAndValue(nextJson, "extension") && JsonObjectHasKeyAndValue(nextJson, "url"))
                {
                    replacements.TryAdd(nextKey, SafelyGetStringValue(nextJson, "url"));
                }
                else
                {
                    Instrumentation.LogError($"Received a bad Cacheable Replacement: {nextJson.ToString()}", nameof(GetCacheableReplacements));
                }
            }

            return replacements;
        }

        internal long GetTimeStampDelivered()
        {
            try
            {
                // timestamp_delivered is expected as a string, so "12345" becomes 12345. A numeric
                // JSON value reads as empty here and falls back to the SDK timestamp with a
                // warning, as does a missing value.
                var timeStampStr = SafelyGetStringValue(m_adMarkupSection, "timestamp_delivered");
                if (String.IsNullOrWhiteSpace(timeStampStr))
                {
                    Instrumentation.LogWarning($"timestamp_delivered was missing from /ads response.  Will set it from SDK.", nameof(GetTimeStampDelivered));
                    return TimeUtilities.GetTimeStamp();
                }
                // Convert.ToInt64 throws on non-digits or overflow, and the catch turns that into
                // the SDK timestamp.
                return Convert.ToInt64(timeStampStr);
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(GetTimeStampDelivered));
                Instrumentation.LogError($"Couldn't read timestamp_delivered from /ads response.  Will set it from SDK.", nameof(GetTimeStampDelivered));
                return TimeUtilities.GetTimeStamp();
            }
        }


        /// <summary>
        /// k_tpat is a section of the JSON receieved from the ad server. This function converts the k_tpat section
        /// into a ConcurrentDictionary of a string (key) and a list of strings (value).
        /// </summary>
        /// <returns> The TPAT portion of the response from the ad server.</returns>
        internal ConcurrentDictionary<string, List<string>> GetTpatUrls()
        {
            ConcurrentDictionary<string, List<string>> tpatUrls = new();
            JsonObject tpatJson = m_adMarkupSection![k_tpat].AsObject();
            foreach (var key in tpatJson)
            {
                string nextKey = key.Key;
                // Only entries whose value is a JsonArray are kept, judged by runtime type name,
                // so objects and plain values under "tpat" are skipped.
                if (!"JsonArray".Equals(tpatJson[nextKey].GetType().Name))
                {
                    continue;
                }
                JsonArray tpatList = tpatJson[nextKey].AsArray();
                tpatUrls[nextKey] = ExtractUrlsFromJsonArrayIntoList(tpatList);
            }
            return tpatUrls;
        }

        /***************  PRIVATE METHODS. *****************/

        #region Methods for parsing the response.

        private List<string> ExtractUrlsFromJsonArrayIntoList(JsonArray array)
        {
            // Null elements are skipped, and the rest are added as their ToString() text.
            List<string> resultList = new List<string>();
            if (array != null)
            {
                foreach (JsonNode node in array)
                {
                    if (node != null)
                    {
                        resultList.Add(node.ToString());
                    }
                }
            }
            return resultList;
        }



        private void FillDictionaryWithJsonObjectKeysAndValues(JsonObject section, ConcurrentDictionary<string, string> replacements)
        {
            foreach (var key in section)
            {
                string nextKey = key.Key;
                string nextValue = SafelyGetStringValue(section, nextKey);
                replacements[nextKey] = nextValue;
            }
        }

        private JsonObject? GetAdMarkupSection()
        {
            var adSection = GetAdsSection();
            if (adSection == null)
            {
                return null;
            }
            return adSection[k_adMarkup].AsObject();
        }

        private JsonObject? GetAdsSection()
        {
            // No parsed response, or no "ads" key, gives null, which the constructor then caches
            // as the markup section.
            if (m_jsonResponse == null)
                return null;

            if (m_jsonResponse[k_ads] == null)
            {
                return null;
            }
            // Only the first element of "ads" is read, so any further ads in the response are
            // ignored.
            return m_jsonResponse[k_ads]!.AsArray()[0]!.AsObject()!;
        }

        private JsonObject GetTemplateSettingsSection()
        {
            JsonObject adMarkupSection = GetAdMarkupSection();
            // Each replacements getter calls this, walking root, ads, ad_markup and
            // templateSettings again instead of using the cached markup section.
            return adMarkupSection[k_templateSettings].AsObject()!;
        }

        internal JsonObject GetNormalReplacementsSection()
        {
            JsonObject templateSettingsSection = GetTemplateSettingsSection();
            return templateSettingsSection[k_normal_replacements].AsObject()!;
        }

        private JsonObject GetCacheableReplacementsSection()
        {
            JsonObject templateSettingsSection = GetTemplateSettingsSection();
            return templateSettingsSection[k_cacheable_replacements].AsObject()!;
        }
        #endregion
    }
}
#nullable disable
