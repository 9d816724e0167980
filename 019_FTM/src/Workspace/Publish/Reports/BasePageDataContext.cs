/*
 * Works out, once in the constructor, what a report page shows in its title, its footer and its
 * book header and footer, using the page's position and the report context's settings. In book
 * mode only the book header and footer strings are filled, and the constructor returns early.
 * Outside book mode the book parts are collapsed and the footer gets a print date and/or time
 * string and a page number label. After construction only the visibility properties can change.
 */
using System;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using System.Windows;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;

namespace FTM.Workspace.Publish.Reports;

public class BasePageDataContext : PageDataContext
{

    public Visibility TitleVisibility { get; set; } = Visibility.Visible;

    public Visibility FooterVisibility { get; set; } = Visibility.Visible;

    public string PageNumberString { get; }

    public string InfoString { get; }


    #region Book Header/Footer

    public Visibility BookTitleVisibility { get; set; } = Visibility.Collapsed;

    public Visibility BookFooterVisibility { get; set; } = Visibility.Collapsed;

    public string BookTitleString { get; }

    public string BookFooterString { get; }

    #endregion

    public BasePageDataContext(int pageNumber, int pageIdx, BaseReportContext ctx)
        : base(pageIdx, ctx)
    {
        // The title shows on the first page (pageIdx 0), and on all pages when TitleOnEveryPage is
        // set.
        TitleVisibility = pageIdx == 0 || ctx.TitleOnEveryPage
            ? Visibility.Visible
            : Visibility.Collapsed;

        BookTitleVisibility = ctx.IsInBookMode && ctx.BookProperties.HeaderFormat != BookHeaderFooterFormat.Blank
            ? Visibility.Visible
            : Visibility.Collapsed;
        BookFooterVisibility = ctx.IsInBookMode && ctx.BookProperties.FooterFormat != BookHeaderFooterFormat.Blank
            ? Visibility.Visible
            : Visibility.Collapsed;
        // Book mode returns before the footer code, so InfoString and PageNumberString stay null
        // and FooterVisibility keeps its default of Visible.
        if (ctx.IsInBookMode)
        {
            var bookProps = ctx.BookProperties;

            BookTitleVisibility = bookProps.HeaderFormat != BookHeaderFooterFormat.Blank
                ? Visibility.Visible
                : Visibility.Collapsed;
            BookFooterVisibility = bookProps.FooterFormat != BookHeaderFooterFormat.Blank
                ? Visibility.Visible
                : Visibility.Collapsed;

            // With NoPageNumberOnFirstPage set, the first page drops the whole header text, not
            // only the number, when the header format includes a page number; a header format
            // without a number still prints on that page.
            if (ctx.NoPageNumberOnFirstPage && pageIdx == 0
                                            && ReportUtils.FormatContainsPageNumber(bookProps.HeaderFormat))
            {
                BookTitleString = null;
            }
            else
            {
                // The roman-numeral flag is passed only for preliminary pages, and only when the
                // book asks for roman preliminaries.
                BookTitleString = ReportUtils.FormatBookHeaderFooter(pageNumber,
                    bookProps.HeaderFormat, bookProps.BookTitle,
                    ctx.ChapterName, bookProps.UseChapterPageNumbering, ctx.ChapterNumber,
                    bookProps.UseRomanNumbersForPreliminaries && ctx.IsPreliminaryPage);
            }

            if (ctx.NoPageNumberOnFirstPage && pageIdx == 0
                                            && ReportUtils.FormatContainsPageNumber(bookProps.FooterFormat))
            {
                BookFooterString = null;
            }
            else
            {
                BookFooterString = ReportUtils.FormatBookHeaderFooter(pageNumber,
                    bookProps.FooterFormat, bookProps.BookTitle,
                    ctx.ChapterName, bookProps.UseChapterPageNumbering, ctx.ChapterNumber,
                    bookProps.UseRomanNumbersForPreliminaries && ctx.IsPreliminaryPage);
            }

            return;
        }

        BookTitleVisibility = Visibility.Collapsed;
        BookFooterVisibility = Visibility.Collapsed;

        // This stays empty when neither the print date nor the print time is requested.
        var footer = "";
        if (ctx.FooterIncludePrintDate && ctx.FooterIncludePrintTime)
        {
            // The current culture's pattern is used when available; otherwise the same pattern is
            // taken from the UI culture.
            if (System.Globalization.DateTimeFormatInfo.CurrentInfo != null)
            {
                footer = DateTime.Now.ToString(
                    System.Globalization.DateTimeFormatInfo.CurrentInfo.FullDateTimePattern);
            }
            else
            {
                footer = DateTime.Now.ToString(System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat
                    .FullDateTimePattern);
            }
        }
        else if (ctx.FooterIncludePrintDate && !ctx.FooterIncludePrintTime)
        {
            if (System.Globalization.DateTimeFormatInfo.CurrentInfo != null)
            {
                footer = DateTime.Now.ToString(
                    System.Globalization.DateTimeFormatInfo.CurrentInfo.LongDatePattern);
            }
            else
            {
                footer = DateTime.Now.ToString(System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat
                    .LongDatePattern);
            }
        }
        else if (!ctx.FooterIncludePrintDate && ctx.FooterIncludePrintTime)
        {
            if (System.Globalization.DateTimeFormatInfo.CurrentInfo != null)
            {
                footer = DateTime.Now.ToString(
                    System.Globalization.DateTimeFormatInfo.CurrentInfo.LongTimePattern);
            }
            else
            {
                footer = DateTime.Now.ToString(System.Threading.Thread.CurrentThread.CurrentUICulture.DateTimeFormat
                    .LongTimePattern);
            }
        }

        InfoString = footer;
        // The footer is hidden only when there is no date/time text and no page number is wanted.
        // For example, with no date, time or page number it is Collapsed; with a page number alone
        // it is Visible with an empty InfoString.
        FooterVisibility = string.IsNullOrEmpty(footer) && !ctx.FooterIncludePageNumber
            ? Visibility.Collapsed
            : Visibility.Visible;

        // The label is built whatever FooterIncludePageNumber says.
        PageNumberString = string.Format(GlobalStrings.ChartNumber, pageNumber);
    }
}
