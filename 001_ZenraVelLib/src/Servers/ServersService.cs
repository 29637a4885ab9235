/*
 * Plain data types for a peer response read with System.Text.Json, where each property maps a
 * snake_case JSON name through JsonPropertyName and a PeerInfo nests the ServerInfo and DeviceInfo
 * it links. Properties are init-only, so they are set by the deserializer or an object initializer
 * and are not changed afterwards. Non-nullable Guid and DateTimeOffset members fall back to their
 * default values when the JSON omits them, while nullable members stay null.
 */
using System;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace ZenraVel.Lib.Servers
{
    // Classe para representar a resposta do servidor
    public sealed class PeerInfo
    {
        [JsonPropertyName("id")]          public Guid Id { get; init; }
        [JsonPropertyName("server_id")]   public Guid ServerId { get; init; }
        [JsonPropertyName("device_id")]   public Guid DeviceId { get; init; }
        /// <summary>
        /// Kept as an opaque string; these types do not parse its content.
        /// </summary>
        [JsonPropertyName("data")]        public string Data { get; init; }
        [JsonPropertyName("created_at")]  public DateTimeOffset CreatedAt { get; init; }
        [JsonPropertyName("updated_at")]  public DateTimeOffset UpdatedAt { get; init; }
        /// <summary>
        /// Null when the JSON has no deleted_at or sends it as null.
        /// </summary>
        [JsonPropertyName("deleted_at")]  public DateTimeOffset? DeletedAt { get; init; }
        [JsonPropertyName("server")]      public ServerInfo Server { get; init; }
        [JsonPropertyName("device")]      public DeviceInfo Device { get; init; }
    }

    public sealed class ServerInfo
    {
        [JsonPropertyName("id")]         public Guid Id { get; init; }
        [JsonPropertyName("iso")]        public string Iso { get; init; }
        [JsonPropertyName("zip")]        public string Zip { get; init; }
        [JsonPropertyName("city")]       public string City { get; init; }
        [JsonPropertyName("host")]       public string Host { get; init; }
        /// <summary>
        /// Port is a string, so by default System.Text.Json rejects a JSON number here and the
        /// value has to arrive quoted.
        /// </summary>
        [JsonPropertyName("port")]       public string Port { get; init; }
        /// <summary>
        /// Nullable, so a missing or null value stays null instead of reading as 0.
        /// </summary>
        [JsonPropertyName("cpu")]        public double? Cpu { get; init; }
        [JsonPropertyName("ram")]        public double? Ram { get; init; }
        /// <summary>
        /// Type and Status are nullable ints for the same reason as Cpu and Ram.
        /// </summary>
        [JsonPropertyName("type")]       public int? Type { get; init; }
        [JsonPropertyName("status")]     public int? Status { get; init; }
        [JsonPropertyName("created_at")] public DateTimeOffset CreatedAt { get; init; }
        [JsonPropertyName("updated_at")] public DateTimeOffset UpdatedAt { get; init; }
        [JsonPropertyName("deleted_at")] public DateTimeOffset? DeletedAt { get; init; }
    }

    public sealed class DeviceInfo
    {
        [JsonPropertyName("id")]          public Guid Id { get; init; }
        [JsonPropertyName("customer_id")] public Guid CustomerId { get; init; }
        [JsonPropertyName("description")] public string Description { get; init; }
        [JsonPropertyName("created_at")]  public DateTimeOffset CreatedAt { get; init; }
        [JsonPropertyName("updated_at")]  public DateTimeOffset UpdatedAt { get; init; }
        [JsonPropertyName("deleted_at")]  public DateTimeOffset? DeletedAt { get; init; }
    }
}
