/*
 * Holds the string topic names for events about the database lifecycle, settings, people and their
 * notes, sources, citations, repositories, media and media folders, filters, reports, tags,
 * places, sync, login, undo and window state. Most values repeat their field name, but four do
 * not, so code that matches topics by text must use the value and not the field name. Every value
 * in the class is distinct, so no two fields name the same topic. Being const, each value is
 * compiled into every referencing assembly, and all of them must be rebuilt when a value changes.
 */
namespace FTM.Shared.Constants
{
    /// <summary>
    /// The class has only const members, so topics are referenced through the type name and no
    /// instance holds state.
    /// </summary>
    public class EventTopicNames
    {
        /// <summary>
        /// FtmDatabaseClosing and FtmDatabaseClosed are different strings and therefore separate
        /// topics. A handler for one of them is not reached through the other.
        /// </summary>
        public const string FtmDatabaseOpened = "FtmDatabaseOpened";
        public const string FtmDatabaseClosed = "FtmDatabaseClosed";
        public const string FtmDatabaseClosing = "FtmDatabaseClosing";
        public const string ReopenFtmFile = "ReopenFtmFile";
        public const string RestartFtm = "RestartFtm";
        public const string ProgramSettingsChanged = "ProgramSettingsChanged";
        public const string DatabaseHasChanged = "DatabaseHasChanged";
        public const string FileMruChanged = "FileMruChanged";

        /// <summary>
        /// There are two person-role topics, one for the home person and one for the yourself
        /// person, each with its own string.
        /// </summary>
        public const string HomePersonChanged = "HomePersonChanged";
        public const string YourselfPersonChanged = "YourselfPersonChanged";

        /// <summary>
        /// PersonDeleting, PersonDeleted, ManyPersonsDeleted and PreviewPersonDeleted are four
        /// distinct strings. A handler for the single-deletion topic receives nothing from the bulk
        /// or preview topics.
        /// </summary>
        public const string PersonAdded = "PersonAdded";
        public const string PersonDeleted = "PersonDeleted";
        public const string PersonDeleting = "PersonDeleting";
        public const string ManyPersonsDeleted = "ManyPersonsDeleted";
        public const string PreviewPersonDeleted = "PreviewPersonDeleted";
        public const string PersonsChangedOutsideModel = "PersonsChangedOutsideModel";
        public const string PersonProfilePictureChanged = "PersonProfilePictureChanged";

        /// <summary>
        /// These three values say PersonNotes while the fields say PersonNote. Matching by text
        /// therefore needs PersonNotesAdded, PersonNotesDeleted and PersonNotesChanged.
        /// </summary>
        public const string PersonNoteAdded = "PersonNotesAdded";
        public const string PersonNoteDeleted = "PersonNotesDeleted";
        public const string PersonNoteChanged = "PersonNotesChanged";

        public const string FamilySearchStatusUpdated = "FamilySearchStatusUpdated";
        public const string FamilySearchPersonCreated = "FamilySearchPersonCreated";
        public const string FamilySearchErrorAddingPerson = "FamilySearchErrorAddingPerson";


        /// <summary>
        /// BeforeMasterSourceDelete and MasterSourceDeleted are separate topics, and the constants
        /// set no order between them. The repository group below has no before-delete counterpart.
        /// </summary>
        public const string MasterSourceReveal = "MasterSourceReveal";
        public const string MasterSourceAdded = "MasterSourceAdded";
        public const string BeforeMasterSourceDelete = "BeforeMasterSourceDelete";
        public const string MasterSourceDeleted = "MasterSourceDeleted";
        public const string MasterSourceChanged = "MasterSourceChanged";

        public const string MasterRepositoryReveal = "MasterRepositoryReveal";
        public const string MasterRepositoryAdded = "MasterRepositoryAdded";
        public const string MasterRepositoryDeleted = "MasterRepositoryDeleted";
        public const string MasterRepositoryChanged = "MasterRepositoryChanged";

        public const string SourceCitationDeleted = "SourceCitationDeleted";
        public const string SourceCitationAdded = "SourceCitationAdded";
        public const string SourceCitationEdited = "SourceCitationEdited";
        public const string SourceCitationRated = "SourceCitationRated";
        public const string SourceCitationSelected = "SourceCitationSelected";

        /// <summary>
        /// SourceLinkAdded in the singular and SourceLinksAdded in the plural are different
        /// strings, so they are different topics.
        /// </summary>
        public const string SourceLinkAdded = "SourceLinkAdded";
        public const string SourceLinksAdded = "SourceLinksAdded";
        public const string SourceLinkChanged = "SourceLinkChanged";
        public const string SourceLinkDeleted = "SourceLinkDeleted";

        /// <summary>
        /// Selection topics for a source and for a source note are kept apart from the note add,
        /// delete and change topics that follow.
        /// </summary>
        public const string SourceSelected = "SourceSelected";
        public const string SourceNoteSelected = "SourceNoteSelected";

        public const string SourceNoteAdded = "SourceNoteAdded";
        public const string SourceNoteDeleted = "SourceNoteDeleted";
        public const string SourceNoteChanged = "SourceNoteChanged";

        public const string SourceLinksUpdateCompleted = "SourceLinksUpdateCompleted";

        /// <summary>
        /// Three source filter topics: the filter itself, a filter being selected, and a person
        /// chosen for filtering.
        /// </summary>
        public const string SourceFilterChanged = "SourceFilterChanged";
        public const string SourceFilterSelected = "SourceFilterSelected";
        public const string SourceFilterPersonSelected = "SourceFilterPersonSelected";

        public const string SourceIDsCopied = "SourceIDsCopied";

        /// <summary>
        /// MediaNoteSelected is a separate topic from the media note added, deleted and changed
        /// topics below it.
        /// </summary>
        public const string MediaNoteSelected = "MediaNoteSelected";

        public const string MediaNoteAdded = "MediaNoteAdded";
        public const string MediaNoteDeleted = "MediaNoteDeleted";
        public const string MediaNoteChanged = "MediaNoteChanged";

        /// <summary>
        /// Folder topics cover creation, deletion and opening, a change of the current folder id,
        /// and a multi-folder selection.
        /// </summary>
        public const string MediaFolderCreated = "MediaFolderCreated";
        public const string MediaFolderDeleted = "MediaFolderDeleted";
        public const string MediaFolderOpen = "MediaFolderOpen";
        public const string CurrentMediaFolderIdChanged = "CurrentMediaFolderIdChanged";
        public const string MediaFoldersSelected = "MediaFoldersSelected";

        /// <summary>
        /// MediaDeleted and MediaRemove differ in both wording and tense, and they are separate
        /// topics.
        /// </summary>
        public const string MediaReveal = "MediaReveal";
        public const string MediaSelected = "MediaSelected";
        public const string MediaAdded = "MediaAdded";
        public const string MediaDeleted = "MediaDeleted";
        public const string MediaRemove = "MediaRemove";
        public const string MediaChanged = "MediaChanged";
        public const string MediaMissing = "MediaMissing";
        public const string MediaSizeChanged = "MediaSizeChanged";

        public const string MediaLinkAdded = "MediaLinkAdded";
        public const string MediaLinkDeleted = "MediaLinkDeleted";

        /// <summary>
        /// There is one filter topic per kind: general, category, history, master source, album and
        /// person. MediaCategorySelected follows them but has its own string.
        /// </summary>
        public const string MediaFilterSelected = "MediaFilterSelected";
        public const string MediaFilterCategorySelected = "MediaFilterCategorySelected";
        public const string MediaFilterHistorySelected = "MediaFilterHistorySelected";
        public const string MediaFilterMasterSourceSelected = "MediaFilterMasterSourceSelected";
        public const string MediaFilterAlbumSelected = "MediaFilterAlbumSelected";
        public const string MediaFilterPersonSelected = "MediaFilterPersonSelected";
        public const string MediaCategorySelected = "MediaCategorySelected"; // Single Category data, for category selection dialog, or FilterByCategory

        public const string MediaOrderChanged = "MediaOrderChanged";

        public const string MediaCommandStateChanged = "MediaCommandStateChanged";
        public const string MediaPrivatized = "MediaPrivatized";

        public const string MediaLinksUpdateCompleted = "MediaLinksUpdateCompleted";

        // Media View Control Managment Events
        public const string FocusMediaCollectionMediaView = "FocusMediaCollectionMediaView";
        /// <summary>
        /// There are six focus topics: three for the collection (media, edit and list views) and
        /// three for details (media, edit and bottom views).
        /// </summary>
        public const string FocusMediaCollectionEditView = "FocusMediaCollectionEditView";
        public const string FocusMediaCollectionListView = "FocusMediaCollectionListView";
        public const string FocusMediaDetailsMediaView = "FocusMediaDetailsMediaView";
        public const string FocusMediaDetailsEditView = "FocusMediaDetailsEditView";
        public const string FocusMediaDetailsBottomView = "FocusMediaDetailsBottomView";

        public const string SmartStorySaved = "SmartStorySaved";
        public const string RefreshMedia = "RefreshMedia";

        /// <summary>
        /// Opening and closing the darkroom are two topics, not one topic with a state.
        /// </summary>
        public const string MediaDarkroomOpen = "MediaDarkroomOpen";
        public const string MediaDarkroomClose= "MediaDarkroomClose";

        public const string ContainerMediaChanged = "ContainerMediaChanged";

        // Reports
        public const string Publish_MediaItemReport = "Publish_MediaItemReport";
        /// <summary>
        /// Report topics carry a Publish_ prefix in both field and value.
        /// </summary>
        public const string Publish_PrintSelectedSourceUsageReport = "Publish_PrintSelectedSourceUsageReport";
        public const string Publish_PrintAllSourceUsageReport = "Publish_PrintAllSourceUsageReport";

        public const string DashboardOptionsChanged = "DashboardOptionsChanged";

        /// <summary>
        /// Tag topics use Deleted, Changed and Added, in that declaration order. FenberaTagChanged
        /// further down is a separate string.
        /// </summary>
        public const string TagDeleted = "TagDeleted";
        public const string TagChanged = "TagChanged";
        public const string TagAdded = "TagAdded";

        public const string GlobalRefresh = "GlobalRefresh";
        /// <summary>
        /// The field is PrePrivatizing but the value is PrePrivatize, so text-based matching must
        /// use PrePrivatize.
        /// </summary>
        public const string PrePrivatizing = "PrePrivatize";

        public const string ConnectivityChanged = "ConnectivityChanged";

        public const string ColorCodingRefresh = "ColorCodingRefresh";

        public const string UserKeyInputNotHandled = "UserKeyInputNotHandled";

        public const string TxTextInsertExternalItem = "TxTextInsertExternalItem";

        // People 

        public const string PersonNameChanged = "PersonNameChanged";
        /// <summary>
        /// PersonSelected and PersonSubSelected are distinct topics, as are SelectedPersonInfo and
        /// SubSelectedPersonInfo.
        /// </summary>
        public const string PersonSelected = "PersonSelected";
        public const string PersonFactAdded = "PersonFactAdded";
        public const string FactChanged = "FactChanged";
        public const string PersonFactSelected = "PersonFactSelected";
        public const string PersonFactDeleted = "PersonFactDeleted";
        public const string TextFontChanged = "TextFontChanged";

        /// <summary>
        /// PersonRelationsChanged is separate from the relationship command RelationshipEditNature
        /// in CommandNames.
        /// </summary>
        public const string PersonRelationsChanged = "PersonRelationsChanged";
        public const string PersonSubSelected = "PersonSubSelected";
        public const string SelectedPersonInfo = "SelectedPersonInfo";
        public const string SubSelectedPersonInfo = "SubSelectedPersonInfo";

        public const string SortChildrenByBirthChanged = "SortChildrenByBirthChanged";

        // Places 
        public const string PlaceNameChanged = "PlaceNameChanged";
        /// <summary>
        /// PlaceFilterPersonSelected parallels SourceFilterPersonSelected and
        /// MediaFilterPersonSelected but is a string of its own.
        /// </summary>
        public const string PlaceSelected = "PlaceSelected";
        public const string PlaceFilterPersonSelected = "PlaceFilterPersonSelected";
        public const string PlaceAdded = "PlaceAdded";
        public const string PlaceDeleted = "PlaceDeleted";

        // Sync 
        public const string AllSyncMediaCompleted = "AllSyncMediaCompleted";
        /// <summary>
        /// SyncUIComplete and SyncUICompletedWithAMTChanges are distinct strings. A handler for one
        /// does not receive the other.
        /// </summary>
        public const string ResyncMedia = "ResyncMedia";
        public const string SyncUIComplete = "SyncUIComplete";
        public const string SyncUICompletedWithAMTChanges = "SyncUICompletedWithAMTChanges";
        public const string SyncStatusChanged = "SyncStatusChanged";
        public const string SyncOnlineChanged = "SyncOnlineChanged";

        public const string SplashScreenClosed = "SplashScreenClosed";
        public const string TV2WelcomeWizardScheduled = "TV2WelcomeWizardScheduled";

        // Update
        public const string FinalizeUploadMediaTask = "FinalizeUploadMediaTask";
        /// <summary>
        /// ControlLogin_SearchService keeps its underscore in the value. UserLoggedIn and
        /// UserLoggedInFS are separate login topics.
        /// </summary>
        public const string ControlLogin_SearchService = "ControlLogin_SearchService";
        public const string UserLoggedIn = "UserLoggedIn";
        public const string UserLoggedInFS = "UserLoggedInFS";

        public const string WeatherStatusChanged = "WeatherStatusChanged";

        public const string FileSyncJaltalorCloudServiceCreated = "FileSyncJaltalorCloudServiceCreated";

        public const string UpdateTreeVaultSync = "UpdateTreeVaultSync";
        public const string FenberaTagChanged = "FenberaTagChanged";

        // Fenbera TV
        public const string UnlinkTree_UIBridge = "UnlinkTree_UIBridge";
        /// <summary>
        /// UnlinkTree_UIBridge and UnlinkTrees_UIBridge differ by one letter, and neither equals
        /// the UnlinkTree command in CommandNames.
        /// </summary>
        public const string UnlinkTrees_UIBridge = "UnlinkTrees_UIBridge";

        // Undo 
        public const string UndoChanges = "UndoChanges";
        /// <summary>
        /// Undo, redo and rollback are three separate topics.
        /// </summary>
        public const string RedoChanges = "RedoChanges";
        public const string RollbackChanges = "RollbackChanges";

        public const string ShowUrlOnManageTreeVaultWindow = "ShowUrlOnManageTreeVaultWindow";

        public const string AppWindowStateChanged = "AppWindowStateChanged";

        public const string MediaProfileImageSet = "MediaProfileImageSet";

        public const string StickyNoteUpdated = "StickyNoteUpdated";

        public const string ClickOnDisabledUI = "ClickOnDisabledUI";
    }
}
