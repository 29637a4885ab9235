/*
 * Drives a VPN backend through one shared API client: listing servers, finding or creating a
 * customer and registering a device, reusing or creating a WireGuard peer, checking and creating
 * subscriptions, and deleting a device's peers and then the device. CompleteConnectionFlowAsync
 * chains these steps in a fixed order: customer and device, then subscription check, then server
 * choice, then a peer for that server and device. Each step needs an id produced by the step
 * before it. Most methods catch their own exceptions and return a neutral value such as null,
 * false or (null, null); CreatePremiumSubscriptionAsync instead logs and rethrows. Progress goes
 * to the console or to App.Log, depending on the method.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using ZenraVel.Models.Api;

namespace ZenraVel.Models
{
    public class ServerAPIService
    {
        /// <summary>
        /// Set once from ApiClientFactory.Default in the constructor; every API call in this class
        /// goes through it.
        /// </summary>
        private readonly NorvoLixApiClient _apiClient;

        public ServerAPIService()
        {
            _apiClient = ApiClientFactory.Default;
        }

        /// <summary>
        /// Fetches all servers, keeps the available ones and groups them by country, but only
        /// writes counts to the console. Nothing is stored or returned, and any failure is printed
        /// and swallowed.
        /// </summary>
        public async Task LoadServersFromApiAsync()
        {
            try
            {
                var apiServers = await _apiClient.GetAllServersAsync();

                var availableServers = ApiModelMapper.GetAvailableServers(apiServers);

                Console.WriteLine($"Loaded {availableServers.Count} available servers from API");

                var serverGroups = ApiModelMapper.ToServerGroups(availableServers);

                foreach (var group in serverGroups)
                {
                    Console.WriteLine($"Country: {group.CountryName}, Servers: {group.Servers.Count}, Premium: {group.IsPremium}");
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error loading servers: {ex.Message}");
            }
        }

        /// <summary>
        /// Takes the first customer the API returns and creates one only when that list is empty.
        /// It always registers a new device, so two calls create two devices. On any exception it
        /// logs and returns (null, null), which callers must handle before touching either element.
        /// </summary>
        public async Task<(Customer, Device)> GetOrCreateCustomerAndDeviceAsync(string deviceDescription)
        {
            try
            {
                var customers = await _apiClient.GetAllCustomersAsync();

                Customer customer;
                if (customers.Any())
                {
                    customer = customers.First();
                    App.Log($"Using existing customer: {customer.Id}");
                }
                else
                {
                    customer = await _apiClient.CreateCustomerAsync(null);
                    App.Log($"Created new customer: {customer.Id}");
                }

                var deviceRequest = new CreateDeviceRequest
                {
                    CustomerId = customer.Id,
                    Description = deviceDescription
                };

                var device = await _apiClient.CreateDeviceAsync(deviceRequest);
                App.Log($"Created device: {device.Id}");

                return (customer, device);
            }
            catch (Exception ex)
            {
                App.Log($"Error creating customer/device: {ex.Message}");
                return (null, null);
            }
        }

        public async Task<Peer> SetupWireGuardPeerAsync(string serverId, string deviceId)
        {
            try
            {
                var exists = await _apiClient.CheckPeerExistsAsync(serverId, deviceId);

                // Reuse needs both the flag and a non-empty peer id; if the API reports a peer but
                // gives no id, a new peer is created instead.
                if (exists.Exists && !string.IsNullOrEmpty(exists.PeerId))
                {
                    App.Log($"Peer already exists: {exists.PeerId}");
                    return await _apiClient.GetPeerByIdAsync(exists.PeerId);
                }

                var peerRequest = new CreatePeerRequest
                {
                    ServerId = serverId,
                    DeviceId = deviceId
                };

                var peer = await _apiClient.CreatePeerAsync(peerRequest);
                App.Log($"Created new peer: {peer.Id}");
                return peer;
            }
            catch (Exception ex)
            {
                App.Log($"Error setting up peer: {ex.Message}");
                // Callers get null on any failure, whether the existence check, the lookup or the
                // create threw.
                return null;
            }
        }

        public async Task<bool> CheckSubscriptionStatusAsync(string customerId)
        {
            try
            {
                var subscriptions = await _apiClient.GetSubscriptionsByCustomerAsync(customerId);

                if (!subscriptions.Any())
                {
                    Console.WriteLine("No subscriptions found");
                    return false;
                }

                // Until is compared in Unix seconds. Only the first subscription that is still in
                // the future gets checked with the server, so if that one reports inactive the
                // result is false even when a later one would also qualify.
                var activeSubscription = subscriptions.FirstOrDefault(s =>
                    s.Until > DateTimeOffset.UtcNow.ToUnixTimeSeconds());

                if (activeSubscription != null)
                {
                    var status = await _apiClient.CheckSubscriptionStatusAsync(activeSubscription.Id);
                    if (status.Active)
                    {
                        // A missing Until falls back to 0, which prints the Unix epoch instead of
                        // failing.
                        var expiresAt = DateTimeOffset.FromUnixTimeSeconds(status.Until ?? 0);
                        Console.WriteLine($"Subscription active until: {expiresAt}");
                        return true;
                    }
                }

                Console.WriteLine("No active subscription");
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error checking subscription: " + ex.Message);
                return false;
            }
        }

        public async Task<Subscription> CreatePremiumSubscriptionAsync(string customerId, int durationMonths = 1)
        {
            try
            {
                // AddMonths keeps the day of month where it can and otherwise clamps to the target
                // month's last day. This one Unix-seconds value is reused for the payment, so
                // subscription and payment share the same expiry.
                var until = DateTimeOffset.UtcNow.AddMonths(durationMonths).ToUnixTimeSeconds();

                var subscriptionRequest = new CreateSubscriptionRequest
                {
                    CustomerId = customerId,
                    Until = until
                };

                var subscription = await _apiClient.CreateSubscriptionAsync(subscriptionRequest);
                Console.WriteLine($"Created subscription: {subscription.Id}, expires: {DateTimeOffset.FromUnixTimeSeconds(until)}");

                // The payment is created in a waiting state right after the subscription. If this
                // call fails, the subscription already exists and the exception still reaches the
                // caller.
                var paymentRequest = new CreatePaymentRequest
                {
                    SubscriptionId = subscription.Id,
                    Status = PaymentStatus.PaymentIsWaiting,
                    Until = until
                };

                var payment = await _apiClient.CreatePaymentAsync(paymentRequest);
                Console.WriteLine($"Created payment: {payment.Id}, status: {payment.Status}");

                return subscription;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error creating subscription: " + ex.Message);
                // Unlike the other methods here, failures propagate; inside
                // CompleteConnectionFlowAsync they land in its catch and the flow returns false.
                throw;
            }
        }

        public async Task PrintServerStatisticsAsync()
        {
            try
            {
                // Four separate API calls: a count endpoint for the total, then filtered queries
                // by status and by type for the other three figures.
                var totalServers = await _apiClient.GetServersCountAsync();
                var availableServers = await _apiClient.GetServersByStatusAsync(ServerStatus.ServerIsAvailable);
                var premiumServers = await _apiClient.GetServersByTypeAsync(ServerType.PremiumServer);
                var publicServers = await _apiClient.GetServersByTypeAsync(ServerType.PublicServer);

                Console.WriteLine($"=== Server Statistics ===");
                Console.WriteLine($"Total Servers: {totalServers}");
                Console.WriteLine($"Available Servers: {availableServers.Count}");
                Console.WriteLine($"Premium Servers: {premiumServers.Count}");
                Console.WriteLine($"Public Servers: {publicServers.Count}");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error getting server statistics: " + ex.Message);
            }
        }

        public async Task<bool> CompleteConnectionFlowAsync(string deviceDescription, string preferredCountry = "US")
        {
            try
            {
                Console.WriteLine("=== Starting Connection Flow ===");

                var (customer, device) = await GetOrCreateCustomerAndDeviceAsync(deviceDescription);

                // If the previous call returned (null, null), customer.Id throws here and the
                // catch below ends the flow with false.
                var hasSubscription = await CheckSubscriptionStatusAsync(customer.Id);
                if (!hasSubscription)
                {
                    Console.WriteLine("No active subscription, creating trial...");
                    await CreatePremiumSubscriptionAsync(customer.Id, 1);
                }

                var allServers = await _apiClient.GetAllServersAsync();
                var availableServers = ApiModelMapper.GetAvailableServers(allServers);

                // Compares the ISO code case-insensitively; a server with a null Iso never
                // matches.
                var server = availableServers.FirstOrDefault(s =>
                    s.Iso?.Equals(preferredCountry, StringComparison.OrdinalIgnoreCase) == true);

                if (server == null)
                {
                    Console.WriteLine($"No available server in {preferredCountry}, using first available");
                    // Fallback is the first available server in the order the API returned them.
                    server = availableServers.FirstOrDefault();
                }

                if (server == null)
                {
                    Console.WriteLine("No available servers found");
                    return false;
                }

                Console.WriteLine($"Selected server: {server.City} ({server.Iso}), Host: {server.Host}");

                // A null peer makes peer.Id throw on the next line, and the catch turns that into
                // a false result.
                var peer = await SetupWireGuardPeerAsync(server.Id, device.Id);
                Console.WriteLine($"WireGuard peer ready: {peer.Id}");

                Console.WriteLine("=== Connection Flow Complete ===");
                return true;
            }
            catch (Exception ex)
            {
                Console.WriteLine("Connection flow failed: " + ex.Message);
                return false;
            }
        }

        public async Task CleanupDeviceAsync(string deviceId)
        {
            try
            {
                Console.WriteLine($"Cleaning up device: {deviceId}");
                // Peers are deleted before the device; if this call throws, the device delete is
                // not attempted and only the error is printed.
                await _apiClient.DeletePeersByDeviceAsync(deviceId);
                Console.WriteLine("Deleted all peers");
                await _apiClient.DeleteDeviceAsync(deviceId);
                Console.WriteLine("Deleted device");
            }
            catch (Exception ex)
            {
                Console.WriteLine("Error during cleanup: " + ex.Message);
            }
        }
    }
}
