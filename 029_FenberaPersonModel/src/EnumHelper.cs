/*
 * Builds two lookup caches at static construction for a fixed set of model enums, then serves
 * case-insensitive string-to-enum parsing and enum-to-string formatting from them. A member
 * carrying an EnumMember attribute is formatted with that attribute's Value, and can be parsed
 * from either that value or its own name. Types not registered in the static constructor never
 * parse, and they make ToEnumString throw.
 */
namespace Fenbera.PersonModel
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Runtime.Serialization;

    internal class EnumHelper
    {
        /// <summary>
        /// Keys are the enum type plus a lower-cased string, so parsing ignores case. Both member
        /// names and EnumMember values land here.
        /// </summary>
        private static Dictionary<Tuple<Type, string>, object> NameToValue;
        /// <summary>
        /// Keys hold the value boxed as object. Boxed enums compare by type and number, so a
        /// freshly boxed value finds its entry.
        /// </summary>
        private static Dictionary<Tuple<Type, object>, string> ValueToName;

        static EnumHelper()
        {
            NameToValue = new Dictionary<Tuple<Type, string>, object>();
            ValueToName = new Dictionary<Tuple<Type, object>, string>();

            CacheEnumNamesAndValues<AlternateSourceType>();
            CacheEnumNamesAndValues<CollectionId>();
            CacheEnumNamesAndValues<ConfidenceType>();
            CacheEnumNamesAndValues<EventType>();
            CacheEnumNamesAndValues<EvidenceType>();
            CacheEnumNamesAndValues<FamilyRelationModifierType>();
            CacheEnumNamesAndValues<FamilyRelationType>();
            CacheEnumNamesAndValues<GenderEnum>();
            CacheEnumNamesAndValues<IdentifierType>();
            CacheEnumNamesAndValues<MediaType>();
            CacheEnumNamesAndValues<NameType>();
            CacheEnumNamesAndValues<PlaceLevelType>();
            CacheEnumNamesAndValues<PlaceRepresentationType>();
            CacheEnumNamesAndValues<RelationType>();
            CacheEnumNamesAndValues<UpdateStateEnum>();
        }

        private static void CacheEnumNamesAndValues<T>() where T : struct
        {
            var enumType = typeof(T);

            foreach (var name in Enum.GetNames(enumType))
            {
                var value = Enum.Parse(enumType, name);

                var key = Tuple.Create(typeof(T), name.ToLower());
                NameToValue[key] = value;

                var enumMemberAttrs = enumType.GetField(name).GetCustomAttributes(typeof(EnumMemberAttribute), true) as EnumMemberAttribute[];
                if (enumMemberAttrs.Any())
                {
                    var valueFromEnum = enumMemberAttrs[0].Value;
                    var keyValue = Tuple.Create(typeof(T), value);
                    ValueToName[keyValue] = valueFromEnum;

                    var enumStringKey = Tuple.Create(typeof(T), valueFromEnum.ToLower());
                    NameToValue[enumStringKey] = value;
                }
                else
                {
                    var keyValue = Tuple.Create(typeof(T), value);
                    ValueToName[keyValue] = name;
                }
            }
        }

        public static bool IsValidEnumMember<T>(string name) where T : struct
        {
            T dummy;
            return TryGetEnumValue(name, out dummy);
        }

        /// <summary>
        /// An unknown, null or empty name gives default(T), the zero value, with no error. Call
        /// IsValidEnumMember first when that result must be told apart from a real match.
        /// </summary>
        public static T ToEnum<T>(string name) where T : struct
        {
            T value;
            TryGetEnumValue(name, out value);
            return value;
        }

        /// <summary>
        /// Returns the EnumMember value when the member has one, otherwise the member name. Any
        /// value without a cache entry throws, including one cast from an undefined number.
        /// </summary>
        public static string ToEnumString<T>(T value) where T : struct
        {
            string name;

            var key = Tuple.Create(typeof(T), (object)value);

            if (ValueToName.TryGetValue(key, out name))
            {
                return name;
            }

            throw new Exception(string.Format("EnumHelper was called for a type that is not registered: {0}", typeof(T).Name));
        }

        private static bool TryGetEnumValue<T>(string name, out T value) where T : struct
        {
            if (string.IsNullOrEmpty(name))
            {
                value = new T();
                return false;
            }

            object objVal;
            // Example: "Birth", "birth" and "BIRTH" all lower to "birth" and resolve to
            // EventType.Birth.
            var key = Tuple.Create(typeof(T), name.ToLower());
            if (NameToValue.TryGetValue(key, out objVal))
            {
                value = (T)objVal;
                return true;
            }
            else
            {
                value = new T();
                return false;
            }
        }
    }
}
