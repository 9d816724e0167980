/*
 * Turns hint types into short string codes in JSON. unknown is member zero, so default(HintType)
 * and an unset field both read as unknown.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum HintType
    {
        [EnumMember(Value = "unknown")]
        unknown,
        [EnumMember(Value = "p")]
        P,
        [EnumMember(Value = "r")]
        R,
        [EnumMember(Value = "ph")]
        Ph,
        [EnumMember(Value = "s")]
        S,
        [EnumMember(Value = "np")]
        Np,
        [EnumMember(Value = "f")]
        F,
    }
}
