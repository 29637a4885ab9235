using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Security.Cryptography;
using System.Security.Principal;

namespace ZenraVel.Lib
{
    /// <summary>
    /// Static helpers for the version strings and app folder paths.
    /// </summary>
    public class ZenraVelLib
    {

        public static string AppInsightsConnectionString = "<APP_INSIGHTS_CONNECTION_STRING>"
            ;
        public static string MeasurementId = "<GA_MEASUREMENT_ID>";
        public static string GoogleAnalyticsApiSecret = "<GA_API_SECRET>";

        private static List<string> list = new List<string>();

        public static class AppFolderPaths
        {
            /// <summary>
            /// Folder name used under every base folder below. Changing it moves settings, logs and
            /// cache to new locations.
            /// </summary>
            static string AppName = "RiffVPN";

            /// <summary>
            /// Gets the application installation directory, ending with a separator since callers
            /// append file names to it (mono-service gives the base directory without one).
            /// </summary>
            public static string ApplicationDirectory => AppContext.BaseDirectory.TrimEnd(Path.DirectorySeparatorChar) + Path.DirectorySeparatorChar;

            /// <summary>
            /// The WireGuard config goes under CommonApplicationData, which all users share. If the
            /// folder cannot be created, the path is still returned.
            /// </summary>
            public static string GetWireGuardConfigFilePath(string fileName = "ZenraVel_WG.conf")
            {
                EnsureDirectoryExists(CommonApplicationDataFolder);
                return Path.Combine(CommonApplicationDataFolder, fileName);
            }
            /// <summary>
            /// Gets the user's application data folder (Roaming)
            /// </summary>
            public static string UserApplicationDataFolder =>
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), AppName);

            /// <summary>
            /// Gets the user's local application data folder
            /// </summary>
            public static string UserLocalDataFolder =>
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), AppName);


            /// <summary>
            /// Gets the common application data folder (accessible by all users)
            /// </summary>
            public static string CommonApplicationDataFolder =>
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), AppName);

            /// <summary>
            /// Gets the user's Documents folder
            /// </summary>
            public static string UserDocumentsFolder =>
                Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.MyDocuments), AppName);

            /// <summary>
            /// Gets the user's temp folder specific to this application
            /// </summary>
            public static string TempFolder =>
                Path.Combine(Path.GetTempPath(), AppName);

            /// <summary>
            /// Gets the application settings folder
            /// </summary>
            public static string SettingsFolder => UserLocalDataFolder;

            /// <summary>
            /// Gets the logs folder
            /// </summary>
            public static string LogsFolder =>
                Path.Combine(UserLocalDataFolder, "Logs");

            /// <summary>
            /// Service logs use the CommonApplicationData app folder itself, not a Logs subfolder.
            /// </summary>
            public static string ServiceLogsFolder {
                get {
                    EnsureDirectoryExists(CommonApplicationDataFolder);
                    return CommonApplicationDataFolder;
                }
            }

            /// <summary>
            /// Gets the application cache folder
            /// </summary>
            public static string CacheFolder =>
                Path.Combine(UserLocalDataFolder, "Cache");

            /// <summary>
            /// Ensures a directory exists, creating it if necessary
            /// </summary>
            public static bool EnsureDirectoryExists(string path)
            {
                // Returns false instead of throwing on any error, such as denied access or an
                // invalid path. The callers shown ignore the result, so a failure surfaces later
                // at file access.
                try
                {
                    if (!Directory.Exists(path))
                    {
                        Directory.CreateDirectory(path);
                    }
                    return true;
                }
                catch 
                {
                    return false;
                }
            }

            /// <summary>
            /// Gets the full path for a settings file
            /// </summary>
            public static string GetSettingsFilePath(string fileName = "ZenraVel_settings.json")
            {
                // The settings file goes under CommonApplicationDataFolder, not under
                // SettingsFolder.
                EnsureDirectoryExists(CommonApplicationDataFolder);
                return Path.Combine(CommonApplicationDataFolder, fileName);
            }

            /// <summary>
            /// Gets the full path for a cache file
            /// </summary>
            public static string GetCacheFilePath(string fileName)
            {
                EnsureDirectoryExists(CacheFolder);
                return Path.Combine(CacheFolder, fileName);
            }

            /// <summary>
            /// Gets all application folder paths as a dictionary
            /// </summary>
            public static Dictionary<string, string> GetAllFolderPaths()
            {
                // Every path is recomputed on each call. Building this dictionary creates no
                // folders.
                return new Dictionary<string, string>
            {
                { "Application Directory", ApplicationDirectory },
                { "User Application Data", UserApplicationDataFolder },
                { "User Local Data", UserLocalDataFolder },
                { "Common Application Data", CommonApplicationDataFolder },
                { "User Documents", UserDocumentsFolder },
                { "Temp Folder", TempFolder },
                { "Settings Folder", SettingsFolder },
                { "Logs Folder", LogsFolder },
                { "Cache Folder", CacheFolder }
            };
            }
        }

        public static void Log(string message)
        {
 
        }

        /// <summary>
        /// Returns an empty string on any failure or when the file carries no version.
        /// </summary>
        public static string GetExecutableVersion(string exePath = null)
        {
            try
            {
                // If no path specified, use the application executable path

                if (string.IsNullOrWhiteSpace(exePath))
                {
                    // When no path is given, this is the executable next to the app's base
                    // directory.
                    exePath = Path.Combine(AppFolderPaths.ApplicationDirectory, "DrameVik.exe");
                }

                var versionInfo = FileVersionInfo.GetVersionInfo(exePath);

                // Return product version first, fallback to file version
                string version = versionInfo.ProductVersion ?? versionInfo.FileVersion;

                return string.IsNullOrWhiteSpace(version) ? "" :
                    version;
            }
            catch
            {
                return "";
            }
        }

        public static string GetOSVersion()
        {
            try
            {
                var osVersion = Environment.OSVersion;
                // Example: Version 10.0.22631 gives "Windows 10.0 (Build 22631)".
                return $"Windows {osVersion.Version.Major}.{osVersion.Version.Minor} (Build {osVersion.Version.Build})";
            }
            catch
            {
                return "Unknown OS Version";
            }
        }

 
    }
}
