/*
 * Drives the research-note report. The constructor loads the stored preferred options, wraps them
 * in a generic report document and creates the report. SetupReportSpecificSettings runs the base
 * setup, then builds a notes data provider from the current options, generates its data and binds
 * it as the DevExpress report data source. Cancellation is forwarded to that provider, and the
 * Show handlers only write checkbox states into the options that the next setup reads.
 */
using System.Windows.Forms;

using DevExpress.XtraReports.UI;

using FTM.Shared;
using FTM.Shared.Logging;
using FTM.Shared.Search;
using FTM.Shared.SearchCriteria;
using FTM.Shared.SearchCriteria.StandardCriteria;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditResearchNoteReportView
{
    public sealed class ResearchNoteReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        #region Data Members

        /// <summary>
        /// Null until the first SetupReportSpecificSettings, then replaced by a new provider on
        /// every setup call.
        /// </summary>
        NotesReportDataProvider _dataProvider;

        #endregion

        #region Constructors

        public ResearchNoteReportViewPresenter(IDataService dbManager) : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(Charting.Shared.Models.ChartReportType.ResearchNoteList, dbManager);
            _reportDoc = new BaseReportDocument(_reportOptions, dbManager);
            _report = new ResearchNoteReport();
        }

        #endregion

        #region Operations

        #region IPrintReportPresenter Members

        public override void InitReport()
        {
            _report = new ResearchNoteReport();
        }

        /// <summary>
        /// With no provider yet, the getter returns false and a value given to the setter is not
        /// kept anywhere.
        /// </summary>
        public override bool CancelReportGeneration
        {
            get
            {
                return (_dataProvider != null) ? _dataProvider.CancelReportGeneration : false;
            }
            set
            {
                if (_dataProvider != null)
                {
                    _dataProvider.CancelReportGeneration = value;
                }
            }
        }

        public override void SetupReportSpecificSettings()
        {
            base.SetupReportSpecificSettings();

            // A new provider per setup captures the options as they are now; earlier providers are
            // dropped, so cancellation applies to the latest generation.
            _dataProvider = new NotesReportDataProvider((ResearchNoteReportOptions)_reportOptions);
            // The data is generated before DataSource is read for binding.
            _dataProvider.GenerateData();

            ((XtraReportBase)_report).DataSource = _dataProvider.DataSource;
        }

        #endregion

        #endregion

        #region Event Control Methods (should be called in response to Events sent by the View)

        /// <summary>
        /// Each handler below only edits the options; the change shows up when
        /// SetupReportSpecificSettings builds the next provider.
        /// </summary>
        public void ShowPrivateChanged(bool isChecked)
        {
            (_reportOptions as ResearchNoteReportOptions).ShowPrivateNotes = isChecked;
        }

        public void ShowPersonNotesChanged(bool isChecked)
        {
            (_reportOptions as ResearchNoteReportOptions).ShowPersonNotes = isChecked;
        }

        public void ShowFactNotesChanged(bool isChecked)
        {
            (_reportOptions as ResearchNoteReportOptions).ShowFactNotes = isChecked;
        }

        public void ShowRelationshipNotesChanged(bool isChecked)
        {
            (_reportOptions as ResearchNoteReportOptions).ShowRelationshipNotes = isChecked;
        }

        public void ShowResearchNotesChanged(bool isChecked)
        {
            (_reportOptions as ResearchNoteReportOptions).ShowResearchNotes = isChecked;
        }

        #endregion   
    }
}
