using System;

namespace ZenraVel.VPN
{
    public class VPNConnectionEventArgs : EventArgs
    {
        public Status ConnectionStatus { get; set; }
        public string StatusText { get; set; } = string.Empty;
    }
}
