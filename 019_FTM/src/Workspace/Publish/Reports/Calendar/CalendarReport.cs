/*
 * Plugs the calendar report into the shared report framework and produces it in two output forms.
 * CalendarReport supplies the resources, context and source. CalendarSource loads generated facts
 * into one CalendarItemPrototype per requested month, builds the shared layout info before
 * pagination, and creates a CalendarItem for each month on demand. For document output it defines
 * paragraph styles from the calendar options and writes each month as a seven-column table.
 * DayEventsPanel instead draws one day cell's events directly as stacked, coloured text boxes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using FTM.BaseWPF.Reports.Document;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Shared;

namespace FTM.Workspace.Publish.Reports.Calendar
{
  //-----------------------
  // NOTE: This view is meant to be independent from the current view/associated content in the various editors.
  //  We require data from the desktop code, which is part of the reason UI.PublishModule exists: it serves as an interface
  //  or buffer between these two disparate file hierarchies.
  //-----------------------

  /// <summary>
  /// the basic entrypoint exposed to the library module for this report type.
  /// This is designed to be similar across all reports for uniformity of function.
  /// </summary>
  public class CalendarReport : FTM.Workspace.Publish.Reports.BaseReport<CalendarContext, CalendarSource>
  {
    internal CalendarReport(TaldaTor.Shared.Interfaces.IDataService ds)
      : base(ds)
    {
    }

    protected override FTM.BaseWPF.XAMLResource LoadResources()
    {
      return new FTM.BaseWPF.XAMLResource($"{ReportExtensions.UriStringForReportResources(this, "Calendar")}");
    }

    protected override CalendarContext CreateContext()
    {
      return new CalendarContext(DataService);
    }

    protected override CalendarSource CreateSource()
    {
      return new CalendarSource(Context);
    }
  }

  /// <summary>
  /// the paged data source holds the single instance of CalendarContext.
  /// Note this is constructed indirectly from the CalendarReport class.
  /// </summary>
  public class CalendarSource : BaseReportSource<CalendarContext>
  {
    /// <summary>
    /// One prototype per month in display order; the list index is the item index passed to
    /// CreateItemAtIndexImpl.
    /// </summary>
    List<CalendarItemPrototype> _prototypes;
    /// <summary>
    /// Null between LoadItemsSource and PrepareForPagination. CreateItem hands it to the event-text
    /// code, so PrepareForPagination has to run before any month with facts is created.
    /// </summary>
    CalendarItemPrototype.ItemsLayoutInfo _layoutInfo;

    /// <summary>
    /// The IDs select paragraph styles in the document part, and SetupDocumentPart assigns these
    /// names to them.
    /// </summary>
    protected internal const string STYLE_NAME_WEEKDAY_NAME = "FTM Weekday Name";
    protected internal readonly ParagraphStyleID STYLE_ID_WEEKDAY_NAME = new ParagraphStyleID("WeekdayName");
    protected internal const string STYLE_NAME_DAYNUM = "FTM Day Number";
    protected internal readonly ParagraphStyleID STYLE_ID_DAYNUM = new ParagraphStyleID("DayNumber");

    protected internal const string STYLE_NAME_BIRTH = "FTM Birth Paragraph";
    protected internal const string STYLE_NAME_DEATH = "FTM Death Paragraph";
    protected internal const string STYLE_NAME_MARRIAGE = "FTM Marriage Paragraph";
    protected internal readonly ParagraphStyleID STYLE_ID_BIRTH = new ParagraphStyleID("Birth");
    protected internal readonly ParagraphStyleID STYLE_ID_DEATH = new ParagraphStyleID("Death");
    protected internal readonly ParagraphStyleID STYLE_ID_MARRIAGE = new ParagraphStyleID("Marriage");

    public CalendarSource(CalendarContext ctx)
      : base(ctx)
    {
    }

    /// <summary>
    /// Zero before the first load.
    /// </summary>
    protected override int ItemsCountImpl => _prototypes?.Count ?? 0;

    /// <summary>
    /// A new CalendarItem is built on every call; nothing is cached here.
    /// </summary>
    protected override ReportDataItem CreateItemAtIndexImpl(int idx)
    {
      return _prototypes[idx].CreateItem(idx, _layoutInfo, Context);
    }

    protected override PageDataContext CreatePageContext(int pageIndex, int numOffset)
    {
      var ret = base.CreatePageContext(pageIndex, numOffset);

      if (ret is BasePageDataContext context)
      {
        // The page title is hidden because each month item has its own Title.
        context.TitleVisibility = Visibility.Collapsed;
      }

      return ret;
    }

    protected override void LoadItemsSource(object src, System.Threading.CancellationToken token)
    {
      base.LoadItemsSource(src, token);

      // The list is replaced before the null check below, so when no data is generated the count
      // drops to zero instead of keeping the previous months.
      _prototypes = new List<CalendarItemPrototype>();
      _layoutInfo = null;

      var reportGen = new FTM.UI.PublishModule.Models.Reports.CalendarReportDocument(Context);

      // Generate the data for each possible month/day in the two-ish year period (for example, facts in Nov 30 of last year
      //  might affect Nov 30-Dec 3 of this year)
      var dict = reportGen.GenerateData(token);
      if (dict == null) return;

      var cOptions = Context.CalendarOptions;
      int nextYear = cOptions.YearBegin;
      int nextMonth = cOptions.MonthBegin;
      var searchDict = new Dictionary<int, CalendarItemPrototype>();

      // Builds NumOfMonths consecutive months, starting at MonthBegin of YearBegin and rolling
      // into the next year after month 12. For example, MonthBegin 11 with 3 months gives months
      // 11 and 12 of YearBegin and month 1 of the following year. The key year * 100 + month is
      // unique for each month because months are at most 12.
      for (int i = 0; i < cOptions.NumOfMonths; ++i)
      {
        var curPrototype = new CalendarItemPrototype(nextYear, nextMonth);
        _prototypes.Add(curPrototype);
        searchDict[nextYear * 100 + nextMonth] = curPrototype;

        ++nextMonth;
        if (nextMonth > 12)
        {
          nextMonth = 1;
          ++nextYear;
        }
      }

      // Each generated key is split into year, month and day, with nextYear and nextMonth reused
      // as out variables; facts for months outside the requested range are dropped.
      foreach (var kvp in dict)
      {
        FTM.UI.PublishModule.Models.Reports.CalendarReportDocument.GetDateFromKey(kvp.Key, out nextYear, out nextMonth, out int day);
        if (searchDict.TryGetValue(nextYear * 100 + nextMonth, out CalendarItemPrototype curPrototype))
        {
          curPrototype.SetFacts(kvp.Value, day);
        }
      }
    }

    protected override void PrepareForPagination()
    {
      base.PrepareForPagination();

      // A new layout info on each pagination picks up the current options and starts with an empty
      // name cache.
      _layoutInfo = new CalendarItemPrototype.ItemsLayoutInfo(Context);
    }

    private static string ColorStringFromColor(System.Drawing.Color col)
    {
      // Gives six hex digits of RGB with alpha dropped; e.g. R 255, G 128, B 0 gives "FF8000".
      return $"{col.R:X2}{col.G:X2}{col.B:X2}";
    }

    internal override void SetupDocumentPart(IDocumentPart part, IReportDocumentSetupCallbacks callbacks)
    {
      base.SetupDocumentPart(part, callbacks);

      var conHeadStyle = part.GetParagraphStyle(STYLE_ID_CONTENTS_HEADER);
      conHeadStyle.ParagraphFormat.SetBorders();
      conHeadStyle.RunFormat.SetFontSize(24);

      var weekdayStyle = part.GetParagraphStyle(STYLE_ID_WEEKDAY_NAME);
      weekdayStyle.SetName(STYLE_NAME_WEEKDAY_NAME);
      weekdayStyle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
      weekdayStyle.ParagraphFormat.SetTextAlignment(FTM.BaseWPF.Reports.Document.HorizontalAlignment.Center);
      var wdRunFormat = weekdayStyle.RunFormat;
      wdRunFormat.SetFontSize(12);
      wdRunFormat.SetBold(true);
      wdRunFormat.SetFontColor("888888");

      var daynumStyle = part.GetParagraphStyle(STYLE_ID_DAYNUM);
      daynumStyle.SetName(STYLE_NAME_DAYNUM);
      daynumStyle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
      daynumStyle.ParagraphFormat.SetTextAlignment(FTM.BaseWPF.Reports.Document.HorizontalAlignment.Center);
      var dnumRunFormat = daynumStyle.RunFormat;
      dnumRunFormat.SetFontSize(11);
      dnumRunFormat.SetBold(true);
      dnumRunFormat.SetFontColor("888888");

      // Document event text grows by 2 per font index (index 2 gives 10), a smaller step than the
      // 3 per index used by ItemsLayoutInfo.
      double eventTextSize = 6 + (Context.FontSizeIndex * 2);
      var defParStyle = part.GetParagraphStyle(STYLE_ID_DEFAULT_PAR);
      defParStyle.RunFormat.SetFontSize(eventTextSize);

      // Each event style is based on the default paragraph, so it inherits the size set above and
      // only adds the background colour from the options.
      var cOptions = Context.CalendarOptions;
      var birthStyle = part.GetParagraphStyle(STYLE_ID_BIRTH);
      birthStyle.SetName(STYLE_NAME_BIRTH);
      birthStyle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
      birthStyle.ParagraphFormat.SetBackgroundColor(ColorStringFromColor(cOptions.ColorBirth));

      var deathStyle = part.GetParagraphStyle(STYLE_ID_DEATH);
      deathStyle.SetName(STYLE_NAME_DEATH);
      deathStyle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
      deathStyle.ParagraphFormat.SetBackgroundColor(ColorStringFromColor(cOptions.ColorDeath));

      var mrgStyle = part.GetParagraphStyle(STYLE_ID_MARRIAGE);
      mrgStyle.SetName(STYLE_NAME_MARRIAGE);
      mrgStyle.SetBasedOn(STYLE_ID_DEFAULT_PAR);
      mrgStyle.ParagraphFormat.SetBackgroundColor(ColorStringFromColor(cOptions.ColorMarriage));
    }

    protected override void RenderDocumentNoTable(IDocumentContentRenderer renderer, IDocumentRenderContext renderContext)
    {
      // An empty default paragraph separates consecutive month tables. firstRender keeps it from
      // appearing before the first table, and skipped items leave the flag unchanged.
      bool firstRender = true;
      for (int i = 0; i < ItemsCount; ++i)
      {
        if (!(CreateItemAtIndex(i) is CalendarItem curItem)) continue;

        if (!firstRender)
        {
          using (renderer.AddParagraph(STYLE_ID_DEFAULT_PAR)) { }
        }

        // Seven equal star-sized columns spread across the full width.
        using (var table = renderer.AddTable(7))
        {
          table.SetWidth(100, SizeUnit.Percent);
          table.SetColumnWidths(
            TableColumnWidth.FromStar(1),
            TableColumnWidth.FromStar(1),
            TableColumnWidth.FromStar(1),
            TableColumnWidth.FromStar(1),
            TableColumnWidth.FromStar(1),
            TableColumnWidth.FromStar(1),
            TableColumnWidth.FromStar(1)
            );
          table.SetCellsPadding(8, 2, 8, 2);

          // Two header rows: the title spanning all seven columns, then the weekday names in the
          // order CreateItem set them.
          using (var titleRow = table.AppendTableHeader())
          {
            var cell = titleRow.CellAtIndex(0);
            cell.SetSpans(7, 1);
            cell.AddParagraphText(curItem.Title, STYLE_ID_CONTENTS_HEADER);
          }

          using (var weekRow = table.AppendTableHeader())
          {
            for (int col = 0; col < 7; ++col)
            {
              var cell = weekRow.CellAtIndex(col);
              cell.SetBorder(RectSide.Top, 2.0, kHeaderBorderColor);
              cell.SetBorder(RectSide.Bottom, 1.0, kHeaderBorderColor);
              cell.AddParagraphText(curItem.Weekdays[col], STYLE_ID_WEEKDAY_NAME);
            }
          }

          foreach (var curWeek in curItem.Weeks)
          {
            // The first null week ends the month's rows.
            if (curWeek == null) break;

            using (var weekRow = table.AppendRow())
            {
              for (int col = 0; col < 7; ++col)
              {
                var cell = weekRow.CellAtIndex(col);
                // Every cell draws its right and bottom edges and only column 0 adds a left edge,
                // so shared edges are drawn once and the grid still closes at both sides.
                cell.SetBorder(RectSide.Right | RectSide.Bottom, 1.0, kSeparatorColor);

                if (col == 0)
                  cell.SetBorder(RectSide.Left, 1.0, kSeparatorColor);

                var curDay = curWeek.Days[col];
                // Null days are the blank cells before day 1 and after the last day.
                if (curDay != null)
                {
                  cell.AddParagraphText(curDay.DayString, STYLE_ID_DAYNUM);
                  if (curDay.Events != null)
                  {
                    foreach (var evt in curDay.Events)
                    {
                      // Events of any other type keep the default paragraph style.
                      var parStyle = STYLE_ID_DEFAULT_PAR;
                      switch (evt.EventType)
                      {
                        case CalendarItem.Event.Type.Birth:
                          parStyle = STYLE_ID_BIRTH;
                          break;
                        case CalendarItem.Event.Type.Death:
                          parStyle = STYLE_ID_DEATH;
                          break;
                        case CalendarItem.Event.Type.Marriage:
                          parStyle = STYLE_ID_MARRIAGE;
                          break;
                      }

                      cell.AddParagraphText(evt.Text, parStyle);
                    }
                  }
                }
              }
            }
          }
        }

        firstRender = false;
      }
    }
  }

  #region Custom Render Panel

  /// <summary>
  /// Draws the events of one day cell, bound through DataContext to a CalendarItem.DayInfo.
  /// </summary>
  public class DayEventsPanel : System.Windows.Controls.Panel, FTM.Reports.IReportItemCustomRenderer
  {
    #region IReportItemCustomRenderer Members

    public void RenderLayout(ILayoutResult renderer, System.Windows.Media.GeneralTransform transform)
    {
      var dayInfo = DataContext as CalendarItem.DayInfo;
      if (dayInfo == null || dayInfo.Events == null || dayInfo.Events.Count == 0)
        return;

      // offset a little from the edges for this component
      var curRect = new Rect(4, 2, RenderSize.Width - 8, RenderSize.Height - 4);
      // The inset rectangle is converted into the renderer's coordinates before any measuring, so
      // widths and heights are in output space.
      curRect = transform.TransformBounds(curRect);
      double bottom = curRect.Bottom;
      {
        foreach (CalendarItem.Event evt in dayInfo.Events)
        {
          var fmtText = evt.TextAttributes.CreateFormattedText(evt.Text);
          fmtText.MaxTextWidth = curRect.Width;
          double height = fmtText.Height;
          // Events are drawn top to bottom, and the first one that would pass the bottom stops the
          // loop, dropping it and all later events. Example: bottom 50, Y 44, height 10 gives 54 >
          // 50, so it stops.
          if (curRect.Y + height > bottom)
            break;

          // The background is one unit taller than the text, and the next event starts 2 units
          // lower, leaving a 1-unit gap. For example, Y 20 with height 10 fills 20 to 31, and the
          // next event starts at 32.
          curRect.Height = height + 1;

          renderer.FillRect(curRect, null, evt.Background);
          renderer.RenderText(evt.Text, curRect, evt.TextAttributes);

          curRect.Y += height + 2;
        }

      }
    }
    #endregion
  }
  #endregion
}
