using ObleNex.Models.ServerModels.Responses;
using System.Collections.Concurrent;

namespace ObleNex.Models.CreativeBundles
{
    internal class CreativeBundleModel
    {
        /// <summary>
        /// Values start at 1, so default(AdBundleState) is 0 and matches no named state.
        /// </summary>
        internal enum AdBundleState
        {
            NEW = 1,
            LOAD = 2,
            READY = 3,
            SEEN = 4,
            BAD = 5,
        }

        AdResponse m_adResponse;

        public string EventId { get; set; }

        /// <summary>
        /// state tracks where we are in the bundle pipeline
        /// </summary>
        public AdBundleState Status { get; set; } = AdBundleState.NEW;

        /// <summary>
        /// AdType tells us what kind of ad this is.
        /// </summary>
        public string AdType { get; set; } = string.Empty;

        /// <summary>
        /// Key == Eventid + filename
        /// Value == http url to download
        /// 
        /// All the RIGHT HAND SIDE DICTIONARIES must math exactly when this object is fully created.
        /// </summary>
        public ConcurrentDictionary<string, string> PartsUrls { get; set; } = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Keyed by the part URL, the values of PartsUrls, and not by the PartsUrls key.
        /// </summary>
        public ConcurrentDictionary<string, string> UrlsDownloaded { get; set; } = new ConcurrentDictionary<string, string>();

        /// <summary>
        /// Key == Eventid + filename
        /// Value == any md5 in the file - could be part of the extension
        /// </summary>
        public ConcurrentDictionary<string, string> PartsMD5 { get; set; } = new ConcurrentDictionary<string, string>();

        public CreativeBundleModel(AdResponse adResponse)
        {
            m_adResponse = adResponse;

            EventId = m_adResponse.EventId;
            AdType = m_adResponse.AdType;
        }

        /// <summary>
        /// Vacuously true when PartsUrls is empty.
        /// </summary>
        internal bool CheckIfAllPartsHaveBeenDownloaded()
        {
            string _;
            foreach (var partURL in PartsUrls.Values)
            {
                if (!UrlsDownloaded.TryGetValue(partURL, out _))
                {
                    return false;
                }
            }

            return true;
        }
    }
}
