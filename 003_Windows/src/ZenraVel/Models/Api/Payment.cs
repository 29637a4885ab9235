/*
 * JSON shape of a payment record returned by the API, with each field mapped to a snake_case name
 * and an optional nested subscription.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZenraVel.Models.Api
{
    public class Payment
    {
        [JsonPropertyName("id")]
        public string Id { get; set; } = string.Empty;

        [JsonPropertyName("status")]
        public PaymentStatus Status { get; set; }

        /// <summary>
        /// Until stays a raw number here; this class applies no unit or date conversion.
        /// </summary>
        [JsonPropertyName("until")]
        public long Until { get; set; }

        [JsonPropertyName("subscription_id")]
        public string SubscriptionId { get; set; } = string.Empty;

        [JsonPropertyName("created_at")]
        public DateTime CreatedAt { get; set; }

        [JsonPropertyName("updated_at")]
        public DateTime UpdatedAt { get; set; }

        [JsonPropertyName("deleted_at")]
        public DeletedAt? DeletedAt { get; set; }

        [JsonPropertyName("subscription")]
        public Subscription? Subscription { get; set; }
    }
}
