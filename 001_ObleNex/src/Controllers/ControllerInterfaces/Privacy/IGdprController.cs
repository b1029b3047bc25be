using ObleNex.Controllers.Privacy;
using ObleNex.Models.ServerModels.Requests;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;
using ObleNex.Public;
using System;
using System.Collections.Generic;

namespace ObleNex.Controllers.ControllerInterfaces.Privacy
{
    internal interface IGdprController :
        IBaseController
    {
        /// <summary>
        /// Boolean flag that represents whether or not GDPR is enabled for this SDK
        /// </summary>
        bool GDPREnabled { get; set; }

        /// <summary>
        /// Fired when the SDK receives a GDPR status from the server.
        /// </summary>
        event Action<bool> GdprEnabledChanged;

        /// <summary>
        /// Whether or not we should show users the full-screen notice
        /// </summary>
        bool ConsentRequired { get; }

        /// <summary>
        /// Text showed in modal as field Title
        /// </summary>
        string ConsentTitle { get; set; }

        /// <summary>
        /// Text showed in modal as field Message
        /// </summary>
        string ConsentMessage { get; set; }

        /// <summary>
        /// Version of privacy policy the user sees
        /// </summary>
        string ConsentMessageVersion { get; set; }

        /// <summary>
        /// Text showed in modal as field "Accept" button
        /// </summary>
        string ConsentAcceptButtonText { get; set; }

        /// <summary>
        /// Text showed in modal as field "Dissmiss" button
        /// </summary>
        string ConsentDenyButtonText { get; set; }

        /// <summary>
        /// Set the status if the publisher has told us
        /// </summary>
        void SetConsentStatusByPublisher(GdprConsentStatusInternal status, string version);

        /// <summary>
        /// Set the status as specified in the consent modal
        /// </summary>
        void SetConsentStatusByModalDialog(GdprConsentStatusInternal status);

        /// <summary>
        /// Resets the state to unknown
        /// </summary>
        void ResetConsentStatusToUnknown();

        /// <summary>
        /// Internal view of the consent status (a richer set)
        /// </summary>
        GdprConsentStatusInternal GetInternalConsentStatus();

        /// <summary>
        /// Whatch for consent timeouts
        /// </summary>
        void WatchForTimeout();

        /// <summary>
        /// Check if the consent is not expired, or reset if is
        /// </summary>
        void CheckWatchForTimeout();

        /// <summary>
        /// Serializes the state of this object
        /// </summary>
        System.Collections.Generic.IDictionary<string, string> GetDataAsDictionary();

        /// <summary>
        /// Returns the privacy data portion of the realtime ad post
        /// </summary>
        Dictionary<string, string> AsRealtimeAdUrlPost();

        /// <summary>
        /// Looks at a config response and parses gdpr data from it, storing internal state as appropriate.
        /// </summary>
        void GetGdprSettingsFromConfigResponse(ConfigResponse response, ParseConfigResponseModel parser);

        /// <summary>
        /// For creatives that display their own UI
        /// </summary>
        void HandleMraidConsentAction(Dictionary<string, string> commandParams);
    }
}
