using ObleNex.Models.ServerModels.Responses;
using System.Collections.Generic;

namespace ObleNex.Models
{
    /// <summary>
    /// The tracking URLs an ad response lists, by event name.
    /// </summary>
    internal class TpatsModel
    {
        private AdResponse m_adResponse;

        public TpatsModel(AdResponse adResponse)
        {
            m_adResponse = adResponse;
        }

        /// <summary>
        /// Empty for an event the response does not list.
        /// </summary>
        internal List<string> GetTpats(string tpatEvent)
        {
            if (m_adResponse.TpatUrls.TryGetValue(tpatEvent, out List<string>? urls))
            {
                return urls;
            }
            return new List<string>();
        }
    }
}
