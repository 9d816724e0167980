/*
 * Outline line for a child, shown with a dash instead of a generation number.
 */
using FTM.UI.PublishModule.Models.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
	internal class OutlineChildItemPrototype : OutlineItemPrototype
	{
		protected override bool HideIndentChars
		{
			// Child lines hide their indent characters but keep the indent width.
			get { return true; }
		}

		internal OutlineChildItemPrototype(IPerson child, int gen)
			: base(child, gen)
		{
		}

		protected override string GetGenString(OutlineCommonContext context)
		{
			return "-";
		}
	}
}
