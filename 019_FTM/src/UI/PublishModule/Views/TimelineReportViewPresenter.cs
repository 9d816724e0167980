using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using FontDialog = FTM.UI.PublishModule.Views.Dialogs.FontDialog;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Presenter for the timeline report. Each handler writes one view setting straight into
    /// ReportOptions and does nothing else.
    /// </summary>
    public sealed class TimelineReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<TimelineReportOptions>
    {
        public TimelineReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // Starts from the preferred options for the timeline report type, looked up through
            // the data service, rather than from defaults.
            ReportOptions = (TimelineReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.Timeline, dbManager);
            SetReportObject(new TimelineReportWrapper());
        }

        /// <summary>
        /// Show dialog box for selecting report fonts
        /// </summary>
        /// <returns>Dialog result, indicating selection status</returns>
        public override DialogResult LaunchFontsDialog()
        {
            DialogResult dlgResult;
            // The dialog edits the font options for the event category. The callback decides which
            // text types it offers.
            using (FontDialog fontDlg = new FontDialog(ReportOptions.FontOptions, PublicationCategory.Event,
                                                       HandleAddFontItemToFormat))
            {
                dlgResult = fontDlg.ShowDialog();
                // Fonts are copied back only on OK. The copy stays inside the using block because
                // the dialog is disposed when it closes.
                if (DialogResult.OK == dlgResult)
                {
                    // copy selections to context
                    ReportOptions.FontOptions.Set(fontDlg.Options);
                }
            }
            return dlgResult;
        }

        /// <summary>
        /// Font dialog filter: every text type is offered except the historical event title.
        /// </summary>
        private static bool HandleAddFontItemToFormat(TextType texttype)
        {
            return texttype != TextType.HistoricalEventTitle;
        }

        /// <summary>
        /// Change whether icons are included or not
        /// </summary>
        /// <param name="incIcons">True if icons are to be included</param>
        public void IncludeIconsCheckChanged(bool incIcons)
        {
            ReportOptions.IncludeEventIcons = incIcons;
        }

        internal void UseThumbnailsChanged(bool useThumbnails)
        {
            ReportOptions.UseThumbnails = useThumbnails;
        }

        /// <summary>
        /// Stored as given. No range check is made here.
        /// </summary>
        public void ImageSizeChanged(int imageSize)
        {
            ReportOptions.ThumbnailImageSize = imageSize;
        }

        /// <summary>
        /// Change whether to include historical events or not
        /// </summary>
        /// <param name="incHistoricalEvents">True if historical events are to be 
        /// included</param>
        public void HistoricalEventsCheckChanged(bool incHistoricalEvents)
        {
            // Historical events and family events are separate switches, so either can be shown
            // without the other.
            ReportOptions.IncludeHistoricalEvents = incHistoricalEvents;
        }

        /// <summary>
        /// Change whether to include family events or not
        /// </summary>
        /// <param name="incFamilyEvents">True if family events are to be 
        /// included</param>
        public void FamilyEventsCheckChanged(bool incFamilyEvents)
        {
            ReportOptions.IncludeImmediateFamilyEvents = incFamilyEvents;
        }

        /// <summary>
        /// Change whether to include spouse birth or not
        /// </summary>
        public void IncludeSpouseBirthCheckChanged(bool incSpouseBirth)
        {
            ReportOptions.IncludeSpouseBirth = incSpouseBirth;
        }

        /// <summary>
        /// Change whether to include sibling facts or not
        /// </summary>
        public void IncludeSiblingFactsCheckChanged(bool incSiblingFacts)
        {
            ReportOptions.IncludeSiblingFacts = incSiblingFacts;
        }

        /// <summary>
        /// Change whether to include private facts or not
        /// </summary>
        public void IncludePrivateFactsCheckChanged(bool incPrivateFacts)
        {
            ReportOptions.IncludePrivateFacts = incPrivateFacts;
        }

        /// <summary>
        /// Change whether to use custom fact sentences or not
        /// </summary>
        public void UseCustomFactSentencesCheckChanged(bool useCustomSentences)
        {
            ReportOptions.UseCustomFactSentences = useCustomSentences;
        }

        /// <summary>
        /// Change whether to include parentage or not
        /// </summary>
        public void IncludeParentageCheckChanged(bool includeParentage)
        {
            ReportOptions.IncludeParentage = includeParentage;
        }

        /// <summary>
        /// Change whether to show historical event details or not
        /// </summary>
        public void ShowHistoricalEventDetailsCheckChanged(bool showHistoricalDetails)
        {
            ReportOptions.ShowHistoricalEventDetails = showHistoricalDetails;
        }

        /// <summary>
        /// Only changes the option value. The filtering itself happens wherever the options are
        /// applied.
        /// </summary>
        internal void PreferredFactsOnlyCheckChanged(bool preferredFactsOnly)
        {
            ReportOptions.PreferredFactsOnly = preferredFactsOnly;
        }

        internal void DateFactsOnlyCheckChanged(bool dateFactsOnly)
        {
            ReportOptions.DateFactsOnly = dateFactsOnly;
        }

    }
}
