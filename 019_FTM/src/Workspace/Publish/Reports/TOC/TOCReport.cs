/*
 * Builds the table-of-contents report for a book. When an indexer is set, TOCContext takes its
 * items from the indexer's ToC. TOCSource accepts that list of TOCItemPrototype entries and,
 * unless the indexer reports the TOC as ready, runs a BookIndexBuilder over the book during
 * loading. Each prototype holds a title and a page number that can be filled in after creation,
 * and it becomes a TOCItem only when the source is asked for that index. Document output is a
 * two-column table of entry text and page number.
 */
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.Reports;
using FTM.BaseWPF.Reports.Document;
using FTM.UI.PublishModule.Utilities;
using FTM.BaseWPF;
using TaldaTor.Shared.Interfaces;
using FTM.Themes;
using System.Collections.Generic;
using FTM.Charting.Shared;
using FTM.Charting.Shared.Models;
using System;
using System.Threading;
using System.Runtime;
using FTM.UI.PublishModule;

namespace FTM.Workspace.Publish.Reports.TOC {
    public class TOCContext : BookReportContext {
        public TOCContext(IDataService ds) : base(ds) {}

        /// <summary>
        /// Setting a null indexer also sets ItemsSource to null.
        /// </summary>
        internal override void SetIndexer(IBookIndexer indexer) {
            base.SetIndexer(indexer);
            ItemsSource = indexer?.ToC;
        }
    }

    public class TOCItem : ReportDataItemGeneric<TOCContext> {
        public override string DataTemplateKey { get { return "TOCItem"; } }
        public string Text { get; }
        public string PageStr { get; }

        internal TOCItem(string title, bool isChapter, int pageNum, int idx, TOCContext ctx) : base(idx, ctx) {
            Text = title;
            // A negative page number shows as [?]. Zero and positive numbers show as digits.
            PageStr = pageNum < 0 ? "[?]" : pageNum.ToString();
        }
    }

    public class TOCItemPrototype {
        private readonly string _title;
        private readonly bool _isChapter;
        private int _pageNum;
        internal PublicationID PubId { get; }

        /// <summary>
        /// Zero (the constructor default) and negative numbers count as not ready. SetPageNum can
        /// make the prototype ready later, without recreating it.
        /// </summary>
        public bool IsReady { get { return _pageNum > 0; } }

        internal TOCItemPrototype(PublicationID pubId, string title, bool isChapter, int pageNum = 0) {
            PubId = pubId;
            _title = title;
            _isChapter = isChapter;
            _pageNum = pageNum;
        }

        /// <summary>
        /// Every call builds a new TOCItem from the current title and page number, so a page number
        /// set after an earlier call appears in later items.
        /// </summary>
        protected internal ReportDataItem CreateItem(int idx, TOCContext ctx) {
            return new TOCItem(_title, _isChapter, _pageNum, idx, ctx);
        }

        internal void SetPageNum(int pageNum) {
            _pageNum = pageNum;
        }
    }

    public class TOCReport : BaseReport<TOCContext, TOCSource> {
        internal TOCReport(IDataService ds) : base(ds) { }
        protected override XAMLResource LoadResources() { return new XAMLResource(this.UriStringForReportResources("TOC")); }
        protected override TOCContext CreateContext() { return new TOCContext(DataService); }
        protected override TOCSource CreateSource() { return new TOCSource(Context); }
    }

    public class TOCSource : BaseReportSource<TOCContext> {
        private IReadOnlyList<TOCItemPrototype> _prototypes;

        public TOCSource(TOCContext ctx) : base(ctx) { }

        protected override int ItemsCountImpl { get { return _prototypes?.Count ?? 0; } }

        protected override ReportDataItem CreateItemAtIndexImpl(int idx) {
            return _prototypes[idx].CreateItem(idx, Context);
        }

        protected override void LoadItemsSource(object src, CancellationToken token) {
            // Any other source type returns before the base load runs, so the previous prototype
            // list stays in place.
            if (!(src is IReadOnlyList<TOCItemPrototype>))
                return;
            base.LoadItemsSource(src, token);
            _prototypes = src as IReadOnlyList<TOCItemPrototype>;

            PersistableBook b = Context.BookIndexer.BookProvider?.PersistableBook;
            if (b == null)
                return;

            // If the indexer already reports the TOC as ready, loading skips the index build.
            if (Context.BookIndexer.IsTOCReady)
                return;

            BookIndexBuilder indexer = new BookIndexBuilder(b, b.BookProperties, Context.BookIndexer, Context.DataService);
            indexer.Build(token);
            // CompactOnce makes the next blocking full collection also compact the large object
            // heap. The explicit GC.Collect right after the build triggers that collection.
            GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
            System.GC.Collect();
        }

        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext) {
            if (ItemsCount < 1)
                return;

            using (renderer.AddParagraph()) {
            }
            const double pgNumWidth = 25;
            using (var table = renderer.AddTable(2)) {
                table.SetWidth(100, SizeUnit.Percent);
                // The text column takes whatever width remains after the page-number column, which
                // is fixed at 25 points.
                table.SetColumnWidths(TableColumnWidth.FromStar(1), TableColumnWidth.FromPoints(pgNumWidth));
                for (int i = 0; i < ItemsCount; ++i) {
                    var item = CreateItemAtIndex(i) as TOCItem;
                    // Items that are not TOCItem produce no row.
                    if (item == null)
                        continue;

                    using (var row = table.AppendRow()) {
                        using (var textPar = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                            textPar.AddText(item.Text);
                        }
                        // An empty page string leaves the second cell without a paragraph.
                        if (!string.IsNullOrEmpty(item.PageStr)) {
                            using (var pagePar = row.CellAtIndex(1).AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                                pagePar.AddText(item.PageStr);
                            }
                        }
                    }
                }
            }
        }
    }
}
