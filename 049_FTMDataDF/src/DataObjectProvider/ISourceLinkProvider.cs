/*
 * Source link provider that finds links for a set of fact ids and one source, and streams unique
 * source ids to a callback.
 */
using System;
using System.Collections.Generic;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface ISourceLinkProvider : IDataObjectProvider
    {
        IList<IDataObject> GetLinksForFactsAndSource(ISet<long> factIDs, long sourceID);

        void ProcessUniqueSourceIDs(Action<long> action, string filter, params object[] parameters);
    }
}
