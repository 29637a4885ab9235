using ZenraVel.Lib.Persistence;
using ZenraVel.Shared;

namespace ZenraVel.Lib.IKEv2;

/// <summary>
/// The IKEv2 connection to dial: its name, the phonebook that holds it, and the selected server.
/// </summary>
public class IKEv2Config
{
    public string ConnectionName { get; set; }
    public string PhonebookPath { get; set; }
    public string ServerAddress { get; set; }
    public IKEv2AuthType AuthType { get; set; }

    public static IKEv2Config CreateRaceVPNConfig()
    {
        var settings = new AppStorageManager(ZenraVelLib.AppFolderPaths.GetSettingsFilePath()).ReadData<AppSettings>("Settings", "settings");
        return new IKEv2Config
        {
            ConnectionName = Consts.IKEv2ConnectionName,
            PhonebookPath = Path.Combine(ZenraVelLib.AppFolderPaths.CommonApplicationDataFolder, Consts.IKEv2ConfigNameFilePath),
            ServerAddress = settings?.SelectedHostName,
            AuthType = IKEv2AuthType.Certificate
        };
    }
}
