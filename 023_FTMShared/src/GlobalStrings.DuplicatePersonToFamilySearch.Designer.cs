#pragma warning disable 1591

namespace FTM.Shared {
    public partial class GlobalStrings {

        public static string DuplicatePersonWithSpouseMessageFormat {
            get {
                return ResourceManager.GetString("DuplicatePersonWithSpouseMessageFormat", resourceCulture);
            }
        }

        public static string DuplicateRepositoryNameTitle {
            get {
                return ResourceManager.GetString("DuplicateRepositoryNameTitle", resourceCulture);
            }
        }

        public static string DuplicateRepositoryNameWarning {
            get {
                return ResourceManager.GetString("DuplicateRepositoryNameWarning", resourceCulture);
            }
        }

        public static string E {
            get {
                return ResourceManager.GetString("E", resourceCulture);
            }
        }

        public static string Edit {
            get {
                return ResourceManager.GetString("Edit", resourceCulture);
            }
        }

        public static string Edit_ {
            get {
                return ResourceManager.GetString("Edit_", resourceCulture);
            }
        }

        public static string EditAddress {
            get {
                return ResourceManager.GetString("EditAddress", resourceCulture);
            }
        }

        public static string EditCategory {
            get {
                return ResourceManager.GetString("EditCategory", resourceCulture);
            }
        }

        public static string EditCombined {
            get {
                return ResourceManager.GetString("EditCombined", resourceCulture);
            }
        }

        public static string EditCustomFact {
            get {
                return ResourceManager.GetString("EditCustomFact", resourceCulture);
            }
        }

        public static string EditFactAssertionsCountFormat {
            get {
                return ResourceManager.GetString("EditFactAssertionsCountFormat", resourceCulture);
            }
        }

        public static string EditFactMediaCountFormat {
            get {
                return ResourceManager.GetString("EditFactMediaCountFormat", resourceCulture);
            }
        }

        public static string EditFactNotesCountFormat {
            get {
                return ResourceManager.GetString("EditFactNotesCountFormat", resourceCulture);
            }
        }

        public static string EditFactSourceCountFormat {
            get {
                return ResourceManager.GetString("EditFactSourceCountFormat", resourceCulture);
            }
        }

        public static string EditInvitationEmail {
            get {
                return ResourceManager.GetString("EditInvitationEmail", resourceCulture);
            }
        }

        public static string EditMediaAttributes {
            get {
                return ResourceManager.GetString("EditMediaAttributes", resourceCulture);
            }
        }

        public static string EditMediaDialogTitle {
            get {
                return ResourceManager.GetString("EditMediaDialogTitle", resourceCulture);
            }
        }

        public static string EditMediaFileErrorText {
            get {
                return ResourceManager.GetString("EditMediaFileErrorText", resourceCulture);
            }
        }

        public static string EditMediaFileErrorTitle {
            get {
                return ResourceManager.GetString("EditMediaFileErrorTitle", resourceCulture);
            }
        }

        public static string EditMediaItems {
            get {
                return ResourceManager.GetString("EditMediaItems", resourceCulture);
            }
        }

        public static string EditMeditaDialogDescription {
            get {
                return ResourceManager.GetString("EditMeditaDialogDescription", resourceCulture);
            }
        }

        public static string EditMenuCopy {
            get {
                return ResourceManager.GetString("EditMenuCopy", resourceCulture);
            }
        }

        public static string EditMenuCut {
            get {
                return ResourceManager.GetString("EditMenuCut", resourceCulture);
            }
        }

        public static string EditMenuDelete {
            get {
                return ResourceManager.GetString("EditMenuDelete", resourceCulture);
            }
        }

        public static string EditMenuInsertSymbol {
            get {
                return ResourceManager.GetString("EditMenuInsertSymbol", resourceCulture);
            }
        }

        public static string EditMenuPaste {
            get {
                return ResourceManager.GetString("EditMenuPaste", resourceCulture);
            }
        }

        public static string EditMenuSelectAll {
            get {
                return ResourceManager.GetString("EditMenuSelectAll", resourceCulture);
            }
        }

        public static string EditNameParts {
            get {
                return ResourceManager.GetString("EditNameParts", resourceCulture);
            }
        }

        public static string EditNote {
            get {
                return ResourceManager.GetString("EditNote", resourceCulture);
            }
        }

        public static string Editor {
            get {
                return ResourceManager.GetString("Editor", resourceCulture);
            }
        }

        public static string EditPerson {
            get {
                return ResourceManager.GetString("EditPerson", resourceCulture);
            }
        }

        public static string EditPicture {
            get {
                return ResourceManager.GetString("EditPicture", resourceCulture);
            }
        }

        public static string EditPictureEllipsis {
            get {
                return ResourceManager.GetString("EditPictureEllipsis", resourceCulture);
            }
        }

        public static string EditPreDefinedFact {
            get {
                return ResourceManager.GetString("EditPreDefinedFact", resourceCulture);
            }
        }

        public static string EditProfilePicture {
            get {
                return ResourceManager.GetString("EditProfilePicture", resourceCulture);
            }
        }

        public static string EditReferenceNumber {
            get {
                return ResourceManager.GetString("EditReferenceNumber", resourceCulture);
            }
        }

        public static string EditRelationship {
            get {
                return ResourceManager.GetString("EditRelationship", resourceCulture);
            }
        }

        public static string EditSearchFavorite {
            get {
                return ResourceManager.GetString("EditSearchFavorite", resourceCulture);
            }
        }

        public static string EditSource {
            get {
                return ResourceManager.GetString("EditSource", resourceCulture);
            }
        }

        public static string EditSourceDialogTitle {
            get {
                return ResourceManager.GetString("EditSourceDialogTitle", resourceCulture);
            }
        }

        public static string EditSourceDialogTitleUnlinked {
            get {
                return ResourceManager.GetString("EditSourceDialogTitleUnlinked", resourceCulture);
            }
        }

        public static string EditTalkingPhoto {
            get {
                return ResourceManager.GetString("EditTalkingPhoto", resourceCulture);
            }
        }

        public static string EditWatermark {
            get {
                return ResourceManager.GetString("EditWatermark", resourceCulture);
            }
        }

        public static string ElapsedTime {
            get {
                return ResourceManager.GetString("ElapsedTime", resourceCulture);
            }
        }

        public static string Email {
            get {
                return ResourceManager.GetString("Email", resourceCulture);
            }
        }

        public static string EmailCouldNotBeEmpty {
            get {
                return ResourceManager.GetString("EmailCouldNotBeEmpty", resourceCulture);
            }
        }

        public static string EmailHint {
            get {
                return ResourceManager.GetString("EmailHint", resourceCulture);
            }
        }

        public static string EmailInSentence {
            get {
                return ResourceManager.GetString("EmailInSentence", resourceCulture);
            }
        }

        public static string EmailIsAlreadyPresentError {
            get {
                return ResourceManager.GetString("EmailIsAlreadyPresentError", resourceCulture);
            }
        }

        public static string EmailLabel {
            get {
                return ResourceManager.GetString("EmailLabel", resourceCulture);
            }
        }

        public static string EmailOrPasswordNotRecognized {
            get {
                return ResourceManager.GetString("EmailOrPasswordNotRecognized", resourceCulture);
            }
        }

        public static string EmailSplitChar {
            get {
                return ResourceManager.GetString("EmailSplitChar", resourceCulture);
            }
        }

        public static string EmailWithColon {
            get {
                return ResourceManager.GetString("EmailWithColon", resourceCulture);
            }
        }

        public static string EmbeddedImageMessage {
            get {
                return ResourceManager.GetString("EmbeddedImageMessage", resourceCulture);
            }
        }

        public static string EmergencyRestore_AntennaTreeHeader {
            get {
                return ResourceManager.GetString("EmergencyRestore_AntennaTreeHeader", resourceCulture);
            }
        }

        public static string EmergencyRestore_ClickDownloadTree_Part1 {
            get {
                return ResourceManager.GetString("EmergencyRestore_ClickDownloadTree_Part1", resourceCulture);
            }
        }

        public static string EmergencyRestore_ClickDownloadTree_Part2 {
            get {
                return ResourceManager.GetString("EmergencyRestore_ClickDownloadTree_Part2", resourceCulture);
            }
        }

        public static string EmergencyRestore_ClickDownloadTree_Part3 {
            get {
                return ResourceManager.GetString("EmergencyRestore_ClickDownloadTree_Part3", resourceCulture);
            }
        }

        public static string EmergencyRestore_ComputedDied_Part1 {
            get {
                return ResourceManager.GetString("EmergencyRestore_ComputedDied_Part1", resourceCulture);
            }
        }

        public static string EmergencyRestore_ComputedDied_Part2 {
            get {
                return ResourceManager.GetString("EmergencyRestore_ComputedDied_Part2", resourceCulture);
            }
        }

        public static string EmergencyRestore_DeletedAccident_Button {
            get {
                return ResourceManager.GetString("EmergencyRestore_DeletedAccident_Button", resourceCulture);
            }
        }

        public static string EmergencyRestore_Description_Part1 {
            get {
                return ResourceManager.GetString("EmergencyRestore_Description_Part1", resourceCulture);
            }
        }

        public static string EmergencyRestore_Description_Part2 {
            get {
                return ResourceManager.GetString("EmergencyRestore_Description_Part2", resourceCulture);
            }
        }

        public static string EmergencyRestore_Description_Part3 {
            get {
                return ResourceManager.GetString("EmergencyRestore_Description_Part3", resourceCulture);
            }
        }

        public static string EmergencyRestore_Description_Part4 {
            get {
                return ResourceManager.GetString("EmergencyRestore_Description_Part4", resourceCulture);
            }
        }

        public static string EmergencyRestore_HardDriveCrashed_Button {
            get {
                return ResourceManager.GetString("EmergencyRestore_HardDriveCrashed_Button", resourceCulture);
            }
        }

        public static string EmergencyRestore_KeepSourceTree {
            get {
                return ResourceManager.GetString("EmergencyRestore_KeepSourceTree", resourceCulture);
            }
        }

        public static string EmergencyRestore_NoMediaLabel {
            get {
                return ResourceManager.GetString("EmergencyRestore_NoMediaLabel", resourceCulture);
            }
        }

        public static string EmergencyRestore_Note_Part1 {
            get {
                return ResourceManager.GetString("EmergencyRestore_Note_Part1", resourceCulture);
            }
        }

        public static string EmergencyRestore_Note_Part2 {
            get {
                return ResourceManager.GetString("EmergencyRestore_Note_Part2", resourceCulture);
            }
        }

        public static string EmergencyRestore_OtherReason_Button {
            get {
                return ResourceManager.GetString("EmergencyRestore_OtherReason_Button", resourceCulture);
            }
        }

        public static string EmergencyRestore_RestoreAfterHardDriveCrashed_Part1 {
            get {
                return ResourceManager.GetString("EmergencyRestore_RestoreAfterHardDriveCrashed_Part1", resourceCulture);
            }
        }

        public static string EmergencyRestore_RestoreAfterHardDriveCrashed_Part2 {
            get {
                return ResourceManager.GetString("EmergencyRestore_RestoreAfterHardDriveCrashed_Part2", resourceCulture);
            }
        }

        public static string EmergencyRestore_RestoringMediaSuggestionsText {
            get {
                return ResourceManager.GetString("EmergencyRestore_RestoringMediaSuggestionsText", resourceCulture);
            }
        }

        public static string EmergencyRestore_StartLiveChat {
            get {
                return ResourceManager.GetString("EmergencyRestore_StartLiveChat", resourceCulture);
            }
        }

        public static string EmergencyRestore_TreeNotFound {
            get {
                return ResourceManager.GetString("EmergencyRestore_TreeNotFound", resourceCulture);
            }
        }

        public static string EmergencyRestore_TreeNotFoundDescription_Part1 {
            get {
                return ResourceManager.GetString("EmergencyRestore_TreeNotFoundDescription_Part1", resourceCulture);
            }
        }

        public static string EmergencyRestore_TreeNotFoundDescription_Part2 {
            get {
                return ResourceManager.GetString("EmergencyRestore_TreeNotFoundDescription_Part2", resourceCulture);
            }
        }

        public static string EmergencyRestore_TreeNotFoundDescription_Part3 {
            get {
                return ResourceManager.GetString("EmergencyRestore_TreeNotFoundDescription_Part3", resourceCulture);
            }
        }

        public static string EmergencyRestore_TreeNotFoundDescription_Part4 {
            get {
                return ResourceManager.GetString("EmergencyRestore_TreeNotFoundDescription_Part4", resourceCulture);
            }
        }

        public static string EmergencyRestore_WhyDoYouNeedToRestoreTree {
            get {
                return ResourceManager.GetString("EmergencyRestore_WhyDoYouNeedToRestoreTree", resourceCulture);
            }
        }

        public static string EmergencyRestoreCreateAntennaTreeHint {
            get {
                return ResourceManager.GetString("EmergencyRestoreCreateAntennaTreeHint", resourceCulture);
            }
        }

        public static string EmergencyTree {
            get {
                return ResourceManager.GetString("EmergencyTree", resourceCulture);
            }
        }

        public static string EmptyNoteLabel {
            get {
                return ResourceManager.GetString("EmptyNoteLabel", resourceCulture);
            }
        }

        public static string EmptyTextBoxText {
            get {
                return ResourceManager.GetString("EmptyTextBoxText", resourceCulture);
            }
        }

        public static string EnableAutomaticBackup {
            get {
                return ResourceManager.GetString("EnableAutomaticBackup", resourceCulture);
            }
        }

        public static string EndEditing {
            get {
                return ResourceManager.GetString("EndEditing", resourceCulture);
            }
        }

        public static string EnterANameForThisTarget {
            get {
                return ResourceManager.GetString("EnterANameForThisTarget", resourceCulture);
            }
        }

        public static string EnterCorrectEmailAndPassswordAndTryAgain {
            get {
                return ResourceManager.GetString("EnterCorrectEmailAndPassswordAndTryAgain", resourceCulture);
            }
        }

        public static string EnteredPasswordIncorrect {
            get {
                return ResourceManager.GetString("EnteredPasswordIncorrect", resourceCulture);
            }
        }

        public static string EnterIDCorrectly {
            get {
                return ResourceManager.GetString("EnterIDCorrectly", resourceCulture);
            }
        }

        public static string EnterTheFirstFewLettersOfTheFirstOrLastName {
            get {
                return ResourceManager.GetString("EnterTheFirstFewLettersOfTheFirstOrLastName", resourceCulture);
            }
        }

        public static string Error {
            get {
                return ResourceManager.GetString("Error", resourceCulture);
            }
        }

        public static string ErrorAddingMedia {
            get {
                return ResourceManager.GetString("ErrorAddingMedia", resourceCulture);
            }
        }

        public static string ErrorCaption {
            get {
                return ResourceManager.GetString("ErrorCaption", resourceCulture);
            }
        }

        public static string ErrorDownloadingFromFamilySearch {
            get {
                return ResourceManager.GetString("ErrorDownloadingFromFamilySearch", resourceCulture);
            }
        }

        public static string ErrorDuringImportInternalErrorWhileImportingGedcom {
            get {
                return ResourceManager.GetString("ErrorDuringImportInternalErrorWhileImportingGedcom", resourceCulture);
            }
        }

        public static string ErrorGeneratingBook {
            get {
                return ResourceManager.GetString("ErrorGeneratingBook", resourceCulture);
            }
        }

        public static string ErrorGeneratingChart {
            get {
                return ResourceManager.GetString("ErrorGeneratingChart", resourceCulture);
            }
        }

        public static string ErrorImportingFTW4OrOlder {
            get {
                return ResourceManager.GetString("ErrorImportingFTW4OrOlder", resourceCulture);
            }
        }

        public static string ErrorLoadingPlace {
            get {
                return ResourceManager.GetString("ErrorLoadingPlace", resourceCulture);
            }
        }

        public static string ErrorOutOfMemory_Report {
            get {
                return ResourceManager.GetString("ErrorOutOfMemory_Report", resourceCulture);
            }
        }

        public static string ErrorPerformingExport {
            get {
                return ResourceManager.GetString("ErrorPerformingExport", resourceCulture);
            }
        }

        public static string ErrorPerformingImport {
            get {
                return ResourceManager.GetString("ErrorPerformingImport", resourceCulture);
            }
        }

        public static string ErrorSavingPublication {
            get {
                return ResourceManager.GetString("ErrorSavingPublication", resourceCulture);
            }
        }

        public static string ErrorWhenLoadingDocument {
            get {
                return ResourceManager.GetString("ErrorWhenLoadingDocument", resourceCulture);
            }
        }

        public static string EventDataIsMissing {
            get {
                return ResourceManager.GetString("EventDataIsMissing", resourceCulture);
            }
        }

        public static string EventDataIsMissingWithType {
            get {
                return ResourceManager.GetString("EventDataIsMissingWithType", resourceCulture);
            }
        }

        public static string EventDateIsNotValid {
            get {
                return ResourceManager.GetString("EventDateIsNotValid", resourceCulture);
            }
        }

        public static string EventFormat {
            get {
                return ResourceManager.GetString("EventFormat", resourceCulture);
            }
        }

        public static string EventGridPanelTitle {
            get {
                return ResourceManager.GetString("EventGridPanelTitle", resourceCulture);
            }
        }

        public static string EventOccurredBeforeBirth {
            get {
                return ResourceManager.GetString("EventOccurredBeforeBirth", resourceCulture);
            }
        }

        public static string EventTitleAlreadyExists {
            get {
                return ResourceManager.GetString("EventTitleAlreadyExists", resourceCulture);
            }
        }

        public static string Exclude {
            get {
                return ResourceManager.GetString("Exclude", resourceCulture);
            }
        }

        public static string ExcludePerson {
            get {
                return ResourceManager.GetString("ExcludePerson", resourceCulture);
            }
        }

        public static string ExcludeTreeFromSearch {
            get {
                return ResourceManager.GetString("ExcludeTreeFromSearch", resourceCulture);
            }
        }

        public static string ExistingFamilyLabel {
            get {
                return ResourceManager.GetString("ExistingFamilyLabel", resourceCulture);
            }
        }

        public static string ExitFTM {
            get {
                return ResourceManager.GetString("ExitFTM", resourceCulture);
            }
        }

        public static string Expected {
            get {
                return ResourceManager.GetString("Expected", resourceCulture);
            }
        }

        public static string ExpiredStatusMessageText {
            get {
                return ResourceManager.GetString("ExpiredStatusMessageText", resourceCulture);
            }
        }

        public static string Export {
            get {
                return ResourceManager.GetString("Export", resourceCulture);
            }
        }

        public static string ExportBranch {
            get {
                return ResourceManager.GetString("ExportBranch", resourceCulture);
            }
        }

        public static string ExportBranch_ShowCancelMessage_Cancel_Export_ {
            get {
                return ResourceManager.GetString("ExportBranch_ShowCancelMessage_Cancel_Export_", resourceCulture);
            }
        }

        public static string ExportBranch_ShowCancelMessage_Do_you_want_to_cancel_the_current_export_ {
            get {
                return ResourceManager.GetString("ExportBranch_ShowCancelMessage_Do_you_want_to_cancel_the_current_export_", resourceCulture);
            }
        }

        public static string ExportBranch_ShowCancelMessage_Going_to_the_previous_page_will_cancel_the_export_progress___0_ {
            get {
                return ResourceManager.GetString("ExportBranch_ShowCancelMessage_Going_to_the_previous_page_will_cancel_the_export_pr" +
                        "ogress___0_", resourceCulture);
            }
        }

        public static string ExportBranch_ShowError_An_error_occurred_while_exporting {
            get {
                return ResourceManager.GetString("ExportBranch_ShowError_An_error_occurred_while_exporting", resourceCulture);
            }
        }

        public static string ExportBranch_ShowError_Export_Error {
            get {
                return ResourceManager.GetString("ExportBranch_ShowError_Export_Error", resourceCulture);
            }
        }

        public static string ExportBranchComplete {
            get {
                return ResourceManager.GetString("ExportBranchComplete", resourceCulture);
            }
        }

        public static string ExportBranchSelectNameAndOutput {
            get {
                return ResourceManager.GetString("ExportBranchSelectNameAndOutput", resourceCulture);
            }
        }

        public static string ExportBranchSelectRootNamePerson {
            get {
                return ResourceManager.GetString("ExportBranchSelectRootNamePerson", resourceCulture);
            }
        }

        public static string ExportCSVCustomReportColumns {
            get {
                return ResourceManager.GetString("ExportCSVCustomReportColumns", resourceCulture);
            }
        }

        public static string ExportCSVCustomReportRows {
            get {
                return ResourceManager.GetString("ExportCSVCustomReportRows", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2008_2009 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2008_2009", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2010 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2010", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2011 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2011", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2012 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2012", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2014 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2014", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2014_1 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2014_1", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2017 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2017", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2017_23 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2017_23", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2019 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2019", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2019_v24_0 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2019_v24_0", resourceCulture);
            }
        }

        public static string ExportOptionFamilyTreeMaker2024 {
            get {
                return ResourceManager.GetString("ExportOptionFamilyTreeMaker2024", resourceCulture);
            }
        }

        public static string ExportOptionGedcom551Standard {
            get {
                return ResourceManager.GetString("ExportOptionGedcom551Standard", resourceCulture);
            }
        }

        public static string ExportOptionGedcom555Standard {
            get {
                return ResourceManager.GetString("ExportOptionGedcom555Standard", resourceCulture);
            }
        }

        public static string ExportOptionGedcom55Standard {
            get {
                return ResourceManager.GetString("ExportOptionGedcom55Standard", resourceCulture);
            }
        }

        public static string ExportOptionGedcom7 {
            get {
                return ResourceManager.GetString("ExportOptionGedcom7", resourceCulture);
            }
        }

        public static string ExportOptionGedcomForFTM16 {
            get {
                return ResourceManager.GetString("ExportOptionGedcomForFTM16", resourceCulture);
            }
        }

        public static string ExportOptionGedcomFtm16 {
            get {
                return ResourceManager.GetString("ExportOptionGedcomFtm16", resourceCulture);
            }
        }

        public static string ExportOptionGedzip7 {
            get {
                return ResourceManager.GetString("ExportOptionGedzip7", resourceCulture);
            }
        }

        public static string ExportStatusTitle {
            get {
                return ResourceManager.GetString("ExportStatusTitle", resourceCulture);
            }
        }

        public static string ExportSuccessful {
            get {
                return ResourceManager.GetString("ExportSuccessful", resourceCulture);
            }
        }

        public static string ExportSuccessMessage {
            get {
                return ResourceManager.GetString("ExportSuccessMessage", resourceCulture);
            }
        }

        public static string ExportToCDNotSupported {
            get {
                return ResourceManager.GetString("ExportToCDNotSupported", resourceCulture);
            }
        }

        public static string ExportTreeIntegrityProblem {
            get {
                return ResourceManager.GetString("ExportTreeIntegrityProblem", resourceCulture);
            }
        }

        public static string ExportWithPlugin {
            get {
                return ResourceManager.GetString("ExportWithPlugin", resourceCulture);
            }
        }

        public static string ExpressionContainsNonSupportedWildcardCharacters {
            get {
                return ResourceManager.GetString("ExpressionContainsNonSupportedWildcardCharacters", resourceCulture);
            }
        }

        public static string ExtendedFamilyChartFor {
            get {
                return ResourceManager.GetString("ExtendedFamilyChartFor", resourceCulture);
            }
        }

        public static string ExtendedLoggingText {
            get {
                return ResourceManager.GetString("ExtendedLoggingText", resourceCulture);
            }
        }

        public static string ExtendedLoggingTitle {
            get {
                return ResourceManager.GetString("ExtendedLoggingTitle", resourceCulture);
            }
        }

        public static string Fact {
            get {
                return ResourceManager.GetString("Fact", resourceCulture);
            }
        }

        public static string FactDoesNotIncludeA {
            get {
                return ResourceManager.GetString("FactDoesNotIncludeA", resourceCulture);
            }
        }

        public static string FactEditTT_NewSource {
            get {
                return ResourceManager.GetString("FactEditTT_NewSource", resourceCulture);
            }
        }

        public static string FactEditTT_Source {
            get {
                return ResourceManager.GetString("FactEditTT_Source", resourceCulture);
            }
        }

        public static string FactIsPreferredToolTip {
            get {
                return ResourceManager.GetString("FactIsPreferredToolTip", resourceCulture);
            }
        }

        public static string FactIsPrivateToolTip {
            get {
                return ResourceManager.GetString("FactIsPrivateToolTip", resourceCulture);
            }
        }

        public static string FactNote {
            get {
                return ResourceManager.GetString("FactNote", resourceCulture);
            }
        }

        public static string FactNote2 {
            get {
                return ResourceManager.GetString("FactNote2", resourceCulture);
            }
        }

        public static string FactNotes {
            get {
                return ResourceManager.GetString("FactNotes", resourceCulture);
            }
        }

        public static string FactNotesFor {
            get {
                return ResourceManager.GetString("FactNotesFor", resourceCulture);
            }
        }

        public static string FactOptionsDialogTitle {
            get {
                return ResourceManager.GetString("FactOptionsDialogTitle", resourceCulture);
            }
        }

        public static string FactOptionsSampleDate {
            get {
                return ResourceManager.GetString("FactOptionsSampleDate", resourceCulture);
            }
        }

        public static string FactOptionsSampleDescription {
            get {
                return ResourceManager.GetString("FactOptionsSampleDescription", resourceCulture);
            }
        }

        public static string FactOptionsSamplePlace {
            get {
                return ResourceManager.GetString("FactOptionsSamplePlace", resourceCulture);
            }
        }

        public static string Facts {
            get {
                return ResourceManager.GetString("Facts", resourceCulture);
            }
        }

        public static string FactSettingsApplyToAll {
            get {
                return ResourceManager.GetString("FactSettingsApplyToAll", resourceCulture);
            }
        }

        public static string FactSources {
            get {
                return ResourceManager.GetString("FactSources", resourceCulture);
            }
        }

        public static string FactTypeCustom {
            get {
                return ResourceManager.GetString("FactTypeCustom", resourceCulture);
            }
        }

        public static string FactTypeDatePlace {
            get {
                return ResourceManager.GetString("FactTypeDatePlace", resourceCulture);
            }
        }

        public static string FactTypeDatePlaceDesc {
            get {
                return ResourceManager.GetString("FactTypeDatePlaceDesc", resourceCulture);
            }
        }

        public static string FactTypeDesc {
            get {
                return ResourceManager.GetString("FactTypeDesc", resourceCulture);
            }
        }

        public static string FactTypePerson {
            get {
                return ResourceManager.GetString("FactTypePerson", resourceCulture);
            }
        }

        public static string FactTypePlace {
            get {
                return ResourceManager.GetString("FactTypePlace", resourceCulture);
            }
        }

        public static string FactTypePreDefined {
            get {
                return ResourceManager.GetString("FactTypePreDefined", resourceCulture);
            }
        }

        public static string FactTypeShared {
            get {
                return ResourceManager.GetString("FactTypeShared", resourceCulture);
            }
        }

        public static string FailedToBackup {
            get {
                return ResourceManager.GetString("FailedToBackup", resourceCulture);
            }
        }

        public static string FailedToOpenFile {
            get {
                return ResourceManager.GetString("FailedToOpenFile", resourceCulture);
            }
        }

        public static string FailedToPrintDocument {
            get {
                return ResourceManager.GetString("FailedToPrintDocument", resourceCulture);
            }
        }

        public static string FailedToRegisterAccount {
            get {
                return ResourceManager.GetString("FailedToRegisterAccount", resourceCulture);
            }
        }

        public static string FailedToUpdateFile {
            get {
                return ResourceManager.GetString("FailedToUpdateFile", resourceCulture);
            }
        }

        public static string FallsInADoubleDateYearRange {
            get {
                return ResourceManager.GetString("FallsInADoubleDateYearRange", resourceCulture);
            }
        }

        public static string FamilyCircle {
            get {
                return ResourceManager.GetString("FamilyCircle", resourceCulture);
            }
        }

        public static string FamilyGiven {
            get {
                return ResourceManager.GetString("FamilyGiven", resourceCulture);
            }
        }

        public static string FamilyGroupSheet {
            get {
                return ResourceManager.GetString("FamilyGroupSheet", resourceCulture);
            }
        }

        public static string FamilyMemberRelationship {
            get {
                return ResourceManager.GetString("FamilyMemberRelationship", resourceCulture);
            }
        }

        public static string FamilySearch {
            get {
                return ResourceManager.GetString("FamilySearch", resourceCulture);
            }
        }

        public static string FamilySearchAddMenu {
            get {
                return ResourceManager.GetString("FamilySearchAddMenu", resourceCulture);
            }
        }

        public static string FamilySearchAuthenticationFailedToolTip {
            get {
                return ResourceManager.GetString("FamilySearchAuthenticationFailedToolTip", resourceCulture);
            }
        }

        public static string FamilySearchBornInTheCovenant {
            get {
                return ResourceManager.GetString("FamilySearchBornInTheCovenant", resourceCulture);
            }
        }

        public static string FamilySearchCompareMenu {
            get {
                return ResourceManager.GetString("FamilySearchCompareMenu", resourceCulture);
            }
        }

        public static string FamilySearchCompleteMenu {
            get {
                return ResourceManager.GetString("FamilySearchCompleteMenu", resourceCulture);
            }
        }

        public static string FamilySearchCompleteStatus {
            get {
                return ResourceManager.GetString("FamilySearchCompleteStatus", resourceCulture);
            }
        }

        public static string FamilySearchCompleteTooltip {
            get {
                return ResourceManager.GetString("FamilySearchCompleteTooltip", resourceCulture);
            }
        }

        public static string FamilySearchConnectButton {
            get {
                return ResourceManager.GetString("FamilySearchConnectButton", resourceCulture);
            }
        }

        public static string FamilySearchConnectedTitle {
            get {
                return ResourceManager.GetString("FamilySearchConnectedTitle", resourceCulture);
            }
        }

        public static string FamilySearchConnectedTitleMultiple {
            get {
                return ResourceManager.GetString("FamilySearchConnectedTitleMultiple", resourceCulture);
            }
        }

        public static string FamilySearchConnectMenu {
            get {
                return ResourceManager.GetString("FamilySearchConnectMenu", resourceCulture);
            }
        }

        public static string FamilySearchConnectTooltip {
            get {
                return ResourceManager.GetString("FamilySearchConnectTooltip", resourceCulture);
            }
        }
    }
}
