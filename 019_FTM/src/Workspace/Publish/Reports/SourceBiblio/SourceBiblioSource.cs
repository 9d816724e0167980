/*
 * Lists every master source as a bibliography entry. LoadItemsSource wraps each master source in a
 * prototype, using the context's annotated-format flag, and sorts the list. Items are then created
 * on demand by index from that list. With no sources the count is 0 and a no-data item is
 * supported instead. RenderDocumentNoTable writes the entries as rows of a one-column, full-width
 * table.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.SourceBiblio
{
	public class SourceBiblioSource : BaseReportSource<SourceBiblioContext>
	{
		private List<SourceBiblioItemPrototype> _prototypes;

		public SourceBiblioSource(SourceBiblioContext ctx) : base(ctx) { }

		protected override int ItemsCountImpl
		{
			get { return _prototypes?.Count ?? 0; }
		}

		protected override ReportDataItem CreateItemAtIndexImpl(int idx)
		{
			return _prototypes[idx].CreateItem(idx, Context);
		}

		protected override bool IsNoDataReportSupported
		{
			get { return true; }
		}

		protected override ReportDataItem CreateNoDataReportItemImpl()
		{
			return SourceBiblioItem.CreateItemWithoutData(0, Context);
		}

		protected override void LoadItemsSource(object src, CancellationToken token)
		{
			base.LoadItemsSource(src, token);
			// Null means no sources. The list is created only on the first master source, so an
			// empty set keeps it null and ItemsCountImpl returns 0.
			_prototypes = null;

			foreach (IMasterSource ms in Context.DataService.MasterSources.GetAll())
			{
				if (_prototypes == null)
				{
					_prototypes = new List<SourceBiblioItemPrototype>();
				}

				_prototypes.Add(new SourceBiblioItemPrototype(ms, Context.UseAnnotatedFormat));
			}

			// The sort uses the prototypes' own ordering, and the indices passed to
			// CreateItemAtIndexImpl refer to this sorted order.
			_prototypes?.Sort();
		}

		protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
		{
			using (ITable t = renderer.AddTable(1))
			{
				t.SetWidth(100, SizeUnit.Percent);
				t.SetColumnWidths(new[] { TableColumnWidth.FromStar(1) });

				for (int i = 0; i < ItemsCount; i++)
				{
					using (ITableRow row = t.AppendRow())
					{
						ITableCell cell = row.CellAtIndex(0);
						// The separator is drawn on top of every row except the first, so lines
						// fall only between entries.
						if (Context.DisplaySeparators && i > 0)
						{
							cell.SetBorder(RectSide.Top, 0.5, kSeparatorColor);
						}

						SourceBiblioItem item = (SourceBiblioItem)CreateItemAtIndex(i);
						item.Source.RenderToContent(cell, STYLE_ID_DEFAULT_PAR, this, renderContext);
					}
				}
			}
		}
	}
}
