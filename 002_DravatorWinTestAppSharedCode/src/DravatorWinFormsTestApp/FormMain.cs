/*
 * Drives a WinForms test harness for an ad SDK reached through CalreRen. The start button builds
 * an ObleNexConfig from the Main tab, subscribes to the SDK's static events, awaits
 * InitializeAsync and keeps the returned instance in m_sdk. SDK callbacks fill the placement list,
 * record whether each placement can play in m_placementWithBundles, and append entries to the Log
 * tab, moving onto the UI thread first. Load and Play act on the selected placement; Play also
 * gathers dialog text, mute, offsets and the GDPR override from the Options and Privacy tabs. The
 * privacy buttons read, set and reset CCPA, COPPA and GDPR values through the SDK's controllers,
 * and most of them only show a message until m_sdk is set.
 */
using static ObleNex.Controllers.InstanceController;
using ObleNex.Public;
using DravatorWinTestAppSharedCode.CrossCuttingConcerns;
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.IO;
using System.Text;
using System.Windows.Forms;

namespace DravatorWinFormsTestApp
{
    public partial class FormMain : Form
    {
        /// <summary>
        /// SDK instance returned by InitializeAsync in the start handler. Load, Play and most
        /// privacy handlers test it for null before acting, so nothing reaches the SDK until
        /// initialization has returned an instance.
        /// </summary>
        private CalreRen m_sdk = null!;
        /// <summary>
        /// Maps a placement name to the latest AdPlayable flag from OnAdPlayableChanged. It is
        /// written from the SDK callback, which need not run on the UI thread, and read when the
        /// list selection changes, which is why a concurrent dictionary is used. A name with no
        /// entry is treated as not playable.
        /// </summary>
        private ConcurrentDictionary<string, bool> m_placementWithBundles = new();
        /// <summary>
        /// Lock target for CalreRen_OnDiagnostic, so that only one append to the log text box runs
        /// at a time.
        /// </summary>
        private string m_diagnosticLogLock = string.Empty;

        /// <summary>
        /// Wires handlers, seeds the App ID box and fills the two device-ID labels before the form
        /// is shown. The SDK is not started here; that waits for the start button.
        /// </summary>
        public FormMain()
        {
            // Must run first: every control used below is created inside InitializeComponent, and
            // touching one before this call would hit a null field.
            InitializeComponent();

            //Hard coding in test id.
            textBoxAppId.Text = Constants.DEFAULT_APP_ID;

            // Each wiring below removes the handler before adding it. Removing a handler that was
            // never attached does nothing, so each event ends up with exactly one subscription.
            // Several of these buttons are already wired by the designer, and without the removal
            // their handlers would run twice per click.
            listBoxPlacements.SelectedValueChanged -= ListBoxPlacements_SelectedValueChanged;
            listBoxPlacements.SelectedValueChanged += ListBoxPlacements_SelectedValueChanged;

            // The refresh buttons are not wired by the designer, so this constructor is the only
            // place they are hooked up.
            buttonRefreshAdvertiserId.Click -= buttonRefreshAdvertiserId_Click;
            buttonRefreshAdvertiserId.Click += buttonRefreshAdvertiserId_Click;
            
            buttonRefreshAshwid.Click -= buttonRefreshAshwid_Click;
            buttonRefreshAshwid.Click += buttonRefreshAshwid_Click;
            
            // Called directly with null sender and args so the advertiser ID and hardware ID
            // labels show values at startup instead of their designer placeholder text. Both run
            // before any SDK initialization.
            buttonRefreshAdvertiserId_Click(null, null);
            buttonRefreshAshwid_Click(null, null);

            // The CCPA, COPPA and GDPR handlers below are also attached in InitializeComponent;
            // the remove-then-add keeps each at one call per click.
            buttonCcpaGet.Click -= buttonCcpaGet_Click;
            buttonCcpaGet.Click += buttonCcpaGet_Click;

            buttonCcpaSet.Click -= buttonCcpaSet_Click;
            buttonCcpaSet.Click += buttonCcpaSet_Click;
            
            buttonCcpaReset.Click -= buttonCcpaReset_Click;
            buttonCcpaReset.Click += buttonCcpaReset_Click;
            
            buttonCoppaGet.Click -= buttonCoppaGet_Click;
            buttonCoppaGet.Click += buttonCoppaGet_Click;

            buttonCoppaSet.Click -= buttonCoppaSet_Click;
            buttonCoppaSet.Click += buttonCoppaSet_Click;
            
            buttonCoppaReset.Click -= buttonCoppaReset_Click;
            buttonCoppaReset.Click += buttonCoppaReset_Click;
            
            checkBoxGdprEuropeanOverride.CheckedChanged-= checkBoxGdprEuropeanOverride_CheckedChanged;
            checkBoxGdprEuropeanOverride.CheckedChanged += checkBoxGdprEuropeanOverride_CheckedChanged;

            buttonGdprGet.Click -= buttonGdprGet_Click;
            buttonGdprGet.Click += buttonGdprGet_Click;

            buttonGdprSet.Click -= buttonGdprSet_Click;
            buttonGdprSet.Click += buttonGdprSet_Click;

            buttonGdprReset.Click -= buttonGdprReset_Click;
            buttonGdprReset.Click += buttonGdprReset_Click;
        }
        
        /// <summary>
        /// Sets buttons to have correct enabled status;
        /// </summary>
        private void ListBoxPlacements_SelectedValueChanged(object? sender, EventArgs e)
        {
            // Runs on every selection change. The Load button depends only on whether something is
            // selected; the Play button depends on the playability recorded for that placement.
            try
            {
                // SelectedIndex is -1 when nothing is selected, which disables Load.
                buttonLoadPlacement.Enabled = (listBoxPlacements.SelectedIndex >= 0);

                if (listBoxPlacements == null || listBoxPlacements.SelectedItem == null)
                {
                    return;
                }
                // For example, after OnAdPlayableChanged stored true for "A", selecting "A"
                // enables Play; selecting "B", which has no entry yet, falls to the else branch
                // and disables it.
                string? selectedPlacement = listBoxPlacements.SelectedItem?.ToString();
                if (!string.IsNullOrWhiteSpace(selectedPlacement) && m_placementWithBundles.ContainsKey(selectedPlacement))
                {
                    buttonPlayPlacement.Enabled = m_placementWithBundles[selectedPlacement];
                }
                else
                {
                    buttonPlayPlacement.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }

        /// <summary>
        /// async void because it is an event handler; exceptions thrown inside are caught below
        /// rather than propagating to the message loop.
        /// </summary>
        private async void buttonStartZenteza_Click(object sender, EventArgs e)
        {
            try
            {
                // Disabled before any awaiting so a second click cannot start another
                // initialization while this one is still running.
                this.buttonStartZenteza.Enabled = false;
                // CalreRen's events are static, and this handler can run again after a failed
                // start. Removing each handler before adding it keeps one subscription per event
                // however many times Start is pressed. The diagnostic listener uses the same
                // remove-then-add pattern through its own methods.
                CalreRen.OnInitializationSuccess -= CalreRen_OnInitializationSuccess;
                CalreRen.OnInitializationSuccess += CalreRen_OnInitializationSuccess;
                CalreRen.OnInitializationFailure -= CalreRen_OnInitializationFailure;
                CalreRen.OnInitializationFailure += CalreRen_OnInitializationFailure;
                CalreRen.OnAdPlayableChanged -= CalreRen_OnAdPlayableChanged;
                CalreRen.OnAdPlayableChanged += CalreRen_OnAdPlayableChanged;
                CalreRen.RemoveDiagnosticListener(CalreRen_OnDiagnostic);
                CalreRen.AddDiagnosticListener(CalreRen_OnDiagnostic);
                CalreRen.OnAdStart -= CalreRen_OnAdStart;
                CalreRen.OnAdStart += CalreRen_OnAdStart;
                CalreRen.OnAdEnd -= CalreRen_OnAdEnd;
                CalreRen.OnAdEnd += CalreRen_OnAdEnd;
                // A malformed endpoint makes the Uri constructor throw. The catch below logs it,
                // InitializeAsync is not called and the button is enabled again for a retry.
                ObleNexConfig sdkConfig = new ObleNexConfig { 
                    ApiEndpoint = new Uri(textBoxApiEndpoint.Text.Trim()),
                    PublisherDisabledAshwidTracking = checkBoxDisableAshwidTracking.Checked,
                };
                
                // App ID and endpoint are trimmed so stray spaces from pasting do not reach the
                // SDK. The Ashwid checkbox value is passed here, at initialization; after
                // initialization its changes go through
                // checkBoxDisableAshwidTracking_CheckedChanged instead.
                m_sdk = await CalreRen.InitializeAsync(textBoxAppId.Text.Trim(), sdkConfig);
                // InitializeAsync gives null when it throws; a later call runs it again.
                this.buttonStartZenteza.Enabled = (m_sdk == null);
            }
            catch (Exception ex)
            {
                // Any exception, including a bad endpoint or a throw from a handler above, lands
                // here, and the button is re-enabled so the user can try again.
                Instrumentation.LogException(ex);
                this.buttonStartZenteza.Enabled = true;
            }
        }

        /// <summary>
        /// Logs the SDK's error text and shows the user a short message. The start button's enabled
        /// state is set by the start handler, not here.
        /// </summary>
        private void CalreRen_OnInitializationFailure(object? sender, InitializationFailureEventArgs e)
        {
            Instrumentation.LogMessage($"Failed initialization; {e.ErrorMessage}");
            Instrumentation.ShowUserMessage("Couldn't initialize!");
        }

        /// <summary>
        /// The SDK raises this event from code outside this form, so the list box is updated
        /// through Invoke, which runs the delegate on the UI thread and waits for it to finish.
        /// </summary>
        private void CalreRen_OnInitializationSuccess(object? sender, InitializationSuccessEventArgs e)
        {
            try
            {
                listBoxPlacements.Invoke(new System.Windows.Forms.MethodInvoker(delegate {
                    // Adds each placement name from the success payload to the list. The Load and
                    // Play buttons stay disabled until the user picks one, because their state is
                    // set only by the selection handler and the playability event.
                    foreach (ObleNex.Models.ServerModels.PlacementConfigFromServer placement in e.Placements)
                    {
                        listBoxPlacements.Items.Add(placement.Name);
                    }
                    // Shows the SDK's platform-level advertising-ID setting in the COPPA group
                    // once initialization has finished.
                    labelPlatformDisabledMsaidValue.Text = InitializationController.PlatformDisableAdId.ToString();
                }));
                Instrumentation.LogMessage("Initialization Succeeded!");
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }

        /// <summary>
        /// Records the flag and, when it concerns the placement currently selected, updates the
        /// Play button at once.
        /// </summary>
        private void CalreRen_OnAdPlayableChanged(object? sender, AdPlayableEventArgs e)
        {
            try
            {
                // Stored before the UI update so that a later selection change reads the new value
                // even if the Invoke below throws.
                m_placementWithBundles[e.Placement] = e.AdPlayable;
                // Invoke moves onto the UI thread, where the selected item can be read and the
                // button changed.
                buttonPlayPlacement.Invoke(new System.Windows.Forms.MethodInvoker(delegate
                {
                    // Comparing the name string with SelectedItem; when nothing is selected
                    // SelectedItem is null, Equals returns false and the button is left unchanged.
                    if (e.Placement.Equals(listBoxPlacements.SelectedItem))
                    {
                        buttonPlayPlacement.Enabled = e.AdPlayable;
                    }
                }));
                Instrumentation.LogMessage($"Ad Playable status for {e.Placement} set to {e.AdPlayable}!");
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }

        /// <summary>
        /// Ad start and end are logged twice: once to the Log tab through a synthetic diagnostic
        /// entry, and once through Instrumentation.
        /// </summary>
        private void CalreRen_OnAdStart(object? sender, AdStartEventArgs e)
        {
            try
            {
                // Wrapping the event in a DiagnosticLogEvent with SenderType "AdStart" lets it
                // share CalreRen_OnDiagnostic's threading and size handling.
                CalreRen_OnDiagnostic(this, new DiagnosticLogEvent { Level = DiagnosticLogLevel.Info, Message = e.ToString(), SenderType = "AdStart" });
                Instrumentation.LogMessage($"Ad starting for placement {e.Placement} creative {e.CreativeID}!");                
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }

        private void CalreRen_OnAdEnd(object? sender, AdEndEventArgs e)
        {
            try
            {
                // Same routing as the start event, tagged "AdEnd" so the two can be told apart in
                // the log.
                CalreRen_OnDiagnostic(this, new DiagnosticLogEvent { Level = DiagnosticLogLevel.Info, Message = e.ToString(), SenderType="AdEnd" });
                Instrumentation.LogMessage($"Ad ending for placement {e.Placement}!");
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }

        /// <summary>
        /// Asks the SDK to load the selected placement. Completion is reported later through
        /// OnAdPlayableChanged, which is what enables Play.
        /// </summary>
        private void buttonLoadPlacement_Click(object sender, EventArgs e)
        {
            try
            {
                // Any failure while reading the selection, including having no selection, is
                // caught and logged below.
                string? placement = listBoxPlacements?.SelectedItem.ToString();
                // Does nothing until initialization has produced an instance.
                if (placement != null && m_sdk is not null)
                {
                    m_sdk.LoadAd(placement);
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }

        /// <summary>
        /// Builds an AdConfig from the Options and Privacy tabs on each click, so changes in those
        /// fields take effect on the next Play without restarting the SDK.
        /// </summary>
        private async void buttonPlayPlacement_Click(object sender, EventArgs e)
        {
            try
            {
                AdConfig adConfig = new AdConfig();
                adConfig.IncentivizedDialogTitleText = textBoxIncentivizedTitleText.Text.Trim();
                // Each dialog text is copied both into the AdConfig and into
                // RewardedAdController's static properties, so the two always hold the same
                // trimmed strings for this play.
                DravatorWinTestAppSharedCode.Controllers.RewardedAdController.RewardedTitleText = adConfig.IncentivizedDialogTitleText;
                
                adConfig.IncentivizedDialogBodyText = textBoxIncentivizedBodyText.Text.Trim();
                DravatorWinTestAppSharedCode.Controllers.RewardedAdController.RewardedBodyText = adConfig.IncentivizedDialogBodyText;
                
                adConfig.IncentivizedDialogContinueButtonText = textBoxIncentivizedContinueText.Text.Trim();
                DravatorWinTestAppSharedCode.Controllers.RewardedAdController.RewardedContinueText = adConfig.IncentivizedDialogContinueButtonText;
                
                adConfig.IncentivizedDialogCloseButtonText = textBoxIncentivizedCloseText.Text.Trim();
                DravatorWinTestAppSharedCode.Controllers.RewardedAdController.RewardedCloseText = adConfig.IncentivizedDialogCloseButtonText;
                adConfig.StartMuted = checkBoxMuteSound.Checked;
                // The European override is applied here on every play as well as in its checkbox
                // handler. That handler ignores changes made before initialization, and this line
                // makes sure the current checkbox state still takes effect.
                ObleNex.Controllers.Privacy.GdprController.s_gdprDebugOverride = this.checkBoxGdprEuropeanOverride.Checked;

                // Offsets are set only when the text parses as an integer. For example "12" gives
                // XOffset 12, while "" or "abc" leaves XOffset at whatever AdConfig starts with.
                if (int.TryParse(textBoxXPosition.Text.Trim(), out int xPos))
                {
                    adConfig.XOffset = xPos;
                }
                
                if (int.TryParse(textBoxYPosition.Text.Trim(), out int yPos))
                {
                    adConfig.YOffset = yPos;
                }

                // Unlike the Load handler, this reads the selection with null-conditional access
                // all the way through, so with nothing selected placement is null and no ad is
                // requested.
                string? placement = listBoxPlacements?.SelectedItem?.ToString();
                if (placement != null && m_sdk is not null)
                {
                    // Awaited so that exceptions from the play call reach the catch below instead
                    // of being lost.
                    await m_sdk.PlayAdAsync(adConfig, placement);
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }
        
        /// <summary>
        /// Opens Explorer on a folder under the user's local application data, named after the
        /// running app domain. For example, with the friendly name "App" the path is
        /// LocalApplicationData joined with "App".
        /// </summary>
        private void buttonOpenDatabase_Click(object sender, EventArgs e)
        {
            try
            {
                //launch explorer
                string projectName = AppDomain.CurrentDomain.FriendlyName;
                string specialFolder = Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData);
                string dbDirectory = Path.Combine(specialFolder, projectName);
                Process.Start("explorer.exe", dbDirectory);
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }

        /// <summary>
        /// Copies the proxy settings into static fields on DebuggingUtilities. The address and port
        /// are read only when the box is checked; editing them afterwards has no effect until the
        /// box is cleared and checked again.
        /// </summary>
        private void checkBoxEnableCharlesProxy_CheckedChanged(object sender, EventArgs e)
        {
            try
            {
                DebuggingUtilities.s_useCharlesProxy = this.checkBoxEnableCharlesProxy.Checked;
                if (checkBoxEnableCharlesProxy.Checked)
                {
                    DebuggingUtilities.s_charlesProxyAddress = textBoxCharlesAddress.Text.Trim();
                    DebuggingUtilities.s_charlesProxyPort = textBoxCharlesProxyPort.Text.Trim();
                }
                else
                {
                    // When unchecked, the address and port are cleared along with the flag.
                    DebuggingUtilities.s_charlesProxyAddress = string.Empty;
                    DebuggingUtilities.s_charlesProxyPort = string.Empty;
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }
        
        /// <summary>
        /// Shared sink for SDK diagnostics and for the ad start and end handlers above.
        /// </summary>
        private void CalreRen_OnDiagnostic(object? sender, DiagnosticLogEvent e)
        {
            var logString = string.Empty;
            try
            {
                // The SDK may log from another thread; the text box is written on its own thread.
                // BeginInvoke does not wait, so a thread that logs while holding a lock can't
                // block on the UI thread.
                if (txtBoxDiagnosticLog.InvokeRequired)
                {
                    // The delegate calls this same method again on the UI thread, where
                    // InvokeRequired is false and execution continues to the append below.
                    txtBoxDiagnosticLog.BeginInvoke(new System.Windows.Forms.MethodInvoker(delegate { CalreRen_OnDiagnostic(sender, e); }));
                    return;
                }
                // Builds the new text from a fresh read of the box inside the lock, so two appends
                // cannot both start from the same old text and drop one entry.
                lock (m_diagnosticLogLock)
                {
                    logString = e.ToString();
                    var text = this.txtBoxDiagnosticLog.Text;
                    // When the text is already longer than MAX_LOG_SIZE, all of it is discarded,
                    // not trimmed from the front. The box then holds only a newline and the
                    // current entry.
                    if (text.Length > Constants.MAX_LOG_SIZE)
                    {
                        text = string.Empty;
                    }
                    // Each entry is put after a newline, so the first line of the box is always
                    // empty.
                    text = text + Environment.NewLine + logString;
                    txtBoxDiagnosticLog.Text = text;
                }
            }
            catch (Exception ex)
            {
                // Failures here go only to the debugger output, not to Instrumentation.
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Sets a static flag on DebuggingUtilities. It is not sent to the SDK directly, so it only
        /// matters to code that reads the flag later.
        /// </summary>
        private void checkBoxEnableWebView2Debugging_CheckStateChanged(object sender, EventArgs e)
        {
            try
            {
                DebuggingUtilities.s_useWebView2Debugging = checkBoxEnableWebView2Debugging.Checked;
            }
            catch (Exception ex)
            {
                Debug.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Creates a new DeviceInfo on every call and shows its AdvertiserId. This does not need
        /// m_sdk, so it works before initialization; it is also called from the constructor.
        /// </summary>
        private void buttonRefreshAdvertiserId_Click(object? sender, EventArgs? e)
        {
            // Create a DeviceInfo object
            var deviceInfo = new ObleNex.Models.DeviceModels.DeviceInfo();

            // Get the advertiser ID
            labelAdvertiserIdValue.Text = deviceInfo.AdvertiserId;
        }

        /// <summary>
        /// Same approach as the advertiser ID refresh, showing DeviceInfo.HardwareId in the ASHWID
        /// label.
        /// </summary>
        private void buttonRefreshAshwid_Click(object? sender, EventArgs? e)
        {
            // Create a DeviceInfo object
            var deviceInfo = new ObleNex.Models.DeviceModels.DeviceInfo();

            // Get the hardware ID
            labelAshwidValue.Text = deviceInfo.HardwareId;
        }
        
        /// <summary>
        /// Writes the chosen CCPA value through the SDK's CCPA controller and then redraws the CCPA
        /// label from persisted settings.
        /// </summary>
        private void buttonCcpaSet_Click(object? sender, EventArgs? e)
        {
            try
            {

                if (m_sdk == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }

                if (comboBoxCcpa.SelectedItem == null)
                {
                    Instrumentation.ShowUserMessage("Please select a CCPA Consent value.");
                    return;
                }
                string? selectedCcpa = comboBoxCcpa.SelectedItem?.ToString();
                if (selectedCcpa == null)
                {
                    Instrumentation.ShowUserMessage("Please select a CCPA Consent value. (2)");
                }
                // The case strings must match the designer's combo items exactly. Any other text
                // reaches default, which throws, and the exception is logged by the catch below.
                switch (selectedCcpa)
                {
                    case "Opted In":
                        ObleNex.Controllers.InstanceController.CcpaController.SetCcpaConsentStatus(CcpaConsentStatus.OptedIn);
                        break;
                    case "Opted Out":
                        ObleNex.Controllers.InstanceController.CcpaController.SetCcpaConsentStatus(CcpaConsentStatus.OptedOut);
                        break;
                    default:
                        throw new Exception("Unknown CCPA Consent Value");
                }

                // Reuses the Get handler so the label shows the value as the SDK stored it rather
                // than as selected.
                buttonCcpaGet_Click(null,null);

            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }
        /// <summary>
        /// Clears the stored CCPA settings and redraws the label. This handler checks the static
        /// instance controller rather than m_sdk.
        /// </summary>
        private void buttonCcpaReset_Click(object? sender, EventArgs? e)
        {
            try
            {
                if (CalreRen.s_instanceController == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }

                ObleNex.Controllers.InstanceController.PersistentSettingsController.RemoveAllCcpaSettings();

                buttonCcpaGet_Click(null, null);


            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }
        /// <summary>
        /// Shows the persisted CCPA status. Both the instance and the static controller must be
        /// set.
        /// </summary>
        private void buttonCcpaGet_Click(object? sender, EventArgs? e)
        {
            try
            {
                if (m_sdk == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }
                if (CalreRen.s_instanceController == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }

                StringBuilder sb = new StringBuilder();

                var consentStatus = ObleNex.Controllers.InstanceController.PersistentSettingsController.CcpaInternalConsentStatus;
                // If the status's text form is blank, a "Not set" note is shown instead of an
                // empty value.
                sb.AppendFormat("Consent Status: {0}", string.IsNullOrWhiteSpace(consentStatus.ToString()) ? "Not set (default to False)" : consentStatus.ToString());
                sb.AppendLine();

                labelCcpaCurrentSettings.Text = sb.ToString();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }
        /// <summary>
        /// Same flow as the CCPA setter: the combo text "True" or "False" becomes a bool for the
        /// COPPA controller, and the label is then refreshed from storage.
        /// </summary>
        private void buttonCoppaSet_Click(object? sender, EventArgs? e)
        {
            try
            {

                if (m_sdk == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }

                if (comboBoxCoppa.SelectedItem == null)
                {
                    Instrumentation.ShowUserMessage("Please select a COPPA Consent value.");
                    return;
                }
                string? selectedCoppa = comboBoxCoppa.SelectedItem?.ToString();
                if (selectedCoppa == null)
                {
                    Instrumentation.ShowUserMessage("Please select a COPPA Consent value. (2)");
                }
                switch (selectedCoppa)
                {
                    case "True":
                        ObleNex.Controllers.InstanceController.CoppaController.SetCoppaStatus(true);
                        break;
                    case "False":
                        ObleNex.Controllers.InstanceController.CoppaController.SetCoppaStatus(false);
                        break;
                    default:
                        throw new Exception("Unknown COPPA Consent Value");
                }

                buttonCoppaGet_Click(null, null);

            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }
        /// <summary>
        /// Removes all stored COPPA settings and then shows the resulting state through the Get
        /// handler.
        /// </summary>
        private void buttonCoppaReset_Click(object? sender, EventArgs? e)
        {
            try
            {
                if (m_sdk == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }
                if (CalreRen.s_instanceController == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }

                ObleNex.Controllers.InstanceController.PersistentSettingsController.RemoveAllCoppaSettings();

                buttonCoppaGet_Click(null, null);


            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }
        /// <summary>
        /// Shows the persisted COPPA status. A reading of what true and false mean is added only
        /// when a value is present.
        /// </summary>
        private void buttonCoppaGet_Click(object? sender, EventArgs? e)
        {
            try
            {
                if (m_sdk == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }
                if (CalreRen.s_instanceController == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }

                StringBuilder sb = new StringBuilder();

                var consentStatus = ObleNex.Controllers.InstanceController.PersistentSettingsController.CoppaConsentStatus;
                sb.AppendFormat("COPPA Status: {0}", string.IsNullOrWhiteSpace(consentStatus.ToString()) ? "Not set (default to False/Nothing/Is not COPPA person)" : consentStatus.ToString());
                sb.AppendLine();
                if (!string.IsNullOrWhiteSpace(consentStatus.ToString()))
                {
                    sb.AppendLine("True -> Is COPPA User; False -> Not COPPA User");
                }

                labelCoppaCurrentSettings.Text = sb.ToString();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }

        /// <summary>
        /// Ignored before initialization. The Play handler sets the same override from the checkbox
        /// anyway, so a change made before Start still applies at the next play.
        /// </summary>
        private void checkBoxGdprEuropeanOverride_CheckedChanged(object? sender, EventArgs e)
        {
            if (m_sdk == null)
            {
                return;
            }
            ObleNex.Controllers.Privacy.GdprController.s_gdprDebugOverride = checkBoxGdprEuropeanOverride.Checked;
        }
        /// <summary>
        /// Maps the four combo texts to GDPR consent values and passes the trimmed message-version
        /// text with each; an empty box sends an empty string. Afterwards the label is refreshed
        /// from persisted settings.
        /// </summary>
        private void buttonGdprSet_Click(object? sender, EventArgs? e)
        {
            try
            {
                if (m_sdk == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }

                if (comboBoxGdpr.SelectedItem == null)
                {
                    Instrumentation.ShowUserMessage("Please select a GDPR Consent value.");
                    return;
                }
                // The pattern match both checks that the item is a string and gives it a name for
                // the switch below.
                if (comboBoxGdpr.SelectedItem is not string selectedCombo)
                {
                    Instrumentation.ShowUserMessage("Please select a GDPR Consent value. (2)");
                    return;
                }
                string consentMsgVer = textBoxGdprConsentMsgVer.Text.Trim();
                switch (selectedCombo)
                {
                    case "Opted In":
                        m_sdk.SetGdprConsentStatus(GdprConsentStatus.ConsentAccepted, consentMsgVer);
                        break;
                    case "Opted Out":
                        m_sdk.SetGdprConsentStatus(GdprConsentStatus.ConsentDenied, consentMsgVer);
                        break;
                    case "Timed Out":
                        m_sdk.SetGdprConsentStatus(GdprConsentStatus.ConsentDeniedByTimeout, consentMsgVer);
                        break;
                    case "Unknown":
                        m_sdk.SetGdprConsentStatus(GdprConsentStatus.UnknownDueToError, consentMsgVer);
                        break;
                    default:
                        throw new Exception("Unknown Consent Value");
                }

                buttonGdprGet_Click(null, null);

            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }
        /// <summary>
        /// Resets consent through the SDK instance and writes a fixed confirmation message rather
        /// than re-reading the stored values; press Get to see them.
        /// </summary>
        private void buttonGdprReset_Click(object? sender, EventArgs? e)
        {
            try
            {
                if (m_sdk == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }

                m_sdk.ResetGdprConsentStatusToUnknown();

                StringBuilder sb = new StringBuilder();
                sb.AppendLine("GDPR consent status has been reset to unknown.");
                labelGdprCurrentSettings.Text = sb.ToString();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }
        /// <summary>
        /// Lists six persisted GDPR values, one per line. Null message versions are shown as
        /// "(null)" so they can be told apart from an empty string.
        /// </summary>
        private void buttonGdprGet_Click(object? sender, EventArgs? e)
        {
            try
            {
                if (m_sdk == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }
                if (CalreRen.s_instanceController == null)
                {
                    Instrumentation.ShowUserMessage("CalreRen instance is not initialized.");
                    return;
                }

                StringBuilder sb = new StringBuilder();
                sb.AppendFormat("Consent Status: {0}", ObleNex.Controllers.InstanceController.PersistentSettingsController.GdprConsentStatus.ToString());
                sb.AppendLine();
                sb.AppendFormat("Consent Source: {0}", ObleNex.Controllers.InstanceController.PersistentSettingsController.GdprConsentSource.ToString());
                sb.AppendLine();
                var consentMessageVersion = ObleNex.Controllers.InstanceController.PersistentSettingsController.GdprConsentMessageVersion;
                sb.AppendFormat("Consent Message Version: {0}", consentMessageVersion == null ? "(null)" : consentMessageVersion);
                sb.AppendLine();
                var serverConsentMessageVersion = ObleNex.Controllers.InstanceController.PersistentSettingsController.GdprLastConsentMessageVersionFromServer;
                sb.AppendFormat("Server Consent Message Version: {0}", serverConsentMessageVersion == null ? "(null)" : serverConsentMessageVersion);
                sb.AppendLine();
                sb.AppendFormat("Consent Timestamp: {0}", ObleNex.Controllers.InstanceController.PersistentSettingsController.GdprConsentTimestamp.ToString());
                sb.AppendLine();
                sb.AppendFormat("Waiting for response to dialog: {0}", ObleNex.Controllers.InstanceController.PersistentSettingsController.WatchForGDPRTimeout.ToString());
                sb.AppendLine();

                labelGdprCurrentSettings.Text = sb.ToString();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex);
            }
        }

        /// <summary>
        /// Ignored before initialization; at that point the checkbox value reaches the SDK through
        /// the config built by the start handler. After initialization each change is written to
        /// InitializationController.PublisherDisabledAshwid.
        /// </summary>
        private void checkBoxDisableAshwidTracking_CheckedChanged(object sender, EventArgs e)
        {
            if (m_sdk == null)
            {
                return;
            }
            if (checkBoxDisableAshwidTracking.Checked == true)
            {
                ObleNex.Controllers.InstanceController.InitializationController.PublisherDisabledAshwid = true;
            }
            else
            {
                ObleNex.Controllers.InstanceController.InitializationController.PublisherDisabledAshwid = false;
            }
        }
    }
}
