using System;
using System.Collections.Generic;

namespace FTM.UI.Common
{
    /// <summary>
    /// A pair of indices: the first and last of a range (-1 for none).
    /// </summary>
    public struct IntPair
    {
        public int a;
        public int b;
    }

    /// <summary>
    /// The hints of an auto-complete field: items sorted by their text (periods left out, case
    /// ignored), and the range of those whose text starts with what was typed.
    /// </summary>
    public class ACList<T>
    {
        public ACList(List<T> list)
        {
            List = list;
        }

        public List<T> List { get; }

        private static string Key(T item) => (item?.ToString() ?? string.Empty).Replace(".", "");

        public void Sort()
        {
            List.Sort((x, y) => string.Compare(Key(x), Key(y), StringComparison.CurrentCultureIgnoreCase));
        }

        /// <summary>
        /// The first and last index of the items starting with the text; -1, -1 when none does.
        /// </summary>
        public IntPair RangeOfMatches(string text)
        {
            var range = new IntPair { a = -1, b = -1 };
            for (int i = 0; i < List.Count; i++)
            {
                if (Key(List[i]).StartsWith(text ?? string.Empty, StringComparison.CurrentCultureIgnoreCase))
                {
                    if (range.a < 0)
                        range.a = i;
                    range.b = i;
                }
                else if (range.a >= 0)
                {
                    break;
                }
            }
            return range;
        }
    }
}
