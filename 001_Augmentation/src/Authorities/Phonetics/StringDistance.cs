/*
 * Provides two string distance measures. EditDistance counts the fewest single-character
 * insertions, deletions and substitutions using a full dynamic-programming table. StringSift2
 * estimates distance by walking both strings together and looking a few characters ahead when they
 * diverge. All of EditDistance's overloads funnel into one method, and StringSift2 keeps only its
 * lookahead width between calls.
 */
using System;
namespace Augmentation.Authorities.Phonetics
{
	public class EditDistance
	{
		public static int Get(string source, string target)
		{
			return Get(source, target, false, false);
		}
		public static int Get(string source, string target, bool firstLastExtra)
		{
			return Get(source, target, false, firstLastExtra);
		}
		public static int GetIgnoreCase(string source, string target)
		{
			return Get(source, target, true, false);
		}
		public static int GetIgnoreCase(string source, string target, bool firstLastExtra)
		{
			return Get(source, target, true, firstLastExtra);
		}
		/// <summary>
		/// An empty or null side yields the other side's length, or 0 when that side is null; 'cat'
		/// against null gives 3.
		/// </summary>
		public static int Get(string source, string target, bool ignoreCase, bool firstLastExtra)
		{
			if (string.IsNullOrEmpty(source))
			{
				return target == null ? 0 : target.Length;
			}
			if (string.IsNullOrEmpty(target))
			{
				return source == null ? 0 : source.Length;
			}
			if (ignoreCase)
			{
				source = source.ToLowerInvariant();
				target = target.ToLowerInvariant();
			}
			// Cell [i, j] holds the distance between the first i source characters and the first j
			// target characters; row 0 and column 0 count pure insertions or deletions.
			int[,] ldist = new int[source.Length + 1, target.Length + 1];
			ldist.SetValue(0, 0, 0);
			int value;
			for (value = 1; value <= target.Length; value++)
			{
				ldist.SetValue(ldist[0, value - 1] + 1, 0, value);
			}
			int minimumPossibleOperations, deletion, insertion, substitution;
			for (int sourceIndex = 1; sourceIndex <= source.Length; sourceIndex++)
			{
				ldist.SetValue(ldist[sourceIndex - 1, 0] + 1, sourceIndex, 0);
				for (int targetIndex = 1; targetIndex <= target.Length; targetIndex++)
				{
					substitution = ldist[sourceIndex - 1, targetIndex - 1];
					// no change needed in this case
					if (source[sourceIndex - 1] != target[targetIndex - 1])
					{
						substitution++;
					}
					// deletion from source or insertion into target
					deletion = ldist[sourceIndex - 1, targetIndex];
					insertion = ldist[sourceIndex, targetIndex - 1];
					minimumPossibleOperations = Math.Min(deletion + 1, insertion + 1);
					ldist.SetValue(Math.Min(substitution, minimumPossibleOperations), sourceIndex, targetIndex);
				}
			}
			value = ldist[source.Length, target.Length];
			// Adds an optional penalty of one each for a differing first and a differing last
			// character: 'cat' against 'bat' scores 1, which becomes 2.
			if (firstLastExtra)
			{
				if (source[0] != target[0])
				{
					value++;
				}
				if (source[source.Length - 1] != target[target.Length - 1])
				{
					value++;
				}
			}
			return value;
		}
	}
	public class StringSift2
	{
		private int maxOffset;
		public StringSift2()
			: this(5)
		{
		}
		public StringSift2(int maxOffset)
		{
			this.maxOffset = maxOffset;
		}
		/// <summary>
		/// Computes distance between two strings
		/// </summary>
		/// <param name="s1">first string</param>
		/// <param name="s2">second string</param>
		/// <returns>distance</returns>
		public float Distance(string s1, string s2)
		{
			if (string.IsNullOrEmpty(s1))
			{
				return string.IsNullOrEmpty(s2) ? 0 : s2.Length;
			}
			if (string.IsNullOrEmpty(s2))
			{
				return s1.Length;
			}
			int index, extras1, extras2, transpositions;
			index = extras1 = extras2 = transpositions = 0;
			// extras1 and extras2 shift each string's position after a transposition is found, so
			// later characters are compared at those offsets.
			while ((index + extras1 < s1.Length) && (index + extras2 < s2.Length))
			{
				// On a mismatch both offsets are reset, so the search starts from the unshifted
				// index; a match at offset zero only clears the old shift and counts nothing.
				if (s1[index + extras1] != s2[index + extras2])
				{
					// characters differ, look for transposition offset
					extras1 = extras2 = 0;
					bool found = false;
					for (int i = 0; i < maxOffset; i++)
					{
						if ((index + i < s1.Length) && s1[index + i] == s2[index])
						{
							if (i > 0)
							{
								transpositions++;
								extras1 = i;
							}
							found = true;
							break;
						}
						if ((index + i < s2.Length) && s1[index] == s2[index + i])
						{
							if (i > 0)
							{
								transpositions++;
								extras2 = i;
							}
							found = true;
							break;
						}
					}
					if (!found)
					{
						transpositions++;
					}
				}
				index++;
			}
			// Returns the average remaining length minus the steps walked, plus the penalties. For
			// 'abc' against 'abd' there is one mismatch at index 2 with no match found, giving 1 +
			// 3 - 3 = 1.
			return transpositions + ((s1.Length - extras1) + (s2.Length - extras2)) / 2f - index;
		}
		/// <summary>
		/// Similarity measure
		/// </summary>
		/// <param name="s1">first string</param>
		/// <param name="s2">second string</param>
		/// <returns>float greater than 0, with 0 being completely unmatched</returns>
		public float Similarity(string s1, string s2)
		{
			float dist = Distance(s1, s2);
			float max = Math.Max(s1.Length, s2.Length);
			// Two empty strings count as identical; 'abc' against 'abd' gives 1 - 1/3, about 0.67.
			return (max == 0) ? 1.0f : 1.0f - (dist / max);
		}
	}
}
