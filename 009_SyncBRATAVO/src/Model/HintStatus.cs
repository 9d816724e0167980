/*
 * Newtonsoft writes and reads these values as the short strings given in EnumMember, so De becomes
 * "de" through StringEnumConverter.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum HintStatus
    {
        [EnumMember(Value = "a")]
        A,
        [EnumMember(Value = "i")]
        I,
        [EnumMember(Value = "p")]
        P,
        [EnumMember(Value = "r")]
        R,
        [EnumMember(Value = "de")]
        De
    }
}
