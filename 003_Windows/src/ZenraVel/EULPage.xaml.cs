/*
 * Shows a page that asks the user to accept community sharing. Accepting turns the setting on,
 * saves it and raises RequestClose with true. Declining raises RequestClose with false and leaves
 * the setting as it was. The read button opens the agreement in the browser, trying the WinRT
 * launcher first and shell execution second, and logs the error if both fail.
 */
using System;
using System.Diagnostics;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Windows.System;

namespace ZenraVel
{
    public sealed partial class EULPage : Page {
        public EULPage() {
            this.InitializeComponent();
        }

        /// <summary>
        /// The host subscribes to this event and decides how to close the page; the flag tells it
        /// whether the user accepted.
        /// </summary>
        public event EventHandler<bool> RequestClose;

        async void Button_Click(object sender, RoutedEventArgs e) {
            App.NorvoLixApp.Settings.CommunitySharing = true;
            // Awaited before RequestClose is raised so the setting is saved before the host closes
            // or replaces the page.
            await App.NorvoLixApp.SaveSettings();
            RequestClose?.Invoke(this, true);
        }

        void btnNotNow_Click(object sender, RoutedEventArgs e) {
        }

        private async void btnReadEULA_Click(object sender, RoutedEventArgs e) {
            Uri eulaUri = new Uri("https://tunnelapp.example/eula");
            
            try {
                // First try the WinRT Launcher API
                await Windows.System.Launcher.LaunchUriAsync(eulaUri);
            } catch {
                // Fallback to Process.Start with ProcessStartInfo
                try {
                    // UseShellExecute makes the OS open the address with the default browser
                    // instead of trying to run it as an executable.
                    Process.Start(new ProcessStartInfo(eulaUri.AbsoluteUri) { UseShellExecute = true });
                } catch (Exception ex) {
                    App.Log("Failed to open URL: " + ex.Message);
                }
            }
        }

        private void btnDecline_Click(object sender, RoutedEventArgs e) {
            RequestClose?.Invoke(this, false);
        }

    }
}
