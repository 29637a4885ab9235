using Microsoft.UI.Xaml.Controls;
using ZenraVel.Lib;

namespace ZenraVel
{
    /// <summary>
    /// Content of MainMenu's About dialog: the app's name and version.
    /// </summary>
    public sealed partial class AboutDialogPage : Page
    {
        public AboutDialogPage()
        {
            this.InitializeComponent();
            VersionText.Text = "Version " + ZenraVelLib.GetExecutableVersion();
        }
    }
}
