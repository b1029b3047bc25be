/*
 * Keeps a thread-safe map from slot name to its PlacementController and forwards load, play and
 * header-bidding queries to the matching entry. Slots are added from server config, one per name,
 * and an unknown name is logged and answered with false, null or a failed info object.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Threading.Tasks;
using ObleNex.Controllers.ControllerInterfaces;
using ObleNex.Controllers.ControllerInterfaces.Placements;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.ServerModels;
using ObleNex.Public;

namespace ObleNex.Controllers.Placements
{
    class PlacementsController : IPlacementsController, IBaseController
    {
        /// <summary>
        /// Keyed by slot name, with ordinal, case-sensitive matching, so "Main" and "main" are two
        /// different slots.
        /// </summary>
        private ConcurrentDictionary<string, IPlacementController> m_placements = new ConcurrentDictionary<string, IPlacementController>();

        /// <summary>
        /// Returns true once the slot exists. The load runs in the background, so its result is not
        /// checked here.
        /// </summary>
        public bool LoadAd(string placement)
        {
            if(!m_placements.ContainsKey(placement))
            {
                Instrumentation.LogError("Don't have a placement with that name!");
                return false;
            }

            // The task is discarded. PlacementController.LoadAd catches its own exceptions and
            // reports the result through the playable notification.
            _ = m_placements[placement].LoadAd();
            return true;
        }

        public async Task<PrineMex> PlayAd(string placement, AdConfig config, PrineMex info, string? headerBiddingMarkup)
        {
            // The slot name is written into info before the lookup, so the failure result also
            // carries it.
            info.Placement = placement;
            if (!m_placements.ContainsKey(placement))
            {
                info.Success = false;
                info.ErrorMessage = $"Don't have a placement with that name ({placement})!";
                info.Placement = placement;
                Instrumentation.LogError(info.ErrorMessage);
                return info;
            }

            return await m_placements[placement].PlayAd(config, info, headerBiddingMarkup);
        }

        /// <summary>
        /// A null config is logged and ignored.
        /// </summary>
        public void AddPlacement(PlacementConfigFromServer placementInfo)
        {
            if (placementInfo == null)
            {
                Instrumentation.LogError("Missing Placement Name");
                return;
            }

            // TryAdd keeps the first controller added for a name. A later config with the same
            // name leaves the existing slot in place.
            m_placements.TryAdd(placementInfo.Name, new PlacementController(placementInfo));
        }

        public async Task<bool> WaitUntilReady()
        {
            await Task.CompletedTask;
            return true;
        }

        /// <summary>
        /// Returns the live dictionary, not a copy, so callers see changes and can change its
        /// contents.
        /// </summary>
        public ConcurrentDictionary<string, IPlacementController> GetAllPlacementControllers()
        {
            return m_placements;
        }

        public IPlacementController? GetPlacementControllerByName(string targetPlacement)
        {
            if (m_placements.ContainsKey(targetPlacement))
            {
                return m_placements[targetPlacement];
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// An unknown slot is treated as not header bidding, and an error is logged.
        /// </summary>
        public bool IsHeaderBiddingPlacement(string placement)
        {
            if(m_placements.ContainsKey(placement))
            {
                return m_placements[placement].IsHeaderBidding();
            }
            else
            {
                Instrumentation.LogError("Don't have a placement with that name, so don't know if it's header bidding!");
                return false;
            }
        }
    }
}
