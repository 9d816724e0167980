namespace FTM.Shared {
    public partial class GlobalStrings {
        
        public static string DateEntryErrorMonthOutOfRange {
            get {
                return ResourceManager.GetString("DateEntryErrorMonthOutOfRange", resourceCulture);
            }
        }
        
        public static string DateEntryErrorNotLeapYearFormat {
            get {
                return ResourceManager.GetString("DateEntryErrorNotLeapYearFormat", resourceCulture);
            }
        }
        
        public static string DateEntryErrorUnknown {
            get {
                return ResourceManager.GetString("DateEntryErrorUnknown", resourceCulture);
            }
        }
        
        public static string DateEntryErrorUnknownContent {
            get {
                return ResourceManager.GetString("DateEntryErrorUnknownContent", resourceCulture);
            }
        }
        
        public static string DateEntryErrorYearOutOfRange {
            get {
                return ResourceManager.GetString("DateEntryErrorYearOutOfRange", resourceCulture);
            }
        }
        
        public static string DateEntryNoError {
            get {
                return ResourceManager.GetString("DateEntryNoError", resourceCulture);
            }
        }
        
        public static string DateEntryOneDigitYear {
            get {
                return ResourceManager.GetString("DateEntryOneDigitYear", resourceCulture);
            }
        }
        
        public static string DateEntryRangeError {
            get {
                return ResourceManager.GetString("DateEntryRangeError", resourceCulture);
            }
        }
        
        public static string DateEntryTwoDigitYear {
            get {
                return ResourceManager.GetString("DateEntryTwoDigitYear", resourceCulture);
            }
        }
        
        public static string DateHeaderFormat1 {
            get {
                return ResourceManager.GetString("DateHeaderFormat1", resourceCulture);
            }
        }
        
        public static string DateHeaderFormat2 {
            get {
                return ResourceManager.GetString("DateHeaderFormat2", resourceCulture);
            }
        }
        
        public static string DateHeaderFormat3 {
            get {
                return ResourceManager.GetString("DateHeaderFormat3", resourceCulture);
            }
        }
        
        public static string DateHeaderFormat4 {
            get {
                return ResourceManager.GetString("DateHeaderFormat4", resourceCulture);
            }
        }
        
        public static string DateInSentence {
            get {
                return ResourceManager.GetString("DateInSentence", resourceCulture);
            }
        }
        
        public static string DateIsNotValid {
            get {
                return ResourceManager.GetString("DateIsNotValid", resourceCulture);
            }
        }
        
        public static string DateModified {
            get {
                return ResourceManager.GetString("DateModified", resourceCulture);
            }
        }
        
        public static string DateModifierAbout {
            get {
                return ResourceManager.GetString("DateModifierAbout", resourceCulture);
            }
        }
        
        public static string DateOfBirth {
            get {
                return ResourceManager.GetString("DateOfBirth", resourceCulture);
            }
        }
        
        public static string DateOfImport {
            get {
                return ResourceManager.GetString("DateOfImport", resourceCulture);
            }
        }
        
        public static string DateRecordWasMade {
            get {
                return ResourceManager.GetString("DateRecordWasMade", resourceCulture);
            }
        }
        
        public static string DateSwitchAncientDateCaption {
            get {
                return ResourceManager.GetString("DateSwitchAncientDateCaption", resourceCulture);
            }
        }
        
        public static string DateSwitchAncientDatePrompt {
            get {
                return ResourceManager.GetString("DateSwitchAncientDatePrompt", resourceCulture);
            }
        }
        
        public static string Daughter {
            get {
                return ResourceManager.GetString("Daughter", resourceCulture);
            }
        }
        
        public static string Day {
            get {
                return ResourceManager.GetString("Day", resourceCulture);
            }
        }
        
        public static string DB_FindMethodFailed {
            get {
                return ResourceManager.GetString("DB_FindMethodFailed", resourceCulture);
            }
        }
        
        public static string Death {
            get {
                return ResourceManager.GetString("Death", resourceCulture);
            }
        }
        
        public static string DeathAgeGreaterThanExpected {
            get {
                return ResourceManager.GetString("DeathAgeGreaterThanExpected", resourceCulture);
            }
        }
        
        public static string DeathDate {
            get {
                return ResourceManager.GetString("DeathDate", resourceCulture);
            }
        }
        
        public static string DeathOfOneSpouse {
            get {
                return ResourceManager.GetString("DeathOfOneSpouse", resourceCulture);
            }
        }
        
        public static string DeathPlace {
            get {
                return ResourceManager.GetString("DeathPlace", resourceCulture);
            }
        }
        
        public static string DefaultNewFolderName {
            get {
                return ResourceManager.GetString("DefaultNewFolderName", resourceCulture);
            }
        }
        
        public static string DefaultReportExt {
            get {
                return ResourceManager.GetString("DefaultReportExt", resourceCulture);
            }
        }
        
        public static string DefaultReportFilter {
            get {
                return ResourceManager.GetString("DefaultReportFilter", resourceCulture);
            }
        }
        
        public static string DefaultReportName {
            get {
                return ResourceManager.GetString("DefaultReportName", resourceCulture);
            }
        }
        
        public static string DefaultTVMediaBackupFilter {
            get {
                return ResourceManager.GetString("DefaultTVMediaBackupFilter", resourceCulture);
            }
        }
        
        public static string DefaultTVMediaBackupName {
            get {
                return ResourceManager.GetString("DefaultTVMediaBackupName", resourceCulture);
            }
        }
        
        public static string DefaultWatermark {
            get {
                return ResourceManager.GetString("DefaultWatermark", resourceCulture);
            }
        }
        
        public static string Delete {
            get {
                return ResourceManager.GetString("Delete", resourceCulture);
            }
        }
        
        public static string DeleteAndStopSharingAntennaForSelectedPersonTreeDialogHeader {
            get {
                return ResourceManager.GetString("DeleteAndStopSharingAntennaForSelectedPersonTreeDialogHeader", resourceCulture);
            }
        }
        
        public static string DeleteAntennaTreeMessage {
            get {
                return ResourceManager.GetString("DeleteAntennaTreeMessage", resourceCulture);
            }
        }
        
        public static string DeleteAssertionMenuItem {
            get {
                return ResourceManager.GetString("DeleteAssertionMenuItem", resourceCulture);
            }
        }
        
        public static string DeleteAWalkFromGallery {
            get {
                return ResourceManager.GetString("DeleteAWalkFromGallery", resourceCulture);
            }
        }
        
        public static string DeleteBookItemWarning {
            get {
                return ResourceManager.GetString("DeleteBookItemWarning", resourceCulture);
            }
        }
        
        public static string DeleteCategory {
            get {
                return ResourceManager.GetString("DeleteCategory", resourceCulture);
            }
        }
        
        public static string DeleteCombined {
            get {
                return ResourceManager.GetString("DeleteCombined", resourceCulture);
            }
        }
        
        public static string Deleted {
            get {
                return ResourceManager.GetString("Deleted", resourceCulture);
            }
        }
        
        public static string DeletedHints {
            get {
                return ResourceManager.GetString("DeletedHints", resourceCulture);
            }
        }
        
        public static string DeletedPersonName {
            get {
                return ResourceManager.GetString("DeletedPersonName", resourceCulture);
            }
        }
        
        public static string DeleteFactTypeMessage {
            get {
                return ResourceManager.GetString("DeleteFactTypeMessage", resourceCulture);
            }
        }
        
        public static string DeleteFactTypeTitle {
            get {
                return ResourceManager.GetString("DeleteFactTypeTitle", resourceCulture);
            }
        }
        
        public static string DeleteFile {
            get {
                return ResourceManager.GetString("DeleteFile", resourceCulture);
            }
        }
        
        public static string DeleteForSelectedPersonsTreeDialogDesc {
            get {
                return ResourceManager.GetString("DeleteForSelectedPersonsTreeDialogDesc", resourceCulture);
            }
        }
        
        public static string DeleteForSelectedPersonTreeDialogDesc {
            get {
                return ResourceManager.GetString("DeleteForSelectedPersonTreeDialogDesc", resourceCulture);
            }
        }
        
        public static string DeleteForSelectedPersonTreeDialogDescInvited {
            get {
                return ResourceManager.GetString("DeleteForSelectedPersonTreeDialogDescInvited", resourceCulture);
            }
        }
        
        public static string DeleteForSelectedPersonTreeDialogDescWithParam {
            get {
                return ResourceManager.GetString("DeleteForSelectedPersonTreeDialogDescWithParam", resourceCulture);
            }
        }
        
        public static string DeleteForSelectedPersonTreeDialogDescWithParamInvited {
            get {
                return ResourceManager.GetString("DeleteForSelectedPersonTreeDialogDescWithParamInvited", resourceCulture);
            }
        }
        
        public static string DeleteForSelectedPersonTreeDialogTitle {
            get {
                return ResourceManager.GetString("DeleteForSelectedPersonTreeDialogTitle", resourceCulture);
            }
        }
        
        public static string DeleteFromFileWarning {
            get {
                return ResourceManager.GetString("DeleteFromFileWarning", resourceCulture);
            }
        }
        
        public static string DeleteGuestList {
            get {
                return ResourceManager.GetString("DeleteGuestList", resourceCulture);
            }
        }
        
        public static string DeleteHistoricalEvent {
            get {
                return ResourceManager.GetString("DeleteHistoricalEvent", resourceCulture);
            }
        }
        
        public static string DeleteHistoryEntryCaption {
            get {
                return ResourceManager.GetString("DeleteHistoryEntryCaption", resourceCulture);
            }
        }
        
        public static string DeleteInvitedGuestAlertDescription {
            get {
                return ResourceManager.GetString("DeleteInvitedGuestAlertDescription", resourceCulture);
            }
        }
        
        public static string DeleteInvitedGuestAlertTitle {
            get {
                return ResourceManager.GetString("DeleteInvitedGuestAlertTitle", resourceCulture);
            }
        }
        
        public static string DeleteLastPersonWarning {
            get {
                return ResourceManager.GetString("DeleteLastPersonWarning", resourceCulture);
            }
        }
        
        public static string DeleteLastPersonWarningTitle {
            get {
                return ResourceManager.GetString("DeleteLastPersonWarningTitle", resourceCulture);
            }
        }
        
        public static string DeleteMedia {
            get {
                return ResourceManager.GetString("DeleteMedia", resourceCulture);
            }
        }
        
        public static string DeleteMediaItemConfirmation {
            get {
                return ResourceManager.GetString("DeleteMediaItemConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteMediaItemTitle {
            get {
                return ResourceManager.GetString("DeleteMediaItemTitle", resourceCulture);
            }
        }
        
        public static string DeleteNoteTooltip {
            get {
                return ResourceManager.GetString("DeleteNoteTooltip", resourceCulture);
            }
        }
        
        public static string DeleteOnePersonFromYourTree {
            get {
                return ResourceManager.GetString("DeleteOnePersonFromYourTree", resourceCulture);
            }
        }
        
        public static string DeleteOnlineTree {
            get {
                return ResourceManager.GetString("DeleteOnlineTree", resourceCulture);
            }
        }
        
        public static string DeleteOnlineTreeCaption {
            get {
                return ResourceManager.GetString("DeleteOnlineTreeCaption", resourceCulture);
            }
        }
        
        public static string DeleteOnlineTreeInfo {
            get {
                return ResourceManager.GetString("DeleteOnlineTreeInfo", resourceCulture);
            }
        }
        
        public static string DeletePeopleButton {
            get {
                return ResourceManager.GetString("DeletePeopleButton", resourceCulture);
            }
        }
        
        public static string DeletePeopleFromYourTree {
            get {
                return ResourceManager.GetString("DeletePeopleFromYourTree", resourceCulture);
            }
        }
        
        public static string DeletePerson {
            get {
                return ResourceManager.GetString("DeletePerson", resourceCulture);
            }
        }
        
        public static string DeletePersonMenu {
            get {
                return ResourceManager.GetString("DeletePersonMenu", resourceCulture);
            }
        }
        
        public static string DeletePlaceQuestion {
            get {
                return ResourceManager.GetString("DeletePlaceQuestion", resourceCulture);
            }
        }
        
        public static string DeletePlaceTitle {
            get {
                return ResourceManager.GetString("DeletePlaceTitle", resourceCulture);
            }
        }
        
        public static string DeleteProject {
            get {
                return ResourceManager.GetString("DeleteProject", resourceCulture);
            }
        }
        
        public static string DeletePublicationTitle {
            get {
                return ResourceManager.GetString("DeletePublicationTitle", resourceCulture);
            }
        }
        
        public static string DeleteReport {
            get {
                return ResourceManager.GetString("DeleteReport", resourceCulture);
            }
        }
        
        public static string DeleteRepository {
            get {
                return ResourceManager.GetString("DeleteRepository", resourceCulture);
            }
        }
        
        public static string DeleteSavedItemTitle {
            get {
                return ResourceManager.GetString("DeleteSavedItemTitle", resourceCulture);
            }
        }
        
        public static string DeleteSelectedFilterTooltip {
            get {
                return ResourceManager.GetString("DeleteSelectedFilterTooltip", resourceCulture);
            }
        }
        
        public static string DeleteSourceArtifactConfirmation {
            get {
                return ResourceManager.GetString("DeleteSourceArtifactConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteSourceCitationsQuestionFormat {
            get {
                return ResourceManager.GetString("DeleteSourceCitationsQuestionFormat", resourceCulture);
            }
        }
        
        public static string DeleteSourceCitationsQuestionTitle {
            get {
                return ResourceManager.GetString("DeleteSourceCitationsQuestionTitle", resourceCulture);
            }
        }
        
        public static string DeleteSourceItemConfirmation {
            get {
                return ResourceManager.GetString("DeleteSourceItemConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteSourceItemTitle {
            get {
                return ResourceManager.GetString("DeleteSourceItemTitle", resourceCulture);
            }
        }
        
        public static string DeleteSourceLinkConfirmation {
            get {
                return ResourceManager.GetString("DeleteSourceLinkConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteSourceLinkTitle {
            get {
                return ResourceManager.GetString("DeleteSourceLinkTitle", resourceCulture);
            }
        }
        
        public static string DeleteStickyNote {
            get {
                return ResourceManager.GetString("DeleteStickyNote", resourceCulture);
            }
        }
        
        public static string DeleteSyncStateFromSyncProjects {
            get {
                return ResourceManager.GetString("DeleteSyncStateFromSyncProjects", resourceCulture);
            }
        }
        
        public static string DeleteTaskCompletedConfirmation {
            get {
                return ResourceManager.GetString("DeleteTaskCompletedConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteTaskCompletedTitle {
            get {
                return ResourceManager.GetString("DeleteTaskCompletedTitle", resourceCulture);
            }
        }
        
        public static string DeleteTaskConfirmation {
            get {
                return ResourceManager.GetString("DeleteTaskConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteTasksConfirmation {
            get {
                return ResourceManager.GetString("DeleteTasksConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteTaskTitle {
            get {
                return ResourceManager.GetString("DeleteTaskTitle", resourceCulture);
            }
        }
        
        public static string DeleteThisOnlineTree {
            get {
                return ResourceManager.GetString("DeleteThisOnlineTree", resourceCulture);
            }
        }
        
        public static string DeleteWebLinkConfirmation {
            get {
                return ResourceManager.GetString("DeleteWebLinkConfirmation", resourceCulture);
            }
        }
        
        public static string DeleteWebLinkTitle {
            get {
                return ResourceManager.GetString("DeleteWebLinkTitle", resourceCulture);
            }
        }
        
        public static string DeletingPreferredAssertionWarning {
            get {
                return ResourceManager.GetString("DeletingPreferredAssertionWarning", resourceCulture);
            }
        }
        
        public static string DescendantChartFor {
            get {
                return ResourceManager.GetString("DescendantChartFor", resourceCulture);
            }
        }
        
        public static string DescendantListInfo {
            get {
                return ResourceManager.GetString("DescendantListInfo", resourceCulture);
            }
        }
        
        public static string Descendants {
            get {
                return ResourceManager.GetString("Descendants", resourceCulture);
            }
        }
        
        public static string DescendantsOf {
            get {
                return ResourceManager.GetString("DescendantsOf", resourceCulture);
            }
        }
        
        public static string DescendantsOfAncestors4Color {
            get {
                return ResourceManager.GetString("DescendantsOfAncestors4Color", resourceCulture);
            }
        }
        
        public static string Description {
            get {
                return ResourceManager.GetString("Description", resourceCulture);
            }
        }
        
        public static string Description_Point_Dot {
            get {
                return ResourceManager.GetString("Description_Point_Dot", resourceCulture);
            }
        }
        
        public static string Description_Point_Star {
            get {
                return ResourceManager.GetString("Description_Point_Star", resourceCulture);
            }
        }
        
        public static string Description2 {
            get {
                return ResourceManager.GetString("Description2", resourceCulture);
            }
        }
        
        public static string DescriptionHint {
            get {
                return ResourceManager.GetString("DescriptionHint", resourceCulture);
            }
        }
        
        public static string DescriptionInSentence {
            get {
                return ResourceManager.GetString("DescriptionInSentence", resourceCulture);
            }
        }
        
        public static string DescriptionText {
            get {
                return ResourceManager.GetString("DescriptionText", resourceCulture);
            }
        }
        
        public static string Detach {
            get {
                return ResourceManager.GetString("Detach", resourceCulture);
            }
        }
        
        public static string detachChildListDisplay {
            get {
                return ResourceManager.GetString("detachChildListDisplay", resourceCulture);
            }
        }
        
        public static string DetachCompound {
            get {
                return ResourceManager.GetString("DetachCompound", resourceCulture);
            }
        }
        
        public static string detachFatherMotherListDisplay {
            get {
                return ResourceManager.GetString("detachFatherMotherListDisplay", resourceCulture);
            }
        }
        
        public static string DetachPersonList {
            get {
                return ResourceManager.GetString("DetachPersonList", resourceCulture);
            }
        }
        
        public static string DetachPersonMenuItem {
            get {
                return ResourceManager.GetString("DetachPersonMenuItem", resourceCulture);
            }
        }
        
        public static string Detail {
            get {
                return ResourceManager.GetString("Detail", resourceCulture);
            }
        }
        
        public static string Detail2 {
            get {
                return ResourceManager.GetString("Detail2", resourceCulture);
            }
        }
        
        public static string DetailsButton {
            get {
                return ResourceManager.GetString("DetailsButton", resourceCulture);
            }
        }
        
        public static string DetailViewLabel {
            get {
                return ResourceManager.GetString("DetailViewLabel", resourceCulture);
            }
        }
        
        public static string DeviceErrorConnect {
            get {
                return ResourceManager.GetString("DeviceErrorConnect", resourceCulture);
            }
        }
        
        public static string DeviceErrorFailed {
            get {
                return ResourceManager.GetString("DeviceErrorFailed", resourceCulture);
            }
        }
        
        public static string DeviceErrorInstall {
            get {
                return ResourceManager.GetString("DeviceErrorInstall", resourceCulture);
            }
        }
        
        public static string DeviceErrorTitle {
            get {
                return ResourceManager.GetString("DeviceErrorTitle", resourceCulture);
            }
        }
        
        public static string DeviceWithTreeDisconnectedDescription {
            get {
                return ResourceManager.GetString("DeviceWithTreeDisconnectedDescription", resourceCulture);
            }
        }
        
        public static string DeviceWithTreeDisconnectedTitle {
            get {
                return ResourceManager.GetString("DeviceWithTreeDisconnectedTitle", resourceCulture);
            }
        }
        
        public static string DifferencesFound {
            get {
                return ResourceManager.GetString("DifferencesFound", resourceCulture);
            }
        }
        
        public static string DifferencesFoundDetails {
            get {
                return ResourceManager.GetString("DifferencesFoundDetails", resourceCulture);
            }
        }
        
        public static string DifferencesNotFound {
            get {
                return ResourceManager.GetString("DifferencesNotFound", resourceCulture);
            }
        }
        
        public static string DifferencesNotFoundDetails {
            get {
                return ResourceManager.GetString("DifferencesNotFoundDetails", resourceCulture);
            }
        }
        
        public static string DifferentTreeBtnName {
            get {
                return ResourceManager.GetString("DifferentTreeBtnName", resourceCulture);
            }
        }
        
        public static string DirectAncestorChartFor {
            get {
                return ResourceManager.GetString("DirectAncestorChartFor", resourceCulture);
            }
        }
        
        public static string DirectDescendantChartFor {
            get {
                return ResourceManager.GetString("DirectDescendantChartFor", resourceCulture);
            }
        }
        
        public static string DirectionDesignations {
            get {
                return ResourceManager.GetString("DirectionDesignations", resourceCulture);
            }
        }
        
        public static string DisableAutomaticBackup {
            get {
                return ResourceManager.GetString("DisableAutomaticBackup", resourceCulture);
            }
        }
        
        public static string Disabled {
            get {
                return ResourceManager.GetString("Disabled", resourceCulture);
            }
        }
        
        public static string DiscardDifferences {
            get {
                return ResourceManager.GetString("DiscardDifferences", resourceCulture);
            }
        }
        
        public static string Divider {
            get {
                return ResourceManager.GetString("Divider", resourceCulture);
            }
        }
        
        public static string DivorceBeforeMarriage {
            get {
                return ResourceManager.GetString("DivorceBeforeMarriage", resourceCulture);
            }
        }
        
        public static string DocumentOpenAndPermissionsPasswordsCannotBeTheSame {
            get {
                return ResourceManager.GetString("DocumentOpenAndPermissionsPasswordsCannotBeTheSame", resourceCulture);
            }
        }
        
        public static string Documents {
            get {
                return ResourceManager.GetString("Documents", resourceCulture);
            }
        }
        
        public static string DoNotMatch {
            get {
                return ResourceManager.GetString("DoNotMatch", resourceCulture);
            }
        }
        
        public static string DoNotShowAgain {
            get {
                return ResourceManager.GetString("DoNotShowAgain", resourceCulture);
            }
        }
        
        public static string DontAskAgainText {
            get {
                return ResourceManager.GetString("DontAskAgainText", resourceCulture);
            }
        }
        
        public static string DontRestore {
            get {
                return ResourceManager.GetString("DontRestore", resourceCulture);
            }
        }
        
        public static string DontShowAgain {
            get {
                return ResourceManager.GetString("DontShowAgain", resourceCulture);
            }
        }
        
        public static string DontshowSaveFilters {
            get {
                return ResourceManager.GetString("DontshowSaveFilters", resourceCulture);
            }
        }
        
        public static string DontShowThisWarningInTheFuture {
            get {
                return ResourceManager.GetString("DontShowThisWarningInTheFuture", resourceCulture);
            }
        }
        
        public static string DontUseAsSourceTree {
            get {
                return ResourceManager.GetString("DontUseAsSourceTree", resourceCulture);
            }
        }
        
        public static string Dot {
            get {
                return ResourceManager.GetString("Dot", resourceCulture);
            }
        }
        
        public static string DoubleClickToEdit {
            get {
                return ResourceManager.GetString("DoubleClickToEdit", resourceCulture);
            }
        }
        
        public static string DoubleClickToSeeFullNote {
            get {
                return ResourceManager.GetString("DoubleClickToSeeFullNote", resourceCulture);
            }
        }
        
        public static string DoubledWord {
            get {
                return ResourceManager.GetString("DoubledWord", resourceCulture);
            }
        }
        
        public static string Download {
            get {
                return ResourceManager.GetString("Download", resourceCulture);
            }
        }
        
        public static string DownloadABlankFamilyGroupSheetReportFromFenberaCom {
            get {
                return ResourceManager.GetString("DownloadABlankFamilyGroupSheetReportFromFenberaCom", resourceCulture);
            }
        }
        
        public static string DownloadABlankPedigreeReportFromFenberaCom {
            get {
                return ResourceManager.GetString("DownloadABlankPedigreeReportFromFenberaCom", resourceCulture);
            }
        }
        
        public static string DownloadABlankSourceSummaryReportFromFenberaCom {
            get {
                return ResourceManager.GetString("DownloadABlankSourceSummaryReportFromFenberaCom", resourceCulture);
            }
        }
        
        public static string DownloadAnFenberaTree {
            get {
                return ResourceManager.GetString("DownloadAnFenberaTree", resourceCulture);
            }
        }
        
        public static string DownloadFenberaCitationMedia {
            get {
                return ResourceManager.GetString("DownloadFenberaCitationMedia", resourceCulture);
            }
        }
        
        public static string DownloadAndLinkFTMAndFenberaTree {
            get {
                return ResourceManager.GetString("DownloadAndLinkFTMAndFenberaTree", resourceCulture);
            }
        }
        
        public static string DownloadBestPractices {
            get {
                return ResourceManager.GetString("DownloadBestPractices", resourceCulture);
            }
        }
        
        public static string DownloadCitationsFormatter {
            get {
                return ResourceManager.GetString("DownloadCitationsFormatter", resourceCulture);
            }
        }
        
        public static string DownloadComplete {
            get {
                return ResourceManager.GetString("DownloadComplete", resourceCulture);
            }
        }
        
        public static string DownloadFromTreeVaultFailedMessageReasonOtherProccess {
            get {
                return ResourceManager.GetString("DownloadFromTreeVaultFailedMessageReasonOtherProccess", resourceCulture);
            }
        }
        
        public static string Downloading {
            get {
                return ResourceManager.GetString("Downloading", resourceCulture);
            }
        }
        
        public static string Downloading_0_PeopleFromFamilySearch {
            get {
                return ResourceManager.GetString("Downloading_0_PeopleFromFamilySearch", resourceCulture);
            }
        }
        
        public static string DownloadingCompleted {
            get {
                return ResourceManager.GetString("DownloadingCompleted", resourceCulture);
            }
        }
        
        public static string DownloadingDataFromFenbera {
            get {
                return ResourceManager.GetString("DownloadingDataFromFenbera", resourceCulture);
            }
        }
        
        public static string DownloadingDataFromFamilySearch {
            get {
                return ResourceManager.GetString("DownloadingDataFromFamilySearch", resourceCulture);
            }
        }
        
        public static string DownloadingImage {
            get {
                return ResourceManager.GetString("DownloadingImage", resourceCulture);
            }
        }
        
        public static string DownloadingMedia {
            get {
                return ResourceManager.GetString("DownloadingMedia", resourceCulture);
            }
        }
        
        public static string DownloadingPersonsFromFamilySearch {
            get {
                return ResourceManager.GetString("DownloadingPersonsFromFamilySearch", resourceCulture);
            }
        }
        
        public static string DownloadingProgress {
            get {
                return ResourceManager.GetString("DownloadingProgress", resourceCulture);
            }
        }
        
        public static string DownloadingResultDescription {
            get {
                return ResourceManager.GetString("DownloadingResultDescription", resourceCulture);
            }
        }
        
        public static string DownloadingTreeFromFenbera {
            get {
                return ResourceManager.GetString("DownloadingTreeFromFenbera", resourceCulture);
            }
        }
        
        public static string DownloadingTreeFromFamilySearch {
            get {
                return ResourceManager.GetString("DownloadingTreeFromFamilySearch", resourceCulture);
            }
        }
        
        public static string DownloadingTreeFromTreeVault {
            get {
                return ResourceManager.GetString("DownloadingTreeFromTreeVault", resourceCulture);
            }
        }
        
        public static string DownloadingTreeVaultTreeAppCloseWarrning {
            get {
                return ResourceManager.GetString("DownloadingTreeVaultTreeAppCloseWarrning", resourceCulture);
            }
        }
        
        public static string DownloadMediasFormatter {
            get {
                return ResourceManager.GetString("DownloadMediasFormatter", resourceCulture);
            }
        }
        
        public static string DownloadMediasIndefiniteFormatter {
            get {
                return ResourceManager.GetString("DownloadMediasIndefiniteFormatter", resourceCulture);
            }
        }
        
        public static string DownloadNow {
            get {
                return ResourceManager.GetString("DownloadNow", resourceCulture);
            }
        }
        
        public static string DownloadPeopleIndefiniteAmountFormatter {
            get {
                return ResourceManager.GetString("DownloadPeopleIndefiniteAmountFormatter", resourceCulture);
            }
        }
        
        public static string DownloadPersonsFormatter {
            get {
                return ResourceManager.GetString("DownloadPersonsFormatter", resourceCulture);
            }
        }
        
        public static string DownloadProgress {
            get {
                return ResourceManager.GetString("DownloadProgress", resourceCulture);
            }
        }
        
        public static string DownloadProgress_Title {
            get {
                return ResourceManager.GetString("DownloadProgress_Title", resourceCulture);
            }
        }
        
        public static string DownloadRepositoriesFormatter {
            get {
                return ResourceManager.GetString("DownloadRepositoriesFormatter", resourceCulture);
            }
        }
        
        public static string DownloadSourcesFormatter {
            get {
                return ResourceManager.GetString("DownloadSourcesFormatter", resourceCulture);
            }
        }
        
        public static string DownloadStarting {
            get {
                return ResourceManager.GetString("DownloadStarting", resourceCulture);
            }
        }
        
        public static string DownloadToTreeVaultFailedMessage {
            get {
                return ResourceManager.GetString("DownloadToTreeVaultFailedMessage", resourceCulture);
            }
        }
        
        public static string DownloadToTreeVaultFailedTitle {
            get {
                return ResourceManager.GetString("DownloadToTreeVaultFailedTitle", resourceCulture);
            }
        }
        
        public static string DownloadTree {
            get {
                return ResourceManager.GetString("DownloadTree", resourceCulture);
            }
        }
        
        public static string DoYouWantToDeleteSelectedPeopleFromYourTree {
            get {
                return ResourceManager.GetString("DoYouWantToDeleteSelectedPeopleFromYourTree", resourceCulture);
            }
        }
        
        public static string DoYouWantToKeepCurrentlyAppliedFilter {
            get {
                return ResourceManager.GetString("DoYouWantToKeepCurrentlyAppliedFilter", resourceCulture);
            }
        }
        
        public static string DoYouWantToKeepCurrentlyAppliedFilterDescription {
            get {
                return ResourceManager.GetString("DoYouWantToKeepCurrentlyAppliedFilterDescription", resourceCulture);
            }
        }
        
        public static string DoYouWantToKeepCurrentlyAppliedFilterNewFilterDescription {
            get {
                return ResourceManager.GetString("DoYouWantToKeepCurrentlyAppliedFilterNewFilterDescription", resourceCulture);
            }
        }
        
        public static string DragMedia {
            get {
                return ResourceManager.GetString("DragMedia", resourceCulture);
            }
        }
        
        public static string DragMessage {
            get {
                return ResourceManager.GetString("DragMessage", resourceCulture);
            }
        }
        
        public static string DragMessageFormat {
            get {
                return ResourceManager.GetString("DragMessageFormat", resourceCulture);
            }
        }
        
        public static string DragToInsertIntoDocument {
            get {
                return ResourceManager.GetString("DragToInsertIntoDocument", resourceCulture);
            }
        }
        
        public static string DueToUnsupportedItemsInTheDocumentTheTextItemWasNotAbleToBeSaved {
            get {
                return ResourceManager.GetString("DueToUnsupportedItemsInTheDocumentTheTextItemWasNotAbleToBeSaved", resourceCulture);
            }
        }
        
        public static string Duplicate {
            get {
                return ResourceManager.GetString("Duplicate", resourceCulture);
            }
        }
        
        public static string DuplicateCategoryTitle {
            get {
                return ResourceManager.GetString("DuplicateCategoryTitle", resourceCulture);
            }
        }
        
        public static string DuplicateItem {
            get {
                return ResourceManager.GetString("DuplicateItem", resourceCulture);
            }
        }
        
        public static string DuplicateMasterSourceTitle {
            get {
                return ResourceManager.GetString("DuplicateMasterSourceTitle", resourceCulture);
            }
        }
        
        public static string DuplicateMasterSourceTitleWarning {
            get {
                return ResourceManager.GetString("DuplicateMasterSourceTitleWarning", resourceCulture);
            }
        }
        
        public static string DuplicatePersonDefaultMessageFormat {
            get {
                return ResourceManager.GetString("DuplicatePersonDefaultMessageFormat", resourceCulture);
            }
        }
        
        public static string DuplicatePersonRelatedMessage {
            get {
                return ResourceManager.GetString("DuplicatePersonRelatedMessage", resourceCulture);
            }
        }
        
        public static string DuplicatePersonWithOneParentMessageFormat {
            get {
                return ResourceManager.GetString("DuplicatePersonWithOneParentMessageFormat", resourceCulture);
            }
        }
        
        public static string DuplicatePersonWithParentsMessageFormat {
            get {
                return ResourceManager.GetString("DuplicatePersonWithParentsMessageFormat", resourceCulture);
            }
        }
    }
}
