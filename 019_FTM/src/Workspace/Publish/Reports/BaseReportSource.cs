/*
 * Builds report documents from a typed report context and is the base class for concrete reports.
 * SetupDocumentPart creates one document part and sets its page geometry, paragraph and run
 * styles, title header and footer. RenderDocument then lays items out in one of two ways. If
 * GetDocumentColumns returns columns, items go into a table. If it returns none, items flow freely
 * with a header each time the table id changes. Either way, a tail follows with the collected
 * citations and the preparer details. For the table layout, six background tasks build items
 * inside a sliding window while the calling thread renders them in index order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

using FTM.Reports;
using FTM.UI.PublishModule.Models;
using Document = FTM.BaseWPF.Reports.Document;
using FTM.BaseWPF.Reports.Document;
using Utilities = FTM.Charting.Shared.Utilities;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports
{
	public abstract class BaseReportSource<ContextT>
	    : ReportDataSourceGeneric<ContextT>
		, IBaseReportSource
		, IChunkStyleProvider
		where ContextT : BaseReportContext
	{
		/// <summary>
		/// Full border width for the title and header borders. Separators and the header's lower
		/// rule use half of it.
		/// </summary>
		protected const double kBorderThicknessDefault = 1.0;
		/// <summary>
		/// Colours are six hex digits in RRGGBB form with no prefix, the same form SetupRunFormat
		/// produces from brushes.
		/// </summary>
		protected const string kHeaderBorderColor = "000000";
		protected const string kSeparatorColor = "778899";
		
		/// <summary>
		/// The page index is ignored, so every page uses one template.
		/// </summary>
		public override string GetPageTemplateKey(int pageIdx)
		{
			return "GenericReportPage";
		}
		public override string ItemSeparatorTemplateKey
		{
			get => "ReportItemSeparator";
		}
		
		// Citations
		public Utilities.CitationStringGenerator Citations { get; private set; }
		/// <summary>
		/// Returns the live dictionary rather than a copy, so headers added later through
		/// AddTableHeader show up here too.
		/// </summary>
		public override Dictionary<string, string> TableHeaderKeys
		{
			get { return _tableHeaders; }
		}
		
		/// <summary>
		/// Maps a header id to a template key. AddTableHeader creates it when first needed, and the
		/// constructor makes sure it exists.
		/// </summary>
		Dictionary<string, string> _tableHeaders;
		
		/// <summary>
		/// Display names given to the styles through SetName. STYLE_NAME_SOURCES is also the
		/// localization key for the heading of the citations section.
		/// </summary>
		protected internal const String STYLE_NAME_DEFAULT_PAR		= "FTM Default Paragraph Style";
		protected internal const String STYLE_NAME_PAGE_TITLE		= "FTM Page Title";
		protected internal const String STYLE_NAME_PAGE_FOOTER		= "FTM Page Footer";
		protected internal const String STYLE_NAME_DEFAULT_HEADER	= "FTM Default Header";
		protected internal const String STYLE_NAME_CONTENTS_HEADER	= "FTM Contents Header";
		protected internal const String STYLE_NAME_DEFAULT_LABEL	= "FTM Default Label";
		protected internal const String STYLE_NAME_SOURCES			= "Sources";
		protected internal const String STYLE_NAME_PREPARER			= "Preparer Info";
		
		protected internal const String STYLE_NAME_DEFAULT_RUN		= "FTM Default Characters Style";
		protected internal const String STYLE_NAME_PERSON_NAME_BASE	= "FTM Person Name Base";
		protected internal const String STYLE_NAME_PLACE			= "FTM Place";
		protected internal const String STYLE_NAME_DATE				= "FTM Date";
		protected internal const String STYLE_NAME_REF				= "FTM Reference Index";
		protected internal const String STYLE_NAME_SYMBOLS			= "FTM Symbols";
		
		/// <summary>
		/// Keys used to fetch or create styles in the document part. Paragraphs refer to their
		/// style by these ids.
		/// </summary>
		protected internal static readonly Document.ParagraphStyleID STYLE_ID_DEFAULT_PAR		= new Document.ParagraphStyleID("DefaultParagraphStyle");
		protected internal static readonly Document.ParagraphStyleID STYLE_ID_PAGE_TITLE		= new Document.ParagraphStyleID("PageTitle");
		protected internal static readonly Document.ParagraphStyleID STYLE_ID_PAGE_FOOTER		= new Document.ParagraphStyleID("PageFooter");
		protected internal static readonly Document.ParagraphStyleID STYLE_ID_DEFAULT_HEADER	= new Document.ParagraphStyleID("DefaultHeader");
		protected internal static readonly Document.ParagraphStyleID STYLE_ID_CONTENTS_HEADER	= new Document.ParagraphStyleID("ContentsHeader");
		protected internal static readonly Document.ParagraphStyleID STYLE_ID_DEFAULT_LABEL	= new Document.ParagraphStyleID("DefaultLabel");
		protected internal static readonly Document.ParagraphStyleID STYLE_ID_SOURCES			= new Document.ParagraphStyleID("SourcesInfo");
		protected internal static readonly Document.ParagraphStyleID STYLE_ID_PREPARER			= new Document.ParagraphStyleID("PreparerInfo");
		
		/// <summary>
		/// Run (character) style ids. StyleIDForChunkType picks among these for formatted person
		/// text.
		/// </summary>
		protected internal static readonly Document.RunStyleID STYLE_ID_DEFAULT_RUN			= new Document.RunStyleID("DefaultCharactersStyle");
		
		protected internal static readonly Document.RunStyleID STYLE_ID_PERSON_NAME_BASE = new Document.RunStyleID("PersonNameBase");
		protected internal static readonly Document.RunStyleID STYLE_ID_PLACE			 = new Document.RunStyleID("Place");
		protected internal static readonly Document.RunStyleID STYLE_ID_DATE			 = new Document.RunStyleID("Date");
		protected internal static readonly Document.RunStyleID STYLE_ID_REF				 = new Document.RunStyleID("ReferenceIndex");
		protected internal static readonly Document.RunStyleID STYLE_ID_SYMBOLS			 = new Document.RunStyleID("Symbols");
		
		/// <summary>
		/// At this point _tableHeaders is still null, so ClearTableHeaders skips the Clear. Its
		/// AddTableHeader call then creates the dictionary and registers the summary header.
		/// </summary>
		protected BaseReportSource(ContextT ctx) : base(ctx)
		{
			Citations = new Utilities.CitationStringGenerator();
			ClearTableHeaders();
		}
		
		/// <summary>
		/// Cached once per generation run and null when preparer info is excluded. It decides
		/// whether one extra post-generated item exists.
		/// </summary>
		FTM.UI.PublishModule.Models.PreparerInfo _preparerInfo;
		protected override void ReportGenerationWillStart()
		{
			base.ReportGenerationWillStart();
			
			Context?.ReportGenerationWillStart();
			
			// This runs after the base and the context have been told generation is starting.
			// PostgeneratedItemsCount and GetPostgeneratedItems read this cached value afterwards.
			_preparerInfo = Context.IncludePreparerInfo ? Context.GetPreparerInfo() : null;
		}
		
		protected override void LoadItemsSource(object src, CancellationToken token)
		{
			base.LoadItemsSource(src, token);
			// Citations are reset on every load so that numbering for the new data starts again at
			// 1.
			Citations?.ClearCitations();
		}
		
		protected override PageDataContext CreatePageContext(int pageIndex, int numOffset)
		{
			// Page numbers are 1-based and shifted by numOffset. For example, pageIndex 0 with
			// numOffset 2 gives the displayed number 3.
			return new BasePageDataContext(pageIndex+numOffset+1, pageIndex, Context);
		}
		
		#region Post generated items
		
		public override int PostgeneratedItemsCount
		{
			// Must match exactly what GetPostgeneratedItems yields. For example, 5 citations plus
			// preparer info gives 6. With citations excluded it counts only the preparer item.
			get { return ( ( Context.ItemsOptions?.CitationsInclude ?? false ) ? Citations.Citations.Count : 0 ) + ( _preparerInfo != null ? 1 : 0 ); }
		}
		
		public override IEnumerable<ReportDataItem> GetPostgeneratedItems(int startIdx)
		{
			// idx counts the items yielded so far. It gives both the 1-based citation label and
			// the offset from startIdx.
			int idx = 0;
			
			// Citations come first, labelled "1", "2" and so on, and the preparer item comes last.
			// For example, with startIdx 40 and three citations, they take indices 40 to 42 and
			// the preparer takes 43.
			if ( Context.ItemsOptions?.CitationsInclude ?? false )
			{
				foreach ( var cit in Citations.Citations )
				{
					string commentText;
					
					// If turning the RTF into text throws, the raw formatted string is used
					// instead, so one bad citation does not stop the listing.
					try {
						commentText = FTM.Shared.Utils.FastRtfToText(cit.ToString("FRN"));
					}
					catch {
						commentText = cit.ToString("FRN");
					}
					yield return new CitationSourceItem(( idx + 1 ).ToString(), commentText, startIdx + idx, Context);
					idx++;
				}
			}
			
			if ( _preparerInfo != null )
			{
				yield return new PreparerSourceItem(_preparerInfo, startIdx + idx, Context);
				idx++;
			}
		}
		
		#endregion
		
		#region Table headers
		
		protected void ClearTableHeaders()
		{
			// Locking on this serializes the method with AddTableHeader. Monitor locks are
			// re-entrant, so the nested AddTableHeader call does not deadlock.
			lock (this)
			{
				_tableHeaders?.Clear();
				// The summary header is registered again after every clear, so it is always
				// present.
				AddTableHeader(SUMMARY_TABLE_ID, "ReportHeaderItem");
			}
		}
		protected void AddTableHeader(string headerId, string tplKey)
		{
			lock (this)
			{
				if ( _tableHeaders == null )
				{
					_tableHeaders = new Dictionary<string, string>();
				}
				// The indexer replaces the template key of a header id that already exists instead
				// of throwing.
				_tableHeaders[headerId] = tplKey;
			}
		}
		
		public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage)
		{
			// Only the summary table header carries a title, the localized "Sources" text. All
			// other headers get the untitled constructor.
			return headerId == SUMMARY_TABLE_ID
				? new ReportTableHeader(Themes.Localized.Get(STYLE_NAME_SOURCES), firstTime, firstOnPage, Context)
				: new ReportTableHeader(firstTime, firstOnPage, Context);
		}
		
		#endregion
		
		#region Render
		
		public sealed override Document.DocumentPartsInfo SetupDocumentParts(Document.DocumentPartsContainer container)
		{
			// Both overloads create exactly one part. RenderDocument later reads it back as
			// SinglePartID. This overload passes no callbacks.
			Document.IDocumentPart part = container.CreateNewPart();
			SetupDocumentPart(part, null);
			return new Document.DocumentPartsInfo(part.ID);
		}
		
		public Document.DocumentPartsInfo SetupDocumentParts(Document.DocumentPartsContainer container, IReportDocumentSetupCallbacks callbacks)
		{
			Document.IDocumentPart part = container.CreateNewPart();
			SetupDocumentPart(part, callbacks);
			return new Document.DocumentPartsInfo(part.ID);
		}
		
		/// <summary>
		/// Callbacks are optional. Each use is null-conditional, except FooterSetup, which runs
		/// only after OverrideFooter has returned true.
		/// </summary>
		internal virtual void SetupDocumentPart(Document.IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
		{
			// Context sizes and margins are divided by 100 before they reach the part. For
			// example, a page width of 850 becomes 8.5.
			double docUnit = 100.0;
			Size pageSize = Context.PageSize;
			part.SetPageSize(pageSize.Width / docUnit, pageSize.Height / docUnit);
			Thickness margins = Context.PageMargins;
			part.SetPageMargins(margins.Left / docUnit, margins.Top / docUnit, margins.Right / docUnit, margins.Bottom / docUnit);
			
			// The default paragraph style has to be defined first, because every other paragraph
			// style sets it as the base. Its margins are zeroed after the font setup.
			Document.IParagraphStyle parStyle_Default = part.GetParagraphStyle(STYLE_ID_DEFAULT_PAR);
			parStyle_Default.SetDefault();
			parStyle_Default.SetName(STYLE_NAME_DEFAULT_PAR);
			SetupParagraphStyle(parStyle_Default, Context.BodyInfo);
			parStyle_Default.ParagraphFormat.SetMargins(0, 0);
			
			Document.IParagraphStyle parStyle_PageTitle = part.GetParagraphStyle(STYLE_ID_PAGE_TITLE);
			parStyle_PageTitle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
			parStyle_PageTitle.SetName(STYLE_NAME_PAGE_TITLE);
			SetupParagraphStyle(parStyle_PageTitle, Context.TitleInfo);
			
			Document.IParagraphStyle parStyle_PageFooter = part.GetParagraphStyle(STYLE_ID_PAGE_FOOTER);
			parStyle_PageFooter.SetBasedOn(STYLE_ID_DEFAULT_PAR);
			parStyle_PageFooter.SetName(STYLE_NAME_PAGE_FOOTER);
			SetupParagraphStyle(parStyle_PageFooter, Context.FooterInfo);
			
			Document.IParagraphStyle parStyle_DefaultHeader = part.GetParagraphStyle(STYLE_ID_DEFAULT_HEADER);
			parStyle_DefaultHeader.SetBasedOn(STYLE_ID_DEFAULT_PAR);
			parStyle_DefaultHeader.SetName(STYLE_NAME_DEFAULT_HEADER);
			SetupParagraphStyle(parStyle_DefaultHeader, Context.HeaderInfo);
			
			// This style is based on the default header rather than the default paragraph, so it
			// inherits the header font. It also adds a level-1 contents entry and borders and
			// margins of its own.
			Document.IParagraphStyle parStyle_ContentsHeader = part.GetParagraphStyle(STYLE_ID_CONTENTS_HEADER);
			parStyle_ContentsHeader.SetBasedOn(STYLE_ID_DEFAULT_HEADER);
			parStyle_ContentsHeader.SetName(STYLE_NAME_CONTENTS_HEADER);
			parStyle_ContentsHeader.ParagraphFormat.SetContentsLevel(Document.ContentsLevel.Level1);
			parStyle_ContentsHeader.ParagraphFormat.SetBorders(null, 2, null, kBorderThicknessDefault);
			parStyle_ContentsHeader.ParagraphFormat.SetMargins(2, 2);
			
			Document.IParagraphStyle parStyle_DefaultLabel = part.GetParagraphStyle(STYLE_ID_DEFAULT_LABEL);
			parStyle_DefaultLabel.SetBasedOn(STYLE_ID_DEFAULT_PAR);
			parStyle_DefaultLabel.SetName(STYLE_NAME_DEFAULT_LABEL);
			SetupParagraphStyle(parStyle_DefaultLabel, Context.BodyLabelsInfo);
			
			Document.IParagraphStyle parStyle_Preparer = part.GetParagraphStyle(STYLE_ID_PREPARER);
			parStyle_Preparer.SetBasedOn(STYLE_ID_DEFAULT_PAR);
			parStyle_Preparer.SetName(STYLE_NAME_PREPARER);
			SetupParagraphStyle(parStyle_Preparer, Context.PreparerInfo);
			
			Document.IParagraphStyle parStyle_Sources = part.GetParagraphStyle(STYLE_ID_SOURCES);
			parStyle_Sources.SetBasedOn(STYLE_ID_DEFAULT_PAR);
			parStyle_Sources.SetName(STYLE_NAME_SOURCES);
			SetupParagraphStyle(parStyle_Sources, Context.SourcesInfo);
			// Sets only the second margin value, passing null for the first.
			parStyle_Sources.ParagraphFormat.SetMargins(null, 4.0);
						
			// The default run style uses the same BodyInfo font as the default paragraph style.
			// This keeps unstyled runs and paragraphs matching.
			Document.IRunStyle charStyle_Default = part.GetRunStyle(STYLE_ID_DEFAULT_RUN);
			charStyle_Default.SetDefault();
			charStyle_Default.SetName(STYLE_NAME_DEFAULT_RUN);
			SetupRunFormat(charStyle_Default.RunFormat, Context.BodyInfo);
			
			// The date, place and person-name styles change only the colour relative to the
			// default run, using fixed RRGGBB values.
			Document.IRunStyle charStyle_Date = part.GetRunStyle(STYLE_ID_DATE);
			charStyle_Date.SetName(STYLE_NAME_DATE);
			charStyle_Date.SetBasedOn(STYLE_ID_DEFAULT_RUN);
			charStyle_Date.RunFormat.SetFontColor("112266");
			
			Document.IRunStyle charStyle_Place = part.GetRunStyle(STYLE_ID_PLACE);
			charStyle_Place.SetName(STYLE_NAME_PLACE);
			charStyle_Place.SetBasedOn(STYLE_ID_DEFAULT_RUN);
			charStyle_Place.RunFormat.SetFontColor("776655");
						
			Document.IRunStyle charStyle_PersonNameBase = part.GetRunStyle(STYLE_ID_PERSON_NAME_BASE);
			charStyle_PersonNameBase.SetName(STYLE_NAME_PERSON_NAME_BASE);
			charStyle_PersonNameBase.SetBasedOn(STYLE_ID_DEFAULT_RUN);
			charStyle_PersonNameBase.RunFormat.SetFontColor("225511");
						
			Document.IRunStyle charStyle_Ref = part.GetRunStyle(STYLE_ID_REF);
			charStyle_Ref.SetName(STYLE_NAME_REF);
			charStyle_Ref.SetBasedOn(STYLE_ID_DEFAULT_RUN);
			// Reference indexes keep the body font but are raised to superscript.
			charStyle_Ref.RunFormat.SetFontPosition(Document.FontPosition.Superscript);
			
			Document.IRunStyle charStyle_Symbols = part.GetRunStyle(STYLE_ID_SYMBOLS);
			charStyle_Symbols.SetName(STYLE_NAME_SYMBOLS);
			charStyle_Symbols.SetBasedOn(STYLE_ID_DEFAULT_RUN);
			Document.IRunFormat format_Symbols = charStyle_Symbols.RunFormat;
			// The full body format is applied first. The font name is then replaced with an icon
			// font, and the size is replaced with BodyInfo.Size plus one, overriding what
			// SetupRunFormat just set.
			SetupRunFormat(format_Symbols, Context.BodyInfo);
			format_Symbols.SetFontName("Segoe MDL2 Assets");
			format_Symbols.SetFontSize(Context.BodyInfo.Size+1.0);
			
			// Callbacks can change styles here. All built-in styles exist by now, and no header or
			// footer has been created yet.
			callbacks?.StylesPostSetup(part);
			
			// When the title should not repeat, an Even header is created with no title, which
			// only callbacks can fill. The titled header below then uses the First type. Otherwise
			// the titled header itself is the Even header.
			if ( Context.TitleOnEveryPage == false )
			{
				Document.IHeader defaultHeader = part.CreateHeader(Document.HeaderFooterType.Even);
				callbacks?.HeaderPreSetup(defaultHeader);
			}
			
			Document.IHeader header = part.CreateHeader(Context.TitleOnEveryPage == false ? Document.HeaderFooterType.First : Document.HeaderFooterType.Even);
			callbacks?.HeaderPreSetup(header);
			
			using ( var headerPara = header?.AddParagraph(STYLE_ID_PAGE_TITLE) )
			{
				headerPara.AddText(Context.Title);
			}
			
			// When callbacks override the footer, they build it entirely and the page-number
			// settings are ignored.
			if ( ( callbacks?.OverrideFooter ?? false ) == true )
			{
				Document.IFooter footer = part.CreateFooter(Document.HeaderFooterType.Even);
				callbacks.FooterSetup(footer);
			}
			else
			{
				bool includePageNum = Context.FooterIncludePageNumber;
				bool includeDate = Context.FooterIncludePrintDate;
				bool includeTime = Context.FooterIncludePrintTime;
				
				// A footer is created only when page numbers are wanted.
				if ( includePageNum )
				{
					// Produces "Page N of M". Both numbers are fields that the document fills in,
					// not values computed here.
					using ( var footerPara = part.CreateFooter(Document.HeaderFooterType.Even)?.AddParagraph() )
					{
						footerPara.SetStyleId(STYLE_ID_PAGE_FOOTER);
						
						footerPara.AddText("Page ");
						footerPara.AddField(Document.FieldType.PageNumber);
						footerPara.AddText(" of ");
						footerPara.AddField(Document.FieldType.TotalPageCount);
					}
				}
			}
			
		}
		
		public override void RenderDocument(Document.IContentRendererProvider provider, Document.DocumentPartsInfo partsInfo, Document.IDocumentRenderContext renderContext)
		{
			// In person-index mode a subclass can build the index instead of the normal content.
			// TryIndexPersons returns false by default, so the base class falls through to normal
			// rendering.
			if ( renderContext is IBaseReportRenderContext brc && brc.RenderMode == ReportDocumentRenderMode.PersonIndex && TryIndexPersons(brc) )
            {
                // Index was created...
                return;
            }
			
			var partId = partsInfo?.SinglePartID;
			
			var columns = GetDocumentColumns(provider);
			// Having no columns selects the free-flow layout. The base GetDocumentColumns returns
			// null, so that is the default.
			int colCount = columns?.Length ?? 0;
            if ( colCount == 0 )
			{
				using ( Document.IDocumentContentRenderer renderer = provider.DetachContentRenderer(partId, renderContext) )
				{
                    RenderDocumentNoTable(renderer, renderContext);
					RenderDocumentTail(renderer, renderContext);
				}
				return;
			}
			
			using ( Document.IDocumentContentRenderer renderer = provider.DetachContentRenderer(partId, renderContext) )
			{
				int idx;
				
				using ( Document.ITable tbl = renderer.AddTable(colCount) )
				{
					tbl.SetWidth(100.0, Document.SizeUnit.Percent);
					tbl.SetCellsPadding(1, 1, 1, 2);
					
					idx = 0;
					// Every HeaderInfo entry contributes one width, including entries hidden under
					// a span. The width array therefore has colCount elements.
					Document.TableColumnWidth[] colWidths = new Document.TableColumnWidth[columns.Length];
					foreach ( var col in columns )
					{
						colWidths[idx++] = col.Width;
					}
					tbl.SetColumnWidths(colWidths);
					
					// Header
					using ( Document.ITableRow row = tbl.AppendTableHeader() )
					{
						idx = 0;
						// A spanning column skips the entries it covers. For example, with columns
						// A (span 2), B and C: cell 0 spans two columns, idx jumps to 1, and the
						// loop increment takes it to 2. C's text lands in cell 2, and B's text is
						// never used.
						for ( ; idx < columns.Length ; idx++ )
						{
							Document.ITableCell cell = row.CellAtIndex(idx);
							cell.SetPadding(null, 3, null, 3);
							cell.SetBorder(Document.RectSide.Top, 1.0);
							cell.SetBorder(Document.RectSide.Bottom, 0.5);
							string text = columns[idx].Text;
							int colSpan = columns[idx].ColSpan;
							if ( colSpan > 1 )
							{
								cell.SetSpans(columns[idx].ColSpan, 1);
								idx += colSpan-1;
							}
							using ( Document.IParagraph para = cell.AddParagraph(STYLE_ID_DEFAULT_HEADER) )
							{
								para.AddText(text);
							}
						}
					}
					
                    // The callback runs on this thread in index order. Each item gets a fresh
                    // TableRowProvider, so RenderItem can append any number of rows through
                    // GetNewRow.
                    CreateAndRenderItems((ReportDataItem item, int itemIdx) => {
                        EvalRenderProgress(itemIdx, false, renderContext);
                        using ( TableRowProvider rp = new TableRowProvider(tbl) )
                        {
                            RenderItem(item, rp, renderContext);
                            if ( Context.DisplaySeparators )
                            {
                                // Add separator
                                var row = rp.LastRow;
                                if ( row != null )
                                {
                                    for ( int colIdx = 0 ; colIdx < tbl.ColumnsCount ; colIdx++ )
                                    {
                                        row.CellAtIndex(colIdx).SetBorder(Document.RectSide.Bottom, kBorderThicknessDefault / 2.0, kSeparatorColor);
                                    }
                                }
                            }
                        }
                    });
					
					// Called while the table is still open, so subclasses can append closing rows.
					RenderItemsDidEnd(tbl);
				}
				
				// The tail is added after the items table has been disposed, so citations and
				// preparer info appear below it, not inside it.
				RenderDocumentTail(renderer, renderContext);
			}
		}
		
		/// <summary>
		/// A hook for subclasses. Returning true means the index was produced and RenderDocument
		/// renders nothing else.
		/// </summary>
		internal virtual bool TryIndexPersons(IBaseReportRenderContext brrc)
        {
            return false;
        }
		
		/// <summary>
		/// Items are created one at a time on this thread. A header is rendered whenever the
		/// TableId changes to a non-null value. For example, the ids A, A, B give headers before
		/// items 0 and 2. The ids A, null, A render header A twice.
		/// </summary>
		protected virtual void RenderDocumentNoTable(Document.IDocumentContentRenderer renderer, Document.IDocumentRenderContext renderContext)
		{
			string currTableId = null;
			for ( int idx = 0 ; idx < ItemsCount ; idx++ )
			{
				var item = CreateItemAtIndex(idx);
				if ( currTableId == null || ! currTableId.Equals(item.TableId) )
				{
					currTableId = item.TableId;
					if ( currTableId != null )
					{
						RenderHeaderWithId(currTableId, renderer, renderContext);
					}
				}
				RenderItem(item, renderer, renderContext);
			}
			RenderItemsDidEnd(renderer, renderContext);
		}
		
		/// <summary>
		/// Empty by default. A subclass overrides it to emit the header for a group of free-flow
		/// items.
		/// </summary>
		protected virtual void RenderHeaderWithId(string headerId, Document.IContentRenderer renderer, Document.IDocumentRenderContext renderContext)
		{
			
		}
		
		protected virtual void RenderItem(ReportDataItem item, Document.IContentRenderer renderer, Document.IDocumentRenderContext renderContext)
		{
		}
		
		protected virtual void RenderItemsDidEnd(Document.IDocumentContentRenderer renderer, Document.IDocumentRenderContext renderContext)
		{
		}
		
		/// <summary>
		/// Returning null or an empty array selects the free-flow layout in RenderDocument.
		/// </summary>
		protected virtual HeaderInfo[] GetDocumentColumns(Document.IContentRendererProvider provider)
		{
			return null;
		}
		
		protected virtual void RenderItem(ReportDataItem item, TableRowProvider rowProvider, Document.IDocumentRenderContext renderContext)
		{
		}
		
		protected virtual void RenderItemsDidEnd(Document.ITable tbl)
		{
		}
		
        /// <summary>
        /// A window [rangeStart, rangeStart+rangeLength) of at most 100 indices bounds how far item
        /// creation can run ahead of rendering. createdItems is both the lock and the shared state.
        /// A missing key means unclaimed, null means claimed but still being built, and any other
        /// value is a finished item.
        /// </summary>
        protected void CreateAndRenderItems(Action<ReportDataItem, int> renderCB)
        {
			int maxIdx = ItemsCount;
			int rangeStart = 0;
			int rangeLength = Math.Min(100, maxIdx);
			
			// Container for results of tasks (the data items)
			Dictionary<int, ReportDataItem> createdItems = new Dictionary<int, ReportDataItem>();
			// First exception thrown while building an item; it is rethrown after the workers end.
			Exception workerError = null;
			
			
			// Worker task code
			Action workerTask = () => {
				// Each worker claims the first unclaimed index in the window and builds it outside
				// the lock. If every index is claimed, it sleeps 10 ms and tries again.
				int myIndex;
				while ( true )
				{
					myIndex = -1;
					// Search for a slot that hasn't been setted by other thread yet...
					lock ( createdItems )
					{
						// rangeLength reaches 0 at normal completion and is forced to 0 on
						// failure. Either way, every worker leaves its loop here.
						if ( rangeLength <= 0 )
						{
							// No more tasks...
							break;
						}
						// Find an unhandled item
						for ( int i = rangeStart ; i < rangeStart + rangeLength ; i++ )
						{
							if ( createdItems.ContainsKey(i) == false )
							{
								// We'll handle this index
								myIndex = i;
								// Mark this slot handled...
								createdItems[i] = null;
								break;
							}
						}
					}
					if ( myIndex >= 0 )
					{
						// Set the results
						ReportDataItem result;
						try {
							result = ItemAtIndex(myIndex);
						}
						catch ( Exception ex ) {
							lock ( createdItems )
							{
								if ( workerError == null ) workerError = ex;
								rangeLength = 0;
							}
							break;
						}
						lock ( createdItems )
						{
							createdItems[myIndex] = result;
						}
					}
					else
					{
						System.Threading.Thread.Sleep(10);
					}
				}
			};
			
            // Six workers build items concurrently. ItemAtIndex is therefore called from several
            // threads at once.
            Task[] tasks = {
            	Task.Run(workerTask),
            	Task.Run(workerTask),
            	Task.Run(workerTask),
            	Task.Run(workerTask),
            	Task.Run(workerTask),
            	Task.Run(workerTask)
            };
            
			
			// Wait and render
			while ( true )
			{
				// Rendering happens inside the lock, so workers can claim or store items only
				// between renders.
				lock ( createdItems )
				{
					ReportDataItem item;
					if ( createdItems.TryGetValue(rangeStart, out item) && item != null )
					{
						try {
							renderCB(item, rangeStart);
						}
						catch {
							// If rendering fails, rangeLength is set to 0 so the workers exit. The
							// exception then propagates at once, without waiting for the tasks.
							rangeLength = 0;
							throw;
						}
						createdItems.Remove(rangeStart);
						// The window slides by one and shrinks near the end. For example, with 250
						// items, rendering item 249 moves rangeStart to 250 and sets rangeLength
						// to min(1, 0) = 0. With no items, rangeLength starts at 0 and the loop
						// ends on its first pass.
						if ( rangeStart < maxIdx )
						{
							rangeStart++;
						}
						rangeLength = Math.Min(rangeLength, maxIdx-rangeStart);
					}
					else
					{
						// Wait a little and retry
						Thread.Sleep(1);
					}
					if ( rangeLength <= 0 )
					{
						// All done
						break;
					}
				}
			}
			
			// Waits for every worker to exit. A stored worker error is then rethrown with its
			// original stack trace preserved.
			Task.WaitAll(tasks);
			if ( workerError != null )
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(workerError).Throw();
			}
        }
        
		protected virtual void RenderDocumentTail(Document.IDocumentContentRenderer renderer, Document.IDocumentRenderContext renderContext)
		{
			// Citations
			if ( Context.ItemsOptions?.CitationsInclude ?? false )
			{
				// These citations have been collected by the time the tail runs, so the numbering
				// here matches the labels in GetPostgeneratedItems.
				var citations = Citations.Citations;
				if ( citations.Count > 0 )
				{
					using ( var para = renderer.AddParagraph(STYLE_ID_DEFAULT_HEADER) )
					{
						para.Format?.SetMargins(20);
						para.Format?.SetBorders(null, null, null, kBorderThicknessDefault);
						para.AddText(Themes.Localized.Get(STYLE_NAME_SOURCES));
					}
					
					using ( var tbl = renderer.AddTable(2) )
					{
						tbl.SetWidth(100, Document.SizeUnit.Percent);
						// The first column is a fixed 50-point number column. The star column
						// takes the rest of the width.
						tbl.SetColumnWidths(
							Document.TableColumnWidth.FromPoints(50),
							Document.TableColumnWidth.FromStar(1.0)
						);
						int idx = 0;
						foreach ( var cit in citations )
						{
							// Citation progress continues on from the item progress. See
							// EvalRenderProgress.
							EvalRenderProgress(idx, true, renderContext);
							
							using ( var row = tbl.AppendRow() )
							{
								using ( var para = row.CellAtIndex(0).AddParagraph(STYLE_ID_SOURCES) )
								{
									para.AddText((idx + 1).ToString());
								}
								
								using ( var para = row.CellAtIndex(1).AddParagraph(STYLE_ID_SOURCES) )
								{
									string commentText;
									try {
										commentText = FTM.Shared.Utils.FastRtfToText(cit.ToString("FRN"));
									}
									catch {
										commentText = cit.ToString("FRN");
									}
									para.AddText(commentText);
								}
							}
							idx++;
						}
					}
				}
			}
			
			// Res Source info
			if ( Context.IncludePreparerInfo )
			{
				// The preparer info is fetched again from Context here rather than read from the
				// cached _preparerInfo.
				FTM.UI.PublishModule.Models.PreparerInfo ri = Context.GetPreparerInfo();
				
				using ( var para = renderer.AddParagraph(STYLE_ID_PREPARER) )
				{
					para.Format?.SetMargins(20);
					para.Format?.SetBorders(null, null, null, kBorderThicknessDefault);
					para.AddText(Themes.Localized.Get("Prepared By:"));
				}
				
				using ( var tbl = renderer.AddTable(4) )
				{
					tbl.SetWidth(100, Document.SizeUnit.Percent);
					tbl.SetColumnWidths(
						Document.TableColumnWidth.FromPoints(80),
						Document.TableColumnWidth.FromStar(1.0),
						Document.TableColumnWidth.FromPoints(80),
						Document.TableColumnWidth.FromStar(1.0)
					);
					
					// Name & Addr
					using ( var row = tbl.AppendRow() )
					{
						using ( var para = row.CellAtIndex(0).AddParagraph(STYLE_ID_PREPARER) )
						{
							para.AddText(Themes.Localized.Get("Preparer:"));
						}
						
						using ( var para = row.CellAtIndex(1).AddParagraph(STYLE_ID_PREPARER) )
						{
							para.AddText(ri.Name);
						}
						
						using ( var para = row.CellAtIndex(2).AddParagraph(STYLE_ID_PREPARER) )
						{
							para.AddText(Themes.Localized.Get("Address:"));
						}
						
						var cell = row.CellAtIndex(3);
						// With the column-then-row argument order used in the header loop, the
						// address cell spans three rows. That is why the Phone and Email rows fill
						// only the first two cells.
						cell.SetSpans(1, 3);
						
						using ( var para = cell.AddParagraph(STYLE_ID_PREPARER) )
						{
							para.AddText(ri.Address);
						}
					}
					
					using ( var row = tbl.AppendRow() )
					{
						using ( var para = row.CellAtIndex(0).AddParagraph(STYLE_ID_PREPARER) )
						{
							para.AddText(Themes.Localized.Get("Phone:"));
						}
						
						using ( var para = row.CellAtIndex(1).AddParagraph(STYLE_ID_PREPARER) )
						{
							para.AddText(ri.Phone);
						}
					}
					
					using ( var row = tbl.AppendRow() )
					{
						using ( var para = row.CellAtIndex(0).AddParagraph(STYLE_ID_PREPARER) )
						{
							para.AddText(Themes.Localized.Get("Email:"));
						}
						
						using ( var para = row.CellAtIndex(1).AddParagraph(STYLE_ID_PREPARER) )
						{
							para.AddText(ri.Email);
						}
					}
				}
			}
		}
		
		/// <summary>
		/// A helper for subclass tables. It gives each header cell a full-width black top border
		/// and a half-width bottom border.
		/// </summary>
		protected Document.ITableRow AddDefaultTableHeader(Document.ITable tbl)
		{
			Document.ITableRow header = tbl.AppendTableHeader();
			for ( int i = 0 ; i < tbl.ColumnsCount ; i++ )
			{
				header.CellAtIndex(i).SetBorder(Document.RectSide.Top, kBorderThicknessDefault, kHeaderBorderColor);
				header.CellAtIndex(i).SetBorder(Document.RectSide.Bottom, kBorderThicknessDefault / 2.0, kHeaderBorderColor);
			}
			return header;
		}
		
		protected virtual void EvalRenderProgress(int idx, bool isCitationIndex, Document.IDocumentRenderContext ctx)
		{
			if ( ctx == null ) return;
			// The cancellation check runs before each item and citation is rendered, so a
			// cancelled token stops rendering with an OperationCanceledException.
			ctx.Token.ThrowIfCancellationRequested();
			
			// The total counts items plus citations when citations are included. It is raised to
			// at least 1 so the division below cannot divide by zero.
			int total = ItemsCount + ( ( Context.ItemsOptions?.CitationsInclude ?? false ) ? Citations?.Citations?.Count ?? 0 : 0 );
			if ( total <= 0 ) total = 1;
			
			if ( isCitationIndex )
			{
				// Citation indices come after all items. For example, with 80 items and 20
				// citations, citation 5 reports 85/100 = 0.85.
				idx += ItemsCount;
			}
			
			ctx.DocumentRenderProgressUpdated((double)idx / (double)total);
		}
		
		#endregion
		
		
		#region Runs
		
		//
		// IChunkStyleProvider
		//
		public virtual Document.RunStyleID StyleIDForChunkType(FTM.Shared.PersonFormatUtilities.ChunkType type)
		{
			// Forenames get the person-name style, both date kinds share the date style, and both
			// reference kinds get the superscript style. Any other chunk type falls back to the
			// default run style.
			switch ( type )
			{
				case FTM.Shared.PersonFormatUtilities.ChunkType.ForeName:
					return STYLE_ID_PERSON_NAME_BASE;
				case FTM.Shared.PersonFormatUtilities.ChunkType.PrincipleDate:
				case FTM.Shared.PersonFormatUtilities.ChunkType.LivingDate:
					return STYLE_ID_DATE;
				case FTM.Shared.PersonFormatUtilities.ChunkType.Place:
					return STYLE_ID_PLACE;
				case FTM.Shared.PersonFormatUtilities.ChunkType.ReferenceIndex:
				case FTM.Shared.PersonFormatUtilities.ChunkType.SourceReference:
					return STYLE_ID_REF;
			}
			return STYLE_ID_DEFAULT_RUN;
		}


		protected static void SetupParagraphStyle(Document.IParagraphStyle parStyle, ReportFontInfo fontInfo)
		{
			// Only Right and Center are applied. Other alignments leave the style's alignment
			// unset, so it comes from the base style.
			switch ( fontInfo.Alignment )
			{
				case TextAlignment.Right:
					parStyle.ParagraphFormat.SetTextAlignment(Document.HorizontalAlignment.Right);
					break;
				case TextAlignment.Center:
					parStyle.ParagraphFormat.SetTextAlignment(Document.HorizontalAlignment.Center);
					break;
			}
			
			SetupRunFormat(parStyle.RunFormat, fontInfo);
		}
		
		protected static void SetupRunFormat(Document.IRunFormat fmt, ReportFontInfo info)
		{
			LanguageSpecificStringDictionary names = info.Family?.FamilyNames;
			string fontName = null;
			// The en-us family name is preferred. If it is missing, the first name in the
			// dictionary is used. With no family, no font name is set and the base style's font is
			// kept.
			if ( names != null && names.TryGetValue(XmlLanguage.GetLanguage("en-us"), out fontName) == false )
			{
				// Get whatever was there
				foreach ( var kv in names )
				{
					fontName = kv.Value;
					break;
				}
			}
			if ( fontName != null )
			{
				fmt.SetFontName(fontName);
			}
			// Sizes are scaled by 0.72. For example, 16 becomes 11.52.
			fmt.SetFontSize(info.Size * 0.72);
			// Any weight other than Normal turns bold on, any style other than Normal turns italic
			// on, and any decoration at all turns underline on.
			fmt.SetBold(info.Weight != FontWeights.Normal);
			fmt.SetItalic(info.Style != FontStyles.Normal);
			fmt.SetUnderline(( info.Decorations?.Count ?? 0 ) > 0);
			if ( info.Foreground != null )
			{
				// Only solid brushes carry over a colour, and its alpha is dropped. For example, R
				// 255, G 128, B 0 becomes "FF8000".
				if ( info.Foreground is SolidColorBrush solidBrush )
				{
					var col = solidBrush.Color;
					string colorString = string.Format("{0:X02}{1:X02}{2:X02}", col.R, col.G, col.B);
					fmt.SetFontColor(colorString);
				}
			}
		}
		#endregion
		
		#region Header info
		
		/// <summary>
		/// Describes one header column of the items table. ColSpan is clamped to at least 1, so 0
		/// or a negative value becomes 1. The width-only constructor leaves Text null.
		/// </summary>
		protected class HeaderInfo
		{
			public string Text { get; }
			public Document.TableColumnWidth Width { get; }
			public int ColSpan { get; }
			
			public HeaderInfo(string text, Document.TableColumnWidth w) : this(text, w, 1)
			{
			}
			public HeaderInfo(Document.TableColumnWidth w) : this(null, w, 1)
			{
			}
			public HeaderInfo(string text, Document.TableColumnWidth w, int colSpan)
			{
				Text = text;
				Width = w;
				ColSpan = Math.Max(1, colSpan);
			}
		}
		
		/// <summary>
		/// Keeps at most one row open. GetNewRow disposes the previous row before appending the
		/// next one, and LastRow stays readable until Dispose, which closes the final row.
		/// </summary>
		protected class TableRowProvider : IDisposable
		{
		    public Document.ITableRow LastRow { get { return _row; } }


		    Document.ITable _table;
		    Document.ITableRow _row;

		    internal TableRowProvider(Document.ITable table)
		    {
		        _table = table;
		    }

		    public Document.ITableRow GetNewRow()
		    {
		        _row?.Dispose();
		        _row = _table.AppendRow();
		        return _row;
		    }
		
		    public void Dispose()
		    {
		        _row?.Dispose();
		        _row = null;
		    }
		}
		#endregion
	}
}
