/*
 * Outline line for a spouse, marked "+" and summarised together with the relationship that links
 * the spouse to the person above.
 */
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.Workspace.Publish.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
	internal class OutlineSpouseItemPrototype : OutlineItemPrototype
	{
		protected override int Indent
		{
			get
			{
				// Indented one level deeper than its stored generation, so a spouse sits under the
				// partner's line.
				return this.Generation + 1;
			}
		}

		protected override bool HideIndentChars
		{
			get { return true; }
		}

		internal IRelationship SpouseRelationship { get; }

		internal OutlineSpouseItemPrototype(IPerson spouse, int gen, IRelationship rel)
			: base(spouse, gen)
		{
			this.SpouseRelationship = rel;
		}

		protected override string GetGenString(OutlineCommonContext context)
		{
			return "+";
		}

		protected override ReportInlinesProcessor FillPesonFacts(IPerson person,
			OutlineCommonContext context, GenealogyContentsBuilder builder)
		{
			// Uses the relationship-aware summary so shared couple facts are written with the
			// partner.
			var proc = new ReportInlinesProcessor();

			((OutlineContentsBuilder) builder).GetSummaryForPersonWithRelationship(proc, this.Person, SpouseRelationship);

			return proc;
		}
	}
}
