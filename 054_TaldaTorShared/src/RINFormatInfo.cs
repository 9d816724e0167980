namespace TaldaTor.Shared
{
    /// <summary>
    /// The formats of automatic reference numbers built from a person's or a relationship's ID,
    /// set from the program options: option 0 is the number alone, 1 puts the value before it
    /// (prefix) and 2 after it (suffix). For example prefix "P-" gives "P-12" for ID 12.
    /// </summary>
    public static class RINFormatInfo
    {
        private static string s_person = "{0}";
        private static string s_union = "{0}";

        public static string AutoRINPersonFormat
        {
            get { return s_person; }
        }

        public static string AutoRINUnionFormat
        {
            get { return s_union; }
        }

        public static void SetAutoRINPersonFormat(int option, string value)
        {
            s_person = MakeFormat(option, value);
        }

        public static void SetAutoRINUnionFormat(int option, string value)
        {
            s_union = MakeFormat(option, value);
        }

        /// <summary>
        /// Braces in the value are doubled so they are written as they stand.
        /// </summary>
        private static string MakeFormat(int option, string value)
        {
            value = (value ?? string.Empty).Replace("{", "{{").Replace("}", "}}");
            switch (option)
            {
                case 1:
                    return value + "{0}";
                case 2:
                    return "{0}" + value;
                default:
                    return "{0}";
            }
        }
    }
}
