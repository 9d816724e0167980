namespace FTM.Shared {
    using System;
    using System.Resources;
    
    public partial class GlobalStrings {

        public static string FenberaTreeShared_InviteToFenberaTree_ButtonTitle {
            get {
                return ResourceManager.GetString("FenberaTreeShared_InviteToFenberaTree_ButtonTitle", resourceCulture);
            }
        }
        
        public static string FenberaTreeShared_LogOutOfFenberaHeader {
            get {
                return ResourceManager.GetString("FenberaTreeShared_LogOutOfFenberaHeader", resourceCulture);
            }
        }
        
        public static string FenberaTreeShared_ManageFenberaTreeInviteesHeader {
            get {
                return ResourceManager.GetString("FenberaTreeShared_ManageFenberaTreeInviteesHeader", resourceCulture);
            }
        }
        
        public static string FenberaTreeShared_ManageFenberaTreePrivacyHeader {
            get {
                return ResourceManager.GetString("FenberaTreeShared_ManageFenberaTreePrivacyHeader", resourceCulture);
            }
        }
        
        public static string FenberaTreeShared_SyncNowHeader {
            get {
                return ResourceManager.GetString("FenberaTreeShared_SyncNowHeader", resourceCulture);
            }
        }
        
        public static string FenberaTreeShared_SyncOptionsHeader {
            get {
                return ResourceManager.GetString("FenberaTreeShared_SyncOptionsHeader", resourceCulture);
            }
        }
        
        public static string FenberaTreeShared_UnlinkTreeHeader {
            get {
                return ResourceManager.GetString("FenberaTreeShared_UnlinkTreeHeader", resourceCulture);
            }
        }
        
        public static string FenberaTreeShared_ViewLinkedFenberaTreeHeader {
            get {
                return ResourceManager.GetString("FenberaTreeShared_ViewLinkedFenberaTreeHeader", resourceCulture);
            }
        }
        
        public static string FenberaUser {
            get {
                return ResourceManager.GetString("FenberaUser", resourceCulture);
            }
        }
        
        public static string FenberaWidgetCaptionWithR {
            get {
                return ResourceManager.GetString("FenberaWidgetCaptionWithR", resourceCulture);
            }
        }
        
        public static string AncestyNotLinkedToThisComputer {
            get {
                return ResourceManager.GetString("AncestyNotLinkedToThisComputer", resourceCulture);
            }
        }
        
        public static string AndFromYouriPadOriPhone {
            get {
                return ResourceManager.GetString("AndFromYouriPadOriPhone", resourceCulture);
            }
        }
        
        public static string AndString {
            get {
                return ResourceManager.GetString("AndString", resourceCulture);
            }
        }
        
        public static string AndTheirDescendants {
            get {
                return ResourceManager.GetString("AndTheirDescendants", resourceCulture);
            }
        }
        
        public static string AnErrorHasOccuredWhileTryingToLoadTheSelectedPlacePleaseCheckYourInternetConnectionAndTryAgain {
            get {
                return ResourceManager.GetString("AnErrorHasOccuredWhileTryingToLoadTheSelectedPlacePleaseCheckYourInternetConnectionAndTryAgain", resourceCulture);
            }
        }
        
        public static string AnErrorHasOccurredTheOperationHasBeenCanceled {
            get {
                return ResourceManager.GetString("AnErrorHasOccurredTheOperationHasBeenCanceled", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredDuringDataExportInitialization {
            get {
                return ResourceManager.GetString("AnErrorOccurredDuringDataExportInitialization", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredDuringTheDataExportProcessFromFTM {
            get {
                return ResourceManager.GetString("AnErrorOccurredDuringTheDataExportProcessFromFTM", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredDuringTheDataUploadToFenbera {
            get {
                return ResourceManager.GetString("AnErrorOccurredDuringTheDataUploadToFenbera", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredSomePartsOfTheTreeHaveNotBeenDownloaded {
            get {
                return ResourceManager.GetString("AnErrorOccurredSomePartsOfTheTreeHaveNotBeenDownloaded", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhenAnalyzingChangesInFTM {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhenAnalyzingChangesInFTM", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileAnalyzingTheOnlineChanges {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileAnalyzingTheOnlineChanges", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileApplyingOnlineChangesToFTM {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileApplyingOnlineChangesToFTM", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileDownloading {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileDownloading", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileDownloadingOnlineChanges {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileDownloadingOnlineChanges", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileDownloadingTheTreeFromFenbera {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileDownloadingTheTreeFromFenbera", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileSynchronizingThisTree {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileSynchronizingThisTree", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileSynchronizingThisTree_Caption {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileSynchronizingThisTree_Caption", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileSynchronizingThisTree2 {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileSynchronizingThisTree2", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileSynchronizingThisTree2_Caption {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileSynchronizingThisTree2_Caption", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileSynchronizingThisTreePleaseTryAgainLater {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileSynchronizingThisTreePleaseTryAgainLater", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileSynchronizingThisTreeTryAgainLater {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileSynchronizingThisTreeTryAgainLater", resourceCulture);
            }
        }
        
        public static string AnErrorOccurredWhileTryingToUploadYourDataToFenbera {
            get {
                return ResourceManager.GetString("AnErrorOccurredWhileTryingToUploadYourDataToFenbera", resourceCulture);
            }
        }

        
        public static string AnErrorOccurreWwhileTryingToUnlinkYourTrees {
            get {
                return ResourceManager.GetString("AnErrorOccurreWwhileTryingToUnlinkYourTrees", resourceCulture);
            }
        }
        
        public static string ANetworkConnectionErrorOccurreWwhileTryingToUploadYourDataToFenbera {
            get {
                return ResourceManager.GetString("ANetworkConnectionErrorOccurreWwhileTryingToUploadYourDataToFenbera", resourceCulture);
            }
        }
        
        public static string AntennaTree {
            get {
                return ResourceManager.GetString("AntennaTree", resourceCulture);
            }
        }
        
        public static string AntennaTreeCannotBeDeletedOrReplaced {
            get {
                return ResourceManager.GetString("AntennaTreeCannotBeDeletedOrReplaced", resourceCulture);
            }
        }
        
        public static string AntennaTreeCannotBeDeletedOrReplacedText {
            get {
                return ResourceManager.GetString("AntennaTreeCannotBeDeletedOrReplacedText", resourceCulture);
            }
        }
        
        public static string AntennaTreeConfirmReplacement {
            get {
                return ResourceManager.GetString("AntennaTreeConfirmReplacement", resourceCulture);
            }
        }
        
        public static string AntennaTreeConfirmReplacementText {
            get {
                return ResourceManager.GetString("AntennaTreeConfirmReplacementText", resourceCulture);
            }
        }
        
        public static string AntennaTreeFindNoResult_Body1 {
            get {
                return ResourceManager.GetString("AntennaTreeFindNoResult_Body1", resourceCulture);
            }
        }
        
        public static string AntennaTreeFindNoResult_Body2 {
            get {
                return ResourceManager.GetString("AntennaTreeFindNoResult_Body2", resourceCulture);
            }
        }
        
        public static string AntennaTreeFindNoResult_Body3 {
            get {
                return ResourceManager.GetString("AntennaTreeFindNoResult_Body3", resourceCulture);
            }
        }
        
        public static string AntennaTreeFindNoResult_Body4 {
            get {
                return ResourceManager.GetString("AntennaTreeFindNoResult_Body4", resourceCulture);
            }
        }
        
        public static string AntennaTreeFindNoResult_Body5 {
            get {
                return ResourceManager.GetString("AntennaTreeFindNoResult_Body5", resourceCulture);
            }
        }
        
        public static string AntennaTreeFindNoResult_Header {
            get {
                return ResourceManager.GetString("AntennaTreeFindNoResult_Header", resourceCulture);
            }
        }
        
        public static string AntennaTreeFound_FileLocation {
            get {
                return ResourceManager.GetString("AntennaTreeFound_FileLocation", resourceCulture);
            }
        }
        
        public static string AntennaTreeFound_OpenThisFTMTree {
            get {
                return ResourceManager.GetString("AntennaTreeFound_OpenThisFTMTree", resourceCulture);
            }
        }
        
        public static string AntennaTreeNotFound_FindFTMTree {
            get {
                return ResourceManager.GetString("AntennaTreeNotFound_FindFTMTree", resourceCulture);
            }
        }
        
        public static string AntennaTreeNotFoundResolveButtonLabel {
            get {
                return ResourceManager.GetString("AntennaTreeNotFoundResolveButtonLabel", resourceCulture);
            }
        }
        
        public static string AntennaTreeNotUpToDate_Details {
            get {
                return ResourceManager.GetString("AntennaTreeNotUpToDate_Details", resourceCulture);
            }
        }
        
        public static string AntennaTreeNotUpToDate_ExpiredDetails {
            get {
                return ResourceManager.GetString("AntennaTreeNotUpToDate_ExpiredDetails", resourceCulture);
            }
        }
        
        public static string AntennaTreeNotUpToDate_ExpiredMsg {
            get {
                return ResourceManager.GetString("AntennaTreeNotUpToDate_ExpiredMsg", resourceCulture);
            }
        }
        
        public static string AntennaTreeNotUpToDate_Msg {
            get {
                return ResourceManager.GetString("AntennaTreeNotUpToDate_Msg", resourceCulture);
            }
        }
        
        public static string AntennaTreeNotUpToDate_Title {
            get {
                return ResourceManager.GetString("AntennaTreeNotUpToDate_Title", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_AddMediaButton {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_AddMediaButton", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_AddMediaDeadSizeLimit {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_AddMediaDeadSizeLimit", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_AddMediaHeader {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_AddMediaHeader", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_AntennaTreeSetupHeader {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_AntennaTreeSetupHeader", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaGetMediaSubscription {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaGetMediaSubscription", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaGetMediaSubscriptionDescription {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaGetMediaSubscriptionDescription", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaMediaDeadSizeLimit {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaMediaDeadSizeLimit", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaMediaSizeLimit {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaMediaSizeLimit", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaMediaSizeLimitPart2 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaMediaSizeLimitPart2", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaMediaSizeLimitPart3 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaMediaSizeLimitPart3", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaTreeDescription {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaTreeDescription", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaTreeHeader {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaTreeHeader", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaTreeIncludeMediaCheckbox {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaTreeIncludeMediaCheckbox", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaTreeIncludeMediaCheckboxDescription {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaTreeIncludeMediaCheckboxDescription", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaTreePoint1_Part1 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaTreePoint1_Part1", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaTreePoint1_Part2 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaTreePoint1_Part2", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaTreePoint2_Part1 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaTreePoint2_Part1", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaTreePoint2_Part2 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaTreePoint2_Part2", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaTreePoint3_Part1 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaTreePoint3_Part1", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaTreePoint3_Part2 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaTreePoint3_Part2", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_CreateAntennaWarning {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_CreateAntennaWarning", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_IncludeMediaDescription {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_IncludeMediaDescription", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_IncludeMediaHeader {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_IncludeMediaHeader", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_IncludeMediaPoint1_Part2 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_IncludeMediaPoint1_Part2", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_IncludeMediaPoint2_Part2 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_IncludeMediaPoint2_Part2", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_InviteGuestsDescription_Part1 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_InviteGuestsDescription_Part1", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_InviteGuestsDescription_Part2 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_InviteGuestsDescription_Part2", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_InviteGuestsEnterEmails {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_InviteGuestsEnterEmails", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_InviteGuestsEnterEmailsDescription {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_InviteGuestsEnterEmailsDescription", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_InviteGuestsGenerateList {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_InviteGuestsGenerateList", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_InviteGuestsGenerateListDescription {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_InviteGuestsGenerateListDescription", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_InviteGuestsHeader {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_InviteGuestsHeader", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_InviteGuestsUseCurrentList {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_InviteGuestsUseCurrentList", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_InviteGuestsUseCurrentListDescription {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_InviteGuestsUseCurrentListDescription", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_Step1 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_Step1", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_Step2 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_Step2", resourceCulture);
            }
        }
        
        public static string AntennaTreeSetupWizard_Step3 {
            get {
                return ResourceManager.GetString("AntennaTreeSetupWizard_Step3", resourceCulture);
            }
        }
        
        public static string AntennaTreeUpdateErrors {
            get {
                return ResourceManager.GetString("AntennaTreeUpdateErrors", resourceCulture);
            }
        }
        
        public static string AntennaTreeUpdateErrorsCanUpgradeText {
            get {
                return ResourceManager.GetString("AntennaTreeUpdateErrorsCanUpgradeText", resourceCulture);
            }
        }
        
        public static string AntennaTreeUpdateErrorsText {
            get {
                return ResourceManager.GetString("AntennaTreeUpdateErrorsText", resourceCulture);
            }
        }
        
        public static string AntennaTreeWasNotCreated {
            get {
                return ResourceManager.GetString("AntennaTreeWasNotCreated", resourceCulture);
            }
        }
        
        public static string AntennaTreeWasNotCreatedBody {
            get {
                return ResourceManager.GetString("AntennaTreeWasNotCreatedBody", resourceCulture);
            }
        }
        
        public static string AntennaTreeWasNotUpdated {
            get {
                return ResourceManager.GetString("AntennaTreeWasNotUpdated", resourceCulture);
            }
        }
        
        public static string AntennaTreeWasNotUpdatedBody {
            get {
                return ResourceManager.GetString("AntennaTreeWasNotUpdatedBody", resourceCulture);
            }
        }
        
        public static string AnUnexpectedErrorOccurredWhileOpeningThisDocument {
            get {
                return ResourceManager.GetString("AnUnexpectedErrorOccurredWhileOpeningThisDocument", resourceCulture);
            }
        }
        
        public static string AnUnknownSpouse {
            get {
                return ResourceManager.GetString("AnUnknownSpouse", resourceCulture);
            }
        }
        
        public static string AppIconNotificationMassage {
            get {
                return ResourceManager.GetString("AppIconNotificationMassage", resourceCulture);
            }
        }
        
        public static string AppIconNotNotificationMassage {
            get {
                return ResourceManager.GetString("AppIconNotNotificationMassage", resourceCulture);
            }
        }
        
        public static string ApplicationInitializing {
            get {
                return ResourceManager.GetString("ApplicationInitializing", resourceCulture);
            }
        }
        
        public static string Apply {
            get {
                return ResourceManager.GetString("Apply", resourceCulture);
            }
        }
        
        public static string ApplyingOnlineChangesToFTM {
            get {
                return ResourceManager.GetString("ApplyingOnlineChangesToFTM", resourceCulture);
            }
        }
        
        public static string Archive {
            get {
                return ResourceManager.GetString("Archive", resourceCulture);
            }
        }
        
        public static string Archived {
            get {
                return ResourceManager.GetString("Archived", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToContinueBeforeReviewingAllOfTheRecordsMarkedForReview {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToContinueBeforeReviewingAllOfTheRecordsMarkedForReview", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToDeleteTheCategory {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteTheCategory", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToDeleteTheCategory2 {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteTheCategory2", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToDeleteTheRepository {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteTheRepository", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToDeleteTheRepositoryItIsCurrentlyLinkedToSourceTitles {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteTheRepositoryItIsCurrentlyLinkedToSourceTitles", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToDeleteTheSelectedHistoricalEvent {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDeleteTheSelectedHistoricalEvent", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToDiscardTheInformation {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDiscardTheInformation", resourceCulture);
            }
        }

        public static string AreYouSureYouWantToDiscardTheInformationTitle {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToDiscardTheInformationTitle", resourceCulture);
            }
        }

        public static string AreYouSureYouWantToEditThisAutoGeneratedRreferenceNumber {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToEditThisAutoGeneratedRreferenceNumber", resourceCulture);
            }
        }

        public static string AreYouSureYouWantToMergeBeforeReviewingAllOfTheRecordsMarkedForReview {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToMergeBeforeReviewingAllOfTheRecordsMarkedForReview", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToResetTheDateDisplaySettingsToTheDefaults {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToResetTheDateDisplaySettingsToTheDefaults", resourceCulture);
            }
        }
        
        public static string AreYouSureYouWantToResetTheWarningDisplaySettingsToTheDefaults {
            get {
                return ResourceManager.GetString("AreYouSureYouWantToResetTheWarningDisplaySettingsToTheDefaults", resourceCulture);
            }
        }
        
        public static string Artifact {
            get {
                return ResourceManager.GetString("Artifact", resourceCulture);
            }
        }
        
        public static string ArtifactCategoryMedia {
            get {
                return ResourceManager.GetString("ArtifactCategoryMedia", resourceCulture);
            }
        }
        
        public static string ArtifactCategorySource {
            get {
                return ResourceManager.GetString("ArtifactCategorySource", resourceCulture);
            }
        }
        
        public static string ArtifactCateogyDialogTitle {
            get {
                return ResourceManager.GetString("ArtifactCateogyDialogTitle", resourceCulture);
            }
        }
        
        public static string ArtifactCatetoryDialogDescription {
            get {
                return ResourceManager.GetString("ArtifactCatetoryDialogDescription", resourceCulture);
            }
        }
        
        public static string Assertion {
            get {
                return ResourceManager.GetString("Assertion", resourceCulture);
            }
        }
        
        public static string Assertions {
            get {
                return ResourceManager.GetString("Assertions", resourceCulture);
            }
        }
        
        public static string AssertionsFormat {
            get {
                return ResourceManager.GetString("AssertionsFormat", resourceCulture);
            }
        }
        
        public static string AssertionTable {
            get {
                return ResourceManager.GetString("AssertionTable", resourceCulture);
            }
        }
        
        public static string AssessTestDriveButton {
            get {
                return ResourceManager.GetString("AssessTestDriveButton", resourceCulture);
            }
        }
        
        public static string AssignToPerson {
            get {
                return ResourceManager.GetString("AssignToPerson", resourceCulture);
            }
        }
        
        public static string AsThe {
            get {
                return ResourceManager.GetString("AsThe", resourceCulture);
            }
        }
        
        public static string ATitleIsRequiredForTheCreationOfAMasterSource {
            get {
                return ResourceManager.GetString("ATitleIsRequiredForTheCreationOfAMasterSource", resourceCulture);
            }
        }
        
        public static string ATitleIsRequiredForTheCreationOfASource {
            get {
                return ResourceManager.GetString("ATitleIsRequiredForTheCreationOfASource", resourceCulture);
            }
        }
        
        public static string Attach {
            get {
                return ResourceManager.GetString("Attach", resourceCulture);
            }
        }
        
        public static string AttachChildren {
            get {
                return ResourceManager.GetString("AttachChildren", resourceCulture);
            }
        }
        
        public static string AttachCompound {
            get {
                return ResourceManager.GetString("AttachCompound", resourceCulture);
            }
        }
        
        public static string AttachDetachPerson {
            get {
                return ResourceManager.GetString("AttachDetachPerson", resourceCulture);
            }
        }
        
        public static string AttachedSiblingsWarning {
            get {
                return ResourceManager.GetString("AttachedSiblingsWarning", resourceCulture);
            }
        }
        
        public static string AttachingImageToCitation {
            get {
                return ResourceManager.GetString("AttachingImageToCitation", resourceCulture);
            }
        }
        
        public static string Attribute {
            get {
                return ResourceManager.GetString("Attribute", resourceCulture);
            }
        }
        
        public static string AttributeFormat {
            get {
                return ResourceManager.GetString("AttributeFormat", resourceCulture);
            }
        }
        
        public static string Attributes {
            get {
                return ResourceManager.GetString("Attributes", resourceCulture);
            }
        }
        
        public static string Audio {
            get {
                return ResourceManager.GetString("Audio", resourceCulture);
            }
        }
        
        public static string AuthorOriginator {
            get {
                return ResourceManager.GetString("AuthorOriginator", resourceCulture);
            }
        }
        
        public static string AuthorOriginatorInSentence {
            get {
                return ResourceManager.GetString("AuthorOriginatorInSentence", resourceCulture);
            }
        }
        
        public static string AutoFillEmails {
            get {
                return ResourceManager.GetString("AutoFillEmails", resourceCulture);
            }
        }
        
        public static string AutoFix {
            get {
                return ResourceManager.GetString("AutoFix", resourceCulture);
            }
        }
        
        public static string Automatically {
            get {
                return ResourceManager.GetString("Automatically", resourceCulture);
            }
        }
        
        public static string AutomaticSyncDiscription {
            get {
                return ResourceManager.GetString("AutomaticSyncDiscription", resourceCulture);
            }
        }
        
        public static string AutoSearchConnectedTitle {
            get {
                return ResourceManager.GetString("AutoSearchConnectedTitle", resourceCulture);
            }
        }
        
        public static string AutoSearchConnectedTitleMultiple {
            get {
                return ResourceManager.GetString("AutoSearchConnectedTitleMultiple", resourceCulture);
            }
        }
        
        public static string AutoSearchNoConnectionTitle {
            get {
                return ResourceManager.GetString("AutoSearchNoConnectionTitle", resourceCulture);
            }
        }
        
        public static string AutoSearchRecordsCount {
            get {
                return ResourceManager.GetString("AutoSearchRecordsCount", resourceCulture);
            }
        }
        
        public static string AutoSearchRecordsCountMultiple {
            get {
                return ResourceManager.GetString("AutoSearchRecordsCountMultiple", resourceCulture);
            }
        }
        
        public static string AutoSearchTreesCount {
            get {
                return ResourceManager.GetString("AutoSearchTreesCount", resourceCulture);
            }
        }
        
        public static string AutoSearchTreesCountMultiple {
            get {
                return ResourceManager.GetString("AutoSearchTreesCountMultiple", resourceCulture);
            }
        }
        
        public static string AutoupdateBody {
            get {
                return ResourceManager.GetString("AutoupdateBody", resourceCulture);
            }
        }
        
        public static string AutoupdateHeader {
            get {
                return ResourceManager.GetString("AutoupdateHeader", resourceCulture);
            }
        }
        
        public static string AutoZoom {
            get {
                return ResourceManager.GetString("AutoZoom", resourceCulture);
            }
        }
        
        public static string AutoZoomButtonHint {
            get {
                return ResourceManager.GetString("AutoZoomButtonHint", resourceCulture);
            }
        }
        
        public static string AvailableHints {
            get {
                return ResourceManager.GetString("AvailableHints", resourceCulture);
            }
        }
        
        public static string AvailableStorageFormat {
            get {
                return ResourceManager.GetString("AvailableStorageFormat", resourceCulture);
            }
        }
        
        public static string Back {
            get {
                return ResourceManager.GetString("Back", resourceCulture);
            }
        }
        
        public static string BackButton {
            get {
                return ResourceManager.GetString("BackButton", resourceCulture);
            }
        }
        
        public static string BackgroundImageType {
            get {
                return ResourceManager.GetString("BackgroundImageType", resourceCulture);
            }
        }
        
        public static string BackToGallery {
            get {
                return ResourceManager.GetString("BackToGallery", resourceCulture);
            }
        }
        
        public static string Backup {
            get {
                return ResourceManager.GetString("Backup", resourceCulture);
            }
        }
        
        public static string BackUpAddingMessage {
            get {
                return ResourceManager.GetString("BackUpAddingMessage", resourceCulture);
            }
        }
        
        public static string BackupAndMerge {
            get {
                return ResourceManager.GetString("BackupAndMerge", resourceCulture);
            }
        }
        
        public static string BackUpAutomatically {
            get {
                return ResourceManager.GetString("BackUpAutomatically", resourceCulture);
            }
        }
        
        public static string BackUpBurningMessage {
            get {
                return ResourceManager.GetString("BackUpBurningMessage", resourceCulture);
            }
        }
        
        public static string BackupCDTempFolderWarning {
            get {
                return ResourceManager.GetString("BackupCDTempFolderWarning", resourceCulture);
            }
        }
    }
}
