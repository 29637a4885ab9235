/*
 * Holds the four settings toggles as bool properties and raises PropertyChanged through
 * SetProperty only when a value actually changes.
 */
using System.ComponentModel;
namespace ZenraVel.Settings
{
    public sealed class SettingsViewModel : INotifyPropertyChanged
    {
        private bool _killSwitchEnabled;
        private bool _autoConnect;
        private bool _launchAtStartup;
        private bool _proxyEnabled;

        public bool KillSwitchEnabled
        {
            get => _killSwitchEnabled;
            set => SetProperty(ref _killSwitchEnabled, value);
        }

        public bool AutoConnect
        {
            get => _autoConnect;
            set => SetProperty(ref _autoConnect, value);
        }

        public bool LaunchAtStartup
        {
            get => _launchAtStartup;
            set => SetProperty(ref _launchAtStartup, value);
        }
        public bool ProxyAPIEnabled
        {
            get => _proxyEnabled;
            set => SetProperty(ref _proxyEnabled, value);
        }

        public event PropertyChangedEventHandler? PropertyChanged;

        /// <summary>
        /// Compares with EqualityComparer&lt;T&gt;.Default and returns before writing or notifying
        /// on equal values, so assigning true to an already-true property raises no event;
        /// CallerMemberName fills propertyName with the calling property, such as "AutoConnect",
        /// matching the nameof checks subscribers use.
        /// </summary>
        private void SetProperty<T>(ref T field, T value,
            [System.Runtime.CompilerServices.CallerMemberName] string? propertyName = null)
        {
            if (EqualityComparer<T>.Default.Equals(field, value))
                return;

            field = value;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
