/*
 * Loads saved individuals into the options before the base setup, then hands the report context a
 * copy of the person lookup and the root person.
 */
using System.Collections.Generic;
using DevExpress.XtraPrinting;
using FTM.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Workspace.Publish.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF
{
    internal abstract class SelectedIndividualReportWrapper<ReportT, OptionsT> : BaseReportWPFWrapper<ReportT, OptionsT>
        where ReportT : Report
        where OptionsT : SelectedIndividualReportOptions
    {
        /// <summary>
        /// If the options are not SelectedIndividualReportOptions, the as cast passes null to
        /// PopulateSavedIndividuals.
        /// </summary>
        public override void SetupSavedElements(BaseReportOptions options) {
            ReportUtils.PopulateSavedIndividuals(options as SelectedIndividualReportOptions, options.IDataService);
            base.SetupSavedElements(options);
        }

        protected override void SetupReportWithOptions(OptionsT options, IReportDataChangeWatcher dcw) {
            base.SetupReportWithOptions(options, dcw);
            ((BasePersonsReportContext)Report.Context).SetPersons(new Dictionary<int, IPerson>(options.PersonLookup), options.RootPerson);
        }
    }
}
