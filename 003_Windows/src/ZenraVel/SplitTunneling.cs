/*
 * Opens the split-tunneling window and sets its size to 618 by 803 physical pixels, with no DPI
 * scaling applied.
 */
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using WinRT.Interop;

namespace ZenraVel
{
    public sealed partial class SplitTunneling : Window
    {
        public SplitTunneling()
        {
            this.InitializeComponent();

            // Resize to 618x803 design size
            AppWindow.Resize(new Windows.Graphics.SizeInt32 { Width = 618, Height = 803 });
        }
    }
}
