using System.Collections.Generic;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    /// <summary>
    /// This class creates/writes the temporary XML file that is used to populate our 
    /// <see cref="SelectedIndividualsXtraReport">XtraReport</see> containing all the data for
    /// our Research Note Report.
    /// </summary>
    public class SelectedIndividualsReportDocument : BaseReportDocument
    {
        public SelectedIndividualsReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
        }

        public override void SetupSavedElements()
        {
            ReportUtils.PopulateSavedIndividuals(this.reportOptions as SelectedIndividualReportOptions, this.dbManager);
            base.SetupSavedElements();
        }

        /// <summary>
        /// Builds a lookup based on the supplied list of persons. IDs are the keys, and the
        /// persons themselves are the values.
        /// </summary>
        protected static Dictionary<int, IPerson> BuildPersonLookup(List<IPerson> personList)
        {
            Dictionary<int, IPerson> lookup = new Dictionary<int, IPerson>(personList.Count);

            foreach (IPerson personOnReportList in personList)
            {
                if (!lookup.ContainsKey((int)personOnReportList.ID))
                {
                    lookup.Add((int)personOnReportList.ID, personOnReportList);
                }
            }
            return lookup;
        }

    }
}
