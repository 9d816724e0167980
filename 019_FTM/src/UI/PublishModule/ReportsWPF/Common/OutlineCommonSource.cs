/*
 * Holds outline rows as OutlineItemPrototype entries, which AddProto appends after LoadItemsSource
 * clears the list. A prototype becomes an OutlineCommonItem only when its index is requested,
 * using the name options, name format and contents builder that loading set up. The same
 * prototypes supply the persons for the index. RenderDocumentNoTable writes each item as an
 * indented three-column table, with blank paragraphs between generations.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;


using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Shared;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Utilities;
using FTM.Workspace.Publish.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
    public class OutlineCommonSource<ContextT> : BaseReportSource<ContextT> where ContextT : OutlineCommonContext
    {
        protected IncludedItemOptions NameOptions { get; private set; }
        protected PersonFormatInfo NameFormatInfo { get; private set; }


        /// <summary>
        /// A null prototype list counts as zero items.
        /// </summary>
        protected override int ItemsCountImpl
        {
            get { return this._prototypes?.Count ?? 0; }
        }

        /// <summary>
        /// Relies on LoadItemsSource having set NameOptions, NameFormatInfo and ContentBuilder; idx
        /// must be below ItemsCountImpl.
        /// </summary>
        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            return this._prototypes[idx].CreateItem(idx, this.Context, this.NameOptions, this.NameFormatInfo, this.ContentBuilder);
        }


        // A formatter used to create a report document based on some item from the source.
        protected GenealogyContentsBuilder ContentBuilder { get; set; }

        protected IDataService DataService { get; private set; }


        private List<OutlineItemPrototype> _prototypes;


        public OutlineCommonSource(ContextT ctx, IDataService dataService)
            : base(ctx)
        {
            this.DataService = dataService;
            // Turns on the header divider in the shared context for every report built on this
            // source.
            ctx.UseHeaderDivider = true;
        }



        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            // Cleared before the base load runs, so the list holds only prototypes added after
            // this point.
            this._prototypes = null;
            base.LoadItemsSource(src, token);

            IncludedItemOptions nameFilter;
            // A missing Name entry falls back to default IncludedItemOptions, so name formatting
            // always has options.
            if (!this.Context.IncludedItemLookup.TryGetValue(FactTypeID.Name, out nameFilter))
                nameFilter = new IncludedItemOptions();

            this.NameOptions = nameFilter;

            this.NameFormatInfo = ReportUtils.PersonFormatInfoFactory(nameFilter);
            this.ContentBuilder = new OutlineContentsBuilder(this.DataService, this.Context);
        }

        internal void AddProto(OutlineItemPrototype proto)
        {
            if (this._prototypes == null)
                this._prototypes = new List<OutlineItemPrototype>();
            this._prototypes.Add(proto);
        }
        /// <summary>
        /// Each prototype adds its own persons to the index. Returns true whether or not there are
        /// any prototypes.
        /// </summary>
        internal override bool TryIndexPersons(IBaseReportRenderContext brrc)
        {
            if (this._prototypes != null)
            {
                foreach (var proto in this._prototypes)
                {
                    proto.AddIndexedPersons(brrc);
                }
            }
            return true;
        }

        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // The page width minus the left and right margins is the basis for the indent
            // percentage.
            double availablePageWidth = this.Context.PageSize.Width - this.Context.PageMargins.Left - this.Context.PageMargins.Right;

            int curGen = -1;
            for (int itemIdx = 0; itemIdx < this.ItemsCount; itemIdx++)
            {
                // A new item is created for each index, and the cast expects every item to be an
                // OutlineCommonItem.
                var item = this.CreateItemAtIndex(itemIdx) as OutlineCommonItem;

                // Indent level by integer division: an 8-character IndentString with 4 characters
                // per indent gives 2 levels, and 9 characters also gives 2.
                int spaces = ((string.IsNullOrEmpty(item.IndentString) ? 0 : item.IndentString.Length) / this.Context.NumberOfCharactersPerIndent);

                // Each level indents by the body font size in points (10 without BodyInfo), so 2
                // levels at size 12 give 24.
                double indentWidth = (this.Context.BodyInfo?.Size ?? 10) * spaces;

                double indentPercent = indentWidth / availablePageWidth;    // 0.1 ; 10%
                // Above 40% of the page, the indent share grows at half the rate and is capped at
                // 60%. For example, 0.5 becomes 0.45, and 0.9 becomes 0.65, which is then capped
                // to 0.6.
                if (indentPercent > 0.4)
                {
                    indentPercent = 0.4 + (indentPercent - 0.4) * 0.5;
                    if (indentPercent > 0.6)
                        indentPercent = 0.6;
                }
                indentPercent *= 100d;


                // A gap starts whenever Generation differs from the previous item's, so items are
                // expected to be grouped by generation.
                if (curGen != item.Generation)
                {
                    // Only add separating lines between generations, not above the first generation.
                    if (curGen >= 0)
                    {
                        // At least one blank paragraph separates generations, even when the
                        // setting is zero.
                        int numberOfBlankLines = this.Context.NumberOfBlanksLinesBetweenIndividuals;
                        if (numberOfBlankLines < 1)
                            numberOfBlankLines = 1;
                        for (int i = 0; i < numberOfBlankLines; i++)
                        {
                            using (renderer.AddParagraph(STYLE_ID_DEFAULT_PAR)) { }
                        }
                    }
                    curGen = item.Generation;
                }


                using (var table = renderer.AddTable(3))
                {
                    // The width uses the damped percentage, while SetIndent takes the undamped
                    // point width.
                    table.SetWidth(100d - indentPercent, FTM.BaseWPF.Reports.Document.SizeUnit.Percent);
                    table.SetIndent(indentWidth);
                    // The first column (30 points) holds the generation string, the second is 60
                    // points, and the third takes the rest; the summary cell spans the second and
                    // third columns.
                    table.SetColumnWidths(TableColumnWidth.FromPoints(30), TableColumnWidth.FromPoints(60), TableColumnWidth.FromStar(1));

                    using (var tr = table.AppendRow())
                    {
                        var tc = tr.CellAtIndex(0);
                        using (var par = tc.AddParagraph(STYLE_ID_DEFAULT_LABEL))
                        {
                            par.Format?.SetTextAlignment(FTM.BaseWPF.Reports.Document.HorizontalAlignment.Center);
                            par.AddText(item.GenString);
                        }
                        tc = tr.CellAtIndex(1);
                        tc.SetSpans(2, 1);

                        item.Summary.RenderToContent(tc, STYLE_ID_DEFAULT_PAR, this, renderContext);
                    }
                }
            }
        }
    }
}
