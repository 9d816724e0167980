/*
 * Presenter for the LDS ordinance worksheet report. It loads the preferred options for that report
 * type and turns checkbox and drop-down choices into fields of LdsReportOptions. Each setter does
 * nothing when the options are of another type.
 */
using System.Windows.Forms;
using Library;
using Sync.Data;

using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

using FTM.Shared;
using FTM.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Reports;
using FtmData = FTM.Data.DB;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditLdsReportView
{
    public sealed class LdsReportViewPresenter : SelectedIndividualsReportViewPresenter
    {
        #region Constructors
        public LdsReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.LdsOrdinanceWorksheet, dbManager);
            _reportDoc = new LdsOrdinanceReportDocument(_reportOptions, _dbManager);
            _report = new LdsOrdinanceReport();
        }

        #endregion

        #region - Methods -

        /// <summary>
        /// Replaces only the report object; the options and document set in the constructor are
        /// kept.
        /// </summary>
        public override void InitReport()
        {
            _report = new LdsOrdinanceReport();
        }

        public void SetShowThumbnails(bool showThumbnails)
        {
            var r  = _reportOptions as LdsReportOptions;
            if (r != null)
            {
                r.ShowThumbnails = showThumbnails;
            }
        }

        public void SetIncludeMissingOnly(bool includeMissingOnly)
        {
            var r = _reportOptions as LdsReportOptions;
            if (r != null)
            {
                r.IncludeMissingOnly = includeMissingOnly;
            }
        }

        /// <summary>
        /// The drop-down index becomes a format code through ConvertIndexToFactFormat. The birth,
        /// marriage and death format and the LDS format are stored separately.
        /// </summary>
        public void SetFactFormatBMD(int factFormatIndex)
        {
            var r = _reportOptions as LdsReportOptions;
            if (r != null)
            {
                r.FactFormatBMD = ConvertIndexToFactFormat(factFormatIndex);
            }
        }

        public void SetFactFormatLDS(int factFormatIndex)
        {
            var r = _reportOptions as LdsReportOptions;
            if (r != null)
            {
                r.FactFormatLDS = ConvertIndexToFactFormat(factFormatIndex);
            }
        }

        /// <summary>
        /// Indices 0 to 3 map to the codes below, and any other index, including -1, falls back to
        /// "DPT", the same as index 2. Index 0 returns a lower-case "d" while the others are upper
        /// case, and each string is stored exactly as returned.
        /// </summary>
        private static string ConvertIndexToFactFormat(int index)
        {
            switch (index)
            {
                case 0: // Date
                    return "d";
                case 1: // Date and Place
                    return "DP";
                case 2: // Date, Place, Temple
                    return "DPT";
                case 3: // Date and Temple
                    return "DT";
                default:
                    return "DPT";
            }
        }
        #endregion
    }
}
