/*
 * Gives the application one entry point for telemetry, passing each call on to a Google Analytics
 * service, an Application Insights service, or both, depending on the constructor used and which
 * configs pass their checks. Each constructor checks its configs in order (null, Enabled,
 * IsValid), builds services through the factories and stores the outcome in _enabled. Every public
 * tracking method first checks IsEnabled and then calls whichever services exist. Provider
 * failures are caught and logged through the shared static NLog logger rather than thrown to
 * callers. The manager owns the service instances it created and disposes them in Dispose.
 */
using NLog;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace ZenraVel.Lib.Analytics
{
    /// <summary>
    /// Manager that provides a unified interface for both Google Analytics and Application Insights.
    /// </summary>
    public class AnalyticsManager : IDisposable
    {
        /// <summary>
        /// Null when GA was not configured, was disabled, was invalid or failed to build; every GA
        /// call below is guarded by a null check on this field.
        /// </summary>
        private readonly GoogleAnalyticsService? _googleAnalyticsService;
        private readonly GoogleAnalyticsConfig? _gaConfig;
        /// <summary>
        /// Null under the same conditions for Application Insights, and every App Insights call
        /// below is guarded the same way.
        /// </summary>
        private readonly ApplicationInsightsService? _appInsightsService;
        /// <summary>
        /// Readonly, so it is set only in the constructors; IsEnabled also requires at least one
        /// non-null service.
        /// </summary>
        private readonly bool _enabled;
        /// <summary>
        /// Set once by Dispose(bool), so a second Dispose call does nothing.
        /// </summary>
        private bool _disposed;
        /// <summary>
        /// Instance initializers run before each constructor body, so these are evaluated even when
        /// the config turns out null and analytics stays disabled; a null version becomes
        /// "Unknown".
        /// </summary>
        private string _version = ZenraVelLib.GetExecutableVersion() ?? "Unknown";
        /// <summary>
        /// Fixed platform tag sent with the VPN connect, app start and first-open events.
        /// </summary>
        private string _appPlatform = "windows";
        private string _osVersion = ZenraVelLib.GetOSVersion();

        /// <summary>
        /// Initializes the analytics manager with Google Analytics configuration.
        /// </summary>
        /// <param name="config">Google Analytics configuration.</param>
        /// <param name="clientId">Optional client ID for Google Analytics. If null, a default one will be generated.</param>
        public AnalyticsManager(GoogleAnalyticsConfig config, string? clientId = null)
        {
            _gaConfig = config;
            // Checks run in order null, then Enabled, then IsValid; the first failing check logs
            // at its own level (Warn, Info, Error) and returns with both services left null.
            if (config == null)
            {
                Logger.Warn("Google Analytics configuration is null. Analytics disabled.");
                _enabled = false;
                return;
            }

            if (!config.Enabled)
            {
                Logger.Info("Google Analytics is disabled in configuration.");
                _enabled = false;
                return;
            }

            if (!config.IsValid())
            {
                Logger.Error("Invalid Google Analytics configuration. Analytics disabled.");
                _enabled = false;
                return;
            }

            try
            {
                // Create checks the config again and throws on an invalid one; with a null
                // clientId it hashes machine name, user name and OS version, falling back to a
                // random GUID if that throws.
                _googleAnalyticsService = GoogleAnalyticsFactory.Create(config, clientId);
                _enabled = true;
                Logger.Info("Google Analytics initialized successfully.");
            }
            catch (Exception ex)
            {
                // Any exception from building the service is absorbed here, so the constructor
                // never passes a factory failure on; the manager is simply inert.
                Logger.Error(ex, "Failed to initialize Google Analytics. Analytics disabled.");
                _enabled = false;
            }
        }

        /// <summary>
        /// Initializes the analytics manager with Application Insights configuration.
        /// </summary>
        /// <param name="config">Application Insights configuration.</param>
        public AnalyticsManager(ApplicationInsightsConfig config)
        {
            // The same three-step gate as the GA constructor, applied to the App Insights config;
            // IsValid passes when either the connection string or the instrumentation key is
            // non-blank.
            if (config == null)
            {
                Logger.Warn("Application Insights configuration is null. Analytics disabled.");
                _enabled = false;
                return;
            }

            if (!config.Enabled)
            {
                Logger.Info("Application Insights is disabled in configuration.");
                _enabled = false;
                return;
            }

            if (!config.IsValid())
            {
                Logger.Error("Invalid Application Insights configuration. Analytics disabled.");
                _enabled = false;
                return;
            }

            try
            {
                // The factory uses ConnectionString when it is non-blank and otherwise builds
                // "InstrumentationKey=<key>" from the key.
                _appInsightsService = ApplicationInsightsFactory.Create(config);
                _enabled = true;
                Logger.Info("Application Insights initialized successfully.");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Failed to initialize Application Insights. Analytics disabled.");
                _enabled = false;
            }
        }

        /// <summary>
        /// Initializes the analytics manager with both Google Analytics and Application Insights configurations.
        /// </summary>
        /// <param name="gaConfig">Google Analytics configuration.</param>
        /// <param name="appInsightsConfig">Application Insights configuration.</param>
        /// <param name="clientId">Optional client ID for Google Analytics. If null, a default one will be generated.</param>
        public AnalyticsManager(GoogleAnalyticsConfig gaConfig, ApplicationInsightsConfig appInsightsConfig, string? clientId = null)
        {
            // Each provider is gated and built independently, so a missing, invalid or failing
            // config for one does not stop the other from being set up.
            bool gaEnabled = false;
            bool aiEnabled = false;

            if (gaConfig != null && gaConfig.Enabled && gaConfig.IsValid())
            {
                try
                {
                    // Assigned only when the GA config passes its checks, whereas the GA-only
                    // constructor stores whatever it was given.
                    _gaConfig = gaConfig;
                    _googleAnalyticsService = GoogleAnalyticsFactory.Create(gaConfig, clientId);
                    gaEnabled = true;
                    Logger.Info("Google Analytics initialized successfully.");
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Failed to initialize Google Analytics.");
                }
            }

            if (appInsightsConfig != null && appInsightsConfig.Enabled && appInsightsConfig.IsValid())
            {
                try
                {
                    _appInsightsService = ApplicationInsightsFactory.Create(appInsightsConfig);
                    aiEnabled = true;
                    Logger.Info("Application Insights initialized successfully.");
                }
                catch (Exception ex)
                {
                    Logger.Error(ex, "Failed to initialize Application Insights.");
                }
            }

            // Enabled if at least one provider came up; e.g. GA throws in Create and App Insights
            // succeeds, giving gaEnabled false, aiEnabled true and _enabled true, so only App
            // Insights receives events.
            _enabled = gaEnabled || aiEnabled;
            if (!_enabled)
            {
                Logger.Warn("No analytics providers were initialized. Analytics disabled.");
            }
        }

        /// <summary>
        /// Gets whether analytics are enabled.
        /// </summary>
        public bool IsEnabled => _enabled && (_googleAnalyticsService != null || _appInsightsService != null);

        /// <summary>
        /// Tracks a custom event in all available analytics services.
        /// </summary>
        /// <param name="eventName">The name of the event.</param>
        /// <param name="parameters">Additional parameters for the event.</param>
        public async Task TrackEventAsync(string eventName, Dictionary<string, object>? parameters = null)
        {
            // A disabled manager returns at once, so callers can invoke tracking without checking
            // IsEnabled themselves.
            if (!IsEnabled)
            {
                Logger.Debug($"Analytics disabled. Event '{eventName}' not tracked.");
                return;
            }

            try
            {
                
                // A single try block covers both providers: a GA call that returns false still
                // lets App Insights run, but an exception from GA skips App Insights for this
                // event.
                if (_googleAnalyticsService != null)
                {
                    var success = await _googleAnalyticsService.TrackEventAsync(eventName, parameters, false);
                    if (success)
                    {
                        Logger.Debug($"GA event tracked: {eventName}");
                    }
                    else
                    {
                        Logger.Warn($"Failed to track GA event: {eventName}");
                    }
                }

                if (_appInsightsService != null)
                {
                    // App Insights takes string properties only, so object values are converted
                    // first; null parameters stay null.
                    var stringParams = ConvertToStringDictionary(parameters);
                    // App Insights TrackEvent throws on a blank event name and flushes after each
                    // event; that exception is caught below and logged.
                    _appInsightsService.TrackEvent(eventName, stringParams);
                    Logger.Debug($"App Insights event tracked: {eventName}");
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, $"Error tracking analytics event: {eventName}");
            }
        }

        /// <summary>
        /// Tracks a VPN connection event.
        /// </summary>
        /// <param name="serverLocation">The server location.</param>
        /// <param name="protocol">The connection protocol.</param>
        /// <param name="connectionType">The connection type (p2p, server, auto).</param>
        public async Task<bool> TrackVPNConnectAsync(string serverLocation, string protocol, string connectionType)
        {
            // When analytics is disabled the method reports true, so false comes only from the GA
            // call's own result or from a caught exception.
            if (!IsEnabled)
            {
                return true;
            }

            try
            {
                if (_googleAnalyticsService != null)
                {
                    return await _googleAnalyticsService.TrackVPNConnectAsync(_appPlatform, serverLocation, protocol, connectionType);
                }

                if (_appInsightsService != null)
                {
                    _appInsightsService.TrackVPNConnect(_appPlatform, serverLocation, protocol, connectionType);
                }

                Logger.Info($"VPN connect tracked: platform={_appPlatform}, protocol={protocol}, server_location={serverLocation}, connection_type={connectionType}");
                return true;
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error tracking VPN connect event");
                return false;
            }
        }

        /// <summary>
        /// Duration goes to both providers, but transfer reaches only App Insights, which converts
        /// it to gigabytes when a duration is present; e.g. transfer 1073741824 with duration 60 is
        /// recorded as 1.000 GB.
        /// </summary>
        public async Task TrackVPNDisconnectAsync(string protocol, long? duration = null, string? reason = null, ulong transfer = 0)
        {
            if (!IsEnabled)
            {
                return;
            }

            try
            {
                if (_googleAnalyticsService != null)
                {
                    // GA receives only the protocol and the duration.
                    await _googleAnalyticsService.TrackVPNDisconnectAsync(protocol, duration);
                }

                if (_appInsightsService != null)
                {
                    _appInsightsService.TrackVPNDisconnect(protocol, "user_initiated", null, duration, transfer);
                }

                Logger.Info($"VPN disconnect tracked: {protocol}, Duration: {duration}s");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error tracking VPN disconnect event");
            }
        }

        /// <summary>
        /// Tracks an error event.
        /// </summary>
        /// <param name="errorMessage">The error message.</param>
        /// <param name="errorType">The type of error.</param>
        /// <param name="fatal">Whether the error is fatal.</param>
        public async Task TrackErrorAsync(string errorMessage, string? errorType = null, bool fatal = false)
        {
            if (!IsEnabled)
            {
                return;
            }

            try
            {
                if (_googleAnalyticsService != null)
                {
                    // Both providers receive the same message, type and fatal flag; App Insights
                    // records them as an "error" custom event and leaves out error_type when it is
                    // blank.
                    await _googleAnalyticsService.TrackErrorAsync(errorMessage, errorType, fatal);
                }

                if (_appInsightsService != null)
                {
                    _appInsightsService.TrackError(errorMessage, errorType, fatal);
                }

                Logger.Debug($"Error tracked: {errorMessage}");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error tracking error event");
            }
        }

        /// <summary>
        /// Tracks an application start event.
        /// </summary>
        public async Task TrackAppStartAsync()
        {
            if (!IsEnabled)
            {
                return;
            }

            try
            {
                // App start is sent only to Google Analytics; there is no App Insights call and no
                // success log line.
                if (_googleAnalyticsService != null)
                {
                    await _googleAnalyticsService.TrackAppStartAsync(_version, _appPlatform, _osVersion);
                }
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error tracking app start event");
            }
        }

        /// <summary>
        /// Tracks an application first open event (similar to Android app_first_open).
        /// </summary>
        public async Task TrackAppFirstOpenAsync()
        {
            if (!IsEnabled)
            {
                return;
            }

            try
            {
                if (_googleAnalyticsService != null)
                {
                    await _googleAnalyticsService.TrackAppFirstOpenAsync(_appPlatform, _version, _osVersion);
                }

                if (_appInsightsService != null)
                {
                    // On the App Insights side the event carries the app version together with the
                    // machine name and the user domain.
                    _appInsightsService.TrackAppFirstOpen(_appPlatform, _version, _osVersion);
                }

                Logger.Info($"App first open tracked: Platform={_appPlatform}, Version={_version}, OS={_osVersion}");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error tracking app first open event");
            }
        }

        /// <summary>
        /// Tracks a page view event.
        /// </summary>
        /// <param name="pageTitle">The page title.</param>
        /// <param name="pageLocation">The page location (URL).</param>
        /// <param name="pagePath">The page path.</param>
        public async Task TrackPageViewAsync(string pageTitle, string? pageLocation = null, string? pagePath = null)
        {
            if (!IsEnabled)
            {
                return;
            }

            try
            {
                if (_googleAnalyticsService != null)
                {
                    // pagePath reaches only GA; App Insights gets the title as page_name and the
                    // location as page_url when it is non-blank.
                    await _googleAnalyticsService.TrackPageViewAsync(pageTitle, pageLocation, pagePath);
                }

                if (_appInsightsService != null)
                {
                    _appInsightsService.TrackPageView(pageTitle, pageLocation);
                }

                Logger.Debug($"Page view tracked: {pageTitle}");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error tracking page view event");
            }
        }

        /// <summary>
        /// Tracks a settings change event.
        /// </summary>
        /// <param name="settingName">The name of the setting.</param>
        /// <param name="settingValue">The new value of the setting.</param>
        public async Task TrackSettingsChangeAsync(string settingName, string? settingValue = null)
        {
            if (!IsEnabled)
            {
                return;
            }

            try
            {
                if (_googleAnalyticsService != null)
                {
                    // On the App Insights side setting_value is left out when the value is blank.
                    await _googleAnalyticsService.TrackSettingsChangeAsync(settingName, settingValue);
                }

                if (_appInsightsService != null)
                {
                    _appInsightsService.TrackSettingsChange(settingName, settingValue);
                }

                Logger.Debug($"Settings change tracked: {settingName}");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error tracking settings change event");
            }
        }

        /// <summary>
        /// Tracks an exception in Application Insights (only if it's enabled).
        /// </summary>
        /// <param name="exception">The exception to track.</param>
        /// <param name="properties">Additional properties for the exception.</param>
        public void TrackException(Exception exception, Dictionary<string, string>? properties = null)
        {
            // Exceptions and metrics go only to App Insights, so with only GA configured this call
            // does nothing.
            if (!IsEnabled || _appInsightsService == null)
            {
                return;
            }

            try
            {
                // App Insights TrackException throws ArgumentNullException on a null exception; it
                // is caught and logged here before the debug line is reached.
                _appInsightsService.TrackException(exception, properties);
                Logger.Debug($"Exception tracked: {exception.Message}");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error tracking exception");
            }
        }

        /// <summary>
        /// Tracks a metric in Application Insights (only if it's enabled).
        /// </summary>
        /// <param name="metricName">The name of the metric.</param>
        /// <param name="value">The metric value.</param>
        /// <param name="properties">Additional properties for the metric.</param>
        public void TrackMetric(string metricName, double value, Dictionary<string, string>? properties = null)
        {
            // As with exceptions, this does nothing without App Insights; metric properties are
            // passed through unchanged.
            if (!IsEnabled || _appInsightsService == null)
            {
                return;
            }

            try
            {
                _appInsightsService.TrackMetric(metricName, value, properties);
                Logger.Debug($"Metric tracked: {metricName} = {value}");
            }
            catch (Exception ex)
            {
                Logger.Error(ex, "Error tracking metric");
            }
        }

        #region Private Methods

        /// <summary>
        /// Null values become empty strings and other values use ToString; e.g. {"count": 3, "tag":
        /// null} becomes {"count": "3", "tag": ""}, and a null dictionary returns null.
        /// </summary>
        private Dictionary<string, string>? ConvertToStringDictionary(Dictionary<string, object>? parameters)
        {
            if (parameters == null)
            {
                return null;
            }

            var stringDict = new Dictionary<string, string>();
            foreach (var param in parameters)
            {
                stringDict[param.Key] = param.Value?.ToString() ?? string.Empty;
            }
            return stringDict;
        }

        /// <summary>
        /// Builds a dictionary from the tuples and forwards it to TrackEventAsync; a repeated key
        /// keeps its last value, e.g. ("a", 1), ("a", 2) sends a = 2. Checking IsEnabled first
        /// avoids building the dictionary when nothing would be sent.
        /// </summary>
        public async Task TrackAsync(string eventName, params (string key, object value)[] parameters)
        {
            if (!IsEnabled)
            {
                return;
            }

            var dict = new Dictionary<string, object>();
            foreach (var (key, value) in parameters)
            {
                dict[key] = value;
            }

            await TrackEventAsync(eventName, dict);
        }

        #endregion

        #region IDisposable Implementation

        /// <summary>
        /// Disposes the analytics manager and all underlying services.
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
                    // The App Insights service flushes and then waits about two seconds while
                    // disposing, so disposing the manager can block for that long when App
                    // Insights is active.
                    _googleAnalyticsService?.Dispose();
                    _appInsightsService?.Dispose();
                }

                _disposed = true;
            }
        }

        #endregion

        /// <summary>
        /// Static, so it is initialized before any instance constructor runs and is shared by all
        /// managers; the constructors already log through it.
        /// </summary>
        private static readonly Logger Logger = LogManager.GetCurrentClassLogger();
    }
}
