/*
 * Json.NET converter that reads IAWTapRelatedMetaPerson by deserializing the concrete
 * AWTapRelatedMetaPerson.
 */
using System;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.AlbumWalk.SerializationModels;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.Utils
{
    public class AWTapRelatedMetaPersonConverter : JsonConverter
    {
        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(IAWTapRelatedMetaPerson);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // CanConvert matches only the interface, so this concrete-type call does not loop back
            // into the converter.
            return serializer.Deserialize(reader, typeof(AWTapRelatedMetaPerson));
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            serializer.Serialize(writer, value);
        }
    }
}
