/*
 * Holds GDPR consent state and turns it into request parameters. The enabled flag and the dialog
 * texts live on this object and are filled from a config response. Status, source, timestamp and
 * message version are read from and written to InstanceController.PersistentSettingsController.
 * Consent can come from the publisher, the consent dialog or an MRAID command, and all three
 * routes end in UpdateConsentStatus. WatchForTimeout arms a timeout watch, and
 * CheckWatchForTimeout resolves it by turning a status that is still unknown into
 * denied-by-timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObleNex.Controllers.ControllerInterfaces;
using ObleNex.Controllers.ControllerInterfaces.Privacy;
using ObleNex.CrossCuttingConcerns;
using ObleNex.CrossCuttingConcerns.Utilities;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.ServerModels.Responses.JSON;

namespace ObleNex.Controllers.Privacy
{
    class GdprController : IGdprController, IBaseController
    {
        /// <summary>
        /// When true, GDPREnabled reads as true and its setter does nothing.
        /// </summary>
        internal static bool s_gdprDebugOverride;

        /// <summary>
        /// Raised with the new value each time the setter stores one. The value may match the old
        /// one.
        /// </summary>
        public event Action<bool>? GdprEnabledChanged = null;
        
        private bool m_gdprEnabled = false;
        /// <summary>
        /// Example: with the override on, setting false changes nothing, raises no event and still
        /// reads true.
        /// </summary>
        public bool GDPREnabled
        {
            get
            {
                return m_gdprEnabled || s_gdprDebugOverride;
            }
            set
            {
                if (s_gdprDebugOverride)
                {
                    Instrumentation.LogWarning("GDPR Debug Override is enabled, ignoring GDPREnabled setting.");
                    return;
                }

                m_gdprEnabled = value;
                try
                {
                    // A handler that throws is logged here, so the setter never fails because of a
                    // listener.
                    GdprEnabledChanged?.Invoke(m_gdprEnabled);
                }
                catch (Exception e)
                {
                    Instrumentation.LogException(e);
                }
            }
        }
        
        
        /// <summary>
        /// These dialog texts start as null and are filled by GetGdprSettingsFromConfigResponse.
        /// </summary>
        public string? ConsentTitle { get; set; } = null;
        public string? ConsentMessage { get; set; } = null;
        public string? ConsentAcceptButtonText { get; set; } = null;
        public string? ConsentDenyButtonText { get; set; } = null;
         
        /// <summary>
        /// Reads and writes the version stored with the user's consent. That is a different setting
        /// from the last version received from the server.
        /// </summary>
        public string ConsentMessageVersion
        {
            get
            {
                return InstanceController.PersistentSettingsController.GdprConsentMessageVersion;
            }
            set
            {
                InstanceController.PersistentSettingsController.GdprConsentMessageVersion = value;
            }
        }

        /// <summary>
        /// True only while no consent value has been recorded, whatever the source.
        /// </summary>
        protected bool StillNeedUserConsent
        {
            get
            {
                return InstanceController.PersistentSettingsController.GdprConsentStatus == GdprConsentStatusInternal.ConsentUnknown;
            }
        }
        
        /// <summary>
        /// Example: GDPR enabled with status ConsentUnknown gives true. Any recorded status, or
        /// GDPR disabled, gives false.
        /// </summary>
        public bool ConsentRequired
        {
            get
            {
                return GDPREnabled && StillNeedUserConsent;
            }
        }

        public async Task<bool> WaitUntilReady()
        {
            await Task.CompletedTask;
            return true;
        }

        /// <summary>
        /// An unknown status clears the timestamp to 0 and the version to empty. Any other status
        /// records the current time and the given version. The source is stored in both cases.
        /// </summary>
        private void UpdateConsentStatus(GdprConsentStatusInternal status, ZentezaConsentSource source, string version)
        {
            var persistentSettingsController = InstanceController.PersistentSettingsController;
            persistentSettingsController.GdprConsentStatus = status;
            persistentSettingsController.GdprConsentSource = source;

            if (status == GdprConsentStatusInternal.ConsentUnknown)
            {
                persistentSettingsController.GdprConsentTimestamp = 0;
                persistentSettingsController.GdprConsentMessageVersion = string.Empty;
            }
            else
            {
                persistentSettingsController.GdprConsentTimestamp = TimeUtilities.GetTimeStamp();
                persistentSettingsController.GdprConsentMessageVersion = version;
            }
        }

        /// <summary>
        /// Records the publisher as the consent source, with the version the publisher supplies.
        /// </summary>
        public void SetConsentStatusByPublisher(GdprConsentStatusInternal status, string version)
        {
            UpdateConsentStatus(status, ZentezaConsentSource.Publisher, version);
        }

        /// <summary>
        /// Stops the timeout watch first, so a later CheckWatchForTimeout does not overwrite the
        /// user's choice. The version used is the last one received from the server.
        /// </summary>
        public void SetConsentStatusByModalDialog(GdprConsentStatusInternal status)
        {
            StopWatchingForTimeout();

            var persistentSettingsController = InstanceController.PersistentSettingsController;
            var realtimeConsentMessageVersionCopy = persistentSettingsController.GdprLastConsentMessageVersionFromServer;
            UpdateConsentStatus(status, ZentezaConsentSource.ZentezaModal, realtimeConsentMessageVersionCopy);
        }

        /// <summary>
        /// Gives the same stored result as UpdateConsentStatus with ConsentUnknown and the
        /// Publisher source.
        /// </summary>
        public void ResetConsentStatusToUnknown()
        {
            InstanceController.PersistentSettingsController.GdprConsentStatus = GdprConsentStatusInternal.ConsentUnknown;
            InstanceController.PersistentSettingsController.GdprConsentTimestamp = 0;
            InstanceController.PersistentSettingsController.GdprConsentSource = ZentezaConsentSource.Publisher;
            InstanceController.PersistentSettingsController.GdprConsentMessageVersion = string.Empty;
        }

        /// <summary>
        /// Reports the same four values as AsRealtimeAdUrlPost, under different key names.
        /// </summary>
        public IDictionary<string, string> GetDataAsDictionary()
        {
            return new Dictionary<string, string>
                {
                    { "user[gdpr][consent_status]", GdprConsentStatusInServerFormat() },
                    { "user[gdpr][consent_source]", GdprConsentSourceInServerFormat() },
                    { "user[gdpr][s(consent_message_version)]", GdprConsentMessageVersionInServerFormat() },
                    { "user[gdpr][consent_timestamp]", InstanceController.PersistentSettingsController.GdprConsentTimestamp.ToString() }
                };
        }

        public Dictionary<string, string> AsRealtimeAdUrlPost()
        {
            return new Dictionary<string, string>
                {
                    { "user[gdpr][status]", GdprConsentStatusInServerFormat() },
                    { "user[gdpr][source]", GdprConsentSourceInServerFormat() },
                    { "user[gdpr][s(message_version)]", GdprConsentMessageVersionInServerFormat() },
                    { "user[gdpr][timestamp]", InstanceController.PersistentSettingsController.GdprConsentTimestamp.ToString() }
                };
        }

        public GdprConsentStatusInternal GetInternalConsentStatus()
        {
            return InstanceController.PersistentSettingsController.GdprConsentStatus;
        }

        /// <summary>
        /// Arms the watch only while consent is required. The flag is stored in the settings
        /// controller, so a later CheckWatchForTimeout call finds it.
        /// </summary>
        public void WatchForTimeout()
        {
            if (!ConsentRequired)
            {
                return;
            }
            
            var persistentSettingsController = InstanceController.PersistentSettingsController;
            if (persistentSettingsController.GdprConsentStatus != GdprConsentStatusInternal.ConsentUnknown)
            {
                Instrumentation.LogWarning("Not watching for GDPR Consent Timeout, because we've already set a value.");
                return;
            }
            // The watch stays set until CheckWatchForTimeout or a dialog choice clears it.
            persistentSettingsController.WatchForGDPRTimeout = true;
        }

        /// <summary>
        /// Clears the watch before checking, so each armed watch is resolved only once. If no
        /// choice was recorded, the status becomes ConsentDeniedByTimeout, recorded with the modal
        /// dialog as its source.
        /// </summary>
        public void CheckWatchForTimeout()
        {
            try
            {
                var persistentSettingsController = InstanceController.PersistentSettingsController;
                if (persistentSettingsController.WatchForGDPRTimeout)
                {
                    StopWatchingForTimeout();
                    
                    // For some reason, if we haven't set it to be anything as of yet, then it counts as a timeout...
                    if (persistentSettingsController.GdprConsentStatus == GdprConsentStatusInternal.ConsentUnknown)
                    {
                        SetConsentStatusByModalDialog(GdprConsentStatusInternal.ConsentDeniedByTimeout);
                        Instrumentation.LogMessage("User didn't click on GDPR dialog button -- setting Consent to Timeout");
                    }
                }
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
            }
        }

        private void StopWatchingForTimeout()
        {
            var persistentSettingsController = InstanceController.PersistentSettingsController;
            persistentSettingsController.WatchForGDPRTimeout = false;
        }

        private string GdprConsentStatusInServerFormat()
        {
            var status = InstanceController.PersistentSettingsController.GdprConsentStatus;
            return GetGdprConsentStatusInServerFormat(status);
        }

        public const int hiddenZentezaTimeoutStatus = 30;
        public const int hiddenZentezaUnknownStatus = 40;

        /// <summary>
        /// Values outside the four listed cases also map to "unknown".
        /// </summary>
        internal static string GetGdprConsentStatusInServerFormat(GdprConsentStatusInternal status)
        {
            switch(status)
            {
                case GdprConsentStatusInternal.ConsentAccepted: return k_serverOptedIn;
                case GdprConsentStatusInternal.ConsentDenied: return k_serverOptedOut;
                case GdprConsentStatusInternal.ConsentDeniedByTimeout: return k_serverOptedOutByTimeout;
                case GdprConsentStatusInternal.ConsentUnknown: return k_serverUnknown;
            }
            
            return k_serverUnknown;
        }

        private const string k_serverOptedIn = "opted_in";
        private const string k_serverOptedOut = "opted_out";
        private const string k_serverOptedOutByTimeout = "opted_out_by_timeout";
        private const string k_serverUnknown = "unknown";

        /// <summary>
        /// A source outside the two known values is logged and reported as the publisher.
        /// </summary>
        private string GdprConsentSourceInServerFormat()
        {
            switch (InstanceController.PersistentSettingsController.GdprConsentSource)
            {
                case ZentezaConsentSource.Publisher: return k_serverPublisherSource;
                case ZentezaConsentSource.ZentezaModal: return k_serverModalDialogSource;
            }

            Instrumentation.LogError("Bad GDPR Consent Status -- sending server 'unknown'");
            return k_serverPublisherSource;
        }

        internal const string k_serverPublisherSource = "publisher";
        internal const string k_serverModalDialogSource = "zenteza_modal";

        /// <summary>
        /// Returns a fixed marker string instead of the stored version when the status is unknown
        /// or the stored version is blank.
        /// </summary>
        private string GdprConsentMessageVersionInServerFormat()
        {
            if (InstanceController.PersistentSettingsController.GdprConsentStatus == GdprConsentStatusInternal.ConsentUnknown)
            {
                return "---EMPTY---_JSON--VALUE--";
            }
            var version = InstanceController.PersistentSettingsController.GdprConsentMessageVersion;
            if (string.IsNullOrWhiteSpace(version))
            {
                return "---EMPTY---_JSON--VALUE--";
            }
            return version;
        }

        /// <summary>
        /// A null response or parser is logged and ignored. The values are written through
        /// InstanceController.GdprController, so setting GDPREnabled there raises
        /// GdprEnabledChanged for that instance.
        /// </summary>
        public void GetGdprSettingsFromConfigResponse(ConfigResponse response, ParseConfigResponseModel parser)
        {
            try
            {
                if (response == null || parser == null)
                {
                    Instrumentation.LogError("GetGdprSettingsFromConfigResponse called with null response or parser");
                    return;
                }
                
                InstanceController.GdprController.GDPREnabled = parser.GetGdprEnabled();
                InstanceController.GdprController.ConsentTitle = parser.GetGdprConsentTitle();
                InstanceController.GdprController.ConsentMessage = parser.GetGdprConsentMessage();
                InstanceController.GdprController.ConsentAcceptButtonText = parser.GetGdprConsentAcceptButtonText();
                InstanceController.GdprController.ConsentDenyButtonText = parser.GetGdprConsentDenyButtonText(); 
                
                // Stored as the last version from the server. SetConsentStatusByModalDialog later
                // copies it into the recorded consent.
                var consentMessageVersion = parser.GetGdprConsentMessageVersion();
                InstanceController.PersistentSettingsController.GdprLastConsentMessageVersionFromServer = consentMessageVersion;
                Instrumentation.LogMessage($"Setting to Consent Message Version to {consentMessageVersion}");
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
            }
        }

        /// <summary>
        /// Needs an "event" entry holding one of the three server status strings, compared without
        /// regard to case. Anything else, including "unknown", is logged and changes nothing.
        /// </summary>
        public void HandleMraidConsentAction(Dictionary<string, string> commandParams)
        {
            if (commandParams == null || !commandParams.ContainsKey("event"))
            {
                Instrumentation.LogError("HandleMraidConsentAction called with null commandParams or missing 'status' key");
                return;
            }
            var consentStatusFromMraidCommand = commandParams["event"];
            var consentStatus = GdprConsentStatusInternal.ConsentUnknown;
            switch (consentStatusFromMraidCommand.ToLower())
            {
                case k_serverOptedIn:
                    consentStatus = GdprConsentStatusInternal.ConsentAccepted;
                    break;
                case k_serverOptedOut:
                    consentStatus = GdprConsentStatusInternal.ConsentDenied;
                    break;
                case k_serverOptedOutByTimeout:
                    consentStatus = GdprConsentStatusInternal.ConsentDeniedByTimeout;
                    break;  
                default:
                    Instrumentation.LogError("Unknown GDPR Consent Status received from MRAID: " + consentStatusFromMraidCommand);
                    return;
            }
            var version = commandParams.ContainsKey("version") ? commandParams["version"] : string.Empty;
            // The choice is recorded with the version stored before this call. The "version"
            // entry, or an empty string if it is missing, only replaces the stored server version
            // afterwards.
            SetConsentStatusByModalDialog(consentStatus);
            InstanceController.PersistentSettingsController.GdprLastConsentMessageVersionFromServer = version;
        }
    }
}
