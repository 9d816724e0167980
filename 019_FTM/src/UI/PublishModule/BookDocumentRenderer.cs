/*
 * Turns a book's ordered report items into one paged document. It does this in two stages, and the
 * first stage must run before the second. SetupDocumentParts creates a document part for each item
 * and gives it page size, margins and header/footer. RenderDocument then fills each part in turn:
 * title and text items from rich text, charts as page images, and other reports through their
 * wrappers. When the book has a person index, a first rendering pass in PersonIndex mode collects
 * every person ID through ProcessPersonIndex. The Full pass then writes the unique names built
 * from those IDs as indexed text.
 */
using System;
using static FTM.Shared.Utils;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Threading;
using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Indexers;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Reports;
using FTM.Reports.Export;
using FTM.Reports.Utils;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using FTM.Workspace.Publish.Charts;
using FTM.Workspace.Publish.Reports;
using FTM.Workspace.Publish.Reports.TOC;
using TaldaTor.Shared.Interfaces;
using Size = System.Windows.Size;
using HorizontalAlignment = FTM.BaseWPF.Reports.Document.HorizontalAlignment;

namespace FTM.UI.PublishModule
{
	#region Book Rendering
	/// <summary>
	/// Acts as the book's document renderer. It is also the render context passed to each report
	/// wrapper, so wrapper progress and person-index calls come back through this object.
	/// </summary>
	internal class BookDocumentRenderer : IDocumentRenderer, IBaseReportRenderContext, IDocumentRenderContext, IDisposable
	{
		private readonly CancellationTokenSource _cts = new CancellationTokenSource();
		private readonly BookBuilder _book;
		private readonly IBookIndexer _bookIndexer;
		private readonly HeaderFooterSetter _headerFooter;
		/// <summary>
		/// Set in the constructor when any item has table-of-contents options.
		/// </summary>
		private bool _hasTOC = false;
		/// <summary>
		/// Set in the constructor when any item has index options. This is what triggers the extra
		/// person-index pass.
		/// </summary>
		private bool _hasIndex = false;
		private PersonIndexStrings _indexStrings = null;
		/// <summary>
		/// Stays null until BuildPersonIndex runs. Until then, Full-mode ProcessPersonIndex adds no
		/// index text.
		/// </summary>
		private IReadOnlyDictionary<PersonID, string> _uniquePersonNames = null;
		private DocumentPartID _titlePartId;
		private IReadOnlyList<BookBuilder.ItemData> _reportsItems = null;
		private IDocumentRenderContext _bookRenderContext;
		private int _curReportIndex = 0;
		/// <summary>
		/// Starts as the item count and is doubled when a person-index pass runs, so progress
		/// covers both passes.
		/// </summary>
		private int _totalReportsCount = 1;
		/// <summary>
		/// Switched to PersonIndex only for the duration of BuildPersonIndex, and restored to Full
		/// afterwards.
		/// </summary>
		private ReportDocumentRenderMode _mode = ReportDocumentRenderMode.Full;
		public ReportDocumentRenderMode RenderMode => _mode;

		internal BookDocumentRenderer(BookBuilder book, IBookIndexer bookIndexer, IDocumentRenderContext renderContext)
		{
			_book = book;
			_bookIndexer = bookIndexer;
			_headerFooter = new HeaderFooterSetter(_book.Properties);
			_bookRenderContext = renderContext;
			_indexStrings = new PersonIndexStrings(_book.DataManager);
			_reportsItems = _book.GetReportItems();
			_totalReportsCount = _reportsItems.Count;
			foreach (var item in _reportsItems)
			{
				if (item.ReportOptions is TableOfContentsReportOptions)
					_hasTOC = true;
				if (item.ReportOptions is IndexReportOptions)
					_hasIndex = true;
			}
		}

		/// <summary>
		/// Cancels the shared token before disposing the items. Setting the list to null makes
		/// later setup and render calls return early.
		/// </summary>
		public void Dispose()
		{
			_cts?.Cancel();
			_cts?.Dispose();
			if (_reportsItems != null)
			{
				foreach (var item in _reportsItems)
					item.DisposeInternal();
				_reportsItems = null;
			}
		}

		#region Document setup
		/// <summary>
		/// Every item's part info is stored on the item itself, so the returned value is always
		/// null. The person index is built first, so names exist before any content is written.
		/// </summary>
		public DocumentPartsInfo SetupDocumentParts(DocumentPartsContainer container)
		{
			if (_reportsItems == null)
				return null;
			_bookRenderContext?.DocumentRenderWillStart();
			if (_hasIndex)
				BuildPersonIndex();
			foreach (var item in _reportsItems)
			{
				// The cast yields null for non-text options, and a type pattern never matches
				// null, so those items fall to the default branch.
				switch (item.ReportOptions as TextItemReportOptions)
				{
					case TextItemReportOptions textOpts:
						var part = container.CreateNewPart();
						item.PartsInfo = new DocumentPartsInfo(part.ID);
						if (textOpts is TitlePageReportOptions)
							_titlePartId = part.ID;
						// Chapter values are stored on the shared setter before the part is set
						// up, so this item's header/footer text uses them.
						_headerFooter.ChapterName = item.ChapterName;
						_headerFooter.ChapterNumber = item.ChapterNumber.ToString();
						SetupDocContainerForTextItem(textOpts, part);
						break;

					default:
						if (item.Chart != null)
						{
							var chartPart = container.CreateNewPart();
							item.PartsInfo = new DocumentPartsInfo(chartPart.ID);
							// Sizes and margins read below are in inches, taken from the chart's
							// print document.
							using var chartOptions = ChartPageGenerator.GenerateChartOptions(item.Chart, _book.DataManager);
							var printDoc = chartOptions.ChartPrintDocument;
							var pageSize = printDoc.PaperSizeInInches;
							var margins = printDoc.MarginsInInches;
							chartPart.SetPageSize(pageSize.Width, pageSize.Height);
							var chartSize = new Size(pageSize.Width - margins.Left - margins.Right, pageSize.Height); // Page height because the chart already takes the header/footer into account
							double? headerMargin = null, footerMargin = null;
							var hdr = chartPart.CreateHeader(HeaderFooterType.Primary);
							if (_headerFooter.HasHeader)
							{
								// With a header, the top margin is at least half an inch and one
								// inch is taken from the chart height. Without one, the header
								// margin is 0 and only the top margin is taken. Example: on an
								// 11-inch page with header and footer, 11 - 1 - 1 leaves a 9-inch
								// chart height.
								if (margins.Top < 0.5f)
									margins.Top = 0.5f;
								_headerFooter.HeaderPreSetup(hdr);
								chartSize.Height -= 1d;
							}
							else
							{
								headerMargin = 0d;
								chartSize.Height -= margins.Top;
							}
							var footer = chartPart.CreateFooter(HeaderFooterType.Primary);
							if (_headerFooter.HasHeader) // Seriously, DO not copy and past this code. Footer has to refer to header has, not has footer for calculating margins!!!
							{
								if (margins.Bottom < 0.5f)
									margins.Bottom = 0.5f;
								_headerFooter.FooterSetup(footer);
								chartSize.Height -= 1d;
							}
							else
							{
								footerMargin = 0d;
								chartSize.Height -= margins.Bottom;
							}
							// Stored here so RenderChart can scale each page image to this area.
							item.ChartContentSize = chartSize;
							chartPart.SetPageMargins(margins.Left, margins.Top, margins.Right, margins.Bottom);
							chartPart.SetHeaderFooterMargins(headerMargin, footerMargin);
						}
						else
						{
							var wrp = item.Wrapper;
							switch (wrp)
							{
								case TOCReportWrapper tocWrapper:
									tocWrapper.SetIndexer(_bookIndexer);
									break;
								case IndexReportWrapper indexWrapper:
									indexWrapper.SetIndexer(_bookIndexer);
									break;
							}
							// TOC and index wrappers get the book indexer before their parts are
							// set up. A null wrapper leaves the item without part info.
							item.PartsInfo = wrp?.SetupDocumentParts(container, _headerFooter);
						}
						break;
				}
			}
			return null;
		}
		/// <summary>
		/// Paper size and margins are in 1/96-inch units and are divided by 96 to get inches.
		/// Example: 816 / 96 = 8.5 inches.
		/// </summary>
		private void SetupDocContainerForTextItem(TextItemReportOptions titleOpts, IDocumentPart part)
		{
			var dpi = 96d;
			var paperSize = titleOpts.GetPaperSizeSafe();
			part.SetPageSize(paperSize.Width / dpi, paperSize.Height / dpi);
			var margins = titleOpts.Margins;
			part.SetPageMargins(margins.Left / dpi, margins.Top / dpi, margins.Right / dpi, margins.Bottom / dpi);
		}
		
		/// <summary>
		/// Supplies book-wide header and footer content and paragraph styles to each part. Chapter
		/// name and number are changed per item by the setup loop.
		/// </summary>
		private sealed class HeaderFooterSetter : IReportDocumentSetupCallbacks
		{
			private BookProperties _properties;
			internal HeaderFooterSetter(BookProperties properties)
			{
				_properties = properties;
			}
			internal string ChapterName { get; set; }
			internal string ChapterNumber { get; set; }
			internal bool HasHeader => _properties.HeaderFormat != BookHeaderFooterFormat.None;
			internal bool HasFooter => _properties.FooterFormat != BookHeaderFooterFormat.None;
			public bool OverrideFooter => true;
			protected internal const string STYLE_NAME_DEFAULT_PAR = "FTM Book Header Footer Base Style";
			protected internal const string STYLE_NAME_HEADER_PAR = "FTM Book Header Style";
			protected internal const string STYLE_NAME_FOOTER_PAR = "FTM Book Footer Style";
			protected internal static readonly ParagraphStyleID STYLE_ID_DEFAULT_PAR = new ParagraphStyleID("BaseBookHeaderFooterStyle");
			protected internal static readonly ParagraphStyleID STYLE_ID_HEADER_PAR = new ParagraphStyleID("BookHeaderStyle");
			protected internal static readonly ParagraphStyleID STYLE_ID_FOOTER_PAR = new ParagraphStyleID("BookFooterStyle");
			/// <summary>
			/// The header and footer styles inherit from the centred base style and only add the
			/// book's header or footer font.
			/// </summary>
			public void StylesPostSetup(IDocumentPart part)
			{
				var style = part.GetParagraphStyle(STYLE_ID_DEFAULT_PAR);
				style.SetName(STYLE_NAME_DEFAULT_PAR);
				var format = style.ParagraphFormat;
				format.SetTextAlignment(HorizontalAlignment.Center);
				format.SetMargins(0, 2);
				style = part.GetParagraphStyle(STYLE_ID_HEADER_PAR);
				style.SetName(STYLE_NAME_HEADER_PAR);
				style.SetBasedOn(STYLE_ID_DEFAULT_PAR);
				SetupFont(style.RunFormat, _properties.HeaderFont);
				style = part.GetParagraphStyle(STYLE_ID_FOOTER_PAR);
				style.SetName(STYLE_NAME_FOOTER_PAR);
				style.SetBasedOn(STYLE_ID_DEFAULT_PAR);
				SetupFont(style.RunFormat, _properties.FooterFont);
			}
			/// <summary>
			/// A null font leaves the run format unchanged. The size is converted from points to
			/// 1/96-inch units, for example 12 pt * 96 / 72 = 16.
			/// </summary>
			private void SetupFont(IRunFormat runFormat, Font font)
			{
				if (font == null)
					return;
				runFormat.SetFontName(font.Name);
				runFormat.SetFontSize(font.Size * 96f / 72f);
				runFormat.SetBold(font.Bold);
				runFormat.SetItalic(font.Italic);
				runFormat.SetUnderline(font.Underline);
			}			
			public void HeaderPreSetup(IHeader hdr)
			{
				var fmt = _properties.HeaderFormat;
				if (fmt == BookHeaderFooterFormat.None)
					return;
				using var par = hdr.AddParagraph(STYLE_ID_HEADER_PAR);
				SetupHeaderFooter(par, fmt);
			}
			public void FooterSetup(IFooter footer)
			{
				var fmt = _properties.FooterFormat;
				if (fmt == BookHeaderFooterFormat.None)
					return;
				using var par = footer.AddParagraph(STYLE_ID_FOOTER_PAR);
				SetupHeaderFooter(par, fmt);
			}
			/// <summary>
			/// The page-number formats end with a live page-number field. With chapter numbering
			/// on, "Family History: 2 - " comes before the field; with it off, the chapter number
			/// is left out.
			/// </summary>
			private void SetupHeaderFooter(IParagraph par, BookHeaderFooterFormat fmt)
			{
				switch (fmt)
				{
					case BookHeaderFooterFormat.BookTitle:
						par.AddText(_properties.BookTitle);
						break;
					case BookHeaderFooterFormat.BookTitleChapterName:
						par.AddText($"{_properties.BookTitle}: {ChapterName}");
						break;
					case BookHeaderFooterFormat.BookTitlePageNumber:
						if (_properties.UseChapterPageNumbering)
							par.AddText($"{_properties.BookTitle}: {ChapterNumber} - ");
						else
							par.AddText($"{_properties.BookTitle}: ");
						par.AddField(FieldType.PageNumber);
						break;
					case BookHeaderFooterFormat.ChapterName:
						par.AddText(ChapterName);
						break;
					case BookHeaderFooterFormat.ChapterNamePageNumber:
						if (_properties.UseChapterPageNumbering)
							par.AddText($"{ChapterName}: {ChapterNumber} - ");
						else
							par.AddText($"{ChapterName}: ");
						par.AddField(FieldType.PageNumber);
						break;
					case BookHeaderFooterFormat.PageNumber:
						if (_properties.UseChapterPageNumbering)
							par.AddText($"{ChapterNumber} - ");
						par.AddField(FieldType.PageNumber);
						break;
				}
			}
		}
		#endregion

		#region Book rendering
		/// <summary>
		/// In Full mode every item is written into the part made for it during setup. In
		/// PersonIndex mode only wrapper reports other than TOC and index are run, and only so
		/// their person IDs can be collected.
		/// </summary>
		public void RenderDocument(IContentRendererProvider provider, DocumentPartsInfo partsInfo, IDocumentRenderContext renderContext)
		{
			if (_reportsItems == null)
				return;
			var succeeded = true;
			try
			{
				foreach (var item in _reportsItems)
				{
					var options = item.ReportOptions;
					switch (options as TitlePageReportOptions)
					{
						case TitlePageReportOptions titleReports:
							if (_mode == ReportDocumentRenderMode.Full)
							{
								// The title page uses the part ID saved during setup, not the
								// item's part info.
								using (var renderer = provider.DetachContentRenderer(_titlePartId, renderContext))
								{
									RenderTextItem(titleReports, renderer, renderContext);
								}
							}
							break;

						default:
							switch (options as TextItemReportOptions)
							{
								case TextItemReportOptions textOptions:
									if (_mode == ReportDocumentRenderMode.Full)
									{
										using (var renderer = provider.DetachContentRenderer(item.PartsInfo.SinglePartID, renderContext))
										{
											RenderTextItem(textOptions, renderer, renderContext);
										}
									}
									break;

								default:
									if (item.Chart != null)
									{
										if (_mode == ReportDocumentRenderMode.Full)
										{
											using (var renderer = provider.DetachContentRenderer(item.PartsInfo.SinglePartID, renderContext))
											{
												RenderChart(item, renderer, renderContext);
											}
										}
									}
									else if (_mode == ReportDocumentRenderMode.Full || _mode == ReportDocumentRenderMode.PersonIndex && !(options is TableOfContentsReportOptions || options is IndexReportOptions))
									{
										item.Wrapper?.RenderDocument(provider, item.PartsInfo, this);
									}
									break;
							}
							break;
					}
					// After each item, progress reports it as complete and then moves to the next
					// index.
					DocumentRenderProgressUpdated(1d);
					++_curReportIndex;
				}
			}
			catch (Exception)
			{
				succeeded = false;
			}
			// Only the Full pass signals completion, so the nested person-index pass does not end
			// the outer render early.
			if (_mode == ReportDocumentRenderMode.Full)
				_bookRenderContext?.DocumentRenderDidFinish(succeeded);
		}
		private void BuildPersonIndex()
		{
			// Doubling the total makes the index pass cover the first half of progress and the
			// full pass the second half. Example: with 3 items the total is 6; the index pass
			// leaves the index at 3, so the full pass moves from 3/6 to 6/6.
			_totalReportsCount += _totalReportsCount;
			_mode = ReportDocumentRenderMode.PersonIndex;
			// An empty renderer lets the wrappers run without producing output, and
			// ProcessPersonIndex records each person ID it is given.
			DocumentEmptyRenderer renderer = new DocumentEmptyRenderer();
			RenderDocument(renderer, null, null);
			_mode = ReportDocumentRenderMode.Full;
			// Unique names are built from the collected IDs, using the "LFM" argument as given.
			_uniquePersonNames = _indexStrings.BuildUniqueNames("LFM");
		}
		private void RenderTextItem(TextItemReportOptions options, IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
		{
			var rtfText = options?.RichText;
			if (rtfText == null)
				return;
			FormatUtils.RenderRTF(rtfText, renderer);
		}

		/// <summary>
		/// The chart content size is in inches and is scaled by 96. Every exported page image is
		/// placed, centred in its own paragraph, at that size.
		/// </summary>
		private void RenderChart(BookBuilder.ItemData item, IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
		{
			var exporter = new ChartExporterImg(item.Chart, _book.DataManager);
			var size = item.ChartContentSize;
			size.Width *= 96d;
			size.Height *= 96d;
			foreach (var imgInfo in exporter.GetPagesAsImages())
			{
				using var par = renderer.AddParagraph();
				par.Format?.SetTextAlignment(HorizontalAlignment.Center);
				par.AddImage(imgInfo, size.Width, size.Height);
			}
		}
		#endregion

		#region IDocumentRenderContext
		/// <summary>
		/// Once disposal has cancelled the source, wrappers see a cancelled token.
		/// </summary>
		public CancellationToken Token => _cts?.Token ?? CancellationToken.None;
		public void DocumentRenderWillStart()
		{
		}

		public void DocumentRenderDidFinish(bool succeeded)
		{
		}

		/// <summary>
		/// Example: with 4 items and no index, 0.5 progress on item 2 gives (2 + 0.5) / 4 = 0.625.
		/// </summary>
		public void DocumentRenderProgressUpdated(double progress)
		{
			double total = (_curReportIndex + progress) / _totalReportsCount;
			_bookRenderContext?.DocumentRenderProgressUpdated(total);
		}
		/// <summary>
		/// None IDs are ignored. In Full mode, an ID with no unique name adds no text.
		/// </summary>
		public void ProcessPersonIndex(IParagraph par, PersonID personId)
		{
			if (personId == PersonID.None)
				return;
			switch (_mode)
			{
				case ReportDocumentRenderMode.Full:
					string personName = null;
					if (_uniquePersonNames?.TryGetValue(personId, out personName) ?? false)
						par.AddIndexedText(personName);
					break;
				case ReportDocumentRenderMode.PersonIndex:
					_indexStrings.AddPersonWithId(personId);
					break;
			}
		}

		#endregion
	}
	#endregion
}
