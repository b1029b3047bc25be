using ObleNex.Public;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ObleNex.Controllers.ControllerInterfaces
{
    internal interface IInitializationController :
        IBaseController
    {
        IDictionary<string, string> GetDataAsDictionary();

        /// <summary>
        /// Exactly one of the two callbacks is meant to report the result. The returned task
        /// completes with a success flag.
        /// </summary>
        Task<bool> Start(
            string appID,
            ObleNexConfig config,
            EventHandler<InitializationSuccessEventArgs> onInitCompleted,
            EventHandler<InitializationFailureEventArgs> onInitFailed);

        bool HeartbeatEnabled { get; }

        /// <summary>
        /// Publisher has asked not to send platform (OS-level) Advertiser IDs
        /// </summary>
        bool PlatformDisableAdId { get; set; }

        /// <summary>
        /// Publisher has asked not to use an ASHWID.
        /// </summary>
        bool PublisherDisabledAshwid { get; set; }
    }
}
