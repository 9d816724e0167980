/*
 * Lists marriages for the people the base data source selects, with one four-column table row per
 * relationship: husband, wife, marriage date and relation. LoadItemsSource fetches the
 * relationships for PersonIds, and both the item count and item creation read that list, so before
 * loading the count is zero. An empty report can still produce a no-data item. TryIndexPersons and
 * RenderItem both feed partner IDs to the person index.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using System.Windows.Documents;
using FTM.Data;
using FTM.Shared;
using FTM.Themes;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Reports;
using IParagraph = FTM.BaseWPF.Reports.Document.IParagraph;

using BaseDataItem = FTM.Workspace.Publish.Reports.ListOfIndividuals.BaseDataItem;
using IndexListType = FTM.UI.PublishModule.Models.ReportOptions.IndexListType;
using ListSortOrder = FTM.UI.PublishModule.Models.ReportOptions.ListSortOrder;

namespace FTM.Workspace.Publish.Reports.Marriage
{
    public class MarriageSource : PersonsDataSource<MarriageReportContext>
    {
        /// <summary>
        /// Taken from db.Relationships with "as", so it is null when the manager does not implement
        /// IFtmRelationshipManager.
        /// </summary>
        readonly IFtmRelationshipManager _manager;
        IList<IRelationship> _relationships;

        protected override int ItemsCountImpl
        {
            get
            {
                return _relationships?.Count ?? 0;
            }
        }
        
        /// <summary>
        /// idx is a zero-based position in the loaded relationship list and is also the item's ID.
        /// </summary>
        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            return new MarriageDataItem(_relationships[idx], idx, Context);
        }

        protected override bool IsNoDataReportSupported
        {
            get
            {
                return true;
            }
        }

        protected override ReportDataItem CreateNoDataReportItemImpl()
        {
            return MarriageDataItem.CreateItemWithoutData(0, Context);
        }

        public MarriageSource(MarriageReportContext ctx, IDataService db) : base(ctx, db.People)
        {
            _manager = db.Relationships as IFtmRelationshipManager;
            // Registers the header row under the "MarriageReportHeader" template.
            AddTableHeader(MarriageDataItem.HEADER,"MarriageReportHeader");
        }

        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            // The base load runs first so that PersonIds is filled before the relationships are
            // fetched for it.
            base.LoadItemsSource(src, token);
            var sortSecondary = Context.SortBySecondary;
            _relationships = _manager.GetReleatedRelationshipsSync(PersonIds.ToList(), sortSecondary).ToList();
        }
        
        protected override BaseReportSource<MarriageReportContext>.HeaderInfo[] GetDocumentColumns(FTM.BaseWPF.Reports.Document.IContentRendererProvider provider)
        {
            // Star widths 10, 10, 7 and 9 share 36 parts, so the name columns get about 28% each,
            // the date about 19% and the relation 25%.
            return new System.Collections.Generic.List<BaseReportSource<MarriageReportContext>.HeaderInfo>
            {
                new BaseReportSource<MarriageReportContext>.HeaderInfo(Localized.Get("Husband"), FTM.BaseWPF.Reports.Document.TableColumnWidth.FromStar(10)),
                new BaseReportSource<MarriageReportContext>.HeaderInfo(Localized.Get("Wife"), FTM.BaseWPF.Reports.Document.TableColumnWidth.FromStar(10)),
                new BaseReportSource<MarriageReportContext>.HeaderInfo(Localized.Get("Marriage Date"), FTM.BaseWPF.Reports.Document.TableColumnWidth.FromStar(7)),
                new BaseReportSource<MarriageReportContext>.HeaderInfo(Localized.Get("Relation"), FTM.BaseWPF.Reports.Document.TableColumnWidth.FromStar(9)),
            }.ToArray();
        }


        internal override bool TryIndexPersons(IBaseReportRenderContext brrc)
        {
            if (_relationships != null)
            {
                foreach (IRelationship rel in _relationships)
                {
                    // Either partner may be missing, and only the partners present are indexed.
                    if (rel.Primary != null)
                    {
                        brrc.ProcessPersonIndex(null, rel.Primary.ID);
                    }
                    if (rel.Secondary != null)
                    {
                        brrc.ProcessPersonIndex(null, rel.Secondary.ID);
                    }
                }
            }

            return true;
        }

        protected override void RenderItem(ReportDataItem inItem,
            BaseReportSource<MarriageReportContext>.TableRowProvider rowProvider,
            FTM.BaseWPF.Reports.Document.IDocumentRenderContext renderContext)
        {
            MarriageDataItem item = inItem as MarriageDataItem;
            // Items that are not MarriageDataItem, such as the no-data item if it is of another
            // type, render no row.
            if (item == null) return;

            var row = rowProvider.GetNewRow();
            // The two name cells register their paragraphs with the person index. The date and
            // status cells are styled text only.
            using (IParagraph p = row.CellAtIndex(0).AddParagraph())
            {
                p.AddStyledText(item.PrimaryName, STYLE_ID_PERSON_NAME_BASE);
                (renderContext as IBaseReportRenderContext)?.ProcessPersonIndex(p, item.PrimaryID);
            }
            using (IParagraph row2 = row.CellAtIndex(1).AddParagraph())
            {
                row2.AddStyledText(item.SecondaryName, STYLE_ID_PERSON_NAME_BASE);
                (renderContext as IBaseReportRenderContext)?.ProcessPersonIndex(row2, item.SecondaryID);
            }
            using (IParagraph row3 = row.CellAtIndex(2).AddParagraph())
                row3.AddStyledText(item.MarriageDate, STYLE_ID_DATE);
            using (IParagraph row4 = row.CellAtIndex(3).AddParagraph())
                row4.AddStyledText(item.MarriageStatus, STYLE_ID_DEFAULT_RUN);
        }
    }
}
