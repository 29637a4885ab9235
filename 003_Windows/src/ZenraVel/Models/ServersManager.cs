/*
 * Holds a hard-coded catalogue of VPN servers in a single, lazily created instance for the whole
 * process. The constructor fills one read-only list per country and wraps those lists in
 * ServerGroup objects sorted by CountryName. It then flattens the groups into VpnServers, so
 * VpnServers follows group order and holds only servers that made it into a group. VpnServers
 * stays a mutable list that ServersManagerApiExtensions appends API servers to, and ActiveServer
 * is left for callers to set. A separate fixed list of ApiServer entries carries availability and
 * latency fields, and ResetApiServersStatus puts those back to their starting values.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ZenraVel.Models;

namespace ZenraVel.Models
{
    /// <summary>
    /// Sealed with a private constructor, so Instance is the only way to obtain an object of this
    /// type.
    /// </summary>
    public sealed class ServersManager
    {
        /// <summary>
        /// Lazy&lt;T&gt; in its default thread-safety mode runs the constructor at most once, on
        /// the first read of Instance, even if several threads read it at the same time.
        /// </summary>
        private static readonly Lazy<ServersManager> _instance = new Lazy<ServersManager>(() => new ServersManager());
        public static ServersManager Instance => _instance.Value;

        // Server lists by country
        public IReadOnlyList<Server> UsServers { get; }
        /// <summary>
        /// Like the other per-country lists, this get-only property is assigned once in the
        /// constructor. The object behind it is a List&lt;Server&gt; exposed as IReadOnlyList, so
        /// callers see it without an Add method.
        /// </summary>
        public IReadOnlyList<Server> RuServers { get; }
        public IReadOnlyList<Server> NlServers { get; }
        public IReadOnlyList<Server> DeServers { get; }
        public IReadOnlyList<Server> UkServers { get; }
        public IReadOnlyList<Server> FrServers { get; }
        public IReadOnlyList<Server> JpServers { get; }
        public IReadOnlyList<Server> SgServers { get; }
        public IReadOnlyList<Server> EeServers { get; }
        public IReadOnlyList<Server> EsServers { get; }
        public IReadOnlyList<Server> PlServers { get; }
        public IReadOnlyList<Server> NoServers { get; }
        public IReadOnlyList<Server> BgServers { get; }
        public IReadOnlyList<Server> ChServers { get; }
        public IReadOnlyList<Server> SeServers { get; }
        public IReadOnlyList<Server> CaServers { get; }
        public IReadOnlyList<Server> KzServers { get; }
        public IReadOnlyList<Server> CzServers { get; }
        public IReadOnlyList<Server> RoServers { get; }
        public IReadOnlyList<Server> DkServers { get; }

        // API servers management
        private readonly List<ApiServer> _apiServers = new List<ApiServer>
        {
            new ApiServer("203.0.113.10"),
            new ApiServer("203.0.113.11"),
            new ApiServer("203.0.113.12")
        };
        private readonly List<ApiServer> _availableApiServers = new List<ApiServer>();

        // Derived properties
        public List<ServerGroup> ServerGroups { get; private set; }
        /// <summary>
        /// Initialised empty at declaration so the constructor can append to it. As a plain List it
        /// can also be grown from outside, which the API extension methods use.
        /// </summary>
        public List<Server> VpnServers { get; } = new List<Server>();
        /// <summary>
        /// Nullable and freely settable; nothing in this class reads or assigns it, so it holds
        /// whatever a caller last stored.
        /// </summary>
        public Server? ActiveServer { get; set; }

        /// <summary>
        /// Runs once through the Lazy above and only builds in-memory objects; it makes no network
        /// calls.
        /// </summary>
        private ServersManager()
        {

            // Initialize server lists
            UsServers = new List<Server>
            {
                new Server("United States", "US", "San Jose", "us", new[] { new ServerData("usa.ca1.app.vpnnode.example"), new ServerData("usa.ca1.app.vpnnode.example"), new ServerData("usa.ca1.app.vpnnode.example") }, false, "us"),
                new Server("United States", "US", "New York", "ny", new[] { new ServerData("ny5.appdev.vpnnode.example") }, false, "us"),
                new Server("United States", "US", "Chicago", "chicago", new[] { new ServerData("chicago1.appdev.vpnnode.example") }, true, "us"),
                new Server("United States", "US", "Dallas", "dallas", new[] { new ServerData("dallas1.appdev.vpnnode.example") }, true, "us"),
                new Server("United States", "US", "Seatle", "seatle", new[] { new ServerData("seatle1.appdev.vpnnode.example") }, true, "us"),
                new Server("United States", "US", "Atlanta", "atlanta", new[] { new ServerData("atlanta1.appdev.vpnnode.example") }, true, "us"),
                new Server("United States", "US", "Miami", "miami", new[] { new ServerData("miami1.appdev.vpnnode.example") }, true, "us"),
                new Server("United States", "US", "Miami", "miami", new[] { new ServerData("florida.appdev.vpnnode.example") }, true, "us")
            };

            // This Server carries three ServerData hosts, while most cities below carry one each.
            RuServers = new List<Server>
            {
                new Server("Russia", "RU", "Moscow", "ru", new[] { new ServerData("ru1.app.vpnnode.example"), new ServerData("ru2.app.vpnnode.example"), new ServerData("ru3.app.vpnnode.example") }, false, "ru")
            };

            NlServers = new List<Server>
            {
                new Server("Netherlands", "NL", "Meppel", "nl", new[] { new ServerData("nl2.app.vpnnode.example"), new ServerData("nl1.app.vpnnode.example"), new ServerData("nl3.app.vpnnode.example") }, false, "nl")
            };

            DeServers = new List<Server>
            {
                new Server("Germany", "DE", "Frankfurt", "frankfurt", new[] { new ServerData("de1.appdev.vpnnode.example") }, true, "de")
            };

            // The second argument here is GB while the last argument and the ServerGroup key are
            // uk, so code matching on one of these must not assume the other has the same value.
            UkServers = new List<Server>
            {
                new Server("United Kingdom", "GB", "London", "london", new[] { new ServerData("london1.appdev.vpnnode.example") }, true, "uk")
            };

            FrServers = new List<Server>
            {
                new Server("France", "FR", "Paris", "paris", new[] { new ServerData("paris1.appdev.vpnnode.example") }, true, "fr")
            };

            JpServers = new List<Server>
            {
                new Server("Japan", "JP", "Tokyo", "tokyo", new[] { new ServerData("tokyo1.appdev.vpnnode.example") }, true, "jp")
            };

            SgServers = new List<Server>
            {
                new Server("Singapore", "SG", "Singapore", "singapore", new[] { new ServerData("singapore1.appdev.vpnnode.example") }, true, "sg")
            };

            EeServers = new List<Server>
            {
                new Server("Estonia", "EE", "Tallin", "tallin", new[] { new ServerData("ee2.appdev.vpnnode.example") }, true, "ee")
            };

            EsServers = new List<Server>
            {
                new Server("Espania", "ES", "Madrid", "madrid", new[] { new ServerData("es1.appdev.vpnnode.example") }, true, "es")
            };

            PlServers = new List<Server>
            {
                new Server("Poland", "PL", "Gdansk", "gdansk", new[] { new ServerData("pl2.appdev.vpnnode.example") }, true, "pl")
            };

            NoServers = new List<Server>
            {
                new Server("Norway", "NO", "Oslo", "oslo", new[] { new ServerData("no1.appdev.vpnnode.example") }, true, "no")
            };

            BgServers = new List<Server>
            {
                new Server("Belgium", "BG", "Brussels", "brussels", new[] { new ServerData("bg1.appdev.vpnnode.example") }, true, "be")
            };

            ChServers = new List<Server>
            {
                new Server("Switzerland", "CH", "Zurich", "zurich", new[] { new ServerData("ch2.appdev.vpnnode.example") }, true, "ch")
            };

            SeServers = new List<Server>
            {
                new Server("Sweden", "SE", "Stockholm", "stockholm", new[] { new ServerData("se2.appdev.vpnnode.example") }, true, "se")
            };

            CaServers = new List<Server>
            {
                new Server("Canada", "CA", "Montreal", "montreal", new[] { new ServerData("ca2.appdev.vpnnode.example") }, true, "ca")
            };

            KzServers = new List<Server>
            {
                new Server("Kazakstan", "KZ", "Almaty", "almaty", new[] { new ServerData("kz.appdev.vpnnode.example") }, true, "kz")
            };

            CzServers = new List<Server>
            {
                new Server("Czechia", "CZ", "Prague", "prague", new[] { new ServerData("cz.appdev.vpnnode.example") }, true, "cz")
            };

            RoServers = new List<Server>
            {
                new Server("Romania", "RO", "Bucharest", "bucharest", new[] { new ServerData("ro1.appdev.vpnnode.example") }, true, "ro")
            };

            DkServers = new List<Server>
            {
                new Server("Denmark", "DK", "Zealand", "zealand", new[] { new ServerData("dk.appdev.vpnnode.example") }, true, "dk")
            };

            // Russia and the Netherlands are built without the final true argument that every
            // other group passes. The United States group receives only UsServers entries whose
            // IsPremium is true, so the remaining US entries are left out of ServerGroups and
            // therefore out of VpnServers. OrderBy uses the default string comparer and keeps the
            // input order for equal names, and ToList makes the result a List that can be
            // reassigned through the private setter.
            ServerGroups = new[]
            {
                new ServerGroup("Russia", "ru", RuServers),
                new ServerGroup("Netherlands", "nl", NlServers),
                new ServerGroup("United States", "us", UsServers.Where(s => s.IsPremium), true),
                new ServerGroup("Germany", "de", DeServers, true),
                new ServerGroup("United Kingdom", "uk", UkServers, true),
                new ServerGroup("France", "fr", FrServers, true),
                new ServerGroup("Japan", "jp", JpServers, true),
                new ServerGroup("Singapore", "sg", SgServers, true),
                new ServerGroup("Estonia", "ee", EeServers, true),
                new ServerGroup("Spain", "es", EsServers, true),
                new ServerGroup("Poland", "pl", PlServers, true),
                new ServerGroup("Norway", "no", NoServers, true),
                new ServerGroup("Belgium", "be", BgServers, true),
                new ServerGroup("Switzerland", "ch", ChServers, true),
                new ServerGroup("Sweden", "se", SeServers, true),
                new ServerGroup("Canada", "ca", CaServers, true),
                new ServerGroup("Kazakhstan", "kz", KzServers, true),
                new ServerGroup("Czechia", "cz", CzServers, true),
                new ServerGroup("Romania", "ro", RoServers, true),
                new ServerGroup("Denmark", "dk", DkServers, true)
            }.OrderBy(g => g.CountryName).ToList();

            // Groups are walked in their sorted order, so VpnServers lists servers country by
            // country in CountryName order, before any API servers are appended later.
            foreach (var group in ServerGroups)
            {
                VpnServers.AddRange(group.Servers);
            }
        }

        /// <summary>
        /// Marks every ApiServer unavailable and sets its latency to positive infinity, so in any
        /// ascending latency comparison a reset server ranks behind every finite measurement.
        /// </summary>
        private void ResetApiServersStatus()
        {
            foreach (var server in _apiServers)
            {
                server.Availability = false;
                server.Latency = double.PositiveInfinity;
            }
        }
    }
}
