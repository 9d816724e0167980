namespace FTM.Shared.Constants
{
    /// <summary>
    /// Keys for shared state such as dialog inputs and results. Lookups match on the string value,
    /// not the member name. Because these are public const, the values are compiled into every
    /// assembly that uses them, so changing a value means rebuilding all callers.
    /// </summary>
    public class StateMemberNames
    {
        public const string OpenNewTree = "OpenNewTree";
        public const string OpenImportedTree = "OpenImportedTree";
        public const string OpenTreeFromFS = "OpenTreeFromFS";

        /// <summary>
        /// Holds the person currently selected. The keys after it record the person most recently
        /// linked and the person last selected in the source citation dialog.
        /// </summary>
        public const string SelectedPerson = "SelectedPerson";
        public const string LastPersonLinked = "LastPersonLinked";
        public const string LastSelectedPersonSourceCitationDialog = "LastSelectedPersonSourceCitationDialog";

        //for dialogs to return a master source object
        public const string SelectedMasterSource = "SelectedMasterSource";
        /// <summary>
        /// Paired with SelectedMasterSource. RepositoryName below is paired with SelectedRepository
        /// in the same way.
        /// </summary>
        public const string MasterSourceName = "MasterSourceName";
        
        //for dialogs to return a repository object
        public const string SelectedRepository = "SelectedRepository";
        public const string RepositoryName = "RepositoryName";

        //for dialogs to return a citation object
        public const string SelectedCitation = "SelectedCitation";
        public const string SelectedCitationCollection = "SelectedCitationCollection";

        //speciy the name of the citation parent object and the fact type
        public const string CitationObjectName = "addEditSourceObjectName";
        public const string CitationFactName = "addEditSourceFactName";

        public const string LastCitationLinked = "LastCitationLinked";

        //for media dialogs
        public const string MediaImagesOnly = "MediaImagesOnly";
        public const string MediaAddCancelled = "MediaAddCancelled";
        public const string MediaCropToolEnabled = "MediaCropToolEnabled";
        public const string SelectedMedia = "SelectedMedia";
        public const string SelectedAlbum = "SelectedAlbum";
        public const string MediaShowTapPersonId = "MediaShowTapPersonId";
        public const string SelectedMediaFiles = "SelectedMediaFiles";
        public const string SelectedMediaDirectory = "SelectedMediaDirectory";
        public const string SelectedMediaContainer = "SelectedMediaContainer";
        public const string SelectedMediaContainerList = "SelectedMediaContainerList";
        public const string SelectedMediaFromTV = "SelectedMediaFromTV";
        public const string LastMediaLinked = "LastMediaLinked";
        public const string MediaViewByObject = "MediaViewByObject";
        public const string MediaLinkToPerson = "MediaLinkToPerson";
        public const string MediaText = "MediaText";
        public const string MediaAllowLinking = "MediaAllowLinking";
        public const string MediaForceCategoryDialog = "MediaForceCategoryDialog";
        public const string MediaAllowMultiple = "MediaAllowMultiple";
        public const string MediaLinksCollection = "MediaLinksCollection";
        public const string MediaSupressWarnings = "MediaSupressWarnings";
        public const string MediaDeleteItems = "MediaDeleteItems";
        public const string MediaDragDropItems = "MediaDragDropItems";
        public const string MediaAllowPublishOverride = "MediaAllowPublishOverride";
        public const string MediaPublishOverride = "MediaPublishOverride";
        public const string MediaFoldersSupported = "MediaFoldersSupported";
        /// <summary>
        /// Together with MediaFoldersSupported, this carries the folder context for the media
        /// dialogs.
        /// </summary>
        public const string CurrentMediaFolderID = "CurrentMediaFolderID";

        //for dialogs to return a category and/or task object(s)
        public const string SelectedCategories = "SelectedCategories";
        public const string SelectedTasks = "SelectedTasks";
        /// <summary>
        /// Tells the category dialogs which kind of category they work on. The next key switches
        /// the edit category dialog to its other flow.
        /// </summary>
        public const string CategoryType = "CategoryType";
        public const string UseAlternateFlowForEditCategoryDialog = "UseAlternateFlowForEditCategoryDialog";

        //for the bulk edit dialog to return the actions to apply
        //when changing categories - only union, intersection, or delete are allowed
        public const string CategoryApplyActions = "CategoryApplyActions";

        //to allow the caller to pass a func (described by ICollectionDataGetter) returning the selected collection
        public const string GetSelectedCategoriesFunc = "GetSelectedCategoriesFunc";

        /// <summary>
        /// A state key for whether citation changed messages are sent.
        /// </summary>
        public const string SendCitationChangedMessages = "SendCitationChangedMessages";

        public const string UndeletePerson = "UndeletePerson";

        //person info view
        public const string SelectedPersonInfo = "SelectedPersonInfo";

        //for validate fact dlg
        public const string SelectedPersonFact = "SelectedPersonFact";

        //place detail view
        public const string SelectedPlace = "SelectedPlace";
        /// <summary>
        /// The value is "SelectedPlaceByOpen", not the member name, so it stays distinct from the
        /// SelectedPlace key above.
        /// </summary>
        public const string SelectPlaceByOpen = "SelectedPlaceByOpen";

        //relationship calculator
        public const string SelectedRelationship = "SelectedRelationship";

        //publication manager
        public const string ChartReportTypeList = "ChartReportTypeList";
        public const string PublicationManagerAssistant = "PublicationManagerAssistant";
        public const string SelectedReportChart = "SelectedReportChart";

        //restore dialog
        public const string RestoreFileName = "RestoreFileName";

        //mini nav
        public const string MiniNavAddedPersonId = "MiniNavAddedPersonId";

        //copy sources
        public const string CopiedSourceIDs = "CopiedSourceIDs";

        //book mode
        public const string BookMode = "BookMode";
        /// <summary>
        /// These book mode keys are listed together with BookMode. SelectedPersons and
        /// PublishThumbnails sit in the same group.
        /// </summary>
        public const string SavedBook = "SavedBook";
        public const string SavedBookIndexer = "SavedBookIndexer";
        public const string SelectedPersons = "SelectedPersons";
        public const string PublishThumbnails = "PublishThumbnails";

        //person most recent list
        public const string PersonMru = "PersonMru";

        //workflow
        public const string WorkFlow = "WorkFlow";

        //used for committing changes to person or vitals
        public const string PeCoEditSelectedFacts = "PeCoEditSelectedFacts";

        //global header state keys
        public const string ShowFamilyEventsInTimeline = "ShowFamilyEventsInTimeline";
        public const string ShowHistoricalEventsInTimeline = "ShowHistoricalEventsInTimeline";

        //global media state
        public const string SortedMediaList = "SortedMediaList";

        public const string SelectToViewAllCitation = "SelectToViewAllCitation";

        //find media dialog state keys
        public const string FindMediaDialogAddMediaEnabled = "FindMediaDialogAddMediaEnabled";
        public const string FindMediaDialogPickImageMode = "FindMediaDialogPickImageMode";
        public const string FindMediaDialogHideTapFiles = "FindMediaDialogHideTapFiles";
        public const string FindMediaDialogPickedImages = "FindMediaDialogPickedImages";

        //command execution result, used to determine whether or not to stop dependent actions (such as
        //person restore auto action to undelete pesronas).  Set by NewDatabaseCommand, FTMFileOpenCommand, FTMFileImportCommand
        public const string CommandExecutionResult = "CommandExecutionResult";

        //used in SetFtmFileDialog when an FTM file has to be relinked to find files
        public const string OpenFtmFileRelink = "OpenFtmFileRelink";

        //ftm public tree sharing state keys
        public const string TreeSharingProspectsSubTab = "TreeSharingProspectsSubTab";
        public const string SelectedGuestListAction = "SelectedGuestListAction";
        /// <summary>
        /// The value is "SelectedGuestToCompose", not the member name.
        /// </summary>
        public const string SelectedGuest = "SelectedGuestToCompose";
        public const string SelectedContactDetailRecordIDs = "SelectedContactDetailRecordIDs";
        public const string SelectedGuestEmail = "SelectedGuestEmail";

        //sticky notes state key
        public const string StickyNotesViewSelectedPersonID = "StickyNotesViewSelectedPersonID";

        //if the app has terminated because the source file could not be loaded, then this key
        //will be set with the project that failed to load
        public const string AppFileSourceFailedSource = "AppFileSourceFailedSource";
    }
}
