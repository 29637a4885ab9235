/*
 * Drives the main page of the VPN client: it shows the current public IP with its country and
 * flag, and it ties the on/off switch to the VPN service. On load it checks the IP, shows the
 * license dialog if needed, and makes sure the VPN and kill-switch services are installed, updated
 * and running. It then reads the service and tunnel state to set the switch. Switch changes go to
 * PowerSwitch_StateChanging, and service status events go to VPNService_ConnectionStatusChanged;
 * both refresh the IP display through ShowIP. Page-lifetime background work shares one
 * cancellation source and the _isUnloading flag, so nothing touches the UI after the page is
 * unloaded.
 */
using CommunityToolkit.WinUI.Extensions;
using ZenraVel.Lib;
using ZenraVel.Shared;
using ZenraVel.VPN;
using Microsoft.UI.Composition;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Hosting;
using Microsoft.UI.Xaml.Media.Imaging;
using System;
using System.Net;
using System.Net.Http;
using System.Net.NetworkInformation;
using System.Net.Sockets;
using System.Numerics;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;
using Windows.UI;


// To learn more about WinUI 3, see https://docs.microsoft.com/windows/apps/winui/winui3/.

namespace ZenraVel
{
    // MAIN PAGE
    public sealed partial class MainPage : Page
    {
        // PRIVATE
        private CancellationTokenSource _pageCts;
        /// <summary>
        /// Set in MainPage_Unloaded and cleared in MainPage_Loaded. It is volatile because it is
        /// read after awaits and inside dispatcher callbacks, so every check sees the latest value.
        /// </summary>
        private volatile bool _isUnloading = false;
        AdapterMonitor _monitor;
        /// <summary>
        /// Immutable pair returned by GetIPCountryInfo: the display name and the country code used
        /// by SetCountryFlag. An empty Code means no flag is shown.
        /// </summary>
        private readonly struct CountryInfo
        {
            public string Name { get; }
            public string Code { get; }

            public CountryInfo(string name, string code)
            {
                Name = name;
                Code = code;
            }
        }
        // CONSTRUCTOR
        public MainPage()
        {
            this.InitializeComponent();
            // Status events may come from a non-UI thread, so the handler sends all UI work
            // through DispatcherQueue.
            App.NorvoLixApp.VPNService.ConnectionStatusChanged += VPNService_ConnectionStatusChanged;
            App.NorvoLixApp.SettingsChanged += NorvoLixApp_SettingsChanged;
            // While the server list is changing, s is true and the switch is disabled; it is
            // enabled again when s turns false. The change is enqueued because the event may fire
            // off the UI thread.
            countrySearch.OnServerChanging += (s) =>
            {
                this.DispatcherQueue.TryEnqueue(() =>
                {
                    ConnectSwitch.IsEnabled = !s; // <-- toggle off/on
                });
            };
            // The switch stays disabled until MainPage_Loaded has finished checking the services
            // and state, so the user cannot toggle it against an unknown state.
            ConnectSwitch.IsEnabled = false;
            this.Loaded += MainPage_Loaded;
            this.Unloaded += MainPage_Unloaded;
            // Translation must be enabled on the element, or the Z offset below has no effect; the
            // 30-unit Z lift is what lets the ThemeShadow cast a visible shadow.
            ElementCompositionPreview.SetIsTranslationEnabled(protocolBorder, true);
            protocolBorder.Translation = new Vector3(0, 0, 30);
            protocolBorder.Shadow = new Microsoft.UI.Xaml.Media.ThemeShadow();
            ConnectSwitch.StateChanging += PowerSwitch_StateChanging;
            StatusBar.Visibility = Visibility.Collapsed;
            // Uses the same label format as NorvoLixApp_SettingsChanged, so the text matches
            // before and after a settings change.
            CurrentProtocolText.Text = "Current Protocol: " + App.NorvoLixApp.Settings.SelectedProtocol.ToString();
        }

        // METHODS
        private void ApplyColoredDropShadow(
    FrameworkElement target,
    Windows.UI.Color color,
    float blur = 18,
    float offsetY = 6)
        {
            // Returns quietly when there is no target, or when the target has no UIElement parent
            // to host the shadow visual.
            if (target == null) return;

            var parent = target.Parent as UIElement;
            if (parent == null) return;

            // The shadow visual must come from the same compositor as the parent's visual, or it
            // cannot be attached to that parent.
            var compositor = ElementCompositionPreview.GetElementVisual(parent).Compositor;

            // Create drop shadow
            var dropShadow = compositor.CreateDropShadow();
            dropShadow.Color = color;
            dropShadow.BlurRadius = blur;
            dropShadow.Offset = new System.Numerics.Vector3(0, offsetY, 0);

            // Host visual below target
            var shadowVisual = compositor.CreateSpriteVisual();
            shadowVisual.Shadow = dropShadow;

            // The shadow sprite becomes the parent's single child visual. It is drawn behind the
            // parent's XAML children, so it sits under the target.
            ElementCompositionPreview.SetElementChildVisual(parent, shadowVisual);

            //  THIS is the important part: update shadow bounds when target changes
            void UpdateShadow()
            {
                // Before layout the size is zero. A zero-sized sprite would show no shadow, so the
                // update waits for a real size.
                if (target.ActualWidth <= 0 || target.ActualHeight <= 0)
                    return;

                // The target's top-left corner is mapped into the parent's coordinates. For
                // example, a target at (12, 40) inside its parent gives the sprite Offset (12, 40,
                // 0), with Size equal to the target's actual width and height.
                var transform = target.TransformToVisual(parent);
                var position = transform.TransformPoint(new Windows.Foundation.Point(0, 0));

                shadowVisual.Offset = new System.Numerics.Vector3((float)position.X, (float)position.Y, 0);
                shadowVisual.Size = new System.Numerics.Vector2(
                    (float)target.ActualWidth,
                    (float)target.ActualHeight);
            }

            // Subscribe to layout updates
            target.Loaded += (_, __) => UpdateShadow();
            // Loaded, SizeChanged and the parent's LayoutUpdated each call UpdateShadow again, so
            // the sprite follows the target's moves and resizes.
            target.SizeChanged += (_, __) => UpdateShadow();
            (parent as FrameworkElement).LayoutUpdated += (_, __) => UpdateShadow();

            // Called once at once, for the case where the target is already laid out when the
            // shadow is applied.
            UpdateShadow();
        }

        /// <summary>
        /// Sets the flag first, so that callbacks already queued see it and return before touching
        /// controls of the unloaded page.
        /// </summary>
        private void MainPage_Unloaded(object sender, RoutedEventArgs e)
        {
            // Mark ourselves unloading to short-circuit all dispatcher work.
            _isUnloading = true;

            // Cancel and Dispose are wrapped on their own, so a failure in one still lets the
            // other run. Setting the field to null keeps the next Loaded from cancelling a
            // disposed source.
            try
            {
                // Cancel any running background work
                _pageCts?.Cancel();
            }
            catch { }
            try
            {
                _pageCts?.Dispose();
            }
            catch { }
            _pageCts = null;
        }

        /// <summary>
        /// Refreshes the protocol label whenever the app settings change.
        /// </summary>
        private void NorvoLixApp_SettingsChanged(object sender, EventArgs e)
        {
            CurrentProtocolText.Text = "Current Protocol: " + App.NorvoLixApp.Settings.SelectedProtocol.ToString();
        }
        /// <summary>
        /// The protocol is read before the work is queued, so a connect uses the protocol selected
        /// when the switch changed. The method always returns true at once, so the switch change is
        /// never refused; the connect or disconnect runs later on the dispatcher.
        /// </summary>
        private async Task<bool> PowerSwitch_StateChanging(SwitchOnOff.SwitchState toState)
        {
            ZenraVel.Shared.ProtocolType proto = App.NorvoLixApp.Settings.SelectedProtocol;
           
            this.DispatcherQueue.TryEnqueue(async () =>
            {
                switch (toState)
                {
                    // Turning On does nothing here. The switch is moved to On by ShowState once
                    // the service reports Connected.
                    case SwitchOnOff.SwitchState.On:
                        // Handle the switch being turned on.
                        break;
                    // A disconnect is sent only when IsConnected is true and the status is exactly
                    // Connected. A switch-off during Connecting or Disconnecting therefore sends
                    // no command.
                    case SwitchOnOff.SwitchState.Off:
                        // Perform power-off logic
                        if (await App.NorvoLixApp.VPNService.IsConnected())
                                if (App.NorvoLixApp.VPNService.ConnectionStatus != Status.Disconnecting)
                            if (App.NorvoLixApp.VPNService.ConnectionStatus == Status.Connected)
                                await App.NorvoLixApp.VPNService.Disconnect();
                        break;
                    // A connect is started only when the status is neither Connected nor
                    // Connecting, so repeated taps do not start a second connection attempt.
                    case SwitchOnOff.SwitchState.Connecting:
                        if (App.NorvoLixApp.VPNService.ConnectionStatus != Status.Connected)
                                if (App.NorvoLixApp.VPNService.ConnectionStatus != Status.Connecting)
                            await App.NorvoLixApp.VPNService.Connect(proto);
                        break;
                    default:
                        break;
                };
            });
            return true;
        }
        /// <summary>
        /// The work runs on a thread-pool thread because WebClient.DownloadString blocks. If every
        /// endpoint fails or returns something other than IPv4, the result stays an empty string.
        /// </summary>
        private async Task<string> GetPublicIP()
        {
            string res = string.Empty;
            await Task.Run(new Action(() =>
            {
                // Try multiple IP echo endpoints to handle environments blocking one host
                try
                {
                    // Enforce modern TLS versions (avoid TLS 1.0/1.1 failures)
                    System.Net.ServicePointManager.SecurityProtocol = SecurityProtocolType.Tls | SecurityProtocolType.Tls11 | SecurityProtocolType.Tls12;

                    // One WebClient and one User-Agent header are reused for all endpoint
                    // requests.
                    using (var c = new WebClient())
                    {
                        // Set a reasonable User-Agent
                        c.Headers.Add("User-Agent", "ZenraVel/1.0");

                        // HTTPS endpoints
                        string[] endpoints = new string[] {
                    "https://api.ipify.org",
                    "https://checkip.amazonaws.com/",
                    "https://ifconfig.me/ip",
                    "https://icanhazip.com/",
                };

                        // All endpoints in the list are queried in order, and a failure only skips
                        // that endpoint. Each trimmed answer that parses as an IPv4 address is
                        // written to res, so res holds the answer from the last endpoint that gave
                        // one.
                        foreach (var url in endpoints)
                        {
                            try
                            {
                                var s = c.DownloadString(url)?.Trim();
                                if (!string.IsNullOrEmpty(s) && IPAddress.TryParse(s, out IPAddress parsed))
                                {
                                    // Only accept IPv4 results for UI display
                                    if (parsed.AddressFamily == AddressFamily.InterNetwork)
                                    {
                                        res = parsed.ToString();
                                    }
                                }
                            }
                            catch
                            {
                                // Try next endpoint
                            }
                        }
                    }
                }
                catch
                {
                    // swallow - res remains empty
                }
            }));
            return res;
        }

        /// <summary>
        /// Asks the service layer to start the named service, then polls IsServiceRunning every 500
        /// ms until the timeout. With 5 seconds that is about ten polls. After the loop a last
        /// check decides the result, so a service that comes up at the deadline still counts.
        /// Cancellation throws OperationCanceledException.
        /// </summary>
        private async Task<bool> StartServiceWithConfirmationAsync(
    string serviceName,
    TimeSpan timeout,
    CancellationToken token)
        {
            await App.NorvoLixApp.VPNService.StartService(serviceName).WaitAsync(token);

            var start = DateTime.UtcNow;

            // Elapsed time is measured with UtcNow, so local clock changes such as daylight saving
            // do not stretch or cut the wait.
            while (DateTime.UtcNow - start < timeout)
            {
                token.ThrowIfCancellationRequested();

                if (App.NorvoLixApp.VPNService.IsServiceRunning())
                    return true;

                await Task.Delay(500, token);
            }

            return App.NorvoLixApp.VPNService.IsServiceRunning();
        }

        /// <summary>
        /// Runs in two phases. First it installs and starts the required services; any failure
        /// there except cancellation is swallowed, so the page still goes on to show the IP and
        /// state. Then it reads the service state and sets the switch. The _isUnloading checks
        /// after each await stop the method before it touches controls of an unloaded page.
        /// </summary>
        private async Task GuardedLoadAsync(CancellationToken token)
        {
            try
            {
                if (!App.NorvoLixApp.VPNService.IsVPNServiceInstalled())
                    await App.NorvoLixApp.VPNService.InstallVPNService().WaitAsync(token);

                if (!App.NorvoLixApp.VPNService.IsKillSwitchServiceInstalled())
                    await App.NorvoLixApp.VPNService.InstallKillSwitchService().WaitAsync(token);

                // Only the kill-switch service is started here. Its result is not awaited beyond
                // the 5-second confirmation window.
                if (!App.NorvoLixApp.VPNService.IsKillSwitchServiceStarted())
                {
                    // Start service and wait until it is confirmed running (or timeout)
                    await StartServiceWithConfirmationAsync(
                        "DrameVik_KillSwitch",
                        TimeSpan.FromSeconds(5),
                        token);
                }

                await App.NorvoLixApp.VPNService.UpdateVPNService().WaitAsync(token);
            }
            catch (OperationCanceledException)
            {
                // expected if page unloads / token cancelled
                throw;
            }
            catch
            {
                // Keep going to IP/VPN-state section
            }
            if (_isUnloading) return;
            // Four outcomes are possible. The service is running, the pipe connects and the tunnel
            // is up: IP from GetMyIPWithCurl, switch On. The pipe connects but no tunnel: IP from
            // GetMyIp, switch Off. The pipe fails: IP only, switch unchanged. The service is not
            // running: switch Off, then IP.
            if (App.NorvoLixApp.VPNService.IsServiceRunning())
            {
                bool svc = await App.NorvoLixApp.VPNService.ConnectToServicePipeAsync(false).WaitAsync(token);
                if (svc)
                {
                    if (_isUnloading) return;
                    bool vpn = await App.NorvoLixApp.VPNService.IsVPNRunning().WaitAsync(token);
                    if (vpn)
                    {
                        if (_isUnloading) return;
                        // While the tunnel is up, the IP comes from GetMyIPWithCurl, the same call
                        // the Connected event handler uses.
                        var ipWithPrefix = await App.NorvoLixApp.VPNService.GetMyIPWithCurl(false).WaitAsync(token);
                        ShowIP(ipWithPrefix);
                        if (!_isUnloading)
                            ConnectSwitch.ShowState(SwitchOnOff.SwitchState.On);
                    }
                    else
                    {
                        if (_isUnloading) return;
                        var ip = await App.NorvoLixApp.VPNService.GetMyIp(false).WaitAsync(token);
                        ShowIP(ip);
                        if (!_isUnloading)
                            ConnectSwitch.ShowState(SwitchOnOff.SwitchState.Off);
                    }
                }
                else
                {
                    if (_isUnloading) return;
                    var ip = await App.NorvoLixApp.VPNService.GetMyIp(false).WaitAsync(token);
                    ShowIP(ip);
                }
            }
            else
            {
                if (_isUnloading) return;
                ConnectSwitch.ShowState(SwitchOnOff.SwitchState.Off);
                var ip = await App.NorvoLixApp.VPNService.GetMyIp(false).WaitAsync(token);
                ShowIP(ip);
            }
        }
        /// <summary>
        /// Shows the license dialog only while the EULAAsked setting is false. The page supplies
        /// the dialog's content and asks to close it through its RequestClose event. Any error is
        /// logged, so the page load goes on.
        /// </summary>
        private async Task ShowEULAModal()
        {
            try
            {
                if (!App.NorvoLixApp.Settings.EULAAsked)
                {
                    // Create EULA content
                    var eulaPage = new EULPage();

                    // Create the modal dialog
                    var dialog = new ContentDialog
                    {
                        Title = "Accept End-User License Agreement & Privacy Notice",
                        Content = eulaPage,
                        XamlRoot = this.Content.XamlRoot,
                        RequestedTheme = ElementTheme.Dark,
                        // Backgrounds
                        Background = new Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.Black),

                        // Text colors
                        Foreground = new Microsoft.UI.Xaml.Media.SolidColorBrush(Microsoft.UI.Colors.White),

                        
                    };
                    // Clearing PrimaryButtonStyle leaves the button with its default look.
                    dialog.PrimaryButtonStyle = null; // Reset button style to default
                                                      // Handle RequestClose event to hide the dialog
                    EventHandler<bool> closeHandler = null;
                    // The handler removes itself first, so a second RequestClose does nothing.
                    // Whatever value accepted carries, closing sets EULAAsked and saves the
                    // settings, so the dialog is not shown on later launches.
                    closeHandler = (sender, accepted) =>
                    {
                        try
                        {
                            eulaPage.RequestClose -= closeHandler; // Unsubscribe to prevent multiple triggers
                            dialog.Hide();
                            App.NorvoLixApp.Settings.EULAAsked = true;
                            App.NorvoLixApp.SaveSettings();
                        }
                        catch (Exception ex)
                        {
                            App.Log($"Error handling EULA request close: {ex.Message}");
                        }
                    };
                    eulaPage.RequestClose += closeHandler;

                    // Show the dialog
                    await dialog.ShowAsync();

                    // Cleanup (optional, since event handler is removed on close)
                    eulaPage.RequestClose -= closeHandler;
                }
            }
            catch (Exception ex)
            {
                // A failure to build or show the dialog is only logged. MainPage_Loaded then goes
                // on with the update check and service setup.
                App.Log($"Failed to show EULA dialog: {ex.Message}");
            }
        }
        /// <summary>
        /// The order matters. The IP is shown first, then the license dialog must be closed before
        /// the update check and service work start. A fresh cancellation source is made for this
        /// page instance. After the guarded load, the service install and update run once more
        /// without a token, the switch state is read again, and the switch is enabled at the end.
        /// </summary>
        private async void MainPage_Loaded(object sender, RoutedEventArgs e)
        {
            var s = await App.NorvoLixApp.VPNService.GetMyIp(false);
            ShowIP(s);

            // Show EULA modal before any work runs
            await ShowEULAModal();
            App.NorvoLixApp.Main.CheckForUpdate();

            // Reset unloading flag for this page instance
            _isUnloading = false;

            // Any source left from an earlier Loaded is cancelled and disposed before it is
            // replaced, so old work cannot go on into the new page lifetime.
            _pageCts?.Cancel();
            _pageCts?.Dispose();
            _pageCts = new CancellationTokenSource();

            var token = _pageCts.Token;

            try
            {
                await GuardedLoadAsync(token);
            }
            catch (OperationCanceledException)
            {
                // expected if page unloads / token cancelled
            }
            catch
            {
                // Ignore errors here; user can retry or reopen
            }
            finally
            {
                // The finally block enables the switch even when the load failed, so the user can
                // still try to connect. The only exception is when the page is unloading.
                if (!_isUnloading)
                    ConnectSwitch.IsEnabled = true;
            }

            try
            {
                // This second pass has no cancellation token, and all its errors are swallowed.
                if (!App.NorvoLixApp.VPNService.IsVPNServiceInstalled())
                    await App.NorvoLixApp.VPNService.InstallVPNService();

                if (!App.NorvoLixApp.VPNService.IsKillSwitchServiceInstalled())
                    await App.NorvoLixApp.VPNService.InstallKillSwitchService();

                await App.NorvoLixApp.VPNService.UpdateVPNService();
            }
            catch
            {

            }
            // The switch is set again from the live tunnel state. When the service is not running
            // or the pipe fails, the switch keeps the state set earlier.
            if (App.NorvoLixApp.VPNService.IsServiceRunning())
            {
                bool svc = await App.NorvoLixApp.VPNService.ConnectToServicePipeAsync(false);

                if (svc)
                {

                    bool vpn = await App.NorvoLixApp.VPNService.IsVPNRunning();
                    if (vpn)
                    {
                        ConnectSwitch.ShowState(SwitchOnOff.SwitchState.On);
                    }
                    else
                    {
                        ConnectSwitch.ShowState(SwitchOnOff.SwitchState.Off);
                    }
                }
            }
            // restore toggle & UI
            ConnectSwitch.IsEnabled = true;

        }
        /// <summary>
        /// Returns only the country name, or "Unknown" for an empty IP, a non-success HTTP code, a
        /// status other than "success", bad JSON, a timeout or any other error. Failed lookups are
        /// written to the app log with their cause.
        /// </summary>
        private async Task<string> GetIPCountry(string ip)
        {
            if (string.IsNullOrWhiteSpace(ip))
                return "Unknown";

            try
            {
                // The 10-second Timeout makes a stalled request end in TaskCanceledException,
                // which is logged as a timeout.
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                var response = await client.GetAsync($"http://ip-api.com/json/{ip}?fields=country,countryCode,status");
                
                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    using var doc = JsonDocument.Parse(json);
                    var root = doc.RootElement;
                    
                    // Check status field
                    if (root.TryGetProperty("status", out var status) && status.GetString() == "success")
                    {
                        if (root.TryGetProperty("country", out var country))
                        {
                            return country.GetString() ?? "Unknown";
                        }
                    }
                    else if (root.TryGetProperty("status", out var statusValue))
                    {
                        App.Log($"IP geolocation failed: {statusValue.GetString()}");
                    }
                }
                else
                {
                    App.Log($"IP geolocation API returned: {response.StatusCode} {response.ReasonPhrase}");
                }
            }
            catch (JsonException ex)
            {
                App.Log($"Error parsing IP geolocation response: {ex.Message}");
            }
            catch (TaskCanceledException)
            {
                App.Log($"IP geolocation request timed out");
            }
            catch (Exception ex)
            {
                App.Log($"Error getting IP country: {ex.Message}");
            }

            return "Unknown";
        }
        /// <summary>
        /// Same request as GetIPCountry, but it returns both name and code. For example, a body of
        /// {"status":"success","country":"Canada","countryCode":"CA"} gives CountryInfo("Canada",
        /// "CA"). A missing field becomes "Unknown" or an empty code, and any failure gives
        /// ("Unknown", "").
        /// </summary>
        private async Task<CountryInfo> GetIPCountryInfo(string ip)
        {
            if (string.IsNullOrWhiteSpace(ip))
                return new CountryInfo("Unknown", "");

            try
            {
                using var client = new HttpClient { Timeout = TimeSpan.FromSeconds(10) };
                var response = await client.GetAsync($"http://ip-api.com/json/{ip}?fields=country,countryCode,status");

                if (response.IsSuccessStatusCode)
                {
                    var json = await response.Content.ReadAsStringAsync();
                    using var doc = JsonDocument.Parse(json);
                    var root = doc.RootElement;

                    if (root.TryGetProperty("status", out var status) && status.GetString() == "success")
                    {
                        string countryName = root.TryGetProperty("country", out var country)
                            ? country.GetString() ?? "Unknown"
                            : "Unknown";

                        string countryCode = root.TryGetProperty("countryCode", out var code)
                            ? code.GetString() ?? ""
                            : "";

                        return new CountryInfo(countryName, countryCode);
                    }
                }
            }
            catch (Exception ex)
            {
                App.Log($"Error getting IP country info: {ex.Message}");
            }

            return new CountryInfo("Unknown", "");
        }
        /// <summary>
        /// A null or blank code clears and hides the flag image. Otherwise the code is lowercased
        /// into the image path, so "CA" requests ca.png.
        /// </summary>
        private void SetCountryFlag(string countryCode)
        {
            if (countryFlagImage == null)
                return;

            if (string.IsNullOrWhiteSpace(countryCode))
            {
                countryFlagImage.Source = null;
                countryFlagImage.Visibility = Visibility.Collapsed;
                return;
            }

            // If building the Uri or BitmapImage throws, the flag is hidden instead of showing a
            // stale image.
            try
            {
                var flagUri = new Uri($"https://flagcdn.com/w40/{countryCode.ToLowerInvariant()}.png");
                countryFlagImage.Source = new BitmapImage(flagUri);
                countryFlagImage.Visibility = Visibility.Visible;
            }
            catch
            {
                countryFlagImage.Source = null;
                countryFlagImage.Visibility = Visibility.Collapsed;
            }
        }
        /// <summary>
        /// Callers may be on any thread, so all UI work is queued to the dispatcher. The
        /// _isUnloading checks before queuing and after the geolocation await stop writes to an
        /// unloaded page.
        /// </summary>
        private void ShowIP(string ip)
        {
            if (_isUnloading) return;

            this.DispatcherQueue.TryEnqueue(async () =>
            {
                // An empty or null IP means the lookup failed. The user gets a connection hint and
                // the flag is hidden.
                if (string.IsNullOrEmpty(ip))
                {
                    IPAddressStatus.Text = "Unable to retrieve IP address.\nCheck Internet connection.";
                    SetCountryFlag(null);
                }
                else
                {
                    var countryInfo = await GetIPCountryInfo(ip);
                    if (_isUnloading) return;
                    // Text and flag are set together from one lookup, so the name and the flag
                    // always belong to the same response.
                    IPAddressStatus.Text = "Your IP: " + ip + " – " + countryInfo.Name;
                    SetCountryFlag(countryInfo.Code);
                }
            });
        }
        /// <summary>
        /// Only Connected and Disconnected change the UI. Connecting and Disconnecting are ignored,
        /// so the switch keeps the state it shows during a transition.
        /// </summary>
        private async void VPNService_ConnectionStatusChanged(object sender, VPNConnectionEventArgs e)
        {
            if (e.ConnectionStatus == Status.Connected)
            {
                this.DispatcherQueue.TryEnqueue(async () =>
                {
                    ConnectSwitch.ShowState(SwitchOnOff.SwitchState.On);
                    // After a connect the IP is read through GetMyIPWithCurl and logged before it
                    // is shown.
                    var ipWithPrefix = await App.NorvoLixApp.VPNService.GetMyIPWithCurl(false);
                    App.Log("IP address after connected " + ipWithPrefix);
                    // Always show the IP with prefix for UI display
                    if (App.NorvoLixApp.Settings.SelectedProtocol != ZenraVel.Shared.ProtocolType.WireGuard)
                    {
                        ShowIP(ipWithPrefix);
                    }
                    else
                    {
                        // For WireGuard, also show full IP (don't strip prefix for UI display)
                        ShowIP(ipWithPrefix);
                    }
                });
            }
            else if (e.ConnectionStatus != Status.Connecting && e.ConnectionStatus != Status.Disconnecting && e.ConnectionStatus == Status.Disconnected)
            {
                // Only the Disconnected status reaches this branch. The other comparisons in the
                // condition are already implied by it.
                this.DispatcherQueue.TryEnqueue(async () =>
                {
                    var ip = await App.NorvoLixApp.VPNService.GetMyIp(false);
                    ShowIP(ip);
                    ConnectSwitch.ShowState(SwitchOnOff.SwitchState.Off);
                });
            }
        }
        /// <summary>
        /// Empty handler for network availability changes.
        /// </summary>
        private void NetworkChange_NetworkAvailabilityChanged(object? sender, NetworkAvailabilityEventArgs e)
        {
        }

        /// <summary>
        /// After a one-second delay, the adapters are listed and those of tunnel type whose
        /// description contains "WireGuard" are picked out; each match's description is read into a
        /// local.
        /// </summary>
        private async void NetworkChange_NetworkAddressChanged(object? sender, EventArgs e)
        {
            await Task.Delay(1000);
            var adapters = NetworkInterface.GetAllNetworkInterfaces();
            foreach (var adapter in adapters)
            {
                if (adapter.NetworkInterfaceType == NetworkInterfaceType.Tunnel && adapter.Description.Contains("WireGuard"))
                {
                    var name = adapter.Description;
                }
            }
        }

        /// <summary>
        /// Empty selection handler for the protocol list.
        /// </summary>
        private void lbProtocol_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {

        }

        /// <summary>
        /// CreateOrActivateWindow either opens the split-tunneling window or returns the one
        /// already open, and then brings it to the front.
        /// </summary>
        private async void Button_Click(object sender, RoutedEventArgs e)
        {
            WindowsManager.Instance.CreateOrActivateWindow<SplitTunneling>().Activate();
        }

        /// <summary>
        /// Empty selection handler for the protocol combo box.
        /// </summary>
        private void ProtocolCombo_SelectionChanged_1(object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Empty handler for the navigation view's collapse event.
        /// </summary>
        private void NavView_Collapsed(NavigationView sender, NavigationViewItemCollapsedEventArgs args)
        {

        }

        /// <summary>
        /// Each click creates and activates a new MainMenuWindow instance.
        /// </summary>
        private async void Button_Click_1(object sender, RoutedEventArgs e)
        {


            new ZenraVel.MainMenuWindow().Activate();

        }
    }
}
