/*
 * Checks and cleans strings against the characters XML 1.0 allows, and escapes or replaces angle
 * brackets. IsValidXmlChar is the single test the other methods use. RemoveInvalidCharacters drops
 * failing characters. NormalizeForXML can call it after escaping brackets, and ReplaceLtAndGt can
 * call it before replacing them.
 */
using System;
using System.Linq;
using System.Text;

namespace FTM.Shared.XmlUtil
{
    public static class XMLValidator
    {
        public static Boolean IsValidXmlChar(Char ch)
        {
            // Tests a single UTF-16 code unit, so both halves of a surrogate pair fail and any
            // character above U+FFFF counts as invalid.
            return (ch >= 0x0020 && ch <= 0xD7FF)
                    || (ch >= 0xE000 && ch <= 0xFFFD)
                    || ch == 0x0009
                    || ch == 0x000A
                    || ch == 0x000D;
        }

        public static String RemoveInvalidCharacters(String source, Char replacement = ' ')
        {
            try
            {
                var builder = new StringBuilder();

                // Invalid characters are skipped rather than substituted, so the result can be
                // shorter than source.
                for (var i = 0; i < source.Length; i++)
                {
                    var ch = source[i];
                    if (IsValidXmlChar(ch))
                    {
                        builder.Append(ch);
                    }
                }

                return builder.ToString();
            }
            catch (Exception)
            {
                // Any exception, such as the one a null source causes, returns the input
                // unchanged.
                return source;
            }
        }

        public static Boolean HasInvalidCharacters(String textToCheck)
        {
            if (String.IsNullOrEmpty(textToCheck))
            {
                return false;
            }
            else
            {
                return textToCheck.ToCharArray().Any(c => !IsValidXmlChar(c));
            }
        }

        public static String NormalizeForXML(String source, Boolean removeInvalidChars = false)
        {
            String normalized = String.Empty;
            if (!String.IsNullOrEmpty(source))
            {
                // Only angle brackets are escaped and "&" stays as it is, so "a<b&c" gives
                // "a&lt;b&c"; null or empty input becomes "".
                normalized = source.Replace(">", "&gt;").Replace("<", "&lt;");
            }
            if (removeInvalidChars)
            {
                // Removal runs on the escaped text, and the entity characters are all valid, so
                // they survive it.
                return RemoveInvalidCharacters(normalized);
            } else
            {
                return normalized;
            }
        }

        /// <summary>
        /// This method optionally removes invalid characters and replaces '&gt;' and '&lt;' characters with the
        /// given replacement characters. This method will not output a string that is longer than the original string.
        /// </summary>
        /// <param name="textToCheck">Incoming string that needs to be reviewed.</param>
        public static String ReplaceLtAndGt(
            String textToCheck, 
            Boolean removeInvalidChars = false, 
            Char replacementForGt = '_', 
            Char replacementForLt = '_'
            )
        {
            // Null returns null and empty returns empty, with no removal.
            if (String.IsNullOrEmpty(textToCheck))
            {
                return textToCheck;
            } else
            {
                if (removeInvalidChars)
                {
                    textToCheck = RemoveInvalidCharacters(textToCheck);
                }

                // Removal can leave nothing, for example when the input is made only of U+0001
                // characters.
                if(String.IsNullOrEmpty(textToCheck))
                {
                    return textToCheck;
                } else
                {
                    // Character-for-character replacement keeps the length, so the output is never
                    // longer than the input.
                    return textToCheck.Replace('>', replacementForGt).Replace('<', replacementForLt);
                }
            }
        }
    }
}
