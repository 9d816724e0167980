using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;

namespace FTM.Data
{
    /// <summary>
    /// Interface for ftm fact manager.
    /// </summary>
    public interface IFtmFactManagerForReports
    {
        /// <summary>
        /// Gets the person facts for unDocumented facts report.
        /// </summary>
        /// <param name="personIds">The person ids.</param>
        /// <param name="preferredOnly">if set to <c>true</c> [preferred only].</param>
        /// <returns></returns>
        IEnumerable<Tuple<int, IFact>> GetPersonFactsForUnDocumentedFactsReport(IEnumerable<int> personIds, bool preferredOnly);
    }
}
