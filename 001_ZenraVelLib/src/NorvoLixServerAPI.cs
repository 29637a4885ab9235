/*
 * Fetches the peer list over HTTP and deserializes it, matching JSON property names in any case.
 */
using ZenraVel.Lib.Servers;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;

namespace ZenraVel.Lib {
     public class NorvoLixServerAPI
    {
        static readonly HttpClient _http = new HttpClient { Timeout = TimeSpan.FromSeconds(15) };

        public IList<PeerInfo> GetPeers()
        {
            try
            {
                // Blocks the calling thread until the response arrives, for at most the 15 s
                // client timeout.
                string json = _http.GetStringAsync("https://api.vpnservice.example/peers").GetAwaiter().GetResult();
                var opts = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
                return JsonSerializer.Deserialize<List<PeerInfo>>(json, opts) ?? new List<PeerInfo>();
            }
            catch
            {
                // Network errors and bad JSON give an empty list, as does a JSON null body above,
                // so a failure and an empty peer list look alike.
                return new List<PeerInfo>();
            }
        }
    }
}
