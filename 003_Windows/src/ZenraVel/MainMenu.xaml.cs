/*
 * Turns a click on a menu list item into an action. Settings, Split Tunneling and Report Issue
 * open or activate their windows through WindowsManager. About shows a modal dialog. The blog and
 * privacy items open web pages in the browser, falling back from the WinRT launcher to shell
 * execution and logging the error if both fail. After every selection the list is cleared so the
 * same item can be chosen again.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.Diagnostics;
using System.Threading.Tasks;
using Windows.System;

namespace ZenraVel
{
    public sealed partial class MainMenu : UserControl
    {
        public MainMenu()
        {
            this.InitializeComponent();
        }

        private async void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            ListBox listBox = sender as ListBox;
            // The items are expected to be strings. Text that matches no branch does nothing
            // except clear the selection.
            string v = (string)listBox.SelectedItem;

            if (v == "Settings") {
                WindowsManager.Instance.CreateOrActivateWindow<SettingsWindow>();
            } else if (v == "About") {
                await ShowAboutDialogAsync();
            } else if (v == "Split Tunneling") {
                WindowsManager.Instance.CreateOrActivateWindow<SplitTunneling>();
            } else if (v == "Report Issue") {
                WindowsManager.Instance.CreateOrActivateWindow<ReportIssueWindow>();
            } else if (v == "Riff Blog") {
                Uri uri = new Uri("https://tunnelapp.example/blog/");
                // Any exception from LaunchUriAsync falls through to Process.Start. If that also
                // fails, the error is only logged, so a failed launch never leaves this handler.
                try {
                    // First try the WinRT Launcher API
                    await Windows.System.Launcher.LaunchUriAsync(uri);
                } catch {
                    // Fallback to Process.Start with ProcessStartInfo
                    try {
                        Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                    } catch (Exception ex) {
                        App.Log("Failed to open URL: " + ex.Message);
                    }
                }
            } else if (v == "Privacy Policy") {
                Uri uri = new Uri("https://tunnelapp.example/eula/");
                try {
                    // First try the WinRT Launcher API
                    await Windows.System.Launcher.LaunchUriAsync(uri);
                } catch {
                    // Fallback to Process.Start with ProcessStartInfo
                    try {
                        Process.Start(new ProcessStartInfo(uri.AbsoluteUri) { UseShellExecute = true });
                    } catch (Exception ex) {
                        App.Log("Failed to open URL: " + ex.Message);
                    }
                }
            }

            // Clearing the selection fires SelectionChanged again with a null item. That null
            // matches no branch, so the second call only sets null again. Without this step,
            // clicking the same item twice would not raise the event a second time.
            listBox.SelectedItem = null;
        }

        private async Task ShowAboutDialogAsync() {
            // In a WinUI 3 desktop app a ContentDialog needs XamlRoot set to the tree it belongs
            // to, or ShowAsync fails.
            var dialog = new Microsoft.UI.Xaml.Controls.ContentDialog
            {
                Title = "About",
                Content = new AboutDialogPage(),
                PrimaryButtonText = "OK",
                XamlRoot = this.XamlRoot // This is the key part!
            };

            // The result is not used because the dialog only has OK. Exceptions from ShowAsync,
            // such as one raised when another dialog is already open, are swallowed so the menu
            // keeps working.
            try {
                // Show the dialog and wait for it to close
                var result = await dialog.ShowAsync();
            } catch (Exception) {
            }
        }
    }
}
