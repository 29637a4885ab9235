using System.Diagnostics;
using System.IO.Pipes;
using ZenraVel.Lib;
using ZenraVel.Lib.Persistence;
using ZenraVel.Shared;
using Xunit;

namespace WelraTix.Tests
{
    /// <summary>
    /// Starts DrameVikServiceHost.exe as the kill switch service the way mono-service runs it, with a
    /// settings file where the service reads it (put back afterwards), and talks to its pipes.
    /// </summary>
    public class ServiceHostTests : IDisposable
    {
        private static readonly string SettingsFile = ZenraVelLib.AppFolderPaths.GetSettingsFilePath();
        private readonly string _savedSettings = File.Exists(SettingsFile) ? File.ReadAllText(SettingsFile) : null;
        private Process _host;

        private void StartKillSwitchService(bool killSwitchEnabled)
        {
            var settings = new AppSettings { KillSwitchEnabled = killSwitchEnabled };
            settings.BypassApps.Add(new OutsideTunnelApp { AppName = "Tool", AppPath = "/apps/tool.exe", IsEnabled = true });
            settings.BypassApps.Add(new OutsideTunnelApp { AppName = "Off", AppPath = "/apps/off.exe", IsEnabled = false });
            Assert.True(new AppStorageManager(SettingsFile).SaveData("Settings", settings, "settings").Result);

            var lockFile = Path.Combine(Path.GetTempPath(), "zv-host-" + Guid.NewGuid().ToString("N") + ".lock");
            var psi = new ProcessStartInfo("mono-service", $"--no-daemon -l:{lockFile} {Consts.WelraTixFileName} /killswitch run")
            {
                WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory,
                UseShellExecute = false
            };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            _host = Process.Start(psi);
        }

        /// <summary>Connects (waiting for the server to come up), sends each line and collects the replies.</summary>
        private static List<string> Exchange(string pipeName, params string[] lines)
        {
            var deadline = DateTime.UtcNow.AddSeconds(30);
            while (true)
            {
                try
                {
                    using (var client = new NamedPipeClientStream(".", pipeName, PipeDirection.InOut))
                    {
                        client.Connect(500);
                        var reader = new StreamReader(client);
                        var writer = new StreamWriter(client) { AutoFlush = true };
                        return lines.Select(line => { writer.WriteLine(line); return reader.ReadLine(); }).ToList();
                    }
                }
                catch (Exception) when (DateTime.UtcNow < deadline)
                {
                    Thread.Sleep(300);
                }
            }
        }

        [Fact]
        public void KillSwitchServiceAnswersItsPipeAndStartsTheNetfilter()
        {
            StartKillSwitchService(killSwitchEnabled: false);

            var replies = Exchange(PipeCommand.KillswitchPipeServer, "Hello:", "Status:", "StartKillSwitch:3", "Bogus:x");
            Assert.Equal(new[] { "Response:OK", "Response:disconnected", "Response:OK", "Error Unknown command" }, replies);

            var status = Exchange(PipeCommand.KillswitchProcessPipeServer, "status").Single();
            Assert.StartsWith("OK active DrameVikServiceHost.exe,tool.exe,DrameVik.exe,", status);
            Assert.Contains("lsass.exe", status);
            Assert.DoesNotContain("off.exe", status);
        }

        [Fact]
        public void KillSwitchServiceStartsTheNetfilterWhenEnabledInSettings()
        {
            StartKillSwitchService(killSwitchEnabled: true);
            Assert.StartsWith("OK active DrameVikServiceHost.exe,tool.exe,", Exchange(PipeCommand.KillswitchProcessPipeServer, "status").Single());
        }

        [Theory]
        [InlineData("/install")]
        [InlineData("/install-killswitch")]
        public void InstallThatScCannotDoExitsWithFailure(string command)
        {
            var psi = new ProcessStartInfo("mono", $"{Consts.WelraTixFileName} {command}") { WorkingDirectory = AppDomain.CurrentDomain.BaseDirectory, UseShellExecute = false };
            psi.EnvironmentVariables["MONO_IOMAP"] = "all";
            using (var install = Process.Start(psi))
            {
                Assert.True(install.WaitForExit(30000));
                Assert.Equal(1, install.ExitCode);
            }
        }

        [Fact]
        public void DefaultRouteIsFoundOnEachInterfaceWithAnIPv4Gateway()
        {
            foreach (var nic in System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces())
            {
                var properties = nic.GetIPProperties();
                if (!nic.Supports(System.Net.NetworkInformation.NetworkInterfaceComponent.IPv4))
                    continue;
                bool hasGateway = properties.GatewayAddresses.Any(g => g.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork);
                Assert.Equal(hasGateway, NetworkMonitor.IsDefaultRouteOnInterface(properties.GetIPv4Properties().Index));
            }
        }

        public void Dispose()
        {
            if (_host != null)
            {
                Process.Start("kill", _host.Id.ToString()).WaitForExit();
                _host.WaitForExit(10000);
            }
            Process.Start("pkill", "-f " + Consts.NorvoLixNetFilterFileName).WaitForExit();
            if (_savedSettings == null)
            {
                File.Delete(SettingsFile);
            }
            else
            {
                File.WriteAllText(SettingsFile, _savedSettings);
            }
        }
    }
}
