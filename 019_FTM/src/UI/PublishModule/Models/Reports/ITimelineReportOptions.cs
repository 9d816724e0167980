/*
 * Boolean switches for a timeline report. Some choose which facts and events to include: private,
 * preferred-only, date-only, sibling, spouse birth, parentage, family and historical. Others
 * choose how to show them: thumbnails, custom sentences, icons and historical details.
 */
namespace FTM.UI.PublishModule.Models.Reports
{
    
    public interface ITimelineReportOptions
    {
        bool UseThumbnails { get; set; }
        bool UseCustomFactSentences { get; set; }
        bool IncludeEventIcons { get; set; }
        bool IncludeHistoricalEvents { get; set; }
        bool IncludeImmediateFamilyEvents { get; set; }
        bool IncludePrivateFacts { get; set; }

        bool PreferredFactsOnly { get; set; }
        bool DateFactsOnly { get; set; }
        bool IncludeSiblingFacts { get; set; }
        bool IncludeSpouseBirth { get; set; }
        bool IncludeParentage { get; set; }
        bool ShowHistoricalEventDetails { get; set; }

    }
}
