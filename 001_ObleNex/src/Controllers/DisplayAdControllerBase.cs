/*
 * Base class for controllers that show an ad creative in a WebView2 and talk to it over a
 * JavaScript MRAID bridge. The constructor stores the ad response and config and creates per-ad
 * helpers for bundle statistics, heartbeat and tracking URLs. The derived class creates m_webView
 * and hooks its events. When content loads, it initializes the core and injects MRAID. After
 * navigation completes, TellJavaScriptToStartAd routes the page's messages to the host, sends the
 * initial properties, then the token replacements. Messages the page posts come back through
 * CoreWebView2_WebMessageReceived, which hands them to the MRAID command receiver.
 */
using ObleNex.Models.ServerModels.Responses;
using Microsoft.Web.WebView2.Core;
using System.Text.Json.Nodes;
using ObleNex.Models.SerializationModels;
using System.Collections.Concurrent;
using ObleNex.Controllers.CreativeBundles;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading.Tasks;
using Microsoft.Web.WebView2.WinForms;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Public;

namespace ObleNex.Controllers
{
    // The open-connected design pattern is used here, 
    // the class is NOT recommended to be derived.
    internal abstract class DisplayAdControllerBase
    {
        /// <summary>
        /// Set only in the constructor; TearDown in the derived class reads its PlacementName for
        /// the ad-end notification.
        /// </summary>
        internal Controllers.Placements.PlacementController PlacementController { get; private set; }
        internal CreativeBundleStatisticsController CurrentBundleStatsController { get; private set; }
        internal Models.TpatsModel TpatsModel { get; set; }
        /// <summary>
        /// Name of the bundle's subfolder under the creatives folder; GetAllReplacements resolves
        /// local file paths against it.
        /// </summary>
        protected string m_creativeFolderName;
        /// <summary>
        /// Passed to GetInitializeProperties; the derived NavigationCompleted handler refuses to
        /// start the ad when this is blank.
        /// </summary>
        protected string m_templateName;
        protected bool m_isIncentivized;
        /// <summary>
        /// Receives each MRAID event through UpdateWithLatestMraidEvent; the derived TearDown stops
        /// its crash monitoring.
        /// </summary>
        protected CreativeHeartbeatController m_heartBeatController;
        internal AdResponse m_adResponse;
        internal AdConfig m_adConfig;

        // We need to be able to get to the display object.
        protected WebView2 m_webView = null;

        /// <summary>
        /// The fields are assigned before the helpers are created, and the heartbeat controller
        /// receives this fully assigned instance.
        /// </summary>
        public DisplayAdControllerBase(Controllers.Placements.PlacementController placementController, string folderName, string templateName, bool isIncentivized, AdResponse adResponse, AdConfig adConfig)
        {
            this.PlacementController = placementController;
            m_creativeFolderName = folderName;
            m_templateName = templateName;
            m_isIncentivized = isIncentivized;
            m_adResponse= adResponse;
            m_adConfig= adConfig;

            // Hook up the rewards processor
            this.CurrentBundleStatsController = new CreativeBundleStatisticsController(placementController);

            // Hook up the heartbeat controller
            m_heartBeatController = new CreativeHeartbeatController(this);

            // Setup the TPAT's collection
            TpatsModel = new Models.TpatsModel(adResponse);
        }

        internal abstract void TearDown();

        /// <summary>
        /// Exceptions from the heartbeat are logged and swallowed, so a failure there never reaches
        /// the MRAID command path that called it.
        /// </summary>
        public void UpdateWithLatestMraidEvent(string lastEvent)
        {
            try
            {
                m_heartBeatController.UpdateWithLatestEvent(lastEvent);
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(UpdateWithLatestMraidEvent));
            }
        }

        /// <summary>
        /// Starts from the server's replacement tokens, rewrites file-valued tokens from URLs to
        /// paths in the local bundle folder, then applies publisher overrides from the config. A
        /// token value that is not a valid absolute URI makes new Uri throw, and this method does
        /// not catch it.
        /// </summary>
        protected ConcurrentDictionary<string, string> GetAllReplacements()
        {
            // Returning an empty dictionary keeps callers free of null checks; the ad then gets no
            // replacements.
            if ((m_adResponse == null) || (InstanceController.FileSystemController == null) || (m_creativeFolderName == null))
            {
                Instrumentation.LogError("Can't GetAllReplacements because we're not initialized!", nameof(GetAllReplacements));

                // Just so we don't have to constantly worry about null.
                return new ConcurrentDictionary<string, string>();
            }
            else
            {
                ConcurrentDictionary<string, string> tokenDict = m_adResponse.GetAllAdReplacements();

                // Overwrite url-specific tokens with local file path version.
                var creativesFolder = InstanceController.FileSystemController.CreativesFolder;
                var bundleFolder = creativesFolder.CreateSubFolder(m_creativeFolderName);

                // Only these five keys are rewritten to local paths; every other token keeps its
                // server value.
                List<string> creativeFileKeys = new List<string>();
                creativeFileKeys.Add("templateURL");
                creativeFileKeys.Add("APP_ICON");
                creativeFileKeys.Add("APP_RATING");
                creativeFileKeys.Add("FONT_URL");
                creativeFileKeys.Add("MAIN_VIDEO");

                foreach (var fileKey in creativeFileKeys)
                {
                    if (tokenDict.ContainsKey(fileKey))
                    {
                        string filename = Path.GetFileName(new Uri(tokenDict[fileKey]).LocalPath);
                        tokenDict[fileKey] = Path.Combine(bundleFolder.DesktopFolderPath, filename);
                    }
                }

                // The overrides run after the server tokens are loaded, so publisher config values
                // replace server values for the same keys.
                GetRewardedTextOverrides(tokenDict, m_adConfig);
                GetSoundOverride(tokenDict, m_adConfig);

                return tokenDict;
            }
        }

        /// <summary>
        /// Each of the four texts replaces its token only when it has non-whitespace content; a
        /// null, empty or blank setting leaves the server's value in place.
        /// </summary>
        static internal void GetRewardedTextOverrides(ConcurrentDictionary<string, string> tokenDict, AdConfig adConfig)
        {
            if (!string.IsNullOrWhiteSpace(adConfig.IncentivizedDialogTitleText))
            {
                tokenDict["INCENTIVIZED_TITLE_TEXT"] = adConfig.IncentivizedDialogTitleText;
                Instrumentation.LogMessage($"Changing Incentivized Title to {tokenDict["INCENTIVIZED_TITLE_TEXT"]}", nameof(GetRewardedTextOverrides));
            }
            if (!string.IsNullOrWhiteSpace(adConfig.IncentivizedDialogBodyText))
            {
                tokenDict["INCENTIVIZED_BODY_TEXT"] = adConfig.IncentivizedDialogBodyText;
                Instrumentation.LogMessage($"Changing Incentivized Body to {tokenDict["INCENTIVIZED_BODY_TEXT"]}", nameof(GetRewardedTextOverrides));
            }
            if (!string.IsNullOrWhiteSpace(adConfig.IncentivizedDialogCloseButtonText))
            {
                tokenDict["INCENTIVIZED_CLOSE_TEXT"] = adConfig.IncentivizedDialogCloseButtonText;
                Instrumentation.LogMessage($"Changing Incentivized Close to {tokenDict["INCENTIVIZED_CLOSE_TEXT"]}", nameof(GetRewardedTextOverrides));
            }
            if (!string.IsNullOrWhiteSpace(adConfig.IncentivizedDialogContinueButtonText))
            {
                tokenDict["INCENTIVIZED_CONTINUE_TEXT"] = adConfig.IncentivizedDialogContinueButtonText;
                Instrumentation.LogMessage($"Changing Incentivized Continue to {tokenDict["INCENTIVIZED_CONTINUE_TEXT"]}", nameof(GetRewardedTextOverrides));
            }
        }

        /// <summary>
        /// Overrides sound on/off setting if needed.
        /// </summary>
        /// <param name="tokenDict">may be updated to pass to the creative.</param>
        static internal void GetSoundOverride(ConcurrentDictionary<string, string> tokenDict, AdConfig adConfig)
        {
            // Only forces muting: when StartMuted is false, both tokens keep whatever the server
            // sent, and nothing here sets them to unmuted.
            if (adConfig.StartMuted)
            {
                tokenDict[Constants.TEMPLATESETTINGS_NORMAL_REPLACEMENTS_START_MUTED] = Constants.APIPARAM_TRUE;
                tokenDict[Constants.TEMPLATESETTINGS_NORMAL_REPLACEMENTS_REAL_START_MUTED] = Constants.APIPARAM_TRUE;
                Instrumentation.LogMessage("Sound overridden and muted by publisher SDK configuration.", nameof(GetSoundOverride));
            }
        }

        internal void NotifyPublisherOfAdStart()
        {
            AdStartEventArgs adStarted = new AdStartEventArgs(m_adResponse.EventId, PlacementController.PlacementName, m_adResponse.CampaignId, m_adResponse.CreativeId);
        }

        internal void NotifyPublisherOfAdEnd()
        {
            AdEndEventArgs adEnded = new AdEndEventArgs(m_adResponse.EventId, PlacementController.PlacementName);
        }

        /// <summary>
        /// Returns false instead of throwing, both when there is no WebView and when core
        /// initialization fails. The derived ContentLoading handler calls this before InjectMraid,
        /// which needs CoreWebView2.
        /// </summary>
        protected async Task<bool> EnsureWebViewCoreIsInitialized()
        {
            try
            {
                if (m_webView == null)
                {
                    Instrumentation.LogError("Can't initialize WebView core because WebView doesn't exist!", nameof(EnsureWebViewCoreIsInitialized));

                    return false;
                }

                await m_webView.EnsureCoreWebView2Async();
                return true;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(EnsureWebViewCoreIsInitialized));

                return false;
            }
        }

        /// <summary>
        /// Only logs the failure kind; it neither closes nor restarts the ad.
        /// </summary>
        protected void WebView_CoreProcessFailed(WebView2 sender, CoreWebView2ProcessFailedEventArgs args)
        {
            try
            {
                Instrumentation.LogMessage($"WebView2 Process Failed: {args.ProcessFailedKind.ToString()}", nameof(WebView_CoreProcessFailed));
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(WebView_CoreProcessFailed));
            }
        }

        /// <summary>
        /// ExecuteScriptAsync returns the script's result as JSON, so a bare boolean true comes
        /// back as the text true. A string 'true' would come back quoted and count as failure here.
        /// </summary>
        protected async Task<bool> InjectMraid(CoreWebView2 webView)
        {
            try
            {
                string result = await webView.ExecuteScriptAsync(Constants.MRAID_INJECTION);

                if (result == "true")
                {
                    Instrumentation.LogMessage($"Mraid Injection Result {result}", nameof(InjectMraid));
                    return true;
                }

                Instrumentation.LogError($"Mraid Injection FAILED; Result {result}", nameof(InjectMraid));
                return false;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(InjectMraid));

                return false;
            }
        }

        // Inject MRAID and then start the ad
        protected async void CoreWebView2_NavigationCompleted(object? sender, CoreWebView2NavigationCompletedEventArgs e)
        {
            // A null sender is rejected before the try block, so this path only logs.
            if (sender == null)
            {
                Instrumentation.LogError($"sender is null in NavigationCompleted", nameof(CoreWebView2_NavigationCompleted));
                return;
            }

            try
            {
                // Checked before unsubscribing, so a missing properties controller leaves the
                // handler attached for the next navigation.
                if (InstanceController.MraidBridgePropertiesController == null)
                {
                    Instrumentation.LogError("Can't handle navigation completed without MraidBridgePropertiesController!", nameof(CoreWebView2_NavigationCompleted));
                    return;
                }

                // We can have infinite navigations: assuming the navigation doesn't fail, don't duplicate this!
                m_webView.CoreWebView2.NavigationCompleted -= CoreWebView2_NavigationCompleted;
                // Runs after the unsubscribe above, so later navigations in the same page do not
                // start the ad again.
                await TellJavaScriptToStartAd();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(CoreWebView2_NavigationCompleted));
            }
        }

        /// <summary>
        /// The order matters: notifyContainer must be wired to postMessage before properties and
        /// the ready event, so the creative's replies reach CoreWebView2_WebMessageReceived. The
        /// properties are sent before notifyReadyEvent, so the creative has them when it starts.
        /// </summary>
        protected async Task TellJavaScriptToStartAd()
        {
            if (m_webView == null)
            {
                Instrumentation.LogError("Can't handle navigation completed without m_webView", nameof(TellJavaScriptToStartAd));
                return;
            }

            // By an explicit async call, the webview will always be on the same thread as js-mraid-bridge.js to avoid multi-thread conflict.
            await m_webView.EnsureCoreWebView2Async();

            // Evaluates to the string 'true' only when the bridge object exists;
            // ExecuteScriptAsync returns it JSON-quoted, and the result is only logged.
            string jsCommand = "if (window.zenteza){window.zenteza.mraidBridge.notifyContainer = function(message){window.chrome.webview.postMessage(message);}; 'true'} else { 'false'; }";
            string result = await m_webView.CoreWebView2.ExecuteScriptAsync(jsCommand);
            Instrumentation.LogMessage($"Notify container set {result}", nameof(TellJavaScriptToStartAd));

            // Notify Creative of properties.
            string json = InstanceController.MraidBridgePropertiesController.GetInitializeProperties(m_templateName, m_isIncentivized).ToString();
            // The JSON text is spliced into the script as a literal argument, so it must be a
            // valid JavaScript object expression.
            await NotifyPropertiesChanged(json);

            // Notify Creative of token replacements.
            ConcurrentDictionary<string, string> tokenDict = GetAllReplacements();
            string compositeTokens = JsonDictionaryModel.DictionaryToJson(tokenDict, true).ToString();
            // The doubled braces are interpolated-string escapes that produce literal braces in
            // the JavaScript.
            jsCommand = $"if(window.zenteza){{window.zenteza.mraidBridge.notifyReadyEvent({compositeTokens});}}";
            result = await m_webView.CoreWebView2.ExecuteScriptAsync(jsCommand);
            Instrumentation.LogMessage($"notifyReadyEvent {result}", nameof(TellJavaScriptToStartAd));
        }

        /// <summary>
        /// Requires an initialized CoreWebView2, since it calls it without checks. The caller's
        /// string is pasted directly as the argument to notifyPropertiesChange.
        /// </summary>
        protected async Task NotifyPropertiesChanged(string jsonProperties)
        {
            string jsCommand = $"if(window.zenteza)window.zenteza.mraidBridge.notifyPropertiesChange({jsonProperties});";
            await m_webView.CoreWebView2.ExecuteScriptAsync(jsCommand);
        }

        /// <summary>
        /// Same call as the string overload, after converting the flat string dictionary to a
        /// JsonObject; its text becomes the script argument.
        /// </summary>
        protected async Task NotifyPropertiesChanged(Dictionary<string, string> dictProperties)
        {
            JsonObject jsonProperties = JsonDictionaryModel.DictionaryToJson(dictProperties, false);

            string jsCommand = $"if(window.zenteza)window.zenteza.mraidBridge.notifyPropertiesChange({jsonProperties});";
            await m_webView.CoreWebView2.ExecuteScriptAsync(jsCommand);
        }

        /// <summary>
        /// The type pattern both filters out other senders and gives a typed webView for the
        /// acknowledgement script.
        /// </summary>
        protected async void CoreWebView2_WebMessageReceived(object? sender, CoreWebView2WebMessageReceivedEventArgs e)
        {
            if (sender == null)
            {
                Instrumentation.LogError($"sender is null in WebMessageReceived", nameof(CoreWebView2_WebMessageReceived));
                return;
            }
            if (sender is not WebView2 webView)
            {
                Instrumentation.LogError($"sender wasn't the WebView2 in WebMessageReceived", nameof(CoreWebView2_WebMessageReceived));
                return;
            }

            try
            {
                // A posted string arrives JSON-quoted, for example "close" with surrounding
                // quotes. Replace strips every double quote, including any inside the message,
                // before the text is logged and dispatched.
                string command = e.WebMessageAsJson.ToString().Replace("\"", string.Empty);
                Instrumentation.LogMessage($"Receive script notify： {command}", nameof(CoreWebView2_WebMessageReceived));

                if (InstanceController.MraidCommandReceiverController == null)
                {
                    Instrumentation.LogError($"MraidCommandReceiverController is null", nameof(CoreWebView2_WebMessageReceived));
                    return;
                }

                // The creative is told the command completed only when the receiver returns true;
                // a false result sends no acknowledgement.
                if (InstanceController.MraidCommandReceiverController.ProcessReceivedMraidCommand(command, this))
                {
                    string jsCommand = $"if(window.zenteza){{window.zenteza.mraidBridge.notifyCommandComplete();}}";
                    await webView.ExecuteScriptAsync(jsCommand);
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(CoreWebView2_WebMessageReceived));
            }
        }
    }
}
