/*
 * Maps the public CCPA consent choice to an internal status kept in persistent settings, and
 * renders the stored status as one of two server strings under a single form key.
 * GetDataAsDictionary and AsRealtimeAdUrlPost both emit that key for outgoing data.
 * UpdateCcpaStatusInCaseItChanged rewrites the key in a request that was queued earlier, so a
 * request built before a consent change still carries the current value when it is sent. An
 * Unknown or unmatched stored status reads back as opted in.
 */
using ObleNex.Models.ServerModels.Requests;

namespace ObleNex.Controllers.Privacy
{
    internal class CcpaController : ControllerInterfaces.Privacy.ICcpaController
    {
        /// <summary>
        /// Form key under which the status travels in request data; UpdateCcpaStatusInCaseItChanged
        /// looks for this same key in queued requests.
        /// </summary>
        private const string k_ccpaKey = "user[ccpa][status]";
        private const string k_serverOptedIn = "opted_in";
        private const string k_serverOptedOut = "opted_out";

        /// <summary>
        /// Needs no setup, so it completes at once with true.
        /// </summary>
        public async Task<bool> WaitUntilReady()
        {
            await Task.CompletedTask;
            return true;
        }

        public void SetCcpaConsentStatus(Public.CcpaConsentStatus consent)
        {
            // Starting value, so any enum value other than the two matched cases is stored as
            // OptedIn.
            CcpaConsentStatusInternal newStatus = CcpaConsentStatusInternal.OptedIn;

            switch (consent)
            {
                case Public.CcpaConsentStatus.OptedIn:
                    newStatus = CcpaConsentStatusInternal.OptedIn;
                    break;
                case Public.CcpaConsentStatus.OptedOut:
                    newStatus = CcpaConsentStatusInternal.OptedOut;
                    break;
            }

            // Writes to persistent settings, which GetConsentStatus reads back for every later
            // request.
            InstanceController.PersistentSettingsController.CcpaInternalConsentStatus = newStatus;
        }

        public Public.CcpaConsentStatus GetConsentStatus()
        {
            CcpaConsentStatusInternal currentStatus = InstanceController.PersistentSettingsController.CcpaInternalConsentStatus;

            // Unknown, and any value not matched here, falls through to the OptedIn return below.
            switch (currentStatus)
            {
                case CcpaConsentStatusInternal.OptedIn:
                    return Public.CcpaConsentStatus.OptedIn;
                case CcpaConsentStatusInternal.OptedOut:
                    return Public.CcpaConsentStatus.OptedOut;
                case CcpaConsentStatusInternal.Unknown:
                    // default to OptedIn
                    break;
            }

            return Public.CcpaConsentStatus.OptedIn;
        }

        public System.Collections.Concurrent.ConcurrentDictionary<string, string> GetDataAsDictionary()
        {
            System.Collections.Concurrent.ConcurrentDictionary<string, string> dict = new();
            dict.TryAdd(k_ccpaKey, CcpaConsentStatusInServerFormat());
            return dict;
        }

        public Dictionary<string, string> AsRealtimeAdUrlPost()
        {
            return new Dictionary<string, string>
            {
                { k_ccpaKey, CcpaConsentStatusInServerFormat() }
            };
        }

        /// <summary>
        /// Example: stored OptedOut, so GetConsentStatus returns OptedOut and the server string is
        /// "opted_out"; any other outcome yields "opted_in".
        /// </summary>
        private string CcpaConsentStatusInServerFormat()
        {
            switch (GetConsentStatus())
            {
                case Public.CcpaConsentStatus.OptedIn:
                    return k_serverOptedIn;
                case Public.CcpaConsentStatus.OptedOut:
                    return k_serverOptedOut;
            }
            return k_serverOptedIn;
        }

        public void UpdateCcpaStatusInCaseItChanged(RequestBase request)
        {
            try
            {
                // Requests without a data dictionary are left unchanged.
                if (request.Data == null)
                {
                    return;
                }

                // Only an existing entry is overwritten, so a request that never carried CCPA data
                // does not gain it here.
                if (request.Data.ContainsKey(k_ccpaKey))
                {
                    request.Data[k_ccpaKey] = CcpaConsentStatusInServerFormat();
                }
            }
            catch (Exception error)
            {
                // The failure is logged and swallowed, so the caller's send loop goes on with the
                // next request.
                CrossCuttingConcerns.Instrumentation.LogException(error, "UpdateCcpaStatusInCaseItChanged");
            }
        }
    }
}
