/*
 * Keeps a request counter under a lock that starts at 1 and can be reset.
 */
namespace ObleNex.Models.HeaderBidding
{
    internal class OrdinalViewCountModel
    {
        /// <summary>
        /// Every read and write takes m_syncObject. Reset returns the counter to 1, not 0, so a
        /// read right after a reset gives 1.
        /// </summary>
        int m_ordinalRequestCount = 1;
        object m_syncObject = new object();

        internal int GetOrdinalRequestCount()
        {
            lock (m_syncObject)
            {
                return m_ordinalRequestCount;
            }
        }

        internal void ResetOrdinalRequestCount()
        {
            lock (m_syncObject)
            {
                m_ordinalRequestCount = 1;
            }
        }

        public void IncrementOrdinalRequestCount()
        {
            lock (m_syncObject)
            {
                m_ordinalRequestCount++;
            }
        }
    }
}
