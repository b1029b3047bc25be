using Microsoft.Web.WebView2.Core;
using Microsoft.Web.WebView2.WinForms;
using ObleNex.Controllers;
using ObleNex.CrossCuttingConcerns;
using ObleNex.Public;
using ObleNex.Views;
using System;
using System.IO;
using System.Windows.Forms;

namespace ObleNex.WinForms.Views
{
    /// <summary>
    /// The ad window: a borderless form filled by the WebView2 that shows the creative's index.html
    /// from its bundle folder.
    /// </summary>
    internal class FormAdDisplay : Form
    {
        private const int WM_ACTIVATEAPP = 0x001C;

        public WebView2 webView;

        /// <summary>
        /// True when the app gains focus, false when it loses it.
        /// </summary>
        public event Action<bool>? ApplicationActivationChanged;

        private string m_folderName;

        public FormAdDisplay(string folderName)
        {
            m_folderName = folderName;
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.Manual;
            ShowInTaskbar = false;

            webView = new WebView2();
            webView.Dock = DockStyle.Fill;
            webView.CoreWebView2InitializationCompleted += WebView_CoreWebView2InitializationCompleted;
            Controls.Add(webView);

            // The page is opened on Load, not here: the display controller wires its handlers
            // after construction and before Show.
            Load += FormAdDisplay_Load;
        }

        private void FormAdDisplay_Load(object? sender, EventArgs e)
        {
            try
            {
                var bundleFolder = InstanceController.FileSystemController.CreativesFolder.CreateSubFolder(m_folderName);
                webView.Source = new Uri(Path.Combine(bundleFolder.DesktopFolderPath, "index.html"));
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(FormAdDisplay_Load));
            }
        }

        private void WebView_CoreWebView2InitializationCompleted(object? sender, CoreWebView2InitializationCompletedEventArgs e)
        {
            try
            {
                if (DebuggingUtilities.s_useWebView2Debugging && e.InitializationException == null)
                {
                    WebView2Debugger.StartHtmlJavascriptDebugger(webView);
                }
            }
            catch (Exception ex)
            {
                Instrumentation.LogException(ex, nameof(WebView_CoreWebView2InitializationCompleted));
            }
        }

        protected override void WndProc(ref Message m)
        {
            if (m.Msg == WM_ACTIVATEAPP)
            {
                ApplicationActivationChanged?.Invoke(m.WParam != IntPtr.Zero);
            }
            base.WndProc(ref m);
        }
    }
}
