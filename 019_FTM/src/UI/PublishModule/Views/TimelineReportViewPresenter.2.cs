/*
 * Drives the timeline report. The constructor loads the stored preferred timeline options, a
 * generic document and a timeline report. SetupReportForRender runs the base setup, builds and
 * generates a person timeline for the root person when the report has none, and copies the icon
 * and thumbnail settings on every call. LaunchFontsDialog edits the font options with the Required
 * text type excluded, and the check handlers only write into the shared options.
 */
using System.Windows.Forms;

using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using TaldaTor.Shared.Interfaces.PublishModule;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    public sealed class TimelineReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        public TimelineReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.Timeline, dbManager);
            _reportDoc = new BaseReportDocument(_reportOptions, dbManager);
            _report = new TimelineReport();
        }

        #region IPrintReportPresenter Members
        public override void InitReport()
        {
            // Only the report object is replaced; options and document persist across reports.
            _report = new TimelineReport();
        }

        public override void SetupReportForRender()
        {
            base.SetupReportForRender();

            TimelineReportOptions timelineReportOptions = _reportOptions as TimelineReportOptions;
            // If the options are not timeline options, the report keeps only the base render
            // setup.
            if (timelineReportOptions == null)
            {
                return;
            }

            TimelineReport timelineReport = (TimelineReport)_report;
            // The timeline is built only when missing, so repeated renders of the same report
            // instance reuse it; settings that feed generation do not reach an already built
            // timeline.
            if (timelineReport.Timeline == null)
            {
                timelineReport.Timeline = new PersonTimeline(_reportOptions.RootPerson, timelineReportOptions);
                timelineReport.Timeline.Generate();
            }

            // Icons show if either setting is on: event icons off and thumbnails on still gives
            // true.
            timelineReport.ShowIcon = timelineReportOptions.IncludeEventIcons || timelineReportOptions.UseThumbnails;
            // The size is copied on each render, unlike the timeline, so a size change applies to
            // the existing report.
            timelineReport.ThumbnailImageSize = timelineReportOptions.ThumbnailImageSize;
        }

        public override DialogResult LaunchFontsDialog()
        {
            // Cancel is returned unless the dialog reports OK.
            DialogResult result = DialogResult.Cancel;
            using (FontDialog eventDetailsDialog = new FontDialog(_reportOptions.FontOptions, PublicationCategory.DataDrivenBook, HandleAddFontItemToFormat))
            {
                result = eventDetailsDialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // The chosen settings go through Set on the existing FontOptions object rather
                    // than replacing the reference.
                    _reportOptions.FontOptions.Set(eventDetailsDialog.Options);
                }
            }
            return result;
        }
        #endregion

        #region Helper Methods
        /// <summary>
        /// Given to the font dialog as a callback; it returns false for TextType.Required and true
        /// for every other text type.
        /// </summary>
        private static bool HandleAddFontItemToFormat(TextType texttype)
        {
            bool canAddItem = true;
            switch (texttype)
            {
                case TextType.Required:
                    canAddItem = false;
                    break;
                default:
                    break;
            }
            return canAddItem;
        }
        #endregion

        #region Event Control Methods (should be called in response to Events sent by the View)
        /// <summary>
        /// These handlers only edit options: icon and thumbnail settings apply at the next
        /// SetupReportForRender, while settings used to generate the timeline affect only a report
        /// whose timeline is not yet built.
        /// </summary>
        public void IncludeIconsCheckChanged(bool incIcons)
        {
            (_reportOptions as TimelineReportOptions).IncludeEventIcons = incIcons;
        }

        internal void UseThumbnailsChanged(bool useThumbnails)
        {
            (_reportOptions as TimelineReportOptions).UseThumbnails = useThumbnails;
        }

        public void ImageSizeChanged(int imageSize)
        {
            (_reportOptions as TimelineReportOptions).ThumbnailImageSize = imageSize;
        }

        public void HistoricalEventsCheckChanged(bool incHistoricalEvents)
        {
            (_reportOptions as TimelineReportOptions).IncludeHistoricalEvents = incHistoricalEvents;
        }

        public void FamilyEventsCheckChanged(bool incFamilyEvents)
        {
            (_reportOptions as TimelineReportOptions).IncludeImmediateFamilyEvents = incFamilyEvents;
        }

        public void IncludeSpouseBirthCheckChanged(bool incSpouseBirth)
        {
            (_reportOptions as TimelineReportOptions).IncludeSpouseBirth = incSpouseBirth;
        }

        public void IncludeSiblingFactsCheckChanged(bool incSiblingFacts)
        {
            (_reportOptions as TimelineReportOptions).IncludeSiblingFacts = incSiblingFacts;
        }

        public void IncludePrivateFactsCheckChanged(bool incPrivateFacts)
        {
            (_reportOptions as TimelineReportOptions).IncludePrivateFacts = incPrivateFacts;
        }

        public void UseCustomFactSentencesCheckChanged(bool useCustomSentences)
        {
            (_reportOptions as TimelineReportOptions).UseCustomFactSentences = useCustomSentences;
        }
        
        public void IncludeParentageCheckChanged(bool includeParentage)
        {
            (_reportOptions as TimelineReportOptions).IncludeParentage = includeParentage;
        }

        public void ShowHistoricalEventDetailsCheckChanged(bool showHistoricalDetails)
        {
            (_reportOptions as TimelineReportOptions).ShowHistoricalEventDetails = showHistoricalDetails;
        }

        internal void PreferredFactsOnlyCheckChanged(bool preferredFactsOnly)
        {
            (_reportOptions as TimelineReportOptions).PreferredFactsOnly = preferredFactsOnly;
        }

        internal void DateFactsOnlyCheckChanged(bool dateFactsOnly)
        {
            (_reportOptions as TimelineReportOptions).DateFactsOnly = dateFactsOnly;
        }
        #endregion
    }
}
