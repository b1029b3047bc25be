/*
 * Builds, queues and sends the SDK's HTTP requests for config, ads, tracking URLs and asset files.
 * Each public send method fills standard headers (and usually standard data), sets a URL and a
 * group name, and adds the request to m_table; CheckForPendingRequests then drains the pending
 * rows, refreshing CCPA and COPPA values and sending each one that still has retries left.
 * SendRequest builds the HTTP message with its query string, headers and optional form, JSON or
 * gzip body, and applies a 15-second timeout. It records the status code and Retry-After, then
 * either writes the body to a file inside the creatives folder (unzipping .zip files) or reads it
 * as text. Finally it raises RequestComplete. The group name set at queue time decides which
 * response type InitializeResponse creates.
 */
using ObleNex.CrossCuttingConcerns;
using ObleNex.CrossCuttingConcerns.Utilities;
using ObleNex.Models;
using ObleNex.Models.Database;
using ObleNex.Models.ServerModels.Requests;
using ObleNex.Models.ServerModels.Responses;
using ObleNex.Models.SerializationModels;
using System.IO.Compression;
using System.Net;

namespace ObleNex.Controllers
{
    internal class RequestController : ControllerInterfaces.IRequestController
    {
        /// <summary>
        /// Group name for config requests; InitializeResponse compares a request's group against it
        /// exactly to pick ConfigResponse.
        /// </summary>
        public string ConfigGroup { get; private set; }
        /// <summary>
        /// Group name given to every TPAT request.
        /// </summary>
        public string TPATGroup { get; private set; }

        /// <summary>
        /// Queue of requests; QueueRequest adds rows and CheckForPendingRequests reads and removes
        /// them.
        /// </summary>
        DbTable<RequestBase> m_table = new();

        /// <summary>
        /// Both group names are computed once, from the namespace current at construction; for
        /// example, namespace "ns" gives "ns_sdk_config" and "ns_sdk_tpat".
        /// </summary>
        public RequestController()
        {
            ConfigGroup = GetCustomGroupName(InstanceController.NameSpace, "_sdk_config");
            TPATGroup = GetCustomGroupName(InstanceController.NameSpace, "_sdk_tpat");
        }

        /// <summary>
        /// TryAdd leaves any header the request already holds untouched, so calling this twice does
        /// not change the first values.
        /// </summary>
        internal void FillRequestWithStandardHeaders(RequestBase request)
        {
            request.Headers.TryAdd("User-Agent", VersionStringModels.PlatformSdkUserAgent(Constants.DEFAULT_PLUGIN_NAME));
            request.Headers.TryAdd("Zenteza-Version", "5.10.0");

            request.Headers.TryAdd("Accept-Language", System.Globalization.CultureInfo.CurrentCulture.Name.ToLower());

            // The app id header is added only when the publisher app info controller exists.
            if (InstanceController.PublisherAppInfoController != null)
            {
                request.Headers.TryAdd("X-Zenteza-App-Id", InstanceController.PublisherAppInfoController.GetPublisherAppId());
            }

            request.Headers.TryAdd(Constants.WINDOWS_PLATFORM, "WinForms");
        }

        /// <summary>
        /// Merges the data dictionaries of several controllers into request.Data in this order; an
        /// exception stops the remaining merges, is logged, and the request goes on with what was
        /// merged so far.
        /// </summary>
        internal async Task FillRequestWithStandardData(RequestBase request)
        {
            try
            {
                DictionaryUtilities.MergeDictionaries(request.Data, InstanceController.PublisherAppInfoController?.GetDataAsDictionary());

                var deviceInfoDictionary = request.Data;
                var deviceInfo = await InstanceController.DeviceInfoController?.GetDataAsDictionary();

                DictionaryUtilities.MergeDictionaries(deviceInfoDictionary, deviceInfo);
                DictionaryUtilities.MergeDictionaries(request.Data, InstanceController.InitializationController.GetDataAsDictionary());
                DictionaryUtilities.MergeDictionaries(request.Data, InstanceController.CcpaController.GetDataAsDictionary());
                DictionaryUtilities.MergeDictionaries(request.Data, InstanceController.CoppaController.GetDataAsDictionary());
                DictionaryUtilities.MergeDictionaries(request.Data, InstanceController.GdprController.GetDataAsDictionary());
            }
            catch (Exception err)
            {
                Instrumentation.LogException(err, "FillRequestWithStandardData");
            }
        }

        /// <summary>
        /// The config request is queued and then sent by the pending check, along with any other
        /// pending requests.
        /// </summary>
        public async Task SendConfigRequest()
        {
            try
            {
                ServerRequests request = new();
                FillRequestWithStandardHeaders(request);
                await FillRequestWithStandardData(request);
                request.Url = InstanceController.EndpointController?.ConfigEndpoint;
                request.Group = ConfigGroup;
                QueueRequest(request);

                await CheckForPendingRequests();
            }
            catch (Exception err)
            {
                Instrumentation.LogException(err, "SendConfigRequest");
            }
        }

        /// <summary>
        /// Adds placement data on top of the standard data, and uses a per-placement group, for
        /// example namespace "ns" and placement "p" give "ns_p_ad_request", which
        /// InitializeResponse maps to AdResponse.
        /// </summary>
        public async Task SendAdRequest(string placementName, bool isHeaderBidding)
        {
            try
            {
                AdRequest request = new(placementName, isHeaderBidding);
                FillRequestWithStandardHeaders(request);
                await FillRequestWithStandardData(request);
                DictionaryUtilities.MergeDictionaries(request.Data, JsonDictionaryModel.FillDictionaryWithPlacementInfo(placementName, isHeaderBidding));
                request.Url = InstanceController.EndpointController?.AdsEndpoint;

                request.Group = GetCustomGroupName(InstanceController.NameSpace, string.Format("_{0}_ad_request", placementName));

                QueueRequest(request);

                await CheckForPendingRequests();
            }
            catch (Exception err)
            {
                Instrumentation.LogException(err, "SendAdRequest");
            }
        }

        /// <summary>
        /// A URL that fails validation is only logged and never queued. A valid one gets standard
        /// headers but no standard data, and its macros are replaced before queueing.
        /// </summary>
        public async Task SendTpat(string url)
        {
            try
            {
                if (!UriUtilities.IsValidUrl(url))
                {
                    Instrumentation.LogError(string.Format("Received bad TPAT url {0}", url), "SendTpat");
                }
                else
                {
                    TpatRequest request = new();
                    FillRequestWithStandardHeaders(request);

                    url = InstanceController.TpatController.ReplaceTpatMacros(url);

                    request.Url = url;

                    request.Group = TPATGroup;
                    QueueRequest(request);

                    await CheckForPendingRequests();
                }
            }
            catch (Exception err)
            {
                Instrumentation.LogException(err, "SendTpat");
            }
        }

        /// <summary>
        /// Returns true once the request is queued, not once it is downloaded; this method does not
        /// call CheckForPendingRequests, so the file is fetched on the next pending check. The
        /// "_ad_part" group makes InitializeResponse create an AssetResponse.
        /// </summary>
        public bool DownloadAsset(string placementName, string uri, string eventId, string key, string folderName)
        {
            try
            {
                AssetRequest request = new()
                {
                    FileName = Path.GetFileName(uri),
                    BundleFolderName = folderName,
                    Url = uri,
                    Group = GetCustomGroupName(InstanceController.NameSpace, string.Format("_{0}_ad_part", placementName)),

                    Cid = eventId,
                    Cid2 = key
                };
                FillRequestWithStandardHeaders(request);
                QueueRequest(request);

                return true;
            }
            catch (Exception err)
            {
                Instrumentation.LogException(err, "DownloadAsset");
                return false;
            }
        }

        /// <summary>
        /// Returns true when the pass completes and false if an exception escapes; per-request send
        /// failures are handled inside SendRequest and do not change this result.
        /// </summary>
        public async Task<bool> CheckForPendingRequests()
        {
            try
            {
                List<RequestBase> pendingRequestsList = m_table.GetPendingRequests();
                List<RequestBase> outgoingRequestsList = new();
                List<RequestBase> outgoingMaxRetriesList = new();

                foreach (RequestBase pendingRequest in pendingRequestsList)
                {
                    // Every pending row is marked SENT before the retry check, including rows that
                    // are about to be removed.
                    pendingRequest.State = NetworkRequestState.SENT;

                    // Post-increment compares the old pass number; with RetryCount 3, passes 0, 1
                    // and 2 are sent, and on the fourth check RetryPass is 3, so the row goes to
                    // the removal list.
                    if (pendingRequest.RetryPass++ < pendingRequest.RetryCount)
                    {
                        outgoingRequestsList.Add(pendingRequest);

                        Instrumentation.LogWarning($"{pendingRequest.Url} in pending list", "CheckForPendingRequests");
                    }
                    else
                    {
                        outgoingMaxRetriesList.Add(pendingRequest);
                    }
                }

                /*
                 * remove requests with max out retries from database
                 */
                foreach (RequestBase requestBase in outgoingMaxRetriesList)
                {
                    m_table.RemoveRequest(requestBase);
                }
                /*
                 * send list of requests to the network
                 */
                foreach (RequestBase requestBase in outgoingRequestsList)
                {
                    // Consent values are refreshed just before sending, so a request queued before
                    // a consent change carries the current status.
                    InstanceController.CcpaController.UpdateCcpaStatusInCaseItChanged(requestBase);
                    InstanceController.CoppaController.UpdateCoppaStatusInCaseItChanged(requestBase);

                    // Requests are sent one after another; each await finishes a full send,
                    // including the body read, before the next starts.
                    await SendRequest(requestBase);
                }

                return true;
            }
            catch (Exception err)
            {
                Instrumentation.LogException(err, "CheckForPendingRequests");
                return false;
            }
        }

        private void QueueRequest(RequestBase request)
        {
            m_table.AddRequest(request.Id, request);
        }

        public void ClearPendingRequests()
        {
            try
            {
                m_table.ClearPendingRequests();
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, "ClearPendingRequests");
            }
        }

        /// <summary>
        /// A WebException, a bad status code or a failed file write, sets Result to ERROR and
        /// raises RequestComplete. Other exceptions, including the timeout's cancellation, are only
        /// logged, and no event is raised. The response object is returned in every case.
        /// </summary>
        private async Task<ResponseBase> SendRequest(RequestBase request)
        {
            string url = request.Url;
            HttpResponseMessage? httpResponse = null;
            ResponseBase netResult = InitializeResponse(request);

            // A "loopback" URL skips the network and returns DONE without raising RequestComplete.
            if (url == "loopback")
            {
                netResult.Result = NetworkResultStatus.DONE;  // No actual network request, so mark it done immediately
                return netResult;
            }

            try
            {
                var httpClient = HttpClientModel.GetHttpClient();
                foreach (string getParameterName in request.Query.Keys)
                    url = string.Concat(url, (url.IndexOf("?") != -1 ? "&" : "?"), string.Format("{0}={1}", Uri.EscapeDataString(getParameterName), Uri.EscapeDataString(request.Query[getParameterName])));

                using (HttpRequestMessage httpRequest = new())
                {
                    httpRequest.RequestUri = new Uri(url);
                    httpRequest.Method = HttpMethod.Get;

                    foreach (string httpHeaderName in request.Headers.Keys)
                    {
                        httpRequest.Headers.TryAddWithoutValidation(httpHeaderName, request.Headers[httpHeaderName]);
                    }

                    string postData = "";
                    if (request.Method == NetworkRequestMethod.POST)
                    {
                        // Form body, for example {a: "1", b: "x y"} becomes "a=1&b=x%20y".
                        foreach (string httpPostParameter in request.Data.Keys)
                            postData = postData + (postData.Length > 0 ? "&" : "") +
                                Uri.EscapeDataString(httpPostParameter) + "=" + Uri.EscapeDataString(request.Data[httpPostParameter]);
                    }
                    else if (request.Method == NetworkRequestMethod.POSTJSON && request.Data.Count > 0)
                    {
                        // A JSON body is built only when there is data; an empty dictionary leaves
                        // the body empty.
                        postData = JsonDictionaryModel.DictionaryToJson(request.Data, false).ToString();
                    }

                    if (postData.Length > 0)
                    {
                        var postBytes = System.Text.Encoding.UTF8.GetBytes(postData);

                        // GZIP
                        if (request.UseGzip)
                        {
                            using (MemoryStream ms = new())
                            {
                                // leaveOpen keeps the memory stream usable after the gzip stream
                                // is disposed, and the disposal must come before ToArray so the
                                // final compressed block is flushed.
                                using (GZipStream gzip = new(ms, CompressionMode.Compress, true))
                                {
                                    gzip.Write(postBytes, 0, postBytes.Length);
                                }
                                httpRequest.Content = new ByteArrayContent(ms.ToArray());
                            }
                            httpRequest.Content.Headers.Add("Content-Encoding", "gzip");
                        }
                        else
                        {
                            httpRequest.Content = new ByteArrayContent(postBytes);
                        }
                    }

                    if (request.Method == NetworkRequestMethod.POST)
                    {
                        // A POST with no body still gets empty content, so a Content-Type header
                        // can be attached.
                        httpRequest.Content = (httpRequest.Content == null) ? new ByteArrayContent(new byte[0]) : httpRequest.Content;
                        httpRequest.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/x-www-form-urlencoded");
                        httpRequest.Method = HttpMethod.Post;
                    }
                    else if (request.Method == NetworkRequestMethod.POSTJSON)
                    {
                        httpRequest.Content = httpRequest.Content == null ? new ByteArrayContent(new byte[0]) : httpRequest.Content;
                        httpRequest.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeWithQualityHeaderValue("application/json");
                        httpRequest.Method = HttpMethod.Post;
                    }

                    Instrumentation.LogMessage(string.Format("Sending request {0}", request.Url), "SendRequest");
                    // Bytes written for a file download; zero means the write failed.
                    int actual = 0;
                    using CancellationTokenSource tokenSource = new CancellationTokenSource(TimeSpan.FromSeconds(15));

                    // ResponseHeadersRead makes SendAsync return once headers arrive, so the
                    // 15-second token bounds only the wait for headers; the body is read
                    // separately below.
                    using (httpResponse = await httpClient.SendAsync(httpRequest, HttpCompletionOption.ResponseHeadersRead, tokenSource.Token))
                    {
                        // The status is stored before the success check, so an error result still
                        // carries it.
                        netResult.Status = (int)httpResponse.StatusCode;

                        if (httpResponse.Headers.TryGetValues("Retry-After", out IEnumerable<string>? values))
                        {
                            var retryAfterStr = values.First<string>();
                            var diff = 0;

                            DateTime retryAfterDate;
                            // Retry-After may be an HTTP date or a number of seconds; both become
                            // seconds from now. The parsed date is local time, so it is turned
                            // into UTC before the comparison.
                            if (DateTime.TryParse(retryAfterStr, out retryAfterDate))
                                diff = (int)(retryAfterDate.ToUniversalTime() - DateTime.UtcNow).TotalSeconds;
                            else
                                int.TryParse(retryAfterStr, out diff);

                            // The wait is clamped to 0..3600 seconds; for example, a date 5
                            // seconds in the past gives 0, and 7200 gives 3600.
                            netResult.RetryAfter = (ulong)Math.Min(3600, Math.Max(0, diff));
                        }

                        if (!httpResponse.IsSuccessStatusCode)
                        {
                            throw new WebException(string.Format("Server returned wrong status code: {0} for {1}", httpResponse.StatusCode.ToString(), url));
                        }

                        using (Stream responseStream = await httpResponse.Content.ReadAsStreamAsync())
                        {
                            Instrumentation.LogMessage(string.Format("Reading response from {0}", request.Url), "SendRequest");

                            // AsFile requests are treated as AssetRequest, and the response as
                            // AssetResponse, which InitializeResponse creates for groups ending in
                            // "ad_part", as DownloadAsset sets.
                            if (request.AsFile)
                            {
                                var filename = ((AssetRequest)request).FileName;
                                var foldername = ((AssetRequest)request).BundleFolderName;

                                actual = await WriteHttpResponseToFile(foldername, filename, httpResponse, responseStream);

                                // A file that could not be written takes the error path, so the
                                // bundle is marked bad instead of counted as downloaded.
                                if (actual == 0)
                                    throw new WebException(string.Format("Couldn't write {0} to {1}", filename, foldername));

                                // we stash the location of this asset and its content type for later reference by asset precacher
                                ((AssetResponse)netResult).AssetRelativePath = $"ms-appdata:///local/{InstanceController.NameSpace}/{InstanceController.FileSystemController?.CreativesFolder!.Name}/{foldername}/{filename}";

                                // The extension check ignores case, so ".ZIP" is also unpacked,
                                // into the same bundle folder that holds the archive.
                                if (filename.ToLower().EndsWith(".zip"))
                                {
                                    UnzipTemplateFile(filename, foldername);
                                }
                            }
                            else
                                await SafelyReadResponseStream(responseStream, netResult);

                            Instrumentation.LogMessage(string.Format("Done reading response from {0}", request.Url), "SendRequest");
                        }
                        FireNetworkResult(netResult);
                    }
                }
            }
            catch (WebException webError)
            {
                // The error message replaces the body text, so handlers see it in
                // ResponseAsString.
                netResult.Result = NetworkResultStatus.ERROR;
                netResult.ResponseAsString = webError.Message;

                Instrumentation.LogError(string.Format("Url: {0}. Error: {1} {2}", request.Url, webError.Message, webError.Status.ToString()), "SendRequest");
                // httpResponse is still null when the failure came before a response arrived.
                Instrumentation.LogError(httpResponse?.ToString(), "SendRequest");
                Instrumentation.LogException(webError, "SendRequest");

                FireNetworkResult(netResult);
            }
            catch (Exception error)
            {
                Instrumentation.LogException(error, "SendRequest");
            }
            return netResult;
        }

        /// <summary>
        /// Extracts a downloaded archive into its bundle folder under the creatives folder.
        /// </summary>
        private void UnzipTemplateFile(string filename, string creativeFolderName)
        {
            var creativesFolder = InstanceController.FileSystemController.CreativesFolder;
            // Refuses a bundle name such as one with ".." that would resolve outside the creatives
            // folder, before any folder is created.
            if (!IsInsideFolder(creativesFolder.DesktopFolderPath, Path.Combine(creativesFolder.DesktopFolderPath, creativeFolderName, filename)))
            {
                Instrumentation.LogError($"Can't unzip {filename} because {creativeFolderName} is outside CreativesFolder.", "UnzipTemplateFile");
                return;
            }
            var bundleFolder = creativesFolder.CreateSubFolder(creativeFolderName);

            var archiveFilePath = Path.Combine(bundleFolder.DesktopFolderPath, filename);
            var extractPath = Path.Combine(creativesFolder.DesktopFolderPath, creativeFolderName);
            // Each entry overwrites an earlier extracted file instead of throwing; an entry that
            // would land outside the bundle folder throws, as ExtractToDirectory does.
            using (ZipArchive archive = ZipFile.OpenRead(archiveFilePath))
            {
                foreach (ZipArchiveEntry entry in archive.Entries)
                {
                    string entryPath = Path.Combine(extractPath, entry.FullName);
                    if (!IsInsideFolder(extractPath, entryPath))
                        throw new IOException($"{entry.FullName} would be extracted outside {extractPath}.");
                    // Parent folders are created for every entry; entries with an empty Name are
                    // folder entries, so nothing is extracted for them.
                    Directory.CreateDirectory(Path.GetDirectoryName(entryPath)!);
                    if (entry.Name.Length > 0)
                        entry.ExtractToFile(entryPath, true);
                }
            }
        }

        /// <summary>
        /// Returns the written file's length, or 0 on any failure; an empty body also gives 0,
        /// which SendRequest treats as a failed write.
        /// </summary>
        private async Task<int> WriteHttpResponseToFile(string parentFolder, string fileName, HttpResponseMessage httpResponse, Stream responseStream)
        {
            int actual = 0;
            try
            {
                Instrumentation.LogMessage($"Downloading {fileName} to {parentFolder}", "WriteHttpResponseToFile");

                if (InstanceController.FileSystemController == null)
                {
                    Instrumentation.LogError($"Can't write response to file because we don't have FileSystemController.", "WriteHttpResponseToFile");
                    return 0;
                }

                if (InstanceController.FileSystemController.CreativesFolder == null)
                {
                    Instrumentation.LogError($"Can't write response to file because we don't have CreativesFolder.", "WriteHttpResponseToFile");
                    return 0;
                }

                var creativesFolder = InstanceController.FileSystemController.CreativesFolder;
                // The combined path is resolved and checked before any folder is created, so a
                // folder or file name containing ".." cannot write outside the creatives folder.
                if (!IsInsideFolder(creativesFolder.DesktopFolderPath, Path.Combine(creativesFolder.DesktopFolderPath, parentFolder, fileName)))
                {
                    Instrumentation.LogError($"Can't write response to file because {parentFolder}/{fileName} is outside CreativesFolder.", "WriteHttpResponseToFile");
                    return 0;
                }
                var bundleFolder = creativesFolder.CreateSubFolder(parentFolder);

                if (bundleFolder == null)
                {
                    Instrumentation.LogError($"Can't write response to file because we don't have bundleFolder.", "WriteHttpResponseToFile");
                    return 0;
                }

                string fullPath = Path.Combine(bundleFolder.DesktopFolderPath, fileName);
                // Create truncates, so a shorter new download over a longer old file leaves no old
                // tail bytes.
                using (Stream output = File.Create(fullPath))
                    responseStream.CopyTo(output);

                actual = (int)new FileInfo(fullPath).Length;
            }
            catch (Exception error)
            {
                Instrumentation.LogError($"Failed to download {fileName} to {parentFolder}", "WriteHttpResponseToFile");
                Instrumentation.LogException(error, "WriteHttpResponseToFile");
            }
            return actual;
        }

        /// <summary>
        /// Resolves both paths, including ".." segments, then does a case-insensitive prefix check.
        /// The trailing separator is added so that, for example, base "C:\c\cr" does not accept
        /// "C:\c\cr2\x".
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string fullBase = Path.GetFullPath(baseFolder);
            if (!fullBase.EndsWith(Path.DirectorySeparatorChar.ToString()) && !fullBase.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
                fullBase += Path.DirectorySeparatorChar;
            return Path.GetFullPath(path).StartsWith(fullBase, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// The handler is copied to a local first, so an unsubscribe between the null check and the
        /// call cannot leave a null delegate. Handler exceptions are logged and do not reach
        /// SendRequest.
        /// </summary>
        private void FireNetworkResult(ResponseBase netResult)
        {
            EventHandler<ResponseBase>? onCompleteHandler = RequestComplete;

            if (onCompleteHandler != null)
            {
                try
                {
                    onCompleteHandler(this, netResult);
                }
                catch (Exception ex)
                {
                    Instrumentation.LogException(ex, "FireNetworkResult");

                }
            }
        }


        /// <summary>
        /// The order of the checks matters: exact config group first, then the "_ad_request"
        /// suffix, then "ad_part"; anything else, such as the TPAT group, gets a plain
        /// ResponseBase.
        /// </summary>
        private ResponseBase InitializeResponse(RequestBase request)
        {

            ResponseBase netResult;
            {
                if (request.Group == ConfigGroup)
                {
                    netResult = new ConfigResponse();
                }
                else if (request.Group.EndsWith("_ad_request"))
                {
                    netResult = new AdResponse();
                }
                else if (request.Group.EndsWith("ad_part"))
                {
                    netResult = new AssetResponse();
                }
                else
                {
                    netResult = new ResponseBase();
                }
            }
            netResult.OriginalRequest = request;
            return netResult;
        }


        /// <summary>
        /// Returns the number of bytes read. Read errors are logged inside the task, which then
        /// ends normally, so the result can be partial.
        /// </summary>
        private async Task<int> SafelyReadResponseStream(Stream responseStream, ResponseBase netResult)
        {
            int actual = 0;

            // This whole operation, while probably not necessary per se, is designed to detect
            // and report errors in an HttpResponseStream call that leaves it in an undefined status

            // This is essentially a Task timeout.  HttpResponseStream timeouts exist but are not 
            // quite the same thing -- these are more about catching zombie Tasks, whereas the 
            // HttpResponseStream timeouts are about maximum time between byte stream reads.

            using CancellationTokenSource cancellationTokenSource = new CancellationTokenSource(15000);

            // Completed only by cancellation, so it can win the race below only after 15 seconds.
            var taskCompletionSource = new TaskCompletionSource<decimal>();
            using CancellationTokenRegistration registration = cancellationTokenSource.Token.Register(() =>
            {
                try
                {
                    taskCompletionSource.TrySetCanceled();
                }
                catch (Exception ex)
                {
                    Instrumentation.LogException(ex, "SafelyReadResponseStream");
                }
            });

            // The read runs as its own task so the 15-second timer can be raced against it.
            var readTask = Task.Run(async () =>
            {
                try
                {
                    byte[] buffer = new byte[4096];
                    int read;
                    // The decoder keeps the bytes of a character split across chunks until the
                    // rest of it arrives.
                    System.Text.Decoder decoder = System.Text.Encoding.UTF8.GetDecoder();
                    // GetMaxCharCount gives the most characters that 4096 bytes plus any bytes
                    // held in the decoder can produce, so the char buffer cannot overflow.
                    char[] chars = new char[System.Text.Encoding.UTF8.GetMaxCharCount(buffer.Length)];
                    while ((read = await responseStream.ReadAsync(buffer, 0, buffer.Length)) > 0)
                    {
                        netResult.ResponseAsString += new string(chars, 0, decoder.GetChars(buffer, 0, read, chars, 0));
                        actual += read;
                    }
                }
                catch (Exception error)
                {
                    Instrumentation.LogException(error, "SafelyReadResponseStream");
                }
            });

            var whoWon = await Task.WhenAny(taskCompletionSource.Task, readTask);
            // If the timer wins, the read task keeps running in the background and may still
            // append to ResponseAsString after the return.
            if (whoWon == readTask) return actual; // normal operation

            Instrumentation.LogError("Couldn't read network response -- possible Task memory leak.", "SafelyReadResponseStream");
            return actual;
        }

        /// <summary>
        /// Plain concatenation, with no separator added: "ns" and "_sdk_tpat" give "ns_sdk_tpat".
        /// </summary>
        internal static string GetCustomGroupName(string nameSpace, string namespacePostFix)
        {
            return String.Format("{0}{1}", nameSpace, namespacePostFix);
        }

        /// <summary>
        /// Needs no setup, so it completes at once with true.
        /// </summary>
        public async Task<bool> WaitUntilReady()
        {
            await Task.CompletedTask;
            return true;
        }

        /// <summary>
        /// Raised for responses that completed, including bad status codes and failed file writes,
        /// but not for loopback requests or other exceptions.
        /// </summary>
        public event EventHandler<ResponseBase>? RequestComplete;
    }
}
