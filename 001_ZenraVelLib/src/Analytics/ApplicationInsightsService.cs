using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Microsoft.ApplicationInsights;
using Microsoft.ApplicationInsights.Channel;
using Microsoft.ApplicationInsights.DataContracts;
using Microsoft.ApplicationInsights.Extensibility;
using System.Security.Cryptography;
using System.Text;

namespace ZenraVel.Lib.Analytics
{
    /// <summary>
    /// Service for tracking events and metrics to Microsoft Application Insights.
    /// This service provides a similar interface to GoogleAnalyticsService but uses Application Insights.
    /// </summary>
    public class ApplicationInsightsService : IDisposable
    {
        /// <summary>
        /// One telemetry client per service instance, bound to its own configuration, which this
        /// class disposes.
        /// </summary>
        private readonly TelemetryClient _telemetryClient;
        private readonly TelemetryConfiguration _configuration;
        private bool _disposed;

        /// <summary>
        /// Initializes a new instance of the <see cref="ApplicationInsightsService"/> class.
        /// </summary>
        /// <param name="connectionString">The connection string for Application Insights.</param>
        /// <param name="developerMode">Whether to enable developer mode (default: false).</param>
        /// <param name="cloudRoleName">Optional cloud role name.</param>
        /// <param name="applicationVersion">Optional application version.</param>
        public ApplicationInsightsService(string connectionString, bool developerMode = false, string? cloudRoleName = null, string? applicationVersion = null)
        {
            // Rejects blank connection strings before any telemetry configuration is created.
            if (string.IsNullOrWhiteSpace(connectionString))
            {
                throw new ArgumentException("Connection string cannot be null or empty", nameof(connectionString));
            }

            _configuration = TelemetryConfiguration.CreateDefault();
            _configuration.ConnectionString = connectionString;

            _telemetryClient = new TelemetryClient(_configuration);

            if (!string.IsNullOrWhiteSpace(cloudRoleName))
            {
                // Global properties are attached to every telemetry item this client sends.
                _telemetryClient.Context.GlobalProperties["CloudRoleName"] = cloudRoleName;
            }

            if (!string.IsNullOrWhiteSpace(applicationVersion))
            {
                _telemetryClient.Context.GlobalProperties["ApplicationVersion"] = applicationVersion;
            }
        }

        /// <summary>
        /// Tracks a custom event with the specified parameters.
        /// </summary>
        /// <param name="eventName">The name of the event to track.</param>
        /// <param name="properties">The custom properties (dimensions) for the event.</param>
        /// <param name="metrics">Optional metrics for the event.</param>
        public void TrackEvent(string eventName, IDictionary<string, string>? properties = null, IDictionary<string, double>? metrics = null)
        {
            // A blank event name throws; AnalyticsManager catches this, but direct callers must
            // handle it.
            if (string.IsNullOrWhiteSpace(eventName))
            {
                throw new ArgumentException("Event name cannot be null or empty", nameof(eventName));
            }

            var telemetry = new EventTelemetry(eventName);

            if (properties != null)
            {
                foreach (var prop in properties)
                {
                    telemetry.Properties[prop.Key] = prop.Value;
                }
            }
            
            // Each metric is sent as a separate metric item, not attached to the event itself.
            if (metrics != null)
            {
                foreach(var metric in metrics)
                {
                    _telemetryClient.TrackMetric(metric.Key, metric.Value);
                }
            }
            
            _telemetryClient.TrackEvent(telemetry);
            // Flushes after every event so data is sent promptly, at the cost of a send per call.
            _telemetryClient.Flush();
        }

        /// <summary>
        /// Tracks a custom event asynchronously with the specified parameters.
        /// </summary>
        /// <param name="eventName">The name of the event to track.</param>
        /// <param name="properties">The custom properties (dimensions) for the event.</param>
        /// <param name="metrics">Optional metrics for the event.</param>
        public Task TrackEventAsync(string eventName, IDictionary<string, string>? properties = null, IDictionary<string, double>? metrics = null)
        {
            // Runs synchronously; the returned task is already completed.
            TrackEvent(eventName, properties, metrics);
            return Task.CompletedTask;
        }

        /// <summary>
        /// Tracks a page view event.
        /// </summary>
        /// <param name="pageName">The name of the page.</param>
        /// <param name="pageUrl">The URL of the page.</param>
        /// <param name="duration">Optional duration of the page view.</param>
        public void TrackPageView(string pageName, string? pageUrl = null, TimeSpan? duration = null)
        {
            var properties = new Dictionary<string, string>
            {
                { "page_name", pageName }
            };

            if (!string.IsNullOrWhiteSpace(pageUrl))
            {
                properties["page_url"] = pageUrl;
            }

            if (duration.HasValue)
            {
                // Formatted with the current culture, so the decimal separator depends on the
                // machine.
                properties["duration_ms"] = duration.Value.TotalMilliseconds.ToString();
            }

            TrackEvent("page_view", properties);
        }

        /// <summary>
        /// Tracks a VPN connect event.
        /// </summary>
        /// <param name="appPlatform">The platform (windows, ios, android).</param>
        /// <param name="serverLocation">The server location.</param>
        /// <param name="protocol">The connection protocol.</param>
        /// <param name="connectionType">The connection type (p2p, server, auto).</param>
        public void TrackVPNConnect(string appPlatform, string serverLocation, string protocol, string connectionType)
        {
            // appPlatform and connectionType are accepted but not included in the properties.
            var properties = new Dictionary<string, string>
            {
                { "server_location", serverLocation },
                { "protocol", protocol },
                { "username_hash", ComputeSha256Hash(Environment.UserName) },
                { "connect_time_ms",  DateTimeOffset.UtcNow.ToUnixTimeMilliseconds().ToString()}
            };
            TrackEvent("vpn_connect", properties);
        }

        /// <summary>
        /// Tracks a VPN disconnect event.
        /// </summary>
        /// <param name="protocol">The connection protocol.</param>
        /// <param name="reason">Disconnection reason (user_initiated, timeout, error).</param>
        /// <param name="errorCode">Optional error code.</param>
        /// <param name="durationSeconds">Connection duration in seconds.</param>
        /// <param name="transfer">Bytes transferred in the session.</param>
        public void TrackVPNDisconnect(string protocol, string? reason = "user_initiated", string? errorCode = null, long? durationSeconds = null, ulong transfer = 0)
        {
            var properties = new Dictionary<string, string>
            {
                { "reason", reason ?? "unknown" },
                { "error_code", errorCode ?? "none" }
            };
            var metrics = new Dictionary<string, double>();

            // Transfer is recorded only when a duration is given; without a duration neither
            // metric nor transfer is sent.
            if (durationSeconds.HasValue)
            {
                metrics["session_duration_sec"] = durationSeconds.Value;
                // Bytes to GiB by dividing by 1024 three times, e.g. 1073741824 bytes becomes
                // 1.000 and 536870912 becomes 0.500.
                double gbTransfer = (double)transfer / 1024 / 1024 / 1024;
                properties["bytes_transferred_gb_str"] = $"{gbTransfer:F3} GB";
                metrics["bytes_transferred_gb"] = gbTransfer;
            }

            TrackEvent("vpn_disconnect", properties, metrics);
        }

        /// <summary>
        /// Tracks an exception event.
        /// </summary>
        /// <param name="exception">The exception to track.</param>
        /// <param name="properties">Additional properties to track with the exception.</param>
        /// <param name="metrics">Additional metrics to track with the exception.</param>
        public void TrackException(Exception exception, IDictionary<string, string>? properties = null, IDictionary<string, double>? metrics = null)
        {
            if (exception == null)
            {
                throw new ArgumentNullException(nameof(exception));
            }

            // Unlike TrackEvent, exceptions, metrics, dependencies and traces are not flushed here
            // and wait for the next flush or dispose.
            var exceptionTelemetry = new ExceptionTelemetry(exception);

            if (properties != null)
            {
                foreach (var prop in properties)
                {
                    exceptionTelemetry.Properties[prop.Key] = prop.Value;
                }
            }

            _telemetryClient.TrackException(exceptionTelemetry);
            
            if (metrics != null)
            {
                foreach (var metric in metrics)
                {
                    _telemetryClient.TrackMetric(metric.Key, metric.Value);
                }
            }
        }

        /// <summary>
        /// Tracks an error with custom message.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="errorType">The type of error.</param>
        /// <param name="fatal">Whether the error is fatal.</param>
        public void TrackError(string errorMessage, string? errorType = null, bool fatal = false)
        {
            var properties = new Dictionary<string, string>
            {
                { "error_message", errorMessage },
                { "fatal", fatal.ToString() }
            };

            if (!string.IsNullOrWhiteSpace(errorType))
            {
                properties["error_type"] = errorType;
            }

            TrackEvent("error", properties);
        }

        /// <summary>
        /// Tracks an app first open event.
        /// </summary>
        /// <param name="appVersion">The app version.</param>
        /// <param name="osVersion">The OS version.</param>
        public void TrackAppFirstOpen(string appPlatform, string appVersion, string? osVersion = null)
        {
            // appPlatform and osVersion are accepted but not sent; machine and domain names are
            // read from the environment.
            var properties = new Dictionary<string, string>
            {
                { "app_version", appVersion },
                { "machine_name", Environment.MachineName },
                { "user_domain", Environment.UserDomainName }
            };

            TrackEvent("app_first_open", properties);
        }

        /// <summary>
        /// Tracks an app install event.
        /// </summary>
        /// <param name="appVersion">The app version.</param>
        public void TrackAppInstall(string appVersion)
        {
            var properties = new Dictionary<string, string>
            {
                { "install_version", appVersion },
                { "os_versioni", Environment.OSVersion.ToString() },
                { "architecture", Environment.Is64BitProcess ? "x64" : "x86" }
            };

            TrackEvent("app_install", properties);
        }

        // SHA256 hash function
        private static string ComputeSha256Hash(string? rawData)
        {
            // Null or empty input returns an empty string instead of a hash.
            if (string.IsNullOrEmpty(rawData))
            {
                return string.Empty;
            }
            using (SHA256 sha256Hash = SHA256.Create())
            {
                byte[] bytes = System.Text.Encoding.UTF8.GetBytes(rawData);
                byte[] hash = sha256Hash.ComputeHash(bytes);
                StringBuilder builder = new StringBuilder(hash.Length * 2);
                foreach (byte b in hash)
                {
                    // Lowercase two-digit hex per byte, so a SHA-256 hash gives a 64-character
                    // string.
                    builder.Append(b.ToString("x2"));
                }
                return builder.ToString();
            }
        }

        /// <summary>
        /// Tracks a settings change event.
        /// </summary>
        /// <param name="settingName">The name of the setting.</param>
        /// <param name="settingValue">The new value of the setting.</param>
        public void TrackSettingsChange(string settingName, string? settingValue = null)
        {
            var properties = new Dictionary<string, string>
            {
                { "setting_name", settingName }
            };

            if (!string.IsNullOrWhiteSpace(settingValue))
            {
                properties["setting_value"] = settingValue;
            }

            TrackEvent("settings_change", properties);
        }

        /// <summary>
        /// Tracks a custom metric.
        /// </summary>
        /// <param name="metricName">The name of the metric.</param>
        /// <param name="value">The metric value.</param>
        /// <param name="properties">Additional properties for the metric.</param>
        public void TrackMetric(string metricName, double value, IDictionary<string, string>? properties = null)
        {
            var metricTelemetry = new MetricTelemetry(metricName, value);

            if (properties != null)
            {
                foreach (var prop in properties)
                {
                    metricTelemetry.Properties[prop.Key] = prop.Value;
                }
            }

            _telemetryClient.TrackMetric(metricTelemetry);
        }

        /// <summary>
        /// Tracks a dependency call (e.g., external API, database).
        /// </summary>
        /// <param name="dependencyTypeName">The type of dependency (e.g., "HTTP", "SQL").</param>
        /// <param name="dependencyName">The name of the dependency.</param>
        /// <param name="data">The data/command for the dependency.</param>
        /// <param name="startTime">When the dependency call started.</param>
        /// <param name="duration">How long the dependency call took.</param>
        /// <param name="success">Whether the dependency call was successful.</param>
        public void TrackDependency(string dependencyTypeName, string dependencyName, string data, DateTimeOffset startTime, TimeSpan duration, bool success)
        {
            // The result code is the text of the success flag and the target is always empty.
            var dependencyTelemetry = new DependencyTelemetry(dependencyTypeName, dependencyName, data, string.Empty, startTime, duration, success.ToString(), success);
            _telemetryClient.TrackDependency(dependencyTelemetry);
        }

        /// <summary>
        /// Tracks a trace message.
        /// </summary>
        /// <param name="message">The message to track.</param>
        /// <param name="severityLevel">The severity level of the message.</param>
        /// <param name="properties">Additional properties for the trace.</param>
        public void TrackTrace(string message, SeverityLevel severityLevel = SeverityLevel.Information, IDictionary<string, string>? properties = null)
        {
            var traceTelemetry = new TraceTelemetry(message, severityLevel);

            if (properties != null)
            {
                foreach (var prop in properties)
                {
                    traceTelemetry.Properties[prop.Key] = prop.Value;
                }
            }

            _telemetryClient.TrackTrace(traceTelemetry);
        }

        /// <summary>
        /// Flushes any buffered telemetry data.
        /// </summary>
        public void Flush()
        {
            _telemetryClient.Flush();
        }

        /// <summary>
        /// Flushes any buffered telemetry data asynchronously.
        /// </summary>
        public async Task FlushAsync()
        {
            _telemetryClient.Flush();
            // The flush itself is synchronous here; the one-second wait only delays completion.
            await Task.Delay(1000); // Give some time for the flush to complete
        }

        /// <summary>
        /// Disposes the service and flushes any remaining telemetry data.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Protected dispose method.
        /// </summary>
        /// <param name="disposing">Whether we are disposing or finalizing.</param>
        protected virtual void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _telemetryClient?.Flush();
                    // Blocks the calling thread for two seconds on every dispose before the
                    // configuration is released.
                    Task.Delay(2000).Wait(); // Give some time for the flush to complete
                    _configuration?.Dispose();
                }

                _disposed = true;
            }
        }
    }
}
