/*
 * Carries one row's person name, fact label and fact text for display through the "UndocFactsItem"
 * template. The public constructor files the row under its header ID and sets DisplaySeparator
 * when it is the last row of its table. CreateItemWithoutData builds an empty row with neither.
 */
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.UI.PublishModule.ReportsWPF.Common;

namespace FTM.Workspace.Publish.Reports.SourceUndocFacts
{
	public class SourceUndocFactsItem : ReportDataItemGeneric<SourceUndocFactsContext>
	{
		public string Name { get; internal set; }
		public string FactLabel{ get; internal set; }

		public string FactText { get; internal set; }

		private readonly string _tableId;

		public override string DataTemplateKey => "UndocFactsItem";

		public override string TableId => _tableId;

		public SourceUndocFactsItem(string headerId, bool isLastInTable, int idx, SourceUndocFactsContext ctx) : base(idx, ctx)
		{
			_tableId = headerId;
			DisplaySeparator = isLastInTable;
		}

		private SourceUndocFactsItem(int idx, SourceUndocFactsContext ctx) : base(idx, ctx)
		{ }

		public static ReportDataItem CreateItemWithoutData(int idx, SourceUndocFactsContext ctx)
		{
			return new SourceUndocFactsItem(idx, ctx);
		}
	}
}
