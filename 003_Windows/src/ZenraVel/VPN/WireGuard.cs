/*
 * Defines a WireGuard protocol object whose Connect, Disconnect and IsConnected only forward to
 * App.NorvoLixApp.VPNService, plus a lower-level path that configures a native wireguard.dll
 * adapter directly. On that path ApplyConfig reads the .conf file through WireGuardConfParser into
 * a WireGuardConfigData. ApplyWireGuardConfigWithDiagnostics then builds the interface, peer and
 * allowed-IP structs, marshals them back to back into one unmanaged buffer and passes it to
 * WireGuardSetConfiguration. ApplyConfig, ApplyWireGuardConfigWithDiagnostics and DeleteAdapter
 * return false while the adapter handle is zero. Two static helpers report the first IPv4 address
 * outside any tunnel and the IPv4 address of the tunnel adapter.
 */
using ZenraVel.Lib;
using ZenraVel.Shared;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Runtime.InteropServices;
using System.Net.NetworkInformation;

namespace ZenraVel.VPN
{
    /// <summary>
    /// Thin protocol wrapper: connect, disconnect and status go through App.NorvoLixApp.VPNService,
    /// while the native adapter calls below act on adapterHandle.
    /// </summary>
    public class WireGuard : IVPNProtocol
    {
        /// <summary>
        /// Path of the WireGuard .conf file that ApplyConfig hands to WireGuardConfParser.
        /// </summary>
        private string _configFile;
        // Create adapter
        [DllImport("wireguard.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern IntPtr WireGuardCreateAdapter(
            string name,
            string tunnelType,
            ref Guid requestedGUID);

        // Delete adapter
        [DllImport("wireguard.dll")]
        public static extern bool WireGuardDeleteAdapter(IntPtr adapter);

        // Optional: query tunnel state
        [DllImport("wireguard.dll")]
        public static extern bool WireGuardGetRunning(IntPtr adapter);


        /// <summary>
        /// The buffer passed here is laid out by ApplyWireGuardConfigWithDiagnostics as interface,
        /// then peer, then allowed IP, with configSize as its total byte length.
        /// </summary>
        [DllImport("wireguard.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.Cdecl)]
        public static extern bool WireGuardSetConfiguration(
            nint adapterHandle,
            nint configPtr,
            nuint configSize);

        /// <summary>
        /// IntPtr.Zero means no adapter; ApplyConfig and DeleteAdapter return false in that state.
        /// </summary>
        private IntPtr adapterHandle = IntPtr.Zero;
        private Guid adapterGuid = Guid.NewGuid();
        public WireGuardService _wireGuardService  = new WireGuardService();
        public WireGuard(string configFile, NorvoLixServicePipe pipe)
        {
             _configFile = configFile;
        }

        // Returns the first up, non-Wintun/non-loopback IPv4 address.
        // IMPORTANT: capture this BEFORE creating the adapter or bringing the tunnel up.
        public static IPAddress? GetPrimaryLocalIpBeforeVpn()
        {
            // Interfaces are checked in the order the system returns them, and the first IPv4
            // address of the first qualifying one wins; an interface with only IPv6 addresses is
            // passed over.
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                if (nic.OperationalStatus != OperationalStatus.Up) continue;
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Loopback) continue;
                if (nic.NetworkInterfaceType == NetworkInterfaceType.Tunnel) continue;

                // Skip Wintun/WireGuard adapters by name
                if (nic.Name.Contains("WireGuard", StringComparison.OrdinalIgnoreCase)) continue;
                if (nic.Description.Contains("WireGuard", StringComparison.OrdinalIgnoreCase)) continue;

                foreach (var addr in nic.GetIPProperties().UnicastAddresses)
                {
                    if (addr.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        return addr.Address;
                }
            }
            // Null when no up, non-loopback, non-tunnel interface has an IPv4 address, for example
            // when every adapter is down.
            return null;
        }

        // Returns the IPv4 address assigned to the tunnel adapter once it is up
        public static IPAddress? GetWireGuardAdapterIp()
        {
            foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
            {
                // Matched by name fragment, case-insensitively; any adapter whose name contains
                // "ZenraVel_WG" qualifies.
                if (!nic.Name.Contains("ZenraVel_WG", StringComparison.OrdinalIgnoreCase)) continue;
                // A matching adapter that is not Up is skipped, so the method returns null until
                // the tunnel is up.
                if (nic.OperationalStatus != OperationalStatus.Up) continue;

                foreach (var addr in nic.GetIPProperties().UnicastAddresses)
                {
                    if (addr.Address.AddressFamily == System.Net.Sockets.AddressFamily.InterNetwork)
                        return addr.Address;
                }
            }
            return null;
        }

        public async Task<bool> Connect()
        {
             return await App.NorvoLixApp.VPNService.ConnectVPN();
        }

        public async Task<bool> Disconnect()
        {
             return await App.NorvoLixApp.VPNService.StopVPNService();
        }

        /// <summary>
        /// Takes a process name without the .exe extension, as Process.GetProcessesByName expects,
        /// and is true when at least one such process exists.
        /// </summary>
        bool IsProcessRunning(string processName)
        {
                return Process.GetProcessesByName(processName).Length > 0;
        }

        /// <summary>
        /// Sequential layout puts the 16-byte Address at offset 0, AddressFamily at 16 and Cidr at
        /// 18; Size pads these 19 bytes to 24.
        /// </summary>
        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 24)]
        public struct WIREGUARD_ALLOWED_IP
        {
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 16)]
            public byte[] Address;       // Full 16 bytes reserved (v6 uses all, v4 uses first 4)
            public ushort AddressFamily; // 2 for IPv4, 23 for IPv6
            public byte Cidr;            // e.g. 32 for 10.0.0.1/32, 0 for 0.0.0.0/0 (full tunnel)
        }

        [System.Runtime.InteropServices.StructLayout(System.Runtime.InteropServices.LayoutKind.Sequential, Size = 28)]
        public struct WIREGUARD_ENDPOINT
        {
            public ushort sin_family; // Address family
            public ushort sin_port;   // Port (big endian — needs byte swap on little endian OS)
            /// <summary>
            /// Built from the address bytes read as a little-endian uint, so the octets
            /// keep network order in memory.
            /// </summary>
            public uint sin_addr;    // IPv4 address as uint
            [System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.ByValArray, SizeConst = 8)]
            public byte[] sin_zero;  // Padding to sockaddr_in size; Size = 28 covers the sockaddr_in6 of the native union
        }

        // ---------------------------------------------------------------
        // Structs
        // ---------------------------------------------------------------

        [StructLayout(LayoutKind.Sequential, Size = 80)]
        public struct WIREGUARD_INTERFACE
        {
            /// <summary>
            /// Natural alignment, ByValArray sizes and the 8-byte-rounded Size fix the layout, so
            /// field order and sizes must stay in step with the native struct.
            /// </summary>
            public WIREGUARD_INTERFACE_FLAG Flags;
            public ushort ListenPort;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] PrivateKey;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] PublicKey;
            public uint PeersCount;
        }

        /// <summary>
        /// Flag values are HAS_PUBLIC_KEY 1, HAS_PRIVATE_KEY 2 and HAS_LISTEN_PORT 4; the interface
        /// built below sets HAS_PRIVATE_KEY | HAS_LISTEN_PORT = 6, so its zero-filled PublicKey is
        /// not flagged as present.
        /// </summary>
        [Flags]
        public enum WIREGUARD_INTERFACE_FLAG : uint
        {
            HAS_PRIVATE_KEY = 1 << 1,
            HAS_PUBLIC_KEY = 1 << 0,
            HAS_LISTEN_PORT = 1 << 2,
        }

        /// <summary>
        /// No fixed Size is given, so Marshal.SizeOf derives the size from natural alignment,
        /// including the 28-byte Endpoint and the 8-byte counters;
        /// ApplyWireGuardConfigWithDiagnostics uses that size to place the allowed-IP entry right
        /// after the peer.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        public struct WIREGUARD_PEER
        {
            public WIREGUARD_PEER_FLAG Flags;
            public uint Reserved;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] PublicKey;
            [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
            public byte[] PresharedKey;
            public ushort PersistentKeepalive;
            public WIREGUARD_ENDPOINT Endpoint;
            public ulong TxBytes;
            public ulong RxBytes;
            public ulong LastHandshake;
            public uint AllowedIPsCount;
            // Followed immediately in memory by WIREGUARD_ALLOWED_IP[] — handle with care
        }

        [Flags]
        public enum WIREGUARD_PEER_FLAG : uint
        {
            HAS_PUBLIC_KEY = 1 << 0,
            HAS_ENDPOINT = 1 << 3,
            HAS_PERSISTENT_KEEPALIVE = 1 << 2,
            HAS_ALLOWED_IPS = 1 << 3,
        }


        /// <summary>
        /// Builds a configuration with one peer and one allowed IP and applies it in a single
        /// native call. Bad base64 keys, an unparsable endpoint IP or a bad CIDR throw before any
        /// unmanaged memory is allocated. Returns false for a zero handle or when
        /// WireGuardSetConfiguration reports failure.
        /// </summary>
        public static bool ApplyWireGuardConfigWithDiagnostics(
     nint adapterHandle,
     string privateKeyBase64,
     string peerPublicKeyBase64,
     string endpointIp,
     ushort endpointPort,
     string allowedIpCidr = "0.0.0.0/0")
        {
            if (adapterHandle == IntPtr.Zero)
                return false;

            var iface = new WIREGUARD_INTERFACE
            {
                Flags = WIREGUARD_INTERFACE_FLAG.HAS_PRIVATE_KEY | WIREGUARD_INTERFACE_FLAG.HAS_LISTEN_PORT,
                ListenPort = 51820,
                PrivateKey = Convert.FromBase64String(privateKeyBase64),
                PublicKey = new byte[32],
                PeersCount = 1
            };

            // sin_port goes through htons: port 51820 (0xCA6C) is stored as 0x6CCA, so its bytes
            // land in memory in network order on a little-endian machine.
            var peer = new WIREGUARD_PEER
            {
                Flags =
                    WIREGUARD_PEER_FLAG.HAS_PUBLIC_KEY |
                    WIREGUARD_PEER_FLAG.HAS_ENDPOINT |
                    WIREGUARD_PEER_FLAG.HAS_PERSISTENT_KEEPALIVE |
                    WIREGUARD_PEER_FLAG.HAS_ALLOWED_IPS,
                PublicKey = Convert.FromBase64String(peerPublicKeyBase64),
                PresharedKey = new byte[32],
                PersistentKeepalive = 25,
                AllowedIPsCount = 1,
                Endpoint = new WIREGUARD_ENDPOINT
                {
                    sin_family = 2, // AF_INET
                    sin_port = htons(endpointPort),
                    sin_addr = BitConverter.ToUInt32(
                        IPAddress.Parse(endpointIp).GetAddressBytes(), 0),
                    sin_zero = new byte[8],
                }
            };

            var parts = allowedIpCidr.Split(',')[0].Trim().Split('/');
            var allowed = new WIREGUARD_ALLOWED_IP
            {
                AddressFamily = 2, // AF_INET
                Address = PadAddress(parts[0]),
                Cidr = byte.Parse(parts[1]),
            };

            int ifaceSize = Marshal.SizeOf(typeof(WIREGUARD_INTERFACE));
            int peerSize = Marshal.SizeOf(typeof(WIREGUARD_PEER));
            int allowedSize = Marshal.SizeOf(typeof(WIREGUARD_ALLOWED_IP));
            // Only the sum of the three struct sizes; nothing else sits between them in the
            // buffer.
            int total = ifaceSize + peerSize + allowedSize;

            // One allocation holds all three structs back to back, at offsets 0, ifaceSize and
            // ifaceSize + peerSize.
            nint ptr = Marshal.AllocHGlobal(total);
            try
            {
                var p = ptr;
                // fDeleteOld is false because the freshly allocated block holds no earlier
                // structure whose contents need freeing.
                Marshal.StructureToPtr(iface, p, false);
                p += ifaceSize;
                Marshal.StructureToPtr(peer, p, false);
                p += peerSize;
                Marshal.StructureToPtr(allowed, p, false);

                bool ok = WireGuardSetConfiguration(
                    adapterHandle,
                    ptr,
                    (nuint)total);

                if (!ok)
                {
                    int err = Marshal.GetLastWin32Error();
                    return false;
                }
                return true;
            }
            finally
            {
                // Freed on every path once the native call has returned, including when
                // StructureToPtr throws.
                Marshal.FreeHGlobal(ptr);
            }
        }

        // Byte-swap a ushort (host → big endian for network byte order)
        private static ushort htons(ushort val)
            => (ushort)(((val & 0xFF) << 8) | ((val >> 8) & 0xFF));

        // Pad an IP string to a 16-byte array
        private static byte[] PadAddress(string ip)
        {
            var bytes = IPAddress.Parse(ip).GetAddressBytes();
            return bytes.Concat(new byte[16 - bytes.Length]).ToArray();
        }

        /// <summary>
        /// Returns false without reading the file when there is no adapter; otherwise errors from
        /// reading or parsing the file propagate as exceptions instead of a false result.
        /// </summary>
        bool ApplyConfig()
        {
            if (adapterHandle == IntPtr.Zero)
                return false;

            // ----------------------------------------------------------
            // 1. Parse the .conf file
            // ----------------------------------------------------------
            var config = WireGuardConfParser.Parse(_configFile);

            // ----------------------------------------------------------
            // 2. Apply it to the adapter
            // ----------------------------------------------------------
            bool ok = ApplyWireGuardConfigWithDiagnostics(
                adapterHandle: adapterHandle,
                privateKeyBase64: config.PrivateKey,
                peerPublicKeyBase64: config.PeerPublicKey,
                endpointIp: config.EndpointIp,
                endpointPort: config.EndpointPort,
                allowedIpCidr: config.AllowedIpCidr
            );
            return ok;
        }


        // ---------------------------------------------------------------
        // Cleanup
        // ---------------------------------------------------------------

        public bool DeleteAdapter()
        {
            // With no adapter there is nothing to delete, so the result is false; otherwise the
            // native call's result is returned.
            if (adapterHandle == IntPtr.Zero)
                return false;

            return WireGuardDeleteAdapter(adapterHandle);
        }

        public async Task<bool> IsConnected()
        {
            App.Log("Checking WireGuard connection status");
            return await App.NorvoLixApp.VPNService.IsVPNRunning();
        }



        public string GetProtocolName()
        {
            return ProtocolType.WireGuard.ToString();
        }
    }

    /// <summary>
    /// Plain holder filled by WireGuardConfParser.Parse; string fields stay null and numeric ones
    /// zero when the file lacks the key.
    /// </summary>
    public class WireGuardConfigData
    {
        public string? PrivateKey;
        public ushort ListenPort;
        public string? PeerPublicKey;
        public string? EndpointIp;
        public ushort EndpointPort;
        public string? AllowedIpCidr;
        public byte PersistentKeepalive;
    }

    public static class WireGuardConfParser
    {
        /// <summary>
        /// Reads the file line by line, tracking whether the current section is [Interface] or
        /// [Peer]. Keys before any section header are ignored, and a repeated key overwrites the
        /// earlier value, so with several [Peer] sections each field holds the last value seen.
        /// </summary>
        public static WireGuardConfigData Parse(string path)
        {
            var lines = File.ReadAllLines(path);
            var config = new WireGuardConfigData();
            bool inInterface = false;
            bool inPeer = false;

            foreach (var rawLine in lines)
            {
                var line = rawLine.Trim();
                // After trimming, only whole lines starting with # are skipped as comments.
                if (line.StartsWith("#") || line == "")
                    continue;

                if (line.Equals("[Interface]", StringComparison.OrdinalIgnoreCase))
                {
                    inInterface = true;
                    inPeer = false;
                    continue;
                }

                if (line.Equals("[Peer]", StringComparison.OrdinalIgnoreCase))
                {
                    inInterface = false;
                    inPeer = true;
                    continue;
                }

                // Splitting into at most two parts keeps the '=' padding of base64 keys:
                // "PrivateKey = abc=" gives key "PrivateKey" and value "abc=".
                var parts = line.Split('=', 2);
                if (parts.Length != 2)
                    continue;

                var key = parts[0].Trim();
                var value = parts[1].Trim();

                if (inInterface)
                {
                    if (key.Equals("PrivateKey", StringComparison.OrdinalIgnoreCase))
                        config.PrivateKey = value;
                    else if (key.Equals("ListenPort", StringComparison.OrdinalIgnoreCase))
                        config.ListenPort = ushort.Parse(value);
                }
                else if (inPeer)
                {
                    if (key.Equals("PublicKey", StringComparison.OrdinalIgnoreCase))
                    {
                        config.PeerPublicKey = value;
                    }
                    else if (key.Equals("AllowedIPs", StringComparison.OrdinalIgnoreCase))
                    {
                        config.AllowedIpCidr = value;
                    }
                    else if (key.Equals("Endpoint", StringComparison.OrdinalIgnoreCase))
                    {
                        // Text before the first ':' becomes EndpointIp and the text after it the
                        // port, so "host:51820" gives port 51820; a missing ':' makes endpoint[1]
                        // throw, and ushort.Parse throws above 65535.
                        var endpoint = value.Split(':');
                        config.EndpointIp = endpoint[0];
                        config.EndpointPort = ushort.Parse(endpoint[1]);
                    }
                    else if (key.Equals("PersistentKeepalive", StringComparison.OrdinalIgnoreCase))
                    {
                        // byte.Parse limits PersistentKeepalive to 0–255; larger values throw
                        // OverflowException.
                        config.PersistentKeepalive = byte.Parse(value);
                    }
                }
            }

            return config;
        }
    }
}
