#pragma warning disable 1591

namespace FTM.Shared {
    public partial class GlobalStrings {

        public static string StopSharingAntennaForSelectedPersonTreeDialogHeader {
            get {
                return ResourceManager.GetString("StopSharingAntennaForSelectedPersonTreeDialogHeader", resourceCulture);
            }
        }
        
        public static string StopSharingAntennaTreeDialogDescription {
            get {
                return ResourceManager.GetString("StopSharingAntennaTreeDialogDescription", resourceCulture);
            }
        }
        
        public static string StopSharingAntennaTreeDialogErrorDescription {
            get {
                return ResourceManager.GetString("StopSharingAntennaTreeDialogErrorDescription", resourceCulture);
            }
        }
        
        public static string StopSharingAntennaTreeDialogErrorHeader {
            get {
                return ResourceManager.GetString("StopSharingAntennaTreeDialogErrorHeader", resourceCulture);
            }
        }
        
        public static string StopSharingAntennaTreeDialogHeader {
            get {
                return ResourceManager.GetString("StopSharingAntennaTreeDialogHeader", resourceCulture);
            }
        }
        
        public static string StopSharingAntennaTreeDialogStopSharing {
            get {
                return ResourceManager.GetString("StopSharingAntennaTreeDialogStopSharing", resourceCulture);
            }
        }
        
        public static string StopSharingMenuItem {
            get {
                return ResourceManager.GetString("StopSharingMenuItem", resourceCulture);
            }
        }
        
        public static string StopUpload {
            get {
                return ResourceManager.GetString("StopUpload", resourceCulture);
            }
        }
        
        public static string Storage {
            get {
                return ResourceManager.GetString("Storage", resourceCulture);
            }
        }
        
        public static string StorageStreamNoLongerAvailable {
            get {
                return ResourceManager.GetString("StorageStreamNoLongerAvailable", resourceCulture);
            }
        }
        
        public static string Stories {
            get {
                return ResourceManager.GetString("Stories", resourceCulture);
            }
        }
        
        public static string Story {
            get {
                return ResourceManager.GetString("Story", resourceCulture);
            }
        }
        
        public static string Subject {
            get {
                return ResourceManager.GetString("Subject", resourceCulture);
            }
        }
        
        public static string SubscribeButton {
            get {
                return ResourceManager.GetString("SubscribeButton", resourceCulture);
            }
        }
        
        public static string SubscribeEllipsis {
            get {
                return ResourceManager.GetString("SubscribeEllipsis", resourceCulture);
            }
        }
        
        public static string SubscribeLink {
            get {
                return ResourceManager.GetString("SubscribeLink", resourceCulture);
            }
        }
        
        public static string SubscribeNowAndSave_ {
            get {
                return ResourceManager.GetString("SubscribeNowAndSave_", resourceCulture);
            }
        }
        
        public static string SubscribeTextEnd {
            get {
                return ResourceManager.GetString("SubscribeTextEnd", resourceCulture);
            }
        }
        
        public static string SubscriptionExpiredHeader {
            get {
                return ResourceManager.GetString("SubscriptionExpiredHeader", resourceCulture);
            }
        }
        
        public static string SubscriptionExpiredText {
            get {
                return ResourceManager.GetString("SubscriptionExpiredText", resourceCulture);
            }
        }
        
        public static string Subscriptions {
            get {
                return ResourceManager.GetString("Subscriptions", resourceCulture);
            }
        }
        
        public static string SubSelectPerson {
            get {
                return ResourceManager.GetString("SubSelectPerson", resourceCulture);
            }
        }
        
        public static string Success {
            get {
                return ResourceManager.GetString("Success", resourceCulture);
            }
        }
        
        public static string SuccessCaption {
            get {
                return ResourceManager.GetString("SuccessCaption", resourceCulture);
            }
        }
        
        public static string SuccessfullyPackagedErrorReport {
            get {
                return ResourceManager.GetString("SuccessfullyPackagedErrorReport", resourceCulture);
            }
        }
        
        public static string SuccessWillShowSuccessDialogAndOpenFile {
            get {
                return ResourceManager.GetString("SuccessWillShowSuccessDialogAndOpenFile", resourceCulture);
            }
        }
        
        public static string SuccessYouWillNeedToReStartFTM {
            get {
                return ResourceManager.GetString("SuccessYouWillNeedToReStartFTM", resourceCulture);
            }
        }
        
        public static string Suffix {
            get {
                return ResourceManager.GetString("Suffix", resourceCulture);
            }
        }
        
        public static string Summary {
            get {
                return ResourceManager.GetString("Summary", resourceCulture);
            }
        }
        
        public static string Surname {
            get {
                return ResourceManager.GetString("Surname", resourceCulture);
            }
        }
        
        public static string SurnameGiven {
            get {
                return ResourceManager.GetString("SurnameGiven", resourceCulture);
            }
        }
        
        public static string SyncBestPractices {
            get {
                return ResourceManager.GetString("SyncBestPractices", resourceCulture);
            }
        }
        
        public static string SyncChangeLogChangesFromFenbera {
            get {
                return ResourceManager.GetString("SyncChangeLogChangesFromFenbera", resourceCulture);
            }
        }
        
        public static string SyncChangeLogChangesFromFTM {
            get {
                return ResourceManager.GetString("SyncChangeLogChangesFromFTM", resourceCulture);
            }
        }
        
        public static string SyncChangeLogCitationAction {
            get {
                return ResourceManager.GetString("SyncChangeLogCitationAction", resourceCulture);
            }
        }
        
        public static string SyncChangeLogCitationCount {
            get {
                return ResourceManager.GetString("SyncChangeLogCitationCount", resourceCulture);
            }
        }
        
        public static string SyncChangeLogCitationNote {
            get {
                return ResourceManager.GetString("SyncChangeLogCitationNote", resourceCulture);
            }
        }
        
        public static string SyncChangeLogCitations {
            get {
                return ResourceManager.GetString("SyncChangeLogCitations", resourceCulture);
            }
        }
        
        public static string SyncChangeLogMedia {
            get {
                return ResourceManager.GetString("SyncChangeLogMedia", resourceCulture);
            }
        }
        
        public static string SyncChangeLogMediaAction {
            get {
                return ResourceManager.GetString("SyncChangeLogMediaAction", resourceCulture);
            }
        }
        
        public static string SyncChangeLogMediaCount {
            get {
                return ResourceManager.GetString("SyncChangeLogMediaCount", resourceCulture);
            }
        }
        
        public static string SyncChangeLogMediaItem {
            get {
                return ResourceManager.GetString("SyncChangeLogMediaItem", resourceCulture);
            }
        }
        
        public static string SyncChangeLogPeople {
            get {
                return ResourceManager.GetString("SyncChangeLogPeople", resourceCulture);
            }
        }
        
        public static string SyncChangeLogPeopleAction {
            get {
                return ResourceManager.GetString("SyncChangeLogPeopleAction", resourceCulture);
            }
        }
        
        public static string SyncChangeLogPeopleCount {
            get {
                return ResourceManager.GetString("SyncChangeLogPeopleCount", resourceCulture);
            }
        }
        
        public static string SyncChangeLogPeopleFactItem {
            get {
                return ResourceManager.GetString("SyncChangeLogPeopleFactItem", resourceCulture);
            }
        }
        
        public static string SyncChangeLogPeopleNameFact {
            get {
                return ResourceManager.GetString("SyncChangeLogPeopleNameFact", resourceCulture);
            }
        }
        
        public static string SyncChangeLogPeopleWebLink {
            get {
                return ResourceManager.GetString("SyncChangeLogPeopleWebLink", resourceCulture);
            }
        }
        
        public static string SyncChangeLogRelationshipItem {
            get {
                return ResourceManager.GetString("SyncChangeLogRelationshipItem", resourceCulture);
            }
        }
        
        public static string SyncChangeLogRelationships {
            get {
                return ResourceManager.GetString("SyncChangeLogRelationships", resourceCulture);
            }
        }
        
        public static string SyncChangeLogRepositories {
            get {
                return ResourceManager.GetString("SyncChangeLogRepositories", resourceCulture);
            }
        }
        
        public static string SyncChangeLogRepositoryAction {
            get {
                return ResourceManager.GetString("SyncChangeLogRepositoryAction", resourceCulture);
            }
        }
        
        public static string SyncChangeLogRepositoryCount {
            get {
                return ResourceManager.GetString("SyncChangeLogRepositoryCount", resourceCulture);
            }
        }
        
        public static string SyncChangeLogSourceAction {
            get {
                return ResourceManager.GetString("SyncChangeLogSourceAction", resourceCulture);
            }
        }
        
        public static string SyncChangeLogSourceCount {
            get {
                return ResourceManager.GetString("SyncChangeLogSourceCount", resourceCulture);
            }
        }
        
        public static string SyncChangeLogSources {
            get {
                return ResourceManager.GetString("SyncChangeLogSources", resourceCulture);
            }
        }
        
        public static string SyncChangesInTrees {
            get {
                return ResourceManager.GetString("SyncChangesInTrees", resourceCulture);
            }
        }
        
        public static string SyncCitationsFormatter {
            get {
                return ResourceManager.GetString("SyncCitationsFormatter", resourceCulture);
            }
        }
        
        public static string SyncCouldNotFindTree {
            get {
                return ResourceManager.GetString("SyncCouldNotFindTree", resourceCulture);
            }
        }
        
        public static string SyncCouldNotFindTreeDetailedText {
            get {
                return ResourceManager.GetString("SyncCouldNotFindTreeDetailedText", resourceCulture);
            }
        }
        
        public static string SyncDownloadVeldaniaCitationMediaNoSupported {
            get {
                return ResourceManager.GetString("SyncDownloadVeldaniaCitationMediaNoSupported", resourceCulture);
            }
        }
        
        public static string SyncError {
            get {
                return ResourceManager.GetString("SyncError", resourceCulture);
            }
        }
        
        public static string SyncErrorAfterSyncDataSucceededMessage {
            get {
                return ResourceManager.GetString("SyncErrorAfterSyncDataSucceededMessage", resourceCulture);
            }
        }
        
        public static string SyncFileGenerationError {
            get {
                return ResourceManager.GetString("SyncFileGenerationError", resourceCulture);
            }
        }
        
        public static string SynchronizingChanges {
            get {
                return ResourceManager.GetString("SynchronizingChanges", resourceCulture);
            }
        }
        
        public static string SynchronizingLinkedTrees {
            get {
                return ResourceManager.GetString("SynchronizingLinkedTrees", resourceCulture);
            }
        }
        
        public static string SyncIDGuidIsInvalid {
            get {
                return ResourceManager.GetString("SyncIDGuidIsInvalid", resourceCulture);
            }
        }
        
        public static string SyncingWasntCompleted {
            get {
                return ResourceManager.GetString("SyncingWasntCompleted", resourceCulture);
            }
        }
        
        public static string SyncingWasntCompletedSuccessfully {
            get {
                return ResourceManager.GetString("SyncingWasntCompletedSuccessfully", resourceCulture);
            }
        }
        
        public static string SyncIsInvalidMesssage {
            get {
                return ResourceManager.GetString("SyncIsInvalidMesssage", resourceCulture);
            }
        }
        
        public static string SyncIsNotAvailableAtThisTime {
            get {
                return ResourceManager.GetString("SyncIsNotAvailableAtThisTime", resourceCulture);
            }
        }
        
        public static string SyncLocalTimeProblemDetail {
            get {
                return ResourceManager.GetString("SyncLocalTimeProblemDetail", resourceCulture);
            }
        }
        
        public static string SyncLocalTimeProblemMessage {
            get {
                return ResourceManager.GetString("SyncLocalTimeProblemMessage", resourceCulture);
            }
        }
        
        public static string SyncMediaFormatter {
            get {
                return ResourceManager.GetString("SyncMediaFormatter", resourceCulture);
            }
        }
        
        public static string SyncNeeded {
            get {
                return ResourceManager.GetString("SyncNeeded", resourceCulture);
            }
        }
        
        public static string SyncNoInternetConnection {
            get {
                return ResourceManager.GetString("SyncNoInternetConnection", resourceCulture);
            }
        }
        
        public static string SyncPeopleFormatter {
            get {
                return ResourceManager.GetString("SyncPeopleFormatter", resourceCulture);
            }
        }
        
        public static string SyncProgress {
            get {
                return ResourceManager.GetString("SyncProgress", resourceCulture);
            }
        }
        
        public static string SyncRepositoriesFormatter {
            get {
                return ResourceManager.GetString("SyncRepositoriesFormatter", resourceCulture);
            }
        }
        
        public static string SyncSourcesFormatter {
            get {
                return ResourceManager.GetString("SyncSourcesFormatter", resourceCulture);
            }
        }
        
        public static string SyncStatus {
            get {
                return ResourceManager.GetString("SyncStatus", resourceCulture);
            }
        }
        
        public static string SyncSuccessful {
            get {
                return ResourceManager.GetString("SyncSuccessful", resourceCulture);
            }
        }
        
        public static string SyncValidateErrorApiException {
            get {
                return ResourceManager.GetString("SyncValidateErrorApiException", resourceCulture);
            }
        }
        
        public static string SyncValidateErrorCaption {
            get {
                return ResourceManager.GetString("SyncValidateErrorCaption", resourceCulture);
            }
        }
        
        public static string SyncValidateErrorMismatchSyncId {
            get {
                return ResourceManager.GetString("SyncValidateErrorMismatchSyncId", resourceCulture);
            }
        }
        
        public static string SyncValidateErrorOnlineTreeDeleted {
            get {
                return ResourceManager.GetString("SyncValidateErrorOnlineTreeDeleted", resourceCulture);
            }
        }
        
        public static string SyncValidateErrorRestoreErrorFormat {
            get {
                return ResourceManager.GetString("SyncValidateErrorRestoreErrorFormat", resourceCulture);
            }
        }
        
        public static string SyncValidateErrorUnknownReason {
            get {
                return ResourceManager.GetString("SyncValidateErrorUnknownReason", resourceCulture);
            }
        }
        
        public static string SyncValidateErrorUnlinkedOnline {
            get {
                return ResourceManager.GetString("SyncValidateErrorUnlinkedOnline", resourceCulture);
            }
        }
        
        public static string SyncValidateErrorWrongAccountFormatted {
            get {
                return ResourceManager.GetString("SyncValidateErrorWrongAccountFormatted", resourceCulture);
            }
        }
        
        public static string SyncWeatherReportTitle {
            get {
                return ResourceManager.GetString("SyncWeatherReportTitle", resourceCulture);
            }
        }
        
        public static string SyncWillContinueInSeconds {
            get {
                return ResourceManager.GetString("SyncWillContinueInSeconds", resourceCulture);
            }
        }
        
        public static string SyncWillDeletePeopleFromTree {
            get {
                return ResourceManager.GetString("SyncWillDeletePeopleFromTree", resourceCulture);
            }
        }
        
        public static string SyncWithFenbera {
            get {
                return ResourceManager.GetString("SyncWithFenbera", resourceCulture);
            }
        }
        
        public static string TabFactsText {
            get {
                return ResourceManager.GetString("TabFactsText", resourceCulture);
            }
        }
        
        public static string TableofContents {
            get {
                return ResourceManager.GetString("TableofContents", resourceCulture);
            }
        }
        
        public static string TabLinksText {
            get {
                return ResourceManager.GetString("TabLinksText", resourceCulture);
            }
        }
        
        public static string TabLinksToolTip {
            get {
                return ResourceManager.GetString("TabLinksToolTip", resourceCulture);
            }
        }
        
        public static string TabMediaAll {
            get {
                return ResourceManager.GetString("TabMediaAll", resourceCulture);
            }
        }
        
        public static string TabMediaText {
            get {
                return ResourceManager.GetString("TabMediaText", resourceCulture);
            }
        }
        
        public static string TabMediaToolTip {
            get {
                return ResourceManager.GetString("TabMediaToolTip", resourceCulture);
            }
        }
        
        public static string TabNotesText {
            get {
                return ResourceManager.GetString("TabNotesText", resourceCulture);
            }
        }
        
        public static string TabNotesToolTip {
            get {
                return ResourceManager.GetString("TabNotesToolTip", resourceCulture);
            }
        }
        
        public static string TabSourcesText {
            get {
                return ResourceManager.GetString("TabSourcesText", resourceCulture);
            }
        }
        
        public static string TabSourcesToolTip {
            get {
                return ResourceManager.GetString("TabSourcesToolTip", resourceCulture);
            }
        }
        
        public static string TabTagsToolTip {
            get {
                return ResourceManager.GetString("TabTagsToolTip", resourceCulture);
            }
        }
        
        public static string TabTasksText {
            get {
                return ResourceManager.GetString("TabTasksText", resourceCulture);
            }
        }
        
        public static string TabTasksToolTip {
            get {
                return ResourceManager.GetString("TabTasksToolTip", resourceCulture);
            }
        }
        
        public static string TabWebLinksText {
            get {
                return ResourceManager.GetString("TabWebLinksText", resourceCulture);
            }
        }
        
        public static string TalkingPhotos {
            get {
                return ResourceManager.GetString("TalkingPhotos", resourceCulture);
            }
        }
        
        public static string TargetName {
            get {
                return ResourceManager.GetString("TargetName", resourceCulture);
            }
        }
        
        public static string TargetPerson {
            get {
                return ResourceManager.GetString("TargetPerson", resourceCulture);
            }
        }
        
        public static string Task {
            get {
                return ResourceManager.GetString("Task", resourceCulture);
            }
        }
        
        public static string TaskAddDlgTitle {
            get {
                return ResourceManager.GetString("TaskAddDlgTitle", resourceCulture);
            }
        }
        
        public static string TaskCategorySeparator {
            get {
                return ResourceManager.GetString("TaskCategorySeparator", resourceCulture);
            }
        }
        
        public static string TaskCompleteHeader1 {
            get {
                return ResourceManager.GetString("TaskCompleteHeader1", resourceCulture);
            }
        }
        
        public static string TaskCompleteHeader2 {
            get {
                return ResourceManager.GetString("TaskCompleteHeader2", resourceCulture);
            }
        }
        
        public static string TaskEditDlgTitle {
            get {
                return ResourceManager.GetString("TaskEditDlgTitle", resourceCulture);
            }
        }
        
        public static string TaskGeneral {
            get {
                return ResourceManager.GetString("TaskGeneral", resourceCulture);
            }
        }
        
        public static string TaskLinkedHeader1 {
            get {
                return ResourceManager.GetString("TaskLinkedHeader1", resourceCulture);
            }
        }
        
        public static string TaskLinkedHeader2 {
            get {
                return ResourceManager.GetString("TaskLinkedHeader2", resourceCulture);
            }
        }
        
        public static string TaskLinkedHeader3 {
            get {
                return ResourceManager.GetString("TaskLinkedHeader3", resourceCulture);
            }
        }
        
        public static string TaskNew {
            get {
                return ResourceManager.GetString("TaskNew", resourceCulture);
            }
        }
        
        public static string TaskPriorityHeader1 {
            get {
                return ResourceManager.GetString("TaskPriorityHeader1", resourceCulture);
            }
        }
        
        public static string TaskPriorityHeader2 {
            get {
                return ResourceManager.GetString("TaskPriorityHeader2", resourceCulture);
            }
        }
        
        public static string TaskPriorityHeader3 {
            get {
                return ResourceManager.GetString("TaskPriorityHeader3", resourceCulture);
            }
        }
        
        public static string TasksCaptionLabel {
            get {
                return ResourceManager.GetString("TasksCaptionLabel", resourceCulture);
            }
        }
        
        public static string TaskStatusComplete {
            get {
                return ResourceManager.GetString("TaskStatusComplete", resourceCulture);
            }
        }
        
        public static string TaskStatusNotComplete {
            get {
                return ResourceManager.GetString("TaskStatusNotComplete", resourceCulture);
            }
        }
        
        public static string TestDrivePeriodExpiredTitle {
            get {
                return ResourceManager.GetString("TestDrivePeriodExpiredTitle", resourceCulture);
            }
        }
        
        public static string TextAlignCenter {
            get {
                return ResourceManager.GetString("TextAlignCenter", resourceCulture);
            }
        }
        
        public static string TextAlignLeft {
            get {
                return ResourceManager.GetString("TextAlignLeft", resourceCulture);
            }
        }
        
        public static string TextAlignRight {
            get {
                return ResourceManager.GetString("TextAlignRight", resourceCulture);
            }
        }
        
        public static string TextBoxOptions {
            get {
                return ResourceManager.GetString("TextBoxOptions", resourceCulture);
            }
        }
        
        public static string TextEditorClearQuestion {
            get {
                return ResourceManager.GetString("TextEditorClearQuestion", resourceCulture);
            }
        }
        
        public static string TextEditorClearTitle {
            get {
                return ResourceManager.GetString("TextEditorClearTitle", resourceCulture);
            }
        }
        
        public static string TextEditorSaveQuestion {
            get {
                return ResourceManager.GetString("TextEditorSaveQuestion", resourceCulture);
            }
        }
        
        public static string TextEditorSaveTitle {
            get {
                return ResourceManager.GetString("TextEditorSaveTitle", resourceCulture);
            }
        }
        
        public static string TextFontDialogSampeText {
            get {
                return ResourceManager.GetString("TextFontDialogSampeText", resourceCulture);
            }
        }
        
        public static string TextTypeChartFooter {
            get {
                return ResourceManager.GetString("TextTypeChartFooter", resourceCulture);
            }
        }
        
        public static string TextTypeChartText {
            get {
                return ResourceManager.GetString("TextTypeChartText", resourceCulture);
            }
        }
        
        public static string TextTypeChartTitle {
            get {
                return ResourceManager.GetString("TextTypeChartTitle", resourceCulture);
            }
        }
        
        public static string TextTypeFacts {
            get {
                return ResourceManager.GetString("TextTypeFacts", resourceCulture);
            }
        }
        
        public static string TextTypeFootnote {
            get {
                return ResourceManager.GetString("TextTypeFootnote", resourceCulture);
            }
        }
        
        public static string TextTypeGenerationLabels {
            get {
                return ResourceManager.GetString("TextTypeGenerationLabels", resourceCulture);
            }
        }
        
        public static string TextTypeNames {
            get {
                return ResourceManager.GetString("TextTypeNames", resourceCulture);
            }
        }
        
        public static string TextTypeNotesAndSources {
            get {
                return ResourceManager.GetString("TextTypeNotesAndSources", resourceCulture);
            }
        }
        
        public static string TextTypeOtherCaptions {
            get {
                return ResourceManager.GetString("TextTypeOtherCaptions", resourceCulture);
            }
        }
        
        public static string TextTypePictureCaptions {
            get {
                return ResourceManager.GetString("TextTypePictureCaptions", resourceCulture);
            }
        }
        
        public static string TextTypePreparerInfo {
            get {
                return ResourceManager.GetString("TextTypePreparerInfo", resourceCulture);
            }
        }
        
        public static string TextTypeReportBody {
            get {
                return ResourceManager.GetString("TextTypeReportBody", resourceCulture);
            }
        }
        
        public static string TextTypeReportBodyLabel {
            get {
                return ResourceManager.GetString("TextTypeReportBodyLabel", resourceCulture);
            }
        }
        
        public static string TextTypeReportFooter {
            get {
                return ResourceManager.GetString("TextTypeReportFooter", resourceCulture);
            }
        }
        
        public static string TextTypeReportHeaders {
            get {
                return ResourceManager.GetString("TextTypeReportHeaders", resourceCulture);
            }
        }
        
        public static string TextTypeReportReferenceNo {
            get {
                return ResourceManager.GetString("TextTypeReportReferenceNo", resourceCulture);
            }
        }
        
        public static string TextTypeReportSources {
            get {
                return ResourceManager.GetString("TextTypeReportSources", resourceCulture);
            }
        }
        
        public static string TextTypeReportTimelineFamily {
            get {
                return ResourceManager.GetString("TextTypeReportTimelineFamily", resourceCulture);
            }
        }
        
        public static string TextTypeReportTimelineHistorical {
            get {
                return ResourceManager.GetString("TextTypeReportTimelineHistorical", resourceCulture);
            }
        }
        
        public static string TextTypeReportTimelineIndividual {
            get {
                return ResourceManager.GetString("TextTypeReportTimelineIndividual", resourceCulture);
            }
        }
        
        public static string TextTypeReportTitle {
            get {
                return ResourceManager.GetString("TextTypeReportTitle", resourceCulture);
            }
        }
        
        public static string The {
            get {
                return ResourceManager.GetString("The", resourceCulture);
            }
        }
        
        public static string TheComparisonProcessYouHaveStartedCanNotBeCompletedSuccessfully {
            get {
                return ResourceManager.GetString("TheComparisonProcessYouHaveStartedCanNotBeCompletedSuccessfully", resourceCulture);
            }
        }
        
        public static string TheDate {
            get {
                return ResourceManager.GetString("TheDate", resourceCulture);
            }
        }
        
        public static string TheInformationUsedToSyncThisTreeIsDamaged {
            get {
                return ResourceManager.GetString("TheInformationUsedToSyncThisTreeIsDamaged", resourceCulture);
            }
        }
        
        public static string TheInformationUsedToSyncThisTreeIsDamaged_Caption {
            get {
                return ResourceManager.GetString("TheInformationUsedToSyncThisTreeIsDamaged_Caption", resourceCulture);
            }
        }
        
        public static string TheLastProcessWasAborted {
            get {
                return ResourceManager.GetString("TheLastProcessWasAborted", resourceCulture);
            }
        }
        
        public static string TheLastSyncFailed {
            get {
                return ResourceManager.GetString("TheLastSyncFailed", resourceCulture);
            }
        }
        
        public static string TheLastSyncFailed2 {
            get {
                return ResourceManager.GetString("TheLastSyncFailed2", resourceCulture);
            }
        }
        
        public static string TheMediaItemsAssociatedWithTheFollowingCitationsCouldNotBeDownloaded {
            get {
                return ResourceManager.GetString("TheMediaItemsAssociatedWithTheFollowingCitationsCouldNotBeDownloaded", resourceCulture);
            }
        }
        
        public static string TheMediaViewForFactsIsNotCurrentlyShowingDoYouWantToShowIt {
            get {
                return ResourceManager.GetString("TheMediaViewForFactsIsNotCurrentlyShowingDoYouWantToShowIt", resourceCulture);
            }
        }
        
        public static string TheMethodOrOperationIsNotImplemented {
            get {
                return ResourceManager.GetString("TheMethodOrOperationIsNotImplemented", resourceCulture);
            }
        }
        
        public static string TheNameMayContainANickname {
            get {
                return ResourceManager.GetString("TheNameMayContainANickname", resourceCulture);
            }
        }
        
        public static string TheNameMayContainATitle {
            get {
                return ResourceManager.GetString("TheNameMayContainATitle", resourceCulture);
            }
        }
        
        public static string TheNoteViewForFactsIsNotCurrentlyShowingDoYouWantToShowIt {
            get {
                return ResourceManager.GetString("TheNoteViewForFactsIsNotCurrentlyShowingDoYouWantToShowIt", resourceCulture);
            }
        }
        
        public static string TheNumberOfElementsInTheReturnArrayIsLessThanTheNumberOfElementsRequested {
            get {
                return ResourceManager.GetString("TheNumberOfElementsInTheReturnArrayIsLessThanTheNumberOfElementsRequested", resourceCulture);
            }
        }
        
        public static string TheOperationYouAreTryingToPerformCannotBeProcessed {
            get {
                return ResourceManager.GetString("TheOperationYouAreTryingToPerformCannotBeProcessed", resourceCulture);
            }
        }
        
        public static string ThereAreChangesInFTMAndOnFenberaToSync {
            get {
                return ResourceManager.GetString("ThereAreChangesInFTMAndOnFenberaToSync", resourceCulture);
            }
        }
        
        public static string ThereAreNoConflictsInTheFactsDoYouWantToProceedWithMergingTheseFacts {
            get {
                return ResourceManager.GetString("ThereAreNoConflictsInTheFactsDoYouWantToProceedWithMergingTheseFacts", resourceCulture);
            }
        }
        
        public static string ThereAreNoTreesInYourAccount {
            get {
                return ResourceManager.GetString("ThereAreNoTreesInYourAccount", resourceCulture);
            }
        }
        
        public static string ThereArePossibleErrorsInTheName {
            get {
                return ResourceManager.GetString("ThereArePossibleErrorsInTheName", resourceCulture);
            }
        }
        
        public static string ThereIsNoChartData {
            get {
                return ResourceManager.GetString("ThereIsNoChartData", resourceCulture);
            }
        }
        
        public static string TheRelationshipOf {
            get {
                return ResourceManager.GetString("TheRelationshipOf", resourceCulture);
            }
        }
        
        public static string ThereMustBeAnOpenFtmDatabaseToPerformAnExport {
            get {
                return ResourceManager.GetString("ThereMustBeAnOpenFtmDatabaseToPerformAnExport", resourceCulture);
            }
        }
        
        public static string ThereMustBeAnOpenFtmDatabaseToPerformAnImport {
            get {
                return ResourceManager.GetString("ThereMustBeAnOpenFtmDatabaseToPerformAnImport", resourceCulture);
            }
        }
        
        public static string ThereWasAnErrorConnectingToYourOnlineTree {
            get {
                return ResourceManager.GetString("ThereWasAnErrorConnectingToYourOnlineTree", resourceCulture);
            }
        }
        
        public static string ThereWasAnErrorImportingTheOnlineTreeIntoFTM {
            get {
                return ResourceManager.GetString("ThereWasAnErrorImportingTheOnlineTreeIntoFTM", resourceCulture);
            }
        }
        
        public static string ThereWasAnErrorUploadingYourTreeToFenbera {
            get {
                return ResourceManager.GetString("ThereWasAnErrorUploadingYourTreeToFenbera", resourceCulture);
            }
        }
        
        public static string ThereWasAnErrorWhilePreparingToSyncYourTree {
            get {
                return ResourceManager.GetString("ThereWasAnErrorWhilePreparingToSyncYourTree", resourceCulture);
            }
        }
        
        public static string ThereWereErrorsRestoringTheFile {
            get {
                return ResourceManager.GetString("ThereWereErrorsRestoringTheFile", resourceCulture);
            }
        }
        
        public static string Thestream {
            get {
                return ResourceManager.GetString("Thestream", resourceCulture);
            }
        }
        
        public static string TheSyncInformationForThisTreeAappearsToBeDamaged {
            get {
                return ResourceManager.GetString("TheSyncInformationForThisTreeAappearsToBeDamaged", resourceCulture);
            }
        }
        
        public static string TheSyncInformationForThisTreeAppearsToBeDamaged {
            get {
                return ResourceManager.GetString("TheSyncInformationForThisTreeAppearsToBeDamaged", resourceCulture);
            }
        }
        
        public static string TheTagIsMissingOpeningClosingBracketClickOKToContinueOrCancelToFixTheSentence {
            get {
                return ResourceManager.GetString("TheTagIsMissingOpeningClosingBracketClickOKToContinueOrCancelToFixTheSentence", resourceCulture);
            }
        }
        
        public static string TheTwoPeopleBeingMergedCannotBeDirectRelatives {
            get {
                return ResourceManager.GetString("TheTwoPeopleBeingMergedCannotBeDirectRelatives", resourceCulture);
            }
        }
        
        public static string ThisCannotBeUndoneDescription {
            get {
                return ResourceManager.GetString("ThisCannotBeUndoneDescription", resourceCulture);
            }
        }
        
        public static string ThisEmailDuplicatedOrAlreadyInvitedFormatEmail {
            get {
                return ResourceManager.GetString("ThisEmailDuplicatedOrAlreadyInvitedFormatEmail", resourceCulture);
            }
        }
        
        public static string ThisFileCannotBeRotatedSinceItsPropertiesAreSetToReadOnly {
            get {
                return ResourceManager.GetString("ThisFileCannotBeRotatedSinceItsPropertiesAreSetToReadOnly", resourceCulture);
            }
        }
        
        public static string ThisFunctionCausesSubtleHeapCorruptionProblemsAvoidAtAllCosts {
            get {
                return ResourceManager.GetString("ThisFunctionCausesSubtleHeapCorruptionProblemsAvoidAtAllCosts", resourceCulture);
            }
        }
        
        public static string ThisIsACompleteLowPriorityTask {
            get {
                return ResourceManager.GetString("ThisIsACompleteLowPriorityTask", resourceCulture);
            }
        }
        
        public static string ThisIsACompleteNormalTask {
            get {
                return ResourceManager.GetString("ThisIsACompleteNormalTask", resourceCulture);
            }
        }
        
        public static string ThisIsAHighPriorityTask {
            get {
                return ResourceManager.GetString("ThisIsAHighPriorityTask", resourceCulture);
            }
        }
        
        public static string ThisIsANormalTask {
            get {
                return ResourceManager.GetString("ThisIsANormalTask", resourceCulture);
            }
        }
        
        public static string ThisIsAPersonInYourHostFile {
            get {
                return ResourceManager.GetString("ThisIsAPersonInYourHostFile", resourceCulture);
            }
        }
    }
}
