using ObleNex.CrossCuttingConcerns;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.SerializationModels;
using ObleNex.Public;
using ObleNex.WinForms.Views;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Text.Json.Nodes;
using System.Windows.Forms;

namespace ObleNex.Controllers
{
    /// <summary>
    /// Shows one creative in a FormAdDisplay popup laid over the host's main window, and keeps the
    /// popup aligned with that window while it moves or resizes.
    /// </summary>
    internal class DisplayAdController : DisplayAdControllerBase
    {
        FormAdDisplay? m_formPopup = null!;

        internal DisplayAdController(string folderName, string templateName, bool isIncentivized, 
            Placements.PlacementController placementController, AdResponse adResponse, AdConfig adConfig) 
            :base(placementController, folderName, templateName, isIncentivized, adResponse, adConfig)
        {
            if (m_formPopup != null)
            {
                TearDown();
            }

            m_formPopup = new FormAdDisplay(folderName);
            m_formPopup.TopMost = false;
            m_webView = m_formPopup.webView;
            // Each handler is removed before it is added, so an event never ends up with the same
            // handler attached twice.
            m_formPopup.webView.ContentLoading -= WebView_ContentLoading;
            m_formPopup.webView.ContentLoading += WebView_ContentLoading;
            m_formPopup.webView.NavigationCompleted -= WebView_NavigationCompleted;
            m_formPopup.webView.NavigationCompleted += WebView_NavigationCompleted;
            m_formPopup.webView.WebMessageReceived -= CoreWebView2_WebMessageReceived;
            m_formPopup.webView.WebMessageReceived += CoreWebView2_WebMessageReceived;

            Form parentForm = GetMainForm();
            // The popup covers the parent's client area minus the offsets. For example, a 1280x720
            // client area with XOffset 20 and YOffset 10 gives a 1260x710 popup placed at client
            // point (20,10).
            Size adjustedSize = parentForm.ClientSize;
            adjustedSize.Width -= m_adConfig.XOffset;
            adjustedSize.Height -= m_adConfig.YOffset;
            m_formPopup.Size = adjustedSize;
            // Location of a top-level owned form is in screen coordinates, so the client point has
            // to be converted with PointToScreen.
            m_formPopup.Location = parentForm.PointToScreen(new Point(m_adConfig.XOffset, m_adConfig.YOffset));

            /* Show() and ShowModal() are different because Show() keeps our SDK alive after the parent form moves on, 
             * but ShowModal() is desirable because it matches the form that we have for iOS and Android.
             * Verdict: go with Show().  */
            m_formPopup.Show(parentForm);

            /* Handle the case of the parent form changing size while we're playing a creative.  */
            // Move covers moving app, and resizing the app by dragging by the sides.
            parentForm.Move -= DisplayAdController_SizeChanged;
            // Removing the handler first keeps a single subscription per parent form even when
            // several ads are built over the same window.
            parentForm.Move += DisplayAdController_SizeChanged;
            // SizeChanged covers minimizing the app and when we go from fullscreen to non-fullscreen.
            parentForm.SizeChanged -= DisplayAdController_SizeChanged;
            parentForm.SizeChanged += DisplayAdController_SizeChanged;
            // Handles App focus, like ATL-8198's alt-tab.
            m_formPopup.ApplicationActivationChanged += M_formPopup_AppActivationChanged;
        }

        /// <summary>
        /// Passes app focus to the creative as the isViewable property. The value is lower-cased
        /// because bool.ToString gives "True" or "False".
        /// </summary>
        private void M_formPopup_AppActivationChanged(bool isAppActive)
        {
            try
            {
                Instrumentation.LogMessage($"****App Focus Changed****: IsActive = {isAppActive}", nameof(M_formPopup_AppActivationChanged));

                Dictionary<string, string> dictUpdate = new Dictionary<string, string>();
                dictUpdate["isViewable"] = isAppActive.ToString().ToLower();
                // The task is not awaited, so this handler returns before the script has run.
                _ = NotifyPropertiesChanged(dictUpdate);
            }
            catch(Exception ex)
            {
                Instrumentation.LogException(ex, nameof(M_formPopup_AppActivationChanged));
            }
        }

        /// <summary>
        /// Starts the ad on the first navigation where all the preconditions hold. The handler
        /// unsubscribes itself first, so later navigations inside the creative don't restart the
        /// ad. If the preconditions fail, it stays subscribed and tries again on the next
        /// navigation.
        /// </summary>
        private async void WebView_NavigationCompleted(object? sender, Microsoft.Web.WebView2.Core.CoreWebView2NavigationCompletedEventArgs e)
        {
            try
            {
                if ((m_formPopup != null) && (InstanceController.MraidBridgePropertiesController != null) &&
                    (!string.IsNullOrWhiteSpace(m_templateName)))
                {
                    m_formPopup.webView.NavigationCompleted -= WebView_NavigationCompleted;
                    await TellJavaScriptToStartAd();
                }
                else
                {
                    Instrumentation.LogError("Can't initialize MRAID Bridge!", nameof(WebView_NavigationCompleted));
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(WebView_NavigationCompleted));
            }
        }

        /// <summary>
        /// Unsubscribes before the awaits, so a second ContentLoading raised while they run can't
        /// inject MRAID twice. The core must be initialized before CoreWebView2 is handed to
        /// InjectMraid.
        /// </summary>
        private async void WebView_ContentLoading(object? sender, Microsoft.Web.WebView2.Core.CoreWebView2ContentLoadingEventArgs e)
        {
            try
            {
                if ((m_formPopup != null) && (m_webView != null))
                {
                    m_formPopup.webView.ContentLoading -= WebView_ContentLoading;
                    await EnsureWebViewCoreIsInitialized();
                    await InjectMraid(m_webView.CoreWebView2);
                }
                else
                {
                    Instrumentation.LogError($"Couldn't get form or webview during ContentLoading {m_formPopup} {m_webView}", nameof(WebView_ContentLoading));
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(WebView_ContentLoading));
            }
        }

        /// <summary>
        /// Shared handler for the parent's Move and SizeChanged events. It repeats the
        /// constructor's geometry, then reports the new size to the creative.
        /// </summary>
        private void DisplayAdController_SizeChanged(object? sender, EventArgs e)
        {
            try
            {
                Form parentForm = GetMainForm();

                // Only do this while the ad is still up.
                if (m_formPopup != null)
                {
                    Size formSize = parentForm.ClientSize;
                    formSize.Width -= m_adConfig.XOffset;
                    formSize.Height -= m_adConfig.YOffset;
                    m_formPopup.Size = formSize;

                    m_formPopup.Location = parentForm.PointToScreen(new Point(m_adConfig.XOffset, m_adConfig.YOffset));

                    // Send new info to the creative.
                    Dictionary<string, string> viewableDict = new Dictionary<string, string>();

                    // Why these names???  See ATL-5929.  Code shared between Android/iOS/Desktop, and they use
                    // Desktop platform names to be historically accurate.
                    Dictionary<string, string> dictCurrentAndMax = new Dictionary<string, string>();
                    // The reported sizes are the popup size after the offsets, for example height
                    // 710 and width 1260 in the example above.
                    dictCurrentAndMax["height"] = formSize.Height.ToString();
                    dictCurrentAndMax["width"] = formSize.Width.ToString();
                    JsonObject maxSize = JsonDictionaryModel.DictionaryToJson(dictCurrentAndMax, false);
                    JsonObject screenSize = JsonDictionaryModel.DictionaryToJson(dictCurrentAndMax, false);
                    // x and y are added only after maxSize and screenSize have been built, so
                    // those two objects hold only height and width, while both positions also
                    // carry x=0 and y=0.
                    dictCurrentAndMax["x"] = "0";
                    dictCurrentAndMax["y"] = "0";
                    JsonObject defaultPosition = JsonDictionaryModel.DictionaryToJson(dictCurrentAndMax, false);
                    JsonObject currentPosition = JsonDictionaryModel.DictionaryToJson(dictCurrentAndMax, false);

                    // viewableDict is empty, so the root object holds only the four nested
                    // objects.
                    JsonObject jobjAllDetails = JsonDictionaryModel.DictionaryToJson(viewableDict, false);
                    jobjAllDetails.Add("maxSize", maxSize);
                    jobjAllDetails.Add("screenSize", screenSize);
                    jobjAllDetails.Add("defaultPosition", defaultPosition);
                    jobjAllDetails.Add("currentPosition", currentPosition);

                    _ = NotifyPropertiesChanged(jobjAllDetails.ToString());
                }
            }
            catch(Exception ex) 
            {
                Instrumentation.LogException(ex, nameof(DisplayAdController_SizeChanged));
            }
        }

        /// <summary>
        /// The ad-end notification goes out first, so it is sent even when the popup was never
        /// created.
        /// </summary>
        internal override void TearDown()
        {
            try
            {
                // The ad is over, so its crash watchdog must not close it a second time.
                m_heartBeatController.m_checkForCreativesThatCrash.StopMonitoring();

                // We'll assume that every time someone starts an ad, they either get a close or time out.
                CalreRen.NotifyAdEnd(this, new AdEndEventArgs(m_adResponse.EventId, PlacementController.PlacementName));

                // Unregister our size changed and move events.
                GetMainForm().SizeChanged -= DisplayAdController_SizeChanged;
                GetMainForm().Move -= DisplayAdController_SizeChanged;

                // Setting m_formPopup to null also makes the resize handler skip its work, because
                // that handler checks m_formPopup.
                if (m_formPopup == null)
                {
                    Instrumentation.LogError("Trying to tear down FormAdDisplay, but it was never created!", nameof(TearDown));
                }
                else
                {
                    // Close our window
                    m_formPopup.Close();

                    // Release the resources that the window holds
                    m_formPopup = null;
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(TearDown));
            }
        }

        /// <summary>
        /// Returns the first entry in Application.OpenForms as the host's main window. When no form
        /// is open, it returns a new Form that is never shown, so callers never get null.
        /// </summary>
        private Form GetMainForm()
        {
            // Try to reference this object from the current form...
            Form formParent = new Form();

            // First, get the "main" form...
            foreach (Form openForm in Application.OpenForms)
            {
                formParent = openForm;
                break;
            }

            return formParent;
        }
    }
}
