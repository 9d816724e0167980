/*
 * Turns the facts collected for one calendar month into a month grid that can be rendered.
 * SetFacts fills a CalendarItemPrototype with one fact list per day. CreateItem then lays the days
 * out in week rows that start on the current culture's first weekday, and turns each day's facts
 * into sorted, styled events. The text attributes and colours of those events come from a shared
 * ItemsLayoutInfo built from the calendar options. ItemsLayoutInfo also caches formatted person
 * names, so a name for the same person and relationship is formatted only once.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using PM = TaldaTor.Shared;
using PMInterfaces = TaldaTor.Shared.Interfaces;
using PubModels = FTM.UI.PublishModule.Models;
using RepModels = FTM.UI.PublishModule.Models.Reports;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Reports.Interfaces;
using TextAlignment = System.Windows.TextAlignment;

namespace FTM.Workspace.Publish.Reports.Calendar
{
  #region private classes

  /// <summary>
  /// Holds one year, a 1-based month and a fixed array of 31 per-day fact lists; slots never set
  /// stay null and give days without events.
  /// </summary>
  internal class CalendarItemPrototype
  {
    // Cached items per person and relationship. We don't want to build the names
    //  all over the place.
    internal class ItemsLayoutInfo
    {
      #region Formats
      /// <summary>
      /// AnnyFormat is used for the primary partner and for most secondary names in marriage text.
      /// Anny2Format is used only for the secondary name when the married-name branch is not taken.
      /// AkaHelperFormat only renders the "L" text that is cut off a secondary name.
      /// </summary>
      internal PM.PersonFormatInfo AnnyFormat { get; }
      internal PM.PersonFormatInfo Anny2Format { get; }
      internal PM.PersonFormatInfo AkaHelperFormat { get; }
      internal TextAttributes BirthAttributes { get; }
      internal TextAttributes DeathAttributes { get; }
      internal TextAttributes MarriageAttributes { get; }
      internal SolidColorBrush BirthBackground { get; }
      internal SolidColorBrush DeathBackground { get; }
      internal SolidColorBrush MarriageBackground { get; }
      #endregion

      /// <summary>
      /// A missing relationship is keyed with the default RelationshipID, so all of a person's
      /// facts without a relationship share one entry.
      /// </summary>
      private Dictionary<(PMInterfaces.PersonID, PMInterfaces.RelationshipID), string> _names;
      private string _nameFormat;
      private PM.PersonFormatInfo _birthFormat;
      private PM.PersonFormatInfo _birth2Format;

      internal ItemsLayoutInfo(CalendarContext context)
      {
        _names = new Dictionary<(PMInterfaces.PersonID, PMInterfaces.RelationshipID), string>();

        // Text size grows by 3 per font index: index 0 gives 6 and index 2 gives 12.
        double curTextSize = 6 + (context.FontSizeIndex * 3);
        BirthAttributes = new TextAttributes(
          Brushes.Black, curTextSize, new FontFamily(),
          FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, TextAlignment.Left, TextTrimming.CharacterEllipsis,
          FontCapitals.Normal, null) { ForceLimitedWidth = true };
        DeathAttributes = new TextAttributes(
          Brushes.Black, curTextSize, new FontFamily(),
          FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, TextAlignment.Left, TextTrimming.CharacterEllipsis,
          FontCapitals.Normal, null) { ForceLimitedWidth = true };
        MarriageAttributes = new TextAttributes(
          Brushes.Black, curTextSize, new FontFamily(),
          FontStyles.Normal, FontWeights.Normal, FontStretches.Normal, TextAlignment.Left, TextTrimming.CharacterEllipsis,
          FontCapitals.Normal, null) { ForceLimitedWidth = true };

        var cOptions = context.CalendarOptions;

        // Only the RGB channels of the option colours are copied, so Color.FromRgb yields fully
        // opaque brushes.
        BirthBackground = new SolidColorBrush(Color.FromRgb(cOptions.ColorBirth.R, cOptions.ColorBirth.G, cOptions.ColorBirth.B));
        DeathBackground = new SolidColorBrush(Color.FromRgb(cOptions.ColorDeath.R, cOptions.ColorDeath.G, cOptions.ColorDeath.B));
        MarriageBackground = new SolidColorBrush(Color.FromRgb(cOptions.ColorMarriage.R, cOptions.ColorMarriage.G, cOptions.ColorMarriage.B));

        // Frozen brushes are immutable, so every event of every month can share these three
        // instances.
        BirthBackground?.Freeze();
        DeathBackground?.Freeze();
        MarriageBackground?.Freeze();

        _nameFormat = cOptions.UseAka ? "FL" : "FmL";

        // All five formats share the all-caps family-name setting and differ only in the Aka and
        // Married flags added below.
        _birthFormat = new PM.PersonFormatInfo() { FamilyNamesInAllCaps = cOptions.LastNameAllCaps };
        _birth2Format = new PM.PersonFormatInfo() { FamilyNamesInAllCaps = cOptions.LastNameAllCaps };
        AnnyFormat = new PM.PersonFormatInfo() { FamilyNamesInAllCaps = cOptions.LastNameAllCaps };
        Anny2Format = new PM.PersonFormatInfo() { FamilyNamesInAllCaps = cOptions.LastNameAllCaps };
        AkaHelperFormat = new PM.PersonFormatInfo() { FamilyNamesInAllCaps = cOptions.LastNameAllCaps };

        // Aka goes on every format except AkaHelperFormat.
        if (cOptions.UseAka)
        {
          _birthFormat.Options |= PM.PersonFormatInfo.FormatOptions.Aka;
          _birth2Format.Options |= PM.PersonFormatInfo.FormatOptions.Aka;
          AnnyFormat.Options |= PM.PersonFormatInfo.FormatOptions.Aka;
          Anny2Format.Options |= PM.PersonFormatInfo.FormatOptions.Aka;
        }

        // Married goes on _birthFormat only, which GetCachedPersonName uses just for spouse
        // relationships, so birthday names tied to other relationships never take the married
        // form.
        if (cOptions.UseMarriedNameBirthdays)
          _birthFormat.Options |= PM.PersonFormatInfo.FormatOptions.Married;

        // AkaHelperFormat is only used when UseMarriedNameAnniversaries is on, so it always
        // carries Married when FillEventInfo reads it.
        if (cOptions.UseMarriedNameAnniversaries)
        {
          AnnyFormat.Options |= PM.PersonFormatInfo.FormatOptions.Married;
          AkaHelperFormat.Options |= PM.PersonFormatInfo.FormatOptions.Married;
        }
      }

      /// <summary>
      /// Formats the name on first request and returns the stored string afterwards. Spouse
      /// relationships use _birthFormat; any other relationship, or none, uses _birth2Format. The
      /// key ignores the fact type, so birth and death facts for the same person and relationship
      /// share one text.
      /// </summary>
      internal string GetCachedPersonName(PMInterfaces.IPerson person, PMInterfaces.IRelationship relationship)
      {
        var key = (((PMInterfaces.IIdentifiable<PMInterfaces.PersonID>)person).ID,
          relationship != null ? ((PMInterfaces.IIdentifiable<PMInterfaces.RelationshipID>)relationship).ID : default(PMInterfaces.RelationshipID));

        if (!_names.TryGetValue(key, out string val))
        {
          val = person.ToString(_nameFormat,
            (relationship?.Nature == PMInterfaces.RelationshipNature.Spouse) ? _birthFormat : _birth2Format);
          _names[key] = val;
        }
        return val;
      }
    }

    int _year;
    int _month;
    List<RepModels.CalendarReportDocument.FactInfo>[] _factsPerDay;

    internal CalendarItemPrototype(int year, int month)
    {
      _year = year;
      _month = month;

      _factsPerDay = new List<RepModels.CalendarReportDocument.FactInfo>[31];
    }

    /// <summary>
    /// Month names, weekday names and the first weekday all follow the current culture at the time
    /// CreateItem runs.
    /// </summary>
    internal static DateTimeFormatInfo FormatInfo => DateTimeFormatInfo.CurrentInfo;

    protected internal ReportDataItem CreateItem(int idx, ItemsLayoutInfo layoutInfo, CalendarContext ctx)
    {
      var formatInfo = FormatInfo;

      int numDays = DateTime.DaysInMonth(_year, _month);
      DateTime firstDayDate = new DateTime(_year, _month, 1);
      int firstDay = (int)firstDayDate.DayOfWeek;
      int mondayBasedFirstDay = (int)formatInfo.FirstDayOfWeek;

      // This is the column of day 1, counted from the culture's first weekday, where DayOfWeek
      // numbers Sunday as 0. Example: a month starting on Wednesday (3) with Monday (1) as first
      // day gives (7 + 3 - 1) % 7 = 2, the third column. Adding 7 keeps the result non-negative: a
      // Sunday start with Monday first gives 6.
      int firstDayShift = (7 + firstDay - mondayBasedFirstDay) % 7;

      int curWeek = 0;
      var ret = new CalendarItem(firstDayShift, numDays, idx, ctx) { Year = _year, Month = _month };
      // ToUpper uses the current culture.
      ret.Title = string.Format("{0} {1}", formatInfo.GetMonthName(_month), _year).ToUpper();

      // Column i shows the weekday that comes i days after the culture's first day, which matches
      // the shift above.
      for (int i = 0; i < 7; ++i)
      {
        ret.Weekdays[i] = formatInfo.DayNames[(i + mondayBasedFirstDay) % 7];
      }

      // firstDayShift is reused as the running column. After column 6 it wraps to 0 and the next
      // week row begins. Continuing the example, day 5 lands in column 6 of week 0 and day 6 in
      // column 0 of week 1.
      for (int curDay = 0; curDay < numDays; ++curDay)
      {
        var curDayInfo = ret.Weeks[curWeek].Days[firstDayShift];
        curDayInfo.CellBackground = ret.CellBackground;
        // The array is 0-based, so curDay 0 is day 1; slots beyond DaysInMonth are never read.
        var dayFacts = _factsPerDay[curDay];

        if (dayFacts != null)
        {
          curDayInfo.Events = EventsFromFacts(dayFacts, layoutInfo, ctx);
        }

        firstDayShift++;
        if (firstDayShift >= 7)
        {
          firstDayShift = 0;
          ++curWeek;
        }
      }

      return ret;
    }

    /// <summary>
    /// Builds one event per fact, then orders them by event type and, within a type, by text using
    /// the culture-sensitive string comparison.
    /// </summary>
    private List<CalendarItem.Event> EventsFromFacts(List<RepModels.CalendarReportDocument.FactInfo> facts, ItemsLayoutInfo layoutInfo, CalendarContext ctx)
    {
      List<CalendarItem.Event> ret = null;
      foreach (var curFact in facts)
      {
        var curEvt = new CalendarItem.Event();
         
        FillEventInfo(curEvt, curFact, layoutInfo, ctx);

        if (ret == null)
          ret = new List<CalendarItem.Event>();
        ret.Add(curEvt);
      }
      ret.Sort((e1, e2) =>
      {
        int c = e1.EventType.CompareTo(e2.EventType);
        if (c == 0)
          c = e1.Text.CompareTo(e2.Text);
        return c;
      });

      return ret;
    }

    /// <summary>
    /// The text starts from the cached person name. Birth and death prepend DatePrefix and append "
    /// - " and AgeYear when their option is on and AgeYear is not zero. Marriage replaces the text
    /// with "secondary and primary".
    /// </summary>
    private void FillEventInfo(CalendarItem.Event evt, RepModels.CalendarReportDocument.FactInfo factInfo, ItemsLayoutInfo layoutInfo, CalendarContext ctx)
    {
      string description = layoutInfo.GetCachedPersonName(factInfo.Person, factInfo.Relationship);

      if (factInfo.Fact.Type.ID == PMInterfaces.FactTypeID.Birth)
      {
        if (ctx.CalendarOptions.IncludeAgeInOutput && factInfo.AgeYear != 0)
          description = factInfo.DatePrefix + description + " - " + factInfo.AgeYear.ToString();
        else
          description = factInfo.DatePrefix + description;
      }
      else if (factInfo.Fact.Type.ID == PMInterfaces.FactTypeID.Death)
      {
        if (ctx.CalendarOptions.IncludeYearsDeadInOutput && factInfo.AgeYear != 0)
          description = factInfo.DatePrefix + description + " - " + factInfo.AgeYear.ToString();
        else
          description = factInfo.DatePrefix + description;
      }
      else if (factInfo.Fact.Type.ID == PMInterfaces.FactTypeID.Marriage)
      {
        // A missing partner is shown with the Unknown label, placed before the partner that is
        // present.
        PMInterfaces.IRelationship rel = factInfo.Relationship;
        string secondaryName;
        if (rel.Primary != null && rel.Secondary != null)
        {
          bool useMarried = ctx.CalendarOptions.UseMarriedNameAnniversaries && rel.Nature == PMInterfaces.RelationshipNature.Spouse;
          if (ctx.CalendarOptions.UseAka)
          {
            secondaryName = rel.Secondary.ToString("FL", layoutInfo.AnnyFormat);
            // With married names on for a spouse, the "L" text is removed from its last occurrence
            // in the secondary name onward. This is skipped when the two strings are equal, which
            // would otherwise empty the name, and when the "L" text does not occur.
            if (useMarried)
            {
              string SAkaOnly = rel.Secondary.ToString("L", layoutInfo.AkaHelperFormat);
              if (String.Compare(SAkaOnly, secondaryName) != 0)
              {
                int index = secondaryName.LastIndexOf(SAkaOnly, StringComparison.CurrentCulture);
                if (index > -1)
                  secondaryName = secondaryName.Remove(index);
              }
            }
          }
          else
          {
            // Without Aka, the "ga" form is used only for a spouse of the other Sex with married
            // names on; both branches fall back to the no-given-name label when the result is
            // empty.
            if (useMarried && rel.Primary.Sex != rel.Secondary.Sex)
            {
              // default to main name 
              secondaryName = rel.Secondary.ToString("ga", layoutInfo.AnnyFormat);
              if (string.IsNullOrEmpty(secondaryName))
                secondaryName = Shared.GlobalStrings.CalendarReportNoGivenNameWifeLabel;
            }
            else
            {
              secondaryName = rel.Secondary.ToString("FL", layoutInfo.Anny2Format);
              if (string.IsNullOrEmpty(secondaryName))
                secondaryName = Shared.GlobalStrings.CalendarReportNoGivenNameWifeLabel;
            }
          }
          description = factInfo.DatePrefix + secondaryName + " " + Shared.GlobalStrings.AndString + " " + rel.Primary.ToString(ctx.CalendarOptions.UseAka ? "FL" : "FmL", layoutInfo.AnnyFormat);
        }
        else if (rel.Secondary != null)
        {
          description = factInfo.DatePrefix + Shared.GlobalStrings.Unknown + " " + Shared.GlobalStrings.AndString + " " + rel.Secondary.ToString("FmL", layoutInfo.AnnyFormat);
        }
        else
        {
          description = factInfo.DatePrefix + Shared.GlobalStrings.Unknown + " " + Shared.GlobalStrings.AndString + " " + rel.Primary.ToString("FmL", layoutInfo.AnnyFormat);
        }

        // Marriage checks IncludeYearInOutput and needs AgeYear above zero, whereas birth and
        // death accept any non-zero value.
        if (ctx.CalendarOptions.IncludeYearInOutput && factInfo.AgeYear > 0)
          description = description + " - " + factInfo.AgeYear.ToString();
      }
      else
      {
        // we don't know about this type when we're hitting this
        description = description;
      }

      // Fact types other than birth, death and marriage keep the bare cached name, without
      // DatePrefix.
      evt.Text = description;

      // Any type that is neither death nor marriage is styled as a birth.
      if (factInfo.Fact.Type.ID == PMInterfaces.FactTypeID.Death)
      {
        evt.EventType = CalendarItem.Event.Type.Death;
        evt.TextAttributes = layoutInfo.DeathAttributes;
        evt.Background = layoutInfo.DeathBackground;
      }
      else if (factInfo.Fact.Type.ID == PMInterfaces.FactTypeID.Marriage)
      {
        evt.EventType = CalendarItem.Event.Type.Marriage;
        evt.TextAttributes = layoutInfo.MarriageAttributes;
        evt.Background = layoutInfo.MarriageBackground;
      }
      else
      {
        evt.EventType = CalendarItem.Event.Type.Birth;
        evt.TextAttributes = layoutInfo.BirthAttributes;
        evt.Background = layoutInfo.BirthBackground;
      }
    }

    /// <summary>
    /// Days outside 1 to 31 are ignored, and a second call for the same day replaces the earlier
    /// list. Day 31 of a shorter month is stored but never shown by CreateItem.
    /// </summary>
    internal void SetFacts(List<RepModels.CalendarReportDocument.FactInfo> facts, int day)
    {
      if (day < 1 || day > 31)
        return;

      --day;
      _factsPerDay[day] = facts;
    }
  }
  #endregion
}
