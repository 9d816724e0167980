/*
 * Role values go to and from JSON as one-letter strings through StringEnumConverter and
 * EnumMember, for example S to "s".
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    [JsonConverter(typeof(StringEnumConverter))]
    public enum RoleType
    {
        [EnumMember(Value = "f")]
        F,
        [EnumMember(Value = "m")]
        M,
        [EnumMember(Value = "h")]
        H,
        [EnumMember(Value = "w")]
        W,
        [EnumMember(Value = "c")]
        C,
        [EnumMember(Value = "s")]
        S
    }
}
