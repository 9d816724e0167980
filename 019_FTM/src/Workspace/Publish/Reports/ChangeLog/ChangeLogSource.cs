/*
 * Feeds the change-log report and writes it out as a document. Loading flattens the context's
 * history into a list of prototypes, with each entry followed by one prototype per detailed
 * change, and rows are built from them only when requested by index. Document output sets up
 * paragraph styles, then writes one two-column table per history entry, with its detailed changes
 * as full-width rows underneath.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.Shared;
using FTM.Shared.Commands;

namespace FTM.Workspace.Publish.Reports.ChangeLog {
    public class ChangeLogSource : BaseReportSource<ChangeLogContext> {
        /// <summary>
        /// Holds one prototype per report row, in display order. It is null until the first load,
        /// and the item count treats that as zero.
        /// </summary>
        private List<ChangeLogItemPrototype> _prototypes;

        protected internal const string STYLE_NAME_HEADER  = "FTM Header";
        protected internal const string STYLE_NAME_TIME    = "FTM Event Time";
        protected internal const string STYLE_NAME_TITLE   = "FTM Title of Change";
        protected internal const string STYLE_NAME_DETAILS = "FTM Details of Change";

        protected internal readonly ParagraphStyleID STYLE_ID_HEADER  = new ParagraphStyleID("Header");
        protected internal readonly ParagraphStyleID STYLE_ID_TIME    = new ParagraphStyleID("EventTime");
        protected internal readonly ParagraphStyleID STYLE_ID_TITLE   = new ParagraphStyleID("ChangeTitle");
        protected internal readonly ParagraphStyleID STYLE_ID_DETAILS = new ParagraphStyleID("Details");

        public ChangeLogSource(ChangeLogContext ctx) : base(ctx) {
        }

        protected override int ItemsCountImpl { get { return _prototypes?.Count ?? 0; } }

        protected override ReportDataItem CreateItemAtIndexImpl(int idx) {
            return _prototypes[idx].CreateItem(idx, Context);
        }

        protected override void LoadItemsSource(object src, CancellationToken token) {
            base.LoadItemsSource(src, token);

            // The list is rebuilt from scratch on every load, so a reload never keeps rows from
            // earlier data.
            _prototypes = new List<ChangeLogItemPrototype>();

            var ctx = Context;

            var provider = ctx.Provider;
            // LogData must have been set through SetLogData before loading. Cancellation is
            // checked once per history entry.
            foreach (var item in ctx.LogData) {
                token.ThrowIfCancellationRequested();
                ProcessHistoryItem(item, provider, token);
            }
        }

        private void ProcessHistoryItem(HistoryEntryEx historyItem, IDetailedMicroCommandInfoProvider provider, CancellationToken token) {
            // The entry's own row is added first, even when it has no details or no provider is
            // available.
            var proto = new ChangeLogItemPrototype(historyItem, 0);
            _prototypes.Add(proto);

            if (!historyItem.HasDetailedMicroCommands) return;
            if (provider == null) return;

            var detailedMCids = historyItem.DetailedMicroCommandIdentifiers;
            // Identifiers already on the entry are used as they are, and the provider is asked
            // only when they are absent. A cancelled fetch is swallowed here and leaves the entry
            // with only its own row.
            if (detailedMCids == null) {
                try {
                    detailedMCids = provider.GetDetailedCommandIdentifiersByMacroCommandId(historyItem.ID, token);
                    if (detailedMCids == null) return;
                }
                catch (OperationCanceledException) {
                    return;
                }
            }

            foreach (long id in detailedMCids) {
                proto = new ChangeLogItemPrototype(historyItem, id);
                _prototypes.Add(proto);
            }
        }

        internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks) {
            base.SetupDocumentPart(part, callbacks);

            // The default paragraph is 9 points, and every style set up below is based on it.
            part.GetParagraphStyle(STYLE_ID_DEFAULT_PAR).RunFormat.SetFontSize(9);

            var pfHeader = part.GetParagraphStyle(STYLE_ID_HEADER);
            pfHeader.SetName(STYLE_NAME_HEADER);
            pfHeader.SetBasedOn(STYLE_ID_DEFAULT_PAR);

            var rf = pfHeader.RunFormat;
            rf.SetFontSize(10);
            rf.SetBold(true);

            var pfTime = part.GetParagraphStyle(STYLE_ID_TIME);
            pfTime.SetName(STYLE_NAME_TIME);
            pfTime.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            pfTime.ParagraphFormat.SetTextAlignment(HorizontalAlignment.Right);

            var pfTitle = part.GetParagraphStyle(STYLE_ID_TITLE);
            pfTitle.SetName(STYLE_NAME_TITLE);
            pfTitle.SetBasedOn(STYLE_ID_DEFAULT_PAR);

            var pfDetials = part.GetParagraphStyle(STYLE_ID_DETAILS);
            pfDetials.SetName(STYLE_NAME_DETAILS);
            pfDetials.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            // Detail text is indented by 24 under its title.
            pfDetials.ParagraphFormat.SetIndentation(24, null, null);
        }

        /// <summary>
        /// Walks the items in index order and starts a new table at each entry row, so the detail
        /// rows that follow land in that entry's table.
        /// </summary>
        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext) {
            int index;
            int count = ItemsCount;
            ITable tbl = null;
            bool isFirst = true;

            for (index = 0; index < count; index++) {
                var item = CreateItemAtIndex(index);

                if (item is ChangeLogItem mi) {
                    // The previous entry's table is closed before the next one opens, so only one
                    // table is open at a time.
                    tbl?.Dispose();

                    // An empty paragraph separates consecutive tables, but none comes before the
                    // first.
                    if (!isFirst) {
                        renderer.AddParagraph(STYLE_ID_DEFAULT_PAR);
                    }

                    tbl = renderer.AddTable(2);
                    tbl.SetWidth(100, SizeUnit.Percent);
                    // The name column takes the remaining width, and the right-aligned time column
                    // is fixed at 110 points.
                    tbl.SetColumnWidths(new[] { TableColumnWidth.FromStar(1), TableColumnWidth.FromPoints(110) });

                    using (var headerRow = tbl.AppendTableHeader()) {
                        var cell = headerRow.CellAtIndex(0);
                        cell.SetBorder(RectSide.Top, 1, kSeparatorColor);
                        cell.AddParagraphText(mi.Name, STYLE_ID_HEADER);

                        cell = headerRow.CellAtIndex(1);
                        cell.SetBorder(RectSide.Top, 1, kSeparatorColor);
                        cell.AddParagraphText(mi.Time, STYLE_ID_TIME);
                    }

                    isFirst = false;
                }
                else if (item is ChangeLogMicroItem mmi && tbl != null) {
                    using (var row = tbl.AppendRow()) {
                        var cell = row.CellAtIndex(0);
                        cell.SetSpans(2, 1);
                        cell.AddParagraphText(mmi.Title, STYLE_ID_TITLE);
                        cell.AddParagraphText(mmi.Description,  STYLE_ID_DETAILS);
                    }
                }

                EvalRenderProgress(index, false, renderContext);
            }

            // Closes the last table, if any entry row was written.
            tbl?.Dispose();
        }
    }
}
