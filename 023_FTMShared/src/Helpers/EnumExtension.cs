/*
 * Reads the EnumMemberAttribute value attached to an enum member.
 */
using System;
using System.Linq;
using System.Runtime.Serialization;

namespace FTM.Shared.Helpers
{
    public class EnumExtension
    {
        public static string GetFirstEnumMemberAttrValue(Type enumType, object enumVal)
        {
            // The member is found by the value's name. A value with no named member, such as an
            // undefined number or a combination of flags, matches nothing, and the [0] index
            // throws. A member without the attribute gives null.
            return enumType.GetMember(enumVal.ToString())[0].GetCustomAttributes(false)
                .OfType<EnumMemberAttribute>().FirstOrDefault()?.Value;
        }
    }
}
