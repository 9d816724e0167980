/*
 * Builds and renders the single-media report. LoadItemsSource resolves the media and fills one
 * MediaItemMain at index 0 with its caption, date, description, image, categories and notes. When
 * ShowLinks is set, it also appends one MediaItemLink per reference whose owner yields link data.
 * The items are kept in _items and handed out by index. RenderDocumentNoTable then walks them in
 * order, writing the main item as an image plus a details table and gathering all link items into
 * one shared Links table created on first use.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Reports;
using FTM.Reports.Utils;
using FTM.Shared;
using FTM.Themes;
using FTM.UI.PublishModule.ReportsWPF.Common;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using PersonFormatUtilities = FTM.Shared.PersonFormatUtilities;

namespace FTM.Workspace.Publish.Reports.MediaItem
{
    public class MediaItemSource : BaseReportSource<MediaItemContext>
    {
        public MediaItemSource(MediaItemContext ctx) : base(ctx)
        {
            // Registers the Links table id, the same value MediaItemLink.TableId returns, with the
            // MediaItemHeader template key.
            AddTableHeader(MediaItemLink.HEADER, "MediaItemHeader");
		}
		internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
		{
			// Base setup runs first. The red label style then inherits from STYLE_ID_DEFAULT_RUN
			// and overrides only the font color; it is used for the missing-file notice.
			base.SetupDocumentPart(part, callbacks);
            IRunStyle run = part.GetRunStyle(STILE_ID_RED_LABEL);
            run.SetName(STILE_NAME_RED_LABEL);
            run.SetBasedOn(STYLE_ID_DEFAULT_RUN);
            run.RunFormat.SetFontColor("FF0000");
        }
        protected internal static readonly RunStyleID STILE_ID_RED_LABEL = new RunStyleID("Red_Label");
        protected internal const string STILE_NAME_RED_LABEL = "Red_Label";

        private List<MediaItemBase> _items = null;
        protected override int ItemsCountImpl
        {
            get
            {
                // Zero until LoadItemsSource has built the list.
                return _items?.Count ?? 0;
            }
        }

        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            // Returns the item built during loading rather than creating a new one; idx must be
            // below ItemsCountImpl.
            return _items[idx];
        }
        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            base.LoadItemsSource(src, token);
            // The list is rebuilt from scratch on every load, so items from a previous selection
            // are dropped.
            _items = new List<MediaItemBase>();

            // The lookup by SelectedMediaId wins; SelectedMedia is used only when that lookup
            // returns null.
            IMedia m = this.Context.DataService.Media.Get(Context.SelectedMediaId) ?? Context.SelectedMedia;

            // The main item is added before the null check, so an unresolved media still yields
            // one item with empty fields.
            MediaItemMain mainItem = new MediaItemMain(0, Context);
            _items.Add(mainItem);

            if (m == null)
                return;

            mainItem.Caption = m.ToString();
            mainItem.Date = m.Date;
            mainItem.Description = m.Description;
            mainItem.ImageInfo = Context.GetImageInfo(m);
            // File.Exists returns false for a null or empty path as well as for an absent file, so
            // those cases also mark the media as missing.
            mainItem.IsMissingMedia = !File.Exists(m.Filename);

            // Joins categories with commas: Family and Travel give "Family, Travel", and no
            // categories give an empty string.
            string categories = "";
            if (m.Categories != null)
            {
                foreach (string c in m.Categories)
                {
                    if (!string.IsNullOrEmpty(categories))
                        categories += ", ";
                    categories += c;
                }
            }
            mainItem.Categories = categories;

            // Media that is not a note container leaves Notes empty; a container with no non-null
            // notes gets the no-notes text instead.
            INoteContainer nc = m as INoteContainer;
            if (nc != null)
            {
                bool hadNotes = false;
                foreach (INote n in nc.Notes.GetAll())
                {
                    if (n == null)
                        continue;
                    hadNotes = true;
                    // Each note is added as RTF and followed by a new paragraph, so consecutive
                    // notes are kept apart.
                    mainItem.Notes.AddRTF(n.Text, PersonFormatUtilities.ChunkType.NoteRow, PersonFormatUtilities.ParagraphSpacing.None);
                    mainItem.Notes.StartParagraph(PersonFormatUtilities.ParagraphSpacing.Specific);
                }
                if (!hadNotes)
                    mainItem.Notes.AddChunk(FTM.Shared.GlobalStrings.Publish_NoNotes, PersonFormatUtilities.ChunkType.Data);
            }

            // Links are gathered only when ShowLinks is set; a null reference list adds nothing.
            if (this.Context.ShowLinks)
            {
                IList<IMedia> references = this.Context.DataService.Media.GetReferences(m);
                if (references != null)
                {
                    foreach (IMedia link in references)
                        AddItemFromLink(link);
                }
            }
        }
        private void AddItemFromLink(IMedia link)
        {
            // The link's owner, not the link itself, is turned into report data, and a link that
            // is not IOwned passes a null owner. Whenever the result is null, the link is skipped.
            MediaDataItem data = MediaDataItem.ItemFromLinkOwner((link as IOwned)?.Owner, this.Context);
            if (data == null)
                return;

            // Using the current count as the index keeps each item's index equal to its position
            // in _items.
            _items.Add(new MediaItemLink(data, _items.Count, this.Context));
        }

        public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage)
        {
            // Only the Links id gets a custom header with the localized title; other ids fall
            // through to the base.
            if (headerId.Equals(MediaItemLink.HEADER))
                return new ReportTableHeader(Localized.Get("Links"), firstTime, firstOnPage, Context);

            return base.CreateTableHeader(headerId, firstTime, firstOnPage);
        }

        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            // Created on the first link item and reused for all later ones, then disposed after
            // the loop.
            ITable linkTable = null;
            for (int i = 0; i < this.ItemsCount; i++)
            {
                ReportDataItem inItem = this.CreateItemAtIndex(i);
                MediaItemMain item = inItem as MediaItemMain;
                if (item != null)
                {
                    bool missing = item.IsMissingMedia;
                    using (IParagraph ph = renderer.AddParagraph(STYLE_ID_DEFAULT_PAR))
                    {
                        ph.Format?.SetTextAlignment(HorizontalAlignment.Center);
                        GenericImageInfo image = item.ImageInfo;
                        if (image != null)
                        {
                            // The usable area is the page size minus the margins on each side.
                            System.Windows.Size sz = this.Context.PageSize;
                            System.Windows.Thickness thickness = this.Context.PageMargins;
                            sz.Width -= (thickness.Left + thickness.Right);
                            sz.Height -= (thickness.Top + thickness.Bottom);

                            double w = image.Width, h = image.Height;

                            // Same fit-then-scale rule as ImagePanel: a 540x720 area and a
                            // 1080x720 image give 540x360, and Scale_50 then gives 270x180. Images
                            // smaller than the area are never enlarged.
                            if (w > sz.Width)
                            {
                                h *= sz.Width / w;
                                w = sz.Width;
                            }
                            if (h > sz.Height)
                            {
                                w *= sz.Height / h;
                                h = sz.Height;
                            }

                            double scale = 1.0;
                            switch (Context.ImageSize)
                            {
                                case ImageSizeScaling.Scale_25: scale = 0.25; break;
                                case ImageSizeScaling.Scale_33: scale = 0.33; break;
                                case ImageSizeScaling.Scale_50: scale = 0.50; break;
                                case ImageSizeScaling.Scale_67: scale = 0.67; break;
                                case ImageSizeScaling.Scale_75: scale = 0.75; break;
                                case ImageSizeScaling.Scale_100: scale = 1.0; break;
                                default: scale = 1.0; break;
                            }

                            ph.AddImage(image, w * scale, h * scale);
                        }
                    }

                    // The red notice follows the image paragraph, which is added even when there
                    // is no image and then stays empty.
                    if (missing)
                    {
                        using (IParagraph ph = renderer.AddParagraph(STYLE_ID_DEFAULT_PAR))
                        {
                            ph.Format?.SetTextAlignment(HorizontalAlignment.Center);
                            ph.AddStyledText(Localized.Get("Image File Not Found"), STILE_ID_RED_LABEL);
                        }
                    }

                    // Six columns form two label/value pairs, each made of a 100 pt label, an 8 pt
                    // spacer and a star-sized value, so Caption and Date share the first row.
                    using (ITable table = renderer.AddTable(6))
                    {
                        table.SetWidth(100.0, SizeUnit.Percent);
                        table.SetColumnWidths(new TableColumnWidth[] {
                            TableColumnWidth.FromPoints(100),
                            TableColumnWidth.FromPoints(8),
                            TableColumnWidth.FromStar(1),
                            TableColumnWidth.FromPoints(100),
                            TableColumnWidth.FromPoints(8),
                            TableColumnWidth.FromStar(1),
                        });
                        using (ITableRow row = table.AppendRow())
                        {
                            row.CellAtIndex(0).AddParagraphText(Localized.Get("Caption"), STYLE_ID_DEFAULT_LABEL);
                            row.CellAtIndex(2).AddParagraphText(item.Caption, STYLE_ID_DEFAULT_PAR);
                            row.CellAtIndex(3).AddParagraphText(Localized.Get("Date"), STYLE_ID_DEFAULT_LABEL);
                            row.CellAtIndex(5).AddParagraphText(item.Date, STYLE_ID_DEFAULT_PAR);
                        }
                        using (ITableRow row = table.AppendRow())
                        {
                            row.CellAtIndex(0).AddParagraphText(Localized.Get("Categories"), STYLE_ID_DEFAULT_LABEL);
                            var c = row.CellAtIndex(2);
                            // Spans four columns starting at index 2, so the value fills the rest
                            // of the row.
                            c.SetSpans(4, 1);
                            c.AddParagraphText(item.Categories, STYLE_ID_DEFAULT_PAR);
                        }
                        using (ITableRow row = table.AppendRow())
                        {
                            row.CellAtIndex(0).AddParagraphText(Localized.Get("Description"), STYLE_ID_DEFAULT_LABEL);
                            var c = row.CellAtIndex(2);
                            c.SetSpans(4, 1);
                            c.AddParagraphText(item.Description, STYLE_ID_DEFAULT_PAR);
                        }
                        using (ITableRow row = table.AppendRow())
                        {
                            row.CellAtIndex(0).AddParagraphText(Localized.Get("Notes"), STYLE_ID_DEFAULT_LABEL);
                            var c = row.CellAtIndex(2);
                            c.SetSpans(4, 1);
                            // Notes are rendered from the processor built in LoadItemsSource
                            // rather than written as a single text.
                            item.Notes.RenderToContent(c, STYLE_ID_DEFAULT_PAR, this, renderContext);
                        }
                    }
                }

                MediaItemLink itemLink = inItem as MediaItemLink;
                if (itemLink != null)
                {
                    MediaDataItem data = itemLink.Data;
                    if (linkTable == null)
                    {
                        // The empty paragraph puts a blank line between the details table and the
                        // Links table.
                        using (IParagraph ph = renderer.AddParagraph(STYLE_ID_DEFAULT_PAR))
                        {
                        }
                        linkTable = renderer.AddTable(3);
                        linkTable.SetWidth(100, SizeUnit.Percent);
                        linkTable.SetColumnWidths(new TableColumnWidth[]{
                            TableColumnWidth.FromPoints(100),
                            TableColumnWidth.FromPoints(8),
                            TableColumnWidth.FromStar(1),
                        });
                        // The header row spans all three columns and shows the localized Links
                        // title.
                        using (ITableRow row = AddDefaultTableHeader(linkTable))
                        {
                            row.CellAtIndex(0).SetSpans(3, 1);
                            row.CellAtIndex(0).AddParagraphText(Localized.Get("Links"), STYLE_ID_DEFAULT_HEADER);
                        }
                    }
                    using (ITableRow row = linkTable.AppendRow())
                    {
                        row.CellAtIndex(0).AddParagraphText(data.Label, STYLE_ID_DEFAULT_LABEL);
                        ITableCell cell = row.CellAtIndex(2);
                        // Styled data renders its formatted text; other data is written as plain
                        // text.
                        if (data is MediaDataItemStyled)
                            ((MediaDataItemStyled)data).StyledText.RenderToContent(cell, STYLE_ID_DEFAULT_PAR, this, renderContext);
                        else
                            cell.AddParagraphText(data.Text, STYLE_ID_DEFAULT_PAR);
                    }
                }
            }
            // Disposing here closes the link table only if a link item created it.
            linkTable?.Dispose();
            linkTable = null;
        }
    }
}
