/*
 * Supplies the undocumented-facts report. The loaded source is a dictionary of persons keyed by
 * ID. The fact manager returns person-and-fact pairs for those IDs, taking the preferred-facts
 * option into account. One prototype is built per pair, a table header is registered for each new
 * header ID, and the prototypes are sorted and chained with AdjustWithPrevious. Document output
 * walks the items in order, writes a person header whenever the table ID changes, and emits each
 * person's buffered facts as a two-column table.
 */
using System.Collections.Generic;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Markup;
using System.Xaml;

using FTM.BaseWPF.Reports;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.Shared.PersonFormatUtilities;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.ReportsWPF.Common;
using FTM.UI.PublishModule.Utilities;

using TaldaTor.Shared.Data;

namespace FTM.Workspace.Publish.Reports.SourceUndocFacts
{
    public class SourceUndocFactsSource : BaseReportSource<SourceUndocFactsContext>
    {
        public SourceUndocFactsSource(SourceUndocFactsContext ctx) : base(ctx) { }

        #region Items

        /// <summary>
        /// This stays null when no facts are returned, which leaves ItemsCount at 0 and lets the
        /// no-data item stand in.
        /// </summary>
        List<SourceUndocFactsItemPrototype> _prototypes;
        /// <summary>
        /// Maps each header ID to the first prototype seen for it, and supplies the person's name
        /// and the person for headers.
        /// </summary>
        Dictionary<string, SourceUndocFactsItemPrototype> _headerProtos;

        protected override int ItemsCountImpl
        {
            get { return _prototypes?.Count ?? 0; }
        }
        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            return _prototypes[idx].CreateItem(idx, this.Context);
        }

        protected override bool IsNoDataReportSupported { get { return true; } }
        protected override ReportDataItem CreateNoDataReportItemImpl()
        {
            return SourceUndocFactsItem.CreateItemWithoutData(0, this.Context);
        }

        #endregion

        #region Data Load

        protected override void LoadItemsSource(object src, System.Threading.CancellationToken token)
        {
            // The base load runs first, and this source then rebuilds its own state from scratch.
            base.LoadItemsSource(src, token);

            _prototypes = null;
            _headerProtos = new Dictionary<string, SourceUndocFactsItemPrototype>();
            // src must be a read-only dictionary of persons keyed by ID. Any other type throws
            // InvalidCastException.
            var persons = (IReadOnlyDictionary<int, TaldaTor.Shared.Interfaces.IPerson>)src;

            var personIds = persons.Keys;
            var nameFormat = ReportUtils.PersonFormatInfoFactory(new FTM.Charting.Shared.Models.IncludedItemOptions());

            // If the fact manager does not implement the reporting interface, loading stops with
            // no prototypes.
            if (!(Context.DataService.Facts is FTM.Data.IFtmFactManagerForReports factMgr))
                return;

            var items = factMgr.GetPersonFactsForUnDocumentedFactsReport(personIds, Context.PreferredFactsOnly);
            foreach (var kvp in items)
            {
                // Each pair holds a person ID and a fact. The ID must be a key of persons, or the
                // indexer throws KeyNotFoundException.
                var person = persons[kvp.Item1];
                var fact = kvp.Item2;
                if (_prototypes == null)
                {
                    _prototypes = new List<SourceUndocFactsItemPrototype>();
                }

                var proto = new SourceUndocFactsItemPrototype(person, fact, nameFormat);
                _prototypes.Add(proto);

                string key = proto.HeaderID;
                // Only the first prototype of a header ID registers a header, so each person gets
                // one table header.
                if (!_headerProtos.ContainsKey(key))
                {
                    AddTableHeader(key, "SourceUndocFactsHeader");
                    _headerProtos[key] = proto;
                }
                     
            }

            // Sorting must come before AdjustWithPrevious, which relies on adjacent prototypes in
            // their final order.
            _prototypes?.Sort();

            if (_prototypes != null)
            {
                SourceUndocFactsItemPrototype prev = null;
                foreach (var proto in _prototypes)
                {
                    proto.AdjustWithPrevious(prev);
                    prev = proto;
                }
            }
        }

        public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage)
        {
            // A known header ID gets the person's name, with a hyperlink to the person. Any other
            // ID falls back to the base header.
            if (_headerProtos.TryGetValue(headerId, out SourceUndocFactsItemPrototype hpar))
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

            // The label paragraphs are indented 6.0 on the left for the label column of the fact
            // tables.
            var pstyle = part.GetParagraphStyle(STYLE_ID_DEFAULT_LABEL);
            pstyle.ParagraphFormat.SetIndentation(firstLine: null, left: 6.0, right: null);
        }

        /// <summary>
        /// Buffers the items of the person being rendered, between changes of table ID.
        /// </summary>
        List<SourceUndocFactsItem> factItems = null;

        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            string currHeaderId = null;

            // Items are created through CreateItemAtIndex in index order, which is the sorted
            // prototype order, so a person's facts arrive together.
            for (int idx = 0; idx < this.ItemsCount; idx++)
            {
                var item = (SourceUndocFactsItem)CreateItemAtIndex(idx);

                // A new table ID flushes the previous person's facts before the new header is
                // written. Items that share an ID collect in the buffer.
                if (currHeaderId == null || !currHeaderId.Equals(item.TableId))
                {
                    RenderFactItemsBlock(renderer);

                    currHeaderId = item.TableId;
                    factItems?.Clear();

                    // render person header
                    if (currHeaderId != null && _headerProtos.TryGetValue(currHeaderId, out SourceUndocFactsItemPrototype hpar))
                    {
                        using (IParagraph hpara = renderer.AddParagraph(STYLE_ID_CONTENTS_HEADER))
                        {
                            hpara.AddStyledText(hpar.PersonName, STYLE_ID_PERSON_NAME_BASE);

                            (renderContext as IBaseReportRenderContext)?.ProcessPersonIndex(hpara, hpar.Person.ID);
                        }
                    }

                }

                if (factItems == null)
                {
                    factItems = new List<SourceUndocFactsItem>();
                }
                factItems.Add(item);
            }

            // Flushes the last person's facts. The buffer is then dropped so the next render
            // starts without one.
            RenderFactItemsBlock(renderer);
            factItems = null;
        }

        void RenderFactItemsBlock(IContentRenderer renderer)
        {
            // An empty or missing buffer writes nothing, which covers the first header change.
            if ((factItems?.Count ?? 0) == 0)
                return;

            // The table spans the full width, with a fixed 70-point label column and a value
            // column that takes the rest.
            using (var ftable = renderer.AddTable(2))
            {
                ftable.SetWidth(100.0, SizeUnit.Percent);
                ftable.SetColumnWidths(TableColumnWidth.FromPoints(70.0), TableColumnWidth.FromStar(1.0));

                // Each item gets exactly one fact row. These tables have no citation, rating or
                // notes rows.
                foreach (SourceUndocFactsItem factItem in factItems)
                {
                    using (var factRow = ftable.AppendRow())
                    {
                        factRow.CellAtIndex(0).AddParagraphText(text: factItem.FactLabel, STYLE_ID_DEFAULT_LABEL);
                        factRow.CellAtIndex(1).AddParagraphText(text: factItem.FactText, STYLE_ID_DEFAULT_PAR);
                    }
                }
            }
        }

        #endregion
    }
}
