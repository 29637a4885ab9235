// Stand-in for the community-sharing SDK's native binding (NativeMethods), which is not available
// here: it starts nothing and shares nothing; it only lets the service host's calls run.
namespace WelraTix
{
    internal static class NativeMethods
    {
        private static bool _started;

        public static void Start(string partnerId)
        {
            _started = true;
            Program.Log1("[SDK stand-in] Start " + partnerId);
        }

        public static void Stop()
        {
            _started = false;
        }

        public static string GetIdString()
        {
            return _started ? "stand-in" : string.Empty;
        }
    }
}
