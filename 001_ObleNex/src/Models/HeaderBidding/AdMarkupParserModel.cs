/*
 * Pulls the ad markup string out of a bid response JSON and caches it.
 */
using ObleNex.Models.ServerModels.Responses.JSON;
using System.Text.Json.Nodes;

namespace ObleNex.Models.HeaderBidding
{
    internal class AdMarkupParserModel : ParserBase
    {
        /// <summary>
        /// Cache for AdUnit. Only a non-blank value is reused, so an empty result is parsed again
        /// on each read.
        /// </summary>
        string m_adMarkup = string.Empty;

        public AdMarkupParserModel(string jsonText) : base(jsonText)
        {
        }

        public string AdUnit
        {
            get
            {
                // short circuit
                if (!string.IsNullOrWhiteSpace(m_adMarkup))
                {
                    return m_adMarkup;
                }

                var jsonObject = SafelyGetMainObject();
                if (jsonObject == null)
                {
                    return string.Empty;
                }

                // Takes seatbid[0].bid[0].adm; e.g. {"seatbid":[{"bid":[{"adm":"<div/>"}]}]}
                // yields "<div/>". Absent or empty arrays leave the value empty.
                var seatbid = SafelyGetArray(jsonObject, "seatbid");
                if (seatbid != null)
                {
                    if (seatbid.Count > 0)
                    {
                        var firstSeatbid = SafelyGetFirstArrayElement(seatbid);

                        var bids = SafelyGetArray(firstSeatbid, "bid");
                        if (bids != null)
                        {
                            if (bids.Count > 0)
                            {
                                var firstBid = SafelyGetFirstArrayElement(bids);

                                m_adMarkup = SafelyGetStringValue(firstBid, "adm");
                            }
                        }
                    }
                }

                return m_adMarkup;
            }
        }
    }
}
