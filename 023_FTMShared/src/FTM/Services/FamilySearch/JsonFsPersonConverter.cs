using System;
using Fenbera.PersonModel;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace FTM.Services.FamilySearch
{
    /// <summary>Reads each person of a FamilySearch answer as an FsPerson, so its ordinance status is kept.</summary>
    public class JsonFsPersonConverter : JsonConverter
    {
        public override bool CanWrite => false;

        public override bool CanConvert(Type objectType)
        {
            return objectType == typeof(Person);
        }

        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            if (reader.TokenType == JsonToken.Null)
                return null;
            var person = new FsPerson();
            serializer.Populate(JObject.Load(reader).CreateReader(), person);
            return person;
        }

        public override void WriteJson(JsonWriter writer, object value, JsonSerializer serializer)
        {
            throw new NotSupportedException();
        }
    }
}
