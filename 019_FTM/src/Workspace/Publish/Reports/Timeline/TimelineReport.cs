/*
 * Produces a timeline report of events for one root person. TimelineContext holds the user
 * options: thumbnail and icon settings invalidate layout, content filters invalidate items, and
 * each event category has its own font setting. TimelineSource loads by generating a
 * PersonTimeline for the context's root person, then wraps each model entry into a display
 * TimelineItem when asked for an index. For document output the source defines one paragraph style
 * per event type and a four-column table whose icon width comes from the thumbnail size.
 * RenderItem then fills one row per item with icon, year and age, event name and date text, all in
 * the item's style.
 */
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Media;
using FTM.Themes;
using FTM.Reports.Utils;
using System.Threading;
using System.Runtime;
using VerticalAlignment = FTM.BaseWPF.Reports.Document.VerticalAlignment;

namespace FTM.Workspace.Publish.Reports.Timeline {
    /// <summary>
    /// Every option setter returns early when the new value equals the stored one, so assigning the
    /// current value causes no invalidation.
    /// </summary>
    public class TimelineContext : BasePersonReportContext, ITimelineReportOptions {

        /// <summary>
        /// Starts as one star unit. ThumbnailImageSize also starts at 0, so assigning 0 hits the
        /// early return and the column keeps filling the available width. Only a different size
        /// index switches it to a fixed pixel width.
        /// </summary>
        public GridLength ImageColumnWidth { get; private set; } = new GridLength(1, GridUnitType.Star);

        private int      _thumbnailImageSize;
        private bool     _useThumbnails;
        private bool     _includeEventIcons;
        private bool     _useCustomFactSentences;
        private bool     _includeHistoricalEvents;
        private bool     _showHistoricalEventDetails;
        private bool     _includeImmediateFamilyEvents;
        private bool     _includePrivateFacts;
        private bool     _preferredFactsOnly;
        private bool     _dateFactsOnly;
        private bool     _includeSiblingFacts;
        private bool     _includeSpouseBirth;
        private bool     _includeParentage;

        public int ThumbnailImageSize {
            get { return _thumbnailImageSize; }
            set {
                if (_thumbnailImageSize == value) return;
                _thumbnailImageSize = value;
                InvalidateLayout();
                // The pixel width is derived from the size index through ReportUtils. The same
                // index drives the document icon column in TimelineSource.GetDocumentColumns, so
                // screen and document widths stay tied to one setting.
                ImageColumnWidth = new GridLength((double)ReportUtils.GetThumbnailWidthFromIndex(_thumbnailImageSize),
                                                       GridUnitType.Pixel);
            }
        }

        public bool UseThumbnails {
            get { return _useThumbnails; }
            set {
                if (_useThumbnails == value) return;
                _useThumbnails = value;
                // Thumbnail use only affects how items are laid out, so it invalidates layout
                // instead of items.
                InvalidateLayout();
            }
        }

        public bool IncludeEventIcons {
            get { return _includeEventIcons; }
            set {
                if (_includeEventIcons == value) return;
                _includeEventIcons = value;
                InvalidateLayout(); // need to re-create the source with other images
            }
        }

        public bool UseCustomFactSentences {
            get { return _useCustomFactSentences; }
            set {
                if (_useCustomFactSentences == value) return;
                _useCustomFactSentences = value;
                // From here on, options change which events appear or what their text says, so
                // they invalidate items instead of layout.
                InvalidateItems();
            }
        }

        public bool IncludeHistoricalEvents {
            get { return _includeHistoricalEvents; }
            set {
                if (_includeHistoricalEvents == value) return;
                _includeHistoricalEvents = value;
                InvalidateItems();
            }
        }

        public bool ShowHistoricalEventDetails {
            get { return _showHistoricalEventDetails; }
            set {
                if (_showHistoricalEventDetails == value) return;
                _showHistoricalEventDetails = value;
                InvalidateItems();
            }
        }

        public bool IncludeImmediateFamilyEvents {
            get { return _includeImmediateFamilyEvents; }
            set {
                if (_includeImmediateFamilyEvents == value) return;
                _includeImmediateFamilyEvents = value;
                InvalidateItems();
            }
        }

        public bool IncludePrivateFacts {
            get { return _includePrivateFacts; }
            set {
                if (_includePrivateFacts == value) return;
                _includePrivateFacts = value;
                InvalidateItems();
            }
        }

        public bool PreferredFactsOnly {
            get { return _preferredFactsOnly; }
            set {
                if (_preferredFactsOnly == value) return;
                _preferredFactsOnly = value;
                InvalidateItems();
            }
        }

        public bool DateFactsOnly {
            get { return _dateFactsOnly; }
            set {
                if (_dateFactsOnly == value) return;
                _dateFactsOnly = value;
                InvalidateItems();
            }
        }

        public bool IncludeSiblingFacts {
            get { return _includeSiblingFacts; }
            set {
                if (_includeSiblingFacts == value) return;
                _includeSiblingFacts = value;
                InvalidateItems();
            }
        }

        public bool IncludeSpouseBirth {
            get { return _includeSpouseBirth; }
            set {
                if (_includeSpouseBirth == value) return;
                _includeSpouseBirth = value;
                InvalidateItems();
            }
        }

        public bool IncludeParentage {
            get { return _includeParentage; }
            set {
                if (_includeParentage == value) return;
                _includeParentage = value;
                InvalidateItems();
            }
        }

        public ReportFontInfo IndividualInfo { get; }
        public ReportFontInfo FamilyInfo { get; }
        public ReportFontInfo HistoricalInfo { get; }

        public TimelineContext(IDataService ds) : base (ds) {
            // All three categories start at the large size. They are separate objects so each
            // event type's style can be changed on its own.
            IndividualInfo = new ReportFontInfo(ReportFontInfoSize.Large);
            FamilyInfo = new ReportFontInfo(ReportFontInfoSize.Large);
            HistoricalInfo = new ReportFontInfo(ReportFontInfoSize.Large);
        }
    }

    public class TimelineItem : ReportDataItemGeneric<TimelineContext> {
        internal const string HEADER = "TimelineHeader";

        internal TimelineEventType EventType { get; }
        public override string DataTemplateKey { get { return "TimelineItem"; } }
        /// <summary>
        /// Ties every item to the header that TimelineSource registers under the same key in its
        /// constructor.
        /// </summary>
        public override string TableId { get { return HEADER; } }
        public string YearAndAge { get; set; }
        public string EventName { get; set; }
        public string EventDate { get; set; }
        public GridLength ImageColumnWidth { get; set; }

        public ImageSource Image { get { return IconInfo?.Image; } }

        public GenericImageInfo IconInfo { get; set; }

        /// <summary>
        /// Individual events, and any event type not listed, use the individual font.
        /// </summary>
        public ReportFontInfo ItemFontInfo {
            get {
                switch (EventType) {
                    case TimelineEventType.Family:
                        return Context.FamilyInfo;
                    case TimelineEventType.Historic:
                        return Context.HistoricalInfo;
                    default:
                        return Context.IndividualInfo;
                }
            }
        }

        internal TimelineItem(TimelineEventType type, int idx, TimelineContext ctx) : base(idx, ctx) {
            EventType = type;
        }

        /// <summary>
        /// Reached only through CreateItemWithoutData. EventType keeps its default value and the
        /// text and icon properties stay null.
        /// </summary>
        private TimelineItem(int idx, TimelineContext ctx) : base(idx, ctx) {
        }

        public static ReportDataItem CreateItemWithoutData(int idx, TimelineContext ctx) {
            return new TimelineItem(idx, ctx);
        }
    }

    public class TimelineReport : BaseReport<TimelineContext, TimelineSource> {
        internal TimelineReport(IDataService ds) : base(ds) { }
        protected override XAMLResource LoadResources() { return new XAMLResource(this.UriStringForReportResources("Timeline")); }
        protected override TimelineContext CreateContext() { return new TimelineContext(DataService); }
        protected override TimelineSource CreateSource() { return new TimelineSource(Context); }
    }

    public class TimelineSource : BaseReportSource<TimelineContext> {
        /// <summary>
        /// Holds model entries, a separate type from the display TimelineItem declared in this
        /// file, which is why the full name is spelled out.
        /// </summary>
        private IReadOnlyList<FTM.UI.PublishModule.Models.Reports.TimelineItem> _items;
        protected internal const string STYLE_NAME_PERSONAL = "FTM Timeline Personal";
        protected internal const string STYLE_NAME_FAMILY = "FTM Timeline Family";
        protected internal const string STYLE_NAME_HISTORICAL = "FTM Timeline Historical";
        protected internal readonly ParagraphStyleID STYLE_ID_PERSONAL = new ParagraphStyleID("TimelinePersonal");
        protected internal readonly ParagraphStyleID STYLE_ID_FAMILY = new ParagraphStyleID("TimelineFamily");
        protected internal readonly ParagraphStyleID STYLE_ID_HISTORICAL = new ParagraphStyleID("TimelineHistorical");
        /// <summary>
        /// Icon column width in document points, used by RenderItem to size each image. It stays 20
        /// until GetDocumentColumns recalculates it from the thumbnail size.
        /// </summary>
        private double _iconColumnDocWidth = 20;  //Default value

        public TimelineSource(TimelineContext ctx) : base(ctx) {
            // Registers the header that TimelineItem.TableId refers to, so every row of this
            // report shares one table header.
            AddTableHeader(TimelineItem.HEADER, "TimelineHeader");
        }

        protected override bool IsNoDataReportSupported {
            get { return true; }
        }

        /// <summary>
        /// The placeholder always uses index 0 and goes through the private constructor, so it has
        /// no event data.
        /// </summary>
        protected override ReportDataItem CreateNoDataReportItemImpl() {
            return TimelineItem.CreateItemWithoutData(0, Context);
        }

        protected override int ItemsCountImpl {
            get { return _items?.Count ?? 0; }
        }

        /// <summary>
        /// A new display item is built on each call. PrepareIcon is called before EventIcon and
        /// EventIconId are read, and the icon image info is looked up from the context.
        /// </summary>
        protected override ReportDataItem CreateItemAtIndexImpl(int idx) {
            FTM.UI.PublishModule.Models.Reports.TimelineItem i = _items[idx];
            i.PrepareIcon();
            return new TimelineItem(i.EventType, idx, Context) {
                YearAndAge = i.YearAndAge,
                EventName = i.EventName,
                EventDate = i.EventDate,
                IconInfo = Context.GetImageInfo(i.EventIcon, i.EventIconId),
            };
        }
        protected override void LoadItemsSource(object src, CancellationToken token) {
            base.LoadItemsSource(src, token);
            // src only reaches the base class. The events come from the context's root person and
            // options, which PersonTimeline receives directly.
            PersonTimeline t = new PersonTimeline(Context.RootPerson, Context);
            t.Generate();
            _items = t.TimelineItems;
        }

        internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks) {
            // Three styles are registered, one for each TimelineEventType that RenderItem maps to
            // a style. Their IDs match the ones RenderItem passes to each paragraph.
            base.SetupDocumentPart(part, callbacks);

            // Style for event type "TimelineEventType.Individual"
            IParagraphStyle styleP = part.GetParagraphStyle(STYLE_ID_PERSONAL);
            // Each style is based on the default paragraph style and gets its font from the
            // matching context font info through SetupParagraphStyle.
            styleP.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            styleP.SetName(STYLE_NAME_PERSONAL);
            SetupParagraphStyle(styleP, Context.IndividualInfo);

            // Style for event type "TimelineEventType.Family"
            IParagraphStyle styleF = part.GetParagraphStyle(STYLE_ID_FAMILY);
            styleF.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            styleF.SetName(STYLE_NAME_FAMILY);
            SetupParagraphStyle(styleF, Context.FamilyInfo);

            // Style for event type "TimelineEventType.Historic"
            IParagraphStyle styleH = part.GetParagraphStyle(STYLE_ID_HISTORICAL);
            styleH.SetBasedOn(STYLE_ID_DEFAULT_PAR);
            styleH.SetName(STYLE_NAME_HISTORICAL);
            SetupParagraphStyle(styleH, Context.HistoricalInfo);
        }

        protected override HeaderInfo[] GetDocumentColumns(IContentRendererProvider provider) {
            // Example: a thumbnail width of 40 gives an icon column of 28 points, and the
            // remaining width is split 2:7:10 among the year/age, event and description columns.
            // This assignment has to run before RenderItem, which sizes each icon by it. Until
            // then the icon width stays 20.
            _iconColumnDocWidth = 0.7 * ReportUtils.GetThumbnailWidthFromIndex(Context.ThumbnailImageSize);
            return new[] {
                                    new HeaderInfo(TableColumnWidth.FromPoints(_iconColumnDocWidth)),
                                    new HeaderInfo(FTM.Themes.Localized.Get("Yr/Age"), TableColumnWidth.FromStar(2)),
                                    new HeaderInfo(FTM.Themes.Localized.Get("Event"), TableColumnWidth.FromStar(7)),
                                    new HeaderInfo(FTM.Themes.Localized.Get("Date/Place/Description"), TableColumnWidth.FromStar(10))
                                  };
        }

        protected override void RenderItem(ReportDataItem inItem, TableRowProvider rowProvider, IDocumentRenderContext renderContext) {
            TimelineItem item = (TimelineItem)inItem;

            ITableRow row = rowProvider.GetNewRow();

            // the icon.
            ParagraphStyleID styleId = STYLE_ID_PERSONAL;

            switch(item.EventType) {
                case TimelineEventType.Individual:
                    styleId = STYLE_ID_PERSONAL;
                    break;
                case TimelineEventType.Family:
                    styleId = STYLE_ID_FAMILY;
                    break;
                case TimelineEventType.Historic:
                    styleId = STYLE_ID_HISTORICAL;
                    break;
            }

            ITableCell icons = row.CellAtIndex(0);
            // Zero padding lets the image fill the computed column width, which is also the width
            // passed to AddImage below.
            icons.SetPadding(0, 0, 0, 0);
            icons.SetVerticalAlignment(VerticalAlignment.Top);
            using (IParagraph p = icons.AddParagraph(styleId)) {
                p.AddImage(item.IconInfo, _iconColumnDocWidth);
            }

            // the Age and Year
            ITableCell yrAge = row.CellAtIndex(1);
            yrAge.SetVerticalAlignment(VerticalAlignment.Top);
            // Cell indexes 1 to 3 follow the column order from GetDocumentColumns. Each text cell
            // uses the same style as the icon cell, so the whole row shares the event type's font.
            yrAge.AddParagraphsFromText(item.YearAndAge, styleId);

            // the Event
            ITableCell eventName = row.CellAtIndex(2);
            eventName.SetVerticalAlignment(VerticalAlignment.Top);
            eventName.AddParagraphsFromText(item.EventName, styleId);

            // the Event Date
            ITableCell eventDate = row.CellAtIndex(3);
            eventDate.SetVerticalAlignment(VerticalAlignment.Top);
            // Like the other text cells, the date text may hold several paragraphs, since
            // AddParagraphsFromText splits it. Top alignment keeps all four cells lined up when
            // one of them wraps.
            eventDate.AddParagraphsFromText(item.EventDate, styleId);
        }
    }
}
