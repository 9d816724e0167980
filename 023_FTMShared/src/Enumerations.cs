/******************************************/
/*** ENUMERATIONS                       ***/
/******************************************/

using TaldaTor.Shared.Interfaces;
using System;

namespace FTM.Shared {
    /// <summary>
    /// Each member is a separate bit, so collections combine with |. A new member needs an unused
    /// power of two.
    /// </summary>
    [Flags]
    public enum ContactCollections {
        WindowsContacts = 1, 
        WindowsPeopleContacts = 2,
        OutlookContacts = 4,
        GoogleContacts = 8,
        OutlookNewContacts = 16,
        /// <summary>
        /// Set apart at 128 so it never overlaps a real collection bit.
        /// </summary>
        InitialValue = 128
    }

    /// <summary>
    /// The numbering starts at 1, so default(CustomColorSelectorType), which is 0, is not a named
    /// member.
    /// </summary>
    public enum CustomColorSelectorType {
        SingleColor = 1,
        QuadColor = 2
    }

    public enum HintsSyncState {
        None,
        Pushed,
        Pulled,
        // A tree just downloaded: its hints look for online changes.
        CheckOnlineChanges
    }

    public enum FtmStatusType {
        Informational,
        NonCriticalError,
        ImprobableDataError,
        CriticalError,
        TreeVault,
        EMailInformation,
        EMailError,
        ConnectivityMessage,
        // the kinds status messages are raised with
        Normal, Information, Message, Warning, Error, Name, DateAnomaly,
        IsInfo, IsError, IsGear, TreeVaultShareInviteSent, TreeVaultShareInviteDoesNotExist
    }

    public enum ComparerDirection { Ascending, Descending }

    public enum CancellationReason {
        Unknown,
        UserCancelled,
        NetworkStatus,
        SystemSuspend
    }

    public enum EventId {
        Plan,
        People,
        Places,
        Media,
        Sources,
        Publish,
        WebSearch,
        General,
        Facts,
        Sync,
        PluginHost,
        FSHint,
        TVSync,
        App,
        FamilySearch,
        Settings,
        Filters,
        Relationship,
        // Names a few callers trace events under: the areas whose places they name
        // ("Sync.LogInError", "FSHint.LogInError", "Facts.New").
        Sync_LogInError = Sync,
        FactsNew = Facts,
        BusinessLoginFailed = FSHint,
        // The Plan presenter's export and album-walk import ("App.ExportFile", "Media.Add",
        // "TVSync.AlbumWALKPhotoImported").
        Plan_ExportFile = Plan,
        Media_Add = Media,
        TVSync_AlbumWALKPhotoImported = TVSync,
        TVSync_AlbumWALKPhotoImportError = TVSync
    }

    /// <summary>
    /// Usage event codes passed as trace event ids. Each is the code InstrumentationStrings gives
    /// the event's name: 100 times its area plus its place in that area's list.
    /// </summary>
    public enum InstrumentationMsg {
        PLACES_MOVE_TO_DESCRIPTION = 100 * (int)EventId.Places + 6
    }
}
