/*
 * Builds a TimelineReport over a data service and copies every timeline option onto the report's
 * context. It then loads the individual, family and historical text styles from the font options,
 * invalidating the layout when one of them is applied. The last step is to check the context for
 * data changes through the supplied watcher.
 */
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.Timeline;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    internal class TimelineReportWrapper : BaseReportWPFWrapper<TimelineReport, TimelineReportOptions>
    {
        protected override TimelineReport CreateReport(IDataService ds)
        {
            // The report is built over the given data service. Its Context is then filled by
            // SetupReportWithOptions.
            return new TimelineReport(ds);
        }

        protected override void SetupReportWithOptions(TimelineReportOptions options, IReportDataChangeWatcher dcw)
        {
            // The base setup runs first, so the timeline-specific settings below are applied on
            // top of it.
            base.SetupReportWithOptions(options, dcw);

            var context = Report.Context;
            context.ThumbnailImageSize = options.ThumbnailImageSize;
            context.UseThumbnails = options.UseThumbnails;
            context.IncludeEventIcons = options.IncludeEventIcons;
            context.UseCustomFactSentences = options.UseCustomFactSentences;
            context.IncludeHistoricalEvents = options.IncludeHistoricalEvents;
            context.ShowHistoricalEventDetails = options.ShowHistoricalEventDetails;
            context.IncludeImmediateFamilyEvents = options.IncludeImmediateFamilyEvents;
            context.IncludePrivateFacts = options.IncludePrivateFacts;
            context.PreferredFactsOnly = options.PreferredFactsOnly;
            context.DateFactsOnly = options.DateFactsOnly;
            context.IncludeSiblingFacts = options.IncludeSiblingFacts;
            context.IncludeSpouseBirth = options.IncludeSpouseBirth;
            context.IncludeParentage = options.IncludeParentage;
            // Separators are always shown; no option controls this.
            context.DisplaySeparators = true;

            var fontOptionsDictionary = options.FontOptions.TextOptionsDictionary;
            // Font entries are keyed by the TextType value cast to int. A missing entry leaves
            // that text style unchanged. The layout is invalidated only when LoadOptions returns
            // true.
            if (fontOptionsDictionary.TryGetValue((int)TextType.Report_Timeline_Individual, out TextOptions fontOptions) &&
                context.IndividualInfo.LoadOptions(fontOptions))
            {
                context.InvalidateLayout();
            }
            if (fontOptionsDictionary.TryGetValue((int)TextType.Report_Timeline_Family, out fontOptions) &&
                context.FamilyInfo.LoadOptions(fontOptions))
            {
                context.InvalidateLayout();
            }
            if (fontOptionsDictionary.TryGetValue((int)TextType.Report_Timeline_Historical, out fontOptions) &&
                context.HistoricalInfo.LoadOptions(fontOptions))
            {
                context.InvalidateLayout();
            }
            // Called after all options and fonts are applied, so the data check uses the final
            // settings.
            context.CheckDataChanges(dcw);
        }
    }
}
