using System.Collections.Generic;
using System.Drawing;
using System.Threading;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.Reports;
using FTM.Workspace.Publish.Reports;
using FTM.Workspace.Publish.Reports.TOC;
using TaldaTor.Shared.Interfaces;
using FTM.BaseWPF.Reports.Document;
using FTM.UI.PublishModule.Reports;

namespace FTM.UI.PublishModule
{
	/// <summary>
	/// Produces page and table-of-contents data without building output pages. It paginates a
	/// temporary copy of the book and passes itself as both indexer and page callbacks. The
	/// generation and ToC calls are forwarded to the wrapped indexer. The page, progress and
	/// pagination callbacks do nothing. Build must run after construction and before the wrapped
	/// indexer's data is read.
	/// </summary>
	public class BookIndexBuilder : IBookIndexer, IBookBuilderCallbacks
	{
		private readonly BookBuilder _tempBookBuilder;
		private readonly IBookIndexer _bookIndexer;
		public IBookIndexer BookIndexer => _bookIndexer;

		public BookIndexBuilder(PersistableBook book, BookProperties bookProperties, IBookIndexer bookIndexer, IDataService dataManager)
		{
			_tempBookBuilder = new BookBuilder(book, bookProperties, dataManager);
			_bookIndexer = bookIndexer;
		}

		public void Build(CancellationToken token)
		{
			// This object receives the indexing calls and also the page callbacks, which are
			// ignored.
			_tempBookBuilder.PaginateBook(this, this, token);
		}

		#region IBookIndexer
		public bool HasToC => _bookIndexer.HasToC;
		/// <summary>
		/// Always reports ready, whatever the wrapped indexer's state.
		/// </summary>
		public bool IsTOCReady => true;
		public IPersistableBookProvider BookProvider => _bookIndexer.BookProvider;
		public IEnumerable<TOCItemPrototype> ToC => _bookIndexer.ToC;
		public void UpdateTOC(PublicationID pubId, int pageNum) => _bookIndexer.UpdateTOC(pubId, pageNum);
		public void ReportWillGenerate(IReportWrapper wrp) => _bookIndexer.ReportWillGenerate(wrp);
		public void ReportDidGenerate(IReportWrapper wrp) => _bookIndexer.ReportDidGenerate(wrp);
		public void ReportWillGenerate(TextItemReport rep) => _bookIndexer.ReportWillGenerate(rep);
		public void ReportDidGenerate(TextItemReport rep) => _bookIndexer.ReportDidGenerate(rep);
		public void ReportWillGenerate(PublicationID id) => _bookIndexer.ReportWillGenerate(id);
		public void ReportDidGenerate(PublicationID id, int pagesCount) => _bookIndexer.ReportDidGenerate(id, pagesCount);
		public void ChartWillGenerate(MetaChart metaChart) => _bookIndexer.ChartWillGenerate(metaChart);
		public void ChartDidGenerate(MetaChart metaChart) => _bookIndexer.ChartDidGenerate(metaChart);
		#endregion

		#region IBookBuilderCallbacks
		/// <summary>
		/// These callbacks have empty bodies, so pages produced during pagination are discarded.
		/// </summary>
		public void AddEmptyPage(System.Windows.Size pageSize, BookHeaderFooterReportInfo extras, CancellationToken token)
		{
		}
		public void AddPageFromChart(FTM.Charting.Shared.Gadgets.Page page, BookHeaderFooterChartInfo extras, GraphicsUnit graphicsUnit, CancellationToken token)
		{
		}
		public void AddPageFromDevExReport(DevExpress.XtraPrinting.Page page, XtraReport report, CancellationToken token)
		{
		}
		public void AddPageFromPaginator(ReportPaginator paginator, int pageIdx, CancellationToken token)
		{
		}
		public void DocumentRenderDidFinish(bool res)
		{
		}
		public void DocumentRenderProgressUpdated(double p)
		{
		}
		public void DocumentRenderWillStart()
		{
		}
		public void ReportPaginationWillStart(bool isChart)
		{
		}
		#endregion
	}
}
