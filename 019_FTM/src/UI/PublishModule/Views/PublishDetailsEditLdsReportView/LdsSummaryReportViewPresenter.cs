/*
 * Presents options for the LDS ordinance summary report over a selected set of individuals. The
 * constructor loads the preferred saved options for this report type and attaches an
 * LDSOSummaryReportWrapper. The include-missing-only choice is written into those options, and the
 * individuals list comes from the report-specific person query.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Workspace.Publish.Reports.LDSOSummary;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Data;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditLdsReportView
{
    /// <summary>
    /// LDSOrdinance Status Summary Report Options Wiew Presenter
    /// </summary>
    public sealed class LdsSummaryReportViewPresenter : SelectedIndividualsReportViewPresenter<LdsSummaryReportOptions>
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public LdsSummaryReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The preferred options come back under a general type and are cast to the LDS summary
            // options, with SetReportObject called afterwards.
            ReportOptions = (LdsSummaryReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.LdsSummary, dbManager);
            SetReportObject(new LDSOSummaryReportWrapper());
        }

        internal void IncludeMissionOnly(bool includeMissingOnly)
        {
            // Does nothing when the current options are not LdsSummaryReportOptions.
            LdsSummaryReportOptions options = this.ReportOptions as LdsSummaryReportOptions;
            if (options != null)
            {
                options.IncludeMissingOnly = includeMissingOnly;
            }
        }

        protected override IList<IPerson> GetAllIndividuals()
        {
            IList<IPerson> ret = new List<IPerson>();
            // When the person manager lacks the report interface, an empty list is returned rather
            // than null.
            IFtmPersonManagerForReports personManager = this._dbManager.People as IFtmPersonManagerForReports;
            if (personManager != null)
            {
                ret = personManager.GetAllPersonsForLdsSummaryReport();
            }

            return ret;
        }
    }
}
