/*
 * Wraps a crash watcher for one display ad. The watcher is created with the display controller,
 * and each latest creative event is forwarded to it through UpdateWithLatestEvent.
 */
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.CreativeBundles;

namespace ObleNex.Controllers.CreativeBundles
{
    internal class CreativeHeartbeatController
    {
        internal CheckForCreativesThatCrashModel m_checkForCreativesThatCrash;

        internal CreativeHeartbeatController(DisplayAdControllerBase displayAdController)
        {
            //
            // Set up a watcher so we can see if the creative crashes.
            //
            m_checkForCreativesThatCrash = new CheckForCreativesThatCrashModel(displayAdController);
        }

        internal void UpdateWithLatestEvent(string lastEvent)
        {
            m_checkForCreativesThatCrash.UpdateWithLatestEvent(lastEvent);
        }
    }
}
