/*
 * A window whose constructor only loads the content declared in its XAML.
 */
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml;

namespace ZenraVel
{
    public sealed partial class MainSkinned : Window
    {
        public MainSkinned()
        {
            this.InitializeComponent();
        }
    }
}
