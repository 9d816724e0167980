/*
 * Builds a photo album report for the root person, for a selected relationship, or for both
 * combined. LoadItemsSource fills a page header with names, dates and either parents or spouse
 * details. It also groups the supported, permitted images into prototypes of at most PhotosPerRow
 * images each. CreateItemAtIndexImpl turns one prototype into one report row, and
 * CreateTableHeader returns the header for the "Header" id registered in the constructor.
 * RenderDocumentNoTable writes the header table and then a grid of two rows per prototype.
 * _pageHeader and _prototypes are only filled by LoadItemsSource, so it must run before items,
 * headers or rendering are requested.
 */
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.Shared;
using FTM.Shared.PersonFormatUtilities;
using FTM.Themes;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Threading;
using ReportOptions = FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.Workspace.Publish.Reports.MediaAlbum {

public class MediaAlbumSource : BaseReportSource<MediaAlbumContext> {
    // the person (and relationship) name table header
    private PageHeader _pageHeader;
    // items (the photos organized in a table)
    private List<MediaAlbumItemPrototype> _prototypes;

    /// <summary>
    /// Reports 0 before the first load, while _prototypes is still null.
    /// </summary>
    protected override int ItemsCountImpl => _prototypes?.Count ?? 0;

    /// <summary>
    /// Registers the "Header" id, which CreateTableHeader maps to the _pageHeader built during
    /// loading.
    /// </summary>
    public MediaAlbumSource(MediaAlbumContext ctx) : base(ctx) {
        AddTableHeader("Header", "MediaAlbumHeader");
    }

    /// <summary>
    /// idx must lie in [0, ItemsCountImpl). Each call builds a fresh item from the stored
    /// prototype.
    /// </summary>
    protected override ReportDataItem CreateItemAtIndexImpl(int idx) {
        return _prototypes[idx].CreateItem(idx, Context);
    }

    protected override void LoadItemsSource(object src, CancellationToken token) {
        base.LoadItemsSource(src, token);
        // These name options drive every person name written into the header below.
        var nameOptions = ReportUtils.GetNameOptions(Context.ItemsOptions.IncludedItemsList);
        var person = Context.RootPerson;
        _prototypes = new List<MediaAlbumItemPrototype>();
        // A new header object is created on each load, so values from an earlier load, such as a
        // spouse who is no longer set, cannot carry over.
        _pageHeader = new PageHeader(Context) {
            Name = ReportUtils.FormatPersonName(person, nameOptions),
            NameTag = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(person)
        };
        // A date is shown only when it exists and the preferred fact of that type is not private;
        // otherwise the header string stays null.
        if (person.Birth?.Date != null && !ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Birth)) {
            _pageHeader.BirthStr = person.Birth.Date.ToString();
        }
        if (person.Death?.Date != null && !ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Death)) {
            _pageHeader.DeathStr = person.Death.Date.ToString();
        }
        if (person.Marriage?.Date != null && !ReportUtils.PreferredFactIsPrivate(person, FactTypeID.Marriage)) {
            _pageHeader.MarriageStr = person.Marriage.Date.ToString();
        }
        // In the person variant, Item1 holds the preferred parents' Primary and Item2 their
        // Secondary, labelled Father and Mother, and Item3 holds the spouse. Every other variant
        // puts the selected relationship's spouse in Name2, the spouse's birth and death in Item1
        // and Item2, and leaves Item3 empty.
        if (Context.ReportType == ReportOptions.PhotoAlbumReportType.Person) {
            if (person.Spouse != null) {
                _pageHeader.Item3Label = GlobalStrings.Spouse;
                _pageHeader.Item3 = ReportUtils.FormatPersonName(person.Spouse, nameOptions);
                _pageHeader.Item3Tag = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(person.Spouse);
            }
            var parents = person.GetPreferredParents();
            if (parents?.Primary != null) {
                _pageHeader.Item1Label = Localized.Get("Father");
                _pageHeader.Item1 = ReportUtils.FormatPersonName(parents.Primary, nameOptions);
                _pageHeader.Item1Tag = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(parents.Primary);
            }
            if (parents?.Secondary != null) {
                _pageHeader.Item2Label = Localized.Get("Mother");
                _pageHeader.Item2 = ReportUtils.FormatPersonName(parents.Secondary, nameOptions);
                _pageHeader.Item2Tag = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(parents.Secondary);
            }
        }
        else {
            // When the relationship isn't found or has no spouse, Name2 and the item slots stay
            // null and render as empty cells.
            var rel = person.GetRelationship(Context.SelectedRelationshipId);
            if (rel != null) {
                var spouse = ReportUtils.GetSpouse(person, rel);
                if (spouse != null) {
                    _pageHeader.Name2 = ReportUtils.FormatPersonName(spouse, nameOptions);
                    _pageHeader.Name2Tag = FTM.Shared.PersonFormatUtilities.FormatExtras.ExtrasWithHyperlinkToPerson(spouse);
                    if (spouse.Birth?.Date != null && !ReportUtils.PreferredFactIsPrivate(spouse, FactTypeID.Birth)) {
                        _pageHeader.Item1Label = GlobalStrings.Birth;
                        _pageHeader.Item1 = spouse.Birth.Date.ToString();
                    }
                    if (spouse.Death?.Date != null && !ReportUtils.PreferredFactIsPrivate(spouse, FactTypeID.Death)) {
                        _pageHeader.Item2Label = GlobalStrings.Death;
                        _pageHeader.Item2 = spouse.Death.Date.ToString();
                    }
                }
            }
        }

        token.ThrowIfCancellationRequested();

        // Images are packed row by row. For example, with PhotosPerRow 3 and seven usable images,
        // the loop closes prototypes after the 3rd and 6th image, and the check after the loop
        // adds the last one holding a single image.
        var allMedia = CreateMediaList();
        MediaAlbumItemPrototype item = null;
        if (allMedia != null) {
            foreach (var m in allMedia) {
                token.ThrowIfCancellationRequested();
                // Private media is skipped unless the context asks to include it, and files that
                // are not images are skipped as well.
                if (m.IsPrivate && !Context.IncludePrivateMedia) continue;
                if (!MediaIsSupportedImage(m)) continue;
                if (item == null) {
                    item = new MediaAlbumItemPrototype();
                }
                item.AppendMedia(m);
                // Once a prototype reaches the row size it is stored and reset to null, so the
                // next image starts a new prototype.
                if (item.MediaCount >= Context.PhotosPerRow) {
                    _prototypes.Add(item);
                    item = null;
                }
            }
        }
        // Stores the last, partly filled row; without this step up to PhotosPerRow - 1 images
        // would be lost.
        if (item != null) {
            _prototypes.Add(item);
        }
        // if there are no photos, add a blank photo item so that the user will see
        // the name bar and some informative message
        if (_prototypes.Count == 0) {
            _prototypes.Add(new MediaAlbumItemPrototype());
        }
    }

    /// <summary>
    /// Entries are lower-case because MediaIsSupportedImage lowers the extension before the lookup.
    /// </summary>
    private static readonly HashSet<string> sSupportedImageTypes = new HashSet<string>(
                    new[] { ".jpg", ".jpeg", ".bmp", ".gif", ".tif", ".tiff", ".png", ".emf", ".wmf", ".tap" });

    /// <summary>
    /// Any header id other than "Header" is left to the base class.
    /// </summary>
    public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage) {
        if (headerId == "Header") return _pageHeader;
        return base.CreateTableHeader(headerId, firstTime, firstOnPage);
    }

    /// <summary>
    /// The person variant takes the person's media without relationship-owned entries. Combined
    /// does the same, then appends the selected relationship's media. The relationship variant
    /// takes only the relationship's media. The result is null when the needed container has no
    /// media, or in the relationship variant when no relationship is selected.
    /// </summary>
    private IList<IMedia> CreateMediaList() {
        IList<IMedia> list = null;
        var rootPerson = Context.RootPerson;
        if (Context.ReportType == ReportOptions.PhotoAlbumReportType.Person) {
            var mc = rootPerson as IMediaContainer;
            if (mc?.Media != null) {
                list = Utils.DeDuplicateMediaList(mc.Media.GetAll(true));
                RemoveRelationshipMedia(list);
            }
        }
        else if (Context.ReportType == ReportOptions.PhotoAlbumReportType.Combined) {
            var mc = rootPerson as IMediaContainer;
            if (mc?.Media != null) {
                list = Utils.DeDuplicateMediaList(mc.Media.GetAll(true));
                // remove media that's in the person's timeline but has a different owner
                RemoveRelationshipMedia(list);
            }
            // The extra de-duplication after merging removes entries found in both the person's
            // and the relationship's lists.
            if (Context.SelectedRelationshipId != RelationshipID.None) {
                mc = rootPerson.GetRelationship(Context.SelectedRelationshipId) as IMediaContainer;
                if (mc?.Media!=null) {
                    if (list == null) list = new List<IMedia>();
                    foreach (var m in Utils.DeDuplicateMediaList(mc.Media.GetAll(true))) {
                        list.Add(m);
                    }
                }
                list = Utils.DeDuplicateMediaList(list);
            }
        }
        else {
            if (Context.SelectedRelationshipId != RelationshipID.None) {
                var mc = rootPerson.GetRelationship(Context.SelectedRelationshipId) as IMediaContainer;
                if (mc?.Media != null) {
                    list = Utils.DeDuplicateMediaList(mc.Media.GetAll(true));
                }
            }
        }
        // Owner filtering is optional; RemoveNonpersonMedia returns at once on a null list.
        if (Context.UsePersonPhotos) {
            RemoveNonpersonMedia(list);
        }
        return list;
    }

    /// <summary>
    /// The caller must pass a non-null list; both call sites do so only right after assigning it.
    /// Stepping i back after RemoveAt re-examines the element that moved into slot i. For [A, B, C]
    /// with A and B relationship-owned, A is removed at i=0, i returns to 0, then B is removed
    /// there and only C remains. Entries that are not IOwned are kept.
    /// </summary>
    private void RemoveRelationshipMedia(IList<IMedia> list) {
        for (var i = 0; i < list.Count; i++) {
            var m = list[i] as IOwned;
            if (m?.Owner is IRelationship) {
                list.RemoveAt(i);
                i--;
            }
        }
    }
    /// <summary>
    /// The person variant keeps person-owned media and the relationship variant keeps
    /// relationship-owned media. Combined keeps relationship-owned media plus media owned by the
    /// root person, matched by ID. Entries that are not IOwned are kept, and for any other report
    /// type keep stays false, so every owned entry is removed.
    /// </summary>
    private void RemoveNonpersonMedia(IList<IMedia> list) {
        if (list == null) return;
        for (var i = 0; i < list.Count; i++) {
            var m = list[i] as IOwned;
            if (m != null) {
                var keep = false;
                switch (Context.ReportType) {
                    case ReportOptions.PhotoAlbumReportType.Person:
                        keep = m.Owner is IPerson;
                        break;

                    case ReportOptions.PhotoAlbumReportType.Relationship:
                        keep = m.Owner is IRelationship;
                        break;

                    case ReportOptions.PhotoAlbumReportType.Combined:
                        keep = m.Owner is IRelationship || (m.Owner as IPerson)?.ID == Context.RootPerson.ID;
                        break;
                }
                if (!keep) {
                    list.RemoveAt(i);
                    i--;
                }
            }
        }
    }

    /// <summary>
    /// A known extension decides at once. Any other file, including one without an extension,
    /// counts as supported only if it loads as an image. The loaded image is disposed immediately,
    /// and any exception while loading means unsupported.
    /// </summary>
    private static bool MediaIsSupportedImage(IMedia media) {
        var ext = Path.GetExtension(media.Filename).ToLower();
        var isSupported = sSupportedImageTypes.Contains(ext);
        // otherwise see whether the file can be loaded as an image
        if (!isSupported) {
            try {
                using (var bitmap = Image.FromFile(media.Filename)) {
                    isSupported = true;
                }
            }
            catch (System.Exception) {
            }
         }
        return isSupported;
    }

    /// <summary>
    /// Holds the header text that both the templated header and RenderDocumentNoTable read; each
    /// Tag property carries the hyperlink extras for the matching name.
    /// </summary>
    class PageHeader : ReportTableHeader {
        internal PageHeader(MediaAlbumContext ctx) : base(false, true, ctx) { }
        // name of the person
        public string Name { get; internal set; }
        public object NameTag { get; internal set; }
        // name of the other person (in the relationship variants)
        public string Name2 { get; internal set; }
        public object Name2Tag { get; internal set; }
        // birth or marriage date
        public string BirthStr { get; internal set; }
        public string DeathStr { get; internal set; }
        public string MarriageStr { get; internal set; }
        // first parent name (person report) or spouse's birth
        public string Item1 { get; internal set;}
        public object Item1Tag { get; internal set;}
        public string Item1Label { get; internal set;}
        // second parent name or spouse's death 
        public string Item2 { get; internal set; }
        public object Item2Tag { get; internal set; }
        public string Item2Label { get; internal set; }
        // person's spouse or person1 (if marriage) name  
        public string Item3 { get; internal set; }
        public object Item3Tag { get; internal set; }
        public string Item3Label { get; internal set; }
    }

    /// <summary>
    /// Writes the header as a six-column table: a 100-point label, an 8-point gap and a star-sized
    /// value, twice. The heading row spans three columns for Name and three for Name2, and the next
    /// rows pair Birth, Death and Marriage with Item1, Item2 and Item3. An empty paragraph follows
    /// as spacing before the photo grid.
    /// </summary>
    protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext) {
        using (var t = renderer.AddTable(6)) {
            t.SetWidth(100, SizeUnit.Percent);
            t.SetColumnWidths(
                TableColumnWidth.FromPoints(100),
                TableColumnWidth.FromPoints(8),
                TableColumnWidth.FromStar(1),
                TableColumnWidth.FromPoints(100),
                TableColumnWidth.FromPoints(8),
                TableColumnWidth.FromStar(1));
            t.SetCellsPadding(0, 2, 0, 2);
            using (var row = AddDefaultTableHeader(t)) {
                var c = row.CellAtIndex(0);
                c.SetSpans(3);
                c.AddParagraphText(_pageHeader.Name, STYLE_ID_DEFAULT_HEADER);
                c = row.CellAtIndex(3);
                c.SetSpans(3);
                c.AddParagraphText(_pageHeader.Name2, STYLE_ID_DEFAULT_HEADER);
            }
            using (var row = t.AppendRow()) {
                row.CellAtIndex(0).AddParagraphText(Localized.Get("Birth"), STYLE_ID_DEFAULT_LABEL);
                row.CellAtIndex(2).AddParagraphText(_pageHeader.BirthStr, STYLE_ID_DEFAULT_PAR);
                row.CellAtIndex(3).AddParagraphText(_pageHeader.Item1Label, STYLE_ID_DEFAULT_LABEL);
                row.CellAtIndex(5).AddParagraphText(_pageHeader.Item1, STYLE_ID_DEFAULT_PAR);
            }
            using (var row = t.AppendRow()) {
                row.CellAtIndex(0).AddParagraphText(Localized.Get("Death"), STYLE_ID_DEFAULT_LABEL);
                row.CellAtIndex(2).AddParagraphText(_pageHeader.DeathStr, STYLE_ID_DEFAULT_PAR);
                row.CellAtIndex(3).AddParagraphText(_pageHeader.Item2Label, STYLE_ID_DEFAULT_LABEL);
                row.CellAtIndex(5).AddParagraphText(_pageHeader.Item2, STYLE_ID_DEFAULT_PAR);
            }
            using (var row = t.AppendRow()) {
                row.CellAtIndex(0).AddParagraphText(Localized.Get("Marriage"), STYLE_ID_DEFAULT_LABEL);
                row.CellAtIndex(2).AddParagraphText(_pageHeader.MarriageStr, STYLE_ID_DEFAULT_PAR);
                row.CellAtIndex(3).AddParagraphText(_pageHeader.Item3Label, STYLE_ID_DEFAULT_LABEL);
                row.CellAtIndex(5).AddParagraphText(_pageHeader.Item3, STYLE_ID_DEFAULT_PAR);
            }
        }
        using (renderer.AddParagraph(STYLE_ID_DEFAULT_PAR)) { }

        var size = Context.PageSize;
        var margins = Context.PageMargins;
        // Shrinks the page size by the margins to get the usable area.
        size.Width -= margins.Left + margins.Right;
        size.Height -= margins.Top + margins.Bottom;
        // the photos share the row width left after the 8-point separators
        var imageSize = System.Math.Truncate((size.Width - (Context.PhotosPerRow - 1) * 8) / Context.PhotosPerRow);
        // A photo is square, so its side is also capped at 90% of the usable height. For example,
        // a usable width of 540 with three photos gives (540 - 2*8)/3 = 174.67, truncated to 174.
        if (imageSize > size.Height*0.9) imageSize = size.Height*0.9;
        using (var t = renderer.AddTable(Context.PhotosPerRow * 2 - 1)) { // must be odd number to fit all the photos
            t.SetWidth(100, SizeUnit.Percent);
            var columnWidths = new List<TableColumnWidth>();
            // Photo columns sit at even indices with 8-point gap columns between them. Three
            // photos give five columns, with photos in cells 0, 2 and 4, which is why later cells
            // are addressed as i * 2.
            for (var i = 0; i < Context.PhotosPerRow; i++) {
                if (i > 0) {
                    columnWidths.Add(TableColumnWidth.FromPoints(8));
                }
                columnWidths.Add(TableColumnWidth.FromStar(1));
            }
            t.SetColumnWidths(columnWidths.ToArray());
            t.SetCellsPadding(0, 4, 0, 4);
            // Each prototype yields two table rows, one with images and one with captions. A
            // partly filled last row leaves its trailing cells empty.
            for (var idx = 0; idx < ItemsCount; idx++) {
                var item = (MediaAlbumItem)CreateItemAtIndex(idx);
                using (var row = t.AppendRow()) { // image row
                    for (var i = 0; i < item.Items.Count; i++) {
                        using (var p = row.CellAtIndex(i * 2).AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                            p.Format?.SetTextAlignment(HorizontalAlignment.Center);
                            p.AddImage(item.Items[i].ImageInfo, imageSize, imageSize);
                        }
                    }
                }
                using (var row = t.AppendRow()) { // caption, etc, row
                    for (var i = 0; i < item.Items.Count; i++) {
                        var imageItem = item.Items[i];
                        var cell = row.CellAtIndex(i * 2);
                        // The bottom border under each caption cell separates one row of photos
                        // from the next.
                        cell.SetBorder(RectSide.Bottom, 1, kSeparatorColor);
                        // Caption, date and description each get their own centred paragraph, and
                        // only when they are non-empty.
                        if (!string.IsNullOrEmpty(imageItem.Caption)) {
                            using (var p = cell.AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                                p.Format?.SetTextAlignment(HorizontalAlignment.Center);
                                p.AddText(imageItem.Caption);
                            }
                        }
                        if (!string.IsNullOrEmpty(imageItem.Date)) {
                            using (var p = cell.AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                                p.Format?.SetTextAlignment(HorizontalAlignment.Center);
                                p.AddText(imageItem.Date);
                            }
                        }
                        if (!string.IsNullOrEmpty(imageItem.Description)) {
                            using (var p = cell.AddParagraph(STYLE_ID_DEFAULT_PAR)) {
                                p.Format?.SetTextAlignment(HorizontalAlignment.Center);
                                p.AddText(imageItem.Description);
                            }
                        }
                        // A trailing empty paragraph adds space under each caption block, even
                        // when all three texts are empty.
                        using (var p = cell.AddParagraph(STYLE_ID_DEFAULT_PAR)) { }
                    }
                }
            }
        }
    }
}
} // end of namespace
