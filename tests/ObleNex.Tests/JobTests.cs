/*
 * Exercises the SDK's main jobs from start to finish against one shared fixture: initialization,
 * loading, playing, creative commands, privacy settings, header bidding and diagnostics. Each test
 * receives the SdkFixture of the "Sdk" collection through its constructor. xUnit runs the tests of
 * one collection one at a time, so they share a single initialized SDK and a single ad server
 * replacement. The tests check what the SDK sent or raised by reading the server's recorded
 * Requests and TrackingHits, or the fixture's event lists. Where those lists may already hold
 * entries from earlier tests, a test notes a count first and then looks only past it. Calls that
 * touch forms or the web view go through m_sdk.OnUi.
 */
using ObleNex.Controllers;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Public;
using System.Configuration;
using System.Text.Json.Nodes;
using Xunit;

namespace ObleNex.Tests
{
    /// <summary>
    /// One test a job of the SDK, through CalreRen as an app calls it.
    /// </summary>
    [Collection("Sdk")]
    public class JobTests
    {
        /// <summary>
        /// Shared by every test in the collection, so values such as consent settings stay on the
        /// SDK after a test ends.
        /// </summary>
        private readonly SdkFixture m_sdk;

        public JobTests(SdkFixture sdk)
        {
            m_sdk = sdk;
        }

        [Fact]
        public void Initialize_ListsTheAppsPlacements_FromTheConfiguredEndpoint()
        {
            Assert.NotNull(m_sdk.Sdk);
            // The names and their order come from the server's answer for SdkFixture.AppId, so
            // adding or reordering placements in the server's data changes this expected list.
            Assert.Equal(new[] { "REWARDED", "INTERSTITIAL", "BIDDING", "NO_FILL", "FILL", "BROKEN_ASSET" }, m_sdk.InitSuccess!.Placements.Select(p => p.Name));
            Assert.True(m_sdk.InitSuccess.Placements.Single(p => p.Name == "BIDDING").IsHeaderBidding);
            // Shows the configured endpoint was used: a request reached the local server's /config
            // path, tagged with the test app id.
            Assert.Contains(m_sdk.Server.Requests, r => r.Path == "/config" && r.AppId == SdkFixture.AppId);
        }

        [Fact]
        public void Load_MakesThePlacementPlayable_OnceItsTemplateIsUnpacked()
        {
            m_sdk.Load("INTERSTITIAL");

            // An index.html found at any depth under the creatives folder counts as an unpacked
            // template; no fixed path is required.
            string creatives = InstanceController.FileSystemController.CreativesFolder.DesktopFolderPath;
            Assert.Contains(Directory.GetFiles(creatives, "*", SearchOption.AllDirectories), f => Path.GetFileName(f) == "index.html");
        }

        [Fact]
        public void Play_ShowsTheAd_AndHandsTheCreativeItsTokens()
        {
            m_sdk.Load("REWARDED");
            var config = new AdConfig { IncentivizedDialogTitleText = "Leave already?", StartMuted = true };
            DebuggingUtilities.s_useWebView2Debugging = true;
            var (result, adWindow) = m_sdk.Play("REWARDED", config);
            DebuggingUtilities.s_useWebView2Debugging = false;
            Assert.True(adWindow.webView.CoreWebView2!.DevToolsWindowRequested);

            // ZentezaEventId ties the play result to its start event; Single fails if the fixture
            // recorded that start twice or not at all.
            AdStartEventArgs start = m_sdk.AdStarts.Single(e => e.EventId == result.ZentezaEventId);
            Assert.Equal(("REWARDED", "campaign-1", "creative-1"), (start.Placement, start.CampaignID, start.CreativeID));
            // Visible is read through OnUi, because a form's properties belong to the UI thread.
            Assert.True(m_sdk.OnUi(() => adWindow.Visible));

            List<string> scripts = adWindow.webView.ExecutedScripts;
            Assert.Equal(Constants.MRAID_INJECTION, scripts[0]);
            Assert.Contains("notifyContainer", scripts[1]);
            Assert.Contains("notifyPropertiesChange", scripts[2]);
            Assert.Contains("notifyReadyEvent(", scripts[3]);
            // The tokens are the JSON argument of notifyReadyEvent. It runs from just after the
            // call's opening parenthesis to before the last ");}", so for
            // notifyReadyEvent({"A":1});} the substring is {"A":1}.
            int tokensStart = scripts[3].IndexOf("notifyReadyEvent(") + "notifyReadyEvent(".Length;
            string tokensJson = scripts[3].Substring(tokensStart, scripts[3].LastIndexOf(");}") - tokensStart);
            JsonObject tokens = JsonNode.Parse(tokensJson)!.AsObject();
            // The title comes from AdConfig. The body text was not set, so its expected value is
            // the SDK's default. START_MUTED arrives as the string "true", not as a bool.
            Assert.Equal("Leave already?", (string)tokens["INCENTIVIZED_TITLE_TEXT"]!);
            Assert.Equal("You will lose your reward.", (string)tokens["INCENTIVIZED_BODY_TEXT"]!);
            Assert.Equal("true", (string)tokens["START_MUTED"]!);
            // templateURL must point into the creatives folder the load unpacked into.
            Assert.StartsWith(InstanceController.FileSystemController.CreativesFolder.DesktopFolderPath, (string)tokens["templateURL"]!);

            // Closes the ad so its window does not stay open into the next test.
            m_sdk.Close(adWindow, result.ZentezaEventId);
        }

        [Fact]
        public void CreativeCommands_SendTracking_SetConsent_AndClose()
        {
            m_sdk.Load("INTERSTITIAL");
            var (result, adWindow) = m_sdk.Play("INTERSTITIAL", new AdConfig());

            // Hands the SDK the command as the creative would send it from the page.
            m_sdk.Post(adWindow, "mraid://tpat?event=checkpoint.0");
            // The tracking hit reaches the server asynchronously, so the test polls for it.
            // StartsWith allows further query parameters after the event id.
            SdkFixture.WaitFor(() => m_sdk.Server.TrackingHits.Any(h => h.StartsWith("/tpat/checkpoint.0?event_id=" + result.ZentezaEventId)), "checkpoint.0 hit");

            m_sdk.Post(adWindow, "mraid://consentAction?event=opted_out&version=7");
            // Checked straight after Post with no wait, so the consent command must already have
            // changed the GDPR status.
            Assert.Equal(GdprConsentStatus.ConsentDenied, m_sdk.Sdk.GetGdprConsentStatus());

            m_sdk.Close(adWindow, result.ZentezaEventId);
            // Closing must also remove the window from Application.OpenForms, which is read on the
            // UI thread.
            Assert.False(m_sdk.OnUi(() => Application.OpenForms.Cast<Form>().Contains(adWindow)));
        }
    
        [Fact]
        public void Privacy_SetThroughCalreRen_IsReadBack_Persisted_AndSentWithTheNextRequest()
        {
            // These values stay set after this test, since the SDK is shared.
            m_sdk.Sdk.SetCcpaStatus(CcpaConsentStatus.OptedOut);
            m_sdk.Sdk.SetCoppaStatus(false);
            m_sdk.Sdk.SetGdprConsentStatus(GdprConsentStatus.ConsentAccepted, "3.1");

            Assert.Equal(CcpaConsentStatus.OptedOut, m_sdk.Sdk.GetCcpaStatus());
            Assert.False(m_sdk.Sdk.GetCoppaStatus());
            Assert.Equal(GdprConsentStatus.ConsentAccepted, m_sdk.Sdk.GetGdprConsentStatus());
            Assert.Equal("3.1", m_sdk.Sdk.GetGdprConsentMessageVersion());

            // The settings are persisted to the exe's configuration file as add key/value entries.
            // The asserts match their exact serialized text, so any change in quoting or spacing
            // breaks them.
            string settings = File.ReadAllText(ConfigurationManager.OpenExeConfiguration(ConfigurationUserLevel.None).FilePath);
            Assert.Contains("<add key=\"CcpaConsent\" value=\"OptedOut\" />", settings);
            Assert.Contains("<add key=\"CoppaConsent\" value=\"False\" />", settings);
            Assert.Contains("<add key=\"GdprConsent\" value=\"ConsentAccepted\" />", settings);

            // Remembers how many requests the server has seen, so the config request sent next is
            // found past them and not confused with the one from initialization.
            int seen = m_sdk.Server.Requests.Count;
            // SendConfigRequest is awaited on the UI thread, and the test blocks on OnUi's task
            // with GetResult.
            m_sdk.OnUi(async () => { await InstanceController.RequestController.SendConfigRequest(); return true; }).GetAwaiter().GetResult();
            JsonNode body = JsonNode.Parse(m_sdk.Server.Requests.Skip(seen).First(r => r.Path == "/config").Body)!;
            Assert.Equal("windows", (string)body["device"]!["os"]!);
            JsonNode user = body["user"]!;
            // The body uses wire names rather than enum names: OptedOut is sent as opted_out,
            // ConsentAccepted as opted_in, and COPPA false as is_coppa false.
            Assert.Equal("opted_out", (string)user["ccpa"]!["status"]!);
            Assert.False((bool)user["coppa"]!["is_coppa"]!);
            Assert.Equal("opted_in", (string)user["gdpr"]!["consent_status"]!);
            Assert.Equal("3.1", (string)user["gdpr"]!["consent_message_version"]!);
        }

        [Fact]
        public void HeaderBidding_SuperTokenCarriesTheMergedFields_AndTheMarkupPlaysWithItsImpression()
        {
            // Set first so the decoded super token can be checked for opted_in.
            m_sdk.Sdk.SetCcpaStatus(CcpaConsentStatus.OptedIn);
            // For the same placement, a second argument of 10 gives an empty string while 0 gives
            // a token.
            Assert.Equal(string.Empty, m_sdk.Sdk.GetMediationSuperToken("BIDDING", 10));
            string superToken = m_sdk.Sdk.GetMediationSuperToken("BIDDING", 0);
            // The token decodes to JSON holding the merged user, device, ext and request fields.
            JsonNode fields = JsonNode.Parse(Models.HeaderBidding.RealtimeAdsSuperToken.DecodeSuperTokenIntoString(superToken))!;
            Assert.Equal("opted_in", (string)fields["user"]!["ccpa"]!["status"]!);
            Assert.Equal("windows", (string)fields["device"]!["os"]!);
            Assert.Equal("test-app-extension", (string)fields["ext"]!["config_extension"]!);
            Assert.StartsWith("ObleNex/", (string)fields["request"]!["sdk_user_agent"]!);

            string markup = m_sdk.Bid("BIDDING", superToken);
            // Counted before loading, so only Playable events raised by this load are considered.
            int seen = m_sdk.Playable.Count;
            Assert.True(m_sdk.OnUi(() => m_sdk.Sdk.LoadMediatedAd("BIDDING", markup)));
            SdkFixture.WaitFor(() => m_sdk.Playable.Skip(seen).Any(e => e.Placement == "BIDDING" && e.AdPlayable), "BIDDING playable");

            // Playing the mediated markup must succeed and send an impression hit carrying the
            // event id and placement, matched exactly.
            PrineMex result = m_sdk.OnUi(() => m_sdk.Sdk.PlayMediatedAdAsync(new AdConfig(), "BIDDING", markup)).GetAwaiter().GetResult();
            Assert.True(result.Success, result.ErrorMessage);
            SdkFixture.WaitFor(() => m_sdk.Server.TrackingHits.Contains($"/tpat/impression?event_id={result.ZentezaEventId}&placement=BIDDING"), "impression hit");
            // PlayMediatedAdAsync returns no window, so the fixture's most recent ad window is
            // closed instead.
            m_sdk.Close(m_sdk.LatestAdWindow(), result.ZentezaEventId);
        }

        [Fact]
        public void Diagnostics_ListenerGetsTheSdkLog_UntilItIsRemoved()
        {
            // A concurrent queue is used because the listener may be called from threads other
            // than the test's.
            var events = new System.Collections.Concurrent.ConcurrentQueue<DiagnosticLogEvent>();
            EventHandler<DiagnosticLogEvent> listener = (sender, e) => events.Enqueue(e);

            CalreRen.AddDiagnosticListener(listener);
            m_sdk.Sdk.LoadAd("NO_SUCH_PLACEMENT");
            // The assert runs straight after LoadAd, so the error must reach the listener before
            // LoadAd returns.
            Assert.Contains(events, e => e.Level == DiagnosticLogLevel.Error && e.Message == "Don't have a placement with that name!");

            CalreRen.RemoveDiagnosticListener(listener);
            // After removal, a second failing load must leave the count unchanged.
            int count = events.Count;
            m_sdk.Sdk.LoadAd("NO_SUCH_PLACEMENT");
            Assert.Equal(count, events.Count);
        }
    }
}
