namespace ZenraVel.Shared
{
    /// <summary>
    /// Defines constant values used throughout the application.
    /// </summary>
    public static class Consts
    {
        /// <summary>
        /// Maximum length of a message in bytes.
        /// </summary>
        public const int MaxMessageLength = 1024; // 1 KB

        /// <summary>
        /// Timeout duration in milliseconds.
        /// </summary>
        public const int TimeoutMilliseconds = 5000; // 5 seconds

        // zenraVel Service Configuration
        public const string ZenraVelServiceName = "DrameVikService";
        public const string KillSwitchServiceName = "DrameVik_KillSwitch";
        public const string ZenraVelServiceDescription = "DrameVik Tunnel Service";
        /// <summary>
        /// This value and NorvoLixNetFilterFilePath are the same bare file name, with no directory.
        /// </summary>
        public const string NorvoLixNetFilterFileName = "dramevik_netfilter.exe";
        public const string WelraTixFileName = "DrameVikServiceHost.exe";
        public const string NorvoLixNetFilterFilePath = "dramevik_netfilter.exe";
        public const string DNSLeakProtectorFilePath = "dramevik_dns.exe";
        /// <summary>
        /// Tunnel and config names are used as-is. Renaming one leaves anything already created
        /// under the old name unmatched.
        /// </summary>
        public const string WGConfigName = "ZenraVel_WG";
        public const string V2RayConfigNameFilePath = "config.json";
        public const string V2RayConfigName = "ZenraVel_V2Ray";
        public const string IKEv2ConnectionName = "ZenraVel_IKEv2";
        public const string IKEv2ConfigNameFilePath = "ZenraVel_IKEv2.pbk";
        public const string V2RayFilePath = "v2ray.exe";

        /// <summary>
        /// A single comma-separated string with no spaces around entries. Most entries are
        /// executable file names, but not all of them are. A process that should keep network
        /// access under the kill switch has to be added here.
        /// </summary>
        public static string KillSwitchWhiteList =
            "DrameVik.exe," +
            "lsass.exe," + 
            "winlogon.exe," +
            "services.exe," +
            "csrss.exe," +
            "dwm.exe," +
            "taskhostw.exe," +
            "RuntimeBroker.exe," +
            "SearchUI.exe," +
            "SearchApp.exe," + 
            "ShellExperienceHost.exe," +
            "smartscreen.exe," +
            "WmiPrvSE.exe," +
            "wuauserv," +
            "v2ray.exe," +
            "dramevik_netfilter.exe," +
            "dramevik_dns.exe," +
            "WireShark.exe";
    }
}
