namespace FTM.Shared {
    public partial class GlobalStrings {
        
        public static string BackupCreated {
            get {
                return ResourceManager.GetString("BackupCreated", resourceCulture);
            }
        }
        
        public static string BackupDialogDescription {
            get {
                return ResourceManager.GetString("BackupDialogDescription", resourceCulture);
            }
        }
        
        public static string BackupDialogTitle {
            get {
                return ResourceManager.GetString("BackupDialogTitle", resourceCulture);
            }
        }
        
        public static string BackupFileIsCorruptedMessage {
            get {
                return ResourceManager.GetString("BackupFileIsCorruptedMessage", resourceCulture);
            }
        }
        
        public static string BackupFileNameSameAsTreeName {
            get {
                return ResourceManager.GetString("BackupFileNameSameAsTreeName", resourceCulture);
            }
        }
        
        public static string BackupOverwriteFile {
            get {
                return ResourceManager.GetString("BackupOverwriteFile", resourceCulture);
            }
        }
        
        public static string BackupProgress {
            get {
                return ResourceManager.GetString("BackupProgress", resourceCulture);
            }
        }
        
        public static string BackupRemovableMediaError {
            get {
                return ResourceManager.GetString("BackupRemovableMediaError", resourceCulture);
            }
        }
        
        public static string BackupSelectValidDirectory {
            get {
                return ResourceManager.GetString("BackupSelectValidDirectory", resourceCulture);
            }
        }
        
        public static string BackupTreeBeforeRollingBack {
            get {
                return ResourceManager.GetString("BackupTreeBeforeRollingBack", resourceCulture);
            }
        }
        
        public static string BackupWarning {
            get {
                return ResourceManager.GetString("BackupWarning", resourceCulture);
            }
        }
        
        public static string Balls {
            get {
                return ResourceManager.GetString("Balls", resourceCulture);
            }
        }
        
        public static string BestPossibleMatches {
            get {
                return ResourceManager.GetString("BestPossibleMatches", resourceCulture);
            }
        }
        
        public static string BetaPeriodExpiredFirstLaunchsTextFormatter {
            get {
                return ResourceManager.GetString("BetaPeriodExpiredFirstLaunchsTextFormatter", resourceCulture);
            }
        }
        
        public static string BetaPeriodExpiredFirstLaunchsTitleFormatter {
            get {
                return ResourceManager.GetString("BetaPeriodExpiredFirstLaunchsTitleFormatter", resourceCulture);
            }
        }
        
        public static string BetaPeriodExpiredFirstText {
            get {
                return ResourceManager.GetString("BetaPeriodExpiredFirstText", resourceCulture);
            }
        }
        
        public static string BetaPeriodExpiredFirstTitle {
            get {
                return ResourceManager.GetString("BetaPeriodExpiredFirstTitle", resourceCulture);
            }
        }
        
        public static string BetaPeriodExpiredTitle {
            get {
                return ResourceManager.GetString("BetaPeriodExpiredTitle", resourceCulture);
            }
        }
        
        public static string BetaTestDrive48HourseText {
            get {
                return ResourceManager.GetString("BetaTestDrive48HourseText", resourceCulture);
            }
        }
        
        public static string BetaTestDrive48HourseTitle {
            get {
                return ResourceManager.GetString("BetaTestDrive48HourseTitle", resourceCulture);
            }
        }
        
        public static string BetaTestDrivePeriodExpiredText {
            get {
                return ResourceManager.GetString("BetaTestDrivePeriodExpiredText", resourceCulture);
            }
        }
        
        public static string BetaTestDrivePeriodExpiredTitle {
            get {
                return ResourceManager.GetString("BetaTestDrivePeriodExpiredTitle", resourceCulture);
            }
        }
        
        public static string BetaTestDrivePeriodFirstLaunchText {
            get {
                return ResourceManager.GetString("BetaTestDrivePeriodFirstLaunchText", resourceCulture);
            }
        }
        
        public static string BetaTestDrivePeriodFirstLaunchTitle {
            get {
                return ResourceManager.GetString("BetaTestDrivePeriodFirstLaunchTitle", resourceCulture);
            }
        }
        
        public static string BioSentenceAnd {
            get {
                return ResourceManager.GetString("BioSentenceAnd", resourceCulture);
            }
        }
        
        public static string BioSentenceHad {
            get {
                return ResourceManager.GetString("BioSentenceHad", resourceCulture);
            }
        }
        
        public static string BioSentenceHe {
            get {
                return ResourceManager.GetString("BioSentenceHe", resourceCulture);
            }
        }
        
        public static string BioSentenceHeUpper {
            get {
                return ResourceManager.GetString("BioSentenceHeUpper", resourceCulture);
            }
        }
        
        public static string BioSentenceNamely {
            get {
                return ResourceManager.GetString("BioSentenceNamely", resourceCulture);
            }
        }
        
        public static string BioSentenceShe {
            get {
                return ResourceManager.GetString("BioSentenceShe", resourceCulture);
            }
        }
        
        public static string BioSentenceSheUpper {
            get {
                return ResourceManager.GetString("BioSentenceSheUpper", resourceCulture);
            }
        }
        
        public static string BioSentenceSibling {
            get {
                return ResourceManager.GetString("BioSentenceSibling", resourceCulture);
            }
        }
        
        public static string BioSentenceSiblings {
            get {
                return ResourceManager.GetString("BioSentenceSiblings", resourceCulture);
            }
        }
        
        public static string BioSentenceThisPerson {
            get {
                return ResourceManager.GetString("BioSentenceThisPerson", resourceCulture);
            }
        }
        
        public static string BioSentenceWhen {
            get {
                return ResourceManager.GetString("BioSentenceWhen", resourceCulture);
            }
        }
        
        public static string BirdseyeViewIsNotAvailableForPrinting {
            get {
                return ResourceManager.GetString("BirdseyeViewIsNotAvailableForPrinting", resourceCulture);
            }
        }
        
        public static string Birth {
            get {
                return ResourceManager.GetString("Birth", resourceCulture);
            }
        }
        
        public static string BirthAfterDadDied {
            get {
                return ResourceManager.GetString("BirthAfterDadDied", resourceCulture);
            }
        }
        
        public static string BirthAfterDadWasOfAge {
            get {
                return ResourceManager.GetString("BirthAfterDadWasOfAge", resourceCulture);
            }
        }
        
        public static string BirthAfterDeath {
            get {
                return ResourceManager.GetString("BirthAfterDeath", resourceCulture);
            }
        }
        
        public static string BirthAfterMomDied {
            get {
                return ResourceManager.GetString("BirthAfterMomDied", resourceCulture);
            }
        }
        
        public static string BirthAfterMomWasOfAge {
            get {
                return ResourceManager.GetString("BirthAfterMomWasOfAge", resourceCulture);
            }
        }
        
        public static string BirthBeforeDadWasOfAge {
            get {
                return ResourceManager.GetString("BirthBeforeDadWasOfAge", resourceCulture);
            }
        }
        
        public static string BirthBeforeMomWasOfAge {
            get {
                return ResourceManager.GetString("BirthBeforeMomWasOfAge", resourceCulture);
            }
        }
        
        public static string BirthDate {
            get {
                return ResourceManager.GetString("BirthDate", resourceCulture);
            }
        }
        
        public static string BirthDateMissing {
            get {
                return ResourceManager.GetString("BirthDateMissing", resourceCulture);
            }
        }
        
        public static string BirthLabel {
            get {
                return ResourceManager.GetString("BirthLabel", resourceCulture);
            }
        }
        
        public static string BirthPlace {
            get {
                return ResourceManager.GetString("BirthPlace", resourceCulture);
            }
        }
        
        public static string BitBlackWhite {
            get {
                return ResourceManager.GetString("BitBlackWhite", resourceCulture);
            }
        }
        
        public static string BitmapHasAlreadyBeenSavedToFile {
            get {
                return ResourceManager.GetString("BitmapHasAlreadyBeenSavedToFile", resourceCulture);
            }
        }
        
        public static string BitsAlphaChannel {
            get {
                return ResourceManager.GetString("BitsAlphaChannel", resourceCulture);
            }
        }
        
        public static string BitsTrueColors {
            get {
                return ResourceManager.GetString("BitsTrueColors", resourceCulture);
            }
        }
        
        public static string BlankLine {
            get {
                return ResourceManager.GetString("BlankLine", resourceCulture);
            }
        }
        
        public static string BookCanOnlyContainCombined {
            get {
                return ResourceManager.GetString("BookCanOnlyContainCombined", resourceCulture);
            }
        }
        
        public static string BookDuplicateSavedPub {
            get {
                return ResourceManager.GetString("BookDuplicateSavedPub", resourceCulture);
            }
        }
        
        public static string BookIndexAtEndOfBook {
            get {
                return ResourceManager.GetString("BookIndexAtEndOfBook", resourceCulture);
            }
        }
        
        public static string BookItemPropertiesTitle {
            get {
                return ResourceManager.GetString("BookItemPropertiesTitle", resourceCulture);
            }
        }
        
        public static string BookItems {
            get {
                return ResourceManager.GetString("BookItems", resourceCulture);
            }
        }
        
        public static string BookItemsFailedToGenerate {
            get {
                return ResourceManager.GetString("BookItemsFailedToGenerate", resourceCulture);
            }
        }
        
        public static string BookItemTitleRequirement {
            get {
                return ResourceManager.GetString("BookItemTitleRequirement", resourceCulture);
            }
        }
        
        public static string BookPropertiesTitle {
            get {
                return ResourceManager.GetString("BookPropertiesTitle", resourceCulture);
            }
        }
        
        public static string BookQuality120DPI {
            get {
                return ResourceManager.GetString("BookQuality120DPI", resourceCulture);
            }
        }
        
        public static string BookQuality150DPI {
            get {
                return ResourceManager.GetString("BookQuality150DPI", resourceCulture);
            }
        }
        
        public static string BookQuality16BPP {
            get {
                return ResourceManager.GetString("BookQuality16BPP", resourceCulture);
            }
        }
        
        public static string BookQuality180DPI {
            get {
                return ResourceManager.GetString("BookQuality180DPI", resourceCulture);
            }
        }
        
        public static string BookQuality200DPI {
            get {
                return ResourceManager.GetString("BookQuality200DPI", resourceCulture);
            }
        }
        
        public static string BookQuality24BPP {
            get {
                return ResourceManager.GetString("BookQuality24BPP", resourceCulture);
            }
        }
        
        public static string BookQuality300DPI {
            get {
                return ResourceManager.GetString("BookQuality300DPI", resourceCulture);
            }
        }
        
        public static string BookQuality32BPP {
            get {
                return ResourceManager.GetString("BookQuality32BPP", resourceCulture);
            }
        }
        
        public static string BookQuality72DPI {
            get {
                return ResourceManager.GetString("BookQuality72DPI", resourceCulture);
            }
        }
        
        public static string BookQuality96DPI {
            get {
                return ResourceManager.GetString("BookQuality96DPI", resourceCulture);
            }
        }
        
        public static string BookTableOfContentPlacement {
            get {
                return ResourceManager.GetString("BookTableOfContentPlacement", resourceCulture);
            }
        }
        
        public static string BookTitlePageFirst {
            get {
                return ResourceManager.GetString("BookTitlePageFirst", resourceCulture);
            }
        }
        
        public static string BookTitlePageRequired {
            get {
                return ResourceManager.GetString("BookTitlePageRequired", resourceCulture);
            }
        }
        
        public static string BookTitleRequirement {
            get {
                return ResourceManager.GetString("BookTitleRequirement", resourceCulture);
            }
        }
        
        public static string BookType {
            get {
                return ResourceManager.GetString("BookType", resourceCulture);
            }
        }
        
        public static string BowtieChartFor {
            get {
                return ResourceManager.GetString("BowtieChartFor", resourceCulture);
            }
        }
        
        public static string Brother {
            get {
                return ResourceManager.GetString("Brother", resourceCulture);
            }
        }
        
        public static string BrowseButton {
            get {
                return ResourceManager.GetString("BrowseButton", resourceCulture);
            }
        }
        
        public static string BrowseForAnImage {
            get {
                return ResourceManager.GetString("BrowseForAnImage", resourceCulture);
            }
        }
        
        public static string BtnNo {
            get {
                return ResourceManager.GetString("BtnNo", resourceCulture);
            }
        }
        
        public static string BulkUploadAttachingMedia {
            get {
                return ResourceManager.GetString("BulkUploadAttachingMedia", resourceCulture);
            }
        }
        
        public static string BulkUploadCitations {
            get {
                return ResourceManager.GetString("BulkUploadCitations", resourceCulture);
            }
        }
        
        public static string BulkUploadCreateEmptyPeople {
            get {
                return ResourceManager.GetString("BulkUploadCreateEmptyPeople", resourceCulture);
            }
        }
        
        public static string BulkUploadPeople {
            get {
                return ResourceManager.GetString("BulkUploadPeople", resourceCulture);
            }
        }
        
        public static string BurialBeforeDeath {
            get {
                return ResourceManager.GetString("BurialBeforeDeath", resourceCulture);
            }
        }
        
        public static string ButtonContentFinish {
            get {
                return ResourceManager.GetString("ButtonContentFinish", resourceCulture);
            }
        }
        
        public static string ButtonContentNext {
            get {
                return ResourceManager.GetString("ButtonContentNext", resourceCulture);
            }
        }
        
        public static string ButtonHelp {
            get {
                return ResourceManager.GetString("ButtonHelp", resourceCulture);
            }
        }
        
        public static string ButtonImport {
            get {
                return ResourceManager.GetString("ButtonImport", resourceCulture);
            }
        }
        
        public static string By {
            get {
                return ResourceManager.GetString("By", resourceCulture);
            }
        }
        
        public static string ByDate {
            get {
                return ResourceManager.GetString("ByDate", resourceCulture);
            }
        }
        
        public static string ByObject {
            get {
                return ResourceManager.GetString("ByObject", resourceCulture);
            }
        }
        
        public static string BytesOfBinaryData {
            get {
                return ResourceManager.GetString("BytesOfBinaryData", resourceCulture);
            }
        }
        
        public static string CalcualtedRating {
            get {
                return ResourceManager.GetString("CalcualtedRating", resourceCulture);
            }
        }
        
        public static string Calculating {
            get {
                return ResourceManager.GetString("Calculating", resourceCulture);
            }
        }
        
        public static string CalculatingSize {
            get {
                return ResourceManager.GetString("CalculatingSize", resourceCulture);
            }
        }
        
        public static string CalendarReportNoGivenNameWifeLabel {
            get {
                return ResourceManager.GetString("CalendarReportNoGivenNameWifeLabel", resourceCulture);
            }
        }
        
        public static string CallingInitiateBulkDownloadForTreeName {
            get {
                return ResourceManager.GetString("CallingInitiateBulkDownloadForTreeName", resourceCulture);
            }
        }
        
        public static string CallNumber {
            get {
                return ResourceManager.GetString("CallNumber", resourceCulture);
            }
        }
        
        public static string CallNumberInSentence {
            get {
                return ResourceManager.GetString("CallNumberInSentence", resourceCulture);
            }
        }
        
        public static string Cancel {
            get {
                return ResourceManager.GetString("Cancel", resourceCulture);
            }
        }
        
        public static string CancelIncrementalUploading_CommonMessage {
            get {
                return ResourceManager.GetString("CancelIncrementalUploading_CommonMessage", resourceCulture);
            }
        }
        
        public static string CancelIncrementalUploading_DetailedMessage {
            get {
                return ResourceManager.GetString("CancelIncrementalUploading_DetailedMessage", resourceCulture);
            }
        }
        
        public static string CancelInitalUploadingToTVDuringAppCloseDetailedMessage {
            get {
                return ResourceManager.GetString("CancelInitalUploadingToTVDuringAppCloseDetailedMessage", resourceCulture);
            }
        }
        
        public static string CancelInitalUploadingToTVDuringTreeCloseDetailedMessage {
            get {
                return ResourceManager.GetString("CancelInitalUploadingToTVDuringTreeCloseDetailedMessage", resourceCulture);
            }
        }
        
        public static string CancelInitialUploadingToTVDuringAppCloseMessage {
            get {
                return ResourceManager.GetString("CancelInitialUploadingToTVDuringAppCloseMessage", resourceCulture);
            }
        }
        
        public static string CancelInitialUploadingToTVDuringTreeCloseMessage {
            get {
                return ResourceManager.GetString("CancelInitialUploadingToTVDuringTreeCloseMessage", resourceCulture);
            }
        }
        
        public static string CancelInvitation {
            get {
                return ResourceManager.GetString("CancelInvitation", resourceCulture);
            }
        }
        
        public static string CancelOperation {
            get {
                return ResourceManager.GetString("CancelOperation", resourceCulture);
            }
        }
        
        public static string CancelRestore {
            get {
                return ResourceManager.GetString("CancelRestore", resourceCulture);
            }
        }
        
        public static string CancelRollback {
            get {
                return ResourceManager.GetString("CancelRollback", resourceCulture);
            }
        }
        
        public static string CancelSpecificUploadingCommonMessage {
            get {
                return ResourceManager.GetString("CancelSpecificUploadingCommonMessage", resourceCulture);
            }
        }
        
        public static string CancelSync {
            get {
                return ResourceManager.GetString("CancelSync", resourceCulture);
            }
        }
        
        public static string CancelSyncCalled {
            get {
                return ResourceManager.GetString("CancelSyncCalled", resourceCulture);
            }
        }
        
        public static string CancelTreeInitialUploadingMessage {
            get {
                return ResourceManager.GetString("CancelTreeInitialUploadingMessage", resourceCulture);
            }
        }
        
        public static string CancelUpload {
            get {
                return ResourceManager.GetString("CancelUpload", resourceCulture);
            }
        }
        
        public static string CancelUploading {
            get {
                return ResourceManager.GetString("CancelUploading", resourceCulture);
            }
        }
        
        public static string CancelUploading_CommonMessage {
            get {
                return ResourceManager.GetString("CancelUploading_CommonMessage", resourceCulture);
            }
        }
        
        public static string CancelUploading_DetailedMessage {
            get {
                return ResourceManager.GetString("CancelUploading_DetailedMessage", resourceCulture);
            }
        }
        
        public static string CancelUploading_Message {
            get {
                return ResourceManager.GetString("CancelUploading_Message", resourceCulture);
            }
        }
        
        public static string CancelUploadingToCloud_Message {
            get {
                return ResourceManager.GetString("CancelUploadingToCloud_Message", resourceCulture);
            }
        }
        
        public static string CannotAccessDefaultProjectDestination {
            get {
                return ResourceManager.GetString("CannotAccessDefaultProjectDestination", resourceCulture);
            }
        }
        
        public static string CannotAssignOnePersonToAnother {
            get {
                return ResourceManager.GetString("CannotAssignOnePersonToAnother", resourceCulture);
            }
        }
        
        public static string CannotBeParsedAsAPlace {
            get {
                return ResourceManager.GetString("CannotBeParsedAsAPlace", resourceCulture);
            }
        }
        
        public static string CannotChangePreferences {
            get {
                return ResourceManager.GetString("CannotChangePreferences", resourceCulture);
            }
        }
        
        public static string CannotCompactTree {
            get {
                return ResourceManager.GetString("CannotCompactTree", resourceCulture);
            }
        }
        
        public static string CannotConnectToFenbera {
            get {
                return ResourceManager.GetString("CannotConnectToFenbera", resourceCulture);
            }
        }
        
        public static string CannotConnectToFenberaCriticalMessage {
            get {
                return ResourceManager.GetString("CannotConnectToFenberaCriticalMessage", resourceCulture);
            }
        }
        
        public static string CannotConnectToFenberaDetailedCriticalMessage {
            get {
                return ResourceManager.GetString("CannotConnectToFenberaDetailedCriticalMessage", resourceCulture);
            }
        }
        
        public static string CannotConnectToTreeVault {
            get {
                return ResourceManager.GetString("CannotConnectToTreeVault", resourceCulture);
            }
        }
        
        public static string CannotConnectToTreeVault_Description {
            get {
                return ResourceManager.GetString("CannotConnectToTreeVault_Description", resourceCulture);
            }
        }
        
        public static string CannotConnectToTreeVaultCloudServicesText {
            get {
                return ResourceManager.GetString("CannotConnectToTreeVaultCloudServicesText", resourceCulture);
            }
        }
        
        public static string CannotConnectToTreeVaultCloudServiceText {
            get {
                return ResourceManager.GetString("CannotConnectToTreeVaultCloudServiceText", resourceCulture);
            }
        }
        
        public static string CannotConnectToTreeVaultDescription {
            get {
                return ResourceManager.GetString("CannotConnectToTreeVaultDescription", resourceCulture);
            }
        }
        
        public static string CannotConnectToTreeVaultText {
            get {
                return ResourceManager.GetString("CannotConnectToTreeVaultText", resourceCulture);
            }
        }
        
        public static string CannotConnectToTreeVaultTitle {
            get {
                return ResourceManager.GetString("CannotConnectToTreeVaultTitle", resourceCulture);
            }
        }
        
        public static string CannotConnectToTreeVaultTitleTM {
            get {
                return ResourceManager.GetString("CannotConnectToTreeVaultTitleTM", resourceCulture);
            }
        }
        
        public static string CannotConnectToYourTreeOnFenbera {
            get {
                return ResourceManager.GetString("CannotConnectToYourTreeOnFenbera", resourceCulture);
            }
        }
        
        public static string CannotConnectToYourTreeOnFenberaDetailedMessage {
            get {
                return ResourceManager.GetString("CannotConnectToYourTreeOnFenberaDetailedMessage", resourceCulture);
            }
        }
        
        public static string CannotConvertData {
            get {
                return ResourceManager.GetString("CannotConvertData", resourceCulture);
            }
        }
        
        public static string CannotCreateAFileInBecauseYouDoNotHaveRightsInThatDirectory {
            get {
                return ResourceManager.GetString("CannotCreateAFileInBecauseYouDoNotHaveRightsInThatDirectory", resourceCulture);
            }
        }
        
        public static string CannotCreateFileInvalidCharacters {
            get {
                return ResourceManager.GetString("CannotCreateFileInvalidCharacters", resourceCulture);
            }
        }
        
        public static string CannotCreateTree {
            get {
                return ResourceManager.GetString("CannotCreateTree", resourceCulture);
            }
        }
        
        public static string CannotCreateTreeInFolderDesc {
            get {
                return ResourceManager.GetString("CannotCreateTreeInFolderDesc", resourceCulture);
            }
        }
        
        public static string CannotDeleteLastPerson {
            get {
                return ResourceManager.GetString("CannotDeleteLastPerson", resourceCulture);
            }
        }
        
        public static string CannotDeleteMediaFromAlbumWALKGallery {
            get {
                return ResourceManager.GetString("CannotDeleteMediaFromAlbumWALKGallery", resourceCulture);
            }
        }
        
        public static string CannotDeletePrefNameSex {
            get {
                return ResourceManager.GetString("CannotDeletePrefNameSex", resourceCulture);
            }
        }
        
        public static string CannotDeleteTheTree {
            get {
                return ResourceManager.GetString("CannotDeleteTheTree", resourceCulture);
            }
        }
        
        public static string CannotDownloadFileAlbumWALKMessage {
            get {
                return ResourceManager.GetString("CannotDownloadFileAlbumWALKMessage", resourceCulture);
            }
        }
        
        public static string CannotDownloadFileAlbumWALKTitle {
            get {
                return ResourceManager.GetString("CannotDownloadFileAlbumWALKTitle", resourceCulture);
            }
        }
        
        public static string CannotDownloadFromTreeVault {
            get {
                return ResourceManager.GetString("CannotDownloadFromTreeVault", resourceCulture);
            }
        }
        
        public static string CannotFindFormatter1 {
            get {
                return ResourceManager.GetString("CannotFindFormatter1", resourceCulture);
            }
        }
        
        public static string CannotFindTreeFileDescription {
            get {
                return ResourceManager.GetString("CannotFindTreeFileDescription", resourceCulture);
            }
        }
        
        public static string CannotFindTreeFileForDeleteDescription {
            get {
                return ResourceManager.GetString("CannotFindTreeFileForDeleteDescription", resourceCulture);
            }
        }
        
        public static string CannotFindTreeFileMessage {
            get {
                return ResourceManager.GetString("CannotFindTreeFileMessage", resourceCulture);
            }
        }
        
        public static string CannotFindTreeFileTitle {
            get {
                return ResourceManager.GetString("CannotFindTreeFileTitle", resourceCulture);
            }
        }
        
        public static string CannotInviteYourselfError {
            get {
                return ResourceManager.GetString("CannotInviteYourselfError", resourceCulture);
            }
        }
        
        public static string CannotLoginToTVAccount {
            get {
                return ResourceManager.GetString("CannotLoginToTVAccount", resourceCulture);
            }
        }
        
        public static string CannotLoginToTVDescWithOption {
            get {
                return ResourceManager.GetString("CannotLoginToTVDescWithOption", resourceCulture);
            }
        }
        
        public static string CannotLoginToTVText {
            get {
                return ResourceManager.GetString("CannotLoginToTVText", resourceCulture);
            }
        }
        
        public static string CannotMergeDirectRelatives {
            get {
                return ResourceManager.GetString("CannotMergeDirectRelatives", resourceCulture);
            }
        }
        
        public static string CannotMergeTrees {
            get {
                return ResourceManager.GetString("CannotMergeTrees", resourceCulture);
            }
        }
        
        public static string CannotMovePlaceToDescription {
            get {
                return ResourceManager.GetString("CannotMovePlaceToDescription", resourceCulture);
            }
        }
        
        public static string CannotMoveTOC {
            get {
                return ResourceManager.GetString("CannotMoveTOC", resourceCulture);
            }
        }
        
        public static string CannotMoveTOCHint {
            get {
                return ResourceManager.GetString("CannotMoveTOCHint", resourceCulture);
            }
        }
        
        public static string CannotOpenAlbumWALKGalleryBody {
            get {
                return ResourceManager.GetString("CannotOpenAlbumWALKGalleryBody", resourceCulture);
            }
        }
        
        public static string CannotOpenAlbumWALKGalleryTitle {
            get {
                return ResourceManager.GetString("CannotOpenAlbumWALKGalleryTitle", resourceCulture);
            }
        }
        
        public static string CannotOpenDocument {
            get {
                return ResourceManager.GetString("CannotOpenDocument", resourceCulture);
            }
        }
        
        public static string CannotOpenFileTheFileMayBeDamaged {
            get {
                return ResourceManager.GetString("CannotOpenFileTheFileMayBeDamaged", resourceCulture);
            }
        }
        
        public static string CannotOpenOldFtmFiles {
            get {
                return ResourceManager.GetString("CannotOpenOldFtmFiles", resourceCulture);
            }
        }
        
        public static string CannotOpenTreeFileDescription {
            get {
                return ResourceManager.GetString("CannotOpenTreeFileDescription", resourceCulture);
            }
        }
        
        public static string CannotOpenTreeFileMessage {
            get {
                return ResourceManager.GetString("CannotOpenTreeFileMessage", resourceCulture);
            }
        }
        
        public static string CannotOpenTreeFileTitle {
            get {
                return ResourceManager.GetString("CannotOpenTreeFileTitle", resourceCulture);
            }
        }
        
        public static string CannotParsePlace {
            get {
                return ResourceManager.GetString("CannotParsePlace", resourceCulture);
            }
        }
        
        public static string CannotRemoveAPreferredAssertion {
            get {
                return ResourceManager.GetString("CannotRemoveAPreferredAssertion", resourceCulture);
            }
        }
        
        public static string CannotRemoveLastRemainingFactOfThisType {
            get {
                return ResourceManager.GetString("CannotRemoveLastRemainingFactOfThisType", resourceCulture);
            }
        }
        
        public static string CannotSeeLivingPeople {
            get {
                return ResourceManager.GetString("CannotSeeLivingPeople", resourceCulture);
            }
        }
        
        public static string CannotSendInvitationDescription {
            get {
                return ResourceManager.GetString("CannotSendInvitationDescription", resourceCulture);
            }
        }
        
        public static string CannotSendInvitationTitle {
            get {
                return ResourceManager.GetString("CannotSendInvitationTitle", resourceCulture);
            }
        }
        
        public static string CannotSerializeTheObject {
            get {
                return ResourceManager.GetString("CannotSerializeTheObject", resourceCulture);
            }
        }
        
        public static string CannotSetTheDateOfAHistoricalFact {
            get {
                return ResourceManager.GetString("CannotSetTheDateOfAHistoricalFact", resourceCulture);
            }
        }
        
        public static string CannotSetTheNameOfAHistoricalPlace {
            get {
                return ResourceManager.GetString("CannotSetTheNameOfAHistoricalPlace", resourceCulture);
            }
        }
        
        public static string CannotSetThePlaceOfAHistoricalFact {
            get {
                return ResourceManager.GetString("CannotSetThePlaceOfAHistoricalFact", resourceCulture);
            }
        }
        
        public static string CannotSetThePrivacyOfAHistoricalFact {
            get {
                return ResourceManager.GetString("CannotSetThePrivacyOfAHistoricalFact", resourceCulture);
            }
        }
        
        public static string CannotSyncTrees {
            get {
                return ResourceManager.GetString("CannotSyncTrees", resourceCulture);
            }
        }
        
        public static string CannotUndo {
            get {
                return ResourceManager.GetString("CannotUndo", resourceCulture);
            }
        }
        
        public static string CannotUploadMoreTrees {
            get {
                return ResourceManager.GetString("CannotUploadMoreTrees", resourceCulture);
            }
        }
        
        public static string CannotUploadMoreTreesExplanation {
            get {
                return ResourceManager.GetString("CannotUploadMoreTreesExplanation", resourceCulture);
            }
        }
        
        public static string CannotUploadToTreeVault {
            get {
                return ResourceManager.GetString("CannotUploadToTreeVault", resourceCulture);
            }
        }
        
        public static string CannotUploadTree {
            get {
                return ResourceManager.GetString("CannotUploadTree", resourceCulture);
            }
        }
        
        public static string CanSeeLivingPeople {
            get {
                return ResourceManager.GetString("CanSeeLivingPeople", resourceCulture);
            }
        }
        
        public static string CantFormatPersonTokenRootPersonMustBeSetInFormatterAndMustMatchOwnerOfTheFactYouAreFormatting {
            get {
                return ResourceManager.GetString("CantFormatPersonTokenRootPersonMustBeSetInFormatterAndMustMatchOwnerOfTheFactYouAreF" +
                        "ormatting", resourceCulture);
            }
        }
        
        public static string Caption {
            get {
                return ResourceManager.GetString("Caption", resourceCulture);
            }
        }
        
        public static string CaptionInSentence {
            get {
                return ResourceManager.GetString("CaptionInSentence", resourceCulture);
            }
        }
        
        public static string CaptionsOption {
            get {
                return ResourceManager.GetString("CaptionsOption", resourceCulture);
            }
        }
        
        public static string CatchAnException {
            get {
                return ResourceManager.GetString("CatchAnException", resourceCulture);
            }
        }
        
        public static string Categories {
            get {
                return ResourceManager.GetString("Categories", resourceCulture);
            }
        }
        
        public static string CategorizeMediaText {
            get {
                return ResourceManager.GetString("CategorizeMediaText", resourceCulture);
            }
        }
        
        public static string CategorizeMediaTitle {
            get {
                return ResourceManager.GetString("CategorizeMediaTitle", resourceCulture);
            }
        }
        
        public static string CategorizeTaskText {
            get {
                return ResourceManager.GetString("CategorizeTaskText", resourceCulture);
            }
        }
        
        public static string Category {
            get {
                return ResourceManager.GetString("Category", resourceCulture);
            }
        }
        
        public static string CategoryAll {
            get {
                return ResourceManager.GetString("CategoryAll", resourceCulture);
            }
        }
        
        public static string CategoryAlreadyExists {
            get {
                return ResourceManager.GetString("CategoryAlreadyExists", resourceCulture);
            }
        }
        
        public static string CategoryDeletion {
            get {
                return ResourceManager.GetString("CategoryDeletion", resourceCulture);
            }
        }
        
        public static string CategoryExistsTitle {
            get {
                return ResourceManager.GetString("CategoryExistsTitle", resourceCulture);
            }
        }
        
        public static string CategoryLocationCaption {
            get {
                return ResourceManager.GetString("CategoryLocationCaption", resourceCulture);
            }
        }
        
        public static string CategoryTitleCannotBeBlank {
            get {
                return ResourceManager.GetString("CategoryTitleCannotBeBlank", resourceCulture);
            }
        }
        
        public static string CB_AnyExceptExtractingPages {
            get {
                return ResourceManager.GetString("CB_AnyExceptExtractingPages", resourceCulture);
            }
        }
        
        public static string CB_CommentingFillingFormFieldsSigning {
            get {
                return ResourceManager.GetString("CB_CommentingFillingFormFieldsSigning", resourceCulture);
            }
        }
        
        public static string CB_FillingFormFieldsSigning {
            get {
                return ResourceManager.GetString("CB_FillingFormFieldsSigning", resourceCulture);
            }
        }
    }
}
