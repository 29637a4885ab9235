using System;

namespace ZenraVel.Lib.Analytics
{
    /// <summary>
    /// Factory class for creating and managing GoogleAnalyticsService instances.
    /// Implements singleton pattern for efficient resource management.
    /// </summary>
    public static class GoogleAnalyticsFactory
    {
        private static readonly object _lock = new object();
        private static GoogleAnalyticsService? _instance;

        /// <summary>
        /// Creates a new instance of GoogleAnalyticsService.
        /// </summary>
        /// <param name="config">The configuration to use.</param>
        /// <param name="clientId">Optional client ID.</param>
        /// <returns>A new GoogleAnalyticsService instance.</returns>
        public static GoogleAnalyticsService Create(GoogleAnalyticsConfig config, string? clientId = null)
        {
            if (config == null)
            {
                throw new ArgumentNullException(nameof(config));
            }

            if (!config.IsValid())
            {
                throw new ArgumentException("Invalid Google Analytics configuration", nameof(config));
            }

            // An explicit clientId, even an empty one, is used instead of the generated id.
            var finalClientId = clientId ?? GenerateClientId();
            // Used as-is, so zero or a negative value passes through to the service unchecked.
            var timeout = TimeSpan.FromSeconds(config.TimeoutSeconds);

            return new GoogleAnalyticsService(config.MeasurementId, config.ApiSecret, finalClientId, timeout);
        }

        /// <summary>
        /// Gets or creates a singleton instance of GoogleAnalyticsService.
        /// Thread-safe implementation using double-check locking.
        /// </summary>
        /// <param name="config">The configuration to use.</param>
        /// <param name="clientId">Optional client ID.</param>
        /// <returns>The singleton GoogleAnalyticsService instance.</returns>
        public static GoogleAnalyticsService GetOrCreateInstance(GoogleAnalyticsConfig config, string? clientId = null)
        {
            // Later calls return the first instance and ignore the config and clientId passed to
            // them.
            if (_instance == null)
            {
                lock (_lock)
                {
                    if (_instance == null)
                    {
                        _instance = Create(config, clientId);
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
            // After disposal the next GetOrCreateInstance call builds a new instance.
            lock (_lock)
            {
                if (_instance != null)
                {
                    _instance.Dispose();
                    _instance = null;
                }
            }
        }

        /// <summary>
        /// Generates a unique client ID based on machine information.
        /// </summary>
        /// <returns>A unique client ID.</returns>
        public static string GenerateClientId()
        {
            try
            {
                var machineName = Environment.MachineName;
                var userName = Environment.UserName;
                // The same machine, user and OS version always give the same id, so it stays
                // stable across runs.
                var combined = $"{machineName}-{userName}-{Environment.OSVersion}";

                // Create a hash of the machine information to ensure uniqueness while maintaining privacy
                using (var sha256 = System.Security.Cryptography.SHA256.Create())
                {
                    var hash = sha256.ComputeHash(System.Text.Encoding.UTF8.GetBytes(combined));
                    // SHA-256 gives 64 hex digits; only the first 32 are kept, in lowercase.
                    return BitConverter.ToString(hash).Replace("-", "").Substring(0, 32).ToLower();
                }
            }
            catch
            {
                // Fallback to random GUID if machine info is not accessible
                return Guid.NewGuid().ToString("N");
            }
        }

        /// <summary>
        /// Generates a unique session ID.
        /// </summary>
        /// <returns>A unique session ID.</returns>
        public static string GenerateSessionId()
        {
            // Seconds since the Unix epoch, so two calls within the same second return the same
            // id.
            return DateTimeOffset.UtcNow.ToUnixTimeSeconds().ToString();
        }
    }
}
