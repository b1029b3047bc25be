using System;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.SerializationModels;
using ObleNex.Controllers.ControllerInterfaces.Creatives;
using ObleNex.Models.CreativeBundles;
using ObleNex.Controllers.Placements;

namespace ObleNex.Controllers.CreativeBundles
{
    /// <summary>
    /// Holds per-bundle statistics reported by the creative.
    /// </summary>
    internal class CreativeBundleStatisticsController 
    {
        PlacementController m_placementController;

        internal CreativeBundleStatisticsModel m_statsModel = new CreativeBundleStatisticsModel();

        bool m_rewardedVideoWatched = false;

        public CreativeBundleStatisticsController(PlacementController placementController)
        {
            m_placementController = placementController;
        }

        /// <summary>
        /// If the ad tells us an action (with a value), and we haven't send
        /// that action with that value in the past, then we will add it to
        /// m_actionsWithValuesSent so that we don't send it again
        /// </summary>
        internal void RememberActionWithValue(string action, string actionValue)
        {
            try
            {
               m_statsModel.RememberActionWithValue(action, actionValue);
            }
            catch(Exception e)
            {
                Instrumentation.LogException(e);
            }
        }

        /// <summary>
        /// Record if the user has gotten through a rewarded ad successfully
        /// so we know what to send the publisher on the adMarkup.adEnd
        /// </summary>
        internal void RememberRewardedAdWatched(bool value)
        {
            // The flag is always set to true. The value argument is not used.
            m_rewardedVideoWatched = true;
        }
    }
}
