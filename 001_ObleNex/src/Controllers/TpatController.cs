/*
 * Sends the tracking URLs registered for an ad event, and fills macros into a tracking URL before
 * it is queued. FireTpat looks up the URLs for the "event" parameter in the display controller's
 * TpatsModel and hands each one to RequestController.SendTpat, which calls back into
 * ReplaceTpatMacros.
 */
using ObleNex.CrossCuttingConcerns;
using System.Diagnostics;

namespace ObleNex.Controllers
{
    internal class TpatController : ControllerInterfaces.ITpatController
    {
        public void FireTpat(DisplayAdControllerBase displayController, Dictionary<string, string> commandParams)
        {
            // The asserts run only in debug builds; in a release build, a missing "event" key
            // throws at the lookup below, and the exception is logged.
            Debug.Assert(commandParams.Count() == 1);
            Debug.Assert(commandParams.ContainsKey("event"));

            try
            {
                // Based on this assertion we could optimize some code down into a simple single string
                var tpatEvent = commandParams["event"];
                List<string> tpats = displayController.TpatsModel.GetTpats(tpatEvent);
                foreach (var tpat in tpats)
                {
                    if (InstanceController.RequestController != null)
                    {
                        // The returned task is not awaited, so FireTpat returns while each URL is
                        // still being queued and sent; SendTpat logs its own errors.
                        InstanceController.RequestController.SendTpat(tpat);
                    }
                    else
                    {
                        Instrumentation.LogError("Can't send TPAT because we don't have a RequestController!", "FireTpat");
                    }
                }
            }
            catch (Exception error)
            {
                Instrumentation.LogException(error, "FireTpat");
            }
        }


        public string ReplaceTpatMacros(string url)
        {
            // Timestamp in local time, from year down to milliseconds.
            url = url.Replace("%timestamp%", DateTime.Now.ToString("yyyyMMddHHmmssfff"));

            url = url.Replace("{{{carrier}}}", string.Empty);
            url = url.Replace("{{{time_dl}}}", "1");
            url = url.Replace("{{{vol}}}", string.Empty);
            // bool.ToString() gives "False", capitalised.
            url = url.Replace("{{{remote_play}}}", false.ToString());
            url = url.Replace("{{{is_success}}}", false.ToString());
            url = url.Replace("{{{session_id}}}", string.Empty);
            url = url.Replace("{{{vlen}}}", "4000");
            return url;
        }

        public async Task<bool> WaitUntilReady()
        {
            await Task.CompletedTask;
            return true;
        }
    }
}
