/*
 * Checks a custom fact sentence in which tags sit inside braces. FindMissingBrackets scans each
 * character for an unbalanced brace and returns the fragment around it, or an empty string when
 * every brace pairs up. FindUnknownTags picks out each brace tag and keeps those whose text
 * matches no DataTag in TokenExpressions.Tokens, ignoring case. The two checks share no state.
 */
using FTM.Shared.PersonFormatUtilities;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace FTM.UI.Common
{
    public class CustomFactSentenceInputErrorChecker
    {
        public static string FindMissingBrackets(string input)
        {
            string badTag = string.Empty;
            // After any brace only one of these positions is non-negative, because an opening
            // brace resets the close position and a closing brace resets the open one.
            int currentOpenBracketPosition = -1;
            int currentClosedBracketPosition = -1;
            for (int i = 0; i < input.Length; i++)
            {
                char currentChar = input[i];
                if (currentChar == '{')
                { 
                    // A second opening brace with no close between them: "{Name is {Date}" returns
                    // "{Name".
                    if (currentOpenBracketPosition >= 0)
                    {
                        badTag = input.Substring(currentOpenBracketPosition, i - currentOpenBracketPosition).Split(' ').First();
                        break;
                    }
                    currentOpenBracketPosition = i;
                    currentClosedBracketPosition = -1;
                }
                else if (currentChar == '}')
                {
                    // A closing brace with no opening brace since the last one: "born Date}"
                    // returns "Date}".
                    if (currentClosedBracketPosition > 0 || currentOpenBracketPosition < 0)
                    {
                        badTag = input.Substring(currentClosedBracketPosition + 1, i - currentClosedBracketPosition).Split(' ').Last();
                        break;
                    }
                    currentClosedBracketPosition = i;
                    currentOpenBracketPosition = -1;
                }
            }
            if(currentOpenBracketPosition >= 0 && string.IsNullOrEmpty(badTag))
            {
                badTag = input.Substring(currentOpenBracketPosition, input.Length - currentOpenBracketPosition);
            }
            return badTag.Trim();
        }

        public static IEnumerable<string> FindUnknownTags(string input)
        {
            var badTags = new List<string>();
            // Only braces holding word characters or slashes match, and a repeated unknown tag is
            // listed each time.
            foreach (var tag in Regex.Matches(input, @"{[\w/]*}", RegexOptions.IgnoreCase))
            {
                if (!IsSupportedTag(tag.ToString()))
                {
                    badTags.Add(tag.ToString());
                }
            }
            return badTags;
        }

        private static bool IsSupportedTag(string testString)
        {
            bool actualResult = false;
            foreach (var token in TokenExpressions.Tokens)
            {
                if (token.DataTag.ToUpper() == testString.ToUpper())
                {
                    actualResult = true;
                    break;
                }
            }
            return actualResult;
        }
    }
}
