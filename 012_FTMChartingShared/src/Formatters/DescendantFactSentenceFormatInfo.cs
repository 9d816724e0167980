/*
 * Builds descendant-chart text for a person's name and for the spouse in a marriage fact,
 * appending typed chunks to an IInlinedTextProcessor. FormatPersonName emits the formatted name,
 * can split it around the given name to insert a generation number from AncestorHelper, and then
 * appends paternal line, birth citation and parentage chunks as the options flags request.
 * GetFormattedSpouse resolves the spouse of a relationship-owned marriage fact relative to the
 * root person and prefixes an order such as "(2)" when the root person has several spouses. When
 * no spouse can be resolved, the base formatter does the work.
 */
using System;
using FTM.Charting.Shared.Utilities;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Formatters
{
	#region Descendant Fact Sentence Formatter class
	/// <summary>
	/// Creates descendant chart specific fact sentences.
	/// </summary>
	public class DescendantFactSentenceFormatInfo : GenealogyFactSentenceFormatInfo
	{
		#region AncestorHelper Property
		/// <summary>
		/// Gets or sets the ancestor helper.
		/// </summary>
		/// <value>The ancestor helper.</value>
		public AncestorGenerationNumberHelper AncestorHelper { get; set; }
		#endregion AncestorHelper Property

		#region FormatPersonName Method
		/// <summary>
		/// Formats the person name.
		/// </summary>
		/// <param name="person">The person.</param>
		/// <param name="result">The result.</param>
		/// <param name="options">The options.</param>
		/// <returns></returns>
		public override bool FormatPersonName(IPerson person, IInlinedTextProcessor result, FormatOptions options)
		{

			if (NameStringGenerator == null)
			{
				// Returning false makes GetFormattedPerson in the base class fall back to its
				// default formatting.
				return false;
			}

			string personName = NameStringGenerator.GetFormattedPersonName(person);
			var extras = FormatExtras.ExtrasWithHyperlinkToPerson(person);
			// The Normal flag selects the plain Name chunk type; without it the name is emitted as
			// FormattedName.
			ChunkType chunkType = (options & FormatOptions.Normal) != 0 ? ChunkType.Name : ChunkType.FormattedName;
			// The result is null when the GenerationNumber flag is off or AncestorHelper is unset,
			// so the name is then written as a single chunk.
			string generationNumber = (options & FormatOptions.GenerationNumber) != 0
										  ? AncestorHelper?.GetGenerationNumber(person)
										  : null;

			if (!string.IsNullOrEmpty(generationNumber))
			{
				string givenName = person.Name.GivenName;

				// An empty given name yields -1, so the number goes after the whole name;
				// otherwise the first case-insensitive match of the given name is used.
				int insertIndex = givenName.Length > 0 ? personName.IndexOf(givenName, 0, StringComparison.InvariantCultureIgnoreCase) : -1;

				if (insertIndex >= 0)
				{
					// Example: personName "John Smith" and givenName "John" give insertIndex 0 and
					// insertEndIndex 4, producing the chunks "John", the number, then " Smith".
					int insertEndIndex = insertIndex + givenName.Length;
					result.AddChunkWithExtras(personName.Substring(0, insertEndIndex), chunkType, extras);
					result.AddChunkWithExtras(generationNumber, ChunkType.FormattedName_GenerationNumber, extras); // Could also be a pure abbreviation
					result.AddChunkWithExtras(personName.Substring(insertEndIndex), chunkType, extras);
				}
				else
				{
					// The given name does not appear in the formatted name, so the number is
					// appended after the full name.
					result.AddChunkWithExtras(personName, chunkType, extras);
					result.AddChunkWithExtras(generationNumber, ChunkType.FormattedName_GenerationNumber, extras); // Could also be a pure abbreviation
				}
			}
			else
			{
				result.AddChunkWithExtras(personName, chunkType, extras);
			}

			if (PaternalLineGenerator != null && (options & FormatOptions.PaternalLine) != 0)
			{
				PaternalLineGenerator.GetPaternalLine(person, person.Name.FamilyName, person, result);
			}

			if (CitationStringGenerator != null && (options & FormatOptions.Citation) != 0)
			{
				// The citation comes from the person's preferred birth fact.
				string citation = CitationStringGenerator.GetCitationString((ICitationContainer)person.Facts.GetPreferred(FactTypeID.Birth));

				if (!string.IsNullOrEmpty(citation))
				{
					result.AddChunk(citation, ChunkType.Citation);
				}
			}

			if (ParentageStringGenerator != null && (options & FormatOptions.Parentage) != 0)
			{
				result.AddChunk(ParentageStringGenerator.GetParentage(person), ChunkType.ParenChild);
			}

			return true;
		}

		#endregion FormatPersonName Method

	
		#region GetFormattedSpouse Method

		/// <summary>
		/// Gets the formatted spouse.
		/// </summary>
		/// <param name="fact">The fact.</param>
		/// <param name="rootPerson">The root person.</param>
		/// <param name="result">The result.</param>
		/// <param name="options">The options.</param>
		protected override void GetFormattedSpouse(IFact fact, IPerson rootPerson, IInlinedTextProcessor result, FormatOptions options)
		{
			var factType = fact.Type;
			bool defaultProcessing = true;

			if (factType != null &&
				((factType.Info & FactTypeInfo.IsMarriage) == FactTypeInfo.IsMarriage))
			{
				var ownedFact = fact as IOwned;

				if (ownedFact != null)
				{
					var theRelationship = ownedFact.Owner as IRelationship;

					if (theRelationship != null && rootPerson != null)
					{
						var spouse = SpouseUtil.GetSpouse(rootPerson, theRelationship);

						if (spouse != null) //spouse can be null
						{
							var extras = FormatExtras.ExtrasWithHyperlinkToPerson(spouse);
							// Once a spouse is found, this method writes the output itself and the
							// base formatter is skipped.
							defaultProcessing = false;

							if (SpouseUtil.PersonHasMultipleSpouses(rootPerson))
							{
								string spouseName = NameStringGenerator?.GetFormattedPersonName(spouse);
								string spouseOrderText = GetSpouseOrderText(rootPerson, spouse);

								// The space separating the order from the name is added only when
								// both are non-empty, avoiding a stray leading or trailing space.
								if (!string.IsNullOrEmpty(spouseOrderText) && !string.IsNullOrEmpty(spouseName))
								{
									spouseOrderText += " ";
								}

								result.AddChunk(spouseOrderText, ChunkType.MarriageSeqNumb);
								result.AddChunkWithExtras(spouseName, ChunkType.Spouse, extras);
							}
							else if (spouse != null)
							{
								result.AddChunkWithExtras(spouse.ToString(NameFormat), ChunkType.Spouse, extras);
							}
							else
							{
								result.AddChunk(GlobalStrings.AnUnknownSpouse, ChunkType.UnknownSpouse);
							}

							if (ParentageStringGenerator != null && (options & FormatOptions.Parentage) != 0)
							{
								result.AddChunk(ParentageStringGenerator.GetParentage(spouse), ChunkType.ParenChild);
							}
						}
					}
				}
			}

			// This path is reached for non-marriage facts, owners that are not relationships, a
			// null root person, or an unresolved spouse.
			if (defaultProcessing)
			{
				base.GetFormattedSpouse(fact, rootPerson, result, options);
			}
		}

		#endregion GetFormattedSpouse Method

		#region GetSpouseOrderText Method

		/// <summary>
		/// Gets the spouse order text.
		/// </summary>
		/// <param name="person">The person.</param>
		/// <param name="spouse">The spouse.</param>
		/// <returns></returns>
		private static string GetSpouseOrderText(IPerson person, IPerson spouse)
		{
			string spouseOrderText = string.Empty;

			if (person != null && spouse != null)
			{
				if (SpouseUtil.PersonHasMultipleSpouses(person))
				{
					// The order is computed against the person's sorted relationships; for
					// example, the second spouse gives "(2)".
					int order = SpouseUtil.GetSpouseOrder(person, spouse, (person as FtmPerson).GetSortedRelationships());

					spouseOrderText = "(" + order.ToString() + ")";
				}
			}

			return spouseOrderText;
		}

		#endregion GetSpouseOrderText Method
	}
	#endregion Descendant Fact Sentence Formatter class
}
