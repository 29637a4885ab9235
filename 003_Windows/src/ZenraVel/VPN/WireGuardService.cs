/*
 * Manages the background service through two routes: InstallService runs DrameVikServiceHost.exe
 * with install arguments, and StopService stops the Windows service "DrameVikService" through
 * ServiceController and then uninstalls it via ServiceHelper. Both run their blocking work inside
 * Task.Run, catch exceptions and log them, and report success as a bool.
 */
using ZenraVel.Lib;
using ZenraVel.Shared;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.ServiceProcess;
using System.Threading.Tasks;

namespace ZenraVel.VPN
{
    public class WireGuardService
    {
        private string _tunnelName = "WireGuardTunnelService";
        private const string ServiceHostFilePath = "DrameVikServiceHost.exe";
        public WireGuardService()
        {

        }

        /// <summary>
        /// The arguments default to "/install" and the config path; with start they become
        /// "/install-start", the path, the host file name and "WireGuard". A null path is passed as
        /// an empty argument so the later positions do not shift.
        /// </summary>
        public async Task<bool> InstallService(string configFilePath, bool start = false)
        {
            bool result = false;
            await Task.Run(async () =>
                {
                    // Path.GetFileName returns the constant unchanged, since it has no directory
                    // part.
                    string brokerFileName = Path.GetFileName(ServiceHostFilePath);
                    var args = new List<string> { "/install", configFilePath ?? string.Empty };

                    if (start)
                    {
                        args = new List<string> { "/install-start", configFilePath ?? string.Empty, brokerFileName, ProtocolType.WireGuard.ToString() };
                    }

                    try
                    {
                        var processInfo = new ProcessStartInfo
                        {
                            FileName = ServiceHostFilePath,
                            UseShellExecute = false,
                            RedirectStandardOutput = true,
                            CreateNoWindow = true
                        };
                        foreach (var arg in args)
                        {
                            // ArgumentList passes each entry as a separate argument with its own
                            // quoting, so a config path containing spaces stays one argument.
                            processInfo.ArgumentList.Add(arg);
                        }

                        using (var process = Process.Start(processInfo))
                        {
                            // Reading stdout to the end before WaitForExit keeps the child from
                            // blocking on a full output pipe.
                            string output = process.StandardOutput.ReadToEnd();
                            process.WaitForExit();

                            App.Log("wireguard broker service executed.");
                            // result becomes true once the process has exited, whatever its exit
                            // code; only an exception, such as a failure to start the process,
                            // leaves it false.
                            result = true;
                        }

                    }
                    catch (Exception ex)
                    {
                        App.Log("Error starting WireGuard service: " + ex.Message);
                    }
                }
            );
            return result;
        }

        public bool RemoveService(string tunnelName, bool force = false)
        { 
            return true;
        }

        public async Task<bool> StopService()
        {
            string serviceName = "DrameVikService";
            bool stopped = false;
            bool uninstalled = false;
            await Task.Run(() =>
            {
                try
                {

                    // If the service does not exist, reading Status throws and stopped stays
                    // false, but the uninstall step below still runs.
                    using (var sc = new ServiceController(serviceName))
                    {
                        if (sc.Status != ServiceControllerStatus.Stopped &&
                            sc.Status != ServiceControllerStatus.StopPending)
                        {
                            sc.Stop();
                            // A service already Stopped or StopPending skips this wait; otherwise
                            // WaitForStatus throws System.ServiceProcess.TimeoutException after 10
                            // seconds, which the catch below logs, leaving stopped false.
                            sc.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(10));
                        }
                        stopped = true;
                    }

                }
                catch (Exception ex)
                {
                    App.Log($"Error stopping service '{serviceName}': {ex.Message}");
                }

                try
                {
                    // Uninstall the service through ServiceHelper
                    if (ServiceHelper.UninstallService(serviceName))
                    {
                        App.Log($"Service '{serviceName}' uninstalled successfully.");
                        uninstalled = true;
                    }
                    else
                    {
                        App.Log($"Failed to uninstall service '{serviceName}'.");
                    }
                }
                catch (Exception )
                { 
                     App.Log($"Failed to uninstall service '{serviceName}'.");
                }
            });

            // True only when both the stop and the uninstall succeeded; a service that was already
            // stopped still needs a successful uninstall.
            return stopped && uninstalled;
        }
    }

}
