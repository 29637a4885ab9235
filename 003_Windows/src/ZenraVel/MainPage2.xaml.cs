/*
 * A page whose constructor only loads the content declared in its XAML.
 */
using CommunityToolkit.WinUI;
using Microsoft.UI.Xaml.Controls;
using System.Net.NetworkInformation;
using System.Text.Json;

namespace ZenraVel
{
    public sealed partial class MainPage2 : Page
    {
        public MainPage2()
        {
            this.InitializeComponent();
        }
    }
}
