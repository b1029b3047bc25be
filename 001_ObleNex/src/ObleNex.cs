using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;
using System.Windows.Forms;

#region External Assemblies

using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;

#endregion External Assemblies

namespace ObleNex
{
    #region template SDK instantiation classes

    #region DravatorInterstitial

    public sealed class DravatorInterstitial
    {
        public string PlacementId { get; private set; }
        public string BidResponse { get; set; }

        public DravatorInterstitial(string placementId)
        {
            PlacementId = placementId;
        }

        /// <summary>
        /// Only keeps the bid response; nothing is loaded or sent here.
        /// </summary>
        public void LoadWithBidResponse(string bidResponse)
        {
            BidResponse = bidResponse;
        }
    }
    #endregion DravatorInterstitial

    #region DravatorRewarded

    public sealed class DravatorRewarded
    {
        public string UserId { get; set; }
        public string PlacementId { get; private set; }
        public string BidResponse { get; set; }

        public DravatorRewarded(string placementId)
        {
            PlacementId = placementId;
        }

        /// <summary>
        /// Only keeps the bid response; UserId is not touched.
        /// </summary>
        public void LoadWithBidResponse(string bidResponse)
        {
            BidResponse = bidResponse;
        }
    }
    #endregion DravatorRewarded

    #endregion template SDK instantiation classes
}
namespace ObleNex.Views
{
    using ObleNex.CrossCuttingConcerns;
    using ObleNex.Models;

    //ExternalUrlView
    //Just opens the URLs that should be opened in a normal way as far as the OS is concerned,
    //not in the Ad WebView.

    internal class ExternalUrlView
    {
        #region OpenStoreUrl

        /// <summary>
        /// Opens a store URL in the user's preferred browser or app.
        /// </summary>
        internal static void OpenStoreUrl(string command, Dictionary<string, string> commandParams)
        {
            try
            {
                // A command without a url is logged and ignored instead of throwing.
                if (!commandParams.ContainsKey(Constants.k_url))
                {
                    Instrumentation.LogError(string.Format("{0} command doesn't have a url!", command), nameof(OpenStoreUrl));
                    return;
                }

                Instrumentation.LogMessage(string.Format("Opening Store URL: {0}", commandParams[Constants.k_url]), nameof(OpenStoreUrl));

                // The url parameter arrives percent-encoded and is decoded once before parsing; a
                // malformed result makes the Uri constructor throw, which the catch below logs.
                string escapedUrl = System.Uri.UnescapeDataString(commandParams[Constants.k_url]);
                Instrumentation.LogMessage(string.Format("Cleaned Store URL: {0}", escapedUrl), nameof(OpenStoreUrl));
                Uri url = new Uri(escapedUrl);

                string productId;
                // When a product id can be found in the link, it is opened as a store product page
                // instead of the original web address.
                if (RegexModels.GetProductId(url, out productId))
                {
                    Instrumentation.LogMessage("Found ProductId: " + productId, nameof(OpenStoreUrl));
                    url = new Uri(string.Format("ms-windows-store://pdp/?ProductId={0}&cid=zenteza", productId));
                }

                Instrumentation.LogMessage("Opening Store URL: " + url.AbsoluteUri, nameof(OpenStoreUrl));
                ShowUserUrl(url);
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(OpenStoreUrl));
            }
        }

        #endregion OpenStoreUrl

        #region OpenPrivacyUrl

        internal static void OpenPrivacyUrl(string command, Dictionary<string, string> commandParams)
        {
            try
            {
                string url;
                // Without a url parameter the fixed privacy page is opened instead.
                if (!commandParams.ContainsKey(Constants.k_url))
                {
                    url = "https://www.zenteza.com/privacy/";
                }
                else
                {
                    url = commandParams[Constants.k_url];
                }

                // The value is decoded before parsing, the same as for store links; a bad value
                // throws and is logged, not passed on.
                ShowUserUrl(new Uri(Uri.UnescapeDataString(url)));
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(OpenPrivacyUrl));
            }
        }

        #endregion OpenPrivacyUrl

        #region ShowUserUrl

        /// <summary>
        /// Only absolute http, https and ms-windows-store addresses are handed to the shell; any
        /// other scheme is logged and returns false without starting a process.
        /// </summary>
        private static bool ShowUserUrl(Uri uri)
        {
            if (!uri.IsAbsoluteUri ||
                !(string.Equals(uri.Scheme, Uri.UriSchemeHttp, StringComparison.OrdinalIgnoreCase) ||
                  string.Equals(uri.Scheme, Uri.UriSchemeHttps, StringComparison.OrdinalIgnoreCase) ||
                  string.Equals(uri.Scheme, "ms-windows-store", StringComparison.OrdinalIgnoreCase)))
            {
                Instrumentation.LogError(string.Format("Unsupported URL scheme: {0}", uri.Scheme), nameof(ShowUserUrl));
                return false;
            }

            // UseShellExecute lets the OS choose the handler for the address, such as the default
            // browser or the Store app.
            ProcessStartInfo ps = new ProcessStartInfo
            {
                FileName = uri.AbsoluteUri,
                UseShellExecute = true
            };
            Process.Start(ps);

            return true;
        }

        #endregion ShowUserUrl
    }
}
namespace ObleNex.Views
{
    internal class WebView2Debugger
    {
        /// <summary>
        /// Requires CoreWebView2 to be initialized already; if it is null, this call throws.
        /// </summary>
        internal static bool StartHtmlJavascriptDebugger(Microsoft.Web.WebView2.WinForms.WebView2 webView2)
        {
            webView2.CoreWebView2.OpenDevToolsWindow();
            return true;
        }
    }
}
namespace ObleNex.Public
{
    using System;

    public sealed class AdConfig
    {
        public string IncentivizedDialogTitleText { get; set; } = string.Empty;
        public string IncentivizedDialogBodyText { get; set; } = string.Empty;
        public string IncentivizedDialogCloseButtonText { get; set; } = string.Empty;
        public string IncentivizedDialogContinueButtonText { get; set; } = string.Empty;

        //for future support if we have popups and interstitials.
        public int XOffset { get; set; } = 0;
        public int YOffset { get; set; } = 0;

        public bool StartMuted { get; set; } = false;
    }
}
namespace ObleNex.Public
{
    using ObleNex.CrossCuttingConcerns;
    using System;
    using System.Windows.Forms;

    public sealed class ObleNexConfig
    {
        public Uri ApiEndpoint { get; set; }

        #region CCPA

        private CcpaConsentStatus? ccpaConsentStatus = null;
        /// <summary>
        /// Null means the publisher has not chosen, and initialization then leaves CCPA untouched.
        /// </summary>
        public CcpaConsentStatus? CcpaConsentStatus
        {
            get { return ccpaConsentStatus; }
            set { ccpaConsentStatus = value; }
        }

        #endregion CCPA

        #region COPPA

        /// <summary>
        /// Null means unset; true marks the user as a child, false as not a child.
        /// </summary>
        private Boolean? coppaStatus = null;
        public Boolean? CoppaStatus
        {
            get { return coppaStatus; }
            set { coppaStatus = value; }
        }
        #endregion COPPA

        /// <summary>
        /// Copied into the initialization controller before startup runs.
        /// </summary>
        public Boolean PublisherDisabledAshwidTracking { get; set; } = false;
    }
}
namespace ObleNex.Public
{
    using global::ObleNex.CrossCuttingConcerns;
    using System;

    internal class DebuggingUtilities
    {
        /// <summary>
        /// These are process-wide static switches and are false or empty unless set elsewhere.
        /// </summary>
        internal static bool s_useCharlesProxy = false;
        internal static string s_charlesProxyAddress = String.Empty;
        internal static string s_charlesProxyPort = String.Empty;

        internal static bool s_useWebView2Debugging = false;
    }
}
namespace ObleNex.Public
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Text;
    using System.Threading.Tasks;

    public sealed class DiagnosticLogEvent
    {
        public string Message { get; set; } = string.Empty;
        public DiagnosticLogLevel Level { get; set; } = DiagnosticLogLevel.Error;

        public Exception Exception { get; set; }
        public string SenderType { get; set; } = string.Empty;

        public override string ToString()
        {
            StringBuilder stringBuilder = new StringBuilder();
            // The exception text is added to the first line, and each inner exception is then
            // added on its own line.
            stringBuilder.AppendLine(string.Format("{0} {1} {2} {3} {4}",
            DateTime.Now.ToString("dd/MMM HH:mm:ss.fff"),
            Level.ToString(),
            SenderType,
            Message,
            this.Exception != null ? this.Exception.ToString() + "\r\n" : string.Empty));

            if (this.Exception != null)
            {
                Exception innerEx = this.Exception.InnerException;
                // Walks the whole chain of inner exceptions until it reaches null.
                while (innerEx != null)
                {
                    stringBuilder.AppendLine(innerEx.ToString() + "\r\n");
                    innerEx = innerEx.InnerException;
                }
            }

            return stringBuilder.ToString();
        }
    }
}
namespace ObleNex.Public
{
	public sealed class AdEndEventArgs
	{
		public string EventId { get; private set; }
		public string Placement { get; set; }

		public AdEndEventArgs(string eventId, string placement)
		{
			EventId = eventId;
			Placement = placement;
		}

		public override string ToString()
		{
			return string.Format("Placement {0}; EventID {1}", Placement, EventId);
		}
	}
}
namespace ObleNex.Public
{
	public sealed class AdPlayableEventArgs
	{
		public bool AdPlayable { get; internal set; }
		public string Placement { get; set; }

		public AdPlayableEventArgs(bool adPlayable, string placement)
		{
			AdPlayable = adPlayable;
			Placement = placement;
		}

		public override string ToString()
		{
			return string.Format("AdPlayableEventArgs Placement: {0}; Playable: {1}", Placement, AdPlayable);
		}
	}
}
namespace ObleNex.Public
{
	using System;

	public sealed class AdStartEventArgs
	{
		public string EventId { get; internal set; }
		public string Placement { get; internal set; }
		public string CampaignID { get; internal set; }
		public string CreativeID { get; internal set; }

		public AdStartEventArgs(string eventId, string placement, string campaignID, string creativeID)
		{
			EventId = eventId;
			Placement = placement;
			CampaignID = campaignID;
			CreativeID = creativeID;
		}

		public override String ToString()
		{
			return string.Format("AdStartEventArgs - Event Id : {0}; Placement : {1}; Campaign ID : {2}; Creative ID : {3};", EventId, Placement, CampaignID, CreativeID);
		}
	}
}
namespace ObleNex.Public
{
	using System;

	public sealed class InitializationFailureEventArgs
	{
		public string ErrorMessage { get; private set; } = string.Empty;
		public Exception Exception { get; private set; } = null;

		public InitializationFailureEventArgs()
		{
		}

		/// <summary>
		/// Requires a non-null exception; a null one throws when Message is read.
		/// </summary>
		public InitializationFailureEventArgs(Exception ex)
		{
			ErrorMessage = ex.Message;
			Exception = ex;
		}
	}
}
namespace ObleNex.Public
{
	using global::ObleNex.Models.ServerModels;

	public sealed class InitializationSuccessEventArgs
	{
		/// <summary>
		/// Starts as an empty array, but the constructor replaces it with whatever is passed, so it
		/// is empty when called with no arguments.
		/// </summary>
		public PlacementConfigFromServer[] Placements { get; private set; } = new PlacementConfigFromServer[0];


		public InitializationSuccessEventArgs(params PlacementConfigFromServer[] placements)
		{
			this.Placements = placements;
		}
	}

}
namespace ObleNex.Public
{
	/// <summary>
	/// The result of a call to PlayAd or PlayMediatedAd.  If Success is false, check the error message to see what happened.
	/// If Success is true, you can use the other two properties to look up the ad in the ZentezaThirdPartyReportingSDK
	/// </summary>
	public sealed class PrineMex
	{
        public override String ToString() 
        {
            return String.Format("PlayAd returned: Success {0}; Placement {1}, Zenteza Event Id: {2}, Error Message {3}", Success, Placement, ZentezaEventId, ErrorMessage);
        }

        /// <summary>
        /// Defaults to true, so a result counts as a success unless a failure path sets it to
        /// false.
        /// </summary>
        public bool Success { get; internal set; } = true;
		public string Placement { get; internal set; } = String.Empty;
		public string ErrorMessage { get; internal set; } = String.Empty;
		public string ZentezaEventId { get; internal set; } = String.Empty;
	}
}
namespace ObleNex.Public
{

    using global::ObleNex.Controllers;
    using global::ObleNex.CrossCuttingConcerns;
    using global::ObleNex.CrossCuttingConcerns.AbstractFactories;
    using global::ObleNex.Models.ServerModels;

    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Linq;
    using System.Net.Http;
    using System.Net.Sockets;
    using System.Text.Json;
    using System.Threading.Tasks;
    using System.Windows.Forms;

    /// <summary>
    /// The Dravator/Zenteza Ads SDK for MSFT's .Net WinUI3
    /// </summary>
    public sealed class CalreRen
    {
        internal static InstanceController s_instanceController;

        #region Events

        /// <summary>
        /// PublisherAppInfo initialization success event.
        /// </summary>
        public static event EventHandler<InitializationSuccessEventArgs> OnInitializationSuccess;

        /// <summary>
        /// PublisherAppInfo initialization failure event.
        /// </summary>
        public static event EventHandler<InitializationFailureEventArgs> OnInitializationFailure;

        /// <summary>
        /// Ad is playable event.
        /// </summary>
        public static event EventHandler<AdPlayableEventArgs> OnAdPlayableChanged;

        /// <summary>
        /// Ad play event.  Equivalent to show_callback.
        /// </summary>
        public static event EventHandler<AdStartEventArgs> OnAdStart;

        /// <summary>
        /// Ad complete event.  Equivalent to close_callback or reward_callback if that ad is a rewarded ad.
        /// </summary>
        public static event EventHandler<AdEndEventArgs> OnAdEnd;

        #endregion Events

		#region STATICS

		static CalreRen s_instance;

		#endregion STATICS

        #region Construction

        /// <summary>
        /// Just some constructor.
        /// </summary>
        public CalreRen()
        {
        }

        #endregion Construction

		#region Publisher API

		#region Boot

		    /// <summary>
        /// Initialize the SDK.
        /// </summary>
        /// <param name="appID">The application ID for your application from the dashboard.</param>
    public static async Task<CalreRen> InitializeAsync(string appID)
    {
        try
        {
            // A plain config leaves CCPA and COPPA null and Ashwid tracking enabled, so no privacy
            // choice is forwarded.
            return await CalreRen.InitializeAsync(appID, new ObleNexConfig());
        }
        catch (Exception ex)
        {
            Instrumentation.LogException(ex, nameof(InitializeAsync));
            return null;
        }
    }

    /// <summary>
    /// Initialize the SDK.
    /// </summary>
    /// <param name="appID">The application ID for your application from the dashboard.</param>
    /// <param name="config">The configuration for SDK such as consent status.</param>
    public static async Task<CalreRen> InitializeAsync(string appID, ObleNexConfig config)
    {
        try
        {
            Instrumentation.LogMessage("Initializing .Net 4.6.2 (WinUI3/WinForms/WPF)", nameof(InitializeAsync));

            if (s_instance != null)
            {
                Instrumentation.LogError("SDK has already been initialized!", nameof(InitializeAsync));
                // A second call never re-runs setup or applies the new config; it logs an error
                // and hands back the instance from the first successful call.
                return s_instance;
            }

            // The controller is created before any consent values are applied, because the CCPA,
            // COPPA and initialization controllers below are reached through it.
            s_instanceController = new global::ObleNex.Controllers.InstanceController("ZentezaSDK", new global::ObleNex.CrossCuttingConcerns.AbstractFactories.ZentezaSdkConcreteFactory());
            InstanceController.PublisherAppInfoController?.SetPublisherAppId(appID);
            InstanceController.PublisherAppInfoController?.LogPublisherInfo();

            // A null status means the publisher made no choice, so nothing is forwarded and any
            // value already held by the controller stays as it is.
            if (config.CcpaConsentStatus != null)
            {
                InstanceController.CcpaController.SetCcpaConsentStatus(config.CcpaConsentStatus.Value);
                Instrumentation.LogMessage($"Setting CCPA Consent Status to {config.CcpaConsentStatus}", nameof(InitializeAsync));
            }
            else
            {
                Instrumentation.LogMessage("CCPA Consent Status not set by publisher.", nameof(InitializeAsync));
            }

            if (config.CoppaStatus != null)
            {
                InstanceController.CoppaController.SetCoppaStatus(config.CoppaStatus.Value);
                Instrumentation.LogMessage($"Setting COPPA Status to {config.CoppaStatus}", nameof(InitializeAsync));
            }
            else
            {
                Instrumentation.LogMessage("COPPA Status not set by publisher.", nameof(InitializeAsync));
            }

            // This is set before the initializers are awaited and Start runs, so the startup
            // sequence already sees the publisher's choice.
            InstanceController.InitializationController.PublisherDisabledAshwid = config.PublisherDisabledAshwidTracking;

            // Start must wait until the controller's initializers finish; calling it earlier could
            // run startup against state that is not ready yet.
            await InstanceController.WaitForInitializers();

            // The success and failure events are passed as delegate values at this moment, so
            // handlers added after this call are not included in that snapshot.
            await InstanceController.InitializationController?.Start(appID, config, OnInitializationSuccess, OnInitializationFailure);

            // The GDPR timeout check runs only after Start has returned, so it sees the state that
            // startup left behind.
            InstanceController.GdprController.CheckWatchForTimeout();

            // s_instance is set only at the very end; if any step above throws, it stays null and
            // a later call tries the whole sequence again.
            s_instance = new CalreRen();
            return s_instance;
        }
        catch (Exception ex)
        {
            Instrumentation.LogException(ex, nameof(InitializeAsync));
        }
        // Callers get null, not an exception, whenever initialization throws, so a null result
        // must be treated as failure.
        return null;
    }

		#endregion Boot

		#region Waterfall and Non-Bidding Ads Management

		/// <summary>
		/// Use this API call to prepare an ad from the Zenteza CDN that can be shown later using PlayAd. 
		/// For Bidding Ads, call LoadMediatedAd with the Placement Id and Bid Response.
		/// </summary>
		/// <param name="placement">The id of the placement you want to attempt to load an ad for.</param>
		/// <returns>true if the placement exists and it caused an attempt to load an ad.</returns>
		public bool LoadAd(string placement)
		{
            // Before initialization finishes there are no placements, so loading is refused and
            // false is returned.
            if (InstanceController.PlacementsController == null)
            {
                Instrumentation.LogError("Can't load placement if placements aren't initialized yet!", nameof(LoadAd));
                return false;
            }
            // Header bidding placements need a bid response and must go through the mediated load
            // path.
            if (InstanceController.PlacementsController.IsHeaderBiddingPlacement(placement))
            {
                Instrumentation.LogError(string.Format("Use LoadMediatedAd instead of LoadAd for header bidding placements like {0}.", placement), nameof(LoadAd));
                return false;
            }
            return InstanceController.PlacementsController.LoadAd(placement);
		}

		/// <summary>
		/// Attempt to play a non-bidding ad that was previously loaded via LoadAd and whose placement is still playable.
		/// </summary>
		/// <param name="config">Ad configurations, for rewarded video ad this is where you put the custom titles, body and button texts for the dialog that comes up when the user closes the ad early.</param>
		/// <param name="placement">>The id of the placement you want to attempt to play an ad for.</param>
		/// <returns>PrineMex status info.</returns>
		public async Task<PrineMex> PlayAdAsync(AdConfig config, string placement)
		{
			// The result starts as a success and is only marked as failed by the checks below or
			// by PlayAd.
			PrineMex info = new PrineMex();
			info.Placement = placement;
            if (InstanceController.PlacementsController == null)
            {
                info.Success = false;
                info.ErrorMessage = "Can't load placement if placements aren't initialized yet!";
                Instrumentation.LogError(info.ErrorMessage, nameof(PlayAdAsync));
                return info;
            }
            if (InstanceController.PlacementsController.IsHeaderBiddingPlacement(placement))
            {
                info.Success = false;
                info.ErrorMessage = string.Format("Use PlayMediatedAdAsync instead of PlayAdAsync for header bidding placements like {0}.", placement);
                Instrumentation.LogError(info.ErrorMessage, nameof(PlayAdAsync));
                return info;
            }
            // An empty string is passed because non-bidding ads carry no bid response.
            return await InstanceController.PlacementsController.PlayAd(placement, config, info, string.Empty);
		}

		/// <summary>
		/// Use this API call to prepare a header bidding ad from the markup of the winning bid, to be shown later using PlayMediatedAdAsync.
		/// </summary>
		/// <param name="placement">The id of the header bidding placement the bid was won for.</param>
		/// <param name="headerBiddingMarkup">The ad markup of the bid response.</param>
		/// <returns>true if the markup is valid and the placement exists, so the ad is being loaded.</returns>
		public bool LoadMediatedAd(string placement, string headerBiddingMarkup)
		{
            try
            {
                if (InstanceController.PlacementsController == null)
                {
                    Instrumentation.LogError("Can't load placement if placements aren't initialized yet!", nameof(LoadMediatedAd));
                    return false;
                }
                return InstanceController.MediationController.LoadMediatedAd(placement, headerBiddingMarkup);
            }
            catch (Exception ex)
            {
                // Markup whose adunit is not base64 gzip throws while it is decoded; it is refused.
                Instrumentation.LogException(ex, nameof(LoadMediatedAd));
                return false;
            }
		}

		/// <summary>
		/// Attempt to play a header bidding ad that was previously loaded via LoadMediatedAd; the markup's impression trackers are sent once it starts.
		/// </summary>
		/// <param name="config">Ad configurations, as for PlayAdAsync.</param>
		/// <param name="placement">The id of the header bidding placement you want to play an ad for.</param>
		/// <param name="headerBiddingMarkup">The same ad markup that was given to LoadMediatedAd.</param>
		/// <returns>PrineMex status info.</returns>
		public async Task<PrineMex> PlayMediatedAdAsync(AdConfig config, string placement, string headerBiddingMarkup)
		{
			PrineMex info = new PrineMex();
			info.Placement = placement;
            if (InstanceController.PlacementsController == null)
            {
                info.Success = false;
                info.ErrorMessage = "Can't load placement if placements aren't initialized yet!";
                Instrumentation.LogError(info.ErrorMessage, nameof(PlayMediatedAdAsync));
                return info;
            }
            return await InstanceController.PlacementsController.PlayAd(placement, config, info, headerBiddingMarkup);
		}
		#endregion Waterfall and Non-Bidding Ads Management

		#region Event Notification Methods

		/// <summary>
		/// A publisher handler that throws is caught and logged, so it never breaks the ad flow
		/// that raised the event.
		/// </summary>
		internal static void NotifyAdPlayable(object sender, AdPlayableEventArgs adPlayableEventArgs)
		{
			try
			{
				OnAdPlayableChanged?.Invoke(sender, adPlayableEventArgs);
			}
			catch (Exception e)
			{
				Instrumentation.LogException(e, nameof(NotifyAdPlayable));
			}
		}

		internal static void NotifyAdStart(object sender, AdStartEventArgs adStartEventArgs)
		{
			try
			{
				OnAdStart?.Invoke(sender, adStartEventArgs);
			}
			catch (Exception e)
			{
                Instrumentation.LogException(e, nameof(NotifyAdStart));
			}
		}

		internal static void NotifyAdEnd(object sender, AdEndEventArgs adEndEventArgs)
		{
			try
			{
				OnAdEnd?.Invoke(sender, adEndEventArgs);
			}
			catch (Exception e)
			{
				Instrumentation.LogException(e, nameof(NotifyAdEnd));
			}
		}

		#endregion Event Notification Methods

        #region Debugging

        /// <summary>
        /// Failures while adding a listener are logged, never thrown to the caller.
        /// </summary>
        public static void AddDiagnosticListener(EventHandler<DiagnosticLogEvent> listener)
        {
            try
            {
                Instrumentation.AddDiagnosticListener(listener);
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(AddDiagnosticListener));
            }
        }

        public static void RemoveDiagnosticListener(EventHandler<DiagnosticLogEvent> listener)
        {
            try
            {
                Instrumentation.RemoveDiagnosticListener(listener);
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(RemoveDiagnosticListener));
            }
        }


        #endregion

        #region Privacy

        #region CCPA

        /// <summary>
        /// Returns the last consent status that was set via SetCcpaStatus().
        /// </summary>
        /// <returns>An enum indicating whether the user has opted into the sale of their info or not.</returns>
        public CcpaConsentStatus GetCcpaStatus()
        {
            try
            {
                return InstanceController.CcpaController.GetConsentStatus();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(GetCcpaStatus));
                // If the controller cannot be reached, OptedIn is returned as the fallback, not an
                // error.
                return CcpaConsentStatus.OptedIn;
            }
        }

        /// <summary>
        /// To comply with CCPA, Zenteza needs to explicitly know if a user has opted out of the "sale" or "transfer for value" of their location or device identifiers or both, and for what purpose. 
        /// Set the consent status when the user makes their choice - in other words, if they are Not opted out, set this to OptedIn, if they've opted out, set it to OptedOut.
        /// The value you set will continue to be used on subsequent loads of your app until you change it.
        /// </summary>
        /// <param name="status">Enum value of "OptedIn" or "OptedOut". This is required to receive ads when serving to CA users.</param>
        public void SetCcpaStatus(CcpaConsentStatus status)
        {
            try
            {
                InstanceController.CcpaController.SetCcpaConsentStatus(status);
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(SetCcpaStatus));
            }
        }

        #endregion CCPA

        #region COPPA


        /// <summary>
        /// Returns the last coppa status consent status that was set via SetCoppaStatus().
        /// </summary>
        /// <returns>True if the user declared they are a child, false if they declared not a child, and null if they didn't respond.</returns>
        public Boolean? GetCoppaStatus()
        {
            try
            {
                return InstanceController.CoppaController.GetCoppaStatus();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(GetCoppaStatus));
                // Null here also covers the case where the controller could not be reached, not
                // only a user who never answered.
                return null;
            }
        }

        /// <summary>
        /// Set the status of this to true when you're notified the user is a child (&lt;13yo) according to COPPA,
        /// set it to false if when you're notified the user is 13 or older according to COPPA.
        /// </summary>
        /// <param name="status">True if the user is a child (&lt;13yo) according to COPPA, false if they are over 13yo</param>
        public void SetCoppaStatus(Boolean status)
        {
            try
            {
                InstanceController.CoppaController.SetCoppaStatus(status);
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(SetCoppaStatus));
            }
        }

        #endregion COPPA

        #region GDPR

        /// <summary>
        /// Returns the GDPR consent status that was either set via SetGdprConsentStatus() or automatically from the dashboard.
        /// 
        /// If the user has not responded in a GDPR area, null will be returned.
        /// </summary>
        /// <returns>
        /// Null if no consent response has been recorded, true if the user has accepted the given consent message version, false if the user does not accept the given consent message version.
        /// </returns>
        public GdprConsentStatus? GetGdprConsentStatus()
        {
            try
            {
                // Both an explicit denial and a denial by timeout are shown to the publisher as
                // ConsentDenied; only the internal value tells them apart.
                Controllers.Privacy.GdprConsentStatusInternal internalStatus = InstanceController.GdprController.GetInternalConsentStatus();
                switch (internalStatus)
                {
                    case Controllers.Privacy.GdprConsentStatusInternal.ConsentAccepted:
                        {
                            return GdprConsentStatus.ConsentAccepted;
                        }
                    case Controllers.Privacy.GdprConsentStatusInternal.ConsentDenied:
                    case Controllers.Privacy.GdprConsentStatusInternal.ConsentDeniedByTimeout:
                        {
                            return GdprConsentStatus.ConsentDenied;
                        }
                    // Unknown consent and any unexpected internal value both give null, so null
                    // means no usable answer.
                    case Controllers.Privacy.GdprConsentStatusInternal.ConsentUnknown:
                        {
                            return null;
                        }
                    default:
                        Instrumentation.LogError(string.Format("Bad Consent Value! {0}", internalStatus), nameof(GetGdprConsentStatus));
                        return null;
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(GetGdprConsentStatus));
                return null;
            }
        }

        /// <summary>
        /// Set this value for GDPR consent when the user makes their choice where the ConsentMessageVersion matches what is in your Consent Message.
        /// This must be done on every launch and we advise checking the ConsentMessageVersion when you do it. 
        /// If the versions do not match then you must reset the ConsentMessageVersion to request to the client
        /// That they must accept again. (see https://docs.zenteza.com/mediation-windows_7_x/docs/gdpr-for-mediation)
        /// </summary>
        /// <param name="status">Enum that can be ConsentAccepted or ConsentDenied</param>
        /// <param name="version">The value for the COnsentMessageVersion at the time the user consented in your app.</param>
        public void SetGdprConsentStatus(GdprConsentStatus status, string version)
        {
            try
            {
                // Any public value not listed below is passed on as ConsentUnknown.
                Controllers.Privacy.GdprConsentStatusInternal reason = Controllers.Privacy.GdprConsentStatusInternal.ConsentUnknown;

                switch (status)
                {
                    case GdprConsentStatus.ConsentAccepted:
                        {
                            reason = Controllers.Privacy.GdprConsentStatusInternal.ConsentAccepted;
                        }
                        break;
                    case GdprConsentStatus.ConsentDenied:
                        {
                            reason = Controllers.Privacy.GdprConsentStatusInternal.ConsentDenied;
                        }
                        break;
                    case GdprConsentStatus.ConsentDeniedByTimeout:
                        {
                            reason = Controllers.Privacy.GdprConsentStatusInternal.ConsentDeniedByTimeout;
                        }
                        break;
                }

                // The version is passed along with the status so consent is tied to the message
                // text the user actually saw.
                InstanceController.GdprController.SetConsentStatusByPublisher(reason, version);
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(SetGdprConsentStatus));
            }
        }

        /// <summary>
        /// Returns the GDPR Consent Version for when the user accepted.
        /// 
        /// Must be used as parameter to SetGdprConsentStatus.
        /// </summary>
        public string GetGdprConsentMessageVersion()
        {
            try
            {
                return InstanceController.GdprController.ConsentMessageVersion;
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(GetGdprConsentMessageVersion));
                // Null is returned when the controller cannot be reached, so callers should not
                // pass it on unchecked.
                return null;
            }
        }

        /// <summary>
        /// Undocumented API call to set the GDPR value to unknown.
        /// </summary>
        internal void ResetGdprConsentStatusToUnknown()
        {
            try
            {
                InstanceController.GdprController.ResetConsentStatusToUnknown();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(ResetGdprConsentStatusToUnknown));
            }
        }

        #endregion GDPR

        #endregion Privacy

        #region Mediation

		/// <summary>
		/// Returns a string containing all necessary info to report back to Zenteza's third_party_reporting_api
		/// </summary>
		public string GetMediationSuperToken(string targetPlacement, long maxSuperTokenSize)
		{
			try
			{
                // Negative sizes are clamped to zero, which sets no limit.
                if (maxSuperTokenSize<= 0)
                {
                    maxSuperTokenSize = 0;
                }

                // Without placements no token can be built, so an empty string is returned instead
                // of throwing.
                if (InstanceController.PlacementsController == null)
                {
                    Instrumentation.LogError("Can't get supertoken if placements aren't initialized yet!", nameof(GetMediationSuperToken));
                    return string.Empty;
                }

				string superToken = InstanceController.MediationController.GetMediationSuperTokenV4(targetPlacement);
                // A token longer than the caller's limit can't be sent whole, so none is returned.
                if (maxSuperTokenSize > 0 && superToken.Length > maxSuperTokenSize)
                {
                    Instrumentation.LogError($"Supertoken is {superToken.Length} long, more than the limit of {maxSuperTokenSize}!", nameof(GetMediationSuperToken));
                    return string.Empty;
                }
				return superToken;
			}
			catch (Exception ex)
			{
				Instrumentation.LogException(ex, nameof(GetMediationSuperToken));
				// Any failure also yields an empty string, so an empty result means no token was
				// built.
				return string.Empty;
			}
		}

		#endregion Mediation

		#endregion Publisher API
	}
}
namespace ObleNex.Public.Placements
{
	public sealed class DravatorBanner
	{
        public string PlacementId { get; private set; }
		public string BidResponse { get; set; }

		public DravatorBanner(string placementId)
		{
            PlacementId = placementId;
		}

		/// <summary>
		/// Only keeps the bid response; nothing is loaded here.
		/// </summary>
		public void LoadWithBidResponse(string bidResponse)
		{
			BidResponse = bidResponse;
		}
	}
}
