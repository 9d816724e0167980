/*
 * Produces the LDS summary table. LoadItemsSource batch-prepares selected fact types for the given
 * people and their relationships. It then turns each person into one prototype row per spouse
 * relationship, or one row without a spouse, carrying flags for which ordinance facts have a date.
 * The prototypes are sorted by last name and are the single store behind ItemsCountImpl,
 * CreateItemAtIndexImpl and TryIndexPersons. Rendering writes nine cells per row, matching the
 * nine columns of GetDocumentColumns, with the six flag columns in a centered style defined in
 * SetupDocumentPart.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.Shared;
using FTM.Themes;

namespace FTM.Workspace.Publish.Reports.LDSOSummary
{
    public class LDSOSummarySource
        : BaseReportSource<LDSOSummaryContext>
    {
        protected internal readonly ParagraphStyleID STYLE_ID_LDS = new ParagraphStyleID("LDSCellStyle");
        protected internal const string STYLE_NAME_LDS = "FTM LDS Cell Style";

        public LDSOSummarySource(LDSOSummaryContext ctx)
            : base(ctx)
        {
            AddTableHeader("LDSOSummaryHeader", "LDSOSummaryHeader");
        }
        protected override int ItemsCountImpl
        {
            // Zero until prototypes exist, including after an early return from LoadItemsSource or
            // when no person produced a row.
            get { return _prototypes != null ? _prototypes.Count : 0; }
        }

        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            // Items are made on demand from the prototype at the same index, so the index must be
            // below ItemsCountImpl.
            return _prototypes[idx].CreateItem(idx, Context);
        }

        private List<LDSOSummaryItemPrototype> _prototypes;
        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            base.LoadItemsSource(src, token);
            // Cleared first so a reload never keeps rows from a previous source.
            _prototypes = null;
            // The source must be a map from person ID to person; any other object fails this cast.
            IDictionary<int, TaldaTor.Shared.Interfaces.IPerson> personsMap = (IDictionary<int, TaldaTor.Shared.Interfaces.IPerson>)src;
            List<int> personIds = personsMap.Keys.ToList();
            Data.IFtmRelationshipManager rm = Context.DataService.Relationships as Data.IFtmRelationshipManager;
            Data.IFtmFactPrepareManager factsManager = Context.DataService.Facts as Data.IFtmFactPrepareManager;
            // Without both managers no facts can be prepared, and the report stays empty.
            if (rm == null || factsManager == null)
                return;
            List<int> peopleFactTypes = new List<int>() { 1, 2, 3, 4, 49, 8, 19, 88, 27, 43 };
            List<int> relationshipsPreparedFactTypes = new List<int>() { 74, 4 };
            // Gathers the IDs of every relationship of every listed person into a set, so a
            // relationship shared by two listed spouses is prepared once.
            IDictionary<int, IEnumerable<TaldaTor.Shared.Interfaces.IRelationship>> rels = rm.GetPeopleRelationships(personIds);
            HashSet<int> relationshipsIds = new HashSet<int>();
            foreach (KeyValuePair<int, IEnumerable<TaldaTor.Shared.Interfaces.IRelationship>> relsKv in rels)
            {
                foreach (var r in relsKv.Value)
                    relationshipsIds.Add(r.ID);
            }
            // People facts are prepared first and relationship facts inside its callback, so
            // ProcessPeople runs only with both fact boxes available.
            factsManager.PreparePeopleFactBox(personsMap, peopleFactTypes, true, false
                ,
                (peopleFacts) =>
                {
                    factsManager.PrepareRelationshipsFactBox(relationshipsIds.ToList(), relationshipsPreparedFactTypes, true, false,
                        (relationshipsFacts) =>
                        {  // all data collected
                            ProcessPeople(personsMap.Values, peopleFacts, relationshipsFacts);
                        });
                });
            // One names cache serves all comparisons of this sort; the null-conditional call skips
            // sorting when no prototype has been added by the time PreparePeopleFactBox returns.
            ReportComparerUtil.NamesCache nc = new ReportComparerUtil.NamesCache();
            _prototypes?.Sort((x, y) =>
            {
                return ReportComparerUtil.CompareLastNameAlphabetically(x.Person, y.Person, nc);
            });
        }

        private void ProcessPeople(IEnumerable<TaldaTor.Shared.Interfaces.IPerson> people, Data.IPeoplePreparedFactsBox peopleFacts, Data.IRelationShipsPreparedFactsBox relationshipsFacts)
        {
            foreach (TaldaTor.Shared.Interfaces.IPerson person in people)
            {
                int personID = person.ID;

                // isFirst is true only for the first prototype created for this person.
                bool isFirst = true;
                LDSOSummaryItemPrototype.Flags flags = LDSOSummaryItemPrototype.Flags.None;
                // A flag is set only when the prepared fact exists and has a date; a fact with
                // only a place or text leaves its flag clear.
                if (peopleFacts.GetPreparedFactForPerson(personID, 8)?.Date != null){
                    flags |= LDSOSummaryItemPrototype.Flags.B;
                }
                if (peopleFacts.GetPreparedFactForPerson(personID, 19)?.Date != null)
                {
                    flags |= LDSOSummaryItemPrototype.Flags.C;
                }
                if (peopleFacts.GetPreparedFactForPerson(personID, 88)?.Date != null)
                {
                    flags |= LDSOSummaryItemPrototype.Flags.I;
                }
                if (peopleFacts.GetPreparedFactForPerson(personID, 27)?.Date != null)
                {
                    flags |= LDSOSummaryItemPrototype.Flags.E;
                }
                if (peopleFacts.GetPreparedFactForPerson(personID, 43)?.Date != null)
                {
                    flags |= LDSOSummaryItemPrototype.Flags.P;
                }

                IList<TaldaTor.Shared.Interfaces.IRelationship> sps = person.GetRelationships(true);
                if (sps != null && sps.Count > 0)
                {
                    foreach (TaldaTor.Shared.Interfaces.IRelationship relationship in sps)
                    {
                        TaldaTor.Shared.Interfaces.IPerson spouse = SpouseUtil.GetSpouse(person, relationship);
                        // Each spouse row starts from the person's own flags and adds S only for
                        // its own relationship. For example, a person with two relationships,
                        // where only the second has a dated fact 74, yields two rows: the first
                        // with isFirst true and no S, the second with isFirst false and S.
                        LDSOSummaryItemPrototype.Flags spFlags = flags;
                        if (relationshipsFacts.GetPreparedFactForRelationship(relationship.ID, 74)?.Date != null)
                        {
                            spFlags |= LDSOSummaryItemPrototype.Flags.S;
                        }

                        AddProto(person, spouse, spFlags, isFirst);
                        isFirst = false;
                    }
                }
                else
                {
                    // A person without relationships still gets one row, with a null spouse and
                    // the person's flags.
                    AddProto(person, null, flags, isFirst);
                }
            }

        }

        private void AddProto(TaldaTor.Shared.Interfaces.IPerson person, TaldaTor.Shared.Interfaces.IPerson spouse, LDSOSummaryItemPrototype.Flags flags, bool isFirst)
        {
            // The list is created lazily, so it stays null when no person is processed.
            if (_prototypes == null)
                _prototypes = new List<LDSOSummaryItemPrototype>();
            _prototypes.Add(new LDSOSummaryItemPrototype(person, spouse, flags, isFirst));
        }

        internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
        {
            base.SetupDocumentPart(part, callbacks);
            // Defines the LDS cell style on top of the default paragraph style, differing only in
            // centered alignment; RenderItem uses it for the six flag cells.
            var style = part.GetParagraphStyle(STYLE_ID_LDS);
            style.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            style.SetName(STYLE_NAME_LDS);
            style.ParagraphFormat.SetTextAlignment(FTM.BaseWPF.Reports.Document.HorizontalAlignment.Center);
        }

        protected override HeaderInfo[] GetDocumentColumns(IContentRendererProvider provider)
        {
            // Name, Lifespan and Spouse share the width left after six fixed 15-point columns (90
            // points) in a 6:3:6 ratio, i.e. 40%, 20% and 40% of the remainder.
            double colWidth = 15;
            var ret = new HeaderInfo[]
            {
               new HeaderInfo(Localized.Get("Name"), TableColumnWidth.FromStar(6)),
                new HeaderInfo(Localized.Get("Lifespan"), TableColumnWidth.FromStar(3)),
                new HeaderInfo(Localized.Get("Spouse"), TableColumnWidth.FromStar(6)),
                new HeaderInfo(Localized.Get("B"), TableColumnWidth.FromPoints(colWidth)),
                new HeaderInfo(Localized.Get("C"), TableColumnWidth.FromPoints(colWidth)),
                new HeaderInfo(Localized.Get("I"), TableColumnWidth.FromPoints(colWidth)),
                new HeaderInfo(Localized.Get("E"), TableColumnWidth.FromPoints(colWidth)),
                new HeaderInfo(Localized.Get("P"), TableColumnWidth.FromPoints(colWidth)),
                new HeaderInfo(Localized.Get("S"), TableColumnWidth.FromPoints(colWidth)),
            };
            return ret;
        }

        internal override bool TryIndexPersons(IBaseReportRenderContext brrc)
        {
            // Every prototype adds its people to the index; the method returns true even when
            // there are none.
            if (_prototypes != null)
            {
                foreach (LDSOSummaryItemPrototype item in _prototypes)
                {
                    item.AddIndexedPersons(brrc);
                }
            }
            return true;
        }

        protected override void RenderItem(ReportDataItem inItem, TableRowProvider rowProvider, IDocumentRenderContext renderContext)
        {
            LDSOSummaryItem item = (LDSOSummaryItem)inItem;
            var row = rowProvider.GetNewRow();
            using (var p = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_PAR))
            {
                p.AddStyledText(item.PersonName, STYLE_ID_PERSON_NAME_BASE);
                // The name is registered for person indexing only when the render context supports
                // it; other contexts get the text alone.
                if (renderContext is IBaseReportRenderContext rc)
                {
                    rc.ProcessPersonIndex(p, item.PersonID);
                }
            }
            using (var p = row.CellAtIndex(1).AddParagraph(STYLE_ID_DEFAULT_PAR))
            {
                p.AddText(item.Lifespan);
            }
            using (var p = row.CellAtIndex(2).AddParagraph(STYLE_ID_DEFAULT_PAR))
            {
                p.AddStyledText(item.SpouseName, STYLE_ID_PERSON_NAME_BASE);
                if (renderContext is IBaseReportRenderContext rc)
                {
                    rc.ProcessPersonIndex(p, item.SpouseID);
                }
            }
            // Cells 3 to 7 get a left separator and cell 8 both left and right, drawing vertical
            // rules around each of the six flag columns.
            var cell = row.CellAtIndex(3);
            cell.SetBorder(RectSide.Left, 0.5, kSeparatorColor);
            using (var p = cell.AddParagraph(STYLE_ID_LDS))
            {
                p.AddText(item.B);
            }
            cell = row.CellAtIndex(4);
            cell.SetBorder(RectSide.Left, 0.5, kSeparatorColor);
            using (var p = cell.AddParagraph(STYLE_ID_LDS))
            {
                p.AddText(item.C);
            }
            cell = row.CellAtIndex(5);
            cell.SetBorder(RectSide.Left, 0.5, kSeparatorColor);
            using (var p = cell.AddParagraph(STYLE_ID_LDS))
            {
                p.AddText(item.I);
            }
            cell = row.CellAtIndex(6);
            cell.SetBorder(RectSide.Left, 0.5, kSeparatorColor);
            using (var p = cell.AddParagraph(STYLE_ID_LDS))
            {
                p.AddText(item.E);
            }
            cell = row.CellAtIndex(7);
            cell.SetBorder(RectSide.Left, 0.5, kSeparatorColor);
            using (var p = cell.AddParagraph(STYLE_ID_LDS))
            {
                p.AddText(item.P);
            }
            cell = row.CellAtIndex(8);
            cell.SetBorder(RectSide.Left | RectSide.Right, 0.5, kSeparatorColor);
            using (var p = cell.AddParagraph(STYLE_ID_LDS))
            {
                p.AddText(item.S);
            }
        }
    }
}
