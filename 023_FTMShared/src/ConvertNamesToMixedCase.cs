using System.Text.RegularExpressions;
using System;
using System.Text;
using System.Threading;

namespace FTM.Shared
{
    /// <summary>
    /// Utility class to fix casing on names
    /// </summary>
    public class ConvertNamesToMixedCase
    {
        /// <summary>
        /// Braces are preserved during casings.
        /// </summary>
        static string openingBraces = "[{<(\"'?";

        /// <summary>
        /// Regex used to cap first letter of words that include dots. Like names that include initials, for example.
        /// For ex: a.b.c. result is A.B.C.
        /// </summary>
        static Lazy<Regex> nameToMixedCaseRegex = new Lazy<Regex>(() => new Regex(@"^([a-zA-Z]\.){2,}$"), LazyThreadSafetyMode.PublicationOnly);

        /// <summary>
        /// Determines whether a string needs to be converted into MixedCase based on uppercase
        /// or lowercase patterns.
        /// </summary>
        public static bool NeedsMixedCase(string nameStr)
        {
            // Returns false when no segment is flagged, and also for null input, because the split
            // then throws and the exception is swallowed.
            var needsMixed = false;

            try
            {
                string[] nameArray = nameStr.Split(' ');

                foreach (string segment in nameArray)
                {
                    // Segments of one or two characters, such as "Al" or "J.", are never checked.
                    if (segment.Length > 2)
                    {
                        // A segment is flagged unless it starts with an uppercase character
                        // followed by two lowercase ones. Only the first three characters are
                        // examined, so "SMITH" is flagged but "SmiTH" is not. Digits and
                        // punctuation pass, because ToUpper and ToLower leave them unchanged.
                        if ((segment[0] != char.ToUpper(segment[0]))
                            || ((segment[0] == '/') 
                                && (segment[1] != char.ToUpper(segment[1])))
                            || (segment[1] != char.ToLower(segment[1]))
                            || (segment[2] != char.ToLower(segment[2]))
                            || ((segment[0] == '/') 
                                && (segment[2] != char.ToUpper(segment[2]))))
                        {
                            needsMixed = true;
                        }
                    }
                }
            }
            catch
            {
            }

            return needsMixed;
        }

        /// <summary>
        /// Make a name MixedCase. This function uppercases the first letter, makes the rest lowercase,
        ///  and handles special rules such as making 'O'Fee'.
        /// </summary>
        private static string NameToMixedCase(string name)
        {
            try
            {
                // IMPORTANT: Do not simplify this function! If you must remove something,
                // make sure you test all possible combinations of names.

                string mixedName = "";

                // A leading brace is split off only when something follows it. A lone "(" falls
                // through to the final branch unchanged. The stripped character is kept at the
                // front of the result.
                if (name.Length > 1)
                {
                    if (openingBraces.IndexOf(name[0].ToString()) > -1)
                    {
                        // Store the brace, since it's not to be messed with
                        mixedName = name[0].ToString();

                        // Remove it from the name
                        name = name.Substring(1);
                    }
                }

                // If the name starts with MC, do special processing.  Example: MCDONALD becomes McDonald
                if ((name.Length > 5) && (CompareSubstring(name, 0, 2, "mc")))
                {
                    // The length must be above 5, so "MCKAY" misses this branch and becomes
                    // "Mckay". "MCDONALD" becomes "McDonald". The guard also ensures name[2]
                    // exists.
                    mixedName = mixedName + "Mc" + char.ToUpper(name[2]) + name.Substring(3).ToLower();
                }

                // If the name starts with MAC, do a little more checking
                else if ((name.Length > 6) && (CompareSubstring(name, 0, 3, "mac")))
                {
                    /* MADDISON and MACDONALD are supposed to be differently cased ("Maddison" and "MacDonald").
                    * However, checking the mixed case of the letter following 'MAC' leaves too many cases of
                    * errors, including: "MACK", "MACK's" and "MacK's".  So every name beginning with 'MAC'
                    * gets the letter after 'Mac' capitalized.*/

                    mixedName = mixedName + "Mac" + char.ToUpper(name[3]) + name.Substring(4).ToLower();
                }

                // Special processing: Force O'name to be cased as O'Name (as opposed to O'name), due to FID 490
                else if ((name.Length > 5) && (CompareSubstring(name, 0, 2, "o'")))
                {
                    // The length must be above 5, so "O'NEIL" becomes "O'Neil" but "O'DAY" takes
                    // the general branch and becomes "O'day".
                    mixedName = mixedName + "O'" + char.ToUpper(name[2]) + name.Substring(3).ToLower();
                }
                else if (name.Length > 1)
                {
                    // This matches only two or more letter-dot pairs with a trailing dot. "a.b."
                    // becomes "A.B.", but "a.b" does not match and becomes "A.b".
                    Regex regex = nameToMixedCaseRegex.Value;
                    if (regex.IsMatch(name))
                        mixedName = mixedName + name.ToUpper();
                    else
                        mixedName = mixedName + char.ToUpper(name[0]) + name.Substring(1).ToLower();
                }
                else
                {
                    // Reached for a single character or an empty string. An empty string is
                    // returned empty.
                    mixedName = mixedName + name.ToUpper();
                }

                return mixedName;
            }
            catch
            {
            }

            // For null input, the exception is swallowed and null is returned.
            return name;
        } // end of NameToMixedCase

        /*
         * Function: CompareSubstring
         * Parameters:
         *     string str - The string to compare to
         *     int startIndex - the 0-based index within the string to begin the comparison
         *     in length - The number of characters in the passed substring
         *     string toCompareStr - The substring to compare to the existing string
         * Retuns: Boolean, where True means that the specified substring was found at the specified location within the string
         *
         * This function does a case insensitive comparison of a substring within another string.
         */
        private static bool CompareSubstring(string str, int startIndex, int length, string toCompareStr)
        {
            bool retval = true;

            // Only the characters of str are lowercased, so toCompareStr must be given in
            // lowercase. Callers must make sure startIndex + length does not run past str; the
            // length guards in NameToMixedCase do this.
            for (int i = 0; i < length; i++)
            {
                if (char.ToLower(str[startIndex + i]) != toCompareStr[i])
                {
                    retval = false;
                    break;
                }
            }
            return retval;
        } // end of CompareSubstrings

        /// <summary>
        /// Handle hyphenated last conversion
        /// </summary>
        /// <param name="lastName">variable "lastName"</param>
        /// <returns>string variable "MixedCaseName"</returns>
        private static string HyphenatedLastName(string lastName)
        {
            string tempStr = "";


            // Without a hyphen this returns an empty string. Callers only pass segments that
            // contain one.
            if (lastName.IndexOf("-") > -1)
            {
                string[] nameSegmentArray = lastName.Split('-');
                int i = 0;
                foreach (string segment in nameSegmentArray)
                {
                    if (segment.Length > 0)
                    {
                        tempStr += NameToMixedCase(segment);
                    }

                    // A hyphen is written between parts even when a part is empty, so
                    // "smith--jones" becomes "Smith--Jones".
                    if (++i < nameSegmentArray.Length)
                    {
                        tempStr += "-";
                    }
                }
            }

            return tempStr;
        } // end of HyphenatedLastName


        /// <summary>
        /// Convert a string
        /// </summary>
        /// <param name="name">variable "name</param>
        /// <param name="lastCaps">variable "lastCaps"</param>
        /// <returns>string variable "StringToMixedCase"</returns>
        public static string ConvertNameString(string name, bool lastCaps)
        {
            try
            {
                // IMPORTANT: Do not simplify this function! If you must remove something,
                // make sure you test all possible combinations of names.

                string tempToName = name;


                // Insert a space between a letter or closing brace and an opening brace, and after a closing brace, as with MIKE(DAVIS)
                if (name.IndexOf("(") > -1 || name.IndexOf("[") > -1 || name.IndexOf("{") > -1)
                {
                    // "MIKE(DAVIS)" becomes "MIKE (DAVIS)". The next line splits after a closing
                    // brace, so "(DAVIS)JR" becomes "(DAVIS) JR".
                    tempToName = Regex.Replace(tempToName, @"([A-Za-z\)\]}])([{[\(])", "$1 $2");
                    tempToName = Regex.Replace(tempToName, @"([}\]\)])([\({\[A-Za-z])", "$1 $2");
                }

                // Split the string into individual parts
                StringBuilder toNameSB = new StringBuilder();
                // Empty segments are skipped below, so runs of spaces collapse to one space in the
                // result.
                string[] nameSegmentArray = tempToName.Split(' ');


                bool inLastName = false; // flags when we meet a last name part...
                bool lastNameHasRemainedInTheChain = false; // once the last name is closed, the following parts are appended unchanged
                string cannyFixedUp;
                foreach (string segment in nameSegmentArray)
                {
                    if (segment.Length > 0)
                    {
                        // Once a segment ends with '/', every later segment is copied verbatim
                        // with no casing.
                        if (lastNameHasRemainedInTheChain)
                        {
                            // if the last name has been closed already, the rest is kept as it is
                            toNameSB.Append(segment);
                        }
                        else if (inLastName)
                        {
                            // if we are in last name...
                            // check if this part closes the last name with a slash
                            if (segment[segment.Length - 1].Equals('/'))
                            {
                                lastNameHasRemainedInTheChain = true;
                            }

                            if (lastCaps)
                            {
                                toNameSB.Append(segment.ToUpper());
                            }
                            else if (segment.IndexOf("-") > -1)
                            {
                                toNameSB.Append(HyphenatedLastName(segment));
                            }
                            else
                            {
                                toNameSB.Append(NameToMixedCase(segment));
                            }
                        }
                        else if (segment[0].Equals('/') && (segment.Length > 2)) // explicit /LastName/
                        {
                            inLastName = true; // indicate we are in 'last names'
                            cannyFixedUp = segment;
                            if (cannyFixedUp[cannyFixedUp.Length - 1].Equals('/'))
                            {
                                // check if this part closes the last name with a slash
                                lastNameHasRemainedInTheChain = true;
                            }

                            toNameSB.Append(cannyFixedUp[0]);
                            cannyFixedUp = cannyFixedUp.Substring(1);

                            // The length check above guarantees at least two characters remain
                            // after the slash, so indexing [0] here is in range.
                            if (cannyFixedUp[0].Equals('('))
                            {
                                toNameSB.Append(cannyFixedUp[0]);
                                cannyFixedUp = cannyFixedUp.Substring(1);
                            }
                            if (cannyFixedUp.IndexOf("-") > -1) // e.g., /nalty-smith/
                            {
                                toNameSB.Append(HyphenatedLastName(cannyFixedUp));
                            }
                            else
                            {
                                toNameSB.Append(NameToMixedCase(cannyFixedUp));
                            }
                        }
                        else if ((segment.Length == 1) || segment[0].Equals('/'))
                        {
                            toNameSB.Append(segment.ToUpper());
                        }
                        else if (!segment[segment.Length - 1].Equals('.'))
                        {
                            if (segment.IndexOf("-") > -1) // e.g., man-lite
                            {
                                string[] segments = segment.Split('-');
                                bool allowHyphenToAppend = false;
                                foreach (var eachSegment in segments)
                                {
                                    if (allowHyphenToAppend)
                                    {
                                        toNameSB.Append("-");
                                    }
                                    // Hyphens are restored even around empty parts, so "man--lite"
                                    // becomes "Man--Lite".
                                    allowHyphenToAppend = true;

                                    if (eachSegment.Length > 0)
                                    {
                                        toNameSB.Append(NameToMixedCase(eachSegment));
                                    }
                                }
                            }
                            else
                            {
                                // here we handle 'of' and 'or' like italian and spanish stuffs
                                if (segment.Equals("of", StringComparison.CurrentCultureIgnoreCase) ||
                                    segment.Equals("or", StringComparison.CurrentCultureIgnoreCase))
                                {
                                    toNameSB.Append(segment.ToLower());
                                }
                                else
                                {
                                    toNameSB.Append(NameToMixedCase(segment));
                                }
                            }
                        }
                        else
                        {
                            toNameSB.Append(NameToMixedCase(segment));
                        }

                        toNameSB.Append(" "); // always separate names with space
                    }
                }

                // Trim removes the separator that was appended after the final segment.
                var StringToMixedCase = toNameSB.ToString().Trim();

                // handle explicit last names in slashes, e.g., John/Smith/ Jason becomes John/SMITH/ Jason
                if (lastCaps)
                {
                    // Everything from the first slash up to the last one is uppercased, even
                    // across several segments. A single slash changes nothing. "John/smith/" (no
                    // leading space) becomes "John/SMITH/".
                    var firstSlashIndex = StringToMixedCase.IndexOf("/");

                    if (firstSlashIndex > -1)
                    {
                        var lastSlashIndex = StringToMixedCase.LastIndexOf("/");
                        if (lastSlashIndex != firstSlashIndex)
                        {
                            StringToMixedCase = StringToMixedCase.Substring(0, firstSlashIndex) +
                                StringToMixedCase.Substring(firstSlashIndex, lastSlashIndex - firstSlashIndex).ToUpper() +
                                StringToMixedCase.Substring(lastSlashIndex);
                            StringToMixedCase = StringToMixedCase.Trim();
                        }
                    }
                }

                return StringToMixedCase;
            }
            catch
            {
            }

            // Any exception returns the input unchanged, and null input returns null.
            return name;
        }
    }
}
