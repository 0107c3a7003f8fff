using System.Diagnostics;
using System.Reflection;
using Microsoft.Win32;

// Per-user file associations under HKCU\Software\Classes: a ProgID whose open command runs the
// launcher, offered for each type through OpenWithProgids without taking over its default.
static class Assoc {
    const string Classes = @"Software\Classes\";
    const string ProgId = "ModuViewer.Document";
    static readonly string[] Types = { ".htm", ".html", ".svg", ".pdf" };

    public static void Register() {
        // An empty launcher means no script: the exe itself opens the file.
        string command = Program.Launcher == ""
            ? "\"" + Assembly.GetExecutingAssembly().Location + "\" \"%1\""
            : "powershell.exe -NoProfile -ExecutionPolicy Bypass -File \"" + Program.Launcher + "\" \"%1\"";
        using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Classes + ProgId + @"\shell\open\command"))
            k.SetValue("", command);
        foreach (string type in Types)
            using (RegistryKey k = Registry.CurrentUser.CreateSubKey(Classes + type + @"\OpenWithProgids"))
                k.SetValue(ProgId, "");
    }

    public static void Unregister() {
        Registry.CurrentUser.DeleteSubKeyTree(Classes + ProgId, false);
        foreach (string type in Types)
            using (RegistryKey k = Registry.CurrentUser.OpenSubKey(Classes + type + @"\OpenWithProgids", true))
                if (k != null) k.DeleteValue(ProgId, false);
    }

    // The Settings page for default apps, where the user confirms the associations.
    public static void OpenDefaultsPage() {
        Process.Start("explorer.exe", "ms-settings:defaultapps");
    }
}
