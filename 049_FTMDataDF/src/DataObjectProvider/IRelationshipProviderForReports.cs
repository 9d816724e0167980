/*
 * Report query that returns int-keyed groups of int ids for a list of person ids.
 */
using System.Collections.Generic;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface IRelationshipProviderForReports
    {
        IDictionary<int, IEnumerable<int>> GetRelationshipsByPersonID(IList<int> lookupPersonsIDs);
    }
}
