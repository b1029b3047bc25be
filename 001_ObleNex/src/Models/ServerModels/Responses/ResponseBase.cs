using ObleNex.Models.ServerModels.Requests;

namespace ObleNex.Models.ServerModels.Responses
{
    /// <summary>
    /// The answer to one request. Result starts as DONE; only an error sets it.
    /// </summary>
    internal class ResponseBase
    {
        public RequestBase OriginalRequest { get; set; } = null!;
        public NetworkResultStatus Result { get; set; } = NetworkResultStatus.DONE;

        /// <summary>
        /// The HTTP status code, 0 until an answer arrives.
        /// </summary>
        public int Status { get; set; }
        public string ResponseAsString { get; set; } = string.Empty;

        /// <summary>
        /// Seconds from the Retry-After header.
        /// </summary>
        public ulong RetryAfter { get; set; }
    }
}
