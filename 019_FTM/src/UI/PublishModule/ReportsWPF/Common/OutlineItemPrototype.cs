/*
 * Holds one person line of an outline report before it is rendered. CreateItem turns the prototype
 * into an OutlineCommonItem. It fills the generation label and the indent string from the context,
 * and takes the summary text from an OutlineContentsBuilder. Subclasses for children and spouses
 * change the label, the indent depth, whether indent characters are hidden, and how the summary is
 * built.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.Workspace.Publish.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
	internal class OutlineItemPrototype
	{
		internal IPerson Person { get; }

		internal int Generation { get; }

		protected virtual int Indent
		{
			get { return Generation; }
		}

		protected virtual bool HideIndentChars
		{
			get { return false; }
		}

		internal OutlineItemPrototype(IPerson person, int gen)
		{
			this.Person = person;
			// Generation is stored zero-based, so the first generation, passed as 1, is stored as
			// 0.
			this.Generation = gen - 1;
		}

		protected virtual string GetGenString(OutlineCommonContext context)
		{
			// The starting number is added back. For example, stored generation 2 with starting
			// number 1 shows "3". With generation numbers switched off the line shows none.
			return context.IncludeGenNumber ? (Generation + context.StartingGenerationNumber).ToString() : string.Empty;
		}

		private string GetIndentString(OutlineCommonContext context)
		{
			// The indent is the per-indent character count times the depth. For example, 3
			// characters at Indent 2 gives 6 characters. A negative depth, such as gen 0 stored as
			// -1, is clamped to no indent.
			int n = context.NumberOfCharactersPerIndent * this.Indent;
			if (n < 0)
			{
				n = 0;
			}

			var sb = new StringBuilder();
			if (n > 0)
			{
				sb.Insert(0, context.IndentCharacter, n);
			}

			return sb.ToString();
		}

		internal void AddIndexedPersons(IBaseReportRenderContext brrc)
		{
			if (this.Person != null)
			{
				// Only the person ID is indexed. Items without a person add no index entry.
				brrc.ProcessPersonIndex(null, this.Person.ID);
			}
		}

		internal OutlineCommonItem CreateItem(int idx, OutlineCommonContext context,
			IncludedItemOptions nameOptions, PersonFormatInfo nameFormat,
			GenealogyContentsBuilder builder)
		{
			return new OutlineCommonItem(idx, context)
			{
				Generation = this.Generation,
				GenString = this.GetGenString(context),
				IndentString = this.GetIndentString(context),
				HideIndentChars = this.HideIndentChars,
				Summary = FillPesonFacts(this.Person, context, builder)
			};
		}

		protected virtual ReportInlinesProcessor FillPesonFacts(IPerson person,
			OutlineCommonContext context, GenealogyContentsBuilder builder)
		{
			// Each item gets its own processor, so summaries never share inline state.
			var proc = new ReportInlinesProcessor();

			((OutlineContentsBuilder) builder).GetSummaryForPerson(proc, this.Person);

			return proc;
		}

		/// <summary>
		/// Fetches the person's facts with the context's item options, filters them against the
		/// relationship, then sorts them by fact type chronologically.
		/// </summary>
		private List<IFact> GatherFactsFormattedForPerson(IPerson person,
			IRelationship relationship, OutlineCommonContext context)
		{
			var format = context.ItemsOptions;

			var factList = ReportUtils.GetFactListForFactContainer(person, format,
				context.DataService, relationship);

			var newFactList = FilterSharedFactsNotAssociatedToRelationship(relationship, factList);

			newFactList.Sort(new CompareFactTypesChronologically());

			return newFactList;
		}

		/// <summary>
		/// Keeps non-shared facts and shared facts that belong to the given relationship. Name
		/// facts are always dropped, and marriage facts are kept only when a relationship is given.
		/// A null fact list returns null.
		/// </summary>
		private static List<IFact> FilterSharedFactsNotAssociatedToRelationship(IRelationship relationship, IEnumerable<IFact> facts)
		{
			if (facts == null)
			{
				return null;
			}

			var newFacts = new List<IFact>();
			Dictionary<FactID, IFact> addedSharedFacts = null;

			if (relationship != null)
			{
				var addedFacts = relationship.Facts.GetAll();
				addedSharedFacts = new Dictionary<FactID, IFact>(addedFacts.Count);
				foreach (var e in addedFacts)
				{
					addedSharedFacts.Add(e.ID, e);
				}
			}

			foreach (var ifact in facts)
			{
				if (!Utils.IsSharedFact(ifact) ||
					addedSharedFacts.ContainsKey(ifact.ID))
				{
					if ((relationship != null && ifact.Type.ID == FactTypeID.Marriage) ||
						(ifact.Type.ID != FactTypeID.Marriage && ifact.Type.ID != FactTypeID.Name))
					{
						newFacts.Add(ifact);
					}
				}
			}

			return newFacts;
		}
	}
}
