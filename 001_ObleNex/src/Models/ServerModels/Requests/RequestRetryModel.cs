/*
 * Global retry delays and attempt counts that request types copy into RetryCount and RetryPeriod
 * when they are constructed.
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
    /// Encapsulates the concept of retrying a HTTP Request. 
    /// </summary>
    internal class RequestRetryModel
    {
        /// <summary>
        /// These are settable statics, so a change affects only requests constructed afterwards.
        /// </summary>
        internal static TimeSpan DelayNormal { get; set; } = TimeSpan.FromSeconds(30);
        internal static TimeSpan DelayForSoftError { get; set; } = TimeSpan.FromSeconds(30);
        internal static TimeSpan DelayForHardError { get; set; } = TimeSpan.FromMinutes(5);
        internal static TimeSpan DelayForQuickBackoff { get; set; } = TimeSpan.FromSeconds(3);

        internal static int RetryAttemptsNormal { get; set; } = 3;
        internal static int RetryAttemptsImportant { get; set; } = 9;
        /// <summary>
        /// TpatRequest uses this value, so such requests retry up to 100 times by default.
        /// </summary>
        internal static int RetryAttemptsCritical { get; set; } = 100;
    }
}
