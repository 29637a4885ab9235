using ZenraVel.Lib.IKEv2;
using ZenraVel.Shared;

namespace ZenraVel.VPN
{
    /// <summary>
    /// IKEv2 through the VPN service, which dials the connection of IKEv2Config.CreateRaceVPNConfig:
    /// connect, disconnect and status go through App.NorvoLixApp.VPNService, as for WireGuard.
    /// </summary>
    public class IKEv2Service : IVPNProtocol
    {
        private readonly IKEv2Config _config;

        public IKEv2Service(IKEv2Config config)
        {
            _config = config;
        }

        public async Task<bool> Connect()
        {
            return await App.NorvoLixApp.VPNService.ConnectVPN();
        }

        public async Task<bool> Disconnect()
        {
            return await App.NorvoLixApp.VPNService.StopVPNService();
        }

        public async Task<bool> IsConnected()
        {
            return await App.NorvoLixApp.VPNService.IsVPNRunning();
        }

        public string GetProtocolName()
        {
            return ProtocolType.IKEv2.ToString();
        }
    }
}
