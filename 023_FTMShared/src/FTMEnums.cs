using System;
using System.Linq;

namespace FTM.Shared
{
    /// <summary>
    /// No member has an explicit number, so values follow member order. Reordering members changes
    /// every integer stored or compared.
    /// </summary>
    public enum NoteOwner { Person, Union, PersonFact, UnionFact, Media, Source, Place }
    /// <summary>
    /// Person Background Type
    /// </summary>
    public enum PeopleBackgroundType { Default, CustomColor, CustomImage }

    /// <summary>
    /// kind of task which triggers operation performing
    /// </summary>
    public enum TaskPriority : short
    {
        /// <summary>
        /// low priority: task has no visible controls supporting thread job and don't prevent user from other actions
        /// </summary>
        Normal,

        /// <summary>
        /// high priority: task has visible controls to handle job and don't permit other actions
        /// </summary>
        High
    }

    /// <summary>
    /// occurs when a warning about a Name field containing a Title is displayed (regular BD4 person)
    /// </summary>
    public enum TitleInNameFactWarning
    {
        /// <summary>
        /// This member is 0, the enum default, so an unset setting behaves as leaving titles in the
        /// name.
        /// </summary>
        LeaveTitlesInName,
        MoveTitles,
        PromptMe,
        // The names the Preferences' warnings tab gives the same choices.
        Leave_Title_in_name = LeaveTitlesInName,
        Move_title_to_title_fact = MoveTitles,
        Prompt_Me = PromptMe,
        // The names the person name box gives the same choices.
        Normal = LeaveTitlesInName,
        AutomaticFix = MoveTitles,
        Ask = PromptMe
    }

    /// <summary>
    /// occurs when a warning about a Name field containing text in quotes is displayed (regular BD4 person)
    /// </summary>
    public enum TextInQuotesWarning
    {
        /// <summary>
        /// This member is 0, the enum default, so an unset setting behaves as leaving the text in
        /// the name.
        /// </summary>
        LeaveTextInName,
        MoveText,
        PromptMe,
        // The names the Preferences' warnings tab gives the same choices.
        Leave_them_alone = LeaveTextInName,
        Move_the_quote_text_to_a_Note = MoveText,
        Prompt_Me = PromptMe,
        // The names the person name box gives the same choices.
        Normal = LeaveTextInName,
        AutomaticFix = MoveText,
        Ask = PromptMe
    }

    /// <summary>
    /// Values follow member order, starting at None = 0. For example, BulkUpload is 1 and
    /// MediaUpload is 9.
    /// </summary>
    public enum SyncType
    {
        /// <summary>
        /// used to pass extern operation code, e.g. to replace with more concreate one
        /// </summary>
        None,
        BulkUpload,
        BulkDownload,

        /// <summary>
        /// It's set when bulk sync opends a bulk sync file
        /// </summary>
        BulkDataImported,

        IncrementalUpload,
        IncrementalDownload,
        IncrementalDataImported,
        IncrementalValidate,
        IncrementalPreValidate,
        MediaUpload,
        ExportIds,
        /// <summary>
        /// By position FullIncrementalDownload is 11 and Incremental is 12. Inserting a member
        /// above them shifts both.
        /// </summary>
        FullIncrementalDownload,

        /// <summary>
        /// New type: matches TreeVault WebService version 1.3 (and higer): TreeIncrementalSync
        /// </summary>
        Incremental,

        // Task types the shell's sync status reads: a whole-file sync, watching the online tree
        // for changes, and the quick ("world express") upload and its data.
        SyncFile,
        Observing,
        WorldExpress,
        WorldExpressSyncData,

        /// <summary>
        /// The upload or download of the file that maps a tree's media to the online media.
        /// </summary>
        MediaUploadMapping,

        /// <summary>
        /// The tree read anew from the online tree, and the download of its media and data the
        /// user asked for.
        /// </summary>
        TreeRefresh,
        UserDownloadedMediaAndData
    }

    /// <summary>
    /// supported sync operations
    /// </summary>
    public enum SyncOperationType
    {
        /// <summary>
        /// idXxx.idq upload to TreeVault
        /// </summary>
        FileUpload,

        /// <summary>
        /// idXxx.idq download from TreeVault
        /// </summary>
        FileDownload,

        /// <summary>
        /// FTM imports idxxx.idq that has been downloaded earlier
        /// </summary>
        FileImport,

        /// <summary>
        /// By position DownloadMappings is 3 and ImportMappings is 4.
        /// </summary>
        DownloadMappings,
        ImportMappings,

        /// <summary>
        /// FTM is querying TreeVault about pending changes (incremental sync)
        /// </summary>
        RequestingChanges
    }

    /// <summary>
    /// see ISyncObserver
    /// </summary>
    public enum SyncProgressType
    {
        /// <summary>
        /// Raised with every shown and hidden control
        /// </summary>
        Starting,
        Progress,
        Complete
    }

    public enum WatermarkSpacing
    {
        /// <summary>
        /// Invalid is 0, so a default or unset WatermarkSpacing reads as Invalid, not Normal.
        /// </summary>
        Invalid,
        Small,
        Normal,
        Large
    }

    /// <summary>
    /// Media Filter
    /// </summary>
    public enum MediaFileFilter
    {
        /// <summary>
        /// All
        /// </summary>
        All,
        /// <summary>
        /// Images
        /// </summary>
        Images,
        /// <summary>
        /// Images Excluding Tap files
        /// </summary>
        ImagesExcludingTap,
        /// <summary>
        /// Tap files only
        /// </summary>
        TapsOnly
    }

    /// <summary>
    /// Describes categories of actions user did with TV
    /// </summary>
    public enum SyncValidateState
    {
        /// <summary>
        /// Raised when validation requested by user (in TVVM)
        /// </summary>
        NeedsValidating,

        /// <summary>
        /// Raised when TV important information is checked
        /// </summary>
        IsValidating,

        /// <summary>
        /// Raised on all kind of validation errors
        /// </summary>
        ValidateError,

        /// <summary>
        /// Raised when TV validation process didn't revealed any issues (in TVVM)
        /// </summary>
        IsValid,

        /// <summary>
        /// Raised when TV validation catched some issues (in TVVM)
        /// </summary>
        IsInvalid,

        /// <summary>
        /// Raised if currently opened tree is not a TreeVault tree (in TVVM)
        /// </summary>
        NotASyncedTree,

        /// <summary>
        /// Raised instead of particular error if user had tried to restore sync data (d'oh!)
        /// </summary>
        RestoreSyncError,

        /// <summary>
        /// The opened tree is linked to an online tree (it holds a tree id)
        /// </summary>
        HasTreeID,

        // States the shell sets around a tree's validation: nothing known yet (Undefined, and
        // Uninitialized before the tree's sync data is read), to be validated at the next sign-in
        // (Unchecked), not signed in, validation not started or cancelled, sync data restored.
        Undefined,
        Uninitialized,
        Unchecked,
        NotLoggedIn,
        NotStarted,
        Canceled,
        RestoreSuccessful,

        // States of the sync engine's online check: the online tree has changes to download, a
        // status query is queued, and a status query is forced at the next check.
        ChangesAvailable,
        QueueGetStatus,
        ForceGetStatus,

        // The whole tree file is being uploaded to the cloud (the recent-trees list shows it).
        UploadFile,
        // The local tree was deleted (and opened again) after its sync was found invalid.
        Deleted,

        // Validation found the tree invalid: for another reason, for its person-event links, or
        // while downloading the online tree.
        InvalidOther,
        InvalidPel,
        ValidateDownload,

        // The names the shell's sync icon and validation read the same states under.
        Error = ValidateError,
        Validating = IsValidating,
        Valid = IsValid,
        Invalid = IsInvalid,
        RequireValidation = NeedsValidating
    }

    /// <summary>
    /// Kind of error occured during tree synchronization
    /// </summary>
    public enum SyncValidateErrorType
    {
        /// <summary>
        /// No validation error
        /// </summary>
        None,

        /// <summary>
        /// The online tree attributes came back without a tree id
        /// </summary>
        InvalidTree,

        /// <summary>
        /// Validation ended with an error that stops the media retries
        /// </summary>
        Fatal,

        /// <summary>
        /// Validation HTTP request impossible to perform
        /// </summary>
        ApiCallExceptionOrTimeout,

        /// <summary>
        /// Signed in TreeVault account doesn't have rights to work with current tree
        /// </summary>
        WrongFenberaAccount,

        /// <summary>
        /// TreeVault tree was unlinked from TreeVault online storage by third person,
        /// e.g. using another FTM
        /// </summary>
        UnlinkedOnline,

        /// <summary>
        /// SyncId in current tree doesn't match one in TreeVault online storage
        /// </summary>
        MismatchSyncId,

        /// <summary>
        /// Tree was deleted from TreeVault online storage
        /// </summary>
        OnlineTreeDeleted,

        /// <summary>
        /// Current (= last) FTM user is not logged in to TreeVault account
        /// </summary>
        NotLoggedIn,

        /// <summary>
        /// No recognized error found in received response from TreeVault (kind of 'uneplained error')
        /// </summary>
        Unknown,

        /// <summary>
        /// No validation was run: another file was being opened while the program started, the
        /// network was unknown, or sync was unavailable.
        /// </summary>
        NoValidationInCaseOfAnotherFileIsOpeningAtTheStartup,

        /// <summary>
        /// The silent sign-in at start failed, so the tree could not be validated.
        /// </summary>
        SilentLoginErrorAtTheStartup,
    }

    /// <summary>
    /// Each single kind owns one bit, so kinds combine with |. For example, Person | Media is 1 | 4
    /// = 5.
    /// </summary>
    [Flags]
    public enum RefreshType
    {
        /// <summary>
        /// None is the empty set. HasFlag(None) is true for any value, so test for it with == None.
        /// </summary>
        None = 0,
        Person = 1,
        Place = 2,
        Media = 4,
        Source = 8,
        /// <summary>
        /// 0xffff is 65535 and sets sixteen bits. That covers the four defined kinds and any other
        /// bits up to 0x8000.
        /// </summary>
        All = 0xffff,
        /// <summary>
        /// The refresh after an undo or redo that changed records of any kind.
        /// </summary>
        HardUndoRedo = 0x10000,
    }

    public enum StatusMessageLayout
    {
        /// <summary>
        /// Common is 0 and therefore the default layout.
        /// </summary>
        Common,
        LinkLabel,
    }
}
