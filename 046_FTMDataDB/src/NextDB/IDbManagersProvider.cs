using System.Collections.Generic;
using FTM.Data.NextDB.Managers;

namespace FTM.Data.NextDB
{
    /// <summary>
    /// One record manager per table of the tree file.
    /// </summary>
    public interface IDbManagersProvider
    {
        bool IsPrivitized { get; }

        /// <summary>
        /// True when the tree file cannot be written.
        /// </summary>
        bool IsReadOnly { get; }

        IDbPersonManager DbPersonManager { get; }
        IDbRelationshipManager DbRelationshipManager { get; }
        IDbChildRelationshipManager DbChildRelationshipManager { get; }
        IDbFactManager DbFactManager { get; }
        IDbFactTypeManager DbFactTypeManager { get; }
        IDbPlaceManager DbPlaceManager { get; }
        IDbNoteManager DbNoteManager { get; }
        IDbCitationManager DbCitationManager { get; }
        IDbCitationLinkManager DbCitationLinkManager { get; }
        IDbMasterSourceManager DbMasterSourceManager { get; }
        IDbRepositoryManager DbRepositoryManager { get; }
        IDbMediaFileManager DbMediaFileManager { get; }
        IDbMediaLinkManager DbMediaLinkManager { get; }
        IDbTagManager DbTagManager { get; }
        IDbTagLinkManager DbTagLinkManager { get; }
        IDbTaskManager DbTaskManager { get; }
        IDbWebLinkManager DbWebLinkManager { get; }
        IDbPublicationManager DbPublicationManager { get; }
        IDbSettingsManager DbSettingsManager { get; }
        IDbHistoryListManager DbHistoryListManager { get; }
        IDbDeletedManager DbDeletedManager { get; }
        IDbPersonExternalManager DbPersonExternalManager { get; }
        IDbPersonGroupManager DbPersonGroupManager { get; }
        IDbContactManager DbContactManager { get; }
        IDbContactDetailManager DbContactDetailManager { get; }
        IDbStickyNoteManager DbStickyNoteManager { get; }
        IDbAwNodeManager DbAwNodeManager { get; }
        IDbAwNodeMediaManager DbAwNodeMediaManager { get; }

        /// <summary>
        /// Every record manager, in no set order; entries may be null.
        /// </summary>
        IList<IDbDataManager> DbManagersList { get; }
    }
}
