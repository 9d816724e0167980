using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using Augmentation.Shared.Utility;
using Augmentation.Authorities;

namespace Augmentation.Authorities.PlaceAuthority
{
    /// <summary>
    /// PlaceParser - Parses a place string
    /// </summary>
    public class PlaceParser : TextParser
    {
        #region Member Variables
        /// <summary>
        /// maxLevelIndex restricts the place lookup to a particular level
        /// </summary>
        private byte maxLevelIndex = 255;
		private PlaceLevel level = PlaceLevel.All;
        private PlaceParserList results = new PlaceParserList();
        private Place globalPlace = null;
        private IPlaceLookup lookup;
		private bool matchAllLevelsOnLastTerm = false;
		private bool synchronized = false;
		private bool preferCities = true;
		private static readonly char[] deletePastCharacters = new char[] { '(', '[' };
        #endregion
        #region Constructors
        public PlaceParser(IPlaceLookup lookup) : base(11)
        {
            if (lookup == null)
            {
                throw new System.ArgumentNullException("Cannot pass a null lookup interface to the place parser");
            }
            this.lookup = lookup;
            ProcessTermMethod = new ProcessTermDelegate(ProcessTerm);
        }
        #endregion
        #region Methods
		/// <summary>
		/// Determines whether [is valid term] [the specified term].
		/// </summary>
		/// <param name="term">The term.</param>
		/// <returns>
		/// 	<c>true</c> if [is valid term] [the specified term]; otherwise, <c>false</c>.
		/// </returns>
		private bool ValidTerm(Word term)
        {
			// Returning true keeps the term even if it is a listed abbreviation; only two- or
			// three-letter words not beside a comma are checked against the list.
			if (term.Text.Length == 1 ||  // Ignore single character terms
				term.Text.Length > 3 ||   // Ignore words longer than 3 characters
				(term.Offset > 1 && 
				 (term.Offset + term.Length == term.FullOriginalText.Length ||
				  term.FullOriginalText[term.Offset + term.Length] == ',') &&
				 (term.FullOriginalText[term.Offset - 1] == ',' ||
				  (term.FullOriginalText[term.Offset - 1] == ' ' &&
				   term.FullOriginalText[term.Offset - 2] == ','))))
				// Always include words with a preceeding or trailing comma (for example "Middlesex County,")
				return true;

			// Stops short words such as "CO" or "IN" being treated as places inside running text.
			return !abbreviations.Contains(term.Text);
        }

		private static HashSet<string> abbreviations = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

		static PlaceParser()
		{
			abbreviations.Add("CO");
			abbreviations.Add("IN");
			abbreviations.Add("ON");
			abbreviations.Add("OR");
			abbreviations.Add("OF");
			abbreviations.Add("AS");
			abbreviations.Add("AND");
			abbreviations.Add("DE");
		}

        /// <summary>
        /// ProcessTerm - looks up a term and adds it to the results when it matches a place
        /// </summary>
        /// <param name="term"></param>
        /// <returns></returns>
        private bool ProcessTerm(Word term)
        {
			// Don't allow terms with commas
			if (term.OriginalText.IndexOf(',') >= 0)
				return false;

			if (ValidTerm(term))
			{
                PlaceNode node = lookup.FindPlaces(term.Text);
                if (node != null && node.ContainsLevel(level))
				{
					if (node.LowestLevelIndex <= maxLevelIndex || node.HighestLevelIndex <= maxLevelIndex ||
						// This is to handle places like Ohio which is both a state and a locality
						(maxLevelIndex == 5 && node.LowestLevelIndex == 7 &&
						node.Places.FirstOrDefault((Place p) => { return p.HasParent(3257); }) != null))

					{
						results.Add(node, term);
						return true;
					}
				}
            }
			return false;
        }

		private void AddTerms(string[] parsedWords, PlaceParserList list)
		{
			int offset = 0;
			UInt32 term;
			string text;
			int lastWord = parsedWords.Length - 1;
			int iWords = 0;
			for (int i = 0; i <= lastWord; i++)
			{
				text = parsedWords[i];
				// Keeps the raw length so offsets follow the original text, not the normalized
				// one.
				term = (UInt32) text.Length;
				text = GlobalStringComparer.Instance.Normalize(text);

				list.Terms.Insert(iWords++, new PlaceTerm(
					new Word(text, this.text, offset, (int) term),
					null));
				offset += (int)term;
				// Adds one for the comma removed by the split.
				if (i < lastWord)
					offset++;
			}
		}

		private bool IsInvalidFreeTextWord(Word word)
		{
			return (word.Text.Length < 4 ||
				word.Text.Equals("mary", StringComparison.OrdinalIgnoreCase));
		}

		internal string RemoveLevelWords(string text)
		{
			// We don't really care about the levels tags here.  We just want to get the level itself.  It could be at
			// the end of one of the components like this "Essex County, MA, USA".
			int index = -1;
			if (text.EndsWith(" city", StringComparison.OrdinalIgnoreCase))
				text = text.Substring(0, text.Length - 5);
			else if (text.EndsWith(" county", StringComparison.OrdinalIgnoreCase))
				text = text.Substring(0, text.Length - 7);
			else if (text.EndsWith(" co", StringComparison.OrdinalIgnoreCase))
				text = text.Substring(0, text.Length - 3);
			else if (text.EndsWith(" township", StringComparison.OrdinalIgnoreCase))
				text = text.Substring(0, text.Length - 9);
			else if ((index = text.IndexOf(" Assembly District", StringComparison.OrdinalIgnoreCase)) >= 0)
				text = text.Substring(0, index);

			return text;
		}

		internal string DeleteAfterCharacters(string text)
		{
			int index = text.IndexOfAny(deletePastCharacters);
			// A bracket at index 0 is left alone, since cutting there would leave an empty string.
			if (index > 0)
				text = text.Substring(0, index).Trim();

			return text;
		}

		private bool HasParent(Place place, List<Place> list)
		{
			for (int i = 0; i < list.Count; i++)
			{
				if (place.HasParent(list[i]))
					return true;
			}
			return false;
		}

		private bool IsProbablyFreeText(string text)
		{
			// Digits, long text or many commas or spaces suggest an address or note rather than a
			// place list.
			if (text.Length > 75)
				return true;

			int commaCount = 0;
			int spaceCount = 0;
			for (int i = 0; i < text.Length; i++)
			{
				char c = text[i];
				if (Char.IsDigit(c))
					return true;

				if (Char.IsWhiteSpace(c))
					spaceCount++;
				else if (c == ',')
					commaCount++;
			}

			return (commaCount > 4 || spaceCount > 20);
		}

        /// <summary>
        /// Lookup
        /// </summary>
        /// <param name="text">The text to lookup e.g. place string</param>
        /// <param name="level">The place level</param>
        /// <returns>The list of matching places</returns>
        public PlaceParserList Lookup(string text, PlaceLevel level)
        {
			return Lookup(text, level, null);
        }

		public PlaceParserList Lookup(string text, PlaceLevel level, PlaceParserList requiredParents)
		{
			if (synchronized)
			{
				Monitor.Enter(this);
				// Each locked call starts a fresh list, so a list handed back earlier is not
				// cleared under its caller.
				results = new PlaceParserList();
			}
			try
			{
				// If looking for a level of state or country, also include the local administrative area
				if ((((UInt16)(level)) & (UInt16)(PlaceLevel.Other)) != 0)
					level |= PlaceLevel.LocalAdmin;

				this.level = level;
				results.Clear();
				text = DeleteAfterCharacters(text);

				text = GlobalStringComparer.Instance.Normalize(RemoveLevelWords(text));
				PlaceNode node;
				node = lookup.FindPlaces(text);
				if (node != null && (((UInt16) node.Levels & (UInt16) level) != 0))
				{
					bool haveRequiredParents = (requiredParents != null && requiredParents.Results.Count > 0);

					foreach (Place place in node.Places)
					{
						if (((UInt16)(place.Level) & ((UInt16)(level))) != 0)
						{
							if (!haveRequiredParents || requiredParents.HasParent(place))
								results.Add(new PlaceResult(place, null, null));
						}
					}
				}
				return results;
			}
			finally
			{
				if (synchronized)
					Monitor.Exit(this);
			}
		}
        #endregion
		#region App data specific methods

		public void InferHierarchy(List<Place> places)
		{
			Place p;
			// Only the original entries are walked; ancestors appended during the loop are not
			// walked again.
			int pos = places.Count;
			for (int i = 0; i < pos; i++)
			{
				p = places[i];
				while ((p = p.Parent) != null)
				{
					if (!places.Contains(p))
						places.Add(p);
				}
			}
		}

		public PlaceParserList ParseRightToLeft(string text)
		{
			Place mostUniquePlace;
			return ParseRightToLeft(text, 255, out mostUniquePlace);
		}

		public PlaceParserList ParseRightToLeft(string text, byte levelIndex)
		{
			Place mostUniquePlace;
			return ParseRightToLeft(text, levelIndex, out mostUniquePlace);
		}

        public PlaceParserList ParseRightToLeft(string text, byte levelIndex, out Place mostUniquePlace)
		{
			return ParseRightToLeftOrLeftToRight(text, levelIndex, out mostUniquePlace, true);
		}

		public PlaceParserList ParseLeftToRight(string text)
		{
			Place mostUniquePlace;
			return ParseLeftToRight(text, 255, out mostUniquePlace);
		}

        public PlaceParserList ParseLeftToRight(string text, byte levelIndex, out Place mostUniquePlace)
		{
			return ParseRightToLeftOrLeftToRight(text, levelIndex, out mostUniquePlace, false);
		}

		public PlaceParserList ParseRightToLeftOrLeftToRight(string text, byte levelIndex, out Place mostUniquePlace, bool doRightToLeft)
		{
			if (synchronized)
			{
				Monitor.Enter(this);
				results = new PlaceParserList();
			}

			try
			{
				level = PlaceLevel.All;

				PlaceNode node;
                Word term;
				PlaceNode lastNode = null;
				PlaceResult lastPlace = null;
				byte lastLevelIndex = 0;
				byte levelIndexMatch = 0;
				maxLevelIndex = 255;
                mostUniquePlace = null;

				results.Clear();
				Process(text);
				int start = -1;
				int end = results.Terms.Count - 1;
				if (!doRightToLeft)
				{
					// Left to right: the step is +1 and the start is index 0.
					start = 1;
					end = 0;
				}

				int i;
				for (i = end; (start == -1 && i >= 0) || (start == 1 && i < results.Terms.Count); i += start)
				{
					if ((node = results.Terms[i].Node) == null)
						// Unknown term
						break;

					term = results.Terms[i].Word;

					Place preferredPlace = null;
					if (preferCities)
					{
						// A place is preferred only for the last term read in this direction.
						if ((start < 0 && i == 0) || 
							(start > 0 && i == results.Terms.Count - 1))
						{
							for (int j = 0; j < node.Places.Length; j++)
							{
								Place p = node.Places[j];

								// The first candidate is always taken; after that a place only
								// replaces it if its population tier is lower.
								if (preferredPlace == null ||
									(preferredPlace.PopulationTier != 0 &&
									p.PopulationTier != 0 &&
									p.HasPopulationTier(1, (byte)(preferredPlace.PopulationTier - 1))))
								{
									if ((p.HasPopulationTier(1, 3) && node.LowestLevelIndex >= 5 &&
										(mostUniquePlace == null || p.HasParent(mostUniquePlace))) ||
										(p.HasPopulationTier(4, 6) && 
											(p.HasParent(mostUniquePlace) || node.ContainsParent(p))) ||
										((mostUniquePlace == null || mostUniquePlace.LevelIndex > 5 || node.LowestLevelIndex > 5) && 
										p.LevelIndex >= 8 && p.HasParent(mostUniquePlace) &&
										node.ContainsParent(p, 7)))
									{
										preferredPlace = p;
									}
								}
							}
						}
					}

					if (lastNode != null)
					{
						// Skips terms no deeper than the current match, so the match only narrows.
						if (node.HighestLevelIndex <= levelIndexMatch)
						{
							// Only allow the result set to contract.  It can never expand.
							continue;
						}

						lastLevelIndex = 0;
						for (int j = 0; j < node.Places.Length; j++)
						{
							Place place = node.Places[j];

							// If the current place has the same level
							if (place.LevelIndex > levelIndexMatch)
							{
								// Places at the preferred level must share the preferred place's
								// grandparent, unless a grandparent is missing.
								if (preferredPlace == null || place.LevelIndex >= preferredPlace.LevelIndex &&
									// If the level is the same, make sure it isn't in a completely different hierarchy
									(place.LevelIndex != preferredPlace.LevelIndex ||
									place.Parent == null || place.Parent.Parent == null ||
									preferredPlace.Parent == null || preferredPlace.Parent.Parent == null ||
									place.Parent.Parent.PlaceId == preferredPlace.Parent.Parent.PlaceId))
								{
									// A second, deeper level for the same term ends the loop
									// unless all levels are matched on the last term.
									if (lastLevelIndex != 0 && place.LevelIndex > lastLevelIndex)
									{
										// Don't allow any results to be added if this is the last term.
										// (Example: if someone enters "Cawker City, Virginia, USA", include
										// all 3 matches)
										if (!((start < 0 && i == 0) || (start > 0 && i == results.Terms.Count - 1)) || !matchAllLevelsOnLastTerm)
											break;

										// Add another level
										if (place.HasParent(mostUniquePlace))
										{
											mostUniquePlace = place;
											results.Add(lastPlace = new PlaceResult(place, term, lastPlace));
										}
									}
									else if (preferredPlace == null || place == preferredPlace)
									{
										if (lastNode.ContainsParent(place, levelIndexMatch))
										{
											PlaceResult parent = results.GetParent(place, levelIndexMatch);

											if (parent != null)
											{
												lastLevelIndex = place.LevelIndex;
												PlaceResult p = new PlaceResult(mostUniquePlace = place, term, parent);
												if (parent.LevelsInHierarchy > 0)
												{
													// The chain length moves to the child, and the
													// parent's is set to zero so only the end of each
													// chain is counted.
													p.LevelsInHierarchy += parent.LevelsInHierarchy;
													parent.LevelsInHierarchy = 0;
												}
												p.LowestLevelInHierarchy = parent.LowestLevelInHierarchy;
												results.Add(p);
											}
										}
									}
								}
							}
						}
						// No place was linked under the previous match, so the rest of the text
						// cannot narrow further.
						if (lastLevelIndex == 0)
							// The current term is not the match with the lowest level.  Therefore it cannot
							// possibly be a place after it in the string. 
							break;

						levelIndexMatch = lastLevelIndex;
					}
					else
					{
						// Don't parse anything with a level below the level required (like the "Main Street" in the "Main Street, 
						// 10, Main Street, Philadelphia, PA" string.
						if (node.LowestLevelIndex > levelIndex)
							break;
						
						// If this is the first term, see if it has a parent (just like above)
						bool allowAll = true;
						if (globalPlace != null && node.Places.Length > 1)
						{
							for (int j = 0; j < node.Places.Length; j++)
							{
								Place place = node.Places[j];

								// Assumes places are ordered by level, so the search stops past
								// level 5.
								if (place.LevelIndex > 5)
									// Gone too far down the list
									break;
								if (place.Equals(globalPlace) || place.HasParent(globalPlace))
								{
									levelIndexMatch = place.LevelIndex;
									allowAll = false;
									results.Add(new PlaceResult(mostUniquePlace = place, term, null));
									break;
								}
							}
						}

						if (allowAll)
						{
							for (int j = 0; j < node.Places.Length; j++)
							{
								Place place = node.Places[j];

								if (preferredPlace == null || place.LevelIndex >= preferredPlace.LevelIndex &&
									// If the level is the same, make sure it isn't in a completely different hierarchy
									(place.LevelIndex != preferredPlace.LevelIndex ||
									place.Parent == null || place.Parent.Parent == null ||
									preferredPlace.Parent == null || preferredPlace.Parent.Parent == null ||
									place.Parent.Parent.PlaceId == preferredPlace.Parent.Parent.PlaceId))
								{

									if (place.LevelIndex == node.LowestLevelIndex || place == preferredPlace)
									{
										results.Add(new PlaceResult(mostUniquePlace = place, term, null));
									}
									else if (place.LevelIndex > node.HighestLevelIndex)
									{
										break;
									}
								}
							}
							// Later terms must be deeper than this level.
							levelIndexMatch = node.LowestLevelIndex;
						}
					}
					lastNode = node;
				}

				string[] parsedWords = null;
				// Handle values with commas at the begining and end.  I don't know why they are there,
				// but it happens frequently.  An example would be: ",Philadelphia, PA"
				if (text.IndexOf(',') >= 0)
				{
					if (results.Terms.Count == 0)
					{
						parsedWords = text.Split(new char[] { ',' });
					}
					else
					{
						int end1 = 0;
						// We have hit the beginning (left), but there could still be something at the end of the string.
						// Example: ", Philadelphia, PA, USA," means the the "USA" term was not annotated because the
						// whole thing was looked up as one term.  When the lookup failed on the comma at the beginning,
						// indexOut will go to the end of the string so we don't double match.
						if (i < 0 && start == -1)
						{
							end1 = results.Terms[0].Word.Offset;
						}
						else if (i >= results.Terms.Count && start == 1)
						{
							end1 = results.Terms[results.Terms.Count - 1].Word.Offset;
						}
						else
						{
							// Move to the right of the match.
							end1 = results.Terms[i].Word.Offset + results.Terms[i].Word.Length;
						}

						// Nothing worth splitting remains when the matched part starts at offset 0
						// or 1.
						if (end1 > 1)
						{
							string text2 = text.Substring(0, end1).Trim();
							if (text2.Length > 0 && text2[text2.Length - 1] == ',')
							{
								// Example, "Wilcox, Nebraska, USA"
								// This means Nebraska has matched, pushing "USA" into the left part of the string when
								// counting backwards from the right.
								text2 = text2.Substring(0, text2.Length - 1);
							}

							// Only parse the the remaining part of string
							parsedWords = text2.Split(new char[] { ',' });
						}
					}
				}

				if (parsedWords != null)
				{
					AddTerms(parsedWords, results);
					// With no match the guesses start at level 1, which makes the first guess a
					// country.
					results.AddGuesses(mostUniquePlace == null ? (byte) 1 : mostUniquePlace.LevelIndex);
				}

				if (IsProbablyFreeText(text))
				{
					bool isFreeText = true;
					foreach (PlaceResult p in results.Results)
					{
						if (p.Word != null)
						{
							// One result at state level or above, or with population tier 1 to 5,
							// keeps the structured parse.
							if (p.Place.LevelIndex <= 5 ||
								p.Place.HasPopulationTier(1, 5))
							{
								isFreeText = false;
								break;
							}
						}
					}

					if (isFreeText)
					{
						// Cleared first because ParseFreeText reuses the same results list.
						results.Clear();
						return ParseFreeText(text);
					}
				}
				return results;
			}
			finally
			{
				if (synchronized)
					Monitor.Exit(this);
			}
		}


		public PlaceParserList ParseList(string text, PlaceLevel level)
		{
			return ParseList(text, level, null);
		}

		public PlaceParserList ParseList(string text, PlaceLevel level, PlaceParserList requiredParents)
		{
			if (synchronized)
			{
				Monitor.Enter(this);
				results = new PlaceParserList();
			}
			try
			{
				this.level = level;
				results.Clear();
				Process(text);

				PlaceNode node;
				Word word;

				bool haveRequiredParents = (requiredParents != null && requiredParents.Results.Count > 0);

				// Loop through all of the terms and concatenate all of them into a distinct list of places
				for (int i = 0; i < results.Terms.Count; i++)
				{
					node = results.Terms[i].Node;
					word = results.Terms[i].Word;
					// Assumes Process leaves only terms with nodes here; a null node would throw.
					for (int j = 0; j < node.Places.Length; j++)
					{
						Place place = node.Places[j];
						if (((UInt16) (place.Level) & (UInt16) (level)) != 0)
						{
							if (!haveRequiredParents || requiredParents.HasParent(place))
							{
								if (!results.Contains(place))
								{
									results.Add(new PlaceResult(place, word, null));
								}
							}
						}
					}
				}
				return results;
			}
			finally
			{
				if (synchronized)
					Monitor.Exit(this);
			}
		}

		public PlaceParserList ParseFreeText(string text)
		{
			return ParseFreeText(text, 5);
		}

		public PlaceParserList ParseFreeText(string text, byte maxLevelIndex)
		{
			if (synchronized)
			{
				// Like the other entry points this one starts a fresh list; the lock is re-entrant,
				// so ParseRightToLeftOrLeftToRight can call it while still holding the lock.
				Monitor.Enter(this);
				results = new PlaceParserList();
			}
			try
			{
				bool isTopLevel = true;
				// Read by ProcessTerm during Process; restored to 255 in the finally block.
				this.maxLevelIndex = maxLevelIndex;
				results.Clear();
				level = PlaceLevel.All;
				Process(text);

				// Validate the terms - remove all "mary" and any other words shorter than
				// 4 characters.
				if (globalPlace != null)
				{
					for (int i = 0; i < results.Terms.Count; i++)
					{
						if (IsInvalidFreeTextWord(results.Terms[i].Word))
						{
							// Steps the index back so the term that shifts into this slot is also
							// checked.
							results.Terms.RemoveAt(i--);
						}
						else if (isTopLevel)
						{
							for (int j = 0; j < results.Terms[i].Node.Places.Length; j++)
							{
								Place place = results.Terms[i].Node.Places[j];
								if (place.HasParent(globalPlace))
								{
									// Don't check the results of any more terms because the top
									// level place has already been found
									isTopLevel = false;
									break;
								}
							}
						}
					}
				}

				// See how if this string has any hierarchically relevant information in it
				for (int i = 0; i < results.Terms.Count; i++)
				{
					if (globalPlace == null && IsInvalidFreeTextWord(results.Terms[i].Word))
					{
						results.Terms.RemoveAt(i--);
					}
					else
					{
						for (int j = 0; j < results.Terms[i].Node.Places.Length; j++)
						{
							Place place = results.Terms[i].Node.Places[j];

							// Level without parent info can't be we only allow county level without parent info
							// to be included here
							if (place.LevelIndex <= maxLevelIndex ||
								(maxLevelIndex == 5 && place.Level == PlaceLevel.County &&
								place.HasParent(3257)))
							{
								// First case means that the top level place hasn't already been found.
								// The second case means that the top level place has been found and the
								// current place is at the same level or below the top level place
								// and DOES have a parent info pointing back to the top level place.
								//
								// This means that any shorthand places not reachable by the top level
								// parent searched for above will be ignored.  For example:
								//
								// "Zoo de Jacksonville, Jacksonville, Duval, Florida"
								//
								// The place "Jacksonville" will match both the locality and the county
								// because it has two entries in the shorthand and "contains" it will
								// be true.  This now only counts the Jacksonville that has a matching
								// parent of "Florida".
								if (isTopLevel ||
									place.LevelIndex <= globalPlace.LevelIndex ||
									place.HasParent(globalPlace))
								{
									results.Add(new PlaceResult(place, results.Terms[i].Word, null));
								}
							}
						}
					}
				}

				return results;
			}
			finally
			{
				this.maxLevelIndex = 255;
				if (synchronized)
					Monitor.Exit(this);
			}
		}
		#endregion
		#region Properties
		/// <summary>
		/// Reset this instance.
		/// </summary>
		public void Reset()
		{
			// A new list, so earlier returned lists are not cleared by later parses.
			results = new PlaceParserList();
		}

		/// <summary>
		/// Gets or sets the global place.
		/// </summary>
		/// <value>The global place.</value>
		public Place GlobalPlace
		{
			get
			{
				return globalPlace;
			}
			set
			{
				globalPlace = value;
			}
		}

		/// <summary>
		/// Gets the lookup interface.
		/// </summary>
		/// <value>The lookup interface.</value>
		public IPlaceLookup LookupInterface
		{
			get
			{
				return lookup;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether all levels on last term.
		/// </summary>
		/// <value><c>true</c> if all levels on last term; otherwise, <c>false</c>.</value>
		public bool MatchAllLevelsOnLastTerm
		{
			get
			{
				return matchAllLevelsOnLastTerm;
			}
			set
			{
				matchAllLevelsOnLastTerm = value;
			}
		}

		public bool PreferCities
		{
			get
			{
				return this.preferCities;
			}
			set
			{
				preferCities = value;
			}
		}

		public bool Synchronized
		{
			get
			{
				return this.synchronized;
			}
			set
			{
				this.synchronized = value;
			}
		}
		#endregion
	}
}
