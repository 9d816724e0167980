/*
 * Newtonsoft writes the two view states as the strings "v" and "u".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum HintViewState
    {
        [EnumMember(Value = "v")]
        V,
        [EnumMember(Value = "u")]
        U
    }
}
