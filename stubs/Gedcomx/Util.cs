// Stand-in for the GEDCOM X model library's URI/enumeration helpers (Gedcomx.Model.Util and the
// GetNameValue extension in Gedcomx.Model): a known type is written as "http://gedcomx.org/" + name.
using System;

namespace Gedcomx.Model.Util
{
    public static class XmlQNameEnumUtil
    {
        public const string Namespace = "http://gedcomx.org/";

        public static string GetNameValue(Enum value)
        {
            return Namespace + value;
        }

        /// <summary>The value whose URI is the given one; OTHER (the default) for any other URI.</summary>
        public static T GetEnumValue<T>(string uri) where T : struct
        {
            T result;
            if (uri != null && uri.StartsWith(Namespace, StringComparison.Ordinal)
                && Enum.TryParse(uri.Substring(Namespace.Length), false, out result)
                && Enum.IsDefined(typeof(T), result))
            {
                return result;
            }
            return default(T);
        }
    }
}

namespace Gedcomx.Model
{
    public static class EnumExtensions
    {
        public static string GetNameValue(this Enum value)
        {
            return Util.XmlQNameEnumUtil.GetNameValue(value);
        }
    }
}
