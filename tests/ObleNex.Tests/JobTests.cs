using ObleNex.Controllers;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Public;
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
        private readonly SdkFixture m_sdk;

        public JobTests(SdkFixture sdk)
        {
            m_sdk = sdk;
        }

        [Fact]
        public void Initialize_ListsTheAppsPlacements_FromTheConfiguredEndpoint()
        {
            Assert.NotNull(m_sdk.Sdk);
            Assert.Equal(new[] { "REWARDED", "INTERSTITIAL", "BIDDING", "NO_FILL", "BROKEN_ASSET" }, m_sdk.InitSuccess!.Placements.Select(p => p.Name));
            Assert.True(m_sdk.InitSuccess.Placements.Single(p => p.Name == "BIDDING").IsHeaderBidding);
            Assert.Contains(m_sdk.Server.Requests, r => r.Path == "/config" && r.AppId == SdkFixture.AppId);
        }

        [Fact]
        public void Load_MakesThePlacementPlayable_OnceItsTemplateIsUnpacked()
        {
            m_sdk.Load("INTERSTITIAL");

            string creatives = InstanceController.FileSystemController.CreativesFolder.DesktopFolderPath;
            Assert.Contains(Directory.GetFiles(creatives, "*", SearchOption.AllDirectories), f => Path.GetFileName(f) == "index.html");
        }

        [Fact]
        public void Play_ShowsTheAd_AndHandsTheCreativeItsTokens()
        {
            m_sdk.Load("REWARDED");
            var config = new AdConfig { IncentivizedDialogTitleText = "Leave already?", StartMuted = true };
            var (result, adWindow) = m_sdk.Play("REWARDED", config);

            AdStartEventArgs start = m_sdk.AdStarts.Single(e => e.EventId == result.ZentezaEventId);
            Assert.Equal(("REWARDED", "campaign-1", "creative-1"), (start.Placement, start.CampaignID, start.CreativeID));
            Assert.True(m_sdk.OnUi(() => adWindow.Visible));

            List<string> scripts = adWindow.webView.ExecutedScripts;
            Assert.Equal(Constants.MRAID_INJECTION, scripts[0]);
            Assert.Contains("notifyContainer", scripts[1]);
            Assert.Contains("notifyPropertiesChange", scripts[2]);
            Assert.Contains("notifyReadyEvent(", scripts[3]);
            int tokensStart = scripts[3].IndexOf("notifyReadyEvent(") + "notifyReadyEvent(".Length;
            string tokensJson = scripts[3].Substring(tokensStart, scripts[3].LastIndexOf(");}") - tokensStart);
            JsonObject tokens = JsonNode.Parse(tokensJson)!.AsObject();
            Assert.Equal("Leave already?", (string)tokens["INCENTIVIZED_TITLE_TEXT"]!);
            Assert.Equal("You will lose your reward.", (string)tokens["INCENTIVIZED_BODY_TEXT"]!);
            Assert.Equal("true", (string)tokens["START_MUTED"]!);
            Assert.StartsWith(InstanceController.FileSystemController.CreativesFolder.DesktopFolderPath, (string)tokens["templateURL"]!);

            m_sdk.Close(adWindow, result.ZentezaEventId);
        }

        [Fact]
        public void CreativeCommands_SendTracking_SetConsent_AndClose()
        {
            m_sdk.Load("INTERSTITIAL");
            var (result, adWindow) = m_sdk.Play("INTERSTITIAL", new AdConfig());

            m_sdk.Post(adWindow, "mraid://tpat?event=checkpoint.0");
            SdkFixture.WaitFor(() => m_sdk.Server.TrackingHits.Any(h => h.StartsWith("/tpat/checkpoint.0?event_id=" + result.ZentezaEventId)), "checkpoint.0 hit");

            m_sdk.Post(adWindow, "mraid://consentAction?event=opted_out&version=7");
            Assert.Equal(GdprConsentStatus.ConsentDenied, m_sdk.Sdk.GetGdprConsentStatus());

            m_sdk.Close(adWindow, result.ZentezaEventId);
            Assert.False(m_sdk.OnUi(() => Application.OpenForms.Cast<Form>().Contains(adWindow)));
        }
    }
}
