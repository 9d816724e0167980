using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Splits a typed name into title, given names, nickname, family name and suffix. It reads the
    /// stored form "Given /Family/ Suffix", "Family, Given" and plain "Given Family Suffix". A
    /// missing given or family name is left null; no title or nickname gives an empty string.
    /// </summary>
    internal class NameParser
    {
        private static readonly HashSet<string> s_titles = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Mr", "Mrs", "Ms", "Miss", "Dr", "Rev", "Fr", "Sir", "Dame", "Lady", "Lord", "Prof",
            "Capt", "Col", "Gen", "Lt", "Sgt", "Maj", "Hon"
        };
        private static readonly HashSet<string> s_suffixes = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "Jr", "Sr", "Esq", "II", "III", "IV", "V", "VI", "VII", "VIII", "IX", "X", "MD", "PhD"
        };
        private static readonly HashSet<string> s_particles = new HashSet<string>(StringComparer.Ordinal)
        {
            "van", "von", "de", "der", "den", "da", "di", "du", "del", "della", "la", "le", "ten", "ter"
        };
        private static readonly Regex s_nickname = new Regex(@"(?<=^|\s)[""(']([^""()']+)[""')](?=\s|,|$)");

        public string OriginalName { get; private set; }
        public string Title { get; private set; } = string.Empty;
        public string NickName { get; private set; } = string.Empty;
        public string Given { get; private set; }
        public string Family { get; private set; }
        public string Suffix { get; private set; }

        public Task ParseNameAsync(string name)
        {
            return Task.Run(() => ParseName(name));
        }

        public void ParseName(string name)
        {
            OriginalName = name;
            Title = NickName = string.Empty;
            Given = Family = Suffix = null;
            string text = name.Trim();

            Match nick = s_nickname.Match(text);
            if (nick.Success)
            {
                NickName = nick.Groups[1].Value.Trim();
                text = text.Remove(nick.Index, nick.Length);
            }

            int slash = text.IndexOf('/');
            if (slash >= 0)
            {
                // Stored form: the slashes mark the family name.
                int end = text.IndexOf('/', slash + 1);
                if (end < 0)
                    end = text.Length;
                Family = NullIfEmpty(text.Substring(slash + 1, end - slash - 1));
                Suffix = NullIfEmpty(end < text.Length ? text.Substring(end + 1) : string.Empty);
                Given = NullIfEmpty(StripTitle(Words(text.Substring(0, slash))));
                return;
            }

            List<string> words;
            int comma = text.IndexOf(',');
            if (comma >= 0 && !IsSuffix(text.Substring(comma + 1).Trim()))
            {
                // "Family, Given Suffix"
                Family = NullIfEmpty(text.Substring(0, comma));
                words = Words(text.Substring(comma + 1));
                TakeSuffix(words);
                Given = NullIfEmpty(StripTitle(words));
                return;
            }

            words = Words(text.Replace(",", " "));
            StripTitleWords(words);
            TakeSuffix(words);
            if (words.Count > 1)
            {
                int first = words.Count - 1;
                while (first > 1 && s_particles.Contains(words[first - 1]))
                    first--;
                Family = string.Join(" ", words.GetRange(first, words.Count - first));
                words.RemoveRange(first, words.Count - first);
            }
            Given = NullIfEmpty(string.Join(" ", words));
        }

        private static List<string> Words(string text)
        {
            return new List<string>(text.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries));
        }

        private static string NullIfEmpty(string text)
        {
            text = text.Trim();
            return text.Length == 0 ? null : text;
        }

        private static bool IsSuffix(string word)
        {
            return s_suffixes.Contains(word.TrimEnd('.'));
        }

        private static bool IsTitle(string word)
        {
            return s_titles.Contains(word.TrimEnd('.'));
        }

        private void TakeSuffix(List<string> words)
        {
            if (words.Count > 1 && IsSuffix(words[words.Count - 1]))
            {
                Suffix = words[words.Count - 1];
                words.RemoveAt(words.Count - 1);
            }
        }

        private string StripTitle(List<string> words)
        {
            StripTitleWords(words);
            return string.Join(" ", words);
        }

        /// <summary>
        /// Leading title words go to Title as written, so they can be found again in the text.
        /// </summary>
        private void StripTitleWords(List<string> words)
        {
            if (words.Count > 1 && IsTitle(words[0]))
            {
                Title = words[0];
                words.RemoveAt(0);
            }
        }
    }
}
