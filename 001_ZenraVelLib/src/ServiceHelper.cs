using System.Diagnostics;

namespace ZenraVel.Lib
{
    public static class ServiceHelper
    {
        /// <summary>
        /// Removes the Windows service with sc.exe. False when sc fails or cannot be run.
        /// </summary>
        public static bool UninstallService(string serviceName)
        {
            try
            {
                var psi = new ProcessStartInfo
                {
                    FileName = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.System), "sc.exe"),
                    Arguments = $"delete \"{serviceName}\"",
                    RedirectStandardOutput = true,
                    RedirectStandardError = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                using (var process = Process.Start(psi))
                {
                    string output = process.StandardOutput.ReadToEnd() + process.StandardError.ReadToEnd();
                    process.WaitForExit();
                    ZenraVelLib.Log($"sc delete {serviceName}: exit {process.ExitCode} {output}");
                    return process.ExitCode == 0;
                }
            }
            catch (Exception ex)
            {
                ZenraVelLib.Log($"UninstallService {serviceName} failed: {ex.Message}");
                return false;
            }
        }
    }
}
