/*
 * Collects the sync change log from a report document and writes it out as grouped tables. During
 * loading, the document is handed this source as its ISyncLogProcessor, and the processor methods
 * at the end build the data. A project name is set first, each change item opens a new prototype,
 * and detail lines are appended to the most recent one. A header record is kept for each header
 * identifier. Document output groups consecutive items that share a table identifier into one
 * four-column table.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.UI.PublishModule.Models.Reports;

namespace FTM.Workspace.Publish.Reports.SyncLog {
    public class SyncLogSource : BaseReportSource<SyncLogContext>, ISyncLogProcessor {
        private List<SyncLogItemPrototype> _prototypes;

        /// <summary>
        /// Header records are keyed by each prototype's HeaderID. The set records which project
        /// names already have a header, so the first header of each project can be marked.
        /// </summary>
        private Dictionary<string, HeaderData> _headers;
        private HashSet<string> _usedProjectNames;

        protected internal const string STYLE_NAME_L1 = "FTM Paragraph Level 1";
        protected internal const string STYLE_NAME_L2 = "FTM Paragraph Level 2";

        protected internal readonly ParagraphStyleID STYLE_ID_L1 = new ParagraphStyleID("FTMParLevel1");
        protected internal readonly ParagraphStyleID STYLE_ID_L2 = new ParagraphStyleID("FTMParLevel2");

        public SyncLogSource(SyncLogContext ctx) : base(ctx) {
        }

        protected override int ItemsCountImpl { get { return _prototypes?.Count ?? 0; } }

        protected override ReportDataItem CreateItemAtIndexImpl(int idx) {
            return _prototypes[idx].CreateItem(idx, Context);
        }

        protected override void LoadItemsSource(object src, CancellationToken token) {
            base.LoadItemsSource(src, token);

            // All collected state is cleared before loading, including the current prototype and
            // the registered table headers. A source that is not a sync change-log document leaves
            // the report empty.
            _currentProto = null;

            _prototypes = new List<SyncLogItemPrototype>();

            _headers = new Dictionary<string, HeaderData>();
            _usedProjectNames = new HashSet<string>();

            ClearTableHeaders();

            if (!(src is SyncChangeLogReportDocument changeLogDoc)) return;

            changeLogDoc.GenerateReportSpecificData(this, token);
            // Clearing the current prototype after generation makes any later detail calls do
            // nothing.
            _currentProto = null;
        }

        public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage) {
            HeaderData data;
            // An identifier recorded during loading gets a sync-log header carrying its project,
            // area and first-in-project flag. Any other identifier falls back to the base header.
            if (_headers.TryGetValue(headerId, out data)) return new SyncLogHeader(data, firstTime, firstOnPage, Context);
            else return base.CreateTableHeader(headerId, firstTime, firstOnPage);
        }

        private class HeaderData {
            internal string ProjectName { get; set; }
            internal bool IsFirstInProject { get; set; }
            internal string Area { get; set; }
        }

        private class SyncLogHeader : ReportTableHeader {
            public bool IsFirstInProject { get; }
            public string Area { get; }

            public System.Windows.Visibility ProjectNameVis {
                get {
                    // The project name shows on the first header of a project and again at the top
                    // of each page; other headers hide it.
                    if (!IsFirstInProject && !IsFirstOnPage) {
                        return System.Windows.Visibility.Collapsed;
                    }
                    else {
                        return System.Windows.Visibility.Visible;
                    }
                }
            }

            internal SyncLogHeader(HeaderData data, bool isFirst, bool firstOnPage, SyncLogContext ctx) : base(data.ProjectName, isFirst, firstOnPage, ctx) {
                IsFirstInProject = data.IsFirstInProject;
                Area = data.Area;
            }
        }

        internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks) {
            base.SetupDocumentPart(part, callbacks);

            part.GetParagraphStyle(STYLE_ID_DEFAULT_PAR).RunFormat.SetFontSize(9);

            var hrf = part.GetParagraphStyle(STYLE_ID_DEFAULT_HEADER).RunFormat;
            hrf.SetFontSize(11);
            hrf.SetBold(true);

            var lrf = part.GetParagraphStyle(STYLE_ID_DEFAULT_LABEL);
            lrf.ParagraphFormat.SetTextAlignment(HorizontalAlignment.Right);
            // Labels, which hold the item numbers, are right-aligned.
            lrf.RunFormat.SetFontSize(null);

            var gs1 = part.GetParagraphStyle(STYLE_ID_L1);
            gs1.SetName(STYLE_NAME_L1);
            gs1.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            // Level 1 and level 2 detail lines are indented by 15 and 30, and both are based on
            // the 9-point default paragraph.
            gs1.ParagraphFormat.SetIndentation(15, null, null);

            var gs2 = part.GetParagraphStyle(STYLE_ID_L2);
            gs2.SetName(STYLE_NAME_L2);
            gs2.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            gs2.ParagraphFormat.SetIndentation(30, null, null);
        }

        /// <summary>
        /// Each outer pass writes one table for a run of consecutive items sharing a TableId,
        /// followed by an empty paragraph. Table ids A, A, B give a table with two items, then a
        /// table with one. Every item must be a SyncLogItem, and every TableId must have a header
        /// record under the same key, or the lookups below fail.
        /// </summary>
        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext) {
            int index = 0;
            int count = ItemsCount;
            if (count == 0) return;

            do {
                using (var tbl = renderer.AddTable(4)) {
                    tbl.SetWidth(100, SizeUnit.Percent);
                    // A fixed 20-point number column comes first, then the title, operation and
                    // modified columns sharing the rest in the ratio 12:2:3.
                    tbl.SetColumnWidths(new[] {
                        TableColumnWidth.FromPoints(20),
                        TableColumnWidth.FromStar(12),
                        TableColumnWidth.FromStar(2),
                        TableColumnWidth.FromStar(3)});
                    tbl.SetCellsPadding(4, null, 4, null);

                    SyncLogItem firstItem = CreateItemAtIndex(index) as SyncLogItem;
                    string tblId = firstItem.TableId;

                    HeaderData data = _headers[tblId];

                    // The header row spans all four columns, shows the project name above the
                    // area, and is ruled above and below across every column.
                    using (var firstRow = tbl.AppendTableHeader()) {
                        var cell = firstRow.CellAtIndex(0);
                        cell.SetSpans(4, 1);
                        cell.AddParagraphText(data.ProjectName, STYLE_ID_DEFAULT_PAR);
                        cell.AddParagraphText(data.Area , STYLE_ID_DEFAULT_HEADER);

                        for (int i = 0; i < tbl.ColumnsCount; i++) {
                            firstRow.CellAtIndex(i).SetBorder(RectSide.Top | RectSide.Bottom, 1, kHeaderBorderColor);
                        }
                    }

                    do {
                        bool firstSubitem = true;
                        foreach (var subitem in firstItem.Subitems) {
                            using (var row = tbl.AppendRow()) {
                                // Only an item's first line gets the separator rule and the item's
                                // number; its further lines sit unnumbered beneath it.
                                if (firstSubitem) {
                                    for (int i = 0; i < tbl.ColumnsCount; i++) {
                                        row.CellAtIndex(i).SetBorder(RectSide.Top, 1, kSeparatorColor);
                                    }

                                    row.CellAtIndex(0).AddParagraphText(firstItem.Index.ToString(), STYLE_ID_DEFAULT_LABEL);
                                }

                                // An indent level of 0 or below uses the default paragraph, 1 uses
                                // the first level, and 2 or more uses the second.
                                var style = STYLE_ID_DEFAULT_PAR;
                                if (subitem.IndentLevel == 1) style = STYLE_ID_L1;
                                if (subitem.IndentLevel >= 2) style = STYLE_ID_L2;

                                row.CellAtIndex(1).AddParagraphText(subitem.Title, style);
                                row.CellAtIndex(2).AddParagraphText(subitem.Operation, STYLE_ID_DEFAULT_PAR);
                                row.CellAtIndex(3).AddParagraphText(subitem.Modified, STYLE_ID_DEFAULT_PAR);
                            }
                            firstSubitem = false;
                        }
                        index++;
                        // Running out of items ends both loops. Otherwise the next item is read
                        // here, and the inner loop continues only while it belongs to the same
                        // table, leaving index on the first item of the next table.
                        if (index >= count) break;
                        firstItem = CreateItemAtIndex(index) as SyncLogItem;
                    }
                    while (firstItem.TableId.Equals(tblId));
                }

                using (renderer.AddParagraph(STYLE_ID_DEFAULT_PAR)) { }
            } while (index < count);
        }

        /// <summary>
        /// These hold the prototype that detail lines attach to and the project name stamped on
        /// each new item. Both are set by the processor calls during loading.
        /// </summary>
        private SyncLogItemPrototype _currentProto = null;
        private string _currentProjectName = null;

        public void SetCurrentProjectName(string name) {
            _currentProjectName = name;
        }

        public void AddSyncChangeItem(string area, int itemIndex, string itemName, string operation, string modifyBy) {
            _currentProto = new SyncLogItemPrototype(_currentProjectName, area, itemIndex, itemName, operation, modifyBy);
            _prototypes.Add(_currentProto);

            // A header record is made only the first time a HeaderID is seen, and later items with
            // the same HeaderID reuse it. isFirstInProject is true only for the first header of
            // each project name.
            if (!_headers.ContainsKey(_currentProto.HeaderID)) {
                var isFirstInProject = !_usedProjectNames.Contains(_currentProjectName);
                if (isFirstInProject) _usedProjectNames.Add(_currentProjectName);

                var headerData = new HeaderData {
                    ProjectName = _currentProjectName,
                    IsFirstInProject = isFirstInProject,
                    Area = area,
                };

                _headers[_currentProto.HeaderID] = headerData;
                AddTableHeader(_currentProto.HeaderID, "SyncLogHeader");
            }
        }

        public void AppendItemInfo(string title, string operationType, string modified, int indentLevel) {
            // Detail lines that arrive before any item, or after loading ends, are ignored.
            _currentProto?.AppendInfo(title, operationType, modified, indentLevel);
        }

        public void AddAdditionalInfoIfOperationDelete() {
            var info = "* The item was made private. It will be removed from your online tree at the fenbera.com website, but remain in the FTM tree on your computer. The item will appear in the online tree again if you remove the Private mark from it.";
            // Adds a fixed note saying the item was made private, as a level-1 line with empty
            // operation and modified columns.
            _currentProto?.AppendInfo(info, "", "", 1);
        }
    }
}
