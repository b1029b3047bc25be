/*
 * Holds one ad's fields, which Parse fills from a ParseAdResponseModel, and merges its replacement
 * tables into one lookup through GetAllAdReplacements. Parse reads the plain string fields
 * unguarded, so an exception there leaves Parse. It reads the replacement and tracking sections in
 * two guarded steps, so a failure in one still keeps whatever was read before it.
 */
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.ServerModels.Responses.JSON;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ObleNex.Models.ServerModels.Responses
{
    /// <summary>
    /// An /ads answer, or header-bidding markup taken as one; its fields are empty until Parse.
    /// </summary>
    internal class AdResponse : ResponseBase
    {
        public string EventId { get; private set; } = string.Empty;
        public string CampaignId { get; private set; } = string.Empty;
        public string CreativeId { get; private set; } = string.Empty;
        public string TemplateType { get; private set; } = string.Empty;
        public string TemplateUrl { get; private set; } = string.Empty;
        public string AdType { get; private set; } = string.Empty;
        public string BidToken { get; private set; } = string.Empty;
        public ConcurrentDictionary<string, string> NormalReplacements { get; private set; } = new ConcurrentDictionary<string, string>();
        public ConcurrentDictionary<string, string> CacheableReplacements { get; private set; } = new ConcurrentDictionary<string, string>();
        public ConcurrentDictionary<string, List<string>> TpatUrls { get; private set; } = new ConcurrentDictionary<string, List<string>>();

        /// <summary>
        /// A missing templateSettings or tpat section is logged and leaves its members empty.
        /// </summary>
        internal void Parse(ParseAdResponseModel parser)
        {
            // These reads are not guarded: if one throws, the exception leaves Parse, and the
            // fields after it keep their empty defaults.
            EventId = parser.GetId();
            CampaignId = parser.CampaignId();
            CreativeId = parser.CreativeId();
            TemplateType = parser.GetTemplateType();
            TemplateUrl = parser.TemplateUrl();
            AdType = parser.GetAdType();
            BidToken = parser.BidToken();

            // If GetNormalReplacements succeeds but GetCacheableReplacements throws,
            // NormalReplacements keeps the new table and CacheableReplacements keeps its previous
            // value.
            try
            {
                NormalReplacements = parser.GetNormalReplacements();
                CacheableReplacements = parser.GetCacheableReplacements();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(Parse));
            }

            // Read in its own try, so a broken templateSettings section does not cost the tracking
            // URLs, and a broken tpat section does not cost the replacements.
            try
            {
                TpatUrls = parser.GetTpatUrls();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(Parse));
            }
        }

        /// <summary>
        /// A new dictionary of the normal replacements, the cacheable ones (their URLs) and
        /// "templateURL".
        /// </summary>
        internal ConcurrentDictionary<string, string> GetAllAdReplacements()
        {
            // Copying into a new dictionary means the merges below never change NormalReplacements
            // itself.
            var replacements = new ConcurrentDictionary<string, string>(NormalReplacements);
            // A key in both tables takes the cacheable value: normal {A: "1"} and cacheable {A:
            // "x"} give A = "x".
            foreach (var pair in CacheableReplacements)
            {
                replacements[pair.Key] = pair.Value;
            }
            // Set last, so a replacement that is itself named templateURL is overwritten by
            // TemplateUrl.
            replacements["templateURL"] = TemplateUrl;
            return replacements;
        }
    }
}
