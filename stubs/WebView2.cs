// Stand-in for the Microsoft.Web.WebView2 WinForms control, whose Edge WebView2 runtime (a
// Windows-only browser engine) does not run here. It shows the file's text in a read-only
// TextBox, with only the members that ViewerForm uses.
using System;
using System.IO;
using System.Windows.Forms;
using Microsoft.Web.WebView2.Core;

namespace Microsoft.Web.WebView2.Core {
    public class CoreWebView2NavigationCompletedEventArgs : EventArgs {
        public bool IsSuccess { get; internal set; }
    }
}

namespace Microsoft.Web.WebView2.WinForms {
    public class CoreWebView2CreationProperties {
        public string UserDataFolder { get; set; }
    }

    public class WebView2 : TextBox {
        public WebView2() { Multiline = true; ReadOnly = true; }
        public CoreWebView2CreationProperties CreationProperties { get; set; }
        public Uri Source { get; set; }
        public event EventHandler<CoreWebView2NavigationCompletedEventArgs> NavigationCompleted;
        // As with the real control, navigation completes later, on the message loop, once the
        // control has a window.
        protected override void OnHandleCreated(EventArgs e) {
            base.OnHandleCreated(e);
            if (Source != null) BeginInvoke((Action)Navigate);
        }
        void Navigate() {
            bool ok = true;
            try { Text = Source.IsFile ? File.ReadAllText(Source.LocalPath) : ""; } catch { ok = false; }
            NavigationCompleted?.Invoke(this, new CoreWebView2NavigationCompletedEventArgs { IsSuccess = ok });
        }
    }
}
