/*
 * Reads and writes the COPPA flag stored in InstanceController.PersistentSettingsController and
 * adds it to outgoing request data under one fixed key. When the flag has never been set, nothing
 * is added. When it changes, ClearOldDataAfterCoppaChange deletes every slot's bundles and the
 * pending requests.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading.Tasks;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Controllers.ControllerInterfaces;
using ObleNex.Controllers.ControllerInterfaces.Privacy;
using ObleNex.Controllers.ControllerInterfaces.Placements;
using ObleNex.Models.CreativeBundles;
using ObleNex.Models.ServerModels;
using ObleNex.Models.ServerModels.Requests;

namespace ObleNex.Controllers.Privacy
{
    class CoppaController : ICoppaController, IBaseController
    {
        /// <summary>
        /// The same key is used by both dictionary builders and by
        /// UpdateCoppaStatusInCaseItChanged.
        /// </summary>
        private const string k_coppaKey = "user[coppa][is_coppa]";

        private object m_syncObject = new object();

        public CoppaController()
        {
            try
            {
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
            }
        }

        /// <summary>
        /// Returns null when no status has been stored. If reading the setting throws, it returns
        /// false instead of null.
        /// </summary>
        public bool? GetCoppaStatus()
        {
            try
            {
                return InstanceController.PersistentSettingsController.CoppaConsentStatus;
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
                return false;
            }
        }

        public void SetCoppaStatus(bool consent)
        {
            try
            {
                InstanceController.PersistentSettingsController.CoppaConsentStatus = consent; 
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
            }
        }

        public async Task<bool> WaitUntilReady()
        {
            await Task.CompletedTask;
            return true;
        }

        /// <summary>
        /// Every slot's bundles are deleted before pending requests are cleared. An exception stops
        /// the loop, so slots later in the order keep their bundles.
        /// </summary>
        public void ClearOldDataAfterCoppaChange()
        {
            try
            {
                foreach(var placement in InstanceController.PlacementsController.GetAllPlacementControllers())
                {
                    placement.Value.DeleteAllBundles();
                }

                InstanceController.RequestController.ClearPendingRequests();
            }
            catch (Exception e)
            {
                Debug.WriteLine(e.ToString());
            }
        }
        /// <summary>
        /// A stored value is written as bool text, "True" or "False". An unset status gives an
        /// empty dictionary, so the key is left out.
        /// </summary>
        public Dictionary<string, string> GetDataAsDictionary()
        {
            var coppaStatus = GetCoppaStatus();

            if (!coppaStatus.HasValue)
            {
                return new Dictionary<string, string>();
            }

            return new Dictionary<string, string> { { k_coppaKey, coppaStatus.ToString()! } };
        }

        /// <summary>
        /// Returns the same content as GetDataAsDictionary.
        /// </summary>
        public Dictionary<string, string> AsRealtimeAdUrlPost()
        {
            var coppaStatus = GetCoppaStatus();

            if (!coppaStatus.HasValue)
            {
                return new Dictionary<string, string>();
            }

            return new Dictionary<string, string> { { k_coppaKey, coppaStatus.ToString()! } };
        }

        /// <summary>
        /// Updates an already built request with the current status. A null or empty Data
        /// dictionary is left alone, and so is the request when the status is unset.
        /// </summary>
        public void UpdateCoppaStatusInCaseItChanged(RequestBase request)
        {
            try
            {
                if (request.Data == null)
                {
                    return;
                }

                var coppaStatus = GetCoppaStatus();
                
                if (coppaStatus.HasValue && request.Data != null && request.Data.Count > 0)
                {
                    // The indexer adds the key if it is missing and replaces it if it is present.
                    request.Data[k_coppaKey] = coppaStatus.ToString()!;
                }
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e);
            }
        }
    }
}
