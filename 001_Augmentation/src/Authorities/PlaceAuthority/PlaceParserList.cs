using System;
using System.Collections.Generic;

using Augmentation.Shared.Utility;

namespace Augmentation.Authorities.PlaceAuthority
{
    /// <summary>
    /// PlaceParserList is used to hold the matching $(place) shortcuts or results from the PlaceParser.
    /// </summary>
    public class PlaceParserList
    {
        #region Member Variables
        private List<PlaceTerm> terms = new List<PlaceTerm>();
        private List<PlaceResult> results = new List<PlaceResult>();
        private List<PlaceGuess> guesses = new List<PlaceGuess>();
        /// <summary>
        /// Indexed by place level index, so level indexes must stay below 10 or Add throws.
        /// </summary>
        private int[] levelCounts = new int[10];
        #endregion

        internal void AddGuesses(byte levelIndex)
        {
			// Only add guesses if there are no guesses.
			if (guesses.Count == 0)
			{
				// Walks from the last term to the first, each guess feeding the level used for the
				// next one to the left.
				for (int i = terms.Count - 1; i >= 0; i--)
				{
					PlaceTerm t = terms[i];

					if (t.Node == null)
					{
						byte level;

						// Example: with a starting index of 1 the rightmost unknown word is
						// guessed as level 3, and the next as level 5 or, at the first term, level
						// 8.
						if (levelIndex < 3)
							level = 3;  // country
						else if (levelIndex < 5)
						{
							if (i == 0)
								level = 8;	// vic loc
							else
								level = 5;
						}
						else if (levelIndex < 7)
						{
							if (i == 0)
								level = 8;
							else
								level = 7;
						}
						else if (levelIndex < 8)
							level = 8; // vic loc
						else
							return;

						// Each guess lowers the starting level for terms further left.
						levelIndex = level;

						// Empty words, such as from a leading comma, get no guess.
						if (t.Word.Text.Length > 0)
							guesses.Add(new PlaceGuess(t.Word, Place.GetLevel(level)));
					}
				}
			}
		}

        #region Methods
		/// <summary>
		/// Ranks by longest matched chain, then by the highest top level reached, then prefers
		/// fewer results; a full tie favours this list.
		/// </summary>
		public bool HasBetterResults(PlaceParserList otherList)
		{
			int resultCount1 = 0;
			int multipleMatchCount1 = 0;
			UInt16 lowestMatchLevel1 = 255;

			int resultCount2 = 0;
			int multipleMatchCount2 = 0;
			UInt16 lowestMatchLevel2 = 255;

			for (int i = 0; i < results.Count; i++)
			{
				PlaceResult res = results[i];

				if (res.LevelsInHierarchy > 0)
				{
					resultCount1++;

					if (res.LevelsInHierarchy > multipleMatchCount1)
						multipleMatchCount1 = res.LevelsInHierarchy;

					if (res.LowestLevelInHierarchy < lowestMatchLevel1)
						lowestMatchLevel1 = res.LowestLevelInHierarchy;
				}
			}

			for (int i = 0; i < otherList.results.Count; i++)
			{
				PlaceResult res = otherList.results[i];

				if (res.LevelsInHierarchy > 0)
				{
					resultCount2++;

					if (res.LevelsInHierarchy > multipleMatchCount2)
						multipleMatchCount2 = res.LevelsInHierarchy;

					if (res.LowestLevelInHierarchy < lowestMatchLevel2)
						lowestMatchLevel2 = res.LowestLevelInHierarchy;
				}
			}

			if (multipleMatchCount1 > multipleMatchCount2)
				return true;

			if (multipleMatchCount1 < multipleMatchCount2)
				return false;

			if (lowestMatchLevel1 < lowestMatchLevel2)
				return true;

			if (lowestMatchLevel1 > lowestMatchLevel2)
				return false;

			// More results means more ambiguity, so a larger count loses.
			if (resultCount1 > resultCount2)
				return false;

			return true;
		}

		/// <summary>
		/// Clears this instance.
		/// </summary>
		public void Clear()
		{
			terms.Clear();
			results.Clear();
			guesses.Clear();
			Array.Clear(levelCounts, 0, levelCounts.Length);
		}

		/// <summary>
		/// Add the specified node.
		/// </summary>
		/// <param name="node">The node.</param>
		/// <param name="word">The word.</param>
		public void Add(PlaceNode node, Word word)
		{
			terms.Add(new PlaceTerm(word, node));
		}

		/// <summary>
		/// Add the specified place.
		/// </summary>
		/// <param name="place">The place.</param>
		public void Add(PlaceResult place)
		{
			results.Add(place);
			// Throws if the level index falls outside the ten counter slots.
			levelCounts[place.Place.LevelIndex]++;
		}

		public void Add(PlaceGuess guess)
		{
			guesses.Add(guess);
			levelCounts[Place.GetLevelIndex(guess.Level)]++;
		}

		/// <summary>
		/// Contains the specified place.
		/// </summary>
		/// <param name="place">The place.</param>
		/// <returns></returns>
		public bool Contains(Place place)
		{
				for (int i = 0; i < results.Count; i++)
				{
					if (results[i].Place.Equals(place))
						return true;
				}
			return false;
		}

		/// <summary>
		/// Determines whether the specified place has parent.
		/// </summary>
		/// <param name="place">The place.</param>
		/// <returns>
		/// 	<c>true</c> if the specified place has parent; otherwise, <c>false</c>.
		/// </returns>
		public bool HasParent(Place place)
		{
			// 255 means any level.
			return HasParent(place, 255);
		}

		/// <summary>
		/// Determines whether the specified place has parent.
		/// </summary>
		/// <param name="place">The place.</param>
		/// <param name="levelIndex">Index of the level.</param>
		/// <returns>
		/// 	<c>true</c> if the specified place has parent; otherwise, <c>false</c>.
		/// </returns>
		public bool HasParent(Place place, byte levelIndex)
		{
			Place parent;
			for (int i = 0; i < results.Count; i++)
			{
				parent = results[i].Place;
				if ((levelIndex == 255) || (parent.LevelIndex == levelIndex))
				{
					if (place.HasParent(parent))
						return true;
				}
			}
			return false;
		}

		public PlaceResult GetParent(Place place, byte levelIndex)
		{
			Place parent;
			for (int i = 0; i < results.Count; i++)
			{
				parent = results[i].Place;
				if (parent.LevelIndex == levelIndex)
				{
					if (place.HasParent(parent))
						return results[i];
				}
			}
			return null;
		}

		public void AddHierarchy()
		{
			for (int i = 0; i < results.Count; i++)
			{
				PlaceResult place = results[i];

				if (place.Word != null)
				{
					for (Place parent = results[i].Place.Parent; parent != null; parent = parent.Parent)
					{
						if (!Contains(parent))
						{
							levelCounts[parent.LevelIndex]++;

							PlaceResult prev = place;

							// The new ancestor result becomes the current place, so the next
							// parent up is linked above it.
							place = new PlaceResult(parent, null, null);

							// Inserts after the last result whose level index is not deeper,
							// keeping results ordered from top level down.
							int pos = results.Count - 1;
							while (pos >= 0)
							{
								if (results[pos].Place.LevelIndex <= place.Place.LevelIndex)
									break;
								pos--;
							}
							results.Insert(++pos, place);

							// Adjust the parent linkage
							PlaceResult oldparent = prev.parent;
							// Splices the ancestor between the child and its old parent result.
							prev.parent = place;
							place.parent = oldparent;
						}
					}
				}
			}
		}
		public List<PlaceResult> GetMostSpecificPlaces()
		{
			List<PlaceResult> l = new List<PlaceResult>();
			// Index 0 is never checked; picks only the deepest level that has any count.
			for (byte i = 9; i >= 1; i--)
			{
				if (levelCounts[i] > 0)
				{
					foreach (PlaceResult p in results)
					{
						if (p.Place.LevelIndex == i)
							l.Add(p);
					}
					break;
				}
			}
			return l;
		}
		/// <summary>
		/// Determines whether the result has ambiguity (multiple possibilities).
		/// </summary>
		/// <returns>
		/// 	<c>true</c> if the result has ambiguity; otherwise, <c>false</c>.
		/// </returns>
		public bool HasAmbiguity()
		{
			if (HasGuesses)
				return true;

			// Two or more results or guesses at one level means more than one candidate.
			foreach (int i in levelCounts)
			{
				if (i > 1)
					return true;
			}
			return false;
		}
		#endregion

		#region Properties
		/// <summary>
		/// Gets the terms.
		/// </summary>
		/// <value>The terms.</value>
		public List<PlaceTerm> Terms
		{
			get
			{
				return terms;
			}
		}

		/// <summary>
		/// Gets the results.
		/// </summary>
		/// <value>The results.</value>
		public List<PlaceResult> Results
		{
			get
			{
				return results;
			}
		}

		public List<PlaceGuess> Guesses
		{
			get
			{
				return guesses;
			}
		}

		/// <summary>
		/// Gets the level counts.
		/// </summary>
		/// <value>The level counts.</value>
		public int[] LevelCounts
		{
			get
			{
				return levelCounts;
			}
		}

		/// <summary>
		/// Gets a value indicating whether this instance has results.
		/// </summary>
		/// <value><c>true</c> if this instance has results; otherwise, <c>false</c>.</value>
		public bool HasResults
		{
			get
			{
				return (results.Count > 0);
			}
		}

		public bool HasGuesses
		{
			get
			{
				return (guesses.Count > 0);
			}
		}
		#endregion
	}
}
