namespace ZenraVel.Lib.Analytics
{
    /// <summary>
    /// Configuration class for Microsoft Application Insights.
    /// </summary>
    public class ApplicationInsightsConfig
    {
        /// <summary>
        /// Gets or sets the Application Insights connection string.
        /// </summary>
        public string ConnectionString { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets the Application Insights instrumentation key (alternative to connection string).
        /// </summary>
        public string InstrumentationKey { get; set; } = string.Empty;

        /// <summary>
        /// Gets or sets a value indicating whether analytics should be enabled.
        /// </summary>
        public bool Enabled { get; set; } = true;

        /// <summary>
        /// Gets or sets a value indicating whether developer mode is enabled.
        /// </summary>
        public bool DeveloperMode { get; set; } = false;

        /// <summary>
        /// Gets or sets the cloud role name for the application.
        /// </summary>
        public string CloudRoleName { get; set; } = "ZenraVel";

        /// <summary>
        /// Gets or sets the application version.
        /// </summary>
        public string? ApplicationVersion { get; set; }

        /// <summary>
        /// Gets or sets a value indicating whether to disable telemetry collection.
        /// </summary>
        public bool DisableTelemetry { get; set; } = false;

        /// <summary>
        /// Validates the configuration.
        /// </summary>
        /// <returns>True if the configuration is valid, false otherwise.</returns>
        public bool IsValid()
        {
            // Valid if either value is set; the factory prefers ConnectionString when both are
            // present.
            return !string.IsNullOrWhiteSpace(ConnectionString) || !string.IsNullOrWhiteSpace(InstrumentationKey);
        }
    }
}
