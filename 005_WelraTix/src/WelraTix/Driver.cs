using System.ComponentModel;
using System.Runtime.InteropServices;

namespace WelraTix.Driver
{
    /// <summary>
    /// A WireGuard adapter, read through WireGuard's wireguard.dll (WireGuardNT). The adapter is
    /// opened for each read and closed again, so an instance holds no handle.
    /// </summary>
    public class Adapter
    {
        private const int ERROR_MORE_DATA = 234;

        [DllImport("wireguard.dll", ExactSpelling = true, CharSet = CharSet.Unicode, SetLastError = true)]
        private static extern IntPtr WireGuardOpenAdapter(string name);

        [DllImport("wireguard.dll", ExactSpelling = true)]
        private static extern void WireGuardCloseAdapter(IntPtr adapter);

        [DllImport("wireguard.dll", ExactSpelling = true, SetLastError = true)]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool WireGuardGetConfiguration(IntPtr adapter, byte[] config, ref uint bytes);

        private readonly string _name;

        private Adapter(string name)
        {
            _name = name;
        }

        /// <summary>
        /// Null when no adapter has that name.
        /// </summary>
        public static Adapter Open(string name)
        {
            IntPtr handle = WireGuardOpenAdapter(name);
            if (handle == IntPtr.Zero)
            {
                return null;
            }
            WireGuardCloseAdapter(handle);
            return new Adapter(name);
        }

        public Interface GetConfiguration()
        {
            IntPtr handle = WireGuardOpenAdapter(_name);
            if (handle == IntPtr.Zero)
            {
                throw new Win32Exception();
            }
            try
            {
                uint bytes = 0;
                byte[] buffer;
                do
                {
                    buffer = new byte[bytes];
                    if (WireGuardGetConfiguration(handle, buffer, ref bytes))
                    {
                        return Interface.Parse(buffer);
                    }
                }
                while (Marshal.GetLastWin32Error() == ERROR_MORE_DATA);
                throw new Win32Exception();
            }
            finally
            {
                WireGuardCloseAdapter(handle);
            }
        }
    }

    /// <summary>
    /// The interface's configuration as WireGuardGetConfiguration returns it: a WIREGUARD_INTERFACE,
    /// then each WIREGUARD_PEER followed by its WIREGUARD_ALLOWED_IP entries (all 8-byte aligned).
    /// </summary>
    public class Interface
    {
        private const int InterfaceSize = 80, PeersCountOffset = 72;
        private const int PeerSize = 136, TxBytesOffset = 104, RxBytesOffset = 112, AllowedIPsCountOffset = 128;
        private const int AllowedIPSize = 24;

        public Peer[] Peers { get; private set; }

        internal static Interface Parse(byte[] buffer)
        {
            var peers = new Peer[BitConverter.ToUInt32(buffer, PeersCountOffset)];
            int offset = InterfaceSize;
            for (int i = 0; i < peers.Length; i++)
            {
                peers[i] = new Peer
                {
                    TxBytes = BitConverter.ToUInt64(buffer, offset + TxBytesOffset),
                    RxBytes = BitConverter.ToUInt64(buffer, offset + RxBytesOffset)
                };
                offset += PeerSize + (int)BitConverter.ToUInt32(buffer, offset + AllowedIPsCountOffset) * AllowedIPSize;
            }
            return new Interface { Peers = peers };
        }
    }

    public class Peer
    {
        public ulong RxBytes { get; set; }
        public ulong TxBytes { get; set; }
    }
}
