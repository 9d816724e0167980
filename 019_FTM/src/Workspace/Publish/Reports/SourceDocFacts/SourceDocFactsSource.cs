/*
 * Supplies the documented-facts report. While the base load runs, AppendCitation receives each
 * citation, builds one prototype for it and registers a person table header the first time a
 * header ID appears. After loading, the prototypes are sorted and chained through
 * AdjustWithPrevious to number the citations, and the items are created on demand by index. For
 * document output, items are buffered per fact and written as two-column tables. A block is
 * flushed whenever an item carrying fact info begins, and once more at the end. Person headers
 * come from the first prototype recorded for each header ID.
 */
using System.Collections.Generic;
using System.Threading;

using FTM.BaseWPF.Reports;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.Reports.Export.CSV;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.ReportsWPF.Common;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.SourceDocFacts
{
    public class SourceDocFactsSource : SourcesBaseSource<SourceDocFactsContext>
    {
        #region Items

        /// <summary>
        /// This stays null until the first citation arrives, so ItemsCount is 0 after a load that
        /// finds no citations.
        /// </summary>
        List<SourceDocFactsItemPrototype> _prototypes;

        protected override int ItemsCountImpl
        {
            get { return _prototypes?.Count ?? 0; }
        }

        /// <summary>
        /// Items are built on request from the sorted list, so idx refers to the order after
        /// sorting and numbering.
        /// </summary>
        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            return _prototypes[idx].CreateItem(idx, this.Context);
        }
        #endregion

        #region Load Source

        PersonFormatInfo _nameFormat;
        /// <summary>
        /// Maps each header ID to the first prototype appended for it. Table headers and rendered
        /// person headers read the name and the person from that prototype.
        /// </summary>
        Dictionary<string, SourceDocFactsItemPrototype> _headerProtos;

        public SourceDocFactsSource(SourceDocFactsContext ctx) : base(ctx) { }

        protected override bool IsNoDataReportSupported { get { return true; } }
        /// <summary>
        /// With no prototypes, a single placeholder item at index 0 stands in for the report.
        /// </summary>
        protected override ReportDataItem CreateNoDataReportItemImpl()
        {
            return SourceDocFactsItem.CreateItemWithoutData(0, this.Context);
        }

        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            // The filter option is captured for this load, so later changes to it take effect only
            // after the items are invalidated and loaded again.
            _preferredFactsOnly = Context.PreferredFactsOnly;

            // The state is reset before the base load because AppendCitation fills these
            // collections. The header map must exist before the first citation arrives.
            _prototypes = null;
            _headerProtos = new Dictionary<string, SourceDocFactsItemPrototype>();
            _nameFormat = ReportUtils.PersonFormatInfoFactory(new FTM.Charting.Shared.Models.IncludedItemOptions());

            base.LoadItemsSource(src, token);

            // Sorting must come before numbering, since AdjustWithPrevious compares each prototype
            // with its neighbour in the final order.
            _prototypes?.Sort();

            if (_prototypes != null)
            {
                // The first prototype gets null as its predecessor and so starts at index 1.
                SourceDocFactsItemPrototype prev = null;
                foreach (var proto in _prototypes)
                {
                    proto.AdjustWithPrevious(prev);
                    prev = proto;
                }
            }
        }

        protected override void AppendCitation(ICitation citation, IFact fact, IPerson person)
        {
            // A fact without a citation produces no entry in this report.
            if (citation == null)
                return;

            if (_prototypes == null)
            {
                _prototypes = new List<SourceDocFactsItemPrototype>();
            }

            var proto = new SourceDocFactsItemPrototype(person, fact, citation, _nameFormat);
            _prototypes.Add(proto);

            string key = proto.HeaderID;
            // Only the first prototype with a given header ID registers a header. Later prototypes
            // of the same person share that header.
            if (!_headerProtos.ContainsKey(key))
            {
                AddTableHeader(key, "SourceDocFactsHeader");
                _headerProtos[key] = proto;
            }
        }

        public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage)
        {
            // A known header ID gets the person's name, with a hyperlink to the person. Any other
            // ID falls back to the base header.
            if (_headerProtos.TryGetValue(headerId, out SourceDocFactsItemPrototype hpar))
            {
                return new ReportTableHeader(
                    hpar.PersonName, FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(hpar.Person), isFirst: firstTime, firstOnPage: firstOnPage, this.Context);
            }

            return base.CreateTableHeader(headerId, firstTime, firstOnPage);
        }
        #endregion

        #region Rendering

        internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
        {
            base.SetupDocumentPart(part, callbacks);

            // The label paragraphs are indented 6.0 on the left. They fill the label column of
            // every fact table.
            var pstyle = part.GetParagraphStyle(STYLE_ID_DEFAULT_LABEL);
            pstyle.ParagraphFormat.SetIndentation(firstLine: null, left: 6.0, right: null);
        }

        protected override void RenderHeaderWithId(string headerId, IContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            if (_headerProtos.TryGetValue(headerId, out SourceDocFactsItemPrototype hpar))
            {
                // The header paragraph shows the person's name and is added to the person index
                // when the render context supports it.
                using (IParagraph hpara = renderer.AddParagraph(STYLE_ID_CONTENTS_HEADER))
                {
                    hpara.AddStyledText(hpar.PersonName, STYLE_ID_PERSON_NAME_BASE);

                    (renderContext as IBaseReportRenderContext)?.ProcessPersonIndex(hpara, hpar.Person.ID);
                }
            }
        }

        /// <summary>
        /// Buffers the items of the fact being rendered. RenderItem, RenderItemsDidEnd and
        /// RenderFactItemsBlock all share it.
        /// </summary>
        List<SourceDocFactsItem> factItems = null;
        protected override void RenderItem(ReportDataItem inItem, IContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // Every item of this source is a SourceDocFactsItem, so the cast is expected to hold.
            var item = (SourceDocFactsItem)inItem;
            if (item.HasFactInfo)
            {
                // first we have to render table from previous items
                RenderFactItemsBlock(renderer, renderContext);

                // then put item
                if (factItems != null)
                    factItems.Clear();
                else
                    factItems = new List<SourceDocFactsItem>();
            }

            // An item without fact info, a later citation, joins the block of the fact before it.
            factItems.Add(item);
        }

        protected override void RenderItemsDidEnd(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // render left items
            RenderFactItemsBlock(renderer, renderContext);
            // The buffer is emptied after the final flush, so a later rendering pass does not
            // repeat old items.
            factItems?.Clear();
        }

        void RenderFactItemsBlock(IContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // An empty or missing buffer writes nothing, which covers the first fact item, when
            // there is no previous block yet.
            if ((factItems?.Count ?? 0) == 0)
                return;

            // The table spans the full width, with a fixed 70-point label column and a value
            // column that takes the rest.
            using (var ftable = renderer.AddTable(2))
            {
                ftable.SetWidth(100.0, SizeUnit.Percent);
                ftable.SetColumnWidths(TableColumnWidth.FromPoints(70.0), TableColumnWidth.FromStar(1.0));

                foreach (var item in factItems)
                {
                    // The fact row appears only for the item that carries the fact, which is the
                    // first item in the block.
                    if (item.HasFactInfo)
                    {
                        using (var factRow = ftable.AppendRow())
                        {
                            factRow.CellAtIndex(0).AddParagraphText(text: item.FactLabel, STYLE_ID_DEFAULT_LABEL);
                            factRow.CellAtIndex(1).AddParagraphText(text: item.FactText, STYLE_ID_DEFAULT_PAR);
                        }
                    }

                    // Each buffered item adds a citation row. Its label is the citation number, or
                    // empty for a fact with a single citation.
                    using (var citation = ftable.AppendRow())
                    {
                        citation.CellAtIndex(0).AddParagraphText(text: item.CitationIndex, STYLE_ID_DEFAULT_LABEL);
                        citation.CellAtIndex(1).AddParagraphText(text: item.CitationString, STYLE_ID_DEFAULT_PAR);
                    }

                    // A rating row appears only when SetRating ran, which means rating was enabled
                    // and the citation had evidence.
                    if (!string.IsNullOrWhiteSpace(item.Rating))
                    {
                        using (var trat = ftable.AppendRow())
                        {
                            trat.CellAtIndex(0).AddParagraphText(text: item.RatingLabel, STYLE_ID_DEFAULT_LABEL);
                            using (var para = trat.CellAtIndex(1).AddParagraph(STYLE_ID_DEFAULT_PAR))
                            {
                                // CSV output gets only the rating text, without the star glyphs
                                // and the tab after them.
                                if (!(renderer is CSVExporter))
                                {
                                    para.AddStyledText(item.Rating, STYLE_ID_SYMBOLS);
                                    para.AddTab();
                                }
                                para.AddStyledText(item.RatingString, STYLE_ID_DEFAULT_RUN);
                            }
                        }
                    }

                    if (!item.Notes.IsEmpty)
                    {
                        using (var tnote = ftable.AppendRow())
                        {
                            var ncell = tnote.CellAtIndex(0);
                            ncell.AddParagraphText(text: item.NotesLabel, STYLE_ID_DEFAULT_LABEL);
                            ncell = tnote.CellAtIndex(1);

                            // The notes are rendered as rich content into the value cell instead
                            // of plain text, so their formatting is kept.
                            item.Notes.RenderToContent(ncell, STYLE_ID_DEFAULT_PAR, this, renderContext);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
