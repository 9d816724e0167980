/*
 * Gathers every media problem into sorted prototypes and renders them as tables grouped by
 * problem. LoadItemsSource checks each media, then appends file-level findings from two media
 * folder scans. It sorts the list so each problem's entries sit together and registers one table
 * header per distinct problem string. Items are created on demand from the prototypes by index, so
 * their count and order come only from the latest load. RenderDocumentNoTable walks the items and
 * starts a new table each time the group key changes.
 */
using FTM.Reports;
using static TaldaTor.Shared.MediaChecker;
using TaldaTor.Shared;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.IO;
using TaldaTor.Shared.Interfaces;
using FTM.BaseWPF.Reports.Document;
using FTM.Themes;

namespace FTM.Workspace.Publish.Reports.MediaErrors
{
    public class MediaErrorsSource : BaseReportSource<MediaErrorsContext>
    {
        /// <summary>
        /// This list is rebuilt on each load; before the first load it is null, which makes
        /// ItemsCount zero.
        /// </summary>
        List<MediaErrorItemPrototype> _prototypes;
        /// <summary>
        /// Holds the distinct problem strings registered as table headers; CreateTableHeader uses
        /// it to recognise its own ids.
        /// </summary>
        HashSet<string> _headers;

        public MediaErrorsSource(MediaErrorsContext ctx) : base(ctx)
        {
        }

        protected override int ItemsCountImpl => _prototypes?.Count ?? 0;

        protected override ReportDataItem CreateItemAtIndexImpl(int idx)
        {
            return _prototypes[idx].CreateItem(idx, Context);
        }

        protected override bool IsNoDataReportSupported => true;

        protected override ReportDataItem CreateNoDataReportItemImpl()
        {
            // Used when nothing is found; this item has no TableId.
            return MediaErrorItem.CreateItemWithoutData(0, Context);
        }

        protected override void LoadItemsSource(object src, CancellationToken token)
        {
            base.LoadItemsSource(src, token);

            _prototypes = new List<MediaErrorItemPrototype>();
            _headers = new HashSet<string>();

            // Clears the headers before re-adding them, so a reload keeps no headers from an
            // earlier load.
            ClearTableHeaders();

            var fnames = new List<string>();

            foreach (var media in Context.DataService.Media.GetAll())
            {
                token.ThrowIfCancellationRequested();

                // Collects the file name of every media, lower-cased, whether or not that media
                // has errors, and passes the list to both folder scans below.
                fnames.Add(media.Filename.ToLower());

                var errors = MediaChecker.Default.CheckMediaForErrors(Context.DataService, media);
                // A media with several errors yields one prototype per error, so it appears in
                // several groups.
                if (errors.Count > 0 || Context.IncludeMediaWithoutErrors)
                {
                    // Media without errors, when included, form one group of their own.
                    if (errors.Count == 0)
                        _prototypes.Add(new MediaErrorItemPrototype(media, ImprobableMedia.None));
                    foreach (var errorInfo in errors)
                    {
                        _prototypes.Add(new MediaErrorItemPrototype(media, errorInfo));
                    }
                }
            }

            // Unused folder files have no media object: the caption is the bare file name, the
            // location is the full path, and the group is the member name.
            foreach (var missingFile in MediaChecker.Default.CheckFileInMediaFolderUnused(Context.DataService, fnames))
            {
                token.ThrowIfCancellationRequested();

                _prototypes.Add(new MediaErrorItemPrototype(Path.GetFileName(missingFile.FullName), 
                    missingFile.FullName, nameof(ImprobableMedia.FileInMediaFolderUnused)));
            }

            foreach (var missingFile in MediaChecker.Default.CheckFileInMultipleFolders(Context.DataService, fnames))
            {
                token.ThrowIfCancellationRequested();

                // Files found in several folders get a fixed text as their location instead of a
                // path.
                _prototypes.Add(new MediaErrorItemPrototype(Path.GetFileName(missingFile.FullName), 
                    "[multiple folder locations]",  nameof(ImprobableMedia.FileInMultipleFolders)));
            }

            // Sorting the warnings
            _prototypes.Sort();

            // Adding headers
            foreach (var item in _prototypes)
            {
                // Headers are registered in sorted order, once each; e.g. two
                // FileInMultipleFolders entries add that header only once.
                if (!_headers.Contains(item.HeaderString))
                {
                    _headers.Add(item.HeaderString);
                    AddTableHeader(item.HeaderString, "MediaErrorHeader");
                }
            }
        }

        /// <summary>
        /// Only problem strings from the latest load get a plain header bound to the context; any
        /// other id goes to the base.
        /// </summary>
        public override ReportTableHeader CreateTableHeader(string headerId, bool firstTime, bool firstOnPage)
        {
            if (_headers.Contains(headerId))
            {
                return new ReportTableHeader(headerId, firstTime, firstOnPage, Context);
            }
            return base.CreateTableHeader(headerId, firstTime, firstOnPage);
        }

        protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
        {
            string tableID = null;
            ITable tbl = null;

            // Enumerate main contents
            bool firstTable = true;
            bool firstOnPage = true;
            for (int i = 0; i < ItemsCount; ++i)
            {
                EvalRenderProgress(i, false, renderContext);

                var itm = (MediaErrorItem)CreateItemAtIndex(i);

                // When the group key changes, the previous table is disposed and a new one is
                // started with its own header.
                if ((tableID == null) || (!tableID.Equals(itm.TableId)))
                {
                    tableID = itm.TableId;
                    tbl?.Dispose();
                    tbl = null;

                    // Reset
                    if (tableID != null)
                    {
                        // An empty paragraph separates consecutive tables; none goes before the
                        // first table.
                        if (!firstTable)
                        {
                            using (renderer.AddParagraph(STYLE_ID_DEFAULT_PAR))
                            {
                            }
                        }
                        tbl = renderer.AddTable(5);
                        tbl.SetWidth(100, SizeUnit.Percent);
                        // The columns are a 40pt image, an 8pt gap, a 120pt label, an 8pt gap and
                        // the remaining width for values.
                        tbl.SetColumnWidths(TableColumnWidth.FromPoints(40), TableColumnWidth.FromPoints(8), TableColumnWidth.FromPoints(120), TableColumnWidth.FromPoints(8), TableColumnWidth.FromStar(1));
                        var hdr = CreateTableHeader(tableID, true, false);

                        using (var r = AddDefaultTableHeader(tbl))
                        {
                            var c = r.CellAtIndex(0);
                            // The header cell spans all five columns in a single row.
                            c.SetSpans(5, 1);
                            c.AddParagraphText(hdr.HeaderText, STYLE_ID_DEFAULT_HEADER);
                        }

                        firstTable = false;
                        firstOnPage = true;
                    }
                }

                using (var r = tbl.AppendRow())
                {

                    // A thin top border separates items within a table, but none is drawn above
                    // the first item after a header.
                    if (!firstOnPage && Context.DisplaySeparators)
                    {
                        for (int gc = 0; gc < tbl.ColumnsCount; ++gc)
                        {
                            r.CellAtIndex(gc).SetBorder(RectSide.Top, 0.5, kSeparatorColor);
                        }
                    }

                    if (itm.Image != null)
                    {
                        var c = r.CellAtIndex(0);
                        // The image spans one column and both rows of the item, and the 40-point
                        // image fills that first column.
                        c.SetSpans(1, 2);
                        using (var p = c.AddParagraph(STYLE_ID_DEFAULT_PAR))
                        {
                            p.AddImage(itm.ImageInfo, 40, 40);
                        }
                    }

                    var c1 = r.CellAtIndex(2);
                    // The caption spans columns 2 to 4 of the first row: the label, gap and value
                    // columns.
                    c1.SetSpans(3, 1);
                    c1.AddParagraphText(itm.Caption, STYLE_ID_DEFAULT_PAR);
                }
                using (var r = tbl.AppendRow()) 
                {
                    // The second row puts the label under the caption and the file location in the
                    // star-width column.
                    r.CellAtIndex(2).AddParagraphText(Localized.Get("File Location"), STYLE_ID_DEFAULT_LABEL);
                    r.CellAtIndex(4).AddParagraphText(itm.FileLocation, STYLE_ID_DEFAULT_PAR);
                }
                firstOnPage = false;
            }
            // Disposes the last open table, which the loop does not dispose.
            tbl?.Dispose();
            tbl = null;
        }
    }
}
