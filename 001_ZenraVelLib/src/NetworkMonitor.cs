/*
 * Reports network reachability and answers questions about interfaces. StartMonitoring stores the
 * callbacks in static fields and hooks address changes. Each change then runs an HTTP probe and
 * reports "connected" or "disconnected" through the availability callback. StopMonitoring unhooks
 * the handler. The two static lookups scan all interfaces: one checks whether an IPv4 interface
 * index has a gateway, and the other maps an adapter name to its IPv4 index.
 */
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace ZenraVel.Lib
{
    public static class NetworkMonitor
    {
       static bool IsVPNConnected = false;

       static Action<string> onAddressChanged;

        static Action<string> onAvailbilityChanged;

        /// <summary>
        /// Each call overwrites the callbacks and adds another subscription, so after two calls one
        /// address change runs the probe twice.
        /// </summary>
        public static void StartMonitoring(Action<string> onAddressChanged, Action<string> onAvailbilityChanged)
        {
             NetworkMonitor.onAddressChanged = onAddressChanged;
             NetworkMonitor.onAvailbilityChanged = onAvailbilityChanged;
   
            NetworkChange.NetworkAddressChanged += NetworkChange_NetworkAddressChanged;

        }

        private static async Task<bool> IsInternetAccessibleAsync()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
                {
                    // connecttest.txt replies with "Microsoft Connect Test" and status 200. Useful for direct connection check
                    var response = await client.GetAsync("https://www.msftconnecttest.com/connecttest.txt");
                    return response.IsSuccessStatusCode;
                }
            }
            catch
            {
                return false;
            }
        }

     
        static void NetworkChange_NetworkAddressChanged(object sender, EventArgs e)
        {
             
            // Blocks the thread raising the event until the probe ends, which takes at most about
            // the 2 s client timeout. onAvailbilityChanged must be non-null here, since it is
            // invoked without a null check.
            if (IsInternetAccessibleAsync().Result)
            {
                onAvailbilityChanged.Invoke("connected");
            }
            else
            {
                onAvailbilityChanged.Invoke("disconnected");
             }
        }
        /// <summary>
        /// True when the interface with IPv4 index ifIndex lists an IPv4 gateway. Gateways are
        /// listed for default routes only, whether through a router or on-link (0.0.0.0).
        /// </summary>
        public static bool IsDefaultRouteOnInterface(int ifIndex)
        {
            // Get IPv4 Statistics to check if route info is available

            IPGlobalStatistics ipStats = IPGlobalProperties.GetIPGlobalProperties().GetIPv4GlobalStatistics();

            // Loop through all network interfaces to find a default route (0.0.0.0/0)
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                foreach (GatewayIPAddressInformation gateway in nic.GetIPProperties().GatewayAddresses)
                {
                    // Only IPv4 gateways count, so an interface with only IPv6 gateways is passed
                    // over.
                    if (gateway.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                    {
                        var ipv4Props = nic.GetIPProperties().GetIPv4Properties();
                        // Index is the IPv4 interface index, so ifIndex must come from the same
                        // numbering, for example from GetVpnAdapterIndex.
                        if (ipv4Props != null && ipv4Props.Index == ifIndex)
                        {
                            return true; // Default route uses this interface
                        }
                    }
                }
            }

            return false;
        }

        public static int GetVpnAdapterIndex(string adapterName)
        {
            foreach (NetworkInterface nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Matches the interface's Name, not its description, in any letter case. The first
                // match with IPv4 properties wins, and -1 means none was found.
                if (nic.Name.Equals(adapterName, StringComparison.OrdinalIgnoreCase))
                {
                    var ipv4Props = nic.GetIPProperties().GetIPv4Properties();
                    if (ipv4Props != null)
                    {
                        return ipv4Props.Index;
                    }
                }
            }
            return -1; // Not found
        }

        private static void OnNetworkEvent(object sender, NetworkAvailabilityEventArgs e)
        {

           // Produces text such as "Network availability changed: Available" when e.IsAvailable is
           // true.
           onAvailbilityChanged?.Invoke("Network availability changed: " + (e.IsAvailable ? "Available" : "Not available"));
        }

        public static void StopMonitoring()
        {
            NetworkChange.NetworkAddressChanged -= NetworkChange_NetworkAddressChanged;
            NetworkChange.NetworkAvailabilityChanged -= OnNetworkEvent;
        }

    }
}
