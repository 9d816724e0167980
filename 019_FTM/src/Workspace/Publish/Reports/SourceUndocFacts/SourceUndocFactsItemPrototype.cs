/*
 * Holds one person and one fact until display. CreateItem turns them into a SourceUndocFactsItem,
 * copying the header ID, the last-in-table flag, the name, the label and the text.
 */
using System;
using FTM.Reports;
using FTM.UI.PublishModule.ReportsWPF.Common;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.SourceUndocFacts
{
	internal class SourceUndocFactsItemPrototype : SourceBasePrototype
	{
		public SourceUndocFactsItemPrototype(IPerson person, IFact fact, PersonFormatInfo nameFormat)
			: base(fact, person, nameFormat)
		{
		}

		public override int CompareTo(object obj)
		{
			// Any other kind of object sorts before this one, since 1 is returned.
			if (!(obj is SourceUndocFactsItemPrototype p2))
			{
				return 1;
			}

			return base.CompareTo(p2);
		}

		protected internal ReportDataItem CreateItem(int idx, SourceUndocFactsContext ctx)
		{
			return new SourceUndocFactsItem(HeaderID, IsLastInTable, idx, ctx)
			{
				Name = PersonName,
				FactLabel = Label,
				FactText = Text
			};
		}
	}
}
