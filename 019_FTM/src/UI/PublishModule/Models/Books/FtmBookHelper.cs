using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Charting.Shared.Models;
using FTM.Shared;
using FTM.Shared.XmlUtil;
using FTM.UI.PublishModule.Models.PersistableReports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Books
{
    /// <summary>
    /// Helper class which provides structured access to the FTM's 'bock' file serialized representation.
    /// </summary>
    public class FtmBookHelper
    {
        private readonly List<BookItem> allBookItems; // simply everything from the 'manifest'.
        private readonly List<BookItem> preliminaryBookItems; // title page, foreword, relationship chart key
        private readonly List<BookItem> bookBodyItems; // "allBookItems" without the preliminary items and the table of contents
        private BookItem titlePage;
        private BookItem tableOfContents;
        /* remembers the title report if it is simply 'prelim' (i.e. without an index in 'tocEntries'), 
         * or the last prelim report which has an index in it 'tocEntries'
         * (this is used to check where the 4th back-side blank page must be inserted in export-for-print in the preview) */
        private BookItem lastBeginningChapterPrelimItem;

        /// <summary>
        /// constructor which accepts a saved FTM book and constructs everything in this class based on it
        /// (including access to all other data - 'dataManager'
        /// </summary>
        /// <param name="savedBook">nullable</param>
        /// <param name="dataManager"></param>
        public FtmBookHelper(PersistableBook savedBook, IDataService dataManager)
        {
            // A null book gives an empty manifest, so every list stays empty and TitlePage,
            // TableOfContents and LastBeginningChapterPrelimItem stay null.
            var manifest = ConvertSavedBookToManifest(savedBook, dataManager);
            allBookItems = new List<BookItem>(manifest.BookItems.Count);
            preliminaryBookItems = new List<BookItem>();
            bookBodyItems = new List<BookItem>();
            InitFtmBook(manifest);
        }

        /// <summary>
        /// Items come out in SavedItems order. A saved id whose publication lookup returns null is
        /// dropped without notice. dataManager is only used when savedBook is not null.
        /// </summary>
        public static BookManifest ConvertSavedBookToManifest(PersistableBook savedBook, IDataService dataManager)
        {
            BookManifest manifest = new BookManifest();
            if (savedBook != null)
            {
                manifest.AuthorName = savedBook.BookProperties.Author;
                manifest.BookName = savedBook.BookProperties.BookTitle;
                foreach (KeyValuePair<int, BookItemProperties> kv in savedBook.SavedItems)
                {
                    PublicationID pubId = (PublicationID)kv.Key;
                    var publication = dataManager.Publications.Get(pubId);
                    if (publication != null)
                    {
                        XmlDocUtil xml = new XmlDocUtil(publication.Xml);
                        // A saved chart is written as a SavedChart element (PersistableChart). Any
                        // publication XML that has one is loaded as a chart, and everything else as a report.
                        if (xml.GetXMLNode("//SavedChart") == null)
                        {
                            IPersistable report = (PersistableReports.PersistableReport.Factory(publication.Xml));
                            manifest.BookItems.Add(new BookItem(report, kv.Value, pubId));
                        }
                        else
                        {
                            IPersistable chart = PersistableChart.Factory(publication.Xml);
                            manifest.BookItems.Add(new BookItem(chart, kv.Value, pubId));
                        }
                    }
                }
            }

            return manifest;
        }

        /// <summary>
        /// Rules: the title page and the table of contents are found among all items. Preliminary
        /// items are picked next, and the body is every item minus those and the table of contents.
        /// </summary>
        private void InitFtmBook(BookManifest manifest)
        {
            // precondition: 'manifest' should not be null
            List<BookItem> bookItems = FilterImportMessageItems(manifest.BookItems, manifest.BookName);
            // all items are also located in allBookItems
            foreach (BookItem item in bookItems)
            {
                if (item.PersistableItem is PersistableReport report)
                {
                    // The assignment repeats on every match, so with duplicates the last title
                    // page or table of contents wins.
                    if (report.ReportOptions.ChartReportType == ChartReportType.TitlePage)
                    {
                        titlePage = item;
                    }
                    else if (report.ReportOptions.ChartReportType == ChartReportType.TableOfContents)
                    {
                        tableOfContents = item;
                        // TOR is always preliminary ("toc entries for preliminary pages will have both the number and the title italicized") 
                        tableOfContents.IsPreliminary = true;
                    }
                }
                allBookItems.Add(item);
            }

            // With a table of contents, only foreword, title page and relationship chart key
            // reports placed before the first table of contents count as preliminary. Charts and
            // other reports in front of it stay in the body.
            if (tableOfContents != null)
            {
                bool prelimChaptersReportProcessed = false;
                foreach (BookItem item in bookItems)
                {
                    if ((item.PersistableItem is PersistableReport) && !prelimChaptersReportProcessed)
                    {
                        // reports before the TOC report with the gen# 8,9,12 are the "preliminary" ones
                        switch ((item.PersistableItem as PersistableReport).ReportOptions.ChartReportType)
                        {
                            case ChartReportType.ForewordReport:
                            case ChartReportType.TitlePage:
                            case ChartReportType.RelationshipChartKey:
                                preliminaryBookItems.Add(item);
                                break;
                            case ChartReportType.TableOfContents:
                                // The loop ends on the next item after this one, so title or
                                // foreword reports placed after the table of contents remain body
                                // items.
                                prelimChaptersReportProcessed = true;
                                break;
                        }
                    }
                    else if (prelimChaptersReportProcessed)
                    {
                        break;
                    }
                }
            }
            else
            {
                // Without a table of contents, only the first title page is preliminary. Forewords
                // and chart keys stay in the body.
                foreach (BookItem item in bookItems)
                {
                    if ((item.PersistableItem is PersistableReport) && (item.PersistableItem as PersistableReport).ReportOptions.ChartReportType == ChartReportType.TitlePage)
                    {
                        preliminaryBookItems.Add(item);
                        break;
                    }
                }
            }


            // add all reports and subtract preliminary ones
            bookBodyItems.AddRange(allBookItems);

            // The title page, which may be null, is the fallback when no preliminary item begins a
            // chapter. Otherwise the last preliminary item that begins a chapter replaces it.
            lastBeginningChapterPrelimItem = titlePage;
            foreach (BookItem item in preliminaryBookItems)
            {
                // Remove drops the first matching reference only. Each item appears once in
                // allBookItems, so this removes it completely.
                bookBodyItems.Remove(item);
                if (item.ItemProperties.ItemBeginsChapter)
                {
                    lastBeginningChapterPrelimItem = item;
                }

                // all prelim items are preliminary (formerly they were occasionally marked as body)
                item.IsPreliminary = true;
            }

            // With no table of contents this is Remove(null), which finds nothing and changes
            // nothing.
            bookBodyItems.Remove(tableOfContents);
        }

        /// <summary>
        /// Works on a copy, so manifest.BookItems is never altered, and only the first item is
        /// checked. The text must equal the import message exactly after the book name replaces
        /// "{0}". A null book name just removes the placeholder.
        /// </summary>
        private static List<BookItem> FilterImportMessageItems(List<BookItem> bookItems, string bookName)
        {
            // when an .ftw is imported into FTM the 1st report item contains info about import, we must to skip it
            List<BookItem> res = new List<BookItem>(bookItems);
            if (res.Count > 0 && res[0].PersistableItem is PersistableReport report)
            {
                if (report.ReportOptions is TextItemReportOptions txtReport)
                {
                    if (string.Compare(GlobalStrings.FTWBookImport_ImportedFromFTWFile.Replace("{0}", bookName),
                            txtReport.RichText) == 0)
                    {
                        res.RemoveAt(0);
                    }
                }
            }

            return res;
        }

        /// <summary>
        /// enumerates all contents in this book.
        /// items are yielded in the following order:
        ///  - all reports up to TOR in the 'preliminaryBookItems' list
        ///  - TableOfReports report
        ///  - all 'bookBodyItems'
        /// optionally it is possible to exclude IndexReport by setting the
        /// 'includeIndex' parameter to false
        /// </summary>
        /// <param name="includeIndex"></param>
        /// <returns></returns>
        public IEnumerable<BookItem> EnumerateAllItems(bool includeIndex = true)
        {
            // Preliminary items come first, in the order they were found, then the table of
            // contents, then the body.
            foreach (BookItem item in preliminaryBookItems)
            {
                yield return item;
            }

            if (TableOfContents?.PersistableItem is PersistableReport)
            {
                yield return TableOfContents;
            }

            BookItem indexReport = null;
            // Index reports are held back and yielded last, wherever they sit in the body. If
            // there are several, only the last one is yielded.
            foreach (BookItem item in bookBodyItems)
            {
                var reportType = (item.PersistableItem as PersistableReport)?.ReportOptions?.ChartReportType;
                if (reportType == ChartReportType.BookIndex)
                {
                    indexReport = item;
                    continue;
                }
                yield return item;
            }
            if (indexReport != null && includeIndex)
            {
                yield return indexReport;
            }
        }

        /// <summary>
        /// This returns the live list, so changes made through it also change what
        /// EnumerateAllItems yields.
        /// </summary>
        public List<BookItem> BookBodyItems => bookBodyItems;
        public BookItem TitlePage => titlePage;
        public BookItem TableOfContents => tableOfContents;
        public BookItem LastBeginningChapterPrelimItem => lastBeginningChapterPrelimItem;
    }
}
