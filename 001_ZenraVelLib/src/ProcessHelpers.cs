using System.Diagnostics;

namespace ZenraVel.Lib
{
    public static class ProcessHelpers
    {
        /// <summary>
        /// Starts exeFileName from the application directory with no window. Returns null, after
        /// logging why, when the process cannot be started.
        /// </summary>
        public static Process StartChildProcess(string exeFileName, string arguments, NLog.Logger logger)
        {
            string path = Path.Combine(ZenraVelLib.AppFolderPaths.ApplicationDirectory, exeFileName);
            try
            {
                var psi = new ProcessStartInfo
                {
                    FileName = path,
                    Arguments = arguments,
                    WorkingDirectory = ZenraVelLib.AppFolderPaths.ApplicationDirectory,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                var process = Process.Start(psi);
                logger?.Info($"Started {path} {arguments} (pid {process?.Id})");
                return process;
            }
            catch (Exception ex)
            {
                logger?.Error($"Failed to start {path}: {ex.Message}");
                return null;
            }
        }
    }
}
