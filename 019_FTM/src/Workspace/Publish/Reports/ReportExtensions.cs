/*
 * Extension helpers for report publishing. One builds the pack URI of a report folder's resource
 * dictionary in the PuM assembly. The other, RenderExtras, draws a book header and footer centered
 * horizontally around the page's content area, the header just above it and the footer just below
 * it.
 */
using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Reports.Interfaces;
using FTM.Shared.PersonFormatUtilities;
using System.Windows;
using System.Windows.Media;
using FTM.UI.PublishModule;

namespace FTM.Workspace.Publish.Reports
{
    public static class ReportExtensions
    {
        /// <summary>
        /// The result depends only on folderName; "X" yields ".../ReportsWPF/X/Resources.xaml".
        /// </summary>
        public static string UriStringForReportResources(this Report report, string folderName) =>
            $@"pack://application:,,,/PuM;component/ReportsWPF/{folderName}/Resources.xaml";

        public static void RenderExtras(this IPrimitivesRenderer renderer, Size pageSz, BookHeaderFooterReportInfo extras)
        {
            // Centers the text horizontally in bounds and keeps bounds' top; e.g. Left 50, Width
            // 500 and text width 100 give x = 250.
            Rect CalculateFormatterTextRect(FormattedText formatted, Rect bounds) =>
                new Rect(
                    bounds.Left + bounds.Width / 2 - formatted.Width / 2,
                    bounds.Top,
                    formatted.Width, formatted.Height);

            // Nothing is drawn for an empty page size, null extras, or when neither a header nor a
            // footer is enabled.
            if (pageSz.IsEmpty || extras == null || !extras.HasHeader && !extras.HasFooter)
                return;

            Thickness pageMargin = extras.PageMargin;
            // The content area inside the page margins, used to place the header and footer.
            var pageBounds = new Rect(
                pageMargin.Left, pageMargin.Top,
                pageSz.Width - (pageMargin.Left + pageMargin.Right),
                pageSz.Height - (pageMargin.Top + pageMargin.Bottom));

            string text;

            if (extras.HasHeader)
            {
                text = extras.GetHeader();
                // A null header text skips drawing; the same holds for the footer below.
                if (text != null)
                {
                    TextAttributes attrib = extras.HeaderFont.ToAttributes();
                    var headerBounds = pageBounds;
                    // Raising the top by one font size places the header in the top margin, just
                    // above the content area.
                    headerBounds.Y -= extras.HeaderFont.Size;

                    headerBounds = CalculateFormatterTextRect(attrib.CreateFormattedText(text), headerBounds);
                    renderer.DrawText(text, attrib, null, headerBounds);
                }
            }
            if (extras.HasFooter)
            {
                text = extras.GetFooter();
                if (text != null)
                {
                    TextAttributes attrib = extras.FooterFont.ToAttributes();
                    // The footer band starts at the content bottom and is two footer font sizes
                    // tall; the text sits at its top.
                    var footerBounds = new Rect(
                        pageBounds.Left, pageBounds.Bottom,
                        pageBounds.Width, extras.FooterFont.Size * 2);

                    footerBounds = CalculateFormatterTextRect(attrib.CreateFormattedText(text), footerBounds);
                    renderer.DrawText(text, attrib, null, footerBounds);
                }
            }
        }
    }
}
