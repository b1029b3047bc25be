using ObleNex.Controllers.Privacy;
using ObleNex.Models.ServerModels.Requests;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;
using ObleNex.Public;
using System.Collections.Concurrent;
using System.Collections.Generic;

namespace ObleNex.Controllers.ControllerInterfaces.Privacy
{
    internal interface ICcpaController:
        IBaseController
    {
        /// <summary>
        /// Allows the publisher to tell us if we should opt in or out of/of CCPA
        /// </summary>
        void SetCcpaConsentStatus(CcpaConsentStatus consent);

        /// <summary>
        /// Returns the consent status as set by the publisher
        /// </summary>
        CcpaConsentStatus GetConsentStatus();

        /// <summary>
        /// Returns the CCPA state as a dictionary that can be serialized
        /// </summary>
        ConcurrentDictionary<string, string> GetDataAsDictionary();

        /// <summary>
        /// Returns the privacy data portion of the realtime ad post
        /// </summary>
        Dictionary<string, string> AsRealtimeAdUrlPost();

        /// <summary>
        /// Compares the status sent with the request to the current status and updates it if it
        /// differs.
        /// </summary>
        void UpdateCcpaStatusInCaseItChanged(RequestBase request);
    }
}
