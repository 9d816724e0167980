/*
 * Driving report of a book that also owns its title page, table of contents and index sub-reports,
 * and disposes them along with itself.
 */
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Reports;

namespace FTM.UI.PublishModule.Models.Books
{
    /// <summary>
    /// The driving report for a FamilyTreeMaker Book
    /// </summary>    
    public sealed class FtmBookReport : XtraReport
    {
        private TitlePageReport titlePage;

        public TitlePageReport TitlePage
        {
            get { return titlePage; }
            set { titlePage = value; }
        }

        private TableOfContentsReport tableOfContents;

        public TableOfContentsReport TableOfContents
        {
            get { return tableOfContents; }
            set { tableOfContents = value; }
        }

        private ColumnIndexReport index;

        public ColumnIndexReport IndexReport
        {
            get { return index; }
            set { index = value; }
        }

        /// <summary>
        /// Only when disposing is true does this dispose each sub-report that was set, skipping
        /// null ones. The base report is disposed last, on both paths.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (titlePage != null)
                {
                    titlePage.Dispose();
                }

                if (tableOfContents != null)
                {
                    tableOfContents.Dispose();
                }

                if (index != null)
                {
                    index.Dispose();
                }
            }

            base.Dispose(disposing);
        }
    }
}
