using System;
using System.Threading;

namespace ZenraVel.Lib.Analytics
{
    /// <summary>
    /// Factory class for creating and managing ApplicationInsightsService instances.
    /// Implements singleton pattern for efficient resource management.
    /// </summary>
    public static class ApplicationInsightsFactory
    {
        private static readonly object _lock = new object();
        private static ApplicationInsightsService? _instance;

        /// <summary>
        /// Creates a new instance of ApplicationInsightsService.
        /// </summary>
        /// <param name="config">The configuration to use.</param>
        /// <returns>A new ApplicationInsightsService instance.</returns>
        public static ApplicationInsightsService Create(ApplicationInsightsConfig config)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            if (!config.IsValid())
            {
                throw new ArgumentException("Invalid Application Insights configuration", nameof(config));
            }

            // A bare instrumentation key is wrapped into connection-string form, e.g.
            // "InstrumentationKey=" followed by the key.
            var connectionString = !string.IsNullOrWhiteSpace(config.ConnectionString) 
                ? config.ConnectionString 
                : $"InstrumentationKey={config.InstrumentationKey}";

            return new ApplicationInsightsService(
                connectionString,
                config.DeveloperMode,
                config.CloudRoleName,
                config.ApplicationVersion);
        }

        /// <summary>
        /// Gets or creates a singleton instance of ApplicationInsightsService.
        /// Thread-safe implementation using double-check locking.
        /// </summary>
        /// <param name="config">The configuration to use.</param>
        /// <returns>The singleton ApplicationInsightsService instance.</returns>
        public static ApplicationInsightsService GetOrCreateInstance(ApplicationInsightsConfig config)
        {
            // Later calls return the first instance and ignore the config passed to them.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = Create(config);
                    }
                }
            }

            return _instance;
        }

        /// <summary>
        /// Disposes the singleton instance if it exists.
        /// </summary>
        public static void DisposeInstance()
        {
            lock (_lock)
            {
                if (_instance != null)
                {
                    // Disposal blocks for the service's flush delay while the lock is held, so
                    // concurrent callers wait too.
                    _instance.Dispose();
                    _instance = null;
                }
            }
        }
    }
}
