/*
 * Abstract base for genealogy report sources. Subclasses fill one reused list of item prototypes
 * in BuildGraph, which LoadItemsSource calls after clearing the list, and items are then created
 * on demand from the prototype at each index. SetupDocumentPart registers the paragraph and run
 * styles for generation headers, spouse/children lines, child info and names, and
 * StyleIDForChunkType maps name chunks to those run styles. RenderDocumentNoTable walks the flat
 * item sequence and groups each main item with the relationship and child items after it.
 * ExportPersonBlock then lays out each group as a table whose columns depend on where parent and
 * child images go. The file also holds WPF converters for the generation divider border and the
 * paragraph top margin.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports
{
    /// <summary>
    /// ContextT supplies the display options read during style setup and rendering; BuilderT is the
    /// builder passed to each prototype when it creates an item.
    /// </summary>
    public abstract class GenealogySource<ContextT, BuilderT> : BaseReportSource<ContextT>
        where ContextT : GenealogyReportContext
        where BuilderT : GenealogyContentsBuilder
    {
        protected GenealogySource(ContextT ctx, IDataService dataService) :
            base(ctx)
        {
            DataService = dataService;
        }
        #region Styles

        protected internal const string STYLE_NAME_GENERATION_HEADER = "FTM Generation Header";
        protected internal const string STYLE_NAME_SPOUSE_CHILDREN = "FTM Spouse Children";
        protected internal const string STYLE_NAME_CHILD_BASE = "FTM Child Info Base";
        protected internal const string STYLE_NAME_CHILD = "FTM Child Info";
        protected internal const string STYLE_NAME_PERSON_NAME = "FTM Person Name";
        protected internal const string STYLE_NAME_SPOUSE_NAME = "FTM Spouse Name";
        protected internal const string STYLE_NAME_CHILD_NAME = "FTM Child Name";

        #endregion

        /// <summary>
        /// Equals the number of prototypes left by the last BuildGraph; it is 0 before any load,
        /// because the lazy factory yields an empty list.
        /// </summary>
        protected override int ItemsCountImpl { get => ItemPrototypes?.Count ?? 0; }

        /// <summary>
        /// Passes the item's own index and the current ContentBuilder to the prototype stored at
        /// that index.
        /// </summary>
        protected override ReportDataItem CreateItemAtIndexImpl(int idx) =>
            ItemPrototypes[idx].CreateItem(idx, ContentBuilder);

        /// <summary>
        /// Subclasses append prototypes to ItemPrototypes here; LoadItemsSource calls it with the
        /// load's token after clearing the list.
        /// </summary>
        protected abstract void BuildGraph(CancellationToken token);

        protected List<GenealogyItemPrototype> ItemPrototypes => _itemsLazy.Value;
        /// <summary>
        /// Thread-safe lazy creation of a single list; loads clear and refill this instance rather
        /// than replacing it.
        /// </summary>
        private Lazy<List<GenealogyItemPrototype>> _itemsLazy = new Lazy<List<GenealogyItemPrototype>>(() => new List<GenealogyItemPrototype>(), true);
        protected IDataService DataService { get; private set; }
        protected BuilderT ContentBuilder { get; set; }

        /// <summary>
        /// Every header id except the summary table's becomes a generation header, so those ids
        /// must parse as integers (see GenerationHeader).
        /// </summary>
        public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage) =>
            headerId == SUMMARY_TABLE_ID ? base.CreateTableHeader(headerId, firstTime, firstOnPage) : new GenerationHeader(headerId, firstTime, firstOnPage, Context);
        /// <summary>
        /// The base load runs first, then stale prototypes are removed so BuildGraph starts from an
        /// empty list and indices line up with ItemsCount.
        /// </summary>
        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            base.LoadItemsSource(src, token);

            ItemPrototypes.Clear();
            BuildGraph(token);
        }

        /// <summary>
        /// Runs the base setup first, then derives each style here from STYLE_ID_DEFAULT_PAR,
        /// STYLE_ID_PERSON_NAME_BASE or STYLE_ID_CHILD_BASE.
        /// </summary>
        internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
        {
            base.SetupDocumentPart(part, callbacks);

            IParagraphStyle ps;
            IParagraphFormat af;

            ps = part.GetParagraphStyle(STYLE_ID_GENERATION_HEADER);
            ps.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            ps.SetName(STYLE_NAME_GENERATION_HEADER);
            SetupParagraphStyle(ps, Context.HeaderInfo);
            af = ps.ParagraphFormat;
            // Level1 marks generation headers as first-level contents entries.
            af.SetContentsLevel(ContentsLevel.Level1);
            // The optional 1-unit bottom border matches what GenealogyGenBorderThicknessConverter
            // shows in the WPF view.
            if (Context.ShowGenerationDividerLine)
                af .SetBorders(bottom: 1.0);
            af.SetMargins(14.0, 8.0);

            ps = part.GetParagraphStyle(STYLE_ID_SPOUSE_CHILDREN);
            ps.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            ps.SetName(STYLE_NAME_SPOUSE_CHILDREN);
            af = ps.ParagraphFormat;
            af.SetMargins(6.0, 2.0);

            // ChildInfoBase is set up before ChildInfo, which is based on it; number and index
            // cells use the base, summaries use ChildInfo.
            ps = part.GetParagraphStyle(STYLE_ID_CHILD_BASE);
            ps.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            ps.SetName(STYLE_NAME_CHILD_BASE);
            af = ps.ParagraphFormat;
            af.SetMargins(4.0, 4.0);

            // ChildInfo sets no format of its own, so it inherits every format from ChildInfoBase.
            ps = part.GetParagraphStyle(STYLE_ID_CHILD);
            ps.SetBasedOn(STYLE_ID_CHILD_BASE);
            ps.SetName(STYLE_NAME_CHILD);

            IRunStyle rs;
            rs = part.GetRunStyle(STYLE_ID_PERSON_NAME);
            rs.SetBasedOn(STYLE_ID_PERSON_NAME_BASE);
            rs.SetName(STYLE_NAME_PERSON_NAME);
            // Main person and spouse names are bold; child names keep the base person-name
            // formatting.
            rs.RunFormat.SetBold(true);

            rs = part.GetRunStyle(STYLE_ID_SPOUSE_NAME);
            rs.SetBasedOn(STYLE_ID_PERSON_NAME_BASE);
            rs.SetName(STYLE_NAME_SPOUSE_NAME);
            rs.RunFormat.SetBold(true);

            rs = part.GetRunStyle(STYLE_ID_CHILD_NAME);
            rs.SetBasedOn(STYLE_ID_PERSON_NAME_BASE);
            rs.SetName(STYLE_NAME_CHILD_NAME);
        }

        public override RunStyleID StyleIDForChunkType(FTM.Shared.PersonFormatUtilities.ChunkType type)
        {
            switch (type)
            {
            case FTM.Shared.PersonFormatUtilities.ChunkType.Name: return STYLE_ID_PERSON_NAME;
            case FTM.Shared.PersonFormatUtilities.ChunkType.SpouseName: return STYLE_ID_SPOUSE_NAME;
            case FTM.Shared.PersonFormatUtilities.ChunkType.ChildName: return STYLE_ID_CHILD_NAME;
            }
            // Chunk types other than the three name kinds fall back to the base mapping.
            return base.StyleIDForChunkType(type);
        }

        /// <summary>
        /// These ids are the keys passed to GetParagraphStyle/GetRunStyle; the STYLE_NAME_
        /// constants are the names set on the styles.
        /// </summary>
        protected internal static readonly ParagraphStyleID STYLE_ID_GENERATION_HEADER = new ParagraphStyleID("GenerationHeader");
        protected internal static readonly ParagraphStyleID STYLE_ID_SPOUSE_CHILDREN = new ParagraphStyleID("SpouseChildren");
        protected internal static readonly ParagraphStyleID STYLE_ID_CHILD_BASE = new ParagraphStyleID("ChildInfoBase");
        protected internal static readonly ParagraphStyleID STYLE_ID_CHILD = new ParagraphStyleID("ChildInfo");
        protected internal static readonly RunStyleID STYLE_ID_PERSON_NAME = new RunStyleID("PersonName");
        protected internal static readonly RunStyleID STYLE_ID_SPOUSE_NAME = new RunStyleID("SpouseName");
        protected internal static readonly RunStyleID STYLE_ID_CHILD_NAME = new RunStyleID("ChildName");

        /// <summary>
        /// Groups the flat item sequence per main item. Example: [M1, R1, C1, C2, R2, C3, M2]
        /// groups M1 with (R1,[C1,C2]) and (R2,[C3]), then stops at M2 and steps back so the next
        /// pass starts there.
        /// </summary>
        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // Reused for each main item and cleared each pass; each entry pairs a relationship
            // header with its children, and either side may be null.
            var addedChildren = new List<Tuple<RelationshipChildrenItem, List<GenealogyChildItem>>>();

            int numItems = ItemsCount;
            // -1 forces a header before the first main item unless its GenIndex is also -1.
            int lastGenIdx = -1;
            int idx;
            for (idx = 0; idx < numItems; )
            {
                EvalRenderProgress(idx, false, renderContext);

                // A group must start with a GenealogyMainItem; any other type here makes the cast
                // throw InvalidCastException.
                var main = (GenealogyMainItem)ItemAtIndex(idx++);
                RelationshipChildrenItem child = null;
                List<GenealogyChildItem> childList = null;

                addedChildren.Clear();
                // A main item with DisplaySeparator set forms a group alone, with no relationship
                // or child rows.
                if (!main.DisplaySeparator && idx < numItems)
                {
                    // An optional relationship item may follow directly; if it is absent, children
                    // attach to a null header.
                    child = ItemAtIndex(idx) as RelationshipChildrenItem;
                    if (child != null)
                        idx++;

                    // True when there is no relationship item or it has no separator; a separator
                    // on it ends the group before any children.
                    if (child?.DisplaySeparator != true)
                    {
                        ReportDataItem item;
                        while (idx < numItems)
                        {
                            item = ItemAtIndex(idx++);
                            // A further relationship item closes the current pair and opens a new
                            // one; the pair is added even when both sides are null, and it then
                            // renders no rows.
                            if (item is RelationshipChildrenItem)
                            {
                                addedChildren.Add(Tuple.Create(child, childList));
                                childList = null;
                                child = item as RelationshipChildrenItem;
                                continue;
                            }

                            var cItem = item as GenealogyChildItem;
                            // Any other item type, normally the next main item, ends the group;
                            // idx-- leaves it for the outer loop.
                            if (cItem == null)
                            {
                                idx--;
                                break;
                            }

                            if (childList == null)
                                childList = new List<GenealogyChildItem>();
                            childList.Add(cItem);

                            // A child with DisplaySeparator ends the group after it has been
                            // added.
                            if (cItem.DisplaySeparator)
                                break;
                        }
                        // Adds the last open pair only if it has a header or children.
                        if (child != null || childList != null)
                            addedChildren.Add(Tuple.Create(child, childList));
                    }
                }

                bool addHeader = false;
                // A header is added only when GenIndex differs from the previous main item's, so
                // items must be ordered by generation to get one header per generation.
                if (main.GenIndex != lastGenIdx)
                {
                    lastGenIdx = main.GenIndex;
                    addHeader = true;
                }

                ExportPersonBlock(main, addedChildren, addHeader, renderer, renderContext);
            }
        }

        /// <summary>
        /// Column 0 holds the parent number; columns 1 and 2 hold child number and child index. The
        /// switch places summaries and images. Example with no images: 4 columns, the parent
        /// summary starts at 1 and spans 3, and the child summary sits at 3. Example with the
        /// parent image right and the child image left: 6 columns, the parent summary spans 1–4,
        /// the parent image is at 5, the child image at 3, and the child summary spans 4–5.
        /// </summary>
        private void ExportPersonBlock(GenealogyMainItem mainItem, ICollection<Tuple<RelationshipChildrenItem, List<GenealogyChildItem>>> spouseInfos, bool addHeader, IContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            const int PARENT_NUM_COL = 0;

            const int CHILD_NUM_COL = 1;
            const int CHILD_INDEX_COL = 2;

            // Folds the enabled flag and the left/right setting into one value per image kind.
            ImagePos parentPos = Context.ParentImageEnabled ? (Context.ParentImagePosition == ImagePosition.Left ? ImagePos.Left : ImagePos.Right) : ImagePos.None;
            ImagePos childPos = Context.ChildImageEnabled ? (Context.ChildImagePosition == ImagePosition.Left ? ImagePos.Left : ImagePos.Right) : ImagePos.None;

            int numCols, summaryCol, summarySpans, parentImageSpans, childSummaryCol, childSummarySpans;
            int? parentImageCol = null, childImageCol = null;
            switch (parentPos)
            {
            case ImagePos.None:
                switch (childPos)
                {
                case ImagePos.None:         numCols = 4; summaryCol = 1; summarySpans = 3; parentImageSpans = 1; childSummaryCol = 3; childSummarySpans = 1; break;
                case ImagePos.Left:         numCols = 5; summaryCol = 1; summarySpans = 4; parentImageSpans = 1; childSummaryCol = 4; childSummarySpans = 1; childImageCol = 3; break;
                case ImagePos.Right: default:   numCols = 5; summaryCol = 1; summarySpans = 4; parentImageSpans = 1; childSummaryCol = 3; childSummarySpans = 1; childImageCol = 4; break;
                }
                break;
            case ImagePos.Left:
                switch (childPos)
                {
                case ImagePos.None:          numCols = 4; summaryCol = 3; summarySpans = 1; parentImageSpans = 2; childSummaryCol = 3; childSummarySpans = 1; parentImageCol = 1; break;
                case ImagePos.Left:          numCols = 5; summaryCol = 3; summarySpans = 2; parentImageSpans = 2; childSummaryCol = 4; childSummarySpans = 1; parentImageCol = 1; childImageCol = 3; break;
                case ImagePos.Right: default:    numCols = 5; summaryCol = 3; summarySpans = 1; parentImageSpans = 2; childSummaryCol = 3; childSummarySpans = 1; parentImageCol = 1; childImageCol = 4; break;
                }
                break;
            case ImagePos.Right: default:
                switch (childPos)
                {
                case ImagePos.None:          numCols = 5; summaryCol = 1; summarySpans = 3; parentImageSpans = 1; childSummaryCol = 3; childSummarySpans = 2; parentImageCol = 4; break;
                case ImagePos.Left:          numCols = 6; summaryCol = 1; summarySpans = 4; parentImageSpans = 1; childSummaryCol = 4; childSummarySpans = 2; parentImageCol = 5; childImageCol = 3; break;
                default:
                case ImagePos.Right:         numCols = 5; summaryCol = 1; summarySpans = 3; parentImageSpans = 1; childSummaryCol = 3; childSummarySpans = 1; parentImageCol = 4; childImageCol = 4; break;
                }
                break;
            }

            // An empty default paragraph is added and closed right away before the table of a new
            // generation.
            if (addHeader)
                renderer.AddParagraph(STYLE_ID_DEFAULT_PAR).Dispose();

            using (var table = renderer.AddTable(numCols))
            {
                const double widthNum = 45.0;
                const double widthName = 45.0;
                const double widthAge = 30.0;
                double childImageSz = Context.ChildImageSize;

                const double childImageBorderSz = 4;
                // Child images are drawn 4 points smaller on each side than ChildImageSize, e.g.
                // 60 gives 52.
                double childImageSzInner = childImageSz - 2 * childImageBorderSz;

                const double parentImageBorderSz = childImageBorderSz;
                double genTotalWidth = widthName + widthAge;
                // 75 points is the combined width of columns 1 and 2, which a left parent image
                // spans; e.g. ParentImageSize 100 gives min(75,108)=75 and an image of 67, while
                // 50 gives 58 and 50.
                double parentImageColWidth = Math.Min(genTotalWidth, Context.ParentImageSize + 2 * parentImageBorderSz);
                double parentImageSz = parentImageColWidth - 2 * parentImageBorderSz;

                // Column 3 holds the child image when child images are on the left; otherwise it
                // is the stretching summary column.
                var widths = new List<TableColumnWidth>
                {
                    TableColumnWidth.FromPoints(widthNum),
                    TableColumnWidth.FromPoints(widthName),
                    TableColumnWidth.FromPoints(widthAge),
                    childPos != ImagePos.Left ? TableColumnWidth.FromStar(1) : TableColumnWidth.FromPoints(childImageSz)
                };
                // Column 4 stretches when child images are left. Otherwise it holds the parent
                // image (right) or the child image; with both on the right they share this column
                // at the parent width.
                if (numCols >= 5)
                {
                    if (childPos == ImagePos.Left)
                        widths.Add(TableColumnWidth.FromStar(1));
                    else
                        widths.Add(TableColumnWidth.FromPoints(parentPos == ImagePos.Right ? parentImageColWidth : childImageSz));
                }
                // Only the parent-right, child-left layout has a sixth column, for the parent
                // image.
                if (numCols >= 6)
                    widths.Add(TableColumnWidth.FromPoints(parentImageColWidth));

                table.SetWidth(100, SizeUnit.Percent);
                table.SetColumnWidths(widths.ToArray());

                if (addHeader)
                {
                    using (var row = table.AppendTableHeader())
                    {
                        var cell = row.CellAtIndex(0);
                        // The header row spans all columns; GenIndex 0 shows as the localized word
                        // for generation followed by 1.
                        cell.SetSpans(numCols, 1);
                        using (var par = cell.AddParagraph(STYLE_ID_GENERATION_HEADER))
                            par.AddText($"{Themes.Localized.Get("Generation")} {mainItem.GenIndex + 1}");
                    }
                }

                using (var row = table.AppendRow())
                {
                    var cell = row.CellAtIndex(PARENT_NUM_COL);
                    cell.SetVerticalAlignment(VerticalAlignment.Top);
                    using (var par = cell.AddParagraph(STYLE_ID_DEFAULT_PAR))
                        par.AddText(mainItem.NumberString);

                    cell = row.CellAtIndex(summaryCol);
                    cell.SetSpans(summarySpans, 1);
                    mainItem.Summary.RenderToContent(cell, STYLE_ID_DEFAULT_PAR, this, renderContext);

                    // Image paragraphs are right-aligned when the paragraph exposes a format; a
                    // null Format skips the alignment only.
                    if (parentImageCol.HasValue)
                    {
                        cell = row.CellAtIndex(parentImageCol.Value);
                        cell.SetSpans(parentImageSpans, 1);
                        using (var par = cell.AddParagraph())
                        {
                            par.Format?.SetTextAlignment(HorizontalAlignment.Right);
                            par.AddImage(mainItem.ImageInfo, parentImageSz);
                        }
                    }
                }

                foreach (var childInfo in spouseInfos)
                {
                    RelationshipChildrenItem relItem = childInfo.Item1;
                    if (relItem != null)
                    {
                        using (var row = table.AppendRow())
                        {
                            var cell = row.CellAtIndex(CHILD_NUM_COL);
                            // The relationship header starts at column 1 and spans the rest,
                            // leaving the number column empty.
                            cell.SetSpans(numCols - 1, 1);
                            relItem.Header.RenderToContent(cell, STYLE_ID_SPOUSE_CHILDREN, this, renderContext);
                        }
                    }

                    List<GenealogyChildItem> list = childInfo.Item2;
                    if (list != null)
                    {
                        // Each child gets its own row: number, index, summary and an optional
                        // image.
                        for (int idx = 0; idx < list.Count; idx++)
                        {
                            GenealogyChildItem childItem = list[idx];
                            using (var row = table.AppendRow())
                            {
                                var cell = row.CellAtIndex(CHILD_NUM_COL);
                                cell.SetVerticalAlignment(VerticalAlignment.Top);
                                using (var par = cell.AddParagraph(STYLE_ID_CHILD_BASE))
                                    par.AddText(childItem.NumberString);

                                cell = row.CellAtIndex(CHILD_INDEX_COL);
                                cell.SetVerticalAlignment(VerticalAlignment.Top);
                                using (var par = cell.AddParagraph(STYLE_ID_CHILD_BASE))
                                    par.AddText(childItem.ChildIndex);

                                cell = row.CellAtIndex(childSummaryCol);
                                cell.SetSpans(childSummarySpans, 1);
                                childItem.Summary.RenderToContent(cell, STYLE_ID_CHILD, this, renderContext);

                                // Unlike the parent image, the child image cell has no span set,
                                // so it uses a single column.
                                if (childImageCol.HasValue)
                                {
                                    cell = row.CellAtIndex(childImageCol.Value);
                                    using (var par = cell.AddParagraph())
                                    {
                                        par.Format?.SetTextAlignment(HorizontalAlignment.Right);
                                        par.AddImage(childItem.ImageInfo, childImageSzInner);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        protected class GenerationHeader : ReportTableHeader
        {
            internal GenerationHeader(string headerId, bool isFirst, bool firstOnPage, ReportContext ctx) :
                base(isFirst, firstOnPage, ctx)
            {
                // headerId must be an integer string, or Int32.Parse throws; "0" becomes
                // generation 1.
                int genIdx = Int32.Parse(headerId) + 1;
                SetHeaderText($"{Themes.Localized.Get("Generation")} {genIdx}");
            }
        }

        private enum ImagePos { None, Left, Right }
    }

    /// <summary>
    /// Gives a 1-unit bottom border when the bound GenealogyReportContext has
    /// ShowGenerationDividerLine set; any other value, null included, gets zero thickness.
    /// </summary>
    public class GenealogyGenBorderThicknessConverter :
        System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            return (value as GenealogyReportContext)?.ShowGenerationDividerLine ?? false ?
                       _bordered :
                       _unbordered;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture) =>
            throw new NotImplementedException();

        private System.Windows.Thickness _unbordered;
        private System.Windows.Thickness _bordered = new System.Windows.Thickness(0.0, 0.0, 0.0, 1.0);
    }

    /// <summary>
    /// Sets only the top margin from the paragraph's TopSpacing relative to the TextBlock's font
    /// size. Example: FontSize 12 gives 12 for Full and 6 for Half.
    /// </summary>
    public class GenealogyParagraphMarginConverter :
        System.Windows.Data.IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            System.Windows.Thickness margin = new System.Windows.Thickness();
            // Returns zero thickness when the value is not a TextBlock or its DataContext is not a
            // ParagraphWithInlines.
            if (value is System.Windows.Controls.TextBlock textBlock)
            {
                if (textBlock.DataContext is ParagraphWithInlines par)
                {
                    double fontSz = textBlock.FontSize;
                    double spacing = 0;
                    // TopSpacing values other than Full and Half leave the spacing at 0.
                    switch (par.TopSpacing)
                    {
                    case FTM.Shared.PersonFormatUtilities.ParagraphSpacing.Full:
                        spacing = fontSz;
                        break;
                    case FTM.Shared.PersonFormatUtilities.ParagraphSpacing.Half:
                        spacing = fontSz * 0.5;
                        break;
                    }
                    margin.Top = spacing;
                }
            }
            return margin;
        }

        /// <summary>
        /// Conversion is one-way; bindings using this converter must not write back.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter,
                                  System.Globalization.CultureInfo culture) =>
            throw new NotImplementedException();
    }
}
