using System;

namespace ZenraVel.Shared
{
    /// <summary>
    /// Represents an application that bypasses VPN tunnel routing.
    /// </summary>
    public class OutsideTunnelApp
    {
        /// <summary>
        /// Gets or sets the name of the application.
        /// </summary>
        public string AppName { get; set; }

        /// <summary>
        /// Gets or sets the full path to the application executable.
        /// </summary>
        public string AppPath { get; set; }

        /// <summary>
        /// Gets or sets whether this app should bypass the VPN tunnel.
        /// </summary>
        public bool IsEnabled { get; set; }

        /// <summary>
        /// Gets or sets the icon of the application (optional, for UI display).
        /// </summary>
        public byte[] Icon { get; set; } = Array.Empty<byte>();
    }
}
