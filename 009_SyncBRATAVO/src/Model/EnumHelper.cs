/*
 * Maps enum members to and from the strings in their EnumMember attributes by reflection; the
 * model classes call ToEnum when a wire string is set and ToEnumString when an enum value is set.
 */
using Newtonsoft.Json;
using System;

namespace Sync.BRATAVO.Model
{
    public  class EnumHelper
    {


        public static string ToEnumString<T>(T type)
        {
            Type temp = typeof(T);
            if (type == null)
            {
                System.Runtime.Serialization.EnumMemberAttribute[] attrs = (System.Runtime.Serialization.EnumMemberAttribute[])(temp.GetField("Unknown")?.GetCustomAttributes(typeof(System.Runtime.Serialization.EnumMemberAttribute), true));
                return attrs != null ? System.Linq.Enumerable.Single(attrs)?.Value : null;
            }

            string name = Enum.GetName(temp, type);
            System.Runtime.Serialization.EnumMemberAttribute[] memberAttrs = (System.Runtime.Serialization.EnumMemberAttribute[])(temp.GetField(name)?.GetCustomAttributes(typeof(System.Runtime.Serialization.EnumMemberAttribute), true));
            // Single throws unless the member carries exactly one EnumMember attribute.
            System.Runtime.Serialization.EnumMemberAttribute status = memberAttrs != null ? System.Linq.Enumerable.Single(memberAttrs) : null;
            return status == null ? null : status.Value;
        }

        public static T ToEnum<T>(string str)
        {
            Type temp = typeof(T);
            // Matching is exact and case-sensitive: "WebSearch" yields TypeEnum.Websearch, while
            // "websearch" matches no member.
            for (int i = 0; i < Enum.GetNames(temp).Length; i++)
            {
                object[] objs = temp.GetField((Enum.GetNames(temp))[i]).GetCustomAttributes(typeof(System.Runtime.Serialization.EnumMemberAttribute), true);
                if (System.Linq.Enumerable.Single((System.Runtime.Serialization.EnumMemberAttribute[])objs).Value == str)
                {
                    return (T) Enum.Parse(typeof(T), (Enum.GetNames(temp))[i]);
                }
            }

            // Unmatched or null input gives default(T), the zero member, which is unknown in the
            // model enums.
            return default(T);
        }


    }
}
