/*
 * Runs the whole header-bidding flow from the console. Once its window is shown, it initializes
 * the SDK and picks the first header-bidding placement in the config. It then gets a super token,
 * posts it to the ad server's bid path, loads the returned markup and plays it. The exit code is 0
 * only when playback reports success, 1 on any failure or exception, and 2 when arguments are
 * missing. The SDK event handlers are attached before InitializeAsync so that they see its events.
 */
using ObleNex.Public;
using System.Text.Json.Nodes;

namespace HeaderBiddingExample
{
    /// <summary>
    /// Header bidding with CalreRen: the caller's part and the mediation's part, step by step.
    /// Usage: HeaderBiddingExample.exe AD_SERVER_URL APP_ID
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Windows Forms needs a single-threaded apartment for the window that this thread runs.
        /// </summary>
        [STAThread]
        private static int Main(string[] args)
        {
            if (args.Length < 2)
            {
                Console.Error.WriteLine("usage: HeaderBiddingExample.exe AD_SERVER_URL APP_ID");
                // 2 marks a usage error, apart from the 1 of a failed run.
                return 2;
            }

            // The SDK reads the app's window size and shows its ad over the main window.
            var mainWindow = new Form { Text = "Header bidding example", Width = 800, Height = 600 };
            // Stays 1 when Run throws, since the catch does not touch it.
            int exitCode = 1;
            // The work starts on Shown, once the window exists and the message loop runs, so the
            // awaits in Run resume on this UI thread.
            mainWindow.Shown += async (sender, e) =>
            {
                try
                {
                    exitCode = await Run(new Uri(args[0]), args[1]);
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex);
                }
                // Closing the window ends Application.Run, after which Main returns exitCode.
                mainWindow.Close();
            };
            Application.Run(mainWindow);
            return exitCode;
        }

        private static async Task<int> Run(Uri adServer, string appId)
        {
            string biddingPlacement = string.Empty;
            var playable = new TaskCompletionSource<bool>();
            CalreRen.OnInitializationSuccess += (s, e) =>
            {
                // First throws when no placement in the config has IsHeaderBidding set.
                biddingPlacement = e.Placements.First(p => p.IsHeaderBidding).Name;
                Console.WriteLine($"Initialized; header-bidding placement: {biddingPlacement}");
            };
            CalreRen.OnInitializationFailure += (s, e) => Console.WriteLine($"Initialization failed: {e.ErrorMessage}");
            CalreRen.OnAdPlayableChanged += (s, e) =>
            {
                Console.WriteLine($"OnAdPlayableChanged: {e}");
                // Only the bidding placement becoming playable completes the wait; TrySetResult
                // ignores any later repeats.
                if (e.AdPlayable && e.Placement == biddingPlacement)
                {
                    playable.TrySetResult(true);
                }
            };
            CalreRen.OnAdStart += (s, e) => Console.WriteLine($"OnAdStart: {e}");

            CalreRen? sdk = await CalreRen.InitializeAsync(appId, new ObleNexConfig { ApiEndpoint = adServer });
            // An empty name means no success event set the placement before InitializeAsync
            // returned.
            if (sdk == null || biddingPlacement.Length == 0)
            {
                return 1;
            }

            string superToken = sdk.GetMediationSuperToken(biddingPlacement, 0);
            Console.WriteLine($"Super token: {superToken.Length} characters");

            // The mediation's part: the bid request carries the super token, the winning bid the markup.
            string bidRequest = new JsonObject { ["app_id"] = appId, ["placement"] = biddingPlacement, ["token"] = superToken }.ToJsonString();
            using var client = new HttpClient();
            HttpResponseMessage bid = await client.PostAsync(new Uri(adServer, "bid"), new StringContent(bidRequest));
            string markup = await bid.Content.ReadAsStringAsync();
            Console.WriteLine($"Bid: {(int)bid.StatusCode}, markup {markup.Length} characters");

            bool loaded = sdk.LoadMediatedAd(biddingPlacement, markup);
            Console.WriteLine($"LoadMediatedAd: {loaded}");
            // Waits at most 30 seconds for the playable event; if the delay finishes first,
            // WhenAny returns the delay task and the run fails.
            if (!loaded || await Task.WhenAny(playable.Task, Task.Delay(30000)) != playable.Task)
            {
                return 1;
            }

            // The same markup that was loaded is passed again to play.
            PrineMex result = await sdk.PlayMediatedAdAsync(new AdConfig(), biddingPlacement, markup);
            Console.WriteLine(result);
            return result.Success ? 0 : 1;
        }
    }
}
