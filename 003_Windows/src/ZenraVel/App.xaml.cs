/*
 * Acts as the WinUI application object: it sets up NLog file logging, loads persisted settings and
 * window geometry from one JSON settings file, and exposes them, a logging helper and the VPN
 * service to the rest of the app through the static NorvoLixApp accessor. The constructor must run
 * first, because Log and Settings depend on what it sets; OnLaunched then creates and activates
 * the main window, whose DispatcherQueue later calls use to reach the UI thread. Settings changes
 * go through SaveSettings, which writes, re-reads and raises SettingsChanged. Two enumerators
 * build OutsideTunnelApp lists, one from Start Menu shortcuts and one from registry uninstall keys
 * plus installed packages.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Windows.ApplicationModel;
using CommunityToolkit.WinUI;
using ZenraVel.Shared;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Markup;
using System.IO;
using ZenraVel.Lib;
using NLog;
using NLog.Targets.Wrappers;
using Windows.Storage;
using ZenraVel.VPN;
using System.Runtime.CompilerServices;
using ZenraVel.Models;
using System.Text;
using ZenraVel.Lib.Persistence;
using System.Net.Http;
using Windows.System;
using System.Threading;
using System.Threading.Tasks;
using WinRT;
using NLog.Targets;
using Shell32;
using ZenraVel.Lib.Analytics;
using Microsoft.Win32;

namespace ZenraVel;

public partial class App : Application, IXamlMetadataProvider
{

    /// <summary>
    /// Assigned in the constructor; both Log overloads read it through NorvoLixApp, so logging
    /// works only after the App instance exists.
    /// </summary>
    private Logger _logger;
    /// <summary>
    /// Stays null until OnLaunched, so Main and every DispatcherQueue lookup through it yield null
    /// before launch.
    /// </summary>
    private Window? _window;
    public Logger Logger => _logger;
    public VPNService VPNService { get; private set; }

    #region DPI awareness

    /// <summary>
    /// Passed through MakeDpiContext because the Win32 API takes the awareness context as a
    /// handle-sized value, not as an int.
    /// </summary>
    private const int DPI_AWARENESS_CONTEXT_PER_MONITOR_AWARE_V2 = -4;

    [DllImport("user32.dll", EntryPoint = "SetProcessDpiAwarenessContext")]
    private static extern IntPtr SetProcessDpiAwarenessContext(IntPtr dpiContext);

    /// <summary>
    /// Wraps the integer in a handle-sized value, so the -4 constant keeps its sign on both 32-bit
    /// and 64-bit processes.
    /// </summary>
    private static IntPtr MakeDpiContext(int value) => new IntPtr(value);

    /// <summary>
    /// COM apartment imports for threads that need COM before calling into the shell; each
    /// successful CoInitialize call is meant to be matched by a CoUninitialize on the same thread.
    /// </summary>
    [DllImport("ole32.dll", EntryPoint = "CoInitialize")]
    private static extern int CoInitialize(IntPtr pvReserved);

    [DllImport("ole32.dll", EntryPoint = "CoUninitialize")]
    private static extern void CoUninitialize();

    #endregion

    /// <summary>
    /// Casts the framework's current Application, so any code in the process can reach this
    /// instance and its settings without holding a reference.
    /// </summary>
    public static App NorvoLixApp
    {
        get => (App)Application.Current;
    }

    /// <summary>
    /// Casting a null _window gives null rather than throwing, which is what lets callers such as
    /// SaveSettings test Main with ?. before launch.
    /// </summary>
    public MainWindow Main => (MainWindow)_window!;

    /// <summary>
    /// Always non-null after the constructor, which falls back to a new default instance when
    /// nothing is stored; SaveSettings replaces it with a freshly read copy.
    /// </summary>
    public AppSettings Settings
    {
        get; set;
    }

    /// <summary>
    /// Raised by SaveSettings after every save, on the main window's UI thread whenever that window
    /// exists.
    /// </summary>
    public event EventHandler? SettingsChanged;

    /// <summary>
    /// The logging setup has to come before anything that calls Log, since Log writes through
    /// _logger.
    /// </summary>
    public App()
    {
        InitializeComponent();

        // Loads the logging rules from nlog.config in the application directory; the two lines
        // below then override paths on the target named fileTarget, which must exist in that file.
        NLog.LogManager.Configuration  = new NLog.Config.XmlLoggingConfiguration($"{ZenraVelLib.AppFolderPaths.ApplicationDirectory}\\nlog.config");
        LogManager.Configuration.FindTargetByName<NLog.Targets.FileTarget>("fileTarget").FileName = $"{ZenraVelLib.AppFolderPaths.LogsFolder}\\app.log";
        // The doubled braces in the interpolated string produce a literal {#}, which NLog replaces
        // with the archive number, giving names such as app.1.log and app.2.log in the logs
        // folder.
        LogManager.Configuration.FindTargetByName<NLog.Targets.FileTarget>("fileTarget").ArchiveFileName = $"{ZenraVelLib.AppFolderPaths.LogsFolder}\\app.{{#}}.log";

        _logger = NLog.LogManager.GetCurrentClassLogger();

        // Settings and window geometry share this one file, kept apart by the section names
        // Settings and Windows.
        AppStorageManager storage = new AppStorageManager(ZenraVelLib.AppFolderPaths.GetSettingsFilePath("ZenraVel_settings.json"));
        VPNService = new VPNService();
        // A missing or unreadable entry comes back as null here and is replaced by defaults below,
        // so a first run starts with a fresh AppSettings.
        var settings = storage.ReadData<AppSettings?>("Settings", "settings");

        if (settings != null)
        {
            Settings = settings;
        }
        else
        {
            Settings = new AppSettings();
        }

        // Only logs the exception; it does not mark it handled, so the framework's own handling
        // still follows.
        UnhandledException += (sender, e) => {
            App.Log(e.Exception?.ToString() + " Unhandled exception occurred");
        };

        // Writes each known folder path to the log once at startup, which records where settings
        // and logs live on this machine.
        var folders = ZenraVelLib.AppFolderPaths.GetAllFolderPaths();
        foreach (var folder in folders)
        {
            App.Log($"{folder.Key}: {folder.Value}");
        }

        var gaConfig = new GoogleAnalyticsConfig
        {
            MeasurementId = "G-XXXXXXXXXX", // Your GA4 Measurement ID
            ApiSecret = "your-api-secret",
            Enabled = true
        };

    }

    /// <summary>
    /// A call with only a message binds to this overload rather than the one with the optional
    /// level, because C# prefers the candidate that needs no default argument; unlike that
    /// overload, it has no null check on NorvoLixApp.
    /// </summary>
    public static void Log(string message) => NorvoLixApp._logger.Info(message);

    /// <summary>
    /// Opens the shared settings file each time, so saves and reads see whatever the last writer
    /// stored.
    /// </summary>
    public async Task<bool> SaveData(string container, WindowProperties data, string key)
    {
        AppStorageManager storage = new AppStorageManager(ZenraVelLib.AppFolderPaths.GetSettingsFilePath("ZenraVel_settings.json"));
        return await storage.SaveData(container, data, key);
    }

    /// <summary>
    /// T must match the type that was saved under that section and key, or the storage layer cannot
    /// return it as that type.
    /// </summary>
    public T ReadData<T>(string s1, string key)
    {
        AppStorageManager storage = new AppStorageManager(ZenraVelLib.AppFolderPaths.GetSettingsFilePath("ZenraVel_settings.json"));
        return storage.ReadData<T>(s1, key);
    }

    /// <summary>
    /// Returns true only when stored geometry was found and applied; a null window, a missing entry
    /// or any exception all give false.
    /// </summary>
    public bool RestoreWindowProperties(Window win)
    {
        try
        {
            if (win != null)
            {
                // The full type name, for example ZenraVel.MainWindow, is the key, so all windows
                // of one class share one saved geometry.
                var key = win.GetType().ToString();
                AppStorageManager storage = new AppStorageManager(ZenraVelLib.AppFolderPaths.GetSettingsFilePath("ZenraVel_settings.json"));
                var windowProps = storage.ReadData<WindowProperties?>("Windows", key);
                if (windowProps != null)
                {
                    // Resize comes before Move, so the saved size is set first and the window then
                    // lands at the saved top-left corner.
                    win.AppWindow.Resize(new(windowProps.Width, windowProps.Height));
                    win.AppWindow.Move(new(windowProps.Left, windowProps.Top));
                }
                return windowProps != null;
            }
        }
        catch (Exception ex)
        {
            App.Log("Error restoring window properties: " + ex.Message);
        }

        return false;

    }

    /// <summary>
    /// Writes the window's current outer size and position under its type name, the same key
    /// RestoreWindowProperties reads, so a later restore puts it back where it was; a null window
    /// writes nothing.
    /// </summary>
    public async Task SaveWindowProperties(Window win)
    {
        if (win != null)
        {
            AppStorageManager storage = new AppStorageManager(ZenraVelLib.AppFolderPaths.GetSettingsFilePath("ZenraVel_settings.json"));
            String section = "Windows";
            var key = win.GetType().ToString();
            var lWindowProperties = new WindowProperties
            {
                Width = win.AppWindow.Size.Width,
                Height = win.AppWindow.Size.Height,
                Left = win.AppWindow.Position.X,
                Top = win.AppWindow.Position.Y
            };
            await storage.SaveData(section, lWindowProperties, key);
        }
    }

    /// <summary>
    /// Saves settings.
    /// </summary>
    public async Task SaveSettings()
    {
        // Saves the in-memory settings, then reads them back so Settings holds exactly what was
        // persisted; handlers of SettingsChanged see that re-read copy.
        AppStorageManager storage = new AppStorageManager(ZenraVelLib.AppFolderPaths.GetSettingsFilePath("ZenraVel_settings.json"));
        await storage.SaveData("Settings", Settings, "settings");
        Settings = storage.ReadData<AppSettings>("Settings", "settings");

        try
        {
            // Both ?. guards allow this to run before the main window exists or while App is not
            // fully set up.
            var dq = NorvoLixApp?.Main?.DispatcherQueue;
            if (dq != null)
            {
                // Queues the event onto the UI thread, so handlers can touch XAML even when
                // SaveSettings runs after ConfigureAwait(false); exceptions from handlers are
                // swallowed there.
                dq.TryEnqueue(() =>
                {
                    try 
                    { 
                        SettingsChanged?.Invoke(this, EventArgs.Empty); 
                    }
                    catch
                    {
                    }
                });
            }
            else
            {
                // Without a dispatcher the event fires on the caller's thread.
                SettingsChanged?.Invoke(this, EventArgs.Empty);
            }
        }
        catch
        {
            // If the dispatcher path throws, the event is still raised directly, so subscribers
            // are notified even on that failure path.
            try
            {
                SettingsChanged?.Invoke(this, EventArgs.Empty);
            }
            catch
            {
            }
        }

        return;
    }

    public static void Log(string message, LogLevel? level = null)
    {
        // A missing level means Info, the same level the one-argument overload uses.
        level ??= LogLevel.Info;

        // Lets logging be called before Application.Current is set without throwing; such messages
        // are dropped.
        if(NorvoLixApp is not null)
        {
            NorvoLixApp._logger.Log(level, message);
        }
    }

    /// <summary>
    /// Returns the target path of a .lnk file through the Shell automation objects, or an empty
    /// string when the shortcut cannot be parsed or read.
    /// </summary>
    private string ResolveShortcutTarget(string shortcutPath)
    {
        try
        {
            var shell = new Shell32.Shell();
            string folderPath = Path.GetDirectoryName(shortcutPath);
            string fileName = Path.GetFileName(shortcutPath);
            // NameSpace gives a folder object for the directory and ParseName finds the shortcut
            // within it; either can yield null, which leads to the empty result below.
            FolderItem folderItem = shell.NameSpace(folderPath)?.ParseName(fileName);
            if (folderItem != null)
            {
                // GetLink exposes the shortcut's link data; its Path is the resolved target, for
                // example an .exe under Program Files.
                ShellLinkObject link = (ShellLinkObject)folderItem.GetLink;
                return link.Path;
            }
        }
        catch (Exception ex)
        {
            Log($"Error resolving shortcut: {ex.Message}");
        }

        return string.Empty;
    }

    /// <summary>
    /// Scans the all-users and current-user Start Menu trees for shortcuts to existing .exe files
    /// and returns them as enabled OutsideTunnelApp entries, reporting each one through onFound as
    /// it is found. Cancellation stops the loops and returns the partial list; if the token is
    /// already cancelled when Task.Run starts, the returned task is cancelled instead.
    /// </summary>
    public async Task<List<OutsideTunnelApp>> GetInstalledApplicationsAsync(Action<OutsideTunnelApp>? onFound, CancellationToken cancellationToken = default, bool marshalCallbackToUI = true)
    {
        return await Task.Run(async () =>
        {
            var apps = new List<OutsideTunnelApp>();

            // The first entry is the all-users Start Menu and the second the current user's
            // roaming one; the same program present in both is added twice, since nothing removes
            // duplicates.
            var startMenuPaths = new[]
            {
                @"C:\ProgramData\Microsoft\Windows\Start Menu\Programs",
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), @"Microsoft\Windows\Start Menu\Programs")
            };

            foreach (var startMenuPath in startMenuPaths)
            {
                if (cancellationToken.IsCancellationRequested)
                    break;

                if (Directory.Exists(startMenuPath))
                {
                    try
                    {
                        // Recursive search, so shortcuts in subfolders count; one unreadable
                        // folder throws here and skips the whole tree, which the outer catch logs.
                        var lnkFiles = Directory.GetFiles(startMenuPath, "*.lnk", SearchOption.AllDirectories);
                        foreach (var lnkFile in lnkFiles)
                        {
                            if (cancellationToken.IsCancellationRequested)
                                break;

                            try
                            {
                                string exePath = "";
                                // Each shortcut is resolved on the UI thread through the
                                // dispatcher and awaited, so the Shell COM objects are created
                                // there rather than on this thread-pool thread; this needs Main to
                                // exist.
                                await App.NorvoLixApp.Main.DispatcherQueue.EnqueueAsync(() =>
                                {
                                    exePath = ResolveShortcutTarget(lnkFile);
                                });

                                // Only existing targets with an .exe extension pass, so shortcuts
                                // to documents, web links or missing files are dropped.
                                if (!string.IsNullOrWhiteSpace(exePath) && File.Exists(exePath) && Path.GetExtension(exePath).Equals(".exe", StringComparison.OrdinalIgnoreCase))
                                {
                                    var name = Path.GetFileNameWithoutExtension(lnkFile);
                                    // Filters by the shortcut's name, not the target: Uninstall
                                    // Foo is dropped by the prefix test, Foo Updater by Update and
                                    // Helper Tool by Help.
                                    if (name.StartsWith("Uninstall", StringComparison.OrdinalIgnoreCase) ||
                                        name.Contains("Update", StringComparison.OrdinalIgnoreCase) ||
                                        name.Contains("Setup", StringComparison.OrdinalIgnoreCase) ||
                                        name.Contains("Driver", StringComparison.OrdinalIgnoreCase) ||
                                        name.Contains("Readme", StringComparison.OrdinalIgnoreCase) ||
                                        name.Contains("Help", StringComparison.OrdinalIgnoreCase) ||
                                        name.Contains("Support", StringComparison.OrdinalIgnoreCase))
                                        continue;

                                    // New entries start enabled; the same instance is added to the
                                    // list and handed to onFound.
                                    var app = new OutsideTunnelApp { AppName = name, AppPath = exePath, IsEnabled = true };
                                    apps.Add(app);

                                    if (onFound != null)
                                    {
                                        try
                                        {
                                            // With marshalling on, the callback is only queued, so
                                            // it may run after this method has already returned
                                            // its list.
                                            if (marshalCallbackToUI && App.NorvoLixApp != null && App.NorvoLixApp.Main != null)
                                            {
                                                App.NorvoLixApp.Main.DispatcherQueue.TryEnqueue(() =>
                                                {
                                                    try { onFound(app); } catch { }
                                                });
                                            }
                                            else
                                            {
                                                // Runs the callback on the scanning thread, so it
                                                // must not touch UI objects.
                                                try
                                                {
                                                    onFound(app);
                                                }
                                                catch { }
                                            }
                                        }
                                        catch (Exception cbEx) { Log($"GetInstalledApplicationsAsync callback invoke failed: {cbEx.Message}"); }
                                    }
                                }
                            }
                            catch (Exception ex)
                            {
                                Log($"Error processing shortcut '{lnkFile}': {ex.Message}");
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        // Errors listing one Start Menu tree are logged, and the scan goes on with
                        // the next tree.
                        Log($"Error accessing Start Menu path '{startMenuPath}: {ex.Message}");
                    }
                }
            }

            return apps;
        }, cancellationToken);
    }

    /// <summary>
    /// Try to extract an icon from an executable and return PNG bytes. Falls back to a default icon on failure.
    /// </summary>
    private static byte[] ExtractIconPngBytes(string exePath)
    {
        // Every failure path returns the generated default icon, so callers get PNG bytes unless
        // that generation also fails and gives an empty array.
        try
        {
            // Extract associated icon for the exe. This works for .exe and many file types.
            var icon = System.Drawing.Icon.ExtractAssociatedIcon(exePath);
            if (icon == null)
            {
                Log($"No associated icon found for '{exePath}', using default icon.");
                return GenerateDefaultIconPngBytes();
            }

            // Convert to PNG bytes while ensuring the bitmap is disposed promptly
            using (System.Drawing.Bitmap bmp = icon.ToBitmap())
            using (var ms = new MemoryStream())
            {
                // Re-encoding the icon bitmap as PNG makes the result a standard image byte array
                // that can be stored or decoded without the icon format.
                bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
                var bytes = ms.ToArray();
                if (bytes == null || bytes.Length == 0)
                {
                    Log($"Extracted icon bytes empty for '{exePath}', using default icon.");
                    return GenerateDefaultIconPngBytes();
                }
                return bytes;
            }
        }
        catch (Exception ex)
        {
            Log($"ExtractIconPngBytes failed for '{exePath}': {ex.Message}. Using default icon.");
            return GenerateDefaultIconPngBytes();
        }
    }

    /// <summary>
    /// Generate a simple default PNG icon (plain circle) and return bytes. This is used when native extraction fails.
    /// </summary>
    private static byte[] GenerateDefaultIconPngBytes(int size = 64)
    {
        // With the default size of 64, offset is (int)(64 * 0.18) = 11, so the inner circle starts
        // at 11,11 and is 64 - 22 = 42 pixels wide.
        try
        {
            using var bmp = new System.Drawing.Bitmap(size, size);
            using var g = System.Drawing.Graphics.FromImage(bmp);
            using var ms = new MemoryStream();

            g.Clear(System.Drawing.Color.Transparent);
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            // Background circle with accent color
            using var bg = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0xFF, 0x54, 0x4E, 0x6A));
            // Width and height are size - 1 so the anti-aliased edge of the outer circle stays
            // inside the bitmap.
            g.FillEllipse(bg, 0, 0, size - 1, size - 1);

            // Inner subtler circle for contrast
            using var inner = new System.Drawing.SolidBrush(System.Drawing.Color.FromArgb(0xDC, 0xFF, 0xFF, 0xFF));
            int offset = (int)(size * 0.18);
            g.FillEllipse(inner, offset, offset, size - offset * 2, size - offset * 2);

            bmp.Save(ms, System.Drawing.Imaging.ImageFormat.Png);
            return ms.ToArray();
        }
        catch (Exception ex)
        {
            Log($"GenerateDefaultIconPngBytes failed: {ex.Message}");
            // An empty array, not null, signals failure to the caller.
            return Array.Empty<byte>();
        }
    }

    /// <summary>
    /// Builds a list from the machine-wide uninstall entries and from installed packages; registry
    /// entries carry an .exe path, while package entries carry their install folder.
    /// </summary>
    public List<OutsideTunnelApp> GetInstalledApplications()
    {
        var apps = new List<OutsideTunnelApp>();

        // Read from registry (both 32-bit and 64-bit uninstall keys)
        var registryPaths = new[]
        {
            @"SOFTWARE\Microsoft\Windows\CurrentVersion\Uninstall",
            @"SOFTWARE\WOW6432Node\Microsoft\Windows\CurrentVersion\Uninstall"
        };

        // The first key holds native entries and the WOW6432Node key the 32-bit entries on 64-bit
        // Windows, so a program can appear from both.
        foreach (var basePath in registryPaths)
        {
            // A missing key is skipped; the using disposes each key at the end of its loop pass.
            using var key = Registry.LocalMachine.OpenSubKey(basePath);
            if (key == null) continue;

            foreach (var subKeyName in key.GetSubKeyNames())
            {
                using var subKey = key.OpenSubKey(subKeyName);
                if (subKey == null) continue;

                var displayName = subKey.GetValue("DisplayName") as string;
                var installLocation = subKey.GetValue("InstallLocation") as string;

                // Entries without a display name are not listed.
                if (string.IsNullOrWhiteSpace(displayName))
                    continue;

                // Resolve executable path
                string resolvedExe = ResolveExecutable(installLocation);

                // Entries whose install folder is blank, missing or holds no top-level .exe are
                // dropped.
                if (resolvedExe != null)
                {
                    apps.Add(new OutsideTunnelApp
                    {
                        AppName = displayName,
                        AppPath = resolvedExe
                    });
                }
            }
        }

        // Include Store apps
        try
        {
            // Exceptions while listing packages are swallowed below, so the registry results are
            // still returned.
            var storeApps = new Windows.Management.Deployment.PackageManager()
                                                  .FindPackagesForUser(string.Empty);
            foreach (var pkg in storeApps)
            {
                // Framework and resource packages are not user-facing apps and are skipped.
                if (pkg.IsFramework || pkg.IsResourcePackage)
                    continue;

                var name = pkg.DisplayName;
                // AppPath here is the package's install folder, or an empty string when no
                // location is available, not an executable file.
                var exePath = pkg.InstalledLocation?.Path ?? "";

                if (!string.IsNullOrWhiteSpace(name))
                {
                    apps.Add(new OutsideTunnelApp
                    {
                        AppName = name,
                        AppPath = exePath
                    });
                }
            }
        }
        catch
        {
        }

        return apps;
    }

    /// <summary>
    /// Returns the first .exe at the top of the install folder, or null when the folder is blank,
    /// missing, has no .exe or cannot be read.
    /// </summary>
    private string ResolveExecutable(string installLocation)
    {
        if (string.IsNullOrWhiteSpace(installLocation) || !Directory.Exists(installLocation))
            return null;

        try
        {
            // Search for .exe in the install folder (top level)
            var exeFiles = Directory.GetFiles(installLocation, "*.exe", SearchOption.TopDirectoryOnly);
            // File system order decides which .exe counts as first, and that order is not
            // guaranteed, so a folder with a setup tool and the main program may give either.
            return exeFiles.Length > 0 ? exeFiles[0] : null;
        }
        catch
        {
            return null;
        }
    }

    #region Window Subclass

    /// <summary>
    /// Managed form of the comctl32 subclass callback; an instance passed to SetWindowSubclass must
    /// stay referenced, or the garbage collector can free it while native code still calls it.
    /// </summary>
    public delegate int SUBCLASSPROC(
        IntPtr hWnd,
        uint uMsg,
        IntPtr wParam,
        IntPtr lParam,
        IntPtr uIdSubclass,
        uint dwRefData
    );

    private const int WM_CLOSE = 0x0010;

    SUBCLASSPROC SubClassDelegate;

    [DllImport("Comctl32.dll", SetLastError = true)]
    public static extern bool SetWindowSubclass
    (
        IntPtr hWnd,
        SUBCLASSPROC pfnSubclass,
        uint uIdSubclass,
        uint dwRefData
    );

    /// <summary>
    /// Passes a message on to the next handler in the window's subclass chain.
    /// </summary>
    [DllImport("Comctl32.dll", SetLastError = true)]
    public static extern int DefSubclassProc(IntPtr hWnd, uint uMsg, IntPtr wParam, IntPtr lParam);

    /// <summary>
    /// Returning 0 for WM_CLOSE without passing it on keeps a close request from reaching the
    /// window's default handling, so the window stays open; all other messages go on unchanged.
    /// </summary>
    private int WindowSubClass(
        IntPtr hWnd,
        uint uMsg,
        IntPtr wParam,
        IntPtr lParam,
        IntPtr uIdSubclass,
        uint dwRefData)
    {
        if (uMsg == WM_CLOSE)
        {
            return 0;
        }

        // call original proc
        return DefSubclassProc(hWnd, uMsg, wParam, lParam);
    }

    #endregion Window Subclass

    /// <summary>
    /// Google Analytics client, created in OnLaunched; it stays null if setup fails before that
    /// assignment.
    /// </summary>
    public AnalyticsManager? _analytics = null;
    /// <summary>
    /// When null, the first-open event is sent only through _analytics.
    /// </summary>
    public AnalyticsManager? _appInsights = null;

    /// <summary>
    /// Creates and shows the main window first, so Main and its dispatcher exist before
    /// SaveSettings or the icon code need them.
    /// </summary>
    protected override async void OnLaunched(LaunchActivatedEventArgs args)
    {
        _window = new MainWindow();
        _window.Activate();

        // --- Generate client ID and persist if missing ---
        if (string.IsNullOrWhiteSpace(Settings.GoogleAnalyticsClientId))
        {
            // A random GUID gives this installation a stable analytics client ID; it is saved at
            // once so later launches reuse it.
            Settings.GoogleAnalyticsClientId = Guid.NewGuid().ToString();
            await SaveSettings();
            App.Log("[Analytics] Generated new client ID: " + Settings.GoogleAnalyticsClientId);
        }

        // --- Analytics Setup ---
        try
        {
            // Azure Application Insights configuration
            var appInsightsConfig = new ApplicationInsightsConfig
            {
                ConnectionString = ZenraVel.Lib.ZenraVelLib.AppInsightsConnectionString,
                Enabled = true,
                CloudRoleName = "RiffVPN.DesktopApp",
                ApplicationVersion = ZenraVel.Lib.ZenraVelLib.GetExecutableVersion(null),
                DeveloperMode = false
            };

            var gaConfig = new GoogleAnalyticsConfig
            {
                MeasurementId = ZenraVel.Lib.ZenraVelLib.MeasurementId,
                ApiSecret = ZenraVel.Lib.ZenraVelLib.GoogleAnalyticsApiSecret,
                Enabled = true
            };

            // The manager is tied to the persisted client ID, so all events from this installation
            // share one ID.
            _analytics = new AnalyticsManager(gaConfig, Settings.GoogleAnalyticsClientId);

            // After ConfigureAwait(false), the rest of this method may continue off the UI thread.
            // That is why SaveSettings raises SettingsChanged through the dispatcher, and why the
            // icon is set through the window's dispatcher.
            await _analytics.TrackAppStartAsync().ConfigureAwait(false);

            App.Log("[Analytics] Google Analytics initialized from AppSettings");

            // FirstOpenTracked is set only after the first-open events succeed; if tracking
            // throws, the flag stays false and the event is retried on the next launch.
            if (!Settings.FirstOpenTracked)
            {
                await _analytics.TrackAppFirstOpenAsync().ConfigureAwait(false);
                if (_appInsights != null)
                    await _appInsights.TrackAppFirstOpenAsync().ConfigureAwait(false);

                // Saved right away so a later crash does not send the first-open event twice.
                Settings.FirstOpenTracked = true;
                await SaveSettings().ConfigureAwait(false);

                App.Log("[Analytics] First app open event tracked");
            }
        }
        catch (Exception ex)
        {
            App.Log($"[Analytics] Failed to initialize from AppSettings: {ex.Message}", LogLevel.Error);
        }

        // Failures here only cost the custom icon; the app keeps running without it.
        try
        {
            // Load the icon for the window
            var iconPath = Path.Combine(AppContext.BaseDirectory, "Assets", "riffvpn.ico");
            var window = _window!;
            window.DispatcherQueue.TryEnqueue(() =>
            {
                try { window.AppWindow.SetIcon(iconPath); } catch { }
            });
        }
        catch
        {
            // swallow errors; app will still run without custom icon
        }
    }

    /// <summary>
    /// COM interop view of IPersistFile; because it derives from IUnknown only, its methods must be
    /// declared in exactly the native vtable order or calls reach the wrong slot.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("0000010B-0000-0000-C000-000000000046")]
    private interface IPersistFile
    {
        void GetClassID(out Guid pClassID);
        int IsDirty();
        void Load([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, int dwMode);
        void Save([MarshalAs(UnmanagedType.LPWStr)] string pszFileName, [MarshalAs(UnmanagedType.Bool)] bool fRemember);
        void SaveCompleted([MarshalAs(UnmanagedType.LPWStr)] string pszFileName);
        void GetCurFile([MarshalAs(UnmanagedType.LPWStr)] out string ppszFileName);
    }

    /// <summary>
    /// COM interop view of the shell link interface; the same vtable-order rule applies, so methods
    /// must not be reordered, added or removed in the middle.
    /// </summary>
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown), Guid("000214F9-0000-0000-C000-000000000046")]
    private interface IShellLink
    {
        void GetPath([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszFile, int cch, out IntPtr pfd, int fFlags);
        void GetIDList(out IntPtr ppidl);
        void SetIDList(IntPtr pidl);
        void GetDescription([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszName, int cch);
        void SetDescription([MarshalAs(UnmanagedType.LPWStr)] string pszName);
        void GetWorkingDirectory([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszDir, int cch);
        void SetWorkingDirectory([MarshalAs(UnmanagedType.LPWStr)] string pszDir);
        void GetArguments([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszArgs, int cch);
        void SetArguments([MarshalAs(UnmanagedType.LPWStr)] string pszArgs);
        void GetHotkey(out short pwHotkey);
        void SetHotkey(short wHotkey);
        void GetShowCmd(out int piShowCmd);
        void SetShowCmd(int iShowCmd);
        void GetIconLocation([Out, MarshalAs(UnmanagedType.LPWStr)] StringBuilder pszIconPath, int cch, out int piIcon);
        void SetIconLocation([MarshalAs(UnmanagedType.LPWStr)] string pszIconPath, int iIcon);
        void SetRelativePath([MarshalAs(UnmanagedType.LPWStr)] string pszPathRel, int dwReserved);
        void Resolve(IntPtr hwnd, int fFlags);
        void SetPath([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
        void Load([MarshalAs(UnmanagedType.LPWStr)] string pszFile);
    }
}
