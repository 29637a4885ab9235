using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Json;
using System.Text;
using System.Text.Json;
using System.Threading.Tasks;

namespace ZenraVel.Models.Api
{
    /// <summary>
    /// Client of the backend's REST API (JSON with snake_case fields). A failed request throws
    /// HttpRequestException, which the callers catch and log.
    /// </summary>
    public class NorvoLixApiClient
    {
        private static readonly JsonSerializerOptions JsonOptions = new JsonSerializerOptions { PropertyNameCaseInsensitive = true };
        private readonly HttpClient _http;

        /// <summary>
        /// With a username, every request carries basic credentials.
        /// </summary>
        public NorvoLixApiClient(string baseUrl, string? username = null, string? password = null)
        {
            _http = new HttpClient { BaseAddress = new Uri(baseUrl.TrimEnd('/') + "/"), Timeout = TimeSpan.FromSeconds(15) };
            if (username != null)
            {
                var credentials = Convert.ToBase64String(Encoding.UTF8.GetBytes($"{username}:{password}"));
                _http.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", credentials);
            }
        }

        public Task<List<VPNServer>> GetAllServersAsync() => GetAsync<List<VPNServer>>("servers");

        public Task<int> GetServersCountAsync() => GetAsync<int>("servers/count");

        public Task<List<VPNServer>> GetServersByStatusAsync(ServerStatus status) => GetAsync<List<VPNServer>>($"servers?status={(int)status}");

        public Task<List<VPNServer>> GetServersByTypeAsync(ServerType type) => GetAsync<List<VPNServer>>($"servers?type={(int)type}");

        public Task<List<Customer>> GetAllCustomersAsync() => GetAsync<List<Customer>>("customers");

        public Task<Customer> CreateCustomerAsync(CreateCustomerRequest? request) => PostAsync<Customer>("customers", request ?? new CreateCustomerRequest());

        public Task<Device> CreateDeviceAsync(CreateDeviceRequest request) => PostAsync<Device>("devices", request);

        public Task DeleteDeviceAsync(string deviceId) => DeleteAsync($"devices/{Uri.EscapeDataString(deviceId)}");

        public Task DeletePeersByDeviceAsync(string deviceId) => DeleteAsync($"devices/{Uri.EscapeDataString(deviceId)}/peers");

        public Task<PeerExistsResponse> CheckPeerExistsAsync(string serverId, string deviceId) =>
            GetAsync<PeerExistsResponse>($"peers/exists?server_id={Uri.EscapeDataString(serverId)}&device_id={Uri.EscapeDataString(deviceId)}");

        public Task<Peer> GetPeerByIdAsync(string peerId) => GetAsync<Peer>($"peers/{Uri.EscapeDataString(peerId)}");

        public Task<Peer> CreatePeerAsync(CreatePeerRequest request) => PostAsync<Peer>("peers", request);

        public Task<List<Subscription>> GetSubscriptionsByCustomerAsync(string customerId) =>
            GetAsync<List<Subscription>>($"customers/{Uri.EscapeDataString(customerId)}/subscriptions");

        public Task<SubscriptionStatusResponse> CheckSubscriptionStatusAsync(string subscriptionId) =>
            GetAsync<SubscriptionStatusResponse>($"subscriptions/{Uri.EscapeDataString(subscriptionId)}/status");

        public Task<Subscription> CreateSubscriptionAsync(CreateSubscriptionRequest request) => PostAsync<Subscription>("subscriptions", request);

        public Task<Payment> CreatePaymentAsync(CreatePaymentRequest request) => PostAsync<Payment>("payments", request);

        private async Task<T> GetAsync<T>(string path)
        {
            using var response = await _http.GetAsync(path);
            return await ReadAsync<T>(response);
        }

        private async Task<T> PostAsync<T>(string path, object body)
        {
            using var response = await _http.PostAsJsonAsync(path, body, JsonOptions);
            return await ReadAsync<T>(response);
        }

        private async Task DeleteAsync(string path)
        {
            using var response = await _http.DeleteAsync(path);
            response.EnsureSuccessStatusCode();
        }

        private static async Task<T> ReadAsync<T>(HttpResponseMessage response)
        {
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadFromJsonAsync<T>(JsonOptions);
        }
    }
}
