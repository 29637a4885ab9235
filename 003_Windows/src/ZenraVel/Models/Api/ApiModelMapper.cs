/*
 * Extension methods that turn VPNServer records from the API into the app's Server and ServerGroup
 * models, and filter server lists by status or type. ToLocalServers and ToServerGroups both build
 * on ToLocalServer, so a change to the field mapping there shows up in flat lists and grouped
 * lists alike. Each list method returns a new list, and gives an empty one for a null input.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenraVel.Models;

namespace ZenraVel.Models.Api
{
    public static class ApiModelMapper
    {
        /// <summary>
        /// Преобразует API VPNServer в локальный Server
        /// </summary>
        public static Server? ToLocalServer(this VPNServer apiServer)
        {
            if (apiServer == null)
                return null;

            // Only Host becomes an endpoint. Port is not carried over, and an empty or missing
            // Host leaves the list empty.
            var serverDataList = new List<ServerData>();
            
            // Добавляем хост как ServerData
            if (!string.IsNullOrEmpty(apiServer.Host))
            {
                serverDataList.Add(new ServerData(apiServer.Host));
            }

            // City fills both countryName and city. Iso is kept as it is for countryCode and
            // lowercased for code and the flag key, so Iso "DE" gives countryCode "DE" and code
            // "de".
            return new Server(
                countryName: apiServer.City ?? string.Empty,
                countryCode: apiServer.Iso ?? string.Empty,
                city: apiServer.City ?? string.Empty,
                code: apiServer.Iso?.ToLowerInvariant() ?? string.Empty,
                endpoints: serverDataList,
                isPremium: apiServer.Type == ServerType.PremiumServer,
                countryFlagKey: apiServer.Iso?.ToLowerInvariant() ?? string.Empty
            );
        }

        /// <summary>
        /// Преобразует список API серверов в список локальных серверов
        /// </summary>
        public static List<Server> ToLocalServers(this IEnumerable<VPNServer> apiServers)
        {
            return apiServers?.Select(s => s.ToLocalServer()).Where(s => s != null).ToList() ?? new List<Server>();
        }

        /// <summary>
        /// Группирует серверы по странам (как Country из ApiClient)
        /// </summary>
        public static List<ServerGroup> ToServerGroups(this IEnumerable<VPNServer> apiServers)
        {
            if (apiServers == null)
                return new List<ServerGroup>();

            // Servers without Iso are dropped. Grouping is by the pair of Iso and City, so two
            // cities in one country give two groups. A group is named by City, or by Iso when City
            // is null. It is premium if any member is, and the groups are sorted by that name.
            return apiServers
                .Where(s => !string.IsNullOrEmpty(s.Iso))
                .GroupBy(s => new { s.Iso, s.City })
                .Select(g => new ServerGroup(
                    countryName: g.Key.City ?? g.Key.Iso,
                    flagKey: g.Key.Iso.ToLowerInvariant(),
                    servers: g.Select(s => s.ToLocalServer()),
                    isPremium: g.Any(s => s.Type == ServerType.PremiumServer)
                ))
                .OrderBy(g => g.CountryName)
                .ToList();
        }

        /// <summary>
        /// Проверяет доступность сервера
        /// </summary>
        public static bool IsAvailable(this VPNServer server)
        {
            // A null server yields false, because the null-conditional result never equals an enum
            // value.
            return server?.Status == ServerStatus.ServerIsAvailable;
        }

        /// <summary>
        /// Проверяет, является ли сервер премиум
        /// </summary>
        public static bool IsPremium(this VPNServer server)
        {
            return server?.Type == ServerType.PremiumServer;
        }

        /// <summary>
        /// Фильтрует серверы по доступности
        /// </summary>
        public static List<VPNServer> GetAvailableServers(this IEnumerable<VPNServer> servers)
        {
            return servers?.Where(s => s.IsAvailable()).ToList() ?? new List<VPNServer>();
        }

        /// <summary>
        /// Фильтрует серверы по типу (премиум/публичный)
        /// </summary>
        public static List<VPNServer> GetPremiumServers(this IEnumerable<VPNServer> servers)
        {
            return servers?.Where(s => s.IsPremium()).ToList() ?? new List<VPNServer>();
        }

        /// <summary>
        /// Фильтрует публичные серверы
        /// </summary>
        public static List<VPNServer> GetPublicServers(this IEnumerable<VPNServer> servers)
        {
            return servers?.Where(s => s.Type == ServerType.PublicServer).ToList() ?? new List<VPNServer>();
        }
    }
}
