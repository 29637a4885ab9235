using System;
using System.Net.NetworkInformation;
using ZenraVel.Lib;

namespace WelraTix
{
    public static class NetworkMonitor
    {
        static string pipeName = "ZenraVelPipe";
        static string vpnAdapterName = "ZenraVel_WG"; // Your WireGuard tunnel adapter name
        static bool IsVPNConnected = false;
        private static string vpnConfigFile = null;

        private static Action<string> onAddressChanged = null;
        private static Action<string> onAvailbilityChanged = null;

        public static void StartMonitoring(string configFile, Action<string> onAddressChanged, Action<string> onAvailbilityChanged)
        {
            NetworkMonitor.onAddressChanged = onAddressChanged;
            NetworkMonitor.onAvailbilityChanged = onAvailbilityChanged;
            vpnConfigFile = configFile;
            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;
            NetworkChange.NetworkAvailabilityChanged += OnNetworkEvent;
        }

        private static void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
            onAddressChanged?.Invoke($"Network event detected. Checking VPN status...");
        }

        public static bool IsDefaultRouteOnInterface(int ifIndex)
        {
            // Get the global IP properties from the .NET object-oriented stack
            var ipProps = IPGlobalProperties.GetIPGlobalProperties();

            var ipv4Stats = ipProps.GetIPv4GlobalStatistics();

            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (var gateway in nic.GetIPProperties().GatewayAddresses)
                {
                    // Any IPv4 gateway marks a default route (0.0.0.0/0), through a router or on-link (0.0.0.0)
                    if (gateway.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        if (nic.GetIPProperties().GetIPv4Properties()?.Index == ifIndex)
                        {
                            return true;
                        }
                    }
                }
            }
            return false;
        }

        public static int GetVpnAdapterIndex(string adapterName)
        {
            // Find the interface by its string name
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.Name.Equals(adapterName, StringComparison.OrdinalIgnoreCase))
                {
                    IPv4InterfaceProperties ipv4Props = nic.GetIPProperties().GetIPv4Properties();
                    if (ipv4Props != null)
                    {
                        return ipv4Props.Index; // This is the critical ifIndex
                    }
                }
            }

            return -1; // Not found
        }

        private static void CheckVpnStatus()
        {
            try
            {
                var adapter = Service.GetAdapter("");
                var cfg = adapter.GetConfiguration();
                bool hasPeers = cfg != null && cfg.Peers != null && cfg.Peers.Length > 0;
            }
            catch (Exception)
            {
            }
        }

        private static string DetectWireGuardAdapterName(string configFile)
        {
            string baseName = System.IO.Path.GetFileNameWithoutExtension(configFile);
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Check if tunnel adapter (WireGuard uses Tunnel type)
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel &&
                    nic.Name.Equals(baseName, StringComparison.OrdinalIgnoreCase))
                {
                    return nic.Name;
                }
            }
            // Fallback: first tunnel adapter
            return System.Linq.Enumerable.FirstOrDefault(
                NetworkInterface.GetAllNetworkInterfaces(),
                nic => nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel
            )?.Name ?? string.Empty;
        }

        private static void CheckVpnAdapterPresence()
        {
            bool found = false;
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.Name.Contains(vpnAdapterName))
                {
                    found = true;
                    break;
                }
            }
        }

        private static void OnNetworkEvent(object sender, NetworkAvailabilityEventArgs e)
        {
            onAvailbilityChanged?.Invoke($"Network availability changed: {(e.IsAvailable ? "Available" : "Not available")}");
        }

        public static void StopMonitoring()
        {
            NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;
            NetworkChange.NetworkAvailabilityChanged -= OnNetworkEvent;
        }
    }
}
