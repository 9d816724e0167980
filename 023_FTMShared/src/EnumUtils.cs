/*
 * Reads an enum value's EnumMember attribute text, falling back to its ToString name.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.Serialization;

namespace FTM.Shared
{
    public static class EnumUtils
    {

        public static String GetNameByAttribute<T>(this T enumValue) where T : Enum
        {
            var stringValue = enumValue.ToString();
            var memberInfo = typeof(T).GetMember(stringValue).FirstOrDefault();
            // Undefined numbers and combined flag values match no member, so the ToString text is
            // returned.
            return memberInfo?.GetCustomAttribute<EnumMemberAttribute>(false)?.Value ?? stringValue;
        }
    }
}
