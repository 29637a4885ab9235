/*
 * Enumerates the tunnel protocol choices, numbered implicitly from WireGuard as zero.
 */
namespace ZenraVel.Shared
{
    public enum ProtocolType
    {
        WireGuard,
        WireGuardTCP,
        V2Ray,
        IKEv2,
        Automatic,
        Socks5,
        OpenVPN,
        Shadowsocks
    }
}
