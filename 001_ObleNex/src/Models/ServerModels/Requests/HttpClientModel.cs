/*
 * Hands out one shared HttpClient, created lazily. It is rebuilt whenever the debugging-proxy flag
 * in DebuggingUtilities has changed since the last build, so toggling the flag reroutes later
 * requests through or around the proxy.
 */
#nullable enable

using System;
using System.Collections.Concurrent;
using System.Net.Http;
using System.Text.Json.Nodes;
using ObleNex.Models.SerializationModels;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Public;

namespace ObleNex.Models.ServerModels.Requests
{
    /// <summary>
    /// Singleton wrapper on the .NET HttpClient class.  Should save us socket
    /// burn by limiting our spin to a single HttpClient which handles connection pooling for us.
    /// </summary>
    internal class HttpClientModel
    {
        private static HttpClient? httpClient = null;
        /// <summary>
        /// Holds the flag value the current client was built with; it is initialised from the flag
        /// at type load.
        /// </summary>
        private static bool s_lastCharlesSetting = DebuggingUtilities.s_useCharlesProxy;

        internal static HttpClient GetHttpClient()
        {
            if (httpClient == null || s_lastCharlesSetting != DebuggingUtilities.s_useCharlesProxy)
            {
                s_lastCharlesSetting = DebuggingUtilities.s_useCharlesProxy;
                if (DebuggingUtilities.s_useCharlesProxy)
                {
                    // Proxy address and port are read only when the client is rebuilt. Changing
                    // them without toggling the flag leaves the existing client unchanged.
                    var proxyUri = $"http://{DebuggingUtilities.s_charlesProxyAddress}:{DebuggingUtilities.s_charlesProxyPort}";
                    var handler = new HttpClientHandler
                    {
                        Proxy = new System.Net.WebProxy(proxyUri),
                        UseProxy = true
                    };
                    httpClient = new HttpClient(handler);
                }
                else
                {
                    httpClient = new HttpClient();
                }

                httpClient.Timeout = TimeSpan.FromMinutes(1);
            }
            return httpClient;
        }
    }
}
#nullable disable
