/*
 * Fills an object's properties from a dictionary of strings keyed by JSON property names,
 * deserializing each string with Json.NET and the three tap converters. A value that throws or
 * yields null is skipped, and that property keeps its prior value.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using FTM.Shared.AlbumWalk.SerializationModels;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.Utils
{
    public class AlbumWalkDeserializationUtils
    {
        public static T InitializeJsPropFromValues<T>(T objToInit, Dictionary<string, string> values, IList<(string propName, string jsPropName, Type propType)> additionalPropertyMapping = null) where T : class
        {
            if (objToInit == null || values?.Any() != true)
            {
                return objToInit;
            }
            // Uses the compile-time T rather than the runtime type, and takes every public
            // property with a JsonProperty name, including JsonIgnore ones.
            var propertyMapping = typeof(T)
                .GetProperties()
                .Select(a => (a.Name, a.GetCustomAttribute<JsonPropertyAttribute>()?.PropertyName, a.PropertyType))
                .Where(a => a.Item2 != null).ToList();

            if (additionalPropertyMapping != null && additionalPropertyMapping.Any())
            {
                propertyMapping.AddRange(additionalPropertyMapping);
            }
            foreach (var (propName, jsPropName, propType) in propertyMapping)
            {
                if (!values.TryGetValue(jsPropName, out var strValue)) { continue; }
                dynamic propValue = null;
                try
                {
                    // Interface-typed values must already be JSON text. Other values are quoted
                    // and escaped first, so Summer becomes "Summer".
                    var valForJson = propType.IsInterface ? strValue : ConvertForJson(strValue);
                    propValue = JsonConvert.DeserializeObject(valForJson, propType, new AWTapMetaPersonConverter(), new AWTapRelatedMetaPersonConverter(), new AWTapGeoLocationConverter());
                }
                catch { }

                if (propValue == null) continue;
                var prop = typeof(T).GetProperty(propName);
                // SetValue is outside the try, so a type mismatch throws to the caller. An unknown
                // property name is skipped.
                prop?.SetValue(objToInit, propValue);
            }

            return objToInit;
        }

        private static string ConvertForJson(string strValue)
        {
            return JsonConvert.ToString(strValue);
        }
    }
}
