/*
 * AlternateSource keeps its type as the serialized string "t" with a lazily parsed
 * AlternateSourceType cached beside it.
 */
using System;
using Newtonsoft.Json;

namespace Fenbera.PersonModel
{
    public class AlternateSource
    {
        [JsonProperty(PropertyName = "c", NullValueHandling = NullValueHandling.Ignore)]
        public string Coordinates { get; set; }

        private AlternateSourceType? _type;

        [JsonIgnore]
        public AlternateSourceType Type
        {
            // Parses TypeString on first read and caches it; setting TypeString clears the cache
            // so the next read parses the new text.
            get { return _type ?? (_type = EnumHelper.ToEnum<AlternateSourceType>(TypeString)).Value; }
            set
            {
                // Writes both forms so they never disagree.
                TypeString = EnumHelper.ToEnumString(value);
                _type = value;
            }
        }

        private string _typeString;
        [JsonProperty(PropertyName = "t", NullValueHandling = NullValueHandling.Ignore)]
        public string TypeString
        {
            get
            {
                return _typeString;
            }
            set
            {
                _typeString = value;
                _type = null;
            }
        }
    }
}
