/*
 * Holds a book item's header and footer settings and turns them into text for one page. The book's
 * header or footer format applies only when the item also includes that header or footer. The
 * factory methods return null when neither one applies. The chart variant keeps drawing fonts, and
 * the report variant keeps report fonts and page margins from a report context. Callers set
 * chapter info, page number and page index before calling GetHeader or GetFooter.
 */
using System.Drawing;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Utilities;
using FTM.Workspace.Publish.Reports;

namespace FTM.UI.PublishModule
{
	#region Book header/footer info for ToC rendering
	public class BookHeaderFooterChartInfo : BookHeaderFooterInfoBase
	{
		private readonly Font _headerFont;
		private readonly Font _footerFont;

		/// <summary>
		/// Returns null when both the header and the footer are either set to None for the book or
		/// excluded for this item.
		/// </summary>
		internal static BookHeaderFooterChartInfo CreateHeaderFooterInfo(BookProperties bookProperties, BookItemProperties props, bool preliminaryPage)
		{
			if ((bookProperties.HeaderFormat == BookHeaderFooterFormat.None || !props.IncludeHeader) && (bookProperties.FooterFormat == BookHeaderFooterFormat.None || !props.IncludeFooter))
				return null;
			return new BookHeaderFooterChartInfo(bookProperties, props, preliminaryPage);
		}
		
		public Font HeaderFont => _headerFont;

		public Font FooterFont => _footerFont;

		private BookHeaderFooterChartInfo(BookProperties bookProperties, BookItemProperties props, bool preliminaryPage) : base(bookProperties, props, preliminaryPage)
		{
			// A font is kept only for a part that is actually shown; otherwise it stays null.
			_headerFont = _hasHeader ? bookProperties.HeaderFont : null;
			_footerFont = _hasFooter ? bookProperties.FooterFont : null;
		}
	}
	public class BookHeaderFooterReportInfo : BookHeaderFooterInfoBase
	{
		private readonly ReportFontInfo _headerFont;
		private readonly ReportFontInfo _footerFont;
		private readonly System.Windows.Thickness _pageMargin;

		internal static BookHeaderFooterReportInfo CreateHeaderFooterInfo(BookProperties bookProperties, BookItemProperties props, BaseReportContext ctx)
		{
			if ((bookProperties.HeaderFormat == BookHeaderFooterFormat.None || !props.IncludeHeader) && (bookProperties.FooterFormat == BookHeaderFooterFormat.None || !props.IncludeFooter))
				return null;
			return new BookHeaderFooterReportInfo(bookProperties, props, ctx);
		}

		public ReportFontInfo HeaderFont => _headerFont;

		public ReportFontInfo FooterFont => _footerFont;

		public System.Windows.Thickness PageMargin => _pageMargin;

		/// <summary>
		/// The preliminary-page flag is taken from the report context.
		/// </summary>
		private BookHeaderFooterReportInfo(BookProperties bookProperties, BookItemProperties props, BaseReportContext ctx) : base(bookProperties, props, ctx.IsPreliminaryPage)
		{
			// Fonts and margins come from the report context. A font is dropped when its header or
			// footer is not shown.
			_headerFont = _hasHeader ? ctx.HeaderInfo : null;
			_footerFont = _hasFooter ? ctx.FooterInfo : null;
			_pageMargin = ctx.PageMargins;
		}
	}
	public abstract class BookHeaderFooterInfoBase
	{
		protected readonly bool _hasHeader;
		protected readonly bool _hasFooter;
		protected readonly BookHeaderFooterFormat _header;
		protected readonly BookHeaderFooterFormat _footer;
		protected readonly string _bookTitle;
		protected readonly bool _useChapterPageNumbering;
		protected readonly bool _useRomanNumbersForPreliminaries;
		protected readonly bool _noPageNumberOnFirstPage;
		protected string _chapterName;
		protected int _chapterNumber;
		protected int _pageNumber;
		protected int _pageIndex;
		
		public bool HasHeader => _hasHeader;
		public bool HasFooter => _hasFooter;
		
		protected BookHeaderFooterInfoBase(BookProperties bookProperties, BookItemProperties props, bool preliminaryPage)
		{
			_hasHeader = bookProperties.HeaderFormat != BookHeaderFooterFormat.None && props.IncludeHeader;
			_hasFooter = bookProperties.FooterFormat != BookHeaderFooterFormat.None && props.IncludeFooter;
			_header = _hasHeader ? bookProperties.HeaderFormat : BookHeaderFooterFormat.None;
			_footer = _hasFooter ? bookProperties.FooterFormat : BookHeaderFooterFormat.None;
			_bookTitle = bookProperties.BookTitle;
			_useChapterPageNumbering = bookProperties.UseChapterPageNumbering;
			// Roman numbering applies only when it is enabled for the book and this page is a
			// preliminary page.
			_useRomanNumbersForPreliminaries = bookProperties.UseRomanNumbersForPreliminaries && preliminaryPage;
			_noPageNumberOnFirstPage = props.NoPageNumberOnFirstPage;
		}

		public void SetChapterInfo(string chapterName, int chapterNum)
		{
			_chapterName = chapterName;
			_chapterNumber = chapterNum;
		}
		public void SetPageNumber(int pageNumber)
		{
			_pageNumber = pageNumber;
		}

		public void SetPageIndex(int pageIndex)
		{
			_pageIndex = pageIndex;
		}

		/// <summary>
		/// Returns null when the header is not shown. It also returns null on page index 0 when the
		/// item suppresses the first page number and the format contains a page number.
		/// </summary>
		public string GetHeader()
		{
			if (!_hasHeader)
				return null;
			if (_noPageNumberOnFirstPage && _pageIndex == 0 && ReportUtils.FormatContainsPageNumber(_header))
				return null;
			return ReportUtils.FormatBookHeaderFooter(_pageNumber, _header, _bookTitle, _chapterName, _useChapterPageNumbering, _chapterNumber, _useRomanNumbersForPreliminaries);
		}
		public string GetFooter()
		{
			if (!_hasFooter)
				return null;
			if (_noPageNumberOnFirstPage && _pageIndex == 0 && ReportUtils.FormatContainsPageNumber(_footer))
				return null;
			return ReportUtils.FormatBookHeaderFooter(_pageNumber, _footer, _bookTitle, _chapterName, _useChapterPageNumbering, _chapterNumber, _useRomanNumbersForPreliminaries);
		}
	}	
	#endregion
}
