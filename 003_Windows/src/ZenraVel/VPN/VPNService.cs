/*
 * Manages the Windows side of the VPN client. It installs, starts, stops and uninstalls Windows
 * services through ServiceController, sc.exe, net and a host executable, talks to the VPN service
 * over a named-pipe client, and builds the IVPNProtocol object that performs the actual connect
 * and disconnect. Connection state lives in _connectionStatus and is published only through
 * StatusChange, which raises ConnectionStatusChanged. ConnectVPN fetches a WireGuard config from
 * the server API, writes it to disk, starts the service, opens the pipe and asks the service over
 * it whether the tunnel is up. Bypass apps are sent as text commands to two named pipes, the kill
 * switch gets a comma-separated executable list, and the public IP lookup tries curl first and
 * falls back to HttpClient only when an exception escapes.
 */
using ZenraVel.Lib;
using ZenraVel.Lib.Configuration;
using ZenraVel.Models;
using ZenraVel.Models.Api;
using ZenraVel.Shared;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Pipes;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.ServiceProcess;
using System.Text;
using System.Threading.Tasks;
using WinRT.Interop;
using ZenraVel.Lib.IKEv2;
using Microsoft.UI;
using Windows.UI.Popups;

namespace ZenraVel.VPN
{

    /// <summary>
    /// Each instance keeps one pipe client and one protocol object. Several methods go through
    /// App.NorvoLixApp.VPNService instead of this, so the pipe and state they touch belong to that
    /// shared instance.
    /// </summary>
    public class VPNService
    {


        /// <summary>
        /// Set only by CreateVPNObject, and null when no protocol object was built. Connect,
        /// Disconnect and IsConnected each check for null before using it.
        /// </summary>
        public IVPNProtocol? _vpn;

        /// <summary>
        /// Created by ConnectToServicePipeAsync and cleared by DisConnectPipe. CreateVPNObject
        /// hands the current value to the WireGuard object, so the pipe should be connected before
        /// the protocol object is built, or WireGuard receives null.
        /// </summary>
        private NorvoLixServicePipe? _pipeClient;


        /// <summary>
        /// The pipe counts as usable only while this flag is true and _pipeClient is non-null.
        /// ConnectToServicePipeAsync and the status monitor both check these two together.
        /// </summary>
        private bool _pipeConnected = false;
        /// <summary>
        /// Written only by StatusChange. The status monitor spins while this value is Connecting,
        /// so a connect in progress is not overwritten by a poll.
        /// </summary>
        private Status _connectionStatus = Status.Disconnected;
        private Process? _killSwitchProcess;

        public Status ConnectionStatus => _connectionStatus;
        public event EventHandler<VPNConnectionEventArgs>? ConnectionStatusChanged;


        /// <summary>
        /// KillSwitchManager.logger is reached through the type name, so it is static, and every
        /// VPNService constructed sets it again for all kill switch calls.
        /// </summary>
        public VPNService()
        {

            // Configure the KillSwitchManager logger to use App.NorvoLixApp.Logger
            KillSwitchManager.logger = App.NorvoLixApp.Logger;
        }

        /// <summary>
        /// Reuses the existing client when one is already connected. Otherwise it replaces
        /// _pipeClient with a fresh instance and stores whatever ConnectToServiceAsync reports, so
        /// a failed attempt leaves a non-null client with the flag false.
        /// </summary>
        public async Task<bool> ConnectToServicePipeAsync(bool notimeout = false)
        {
            if (_pipeConnected && _pipeClient != null)
                return true;

            _pipeClient = new NorvoLixServicePipe();
            _pipeConnected = await _pipeClient.ConnectToServiceAsync("ZenraVelPipe", false);
            App.Log(_pipeConnected ? "Connected to VPN service pipe." : "Failed to connect to VPN service pipe.");
            return _pipeConnected;
        }

        /// <summary>
        /// Runs on the thread pool. The client is disconnected before the fields are cleared, so if
        /// DisconnectFromService throws, both fields keep their old values and the next
        /// ConnectToServicePipeAsync call still sees the old flag.
        /// </summary>
        public async Task DisConnectPipe()
        {
            await Task.Run(() =>
            {
                try
                {

                    _pipeClient?.DisconnectFromService();
                    _pipeClient = null;

                    _pipeConnected = false;
                }
                catch (Exception ex)
                {
                    App.Log($"Error disconnecting pipe: {ex.Message}");
                }
            });
        }

        /// <summary>
        /// Each step has its own try, so a pipe failure does not skip the service stop. StopService
        /// logs its own errors and never throws, so the method returns true even when the service
        /// did not actually stop.
        /// </summary>
        public async Task<bool> StopVPNService()
        {
            bool result = false;
            try
            {
                try
                {
                    if (_pipeConnected)
                    {

                        // Disconnecting first keeps the client from sending on a pipe whose server
                        // is about to go away.
                        await DisConnectPipe();
                        App.Log("StopVPNService: disconnected service pipe.");
                    }
                }
                catch (Exception ex)
                {
                    App.Log($"StopVPNService: error disconnecting pipe: {ex.Message}");
                }
                // Always attempt to stop the service
                try
                {
                    await StopService("DrameVikService");
                }
                catch (Exception ex)
                {
                    App.Log($"StopVPNService: service stop error: {ex.Message}");
                }
                result = true;
            }
            catch (Exception ex)
            {
                App.Log($"StopVPNService exception: {ex.Message}");
                result = false;
            }

            return result;
        }

        /// <summary>
        /// The pipe is closed before uninstalling. The uninstall runs on the thread pool, and the
        /// method returns true only when ServiceHelper.UninstallService returns true; any exception
        /// is logged and yields false.
        /// </summary>
        public async Task<bool> UninstallVPNService()
        {
            if (_pipeConnected)
            {

                await DisConnectPipe();
            }
            bool result = false;
            await Task.Run(() =>
            {
                try
                {

                    if (ServiceHelper.UninstallService("DrameVikService") == true)
                    {

                        App.Log("VPN Service uninstalled.");
                        result = true;
                    }
                    else
                    {
                        App.Log("Failed to uninstall VPN Service.");
                    }

                }
                catch (Exception ex)
                {
                    App.Log($"Error uninstalling VPN service: {ex.Message}");
                }
            });
            return result;
        }

        /// <summary>
        /// Scans every installed service for a case-insensitive name match. A missing service and a
        /// failed enumeration both give false.
        /// </summary>
        public bool IsKillSwitchServiceStarted()
        {
            try
            {
                string serviceName = "DrameVik_KillSwitch";
                var service = ServiceController.GetServices()
                    .FirstOrDefault(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
                return service != null && service.Status == ServiceControllerStatus.Running;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Same lookup as IsKillSwitchServiceStarted, but any state counts, so a stopped service
        /// still returns true.
        /// </summary>
        public bool IsKillSwitchServiceInstalled()
        {
            try
            {
                string serviceName = "DrameVik_KillSwitch";
                var service = ServiceController.GetServices()
                    .FirstOrDefault(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
                return service != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Installs the Kill Switch service.
        /// </summary>
        public async Task<bool> InstallKillSwitchService()
        {
            // The lambda writes into this local, which is read only after Task.Run has completed.
            bool result = false;
            await Task.Run(() =>
            {
                string args = "/install-killswitch";
                try
                {
                    // The host executable does the actual installation, with /install-killswitch
                    // selecting the kill switch service.
                    var psi = new ProcessStartInfo
                    {
                        FileName = "DrameVikServiceHost.exe",
                        Arguments = args,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true
                    };

                    using (Process process = Process.Start(psi))
                    {
                        // Stdout is drained before WaitForExit so a full output buffer cannot
                        // stall the child while this thread waits on it. The text itself is not
                        // used.
                        string output = process.StandardOutput.ReadToEnd();
                        process.WaitForExit();
                        // Exit code 0 is the only success. Permissions are granted only then, and
                        // a permission failure does not change the returned result.
                        result = process.ExitCode == 0;
                        App.Log(result ? "Killswitch Service installed." : $"Killswitch Service install failed, exit code {process.ExitCode}.");
                        if (result)
                        {
                            SetServicePermissions("DrameVik_KillSwitch");
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Log($"Error installing KillSwitch service: {ex.Message}");
                }
            });
            return result;
        }

        public async Task<bool> InstallVPNService()
        {
            // Follows the same pattern as InstallKillSwitchService, with /install and the VPN
            // service name.
            bool result = false;
            await Task.Run(() =>
            {
                var protocol = App.NorvoLixApp.Settings.SelectedProtocol;
                string args = "/install";
                try
                {
                    var psi = new ProcessStartInfo
                    {
                        FileName = "DrameVikServiceHost.exe",
                        Arguments = args,
                        UseShellExecute = false,
                        RedirectStandardOutput = true,
                        CreateNoWindow = true
                    };

                    using (Process process = Process.Start(psi))
                    {
                        string output = process.StandardOutput.ReadToEnd();
                        process.WaitForExit();
                        result = process.ExitCode == 0;
                        App.Log(result ? "VPN Service installed." : $"VPN Service install failed, exit code {process.ExitCode}.");
                        if (result)
                        {
                            // Lets later StartService and StopService calls succeed without
                            // elevation. If this fails, those calls fall back to the runas paths.
                            SetServicePermissions("DrameVikService");
                        }
                    }
                }
                catch (Exception ex)
                {
                    App.Log($"Error installing VPN service: {ex.Message}");
                }
            });
            return result;
        }

        /// <summary>
        /// Sets service permissions to allow non-elevated users to start/stop the service.
        /// Uses sc sdset with SDDL that grants user control access.
        /// </summary>
        private void SetServicePermissions(string serviceName)
        {
            // Every failure is only logged, so the install methods still report success when the
            // permissions were not applied.
            try
            {
                // SDDL: Standard service permissions + explicit user control rights
                // D:(A;;CCLCSWRPWPDTLOCRRC;;;SY)  - SYSTEM: read + start/stop/pause
                // (A;;CCDCLCSWRPWPDTLOCRSDRCWDWO;;;BA) - Administrators: full control
                // (A;;CCLCSWLOCRRC;;;IU)          - INTERACTIVE: read
                // (A;;CCLCSWRPWPLOCRRC;;;BU)       - Users group: read + start/stop rights
                string sddl = "D:(A;;CCLCSWRPWPDTLOCRRC;;;SY)(A;;CCDCLCSWRPWPDTLOCRSDRCWDWO;;;BA)(A;;CCLCSWLOCRRC;;;IU)(A;;CCLCSWRPWPLOCRRC;;;BU)";

                // Builds sc.exe's path from the System folder so the call does not depend on the
                // search path.
                string scPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "sc.exe");

                // The service name and the SDDL are each quoted as a single sc argument.
                var psi = new ProcessStartInfo
                {
                    FileName = scPath,
                    Arguments = $"sdset \"{serviceName}\" \"{sddl}\"",
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };

                using (Process process = Process.Start(psi))
                {
                    // Process.Start can return null without throwing, so this case is logged
                    // separately from an exception.
                    if (process == null)
                    {
                        App.Log("Failed to start sc.exe to set service permissions.");
                        return;
                    }

                    string output = process.StandardOutput.ReadToEnd();
                    string error = process.StandardError.ReadToEnd();
                    process.WaitForExit();

                    // A non-zero exit code only produces log lines, and the stderr text is
                    // included for diagnosis.
                    if (process.ExitCode == 0)
                    {
                        App.Log($"Service '{serviceName}' permissions set successfully. Users can now control it without elevation.");
                    }
                    else
                    {
                        App.Log($"Failed to set service permissions. Exit code: {process.ExitCode}, Error: {error}");
                        App.Log("Users may need to elevate when starting/stopping the service.");
                    }
                }
            }
            catch (Exception ex)
            {
                App.Log($"Error setting service permissions: {ex.Message}");
                App.Log("Continuing - users will need to elevate when starting/stopping service.");
            }
        }

        /// <summary>
        /// Checks if the service is installed.
        /// </summary>
        public bool IsVPNServiceInstalled()
        {
            // Case-insensitive lookup of DrameVikService. A failed enumeration is treated as not
            // installed.
            try
            {
                string serviceName = "DrameVikService";
                var service = ServiceController.GetServices()
                    .FirstOrDefault(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
                return service != null;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checks if the service is running.
        /// </summary>
        public bool IsServiceRunning()
        {
            // True only when the service exists and reports Running at the moment of the call.
            // Start or stop pending counts as false.
            try
            {
                string serviceName = "DrameVikService";
                var service = ServiceController.GetServices()
                    .FirstOrDefault(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
                return service != null && service.Status == ServiceControllerStatus.Running;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// The name defaults to null. Comparing each service name against null with string.Equals
        /// gives false, so a call with no argument logs "not found" and returns false.
        /// </summary>
        public async Task<bool> StartService(string windowsServiceName = null)
        {
            try
            {

                string serviceName = windowsServiceName;

                // Find the service
                var service = ServiceController.GetServices()
                    .FirstOrDefault(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));

                if (service == null)
                {
                    App.Log($"Service '{serviceName}' not found. Cannot start.");
                    return false;
                }

                // Start and WaitForStatus block, so they run on the thread pool. The
                // already-running check uses the status captured by GetServices.
                await Task.Run(() =>
               {
                   if (service.Status == ServiceControllerStatus.Running)
                   {
                       App.Log($"ZenraVel service {windowsServiceName} already running.");
                       return;
                   }

                   App.Log($"Starting ZenraVel service {windowsServiceName}...");
                   try
                   {
                       service.Start();
                       // Waits up to 15 seconds. On timeout WaitForStatus throws, and the general
                       // catch below logs it.
                       service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(15));
                       if (service.Status == ServiceControllerStatus.Running)
                           App.Log("ZenraVel service started.");
                       else
                           App.Log($"ZenraVel service status: {service.Status}");
                   }
                   catch (InvalidOperationException ex)
                   when (ex.Message.Contains("Cannot open") || ex.Message.Contains("Access is denied"))
                   {
                       // User doesn't have permission to control this specific service
                       // This indicates SetServicePermissions failed or wasn't called
                       App.Log("Access denied starting service. Attempting elevation...");
                       // Runs net start through runas, which shows a UAC prompt and blocks this
                       // worker until net exits.
                       ElevateAndStartService(serviceName);
                   }
                   catch (Exception ex)
                   {
                       App.Log($"Error starting ZenraVel service: {ex.Message}");
                   }
               });
                // ServiceController caches Status, so Refresh is required to see the effect of an
                // elevated start or a start that finished after the timeout.
                service.Refresh();
                return service.Status == ServiceControllerStatus.Running;
            }
            catch (Exception ex)
            {
                App.Log($"StartService exception: {ex.Message}");
                return false;
            }
        }

        /// <summary>
        /// Fallback: Elevate to start service when user doesn't have direct permission.
        /// Note: This fallback should rarely be needed if SetServicePermissions worked correctly during installation.
        /// </summary>
        private void ElevateAndStartService(string serviceName)
        {
            // UseShellExecute must be true for the runas verb to take effect. Declining the UAC
            // prompt surfaces as a Win32Exception, caught below.
            try
            {
                var psi = new ProcessStartInfo
                {
                    FileName = "net",
                    Arguments = $"start \"{serviceName}\"",
                    UseShellExecute = true,
                    Verb = "runas",
                    CreateNoWindow = false
                };

                using (Process process = Process.Start(psi))
                {
                    // Process.Start may return null under shell execution. The null-conditional
                    // operators then give a null ExitCode, which is not 0 and so is logged as a
                    // failure.
                    process?.WaitForExit();
                    if (process?.ExitCode == 0)
                    {
                        App.Log($"Service '{serviceName}' started successfully (elevated).");
                    }
                    else
                    {
                        App.Log($"Failed to start service '{serviceName}' with elevation. Exit code: {process?.ExitCode}");
                    }
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // User cancelled UAC prompt
                App.Log("User canceled elevation prompt.");
            }
            catch (Exception ex)
            {
               App.Log($"Elevation failed: {ex.Message}");
            }
        }

        /// <summary>
        /// Needs the main window's XamlRoot. WinUI dialogs are shown on the UI thread, so callers
        /// must be on it.
        /// </summary>
        private Task<ContentDialogResult> ShowDialogAsync(string message, string title = "Report Issue")
        {
            var dialog = new ContentDialog
            {
                XamlRoot = App.NorvoLixApp.Main.Content.XamlRoot,
                Title = title,
                Content = message,
                PrimaryButtonText = "OK",
                DefaultButton = ContentDialogButton.Primary
            };

            return dialog.ShowAsync().AsTask();
        }

        /// <summary>
        /// A null api is replaced with a new ServerAPIService. The result is true only when a peer
        /// comes back and WireGuardConfig.Parse accepts its Data.
        /// </summary>
        public async Task<bool> GetServerConfig(String serverId, String deviceId, ServerAPIService api)
        {
            if (api == null)
                api = new ServerAPIService();

            ZenraVel.Models.Api.Peer? wgpeer = await api.SetupWireGuardPeerAsync(serverId, deviceId);
            if (wgpeer != null)
            {
                // The text is validated before it is written, so an unparsable reply never
                // replaces the config file on disk.
                if (WireGuardConfig.Parse(wgpeer.Data) != null)
                {
                    // This file name is the one CreateVPNObject passes to the WireGuard object.
                    string conffile = ZenraVel.Lib.ZenraVelLib.AppFolderPaths.GetWireGuardConfigFilePath("ZenraVel_WG.conf");

                    App.Log($"WireGuard config saved to {conffile}");
                    // ConfigureAwait(false) means this method can finish off the UI thread.
                    // ConnectVPN awaits it the same way.
                    await File.WriteAllTextAsync(conffile, wgpeer.Data).ConfigureAwait(false);
                    return true;

                }
            }
            else
            {
                App.Log("Can'get get WireGuard peer from server API. serverId:");
                return false;
            }



            return false;

        }

        /// <summary>
        /// Sends "add_app: &lt;name&gt;" as raw UTF-8 to two pipes. The redirect pipe is handled in
        /// a fire-and-forget task; the kill switch pipe is handled on the caller's thread and can
        /// block it for up to 2 seconds.
        /// </summary>
        public void AddByPassApp(string appName)
        {

            // Redir service pipe
            _ = Task.Run(() =>
            {
                try
                {

                    App.Log($"Adding bypass app for Redir: {appName}");
                    string msg = $"add_app: {appName}";
                    // Out-only client. Dispose closes the pipe right after Flush, and nothing is
                    // read back.
                    using (var client = new NamedPipeClientStream(
               ".",
               "zenravel_redir_pipe",
               PipeDirection.Out))
                    {
                        // Waits at most 2000 ms for the server to accept the connection.
                        client.Connect(2000);
                        byte[] buf = Encoding.UTF8.GetBytes(msg);
                        client.Write(buf, 0, buf.Length);
                        client.Flush();

                    }

                    App.Log($"SUCCESS Sent {"add_app"} command for {appName}");
                }
                catch (System.ServiceProcess.TimeoutException)
                {
                    App.Log("Could not connect to the rebind pipe server (timeout).");
                }
                catch (Exception ex)
                {
                    App.Log($"Error removing {appName}: {ex.Message}");
                }
            });

            // kill switch service pipe
            try
            {
                App.Log($"Adding bypass app for killswitch: {appName}");
                string msg = $"add_app: {appName}";
                // The pipe name comes from the shared PipeCommand constants.
                using (var client = new NamedPipeClientStream(".", PipeCommand.KillswitchProcessPipeServer, PipeDirection.Out))
                {
                    client.Connect(2000);
                    byte[] buf = Encoding.UTF8.GetBytes(msg);
                    client.Write(buf, 0, buf.Length);
                    client.Flush();

                }

                App.Log($"SUCCESS Sent {"add_app"} command for {appName}");
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                App.Log("Could not connect to the rebind pipe server (timeout).");
            }
            catch (Exception ex)
            {
                App.Log($"Error removing {appName}: {ex.Message}");
            }


        }

        /// <summary>
        /// Unlike AddByPassApp, both sends run synchronously, redirect pipe first. Each has its own
        /// try, so a timeout on the first still lets the second run. The caller can block for about
        /// 4 seconds when neither server answers.
        /// </summary>
        public void RemoveByPassApp(string appName)
        {

            // Redir service pipe
            try
            {

                // Same framing as add_app: the command word, a colon, a space and the name, with
                // no terminator.
                string msg = $"remove_app: {appName}";
                using (var client = new NamedPipeClientStream(
           ".",
           "zenravel_redir_pipe",
           PipeDirection.Out))
                {
                    client.Connect(2000);
                    byte[] buf = Encoding.UTF8.GetBytes(msg);
                    client.Write(buf, 0, buf.Length);
                    client.Flush();

                }

                App.Log($"Sent {"remove_app"} command for {appName}");
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                App.Log("Could not connect to the rebind pipe server (timeout).");
            }
            catch (Exception ex)
            {
                App.Log($"Error removing {appName}: {ex.Message}");
            }

            // kill switch service pipe
            try
            {
                string msg = $"remove_app: {appName}";
                using (var client = new NamedPipeClientStream(".", PipeCommand.KillswitchProcessPipeServer, PipeDirection.Out))
                {
                    client.Connect(2000);
                    byte[] buf = Encoding.UTF8.GetBytes(msg);
                    client.Write(buf, 0, buf.Length);
                    client.Flush();

                }

                App.Log($"Sent {"remove_app"} command for {appName}");
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                App.Log("Could not connect to the rebind pipe server (timeout).");
            }
            catch (Exception ex)
            {
                App.Log($"Error removing {appName}: {ex.Message}");
            }


        }

        public async Task<string> GetMyIPWithCurl(bool useProxy = false)
        {
            try
            {
                var targetUri = new Uri("https://api.ipify.org");
                var args = new StringBuilder();
                args.Append("-s ");

                // If proxy requested, detect the system proxy and pass it to curl using --proxy
                if (useProxy)
                {
                    try
                    {
                        // An IWebProxy returns the destination itself when the target bypasses the
                        // proxy, so comparing scheme and server tells "no proxy" apart from a real
                        // one.
                        var proxy = WebRequest.GetSystemWebProxy()?.GetProxy(targetUri);
                        if (proxy != null)
                        {
                            // Only add explicit proxy if it's different from the target host
                            if (!Uri.Compare(proxy, targetUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase).Equals(0))
                            {
                                args.AppendFormat("--proxy \"{0}\" ", proxy.AbsoluteUri);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Log($"GetMyIPWithCurl: probing system proxy failed: {ex.Message}");
                    }
                }

                args.Append("https://api.ipify.org");

                var startInfo = new ProcessStartInfo
                {
                    FileName = "curl",
                    Arguments = args.ToString(),
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };

                // If system proxy exists, set environment variables too (covers some edge cases)
                if (useProxy)
                {
                    try
                    {
                        // The system proxy is probed again and, when usable, is also exported
                        // through the proxy environment variables of the child process.
                        var proxy = WebRequest.GetSystemWebProxy()?.GetProxy(targetUri);
                        if (proxy != null && !Uri.Compare(proxy, targetUri, UriComponents.SchemeAndServer, UriFormat.Unescaped, StringComparison.OrdinalIgnoreCase).Equals(0))
                        {
                            startInfo.Environment["HTTP_PROXY"] = proxy.AbsoluteUri;
                            startInfo.Environment["HTTPS_PROXY"] = proxy.AbsoluteUri;
                            startInfo.Environment["ALL_PROXY"] = proxy.AbsoluteUri;
                        }
                    }
                    catch (Exception ex)
                    {
                        App.Log($"GetMyIPWithCurl: setting curl proxy environment failed: {ex.Message}");
                    }
                }

                string output = "";
                await Task.Run(async () =>
                {
                    using (Process process = new Process { StartInfo = startInfo })
                    {
                        // Up to 3 attempts. Each waits up to 3 s for curl and then 3 s more on
                        // empty output, so a run with no answer takes about 18 seconds.
                        int retry = 3;

                        while (retry > 0)
                        {
                            bool started = process.Start();
                            if (!started)
                                App.Log($"Failed to start curl process, falling back to HttpClient.");

                            // Read stdout and stderr asynchronously while waiting
                            var outputTask = process.StandardOutput.ReadToEndAsync();
                            var errorTask = process.StandardError.ReadToEndAsync();

                            // On timeout the whole process tree is killed, and the awaits below
                            // then return whatever was already written.
                            if (!process.WaitForExit(3000))
                            {
                                try { process.Kill(entireProcessTree: true); } catch { }
                                App.Log("curl timed out after 5s; falling back to HttpClient.");
                            }

                            output = (await outputTask).Trim();
                            string error = (await errorTask).Trim();

                            // Any non-empty stdout counts as success. The text is not checked to
                            // be an address.
                            if (!string.IsNullOrEmpty(output))
                            {
                                // success - got the external IP
                                break;
                            }

                            // if we reach here, output empty - log and wait a bit before retrying
                            if (!string.IsNullOrEmpty(error))
                                App.Log($"curl stderr: {error}");

                            if (string.IsNullOrEmpty(output))
                                App.Log("curl returned empty output; falling back to HttpClient.");

                            retry--;
                            await Task.Delay(3000);
                        }
                    }
                    return; // Task.Run expects Task
                });

                return output;
            }

            catch (System.ComponentModel.Win32Exception w1)
            {
                // curl not found or cannot be started
                App.Log($"curl not found or cannot be started: {w1.Message}. Falling back to HttpClient.");
                return await GetMyIp(useProxy);
            }
            catch (Exception ex)
            {
                // Some other error
                App.Log($"GetMyIPWithCurl failed: {ex.Message}. Falling back to HttpClient.");
                return await GetMyIp(useProxy);
            }
        }

        /// <summary>
        /// Only acts when the service is running, the pipe connects and the service reports
        /// connected. In that case it rebuilds the protocol object for the saved protocol and
        /// publishes Connected; otherwise status is left unchanged.
        /// </summary>
        public async Task UpdateVPNService()
        {


            if (IsServiceRunning())
            {
                if (await App.NorvoLixApp.VPNService.ConnectToServicePipeAsync())
                {
                    if (await App.NorvoLixApp.VPNService.IsVPNRunning())
                    {
                        CreateVPNObject(App.NorvoLixApp.Settings.SelectedProtocol);
                        StatusChange(Status.Connected, "");


                    }
                }
            }

        }
        /// <summary>
        /// Loops forever and never completes. Each pass publishes Connected or Disconnected even
        /// when nothing changed, because StatusChange always raises the event.
        /// </summary>
        private async Task StartVPNStatusMonitor()
        {
            await Task.Run(async () =>
            {
                while (true)
                {
                    // Polls every 100 ms while a Connect is in progress, so the monitor cannot
                    // overwrite Connecting.
                    while (_connectionStatus == Status.Connecting) { await Task.Delay(100); }
                    try
                    {
                        if (_pipeConnected && _pipeClient != null)
                        {
                            // IsVPNRunning can take about 9 seconds when the tunnel is down, so a
                            // full cycle then lasts about 19 seconds, not 10.
                            if (await IsVPNRunning())
                                StatusChange(Status.Connected, "");
                            else
                                StatusChange(Status.Disconnected, "");
                        }
                        else
                        {
                            StatusChange(Status.Disconnected, "");

                        }

                    }
                    catch (Exception ex)
                    {
                        App.Log($"VPN status monitor error: {ex.Message}");
                    }
                    await Task.Delay(10000); // Check every 10 seconds
                }
            });
        }

        public async Task<string> GetMyIp(bool useProxy = false)
        {
            try
            {
                // UseProxy decides whether WebRequest.DefaultWebProxy is applied at all.
                var handler = new HttpClientHandler
                {
                    UseProxy = useProxy,
                    Proxy = WebRequest.DefaultWebProxy,
                };

                // use system default credentials if proxy is used
                if (handler.Proxy != null)
                    handler.Proxy.Credentials = CredentialCache.DefaultCredentials;

                // A 10-second timeout. A timeout or network error lands in the catch, and every
                // failure returns an empty string.
                using (var client = new HttpClient(handler) { Timeout = TimeSpan.FromSeconds(10) })
                {
                    HttpResponseMessage response = await client.GetAsync("https://api.ipify.org");
                    if (response.IsSuccessStatusCode)
                    {
                        string ip = await response.Content.ReadAsStringAsync();
                        return ip.Trim();
                    }
                    else
                    {
                        App.Log($"GetMyIp failed: HTTP {(int)response.StatusCode} {response.ReasonPhrase}");
                        return string.Empty;
                    }
                }
            }
            catch (Exception ex)
            {
                App.Log($"GetMyIp exception: {ex.Message}");
                return string.Empty;
            }
        }
        /// <summary>
        /// The only writer of _connectionStatus. Handlers run synchronously on the caller's thread,
        /// which is often a thread-pool thread, so UI handlers must marshal themselves.
        /// </summary>
        private void StatusChange(Status status, string statusText = "")
        {
            App.Log($"VPN status changed to: {status}");
            _connectionStatus = status;
            ConnectionStatusChanged?.Invoke(this, new VPNConnectionEventArgs { ConnectionStatus = _connectionStatus, StatusText = statusText });
        }

        /// <summary>
        /// Returns false without logging when the server or device id is unset. It never calls
        /// StatusChange or CreateVPNObject; the caller decides what the result means for status.
        /// </summary>
        public async Task<bool> ConnectVPN()
        {
            ServerAPIService api = new ServerAPIService();
            string? serverId = App.NorvoLixApp.Settings.SelectedServerId;
            string? deviceId = App.NorvoLixApp.Settings.DeviceId;
            bool result = false;

            if (serverId != null && deviceId != null)
            {
                // ConfigureAwait(false) lets everything after this line run off the UI thread.
                if (await App.NorvoLixApp.VPNService.GetServerConfig(serverId, deviceId, api).ConfigureAwait(false) == true)
                {


                    await StartService("DrameVikService");
                    // Re-queries the service rather than trusting StartService, whose result is
                    // ignored here.
                    result = IsServiceRunning();
                    if (result)
                    {
                        await ConnectToServicePipeAsync();
                        // Once the service runs, the final answer comes from the service's own
                        // status reply over the pipe.
                        result = await IsVPNRunning();
                    }
                    else
                    {
                        result = false;
                    }
                }
                else
                {
                    App.Log("Failed to get server configuration from API.");
                    result = false;
                }

            }
            return result;


        }

        private void CreateVPNObject(ProtocolType protocol)
        {
            // For Shadowsocks, and the settings page's Automatic, Socks5 and OpenVPN, no object is
            // created, so _vpn is cleared and Connect reports an error. Any unlisted protocol throws.
            switch (protocol)
            {
                // Uses the config name written by GetServerConfig and the current pipe client,
                // which is null if the pipe was never connected.
                case ProtocolType.WireGuard:
                    _vpn = new WireGuard("ZenraVel_WG.conf", _pipeClient);
                    break;
                case ProtocolType.Shadowsocks:
                case ProtocolType.Automatic:
                case ProtocolType.Socks5:
                case ProtocolType.OpenVPN:
                    _vpn = null;
                    break;
                case ProtocolType.V2Ray:
                    // The V2Ray object is built from the file name config.json.
                    _vpn = new V2RayService("config.json");

                    break;
                case ProtocolType.IKEv2:
                    // IKEv2 builds its settings from IKEv2Config.CreateRaceVPNConfig instead of a
                    // file.
                    var ikev2Config = IKEv2Config.CreateRaceVPNConfig();
                    _vpn = new IKEv2Service(ikev2Config);
                    break;
                default:
                    throw new ArgumentException("Invalid protocol type");
            }
        }

        /// <summary>
        /// Connecting is published before the protocol's Connect is awaited, which holds off the
        /// status monitor. The call ends Connected or Disconnected with "error". An unknown
        /// protocol throws from CreateVPNObject before any status change.
        /// </summary>
        public async Task Connect(ProtocolType protocol)
        {
            CreateVPNObject(protocol);
            StatusChange(Status.Connecting, "");
            if (_vpn != null && await _vpn.Connect())
                StatusChange(Status.Connected, "");
            else
                StatusChange(Status.Disconnected, "error");

        }

        /// <summary>
        /// Never throws and returns nothing. A missing service, an already stopping service and
        /// failures are only logged, so callers cannot tell if the stop succeeded.
        /// </summary>
        public async Task StopService(string serviceName)
        {
            try
            {
                var service = ServiceController.GetServices()
                    .FirstOrDefault(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
                if (service != null)
                {
                    // StopPending is skipped as well, so a second call does not issue another Stop
                    // while one is running.
                    if (service.Status != ServiceControllerStatus.Stopped && service.Status != ServiceControllerStatus.StopPending)
                    {
                        App.Log($"Stopping service '{serviceName}'...");
                        try
                        {
                            service.Stop();
                            // Waits up to 15 seconds. A timeout is caught and logged by the
                            // general handler.
                            service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(15));
                            App.Log($"Service '{serviceName}' stopped.");
                        }
                        catch (InvalidOperationException ex)
                        when (ex.Message.Contains("Cannot open") || ex.Message.Contains("Access is denied"))
                        {
                            App.Log($"Access denied stopping service. Attempting elevation...");
                            // Only the access-denied messages reach the elevation path; other
                            // errors are logged.
                            ElevateAndStopService(serviceName);
                        }
                        catch (Exception ex)
                        {
                            App.Log($"Error stopping service: {ex.Message}");
                        }
                    }
                    else
                    {
                        App.Log($"Service '{serviceName}' already stopped or stopping.");
                    }
                }
                else
                {
                    App.Log($"Service '{serviceName}' not installed.");
                }
            }
            catch (Exception ex)
            {
                App.Log($"StopService error: {ex.Message}");
            }
        }

        /// <summary>
        /// Fallback: Elevate to stop service when user doesn't have direct permission.
        /// </summary>
        private void ElevateAndStopService(string serviceName)
        {
            // Mirror of ElevateAndStartService, using net stop. The UAC prompt blocks the calling
            // thread until net exits.
            try
            {
                var psi = new ProcessStartInfo
                {
                    FileName = "net",
                    Arguments = $"stop \"{serviceName}\"",
                    UseShellExecute = true,
                    Verb = "runas",
                    CreateNoWindow = false
                };

                using (Process process = Process.Start(psi))
                {
                    process?.WaitForExit();
                    if (process?.ExitCode == 0)
                    {
                        App.Log($"Service '{serviceName}' stopped successfully (elevated).");
                    }
                    else
                    {
                        App.Log($"Failed to stop service '{serviceName}' with elevation. Exit code: {process?.ExitCode}");
                    }
                }
            }
            catch (System.ComponentModel.Win32Exception)
            {
                // User cancelled UAC prompt
                App.Log("User canceled elevation prompt.");
            }
            catch (Exception ex)
            {
                App.Log($"Elevation failed: {ex.Message}");
            }
        }

        /// <summary>
        /// sc needs the space after "start="; for example, false produces config "DrameVikService"
        /// start= demand. The first try runs unelevated and elevates only on access denied.
        /// </summary>
        public void SetServiceStartupType(bool automatic)
        {
            try
            {
                string serviceName = "DrameVikService";
                var service = ServiceController.GetServices()
                    .FirstOrDefault(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
                if (service == null)
                {
                    App.Log($"Service not found to set startup type.");
                    return;
                }
                string startType = automatic ? "auto" : "demand";

                // Same System-folder path as SetServicePermissions, so sc is found without relying
                // on the search path.
                string scPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "sc.exe");

                var psi = new ProcessStartInfo
                {
                    FileName = scPath,
                    Arguments = $"config \"{serviceName}\" start= {startType}",
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };

                using (Process process = Process.Start(psi))
                {
                    if (process == null)
                    {
                        App.Log("Failed to start sc.exe to set startup type.");
                        return;
                    }

                    string output = process.StandardOutput.ReadToEnd();
                    string error = process.StandardError.ReadToEnd();
                    process.WaitForExit();

                    if (process.ExitCode == 0)
                    {
                        App.Log($"Service startup type set to {startType}.");
                        return;
                    }

                    // Access denied — try to elevate with runas
                    if ((error ?? string.Empty).IndexOf("Access is denied", StringComparison.OrdinalIgnoreCase) >= 0 ||
                        (error ?? string.Empty).IndexOf("OpenService FAILED 5", StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        // Shell execution is required for runas, so this run's output cannot be
                        // redirected; only its exit code is checked.
                        var psiElevated = new ProcessStartInfo
                        {
                            FileName = scPath,
                            Arguments = $"config \"{serviceName}\" start= {startType}",
                            UseShellExecute = true,
                            Verb = "runas",
                            CreateNoWindow = true
                        };

                        try
                        {
                            using (Process elevated = Process.Start(psiElevated))
                            {
                                if (elevated == null)
                                {
                                    App.Log("Elevation rejected or failed when setting service startup type.");
                                    return;
                                }

                                elevated.WaitForExit();
                                if (elevated.ExitCode == 0)
                                {
                                    App.Log($"Service startup type set to {startType} (elevated).");
                                }
                                else
                                {
                                    App.Log($"Failed to set service startup type (elevated). Exit code: {elevated.ExitCode}");
                                }
                            }
                        }
                        catch (System.ComponentModel.Win32Exception w32)
                        {
                            // User cancelled UAC
                            App.Log($"Elevation canceled or failed: {w32.Message}");
                        }
                        // Returns whatever the elevated attempt did, so the generic failure log
                        // below is only for errors other than access denied.
                        return;
                    }

                    App.Log($"Failed to set service startup type. Exit code: {process.ExitCode}, Error: {error}");
                }
            }
            catch (Exception ex)
            {
                App.Log($"Error setting service startup type: {ex.Message}");
            }
        }


        /// <summary>
        /// Passes straight through to KillSwitchManager, and its result is returned unchanged.
        /// </summary>
        public async Task<bool> DeactivateKillSwitch()
        {
            return await ZenraVel.Lib.KillSwitchManager.Deactivate();
        }
        public async Task<bool> ActivateKillSwitch()
        {



            // Starts the kill switch service when it is not running. A failed start is only
            // logged, and activation is still attempted.
            if (!IsKillSwitchServiceStarted() == true)
            {
                await StartService("DrameVik_KillSwitch").ConfigureAwait(false);
            }
            App.Log("Activating Killswitch");
            bool result = false;
            // The host executable always comes first in the list.
            string exe = Path.GetFileName("DrameVikServiceHost.exe") ?? "";
            try
            {
                // Only enabled bypass apps are included, and only as file names, so two apps in
                // different folders with the same file name become one entry.
                List<string> bypassList =
                   App.NorvoLixApp.Settings.BypassApps?
                       .Where(x => x.IsEnabled)
                       .Select(app => Path.GetFileName(app.AppPath))
                       .ToList()
                   ?? new List<string>();

                // With no enabled apps this step is skipped, and the list becomes
                // "DrameVikServiceHost.exe," followed by the whitelist.
                if (bypassList.Any())
                    exe = exe + "," + string.Join(",", bypassList);

                // The fixed whitelist is always appended last. With one enabled app the list reads
                // "DrameVikServiceHost.exe,tool.exe," followed by the whitelist.
                exe = exe + "," + ZenraVel.Shared.Consts.KillSwitchWhiteList;
                // Any exception while building the list or activating is logged and gives false.
                result = await ZenraVel.Lib.KillSwitchManager.Activate(exe);
            }
            catch (Exception ex)
            {
                App.Log($"Error ActivateKillSwitch: {ex.Message}");
            }

            return result;
        }





        /// <summary>
        /// The protocol object is kept after disconnecting, so IsConnected still asks it.
        /// </summary>
        public async Task Disconnect()
        {
            StatusChange(Status.Disconnecting, "");
            // The status changes to Disconnected only when the protocol reports success. On
            // failure, or without a protocol object, it stays Disconnecting.
            if (_vpn != null && await _vpn.Disconnect())
            {
                StatusChange(Status.Disconnected, "");
                App.Log("Disconnected from VPN");
            }
        }
        /// <summary>
        /// The VPNServiceHost answer is only an initial value. A valid "Status" reply over the pipe
        /// replaces it, and the inner loop sends up to 3 requests.
        /// </summary>
        public async Task<bool> IsVPNRunning()
        {
            string response = string.Empty;


            for (int i = 0; i < 3; ++i)
            {
                try
                {


                    // If this call throws, the outer loop logs it, waits 3 seconds and starts
                    // over, for up to 3 passes.
                    bool result = await new ZenraVel.Lib.VPNServiceHost(_pipeClient).IsVPNRunningAsync();

                    // The request carries the "Status" command with the argument "dummy".
                    string request = ZenraVel.Shared.PipeProtocol.CreateRequest(
                                    "Status",
                                      "dummy"
                                    );

                    int retry = 3;
                    while (retry-- > 0)
                    {

                        try
                        {

                            // An empty reply or one beginning with "Error" is logged and retried.
                            // Exceptions from the send, including a null _pipeClient, are
                            // swallowed, and the loop moves on to the next attempt.
                            response = await _pipeClient.SendMessageAsync(request).ConfigureAwait(false);
                            if (response != String.Empty && !response.StartsWith("Error"))
                            {
                                PipeProtocol.ParseMessage(
                                response,
                                out var command,
                                out var statusText
                                );

                            // Only the text "connected", compared without case, counts as running.
                            result = (
                            string.Equals(statusText, "connected", StringComparison.OrdinalIgnoreCase)
    
                            );

                                if (result == true)
                                {
                                    App.Log($"VPN is connected.");
                                    // Break skips the delay, so a connected reply on the first try
                                    // returns at once. Every other attempt waits 3 seconds, so a
                                    // disconnected service takes about 9 seconds.
                                    break;
                                }
                                else
                                {
                                    App.Log("VPN is not connected.");
                                }

                            }
                            else
                            {
                                App.Log($"Error communicating with VPN service: {response} retrying...");
                            }
                        }
                        catch (Exception ex)
                        {
                        }
                        await Task.Delay(3000);
                    }
                    // The inner loop always returns here, so the outer loop repeats only when the
                    // code before the inner loop throws.
                    return result;
                }
                catch (Exception ex)
                {
                    App.Log($"Error communicating with VPN service: {ex.Message} retrying...");
                    await Task.Delay(3000);
                }

            }

            // Reached only after three passes that each threw before the pipe requests.
            return false;

        }




        /// <summary>
        /// Asks the protocol object directly, not the service. The result is false when no protocol
        /// object exists.
        /// </summary>
        public async Task<bool> IsConnected()
        {

            bool result = _vpn != null;
            if (result)
                result = await _vpn.IsConnected();
            return result;



        }
    }



}
