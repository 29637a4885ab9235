using Microsoft.UI.Windowing;
using Microsoft.UI.Xaml;

namespace ZenraVel
{
    /// <summary>
    /// Keeps one window per type: creates it or brings it back, and tracks it until it closes.
    /// </summary>
    public sealed class WindowsManager
    {
        public static WindowsManager Instance { get; } = new WindowsManager();

        private readonly List<Window> _windows = new List<Window>();

        public IReadOnlyList<Window> ActiveWindows => _windows;

        public T CreateOrActivateWindow<T>() where T : Window, new()
        {
            var window = _windows.OfType<T>().FirstOrDefault();
            if (window == null)
            {
                window = new T();
                _windows.Add(window);
                window.Closed += (s, e) => _windows.Remove(window);
            }
            else if (window.AppWindow.Presenter is OverlappedPresenter { State: OverlappedPresenterState.Minimized } presenter)
            {
                presenter.Restore();
            }
            window.Activate();
            return window;
        }

        public void DisableMaximizeAndResize(Window window)
        {
            if (window.AppWindow.Presenter is OverlappedPresenter presenter)
            {
                presenter.IsMaximizable = false;
                presenter.IsResizable = false;
            }
        }

        public void RestoreWindowSizePos(Window window)
        {
            App.NorvoLixApp.RestoreWindowProperties(window);
        }

        public void CloseAllWindows()
        {
            foreach (var window in _windows.ToList())
            {
                window.Close();
            }
        }
    }
}
