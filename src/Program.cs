using System;
using System.IO;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Windows.Forms;

// Entry. Run is NoInlining so the Forms/WebView2 references are bound only after
// the Resolve handler is attached.
static class Program {
    public static string Home;    // app root: holds lib\ and version.txt
    public static string Launcher; // the launcher script: run.ps1 in the app root
    public static string DataDir; // per-user data folder
    public static string Version = "1.9.6";
    public static bool Installed;  // true when a valid version.txt was read

    // Ask Windows for physical pixels instead of letting it bitmap-stretch a
    // DPI-naive window. Must run before any window is created; where the
    // import fails the catch below skips it.
    [DllImport("user32.dll")] static extern bool SetProcessDPIAware();

    [STAThread]
    static void Main(string[] args) {
        Home = Environment.GetEnvironmentVariable("MV_HOME");
        if (string.IsNullOrEmpty(Home)) {
            string exe = Assembly.GetExecutingAssembly().Location; // bin\viewer.exe
            Home = string.IsNullOrEmpty(exe)
                ? Environment.CurrentDirectory
                : Path.GetDirectoryName(Path.GetDirectoryName(exe));  // up two levels = app root
        }
        // Only a missing MV_LAUNCHER falls back to run.ps1; an empty value is kept, unlike MV_HOME
        // and MV_DATA.
        Launcher = Environment.GetEnvironmentVariable("MV_LAUNCHER")
                ?? Path.Combine(Home, "run.ps1");
        // version.txt holds the dotted version number; a valid one marks an installed build.
        try {
            string vf = Path.Combine(Home, "version.txt");
            if (File.Exists(vf)) {
                string pv = File.ReadAllText(vf).Trim();
                // The trimmed text must be digits joined by single dots: "2.0.1" passes, while
                // "2.0-beta" or "2..0" leaves Version at 1.9.6 and Installed false.
                if (System.Text.RegularExpressions.Regex.IsMatch(pv, @"^\d+(\.\d+)*$")) {
                    Version = pv; Installed = true;
                }
            }
        }
        catch { }
        DataDir = Environment.GetEnvironmentVariable("MV_DATA");
        if (string.IsNullOrEmpty(DataDir))
            DataDir = Path.Combine(Environment.GetFolderPath(
                Environment.SpecialFolder.LocalApplicationData), "ModuViewer");
        Directory.CreateDirectory(DataDir);
        AppDomain.CurrentDomain.AssemblyResolve += Resolve;
        Run(args);
    }
    // Resolve packaged libs from lib\; otherwise leave it to the default probe.
    static Assembly Resolve(object s, ResolveEventArgs e) {
        string name = new AssemblyName(e.Name).Name;
        string p = Path.Combine(Path.Combine(Home, "lib"), name + ".dll");
        // A lib\ dll whose simple name matches is loaded whatever version was requested; null
        // hands the name back to the default probe.
        return File.Exists(p) ? Assembly.LoadFrom(p) : null;
    }
    // Own frame: the loader binds Forms/WebView2 assembly refs at this method's entry,
    // after Resolve is attached.
    [MethodImpl(MethodImplOptions.NoInlining)]
    static void Run(string[] args) {
        try { SetProcessDPIAware(); } catch { }
        Application.EnableVisualStyles();
        Application.SetCompatibleTextRenderingDefault(false);
        string file = null; string probe = null;
        // --register and --unregister count only as the first argument.
        if (args.Length > 0 && args[0] == "--register") {
            // --register writes the file associations, then opens the OS defaults page
            // so the user can confirm them. --quiet suppresses that page.
            Assoc.Register();
            if (args.Length < 2 || args[1] != "--quiet") Assoc.OpenDefaultsPage();
            return;
        }
        if (args.Length > 0 && args[0] == "--unregister") {
            Assoc.Unregister();
            return;
        }
        // User-facing args are any plain token that isn't a launcher flag; --selftest
        // (automation) may appear in any position.
        for (int i = 0; i < args.Length; i++) {
            // --selftest takes the following token as the probe, so that token is never read as
            // the file; a trailing --selftest with nothing after it leaves probe null.
            if (args[i] == "--selftest") { if (i + 1 < args.Length) probe = args[++i]; }
            else if (!args[i].StartsWith("--")) file = args[i];
        }
        Application.Run(new ViewerForm(file, probe));
    }
}
