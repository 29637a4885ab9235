/*
 * Fetches the update manifest with one HTTP GET and deserializes it as JSON with case-insensitive
 * property names. A non-success status yields null, which Updater reports as a failed manifest
 * download; network errors and malformed JSON throw instead.
 */
using ZalmeVan.Models;
using System.Net.Http.Json;
using System.Text.Json;
using System.Threading;
using System.Threading.Tasks;

namespace ZalmeVan.Services;

/// <summary>
/// Simple HTTP implementation of IUpdateSource that downloads a JSON manifest from a given URL.
/// </summary>
public sealed class HttpUpdateSource : IUpdateSource
{
    private readonly HttpClient _httpClient;
    private readonly string _manifestUrl;

    /// <summary>
    /// When no HttpClient is supplied, each source creates its own.
    /// </summary>
    public HttpUpdateSource(string manifestUrl, HttpClient? httpClient = null)
    {
        _manifestUrl = manifestUrl ?? throw new ArgumentNullException(nameof(manifestUrl));
        _httpClient = httpClient ?? new HttpClient();
    }

    public async Task<UpdateManifest?> GetManifestAsync(CancellationToken ct = default)
    {
        using var resp = await _httpClient.GetAsync(_manifestUrl, ct).ConfigureAwait(false);
        if (!resp.IsSuccessStatusCode) return null;

        await using var stream = await resp.Content.ReadAsStreamAsync(ct).ConfigureAwait(false);
        var manifest = await JsonSerializer.DeserializeAsync<UpdateManifest>(stream,
            new JsonSerializerOptions { PropertyNameCaseInsensitive = true }, ct)
            .ConfigureAwait(false);

        return manifest;
    }
}
