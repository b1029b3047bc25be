/*
 * Base for every request type, holding method, URL, payload, headers, retry and state settings
 * with defaults. Each subclass sets its own options in ConfigureRequestOptions, which the
 * constructor calls.
 */
using System;
using System.Collections.Concurrent;
using System.Text.Json.Nodes;
using ObleNex.Models.SerializationModels;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;

namespace ObleNex.Models.ServerModels.Requests
{
    /// <summary>
    /// Base class for all requests for resources.  Holds all members required to specify request.
    /// </summary>
    abstract class RequestBase
    {
        public abstract void ConfigureRequestOptions();

        public int RetryPass { get; set; } = 0;
        public ConcurrentDictionary<string, string> Data = new ConcurrentDictionary<string, string>();
        public NetworkResultContentType ExpectedContentType { get; set; } = NetworkResultContentType.ANY;
        public string Group { get; set; } = string.Empty;
        public ConcurrentDictionary<string, string> Headers { get; set; } = new ConcurrentDictionary<string, string>();
        /// <summary>
        /// A fresh Guid is assigned per constructed instance; Clone keeps the original's Id.
        /// </summary>
        public string Id { get; set; } = Guid.NewGuid().ToString();
        public NetworkRequestMethod Method { get; set; } = NetworkRequestMethod.GET;
        public ConcurrentDictionary<string, string> Query { get; set; } = new ConcurrentDictionary<string, string>();
        public int RetryCount { get; set; } = 1;
        public TimeSpan RetryPeriod { get; set; } = TimeSpan.FromSeconds(30);
        public NetworkRequestState State { get; set; } = NetworkRequestState.NEW;
        public string Url { get; set; } = string.Empty;
        public DateTime When { get; set; } = DateTime.UtcNow;

        public bool UseGzip { get; set; } = false;

        public bool AsFile { get; set; } = false;

        public string Cid { get; set; } = string.Empty; // cid is also campaign ID for APIs.
        public string Cid2 { get; set; } = string.Empty;


        public RequestBase()
        {
            // The initialisers above run first, so an override only sets what differs. The
            // subclass constructor body runs after this call.
            ConfigureRequestOptions();
        }

        public RequestBase Clone()
        {
            // MemberwiseClone is shallow, so the clone shares the Data, Headers and Query
            // dictionaries with the original.
            return (RequestBase)this.MemberwiseClone();
        }
    }
}
