/*
 * Receives Network List Manager callbacks through a COM-visible sink and turns network additions
 * and removals into .NET events carrying the matching NetworkInterface. Register creates the sink
 * and subscribes it through NetworkEventsRegistration, which creates the manager object, finds its
 * INetworkEvents connection point and advises the sink. Each callback resolves its GUID against
 * the interfaces present at that moment. When nothing matches, it only writes a console line.
 * Connectivity and property change callbacks are accepted and ignored.
 */
using System;
using System.Collections.Generic;
using System.Net.NetworkInformation;
using System.Runtime.InteropServices;
using System.Runtime;
using System.Linq;

namespace ZenraVel.Lib
{
    /// <summary>
    /// ComVisible with no generated class interface lets COM call the sink through the
    /// INetworkEvents interface it implements.
    /// </summary>
    [ComVisible(true)]
    [ClassInterface(ClassInterfaceType.None)]
    public class NetworkEvents : INetworkEvents
    {
        public delegate void AdapterEventHandler(NetworkInterface adapter);
        public event AdapterEventHandler AdapterAdded;
        public event AdapterEventHandler AdapterDeleted;

        public static NetworkEvents Register()
        {
            var sink = new NetworkEvents();
            IConnectionPoint cp;
            NetworkEventsRegistration.RegisterNetworkEvents(sink, out cp);
            Console.WriteLine("Network events registered.");
            return sink;
        }

        /// <summary>
        /// The adapter is looked up when the callback runs, so one that is already gone only
        /// produces the not-found log line.
        /// </summary>
        public void NetworkAdded(ref Guid networkId)
        {
            var adapter = FindAdapterByNetworkId(networkId);
            if (adapter != null)
            {
                LogStatus("Network added: " + adapter.Name);
                AdapterAdded?.Invoke(adapter);
            }
            else
            {
                LogStatus($"Network added: Adapter not found for networkId {networkId}");
            }
        }

        public void NetworkDeleted(ref Guid networkId)
        {
            var adapter = FindAdapterByNetworkId(networkId);
            if (adapter != null)
            {
                LogStatus("Network deleted: " + adapter.Name);
                AdapterDeleted?.Invoke(adapter);
            }
            else
            {
                LogStatus($"Network deleted: Adapter not found for networkId {networkId}");
            }
        }

        public void NetworkConnectivityChanged(ref Guid networkId, NLM_CONNECTIVITY newConnectivity)
        {
        }

        public void NetworkPropertyChanged(ref Guid networkId, NLM_NETWORK_PROPERTY_CHANGE flags)
        {
        }

        private void LogStatus(string msg)
        {
            Console.WriteLine($"[{DateTime.Now:HH:mm:ss}] {msg}");
        }

        private NetworkInterface FindAdapterByNetworkId(Guid networkId)
        {
            // Format "B" wraps the hyphenated GUID in braces, and the comparison ignores case, so
            // it matches an Id written in that form in either case.
            string idStr = networkId.ToString("B");

            return NetworkInterface.GetAllNetworkInterfaces()
                .FirstOrDefault(nic => string.Equals(nic.Id, idStr, StringComparison.OrdinalIgnoreCase));
        }
    }

    public static class NetworkEventsRegistration
    {
        /// <summary>
        /// Subscribes a INetworkEvents sink for interface events on Network List Manager.
        /// </summary>
        public static int RegisterNetworkEvents(NetworkEvents eventSink, out IConnectionPoint connectionPoint)
        {
            const string CLSID_NetworkListManager = "DCB00C01-570F-4A9B-8D69-199FDBA5723B";
            const string IID_IConnectionPointContainer = "B196B286-BAB4-101A-B69C-00AA00341D07";
            const string IID_INetworkEvents = "DCB00008-570F-4A9B-8D69-199FDBA5723B";

            // Resolves the manager's COM class from its CLSID, and Activator then creates the
            // object. The as cast yields null rather than throwing when the object lacks
            // IConnectionPointContainer.
            Type nlmType = Type.GetTypeFromCLSID(new Guid(CLSID_NetworkListManager));
            var cpc = Activator.CreateInstance(nlmType) as IConnectionPointContainer;
            if (cpc == null) throw new InvalidCastException("Failed to cast to IConnectionPointContainer.");

            Guid iidEvents = new Guid(IID_INetworkEvents);
            cpc.FindConnectionPoint(ref iidEvents, out connectionPoint);

            int cookie;
            // The returned cookie identifies this subscription and is the value
            // UnregisterNetworkEvents passes to Unadvise.
            connectionPoint.Advise(eventSink, out cookie);
            return cookie;
        }

        /// <summary>
        /// Unregisters a INetworkEvents sink for interface events on Network List Manager.
        /// </summary>
        public static void UnregisterNetworkEvents(IConnectionPoint connectionPoint, int cookie)
        {
            connectionPoint.Unadvise(cookie);
        }
    }
}
