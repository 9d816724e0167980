using FTM.Data.NextDB;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;

namespace FTM.Data
{
    /// <summary>
    /// Interface for ftm relationship manager for reports.
    /// </summary>
    public interface IFtmRelationshipManagerForReports
    {
        /// <summary>
        /// Gets the relationships for person id.
        /// </summary>
        /// <param name="lookupPersonsIDs">The lookup persons Ids.</param>
        /// <returns></returns>
        IDictionary<int, IEnumerable<int>> GetRelationshipsByPersonID(IList<int> lookupPersonsIDs);
    }
}
