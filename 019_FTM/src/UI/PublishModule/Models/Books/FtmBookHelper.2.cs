/*
 * Sorts a book manifest's items into front matter (preliminaryBookItems) and body (bookBodyItems),
 * and picks out the title page and table of contents reports. All the work happens once, in the
 * constructor, through InitFtmBook. FilterImportMessageItems copies the manifest list and may drop
 * a leading import notice. The copy is then scanned for the title and contents reports, the front
 * matter is chosen, and the body is what remains. The properties hand out the helper's own lists,
 * not copies.
 */
using System.Collections.Generic;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Models.Books
{
    internal class FtmBookHelper
    {
        /// <summary>
        /// Every item left after filtering, in manifest order; the body list starts as a copy of
        /// it.
        /// </summary>
        private readonly List<BookItem> allBookItems;
        private readonly List<BookItem> preliminaryBookItems;
        private readonly List<BookItem> bookBodyItems;

        private BookItem titlePage;
        private BookItem tableOfContents;
        /// <summary>
        /// Starts as the title page and becomes the last front-matter item whose properties say it
        /// begins a chapter. It stays null when there is neither.
        /// </summary>
        private BookItem lastBeginningChapterPrelimItem;

        public FtmBookHelper(BookManifest manifest)
        {
            allBookItems = new List<BookItem>(manifest.BookItems.Count);
            preliminaryBookItems = new List<BookItem>();
            bookBodyItems = new List<BookItem>();

            InitFtmBook(manifest);
        }

        /// <summary>
        /// Order matters here: titlePage and tableOfContents are found first, because the
        /// front-matter pass takes a different branch depending on whether a contents report
        /// exists.
        /// </summary>
        private void InitFtmBook(BookManifest manifest)
        {
            List<BookItem> tempBookItems = FilterImportMessageItems(manifest.BookItems, manifest.BookName);

            foreach (BookItem bookItem in tempBookItems)
            {
                if (bookItem.PersistableItem is PersistableReports.PersistableReport)
                {
                    PersistableReports.PersistableReport por = bookItem.PersistableItem as PersistableReports.PersistableReport;

                    // When several items are title or contents reports, each one overwrites the
                    // field, so the last one in the book wins.
                    if (por.ReportOptions.ChartReportType == ChartReportType.TitleReport)
                    {
                        titlePage = bookItem;
                    }
                    else if (por.ReportOptions.ChartReportType == ChartReportType.TableOfContentsReport)
                    {
                        tableOfContents = bookItem;
                    }
                }
                this.allBookItems.Add(bookItem);
            }

            // Set up the preliminary book item lists
            if (tableOfContents != null)
            {
                // Example: for Title, Chart, Foreword, TableOfContents, Introduction, the front
                // matter is Title and Foreword. The Chart before the contents matches neither
                // branch and stays in the body, and so does the Introduction after the contents,
                // because the scan stops there.
                bool tocFoundAndComplete = false;
                // preliminary items are only in the prelimBookItems list if their chartType
                // precedes the TOC chart type , pagenumbering is irrelevant here.

                foreach (BookItem bookItem in tempBookItems)
                {
                    if (bookItem.PersistableItem is PersistableReports.PersistableReport && !tocFoundAndComplete)
                    {
                        PersistableReports.PersistableReport por = bookItem.PersistableItem as PersistableReports.PersistableReport;
                        switch (por.ReportOptions.ChartReportType)
                        {
                            case ChartReportType.ForewordReport: 
                            case ChartReportType.TitleReport:
                            case ChartReportType.IntroductionReport:
                                this.preliminaryBookItems.Add(bookItem);
                                break;
                            case ChartReportType.TableOfContentsReport:
                                tocFoundAndComplete = true;
                                break;
                        }
                    }
                    else if (tocFoundAndComplete)
                    {
                        // Reached at the first item after a contents report has been seen, ending
                        // the scan.
                        break; // exit that foreach loop
                    }
                }
            }
            else // no TOC generated
            {
                // find the first title report and put it into the prelim group.
                foreach (BookItem bookItem in tempBookItems)
                {
                    // Without a contents report, only the first title report becomes front matter;
                    // any later title reports stay in the body.
                    if (bookItem.PersistableItem is PersistableReports.PersistableReport)
                    {
                        PersistableReports.PersistableReport por =
                            bookItem.PersistableItem as PersistableReports.PersistableReport;

                        if (por.ReportOptions.ChartReportType == ChartReportType.TitleReport)
                        {
                            this.preliminaryBookItems.Add(bookItem);
                            break;  // so we aren't listing the prelim items multiple times
                        }
                    }
                }
            }

            // now fill in the bookBody items, basically everything not in the prelim group
            this.bookBodyItems.AddRange(this.allBookItems);

            // The chapter-start item defaults to the title page and is replaced by each
            // front-matter item that begins a chapter, so the last such item wins.
            this.lastBeginningChapterPrelimItem = this.titlePage;
            foreach (BookItem itm in this.preliminaryBookItems)
            {
                this.bookBodyItems.Remove(itm);
                if (itm.ItemProperties.ItemBeginsChapter)
                {
                    this.lastBeginningChapterPrelimItem = itm;
                }
            }
            // The contents report appears in neither list: the branch above never adds it to the
            // front matter, and here it is taken out of the body. Callers reach it only through
            // TableOfContents.
            this.bookBodyItems.Remove(this.tableOfContents);

        }

        /// <summary>
        /// Returns a copy, so the manifest's own list is not changed. An empty manifest gives an
        /// empty list.
        /// </summary>
        private static List<BookItem> FilterImportMessageItems(List<BookItem> bookItems, string bookName)
        {
            // Only the first item is checked. It is dropped when it is a text report whose rich
            // text equals the import message with {0} replaced by the book name; the comparison is
            // case-sensitive, so any difference in text keeps the item.
            List<BookItem> tempBookItems = new List<BookItem>(bookItems);

            // filter the foreword list if required.  It should only be filtered when 
            // the foreword is the first report in the book
            if (tempBookItems.Count > 0 && tempBookItems[0].PersistableItem is PersistableReports.PersistableReport)
            {
                PersistableReports.PersistableReport txtRpt =
                    (PersistableReports.PersistableReport) (tempBookItems[0].PersistableItem);
                if (txtRpt.ReportOptions is TextItemReportOptions)
                {
                    TextItemReportOptions textOptions = (TextItemReportOptions) txtRpt.ReportOptions;
                    if (string.Compare(GlobalStrings.FTWBookImport_ImportedFromFTWFile.Replace("{0}", bookName),
                        textOptions.RichText) == 0)
                    {
                        tempBookItems.RemoveAt(0);
                    }
                }
            }

            return tempBookItems;
        }

        /// <summary>
        /// These are the live lists, so a caller that changes one changes it for every other holder
        /// of this helper.
        /// </summary>
        public List<BookItem> PreliminaryBookItems
        {
            get { return preliminaryBookItems; }
        }

        public List<BookItem> BookBodyItems
        {
            get { return bookBodyItems; }
        }

        public BookItem TitlePage
        {
            get { return titlePage; }
        }

        public BookItem TableOfContents
        {
            get { return tableOfContents; }
        }

        public BookItem LastBeginningChapterPrelimItem
        {
            get { return lastBeginningChapterPrelimItem; }
        }
    }
}
