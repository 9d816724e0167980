/*
 * Implements the media-usage report. The report class loads the MediaUsage resources and builds
 * its context and source. The source turns prototypes into items on request and renders each item
 * as a table with an image beside its title and labeled rows. The source also supports a no-data
 * report built from a bare MediaUsageItem. OwnerCanBeIncluded and its helpers decide whether an
 * owner object ties back to an included person, following facts, citations and sources to the
 * person or relationship behind them.
 */
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.Shared;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.ReportsWPF.Common;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using ReportOptions = FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.Workspace.Publish.Reports.MediaUsage
{
    public class MediaUsageReport : BaseReport<MediaUsageContext, MediaUsageSource>
    {
        #region Constructor
        /// <summary>
        /// Do not call directly, use ReportFamily.CreateReport instead
		/// </summary>
        internal MediaUsageReport(IDataService ds) : base(ds) { }
        #endregion

        #region Protected Implementation
        protected override XAMLResource LoadResources()
        {
            return new XAMLResource(this.UriStringForReportResources("MediaUsage"));
        }
        protected override MediaUsageContext CreateContext()
        {
            return new MediaUsageContext(this.DataService);
        }
        protected override MediaUsageSource CreateSource()
        {
            return new MediaUsageSource(this.Context);
        }
        #endregion
    }

    public class MediaUsageSource : BaseReportSource<MediaUsageContext>
    {
        public MediaUsageSource(MediaUsageContext ctx) : base(ctx) { }

        /// <summary>
        /// Zero items are reported while this is null.
        /// </summary>
        private List<MediaUsageItemPrototype> _prototypes = null;

        protected override int ItemsCountImpl
        {
            get
            {
                return _prototypes?.Count ?? 0;
            }
        }

        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            // Each request creates a fresh item from its prototype, with the requested index.
            return _prototypes[idx].CreateItem(idx, this.Context);
        }
        protected override bool IsNoDataReportSupported
        {
            get { return true; }
        }
        protected override ReportDataItem CreateNoDataReportItemImpl()
        {
            // A bare item with index 0 and no data of its own.
            return new MediaUsageItem(0, this.Context);
        }

        // Potentially recursive
        private bool OwnerCanBeIncluded(object owner)
        {
            // Each branch needs both a matching type and its Show flag. A type whose flag is off
            // falls through to the later checks and ends false unless it also matches one of them.
            // The checks run in the order person, relationship, fact, citation, source.
            if (owner == null)
                return false;

            bool result = false;
            if (owner is IPerson && Context.ShowPersonMedia)
                result = LookupPerson((int)((IPerson)owner).ID);
            else if (owner is IRelationship && Context.ShowRelationshipMedia)
                result = RelationshipContainsIncludedPerson((IRelationship)owner);
            else if (owner is IFact && Context.ShowFactMedia)
            {
                // A fact counts through its owner, which may be a relationship or a person; any
                // other owner leaves it false.
                object factOwner = (owner as IOwned)?.Owner;
                if (factOwner is IRelationship && RelationshipContainsIncludedPerson((IRelationship)factOwner))
                    result = true;
                else if (factOwner is IPerson && LookupPerson((int)((IPerson)factOwner).ID))
                    result = true;
            }
            else if (owner is ICitation && Context.ShowCitationMedia)
            {
                // A citation counts when any place that references it has an owner that itself
                // qualifies, which recurses back into this method.
                IList<ICitation> refs = Context.DataService.Citations.GetReferences(owner as ICitation);
                foreach (ICitation c in refs)
                {
                    object citationOwner = (c as IOwned)?.Owner;
                    if (citationOwner != null && OwnerCanBeIncluded(citationOwner))
                    {
                        result = true;
                        break;
                    }
                }
            }
            else if (owner is IMasterSource && Context.ShowSourceMedia)
            {
                // A master source without a citation manager is rejected. Otherwise it qualifies
                // when any associated citation qualifies through the citation branch, which also
                // needs ShowCitationMedia.
                CitationManager cManager = (owner as ICitationContainer)?.Citations;
                if (cManager == null)
                    return false;
                foreach (ICitation c in cManager.GetAssociatedCitations())
                {
                    if (OwnerCanBeIncluded(c))
                    {
                        result = true;
                        break;
                    }
                }
            }

            return result;
        }
        private bool LookupPerson(int id)
        {
            // With AllIndividuals, every person is included without consulting PersonsLookup.
            if (Context.IndividualsToInclude == ReportOptions.IndividualsToInclude.AllIndividuals)
                return true;

            return Context.PersonsLookup.ContainsKey(id);
        }
        private bool RelationshipContainsIncludedPerson(IRelationship relationship)
        {
            bool result = false;
            if (relationship != null)
            {
                // A relationship with one partner checks that partner; with two partners it is
                // included when either is; with none it is false.
                if (relationship.Primary != null && relationship.Secondary == null)
                    result = LookupPerson((int)relationship.Primary.ID);
                else if (relationship.Primary == null && relationship.Secondary != null)
                    result = LookupPerson((int)relationship.Secondary.ID);
                else if (relationship.Primary != null && relationship.Secondary != null)
                    result = (LookupPerson((int)relationship.Primary.ID) || LookupPerson((int)relationship.Secondary.ID));
            }
            return result;
        }

        protected override void RenderItem(ReportDataItem inItem, IContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            MediaUsageItem item = inItem as MediaUsageItem;
            using (ITable table = renderer.AddTable(5))
            {
                table.SetWidth(100.0, SizeUnit.Percent);
                // The columns are a 120 pt image, a spacer, 100 pt labels, a spacer and star-sized
                // values.
                table.SetColumnWidths(new TableColumnWidth[]{
                    TableColumnWidth.FromPoints(1.5 * 80), // Images
                    TableColumnWidth.FromPoints(8), // Spacer
                    TableColumnWidth.FromPoints(100), // Labels
                    TableColumnWidth.FromPoints(8), // Spacer
                    TableColumnWidth.FromStar(1),
                 });

                // The image cell spans the title row plus one row per data item, so three items
                // give four rows.
                int nspan = (item.Items?.Count ?? 0) + 1;
                using (ITableRow row = table.AppendRow())
                {
                    // With separators on, every cell of the title row gets a bottom border in
                    // kSeparatorColor.
                    if (Context.DisplaySeparators)
                    {
                        for (int i = 0; i < table.ColumnsCount; i++)
                        {
							row.CellAtIndex(i).SetBorder(RectSide.Bottom, 1, kSeparatorColor);
                        }
                    }

                    ITableCell cell = row.CellAtIndex(0);
                    cell.SetSpans(1, nspan);
                    using (IParagraph ph = cell.AddParagraph(STYLE_ID_DEFAULT_PAR))
                    {
                        // The image is placed at a fixed 120 by 120 pt, matching the first
                        // column's width.
                        ph.AddImage(item.ImageInfo, 1.5 * 80, 1.5 * 80);
                    }

                    cell = row.CellAtIndex(2);
                    // The title spans the label, spacer and value columns.
                    cell.SetSpans(3, 1);
                    cell.AddParagraphText(item.Title, STYLE_ID_DEFAULT_HEADER);
                }
                // Other items
                if (item.Items != null)
                {
                    foreach (MediaDataItem ind in item.Items)
                    {
                        using (ITableRow row = table.AppendRow())
                        {
                            // Data rows leave the image column to the spanning cell and fill only
                            // the label and value columns.
                            ITableCell cell = row.CellAtIndex(2);
                            cell.AddParagraphText(ind.Label, STYLE_ID_DEFAULT_LABEL);
                            cell = row.CellAtIndex(4);
                            MediaDataItemStyled styled = ind as MediaDataItemStyled;
                            if (styled != null)
                                styled.StyledText.RenderToContent(cell, STYLE_ID_DEFAULT_PAR, this, renderContext);
                            else
                                cell.AddParagraphText(ind.Text, STYLE_ID_DEFAULT_PAR);
                        }
                    }
                }
            }
            // The empty paragraph separates this item's table from the next one.
            using (IParagraph sep = renderer.AddParagraph(STYLE_ID_DEFAULT_PAR))
            {
                // Empty line
            }
        }
    }
}
