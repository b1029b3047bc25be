/*
 * Collects the publisher app's id, package name and version from one PublisherAppInfo object
 * created in the constructor, and exposes them as request parameters. SetPublisherAppId writes
 * into that same object, so later dictionaries and GetPublisherAppId return the new id.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using ObleNex.Controllers.ControllerInterfaces;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models;

namespace ObleNex.Controllers
{
    internal class PublisherAppInfoController : IPublisherAppInfoController
    {
        private IPublisherAppInfo m_publisherAppInfo;
        public PublisherAppInfoController() 
        {
            m_publisherAppInfo = new PublisherAppInfo();
        }

        /// <summary>
        /// Builds a fresh dictionary on each call from the current values in the held info object,
        /// keyed "app[id]", "app[bundle]" and "app[ver]".
        /// </summary>
        public IDictionary<string, string> GetDataAsDictionary()
        {
            var requestInfo = new Dictionary<string, string> 
            {
                { "app[id]", m_publisherAppInfo.AppId },
                { "app[bundle]", m_publisherAppInfo.AppPackageName },
                { "app[ver]", m_publisherAppInfo.AppVersion },
            };

            return requestInfo;
        }

        public void LogPublisherInfo()
        {
            m_publisherAppInfo.LogPublisherAppInfo();
        }

        public void SetPublisherAppId(string appId)
        {
            m_publisherAppInfo.AppId = appId;
        }

        public string GetPublisherAppId()
        {
            // With no info object held, this logs an error and returns an empty string instead of
            // throwing.
            if (m_publisherAppInfo == null)
            {
                Instrumentation.LogError("Tried to get publisher AppID but we're not initialized yet", "GetPublisherAppId");
                return string.Empty;
            }
            return m_publisherAppInfo.AppId;
        }

        public async Task<bool> WaitUntilReady()
        {
            await Task.CompletedTask;
            return true;
        }
    }
}
