using System.Diagnostics;
using System.Runtime.InteropServices;
using System.ServiceProcess;
using ZenraVel.Lib;
using ZenraVel.Lib.IKEv2;
using ZenraVel.Shared;

namespace WelraTix
{
    /// <summary>
    /// Installs and removes the Windows services (sc.exe), runs the WireGuard tunnel (tunnel.dll),
    /// and starts and stops the tunnel's helper processes. Where Windows, its service manager or
    /// WireGuard's DLLs are missing, each call logs the failure and returns.
    /// </summary>
    public static class Service
    {
        private static Process _redirector;
        private static Process _dnsLeakProtector;
        private static Process _v2ray;

        [DllImport("tunnel.dll", EntryPoint = "WireGuardTunnelService", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.I1)]
        private static extern bool WireGuardTunnelService(string configFile);

        private static string ExePath => Path.Combine(ZenraVelLib.AppFolderPaths.ApplicationDirectory, Consts.WelraTixFileName);

        /// <summary>
        /// Creates the VPN service, which runs this exe with "/service &lt;protocol&gt;". WireGuard's
        /// tunnel service needs the network stack and an unrestricted service SID. True when sc
        /// created it.
        /// </summary>
        public static async Task<bool> Add(ProtocolType protocol, string serviceName, string displayName)
        {
            return await Task.Run(() =>
            {
                bool created = RunSc($"create \"{serviceName}\" binPath= \"\\\"{ExePath}\\\" /service {protocol}\" start= demand depend= Nsi/TcpIp DisplayName= \"{displayName}\"");
                if (created)
                {
                    RunSc($"sidtype \"{serviceName}\" unrestricted");
                }
                return created;
            });
        }

        /// <summary>
        /// Creates the kill switch service, which runs this exe with "/killswitch run" at boot. True
        /// when sc created it.
        /// </summary>
        public static bool AddKillSwitch(string serviceName)
        {
            return RunSc($"create \"{serviceName}\" binPath= \"\\\"{ExePath}\\\" /killswitch run\" start= auto DisplayName= \"{serviceName}\"");
        }

        /// <summary>
        /// Stops and deletes the service; with killswitch, also ends the netfilter processes.
        /// </summary>
        public static async Task<bool> RemoveAsync(string serviceName, bool killswitch)
        {
            await StopAsync(serviceName);
            if (killswitch)
            {
                Program.StopAllRedirProcesses();
            }
            return ServiceHelper.UninstallService(serviceName);
        }

        public static async Task StopAsync(string serviceName)
        {
            await Task.Run(() =>
            {
                try
                {
                    using (var service = new ServiceController(serviceName))
                    {
                        if (service.Status != ServiceControllerStatus.Stopped && service.Status != ServiceControllerStatus.StopPending)
                        {
                            service.Stop();
                            service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(15));
                        }
                    }
                }
                catch (Exception ex)
                {
                    Program.Log1($"Stopping service {serviceName} failed: {ex.Message}");
                }
            });
        }

        /// <summary>
        /// Runs WireGuard's tunnel service from the config file; returns when the tunnel stops.
        /// </summary>
        public static void Run(string configFile)
        {
            try
            {
                Program.Log1("WireGuard tunnel service ended, result " + WireGuardTunnelService(configFile));
            }
            catch (Exception ex)
            {
                Program.Log1("WireGuard tunnel service failed: " + ex.Message);
            }
        }

        /// <summary>
        /// The WireGuard adapter named after the config file without extension, or null.
        /// </summary>
        public static Driver.Adapter GetAdapter(string configFileName)
        {
            try
            {
                return Driver.Adapter.Open(Path.GetFileNameWithoutExtension(configFileName));
            }
            catch (Exception ex)
            {
                Program.Log1("Opening WireGuard adapter failed: " + ex.Message);
                return null;
            }
        }

        public static Task<bool> StartKillSwitch(string appList, bool enable, int ifIdx)
        {
            return Task.FromResult(enable && KillSwitchManager.Run(appList, ifIdx));
        }

        public static async Task StartRedirector(string appList)
        {
            await StopRedirector();
            _redirector = ProcessHelpers.StartChildProcess(Consts.NorvoLixNetFilterFileName, $"{appList} redirect", Program.logger);
        }

        public static async Task StopRedirector()
        {
            await StopProcess(_redirector);
            _redirector = null;
        }

        public static Task StartDNSLeakProtector(int ifIdx)
        {
            _dnsLeakProtector = ProcessHelpers.StartChildProcess(Consts.DNSLeakProtectorFilePath, ifIdx.ToString(), Program.logger);
            return Task.CompletedTask;
        }

        public static async Task StopDNSLeakProtector()
        {
            await StopProcess(_dnsLeakProtector);
            _dnsLeakProtector = null;
        }

        public static bool StartV2RayProcess(string configFile)
        {
            _v2ray = ProcessHelpers.StartChildProcess(Consts.V2RayFilePath, $"run -c \"{configFile}\"", Program.logger);
            return _v2ray != null;
        }

        public static async Task StopV2RayProcess()
        {
            await StopProcess(_v2ray);
            _v2ray = null;
        }

        /// <summary>
        /// Dials the IKEv2 connection from its phonebook with rasdial; true when it connected.
        /// </summary>
        public static bool StartIKEv2Connection()
        {
            var config = IKEv2Config.CreateRaceVPNConfig();
            Program.Log1($"Dialing IKEv2 connection {config.ConnectionName} to {config.ServerAddress}");
            return RunTool("rasdial", $"\"{config.ConnectionName}\" /phonebook:\"{config.PhonebookPath}\"");
        }

        private static async Task StopProcess(Process process)
        {
            try
            {
                if (process != null && !process.HasExited)
                {
                    process.Kill(true);
                    await process.WaitForExitAsync();
                }
            }
            catch (Exception ex)
            {
                Program.Log1("Stopping helper process failed: " + ex.Message);
            }
        }

        private static bool RunSc(string arguments)
        {
            return RunTool(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "sc.exe"), arguments);
        }

        /// <summary>
        /// Runs a command line tool to its end and logs its output; true when it exits with 0.
        /// </summary>
        private static bool RunTool(string fileName, string arguments)
        {
            try
            {
                var psi = new ProcessStartInfo(fileName, arguments)
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    CreateNoWindow = true
                };
                using (var process = Process.Start(psi))
                {
                    string output = process.StandardOutput.ReadToEnd();
                    process.WaitForExit();
                    Program.Log1($"{Path.GetFileName(fileName)} {arguments}: exit {process.ExitCode} {output}");
                    return process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                Program.Log1($"{Path.GetFileName(fileName)} {arguments} failed: {ex.Message}");
                return false;
            }
        }
    }
}
