using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace TaldaTor.Shared.Data
{
	/// <summary>
	/// Orders digit runs by numeric value, so "Item 2" sorts before "Item 10".
	/// </summary>
	public sealed class NaturalSortComparer : IComparer<string>
	{
		// regex to capture digits groups
		const string pattern = "([0-9]+)";

		// Avoid calling into the regex engine when the objects match.
		private readonly Dictionary<string, string[]> lookupTable;

		public NaturalSortComparer()
		{
			this.lookupTable = new Dictionary<string, string[]>();
		}

		/// <summary>
		/// Null sorts before any string; spaces are ignored, so "A 1" and "A1" compare equal.
		/// </summary>
		public int Compare(string x, string y)
		{
			int compared = 0;

			if (x == null)
			{
				if (y == null)
				{
					// if x is null and y is null, they're same (0)
					compared = 0;
				}
				else
				{
					// if x is null and y is not null, y is greater. 
					compared = -1;
				}
			}
			else
			{
				// if x is not null and y is null, x is greater.
				if (y == null)
				{
					compared = 1;
				}
				else
				{
					string[] parts;

					// use or store x in cache
					if (!this.lookupTable.TryGetValue(x, out parts))
					{
						// The capturing group keeps the digit runs in the split result, e.g.
						// "a10b" becomes "a", "10", "b".
						parts = Regex.Split(x.Replace(" ", string.Empty), pattern);
						// The cache grows with every distinct string compared and is never
						// cleared, and the instance is not thread safe.
						this.lookupTable.Add(x, parts);
					}

					string[] parts2;

					// use or store y in cache
					if (!this.lookupTable.TryGetValue(y, out parts2))
					{
						parts2 = Regex.Split(y.Replace(" ", string.Empty), pattern);
						this.lookupTable.Add(y, parts2);
					}

					// chunk the parts together
					for (int i = 0; i < parts.Length && i < parts2.Length; i++)
					{
						if (parts[i] != parts2[i])
						{
							compared = CompareChunks(parts[i], parts2[i]);
							break;
						}
					}

					// no differences the strings match.
					if (compared == 0)
					{
						// y is longer so it is greater
						if (parts2.Length > parts.Length)
						{
							compared = -1;
						}
						// x is longer so it is greater
						else if (parts.Length > parts2.Length)
						{
							compared = 1;
						}
					}
				}
			}

			return compared;
		}

		int IComparer<string>.Compare(string x, string y)
		{
			return Compare(x, y);
		}


		/// <summary>
		/// A chunk too long for a long, or any text chunk, falls back to ordinal-culture string
		/// comparison.
		/// </summary>
		private static int CompareChunks(string chunk1, string chunk2)
		{
			// convert the chunks to longs so "1" and "01" match
			long value1, value2;

			// if value isn't a number, return string compare.
			if (!long.TryParse(chunk1, out value1))
			{
				return chunk1.CompareTo(chunk2);
			}
			else if (!long.TryParse(chunk2, out value2))
			{
				return chunk1.CompareTo(chunk2);
			}
			// use long comparison
			else
			{
				return value1.CompareTo(value2);
			}
		}
	}

}
