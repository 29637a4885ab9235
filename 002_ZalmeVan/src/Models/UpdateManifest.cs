/*
 * Defines the JSON shape of an update manifest: an optional generation time and a list of per-app
 * releases, bound to camelCase names through System.Text.Json attributes.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZalmeVan.Models
{
    public sealed class UpdateManifest
    {
        [JsonPropertyName("generatedAt")]
        public DateTimeOffset? GeneratedAt { get; set; }

        [JsonPropertyName("apps")]
        public List<AppRelease> Apps { get; set; } = new List<AppRelease>();
    }

    public sealed class AppRelease
    {
        [JsonPropertyName("appId")]
        public string AppId { get; set; } = string.Empty;

        [JsonPropertyName("channel")]
        public string? Channel { get; set; }

        /// <summary>
        /// Defaults to "0.0.0" when the JSON omits it; it stays a string and is not parsed here.
        /// </summary>
        [JsonPropertyName("latestVersion")]
        public string LatestVersion { get; set; } = "0.0.0";

        [JsonPropertyName("packageUri")]
        public string PackageUri { get; set; } = string.Empty;

        [JsonPropertyName("packageHash")]
        public string? PackageHash { get; set; }

        /// <summary>
        /// These values are nullable, so a missing field stays distinct from zero or false.
        /// </summary>
        [JsonPropertyName("packageSize")]
        public long? PackageSize { get; set; }

        [JsonPropertyName("mandatory")]
        public bool? Mandatory { get; set; }

        [JsonPropertyName("releaseNotes")]
        public string? ReleaseNotes { get; set; }
    }
}
