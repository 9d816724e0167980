/*
 * Builds the one-paragraph text summary for each person line in an outline report. The item
 * prototypes create a ReportInlinesProcessor and call GetSummaryForPerson or
 * GetSummaryForPersonWithRelationship on this builder. Both calls go through
 * FillBirthDeathInfoWithRelationship, which writes the name and then the birth fact. It then
 * writes the person's other facts in sorted order and ends with death. Each fact is written by the
 * overridden SentenceFromFact, which writes the formatted fact text only for fact types in the
 * context's IncludedItemLookup.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.Reports;
using TaldaTor.Shared;
using FTM.Workspace.Publish.Reports;
using FTM.Charting.Shared.Formatters;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Properties;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
	internal class OutlineContentsBuilder : GenealogyContentsBuilder
	{
		internal OutlineContentsBuilder(IDataService dataService, OutlineCommonContext context)
			: base(dataService, null, context)
		{
			// The outline sentence formatter shares the base builder's name and parentage
			// generators, so names are formatted the same way as in other genealogy reports.
			var gf = new OutlineFactSentenceFormatInfo
			{
				NameStringGenerator = NameGenerator,
				ParentageStringGenerator = (IParentageStringGenerator)ParentageStringGenerator
			};
			SentenceFormatter = gf;
		}

		internal void GetSummaryForPerson(ReportInlinesProcessor proc,
			IPerson person)
		{
			// The life-span flag is copied from the context on every call, because the formatter
			// is shared by every person in the report.
			var outlineContext = Context as OutlineCommonContext;
			if (outlineContext != null)
			{
				var formatter = SentenceFormatter as OutlineFactSentenceFormatInfo;
				if (formatter != null)
				{
					formatter.IncludeLifeSpan = outlineContext.IncludeBirthDeathInfo;
				}
			}

			// Passing a null relationship means shared couple facts are written as plain sentences
			// rather than with the spouse.
			FillBirthDeathInfoWithRelationship(proc, person,
				PersonFlags.Unknown,
				false, null);
		}

		internal void GetSummaryForPersonWithRelationship(ReportInlinesProcessor proc, IPerson person, IRelationship relationship)
		{
			var outlineContext = Context as OutlineCommonContext;
			if (outlineContext != null)
			{
				var formatter = SentenceFormatter as OutlineFactSentenceFormatInfo;
				if (formatter != null)
				{
					formatter.IncludeLifeSpan = outlineContext.IncludeBirthDeathInfo;
				}
			}

			FillBirthDeathInfoWithRelationship(proc, person,
				PersonFlags.Unknown,
				false, relationship);
		}

		protected void FillBirthDeathInfoWithRelationship(ReportInlinesProcessor proc,
			IPerson person,
			PersonFlags pf,
			bool forcePronoun,
			IRelationship relationship)
		{
			// The birth format options are used for the name and for every fact except death,
			// which gets its own options at the end.
			var options = GetFormatOptions(FactTypeID.Birth, pf);
			if (forcePronoun)
			{
				options |= PersonFormatUtilities.FormatOptions.ForcePronoun;
			}

			// A person with no preferred name gets no summary at all, not even other facts.
			var preferredName = person.Facts.GetPreferred(FactTypeID.Name);
			if (preferredName == null)
			{
				return;
			}

			{
				// The name is closed as its own sentence so the facts that follow start fresh.
				SentenceFormatter.FormatPersonName(person, proc, options);
				proc.EndSentence();

				var facts = ReportUtils.GetFactListForFactContainer(person,
					Context.ItemsOptions, DataService, relationship);
				if (facts == null)
				{
					return;
				}

				//remove this, otherwise it is doubled up
				facts.Remove(preferredName);

				IFact birth;

				// Birth is written right after the name only when it has a date or a place and is
				// either public or private facts are shown. It is removed from the list either way
				// so it never appears twice.
				if (Context.IncludedItemLookup.ContainsKey(FactTypeID.Birth))
				{
					birth = person.Facts.GetPreferred(FactTypeID.Birth);
					if (birth != null &&
						(birth.Date != null || birth.Place != null) &&
						(!birth.IsPrivate || (birth.IsPrivate && _showPrivateFacts)))
					{
						SentenceFromFact(proc, birth, person, options);
					}
					facts.Remove(birth);
				}

				IFact death = null;

				// Death is only taken out of the list here. It is written after all other facts
				// below.
				if (Context.IncludedItemLookup.ContainsKey(FactTypeID.Death))
				{
					death = person.Facts.GetPreferred(FactTypeID.Death);
					if (death != null) facts.Remove(death);
				}

				if (facts.Any())
				{
					// pre-process the facts into a sorted order; by default, there is no hard-coded sorting of facts
					if (!Context.ItemsOptions.FactsUseSpecifiedOrder)
					{
						((List<IFact>)facts).Sort(new PreferredPrecedentFactDateComparer());
					}
					else
					{
						((List<IFact>)facts).Sort(new LifeStoryFactComparer(new List<IFact>(facts)));
					}

					foreach (var fact in facts)
					{
						// Private facts are skipped unless the builder's _showPrivateFacts flag is
						// set.
						if (fact.IsPrivate && !_showPrivateFacts)
						{
							continue;
						}

						var hasDate = (fact.Type.Info & FactTypeInfo.HasDate) == FactTypeInfo.HasDate;
						var hasPlace = (fact.Type.Info & FactTypeInfo.HasPlace) == FactTypeInfo.HasPlace;

						// A fact whose type carries both a date and a place is skipped when both
						// are empty. A type with only a place and an empty place is still written.
						if (hasDate && fact.Date == null && hasPlace && fact.Place == null)
						{
							continue;
						}

						// With a relationship given, shared facts such as a marriage are written
						// with the other partner. The spouse is whichever side of the relationship
						// is not this person.
						if (relationship != null && (fact.Type.Info & FactTypeInfo.SharedFact) == FactTypeInfo.SharedFact)
						{
							var spouse = relationship.Primary;
							if (spouse == person)
							{
								spouse = relationship.Secondary;
							}
							FormatSharedFactForCouple(proc, person, spouse, pf, relationship, fact);
						}
						else
						{
							SentenceFromFact(proc, fact, person, options);
						}
					}
				}

				// do death the last
				if ((death != null && !death.IsPrivate) || (death != null && death.IsPrivate && _showPrivateFacts))
				{
					// Death uses its own format options plus a forced pronoun, for example "He
					// died ..." rather than repeating the name.
					options = GetFormatOptions(FactTypeID.Death, pf);
					SentenceFromFact(proc, death, person, options | PersonFormatUtilities.FormatOptions.ForcePronoun);
				}
			}
		}

		protected override void SentenceFromFact(ReportInlinesProcessor proc, IFact fact, IPerson root, 
			PersonFormatUtilities.FormatOptions options)
		{
			IncludedItemOptions opt = null;

			// Fact types that are not in the included-item lookup produce no text. Sex facts are
			// formatted with the item's format string, and all others go through
			// ReportUtils.FormatFact, honouring the short place name option.
			if (Context.IncludedItemLookup.TryGetValue(fact.Type.ID, out opt))
			{
				string factString = string.Empty;
				if (fact.Type.ID == FactTypeID.Sex)
				{
					factString = fact.ToString(opt.GenerateFormatString(fact), (IFormatProvider)fact.Formatter.Clone());
				}
				else
				{
					factString = ReportUtils.FormatFact(opt, fact, Context.ItemsOptions.FactsUseShortPlaceName);
				}

				// Empty results add nothing, so no stray separator space is left behind.
				if (!String.IsNullOrEmpty(factString))
				{
					proc.AddSeparatorSpaceIfNeeded();
					proc.AddChunk(factString, PersonFormatUtilities.ChunkType.Fact);
				}
			}
		}

		private void FormatSharedFactForCouple(ReportInlinesProcessor proc, IPerson person, IPerson spouse, PersonFlags pf,
			IRelationship relationshipIn,
			IFact fact)
		{
			var options = GetFormatOptions(fact.Type.ID, pf);
			// When no relationship is passed in, it is looked up from the couple.
			var relationship = relationshipIn ?? SpouseUtil.FindRelationshipBetweenCouple(person, spouse);

			// Facts without a supported date type become a plain pronoun sentence. The rest go
			// through the marriage formatter, which names the spouse.
			if (!Utils.FactHasSupportedDateTypeEnumeration(fact) && fact != null)
			{
				SentenceFromFact(proc, fact, person, options | PersonFormatUtilities.FormatOptions.ForcePronoun);
			}
			else
			{
				FormatNonstandardMarriageFact(proc, person, spouse, -1,
					relationship, fact, false);
			}
		}
	}
}
