// Stand-in for the WebView2 core (package Microsoft.Web.WebView2), which needs a Windows DLL and
// can't run under Mono; see WinForms/WebView2.cs. It hands scripts to its control, which keeps them.
namespace Microsoft.Web.WebView2.Core
{
    public class CoreWebView2
    {
        private readonly WinForms.WebView2 m_owner;

        public event EventHandler<CoreWebView2NavigationCompletedEventArgs>? NavigationCompleted;

        internal CoreWebView2(WinForms.WebView2 owner)
        {
            m_owner = owner;
        }

        /// <summary>
        /// Set once OpenDevToolsWindow has been called; no window opens here.
        /// </summary>
        public bool DevToolsWindowRequested { get; private set; }

        public Task<string> ExecuteScriptAsync(string javaScript)
        {
            return m_owner.ExecuteScriptAsync(javaScript);
        }

        public void OpenDevToolsWindow()
        {
            DevToolsWindowRequested = true;
        }

        internal void RaiseNavigationCompleted()
        {
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs());
        }
    }

    public class CoreWebView2InitializationCompletedEventArgs : EventArgs
    {
        public CoreWebView2InitializationCompletedEventArgs(Exception? initializationException)
        {
            InitializationException = initializationException;
        }

        public Exception? InitializationException { get; }
    }

    public class CoreWebView2ContentLoadingEventArgs : EventArgs
    {
    }

    public class CoreWebView2NavigationCompletedEventArgs : EventArgs
    {
    }

    public class CoreWebView2WebMessageReceivedEventArgs : EventArgs
    {
        public CoreWebView2WebMessageReceivedEventArgs(string webMessageAsJson)
        {
            WebMessageAsJson = webMessageAsJson;
        }

        public string WebMessageAsJson { get; }
    }

    public enum CoreWebView2ProcessFailedKind
    {
        BrowserProcessExited,
        RenderProcessExited,
    }

    public class CoreWebView2ProcessFailedEventArgs : EventArgs
    {
        public CoreWebView2ProcessFailedKind ProcessFailedKind { get; set; }
    }
}
