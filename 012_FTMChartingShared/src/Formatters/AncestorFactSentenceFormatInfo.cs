/*
 * Builds inline sentence text for ancestor narratives from person and relationship data, using the
 * name, citation and parentage generators inherited from the base class, any of which may be null.
 * FormatPersonName writes a person's name with an optional citation and parentage.
 * GetFormattedSpouse names the root person's spouse for a relationship fact, and falls back to the
 * base wording whenever it writes nothing.
 */
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.Charting.Shared.Formatters
{
	public class AncestorFactSentenceFormatInfo : GenealogyFactSentenceFormatInfo
	{
		/// <summary>
		/// Chunks go in the order name, citation, parentage, and the result is true once any chunk
		/// has been added. The name is hyperlinked unless NoLinkToPerson is set.
		/// </summary>
		public override bool FormatPersonName(IPerson person, IInlinedTextProcessor result, FormatOptions options)
		{
			bool rc = false;
			if (NameStringGenerator is not null)
			{
				ChunkType type = ((options & FormatOptions.NoLinkToPerson) != 0 ? ChunkType.PersonName
					: ChunkType.PersonNameWithHyperlink);
				result.AddChunkWithExtras(NameStringGenerator.GetFormattedPersonName(person), type,
					FormatExtras.ExtrasWithHyperlinkToPerson(person));
				rc = true;
			}

			if (CitationStringGenerator is not null && (options & FormatOptions.IncludeCitations) != 0)
			{
				string citation = CitationStringGenerator.GetCitationString(person.Facts.GetPreferred(FactTypeID.Name));
				if (!string.IsNullOrEmpty(citation))
				{
					result.AddChunk(citation, ChunkType.CitationStyleText);
					rc = true;
				}
			}

			if (ParentageStringGenerator is not null && ((options & FormatOptions.IncludeParentage) != 0))
			{
				result.AddChunk(ParentageStringGenerator.GetParentage(person), ChunkType.ParentageStyleText);
				rc = true;
			}

			return rc;
		}

		protected override void GetFormattedSpouse(IFact fact, IPerson rootPerson, IInlinedTextProcessor result, FormatOptions options)
		{
			IFactType type = fact.Type;
			bool isRelationship = type is not null && (type.Info & FactTypeInfo.PrimaryRelationshipFact) == FactTypeInfo.PrimaryRelationshipFact;
			bool doStd = true;
			// This path handles only a primary relationship fact that is owned by a relationship,
			// and only when there is a root person and a spouse is found. In every other case
			// doStd stays true and the base formats the fact.
			if (isRelationship && fact is IOwned ownedFact && ownedFact.Owner is IRelationship rel && rootPerson is not null)
			{
				IPerson spouse = SpouseUtil.GetSpouse(rootPerson, rel);
				if (spouse is not null)
				{
					if (NameStringGenerator is not null)
					{
						result.AddChunk(NameStringGenerator.GetFormattedPersonName(spouse), ChunkType.EmbeddedPersonName);
						doStd = false;
					}
					if (ParentageStringGenerator is not null)
					{
						if (ParentageStringGenerator.IncludeParentChildRelationType && (options & FormatOptions.IncludeParentage) != 0)
						{
							result.AddChunk(ParentageStringGenerator.GetParentage(spouse), ChunkType.ParentageStyleText);
							doStd = false;
						}
					}
				}
			}

			if (doStd)
				base.GetFormattedSpouse(fact, rootPerson, result, options);
		}
	}
}
