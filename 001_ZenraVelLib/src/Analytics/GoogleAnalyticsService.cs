/*
 * Sends analytics events to Google Analytics 4 over the Measurement Protocol, using one HttpClient
 * that the service owns. Each public Track method builds a parameter dictionary with fixed GA4
 * event and parameter names and hands it to TrackEventAsync. Some helpers add optional entries
 * only when a value is present. TrackEventAsync wraps the dictionary in an AnalyticsEvent.
 * SendEventAsync then serializes that event with the stored client ID and posts it, with the
 * measurement ID and API secret in the query string. Failures after the argument checks come back
 * as false rather than as exceptions, and Dispose releases the HttpClient.
 */
using System.Net.Http;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZenraVel.Lib.Analytics;

/// <summary>
/// Google Analytics 4 (GA4) Measurement Protocol implementation.
/// </summary>
public class GoogleAnalyticsService : IDisposable
{
    /// <summary>
    /// Created in the constructor and owned by this instance. After Dispose, a send throws, and the
    /// catch blocks turn that into a false result.
    /// </summary>
    private readonly HttpClient _httpClient;
    private readonly string _measurementId;
    private readonly string _apiSecret;
    /// <summary>
    /// Sent as client_id in every payload, so all events from one instance share this identity.
    /// </summary>
    private readonly string _clientId;
    private const string GA4_ENDPOINT = "https://www.google-analytics.com/mp/collect";
    private const string GA4_DEBUG_ENDPOINT = "https://www.google-analytics.com/debug/mp/collect";
    /// <summary>
    /// Lets Dispose(bool) run its cleanup only once, so a second call does nothing.
    /// </summary>
    private bool _disposed;

    /// <summary>
    /// Initializes the GA4 service.
    /// </summary>
    /// <param name="measurementId">The GA4 Measurement ID (e.g., G-XXXXXXXXXX).</param>
    /// <param name="apiSecret">The GA4 API Secret created in the GA4 dashboard.</param>
    /// <param name="clientId">Unique client ID.</param>
    /// <param name="timeout">HTTP request timeout.</param>
    public GoogleAnalyticsService(string measurementId, string apiSecret, string clientId, TimeSpan? timeout = null)
    {
        // All three identifiers are required up front because every request uses them. A null,
        // empty or whitespace value fails here, not at send time.
        if (string.IsNullOrWhiteSpace(measurementId))
            throw new ArgumentException("Measurement ID cannot be null or empty", nameof(measurementId));
        if (string.IsNullOrWhiteSpace(apiSecret))
            throw new ArgumentException("API Secret cannot be null or empty", nameof(apiSecret));
        if (string.IsNullOrWhiteSpace(clientId))
            throw new ArgumentException("Client ID cannot be null or empty", nameof(clientId));

        _measurementId = measurementId;
        _apiSecret = apiSecret;
        _clientId = clientId;
        // Without a timeout argument, requests give up after 10 seconds. Passing
        // TimeSpan.FromSeconds(3), for example, caps each post at 3 seconds.
        _httpClient = new HttpClient { Timeout = timeout ?? TimeSpan.FromSeconds(10) };
    }

    /// <summary>
    /// Sends a GA4 analytics event via the Measurement Protocol.
    /// </summary>
    /// <param name="eventName">The event name (e.g., vpn_connect, screen_view).</param>
    /// <param name="parameters">Optional event parameters.</param>
    /// <param name="debug">If true, sends the payload to the GA4 debug endpoint for validation.</param>
    /// <returns>True if the GA4 server responds with a success status code.</returns>
    public async Task<bool> TrackEventAsync(string eventName, Dictionary<string, object>? parameters = null, bool debug = false)
    {
        // This check sits outside the try block, so an invalid name reaches the caller as an
        // exception instead of a false result.
        if (string.IsNullOrWhiteSpace(eventName))
            throw new ArgumentException("Event name cannot be null or empty", nameof(eventName));

        try
        {
            // A null parameter set becomes an empty dictionary, so the serialized event still
            // carries a params object.
            var evt = new AnalyticsEvent
            {
                Name = eventName,
                Params = parameters ?? new Dictionary<string, object>()
            };
            return await SendEventAsync(evt, debug);
        }
        catch (Exception ex)
        {
            // Exceptions raised while building or sending the event are turned into false, so a
            // tracking failure does not propagate to the caller.
            LogError($"Failed to track event '{eventName}': {ex.Message}");
            return false;
        }
    }

    /// <summary>
    /// Tracks a page view event.
    /// </summary>
    public async Task<bool> TrackPageViewAsync(string pageTitle, string? pageLocation = null, string? pagePath = null)
    {
        var parameters = new Dictionary<string, object>
        {
            { "page_title", pageTitle }
        };

        // Optional values are added only when they are non-blank, so no blank page_location or
        // page_path entry is sent.
        if (!string.IsNullOrWhiteSpace(pageLocation))
            parameters["page_location"] = pageLocation;
        if (!string.IsNullOrWhiteSpace(pagePath))
            parameters["page_path"] = pagePath;

        return await TrackEventAsync("page_view", parameters);
    }

    /// <summary>
    /// Tracks VPN connection establishment.
    /// </summary>
    public async Task<bool> TrackVPNConnectAsync(string appPlatform, string serverLocation, string protocol, string connectionType)
    {
        var parameters = new Dictionary<string, object>
        {
            { "app_platform", appPlatform },
            { "server_location", serverLocation },
            { "protocol", protocol },
            { "connection_type", connectionType }
        };
        return await TrackEventAsync("vpn_connect", parameters);
    }

    /// <summary>
    /// Tracks VPN disconnection.
    /// </summary>
    public async Task<bool> TrackVPNDisconnectAsync(string protocol, long? duration = null)
    {
        var parameters = new Dictionary<string, object>
        {
            { "vpn_protocol", protocol }
        };

        // When no duration is given, connection_duration is left out entirely rather than sent as
        // zero.
        if (duration.HasValue)
            parameters["connection_duration"] = duration.Value;

        return await TrackEventAsync("vpn_disconnect", parameters);
    }

    /// <summary>
    /// Tracks error event.
    /// </summary>
    public async Task<bool> TrackErrorAsync(string errorMessage, string? errorType = null, bool fatal = false)
    {
        // fatal is always sent, even when it is false, while error_type is optional.
        var parameters = new Dictionary<string, object>
        {
            { "error_message", errorMessage },
            { "fatal", fatal }
        };

        if (!string.IsNullOrWhiteSpace(errorType))
            parameters["error_type"] = errorType;

        return await TrackEventAsync("error", parameters);
    }

    /// <summary>
    /// Tracks app launch.
    /// </summary>
    public async Task<bool> TrackAppStartAsync(string appVersion, string appPlatform, string osVersion)
    {
        // Unlike most other helpers, every entry here is unconditional, so null arguments are
        // still stored as keys with null values.
        var parameters = new Dictionary<string, object>();
        parameters["app_version"] = appVersion;
        parameters["app_platform"] = appPlatform;
        parameters["os_version"] = osVersion;
        return await TrackEventAsync("app_open", parameters);
    }

    /// <summary>
    /// Tracks settings change.
    /// </summary>
    public async Task<bool> TrackSettingsChangeAsync(string settingName, string? settingValue = null)
    {
        var parameters = new Dictionary<string, object>
        {
            { "setting_name", settingName }
        };

        if (!string.IsNullOrWhiteSpace(settingValue))
            parameters["setting_value"] = settingValue;

        return await TrackEventAsync("settings_change", parameters);
    }

    /// <summary>
    /// Tracks app first open event.
    /// </summary>
    public async Task<bool> TrackAppFirstOpenAsync(string appPlatform, string appVersion, string? osVersion = null)
    {
        var parameters = new Dictionary<string, object>
        {
            { "app_platform", appPlatform },
            { "app_version", appVersion }
        };

        if (!string.IsNullOrWhiteSpace(osVersion))
            parameters["os_version"] = osVersion;

        return await TrackEventAsync("app_first_open", parameters);
    }

    private async Task<bool> SendEventAsync(AnalyticsEvent eventData, bool debug = false)
    {
        try
        {
            // The payload has the shape {client_id, events:[{name, params}]} and carries exactly
            // one event per request.
            var payload = new { client_id = _clientId, events = new[] { eventData } };
            // The camel-case policy turns Name and Params into name and params. It does not touch
            // dictionary keys, so parameter names go out exactly as written. WhenWritingNull
            // leaves out null properties.
            var json = JsonSerializer.Serialize(payload, new JsonSerializerOptions
            {
                PropertyNamingPolicy = JsonNamingPolicy.CamelCase,
                DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull
            });

            // In debug mode the event is posted to the validation endpoint, and the response body
            // is handed to LogDebug below.
            var endpoint = debug ? GA4_DEBUG_ENDPOINT : GA4_ENDPOINT;
            // The measurement ID and API secret are passed as query parameters rather than in the
            // JSON body.
            var url = $"{endpoint}?measurement_id={_measurementId}&api_secret={_apiSecret}";

            var content = new StringContent(json, Encoding.UTF8, "application/json");
            var response = await _httpClient.PostAsync(url, content);

            // The body is read only for a successful debug call. Regular calls are judged by the
            // status code alone.
            if (debug && response.IsSuccessStatusCode)
            {
                // The debug endpoint returns the validated payload and validation results
                var debugResponseBody = await response.Content.ReadAsStringAsync();
                LogDebug($"GA4 Debug Response: {debugResponseBody}");
            }

            return response.IsSuccessStatusCode;
        }
        catch (Exception ex)
        {
            // Network errors, timeouts and serialization failures end here as false, before
            // TrackEventAsync's own catch is reached.
            LogError($"Failed to send event to GA4: {ex.Message}");
            return false;
        }
    }

    private void LogError(string message)
    {
    }

    private void LogDebug(string message)
    {
    }

    public void Dispose()
    {
        Dispose(true);
        GC.SuppressFinalize(this);
    }

    /// <summary>
    /// When called from Dispose, disposing is true and the HttpClient is released. The flag is set
    /// in either case, so repeated calls have no effect.
    /// </summary>
    protected virtual void Dispose(bool disposing)
    {
        if (!_disposed)
        {
            if (disposing)
            {
                _httpClient?.Dispose();
            }
            _disposed = true;
        }
    }
}

/// <summary>
/// The event shape that SendEventAsync serializes. Its properties appear as name and params in the
/// JSON.
/// </summary>
internal class AnalyticsEvent
{
    public string Name { get; set; } = string.Empty;
    public Dictionary<string, object> Params { get; set; } = new Dictionary<string, object>();
}
