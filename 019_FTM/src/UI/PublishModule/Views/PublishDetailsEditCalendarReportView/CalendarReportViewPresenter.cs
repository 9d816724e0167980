/*
 * Presenter for a calendar report built on the selected-individuals base presenter. The
 * constructor loads the preferred calendar options, builds a CalendarReportDocument from them, and
 * attaches a CalendarReport to that document. InitReport replaces the report and re-attaches the
 * new one, so the document never keeps the discarded report. The options dialog, the
 * full-event-list flag and the font-size index all write into the presenter's _reportOptions.
 * Every method casts to the calendar types, so it relies on the constructor having set those
 * types.
 */
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.Data;

using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.PublicationOptions;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Services;
using FTM.UI.PublishModule.Reports;

using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Views.Dialogs;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditCalendarReportView
{
    // --------------------------------------------------------------------------------------
    public sealed class CalendarReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        #region Constructors

        // ------------------------------------------------------------------------
        public CalendarReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
			// Options are loaded first because the document constructor takes them.
			_reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(FTM.Charting.Shared.Models.ChartReportType.CalendarReportChartType, dbManager);
            _reportDoc = new CalendarReportDocument(this._reportOptions, _dbManager);
            // The report is created after the document and then assigned to it. A document with no
            // report attached would have nothing to render into.
            this._report = new CalendarReport();
            ((CalendarReportDocument)_reportDoc).Report = (CalendarReport)_report;
        }

        #endregion

        #region Dispose

        // --------------------------------------------------------------
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The null check and the reset below let Dispose run more than once without
                // disposing the document twice.
                if (this._reportDoc != null)
                {
                    ((CalendarReportDocument)this._reportDoc).Dispose();
                    this._reportDoc = null;
                }
            }
            // Base disposal runs last, after the calendar document is released.
            base.Dispose(disposing);
        }

        #endregion

		#region Methods

		//----------------------------------------------
		public void PrintPreview()
		{
			// Preview does nothing until a report exists, and it goes through the report's
			// scheduler control.
			if (this._report != null)
			{
				((CalendarReport)this._report).SchedulerControl.ShowPrintPreview();
			}
		}
        // ------------------------------------------------------------------------
        public override void InitReport()
        {
            ((CalendarReportDocument)this._reportDoc).Report = null;
            // The old report is detached from the document above before this one replaces it and
            // is attached below.
            this._report = new CalendarReport();
            ((CalendarReportDocument)this._reportDoc).Report = (CalendarReport)this._report;
        }

        //---------------------------------------------------------------
        public DialogResult LaunchCalendarOptionsDialog()
        {
            DialogResult dr;
            // This cast throws if _reportOptions is not CalendarReportOptions.
            CalendarReportOptions reportOptions = (CalendarReportOptions)this._reportOptions;
            using (CalendarOptionsDialog d = new CalendarOptionsDialog(reportOptions.CalendarOptions))
            {
                d.StartPosition = FormStartPosition.CenterParent;
                dr = d.ShowDialog();

                // Only OK copies the edited values back through Set. Cancel leaves the current
                // calendar options unchanged.
                if (DialogResult.OK == dr)
                {
                    reportOptions.CalendarOptions.Set(d.Options);
                }
            }

            // The dialog has already been disposed by the using block when its result is returned.
            return dr;
        }

        //---------------------------------------------------------------
        public void IncludeFullEventList(bool isChecked)
        {
            ((CalendarReportOptions)_reportOptions).IncludeFullEventList = isChecked;
        }

		//---------------------------------------------------------------
        public void FontSize(int fontSize)
        {
            ((CalendarReportOptions)_reportOptions).FontSizeIndex = fontSize;
        }

        #endregion
    }
}
