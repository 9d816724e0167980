/*
 * Json.NET converter that reads IAWTapGeoLocation as AWTapGeoLocation and moves flat latitude and
 * longitude into a Position point.
 */
using System;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.AlbumWalk.SerializationModels;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.Utils
{
    public class AWTapGeoLocationConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(IAWTapGeoLocation);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // CanConvert is false for the concrete type, so this call does not re-enter the
            // converter. A JSON null yields null.
            var val = serializer.Deserialize(reader, typeof(AWTapGeoLocation)) as AWTapGeoLocation;
            if (val == null) return null;

            // Latitude 51.5 with longitude -0.1 becomes Position {51.5, -0.1}. An existing
            // Position is kept as it is.
            if (val.Position == null && val.Latitude.HasValue && val.Longitude.HasValue)
            {
                val.Position = new AWTapLocationPoint
                {
                    Longitude = val.Longitude,
                    Latitude = val.Latitude,
                };
            }
            // The flat fields are always cleared, so a lone latitude or longitude is dropped.
            val.Latitude = default;
            val.Longitude = default;
            return val;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
