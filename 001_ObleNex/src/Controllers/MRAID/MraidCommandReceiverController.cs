using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Runtime.CompilerServices;
using ObleNex.Models.ServerModels.Requests;
using ObleNex.Controllers.ControllerInterfaces.MRAID;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.SerializationModels;
using ObleNex.Views;
using ObleNex.Public;
using ObleNex.Controllers.ControllerInterfaces.Creatives;

namespace ObleNex.Controllers.MRAID
{
    internal class MraidCommandReceiverController :
        IMraidCommandReceiverController
    {
        /// <summary>
        /// The ad will send us a command string and controller.
        /// We neeet to get the string and call the right function
        /// on controller.
        /// </summary>
        /// <param name="fullCommandString">MRAID command string.</param>
        /// <param name="displayAdController">Controller that owns the ad.</param>
        public bool ProcessReceivedMraidCommand(string fullCommandString, DisplayAdControllerBase displayAdController)
        {
            // Anything that is not a well-formed absolute URI is logged and refused.
            if (Uri.IsWellFormedUriString(fullCommandString, UriKind.Absolute))
            {
                Uri scriptUrl = new Uri(fullCommandString);

                if ("mraid".Equals(scriptUrl.Scheme.ToLower()))
                {
                    Instrumentation.LogMessage(String.Format("Received MRAID Command : {0}", scriptUrl.ToString()));

                    // The return value tells the caller whether to keep processing commands. False
                    // stops processing.
                    return RunMraidCommand(scriptUrl, displayAdController);
                }
                else
                {
                    Instrumentation.LogError(String.Format("Received non-mraid command from creative! {0}", fullCommandString));
                    return false;
                }
            }
            else
            {
                Instrumentation.LogError(String.Format("Unknown Command received from Creative bridge: {0}", fullCommandString));
                return false;
            }
        }

        public async Task<bool> WaitUntilReady()
        {
            await Task.CompletedTask;
            return true;
        }

        /// <summary>
        /// The host is the command name and the query holds its arguments.
        /// </summary>
        private bool RunMraidCommand(Uri scriptUrl, DisplayAdControllerBase displayAdController)
        {
            Dictionary<string, string> queryAsDict =
                JsonDictionaryModel.SplitJSCommandToDictionary(scriptUrl.Query);

            string host = scriptUrl.Host.ToLower();

            // Every mraid command, including ones that are ignored, is passed on to the ad
            // controller before dispatch.
            displayAdController.UpdateWithLatestMraidEvent(scriptUrl.ToString());

            switch (host)
            {
                case "close":
                    {
                        // After tear-down, false is returned so that no later command runs against
                        // the closed ad.
                        displayAdController.TearDown();

                        //
                        //Return false to stop processing commands
                        //
                        return false;
                    }

                case "propertieschangecompleted":
                    {
                        //
                        // When we change a property it calls this handler.
                        // We don't need to see it; so we just return true
                        // to continue on to the next command
                        //
                        return true;
                    }

                case "open":
                    {
                        // Open and the privacy link both pass the host name, which is the literal
                        // command name, plus the parsed query.
                        ExternalUrlView.OpenStoreUrl(host, queryAsDict);
                        return true;
                    }

                // These store-view commands are logged as warnings and accepted, so processing
                // goes on.
                case "preparestoreview":
                case "presentstoreview":
                case "preparestoreoverlayview":
                case "presentstoreoverlayview":
                case "dismissstoreoverlayview":
                    {
                        Instrumentation.LogWarning(string.Format("Windows SDK should not receive this MRAID command: {0}", host));
                        return true;
                    }

                case "consentaction":
                    {
                        if (InstanceController.GdprController != null)
                        {
                            InstanceController.GdprController.HandleMraidConsentAction(queryAsDict);
                        }
                        return true;
                    }

                case "actionwithvalue":
                    {
                        // A missing "event" or "value" is remembered as null.
                        queryAsDict.TryGetValue("event", out string actionEvent);
                        queryAsDict.TryGetValue("value", out string actionValue);
                        displayAdController.CurrentBundleStatsController.RememberActionWithValue(actionEvent, actionValue);
                        return true;
                    }

                case "action":
                    {
                        Instrumentation.LogError(String.Format("Action (without value) command is deprecated. {0}", host));
                        return true;
                    }

                case "tpat":
                    {
                        if (InstanceController.TpatController != null)
                        {
                            InstanceController.TpatController.FireTpat(displayAdController, queryAsDict);
                        }
                        return true;
                    }
                case "successfulview":
                    {
                        // The argument makes no difference, because the statistics controller
                        // always records true.
                        displayAdController.CurrentBundleStatsController.RememberRewardedAdWatched(true);
                        return true;
                    }
                case "error":
                    {
                        //
                        // Do nothing.
                        //
                        return true;
                    }

                case "setorientationproperties":
                    {
                        //
                        // We'll do nothing here unless there is an obvious cross-platform way to rotate the ad
                        //
                        return true;
                    }

                case "usecustomclose":
                    {
                        //
                        // We'll never use the custom close button on Windows, since we always have our own X at the top of the window.
                        //
                        return true;
                    }

                case "usecustomprivacy":
                    {
                        //
                        // We'll never use the custom privacy button on Windows, since we always have our own privacy icon at the bottom of the window.
                        //
                        return true;
                    }

                case "userinteraction":
                    {
                        return true;
                    }

                case "openprivacy":
                    {
                        ExternalUrlView.OpenPrivacyUrl(host, queryAsDict);

                        return true;
                    }

                case "creativeheartbeat":
                    {
                        return true;
                    }

                // Unknown commands are logged but still return true, so one bad command does not
                // stop the ones after it.
                default:
                    {
                        Instrumentation.LogError(String.Format("Don't know how to handle MRAID {0} command.", host));
                        return true;
                    }
            }
        }
    }
}
