/*
 * Parses a JSON payload that holds a version number, a compressed ad unit and a list of impression
 * URLs. GetStringFromAdmRealTime base64-decodes and gunzips the adunit field through
 * EncodeAndDecodeUtils, trims the result and caches it. GetTrackingUrlsFromAdmRealTime returns the
 * impression list, also cached. IsValid accepts only version 2 with a non-blank decoded ad unit;
 * because it calls the decoder, it also fills the markup cache.
 */
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.ServerModels.Responses.JSON;
using System.Reflection;
using System.Text.Json.Nodes;

namespace ObleNex.Models.HeaderBidding
{
    internal class AdmForRealTimeAdParserModel : ParserBase
    {
        const string k_adunit = "adunit";
        const string k_version = "version";

        const string k_impression = "impression";

        string m_adMarkup = string.Empty;

        public AdmForRealTimeAdParserModel(string jsonText) : base(jsonText)
        {
        }

        public string GetStringFromAdmRealTime()
        {
            // Only non-blank markup is cached, so an empty result is decoded again on each call.
            if (!string.IsNullOrWhiteSpace(m_adMarkup))
            {
                return m_adMarkup;
            }

            var jsonObject = SafelyGetMainObject();
            if (jsonObject == null)
            {
                return string.Empty;
            }
            // else

#pragma warning disable CS0219 // Variable is assigned but its value is never used
            var version = SafelyGetIntValue(jsonObject, k_version);
#pragma warning restore CS0219 // Variable is assigned but its value is never used

            var adunit = SafelyGetStringValue(jsonObject, k_adunit);

            // Invalid base64 or non-gzip data throws here, and the exception reaches the caller,
            // including through IsValid.
            m_adMarkup = EncodeAndDecodeUtils.UnEncodeAndUnGzipString(adunit);
            if (m_adMarkup == null)
            {
                m_adMarkup = string.Empty;
            }

            // Because of the trim, whitespace-only markup counts as empty for IsValid.
            m_adMarkup = m_adMarkup.Trim();

            return m_adMarkup;
        }

        List<string>? m_trackingUrls = null;

        public List<string> GetTrackingUrlsFromAdmRealTime()
        {
            // Unlike the markup cache, this one stores an empty list too, so the JSON is read only
            // once.
            if (m_trackingUrls != null)
            {
                return m_trackingUrls;
            }

            var jsonObject = SafelyGetMainObject();
            if (jsonObject == null)
            {
                m_trackingUrls = new List<string>();
                return m_trackingUrls;
            }
            // else

            var impression = SafelyGetList(jsonObject, k_impression);
            if (impression == null)
            {
                m_trackingUrls = new List<string>();
                return m_trackingUrls;
            }

            m_trackingUrls = GetStringListFromJson(impression);

            return m_trackingUrls;
        }

        internal bool IsValid()
        {
            if (m_jsonResponse == null)
            {
                return false;
            }

            var jsonObject = SafelyGetMainObject();
            if (jsonObject == null)
            {
                return false;
            }
            // else

            var version = SafelyGetIntValue(jsonObject, k_version);
            // Any version other than 2 is rejected before the ad unit is decoded.
            if (version != 2)
            {
                Instrumentation.LogError($"Unsupported AdmForRealTime version: {version}", MethodBase.GetCurrentMethod()!.Name);
                return false;
            }

            if (string.IsNullOrWhiteSpace(GetStringFromAdmRealTime()))
            {
                Instrumentation.LogError("AdmForRealTime adunit is empty.", MethodBase.GetCurrentMethod()!.Name);
                return false;
            }

            return true;
        }
    }
}
