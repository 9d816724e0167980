namespace FTM.Shared {
    using System;
    
    
    public partial class GlobalStrings {
        
        public static string UploadThisTreeAs {
            get {
                return ResourceManager.GetString("UploadThisTreeAs", resourceCulture);
            }
        }
        
        public static string UploadToVeldaNia {
            get {
                return ResourceManager.GetString("UploadToVeldaNia", resourceCulture);
            }
        }
        
        public static string UploadToVeldaNiaPress {
            get {
                return ResourceManager.GetString("UploadToVeldaNiaPress", resourceCulture);
            }
        }
        
        public static string UploadToFenbera {
            get {
                return ResourceManager.GetString("UploadToFenbera", resourceCulture);
            }
        }
        
        public static string UploadToTreeVaultButton {
            get {
                return ResourceManager.GetString("UploadToTreeVaultButton", resourceCulture);
            }
        }
        
        public static string UploadToTreeVaultEmptyFileNameMessage {
            get {
                return ResourceManager.GetString("UploadToTreeVaultEmptyFileNameMessage", resourceCulture);
            }
        }
        
        public static string UploadToTreeVaultFailedMessage {
            get {
                return ResourceManager.GetString("UploadToTreeVaultFailedMessage", resourceCulture);
            }
        }
        
        public static string UploadToTreeVaultFailedMessageReasonOtherProccess1 {
            get {
                return ResourceManager.GetString("UploadToTreeVaultFailedMessageReasonOtherProccess1", resourceCulture);
            }
        }
        
        public static string UploadToTreeVaultFailedTitle {
            get {
                return ResourceManager.GetString("UploadToTreeVaultFailedTitle", resourceCulture);
            }
        }
        
        public static string UploadToTreeVaultTitle {
            get {
                return ResourceManager.GetString("UploadToTreeVaultTitle", resourceCulture);
            }
        }
        
        public static string UploadWasCancelledOrAnErrorDuringFileUpload {
            get {
                return ResourceManager.GetString("UploadWasCancelledOrAnErrorDuringFileUpload", resourceCulture);
            }
        }
        
        public static string Url {
            get {
                return ResourceManager.GetString("Url", resourceCulture);
            }
        }
        
        public static string UseAddressList {
            get {
                return ResourceManager.GetString("UseAddressList", resourceCulture);
            }
        }
        
        public static string UseAPasswordToRestrictPrintingAndEditingOfTheDocumentAndItsSecuritySettings {
            get {
                return ResourceManager.GetString("UseAPasswordToRestrictPrintingAndEditingOfTheDocumentAndItsSecuritySettings", resourceCulture);
            }
        }
        
        public static string Used {
            get {
                return ResourceManager.GetString("Used", resourceCulture);
            }
        }
        
        public static string UserHasBeenLockedByNOKMessage {
            get {
                return ResourceManager.GetString("UserHasBeenLockedByNOKMessage", resourceCulture);
            }
        }
        
        public static string UseTreeIndex {
            get {
                return ResourceManager.GetString("UseTreeIndex", resourceCulture);
            }
        }
        
        public static string ValidateSyncErrorDetail {
            get {
                return ResourceManager.GetString("ValidateSyncErrorDetail", resourceCulture);
            }
        }
        
        public static string ValidatingData {
            get {
                return ResourceManager.GetString("ValidatingData", resourceCulture);
            }
        }
        
        public static string ValidatingFTMChangesOnFenbera {
            get {
                return ResourceManager.GetString("ValidatingFTMChangesOnFenbera", resourceCulture);
            }
        }
        
        public static string ValidatingSync {
            get {
                return ResourceManager.GetString("ValidatingSync", resourceCulture);
            }
        }
        
        public static string ValidatingSyncDetail {
            get {
                return ResourceManager.GetString("ValidatingSyncDetail", resourceCulture);
            }
        }
        
        public static string ValidatingSyncMessage {
            get {
                return ResourceManager.GetString("ValidatingSyncMessage", resourceCulture);
            }
        }
        
        public static string ValidNameRequest {
            get {
                return ResourceManager.GetString("ValidNameRequest", resourceCulture);
            }
        }
        
        public static string ValidPasswordRequired {
            get {
                return ResourceManager.GetString("ValidPasswordRequired", resourceCulture);
            }
        }
        
        public static string Value {
            get {
                return ResourceManager.GetString("Value", resourceCulture);
            }
        }
        
        public static string Verifying {
            get {
                return ResourceManager.GetString("Verifying", resourceCulture);
            }
        }
        
        public static string Version {
            get {
                return ResourceManager.GetString("Version", resourceCulture);
            }
        }
        
        public static string VerticalPedigreeChartFor {
            get {
                return ResourceManager.GetString("VerticalPedigreeChartFor", resourceCulture);
            }
        }
        
        public static string Video {
            get {
                return ResourceManager.GetString("Video", resourceCulture);
            }
        }
        
        public static string ViewCollection {
            get {
                return ResourceManager.GetString("ViewCollection", resourceCulture);
            }
        }
        
        public static string ViewDetails {
            get {
                return ResourceManager.GetString("ViewDetails", resourceCulture);
            }
        }
        
        public static string Viewed {
            get {
                return ResourceManager.GetString("Viewed", resourceCulture);
            }
        }
        
        public static string ViewFamily {
            get {
                return ResourceManager.GetString("ViewFamily", resourceCulture);
            }
        }
        
        public static string ViewImage {
            get {
                return ResourceManager.GetString("ViewImage", resourceCulture);
            }
        }
        
        public static string ViewPEdigree {
            get {
                return ResourceManager.GetString("ViewPEdigree", resourceCulture);
            }
        }
        
        public static string VieWSpouse {
            get {
                return ResourceManager.GetString("VieWSpouse", resourceCulture);
            }
        }
        
        public static string VirtualEarthDIsNotCurrentlyInstalledClickOkToInstallItOnceTheInstallerFinishesClickTheDModeButtonAgainToActivateIt {
            get {
                return ResourceManager.GetString("VirtualEarthDIsNotCurrentlyInstalledClickOkToInstallItOnceTheInstallerFinishesClickTheDModeB" +
                        "uttonAgainToActivateIt", resourceCulture);
            }
        }
        
        public static string VirtualEarthDNotInstalled {
            get {
                return ResourceManager.GetString("VirtualEarthDNotInstalled", resourceCulture);
            }
        }
        
        public static string VitalRecords {
            get {
                return ResourceManager.GetString("VitalRecords", resourceCulture);
            }
        }
        
        public static string W {
            get {
                return ResourceManager.GetString("W", resourceCulture);
            }
        }
        
        public static string W3WithColon {
            get {
                return ResourceManager.GetString("W3WithColon", resourceCulture);
            }
        }
        
        public static string WaitingForAMTToExportTree {
            get {
                return ResourceManager.GetString("WaitingForAMTToExportTree", resourceCulture);
            }
        }
        
        public static string Walkthrough_ConnectWS_GotIt {
            get {
                return ResourceManager.GetString("Walkthrough_ConnectWS_GotIt", resourceCulture);
            }
        }
        
        public static string Walkthrough_ConnectWS_Step1 {
            get {
                return ResourceManager.GetString("Walkthrough_ConnectWS_Step1", resourceCulture);
            }
        }
        
        public static string Walkthrough_ConnectWS_Step1Content {
            get {
                return ResourceManager.GetString("Walkthrough_ConnectWS_Step1Content", resourceCulture);
            }
        }
        
        public static string Walkthrough_ConnectWS_Step2 {
            get {
                return ResourceManager.GetString("Walkthrough_ConnectWS_Step2", resourceCulture);
            }
        }
        
        public static string Walkthrough_ConnectWS_Step2Content {
            get {
                return ResourceManager.GetString("Walkthrough_ConnectWS_Step2Content", resourceCulture);
            }
        }
        
        public static string Walkthrough_ConnectWS_Step3 {
            get {
                return ResourceManager.GetString("Walkthrough_ConnectWS_Step3", resourceCulture);
            }
        }
        
        public static string Walkthrough_ConnectWS_Step3Content {
            get {
                return ResourceManager.GetString("Walkthrough_ConnectWS_Step3Content", resourceCulture);
            }
        }
        
        public static string Walkthrough_ConnectWS_Step4 {
            get {
                return ResourceManager.GetString("Walkthrough_ConnectWS_Step4", resourceCulture);
            }
        }
        
        public static string Walkthrough_ConnectWS_Step4Content {
            get {
                return ResourceManager.GetString("Walkthrough_ConnectWS_Step4Content", resourceCulture);
            }
        }
        
        public static string Warning {
            get {
                return ResourceManager.GetString("Warning", resourceCulture);
            }
        }
        
        public static string WarningAreYouSureYouWantToDeletePersonsFromYourFile {
            get {
                return ResourceManager.GetString("WarningAreYouSureYouWantToDeletePersonsFromYourFile", resourceCulture);
            }
        }
        
        public static string WasThe {
            get {
                return ResourceManager.GetString("WasThe", resourceCulture);
            }
        }
        
        public static string Watermark {
            get {
                return ResourceManager.GetString("Watermark", resourceCulture);
            }
        }
        
        public static string WebAddress {
            get {
                return ResourceManager.GetString("WebAddress", resourceCulture);
            }
        }
        
        public static string WebClipping {
            get {
                return ResourceManager.GetString("WebClipping", resourceCulture);
            }
        }
        
        public static string WebLink {
            get {
                return ResourceManager.GetString("WebLink", resourceCulture);
            }
        }
        
        public static string WebLinkAddDlgTitle {
            get {
                return ResourceManager.GetString("WebLinkAddDlgTitle", resourceCulture);
            }
        }
        
        public static string WebLinkEditDlgTitle {
            get {
                return ResourceManager.GetString("WebLinkEditDlgTitle", resourceCulture);
            }
        }
        
        public static string WebMerge {
            get {
                return ResourceManager.GetString("WebMerge", resourceCulture);
            }
        }
        
        public static string WebSearchFavoriteSites {
            get {
                return ResourceManager.GetString("WebSearchFavoriteSites", resourceCulture);
            }
        }
        
        public static string WebSearchOtherSites {
            get {
                return ResourceManager.GetString("WebSearchOtherSites", resourceCulture);
            }
        }
        
        public static string WebSearchTGNSites {
            get {
                return ResourceManager.GetString("WebSearchTGNSites", resourceCulture);
            }
        }
        
        public static string Welcome {
            get {
                return ResourceManager.GetString("Welcome", resourceCulture);
            }
        }
        
        public static string WelcomeToTheConnectWorkspace {
            get {
                return ResourceManager.GetString("WelcomeToTheConnectWorkspace", resourceCulture);
            }
        }
        
        public static string WelcomeToTreeVault {
            get {
                return ResourceManager.GetString("WelcomeToTreeVault", resourceCulture);
            }
        }
        
        public static string WelcomeToTreeVaultNoExclamation {
            get {
                return ResourceManager.GetString("WelcomeToTreeVaultNoExclamation", resourceCulture);
            }
        }
        
        public static string WelcomeToTreeVaultText {
            get {
                return ResourceManager.GetString("WelcomeToTreeVaultText", resourceCulture);
            }
        }
        
        public static string WelcomeTVLearnMore {
            get {
                return ResourceManager.GetString("WelcomeTVLearnMore", resourceCulture);
            }
        }
        
        public static string WhenSetToSynchronizeAutomaticallyFTMWillCheckForChangesAndSynchronizeAutomatically {
            get {
                return ResourceManager.GetString("WhenSetToSynchronizeAutomaticallyFTMWillCheckForChangesAndSynchronizeAutomatically", resourceCulture);
            }
        }
        
        public static string Wife {
            get {
                return ResourceManager.GetString("Wife", resourceCulture);
            }
        }
        
        public static string WindowsContactFolder {
            get {
                return ResourceManager.GetString("WindowsContactFolder", resourceCulture);
            }
        }
        
        public static string WindowsPeople {
            get {
                return ResourceManager.GetString("WindowsPeople", resourceCulture);
            }
        }
        
        public static string WindowTitle {
            get {
                return ResourceManager.GetString("WindowTitle", resourceCulture);
            }
        }
        
        public static string WindowTitleBlank {
            get {
                return ResourceManager.GetString("WindowTitleBlank", resourceCulture);
            }
        }
        
        public static string WithWebClippingEnabledYouCanCollectInformationFromTheWebsiteAboveByNN {
            get {
                return ResourceManager.GetString("WithWebClippingEnabledYouCanCollectInformationFromTheWebsiteAboveByNN", resourceCulture);
            }
        }
        
        public static string WorkingOffline {
            get {
                return ResourceManager.GetString("WorkingOffline", resourceCulture);
            }
        }
        
        public static string WorldHistory {
            get {
                return ResourceManager.GetString("WorldHistory", resourceCulture);
            }
        }
        
        public static string WorldHistoryTimelineCategory {
            get {
                return ResourceManager.GetString("WorldHistoryTimelineCategory", resourceCulture);
            }
        }
        
        public static string WritingToCd {
            get {
                return ResourceManager.GetString("WritingToCd", resourceCulture);
            }
        }
        
        public static string WrongFtwFormat {
            get {
                return ResourceManager.GetString("WrongFtwFormat", resourceCulture);
            }
        }
        
        public static string X_fact {
            get {
                return ResourceManager.GetString("X_fact", resourceCulture);
            }
        }
        
        public static string Year {
            get {
                return ResourceManager.GetString("Year", resourceCulture);
            }
        }
        
        public static string YearsMonthsDays {
            get {
                return ResourceManager.GetString("YearsMonthsDays", resourceCulture);
            }
        }
        
        public static string Yes {
            get {
                return ResourceManager.GetString("Yes", resourceCulture);
            }
        }
        
        public static string YesItsAMatch {
            get {
                return ResourceManager.GetString("YesItsAMatch", resourceCulture);
            }
        }
        
        public static string Yesterday {
            get {
                return ResourceManager.GetString("Yesterday", resourceCulture);
            }
        }
        
        public static string YesterdayAt {
            get {
                return ResourceManager.GetString("YesterdayAt", resourceCulture);
            }
        }
        
        public static string YouCanAccessYourTreeFromAnyInternetConnection {
            get {
                return ResourceManager.GetString("YouCanAccessYourTreeFromAnyInternetConnection", resourceCulture);
            }
        }
        
        public static string YouCanChangeThePasswordAnytimeInTheTreeVaultMenu {
            get {
                return ResourceManager.GetString("YouCanChangeThePasswordAnytimeInTheTreeVaultMenu", resourceCulture);
            }
        }
        
        public static string YouCannotDeleteTheLastPersonInYourTree {
            get {
                return ResourceManager.GetString("YouCannotDeleteTheLastPersonInYourTree", resourceCulture);
            }
        }
        
        public static string YouCannotSyncYourTreeBecausePrivatizeFileOptionHasBeenSelected {
            get {
                return ResourceManager.GetString("YouCannotSyncYourTreeBecausePrivatizeFileOptionHasBeenSelected", resourceCulture);
            }
        }
        
        public static string YouCanSeeYourFTMTreeStartFillingUpWithHintsThatArentJustAComputersBestGuess {
            get {
                return ResourceManager.GetString("YouCanSeeYourFTMTreeStartFillingUpWithHintsThatArentJustAComputersBestGuess", resourceCulture);
            }
        }
        
        public static string YouCanShareYourTreePubliclyOrWithOnlyThoseYouInvite {
            get {
                return ResourceManager.GetString("YouCanShareYourTreePubliclyOrWithOnlyThoseYouInvite", resourceCulture);
            }
        }
        
        public static string YouCantInviteYourself {
            get {
                return ResourceManager.GetString("YouCantInviteYourself", resourceCulture);
            }
        }
        
        public static string YouDoNotHaveAdminRights {
            get {
                return ResourceManager.GetString("YouDoNotHaveAdminRights", resourceCulture);
            }
        }
        
        public static string YouDoNotHaveRightsDirectory {
            get {
                return ResourceManager.GetString("YouDoNotHaveRightsDirectory", resourceCulture);
            }
        }
        
        public static string YouGatheredForThe {
            get {
                return ResourceManager.GetString("YouGatheredForThe", resourceCulture);
            }
        }
        
        public static string YouHaveDefinedCustomCoordinatesForThisPlace {
            get {
                return ResourceManager.GetString("YouHaveDefinedCustomCoordinatesForThisPlace", resourceCulture);
            }
        }
        
        public static string YouHaveRequestedToCancelTheCurrentSyncProcess {
            get {
                return ResourceManager.GetString("YouHaveRequestedToCancelTheCurrentSyncProcess", resourceCulture);
            }
        }
        
        public static string YouMustChooseACategory {
            get {
                return ResourceManager.GetString("YouMustChooseACategory", resourceCulture);
            }
        }
        
        public static string YouMustHaveAtLeastOneFactIncluded {
            get {
                return ResourceManager.GetString("YouMustHaveAtLeastOneFactIncluded", resourceCulture);
            }
        }
        
        public static string YourCopyOfFamilyTreeMakerIsUpToDate {
            get {
                return ResourceManager.GetString("YourCopyOfFamilyTreeMakerIsUpToDate", resourceCulture);
            }
        }
        
        public static string YourDriveHasBeenDisconnected {
            get {
                return ResourceManager.GetString("YourDriveHasBeenDisconnected", resourceCulture);
            }
        }
        
        public static string YourselfDialogText1 {
            get {
                return ResourceManager.GetString("YourselfDialogText1", resourceCulture);
            }
        }
        
        public static string YourselfDialogText2 {
            get {
                return ResourceManager.GetString("YourselfDialogText2", resourceCulture);
            }
        }
        
        public static string YourselfDialogText2_1 {
            get {
                return ResourceManager.GetString("YourselfDialogText2_1", resourceCulture);
            }
        }
        
        public static string YourselfDialogText3 {
            get {
                return ResourceManager.GetString("YourselfDialogText3", resourceCulture);
            }
        }
        
        public static string YourselfDialogText4 {
            get {
                return ResourceManager.GetString("YourselfDialogText4", resourceCulture);
            }
        }
        
        public static string YourselfDialogText5 {
            get {
                return ResourceManager.GetString("YourselfDialogText5", resourceCulture);
            }
        }
        
        public static string YourselfDialogText6 {
            get {
                return ResourceManager.GetString("YourselfDialogText6", resourceCulture);
            }
        }
        
        public static string YourselfDialogTitle {
            get {
                return ResourceManager.GetString("YourselfDialogTitle", resourceCulture);
            }
        }
        
        public static string YourTreeWillBeFilteredToFindAllLivingRelativesOverTheAgeOf14SoYouCanInviteThemAsGuests_ {
            get {
                return ResourceManager.GetString("YourTreeWillBeFilteredToFindAllLivingRelativesOverTheAgeOf14SoYouCanInviteThemAsGuests.", resourceCulture);
            }
        }
        
        public static string YourTreeWillBeFilteredToFindLivingRelatives {
            get {
                return ResourceManager.GetString("YourTreeWillBeFilteredToFindLivingRelatives", resourceCulture);
            }
        }
        
        public static string Zoom {
            get {
                return ResourceManager.GetString("Zoom", resourceCulture);
            }
        }
        
        public static string Zoom100 {
            get {
                return ResourceManager.GetString("Zoom100", resourceCulture);
            }
        }
        
        public static string Zoom150 {
            get {
                return ResourceManager.GetString("Zoom150", resourceCulture);
            }
        }
        
        public static string Zoom200 {
            get {
                return ResourceManager.GetString("Zoom200", resourceCulture);
            }
        }
        
        public static string Zoom25 {
            get {
                return ResourceManager.GetString("Zoom25", resourceCulture);
            }
        }
        
        public static string Zoom300 {
            get {
                return ResourceManager.GetString("Zoom300", resourceCulture);
            }
        }
        
        public static string Zoom400 {
            get {
                return ResourceManager.GetString("Zoom400", resourceCulture);
            }
        }
        
        public static string Zoom50 {
            get {
                return ResourceManager.GetString("Zoom50", resourceCulture);
            }
        }
        
        public static string Zoom75 {
            get {
                return ResourceManager.GetString("Zoom75", resourceCulture);
            }
        }
        
        public static string ZoomIn {
            get {
                return ResourceManager.GetString("ZoomIn", resourceCulture);
            }
        }
        
        public static string ZoomOut {
            get {
                return ResourceManager.GetString("ZoomOut", resourceCulture);
            }
        }
        
        public static string RestartFTMAndTryAgain {
            get {
                return ResourceManager.GetString("RestartFTMAndTryAgain", resourceCulture);
            }
        }
        
        public static string BackUpTheTreeBeforeSorting {
            get {
                return ResourceManager.GetString("BackUpTheTreeBeforeSorting", resourceCulture);
            }
        }
        
        public static string ColorCoding {
            get {
                return ResourceManager.GetString("ColorCoding", resourceCulture);
            }
        }
    }
}
