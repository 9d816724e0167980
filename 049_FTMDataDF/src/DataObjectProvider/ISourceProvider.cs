/*
 * Source provider with media and repository lookups, unlinked sources by a filter type, counts, a
 * citation finder and spell-check text.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.DataObjectProvider
{
    public interface ISourceProvider : IDataObjectProvider
    {
        IList<long> GetSourceObjectIDsWhichContainsMedia(long[] masterSourceIDs, long mediaFileID);
        IEnumerable<IDataObject> GetAllSources();
        IList<IDataObject> GetAssociatedSourcesByRepositoryID(int repositoryID);
        IList<IDataObject> GetUnlinkedSources(TaldaTor.Shared.SourceListFilterType filterType);
        long GetAssociatedSourcesCountByRepositoryID(int repositoryID);
        /// <summary>
        /// Builds a plain ISortedDataProvider, not an updatable one, from an int-to-string map.
        /// </summary>
        Task<ISortedDataProvider> CreatePreparedSourceTextList(IDictionary<int, string> preparedData);
        /// <summary>
        /// The master source is given by a string, a pid and a nullable int id, with a formatter
        /// passed as object.
        /// </summary>
        long FindCitation(string pid, string comment, string pageNumber, string url, string masterSourceStrRepres, string masterSourcePID, int? masterSourceId, object masterSourceFormatter);

        IList<Tuple<long, string, string, string, string>> GetCitationInfoForSpellCheck();
    }
}
