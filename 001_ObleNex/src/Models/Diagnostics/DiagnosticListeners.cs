/*
 * Keeps a set of diagnostic log handlers and calls each of them for a given event.
 */
using ObleNex.Public;
using System.Collections.Concurrent;

namespace ObleNex.Models.Diagnostics
{
    internal class DiagnosticListeners
    {
        ConcurrentBag<EventHandler<DiagnosticLogEvent>> m_eventListeners = new ConcurrentBag<EventHandler<DiagnosticLogEvent>>();
        object m_syncObject = new object();

        internal EventHandler<DiagnosticLogEvent> AddDiagnosticEventHandler(EventHandler<DiagnosticLogEvent> listener)
        {
            lock (m_syncObject)
            {
                // Duplicates are allowed, so a handler added twice runs twice. The same delegate
                // is returned so the caller can remove it later.
                m_eventListeners.Add(listener);
                return listener;
            }
        }

        internal void RemoveDiagnosticEventHandler(EventHandler<DiagnosticLogEvent> listener)
        {
            lock (m_syncObject)
            {
                // Removes one matching occurrence by delegate equality and rebuilds the bag; an
                // unknown handler leaves the set unchanged.
                var list = m_eventListeners.ToList();
                list.Remove(listener);
                m_eventListeners = new ConcurrentBag<EventHandler<DiagnosticLogEvent>>(list);
            }
        }

        internal void RunEventHandlers(DiagnosticLogEvent e)
        {
            var listeners = new List<EventHandler<DiagnosticLogEvent>>();
            lock (m_syncObject)
            {
                // Handlers run on a snapshot outside the lock, so a handler may add or remove
                // listeners without blocking.
                listeners = m_eventListeners.ToList();
            }

            foreach (var listener in listeners)
            {
                try
                {
                    listener(e.SenderType, e);
                }
                catch (Exception ex)
                {
                    // A throwing handler is reported to debug output only, and the remaining
                    // handlers still run.
                    System.Diagnostics.Debug.WriteLine(ex.ToString());
                }
            }
        }
    }
}
