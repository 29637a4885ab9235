using System.Net.NetworkInformation;
using System.Net.Sockets;
using ZenraVel.Lib;
using Xunit;

namespace ZenraVel.Tests;

public class NetworkMonitorTests
{
    [Fact]
    public void DefaultRouteIsFoundOnEachInterfaceWithAnIPv4Gateway()
    {
        foreach (var nic in NetworkInterface.GetAllNetworkInterfaces())
        {
            var properties = nic.GetIPProperties();
            if (!nic.Supports(NetworkInterfaceComponent.IPv4))
                continue;
            bool hasGateway = properties.GatewayAddresses.Any(g => g.Address.AddressFamily == AddressFamily.InterNetwork);
            Assert.Equal(hasGateway, NetworkMonitor.IsDefaultRouteOnInterface(properties.GetIPv4Properties().Index));
        }
    }
}
