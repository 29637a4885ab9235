/*
 * Holds the user's application choices, account identifiers, consent flags and the list of apps
 * kept outside the tunnel, as plain settable properties with no validation.
 */
using ZenraVel.Shared;
using System.Collections.Generic;

namespace ZenraVel.Lib
{
public class AppSettings
    {
        public ProtocolType SelectedProtocol { get; set; }

        public bool IsAutoConnectEnabled { get; set; }
        public bool IsDarkModeEnabled { get; set; }
        public string Language { get; set; }
        public bool KillSwitchEnabled { get; set; }
        public bool AutoConnect { get; set; }
        public bool LaunchOnStartup { get; set; }
        public string PreferredServerCountry { get; set; }
        /// <summary>
        /// Unlike the other strings, which start null, PreferredServerCity starts empty.
        /// </summary>
        public string PreferredServerCity { get; set; } = string.Empty;
        public string LastConnectedServerId { get; set; }

        public string SelectedServerId { get; set; }
        public string SelectedHostName { get; set; }
        public string SelectedServerLocation { get; set; }

        public string DeviceId { get; set; }
        public string CustomerId { get; set; }

        public bool EULAAccepted { get; set; }
        public bool EULAAsked { get; set; }
        public bool CommunitySharing { get; set; }

        public string GoogleAnalyticsClientId { get; set; }
        public bool FirstOpenTracked { get; set; }

        public List<OutsideTunnelApp> BypassApps { get; set; } = new List<OutsideTunnelApp>();

        /// <summary>
        /// BypassApps starts as an empty list, assigned by both the initializer and the
        /// constructor.
        /// </summary>
        public AppSettings()
        {
            BypassApps = new List<OutsideTunnelApp>();
        }
    }
}
