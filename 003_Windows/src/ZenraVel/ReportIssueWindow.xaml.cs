using Microsoft.UI.Xaml;
using System.Diagnostics;
using ZenraVel.Lib;

namespace ZenraVel
{
    /// <summary>
    /// Sends the user's report through their mail client, with the app and OS versions.
    /// </summary>
    public sealed partial class ReportIssueWindow : Window
    {
        public ReportIssueWindow()
        {
            this.InitializeComponent();
        }

        private async void SendButton_Click(object sender, RoutedEventArgs e)
        {
            string body = $"{IssueText.Text}\n\nVersion: {ZenraVelLib.GetExecutableVersion()}\nOS: {ZenraVelLib.GetOSVersion()}";
            Uri uri = new Uri("mailto:support@tunnelapp.example?subject=" + Uri.EscapeDataString("Report Issue") + "&body=" + Uri.EscapeDataString(body));
            try {
                await Windows.System.Launcher.LaunchUriAsync(uri);
            } catch {
                try {
                    Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                } catch (Exception ex) {
                    App.Log("Failed to open mail client: " + ex.Message);
                    return;
                }
            }
            Close();
        }
    }
}
