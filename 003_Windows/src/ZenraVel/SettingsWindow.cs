/*
 * Sizes the settings window at creation to a fixed logical 800 by 510, converted to physical
 * pixels with the window's DPI scale so it looks the same size on high-DPI displays. The scale
 * comes from the Win32 per-window DPI first, then the display's logical DPI, then 1.0.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Input;
using Microsoft.UI.Xaml.Media;
using Microsoft.UI.Xaml.Media.Animation;
using Windows.UI;
using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml.Controls.Primitives;
using WinRT.Interop;
using System;
using System.Runtime.InteropServices;
using Windows.Graphics.Display;
using Windows.Storage;

namespace ZenraVel
{
    public sealed partial class SettingsWindow : Window
    {
        [DllImport("user32.dll")]
        private static extern int GetDpiForWindow(IntPtr hwnd);

        public SettingsWindow()
        {
            this.InitializeComponent();
            
            // Resize to 800x510 logical pixels
            int widthPx = DipToPixels(800);
            int heightPx = DipToPixels(510);
            // AppWindow.Resize takes physical pixels, so at 144 DPI (scale 1.5) this requests 1200
            // by 765.
            AppWindow.Resize(new Windows.Graphics.SizeInt32 { Width = widthPx, Height = heightPx });
        }

        private double GetScaleFactor()
        {
            try
            {
                var hwnd = WindowNative.GetWindowHandle(this);
                var dpi = GetDpiForWindow(hwnd);
                // 96 DPI means 100% scaling; a zero result falls through to the next source.
                if (dpi > 0) return dpi / 96.0;
            }
            catch { }
            try
            {
                var dpi = DisplayInformation.GetForCurrentView().LogicalDpi;
                return dpi / 96.0;
            }
            catch
            {
                return 1.0;
            }
        }

        private int DipToPixels(double dip)
        {
            return (int)System.Math.Round(dip * GetScaleFactor());
        }
    }
}
