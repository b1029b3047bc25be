using ObleNex.Controllers.Privacy;
using System;

namespace ObleNex.Controllers.ControllerInterfaces
{
    internal interface IPersistentSettingsController :
        IBaseController
    {
        /// <summary>
        /// Publisher has asked to not send platform ad id
        /// </summary>
        bool PlatformDisabledAdId { get; set; }

        /// <summary>
        /// Stores whether the publisher disabled the MSAID.
        /// </summary>
        bool PlatformDisabledMsaid { get; set; }

        /// <summary>
        /// Status of COPPA settings
        /// </summary>
        bool? CoppaConsentStatus { get; set; }

        /// <summary>
        /// Remove all COPPA settings
        /// </summary>
        void RemoveAllCoppaSettings();

        /// <summary>
        /// Internal View of CCPA status
        /// </summary>
        CcpaConsentStatusInternal CcpaInternalConsentStatus { get; set; }

        /// <summary>
        /// Remove all CCPA settings
        /// </summary>
        void RemoveAllCcpaSettings();

        /// <summary>
        /// Internal view of GDPR status
        /// </summary>
        GdprConsentStatusInternal GdprConsentStatus { get; set; }

        /// <summary>
        /// Status Publisher, ZentezaModal
        /// </summary>
        ZentezaConsentSource GdprConsentSource { get; set; }

        /// <summary>
        /// Version that the GDPR consent was collected with
        /// </summary>
        string GdprConsentMessageVersion { get; set; }

        /// <summary>
        /// Time at which consent status was set
        /// </summary>
        long GdprConsentTimestamp { get; set; }

        /// <summary>
        /// Remove all GDPR settings
        /// </summary>
        void RemoveAllGDPRSettings();

        /// <summary>
        /// Once enabled, check for timeouts and take action
        /// </summary>
        bool WatchForGDPRTimeout { get; set; }

        /// <summary>
        /// Last version that we saw from the server in a config response
        /// </summary>
        string GdprLastConsentMessageVersionFromServer { get; set; }

        /// <summary>
        /// Extension provided to the initialization call by the publisher
        /// </summary>
        string ConfigExtension { get; set; }
    }
}
