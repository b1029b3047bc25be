using AdServer;
using ObleNex.Public;
using ObleNex.WinForms.Views;
using System.Collections.Concurrent;
using System.Net;
using System.Net.Sockets;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace ObleNex.Tests
{
    /// <summary>
    /// One SDK for the whole run, as the program has it: the ad server replacement on a loopback
    /// port, a main window with its message loop, and CalreRen initialized against the server.
    /// </summary>
    public sealed class SdkFixture : IDisposable
    {
        public const string AppId = "DRAVATOR_TEST_APP";
        public AdServerReplacement Server { get; }
        public Form MainForm { get; private set; } = null!;
        public CalreRen Sdk { get; }
        public InitializationSuccessEventArgs? InitSuccess { get; private set; }
        public ConcurrentQueue<AdPlayableEventArgs> Playable { get; } = new();
        public ConcurrentQueue<AdStartEventArgs> AdStarts { get; } = new();
        public ConcurrentQueue<AdEndEventArgs> AdEnds { get; } = new();

        public SdkFixture()
        {
            Server = new AdServerReplacement(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data"));
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            Server.Start(port);

            var shown = new ManualResetEventSlim();
            var uiThread = new Thread(() =>
            {
                MainForm = new Form { Text = "Host", Width = 800, Height = 600 };
                MainForm.Shown += (s, e) => shown.Set();
                Application.Run(MainForm);
            });
            uiThread.SetApartmentState(ApartmentState.STA);
            uiThread.IsBackground = true;
            uiThread.Start();
            Assert.True(shown.Wait(TimeSpan.FromSeconds(30)), "main window did not open");

            CalreRen.OnInitializationSuccess += (s, e) => InitSuccess = e;
            CalreRen.OnAdPlayableChanged += (s, e) => Playable.Enqueue(e);
            CalreRen.OnAdStart += (s, e) => AdStarts.Enqueue(e);
            CalreRen.OnAdEnd += (s, e) => AdEnds.Enqueue(e);
            var config = new ObleNexConfig { ApiEndpoint = new Uri(Server.BaseUrl) };
            Sdk = OnUi(() => CalreRen.InitializeAsync(AppId, config)).GetAwaiter().GetResult();
        }

        /// <summary>
        /// Runs work on the main window's thread, as a click handler of the app would.
        /// </summary>
        public Task<T> OnUi<T>(Func<Task<T>> work)
        {
            return (Task<T>)MainForm.Invoke(work);
        }

        public T OnUi<T>(Func<T> work)
        {
            return (T)MainForm.Invoke(work);
        }

        public static void WaitFor(Func<bool> condition, string what, int seconds = 30)
        {
            var until = DateTime.UtcNow.AddSeconds(seconds);
            while (!condition())
            {
                Assert.True(DateTime.UtcNow < until, "timed out waiting for " + what);
                Thread.Sleep(50);
            }
        }

        /// <summary>
        /// Loads the placement through CalreRen and waits until it is playable.
        /// </summary>
        public void Load(string placement)
        {
            int seen = Playable.Count;
            Assert.True(OnUi(() => Sdk.LoadAd(placement)));
            WaitFor(() => Playable.Skip(seen).Any(e => e.Placement == placement && e.AdPlayable), placement + " playable");
        }

        /// <summary>
        /// Plays the loaded placement and returns the result with the ad window that shows it.
        /// </summary>
        internal (PrineMex result, FormAdDisplay adWindow) Play(string placement, AdConfig config)
        {
            PrineMex result = OnUi(() => Sdk.PlayAdAsync(config, placement)).GetAwaiter().GetResult();
            Assert.True(result.Success, result.ErrorMessage);
            return (result, LatestAdWindow());
        }

        internal FormAdDisplay LatestAdWindow()
        {
            return OnUi(() => Application.OpenForms.OfType<FormAdDisplay>().Last());
        }

        /// <summary>
        /// Plays the creative's side: the page posting an MRAID command.
        /// </summary>
        internal void Post(FormAdDisplay adWindow, string command)
        {
            OnUi(() => { adWindow.webView.PostMessageFromPage(command); return true; });
        }

        internal void Close(FormAdDisplay adWindow, string eventId)
        {
            Post(adWindow, "mraid://close");
            WaitFor(() => AdEnds.Any(e => e.EventId == eventId), "ad end of " + eventId);
        }

        /// <summary>
        /// The mediation's part: asks the ad server replacement's bid endpoint for markup.
        /// </summary>
        public string Bid(string placement, string superToken)
        {
            string body = new System.Text.Json.Nodes.JsonObject { ["app_id"] = AppId, ["placement"] = placement, ["token"] = superToken }.ToJsonString();
            using var client = new HttpClient();
            HttpResponseMessage answer = client.PostAsync(Server.BaseUrl + "bid", new StringContent(body)).GetAwaiter().GetResult();
            Assert.True(answer.IsSuccessStatusCode);
            return answer.Content.ReadAsStringAsync().GetAwaiter().GetResult();
        }

        public void Dispose()
        {
            Server.Stop();
        }
    }

    [CollectionDefinition("Sdk")]
    public class SdkCollection : ICollectionFixture<SdkFixture>
    {
    }
}
