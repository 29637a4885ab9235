/*
 * Extends ServersManager with methods that read the server list from the API, each falling back to
 * ApiClientFactory.Default when no client is passed. All of them fetch every server and then
 * merge, group, rank or count the result, mostly after narrowing to available servers through
 * ApiModelMapper. Each one catches its own exceptions, prints the message and returns a neutral
 * value: 0, an empty list, null or a zero-filled ServerStatistics. Only LoadServersFromApiAsync
 * changes the manager, by appending to its VpnServers; the other methods never touch the manager
 * instance.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using ZenraVel.Models.Api;

namespace ZenraVel.Models
{
    public static class ServersManagerApiExtensions
    {
        public static async Task<int> LoadServersFromApiAsync(
            this ServersManager manager,
            NorvoLixApiClient apiClient = null)
        {
            try
            {
                if (apiClient == null)
                {
                    apiClient = ApiClientFactory.Default;
                }

                var allServers = await apiClient.GetAllServersAsync();
                var availableServers = ApiModelMapper.GetAvailableServers(allServers);
                var localServers = ApiModelMapper.ToLocalServers(availableServers);

                var addedCount = 0;
                foreach (var server in localServers)
                {
                    // A server counts as already present when any of its endpoint hosts equals any
                    // host of an existing entry, compared ordinally and case-sensitively. For
                    // example, an API server with hosts a and b is skipped if some local server
                    // lists b.
                    var existing = manager.VpnServers.FirstOrDefault(s =>
                        s.Endpoints.Any(e => server.Endpoints.Any(ne => ne.Host == e.Host)));

                    if (existing == null)
                    {
                        manager.VpnServers.Add(server);
                        addedCount++;
                    }
                }

                // Only newly appended servers are counted; skipped matches add nothing.
                return addedCount;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error loading servers from API: {ex.Message}");
                return 0;
            }
        }

        public static async Task<List<ServerGroup>> GetServerGroupsFromApiAsync(
            this ServersManager manager,
            NorvoLixApiClient apiClient = null)
        {
            try
            {
                if (apiClient == null)
                {
                    apiClient = ApiClientFactory.Default;
                }

                var allServers = await apiClient.GetAllServersAsync();
                var availableServers = ApiModelMapper.GetAvailableServers(allServers);

                return ApiModelMapper.ToServerGroups(availableServers);
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error getting server groups from API: {ex.Message}");
                return new List<ServerGroup>();
            }
        }

        public static async Task<Server> FindBestServerFromApiAsync(
            this ServersManager manager,
            string preferredCountryCode = null,
            bool premiumOnly = false,
            NorvoLixApiClient apiClient = null)
        {
            try
            {
                if (apiClient == null)
                {
                    apiClient = ApiClientFactory.Default;
                }

                var allServers = await apiClient.GetAllServersAsync();
                var availableServers = ApiModelMapper.GetAvailableServers(allServers);

                if (premiumOnly)
                {
                    availableServers = ApiModelMapper.GetPremiumServers(availableServers);
                }

                if (!string.IsNullOrEmpty(preferredCountryCode))
                {
                    var countryServers = availableServers
                        .Where(s => s.Iso?.Equals(preferredCountryCode, StringComparison.OrdinalIgnoreCase) == true)
                        .ToList();

                    // When no server matches the country, the filter is dropped and ranking runs
                    // over all remaining candidates instead of returning null.
                    if (countryServers.Any())
                    {
                        availableServers = countryServers;
                    }
                }

                // The lowest Cpu wins and Ram breaks ties; for example, Cpu 20 with Ram 50 against
                // Cpu 20 with Ram 30 picks the second. An empty candidate list yields null.
                var bestServer = availableServers
                    .OrderBy(s => s.Cpu)
                    .ThenBy(s => s.Ram)
                    .FirstOrDefault();

                return bestServer != null ? ApiModelMapper.ToLocalServer(bestServer) : null;
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error finding best server from API: {ex.Message}");
                return null;
            }
        }

        public static async Task<ServerStatistics> GetServerStatisticsFromApiAsync(
            this ServersManager manager,
            NorvoLixApiClient apiClient = null)
        {
            try
            {
                if (apiClient == null)
                {
                    apiClient = ApiClientFactory.Default;
                }

                var totalCount = await apiClient.GetServersCountAsync();
                var allServers = await apiClient.GetAllServersAsync();

                var availableServers = ApiModelMapper.GetAvailableServers(allServers);
                // Premium and public counts come from the full list, not only from available
                // servers, while TotalServers comes from a separate count call, so the figures
                // need not add up.
                var premiumServers = ApiModelMapper.GetPremiumServers(allServers);
                var publicServers = ApiModelMapper.GetPublicServers(allServers);

                // Countries counts distinct non-empty Iso values; Distinct here is case-sensitive,
                // so us and US would count as two.
                return new ServerStatistics
                {
                    TotalServers = totalCount,
                    AvailableServers = availableServers.Count,
                    PremiumServers = premiumServers.Count,
                    PublicServers = publicServers.Count,
                    Countries = allServers.Select(s => s.Iso).Distinct().Count(s => !string.IsNullOrEmpty(s))
                };
            }
            catch (Exception ex)
            {
                Console.WriteLine($"Error getting server statistics from API: {ex.Message}");
                return new ServerStatistics();
            }
        }
    }

    /// <summary>
    /// A plain holder for counts; a new instance has every count at zero, which is exactly what the
    /// error path returns.
    /// </summary>
    public class ServerStatistics
    {
        public int TotalServers { get; set; }
        public int AvailableServers { get; set; }
        public int PremiumServers { get; set; }
        public int PublicServers { get; set; }
        public int Countries { get; set; }

        public override string ToString()
        {
            return $"Total: {TotalServers}, Available: {AvailableServers}, Premium: {PremiumServers}, Public: {PublicServers}, Countries: {Countries}";
        }
    }
}
