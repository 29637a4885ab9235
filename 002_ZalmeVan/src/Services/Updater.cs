/*
 * Decides whether a newer release exists and downloads its package. CheckForUpdateAsync fetches
 * the manifest from an IUpdateSource, picks the first release matching the app id and channel, and
 * compares its version with the caller's; each failure comes back as a Reason instead of an
 * exception. DownloadUpdateAsync takes the chosen AppRelease, saves its package and, when a hash
 * is given, verifies it with SHA-256.
 */
using ZalmeVan.Models;
using System.Net.Http;
using System.Security.Cryptography;

namespace ZalmeVan.Services;

public sealed class Updater
{
    private readonly IUpdateSource _source;
    private readonly string _appId;
    private readonly string _channel;

    public Updater(IUpdateSource source, string appId, string? channel = null)
    {
        _source = source;
        _appId = appId ?? throw new ArgumentNullException(nameof(appId));
        // A null or blank channel becomes "stable", which matches how FindMatchingRelease treats
        // releases with no channel.
        _channel = string.IsNullOrWhiteSpace(channel) ? "stable" : channel;
    }

    public async Task<UpdateCheckResult> CheckForUpdateAsync(Version currentVersion, CancellationToken ct = default)
    {
        var manifest = await _source.GetManifestAsync(ct).ConfigureAwait(false);
        if (manifest == null)
        {
            return new UpdateCheckResult { Reason = "Manifest download failed.", CurrentVersion = currentVersion };
        }

        var release = FindMatchingRelease(manifest);
        if (release == null)
        {
            return new UpdateCheckResult { Reason = "No release for app/channel.", CurrentVersion = currentVersion };
        }

        // A release whose version cannot be parsed is returned with Release set and no update
        // flagged.
        if (!Version.TryParse(release.LatestVersion, out var latest))
        {
            return new UpdateCheckResult { Reason = "LatestVersion invalid.", CurrentVersion = currentVersion, Release = release };
        }

        // Version compares components numerically, and a missing component ranks lower. Latest
        // 1.10 beats current 1.2.0, but latest 1.2 is lower than 1.2.0, so no update is offered.
        var updateAvailable = latest > currentVersion;
        return new UpdateCheckResult
        {
            IsUpdateAvailable = updateAvailable,
            IsMandatory = updateAvailable && (release.Mandatory ?? false),
            CurrentVersion = currentVersion,
            LatestVersion = latest,
            Release = release,
            Reason = updateAvailable ? null : "Already up to date"
        };
    }

    /// <summary>
    /// The first match in manifest order wins. App id and channel compare case-insensitively, and a
    /// blank release channel counts as stable.
    /// </summary>
    private AppRelease? FindMatchingRelease(UpdateManifest manifest)
    {
        foreach (var r in manifest.Apps)
        {
            if (string.Equals(r.AppId, _appId, StringComparison.OrdinalIgnoreCase) &&
                string.Equals(string.IsNullOrWhiteSpace(r.Channel) ? "stable" : r.Channel, _channel, StringComparison.OrdinalIgnoreCase))
            {
                return r;
            }
        }
        return null;
    }

    /// <summary>
    /// Downloads the package. Returns local path or null on failure.
    /// </summary>
    public async Task<string?> DownloadUpdateAsync(AppRelease release, string destinationDirectory, CancellationToken ct = default)
    {
        // Throws instead of returning null, so callers can tell a malformed manifest from an HTTP
        // failure.
        if (!Uri.TryCreate(release.PackageUri, UriKind.Absolute, out var uri))
        {
            throw new InvalidOperationException("Invalid packageUri in manifest.");
        }

        Directory.CreateDirectory(destinationDirectory);
        // LocalPath leaves out the query, so a path ending in /pkg/app.zip gives app.zip. A path
        // ending in a slash gives no name and falls back to a UTC timestamp name with no
        // extension, which UpdateApplier then treats as a single file, not a zip.
        var fileName = Path.GetFileName(uri.LocalPath);
        if (string.IsNullOrWhiteSpace(fileName))
        {
            fileName = "update_" + DateTime.UtcNow.ToString("yyyyMMddHHmmss");
        }
        var destPath = Path.Combine(destinationDirectory, fileName);

        using var http = new HttpClient();
        // ResponseHeadersRead lets the body stream to disk instead of being buffered in memory
        // first.
        using var resp = await http.GetAsync(uri, HttpCompletionOption.ResponseHeadersRead, ct).ConfigureAwait(false);
        if (!resp.IsSuccessStatusCode) return null;

        // Both streams are closed before hashing so that ValidateHash can read the file and
        // File.Delete can remove it. File.Create replaces any existing file with the same name.
        await using (var src = await resp.Content.ReadAsStreamAsync(ct).ConfigureAwait(false))
        await using (var dst = File.Create(destPath))
        {
            await src.CopyToAsync(dst, ct).ConfigureAwait(false);
        }

        // Optional hash validation
        if (!string.IsNullOrWhiteSpace(release.PackageHash))
        {
            if (!ValidateHash(destPath, release.PackageHash))
            {
                // A file with a mismatching hash is deleted before the exception, so it is not
                // left in destinationDirectory.
                File.Delete(destPath);
                throw new InvalidOperationException("Package hash mismatch.");
            }
        }

        return destPath;
    }

    /// <summary>
    /// Reads the whole file into memory, hashes it with SHA-256, and accepts the expected value
    /// either as hex in any letter case or in Base64 form.
    /// </summary>
    private static bool ValidateHash(string path, string expected)
    {
        // Accepts a SHA256 hash given as hex or base64.
        expected = expected.Trim();
        var bytes = File.ReadAllBytes(path);
        using var sha = SHA256.Create();
        var hash = sha.ComputeHash(bytes);

        // Hex compare
        string hex = BitConverter.ToString(hash).Replace("-", "").ToLowerInvariant();
        if (string.Equals(hex, expected, StringComparison.OrdinalIgnoreCase))
            return true;

        // Base64 compare
        var b64 = Convert.ToBase64String(hash);
        return string.Equals(b64, expected, StringComparison.OrdinalIgnoreCase);
    }
}
