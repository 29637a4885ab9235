namespace ZenraVel.Lib.Analytics
{
    /// <summary>
    /// Configuration class for Google Analytics 4 Measurement Protocol.
    /// </summary>
    public class GoogleAnalyticsConfig
    {
        /// <summary>
        /// Gets or sets the measurement ID.
        /// </summary>
        public string MeasurementId { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the API secret.
        /// </summary>
        public string ApiSecret { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets a value indicating whether analytics should be enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether debug mode is enabled.
        /// </summary>
        public bool DebugMode { get; set; } = false;

        /// <summary>
        /// Gets or sets the timeout for requests in seconds.
        /// </summary>
        public int TimeoutSeconds { get; set; } = 10;

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        /// <returns>True if the configuration is valid, false otherwise.</returns>
        public bool IsValid()
        {
            // Both values are required; either being blank makes the configuration invalid.
            return !string.IsNullOrWhiteSpace(MeasurementId) &&
                   !string.IsNullOrWhiteSpace(ApiSecret);
        }
    }
}
