/*
 * Report query that pairs int keys with fact objects for int person ids, optionally limited to
 * preferred facts.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    public interface IFactProviderForReports
    {
        IEnumerable<Tuple<int, IDataObject>> GetPersonFactsForUnDocumentedFactsReport(IEnumerable<int> personIds, bool preferredOnly);
    }
}
