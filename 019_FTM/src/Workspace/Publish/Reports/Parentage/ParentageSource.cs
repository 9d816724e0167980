/*
 * Produces the parentage table: for each person, their name, each parent couple, and the nature of
 * the child's relationship to each parent. Persons are first sorted by last name, and that step
 * also creates the name formatter used for every name. Each person then becomes a ParentageItem
 * with one ParentsInfo per couple that has at least one parent. RenderItem gives one row when no
 * parents are known, or two rows per couple (father, then mother), with the person's name spanning
 * all of them. TryIndexPersons and RenderItem both pass the people shown to the render context's
 * index.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Documents;

using Microsoft.Win32;

using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.Charting;
using FTM.Charting.Shared.Models;
using FTM.Data.Kinship;
using FTM.Reports;
using FTM.Shared.PersonFormatUtilities;
using FTM.Themes;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Parentage {
    public class ParentageSource : PersonsDataSource<ParentageContext> {
        /// <summary>
        /// This is assigned only in SortPersons, and GetPersonName formats every name with it, so
        /// creating items relies on the sort having run first.
        /// </summary>
        private PersonFormatInfo _nameFormatter;

        public ParentageSource(ParentageContext ctx, PersonManager people) : base(ctx, people) {
            // Registers the same HEADER ID that ParentageItem.TableId returns.
            AddTableHeader(ParentageItem.HEADER, "Header");
        }

        protected override void SortPersons(List<int> personIds, IReadOnlyDictionary<int, IPerson> personsMap) {
            _nameFormatter = ReportUtils.PersonFormatInfoFactory(new IncludedItemOptions());
            // One names cache is shared by every comparison in this sort.
            var cache = new ReportComparerUtil.NamesCache();
            personIds.Sort((id1, id2) => {
                // Despite the swapped variable names, p2 belongs to id1 and p1 to id2, so the
                // comparison keeps the id1-versus-id2 direction rather than reversing it.
                IPerson p2 = personsMap[id1], p1 = personsMap[id2];
                return ReportComparerUtil.CompareLastNameAlphabetically(p2, p1, cache);
            });
        }
        protected override ReportDataItem CreateDataItemWithPerson(int idx, IPerson person) {
            var pars = person.GetParents();
            var item = new ParentageItem(idx, Context) {
                PersonID = person.ID,
                Name = GetPersonName(person),
                NameTag = FormatExtras.ExtrasWithHyperlinkToPerson(person)
            };
            if(pars != null && pars.Count > 0) {
                foreach(var rel in pars) {
                    // Primary is shown as the father and Secondary as the mother. A null
                    // relationship yields two nulls and produces no ParentsInfo.
                    var fPer = rel?.Primary;
                    var mPer = rel?.Secondary;
                    ParentsInfo pinfo = null;
                    // A couple gets a ParentsInfo only when at least one parent exists. A missing
                    // parent gets ID 0, the name "---" from GetPersonName, and link extras built
                    // from null.
                    if(fPer != null || mPer != null) {
                        pinfo = new ParentsInfo(Context);
                        item.AddParents(pinfo);
                        pinfo.FatherID = fPer?.ID ?? 0;
                        pinfo.FatherName = GetPersonName(fPer);
                        pinfo.FatherTag = FormatExtras.ExtrasWithHyperlinkToPerson(fPer);
                        pinfo.MotherID = mPer?.ID ?? 0;
                        pinfo.MotherName = GetPersonName(mPer);
                        pinfo.MotherTag = FormatExtras.ExtrasWithHyperlinkToPerson(mPer);
                    }
                    if(pinfo != null) {
                        // The relationship texts come from the first child entry equal to this
                        // person. If none matches, both stay null. Each text is set only for a
                        // parent who exists.
                        var childs = rel.GetChildren(true);
                        if(childs != null) {
                            foreach(var child in childs) {
                                if(person.Equals(child.Person)) {
                                    if(fPer != null) {
                                        pinfo.FatherRelationship = RelationshipFormatInfo.Format(child.RelationshipWithFather.Nature);
                                    }
                                    if(mPer != null) {
                                        pinfo.MotherRelationship = RelationshipFormatInfo.Format(child.RelationshipWithMother.Nature);
                                    }
                                    break;
                                }
                            }
                        }
                    }
                }
            }
            return item;
        }

        private string GetPersonName(IPerson person) {
            // A null person yields the placeholder "---", which is what a missing parent shows in
            // the Parents column.
            return person?.ToString("R", _nameFormatter) ?? "---";
        }

        internal override bool TryIndexPersons(IBaseReportRenderContext brrc) {
            // Indexes every person in the lookup and both parents of each, with no paragraph
            // attached. It returns true even when the lookup is null.
            var map = Context.PersonsLookup;
            if(map != null) {
                foreach(var kvp in map) {
                    var p = kvp.Value;
                    brrc.ProcessPersonIndex(null, p.ID);
                    foreach(var item in p.GetParents()) {
                        if(item.Primary != null) {
                            brrc.ProcessPersonIndex(null, item.Primary.ID);
                        }
                        if(item.Secondary != null) {
                            brrc.ProcessPersonIndex(null, item.Secondary.ID);
                        }
                    }
                }
            }
            return true;
        }

        protected override HeaderInfo[] GetDocumentColumns(IContentRendererProvider provider) {
            // Star widths 5:5:2 give Name and Parents 5/12 of the table width each, and
            // Relationship 2/12.
            return new HeaderInfo[] {
                new HeaderInfo(Localized.Get("Name"), TableColumnWidth.FromStar(5)),
                new HeaderInfo(Localized.Get("Parents"), TableColumnWidth.FromStar(5)),
                new HeaderInfo(Localized.Get("Relationship"), TableColumnWidth.FromStar(2)),
            };
        }

        protected override void RenderItem(ReportDataItem inItem, TableRowProvider rowProvider, IDocumentRenderContext renderContext) {
            ParentageItem item = inItem as ParentageItem;
            // A null Parents list counts as zero parents.
            int pCount = item.Parents?.Count ?? 0;
            // A person without parents gets a single row with only the name cell filled.
            if(pCount == 0) {
                using(var par = rowProvider.GetNewRow().CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                    par.AddStyledText(item.Name, STYLE_ID_PERSON_NAME_BASE);
                    if(renderContext is IBaseReportRenderContext brrc) {
                        brrc.ProcessPersonIndex(par, item.PersonID);
                    }
                }
                return;
            }
            for(int i = 0; i < pCount; i++) {
                var pin = item.Parents[i];
                var row = rowProvider.GetNewRow();
                var cel = row.CellAtIndex(0);
                if(i == 0) {
                    // The name cell spans one column and pCount * 2 rows, covering the father and
                    // mother rows of every couple. For 2 couples it spans 4 rows, which is why
                    // later rows never fill column 0.
                    cel.SetSpans(1, pCount * 2);
                    using(var par = cel.AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                        par.AddStyledText(item.Name, STYLE_ID_PERSON_NAME_BASE);
                        if(renderContext is IBaseReportRenderContext brrc) {
                            brrc.ProcessPersonIndex(par, item.PersonID);
                        }
                    }
                }
                cel = row.CellAtIndex(1);
                using(var par = cel.AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                    par.AddStyledText(pin.FatherName, STYLE_ID_PERSON_NAME_BASE);
                    if(renderContext is IBaseReportRenderContext brrc) {
                        brrc.ProcessPersonIndex(par, pin.FatherID);
                    }
                }
                cel = row.CellAtIndex(2);
                cel.AddParagraphText(pin.FatherRelationship, STYLE_ID_DEFAULT_PAR);
                // The mother gets her own row; column 0 stays covered by the name cell's span.
                row = rowProvider.GetNewRow();
                cel = row.CellAtIndex(1);
                using(var par = cel.AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                    par.AddStyledText(pin.MotherName, STYLE_ID_PERSON_NAME_BASE);
                    if(renderContext is IBaseReportRenderContext brrc) {
                        brrc.ProcessPersonIndex(par, pin.MotherID);
                    }
                }
                cel = row.CellAtIndex(2);
                cel.AddParagraphText(pin.MotherRelationship, STYLE_ID_DEFAULT_PAR);
            }
        }

    }
}
