/*
 * Decides whether advertising identifiers may be sent. One private check combines the publisher's
 * ad-id setting with GDPR, CCPA and COPPA status, and the two getters return an empty string
 * instead of the id whenever it says so.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObleNex.Controllers.ControllerInterfaces;
using ObleNex.Controllers.ControllerInterfaces.Privacy;
using ObleNex.Controllers.ControllerInterfaces.Placements;
using ObleNex.Models.CreativeBundles;
using ObleNex.Models.ServerModels;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Public;
using ObleNex.Models.HeaderBidding;

namespace ObleNex.Controllers.Privacy
{
    class PrivacyController : IPrivacyController, IBaseController
    {
        /// <summary>
        /// Checked in order, and the first true condition ends the check. No initialization
        /// controller, the platform ad-id disable flag, GDPR denied (directly or by timeout), CCPA
        /// opted out, or COPPA set to true each block all ids.
        /// </summary>
        private bool DisableAllIds
        {
            get
            {
                if (InstanceController.InitializationController == null)
                {
                    // We don't know what the publisher wants, so we assume that they don't want us to use the ids.
                    return true;
                }

                if (InstanceController.InitializationController.PlatformDisableAdId)
                {
                    return true;
                }
                
                // An unknown or accepted GDPR status does not block ids here.
                var gdprConsentStatus = InstanceController.GdprController.GetInternalConsentStatus();
                if(gdprConsentStatus == GdprConsentStatusInternal.ConsentDenied || 
                    gdprConsentStatus == GdprConsentStatusInternal.ConsentDeniedByTimeout)
                {
                    return true;
                }

                if (InstanceController.CcpaController.GetConsentStatus() == CcpaConsentStatus.OptedOut)
                {
                    return true;
                }

                // An unset COPPA status counts as false through GetValueOrDefault.
                var coppaStatus = InstanceController.CoppaController.GetCoppaStatus();
                if (coppaStatus.GetValueOrDefault())
                {
                    return true;
                }

                return false;
            }
        }
        
        /// <summary>
        /// Returns an empty string, not null, when ids are blocked. Otherwise the input, which may
        /// be null, is returned unchanged.
        /// </summary>
        public string? GetAdvertiserIdIfWeShould(string? msaid)
        {
            if (DisableAllIds)
            {
                return string.Empty;
            }

            return msaid;
        }

        public string? GetAshwidIfWeShould(string? ashwid)
        {
            if (DisableAllIds)
            {
                return string.Empty;
            }

            // This line is reached only when DisableAllIds returned false, which means the
            // initialization controller is not null. The publisher can block this id separately
            // from the others.
            if (InstanceController.InitializationController.PublisherDisabledAshwid)
            {
                return string.Empty;
            }
            
            return ashwid;
        }

        public async Task<bool> WaitUntilReady()
        {
            await Task.CompletedTask;
            return true;
        }
    }
}
