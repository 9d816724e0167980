using System.Collections.Generic;

using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
    /// <summary>
    /// Interface for ftm person manager for reports.
    /// </summary>
    public interface IFtmPersonManagerForReports
    {
        /// <summary>
        /// Gets the person for surmane report.
        /// </summary>
        /// <returns></returns>
        IList<IPerson> GetAllPersonsForSurmaneReport();
        /// <summary>
        /// Gets all persons for the list of individuals report.
        /// </summary>
        IList<IPerson> GetAllPersonsForListOfIndividualsReport();
        /// <summary>
        /// Gets all persons for data errors report.
        /// </summary>
        IList<IPerson> GetAllPersonsForDataErrorsReport();
        /// <summary>
        /// Gets all persons for the LDS summary report.
        /// </summary>
        IList<IPerson> GetAllPersonsForLdsSummaryReport();
    }
}
