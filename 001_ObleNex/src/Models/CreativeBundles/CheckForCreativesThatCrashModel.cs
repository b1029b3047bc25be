/*
 * Watches the event stream of a displayed ad and tears down its controller when no sign of life
 * arrives in time. UpdateWithLatestEvent receives each event string, records the time, starts the
 * timer on the first non-blank event, and marks the ad healthy when IsATpatWeCareAbout matches.
 * SmartTimer_Tick then runs periodically. A healthy mark stops monitoring. A gap of more than
 * SECONDS_TO_WAIT since the last event logs an error and calls TearDown. The flags and the
 * timestamp are shared under m_syncObject, and a paused or disabled instance makes each tick do
 * nothing.
 */
using ObleNex.Controllers;
using ObleNex.CrossCuttingConcerns;
using System.Reflection;

namespace ObleNex.Models.CreativeBundles
{
    internal class CheckForCreativesThatCrashModel
    {
        DisplayAdControllerBase m_displayAdControllerBase;

        #region SmartTimer
        /// <summary>
        /// Seconds of event silence allowed before a tick gives up on the ad. The check is strictly
        /// greater, so a gap of exactly 4.0 s still passes.
        /// </summary>
        const int SECONDS_TO_WAIT = 4;
        /// <summary>
        /// Created in the constructor with the CHECK_FOR_BAD_CREATIVES_WAIT interval, but started
        /// only by the first non-blank event, so no checks run before the ad reports anything.
        /// </summary>
        internal SmartTimer m_smartTimer;
        #endregion SmartTimer

        /// <summary>
        /// Sticky: once a matching event sets it, it is never cleared, and the next tick stops
        /// monitoring for good.
        /// </summary>
        bool m_detectedVideoIsOk = false;
        bool m_gotAtLeastOneMraidCommand = false;

        /// <summary>
        /// Starts 4 s in the future, but the first event overwrites it before the timer is started,
        /// so the silence window is measured from real events.
        /// </summary>
        DateTime m_lastCommandTime = DateTime.UtcNow.AddSeconds(SECONDS_TO_WAIT);

        object m_syncObject = new object();

        /// <summary>
        /// Cleared by StopMonitoring and never set back to true, so a stopped instance ignores
        /// later ticks and events.
        /// </summary>
        bool m_enabled = true;

        bool m_paused = false;

        public CheckForCreativesThatCrashModel(DisplayAdControllerBase displayAdControllerBase)
        {
            m_displayAdControllerBase = displayAdControllerBase;

            m_smartTimer = new SmartTimer(Constants.CHECK_FOR_BAD_CREATIVES_WAIT, SmartTimer_Tick);
        }

        /// <summary>
        /// Returning true tells SmartTimer to stop; false keeps it ticking.
        /// </summary>
        bool SmartTimer_Tick()
        {
            try
            {
                lock (m_syncObject)
                {
                    if (!m_enabled)
                    {
                        return false;
                    }

                    // Paused ticks keep the timer alive but skip all checks. Resume does not reset
                    // the silence clock, so after a long pause the first tick can tear the ad down
                    // unless an event arrives first.
                    if (m_paused)
                    {
                        return false;
                    }

                    if (m_detectedVideoIsOk)
                    {
                        StopMonitoring();
                        return true;
                    }
                    else if (InstanceController.GdprController.ConsentRequired)
                    {
                        // While consent is still required the ad is not judged, but the silence
                        // clock keeps running; once consent clears, a gap longer than 4 s ends the
                        // ad on the next tick.
                        return false;
                    }
                    else if ((DateTime.UtcNow - m_lastCommandTime).TotalSeconds > SECONDS_TO_WAIT)
                    {
                        Instrumentation.LogError($"AD IS BAD -- NO VIDEO OR TPAT EVENTS! Closing.", MethodBase.GetCurrentMethod()!.Name);

                        StopMonitoring();
                        // TearDown runs after StopMonitoring inside the lock, so later ticks and
                        // events find m_enabled false.
                        m_displayAdControllerBase.TearDown();
                        return true;
                    }
                }

                return false;
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e, MethodBase.GetCurrentMethod()!.Name);
                // A tick that throws returns true, which stops the timer; monitoring does not
                // resume.
                return true;
            }
        }

        /// <summary>
        /// Called from the tick while it already holds m_syncObject. C# locks are re-entrant for
        /// the same thread, so this does not deadlock.
        /// </summary>
        internal void StopMonitoring()
        {
            lock (m_syncObject)
            {
                m_enabled = false;

                if (m_smartTimer != null)
                {
                    m_smartTimer.TearDown();
                }
            }
        }

        public void Resume()
        {
            m_paused = false;
        }

        internal void Pause()
        {
            m_paused = true;
        }

        public void UpdateWithLatestEvent(string latestEvent)
        {
            try
            {
                lock (m_syncObject)
                {
                    // Every call refreshes the silence clock, including blank events and calls
                    // made after monitoring stopped.
                    m_lastCommandTime = DateTime.UtcNow;

                    if (!m_enabled)
                    {
                        return;
                    }

                    if (string.IsNullOrWhiteSpace(latestEvent))
                    {
                        return;
                    }

                    if (!m_gotAtLeastOneMraidCommand)
                    {
                        m_gotAtLeastOneMraidCommand = true;
                        // Only the first non-blank event starts the timer; later events just
                        // refresh the timestamp.
                        m_smartTimer.Start();
                    }

                    Instrumentation.LogMessage($"Checking for life {latestEvent}", MethodBase.GetCurrentMethod()!.Name);

                    // do checks
                    if (IsATpatWeCareAbout(latestEvent))
                    {
                        // only do this if ad is good
                        m_detectedVideoIsOk = true;
                    }
                }
            }
            catch (Exception e)
            {
                Instrumentation.LogException(e, MethodBase.GetCurrentMethod()!.Name);
            }
        }

        bool IsATpatWeCareAbout(string latestEvent)
        {
            if (string.IsNullOrWhiteSpace(latestEvent))
            {
                return false;
            }

            latestEvent = latestEvent.ToLower();

            Instrumentation.LogMessage($"Do we care about {latestEvent}", MethodBase.GetCurrentMethod()!.Name);

            // True for a tpat URL with "checkpoint" anywhere in it, or an actionwithvalue event of
            // videolength or videoviewed. Any other URL, such as a tpat without checkpoint, leaves
            // the ad unconfirmed.
            var returnValue =
                ((latestEvent.StartsWith("mraid://tpat/?") &&
                latestEvent.Contains("checkpoint")) ||
                latestEvent.StartsWith("mraid://actionwithvalue/?event=videolength")) ||
                (latestEvent.StartsWith("mraid://actionwithvalue/?event=videoviewed"));

            return returnValue;
        }
    }
}
