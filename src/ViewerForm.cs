using System;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Microsoft.Web.WebView2.WinForms;

// Main window: the file in a WebView2. With a probe (--selftest) the first navigation's outcome
// and the title go to that file, and the window closes.
class ViewerForm : Form {
    public ViewerForm(string file, string probe) {
        Text = "ModuViewer " + Program.Version;
        if (file != null) Text = Path.GetFileName(file) + " - " + Text;
        ClientSize = new Size(900, 700);
        var web = new WebView2 {
            Dock = DockStyle.Fill,
            // The per-user folder that Program creates holds the browser profile.
            CreationProperties = new CoreWebView2CreationProperties { UserDataFolder = Program.DataDir }
        };
        Controls.Add(web);
        if (probe != null)
            web.NavigationCompleted += (s, e) => {
                File.WriteAllText(probe, (e.IsSuccess ? "ok " : "failed ") + Text);
                Close();
            };
        web.Source = new Uri(file == null ? "about:blank" : Path.GetFullPath(file));
    }
}
