using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using FTM.Data.DB;
using FTM.Data.NextDB.Sort;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the citations (source records) of the tree file.
    /// </summary>
    public interface IDbCitationManager : IDbDataManager<IDbSource>
    {
        IDbSource CreateSource();
        IList<IDbSource> GetAssociatedSources(IDbMasterSource masterSource);
        int SourceCount { get; }
        /// <summary>
        /// The citations of the master sources kept in the repository.
        /// </summary>
        IList<IDbSource> GetAssociatedSources(IDbRepository repository);
        long GetAssociatedSourcesCount(IDbRepository repository);
        /// <summary>
        /// The citations of preparedData (id to text) sorted by that text, built off the calling thread.
        /// </summary>
        Task<IDbCitationsTextSortedList> CreatePrepareCitationSortedList(IDictionary<int, string> preparedData);
        /// <summary>
        /// The id of the citation matching all the given values, or 0 when none does.
        /// </summary>
        int FindCitation(string pid, string comment, string pageNumber, string url, string masterSourceStrRepres, string masterSourcePID, int? masterSourceId, object masterSourceFormatter);
        /// <summary>
        /// Writes the citation data into the source record (and its web link) and saves it.
        /// </summary>
        void InitializeDbSourceWithCitationData(IDbSource dest, CitationData src);
        event EventHandler<DataEventArgs> CitationSaved;
        /// <summary>
        /// The citations no record cites.
        /// </summary>
        IList<IDbSource> GetUnlinkedSources(SourceListFilterType filterType);
    }

    /// <summary>
    /// Copies between source records and citation data, as FtmSourceCitation reads them: the
    /// citation text is the record's comment, the location its page number, the URL its web link.
    /// </summary>
    public static class DbCitationManager
    {
        public static CitationData InitializeCitationDataWithDbSource(CitationData dest, IDbSource src)
        {
            dest.ID = src.ID;
            dest.PID = src.PID;
            dest.Info = (CitationInfo)((src.IncludeComment ? 0x01 : 0x0) + (src.IncludeWebLink ? 0x8 : 0x0)
                + (string.IsNullOrEmpty(src.Footnote) ? 0x02 : 0x0) + (string.IsNullOrEmpty(src.Abbreviated) ? 0x04 : 0x0));
            dest.MasterSourceID = src.MasterSourceID;
            dest.CitationText = src.Comment;
            dest.Footnote = src.Footnote;
            dest.Abbreviation = src.Abbreviated;
            dest.Location = src.PageNumber;
            var link = src.WebLinks.FirstOrDefault();
            dest.Url = link == null ? null : link.Url;
            return dest;
        }
    }
}
