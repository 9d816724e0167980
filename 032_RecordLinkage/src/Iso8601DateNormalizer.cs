namespace RecordLinkage
{
    using System;

    /// <summary>
    /// This class normalizer dates, it tries to normalize the
    /// date using the current locale, if unsuccessful it'll fall
    /// back to the old format.
    /// </summary>
    /// <seealso cref="RecordLinkage.INormalizer" />
    public class Iso8601DateNormalizer : INormalizer
    {
        /// <summary>
        /// Tries to parse the <see cref="DateTime"/> value and normalize
        /// to the currennt local culture and then to a sortable universal format. If
        /// the supplied value cannot be parsed as a date, returns the original.
        /// </summary>
        /// <param name="s"></param>
        /// <returns>The normalized date in the format 2015-10-29 00:00:00Z if date parse successful, or the original string.</returns>
        public string Normalize(string s)
        {
            // Parsing uses the current culture, so an ambiguous value like "03/04/2015" may give
            // different dates on different machines.
            if (DateTime.TryParse(s, out var d))
            {
                // The "u" format does no time-zone conversion. 29 October 2015 becomes "2015-10-29
                // 00:00:00Z" whatever its Kind.
                return d.ToString("u");
            }
            else
            {
                // An unparseable value is passed back unchanged, so it is still compared as plain
                // text.
                return s;
            }
        }
    }
}
