// Stand-in for the WebView2 browser control (package Microsoft.Web.WebView2). The real control needs
// WebView2Loader.dll, a Windows DLL, so under Mono it can't start and the SDK's user-agent wait never
// ends. This stand-in runs no page and no script: it raises the control's events in the order the
// real one does, keeps the scripts it is given for a reader, and lets a caller play the page's side.
using Microsoft.Web.WebView2.Core;
using System.Windows.Forms;

namespace Microsoft.Web.WebView2.WinForms
{
    public class WebView2 : Control
    {
        public event EventHandler<CoreWebView2InitializationCompletedEventArgs>? CoreWebView2InitializationCompleted;
        public event EventHandler<CoreWebView2ContentLoadingEventArgs>? ContentLoading;
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs>? NavigationCompleted;
        public event EventHandler<CoreWebView2WebMessageReceivedEventArgs>? WebMessageReceived;

        private Uri? m_source;

        /// <summary>
        /// Null until EnsureCoreWebView2Async or a navigation has created it.
        /// </summary>
        public CoreWebView2? CoreWebView2 { get; private set; }

        /// <summary>
        /// Every script handed to ExecuteScriptAsync, here or on the core, in the order given.
        /// </summary>
        public List<string> ExecutedScripts { get; } = new List<string>();

        /// <summary>
        /// Creates the core once and raises CoreWebView2InitializationCompleted without an error;
        /// needs no window handle and no message loop.
        /// </summary>
        public Task EnsureCoreWebView2Async()
        {
            if (CoreWebView2 == null)
            {
                CoreWebView2 = new CoreWebView2(this);
                CoreWebView2InitializationCompleted?.Invoke(this, new CoreWebView2InitializationCompletedEventArgs(null));
            }
            return Task.CompletedTask;
        }

        public Uri? Source
        {
            get { return m_source; }
            set
            {
                m_source = value;
                Navigate();
            }
        }

        public void NavigateToString(string htmlContent)
        {
            Navigate();
        }

        /// <summary>
        /// Runs nothing, as there is no script engine here; answers the JSON text null, as the real
        /// control does for a script without a value.
        /// </summary>
        public Task<string> ExecuteScriptAsync(string script)
        {
            ExecutedScripts.Add(script);
            return Task.FromResult("null");
        }

        /// <summary>
        /// The page's side of window.chrome.webview.postMessage(message): raises WebMessageReceived
        /// with the message JSON-encoded.
        /// </summary>
        public void PostMessageFromPage(string message)
        {
            string json = "\"" + message.Replace("\\", "\\\\").Replace("\"", "\\\"") + "\"";
            WebMessageReceived?.Invoke(this, new CoreWebView2WebMessageReceivedEventArgs(json));
        }

        private void Navigate()
        {
            EnsureCoreWebView2Async();
            ContentLoading?.Invoke(this, new CoreWebView2ContentLoadingEventArgs());
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs());
            CoreWebView2!.RaiseNavigationCompleted();
        }
    }
}
