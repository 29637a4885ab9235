/*
 * Plain country and city containers that group API VPNServer records by place.
 */
using System.Collections.Generic;
using ZenraVel.Models.Api;

namespace ZenraVel.Models
{
    public class Country
    {
        public string CountryName { get; set; }
        public string CountryCode { get; set; }
        public List<City> Cities { get; set; }
        public string FlagIcon { get; set; }

        public Country()
        {
        }
    }
    public class City
    {
        public string CityName { get; set; }
        /// <summary>
        /// Only ServerList starts as an empty list. The other reference properties start null until
        /// they are assigned.
        /// </summary>
        public List<VPNServer> ServerList { get; set; } = new List<VPNServer>();

        public City()
        {
        }
    }
}
