/*
 * Shows the VPN service's connection state as colored text, updating it on each
 * ConnectionStatusChanged event by queuing the change onto this control's dispatcher queue.
 */
using Microsoft.UI;
using Microsoft.UI.Dispatching;
using Microsoft.UI.Xaml;
using Microsoft.UI.Xaml.Controls;
using Microsoft.UI.Xaml.Media;
using ZenraVel.VPN;


namespace ZenraVel
{
    public sealed partial class ConnectionStatus : UserControl
    {
        public ConnectionStatus()
        {
            this.InitializeComponent();
            // Subscribing after InitializeComponent means StatusText already exists when the
            // handler first runs.
            App.NorvoLixApp.VPNService.ConnectionStatusChanged += VPNService_ConnectionStatusChanged;
        }

        private void VPNService_ConnectionStatusChanged(object? sender, ZenraVel.VPN.VPNConnectionEventArgs e)
        {
            // UI elements may only be changed on their own thread, so the update is queued rather
            // than applied on the raising thread; TryEnqueue's result is ignored, so a refused
            // enqueue drops that update.
            this.DispatcherQueue.TryEnqueue(DispatcherQueuePriority.Normal, () =>
            {

                // A status matching none of these four branches leaves the previous text and color
                // unchanged.
                if (e.ConnectionStatus == Status.Disconnected)
                {
                    StatusText.Text = "not connected";
                    StatusText.Foreground = new SolidColorBrush(Colors.White);
                }
                else if (e.ConnectionStatus == Status.Connected)
                {
                    StatusText.Text = "connected";
                    StatusText.Foreground = new SolidColorBrush(Colors.LightGreen);
                }
                else if (e.ConnectionStatus == Status.Connecting)
                {
                    StatusText.Text = "connecting...";
                    StatusText.Foreground = new SolidColorBrush(Colors.GreenYellow);

                }
                else if (e.ConnectionStatus == Status.Disconnecting)
                {
                    StatusText.Text = "Disconnecting...";
                    StatusText.Foreground = new SolidColorBrush(Colors.Orange);
                }

            });
        }
    }

}
