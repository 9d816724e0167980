namespace FTM.Shared {
    public partial class GlobalStrings {
        
        public static string ThisIsARandomlyGeneratedPassword {
            get {
                return ResourceManager.GetString("ThisIsARandomlyGeneratedPassword", resourceCulture);
            }
        }

        public static string ThisIsNotAValidPlaceName {
            get {
                return ResourceManager.GetString("ThisIsNotAValidPlaceName", resourceCulture);
            }
        }
        
        public static string ThisMediaFileCannotBeOpenedDueToAnUnsupportedFormatOrOtherIssues {
            get {
                return ResourceManager.GetString("ThisMediaFileCannotBeOpenedDueToAnUnsupportedFormatOrOtherIssues", resourceCulture);
            }
        }
        
        public static string ThisPerson {
            get {
                return ResourceManager.GetString("ThisPerson", resourceCulture);
            }
        }
        
        public static string ThumbnailSize {
            get {
                return ResourceManager.GetString("ThumbnailSize", resourceCulture);
            }
        }
        
        public static string TimeProblemText {
            get {
                return ResourceManager.GetString("TimeProblemText", resourceCulture);
            }
        }
        
        public static string TimeProblemTitle {
            get {
                return ResourceManager.GetString("TimeProblemTitle", resourceCulture);
            }
        }
        
        public static string TipsTooltip {
            get {
                return ResourceManager.GetString("TipsTooltip", resourceCulture);
            }
        }
        
        public static string TipsWindowTitle {
            get {
                return ResourceManager.GetString("TipsWindowTitle", resourceCulture);
            }
        }
        
        public static string TitleCannotBeBlank {
            get {
                return ResourceManager.GetString("TitleCannotBeBlank", resourceCulture);
            }
        }
        
        public static string TitleOfSource {
            get {
                return ResourceManager.GetString("TitleOfSource", resourceCulture);
            }
        }
        
        public static string TitleOfSourceInSentence {
            get {
                return ResourceManager.GetString("TitleOfSourceInSentence", resourceCulture);
            }
        }
        
        public static string TM {
            get {
                return ResourceManager.GetString("TM", resourceCulture);
            }
        }
        
        public static string To {
            get {
                return ResourceManager.GetString("To", resourceCulture);
            }
        }

        public static string ToCompleteTheCreationOfYourFreeTreeVaultAccount {
            get {
                return ResourceManager.GetString("ToCompleteTheCreationOfYourFreeTreeVaultAccount", resourceCulture);
            }
        }
        
        public static string Today {
            get {
                return ResourceManager.GetString("Today", resourceCulture);
            }
        }
        
        public static string TodayAt {
            get {
                return ResourceManager.GetString("TodayAt", resourceCulture);
            }
        }
        
        public static string ToLearnMoreAboutMergingFamilySearchHistoricalRecordsWithYourTreeClick {
            get {
                return ResourceManager.GetString("ToLearnMoreAboutMergingFamilySearchHistoricalRecordsWithYourTreeClick", resourceCulture);
            }
        }
        
        public static string ToMergeFamilySearchHistoricalRecords {
            get {
                return ResourceManager.GetString("ToMergeFamilySearchHistoricalRecords", resourceCulture);
            }
        }
        
        public static string TooltipCancel {
            get {
                return ResourceManager.GetString("TooltipCancel", resourceCulture);
            }
        }
        
        public static string TooltipChooseSpouse {
            get {
                return ResourceManager.GetString("TooltipChooseSpouse", resourceCulture);
            }
        }
        
        public static string TooltipContinueDataEntry {
            get {
                return ResourceManager.GetString("TooltipContinueDataEntry", resourceCulture);
            }
        }
        
        public static string TooltipEditMarriage {
            get {
                return ResourceManager.GetString("TooltipEditMarriage", resourceCulture);
            }
        }
        
        public static string TooltipMoveChildDown {
            get {
                return ResourceManager.GetString("TooltipMoveChildDown", resourceCulture);
            }
        }
        
        public static string TooltipMoveChildUp {
            get {
                return ResourceManager.GetString("TooltipMoveChildUp", resourceCulture);
            }
        }
        
        public static string TooltipOk {
            get {
                return ResourceManager.GetString("TooltipOk", resourceCulture);
            }
        }
        
        public static string TooltipShowBlendedFamilies {
            get {
                return ResourceManager.GetString("TooltipShowBlendedFamilies", resourceCulture);
            }
        }
        
        public static string TooltipSortChildren {
            get {
                return ResourceManager.GetString("TooltipSortChildren", resourceCulture);
            }
        }
        
        public static string ToolToCollectInformationFromTheWebsite {
            get {
                return ResourceManager.GetString("ToolToCollectInformationFromTheWebsite", resourceCulture);
            }
        }
        
        public static string TooManyGhosts {
            get {
                return ResourceManager.GetString("TooManyGhosts", resourceCulture);
            }
        }
        
        public static string ToReturnToTheMatchedPersonInFamilyTreeMaker {
            get {
                return ResourceManager.GetString("ToReturnToTheMatchedPersonInFamilyTreeMaker", resourceCulture);
            }
        }
        
        public static string TotalMatchProgress {
            get {
                return ResourceManager.GetString("TotalMatchProgress", resourceCulture);
            }
        }
        
        public static string TotalMergeProgress {
            get {
                return ResourceManager.GetString("TotalMergeProgress", resourceCulture);
            }
        }
        
        public static string TotalProgress {
            get {
                return ResourceManager.GetString("TotalProgress", resourceCulture);
            }
        }
        
        public static string ToUseTheConnectWorkspacePleaseCreateAnAntennaTree {
            get {
                return ResourceManager.GetString("ToUseTheConnectWorkspacePleaseCreateAnAntennaTree", resourceCulture);
            }
        }
        
        public static string ToUseTheConnectWorkspacePleaseOpenYourSourceTreeOrCreateANewAntennaTree {
            get {
                return ResourceManager.GetString("ToUseTheConnectWorkspacePleaseOpenYourSourceTreeOrCreateANewAntennaTree", resourceCulture);
            }
        }
        
        public static string TrackBarGenerationsFormat {
            get {
                return ResourceManager.GetString("TrackBarGenerationsFormat", resourceCulture);
            }
        }
        
        public static string Transcript {
            get {
                return ResourceManager.GetString("Transcript", resourceCulture);
            }
        }
        
        public static string TranscriptLabel {
            get {
                return ResourceManager.GetString("TranscriptLabel", resourceCulture);
            }
        }
        
        public static string Transferred {
            get {
                return ResourceManager.GetString("Transferred", resourceCulture);
            }
        }
        
        public static string Tree {
            get {
                return ResourceManager.GetString("Tree", resourceCulture);
            }
        }
        
        public static string TreeBrowser_FilterTitle {
            get {
                return ResourceManager.GetString("TreeBrowser_FilterTitle", resourceCulture);
            }
        }
        
        public static string TreeChartFor {
            get {
                return ResourceManager.GetString("TreeChartFor", resourceCulture);
            }
        }


        public static string TreeDashboardMenuItem {
            get {
                return ResourceManager.GetString("TreeDashboardMenuItem", resourceCulture);
            }
        }
        
        public static string TreeDashboardWindowTitle {
            get {
                return ResourceManager.GetString("TreeDashboardWindowTitle", resourceCulture);
            }
        }
        
        public static string TreeFilters_All {
            get {
                return ResourceManager.GetString("TreeFilters_All", resourceCulture);
            }
        }
        
        public static string TreeFilters_FenberaLinked {
            get {
                return ResourceManager.GetString("TreeFilters_FenberaLinked", resourceCulture);
            }
        }
        
        public static string TreeFilters_Backups {
            get {
                return ResourceManager.GetString("TreeFilters_Backups", resourceCulture);
            }
        }
        
        public static string TreeFilters_Ftm {
            get {
                return ResourceManager.GetString("TreeFilters_Ftm", resourceCulture);
            }
        }
        
        public static string TreeFilters_Gedcom {
            get {
                return ResourceManager.GetString("TreeFilters_Gedcom", resourceCulture);
            }
        }
        
        public static string TreeFilters_TreeVaultLinked {
            get {
                return ResourceManager.GetString("TreeFilters_TreeVaultLinked", resourceCulture);
            }
        }
        
        public static string TreeIndex_AllLivingPeople {
            get {
                return ResourceManager.GetString("TreeIndex_AllLivingPeople", resourceCulture);
            }
        }
        
        public static string TreeIndex_ExtendedFamily {
            get {
                return ResourceManager.GetString("TreeIndex_ExtendedFamily", resourceCulture);
            }
        }
        
        public static string TreeIndex_FilterAllLiving {
            get {
                return ResourceManager.GetString("TreeIndex_FilterAllLiving", resourceCulture);
            }
        }
        
        public static string TreeIndex_FilterNotSelected {
            get {
                return ResourceManager.GetString("TreeIndex_FilterNotSelected", resourceCulture);
            }
        }
        
        public static string TreeIndex_FilterSelected {
            get {
                return ResourceManager.GetString("TreeIndex_FilterSelected", resourceCulture);
            }
        }
        
        public static string TreeIndex_ImmediateFamily {
            get {
                return ResourceManager.GetString("TreeIndex_ImmediateFamily", resourceCulture);
            }
        }
        
        public static string TreeIndexDialog_DialogTitle {
            get {
                return ResourceManager.GetString("TreeIndexDialog_DialogTitle", resourceCulture);
            }
        }
        
        public static string TreeIndexDialog_Find {
            get {
                return ResourceManager.GetString("TreeIndexDialog_Find", resourceCulture);
            }
        }
        
        public static string TreeIndexDialog_ShowOnlyLivingPeople {
            get {
                return ResourceManager.GetString("TreeIndexDialog_ShowOnlyLivingPeople", resourceCulture);
            }
        }
        
        public static string TreeMatchTabExplanationText {
            get {
                return ResourceManager.GetString("TreeMatchTabExplanationText", resourceCulture);
            }
        }

        public static string TreeMatchTabExplanationTitle {
            get {
                return ResourceManager.GetString("TreeMatchTabExplanationTitle", resourceCulture);
            }
        }
        
        public static string TreeMatchTabOwnerExplanationText {
            get {
                return ResourceManager.GetString("TreeMatchTabOwnerExplanationText", resourceCulture);
            }
        }
        
        public static string TreeMatchTabOwnerExplanationTitle {
            get {
                return ResourceManager.GetString("TreeMatchTabOwnerExplanationTitle", resourceCulture);
            }
        }
        
        public static string TreeName {
            get {
                return ResourceManager.GetString("TreeName", resourceCulture);
            }
        }
        
        public static string TreeNameHasInvalidCharsFormat {
            get {
                return ResourceManager.GetString("TreeNameHasInvalidCharsFormat", resourceCulture);
            }
        }

        public static string TreesAreInSync {
            get {
                return ResourceManager.GetString("TreesAreInSync", resourceCulture);
            }
        }
        
        public static string TreesAreSynchronizing {
            get {
                return ResourceManager.GetString("TreesAreSynchronizing", resourceCulture);
            }
        }
        
        public static string TreesExplorer_AllFiles {
            get {
                return ResourceManager.GetString("TreesExplorer_AllFiles", resourceCulture);
            }
        }
        
        public static string TreesExplorer_Fenbera {
            get {
                return ResourceManager.GetString("TreesExplorer_Fenbera", resourceCulture);
            }
        }
        
        public static string TreesExplorer_FtmFolder {
            get {
                return ResourceManager.GetString("TreesExplorer_FtmFolder", resourceCulture);
            }
        }
        
        public static string TreesExplorer_Recent {
            get {
                return ResourceManager.GetString("TreesExplorer_Recent", resourceCulture);
            }
        }
        
        public static string TreeSharePersonStatus_Invited {
            get {
                return ResourceManager.GetString("TreeSharePersonStatus_Invited", resourceCulture);
            }
        }
        
        public static string TreeSharePersonStatus_Joined {
            get {
                return ResourceManager.GetString("TreeSharePersonStatus_Joined", resourceCulture);
            }
        }

        public static string TreeSharePersonStatus_Pending {
            get {
                return ResourceManager.GetString("TreeSharePersonStatus_Pending", resourceCulture);
            }
        }

        public static string TreeSharePersonStatus_Rejected {
            get {
                return ResourceManager.GetString("TreeSharePersonStatus_Rejected", resourceCulture);
            }
        }
        
        public static string TreeSharing_AddGuestsButton {
            get {
                return ResourceManager.GetString("TreeSharing_AddGuestsButton", resourceCulture);
            }
        }

        public static string TreeSharing_AddToGuestList {
            get {
                return ResourceManager.GetString("TreeSharing_AddToGuestList", resourceCulture);
            }
        }
        
        public static string TreeSharing_AddToGuestListButton {
            get {
                return ResourceManager.GetString("TreeSharing_AddToGuestListButton", resourceCulture);
            }
        }
        
        public static string TreeSharing_DeleteStopAccessButton {
            get {
                return ResourceManager.GetString("TreeSharing_DeleteStopAccessButton", resourceCulture);
            }
        }
        
        public static string TreeSharing_Done {
            get {
                return ResourceManager.GetString("TreeSharing_Done", resourceCulture);
            }
        }
        
        public static string TreeSharing_EditGuestInformation {
            get {
                return ResourceManager.GetString("TreeSharing_EditGuestInformation", resourceCulture);
            }
        }
        
        public static string TreeSharing_HelpButton {
            get {
                return ResourceManager.GetString("TreeSharing_HelpButton", resourceCulture);
            }
        }
        
        public static string TreeSharing_InviteGuestsToYourAntennaTree {
            get {
                return ResourceManager.GetString("TreeSharing_InviteGuestsToYourAntennaTree", resourceCulture);
            }
        }
        
        public static string TreeSharing_MarkAsDone {
            get {
                return ResourceManager.GetString("TreeSharing_MarkAsDone", resourceCulture);
            }
        }
        
        public static string TreeSharing_RemoveFromGuestListButton {
            get {
                return ResourceManager.GetString("TreeSharing_RemoveFromGuestListButton", resourceCulture);
            }
        }
        
        public static string TreeSharing_RemoveFromListButton {
            get {
                return ResourceManager.GetString("TreeSharing_RemoveFromListButton", resourceCulture);
            }
        }
        
        public static string TreeSharing_ResendInvitation {
            get {
                return ResourceManager.GetString("TreeSharing_ResendInvitation", resourceCulture);
            }
        }
        
        public static string TreeSharing_SendInvitationEllipsis {
            get {
                return ResourceManager.GetString("TreeSharing_SendInvitationEllipsis", resourceCulture);
            }
        }
        
        public static string TreeSharing_ShowHidden {
            get {
                return ResourceManager.GetString("TreeSharing_ShowHidden", resourceCulture);
            }
        }
        
        public static string TreeSharing_StopAccessButton {
            get {
                return ResourceManager.GetString("TreeSharing_StopAccessButton", resourceCulture);
            }
        }
        
        public static string TreeSharing_UseAddressListElipsis {
            get {
                return ResourceManager.GetString("TreeSharing_UseAddressListElipsis", resourceCulture);
            }
        }
        
        public static string TreeSharing_UseTreeIndexElipsis {
            get {
                return ResourceManager.GetString("TreeSharing_UseTreeIndexElipsis", resourceCulture);
            }
        }
        
        public static string TreeSharingPersonStatus_InvitationAccepted {
            get {
                return ResourceManager.GetString("TreeSharingPersonStatus_InvitationAccepted", resourceCulture);
            }
        }
        
        public static string TreeSharingPersonStatus_Invited {
            get {
                return ResourceManager.GetString("TreeSharingPersonStatus_Invited", resourceCulture);
            }
        }
        
        public static string TreeSharingPersonStatus_Joined {
            get {
                return ResourceManager.GetString("TreeSharingPersonStatus_Joined", resourceCulture);
            }
        }
        
        public static string TreeSharingPersonStatus_Rejected {
            get {
                return ResourceManager.GetString("TreeSharingPersonStatus_Rejected", resourceCulture);
            }
        }
        
        public static string TreeSharingWorkspaceButtonText {
            get {
                return ResourceManager.GetString("TreeSharingWorkspaceButtonText", resourceCulture);
            }
        }
        
        public static string TreeSharingWorkspaceButtonToolTip {
            get {
                return ResourceManager.GetString("TreeSharingWorkspaceButtonToolTip", resourceCulture);
            }
        }
        
        public static string TreesOnlySynchronizeWhenYouManuallyChooseToSynchronizeManually {
            get {
                return ResourceManager.GetString("TreesOnlySynchronizeWhenYouManuallyChooseToSynchronizeManually", resourceCulture);
            }
        }
        
        public static string TreeSyncNotAvailable {
            get {
                return ResourceManager.GetString("TreeSyncNotAvailable", resourceCulture);
            }
        }
        
        public static string TreeValuesDonTMatch {
            get {
                return ResourceManager.GetString("TreeValuesDonTMatch", resourceCulture);
            }
        }
        
        public static string TreeVault {
            get {
                return ResourceManager.GetString("TreeVault", resourceCulture);
            }
        }

        public static string TreeVault_Cloud_Services {
            get {
                return ResourceManager.GetString("TreeVault Cloud Services", resourceCulture);
            }

        }
        
        public static string TreeVault_DoNotAlertAboutThisIssue {
            get {
                return ResourceManager.GetString("TreeVault_DoNotAlertAboutThisIssue", resourceCulture);
            }
        }
        
        public static string TreeVault_FindFTMTree {
            get {
                return ResourceManager.GetString("TreeVault_FindFTMTree", resourceCulture);
            }
        }
        
        public static string TreeVault_FreeUpperCase {
            get {
                return ResourceManager.GetString("TreeVault_FreeUpperCase", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeFound {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeFound", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeFound_Description {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeFound_Description", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Body1 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Body1", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Body2 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Body2", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Body3 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Body3", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Body4 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Body4", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Body5 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Body5", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Body6 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Body6", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Body7 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Body7", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Body8 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Body8", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Body9 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Body9", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Description1 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Description1", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Description2 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Description2", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Description3 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Description3", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Description4 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Description4", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Description5 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Description5", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Header1 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Header1", resourceCulture);
            }
        }
        
        public static string TreeVault_FRMTreeNotFound_Header2 {
            get {
                return ResourceManager.GetString("TreeVault_FRMTreeNotFound_Header2", resourceCulture);
            }
        }
        
        public static string TreeVault_GetMoreInfoAboutSubscriptions {
            get {
                return ResourceManager.GetString("TreeVault_GetMoreInfoAboutSubscriptions", resourceCulture);
            }
        }
        
        public static string TreeVault_HasNoSubscription {
            get {
                return ResourceManager.GetString("TreeVault_HasNoSubscription", resourceCulture);
            }
        }

        public static string TreeVault_InvitationEmailDoesnotExist {
            get {
                return ResourceManager.GetString("TreeVault_InvitationEmailDoesnotExist", resourceCulture);
            }
        }
        
        public static string TreeVault_InvitationSendError {
            get {
                return ResourceManager.GetString("TreeVault_InvitationSendError", resourceCulture);
            }
        }
        
        public static string TreeVault_InvitationSendErrorFormat {
            get {
                return ResourceManager.GetString("TreeVault_InvitationSendErrorFormat", resourceCulture);
            }
        }
        
        public static string TreeVault_InvitationSentFormat {
            get {
                return ResourceManager.GetString("TreeVault_InvitationSentFormat", resourceCulture);
            }
        }
        
        public static string TreeVault_LearnMoreAboutSubscriprtionsLinkText {
            get {
                return ResourceManager.GetString("TreeVault_LearnMoreAboutSubscriprtionsLinkText", resourceCulture);
            }
        }
        
        public static string TreeVault_LogoutWhileDownload {
            get {
                return ResourceManager.GetString("TreeVault_LogoutWhileDownload", resourceCulture);
            }
        }
        
        public static string TreeVault_LogoutWhileUpload {
            get {
                return ResourceManager.GetString("TreeVault_LogoutWhileUpload", resourceCulture);
            }
        }
        
        public static string TreeVault_RestoreFromTreeVault {
            get {
                return ResourceManager.GetString("TreeVault_RestoreFromTreeVault", resourceCulture);
            }
        }
        
        public static string TreeVault_StayWithTreeVaultMessage {
            get {
                return ResourceManager.GetString("TreeVault_StayWithTreeVaultMessage", resourceCulture);
            }
        }
        
        public static string TreeVault_StayWithTreeVaultTitle {
            get {
                return ResourceManager.GetString("TreeVault_StayWithTreeVaultTitle", resourceCulture);
            }
        }

        public static string TreeVault_SubscriptionHasExpired {
            get {
                return ResourceManager.GetString("TreeVault_SubscriptionHasExpired", resourceCulture);
            }
        }
        
        public static string TreeVault_Tree_SharingWindowTitle {
            get { return ResourceManager.GetString("TreeVault Tree SharingWindowTitle", resourceCulture); }
        }
        
        public static string TreeVault_TreeIsBeingDownloadedFromTreeVaultTitle {
            get {
                return ResourceManager.GetString("TreeVault_TreeIsBeingDownloadedFromTreeVaultTitle", resourceCulture);
            }
        }
        
        public static string TreeVault_TreeSharing {
            get {
                return ResourceManager.GetString("TreeVault_TreeSharing", resourceCulture);
            }
        }


        public static string TreeVault_TrialExpiredTitle {
            get {
                return ResourceManager.GetString("TreeVault_TrialExpiredTitle", resourceCulture);
            }
        }
        
        public static string TreeVault_TrialSubscriptionExpiredMessage1 {
            get {
                return ResourceManager.GetString("TreeVault_TrialSubscriptionExpiredMessage1", resourceCulture);
            }
        }
        
        public static string TreeVault_TrialSubscriptionExpiredMessage2 {
            get {
                return ResourceManager.GetString("TreeVault_TrialSubscriptionExpiredMessage2", resourceCulture);
            }
        }
        
        public static string TreeVaultAccountManager {
            get {
                return ResourceManager.GetString("TreeVaultAccountManager", resourceCulture);
            }
        }
        
        public static string TreeVaultAccountManagerNOKTitle {
            get {
                return ResourceManager.GetString("TreeVaultAccountManagerNOKTitle", resourceCulture);
            }
        }
        
        public static string TreeVaultAccountReached {
            get {
                return ResourceManager.GetString("TreeVaultAccountReached", resourceCulture);
            }
        }
        
        public static string TreeVaultAnnouncements {
            get {
                return ResourceManager.GetString("TreeVaultAnnouncements", resourceCulture);
            }
        }
        
        public static string TreeVaultAntennaTree {
            get {
                return ResourceManager.GetString("TreeVaultAntennaTree", resourceCulture);
            }
        }
        
        public static string TreeVaultAntennaTreeIsBusy {
            get {
                return ResourceManager.GetString("TreeVaultAntennaTreeIsBusy", resourceCulture);
            }
        }
        
        public static string TreeVaultBackupSettingBackupText {
            get {
                return ResourceManager.GetString("TreeVaultBackupSettingBackupText", resourceCulture);
            }
        }
        
        public static string TreeVaultBenefit0 {
            get {
                return ResourceManager.GetString("TreeVaultBenefit0", resourceCulture);
            }
        }
        
        public static string TreeVaultBenefit1 {
            get {
                return ResourceManager.GetString("TreeVaultBenefit1", resourceCulture);
            }
        }
        
        public static string TreeVaultBenefit2 {
            get {
                return ResourceManager.GetString("TreeVaultBenefit2", resourceCulture);
            }
        }
        
        public static string TreeVaultBenefit3 {
            get {
                return ResourceManager.GetString("TreeVaultBenefit3", resourceCulture);
            }
        }
        
        public static string TreeVaultBusy {
            get {
                return ResourceManager.GetString("TreeVaultBusy", resourceCulture);
            }
        }
        
        public static string TreeVaultBusyDescription {
            get {
                return ResourceManager.GetString("TreeVaultBusyDescription", resourceCulture);
            }
        }
        
        public static string TreeVaultButton_IncludeMedia {
            get {
                return ResourceManager.GetString("TreeVaultButton_IncludeMedia", resourceCulture);
            }
        }
        
        public static string TreeVaultButton_IncludeMediaElipsis {
            get {
                return ResourceManager.GetString("TreeVaultButton_IncludeMediaElipsis", resourceCulture);
            }
        }
        
        public static string TreeVaultCannotDeleteBeingUpdatedTree {
            get {
                return ResourceManager.GetString("TreeVaultCannotDeleteBeingUpdatedTree", resourceCulture);
            }
        }
        
        public static string TreeVaultChangesNotSavedMessage {
            get {
                return ResourceManager.GetString("TreeVaultChangesNotSavedMessage", resourceCulture);
            }
        }
        
        public static string TreeVaultChooseEmails {
            get {
                return ResourceManager.GetString("TreeVaultChooseEmails", resourceCulture);
            }
        }
        
        public static string TreeVaultCloud {
            get {
                return ResourceManager.GetString("TreeVaultCloud", resourceCulture);
            }
        }
        
        public static string TreeVaultCloudServices {
            get {
                return ResourceManager.GetString("TreeVaultCloudServices", resourceCulture);
            }
        }
        
        public static string TreeVaultCloudServicesNeedYourHelp {
            get {
                return ResourceManager.GetString("TreeVaultCloudServicesNeedYourHelp", resourceCulture);
            }

        }
        
        public static string TreeVaultCloudServicesNeedYourHelpDownloadBody {
            get {
                return ResourceManager.GetString("TreeVaultCloudServicesNeedYourHelpDownloadBody", resourceCulture);
            }
        }
        
        public static string TreeVaultCloudServicesNeedYourHelpUpdateBody {
            get {
                return ResourceManager.GetString("TreeVaultCloudServicesNeedYourHelpUpdateBody", resourceCulture);
            }
        }
        
        public static string TreeVaultCloudServicesNeedYourHelpUploadBody {
            get {
                return ResourceManager.GetString("TreeVaultCloudServicesNeedYourHelpUploadBody", resourceCulture);
            }
        }
        
        public static string TreeVaultCloudTree {
            get {
                return ResourceManager.GetString("TreeVaultCloudTree", resourceCulture);
            }
        }
        
        public static string TreeVaultCompareDbOperationFailedMessage {
            get {
                return ResourceManager.GetString("TreeVaultCompareDbOperationFailedMessage", resourceCulture);
            }
        }
        
        public static string TreeVaultCopyDownloadSuccess {
            get {
                return ResourceManager.GetString("TreeVaultCopyDownloadSuccess", resourceCulture);
            }
        }
        
        public static string TreeVaultCopyTV {
            get {
                return ResourceManager.GetString("TreeVaultCopyTV", resourceCulture);
            }
        }
        
        public static string TreeVaultErrorCaption {
            get {
                return ResourceManager.GetString("TreeVaultErrorCaption", resourceCulture);
            }
        }
        
        public static string TreeVaultID {
            get {
                return ResourceManager.GetString("TreeVaultID", resourceCulture);
            }
        }
        
        public static string TreeVaultIDPassword {
            get {
                return ResourceManager.GetString("TreeVaultIDPassword", resourceCulture);
            }
        }
        
        public static string TreeVaultIndicatorStorageSizeExceeded {
            get {
                return ResourceManager.GetString("TreeVaultIndicatorStorageSizeExceeded", resourceCulture);
            }
        }
        
        public static string TreeVaultIndicatorUsageText {
            get {
                return ResourceManager.GetString("TreeVaultIndicatorUsageText", resourceCulture);
            }
        }
        
        public static string TreeVaultLiveChat {
            get {
                return ResourceManager.GetString("TreeVaultLiveChat", resourceCulture);
            }
        }
        
        public static string TreeVaultLoginButton {
            get {
                return ResourceManager.GetString("TreeVaultLoginButton", resourceCulture);
            }
        }
        
        public static string TreeVaultLoginInfo {
            get {
                return ResourceManager.GetString("TreeVaultLoginInfo", resourceCulture);
            }
        }
        
        public static string TreeVaultLoginTitle {
            get {
                return ResourceManager.GetString("TreeVaultLoginTitle", resourceCulture);
            }
        }
        
        public static string TreeVaultMaintenance {
            get {
                return ResourceManager.GetString("TreeVaultMaintenance", resourceCulture);
            }
        }
        
        public static string TreeVaultNewsletters {
            get {
                return ResourceManager.GetString("TreeVaultNewsletters", resourceCulture);
            }
        }
        
        public static string TreeVaultNotifications {
            get {
                return ResourceManager.GetString("TreeVaultNotifications", resourceCulture);
            }
        }
        
        public static string TreeVaultNoTreesInfo {
            get {
                return ResourceManager.GetString("TreeVaultNoTreesInfo", resourceCulture);
            }
        }
        
        public static string TreeVaultNoTreesInfoPart1 {
            get {
                return ResourceManager.GetString("TreeVaultNoTreesInfoPart1", resourceCulture);
            }
        }
        
        public static string TreeVaultNoTreesInfoPart2 {
            get {
                return ResourceManager.GetString("TreeVaultNoTreesInfoPart2", resourceCulture);
            }
        }
        
        public static string TreeVaultNoTreesTitle {
            get {
                return ResourceManager.GetString("TreeVaultNoTreesTitle", resourceCulture);
            }
        }
        
        public static string TreeVaultOpenDatabaseCancelButton {
            get {
                return ResourceManager.GetString("TreeVaultOpenDatabaseCancelButton", resourceCulture);
            }
        }
        
        public static string TreeVaultOpenDatabaseCaption {
            get {
                return ResourceManager.GetString("TreeVaultOpenDatabaseCaption", resourceCulture);
            }
        }
        
        public static string TreeVaultOpenDatabaseDisableBackupText {
            get {
                return ResourceManager.GetString("TreeVaultOpenDatabaseDisableBackupText", resourceCulture);
            }
        }
    }
}
