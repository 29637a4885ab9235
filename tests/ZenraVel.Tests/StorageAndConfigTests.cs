using ZenraVel.Lib;
using ZenraVel.Lib.Configuration;
using ZenraVel.Lib.Persistence;
using ZenraVel.Shared;
using Xunit;

namespace ZenraVel.Tests;

public class StorageAndConfigTests
{
    private sealed class WindowPos
    {
        public int Left { get; set; }
        public int Top { get; set; }
    }

    [Fact]
    public async Task StorageKeepsOtherContainersAndKeys()
    {
        var file = Path.Combine(Directory.CreateTempSubdirectory("zv-store").FullName, "settings.json");
        var storage = new AppStorageManager(file);
        Assert.Null(storage.ReadData<AppSettings>("Settings", "settings"));

        var settings = new AppSettings { KillSwitchEnabled = true, SelectedProtocol = ProtocolType.V2Ray };
        settings.BypassApps.Add(new OutsideTunnelApp { AppName = "Tool", AppPath = @"C:\Apps\tool.exe", IsEnabled = true });
        Assert.True(await storage.SaveData("Settings", settings, "settings"));
        Assert.True(await storage.SaveData("Windows", new WindowPos { Left = 10, Top = 20 }, "ZenraVel.MainWindow"));
        Assert.True(await storage.SaveData("Windows", new WindowPos { Left = 5 }, "ZenraVel.SettingsWindow"));

        var reread = new AppStorageManager(file);
        var back = reread.ReadData<AppSettings>("Settings", "settings");
        Assert.True(back.KillSwitchEnabled);
        Assert.Equal(ProtocolType.V2Ray, back.SelectedProtocol);
        Assert.Equal(@"C:\Apps\tool.exe", back.BypassApps.Single().AppPath);
        Assert.Equal(20, reread.ReadData<WindowPos>("Windows", "ZenraVel.MainWindow").Top);
        Assert.Equal(5, reread.ReadData<WindowPos>("Windows", "ZenraVel.SettingsWindow").Left);
        Assert.Null(reread.ReadData<WindowPos>("Windows", "ZenraVel.Missing"));
        Assert.Null(reread.ReadData<WindowPos>("Missing", "ZenraVel.MainWindow"));

        File.WriteAllText(file, "{ not json");
        Assert.Null(reread.ReadData<AppSettings>("Settings", "settings"));
    }

    [Fact]
    public void WireGuardConfigNeedsInterfaceKeyAndPeerKey()
    {
        const string valid = "[Interface]\r\nPrivateKey = abc=\r\nAddress = 10.0.0.2/32\r\n\r\n[Peer]\r\nPublicKey = def=\r\nEndpoint = 127.0.0.1:51820\r\n";
        var config = WireGuardConfig.Parse(valid);
        Assert.Equal("abc=", config.Interface["PrivateKey"]);
        Assert.Equal("127.0.0.1:51820", config.Peers.Single()["Endpoint"]);

        Assert.Null(WireGuardConfig.Parse("[Interface]\nPrivateKey = abc=\n"));
        Assert.Null(WireGuardConfig.Parse("[Interface]\nAddress = 10.0.0.2/32\n[Peer]\nPublicKey = def=\n"));
        Assert.Null(WireGuardConfig.Parse("{\"error\": \"not found\"}"));
    }
}
