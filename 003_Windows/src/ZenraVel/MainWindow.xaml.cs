/*
 * Sets up the main window as a fixed-size, DPI-scaled window with content drawn into the title
 * bar, and lets WindowsManager restore its saved placement. Closing it saves its properties
 * through the app and then closes every window. CheckForUpdate runs the external "zalmevan" tool
 * on a worker thread, logs what it prints, and marshals a dialog showing the result back to the UI
 * thread.
 */
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml;
using System.Runtime.InteropServices;
using Windows.Foundation;
using Windows.Graphics;
using WinRT.Interop;

namespace ZenraVel
{
    public sealed partial class MainWindow : Window
    {
        /// <summary>
        /// Returns the window's DPI, which is 96 at 100% scaling.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern int GetDpiForWindow(nint hwnd);

        public MainWindow()
        {
            this.InitializeComponent();

            WindowsManager.Instance.DisableMaximizeAndResize(this);
            this.Closed += MainWindow_Closed;
            this.ExtendsContentIntoTitleBar = true;

            // At 150% scaling the DPI is 144 and the scale is 1.5, so 870 by 640 DIPs becomes 1305
            // by 960 pixels.
            int width = DipToPixels(870);
            int height = DipToPixels(640);
            this.AppWindow.Resize(new SizeInt32 { Width = width, Height = height });

            // Runs after the default resize, so any size or position it applies replaces the
            // default.
            WindowsManager.Instance.RestoreWindowSizePos(this);
            this.Activated += MainWindow_Activated;
        }

        public void CheckForUpdate()
        {
            // Runs on the thread pool so that waiting for the process never blocks the UI. UI
            // objects are therefore created only inside DispatcherQueue callbacks.
            _ = Task.Run(async () =>
            {
                try
                {
                    var localVersion = ZenraVel.Lib.ZenraVelLib.GetExecutableVersion();
                    var fileName = "zalmevan";
                    var args =
                        $"check http://localhost/app.json dramevik_app_all {localVersion}";

                    var psi = new System.Diagnostics.ProcessStartInfo
                    {
                        FileName = fileName,
                        Arguments = args,
                        RedirectStandardOutput = true,
                        RedirectStandardError = true,
                        UseShellExecute = false,
                        CreateNoWindow = true
                    };

                    using var proc = new System.Diagnostics.Process { StartInfo = psi };
                    if (!proc.Start())
                    {
                        App.Log("zalmevan failed to start.");
                        return;
                    }

                    // Both streams are read at the same time as the process runs. Reading them
                    // only after exit could stall if the child fills a pipe buffer.
                    var outputTask = proc.StandardOutput.ReadToEndAsync();
                    var errTask = proc.StandardError.ReadToEndAsync();
                    await Task.WhenAll(outputTask, errTask, proc.WaitForExitAsync());

                    var stdout = outputTask.Result?.Trim();
                    var stderr = errTask.Result?.Trim();
                    var exitCode = proc.ExitCode;

                    var message = $"zalmevan exited={exitCode}\nOutput:\n{stdout}\nError:\n{stderr}";
                    App.Log(message);

                    // Show result in UI (WinUI 3): create ContentDialog
                    this.DispatcherQueue.TryEnqueue(() =>
                    {
                        // A ContentDialog in WinUI 3 needs the XamlRoot of the window's content to
                        // know where to appear.
                        var dlg = new Microsoft.UI.Xaml.Controls.ContentDialog
                        {
                            Title = "Update Check",
                            Content = message,
                            CloseButtonText = "OK",
                            XamlRoot = this.Content?.XamlRoot
                        };
                        // The dialog is shown without awaiting its result.
                        _ = dlg.ShowAsync();
                    });
                }
                catch (Exception ex)
                {
                    // Failures to start, read or wait on the process are logged and shown in an
                    // error dialog instead of the result.
                    App.Log("Error running zalmevan: " + ex.Message);
                    this.DispatcherQueue.TryEnqueue(() =>
                    {
                        var dlg = new Microsoft.UI.Xaml.Controls.ContentDialog
                        {
                            Title = "Update Check Error",
                            Content = ex.Message,
                            CloseButtonText = "OK",
                            XamlRoot = this.Content?.XamlRoot
                        };
                        _ = dlg.ShowAsync();
                    });
                }
            });
        }

        private async void MainWindow_Activated(object sender, WindowActivatedEventArgs args)
        {

        }

        private void MainWindow_Closed(object sender, WindowEventArgs args)
        {
            // Properties are saved before the windows are closed.
            App.NorvoLixApp.SaveWindowProperties(this);
            WindowsManager.Instance.CloseAllWindows();
        }

        /// <summary>
        /// Tries the Win32 DPI first, falls back to DisplayInformation if the call throws or
        /// returns 0, and uses 1.0 if that also throws.
        /// </summary>
        private double GetScaleFactor()
        {
            try
            {
                var hwnd = WindowNative.GetWindowHandle(this);
                int dpi = GetDpiForWindow(hwnd);
                if (dpi > 0)
                    return dpi / 96.0;
            }
            catch { }

            try
            {
                // Fallback to WinRT DisplayInformation (Windows version dependent).
                return Windows.Graphics.Display.DisplayInformation.GetForCurrentView().LogicalDpi / 96.0;
            }
            catch { return 1.0; }
        }

        private int DipToPixels(double dip)
        {
            // At 125% scaling, 870 × 1.25 = 1087.5, which Math.Round takes to the even value 1088.
            return (int)Math.Round(dip * GetScaleFactor());
        }

        private double PixelsToDip(int pixels)
        {
            // The reverse conversion, without rounding: at a scale of 1.5, 1305 pixels gives 870.
            return pixels / GetScaleFactor();
        }
    }
}
