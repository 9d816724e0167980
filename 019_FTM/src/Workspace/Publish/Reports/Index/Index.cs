/*
 * Builds an alphabetical person index laid out two entries per row. IndexContext takes its items
 * source from the indexer passed to SetIndexer. IndexSource.LoadItemsSource reads the index
 * entries, building the index first if it is not ready. It packs entries into pairs that share a
 * first letter and records one table header per letter. Rows are created lazily from these pairs.
 * Rendering draws a bordered letter header and one five-column table per row.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using TaldaTor.Shared.Interfaces;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.BaseWPF;
using FTM.UI.PublishModule;

namespace FTM.Workspace.Publish.Reports.Index
{
	public class IndexContext : BookReportContext
	{
#region ctors

        public IndexContext(IDataService ds)
            : base(ds)
		{
		}
#endregion ctors

		/// <summary>
		/// Accepts either a BookIndexer directly or the BookIndexer inside a BookIndexBuilder. Any
		/// other indexer leaves ItemsSource unchanged.
		/// </summary>
		internal override void SetIndexer(UI.PublishModule.ReportWPF.UI.IBookIndexer indexer)
		{
			base.SetIndexer(indexer);
            if (indexer is BookIndexer pbi)
                ItemsSource = pbi;
            else if (indexer is BookIndexBuilder bib)
                ItemsSource = bib.BookIndexer;
        }
	}
	public class IndexItem : ReportDataItemGeneric<IndexContext>
	{
        public override string TableId { get; }

        public override string DataTemplateKey => nameof(IndexItem);

        public string Name1 { get; internal set; }
        public string Pages1 { get; internal set; }

        public string Name2 { get; internal set; }
        public string Pages2 { get; internal set; }

        internal IndexItem(string tableId, int idx, IndexContext ctx) : base(idx, ctx)
        {
            TableId = tableId;
        }
    }
    /// <summary>
    /// Holds up to two index entries with the same first letter. Its TableId comes from the first
    /// entry, so rows for one letter share a table and its header.
    /// </summary>
    class IndexItemPrototype
    {
        Charting.Shared.Indexers.PersonIndexEntry _entry1;
        Charting.Shared.Indexers.PersonIndexEntry _entry2;
        internal string TableId { get; private set; }
        internal IndexItemPrototype() { }
        protected internal ReportDataItem CreateItem(int idx, IndexContext ctx)
        {
            return new IndexItem(TableId, idx, ctx)
            {
                Name1 = _entry1?.PersonName,
                Pages1 = _entry1?.CommaSeparatePageNumbers(),
                Name2 = _entry2?.PersonName,
                Pages2 = _entry2?.CommaSeparatePageNumbers()
            };
        }
        /// <summary>
        /// Trace with Adams (A), Allen (A), Baker (B). Adams fills the empty first slot and sets
        /// TableId to "table_A". Allen matches the letter and fills the second slot. Baker is
        /// rejected, so the caller starts a new prototype. A third A entry would also be rejected
        /// because both slots are full.
        /// </summary>
        internal bool TryAddEntry(Charting.Shared.Indexers.PersonIndexEntry entry)
        {
            if (_entry1 == null)
            {
                TableId = $"table_{entry.FirstLetter}";
                _entry1 = entry;
                return true;
            }
            if (_entry2 == null && (_entry1?.FirstLetter.Equals(entry.FirstLetter) ?? false))
            {
                _entry2 = entry;
                return true;
            }
            return false;
        }
	}
	public class IndexReport : BaseReport<IndexContext, IndexSource>
	{
        #region ctors
        internal IndexReport(IDataService ds) : base(ds) { }
        #endregion ctors

        protected override XAMLResource LoadResources()
        {
            var uri = this.UriStringForReportResources("Index");
			return new XAMLResource(uri);
		}

        protected override IndexContext CreateContext() { return new IndexContext(DataService); }
        protected override IndexSource CreateSource() { return new IndexSource(Context); }

    }
	public class IndexSource : BaseReportSource<IndexContext>
	{
#region private fields
		/// <summary>
		/// Maps each TableId to its first letter. LoadItemsSource fills it, and CreateTableHeader
		/// and RenderHeaderWithId read it.
		/// </summary>
		Dictionary<string, string> _headers;
		List<IndexItemPrototype> _prototypes;
#endregion private fields

		protected internal const string STYLE_NAME_INDEX_PAGES = "FTM Index Pages";
		protected internal readonly ParagraphStyleID STYLE_ID_INDEX_PAGES = new ParagraphStyleID("Index Pages");

#region constructor
		public IndexSource(IndexContext ctx) : base(ctx) {}
#endregion constructor

		/// <summary>
		/// Zero until LoadItemsSource has run.
		/// </summary>
		protected override int ItemsCountImpl => _prototypes?.Count ?? 0;

		/// <summary>
		/// idx must be in the range 0 to ItemsCountImpl - 1.
		/// </summary>
		protected override ReportDataItem CreateItemAtIndexImpl(int idx)
		{
			var p = _prototypes[idx];
			return p.CreateItem(idx, base.Context);
        }

        protected override void LoadItemsSource(object src, CancellationToken token)
		{
			base.LoadItemsSource(src, token);
			// Prototypes, headers and table headers are reset before the null check, so a reload
			// or a null source never keeps rows from an earlier load.
			_prototypes = new List<IndexItemPrototype>();
			_headers = new Dictionary<string, string>();
			ClearTableHeaders();
            if (src == null) return;
            IEnumerable<Charting.Shared.Indexers.PersonIndexEntry> entries = null;
            // Only a BookIndexer source produces entries; any other object leaves entries null and
            // the index empty.
            if (src is BookIndexer bookIndexer)
			    try
			    {
			        //Lazy load the index
			        entries = bookIndexer?.IndexToList("LFM");
			    }
			    catch (BookIndexNotReadyException)
			    {
			        // When the index is not ready, it is built from the persistable book and then
			        // read again. If there is no book, entries stays null and the report is empty.
			        var book = bookIndexer.BookProvider?.PersistableBook;
			        if (book != null)
			        {
			            var bib = new BookIndexBuilder(book, book.BookProperties, Context.BookIndexer, Context.DataService);
			            bib.Build(token);
			            entries = bookIndexer.IndexToList("LFM");
			            // Attempt to force compaction of the large object heap.
			            System.Runtime.GCSettings.LargeObjectHeapCompactionMode = System.Runtime.GCLargeObjectHeapCompactionMode.CompactOnce;
			            GC.Collect();					
                    }
			    }

            if (entries != null)
			{
				IndexItemPrototype ip = null;
				foreach (var entry in entries)
				{
					if (ip == null) ip = new IndexItemPrototype();
					// A rejected entry means the prototype is full or the letter changed. The
					// current prototype is stored and the entry starts a fresh one, which always
					// accepts its first entry.
					if (!ip.TryAddEntry(entry))
					{
						_prototypes.Add(ip);
						ip = new IndexItemPrototype();
						ip.TryAddEntry(entry); // should work
                    }
                    // Registers a header only for the first prototype of each letter. For example,
                    // several A rows all use "table_A" but add a single "IndexHeader".
                    if (!_headers.ContainsKey(ip.TableId))
					{
						_headers[ip.TableId] = entry.FirstLetter;
						AddTableHeader(ip.TableId, "IndexHeader");
					}
				}
				// Stores the last, possibly half-filled prototype; ip is null only when there were
				// no entries.
				if (ip != null)
					_prototypes.Add(ip);
			}
		}
      
        internal override bool TryIndexPersons(IBaseReportRenderContext brrc)
		{
		    // Reports success without indexing any person.
		    return true;
		}
		
		/// <summary>
		/// Adds the right-aligned "Index Pages" paragraph style, based on the default paragraph
		/// style, for the page-number cells.
		/// </summary>
		internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
		{
			base.SetupDocumentPart(part, callbacks);
			var pStyle = part.GetParagraphStyle(STYLE_ID_INDEX_PAGES);
			pStyle.SetName(STYLE_NAME_INDEX_PAGES);
			pStyle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
			pStyle.ParagraphFormat.SetTextAlignment(HorizontalAlignment.Right);
		}

		public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage)
		{
            // Letter table ids get a header showing their letter; unknown ids fall back to the
            // base header.
            if (_headers.TryGetValue(headerId, out string letter))
                return new ReportTableHeader(letter, firstTime, firstOnPage, Context);

            return base.CreateTableHeader(headerId, firstTime, firstOnPage);
        }

        protected override void RenderHeaderWithId(string headerId, IContentRenderer renderer, IDocumentRenderContext renderContext)
		{
            // Unknown header ids render nothing. For a letter, an empty paragraph comes first,
            // then a full-width single cell with a 2-unit top border and a 1-unit bottom border.
            if (_headers.TryGetValue(headerId, out string letter))
            {
                using (renderer.AddParagraph()) { }
                using (var tbl = renderer.AddTable(1))
                {
                    tbl.SetWidth(100, SizeUnit.Percent);
                    tbl.SetColumnWidths(TableColumnWidth.FromStar(1));
                    using (var row = tbl.AppendRow())
                    {
                        var cell = row.CellAtIndex(0);
                        cell.SetBorder(RectSide.Top, 2, kHeaderBorderColor);
                        cell.SetBorder(RectSide.Bottom, 1, kHeaderBorderColor);
                        using (var p = cell.AddParagraph(STYLE_ID_DEFAULT_HEADER))
                        {
                            p.AddText(letter);
                        }
                    }
                }
            }
        }

        protected override void RenderItem(ReportDataItem item, IContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // Items that are not IndexItem are skipped.
            if (!(item is IndexItem itm)) return;
            using (var tbl = renderer.AddTable(5))
			{
				tbl.SetWidth(100, SizeUnit.Percent);
				// The columns are name, pages, a 20-point gap, name, pages. Each name column gets
				// three star parts to every one part for its pages column.
				tbl.SetColumnWidths(
					TableColumnWidth.FromStar(3),
					TableColumnWidth.FromStar(1),
					TableColumnWidth.FromPoints(20),
					TableColumnWidth.FromStar(3),
					TableColumnWidth.FromStar(1));
				using (var row = tbl.AppendRow())
				{
					// A missing name leaves its two cells blank; for example, a letter with an odd
					// number of entries fills only the left half of its last row.
					if (!string.IsNullOrEmpty(itm.Name1))
					{
						using (var p1 = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_PAR))
							p1.AddText(itm.Name1);
						using (var p2 = row.CellAtIndex(1).AddParagraph(STYLE_ID_INDEX_PAGES))
							p2.AddText(itm.Pages1 ?? string.Empty);
					}
					if (!string.IsNullOrEmpty(itm.Name2))
					{
						using (var p1 = row.CellAtIndex(3).AddParagraph(STYLE_ID_DEFAULT_PAR))
							p1.AddText(itm.Name2 ?? string.Empty);
						using (var p2 = row.CellAtIndex(4).AddParagraph(STYLE_ID_INDEX_PAGES))
							p2.AddText(itm.Pages2 ?? string.Empty);
                    }
                }
			}
		}
	}
}
