/*
 * Server record as returned by the API, deserialized from snake_case JSON and read by
 * ApiModelMapper to build local Server and ServerGroup objects.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZenraVel.Models.Api
{
    public class VPNServer
    {
        [JsonPropertyName("id")]
        public string Id { get; set; } = string.Empty;

        [JsonPropertyName("host")]
        public string? Host { get; set; }

        /// <summary>
        /// Port is text, not a number, and ApiModelMapper does not copy it into the local model.
        /// </summary>
        [JsonPropertyName("port")]
        public string? Port { get; set; }

        [JsonPropertyName("city")]
        public string? City { get; set; }

        [JsonPropertyName("iso")]
        public string? Iso { get; set; }

        [JsonPropertyName("country_flag")]
        public int CountryFlag { get; set; }

        [JsonPropertyName("zip")]
        public string? Zip { get; set; }

        /// <summary>
        /// IsAvailable compares Status against ServerIsAvailable. IsPremium and the group premium
        /// flag compare Type against PremiumServer.
        /// </summary>
        [JsonPropertyName("status")]
        public ServerStatus Status { get; set; }

        [JsonPropertyName("type")]
        public ServerType Type { get; set; }

        [JsonPropertyName("cpu")]
        public double Cpu { get; set; }

        [JsonPropertyName("ram")]
        public double Ram { get; set; }

        [JsonPropertyName("requestCode")]
        public string? RequestCode { get; set; }

        [JsonPropertyName("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonPropertyName("updated_at")]
        public DateTime UpdatedAt { get; set; }

        /// <summary>
        /// Nullable, and null when the JSON has no deleted_at value.
        /// </summary>
        [JsonPropertyName("deleted_at")]
        public DeletedAt? DeletedAt { get; set; }
    }
}
