/*
 * Shows installed applications, each with a switch that decides whether it goes through the tunnel
 * or is added to the bypass list, and lets the user pick further executables by hand. A row's
 * IsIncluded is the opposite of the bypass flag: turning it off calls VPNService.AddByPassApp with
 * the file name and records the full path in Settings.BypassApps, and turning it on reverses both.
 * Loading streams apps in through a callback and inserts them sorted by name, while
 * _isInitializing suppresses saves. viewModellist keeps every loaded row, and ViewModel is what
 * the list view shows, rebuilt by the search box as a filtered copy.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using ZenraVel.Shared;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.Threading;
using System.Threading.Tasks;
using Windows.Win32;
using Windows.Win32.Foundation;
using Windows.Win32.UI.Shell;
using WinRT.Interop;
namespace ZenraVel
{
    public sealed partial class OutsideTunnelAppPage : Page
    {
        public OutsideTunnelAppPage()
        {
            this.InitializeComponent();
            // Set before Loaded fires so that no property change raised while the page is being
            // built reaches SaveDataItem.
            _isInitializing = true; // Flag to track initialization state            
            this.Loaded += OutsideTunnelAppPage_Loaded;
        }
        /// <summary>
        /// Holds every row, whether loaded or picked by hand, so a search can be cleared or
        /// narrowed without reloading the installed apps.
        /// </summary>
        private List<OutsideTunnelAppItem> viewModellist = new List<OutsideTunnelAppItem>();
        public ObservableCollection<OutsideTunnelAppItem> ViewModel { get; set; } = new ObservableCollection<OutsideTunnelAppItem>();
        public bool KillSwitchEnabled { get; set; }

        private bool _isInitializing = false;

        /// <summary>
        /// Writes one row's state both to the running VPN service and to the saved settings, with
        /// bypass being the inverse of IsIncluded.
        /// </summary>
        private async Task SaveDataItem(bool IsIncluded, OutsideTunnelAppItem item)
        {
            string appFilePath = item.AppPath;
            // For example, IsIncluded true gives enableByPass false, which removes the app from
            // the bypass list.
            bool enableByPass = !IsIncluded;
            // The service call runs on a pool thread, and settings are only changed after it
            // returns.
            await Task.Run(() =>
            {
                if (enableByPass)
                {
                    // The service gets only the file name, for example "tool.exe" from a full
                    // path, while settings are keyed by the full path.
                    App.NorvoLixApp.VPNService.AddByPassApp(System.IO.Path.GetFileName(appFilePath));
                }
                else
                {
                    App.NorvoLixApp.VPNService.RemoveByPassApp(System.IO.Path.GetFileName(appFilePath));
                }
            });
            // An existing entry is updated in place, and otherwise a new entry is appended, so
            // each path has at most one entry added here; both branches then save.
            var app = App.NorvoLixApp.Settings.BypassApps.FirstOrDefault(x => x.AppPath == appFilePath);
            if (app != null)
            {
                app.IsEnabled = enableByPass;
                await App.NorvoLixApp.SaveSettings();
            }
            else
            {
                App.NorvoLixApp.Settings.BypassApps.Add(new ZenraVel.Shared.OutsideTunnelApp { AppPath = appFilePath, IsEnabled = enableByPass, AppName = item.AppName });
                await App.NorvoLixApp.SaveSettings();
            }

        }

        /// <summary>
        /// Saves a row's IsIncluded change, both for installed apps and for apps picked by hand.
        /// </summary>
        private async void Item_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // While loading, setting IsIncluded from the saved settings would otherwise save every
            // app back again.
            if (_isInitializing)
            {
                return; // Skip processing during initialization
            }
            if (e.PropertyName == nameof(OutsideTunnelAppItem.IsIncluded) && sender is OutsideTunnelAppItem item)
            {
                await SaveDataItem(item.IsIncluded, item);
            }
        }

        /// <summary>
        /// Rebuilds both lists on each Loaded event, so returning to the page does not duplicate
        /// rows.
        /// </summary>
        private async void OutsideTunnelAppPage_Loaded(object sender, RoutedEventArgs e)
        {
            _isInitializing = true;
            viewModellist.Clear();
            ViewModel.Clear();
            var cts = new CancellationTokenSource();
            try
            {
                await App.NorvoLixApp.GetInstalledApplicationsAsync(app =>
                {
                    var viewItem = new OutsideTunnelAppItem
                    {
                        AppPath = app.AppPath,
                        AppIcon = app.Icon,
                        AppName = app.AppName,
                        IsIncluded = true
                    };
                    // Subscribed before IsIncluded may be changed below; the _isInitializing flag
                    // keeps that change from saving.
                    viewItem.PropertyChanged += Item_PropertyChanged;
                    // Saved choices are matched to installed apps by AppPath, the same key
                    // SaveDataItem uses.
                    var existingApp = App.NorvoLixApp.Settings.BypassApps.FirstOrDefault(x => x.AppPath == app.AppPath);
                    if (existingApp != null)
                    {
                        // A saved entry with IsEnabled true, meaning bypassed, shows as not
                        // included.
                        viewItem.IsIncluded = !existingApp.IsEnabled;
                    }
                    viewModellist.Add(viewItem);

                    // insert the new item into the collection sorted by AppName
                    int index = 0;
                    // Stops at the first name that sorts after the new one, case-insensitive. With
                    // "Alpha" and "Delta" present, "charlie" passes "Alpha", breaks at "Delta",
                    // and is inserted at index 1.
                    for (index = 0; index < ViewModel.Count; index++)
                    {
                        if (string.Compare(ViewModel[index].AppName, viewItem.AppName, StringComparison.OrdinalIgnoreCase) > 0)
                        {
                            break;
                        }
                    }
                    ViewModel.Insert(index, viewItem);
                }, cts.Token, true);

                // Assigned once, after all apps have been added, and only if nothing has set a
                // source yet.
                if (mylistview.ItemsSource is null)
                {
                    mylistview.ItemsSource = ViewModel;
                }
            }
            catch (Exception ex)
            {
                App.Log("Error loading applications: " + ex.Message);
            }
            finally
            {
                // In finally so that an error while loading still re-enables saving for later user
                // changes.
                _isInitializing = false; // Re-enable event handling after initialization
            }

        }

        /// <summary>
        /// Helper to find a parent Window
        /// </summary>
        public static Window FindParentWindow(DependencyObject element)
        {
            // Walks up the visual tree and returns the first tracked window whose content shares a
            // XamlRoot with an element, or null if it reaches the root without a match.
            while (element != null)
            {
                if (element is FrameworkElement frameworkElement &&
                    frameworkElement.XamlRoot != null)
                {
                    foreach (var window in WindowsManager.Instance.ActiveWindows)
                    {
                        if (frameworkElement.XamlRoot == window.Content.XamlRoot)
                        {
                            return window;
                        }
                    }
                }

                element = VisualTreeHelper.GetParent(element);
            }

            return null;
        }
        internal static unsafe string ShowNativeFileDialog(HWND hwnd)
        {
            // Creates the COM object registered under this CLSID and uses it through the
            // IFileOpenDialog interface.
            var dlg = (IFileOpenDialog)Activator.CreateInstance(Type.GetTypeFromCLSID(new Guid("DC1C5A9C-E88A-4DDE-A5A1-60F82A20AEF7")));
            try
            {
                dlg.Show(hwnd);
            }
            catch (COMException ex) when (ex.HResult == unchecked((int)0x800704C7))
            {
                // A COMException with this HResult gives null, which Button_Click treats as no
                // file chosen; other COM errors propagate.
                return null;
            }
            dlg.GetResult(out var item);
            PWSTR psz;
            item.GetDisplayName(SIGDN.SIGDN_FILESYSPATH, &psz);
            // The text is copied into a managed string before the native buffer returned by
            // GetDisplayName is freed.
            var result = psz.ToString();
            PInvoke.CoTaskMemFree(psz.Value);
            return result;
        }
        private async void Button_Click(object sender, RoutedEventArgs e)
        {            
            var appFilePath = ShowNativeFileDialog((HWND)WindowNative.GetWindowHandle(FindParentWindow(this.Parent)));
            if (appFilePath is null) return;
            // The full path is used as the display name. IsEnabled true makes the picked app
            // bypassed at once, so the row starts with its switch off.
            var userSelectedApp = new OutsideTunnelApp { AppPath = appFilePath, IsEnabled = true, AppName = appFilePath };
            var newItem = new OutsideTunnelAppItem { AppName = userSelectedApp.AppName, AppPath = userSelectedApp.AppPath, IsIncluded = !userSelectedApp.IsEnabled };
            // Subscribed after IsIncluded is set in the initializer, so the only save for the new
            // row is the explicit call below.
            newItem.PropertyChanged += Item_PropertyChanged;
            viewModellist.Add(newItem);
            this.ViewModel.Add(newItem);
            await SaveDataItem(newItem.IsIncluded, newItem);
        }

        private void ToggleSwitch_IsEnabledChanged(object sender, DependencyPropertyChangedEventArgs e)
        {

        }

        private void ToggleSwitch_Toggled(object sender, RoutedEventArgs e)
        {
        }

        private void ToggleSwitch_Toggled_1(object sender, RoutedEventArgs e)
        {
            // Skip processing during initialization
            if (_isInitializing)
            {
                return;
            }
            if (sender is ToggleSwitch toggleSwitch)
            {
                // Rows are found through the switch's DataContext; a switch bound to anything else
                // is ignored.
                if (toggleSwitch.DataContext is not OutsideTunnelAppItem dataItem) return;
                var appFilePath = dataItem.AppPath;
                // Returns with no work when the item's IsIncluded already matches the switch's new
                // position.
                if (dataItem.IsIncluded == toggleSwitch.IsOn)
                    return; // No change, skip processing

                // Follows the same path as SaveDataItem, using the switch's new position and
                // running on the calling thread.
                bool enableByPass = !toggleSwitch.IsOn;
                if (enableByPass)
                {
                    App.NorvoLixApp.VPNService.AddByPassApp(System.IO.Path.GetFileName(appFilePath));
                }
                else
                {
                    App.NorvoLixApp.VPNService.RemoveByPassApp(System.IO.Path.GetFileName(appFilePath));
                }
                var app = App.NorvoLixApp.Settings.BypassApps.FirstOrDefault(x => x.AppPath == appFilePath);
                if (app != null)
                {
                    app.IsEnabled = enableByPass;
                    App.NorvoLixApp.SaveSettings();
                }
                else
                {
                    App.NorvoLixApp.Settings.BypassApps.Add(new ZenraVel.Shared.OutsideTunnelApp { AppPath = appFilePath, IsEnabled = enableByPass, AppName = dataItem.AppName });
                    App.NorvoLixApp.SaveSettings();
                }

            }
        }

        private void CheckBox_Checked(object sender, RoutedEventArgs e)
        {
        }
        private async void CheckBox_Unchecked(object sender, RoutedEventArgs e)
        {
        }

        private void ToggleSwitch_PointerPressed(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
        {

        }

        private void ToggleSwitch_PointerPressed_1(object sender, Microsoft.UI.Xaml.Input.PointerRoutedEventArgs e)
        {

        }


        private void AutoSuggestBox_TextChanged(AutoSuggestBox sender, AutoSuggestBoxTextChangedEventArgs args)
        {
            // Filters the full list, so an empty query matches every row; the result keeps
            // viewModellist order, which is load order and not name order.
            var newvalues = viewModellist.Where(x => x.AppName.Contains(sender.Text, StringComparison.OrdinalIgnoreCase)).ToList();
            // A new collection replaces ViewModel, so rows inserted later reach only this copy
            // while it is shown.
            ViewModel = new ObservableCollection<OutsideTunnelAppItem>(newvalues);
            mylistview.ItemsSource = ViewModel;
        }

        /// <summary>
        /// Keeps its own static list of windows, separate from WindowsManager, and maps an element
        /// to its window by XamlRoot.
        /// </summary>
        public static class WindowHelper
        {
            public static void TrackWindow(Window window)
            {
                // Subscribed before the window is added, so a closed window drops out of the list.
                window.Closed += (_, _) =>
                {
                    _activeWindows.Remove(window);
                };
                _activeWindows.Add(window);
            }

            public static Window GetWindowForElement(UIElement element)
            {
                if (element.XamlRoot != null)
                {
                    foreach (Window window in _activeWindows)
                    {
                        if (element.XamlRoot == window.Content.XamlRoot)
                        {
                            return window;
                        }
                    }
                }
                return null;
            }

            private static List<Window> _activeWindows = new List<Window>();
        }
    }
}
