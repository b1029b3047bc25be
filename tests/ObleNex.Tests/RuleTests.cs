/*
 * Tests the rules and error paths underneath the SDK's jobs, using the "Sdk" collection's shared
 * fixture. The cases are a refused app id, a sleep answer that holds back later ad requests, a
 * missing asset, wrongly made calls, bad bidding markup, the GDPR timeout watch, the creative
 * watchdog, request retries, and response text split across reads. Tests that change global state
 * (the app id, debug flags, retry counts, listeners) restore it in finally blocks so the shared
 * SDK stays usable. Counts of events and requests are taken before an action and compared after
 * it, because the fixture keeps everything from earlier tests.
 */
using ObleNex.Controllers;
using ObleNex.Controllers.Privacy;
using ObleNex.Models.HeaderBidding;
using ObleNex.Models.ServerModels.Requests;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Public;
using System.Net;
using System.Net.Sockets;
using System.Text;
using Xunit;

namespace ObleNex.Tests
{
    /// <summary>
    /// The rules and error paths the jobs rest on, against the shared SDK.
    /// </summary>
    [Collection("Sdk")]
    public class RuleTests
    {
        /// <summary>
        /// The same collection fixture that JobTests uses.
        /// </summary>
        private readonly SdkFixture m_sdk;

        public RuleTests(SdkFixture sdk)
        {
            m_sdk = sdk;
        }

        [Fact]
        public void UnknownAppId_RaisesInitializationFailure()
        {
            InitializationFailureEventArgs? failure = null;
            var config = new ObleNexConfig { ApiEndpoint = new Uri(m_sdk.Server.BaseUrl) };
            // The publisher app id is switched along with Start's argument. The finally block
            // restores SdkFixture.AppId so later tests keep the real app.
            InstanceController.PublisherAppInfoController.SetPublisherAppId("NOT_AN_APP");
            try
            {
                // Only the failure handler records anything, so failure stays null unless the
                // server's refusal reaches the SDK.
                m_sdk.OnUi(() => InstanceController.InitializationController.Start("NOT_AN_APP", config, (s, e) => { }, (s, e) => failure = e)).GetAwaiter().GetResult();
            }
            finally
            {
                InstanceController.PublisherAppInfoController.SetPublisherAppId(SdkFixture.AppId);
            }

            Assert.NotNull(failure);
            // Confirms the unknown id really went to /config, so the failure came from the
            // server's answer.
            Assert.Contains(m_sdk.Server.Requests, r => r.Path == "/config" && r.AppId == "NOT_AN_APP");
        }

        [Fact]
        public void SleepAnswer_LeavesThePlacementUnplayable_AndHoldsFurtherRequests()
        {
            int seen = m_sdk.Playable.Count;
            // The first load gets NO_FILL's answer; the test waits for any Playable event for that
            // placement, playable or not.
            m_sdk.OnUi(() => m_sdk.Sdk.LoadAd("NO_FILL"));
            SdkFixture.WaitFor(() => m_sdk.Playable.Skip(seen).Any(e => e.Placement == "NO_FILL"), "NO_FILL answer");
            // Counts the /ads requests naming NO_FILL, so the second load can be shown to send
            // none.
            int adRequests = m_sdk.Server.Requests.Count(r => r.Path == "/ads" && r.Body.Contains("NO_FILL"));

            seen = m_sdk.Playable.Count;
            // A second load during the sleep still raises a Playable event.
            m_sdk.OnUi(() => m_sdk.Sdk.LoadAd("NO_FILL"));
            SdkFixture.WaitFor(() => m_sdk.Playable.Skip(seen).Any(e => e.Placement == "NO_FILL"), "NO_FILL sleeping");

            // No NO_FILL event in the whole list may be playable, and the /ads count must not have
            // grown.
            Assert.DoesNotContain(m_sdk.Playable, e => e.Placement == "NO_FILL" && e.AdPlayable);
            Assert.Equal(adRequests, m_sdk.Server.Requests.Count(r => r.Path == "/ads" && r.Body.Contains("NO_FILL")));

            // FILL's name ends NO_FILL's, and NO_FILL's sleep answer is not FILL's.
            m_sdk.Load("FILL");
        }

        [Fact]
        public void MissingAsset_MarksTheBundleBad_SoNothingPlays()
        {
            // The listener is removed in the finally block so it does not outlive the test.
            var log = new System.Collections.Concurrent.ConcurrentQueue<DiagnosticLogEvent>();
            EventHandler<DiagnosticLogEvent> listener = (s, e) => log.Enqueue(e);
            CalreRen.AddDiagnosticListener(listener);
            try
            {
                m_sdk.OnUi(() => m_sdk.Sdk.LoadAd("BROKEN_ASSET"));
                // The test waits for the logged network error of the missing part rather than for
                // a Playable event.
                SdkFixture.WaitFor(() => log.Any(e => e.Message == "Didn't get ad part - got network error"), "the asset's error");
            }
            finally
            {
                CalreRen.RemoveDiagnosticListener(listener);
            }

            // The bad bundle is not kept, so playing finds no bundle and fails with the same
            // message as a placement with nothing loaded.
            PrineMex result = m_sdk.OnUi(() => m_sdk.Sdk.PlayAdAsync(new AdConfig(), "BROKEN_ASSET")).GetAwaiter().GetResult();
            Assert.False(result.Success);
            Assert.Equal("BROKEN_ASSET doesn't have any bundles to play!", result.ErrorMessage);
            Assert.DoesNotContain(m_sdk.Playable, e => e.Placement == "BROKEN_ASSET" && e.AdPlayable);
        }

        [Fact]
        public void WrongCalls_AreRefusedWithTheirMessages()
        {
            // LoadAd refuses a header bidding placement by returning false.
            Assert.False(m_sdk.Sdk.LoadAd("BIDDING"));

            PrineMex bidding = m_sdk.OnUi(() => m_sdk.Sdk.PlayAdAsync(new AdConfig(), "BIDDING")).GetAwaiter().GetResult();
            Assert.False(bidding.Success);
            // The message names both the placement and the method to use instead.
            Assert.Equal("Use PlayMediatedAdAsync instead of PlayAdAsync for header bidding placements like BIDDING.", bidding.ErrorMessage);

            // NO_FILL has no bundle whether or not the sleep test ran first.
            PrineMex nothingLoaded = m_sdk.OnUi(() => m_sdk.Sdk.PlayAdAsync(new AdConfig(), "NO_FILL")).GetAwaiter().GetResult();
            Assert.False(nothingLoaded.Success);
            Assert.Equal("NO_FILL doesn't have any bundles to play!", nothingLoaded.ErrorMessage);
        }

        [Fact]
        public void Markup_ThatIsNotVersion2_OrDoesNotDecode_IsRefused()
        {
            // A well-formed adunit (gzipped, Base64-encoded JSON with no ads), so only the version
            // makes the first call fail.
            string adunit = EncodeAndDecodeUtils.GzipAndBase64EncodeString("{\"ads\":[]}");

            // Version 1 with a good adunit, version 2 with an adunit that is not gzip Base64, and
            // text that is not JSON must each return false rather than throw.
            Assert.False(m_sdk.Sdk.LoadMediatedAd("BIDDING", $"{{\"version\":1,\"adunit\":\"{adunit}\"}}"));
            Assert.False(m_sdk.Sdk.LoadMediatedAd("BIDDING", "{\"version\":2,\"adunit\":\"not base64 gzip\"}"));
            Assert.False(m_sdk.Sdk.LoadMediatedAd("BIDDING", "not json"));
        }

        [Fact]
        public void GdprWatch_TurnsUnansweredConsentIntoDeniedByTimeout()
        {
            // A static flag that makes the SDK treat consent as required; it is cleared in finally
            // because every test would see it.
            GdprController.s_gdprDebugOverride = true;
            try
            {
                // Starts from unanswered consent, the case the watch acts on.
                m_sdk.Sdk.ResetGdprConsentStatusToUnknown();
                // What an ad's start does while consent is required: arms the watch.
                InstanceController.MraidBridgePropertiesController.GetInitializeProperties("fullscreen", false);
                // Fetching initialize properties for a fullscreen ad is what arms the watch in the
                // persisted settings.
                Assert.True(InstanceController.PersistentSettingsController.WatchForGDPRTimeout);

                // What the next start does.
                InstanceController.GdprController.CheckWatchForTimeout();
            }
            finally
            {
                GdprController.s_gdprDebugOverride = false;
            }

            // Internally the status records the timeout, while the public API reports it as plain
            // ConsentDenied.
            Assert.Equal(GdprConsentStatusInternal.ConsentDeniedByTimeout, InstanceController.GdprController.GetInternalConsentStatus());
            Assert.Equal(GdprConsentStatus.ConsentDenied, m_sdk.Sdk.GetGdprConsentStatus());
        }

        [Fact]
        public void Watchdog_ClosesACreativeThatFallsSilent()
        {
            m_sdk.Load("INTERSTITIAL");
            var (result, adWindow) = m_sdk.Play("INTERSTITIAL", new AdConfig());

            // After one userInteraction the test stays silent, so the watchdog must close the ad
            // by itself and raise the end event for this event id.
            m_sdk.Post(adWindow, "mraid://userInteraction");

            SdkFixture.WaitFor(() => m_sdk.AdEnds.Any(e => e.EventId == result.ZentezaEventId), "the watchdog's close");
            // The closed ad's window must also be gone from OpenForms.
            Assert.False(m_sdk.OnUi(() => Application.OpenForms.Cast<Form>().Contains(adWindow)));
        }

        [Fact]
        public void PendingRequests_AreSentWhileTheirRetryCountLasts()
        {
            // RetryAttemptsCritical is static, so its value is saved and restored in finally.
            int critical = RequestRetryModel.RetryAttemptsCritical;
            try
            {
                // With zero attempts the tpat must not reach the server; with one it must arrive
                // exactly once.
                RequestRetryModel.RetryAttemptsCritical = 0;
                m_sdk.OnUi(async () => { await InstanceController.RequestController.SendTpat(m_sdk.Server.BaseUrl + "tpat/retry0"); return true; }).GetAwaiter().GetResult();
                RequestRetryModel.RetryAttemptsCritical = 1;
                m_sdk.OnUi(async () => { await InstanceController.RequestController.SendTpat(m_sdk.Server.BaseUrl + "tpat/retry1"); return true; }).GetAwaiter().GetResult();
            }
            finally
            {
                RequestRetryModel.RetryAttemptsCritical = critical;
            }

            Assert.DoesNotContain("/tpat/retry0", m_sdk.Server.TrackingHits);
            // Single shows retry1 arrived once and was not repeated.
            Assert.Single(m_sdk.Server.TrackingHits, "/tpat/retry1");
        }

        [Fact]
        public void ResponseText_KeepsACharacterThatArrivesInTwoReads()
        {
            // ü is two bytes in UTF-8, so the server below can split the character across reads.
            byte[] body = Encoding.UTF8.GetBytes("über");
            // Port 0 lets the system pick a free port, which is read back from LocalEndpoint to
            // build the URL.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            string url = $"http://127.0.0.1:{((IPEndPoint)listener.LocalEndpoint).Port}/tpat/split";
            // A server that sends the first byte of "ü", then the rest a moment later.
            Task.Run(() =>
            {
                using TcpClient client = listener.AcceptTcpClient();
                NetworkStream stream = client.GetStream();
                var request = new StreamReader(stream);
                // Reads request lines up to the blank line that ends the headers; any request body
                // is left unread.
                while (!string.IsNullOrEmpty(request.ReadLine()))
                {
                }
                // Content-Length counts bytes, 5 for "über", not its 4 characters.
                byte[] head = Encoding.ASCII.GetBytes($"HTTP/1.1 200 OK\r\nContent-Length: {body.Length}\r\nConnection: close\r\n\r\n");
                stream.Write(head, 0, head.Length);
                // Sends ü's first byte, waits 300 ms so the client's first read likely ends
                // mid-character, then sends the other four bytes.
                stream.Write(body, 0, 1);
                Thread.Sleep(300);
                stream.Write(body, 1, body.Length - 1);
            });

            ResponseBase? answer = null;
            // RequestComplete can fire for other requests, so only the response for this URL is
            // kept.
            EventHandler<ResponseBase> handler = (s, r) => { if (r.OriginalRequest.Url == url) answer = r; };
            InstanceController.RequestController.RequestComplete += handler;
            try
            {
                m_sdk.OnUi(async () => { await InstanceController.RequestController.SendTpat(url); return true; }).GetAwaiter().GetResult();
            }
            finally
            {
                InstanceController.RequestController.RequestComplete -= handler;
                listener.Stop();
            }

            // Only decoding that joins the bytes from both reads yields "über"; decoding each read
            // separately would break ü.
            Assert.Equal("über", answer!.ResponseAsString);
        }
    }
}
