/*
 * Turns launch-at-login on or off for the current user through a named value under the HKCU Run
 * key, and reports whether that value points at the running executable. Writing stores the quoted
 * path; reading strips the quotes and compares full paths, so the two methods agree on format.
 * Errors are caught and reported as false.
 */
using Microsoft.Win32;
using System;
using System.IO;
using System.Diagnostics;

namespace ZenraVel
{
    internal static class StartupManager
    {
        private const string RunKey = @"Software\Microsoft\Windows\CurrentVersion\Run";
        private const string ValueName = "DrameVik";

        /// <summary>
        /// Returns true when the value was written or removed; returns false, after logging, when
        /// the key cannot be opened, when the executable path is unknown, or on any exception.
        /// </summary>
        public static bool EnableLaunchAtStartup(bool enable)
        {
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey(RunKey, true) ?? Registry.CurrentUser.CreateSubKey(RunKey))
                {
                    if (key == null)
                    {
                        App.Log("Failed to open or create Run registry key.");
                        return false;
                    }

                    if (enable)
                    {
                        var exePath = Environment.ProcessPath ?? Process.GetCurrentProcess().MainModule?.FileName ?? string.Empty;
                        var quoted = $"\"{exePath}\"";
                        if (string.IsNullOrWhiteSpace(exePath))
                        {
                            App.Log("Cannot determine executable path for startup entry.");
                            return false;
                        }

                        // The quotes keep a path with spaces together as one command when Windows
                        // runs the entry.
                        key.SetValue(ValueName, quoted);
                    }
                    else
                    {
                        // Passing false makes a missing value not an error, so disabling twice
                        // still returns true.
                        key.DeleteValue(ValueName, false);
                    }

                    return true;
                }
            }
            catch (Exception ex)
            {
                App.Log("EnableLaunchAtStartup failed: " + ex.Message);
                return false;
            }
        }

        public static bool IsLaunchAtStartupEnabled()
        {
            try
            {
                using (var key = Registry.CurrentUser.OpenSubKey(RunKey, false))
                {
                    if (key == null) return false;
                    var val = key.GetValue(ValueName) as string;
                    if (string.IsNullOrWhiteSpace(val)) return false;

                    // Strips the surrounding quotes written by EnableLaunchAtStartup, so
                    // "C:\App\app.exe" becomes C:\App\app.exe before comparison.
                    var valTrim = val.Trim().Trim('"');
                    var exePath = Environment.ProcessPath ?? Process.GetCurrentProcess().MainModule?.FileName ?? string.Empty;
                    if (string.IsNullOrWhiteSpace(exePath)) return false;

                    // Compare normalized full paths
                    try
                    {
                        var fileA = Path.GetFullPath(valTrim);
                        var fileB = Path.GetFullPath(exePath);
                        // A case-insensitive match on normalized paths; an entry that points at
                        // another copy of the program counts as disabled.
                        return string.Equals(fileA, fileB, StringComparison.OrdinalIgnoreCase);
                    }
                    catch
                    {
                        return false;
                    }
                }
            }
            catch
            {
                return false;
            }
        }
    }
}
