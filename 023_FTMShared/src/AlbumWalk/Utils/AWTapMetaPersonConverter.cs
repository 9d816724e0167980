/*
 * Json.NET converter that reads IAWTapMetaPerson by deserializing the concrete AWTapMetaPerson.
 */
using System;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.AlbumWalk.SerializationModels;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.Utils
{
    public class AWTapMetaPersonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(IAWTapMetaPerson);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // CanConvert matches only the interface, so this concrete-type call does not loop back
            // into the converter.
            return serializer.Deserialize(reader, typeof(AWTapMetaPerson));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
