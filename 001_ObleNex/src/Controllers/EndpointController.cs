/*
 * Holds the server endpoint URLs as mutable strings that start empty, except the config endpoint,
 * which starts at a default host joined with /config. AddConfigPathToUrl replaces the config
 * endpoint with a given base joined with config. It ignores blank input and logs any exception.
 */
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.ServerModels.Responses;
using System;
using System.Threading.Tasks;

namespace ObleNex.Controllers
{
    internal class EndpointController : ControllerInterfaces.IEndpointController
    {
        public string ConfigEndpoint { get; set; } = string.Empty;

        /// <summary>
        /// Like the other endpoints except the config one, it stays empty until assigned from
        /// outside this class.
        /// </summary>
        public string NewEndpoint { get; set; } = string.Empty;

        public string AdsEndpoint { get; set; } = string.Empty;

        public string CacheBustEndpoint { get; set; } = string.Empty;

        public string LogEndpoint { get; set; } = string.Empty;

        public string EarlyRewardEndpoint { get; set; } = string.Empty;

        public string SdkBiEndpoint { get; set; } = string.Empty;

        public EndpointController()
        {
            // Start out with the default config end point.
            this.ConfigEndpoint = Models.ServerModels.UrlUtilities.UriCombine("https://config.ads.example/", "/config");
        }

        /// <summary>
        /// A null, empty or whitespace argument leaves the current ConfigEndpoint unchanged; it is
        /// not cleared.
        /// </summary>
        public void AddConfigPathToUrl(string endpoint)
        {
            try
            {
                // Only execute if we got a valid parameter.
                if (string.IsNullOrWhiteSpace(endpoint))
                {
                    Instrumentation.LogWarning("Received bad endpoint.  Ignoring...", nameof(AddConfigPathToUrl));
                    return;
                }

                // Add the path
                ConfigEndpoint = Models.ServerModels.UrlUtilities.UriCombine(endpoint, "config");
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(AddConfigPathToUrl));
            }
        }

        public async Task<bool> WaitUntilReady()
        {
            // Completes at once with true, since nothing here loads asynchronously.
            await Task.CompletedTask; // Don't fail, because there's no need to wait.
            return true;
        }
    }
}
