/*
 * Keeps network requests in memory by id and hands back those that are due to be sent.
 */
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.ServerModels.Requests;
using System.Collections.Concurrent;

namespace ObleNex.Models.Database
{
    internal class DbTable<T> where T : RequestBase
    {
        #region Data
        /// <summary>
        /// Every method also locks on this dictionary, so each operation runs as one step relative
        /// to the others.
        /// </summary>
        private ConcurrentDictionary<string, T> m_dict = new ConcurrentDictionary<string, T>();
        #endregion Data

        #region METHODS
        internal void AddRequest(string id, T request)
        {
            lock (m_dict)
            {
                // A duplicate id is ignored and the first request stays; UpdateRequest is the way
                // to replace one.
                m_dict.TryAdd(id, request);
            }
        }

        internal void UpdateRequest(string id, T request)
        {
            lock (m_dict)
            {
                // Inserts the request if the id is absent, otherwise replaces it.
                m_dict[id] = request;
            }
        }

        internal List<T> GetPendingRequests()
        {
            lock (m_dict)
            {
                var returnValue = new List<T>();
                foreach (var item in m_dict)
                {
                    // Due means state NEW and a When time not in the future; e.g. a NEW request
                    // with When one minute ahead is left out until then.
                    if ((item.Value.State == NetworkRequestState.NEW) &&
                        (item.Value.When <= DateTime.UtcNow))
                    {
                        returnValue.Add(item.Value);
                    }
                }

                return returnValue;
            }
        }

        internal void RemoveRequest(RequestBase item)
        {
            lock (m_dict)
            {
                // Removes by the request's own Id, so it only matches entries added under that
                // same id; an absent id is ignored.
                m_dict.TryRemove(item.Id, out _);
            }
        }

        internal void ClearPendingRequests()
        {
            lock (m_dict)
            {
                m_dict.Clear();
            }
        }
        #endregion METHODS
    }
}
