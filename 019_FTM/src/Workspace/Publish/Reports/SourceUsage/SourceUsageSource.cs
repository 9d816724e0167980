/*
 * Builds and renders the source usage report. Loading clears the state and runs the base load,
 * during which AppendCitation merges each citation and person into one prototype and registers one
 * table header per source. It then sorts the prototypes and marks table ends and repeated
 * citations. Items are created on demand from the sorted list, and plain rendering groups them by
 * table ID into one three-column table per source under its title; in person index mode rendering
 * only indexes persons.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using Common = FTM.UI.PublishModule.ReportsWPF.Common;
using Localized = FTM.Themes.Localized;
using Document = FTM.BaseWPF.Reports.Document;
using FTM.BaseWPF.Reports.Document;
using static FTM.UI.PublishModule.Utilities.ReportUtils;
using ReportUtils = FTM.UI.PublishModule.Utilities.ReportUtils;

namespace FTM.Workspace.Publish.Reports.SourceUsage
{
	public class SourceUsageSource : SourcesBaseSource<SourceUsageContext>
	{
		#region Construction and lifecycle

		public SourceUsageSource(SourceUsageContext ctx) : base(ctx)
		{
			// A selected ID above 0 limits the report to that source's citations; with no context
			// the ID is SourceID.None.
			_selectedSourceId = ctx?.SelectedSourceId ?? SourceID.None;
		}

		#endregion

		#region Items - common report data source implementation

		/// <summary>
		/// Zero until loading has produced prototypes.
		/// </summary>
		protected override int ItemsCountImpl => _prototypes?.Count ?? 0;

		protected override ReportDataItem CreateItemAtIndexImpl(int idx)
		{
			return _prototypes[idx].CreateItem(idx, Context);
		}

		protected override bool IsNoDataReportSupported => true;
		protected override ReportDataItem CreateNoDataReportItemImpl() => SourceUsageItem.CreateItemWithoutData(0, Context);

		#endregion

		#region Items - source usage specific

		private List<SourceUsageItemPrototype> _prototypes;
		private Dictionary<Tuple<int, int>, SourceUsageItemPrototype> _prototypesMap;

		private PersonFormatInfo _nameFormatter;
		private Dictionary<string, string> _headerStrings;
		private SourceID _selectedSourceId;

		protected override void LoadItemsSource(object src, CancellationToken token)
		{
			// Reset before the base load so the results of an earlier load never mix with the new
			// ones.
			_prototypes = null;
			_prototypesMap = null;

			_headerStrings = new Dictionary<string, string>();
			_nameFormatter = ReportUtils.PersonFormatInfoFactory(new IncludedItemOptions());

			base.LoadItemsSource(src, token);

			// The map stays null when no citation was kept, which leaves the list null and the
			// count 0.
			_prototypes = _prototypesMap?.Values.ToList();
			_prototypes?.Sort();

			if (_prototypes != null)
			{
				var lastCitationId = 0;
				SourceUsageItemPrototype lastProto = null;
				foreach (var proto in _prototypes)
				{
					if (lastProto != null)
					{
						// A change of header means the previous prototype ends its table; this
						// loop never marks the final prototype.
						if (!lastProto.HeaderID.Equals(proto.HeaderID))
						{
							lastProto.IsLastInTable = true;
						}
					}

					var thisCID = proto.CitationID;
					// Consecutive rows of the same citation print it once, for example citation 7
					// shown for two persons. ID 0 never counts as a repeat.
					if (thisCID == lastCitationId && lastCitationId != 0)
					{
						proto.HideCitationString();
					}

					lastCitationId = thisCID;
					lastProto = proto;
				}
			}
		}

		protected override void AppendCitation(ICitation citation, IFact fact, IPerson person)
		{
			if (citation == null)
				return;

			// Citations of other sources are dropped when a source is selected.
			if (_selectedSourceId > 0)
			{
				if (citation.Master?.ID != _selectedSourceId)
					return;
			}


			if (_prototypesMap == null)
				_prototypesMap = new Dictionary<Tuple<int, int>, SourceUsageItemPrototype>();

			// Gives one prototype per citation and person. Citation 5 on a birth and a death of
			// person 9 gives key (5, 9) holding two facts, and a missing person uses 0.
			var key = new Tuple<int, int>((int)citation.ID, person != null ? (int)person.ID : 0);
			if (!_prototypesMap.TryGetValue(key, out var prototype))
			{
				prototype = new SourceUsageItemPrototype(citation, person, _nameFormatter);
				_prototypesMap[key] = prototype;

				var headerID = prototype.HeaderID;

				// Each source gets its header once, titled by the MasterTitle of the first
				// prototype seen for it.
				if (!_headerStrings.ContainsKey(headerID))
				{
					AddTableHeader(headerID, "SourceUsageHeader");
					_headerStrings[headerID] = prototype.MasterTitle;

				}
			}

			prototype.AddFact(fact);
		}

		public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage)
		{
			// Unknown header IDs go to the base implementation.
			if (_headerStrings.TryGetValue(headerId, out var headerString))
			{
				return new ReportTableHeader(headerString, firstTime, firstOnPage, Context);
			}

			return base.CreateTableHeader(headerId, firstTime, firstOnPage);
		}

		internal override void SetupDocumentPart(Document.IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
		{
			base.SetupDocumentPart(part, callbacks);
			// Gives label text a right indent of 6 in this report's documents.
			part.GetParagraphStyle(STYLE_ID_DEFAULT_LABEL).ParagraphFormat.SetIndentation(right: 6);
		}

		#endregion

		#region Person stubs

		internal override bool TryIndexPersons(IBaseReportRenderContext brrc)
		{
			if (_prototypes != null)
			{
				foreach (var p in _prototypes)
				{
					p.AddIndexedPersons(brrc);
				}
			}

			// Returning true makes RenderDocumentNoTable stop after indexing, without rendering
			// any content.
			return true;
		}

		#endregion

		#region Report renderer

		protected override void RenderDocumentNoTable(Document.IDocumentContentRenderer renderer, Document.IDocumentRenderContext renderContext)
		{
			if (renderContext is IBaseReportRenderContext brrc)
			{
				if (brrc.RenderMode == ReportDocumentRenderMode.PersonIndex)
				{
					if (TryIndexPersons(brrc))
						return;
				}
			}

			string lastId = null;
			for (var i = 0; i < ItemsCount; i++)
			{
				var item = (SourceUsageItem)CreateItemAtIndex(i);

				// A new table ID flushes the previous source's rows as a table, then writes the
				// new source title as a heading.
				if (lastId == null || !lastId.Equals(item.TableId))
				{
					RenderFactItemsBlock(renderer, renderContext);
					lastId = item.TableId;
					// Cleared after the flush so the next block holds only this source's rows.
					_usageItems?.Clear();

					if (lastId != null && _headerStrings.TryGetValue(lastId, out var headerString))
					{
						using (var para = renderer.AddParagraph(STYLE_ID_CONTENTS_HEADER))
						{
							para.AddStyledText(headerString, STYLE_ID_PERSON_NAME_BASE);
						}
					}
				}

				if (_usageItems == null)
					_usageItems = new List<SourceUsageItem>();

				_usageItems.Add(item);
			}

			// Flushes the last source's rows, which the loop itself never flushes.
			RenderFactItemsBlock(renderer, renderContext);
			_usageItems = null;
		}

		private List<SourceUsageItem> _usageItems;

		private void RenderFactItemsBlock(Document.IContentRenderer renderer, Document.IDocumentRenderContext renderContext)
		{
			if ((_usageItems?.Count ?? 0) == 0)
				return;

			using (var table = renderer.AddTable(3))
			{
				table.SetWidth(100, Document.SizeUnit.Percent);
				// The columns are a 70pt label, a 50pt fact label and the rest; the citation,
				// person and note rows span the last two.
				table.SetColumnWidths(Document.TableColumnWidth.FromPoints(70), Document.TableColumnWidth.FromPoints(50), Document.TableColumnWidth.FromStar());

				foreach (var usageItem in _usageItems)
				{
					// Hidden for repeated citations or when ShowCitation is off.
					if (!usageItem.HideCitation)
					{
						using (var r = table.AppendRow())
						{
							r.CellAtIndex(0).AddParagraphText(Localized.Get("Citation"), STYLE_ID_DEFAULT_LABEL);
							var c = r.CellAtIndex(1);
							c.SetSpans(columns: 2);
							c.AddParagraphText(usageItem.CitationString, STYLE_ID_DEFAULT_PAR);
						}
					}

					using (var r = table.AppendRow())
					{
						r.CellAtIndex(0).AddParagraphText(Localized.Get("Person"), STYLE_ID_DEFAULT_LABEL);
						var c = r.CellAtIndex(1);
						c.SetSpans(columns: 2);

						using (var para = c.AddParagraph(STYLE_ID_DEFAULT_PAR))
						{
							para.AddStyledText(usageItem.PersonName, STYLE_ID_PERSON_NAME_BASE);

							if (renderContext is IBaseReportRenderContext brrc)
							{
								brrc.ProcessPersonIndex(para, usageItem.PersonID);
							}
						}
					}

					if (usageItem.Facts != null)
					{
						var first = true;
						foreach (var fd in usageItem.Facts)
						{
							using (var r = table.AppendRow())
							{
								var c = r.CellAtIndex(0);
								// Only the first fact row carries the "Facts" label.
								if (first)
								{
									c.AddParagraphText(Localized.Get("Facts"), STYLE_ID_DEFAULT_LABEL);
								}

								c = r.CellAtIndex(1);
								c.AddParagraphText(fd.Label, STYLE_ID_DEFAULT_LABEL);

								c = r.CellAtIndex(2);
								c.AddParagraphText(fd.Text, STYLE_ID_DEFAULT_PAR);

								first = false;
							}
						}
					}

					if (!usageItem.Notes.IsEmpty)
					{
						using (var r = table.AppendRow())
						{
							var c = r.CellAtIndex(0);
							c.AddParagraphText(Localized.Get("Notes"), STYLE_ID_DEFAULT_LABEL);

							c = r.CellAtIndex(1);
							c.SetSpans(columns: 2);

							usageItem.Notes.RenderToContent(c, STYLE_ID_DEFAULT_PAR, this, renderContext);
						}
					}
				}
			}
		}

		#endregion
	}
}
