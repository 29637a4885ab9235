using ZenraVel.Shared;

namespace ZenraVel.VPN
{
    /// <summary>
    /// V2Ray through the VPN service, which runs v2ray with the config file: connect, disconnect
    /// and status go through App.NorvoLixApp.VPNService, as for WireGuard.
    /// </summary>
    public class V2RayService : IVPNProtocol
    {
        private readonly string _configFile;

        public V2RayService(string configFile)
        {
            _configFile = configFile;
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
            return ProtocolType.V2Ray.ToString();
        }
    }
}
