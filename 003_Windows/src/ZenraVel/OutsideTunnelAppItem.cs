/*
 * A bindable list entry for an application, holding its name, path, icon bytes and an inclusion
 * flag. AppName and IsIncluded raise PropertyChanged only when their value actually changes.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace ZenraVel
{
    public class OutsideTunnelAppItem : INotifyPropertyChanged
    {
        private string _appName;
        private string _appPath;
        /// <summary>
        /// Backing field for IsIncluded.
        /// </summary>
        private bool _isBypassed;

        /// <summary>
        /// This auto-property raises no change notification, so replacing the icon after binding
        /// does not refresh a bound image.
        /// </summary>
        public byte[] AppIcon { get; set; }

        public string AppName
        {
            get => _appName;
            set
            {
                // The equality check stops a repeated assignment of the same value from firing an
                // event.
                if (_appName != value)
                {
                    _appName = value;
                    OnPropertyChanged(nameof(AppName));
                }
            }
        }

        public string AppPath
        {
            get => _appPath;
            set
            {
                if (_appPath != value)
                {
                    _appPath = value;
                }
            }
        }

        public bool IsIncluded
        {
            get => _isBypassed;
            set
            {
                if (_isBypassed != value)
                {
                    _isBypassed = value;
                    OnPropertyChanged(nameof(IsIncluded));
                }
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// CallerMemberName fills in the caller's name when no argument is given. The setters here
        /// pass nameof explicitly.
        /// </summary>
        protected void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
