namespace FTM.Shared {
    public partial class GlobalStrings {
        
        public static string FamilySearchDisconnectCaption {
            get {
                return ResourceManager.GetString("FamilySearchDisconnectCaption", resourceCulture);
            }
        }
        
        public static string FamilySearchDisconnectMenu {
            get {
                return ResourceManager.GetString("FamilySearchDisconnectMenu", resourceCulture);
            }
        }
        
        public static string FamilySearchDisconnectText {
            get {
                return ResourceManager.GetString("FamilySearchDisconnectText", resourceCulture);
            }
        }
        
        public static string FamilySearchEventNotUpdatedMessage {
            get {
                return ResourceManager.GetString("FamilySearchEventNotUpdatedMessage", resourceCulture);
            }
        }
        
        public static string FamilySearchHintFound {
            get {
                return ResourceManager.GetString("FamilySearchHintFound", resourceCulture);
            }
        }
        
        public static string FamilySearchHintsFound {
            get {
                return ResourceManager.GetString("FamilySearchHintsFound", resourceCulture);
            }
        }
        
        public static string FamilySearchId {
            get {
                return ResourceManager.GetString("FamilySearchId", resourceCulture);
            }
        }
        
        public static string FamilySearchIDNotFoundDescr {
            get {
                return ResourceManager.GetString("FamilySearchIDNotFoundDescr", resourceCulture);
            }
        }
        
        public static string FamilySearchInProgressMenu {
            get {
                return ResourceManager.GetString("FamilySearchInProgressMenu", resourceCulture);
            }
        }
        
        public static string FamilySearchInProgressStatus {
            get {
                return ResourceManager.GetString("FamilySearchInProgressStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchInProgressTooltip {
            get {
                return ResourceManager.GetString("FamilySearchInProgressTooltip", resourceCulture);
            }
        }
        
        public static string FamilySearchNeedInfoMenu {
            get {
                return ResourceManager.GetString("FamilySearchNeedInfoMenu", resourceCulture);
            }
        }
        
        public static string FamilySearchNeedInfoStatus {
            get {
                return ResourceManager.GetString("FamilySearchNeedInfoStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchNeedInfoTooltip {
            get {
                return ResourceManager.GetString("FamilySearchNeedInfoTooltip", resourceCulture);
            }
        }
        
        public static string FamilySearchNotAvailableStatus {
            get {
                return ResourceManager.GetString("FamilySearchNotAvailableStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchNotNeededStatus {
            get {
                return ResourceManager.GetString("FamilySearchNotNeededStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchNotPrintedStatus {
            get {
                return ResourceManager.GetString("FamilySearchNotPrintedStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchNotReadyStatus {
            get {
                return ResourceManager.GetString("FamilySearchNotReadyStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchOrdinancesNotUpdatedMessage {
            get {
                return ResourceManager.GetString("FamilySearchOrdinancesNotUpdatedMessage", resourceCulture);
            }
        }
        
        public static string FamilySearchOrg {
            get {
                return ResourceManager.GetString("FamilySearchOrg", resourceCulture);
            }
        }
        
        public static string FamilySearchPersonAddedPartiallyCaption {
            get {
                return ResourceManager.GetString("FamilySearchPersonAddedPartiallyCaption", resourceCulture);
            }
        }
        
        public static string FamilySearchPersonNoAddedCaption {
            get {
                return ResourceManager.GetString("FamilySearchPersonNoAddedCaption", resourceCulture);
            }
        }
        
        public static string FamilySearchPersonNoAddedFtmMessage {
            get {
                return ResourceManager.GetString("FamilySearchPersonNoAddedFtmMessage", resourceCulture);
            }
        }
        
        public static string FamilySearchPersonNoAddedMessage {
            get {
                return ResourceManager.GetString("FamilySearchPersonNoAddedMessage", resourceCulture);
            }
        }
        
        public static string FamilySearchPrintedStatus {
            get {
                return ResourceManager.GetString("FamilySearchPrintedStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchRelationshipNoAddedMessage {
            get {
                return ResourceManager.GetString("FamilySearchRelationshipNoAddedMessage", resourceCulture);
            }
        }
        
        public static string FamilySearchRelationshipsNorSourcesAddedMessage {
            get {
                return ResourceManager.GetString("FamilySearchRelationshipsNorSourcesAddedMessage", resourceCulture);
            }
        }
        
        public static string FamilySearchRequestMenu {
            get {
                return ResourceManager.GetString("FamilySearchRequestMenu", resourceCulture);
            }
        }
        
        public static string FamilySearchRequestStatus {
            get {
                return ResourceManager.GetString("FamilySearchRequestStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchRequestTooltip {
            get {
                return ResourceManager.GetString("FamilySearchRequestTooltip", resourceCulture);
            }
        }
        
        public static string FamilySearchReservedStatus {
            get {
                return ResourceManager.GetString("FamilySearchReservedStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchRetrievingStatusToolTip {
            get {
                return ResourceManager.GetString("FamilySearchRetrievingStatusToolTip", resourceCulture);
            }
        }
        
        public static string FamilySearchSafeConnectionFailOnUploadDetailedMessage {
            get {
                return ResourceManager.GetString("FamilySearchSafeConnectionFailOnUploadDetailedMessage", resourceCulture);
            }
        }
        
        public static string FamilySearchServersAreBusyRightNow {
            get {
                return ResourceManager.GetString("FamilySearchServersAreBusyRightNow", resourceCulture);
            }
        }
        
        public static string FamilySearchSharedPrintedStatus {
            get {
                return ResourceManager.GetString("FamilySearchSharedPrintedStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchSharedStatus {
            get {
                return ResourceManager.GetString("FamilySearchSharedStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchSignOutMenu {
            get {
                return ResourceManager.GetString("FamilySearchSignOutMenu", resourceCulture);
            }
        }
        
        public static string FamilySearchSourcesNoAddedMessage {
            get {
                return ResourceManager.GetString("FamilySearchSourcesNoAddedMessage", resourceCulture);
            }
        }
        
        public static string FamilySearchStatusChangedToolTip {
            get {
                return ResourceManager.GetString("FamilySearchStatusChangedToolTip", resourceCulture);
            }
        }
        
        public static string FamilySearchStatusLinked {
            get {
                return ResourceManager.GetString("FamilySearchStatusLinked", resourceCulture);
            }
        }
        
        public static string FamilySearchStatusNotLinked {
            get {
                return ResourceManager.GetString("FamilySearchStatusNotLinked", resourceCulture);
            }
        }
        
        public static string FamilySearchTree {
            get {
                return ResourceManager.GetString("FamilySearchTree", resourceCulture);
            }
        }
        
        public static string FamilySearchUnknownMenu {
            get {
                return ResourceManager.GetString("FamilySearchUnknownMenu", resourceCulture);
            }
        }
        
        public static string FamilySearchUnknownStatus {
            get {
                return ResourceManager.GetString("FamilySearchUnknownStatus", resourceCulture);
            }
        }
        
        public static string FamilySearchUnknownTooltip {
            get {
                return ResourceManager.GetString("FamilySearchUnknownTooltip", resourceCulture);
            }
        }
        
        public static string FamilySearchUpdateButton {
            get {
                return ResourceManager.GetString("FamilySearchUpdateButton", resourceCulture);
            }
        }
        
        public static string FamilySearchUpdateMenu {
            get {
                return ResourceManager.GetString("FamilySearchUpdateMenu", resourceCulture);
            }
        }
        
        public static string FamilySearchViewMenu {
            get {
                return ResourceManager.GetString("FamilySearchViewMenu", resourceCulture);
            }
        }
        
        public static string FamilySearchWaitingStatus {
            get {
                return ResourceManager.GetString("FamilySearchWaitingStatus", resourceCulture);
            }
        }
        
        public static string FamilyToAddPersonTo {
            get {
                return ResourceManager.GetString("FamilyToAddPersonTo", resourceCulture);
            }
        }
        
        public static string FamilyTree {
            get {
                return ResourceManager.GetString("FamilyTree", resourceCulture);
            }
        }
        
        public static string FamilyTreeMaker {
            get {
                return ResourceManager.GetString("FamilyTreeMaker", resourceCulture);
            }
        }
        
        public static string FamilyTreeMakerSupport {
            get {
                return ResourceManager.GetString("FamilyTreeMakerSupport", resourceCulture);
            }
        }
        
        public static string FamilyTreeMakerSupportCenter {
            get {
                return ResourceManager.GetString("FamilyTreeMakerSupportCenter", resourceCulture);
            }
        }
        
        public static string FamilyTreeMakerSupportUrl {
            get {
                return ResourceManager.GetString("FamilyTreeMakerSupportUrl", resourceCulture);
            }
        }
        
        public static string FamilyTreeMakerTitle {
            get {
                return ResourceManager.GetString("FamilyTreeMakerTitle", resourceCulture);
            }
        }
        
        public static string FanChartFor {
            get {
                return ResourceManager.GetString("FanChartFor", resourceCulture);
            }
        }
        
        public static string FatalErrorIntGedcomImportExportLibraryWhileExporting {
            get {
                return ResourceManager.GetString("FatalErrorIntGedcomImportExportLibraryWhileExporting", resourceCulture);
            }
        }
        
        public static string Father {
            get {
                return ResourceManager.GetString("Father", resourceCulture);
            }
        }
        
        public static string FatherLabel {
            get {
                return ResourceManager.GetString("FatherLabel", resourceCulture);
            }
        }
        
        public static string FatherMatchLabel {
            get {
                return ResourceManager.GetString("FatherMatchLabel", resourceCulture);
            }
        }
        
        public static string FatherName {
            get {
                return ResourceManager.GetString("FatherName", resourceCulture);
            }
        }
        
        public static string Fathers {
            get {
                return ResourceManager.GetString("Fathers", resourceCulture);
            }
        }
        
        public static string FaxWithColon {
            get {
                return ResourceManager.GetString("FaxWithColon", resourceCulture);
            }
        }
        
        public static string FemalesOption {
            get {
                return ResourceManager.GetString("FemalesOption", resourceCulture);
            }
        }
        
        public static string FetchedFamilySearchHints {
            get {
                return ResourceManager.GetString("FetchedFamilySearchHints", resourceCulture);
            }
        }
        
        public static string FetchingInformationForAccount {
            get {
                return ResourceManager.GetString("FetchingInformationForAccount", resourceCulture);
            }
        }
        
        public static string File {
            get {
                return ResourceManager.GetString("File", resourceCulture);
            }
        }
        
        public static string FileAccessError {
            get {
                return ResourceManager.GetString("FileAccessError", resourceCulture);
            }
        }
        
        public static string FileAlreadyOpen1 {
            get {
                return ResourceManager.GetString("FileAlreadyOpen1", resourceCulture);
            }
        }
        
        public static string FileAlreadyOpen2 {
            get {
                return ResourceManager.GetString("FileAlreadyOpen2", resourceCulture);
            }
        }
        
        public static string FileBackedUpTo {
            get {
                return ResourceManager.GetString("FileBackedUpTo", resourceCulture);
            }
        }
        
        public static string FileCannotBeFound {
            get {
                return ResourceManager.GetString("FileCannotBeFound", resourceCulture);
            }
        }
        
        public static string FileDoesNotExistItWillBeRemovedFromTheMyprojectsList {
            get {
                return ResourceManager.GetString("FileDoesNotExistItWillBeRemovedFromTheMyprojectsList", resourceCulture);
            }
        }
        
        public static string FileError {
            get {
                return ResourceManager.GetString("FileError", resourceCulture);
            }
        }
        
        public static string FileExistsWarning {
            get {
                return ResourceManager.GetString("FileExistsWarning", resourceCulture);
            }
        }
        
        public static string FileExportPlugIns {
            get {
                return ResourceManager.GetString("FileExportPlugIns", resourceCulture);
            }
        }
        
        public static string FileExtensionNotSupportedForImportFormat {
            get {
                return ResourceManager.GetString("FileExtensionNotSupportedForImportFormat", resourceCulture);
            }
        }
        
        public static string FileImportAndExportPlugIns {
            get {
                return ResourceManager.GetString("FileImportAndExportPlugIns", resourceCulture);
            }
        }
        
        public static string FileImportPlugIns {
            get {
                return ResourceManager.GetString("FileImportPlugIns", resourceCulture);
            }
        }
        
        public static string FileInUse {
            get {
                return ResourceManager.GetString("FileInUse", resourceCulture);
            }
        }
        
        public static string FileInvalidCharacterCaption {
            get {
                return ResourceManager.GetString("FileInvalidCharacterCaption", resourceCulture);
            }
        }
        
        public static string FileInvalidCharacterWarning {
            get {
                return ResourceManager.GetString("FileInvalidCharacterWarning", resourceCulture);
            }
        }
        
        public static string FileIsNotACorrectlyFormattedGedcomFile {
            get {
                return ResourceManager.GetString("FileIsNotACorrectlyFormattedGedcomFile", resourceCulture);
            }
        }
        
        public static string FileIsNotASupportedImageType {
            get {
                return ResourceManager.GetString("FileIsNotASupportedImageType", resourceCulture);
            }
        }
        
        public static string FileIsNotASupportImageType {
            get {
                return ResourceManager.GetString("FileIsNotASupportImageType", resourceCulture);
            }
        }
        
        public static string FileNameLabel {
            get {
                return ResourceManager.GetString("FileNameLabel", resourceCulture);
            }
        }
        
        public static string FileNotFound {
            get {
                return ResourceManager.GetString("FileNotFound", resourceCulture);
            }
        }
        
        public static string FileNotFoundToolTip {
            get {
                return ResourceManager.GetString("FileNotFoundToolTip", resourceCulture);
            }
        }
        
        public static string FileNotFoundWarning {
            get {
                return ResourceManager.GetString("FileNotFoundWarning", resourceCulture);
            }
        }
        
        public static string FilePrivatizedTitle {
            get {
                return ResourceManager.GetString("FilePrivatizedTitle", resourceCulture);
            }
        }
        
        public static string FilesInAlbum {
            get {
                return ResourceManager.GetString("FilesInAlbum", resourceCulture);
            }
        }
        
        public static string FileSizeLabel {
            get {
                return ResourceManager.GetString("FileSizeLabel", resourceCulture);
            }
        }
        
        public static string FilesSuccessfullyRestored {
            get {
                return ResourceManager.GetString("FilesSuccessfullyRestored", resourceCulture);
            }
        }
        
        public static string FilesThatCouldNotBeRestored {
            get {
                return ResourceManager.GetString("FilesThatCouldNotBeRestored", resourceCulture);
            }
        }
        
        public static string Filestream {
            get {
                return ResourceManager.GetString("Filestream", resourceCulture);
            }
        }
        
        public static string FileTooLongWarning {
            get {
                return ResourceManager.GetString("FileTooLongWarning", resourceCulture);
            }
        }
        
        public static string FileWasRecentlyDownloaded {
            get {
                return ResourceManager.GetString("FileWasRecentlyDownloaded", resourceCulture);
            }
        }
        
        public static string FilteredTasksCaptionLabel {
            get {
                return ResourceManager.GetString("FilteredTasksCaptionLabel", resourceCulture);
            }
        }
        
        public static string FilterLabel {
            get {
                return ResourceManager.GetString("FilterLabel", resourceCulture);
            }
        }
        
        public static string FinalizingSync {
            get {
                return ResourceManager.GetString("FinalizingSync", resourceCulture);
            }
        }
        
        public static string Find {
            get {
                return ResourceManager.GetString("Find", resourceCulture);
            }
        }
        
        public static string FindAMatchInYourTree {
            get {
                return ResourceManager.GetString("FindAMatchInYourTree", resourceCulture);
            }
        }
        
        public static string FindContactsTitle {
            get {
                return ResourceManager.GetString("FindContactsTitle", resourceCulture);
            }
        }
        
        public static string FindLabel {
            get {
                return ResourceManager.GetString("FindLabel", resourceCulture);
            }
        }
        
        public static string FindManually {
            get {
                return ResourceManager.GetString("FindManually", resourceCulture);
            }
        }
        
        public static string FindMediaDialogTitle {
            get {
                return ResourceManager.GetString("FindMediaDialogTitle", resourceCulture);
            }
        }
        
        public static string SolrerioHintCount {
            get {
                return ResourceManager.GetString("SolrerioHintCount", resourceCulture);
            }
        }
        
        public static string SolrerioHintCountMultiple {
            get {
                return ResourceManager.GetString("SolrerioHintCountMultiple", resourceCulture);
            }
        }
        
        public static string FindPerson {
            get {
                return ResourceManager.GetString("FindPerson", resourceCulture);
            }
        }
        
        public static string FindPersonWaterMark {
            get {
                return ResourceManager.GetString("FindPersonWaterMark", resourceCulture);
            }
        }
        
        public static string FindPlaceDialogTitle {
            get {
                return ResourceManager.GetString("FindPlaceDialogTitle", resourceCulture);
            }
        }
        
        public static string FindPlaceText {
            get {
                return ResourceManager.GetString("FindPlaceText", resourceCulture);
            }
        }
        
        public static string FindReplaceAddressLabel {
            get {
                return ResourceManager.GetString("FindReplaceAddressLabel", resourceCulture);
            }
        }
        
        public static string FindReplaceAddressLabelInSentence {
            get {
                return ResourceManager.GetString("FindReplaceAddressLabelInSentence", resourceCulture);
            }
        }
        
        public static string FindReplaceCitationWhatFound {
            get {
                return ResourceManager.GetString("FindReplaceCitationWhatFound", resourceCulture);
            }
        }
        
        public static string FindReplaceCitationWhereFound {
            get {
                return ResourceManager.GetString("FindReplaceCitationWhereFound", resourceCulture);
            }
        }
        
        public static string FindReplaceFactNameWhereFound {
            get {
                return ResourceManager.GetString("FindReplaceFactNameWhereFound", resourceCulture);
            }
        }
        
        public static string FindReplaceFactWhereFound {
            get {
                return ResourceManager.GetString("FindReplaceFactWhereFound", resourceCulture);
            }
        }
        
        public static string FindReplaceMediaWhereFound {
            get {
                return ResourceManager.GetString("FindReplaceMediaWhereFound", resourceCulture);
            }
        }
        
        public static string FindReplaceNoteWhatFound {
            get {
                return ResourceManager.GetString("FindReplaceNoteWhatFound", resourceCulture);
            }
        }
        
        public static string FindReplacePlaceWhereFound {
            get {
                return ResourceManager.GetString("FindReplacePlaceWhereFound", resourceCulture);
            }
        }
        
        public static string FindReplaceTaskWhereFound {
            get {
                return ResourceManager.GetString("FindReplaceTaskWhereFound", resourceCulture);
            }
        }
        
        public static string FindSourceDialogTitle {
            get {
                return ResourceManager.GetString("FindSourceDialogTitle", resourceCulture);
            }
        }
        
        public static string FindYourSelfThreeDots {
            get {
                return ResourceManager.GetString("FindYourSelfThreeDots", resourceCulture);
            }
        }
        
        public static string Finish {
            get {
                return ResourceManager.GetString("Finish", resourceCulture);
            }
        }
        
        public static string FirstNameHint {
            get {
                return ResourceManager.GetString("FirstNameHint", resourceCulture);
            }
        }
        
        public static string Fit {
            get {
                return ResourceManager.GetString("Fit", resourceCulture);
            }
        }
        
        public static string FitHeight {
            get {
                return ResourceManager.GetString("FitHeight", resourceCulture);
            }
        }
        
        public static string FitScreen {
            get {
                return ResourceManager.GetString("FitScreen", resourceCulture);
            }
        }
        
        public static string FitWidth {
            get {
                return ResourceManager.GetString("FitWidth", resourceCulture);
            }
        }
        
        public static string FlaggedRecordsMustBeResolvedbeforeMergeCanContinue {
            get {
                return ResourceManager.GetString("FlaggedRecordsMustBeResolvedbeforeMergeCanContinue", resourceCulture);
            }
        }
        
        public static string Font_MSSanSerif {
            get {
                return ResourceManager.GetString("Font_MSSanSerif", resourceCulture);
            }
        }
        
        public static string Font_SegoeUI {
            get {
                return ResourceManager.GetString("Font_SegoeUI", resourceCulture);
            }
        }
        
        public static string Footnote {
            get {
                return ResourceManager.GetString("Footnote", resourceCulture);
            }
        }
        
        public static string For {
            get {
                return ResourceManager.GetString("For", resourceCulture);
            }
        }
        
        public static string ForceRollback {
            get {
                return ResourceManager.GetString("ForceRollback", resourceCulture);
            }
        }
        
        public static string Forgot {
            get {
                return ResourceManager.GetString("Forgot", resourceCulture);
            }
        }
        
        public static string FormattingImage {
            get {
                return ResourceManager.GetString("FormattingImage", resourceCulture);
            }
        }
        
        public static string ForMoreInformationPleaseVisitFenberaPress {
            get {
                return ResourceManager.GetString("ForMoreInformationPleaseVisitFenberaPress", resourceCulture);
            }
        }
        
        public static string FoundInFile {
            get {
                return ResourceManager.GetString("FoundInFile", resourceCulture);
            }
        }
        
        public static string FoundInTheNoteFor {
            get {
                return ResourceManager.GetString("FoundInTheNoteFor", resourceCulture);
            }
        }
        
        public static string FoundStateInSyncProjectsCheckingForRecentBulkDownload {
            get {
                return ResourceManager.GetString("FoundStateInSyncProjectsCheckingForRecentBulkDownload", resourceCulture);
            }
        }
        
        public static string Friend {
            get {
                return ResourceManager.GetString("Friend", resourceCulture);
            }
        }
        
        public static string Friends {
            get {
                return ResourceManager.GetString("Friends", resourceCulture);
            }
        }
        
        public static string From {
            get {
                return ResourceManager.GetString("From", resourceCulture);
            }
        }
        
        public static string From_Capitalized {
            get {
                return ResourceManager.GetString("From_Capitalized", resourceCulture);
            }
        }
        
        public static string FromSavedList {
            get {
                return ResourceManager.GetString("FromSavedList", resourceCulture);
            }
        }
        
        public static string FSDownloadRepoName {
            get {
                return ResourceManager.GetString("FSDownloadRepoName", resourceCulture);
            }
        }
        
        public static string FSDownloadSourceAuthor {
            get {
                return ResourceManager.GetString("FSDownloadSourceAuthor", resourceCulture);
            }
        }
        
        public static string FSDownloadSourceTitle {
            get {
                return ResourceManager.GetString("FSDownloadSourceTitle", resourceCulture);
            }
        }
        
        public static string FSWebMergeDefaultCitationPageFormat {
            get {
                return ResourceManager.GetString("FSWebMergeDefaultCitationPageFormat", resourceCulture);
            }
        }
        
        public static string FTMAOpenWarning {
            get {
                return ResourceManager.GetString("FTMAOpenWarning", resourceCulture);
            }
        }
        
        public static string FTMBrowse {
            get {
                return ResourceManager.GetString("FTMBrowse", resourceCulture);
            }
        }
        
        public static string FTMChart {
            get {
                return ResourceManager.GetString("FTMChart", resourceCulture);
            }
        }
        
        public static string FTMConnectGuests {
            get {
                return ResourceManager.GetString("FTMConnectGuests", resourceCulture);
            }
        }
        
        public static string FtmCoreTeam {
            get {
                return ResourceManager.GetString("FtmCoreTeam", resourceCulture);
            }
        }
        
        public static string FTMCrashLogName {
            get {
                return ResourceManager.GetString("FTMCrashLogName", resourceCulture);
            }
        }
        
        public static string FTMDeleteTree {
            get {
                return ResourceManager.GetString("FTMDeleteTree", resourceCulture);
            }
        }
        
        public static string FtmFolder {
            get {
                return ResourceManager.GetString("FtmFolder", resourceCulture);
            }
        }
        
        public static string FtmFolderTitle {
            get {
                return ResourceManager.GetString("FtmFolderTitle", resourceCulture);
            }
        }
        
        public static string FTMHasChangesToSync {
            get {
                return ResourceManager.GetString("FTMHasChangesToSync", resourceCulture);
            }
        }
        
        public static string FTMIsOffline {
            get {
                return ResourceManager.GetString("FTMIsOffline", resourceCulture);
            }
        }
        
        public static string FTMNotifyIcon_Green {
            get {
                return ResourceManager.GetString("FTMNotifyIcon_Green", resourceCulture);
            }
        }
        
        public static string FTMNotifyIcon_Red {
            get {
                return ResourceManager.GetString("FTMNotifyIcon_Red", resourceCulture);
            }
        }
        
        public static string FTMNotifyIcon_Unknown {
            get {
                return ResourceManager.GetString("FTMNotifyIcon_Unknown", resourceCulture);
            }
        }
        
        public static string FTMNotifyIcon_Yellow {
            get {
                return ResourceManager.GetString("FTMNotifyIcon_Yellow", resourceCulture);
            }
        }
        
        public static string FTMOpenTree {
            get {
                return ResourceManager.GetString("FTMOpenTree", resourceCulture);
            }
        }
        
        public static string FTMOpenTreeInNewWindow {
            get {
                return ResourceManager.GetString("FTMOpenTreeInNewWindow", resourceCulture);
            }
        }
        
        public static string FTMProjectExtension {
            get {
                return ResourceManager.GetString("FTMProjectExtension", resourceCulture);
            }
        }
        
        public static string FTMRemoveTreeFromList {
            get {
                return ResourceManager.GetString("FTMRemoveTreeFromList", resourceCulture);
            }
        }
        
        public static string FTMRenameTree {
            get {
                return ResourceManager.GetString("FTMRenameTree", resourceCulture);
            }
        }
        
        public static string FTMSOpenWarning {
            get {
                return ResourceManager.GetString("FTMSOpenWarning", resourceCulture);
            }
        }
        
        public static string FTMTree {
            get {
                return ResourceManager.GetString("FTMTree", resourceCulture);
            }
        }
        
        public static string FTMTreesLinkedToThisFenberaTree {
            get {
                return ResourceManager.GetString("FTMTreesLinkedToThisFenberaTree", resourceCulture);
            }
        }
        
        public static string FTMTreesNotLinkedToFenberaTree {
            get {
                return ResourceManager.GetString("FTMTreesNotLinkedToFenberaTree", resourceCulture);
            }
        }
        
        public static string FtmVesion5AndNewerLabel {
            get {
                return ResourceManager.GetString("FtmVesion5AndNewerLabel", resourceCulture);
            }
        }
        
        public static string FTWBookImport_ImportedFromFTWFile {
            get {
                return ResourceManager.GetString("FTWBookImport_ImportedFromFTWFile", resourceCulture);
            }
        }
        
        public static string FTWBookImport_ImportedFromFTWFileFailed {
            get {
                return ResourceManager.GetString("FTWBookImport_ImportedFromFTWFileFailed", resourceCulture);
            }
        }
        
        public static string FTWBookImport_ImportedIntoFTM2010 {
            get {
                return ResourceManager.GetString("FTWBookImport_ImportedIntoFTM2010", resourceCulture);
            }
        }
        
        public static string FTWBookImport_ImportMessage {
            get {
                return ResourceManager.GetString("FTWBookImport_ImportMessage", resourceCulture);
            }
        }
        
        public static string FTWBookImport_Missing {
            get {
                return ResourceManager.GetString("FTWBookImport_Missing", resourceCulture);
            }
        }
        
        public static string Fun {
            get {
                return ResourceManager.GetString("Fun", resourceCulture);
            }
        }
        
        public static string Games {
            get {
                return ResourceManager.GetString("Games", resourceCulture);
            }
        }
        
        public static string GatheringReportData {
            get {
                return ResourceManager.GetString("GatheringReportData", resourceCulture);
            }
        }
        
        public static string GB {
            get {
                return ResourceManager.GetString("GB", resourceCulture);
            }
        }
        
        public static string GEDCOM {
            get {
                return ResourceManager.GetString("GEDCOM", resourceCulture);
            }
        }
        
        public static string GedcomAnsel {
            get {
                return ResourceManager.GetString("GedcomAnsel", resourceCulture);
            }
        }
        
        public static string GedcomAnsi {
            get {
                return ResourceManager.GetString("GedcomAnsi", resourceCulture);
            }
        }
        
        public static string GedcomAscii {
            get {
                return ResourceManager.GetString("GedcomAscii", resourceCulture);
            }
        }
        
        public static string GedcomFTM16 {
            get {
                return ResourceManager.GetString("GedcomFTM16", resourceCulture);
            }
        }
        
        public static string GedcomFTM2008 {
            get {
                return ResourceManager.GetString("GedcomFTM2008", resourceCulture);
            }
        }
        
        public static string GedcomFTM2009 {
            get {
                return ResourceManager.GetString("GedcomFTM2009", resourceCulture);
            }
        }
        
        public static string GedcomFTM2010 {
            get {
                return ResourceManager.GetString("GedcomFTM2010", resourceCulture);
            }
        }
        
        public static string GedcomFTM2011 {
            get {
                return ResourceManager.GetString("GedcomFTM2011", resourceCulture);
            }
        }
        
        public static string GedcomFTM2012 {
            get {
                return ResourceManager.GetString("GedcomFTM2012", resourceCulture);
            }
        }
        
        public static string GedcomOther {
            get {
                return ResourceManager.GetString("GedcomOther", resourceCulture);
            }
        }
        
        public static string GedcomUtf8 {
            get {
                return ResourceManager.GetString("GedcomUtf8", resourceCulture);
            }
        }
        
        public static string GedzDownloadErrorFormat {
            get {
                return ResourceManager.GetString("GedzDownloadErrorFormat", resourceCulture);
            }
        }
        
        public static string GenealogyBook {
            get {
                return ResourceManager.GetString("GenealogyBook", resourceCulture);
            }
        }
        
        public static string GeneratingReport {
            get {
                return ResourceManager.GetString("GeneratingReport", resourceCulture);
            }
        }
        
        public static string Generation_1st_Postfix {
            get {
                return ResourceManager.GetString("Generation_1st_Postfix", resourceCulture);
            }
        }
        
        public static string Generation_2nd_Postfix {
            get {
                return ResourceManager.GetString("Generation_2nd_Postfix", resourceCulture);
            }
        }
        
        public static string Generation_3rd_Postfix {
            get {
                return ResourceManager.GetString("Generation_3rd_Postfix", resourceCulture);
            }
        }
        
        public static string Generation_Children {
            get {
                return ResourceManager.GetString("Generation_Children", resourceCulture);
            }
        }
        
        public static string Generation_Grandchildren {
            get {
                return ResourceManager.GetString("Generation_Grandchildren", resourceCulture);
            }
        }
        
        public static string Generation_Grandparents {
            get {
                return ResourceManager.GetString("Generation_Grandparents", resourceCulture);
            }
        }
        
        public static string Generation_Great_Prefix {
            get {
                return ResourceManager.GetString("Generation_Great_Prefix", resourceCulture);
            }
        }
        
        public static string Generation_nth_Postfix {
            get {
                return ResourceManager.GetString("Generation_nth_Postfix", resourceCulture);
            }
        }
        
        public static string Generation_Parents {
            get {
                return ResourceManager.GetString("Generation_Parents", resourceCulture);
            }
        }
        
        public static string Generation_Root {
            get {
                return ResourceManager.GetString("Generation_Root", resourceCulture);
            }
        }
        
        public static string GenerationLabelOptions {
            get {
                return ResourceManager.GetString("GenerationLabelOptions", resourceCulture);
            }
        }
        
        public static string GenericNetworkError {
            get {
                return ResourceManager.GetString("GenericNetworkError", resourceCulture);
            }
        }
        
        public static string GeographicVisibility {
            get {
                return ResourceManager.GetString("GeographicVisibility", resourceCulture);
            }
        }
        
        public static string GeographicVisibilityNone {
            get {
                return ResourceManager.GetString("GeographicVisibilityNone", resourceCulture);
            }
        }
        
        public static string GeographicVisibilityWorldwide {
            get {
                return ResourceManager.GetString("GeographicVisibilityWorldwide", resourceCulture);
            }
        }
        
        public static string GetNewBetaButton {
            get {
                return ResourceManager.GetString("GetNewBetaButton", resourceCulture);
            }
        }
        
        public static string GetSyncAssistance {
            get {
                return ResourceManager.GetString("GetSyncAssistance", resourceCulture);
            }
        }
        
        public static string GettingDnaMatchesFinnishedBody {
            get {
                return ResourceManager.GetString("GettingDnaMatchesFinnishedBody", resourceCulture);
            }
        }
    }
}
