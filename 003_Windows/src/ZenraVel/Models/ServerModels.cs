using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace ZenraVel.Models;

internal sealed class ApiServer : ISafeDescriptable
{
    public string Ip { get; }
    public bool Availability { get; set; }
    public double Latency { get; set; }

    public ApiServer(string ip, bool availability = false, double latency = 0)
    {
        Ip = ip;
        Availability = availability;
        Latency = latency;
    }

    public string SafeDescription()
    {
        var ipSuffix = Ip?.Length > 6
            ? Ip.Substring(Ip.Length - 6, 6)
            : (Ip ?? string.Empty);

        return $"{{ip: '{ipSuffix}', avail: {Availability.ToString().ToLowerInvariant()}, latency: {Latency}}}";
    }
}

public sealed class ServerData
{
    public string Host { get; }

    public ServerData(string host)
    {
        Host = host;
    }
}

public sealed class Server
{
    public string CountryName { get; }
    public string CountryCode { get; }
    public string City { get; }
    public string Code { get; }
    public IReadOnlyList<ServerData> Endpoints { get; }
    public bool IsPremium { get; }
    public string CountryFlagKey { get; }

    public Server(
        string countryName,
        string countryCode,
        string city,
        string code,
        IEnumerable<ServerData> endpoints,
        bool isPremium = false,
        string countryFlagKey = "")
    {
        CountryName = countryName;
        CountryCode = countryCode;
        City = city;
        Code = code;
        // Copies the endpoints into a new list, and a null argument becomes an empty list, so
        // Endpoints is never null.
        Endpoints = endpoints?.ToList() ?? new List<ServerData>();
        IsPremium = isPremium;
        CountryFlagKey = countryFlagKey;
    }
}

public sealed class ServerGroup
{
    public string CountryName { get; }
    public string FlagKey { get; }
    public IReadOnlyList<Server> Servers { get; }
    public bool IsPremium { get; }

    public ServerGroup(
        string countryName,
        string flagKey,
        IEnumerable<Server> servers,
        bool isPremium = false)
    {
        CountryName = countryName;
        FlagKey = flagKey;
        // As with Server, a null argument gives an empty list.
        Servers = servers?.ToList() ?? new List<Server>();
        IsPremium = isPremium;
    }
}
