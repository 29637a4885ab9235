using System.Windows.Forms;

namespace WelraTix
{
    /// <summary>
    /// What the .NET 6+ Windows Forms generator emits; .NET Framework has no generator for it.
    /// </summary>
    internal static class ApplicationConfiguration
    {
        public static void Initialize()
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);
        }
    }
}
