/*
 * Loads the stored settings into a SettingsViewModel and the protocol combo box, then turns each
 * later user change into a settings save and, for some options, a system action. The constructor
 * fills both before attaching the PropertyChanged and SelectionChanged handlers, so the initial
 * values cause no saves. After that, each toggle flows from the view model to
 * ViewModel_PropertyChanged, into App.NorvoLixApp.Settings and SaveSettings. The kill switch,
 * startup and auto-connect cases then call the VPN service, KillSwitchManager or StartupManager.
 */
using ZenraVel.Lib;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Threading.Tasks;
using Windows.Foundation;
using Windows.Foundation.Collections;

namespace ZenraVel.Settings
{
    public sealed partial class SettingsPage : Page
    {
        public SettingsViewModel ViewModel;
        /// <summary>
        /// Set only while the handler writes back a failed LaunchAtStartup change, so the
        /// notification that write raises is ignored instead of starting another save and system
        /// update.
        /// </summary>
        private bool _revertingLaunchAtStartup;
        public SettingsPage()
        {
            this.InitializeComponent();
            this.ViewModel = new SettingsViewModel();
            // These are set before the handler is attached below, so loading saved values does
            // not fire saves or service calls.
            ViewModel.KillSwitchEnabled = App.NorvoLixApp.Settings.KillSwitchEnabled;
            ViewModel.AutoConnect = App.NorvoLixApp.Settings.AutoConnect;
            ViewModel.ProxyAPIEnabled = App.NorvoLixApp.Settings.CommunitySharing;
            ViewModel.LaunchAtStartup = App.NorvoLixApp.Settings.LaunchOnStartup;
            this.DataContext = ViewModel;
            ViewModel.PropertyChanged += ViewModel_PropertyChanged;

            // Maps the stored protocol to a combo index: WireGuard 0, Automatic 1, Socks5 2,
            // OpenVPN 3, and any other value falls back to 0.
            if (App.NorvoLixApp.Settings.SelectedProtocol == Shared.ProtocolType.WireGuard)
            {
                ProtocolCombo.SelectedIndex = 0;
            }
            else if (App.NorvoLixApp.Settings.SelectedProtocol == Shared.ProtocolType.Automatic)
            {
                ProtocolCombo.SelectedIndex = 1;
            }
            else if (App.NorvoLixApp.Settings.SelectedProtocol == Shared.ProtocolType.OpenVPN)
            {
                ProtocolCombo.SelectedIndex = 3;
            }
            else if (App.NorvoLixApp.Settings.SelectedProtocol == Shared.ProtocolType.Socks5)
            {
                ProtocolCombo.SelectedIndex = 2;
            }
            else
            { 
                ProtocolCombo.SelectedIndex = 0;
            }

            // Attached only after the index is set, so the initial selection does not write or
            // save the protocol.
            ProtocolCombo.SelectionChanged += ProtocolCombo_SelectionChanged;
        }

        private async void ProtocolCombo_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var item = ProtocolCombo.SelectedItem;
           
            // Enum.Parse is case-sensitive here, so the selected item's string form must match a
            // ProtocolType name exactly; an item reading "Socks5" yields ProtocolType.Socks5,
            // while any other text throws.
            App.NorvoLixApp.Settings.SelectedProtocol = (Shared.ProtocolType) Enum.Parse(typeof(Shared.ProtocolType), item.ToString());
            // No UI work follows the save, so resuming off the UI thread changes nothing here.
            await App.NorvoLixApp.SaveSettings().ConfigureAwait(false);
        }

        /// <summary>
        /// Dispatches on the changed property name, which SetProperty supplies through
        /// CallerMemberName; each branch copies the new value into App.NorvoLixApp.Settings and
        /// saves before any system action, so the stored value is written even if that action
        /// fails.
        /// </summary>
        private async void ViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e == null)
                return;
            if (e.PropertyName == nameof(SettingsViewModel.KillSwitchEnabled))
            {
               // The toggle stays disabled for the whole stop and start sequence so a second flip
               // cannot start an overlapping one; the finally block re-enables it on every path.
               killswitchToggle.IsEnabled = false;
                try
                {
                    bool enabled = ViewModel.KillSwitchEnabled;

                    App.NorvoLixApp.Settings.KillSwitchEnabled = enabled;
                    await App.NorvoLixApp.SaveSettings();
                    try
                    {
                        if (enabled)
                        {
                            // A running kill switch service is stopped first so StartService
                            // starts it afresh rather than finding it already running.
                            if (App.NorvoLixApp.VPNService.IsKillSwitchServiceStarted())
                            {
                                await App.NorvoLixApp.VPNService.StopService("DrameVik_KillSwitch").ConfigureAwait(false);
                            }
                            // The result of StartService is discarded; failures surface here only
                            // as exceptions, which the catch below logs.
                            _ = await App.NorvoLixApp.VPNService.StartService("DrameVik_KillSwitch").ConfigureAwait(false);
                        }
                        else
                        {
                            await KillSwitchManager.StopKillSwitchServiceHost().ConfigureAwait(false);
                        }
                    }
                    catch (Exception ex)
                    {
                        // This step runs after the save, so the setting keeps the new value and
                        // the error is only logged.
                        App.Log("Error applying KillSwitchEnabled change: " + ex.Message);
                    }
                }
                catch (Exception ex)
                {
                    App.Log("Error handling KillSwitchEnabled change: " + ex.Message);
                }
                finally
                {

                    // UI update back on dispatcher
                    DispatcherQueue.TryEnqueue(() =>
                    {
                        // After ConfigureAwait(false) the code may be on a thread-pool thread, so
                        // the control is touched only through the dispatcher queue; if TryEnqueue
                        // returns false the toggle stays disabled.
                        killswitchToggle.IsEnabled = true;
                    });
                }
            }
            else if (e.PropertyName == nameof(SettingsViewModel.LaunchAtStartup))
            {
                if (_revertingLaunchAtStartup)
                    return;
                try
                {
                    bool enabled = ViewModel.LaunchAtStartup;

                    // Saved before the system call; if that call fails, the branch below writes
                    // and saves the previous value again.
                    App.NorvoLixApp.Settings.LaunchOnStartup = enabled;
                    await App.NorvoLixApp.SaveSettings();
                    if (!StartupManager.EnableLaunchAtStartup(enabled))
                    {
                        // The change is reverted in both the view model and settings when the
                        // system update fails. The revert raises this handler again, which
                        // ignores it.
                        _revertingLaunchAtStartup = true;
                        try
                        {
                            ViewModel.LaunchAtStartup = !enabled;
                        }
                        finally
                        {
                            // Cleared in finally so an exception from a PropertyChanged subscriber
                            // cannot leave later user changes ignored.
                            _revertingLaunchAtStartup = false;
                        }

                        App.NorvoLixApp.Settings.LaunchOnStartup = !enabled;
                        await App.NorvoLixApp.SaveSettings();

                        App.Log("Failed to update system startup setting.");
                    }
                }
                catch (Exception ex)
                {
                    App.Log("Error handling LaunchAtStartup change: " + ex.Message);
                }
            }
            else if (e.PropertyName == nameof(SettingsViewModel.AutoConnect))
            {
                try
                {
                    bool enabled = ViewModel.AutoConnect;
                    App.NorvoLixApp.Settings.AutoConnect = enabled;
                    await App.NorvoLixApp.SaveSettings();
                    // Runs after the save, so if it throws, AutoConnect stays saved with the new
                    // value and the error is only logged.
                    App.NorvoLixApp.VPNService.SetServiceStartupType(enabled);
                }catch (Exception ex)
                {
                    App.Log("Error handling AutoConnect change: " + ex.Message);
                }
            }
            else if (e.PropertyName == nameof(SettingsViewModel.ProxyAPIEnabled))
            {
                // The view model's ProxyAPIEnabled is persisted under the CommunitySharing
                // setting, with no further system action.
                App.NorvoLixApp.Settings.CommunitySharing = ViewModel.ProxyAPIEnabled;
                await App.NorvoLixApp.SaveSettings();
            }
        }
    }
}
