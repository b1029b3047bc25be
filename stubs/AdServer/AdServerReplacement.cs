// Replacement for the ad server the SDK talks to, which can't be had here. It answers only what the
// SDK and its mediation partner ask (config, ads, assets, tracking and a header-bidding bid), and
// builds every answer from data/apps.json, the files beside it and the request.
using System.Collections.Concurrent;
using System.IO.Compression;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;

namespace AdServer
{
    public class AdServerReplacement
    {
        #region Data
        private readonly string m_dataFolder;
        private readonly JsonObject m_data;
        private readonly HttpListener m_listener = new HttpListener();
        #endregion Data

        /// <summary>
        /// Every tracking URL hit (path and query), in arrival order.
        /// </summary>
        public ConcurrentQueue<string> TrackingHits { get; } = new ConcurrentQueue<string>();

        /// <summary>
        /// Every request answered: method, path, app id header and the body as sent.
        /// </summary>
        public ConcurrentQueue<(string Method, string Path, string AppId, string Body)> Requests { get; } = new ConcurrentQueue<(string, string, string, string)>();

        public string BaseUrl { get; private set; } = string.Empty;

        public AdServerReplacement(string dataFolder)
        {
            m_dataFolder = dataFolder;
            m_data = JsonNode.Parse(File.ReadAllText(Path.Combine(dataFolder, "apps.json")))!.AsObject();
        }

        public void Start(int port)
        {
            BaseUrl = $"http://127.0.0.1:{port}/";
            m_listener.Prefixes.Add(BaseUrl);
            m_listener.Start();
            Task.Run(Listen);
        }

        public void Stop()
        {
            m_listener.Close();
        }

        private async Task Listen()
        {
            while (m_listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = await m_listener.GetContextAsync();
                }
                catch (Exception)
                {
                    return; // stopped
                }
                _ = Task.Run(() => Answer(context));
            }
        }

        private void Answer(HttpListenerContext context)
        {
            var request = context.Request;
            string path = request.Url!.AbsolutePath;
            string appId = request.Headers["X-Zenteza-App-Id"] ?? string.Empty;
            string body = ReadBody(request);
            Requests.Enqueue((request.HttpMethod, path, appId, body));

            int status;
            byte[] answer;
            try
            {
                if (path == "/config")
                {
                    (status, answer) = AnswerConfig(appId);
                }
                else if (path == "/ads")
                {
                    (status, answer) = AnswerAds(appId, body);
                }
                else if (path == "/bid")
                {
                    (status, answer) = AnswerBid(body);
                }
                else if (path.StartsWith("/tpat/"))
                {
                    TrackingHits.Enqueue(request.Url.PathAndQuery);
                    (status, answer) = (200, new byte[0]);
                }
                else if (path.StartsWith("/assets/"))
                {
                    (status, answer) = AnswerAsset(Path.GetFileName(path));
                }
                else
                {
                    (status, answer) = (404, new byte[0]);
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex);
                (status, answer) = (400, Encoding.UTF8.GetBytes(ex.Message));
            }

            Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} app={appId} -> {status} ({answer.Length} bytes)");
            context.Response.StatusCode = status;
            context.Response.ContentLength64 = answer.Length;
            context.Response.OutputStream.Write(answer, 0, answer.Length);
            context.Response.Close();
        }

        #region Config
        private (int, byte[]) AnswerConfig(string appId)
        {
            JsonObject? app = FindApp(appId);
            if (app == null)
            {
                return (404, Encoding.UTF8.GetBytes($"Unknown app {appId}"));
            }

            var placements = new JsonArray();
            foreach (JsonNode? placement in app["placements"]!.AsArray())
            {
                placements.Add(new JsonObject
                {
                    ["reference_id"] = placement!["reference_id"]!.GetValue<string>(),
                    ["is_incentivized"] = placement["is_incentivized"]!.GetValue<bool>(),
                    ["header_bidding"] = placement["header_bidding"]!.GetValue<bool>(),
                    ["is_auto_cached"] = placement["is_auto_cached"]!.GetValue<bool>(),
                    ["max_hb_cache"] = placement["max_hb_cache"]!.GetValue<int>(),
                });
            }

            var config = new JsonObject
            {
                ["placements"] = placements,
                ["config"] = app["config"]!.DeepClone(),
                ["disable_ad_id"] = app["disable_ad_id"]!.GetValue<bool>(),
                ["template"] = app["template"]!.DeepClone(),
                ["gdpr"] = app["gdpr"]!.DeepClone(),
                ["config_extension"] = app["config_extension"]!.GetValue<string>(),
                ["endpoints"] = new JsonObject
                {
                    ["ads"] = BaseUrl + "ads",
                    ["log"] = BaseUrl + "log",
                    ["new"] = BaseUrl + "new",
                    ["ri"] = BaseUrl + "ri",
                    ["sdk_bi"] = BaseUrl + "sdk_bi",
                },
            };
            return (200, Encoding.UTF8.GetBytes(config.ToJsonString()));
        }
        #endregion Config

        #region Ads
        private (int, byte[]) AnswerAds(string appId, string body)
        {
            string placementName = JsonNode.Parse(body)!["request"]!["placements"]![0]!.GetValue<string>();
            JsonObject? placement = FindPlacement(appId, placementName);
            if (placement == null)
            {
                return (404, Encoding.UTF8.GetBytes($"Unknown placement {placementName}"));
            }
            return (200, Encoding.UTF8.GetBytes(BuildAdsAnswer(placement).ToJsonString()));
        }

        /// <summary>
        /// One ad for a placement that has a creative, with a fresh event id; a sleep answer for
        /// one that has none.
        /// </summary>
        private JsonObject BuildAdsAnswer(JsonObject placement)
        {
            string placementName = placement["reference_id"]!.GetValue<string>();
            JsonObject adMarkup;
            if (placement["creative"] == null)
            {
                adMarkup = new JsonObject { ["sleep"] = 300, ["info"] = $"No fill for {placementName}" };
            }
            else
            {
                JsonObject creative = m_data["creatives"]![placement["creative"]!.GetValue<string>()]!.AsObject();
                string eventId = Guid.NewGuid().ToString("N");

                var replacements = creative["replacements"]!.DeepClone().AsObject();
                foreach (var pair in placement["replacements"]?.AsObject() ?? new JsonObject())
                {
                    replacements[pair.Key] = pair.Value!.DeepClone();
                }

                var cacheable = new JsonObject();
                foreach (var pair in creative["assets"]!.AsObject())
                {
                    string fileName = pair.Value!.GetValue<string>();
                    cacheable[pair.Key] = new JsonObject { ["url"] = BaseUrl + "assets/" + fileName, ["extension"] = Path.GetExtension(fileName).TrimStart('.') };
                }

                var tpat = new JsonObject();
                foreach (JsonNode? tpatEvent in creative["tpat"]!.AsArray())
                {
                    string name = tpatEvent!.GetValue<string>();
                    tpat[name] = new JsonArray(JsonValue.Create($"{BaseUrl}tpat/{name}?event_id={eventId}&placement={placementName}&ts=%timestamp%"));
                }

                adMarkup = new JsonObject
                {
                    ["id"] = eventId,
                    ["adType"] = "zenteza_mraid",
                    ["campaign"] = $"{creative["campaign_id"]}|{creative["creative_id"]}",
                    ["template_type"] = creative["template_type"]!.GetValue<string>(),
                    ["templateURL"] = $"{BaseUrl}assets/{creative["template"]}.zip",
                    ["templateSettings"] = new JsonObject { ["normal_replacements"] = replacements, ["cacheable_replacements"] = cacheable },
                    ["tpat"] = tpat,
                    ["bid_token"] = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{placementName}:{eventId}")),
                    ["timestamp_delivered"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString(),
                };
            }
            return new JsonObject { ["ads"] = new JsonArray(new JsonObject { ["ad_markup"] = adMarkup }) };
        }
        #endregion Ads

        #region Header Bidding
        /// <summary>
        /// The mediation side: takes {"app_id", "placement", "token"}, refuses a super token that
        /// does not decode, and answers version 2 markup holding a gzipped, base64 ads answer.
        /// </summary>
        private (int, byte[]) AnswerBid(string body)
        {
            JsonNode bid = JsonNode.Parse(body)!;
            string token = bid["token"]?.GetValue<string>() ?? string.Empty;
            JsonNode? decodedToken = null;
            try
            {
                if (token.StartsWith("4:"))
                {
                    decodedToken = JsonNode.Parse(Unzip(Convert.FromBase64String(token.Substring(2))));
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Bad super token: {ex.Message}");
            }
            if (decodedToken == null)
            {
                return (400, Encoding.UTF8.GetBytes("Super token does not decode"));
            }

            string placementName = bid["placement"]!.GetValue<string>();
            JsonObject? placement = FindPlacement(bid["app_id"]!.GetValue<string>(), placementName);
            if (placement == null)
            {
                return (404, Encoding.UTF8.GetBytes($"Unknown placement {placementName}"));
            }

            JsonObject adsAnswer = BuildAdsAnswer(placement);
            string eventId = adsAnswer["ads"]![0]!["ad_markup"]!["id"]?.GetValue<string>() ?? string.Empty;
            var markup = new JsonObject
            {
                ["version"] = 2,
                ["adunit"] = Convert.ToBase64String(Zip(Encoding.UTF8.GetBytes(adsAnswer.ToJsonString()))),
                ["impression"] = new JsonArray(JsonValue.Create($"{BaseUrl}tpat/impression?event_id={eventId}&placement={placementName}")),
            };
            return (200, Encoding.UTF8.GetBytes(markup.ToJsonString()));
        }
        #endregion Header Bidding

        #region Assets
        /// <summary>
        /// "name.zip" is the template folder "name" zipped with index.html at its root; any other
        /// name is a file of the assets folder. A missing one is 404.
        /// </summary>
        private (int, byte[]) AnswerAsset(string fileName)
        {
            if (Path.GetExtension(fileName) == ".zip")
            {
                string templateFolder = Path.Combine(m_dataFolder, "templates", Path.GetFileNameWithoutExtension(fileName));
                if (!Directory.Exists(templateFolder))
                {
                    return (404, new byte[0]);
                }
                using var zipStream = new MemoryStream();
                using (var archive = new ZipArchive(zipStream, ZipArchiveMode.Create, true))
                {
                    foreach (string file in Directory.GetFiles(templateFolder, "*", SearchOption.AllDirectories))
                    {
                        string entryName = file.Substring(templateFolder.Length + 1).Replace('\\', '/');
                        using var entryStream = archive.CreateEntry(entryName).Open();
                        byte[] content = File.ReadAllBytes(file);
                        entryStream.Write(content, 0, content.Length);
                    }
                }
                return (200, zipStream.ToArray());
            }

            string assetPath = Path.Combine(m_dataFolder, "assets", fileName);
            return File.Exists(assetPath) ? (200, File.ReadAllBytes(assetPath)) : (404, new byte[0]);
        }
        #endregion Assets

        #region Helpers
        private JsonObject? FindApp(string appId)
        {
            return m_data["apps"]!.AsArray().FirstOrDefault(app => app!["app_id"]!.GetValue<string>() == appId)?.AsObject();
        }

        private JsonObject? FindPlacement(string appId, string placementName)
        {
            return FindApp(appId)?["placements"]!.AsArray().FirstOrDefault(p => p!["reference_id"]!.GetValue<string>() == placementName)?.AsObject();
        }

        /// <summary>
        /// The SDK may gzip a body (Content-Encoding: gzip); both forms are read as text.
        /// </summary>
        private static string ReadBody(HttpListenerRequest request)
        {
            using var memory = new MemoryStream();
            request.InputStream.CopyTo(memory);
            byte[] bytes = memory.ToArray();
            return request.Headers["Content-Encoding"] == "gzip" ? Unzip(bytes) : Encoding.UTF8.GetString(bytes);
        }

        private static string Unzip(byte[] gzipped)
        {
            using var gzip = new GZipStream(new MemoryStream(gzipped), CompressionMode.Decompress);
            using var reader = new StreamReader(gzip, Encoding.UTF8);
            return reader.ReadToEnd();
        }

        private static byte[] Zip(byte[] plain)
        {
            using var memory = new MemoryStream();
            using (var gzip = new GZipStream(memory, CompressionMode.Compress, true))
            {
                gzip.Write(plain, 0, plain.Length);
            }
            return memory.ToArray();
        }
        #endregion Helpers
    }
}
