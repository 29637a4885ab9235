/*
 * Hands out NorvoLixApiClient instances, either one shared default or a new one per call.
 */
using System;

namespace ZenraVel.Models.Api
{
    public static class ApiClientFactory
    {
        /// <summary>
        /// Lazy builds the shared client on the first read of Default and reuses it afterwards.
        /// </summary>
        private static readonly Lazy<NorvoLixApiClient> _defaultClient = new Lazy<NorvoLixApiClient>(() => new NorvoLixApiClient("https://api.tunnelsvc.example"));

        public static NorvoLixApiClient Default => _defaultClient.Value;

        public static NorvoLixApiClient Create(string baseUrl = "https://api.vpnnode.example", 
                                           string? username = null, string? password = null)
        {
            return new NorvoLixApiClient(baseUrl, username, password);
        }
    }
}
