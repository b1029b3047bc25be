using System.Collections.Generic;

namespace ObleNex.Controllers.ControllerInterfaces
{
    internal interface IPublisherAppInfoController
        : IBaseController
    {
        /// <summary>
        /// Returns the publisher_app data for a realtime ad post
        /// </summary>
        IDictionary<string, string> GetDataAsDictionary();

        /// <summary>
        /// Prints all information about the publisher app to the logfile
        /// </summary>
        void LogPublisherInfo();

        /// <summary>
        /// Sets the app ID the publisher gave us if the
        /// publisher didn't provide one, or it was wrong.
        /// </summary>
        void SetPublisherAppId(string appId);

        /// <summary>
        /// Returns the app ID that we will use during init
        /// </summary>
        string GetPublisherAppId();
    }
}
