/*
 * Watches WMI for network adapters being created or removed and raises an event carrying the
 * matching NetworkInterface for each one. Start snapshots the current interfaces and begins a WQL
 * subscription. Watcher_EventArrived then resolves each event's adapter GUID against the live
 * interface list, falls back to that snapshot for deletions, and refreshes the snapshot. Stop ends
 * and disposes the watcher. A separate availability check keeps a last-known state so that each
 * drop in availability is reported once.
 */
using System;
using System.Linq;
using System.Management;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Threading.Tasks;

namespace ZenraVel.Lib
{

    public class AdapterMonitor
    {
        private ManagementEventWatcher watcher;

        public event AdapterEventHandler VPNAdapterAdded;
        public event AdapterEventHandler VPNAdapterDeleted;

        public event InternetDisconnectedEventHandler InternetDisconnected;

        public delegate void AdapterEventHandler(NetworkInterface adapter);
        public delegate void InternetDisconnectedEventHandler();

        System.Timers.Timer internetCheckTimer;

        private bool wasInternetAvailable = true;

        private NetworkInterface[] knownAdapters = new NetworkInterface[0];

        /// <summary>
        /// Returns the first interface whose description contains "WireGuard" in any letter case,
        /// or null when none does.
        /// </summary>
        public static NetworkInterface GetWireGuardInterface()
        {
            return NetworkInterface.GetAllNetworkInterfaces()
                .Where(nic => nic.Description.IndexOf("WireGuard", StringComparison.OrdinalIgnoreCase) >= 0)
                .FirstOrDefault();
        }

        public void Start()
        {

            // WITHIN 2 makes WMI poll every 2 seconds, so an event can arrive up to that long
            // after the change. __InstanceOperationEvent also covers modification events, which
            // the handler ignores.
            var watchQuery = new WqlEventQuery(
                "SELECT * FROM __InstanceOperationEvent WITHIN 2 WHERE TargetInstance ISA 'Win32_NetworkAdapter'");

            knownAdapters = NetworkInterface.GetAllNetworkInterfaces();
            watcher = new ManagementEventWatcher(watchQuery);
            watcher.EventArrived += Watcher_EventArrived;
            watcher.Start();
        }


        private async Task<bool> IsInternetAccessibleAsync()
        {
            try
            {
                using (var client = new HttpClient { Timeout = TimeSpan.FromSeconds(2) })
                {
                    var response = await client.GetAsync("https://www.msftconnecttest.com/connecttest.txt");
                    return response.IsSuccessStatusCode;
                }
            }
            catch
            {
                return false;
            }
        }

        private void CheckInternetConnectivity()
        {
            bool isAvailable = NetworkInterface.GetIsNetworkAvailable();

            // wasInternetAvailable starts true, so the first unavailable reading raises
            // InternetDisconnected. Later unavailable readings stay silent until an available one
            // resets the flag.
            if (!isAvailable && wasInternetAvailable)
            {
                wasInternetAvailable = false;
                InternetDisconnected?.Invoke();
            }
            else if (isAvailable)
            {
                wasInternetAvailable = true;
            }
        }

        private void Watcher_EventArrived(object sender, EventArrivedEventArgs e)
        {
            string eventType = e.NewEvent.ClassPath.ClassName;
            ManagementBaseObject targetInstance = (ManagementBaseObject)e.NewEvent["TargetInstance"];
            string guid = targetInstance["GUID"]?.ToString() ?? "";

            // The adapter is looked up when the event arrives. A deleted adapter that is no longer
            // listed is taken from the adapters seen at Start or at the last creation or deletion.
            var current = NetworkInterface.GetAllNetworkInterfaces();
            var adapter = (eventType == "__InstanceDeletionEvent" ? current.Concat(knownAdapters) : current)
                .FirstOrDefault(nic => string.Equals(nic.Id, guid, StringComparison.OrdinalIgnoreCase));
            // Modification events fall through both branches, so they leave the snapshot untouched
            // and raise nothing.
            if (eventType == "__InstanceCreationEvent" || eventType == "__InstanceDeletionEvent")
            {
                knownAdapters = current;
            }

            if (eventType == "__InstanceCreationEvent")
            {
                // Both events fire for any adapter whose GUID matches an interface, not only for
                // VPN adapters. They run on the watcher's callback thread, not on the thread that
                // called Start.
                if (adapter != null)
                {
                    VPNAdapterAdded?.Invoke(adapter);
                }
            }
            else if (eventType == "__InstanceDeletionEvent")
            {
                if (adapter != null)
                {
                    VPNAdapterDeleted?.Invoke(adapter);
                }
            }
        }

        public void Stop()
        {
            watcher?.Stop();
            watcher?.Dispose();
        }
    }
}
