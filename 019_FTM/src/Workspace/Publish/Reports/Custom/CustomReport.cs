/*
 * Builds the custom person report: one item per person, holding a title and a list of labeled fact
 * subitems. Each item is rendered either as a header followed by a two-column label/details table,
 * or as one table row. CustomReport wires a CustomReportContext to a CustomReportSource. The
 * source turns every entry of PersonsMap into a prototype, sorts the prototypes, links each to its
 * predecessor and then creates items by index. For CSV export without IsRows, GetDocumentColumns
 * builds a column per included fact part and records the indices in two maps, which the row
 * renderer reads through GetIndexByLabel to place each value in its cell.
 */
using FTM.Shared;
using FTM.Themes;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Models;
using FTM.Data;
using FTM.Reports;
using FTM.Reports.Export;
using FTM.Reports.Export.CSV;
using FTM.Shared.Services;
using FTM.UI.Common;
using FTM.Workspace.Publish.Reports.Common;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.Custom
{
    public class CustomReport : BaseReport<CustomReportContext, CustomReportSource>
    {
        public CustomReport(IDataService dataService) :
            base(dataService)
        {
        }

        protected override CustomReportContext CreateContext()
        {
            return new CustomReportContext(DataService);
        }

        protected override CustomReportSource CreateSource()
        {
            return new CustomReportSource(Context, DataService);
        }

        protected override XAMLResource LoadResources()
        {
            return new XAMLResource(this.UriStringForReportResources("Custom"));
        }
    }
    public class CustomReportContext : BasePersonsReportContext
    {
        public CustomReportContext(IDataService ds) :
            base(ds)
        {
            Title = Localized.Get("Custom report");
        }

        /// <summary>
        /// When true, CSV export skips the per-fact column layout in GetDocumentColumns and uses
        /// the base columns instead.
        /// </summary>
        public bool IsRows { get; set; }
    }
    public class CustomReportSubitem
    {
        public string Label { get; }

        public ReportInlinesProcessor Details { get; }

        public BaseReportContext Context { get; }

        public string Date { get; }
        public string Place { get; }
        public string Desc { get; }

        public FactTypeID? FactTypeId { get; }

        public bool IsCustom { get; }

        public CustomReportSubitem(string label, string text, string date, string place, string desc, FactTypeID? factTypeID, bool isCustom, BaseReportContext ctx)
        {
            Label = label;
            // Details starts with the fact text as a single fact-string chunk. Citations added
            // later through AddCitationString are appended after it as citation chunks.
            Details = new ReportInlinesProcessor();
            Details.AddChunk(text, PersonFormatUtilities.ChunkType.FactString);
            Date = date;
            Place = place;
            Desc = desc;
            IsCustom = isCustom;
            FactTypeId = factTypeID;
            Context = ctx;
        }

        public void AddCitationString(string citation)
        {
            Details.AddChunk(citation, PersonFormatUtilities.ChunkType.Citations);
        }
    }
    public class CustomReportItem : ReportDataItem
    {
        public override string DataTemplateKey => "CustomReportItem";
        public ReportInlinesProcessor Title { get; }

        public IReadOnlyList<CustomReportSubitem> Subitems { get; }

        public CustomReportItem(ReportInlinesProcessor title, IReadOnlyList<CustomReportSubitem> facts, int id, ReportContext ctx) :
            base(id, ctx)
        {
            Title = title;
            Subitems = facts;
        }
    }
    public class CustomReportSource : PersonsDataSource<CustomReportContext>
    {
        private readonly IDataService _dataService;

        /// <summary>
        /// Prototypes in sorted order. The list is null until LoadItemsSource runs, and
        /// ItemsCountImpl reports that as zero items.
        /// </summary>
        private List<CustomItemPrototype> _items;

        /// <summary>
        /// These are the style names shown in the document, matched by the ids below;
        /// SetupDocumentPart pairs each id with its name.
        /// </summary>
        protected internal const string STYLE_NAME_PERSON_HEADER = "FTM Person Header";
        protected internal const string STYLE_NAME_FIELD_LABEL = "FTM Field Label";
        protected internal const string STYLE_NAME_FIELD_DETAILS = "FTM Field Details";

        protected internal readonly ParagraphStyleID STYLE_ID_PERSON_HEADER = new ParagraphStyleID("PersonHeader");
        protected internal readonly ParagraphStyleID STYLE_ID_FIELD_LABEL = new ParagraphStyleID("FieldLabel");
        protected internal readonly ParagraphStyleID STYLE_ID_FIELD_DETAILS = new ParagraphStyleID("FieldDetails");

        public CustomReportSource(CustomReportContext context, IDataService dataService) : base(context, dataService?.People)
        {
            _dataService = dataService;
        }

        protected override int ItemsCountImpl => _items?.Count() ?? 0;

        /// <summary>
        /// Core of data source - create portion of data from incoming parameters.
        /// </summary>
        /// <param name="idx">Index of item.</param>
        /// <returns>Data item or null.</returns>
        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {                      
            // Indexes the sorted prototype list directly, so the list must already be loaded and
            // idx must be below ItemsCountImpl.
            return _items[idx].CreateReportItem(idx, this);
        }

        protected override ReportDataItem CreateDataItemWithPerson(int idx, IPerson p)
        {
            // Yields no item from a bare person; this source builds its items from prototypes in
            // CreateItemAtIndexImpl.
            return null;
        }

        protected override void LoadItemsSource(object src, System.Threading.CancellationToken token)
        {
            // The base load runs before PersonsMap is read below, and one prototype is made per
            // map entry.
            base.LoadItemsSource(src, token);
            _items = new List<CustomItemPrototype>();

            foreach (var p in PersonsMap)
            {
                // The token is checked once per person, so a cancelled load stops between
                // prototypes.
                token.ThrowIfCancellationRequested();

                var item = new CustomItemPrototype(p.Value, Context, _dataService);
                
                _items.Add(item);                
            }

            RefreshSorting(token);
        }

        private void RefreshSorting(System.Threading.CancellationToken token)
        {
            IncludedItemOptions option = null;
            // The first included item whose fact type is Name supplies the name options for the
            // comparer. If there is none, a default IncludedItemOptions is used.
            foreach (var item in Context.ItemsOptions.IncludedItemsList)
            {
                if (item.FactTypeID == FactTypeID.Name)
                {
                    option = item;
                    break;
                }
            }

            if (option == null)
            {
                option = new IncludedItemOptions();
            }

            try
            {
                // The token goes into the comparer, so cancellation can happen in the middle of
                // the sort.
                var comparer = new CustomItemPrototype.Comparer(Context.ItemsOptions.PrimarySortField, Context.ItemsOptions.SecondarySortField, option, token);
                _items?.Sort(comparer);

                CustomItemPrototype prevItem = null;
                // After sorting, each prototype is linked to the one before it, and the first gets
                // null. Any re-sort must redo this pass.
                foreach (var item in _items)
                {
                    item.PreviousItem = prevItem;
                    prevItem = item;
                }
            }
            catch (Exception e)
            {
                // List.Sort wraps an exception thrown by its comparer in an
                // InvalidOperationException. A cancellation from the comparer is unwrapped here so
                // that callers see it as an OperationCanceledException.
                if (e.InnerException is OperationCanceledException)
                {
                    throw (OperationCanceledException)e.InnerException;
                }
                throw e;
            }
        }

        internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
        {
            base.SetupDocumentPart(part, callbacks);

            // Three paragraph styles are registered on the part, all based on the default
            // paragraph style. Field labels are right-aligned; field details keep their lines
            // together and stay with the following paragraph; person headers are bold, at contents
            // level 1 and kept with the next paragraph.
            IParagraphStyle fieldLabelStyle = part.GetParagraphStyle(STYLE_ID_FIELD_LABEL);
            fieldLabelStyle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            fieldLabelStyle.SetName(STYLE_NAME_FIELD_LABEL);
            IParagraphFormat f = fieldLabelStyle.ParagraphFormat;
            f.SetTextAlignment(HorizontalAlignment.Right);
            IRunFormat r = fieldLabelStyle.RunFormat;

            IParagraphStyle fieldDetailsStyle = part.GetParagraphStyle(STYLE_ID_FIELD_DETAILS);
            fieldDetailsStyle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            fieldDetailsStyle.SetName(STYLE_NAME_FIELD_DETAILS);
            IParagraphFormat f1 = fieldDetailsStyle.ParagraphFormat;
            f1.SetDontSplitLines(true);
            f1.SetKeepWithNextParagraph(true);

            IParagraphStyle personHeaderStyle = part.GetParagraphStyle(STYLE_ID_PERSON_HEADER);
            personHeaderStyle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            personHeaderStyle.SetName(STYLE_NAME_PERSON_HEADER);
            IParagraphFormat f2 = personHeaderStyle.ParagraphFormat;
            f2.SetContentsLevel(ContentsLevel.Level1);
            f2.SetMargins(12, 4);
            f2.SetKeepWithNextParagraph(true);

            IRunFormat r2 = personHeaderStyle.RunFormat;
            r2.SetBold(true);
        }

        /// <summary>
        /// For each fact type, holds the CSV column index of each part: title, date, place and
        /// description, where null means that part has no column. GetDocumentColumns fills it and
        /// GetIndexByLabel reads it.
        /// </summary>
        private Dictionary<FactTypeID, (int? title, int? date, int? place, int? desc)> columnsIds = new Dictionary<FactTypeID, (int? title, int? date, int? place, int? desc)>();
        /// <summary>
        /// Holds the column index for each notes kind, keyed by the untrimmed notes label string so
        /// that it matches a subitem's Label.
        /// </summary>
        private Dictionary<string, int> columnsIdsForNotes = new Dictionary<string, int>();

        protected override HeaderInfo[] GetDocumentColumns(IContentRendererProvider provider)
        {
            // Both maps are rebuilt on every call, so their indices match the columns returned
            // last. On the base path they stay empty, and the row renderer then writes only the
            // title cell.
            columnsIds.Clear();
            columnsIdsForNotes.Clear();
            // Custom columns apply only to CSV export with IsRows off and a DataManager behind the
            // data service; any other case falls through to the base columns.
            if (!Context.IsRows && provider is CSVExporter)
            {
                DataManager dataMgr = _dataService as DataManager;

                if (dataMgr != null)
                {
                    var columnsInfo = new List<HeaderInfo>();

                    foreach (var factType in Context.IncludedItemLookup.Keys)
                    {
                        IncludedItemOptions itemOption = Context.IncludedItemLookup[factType];

                        IFactType fact = dataMgr.FactTypes.Get(factType);

                        var dateV = (fact.Info & FactTypeInfo.HasDate) == FactTypeInfo.HasDate;
                        var plVisible = (fact.Info & FactTypeInfo.HasPlace) == FactTypeInfo.HasPlace;
                        var descVisible = (fact.Info & FactTypeInfo.HasText) == FactTypeInfo.HasText;

                        // A fact with neither date nor place gets at most one column, headed by
                        // its label at star width 3 and stored as the title index, and only when
                        // descriptions are included. Otherwise the fact type gets no entry, and
                        // its subitems are left out of the row.
                        if (!dateV && !plVisible)
                        {
                            // add only "Desc" parameter
                            var title = fact.Label;
                            if (itemOption.FactOptionsIncludeDescription)
                            {
                                columnsInfo.Add(new HeaderInfo(title, TableColumnWidth.FromStar(3)));
                                columnsIds[factType] = (columnsInfo.Count - 1, null, null, null);
                            }

                        }
                        else
                        {
                            var title = fact.Label;

                            // Here the title index stays null. Date, place and description columns
                            // are added in that order when the fact type has the part and the
                            // options include it. Example: with no columns yet, a fact with date
                            // and place included but description excluded adds the date at 0 and
                            // the place at 1, stored as (null, 0, 1, null).
                            int? titleIdx = default, dateIdx = default, placeIdx = default, descIdx = default;
                            if (dateV)
                            {
                                if (itemOption.FactOptionsIncludeDate)
                                {
                                    columnsInfo.Add(new HeaderInfo(Localized.Get(title + " " + GlobalStrings.Date),
                                        TableColumnWidth.FromStar(2)));
                                    dateIdx = columnsInfo.Count - 1;
                                }
                            }

                            if (plVisible)
                            {
                                if (itemOption.FactOptionsIncludePlace)
                                {
                                    columnsInfo.Add(new HeaderInfo(Localized.Get(title + " " + GlobalStrings.Place),
                                        TableColumnWidth.FromStar(4)));
                                    placeIdx = columnsInfo.Count - 1;
                                }
                            }


                            if (descVisible)
                            {
                                if (itemOption.FactOptionsIncludeDescription)
                                {
                                    columnsInfo.Add(new HeaderInfo(Localized.Get(title + " " + GlobalStrings.Description),
                                        TableColumnWidth.FromStar(4)));
                                    descIdx = columnsInfo.Count - 1;
                                }

                            }

                            columnsIds[factType] = (titleIdx, dateIdx, placeIdx, descIdx);
                        }
                    }

                    var includedItems = Context.ItemsOptions;

                    // The notes columns follow the fact columns, each at star width 40, in the
                    // order fact, relationship, research and person notes.
                    if (includedItems.NotesFactInclude)
                    {
                        var title = Shared.GlobalStrings.FactNotes;
                        // A header ending in a colon is shortened before use, while the map key
                        // keeps the full string.
                        if (title.EndsWith(":"))
                        {
                            title = title.Substring(0, title.Length - 2);
                        }
                        columnsInfo.Add(new HeaderInfo(title, TableColumnWidth.FromStar(40)));
                        columnsIdsForNotes[Shared.GlobalStrings.FactNotes] = columnsInfo.Count - 1;
                    }
                    if (includedItems.NotesRelationshipInclude)
                    {
                        var title = Shared.GlobalStrings.RelationshipNotes;
                        if (title.EndsWith(":"))
                        {
                            title = title.Substring(0, title.Length - 2);
                        }
                        columnsInfo.Add(new HeaderInfo(title, TableColumnWidth.FromStar(40)));
                        columnsIdsForNotes[Shared.GlobalStrings.RelationshipNotes] = columnsInfo.Count - 1;
                    }
                    if (includedItems.NotesResearchInclude)
                    {
                        var title = Shared.GlobalStrings.ResearchNotes;
                        if (title.EndsWith(":"))
                        {
                            title = title.Substring(0, title.Length - 2);
                        }
                        columnsInfo.Add(new HeaderInfo(title, TableColumnWidth.FromStar(40)));
                        columnsIdsForNotes[Shared.GlobalStrings.ResearchNotes] = columnsInfo.Count - 1;
                    }
                    if (includedItems.NotesPersonInclude)
                    {
                        var title = Shared.GlobalStrings.PersonNotes;
                        if (title.EndsWith(":"))
                        {
                            title = title.Substring(0, title.Length - 2);
                        }
                        columnsInfo.Add(new HeaderInfo(title, TableColumnWidth.FromStar(40)));
                        columnsIdsForNotes[Shared.GlobalStrings.PersonNotes] = columnsInfo.Count - 1;
                    }
                    return columnsInfo.ToArray();
                }
            }

            return base.GetDocumentColumns(provider);
        }

        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // Progress is reported for each index before that item is rendered.
            CreateAndRenderItems((item, idx) =>
            {
                EvalRenderProgress(idx, false, renderContext);

                RenderItem((CustomReportItem)item, renderer, renderContext);
            }
                );
        }

        private void RenderItem(CustomReportItem item, IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            item.Title.RenderToContent(renderer, STYLE_ID_PERSON_HEADER, this, renderContext);

            var details = item.Subitems;
            // A person without subitems gets only the header paragraph and no table.
            if (details != null && details.Count > 0)
            {
                using (ITable tbl = renderer.AddTable(2))
                {
                    tbl.SetWidth(100, SizeUnit.Percent);
                    // Star widths 1 and 7 give the label column one eighth of the table width and
                    // the details column seven eighths.
                    TableColumnWidth[] cols = new[]{
                            TableColumnWidth.FromStar(1),
                            TableColumnWidth.FromStar(7)
                        };
                    tbl.SetColumnWidths(cols);

                    foreach (var ff in details)
                    {
                        using (ITableRow row = tbl.AppendRow())
                        {
                            using (IParagraph p = row.CellAtIndex(0).AddParagraph())
                            {
                                p.SetStyleId(STYLE_ID_FIELD_LABEL);
                                p.AddText(ff.Label);
                            }

                            // Details are rendered into the second cell through the inline
                            // processor, chunk by chunk, unlike the row layout, which writes
                            // Details.ToString().
                            ff.Details.RenderToContent(row.CellAtIndex(1), STYLE_ID_FIELD_DETAILS, this, renderContext);
                        }
                    }
                }
            }
        }

        protected override void RenderItem(ReportDataItem reportItem, TableRowProvider tbl, IDocumentRenderContext renderContext)
        {
            // Anything other than a CustomReportItem produces no row.
            if (reportItem is CustomReportItem item)
            {
                using (var row = tbl.GetNewRow())
                {
                    using (IParagraph p = row.CellAtIndex(0).AddParagraph())
                    {
                        p.SetStyleId(STYLE_ID_PERSON_HEADER);
                        // The person title goes into cell 0 as plain text from Title.ToString().
                        p.AddText(item.Title.ToString());
                    }

                    var details = item.Subitems;
                    if (details != null && details.Count > 0)
                    {
                        foreach (var ff in details)
                        {
                            // Subitems whose fact type or notes label has no recorded column are
                            // skipped.
                            if (GetIndexByLabel(ff) is var idx && idx.HasValue)
                            {
                                // A title index means the whole subitem is one column. Its details
                                // text fills that column, and the date, place and description
                                // checks are skipped.
                                if (idx.Value.title is int i)
                                {
                                    using (IParagraph p = row.CellAtIndex(i).AddParagraph())
                                    {
                                        p.SetStyleId(STYLE_ID_FIELD_LABEL);
                                        p.AddText(ff.Details.ToString());
                                    }
                                    continue;
                                }
                                // Each remaining part is written only when it has text and its
                                // column exists; empty parts leave their cell empty.
                                if (string.IsNullOrEmpty(ff.Date) is false &&
                                    idx.Value.date is int i2)
                                {
                                    using (IParagraph p = row.CellAtIndex(i2).AddParagraph())
                                    {
                                        p.SetStyleId(STYLE_ID_FIELD_LABEL);
                                        p.AddText(ff.Date);
                                    }

                                }
                                if (string.IsNullOrEmpty(ff.Place) is false &&
                                    idx.Value.place is int i3)
                                {
                                    using (IParagraph p = row.CellAtIndex(i3).AddParagraph())
                                    {
                                        p.SetStyleId(STYLE_ID_FIELD_LABEL);
                                        p.AddText(ff.Place);
                                    }

                                }
                                if (string.IsNullOrEmpty(ff.Desc) is false &&
                                    idx.Value.desc is int i4)
                                {
                                    using (IParagraph p = row.CellAtIndex(i4).AddParagraph())
                                    {
                                        p.SetStyleId(STYLE_ID_FIELD_LABEL);
                                        p.AddText(ff.Desc);
                                    }

                                }
                            }
                        }
                    }
                }
            }
        }

        private (int? title, int? date, int? place, int? desc)? GetIndexByLabel(CustomReportSubitem item)
        {
            // Fact subitems are looked up by fact type. Subitems without a fact type are treated
            // as notes and looked up by label, unless they are marked custom.
            if (item.FactTypeId.HasValue)
            {
                if (columnsIds.TryGetValue(item.FactTypeId.Value, out var info) is true)
                {
                    return info;
                }
            }
            else
            {
                if (item.IsCustom is false && columnsIdsForNotes.TryGetValue(item.Label, out var info))
                {
                    // A notes column is returned as the title index, so the row renderer puts the
                    // whole details text there.
                    return (info, null, null, null);
                }
            }

            // Null means the subitem has no column in the current layout.
            return null;
        }
    }
}
