/*
 * Display row for the source usage report: one citation and one person. It carries the citation
 * text, the person name and link extras, the note paragraphs and the facts that cite the citation.
 * The visibility properties turn HideCitation and an empty fact list into Collapsed for the
 * template, and rows are grouped by the header ID given at construction.
 */
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;
using System.Collections.Generic;
using System.Windows;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.UI.PublishModule.ReportsWPF.Common;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Common = FTM.UI.PublishModule.ReportsWPF.Common;

namespace FTM.Workspace.Publish.Reports.SourceUsage
{
	public class SourceUsageItem : ReportDataItemGeneric<SourceUsageContext>
	{
		private string _headerId;

		public override string DataTemplateKey => "SourceUsageItem";
		public override string TableId => _headerId;

		internal bool HideCitation { get; set; }

		public string CitationString { get; set; }

		public PersonID PersonID { get; set; }
		public string PersonName { get; set; }
		public PersonFormatUtilities.FormatExtras NameExtras { get; set; }

		public ParagraphWithInlines Notes { get; private set; }

		public Visibility CitationVisibility => HideCitation ? Visibility.Collapsed : Visibility.Visible;

		/// <summary>
		/// A null fact list and an empty one both collapse the facts section.
		/// </summary>
		public Visibility FactsVisibility => (Facts?.Count ?? 0) == 0 ? Visibility.Collapsed : Visibility.Visible;
		public List<FactData> Facts { get; set; }

		public SourceUsageItem(string headerId, bool isLastInTable, int idx, SourceUsageContext ctx) : base(idx, ctx)
		{
			Notes = new ParagraphWithInlines();
			_headerId = headerId;
			DisplaySeparator = isLastInTable;
		}

		public static ReportDataItem CreateItemWithoutData(int idx, SourceUsageContext ctx)
		{
			return new SourceUsageItem(idx, ctx);
		}

		private SourceUsageItem(int idx, SourceUsageContext ctx) : base(idx, ctx)
		{ }

		/// <summary>
		/// Wraps a fact and its person for display and exposes the report context on each fact row.
		/// </summary>
		public class FactData : FTM.UI.PublishModule.ReportsWPF.Common.SourceFactItem
		{
			public SourceUsageContext Context { get; }

			internal FactData(IFact fact, IPerson person, SourceUsageContext ctx) : base(fact, person)
			{
				Context = ctx;
			}
		}
	}
}
