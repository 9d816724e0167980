/*
 * Builds the place usage report. Facts that carry a place are grouped into one entry per place and
 * person. Each entry is rendered as a two-column table: the person's name, then, when facts are
 * shown, a label and text row per fact. Entries that share a header ID appear under one table
 * header, whose text is a place name. With a selected place, only the fact references
 * GetReferences returns for it are used. Otherwise every placed fact of every given person and of
 * their relationships is used. Entries are finally sorted by the prototypes' own ordering.
 */
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Themes;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.ReportsWPF.Common;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace FTM.Workspace.Publish.Reports.PlaceUsage {
    public class PlaceUsageSource : BaseReportSource<PlaceUsageContext> {
        /// <summary>
        /// Keyed by (place ID, person ID), so all facts one person has at one place collect in the
        /// same prototype.
        /// </summary>
        private Dictionary<Tuple<int,int>, PlaceUsageItemPrototype> _prototypesMap;
        private List<PlaceUsageItemPrototype> _prototypes;
        /// <summary>
        /// Maps each header ID to its place name. It is created in LoadItemsSource, which must run
        /// before CreateTableHeader or RenderHeaderWithId look anything up.
        /// </summary>
        private Dictionary<string, string> _headerStrings;
        private IFormatProvider _nameFormatter;

        public PlaceUsageSource(PlaceUsageContext ctx) : base(ctx) {
        }

        /// <summary>
        /// This is zero when no fact was found, because _prototypes then stays null. The no-data
        /// item supplied below takes its place.
        /// </summary>
        protected override int ItemsCountImpl => _prototypes?.Count ?? 0;

        protected override ReportDataItem CreateItemAtIndexImpl(int idx) {
            return _prototypes[idx].CreateItem(idx, Context);
        }

        protected override bool IsNoDataReportSupported => true;

        protected override ReportDataItem CreateNoDataReportItemImpl() {
            return PlaceUsageItem.CreateItemWithoutData(0, Context);
        }

        protected override void LoadItemsSource(object src, System.Threading.CancellationToken token) {
            base.LoadItemsSource(src, token);
            // Both fields are cleared first, so entries from an earlier load never mix with this
            // one.
            _prototypes = null;
            _prototypesMap = null;
            _headerStrings = new Dictionary<string, string>();
            _nameFormatter = ReportUtils.PersonFormatInfoFactory(new IncludedItemOptions());

            // The source object must be this person dictionary, or the cast throws
            // InvalidCastException. Its keys decide which people can appear.
            var people = (IReadOnlyDictionary<int, IPerson>)src;
            if(Context.SelectedPlace != null) {
                // Only references that are facts with a non-null place count. The token is checked
                // once per reference.
                foreach(var itm in Context.DataService.Places.GetReferences(Context.SelectedPlace, Context.ShowPlacesIndirect)) {
                    token.ThrowIfCancellationRequested();
                    var fct = itm as IFact;
                    if(fct != null) {
                        var plc = fct.Place;
                        if(plc != null) {
                            var owner = (fct as IOwned).Owner as IPerson;
                            if(owner != null) {
                                if(people.ContainsKey(owner.ID)) {
                                    AddItem(plc, owner, fct);
                                }
                            } else {
                                // A relationship fact is added once for each partner who is in the
                                // people map. If both partners are in it, the fact appears under
                                // both names.
                                var owner2 = (fct as IOwned).Owner as IRelationship;
                                if(owner2 != null) {
                                    if(owner2.Primary != null && people.ContainsKey(owner2.Primary.ID)) {
                                        AddItem(plc, owner2.Primary, fct);
                                    }
                                    if(owner2.Secondary != null && people.ContainsKey(owner2.Secondary.ID)) {
                                        AddItem(plc, owner2.Secondary, fct);
                                    }
                                }
                            }
                        }
                    }
                }
            } else {
                foreach(var itm in people) {
                    token.ThrowIfCancellationRequested();
                    var per = itm.Value;
                    foreach(var fact in per.Facts.GetAll()) {
                        var plc = fact.Place;
                        if(plc != null) {
                            AddItem(plc, per, fact);
                        }
                    }
                    // In this mode each person also gets their relationships' facts. If both
                    // partners are in the map, each of them lists the shared fact.
                    foreach(var rel in per.GetRelationships(false)) {
                        foreach(var fact in rel.Facts.GetAll()) {
                            var plc = fact.Place;
                            if(plc != null) {
                                AddItem(plc, per, fact);
                            }
                        }
                    }
                }
            }
            // If AddItem never ran, the map is null and so is _prototypes. Sorting uses
            // PlaceUsageItemPrototype's own comparison.
            _prototypes = _prototypesMap?.Values?.ToList();
            _prototypes?.Sort();
        }

        private void AddItem(IPlace place, IPerson person, IFact fact) {
            if(_prototypesMap == null) {
                _prototypesMap = new Dictionary<Tuple<int, int>, PlaceUsageItemPrototype>();
            }
            // Tuple keys compare by value, so the same place and person always reach the same
            // entry; a null place or person would map to ID 0.
            var keyTu = new Tuple<int, int>(place?.ID ?? 0, person?.ID ?? 0);
            if(!_prototypesMap.TryGetValue(keyTu, out var proto)) {
                proto = new PlaceUsageItemPrototype(place, person, _nameFormatter, Context.IsReversePlaceOrder);
                _prototypesMap[keyTu] = proto;

                // The first prototype with a given HeaderID registers the table header and
                // supplies its text; later prototypes with that ID reuse it.
                var headerId = proto.HeaderID;
                if(!_headerStrings.ContainsKey(headerId)) {
                    AddTableHeader(headerId, "PlaceUsageHeader");
                    _headerStrings[headerId] = proto.PlaceName;
                }
            }
            // With ShowFacts off, the prototype is still created and keyed, so the person is
            // listed, but no fact is appended.
            if(Context.ShowFacts) {
                proto.AppendFact(fact);
            }
        }

        public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage) {
            // IDs registered by AddItem get their place name; any other ID falls through to the
            // base class.
            if(_headerStrings.TryGetValue(headerId, out var text)) {
                return new ReportTableHeader(text, firstTime, firstOnPage, Context);
            }
            return base.CreateTableHeader(headerId, firstTime, firstOnPage);
        }

        protected override void RenderHeaderWithId(string headerId, IContentRenderer renderer, IDocumentRenderContext renderContext) {
            // Header IDs not found in _headerStrings render nothing.
            if(_headerStrings.TryGetValue(headerId, out var text)) {
                using(var par = renderer.AddParagraph(STYLE_ID_CONTENTS_HEADER)) {
                    par.AddStyledText(text, STYLE_ID_PLACE);
                }
            }
        }

        protected override void RenderItem(ReportDataItem inItem, IContentRenderer renderer, IDocumentRenderContext renderContext) {
            PlaceUsageItem item = (PlaceUsageItem)inItem;
            // Two columns: a fixed 80-point label column, and a star column taking the rest of the
            // full-width table.
            using(var par = renderer.AddTable(colCount: 2)) {
                par.SetWidth(100, SizeUnit.Percent);
                par.SetCellsPadding(1, 1, 1, 2);
                par.SetColumnWidths(TableColumnWidth.FromPoints(80), TableColumnWidth.FromStar());
                using(var row = par.AppendRow()) {
                    var cel = row.CellAtIndex(0);
                    // The person's name cell spans both columns of the first row.
                    cel.SetSpans(2, 1);
                    using(var p1 = cel.AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                        p1.AddText(item.PersonName);
                    }
                }
                foreach(var itm2 in item.Facts) {
                    using(var row = par.AppendRow()) {
                        using(var p2 = row.CellAtIndex(0).AddParagraph(STYLE_ID_DEFAULT_LABEL)) {
                            p2.AddText(itm2.Label);
                        }
                        // Fact text is added through AddParagraphsFromText rather than as a single
                        // styled paragraph.
                        row.CellAtIndex(1).AddParagraphsFromText(itm2.Text, STYLE_ID_DEFAULT_PAR);
                    }
                }
            }
        }

    }
}
