using ZenraVel.Shared;

namespace ZenraVel.Lib
{
    /// <summary>
    /// Asks the VPN service over its command pipe whether the tunnel is up.
    /// </summary>
    public class VPNServiceHost
    {
        private readonly NorvoLixServicePipe _pipe;

        public VPNServiceHost(NorvoLixServicePipe pipe)
        {
            _pipe = pipe;
        }

        public async Task<bool> IsVPNRunningAsync()
        {
            var response = await _pipe.SendMessageAsync(PipeProtocol.CreateRequest(PipeCommand.VPNServiceStatus, string.Empty));
            PipeProtocol.ParseMessage(response, out _, out var status);
            return status == "connected";
        }
    }
}
