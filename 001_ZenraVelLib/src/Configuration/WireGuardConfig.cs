namespace ZenraVel.Lib.Configuration
{
    /// <summary>
    /// A WireGuard configuration: the [Interface] section and each [Peer] section as key/value pairs.
    /// </summary>
    public class WireGuardConfig
    {
        public Dictionary<string, string> Interface { get; } = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        public List<Dictionary<string, string>> Peers { get; } = new List<Dictionary<string, string>>();

        /// <summary>
        /// Null when the text has no [Interface] with a PrivateKey or no [Peer] with a PublicKey.
        /// </summary>
        public static WireGuardConfig Parse(string configText)
        {
            if (string.IsNullOrWhiteSpace(configText))
            {
                return null;
            }

            var config = new WireGuardConfig();
            Dictionary<string, string> section = null;
            foreach (var rawLine in configText.Split('\n'))
            {
                var line = rawLine.Split('#')[0].Trim();
                if (line.Equals("[Interface]", StringComparison.OrdinalIgnoreCase))
                {
                    section = config.Interface;
                }
                else if (line.Equals("[Peer]", StringComparison.OrdinalIgnoreCase))
                {
                    section = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
                    config.Peers.Add(section);
                }
                else if (section != null && line.IndexOf('=') > 0)
                {
                    int eq = line.IndexOf('=');
                    section[line.Substring(0, eq).Trim()] = line.Substring(eq + 1).Trim();
                }
            }

            bool valid = config.Interface.ContainsKey("PrivateKey") && config.Peers.Any(p => p.ContainsKey("PublicKey"));
            return valid ? config : null;
        }
    }
}
