/*
 * Produces a report showing each person's LDS ordinance status. Persons are sorted by last name.
 * When the context asks for missing ordinances only, anyone with a complete record becomes an
 * empty item. SetupDocumentPart defines the outlined name style and the centred label style that
 * RenderItem later applies. TryIndexPersons adds each looked-up person and both parents to the
 * index. Rendering then walks the items and draws each one as a seven-column table followed by an
 * empty paragraph.
 */
#region Using
using System;
using System.Collections.Generic;
using TaldaTor.Shared;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using FTM.BaseWPF.Reports;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Controls;
using FTM.Charting.Shared;
#endregion Using

namespace FTM.Workspace.Publish.Reports.LDSO
{
    public class LDSOrdinancesSource : PersonsDataSource<LDSOrdinancesContext>
    {
        /// <summary>
        /// The style IDs let paragraphs refer to these styles, and the matching names are what
        /// SetupDocumentPart assigns to them.
        /// </summary>
        protected internal static readonly ParagraphStyleID STYLE_ID_PERSON_NAME_OUTLINED = new ParagraphStyleID("PersonNameOutlined");
        protected internal static readonly ParagraphStyleID STYLE_ID_LDS_LABEL = new ParagraphStyleID("LDS_label");
        protected internal const string STYLE_NAME_PERSON_NAME_OUTLINED = "FTM Person Name Outlined";
        protected internal const string STYLE_NAME_LDS_LABEL = "FTM LDS Label";

        public LDSOrdinancesSource(LDSOrdinancesContext ctx, PersonManager people) : base(ctx, people)
        {
        }

        protected override void SortPersons(List<int> personIds, IReadOnlyDictionary<int, IPerson> personsMap)
        {
            // One names cache is shared by every comparison in this sort, so each person's name
            // data can be reused instead of rebuilt per comparison.
            var namesCache = new ReportComparerUtil.NamesCache();
            personIds.Sort((id1, id2) =>
            {
                // Every ID in personIds must be a key in personsMap, or the indexer throws during
                // the sort.
                var person1 = personsMap[id1];
                var person2 = personsMap[id2];

                return ReportComparerUtil.CompareLastNameAlphabetically(person1, person2, namesCache);
            });
        }

        protected override ReportDataItem CreateDataItemWithPerson(int idx, IPerson person)
        {
            // A person with a complete record is not dropped. They become an EmptyReportDataItem
            // that still uses the same index.
            if (Context.IncludeMissingOnly && !HasMissingOrdinances(person))
                return new EmptyReportDataItem(idx);

            return new LDSOrdinanceDataItem(person, idx, Context);
        }

        /// <summary>
        /// Returns true at the first gap found. A gap is one of the five individual ordinance
        /// facts, or a spouse sealing on any relationship, that is either absent or has no date. A
        /// fact that exists but has a null date still counts as missing. A person with all five
        /// dated and no relationships returns false.
        /// </summary>
        private static bool HasMissingOrdinances(IPerson person)
        {
            var facts = new List<FactTypeID> { FactTypeID.BaptismLds , FactTypeID.ConfirmationLds , FactTypeID.InitiatoryLds,
                FactTypeID.EndowmentLds , FactTypeID.SealToParentsLds};

            foreach (var ft in facts)
            {
                var fact = person.Facts.GetPreferred(ft);
                if (fact == null || fact.Date == null) return true;
            }

            // Each relationship from GetRelationships(false) is checked on its own, so a single
            // undated spouse sealing is enough to include the person.
            foreach (var rel in person.GetRelationships(false))
            {
                var fact = rel.Facts.GetPreferred(FactTypeID.SealToSpouseLds);
                if (fact == null || fact.Date == null) return true;
            }

            return false;
        }

        internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
        {
            // The base setup runs first. The two styles below are then based on
            // STYLE_ID_DEFAULT_PAR and STYLE_ID_DEFAULT_LABEL.
            base.SetupDocumentPart(part, callbacks);

            var paraSt = part.GetParagraphStyle(STYLE_ID_PERSON_NAME_OUTLINED);
            paraSt.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            paraSt.SetName(STYLE_NAME_PERSON_NAME_OUTLINED);
            // The outlined name style takes its formatting from the header settings. It is also
            // marked as contents level 1, so each person's name can appear in a table of contents.
            SetupParagraphStyle(paraSt, Context.HeaderInfo);
            paraSt.ParagraphFormat.SetContentsLevel(ContentsLevel.Level1);
            _ = paraSt.RunFormat;

            // Label cells in column 5 use this style. It keeps the default label look but centres
            // the text.
            paraSt = part.GetParagraphStyle(STYLE_ID_LDS_LABEL);
            paraSt.SetBasedOn(STYLE_ID_DEFAULT_LABEL);
            paraSt.SetName(STYLE_NAME_LDS_LABEL);
            paraSt.ParagraphFormat.SetTextAlignment(HorizontalAlignment.Center);
        }

        /// <summary>
        /// Indexes every person key in the lookup together with their father and mother, passing a
        /// null paragraph. The result is true even when the lookup is null and nothing is indexed.
        /// </summary>
        internal override bool TryIndexPersons(IBaseReportRenderContext brrc)
        {
            var personsLookup = Context.PersonsLookup;
            if (personsLookup != null)
            {
                foreach (var kv in personsLookup)
                {
                    // The lookup key is cast to PersonID before it is handed to the index.
                    brrc.ProcessPersonIndex(null, (PersonID)kv.Key);

                    if (kv.Value.Father is IPerson father)
                        brrc.ProcessPersonIndex(null, father.ID);
                    if (kv.Value.Mother is IPerson mother)
                        brrc.ProcessPersonIndex(null, mother.ID);
                }
            }
            return true;
        }

        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // For each item, progress is reported first and the table is drawn next. The empty
            // paragraph that follows keeps one person's table from touching the next.
            CreateAndRenderItems((item, idx) =>
            {
                EvalRenderProgress(idx, false, renderContext);
                RenderItem(item as LDSOrdinanceDataItem, renderer, renderContext);
                using (renderer.AddParagraph()) { }
            });
        }

        private void RenderItem(LDSOrdinanceDataItem item, IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            var sepCol = kSeparatorColor;
            using (var table = renderer.AddTable(7))
            {
                // Fixed widths are in points, and the three star columns share the rest of the
                // page width in the ratio 1:1:1.8. The label column grows with the label font
                // size, so a size of 9 gives 10 + 9 = 19 points.
                double personColW = 40;
                double spacerColW = 4;
                double markW = 6;
                double labelW = 10 + Context.BodyLabelsInfo.Size;
                double innerMargin = 2;
                double thumbnailH = 50;

                table.SetWidth(100d, SizeUnit.Percent);
                table.SetColumnWidths(
                    TableColumnWidth.FromPoints(personColW),
                    TableColumnWidth.FromStar(1),
                    TableColumnWidth.FromPoints(spacerColW),
                    TableColumnWidth.FromStar(1),
                    TableColumnWidth.FromPoints(markW),
                    TableColumnWidth.FromPoints(labelW),
                    TableColumnWidth.FromStar(1.8));

                using (var row = table.AppendRow())
                {
                    ITableCell cell;
                    if (Context.ShowThumbnails)
                    {
                        cell = row.CellAtIndex(0);
                        cell.SetSpans(1, 2);
                        cell.SetVerticalAlignment(VerticalAlignment.Center);
                        using (var para = cell.AddParagraph())
                        {
                            para.Format?.SetTextAlignment(HorizontalAlignment.Right);
                            // The thumbnail is fitted inside the person column minus a 2-point
                            // margin on each side. With the values above it is 40 − 4 = 36 wide
                            // and 50 − 4 = 46 high.
                            para.AddImage(Context.GetPersonPhotoInfo(item.Person, true), personColW - 2 * innerMargin, thumbnailH - 2 * innerMargin);
                        }
                    }

                    // SetSpans takes columns then rows, which matches the later rows that span
                    // columns 1 to 3 with (3, 1). With thumbnails, the photo fills column 0 and
                    // the name fills column 1, each over two rows. Without thumbnails, the name
                    // spans columns 0 and 1 over two rows.
                    if (Context.ShowThumbnails)
                    {
                        cell = row.CellAtIndex(1);
                        cell.SetSpans(1, 2);
                    }
                    else
                    {
                        cell = row.CellAtIndex(0);
                        cell.SetSpans(2, 2);
                    }
                    cell.SetVerticalAlignment(VerticalAlignment.Center);
                    cell.SetBorder(RectSide.All, 0.5, sepCol);
                    using (var para = cell.AddParagraph(STYLE_ID_PERSON_NAME_OUTLINED))
                    {
                        para.AddText(item.Person.Name.ToString());
                        // The person is indexed against this name paragraph only when the render
                        // context supports indexing.
                        if (renderContext is IBaseReportRenderContext brrc)
                            brrc.ProcessPersonIndex(para, item.Person.ID);
                    }
                    cell = row.CellAtIndex(3);
                    cell.SetBorder(RectSide.Top, 0.5, sepCol);
                    using (var para = cell.AddParagraph())
                    {
                        // The father's name sits in column 3 with only a top border. If there is
                        // no father, null text is passed and nothing is indexed.
                        para.AddStyledText(item.Father?.Name?.ToString(), STYLE_ID_PERSON_NAME_BASE);
                        if (item.Father != null && renderContext is IBaseReportRenderContext brrc)
                            brrc.ProcessPersonIndex(para, item.Father.ID);
                    }
                    // Column 5 holds a bordered one-letter label, and column 6 holds the matching
                    // value from the item, here Bapt.
                    cell = row.CellAtIndex(5);
                    cell.SetBorder(RectSide.All, 0.5, sepCol);
                    cell.SetVerticalAlignment(VerticalAlignment.Center);
                    using (var para = cell.AddParagraph(STYLE_ID_LDS_LABEL))
                        para.AddText("B");
                    cell = row.CellAtIndex(6);
                    using (var para = cell.AddParagraph(STYLE_ID_DEFAULT_PAR))
                        para.AddText(item.Bapt);
                }
                // The second row writes only columns 3, 5 and 6, because columns 0 to 1 are still
                // covered by the two-row name and photo cells. It holds the mother's name and the
                // Conf value.
                using (var row = table.AppendRow())
                {
                    using (var para = row.CellAtIndex(3).AddParagraph())
                    {
                        para.AddStyledText(item.Mother?.Name?.ToString(), STYLE_ID_PERSON_NAME_BASE);
                        if (item.Mother != null && renderContext is IBaseReportRenderContext brrc)
                            brrc.ProcessPersonIndex(para, item.Mother.ID);
                    }
                    var cell = row.CellAtIndex(5);
                    cell.SetBorder(RectSide.All, 0.5, sepCol);
                    cell.SetVerticalAlignment(VerticalAlignment.Center);
                    using (var para = cell.AddParagraph(STYLE_ID_LDS_LABEL))
                        para.AddText("C");
                    using (var para = row.CellAtIndex(6).AddParagraph(STYLE_ID_DEFAULT_PAR))
                        para.AddText(item.Conf);
                }
                // Rows three to five follow one pattern. Column 0 has a left label, columns 1 to 3
                // have its value, and columns 5 and 6 have an ordinance label with its value,
                // pairing FSID with InitStat, BirthString with Endow and DeathString with SealP.
                using (var row = table.AppendRow())
                {
                    using (var para = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_LABEL))
                        para.AddText("FSID:");
                    var cell = row.CellAtIndex(1);
                    cell.SetSpans(3, 1);
                    using (var para = cell.AddParagraph(STYLE_ID_DEFAULT_PAR))
                        para.AddText(item.FSID);
                    cell = row.CellAtIndex(5);
                    cell.SetBorder(RectSide.All, 0.5, sepCol);
                    cell.SetVerticalAlignment(VerticalAlignment.Center);
                    using (var para = cell.AddParagraph(STYLE_ID_LDS_LABEL))
                        para.AddText("I");
                    using (var para = row.CellAtIndex(6).AddParagraph(STYLE_ID_DEFAULT_PAR))
                        para.AddText(item.InitStat);
                }
                using (var row = table.AppendRow())
                {
                    using (var para = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_LABEL))
                        para.AddText("B:");
                    var cell = row.CellAtIndex(1);
                    cell.SetSpans(3, 1);
                    using (var para = cell.AddParagraph(STYLE_ID_DEFAULT_PAR))
                        para.AddText(item.BirthString);
                    cell = row.CellAtIndex(5);
                    cell.SetBorder(RectSide.All, 0.5, sepCol);
                    cell.SetVerticalAlignment(VerticalAlignment.Center);
                    using (var para = cell.AddParagraph(STYLE_ID_LDS_LABEL))
                        para.AddText("E");
                    using (var para = row.CellAtIndex(6).AddParagraph(STYLE_ID_DEFAULT_PAR))
                        para.AddText(item.Endow);
                }
                using (var row = table.AppendRow())
                {
                    using (var para = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_LABEL))
                        para.AddText("D:");
                    var cell = row.CellAtIndex(1);
                    cell.SetSpans(3, 1);
                    using (var para = cell.AddParagraph(STYLE_ID_DEFAULT_PAR))
                        para.AddText(item.DeathString);
                    cell = row.CellAtIndex(5);
                    cell.SetBorder(RectSide.All, 0.5, sepCol);
                    cell.SetVerticalAlignment(VerticalAlignment.Center);
                    using (var para = cell.AddParagraph())
                    {
                        // Here the label style is set on the paragraph after it is created,
                        // instead of being passed to AddParagraph as in the other label cells.
                        para.SetStyleId(STYLE_ID_LDS_LABEL);
                        para.AddText("P");
                    }
                    using (var para = row.CellAtIndex(6).AddParagraph(STYLE_ID_DEFAULT_PAR))
                        para.AddText(item.SealP);
                }

                // Each marriage adds one more row after the five fixed ones, showing
                // MarriageString and SealS. A person with no marriages gets a five-row table.
                foreach (var marr in item.Marriages)
                {
                    using (var row = table.AppendRow())
                    {
                        using (var para = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_LABEL))
                            para.AddText("M:");
                        var cell = row.CellAtIndex(1);
                        cell.SetSpans(3, 1);
                        using (var para = cell.AddParagraph(STYLE_ID_DEFAULT_PAR))
                            para.AddText(marr.MarriageString);
                        cell = row.CellAtIndex(5);
                        cell.SetBorder(RectSide.All, 0.5, sepCol);
                        cell.SetVerticalAlignment(VerticalAlignment.Center);
                        using (var para = cell.AddParagraph(STYLE_ID_LDS_LABEL))
                            para.AddText("S");
                        using (var para = row.CellAtIndex(6).AddParagraph(STYLE_ID_DEFAULT_PAR))
                            para.AddText(marr.SealS);
                    }
                }
            }
        }
    }
}
