using System;
using System.IO;
using NLog;
using NLog.Config;
using NLog.Targets;

namespace ZenraVel.Lib
{
    /// <summary>
    /// Central logging manager for the application
    /// </summary>
    public static class LoggingManager
    {
        /// <summary>
        /// Every Initialize method checks this flag under _lock. The first call wins, and later
        /// calls with other settings are ignored until Shutdown.
        /// </summary>
        private static bool _isInitialized = false;
        private static readonly object _lock = new object();

        /// <summary>
        /// Initialize logging with file output
        /// </summary>
        /// <param name="logFileName">Name of the log file</param>
        /// <param name="logDirectory">Directory for log files</param>
        /// <param name="maxFileSizeMB">Maximum size of each log file in MB</param>
        /// <param name="maxArchiveFiles">Maximum number of archived log files</param>
        public static void InitializeFileLogging(
            string logFileName = "zenravel.log",
            string logDirectory = @"c:/temp",
            int maxFileSizeMB = 5,
            int maxArchiveFiles = 10)
        {
            lock (_lock)
            {
                if (_isInitialized) return;

          

                // With the defaults, the file rolls at 5 * 1024 * 1024 = 5,242,880 bytes into
                // zenravel.{#}.log, keeping 10 archives. That is about 55 MB including the live
                // file. The byte count is int arithmetic, so maxFileSizeMB of 2048 or more
                // overflows.
                var config = new LoggingConfiguration();

                // File target configuration
                var fileTarget = new FileTarget("fileTarget")
                {
                    FileName = Path.Combine(logDirectory, logFileName), 
                    Layout = "${longdate}|${level:uppercase=true}|${logger:shortName=true}|${message} ${exception:format=tostring}",
                    CreateDirs = true,
                    
                    // Archive configuration for log rotation
                    ArchiveAboveSize = maxFileSizeMB * 1024 * 1024, // Convert MB to bytes
                    MaxArchiveFiles = maxArchiveFiles,
                    ArchiveFileName = Path.Combine(logDirectory, Path.GetFileNameWithoutExtension(logFileName) + ".{#}.log")
                };

                // Add target to configuration
                config.AddTarget(fileTarget);

                // Add rule to route all logs to file
                var rule = new LoggingRule("*", LogLevel.Debug, fileTarget);
                config.LoggingRules.Add(rule);

                // Initialize logging
                LogManager.Configuration = config;
                // Set only after the configuration is applied. If applying throws, the flag stays
                // false.
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Initialize logging with console output (backup option)
        /// </summary>
        public static void InitializeConsoleLogging()
        {
            lock (_lock)
            {
                if (_isInitialized) return;

                var config = new LoggingConfiguration();

                var consoleTarget = new ConsoleTarget("consoleTarget")
                {
                    Layout = "${longdate}|${level:uppercase=true}|${logger:shortName=true}|${message}"
                };

                config.AddTarget(consoleTarget);

                // The console shows Info and above, while file logging also includes Debug.
                var rule = new LoggingRule("*", LogLevel.Info, consoleTarget);
                config.LoggingRules.Add(rule);

                LogManager.Configuration = config;
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Initialize logging from a custom configuration file
        /// </summary>
        /// <param name="configFilePath">Path to NLog.config file</param>
        public static void InitializeFromConfigFile(string configFilePath)
        {
            lock (_lock)
            {
                if (_isInitialized) return;

                // A missing file throws and leaves logging uninitialized, so another initializer
                // can still run.
                if (File.Exists(configFilePath))
                {
                    LogManager.Configuration = new XmlLoggingConfiguration(configFilePath);
                    _isInitialized = true;
                }
                else
                {
                    throw new FileNotFoundException($"NLog configuration file not found: {configFilePath}");
                }
            }
        }

        /// <summary>
        /// Initialize with null logging (no output) for testing scenarios
        /// </summary>
        public static void InitializeNullLogging()
        {
            lock (_lock)
            {
                if (_isInitialized) return;

                var config = new LoggingConfiguration();
                var nullTarget = new NullTarget("nullTarget");
                config.AddTarget(nullTarget);
                
                var rule = new LoggingRule("*", LogLevel.Trace, nullTarget);
                config.LoggingRules.Add(rule);

                LogManager.Configuration = config;
                _isInitialized = true;
            }
        }

        /// <summary>
        /// Get a logger for the specified type
        /// </summary>
        public static NLog.Logger GetLogger<T>()
        {
            // If nothing was initialized yet, this falls back to file logging at
            // c:/temp/zenravel.log.
            EnsureInitialized();
            return LogManager.GetLogger(typeof(T).Name);
        }

        /// <summary>
        /// Get a logger with a specific name
        /// </summary>
        public static NLog.Logger GetLogger(string name)
        {
            EnsureInitialized();
            return LogManager.GetLogger(name);
        }

        /// <summary>
        /// Get the current class logger automatically
        /// </summary>
        [System.Runtime.CompilerServices.MethodImpl(System.Runtime.CompilerServices.MethodImplOptions.NoInlining)]
        public static NLog.Logger GetCurrentClassLogger()
        {
            EnsureInitialized();
            var callerType = new System.Diagnostics.StackFrame(1, false).GetMethod()?.DeclaringType;
            return LogManager.GetLogger(callerType?.FullName ?? typeof(LoggingManager).FullName);
        }

        /// <summary>
        /// Shutdown logging system (call on application exit)
        /// </summary>
        public static void Shutdown()
        {
            // Targets are flushed and closed before the flag clears. After that, any Initialize
            // method can apply a new configuration.
            LogManager.Shutdown();
            lock (_lock)
            {
                _isInitialized = false;
            }
        }

        /// <summary>
        /// Flush all pending log entries immediately
        /// </summary>
        public static void Flush()
        {
            LogManager.Flush();
        }

        /// <summary>
        /// The flag is read without the lock. InitializeFileLogging checks it again under the lock,
        /// so a race only repeats that check.
        /// </summary>
        private static void EnsureInitialized()
        {
            if (!_isInitialized)
            {
                // Auto-initialize with file logging if not done manually
                InitializeFileLogging();
            }
        }
    }
}
