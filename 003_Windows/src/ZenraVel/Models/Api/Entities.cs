using System;
using System.Text.Json.Serialization;

namespace ZenraVel.Models.Api
{
    public class Customer
    {
        [JsonPropertyName("id")]
        public string Id { get; set; } = string.Empty;
    }

    public class Device
    {
        [JsonPropertyName("id")]
        public string Id { get; set; } = string.Empty;
    }

    /// <summary>
    /// Data holds the peer's WireGuard configuration text.
    /// </summary>
    public class Peer
    {
        [JsonPropertyName("id")]
        public string Id { get; set; } = string.Empty;

        [JsonPropertyName("data")]
        public string? Data { get; set; }
    }

    /// <summary>
    /// Until is in Unix seconds.
    /// </summary>
    public class Subscription
    {
        [JsonPropertyName("id")]
        public string Id { get; set; } = string.Empty;

        [JsonPropertyName("until")]
        public long Until { get; set; }
    }

    /// <summary>
    /// The backend's soft-delete mark ("deleted_at"): a time and whether it is set.
    /// </summary>
    public class DeletedAt
    {
        [JsonPropertyName("Time")]
        public DateTime Time { get; set; }

        [JsonPropertyName("Valid")]
        public bool Valid { get; set; }
    }

    public class PeerExistsResponse
    {
        [JsonPropertyName("exists")]
        public bool Exists { get; set; }

        [JsonPropertyName("peer_id")]
        public string? PeerId { get; set; }
    }

    public class SubscriptionStatusResponse
    {
        [JsonPropertyName("active")]
        public bool Active { get; set; }

        [JsonPropertyName("until")]
        public long? Until { get; set; }
    }
}
