using Microsoft.UI.Xaml;

namespace ZenraVel
{
    /// <summary>
    /// The menu window that MainPage's menu button opens: Settings, Split Tunneling, Report Issue,
    /// the blog, the privacy policy and About (MainMenu).
    /// </summary>
    public sealed partial class MainMenuWindow : Window
    {
        public MainMenuWindow()
        {
            this.InitializeComponent();
        }
    }
}
