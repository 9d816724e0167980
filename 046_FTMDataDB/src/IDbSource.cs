/*
 * A source citation: page, comment and footnote text, a master source held by ID or as an object,
 * notes, tasks, media files, source links and web links. It also exposes the people and facts it
 * reaches, in two people lists of different reach. Each kind of child has its own create and
 * remove pair.
 */
using System.Collections.Generic;

namespace FTM.Data.DB
{
    public interface IDbSource : System.IComparable, IDbDataObject, IDbDataObjectMetaData
    {
        string PageNumber { get; set; }
        string Comment { get; set; }
        bool IncludeComment { get; set; }
        bool IncludeWebLink { get; set; }
        string Footnote { get; set; }
        string Abbreviated { get; set; }

        IList<IDbNote> Notes { get; }
        IDbNote CreateNote();
        bool Remove(IDbNote note);

        IList<IDbTask> Tasks { get; }
        IDbTask CreateTask();
        bool Remove(IDbTask task);

        /// <summary>
        /// Creates a master source from the citation side, beside setting MasterSource or
        /// MasterSourceID directly.
        /// </summary>
        IDbMasterSource CreateMasterSource();

        IDbMasterSource MasterSource { get; set; }
        int MasterSourceID { get; set; }

        IList<IDbPerson> AssociatedPeople { get; }

        IList<IDbPerson> AllAssociatedPeople { get; }

        IList<IDbFact> AssociatedFacts { get; }

        string PID { get; set; }

        bool AddMediaFile(IDbMediaFile mediaFile);

        void Remove(IDbMediaFile mediaFile);

        IDbMediaFile CreateMediaFile();

        IList<IDbMediaFile> MediaFiles { get; }
        /// <summary>
        /// Returns long IDs, while GetMediaLink takes an int media ID.
        /// </summary>
        IList<long> MediaFilesIds(bool includePrivate);

        IDbMediaLink GetMediaLink(int mediaId);

        IList<IDbSourceLink> SourceLinks { get; }
        /// <summary>
        /// Remove is overloaded by argument type; only media removal returns no result.
        /// </summary>
        bool Remove(IDbMasterSource masterSource);

        /// <summary>
        /// Takes separate source and media amounts in one call.
        /// </summary>
        void UpdateCounts(int sourceAmount, int mediaAmount);

        // Web Links
        IList<IDbWebLink> WebLinks { get; }
        IDbWebLink CreateWebLink();
        bool Remove(IDbWebLink webLink);
    }
}
