/*
 * Internal Json.NET model of a named place with a description and coordinates.
 */
using System;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
    [Obsolete]
    internal class AWGeoLocation : IAWGeoLocation
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "description")]
        public string Description { get; set; }
        [JsonProperty(PropertyName = "latitude")]
        public double Latitude { get; set; }
        [JsonProperty(PropertyName = "longitude")]
        public double Longitude { get; set; }

        /// <summary>
        /// A cast from a string gives a location whose Name is that string and whose Latitude and
        /// Longitude stay 0. For example, (AWGeoLocation)"Paris" has only Name set.
        /// </summary>
        public static explicit operator AWGeoLocation(string jsonstr)
        {
            return new AWGeoLocation
            {
                Name = jsonstr
            };
        }
    }
}
