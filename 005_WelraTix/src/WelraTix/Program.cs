/*
 * Runs a Windows executable whose command-line arguments pick one of several modes: install,
 * uninstall or stop services; host the VPN service; host the kill-switch service; or, when no mode
 * matches, open the WinForms MainForm. Main points NLog at a per-mode log file and builds the
 * analytics settings, then RunStartupAsync dispatches on the arguments. In WireGuard service mode,
 * the endpoint from the config file is checked and Service.Run is started on a background task. At
 * the same time a monitor loop polls the adapter, detects the connection, records byte counters
 * and starts the redirector, DNS leak protector and kill switch. When Service.Run returns, the
 * shared CancellationTokenSource stops the monitor and the disconnect path sends analytics. A
 * named-pipe server answers commands, and the static flags, Settings and bandwidth fields are
 * shared by the startup path, the monitor task and the pipe handler without any locking.
 */
using ZenraVel.Lib;
using ZenraVel.Lib.Analytics;
using ZenraVel.Shared;
using NLog;
using NLog.Config;
using NLog.Targets;
using System.Diagnostics;
using System.Net.NetworkInformation;
using System.Windows.Forms;

namespace WelraTix
{
    /// <summary>
    /// Every member is static, so the startup thread, the monitor task, the pipe handler and the
    /// service-host task all read and write the same fields, and the order in which flags are set
    /// matters to the other readers.
    /// </summary>
    internal static class Program
    {
        /// <summary>
        /// Null until Main assigns it after loading the NLog configuration; Log and Log1 call
        /// through it, so they rely on that assignment having already happened.
        /// </summary>
        public static Logger logger;
        static List<string> lst = new List<string>();
        /// <summary>
        /// Collects every LogX message; each LogX call rewrites the whole file from this list, so
        /// the cost grows with the number of messages logged.
        /// </summary>
        static List<string> lstHost = new List<string>();

        private static Task _commPipeTask;
        /// <summary>
        /// Replaced on every StartPipeServer call; both the WireGuard startup path and
        /// InitVPNServicesAsync call StartPipeServer.
        /// </summary>
        private static ServiceCommPipe commPipe = null;
        private static readonly string EventLogName = "Application";
        /// <summary>
        /// The source is registered against the Application log by TryCreateEventSource; WriteEvent
        /// writes nothing until that registration exists.
        /// </summary>
        private static readonly string EventSourceName = Consts.ZenraVelServiceName;
        /// <summary>
        /// Set to true only in the /killswitch branch, before RunProcess; it picks the pipe name,
        /// the kill-switch branch of InitVPNServicesAsync and the branch taken in StopServiceHost.
        /// </summary>
        public static bool IsKillswitchService = false;
        /// <summary>
        /// Set from the IKEv2/V2Ray start results, set to true by the monitor when peers first
        /// appear, and cleared only in HandleDisconnected; the Status pipe command reports it and
        /// the monitor uses it to choose its poll interval.
        /// </summary>
        public static bool IsVPNConnected = false;
        /// <summary>
        /// Only ever set to true, by the monitor on its first connected poll; after Service.Run
        /// returns it decides whether the kill-switch service host is started and whether
        /// HandleDisconnected runs.
        /// </summary>
        public static bool HasConnected = false;
        /// <summary>
        /// Holds the WireGuard config path in WireGuard mode and "config.json" in V2Ray/IKEv2 mode;
        /// the monitor derives the adapter name from its file name.
        /// </summary>
        private static string ArgsConfigFile = string.Empty;
        /// <summary>
        /// Null until ReadAppSettings runs; ReadAppSettings replaces it on every call and falls
        /// back to a default AppSettings, so it is non-null after any call.
        /// </summary>
        private static AppSettings Settings = null;
        private static ApplicationInsightsConfig _appInsightsConfig;
        /// <summary>
        /// Built in Main, but the Google Analytics manager that uses it is created only later by
        /// the monitor, once Settings holds a non-empty client ID.
        /// </summary>
        private static GoogleAnalyticsConfig _googleAnalyticsConfig;
        /// <summary>
        /// Created in Main; it stays null if the constructor throws, and every tracking call below
        /// checks for null first.
        /// </summary>
        private static AnalyticsManager _appInsightsManager;
        private static AnalyticsManager _googleAnalyticsManager;
        /// <summary>
        /// StopServiceHost waits up to five seconds on this task after cancelling the token it was
        /// started with.
        /// </summary>
        private static Task _wireGuardMonitorTask;
        /// <summary>
        /// Non-null means a service task was started; StartServiceHost uses that as its "already
        /// running" guard, and the WireGuard path replaces it and cancels it when Service.Run ends.
        /// </summary>
        private static CancellationTokenSource serviceCts;
        /// <summary>
        /// The WireGuard adapter's IPv4 interface index, or -1 while it is unknown; the monitor
        /// resets it at start and sets it on connect.
        /// </summary>
        private static int ifidx;

        // Session bandwidth tracking
        private static ulong _connectionStartBytesReceived;
        /// <summary>
        /// The baselines are taken from the first peer's counters at connect time, so the session
        /// figures below are deltas rather than lifetime totals of the adapter.
        /// </summary>
        private static ulong _connectionStartBytesSent;
        /// <summary>
        /// Recorded in UTC at connect; HandleDisconnected subtracts it from UtcNow to get the
        /// session duration.
        /// </summary>
        private static DateTime _connectionStartTime;
        private static ulong _finalBytesReceived;
        private static ulong _finalBytesSent;
        /// <summary>
        /// True only after the monitor has computed at least one delta for the current session;
        /// HandleDisconnected sends the byte total only when it is set, and resets it afterwards.
        /// </summary>
        private static bool _bandwidthCaptured;
        /// <summary>
        /// Turns any exception from the registry lookup into false, so WriteEvent logs through NLog
        /// and skips the write instead of failing.
        /// </summary>
        private static bool EventSourceExists()
        {
            try
            {
                return EventLog.SourceExists(EventSourceName);
            }
            catch
            {
                // Some Windows versions throw when querying the registry.
                return false;
            }
        }
        /// <summary>
        /// Registers the source against the Application log if it is missing; creating a source
        /// needs administrative rights, and a failure is only logged, so callers continue either
        /// way.
        /// </summary>
        internal static void TryCreateEventSource()
        {
            try
            {
                if (!EventLog.SourceExists(EventSourceName))
                {
                    EventLog.CreateEventSource(new EventSourceCreationData(EventSourceName, EventLogName));
                }
            }
            catch (Exception ex)
            {
                Log1("TryCreateEventSource failed: " + ex.Message);
            }
        }

        /// <summary>
        /// Checks the source before each write, so a missing registration sends the message to the
        /// NLog file instead; any exception from the event log is caught and logged together with
        /// the original message.
        /// </summary>
        public static void WriteEvent(string message, EventLogEntryType type = EventLogEntryType.Information, int eventId = 1000, short category = 0)
        {
            try
            {
                if (!EventSourceExists())
                {
                    Log1("Event source '" + EventSourceName + "' not found; skipping EventLog write. Message: " + message);
                    return;
                }
                // Opens a new EventLog handle for each entry and disposes it straight away, so no
                // handle is kept between calls.
                using (var eventLog = new EventLog(EventLogName) { Source = EventSourceName })
                {
                    eventLog.WriteEntry(message, type, eventId, category);
                }
            }
            catch (Exception ex)
            {
                Log1("WriteEvent failed: " + ex.Message + ". Original: " + message);
            }
        }

        /// <summary>
        /// Writes the full exception text, including the stack trace, as an Error entry with id
        /// 1001; for example, context "Startup" produces "Startup: System.IO.IOException: ...".
        /// </summary>
        public static void WriteEvent(Exception ex, string context = null, int eventId = 1001, short category = 0)
        {
            WriteEvent(context == null ? ex.ToString() : $"{context}: {ex}", EventLogEntryType.Error, eventId, category);
        }

        /// <summary>
        /// The target folder has to exist already; File.WriteAllText throws otherwise, and nothing
        /// here catches the exception.
        /// </summary>
        public static void LogX(string message)
        {
            lstHost.Add(message);
            File.WriteAllText(@"c:\temp\zenravel.log", string.Join(Environment.NewLine, lstHost));
        }

        /// <summary>
        /// Every message is written at Info level, whatever its text says about severity.
        /// </summary>
        public static void Log(string message, bool sendViaPipe = true)
        {
            logger.Info(message);
        }
        /// <summary>
        /// Forwards to Log with its default arguments; most of this class logs through this
        /// wrapper.
        /// </summary>
        public static void Log1(string message)
        {
            Log(message);
        }

        /// <summary>
        /// WinForms needs a single-threaded apartment, and MainForm runs on this thread when no
        /// subcommand matches.
        /// </summary>
        [STAThread]
        static void Main(string[] args)
        {
            try
            {
                // The empty catch lets Main continue to the logging setup even if this first event
                // write throws.
                WriteEvent("ZenraVel MAIN", EventLogEntryType.Information, 1000, 0);
            }
            catch { }
            // The log configuration is chosen before anything else logs: for example, "/killswitch
            // x" writes zenravel_killswitch.log in ServiceLogsFolder, and every other argument
            // shape, including none, writes zenravel_servicehost.log.
            if (args.Length == 2 && args[0] == "/killswitch")
            {
                LogManager.Configuration = new XmlLoggingConfiguration(ZenraVelLib.AppFolderPaths.ApplicationDirectory + "norvolix_killswitch_log.config");
                // The XML has to define a FileTarget named "fileTarget"; overriding its FileName
                // and ArchiveFileName puts the logs in ServiceLogsFolder whatever path the XML
                // holds, and {#} is NLog's archive-number placeholder.
                LogManager.Configuration.FindTargetByName<FileTarget>("fileTarget").FileName = ZenraVelLib.AppFolderPaths.ServiceLogsFolder + @"\zenravel_killswitch.log";
                LogManager.Configuration.FindTargetByName<FileTarget>("fileTarget").ArchiveFileName = ZenraVelLib.AppFolderPaths.ServiceLogsFolder + @"\zenravel_killswitch.{#}.log";
            }
            else
            {
                LogManager.Configuration = new XmlLoggingConfiguration(ZenraVelLib.AppFolderPaths.ApplicationDirectory + "norvolix_servicehost_log.config");
                LogManager.Configuration.FindTargetByName<FileTarget>("fileTarget").FileName = ZenraVelLib.AppFolderPaths.ServiceLogsFolder + @"\zenravel_servicehost.log";
                LogManager.Configuration.FindTargetByName<FileTarget>("fileTarget").ArchiveFileName = ZenraVelLib.AppFolderPaths.ServiceLogsFolder + @"\zenravel_servicehost.{#}.log";
            }

            // Only configuration objects are built here; the Application Insights manager is
            // created a few lines below, and the Google Analytics manager is created later by the
            // monitor.
            _appInsightsConfig = new ApplicationInsightsConfig
            {
                ConnectionString = ZenraVelLib.AppInsightsConnectionString,
                Enabled = true,
                CloudRoleName = "RiffVPN.DesktopApp",
                ApplicationVersion = ZenraVelLib.GetExecutableVersion(),
                DeveloperMode = false // Set to true for development
            };

            _googleAnalyticsConfig = new GoogleAnalyticsConfig
            {
                MeasurementId = ZenraVelLib.MeasurementId,
                ApiSecret = ZenraVelLib.GoogleAnalyticsApiSecret,
                Enabled = true
            };

            // Taken after LogManager.Configuration has been set so that it writes to the targets
            // chosen above; the same instance is handed to KillSwitchManager.
            logger = NLog.LogManager.GetCurrentClassLogger();
            KillSwitchManager.logger = logger;

            try
            {
                // If this throws, _appInsightsManager stays null and connect/disconnect tracking
                // skips Application Insights.
                _appInsightsManager = new AnalyticsManager(_appInsightsConfig);
                Log1("Application Insights manager initialized.");
            }
            catch (Exception ex)
            {
                Log1("Failed to initialize App Insights manager: " + ex.Message);
            }
            try
            {
                // Handle lifecycle when started under SCM
                var handled = RunStartupAsync(args).GetAwaiter().GetResult();
                // False means no subcommand matched or startup threw; for example, no arguments
                // leads to MainForm, while "/install" returns true and the process ends.
                if (!handled)
                {
                    // Applies the project's WinForms startup settings, which must happen before
                    // Application.Run creates the first form.
                    ApplicationConfiguration.Initialize();
                    Application.Run(new MainForm());
                }
            }
            catch (Exception ex)
            {
                Log("Error: " + ex.Message);
            }
        }

        /// <summary>
        /// The kill-switch process and the main service process use different pipe names, so both
        /// can listen at once; the handler is attached before InitCommService so no message arrives
        /// without one.
        /// </summary>
        private static void StartPipeServer()
        {
            try
            {
                commPipe = new ServiceCommPipe();
                // The null-forgiving operator only silences the nullability warning on the
                // method-group conversion.
                commPipe.MessageReceived += CommPipe_MessageReceived!;
                string pipeName = IsKillswitchService ? "ZenraVelPipe_Killswitch" : "ZenraVelPipe";
                _commPipeTask = commPipe.InitCommService(pipeName);
                Log1($"Command pipe server started on {pipeName}");
            }
            catch (Exception ex)
            {
                Log("Failed to start command pipe server: " + ex.Message);
            }
        }

        /// <summary>
        /// Called from StartServiceHost. In kill-switch mode it only starts the kill switch; in
        /// main-service mode it handles IKEv2 and V2Ray, because WireGuard sessions are run inline
        /// by RunStartupAsync and fall through here doing nothing.
        /// </summary>
        private static async Task InitVPNServicesAsync()
        {
            StartPipeServer();
            try
            {
                if (IsKillswitchService)
                {
                    // Settings are re-read here because this process learned its mode from the
                    // command line and may not have loaded them yet.
                    ReadAppSettings();

                    string applist = GetAppList();

                    // killswitchFlag simply mirrors Settings.KillSwitchEnabled and is also passed
                    // on as StartKillSwitch's second argument.
                    bool killswitchFlag = false;
                    if (Settings.KillSwitchEnabled)
                    {
                        killswitchFlag = true;
                    }

                    if (killswitchFlag)
                    {
                        // Interface index 0 is passed here, whereas the StartKillSwitch pipe
                        // command passes a caller-supplied index.
                        if (await Service.StartKillSwitch(applist, killswitchFlag, 0))
                        {
                            Program.Log1("Killswitch's netfilter has been started.");
                        }
                        else
                        {
                            Program.Log1("Killswitch's netfilter has no been started.");
                        }
                    }
                    else
                    {
                        Program.Log1("Killswitch is not activated per settings.");
                    }
                    // Returns so that the kill-switch host never reaches the protocol branches
                    // below.
                    return;
                }

                if (Settings.SelectedProtocol != ProtocolType.WireGuard)
                {
                    if (Settings.SelectedProtocol == ProtocolType.IKEv2)
                    {
                        IsVPNConnected = Service.StartIKEv2Connection();
                        // GetAppList re-reads the settings, so the redirector gets the bypass list
                        // current at this moment.
                        await Service.StartRedirector(GetAppList());

                        // This declares a local that hides the static ifidx field, so the field
                        // keeps its earlier value.
                        int ifidx = GetInterfaceIdx("ZenraVel_WG");
                        if (ifidx != -1)
                            Service.StartDNSLeakProtector(ifidx);

                        Program.Log1("VPN service IKEv2 running");
                    }
                    else if (Settings.SelectedProtocol == ProtocolType.V2Ray)
                    {
                        IsVPNConnected = Service.StartV2RayProcess(ArgsConfigFile);
                        Program.Log1("VPN service running");
                    }
                    else
                        Program.Log1("No VPN protocol specified. Exiting.");
                }
            }
            catch (Exception ex)
            {
                Program.Log("Error initializing VPN services: " + ex.Message);
            }
        }

        /// <summary>
        /// Builds a comma-separated process list: this program's file name, then the file names of
        /// the enabled bypass apps, then Consts.KillSwitchWhiteList. For example, enabled apps
        /// C:\a\x.exe and D:\y.exe give "&lt;own&gt;,x.exe,y.exe,&lt;whitelist&gt;". Settings are
        /// re-read on every call.
        /// </summary>
        private static string GetAppList()
        {
            Program.ReadAppSettings();
            // The ?? "" turns a null file name into an empty string, so the concatenation below
            // never sees null.
            string current = Path.GetFileName(Consts.WelraTixFileName) ?? "";

            try
            {
                // A null BypassApps gives an empty list; only entries with IsEnabled set are kept,
                // and each path is cut down to its file name, so two apps with the same file name
                // in different folders produce the same entry.
                List<string> bypassApps = Settings.BypassApps?.Where(x => x.IsEnabled).Select(app => Path.GetFileName(app.AppPath)).ToList() ?? new List<string>();

                if (bypassApps.Any())
                {
                    current = current + "," + String.Join(",", bypassApps);
                }

                // The whitelist is appended even when there are no bypass apps, so the result
                // always contains at least the own name and the whitelist.
                current = current + "," + Consts.KillSwitchWhiteList;

                return current;
            }
            catch (Exception ex)
            {
                // On failure the empty string is returned, which also drops the program's own name
                // and the whitelist.
                Program.Log1("Error loading setting: " + ex.Message);

                return "";
            }
        }

        /// <summary>
        /// Splits the message into command and arguments with PipeProtocol and returns a single
        /// response string. Known commands get a CreateResponse-wrapped reply; an unknown command
        /// gets the bare string "Error Unknown command", not wrapped by CreateResponse.
        /// </summary>
        private static async Task<string> CommPipe_MessageReceived(ServiceCommPipe sender, string message)
        {
            Program.Log1($"[PIPE_SERVICE] ********************* Received {message}");
            string command;
            string args;

            PipeProtocol.ParseMessage(message, out command, out args);

            string response = string.Empty;

            if (command == "Uninstall")
            {
                // The pipe argument is used as the service name to remove, with killswitch set to
                // false.
                bool removeSvc = await Service.RemoveAsync(args, killswitch: false);
                response = removeSvc ? PipeProtocol.CreateResponse("OK") : PipeProtocol.CreateResponse("Failed to remove service or service not found");
            }
            else if (command == "Hello")
            {
                response = PipeProtocol.CreateResponse("OK");
            }
            else if (command == "Status")
            {
                // Reports the flag as it stands, so right after Service.Run ends it still says
                // connected until HandleDisconnected clears it.
                response = IsVPNConnected ? PipeProtocol.CreateResponse("connected") : PipeProtocol.CreateResponse("disconnected");
            }
            else if (command == "StartKillSwitch")
            {

                string applist = GetAppList();
                // Int32.Parse throws FormatException on a non-numeric argument, and nothing in
                // this method catches it.
                int ifindex = Int32.Parse(args);
                var start = await Service.StartKillSwitch(applist, true, ifindex);
                response = start ? PipeProtocol.CreateResponse("OK") : PipeProtocol.CreateResponse("Failed to start killswitch.");
            }
            else
            {
                if (command != "StartProxyAPI" && command != "StopProxyAPI")
                {
                    response = "Error Unknown command";
                }
                else
                {
                    // Only StartProxyAPI and StopProxyAPI get here; StartProxyAPI returns as soon
                    // as its work is queued, so "OK" is sent before the SDK has actually started.
                    await (command == "StartProxyAPI" ? StartProxyAPI() : StopProxyAPI());
                }

                // Only the two proxy commands leave response empty at this point; the
                // unknown-command text already set above is kept.
                if (String.IsNullOrEmpty(response))
                {
                    response = PipeProtocol.CreateResponse("OK");
                }
            }

            Program.Log1($"[PIPE_SERVICE] Response {response}");
            return response;
        }

        /// <summary>
        /// A non-null serviceCts turns a second call into a no-op. The token given to Task.Run only
        /// stops the work if it is cancelled before the task starts; once InitVPNServicesAsync is
        /// running, cancelling the token does not stop it.
        /// </summary>
        public static void StartServiceHost(string[] serviceArgs)
        {
            if (serviceCts != null) return; // already running
            serviceCts = new CancellationTokenSource();
            Task.Run(async () =>
            {
                try
                {
                    Log1("Service host work starting...");
                    await InitVPNServicesAsync();
                }
                catch (Exception ex)
                {
                    Log("Service host work failed: " + ex.Message);
                }
            }, serviceCts.Token);
        }

        /// <summary>
        /// Stops the components for the current mode, cancels the shared token so the monitor
        /// leaves its delay, and then waits briefly for the monitor; exceptions from either step
        /// are logged and never reach the caller.
        /// </summary>
        public static async Task StopServiceHost()
        {
            try
            {
                if (IsKillswitchService)
                {
                    KillSwitchManager.Stop();
                }
                else
                {
                    await Service.StopV2RayProcess();
                    // Stop redirector processes that may keep binaries locked
                    Service.StopRedirector();
                    Service.StopDNSLeakProtector();
                }
                // Cancelling this token ends the monitor loop, because the monitor's Task.Delay
                // calls observe it.
                serviceCts?.Cancel();
            }
            catch (Exception ex)
            {
                Log("StopServiceHost cancellation error: " + ex.Message);
            }

            // try to wait briefly for monitor to react
            try
            {
                if (_wireGuardMonitorTask != null)
                {
                    // WhenAny completes with whichever task finishes first, so this waits at most
                    // 5000 ms and then returns whether or not the monitor has exited.
                    var finished = await Task.WhenAny(_wireGuardMonitorTask, Task.Delay(5000));
                    if (finished != _wireGuardMonitorTask)
                    {
                        Log1("WireGuard monitor did not exit within timeout.");
                    }
                }
            }
            catch (Exception ex)
            {
                Log1("Error waiting for WireGuard monitor: " + ex.Message);
            }
        }

        /// <summary>
        /// ServiceBase.Run hands this process to the Service Control Manager and blocks until the
        /// hosted service stops, so it only does useful work when the process was started by the
        /// SCM.
        /// </summary>
        private static void RunProcess()
        {
            Log("Starting Windows Service host...");

            System.ServiceProcess.ServiceBase[] ServicesToRun;
            ServicesToRun = new System.ServiceProcess.ServiceBase[] { new ZenraVelWindowsService() };

            System.ServiceProcess.ServiceBase.Run(ServicesToRun);
        }

        /// <summary>
        /// Loads the "Settings"/"settings" entry from the JSON settings file; a null result or any
        /// exception gives default settings, so values changed by the app between calls are picked
        /// up on the next call.
        /// </summary>
        private static void ReadAppSettings()
        {
            try
            {
                string settingsPath = ZenraVelLib.AppFolderPaths.GetSettingsFilePath("ZenraVel_settings.json");
                Log1("Read Settings: " + settingsPath);

                Settings = new ZenraVel.Lib.Persistence.AppStorageManager(settingsPath).ReadData<AppSettings>("Settings", "settings");


                if (Settings == null)
                {
                    Log1("Read Settings failed, using defaults. " + settingsPath);

                    Settings = new AppSettings();
                }
            }
            catch (Exception ex)
            {
                Log1("Error loading setting: " + ex.Message);
                Settings = new AppSettings();
            }
        }

        /// <summary>
        /// Process.GetProcessesByName expects a name without extension, hence
        /// GetFileNameWithoutExtension; each match is killed and awaited one by one, and a failure
        /// on one process is logged without stopping the others.
        /// </summary>
        private static async Task TerminateKillswitchProcess()
        {
            try
            {
                var processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Consts.NorvoLixNetFilterFileName));
                foreach (var proc in processes)
                {
                    try
                    {
                        proc.Kill();
                        await proc.WaitForExitAsync();
                        Program.Log1("Terminated existing killswitch process.");
                    }
                    catch (Exception ex)
                    {
                        Program.Log1("Failed to terminate killswitch process: " + ex.Message);
                    }
                }
            }
            catch (Exception ex)
            {
                Program.Log1("Error checking killswitch process: " + ex.Message);
            }
        }

        /// <summary>
        /// Runs synchronously on the caller's thread, and the returned task is already complete;
        /// errors from NativeMethods.Stop are only logged.
        /// </summary>
        private static async Task StopProxyAPI()
        {
            try
            {
                NativeMethods.Stop();
            }
            catch (Exception ex)
            {
                Program.Log1("Service.StopSDK error: " + ex.Message);
            }
        }
        /// <summary>
        /// Queues the SDK start on the thread pool and returns at once; it passes an empty string
        /// to NativeMethods.Start, unlike the service startup path.
        /// </summary>
        private static async Task StartProxyAPI()
        {
            _ = Task.Run(() =>
            {
                // Start SDK
                try
                {
                    NativeMethods.Start("");
                    var id = NativeMethods.GetIdString();
                    Program.Log1("SDK ID: " + id);
                }
                catch (Exception ex)
                {
                    Program.Log1("service.startsdk error: " + ex.Message);
                }
            });
        }


        // Returns true when it handled a subcommand
        private static async Task<bool> RunStartupAsync(string[] args)
        {
            // Dispatches on the exact argument count and first argument. "/uninstall" removes both
            // services and returns true whatever RemoveAsync reports.
            if(args.Length == 1 && args[0] == "/uninstall")
            {
                await Service.RemoveAsync(Consts.ZenraVelServiceName, true);
                await Service.RemoveAsync(Consts.KillSwitchServiceName, true);
                return true;
            }

            // An exception in any branch below returns false, and Main then treats the arguments
            // as unhandled and opens MainForm.
            try
            {
                // Stays true for every recognized argument shape; only the final else sets it to
                // false.
                bool res = true;
                // "/service" needs exactly two arguments; the second one is not read.
                if (args.Length == 2 && args[0] == "/service")
                {
                    Log("------------ SERVICE STARTING---------------");
                    ReadAppSettings();
                    Log("Selected protocol: " + Settings.SelectedProtocol.ToString());
                    // A WireGuard session runs inline on this thread until the tunnel ends, while
                    // V2Ray and IKEv2 go through the SCM via RunProcess; any other protocol does
                    // nothing and still returns true.
                    if (Settings.SelectedProtocol == ProtocolType.WireGuard)
                    {
                        // cancel previous service task if any
                        serviceCts?.Cancel();
                        serviceCts?.Dispose();
                        serviceCts = new CancellationTokenSource();
                        var token = serviceCts.Token;

                        // Any running kill-switch filter process is ended before the tunnel
                        // starts.
                        await TerminateKillswitchProcess();

                        // Fire-and-forget: the SDK starts on the thread pool while the tunnel
                        // setup goes on, and a failure there only writes a log line.
                        _ = Task.Run(() =>
                        {
                            if (Settings.CommunitySharing)
                            {
                                // Start SDK
                                try
                                {
                                    NativeMethods.Start("RiffWindows");
                                    var id = NativeMethods.GetIdString();
                                    Program.Log1("SDK ID: " + id);
                                }
                                catch (Exception ex)
                                {
                                    Program.Log1("service.startsdk error: " + ex.Message);
                                }
                            }
                            else
                            {
                                Program.Log1("Proxy service not started");
                            }
                        });

                        ArgsConfigFile = ZenraVelLib.AppFolderPaths.GetWireGuardConfigFilePath("ZenraVel_WG.conf");

                        // If the config is missing, the bundled copy from the application folder
                        // is copied into place; if that copy is missing too, File.Copy throws, the
                        // outer catch returns false and no tunnel starts.
                        if (!File.Exists(ArgsConfigFile))
                        {
                            Log1("WireGuard config file not found: " + ArgsConfigFile);
                            File.Copy(ZenraVelLib.AppFolderPaths.ApplicationDirectory + "ZenraVel_WG.conf", ArgsConfigFile);
                        }

                        Program.Log1("VPN service WireGuard starting with " + ArgsConfigFile);

                        // The pipe server starts only after the config file is in place, so
                        // commands can arrive while the endpoint is being checked.
                        StartPipeServer();
                        Log1("Checking Wireguard configuration.");
                        // Ensure endpoint reachable
                        if (TryGetWireGuardEndpoint(ArgsConfigFile, out var host, out var port))
                        {
                            if (IsEndpointReachable(host, port, 2000))
                            {
                                Program.Log1($"WireGuard endpoint reachable: {host}:{port}");
                                // The finally block cancels the shared source whether Service.Run
                                // returns or throws, and that cancellation ends the monitor loop.
                                var wgTask = Task.Run(() =>
                                {
                                    try
                                    {
                                        Program.Log1($"Start running WireGuard endpoint reachable: {host}:{port}");
                                        Service.Run(ArgsConfigFile);
                                    }
                                    finally
                                    {
                                        try
                                        {
                                            serviceCts.Cancel();
                                        }
                                        catch (Exception ex)
                                        {
                                            Program.Log1(" WireGuard error: " + ex.Message);
                                        }
                                    }
                                }, token);

                                // The monitor uses the same token, so its lifetime is tied to the
                                // Service.Run task above.
                                _wireGuardMonitorTask = StartWireGuardServiceMonitor(token);

                                // Blocks here until Service.Run returns; if it threw, Wait
                                // rethrows the error wrapped in an AggregateException, the outer
                                // catch returns false and the cleanup below is skipped.
                                wgTask.Wait();
                            }
                            else
                            {
                                Program.Log1($"Warning: WireGuard endpoint may not be reachable: {host}:{port}");
                            }
                        }
                        else
                        {
                            Program.Log1("WireGuard endpoint not found in configuration.");
                        }

                        // Cleanup runs after the tunnel task ends, and also when the endpoint
                        // check failed.
                        await Service.StopRedirector();
                        await Service.StopDNSLeakProtector();

                        // Only a session the monitor saw connected starts the kill-switch service
                        // host and then records the disconnect.
                        if (HasConnected)
                        {
                            Program.Log1("Starting KillSwitch service host...");
                            await KillSwitchManager.StartKillSwitchServiceHost();
                            await HandleDisconnected();
                        }
                        // Stop SDK
                        try
                        {
                            // Stop is called even when CommunitySharing was off and the SDK was
                            // never started; errors are only logged.
                            NativeMethods.Stop();
                        }
                        catch (Exception ex)
                        {
                            Program.Log1("Service.StopSDK error: " + ex.Message);
                        }
                    }
                    else if (Settings.SelectedProtocol == ProtocolType.V2Ray || Settings.SelectedProtocol == ProtocolType.IKEv2)
                    {
                        // A relative path, so it resolves against the process's current directory
                        // wherever it is later used.
                        ArgsConfigFile = "config.json";
                        RunProcess();
                    }

                }
                else if (args.Length == 1 && args[0] == "/install-killswitch")
                {
                    // The process exit code becomes 1 when adding the kill-switch service fails;
                    // the method still returns true.
                    if (!Service.AddKillSwitch(Consts.KillSwitchServiceName)) Environment.ExitCode = 1;
                }
                else if (args.Length == 2 && args[0] == "/killswitch")
                {
                    Program.Log1("---------------------------------------------");
                    Program.Log1("--- Starting Killswitch host service --------");

                    // Set before RunProcess so that, once the SCM starts the service,
                    // StartPipeServer and InitVPNServicesAsync take the kill-switch branches.
                    IsKillswitchService = true;
                    RunProcess();

                }
                else if (args.Length == 1 && args[0] == "/install")
                {
                    try
                    {
                        Program.Log1("Installing ZenraVel service");
                        // The service is installed with WireGuard as the protocol argument; both a
                        // false result and an exception set exit code 1.
                        if (!await Service.Add(ProtocolType.WireGuard, Consts.ZenraVelServiceName, Consts.ZenraVelServiceDescription)) Environment.ExitCode = 1;
                    }
                    catch (Exception ex)
                    {
                        Environment.ExitCode = 1;
                        Program.Log1("Error installing ZenraVel service: " + ex.Message);
                    }
                }
                else if (args.Length == 1 && args[0] == "/stop")
                {
                    Program.Log1("Stopping WireGuard service...");
                    await Service.StopAsync(Consts.ZenraVelServiceName);
                    Program.Log1("Stopping WireGuard service...DONE");
                }
                else
                {
                    res = false;
                }
                return res;
            }
            catch (Exception ex)
            {
                Program.Log("Error in startup: " + ex.Message);
                return false;
            }
        }

        /// <summary>
        /// Sends disconnect analytics for a session the monitor saw. For example, a start at
        /// 10:00:00 and a call at 10:05:30 give a duration of 330 s. Both flags are cleared at the
        /// end, but HasConnected stays true.
        /// </summary>
        private static async Task HandleDisconnected()
        {
            if (!HasConnected)
            {
                Program.Log1("No active connection to disconnect.");
                return;
            }

            Program.Log1("Handling VPN disconnection...");

            try
            {
                // Capture session bandwidth (calculates from the connection start bytes captured earlier)
                if (_bandwidthCaptured)
                {
                    // The cast cuts off the fraction, so 330.9 seconds is reported as 330.
                    long? sessionDurationSeconds = (long)(DateTime.UtcNow - _connectionStartTime).TotalSeconds;

                    // Use the bytes that were captured during connection monitoring
                    Program.Log1($"Session stats: Duration={sessionDurationSeconds}s, RX={_finalBytesReceived} bytes ({_finalBytesReceived / (1024.0 * 1024.0):F2} MB), TX={_finalBytesSent} bytes ({_finalBytesSent / (1024.0 * 1024.0):F2} MB)");

                    if (_appInsightsManager != null)
                    {
                        // Received and sent deltas are added together; for example, 5,242,880
                        // received and 1,048,576 sent give 6,291,456.
                        ulong totalBytes = _finalBytesReceived + _finalBytesSent;

                        // Track disconnect event with bytes
                        await _appInsightsManager.TrackVPNDisconnectAsync(
                            "WireGuard",
                            sessionDurationSeconds,
                            "user_initiated",
                            totalBytes
                        );
                        Program.Log1("App Insights Disconnect tracked successfully.");
                    }
                    else
                    {
                        Program.Log1("App Insights manager not available.");
                    }
                }
                else
                {
                    Program.Log1("Warning: Bandwidth was not captured before disconnect. Skipping bandwidth tracking.");

                    // Track disconnect without bandwidth if capture failed
                    if (_appInsightsManager != null)
                    {
                        await _appInsightsManager.TrackVPNDisconnectAsync(
                            "WireGuard",
                            null,
                            "user_initiated"
                        );
                    }
                }
            }
            catch (Exception ex)
            {
                Program.Log1("Failed to track disconnect analytics: " + ex.Message);
            }

            // Track GA analytic
            try
            {
                if (_googleAnalyticsManager != null)
                {
                    // Google Analytics always gets null for duration and reason and 0 bytes,
                    // whatever was captured for Application Insights.
                    await _googleAnalyticsManager.TrackVPNDisconnectAsync(
                        "WireGuard",
                        null,
                        null,
                        0
                    ).ConfigureAwait(false);
                    Program.Log1("Google Analytics disconnect tracked successfully.");
                }
                else
                {
                    Program.Log1("Google Analytics manager not available.");
                }
            }
            catch (Exception ex)
            {
                Program.Log1("Failed to track GA disconnect: " + ex.Message);
            }

            // Resets the connection state for a later session; HasConnected is left untouched.
            IsVPNConnected = false;
            _bandwidthCaptured = false;
        }

        // Parse the first Endpoint line and split host & port.
        // Supports Windows line endings (\r\n) and IPv6 entries in brackets [..]:port.
        private static bool TryGetWireGuardEndpoint(string configPath, out string host, out int port)
        {
            // host and port are set before anything else so that every false return leaves them
            // empty and zero.
            host = string.Empty;
            port = 0;
            try
            {

                var lines = File.ReadAllLines(configPath);

                foreach (var rawLine in lines)
                {
                    var line = rawLine.Trim();
                    // Only the first line that starts with "Endpoint", compared
                    // case-insensitively, is examined; any later Endpoint lines are ignored.
                    if (line.StartsWith("Endpoint", StringComparison.OrdinalIgnoreCase))
                    {
                        var parts = line.Split(new[] { '=' }, 2);
                        // A line without "=" ends the search and the method returns false.
                        if (parts.Length != 2) break;
                        var endpointValue = parts[1].Trim();

                        // Try parsing URI form first (handles IPv6 in brackets).
                        try
                        {
                            var uri = new Uri("udp://" + endpointValue); // add scheme for parsing
                            host = uri.Host;
                            port = uri.Port;
                            return !string.IsNullOrWhiteSpace(host) && port > 0;
                        }
                        catch
                        {
                            // Fallback manual parse
                            var idx = endpointValue.LastIndexOf(':');
                            if (idx > 0)
                            {
                                var p = endpointValue[(idx + 1)..];
                                if (int.TryParse(p, out port))
                                {
                                    host = endpointValue[..idx].Trim(' ', '[', ']');
                                    return !string.IsNullOrWhiteSpace(host) && port > 0;
                                }
                            }
                        }
                        // Reached when neither parse gave a host and port; false is returned
                        // without looking for another Endpoint line.
                        break; // Stop after first Endpoint
                    }
                }
            }
            catch (Exception ex)
            {
                // A missing or unreadable config file ends up here and returns false.
                Program.Log1("Failed to parse WireGuard endpoint: " + ex.Message);
            }
            return false;
        }

        // Attempts a UDP connect (WireGuard is UDP based) to test reachability.
        private static bool IsEndpointReachable(string host, int port, int timeoutMs = 2000)
        {
            try
            {
                // An IP literal comes back as-is from GetHostAddresses without a lookup, so the
                // check then depends only on the rest of the method.
                var addresses = System.Net.Dns.GetHostAddresses(host);
                if (addresses == null || addresses.Length == 0)
                {
                    Program.Log1($"Endpoint DNS resolve failed for {host}");
                    return false;
                }

                // Quick ping test (not definitive for UDP but gives network-level reply)
                try
                {
                    using var ping = new System.Net.NetworkInformation.Ping();
                    // Only the first resolved address is pinged, and the reply status is logged
                    // but never changes the return value.
                    var reply = ping.Send(addresses[0], timeoutMs);
                    Program.Log1($"Ping {addresses[0]}: {reply.Status}");
                }
                catch (Exception ex)
                {
                    Program.Log1("Ping error: " + ex.Message);
                }

                var addr = addresses[0];
                var endpoint = new System.Net.IPEndPoint(addr, port);
                using var socket = new System.Net.Sockets.Socket(addr.AddressFamily, System.Net.Sockets.SocketType.Dgram, System.Net.Sockets.ProtocolType.Udp);
                // SendTimeout reuses the same timeout as the ping, 2000 ms by default.
                socket.SendTimeout = timeoutMs;
                try
                {
                    socket.Connect(endpoint); // No actual handshake, only prepares the socket
                                              // Send 1 byte; if no ICMP unreachable, assume port reachable
                    socket.Send(new byte[] { 0 });
                    Program.Log1($"UDP packet sent to {host}:{port} ({addr})");
                }
                catch (System.Net.Sockets.SocketException uex)
                {
                    Program.Log1($"UDP send failed: {uex.SocketErrorCode} - {uex.Message}");

                }

                return true; // Assume reachable w/o definitive response (UDP stateless)
            }
            catch (Exception ex)
            {
                Program.Log1($"Endpoint check failed for {host}:{port} - {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Returns the IPv4 index of the first interface whose name contains ifName, using a
        /// case-sensitive match, or -1 if none does; "ZenraVel_WG" would also match an adapter
        /// named "ZenraVel_WG 2".
        /// </summary>
        private static int GetInterfaceIdx(string ifName)
        {
            foreach (var intf in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (intf.Name.Contains(ifName))
                {
                    return intf.GetIPProperties().GetIPv4Properties().Index;
                }
            }
            return -1;
        }

        /// <summary>
        /// Finds processes by the same executable name as TerminateKillswitchProcess, kills each
        /// one together with its child processes and waits up to 3000 ms for each; a failure on one
        /// process does not stop the loop, and every handle is disposed.
        /// </summary>
        public static void StopAllRedirProcesses()
        {
            try
            {
                var processes = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(Consts.NorvoLixNetFilterFileName));
                foreach (var p in processes)
                {
                    try
                    {
                        if (!p.HasExited)
                        {
                            // Reading MainModule can throw for processes this one cannot inspect;
                            // the per-process catch logs the error and moves on.
                            Program.Log1($"Stopping process {p.Id} - {p.MainModule.FileName}");
                            p.Kill(true);
                            p.WaitForExit(3000);
                        }
                    }
                    catch (Exception ex)
                    {
                        Program.Log1($"Error stopping process {p.Id}: {ex.Message}");
                    }
                    finally
                    {
                        p.Dispose();
                    }
                }
                // The count includes processes that had already exited and so were not killed.
                Program.Log1($"Stopped {processes.Length} zenravel_redir.exe processes.");
            }
            catch (Exception ex)
            {
                Program.Log1("Error stopping zenravel_redir.exe processes: " + ex.Message);
            }
        }

        /// <summary>
        /// Polls the adapter until the token is cancelled. The first poll with peers marks the
        /// session connected and starts the helpers; later polls only refresh the byte deltas. The
        /// loop never marks a disconnect itself; IsVPNConnected is cleared only by
        /// HandleDisconnected.
        /// </summary>
        private static Task StartWireGuardServiceMonitor(CancellationToken token)
        {
            Program.Log1("Starting WireGuard service monitor...");
            return Task.Run(async () =>
            {
                try
                {
                    Driver.Adapter? ad = null;
                    // The static index is reset at the start of each monitor run, so a stale index
                    // from an earlier session is not reused.
                    ifidx = -1;
                    while (!token.IsCancellationRequested)
                    {
                        try
                        {
                            // The adapter is looked up by the config file name, for example
                            // "ZenraVel_WG.conf".
                            ad = Service.GetAdapter(Path.GetFileName(ArgsConfigFile));
                            if (ad != null)
                            {
                                var config = ad.GetConfiguration();
                                // "Connected" means the adapter configuration lists at least one
                                // peer; no handshake state is checked.
                                if (config?.Peers != null && config.Peers.Length > 0)
                                {
                                    if (!IsVPNConnected)
                                    {
                                        // Track VPN connected event (can be async but non-blocking)
                                        try
                                        {
                                            // Initialize Google Analytics manager if not already done
                                            if (_googleAnalyticsManager == null &&
                                                !string.IsNullOrEmpty(Settings.GoogleAnalyticsClientId))
                                            {
                                                _googleAnalyticsManager = new AnalyticsManager(
                                                    _googleAnalyticsConfig,
                                                    Settings.GoogleAnalyticsClientId
                                                );

                                                Program.Log1("Google Analytics manager initialized with client ID: " + Settings.GoogleAnalyticsClientId);

                                            }

                                            // A missing server location is reported as "Unknown".
                                            string location = Settings.SelectedServerLocation ?? "Unknown";
                                            string protocol = "WireGuard";

                                            if (_appInsightsManager != null)
                                            {
                                                await _appInsightsManager.TrackVPNConnectAsync(location, protocol, "");
                                                Program.Log1("App Insights VPN connect tracked.");
                                            }

                                            if (_googleAnalyticsManager != null)
                                            {
                                                if (await _googleAnalyticsManager.TrackVPNConnectAsync(location, protocol, "").ConfigureAwait(false))
                                                {
                                                    Program.Log1("Google Analytics VPN connect tracked successfully.");
                                                }
                                                else
                                                {
                                                    Program.Log1("Failed to track VPN connect event in GA.");
                                                }
                                            }
                                            else
                                            {
                                                Program.Log1("Google Analytics manager not available.");
                                            }
                                        }
                                        catch (Exception ex)
                                        {
                                            Program.Log1("Failed to track VPN connect event: " + ex.Message);
                                        }

                                        // Analytics errors are caught above, so the flags below
                                        // are set even when tracking fails.
                                        Program.Log1("VPN interface CONNECTED !!!");
                                        IsVPNConnected = true;
                                        HasConnected = true;

                                        // Reset bandwidth tracking flag for new connection
                                        _bandwidthCaptured = false;

                                        // Record connection start bytes (baseline for bandwidth calculation)
                                        try
                                        {
                                            // Only the first peer's counters are used, so traffic
                                            // through any other peer is not counted.
                                            var firstPeer = config.Peers[0];
                                            _connectionStartBytesReceived = firstPeer.RxBytes;
                                            _connectionStartBytesSent = firstPeer.TxBytes;
                                            _connectionStartTime = DateTime.UtcNow;
                                            Program.Log1($"Bandwidth tracking started: RX={_connectionStartBytesReceived}, TX={_connectionStartBytesSent}");
                                        }
                                        catch (Exception ex)
                                        {
                                            Program.Log1("Failed to record bandwidth baseline: " + ex.Message);
                                        }

                                        // Existing redirector processes are killed first, so that
                                        // only the instance started next keeps running.
                                        StopAllRedirProcesses();

                                        await Service.StartRedirector(GetAppList());

                                        // This assigns the static field; the DNS leak protector
                                        // and the kill switch start only when the adapter index is
                                        // found.
                                        ifidx = GetInterfaceIdx("ZenraVel_WG");
                                        if (ifidx != -1)
                                        {
                                            await Service.StartDNSLeakProtector(ifidx);
                                            await EnsureKillswitchStarts(ifidx);
                                        }
                                        else
                                        {
                                            Program.Log1("Failed to get WireGuard adapter index for DNS Leak Protector.");
                                        }
                                    }
                                    else if (IsVPNConnected)
                                    {
                                        // Capture final bandwidth statistics BEFORE adapter becomes unavailable
                                        try
                                        {
                                            // Recomputed on every connected poll, so the last
                                            // values come from the final successful poll: for
                                            // example, a baseline of 1,000,000 and a counter of
                                            // 6,242,880 give 5,242,880. Traffic after that last
                                            // poll is not counted.
                                            var firstPeer = config.Peers[0];
                                            _finalBytesReceived = firstPeer.RxBytes - _connectionStartBytesReceived;
                                            _finalBytesSent = firstPeer.TxBytes - _connectionStartBytesSent;
                                            _bandwidthCaptured = true;
                                            Program.Log1($"Bandwidth captured on disconnect: RX={_finalBytesReceived}, TX={_finalBytesSent}");
                                        }
                                        catch (Exception ex)
                                        {
                                            Program.Log1("Failed to capture final bandwidth: " + ex.Message);
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // Logged on every poll without an adapter, which is every two
                                // seconds while not connected.
                                Program.Log1("WireGuard adapter not found !!!");
                            }
                        }
                        catch (Exception ex)
                        {
                            Program.Log1("Error checking VPN status: " + ex.Message + " " + ArgsConfigFile);
                        }

                        // Polls every 5000 ms while connected and every 2000 ms otherwise.
                        if (IsVPNConnected)
                        {
                            // Cancelling the token makes Task.Delay throw TaskCanceledException,
                            // an OperationCanceledException, which ends the loop through the catch
                            // below.
                            await Task.Delay(5000, token);
                        }
                        else
                        {
                            await Task.Delay(2000, token);
                        }
                    }
                }
                catch (OperationCanceledException)
                {
                    Program.Log1("WireGuard service monitor cancelled.");
                }
                catch (Exception ex)
                {
                    Program.Log1("WireGuard service monitor error: " + ex.Message);
                }
                finally
                {
                    Program.Log1("WireGuard service monitor exit...");
                }
            }, token);
        }

        /// <summary>
        /// Re-reads the settings so that the current kill-switch choice is used, then starts the
        /// kill switch with the fresh app list and the adapter index; when the kill switch is
        /// disabled, nothing happens after the first log line.
        /// </summary>
        private static async Task EnsureKillswitchStarts(int ifidx)
        {
            Program.Log1($"Ensuring killswitch is started on ...{ifidx}");
            Program.ReadAppSettings();
            if (Settings.KillSwitchEnabled)
            {
                if (await KillSwitchManager.StartKillswitch(GetAppList(), ifidx))
                {
                    Program.Log1("Killswitch ensured to be running");
                }
                else
                {
                    Program.Log1("Failed to start killswitch.");
                }
            }
        }
    }
}
