/*
 * Request bodies for creating and updating customers, devices, peers, payments, servers and
 * subscriptions, with each property pinned to its JSON name. The create and update bodies for
 * payments and subscriptions have the same fields. The server update body makes every value field
 * nullable.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZenraVel.Models.Api
{
    /// <summary>
    /// Has no properties, so it serializes as an empty JSON object.
    /// </summary>
    public class CreateCustomerRequest
    {
    }

    public class UpdateCustomerRequest
    {
    }

    public class CreateDeviceRequest
    {
        /// <summary>
        /// Defaults to an empty string, so an unset id is sent as "" rather than null.
        /// </summary>
        [JsonPropertyName("customer_id")]
        public string CustomerId { get; set; } = string.Empty;

        [JsonPropertyName("description")]
        public string? Description { get; set; }
    }

    public class CreatePeerRequest
    {
        [JsonPropertyName("server_id")]
        public string ServerId { get; set; } = string.Empty;

        [JsonPropertyName("device_id")]
        public string DeviceId { get; set; } = string.Empty;
    }

    public class CreatePaymentRequest
    {
        /// <summary>
        /// Left unset, Status carries the enum's zero value and Until is 0, and both are still
        /// serialized.
        /// </summary>
        [JsonPropertyName("status")]
        public PaymentStatus Status { get; set; }

        [JsonPropertyName("until")]
        public long Until { get; set; }

        [JsonPropertyName("subscription_id")]
        public string SubscriptionId { get; set; } = string.Empty;
    }

    public class UpdatePaymentRequest
    {
        [JsonPropertyName("status")]
        public PaymentStatus Status { get; set; }

        [JsonPropertyName("until")]
        public long Until { get; set; }

        [JsonPropertyName("subscription_id")]
        public string SubscriptionId { get; set; } = string.Empty;
    }

    public class UpdatePeerRequest
    {
        [JsonPropertyName("data")]
        public string? Data { get; set; }
    }

    /// <summary>
    /// Value fields here are non-nullable, so numbers and enums the caller does not set go out as 0
    /// or as the enum's zero value.
    /// </summary>
    public class CreateServerRequest
    {
        [JsonPropertyName("host")]
        public string? Host { get; set; }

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

        [JsonPropertyName("status")]
        public ServerStatus Status { get; set; }

        [JsonPropertyName("type")]
        public ServerType Type { get; set; }

        [JsonPropertyName("cpu")]
        public double Cpu { get; set; }

        [JsonPropertyName("ram")]
        public double Ram { get; set; }

        /// <summary>
        /// The JSON name is camelCase, unlike the snake_case names around it, and must match the
        /// API exactly.
        /// </summary>
        [JsonPropertyName("requestCode")]
        public string? RequestCode { get; set; }
    }

    /// <summary>
    /// Every field is nullable so a caller can leave any of them unset. With default serializer
    /// options, unset fields are written as JSON null rather than omitted.
    /// </summary>
    public class UpdateServerRequest
    {
        [JsonPropertyName("host")]
        public string? Host { get; set; }

        [JsonPropertyName("port")]
        public string? Port { get; set; }

        [JsonPropertyName("city")]
        public string? City { get; set; }

        [JsonPropertyName("iso")]
        public string? Iso { get; set; }

        [JsonPropertyName("country_flag")]
        public int? CountryFlag { get; set; }

        [JsonPropertyName("zip")]
        public string? Zip { get; set; }

        [JsonPropertyName("status")]
        public ServerStatus? Status { get; set; }

        [JsonPropertyName("type")]
        public ServerType? Type { get; set; }

        [JsonPropertyName("cpu")]
        public double? Cpu { get; set; }

        [JsonPropertyName("ram")]
        public double? Ram { get; set; }

        [JsonPropertyName("requestCode")]
        public string? RequestCode { get; set; }
    }

    public class CreateSubscriptionRequest
    {
        [JsonPropertyName("until")]
        public long Until { get; set; }

        /// <summary>
        /// Same field set as the update body below. An unset CustomerId goes out as an empty
        /// string.
        /// </summary>
        [JsonPropertyName("customer_id")]
        public string CustomerId { get; set; } = string.Empty;
    }

    public class UpdateSubscriptionRequest
    {
        [JsonPropertyName("until")]
        public long Until { get; set; }

        [JsonPropertyName("customer_id")]
        public string CustomerId { get; set; } = string.Empty;
    }
}
