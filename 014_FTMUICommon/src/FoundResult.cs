/*
 * Abstract base for one searchable record in a find-and-replace pass. Subclasses fill _matches
 * from a Regex over a field, step through it in DoFind, and rewrite text through ReplaceText in
 * DoReplace. ShortenString trims long highlighted excerpts to a window of words around the match.
 */
using System;
using System.Text;
using System.Text.RegularExpressions;
using FTM.Shared;

namespace FTM.UI.Common
{
	/// <summary>
	/// Represents a match of a string to a field.
	/// </summary>
	abstract class FoundResult
	{
		/// <summary>
		/// Matches in the field being searched; null means the next DoFind must rescan, which the
		/// DoReplace overrides force by clearing it.
		/// </summary>
		protected MatchCollection _matches;
		protected bool _doneMatching;
		/// <summary>
		/// Offset just after the last replaced text. Subclasses use it once to skip
		/// past matches after a rescan.
		/// </summary>
		protected int _replacePosition;

		public event EventHandler<EventArgs<string>> PlaceNameChanging;
		protected virtual void OnPlaceNameChanging(string newPlaceName)
		{
			if (PlaceNameChanging != null)
				PlaceNameChanging(this, new EventArgs<string>(newPlaceName));
		}

		public abstract void DoFind(bool next);
		public abstract void DoReplace(string replaceText);

		private object _result;

		public FoundResult(object result)
		{
			_result = result;
		}

		/// <summary>
		/// By default this replaces only the current match.
		/// </summary>
		public virtual void DoReplaceAll(string replaceText)
		{
			DoReplace(replaceText);
		}

		public bool DoneMatching
		{
			get { return _doneMatching; }
		}

		public virtual string WhereFound()
		{
			return GlobalStrings.FoundInFile;
		}

		public virtual string WhatFound()
		{
			return _result.ToString();
		}

		public virtual object GetObject()
		{
			return _result;
		}

		protected string ReplaceText(Match match, string originalText, string replaceText)
		{
			StringBuilder newText = new StringBuilder();
			// Example: a match at 0 of length 3 in 'cat cat', replaced by 'dog', gives 'dog cat'
			// with _replacePosition 3.
			if (match.Index != 0)
				newText.Append(originalText.Substring(0, match.Index));
			newText.Append(replaceText);
			// Records where the inserted text ends. WhatFound also calls this method to highlight a
			// match, and puts the position back afterwards.
			_replacePosition = newText.Length;
			newText.Append(originalText.Substring(match.Index + match.Length));

			return newText.ToString();
		}

		protected string ShortenString(string toBeShortened, int centerWordIndex, int maxWords)
		{
			var splitWords = toBeShortened.Split(' ');
			StringBuilder ShortenedString;

			// Text of at most maxWords words, or a centre index not strictly inside the text,
			// comes back unchanged.
			if (splitWords.Length > maxWords)
			{
				if (centerWordIndex < toBeShortened.Length && centerWordIndex > 0)
				{
					var count = 0;
					var currentIndex = 0;
					// Counts words, each with its trailing space, until their total length reaches
					// the centre index; count is then the number of words passed.
					while (currentIndex < centerWordIndex)
					{
						currentIndex = currentIndex + splitWords[count++].Length + 1;
					}
					ShortenedString = new StringBuilder("...");
					// With 250 words, maxWords 100 and count 120, the window is words 70 to 169,
					// wrapped in '...' at both ends. A count below 50 starts the window at word 0.
					var startIndex = count < maxWords / 2 ? 0 : count - maxWords / 2;
					var endIndex = startIndex + maxWords > splitWords.Length ? splitWords.Length : startIndex + maxWords;
					for (int i = startIndex; i < endIndex; i++)
					{
						ShortenedString.AppendFormat("{0} ",splitWords[i]);
					}
					ShortenedString.Remove(ShortenedString.Length-1,1);
					ShortenedString.Append("...");
					return ShortenedString.ToString();
				}
			}
			return toBeShortened;
		}

		protected string ShortenString(string toBeShortened, int centerWordIndex)
		{
			return ShortenString(toBeShortened, centerWordIndex, 100);
		}

		public MatchCollection Matches
		{
			get { return _matches; }
		}
	}
}
