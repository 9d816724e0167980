namespace FTM.Shared {
    public partial class GlobalStrings {
        
        public static string CB_HighResolution {
            get {
                return ResourceManager.GetString("CB_HighResolution", resourceCulture);
            }
        }
        
        public static string CB_InsertingDeletingRotatingPages {
            get {
                return ResourceManager.GetString("CB_InsertingDeletingRotatingPages", resourceCulture);
            }
        }
        
        public static string CB_LowResolution {
            get {
                return ResourceManager.GetString("CB_LowResolution", resourceCulture);
            }
        }
        
        public static string CB_None {
            get {
                return ResourceManager.GetString("CB_None", resourceCulture);
            }
        }
        
        public static string Ce {
            get {
                return ResourceManager.GetString("Ce", resourceCulture);
            }
        }
        
        public static string CEFCachePath {
            get {
                return ResourceManager.GetString("CEFCachePath", resourceCulture);
            }
        }
        
        public static string Cemetery {
            get {
                return ResourceManager.GetString("Cemetery", resourceCulture);
            }
        }
        
        public static string Census {
            get {
                return ResourceManager.GetString("Census", resourceCulture);
            }
        }
        
        public static string CertificateValidationFailed {
            get {
                return ResourceManager.GetString("CertificateValidationFailed", resourceCulture);
            }
        }
        
        public static string CertificateValidationFailed_Short {
            get {
                return ResourceManager.GetString("CertificateValidationFailed_Short", resourceCulture);
            }
        }
        
        public static string ChangeAllPlaceNameQuestion {
            get {
                return ResourceManager.GetString("ChangeAllPlaceNameQuestion", resourceCulture);
            }
        }
        
        public static string ChangeAllPlaceNameTitle {
            get {
                return ResourceManager.GetString("ChangeAllPlaceNameTitle", resourceCulture);
            }
        }
        
        public static string ChangeColor {
            get {
                return ResourceManager.GetString("ChangeColor", resourceCulture);
            }
        }
        
        public static string Changed {
            get {
                return ResourceManager.GetString("Changed", resourceCulture);
            }
        }
        
        public static string ChangeDate {
            get {
                return ResourceManager.GetString("ChangeDate", resourceCulture);
            }
        }
        
        public static string ChangeFactDataCompleteProgressLabelFormat {
            get {
                return ResourceManager.GetString("ChangeFactDataCompleteProgressLabelFormat", resourceCulture);
            }
        }
        
        public static string ChangeFactDataHeaderLabelFormat {
            get {
                return ResourceManager.GetString("ChangeFactDataHeaderLabelFormat", resourceCulture);
            }
        }
        
        public static string ChangeFactDataLoadingFormat {
            get {
                return ResourceManager.GetString("ChangeFactDataLoadingFormat", resourceCulture);
            }
        }
        
        public static string ChangeFactDataNoFactsLabel {
            get {
                return ResourceManager.GetString("ChangeFactDataNoFactsLabel", resourceCulture);
            }
        }
        
        public static string ChangeFactDataTitleFormat {
            get {
                return ResourceManager.GetString("ChangeFactDataTitleFormat", resourceCulture);
            }
        }
        
        public static string ChangeFieldedTextToFreeFormText {
            get {
                return ResourceManager.GetString("ChangeFieldedTextToFreeFormText", resourceCulture);
            }
        }
        
        public static string ChangeFolderButton {
            get {
                return ResourceManager.GetString("ChangeFolderButton", resourceCulture);
            }
        }
        
        public static string ChangeGuestEmailAddressDesc {
            get {
                return ResourceManager.GetString("ChangeGuestEmailAddressDesc", resourceCulture);
            }
        }
        
        public static string ChangeGuestEmailAddressTitle {
            get {
                return ResourceManager.GetString("ChangeGuestEmailAddressTitle", resourceCulture);
            }
        }
        
        public static string ChangeImageReadOnlyTitle {
            get {
                return ResourceManager.GetString("ChangeImageReadOnlyTitle", resourceCulture);
            }
        }
        
        public static string ChangeImageReadOnlyWarning {
            get {
                return ResourceManager.GetString("ChangeImageReadOnlyWarning", resourceCulture);
            }
        }
        
        public static string ChangeLog_CitationAction {
            get {
                return ResourceManager.GetString("ChangeLog_CitationAction", resourceCulture);
            }
        }
        
        public static string ChangeLog_CitationItem {
            get {
                return ResourceManager.GetString("ChangeLog_CitationItem", resourceCulture);
            }
        }
        
        public static string ChangeLog_MediaAction {
            get {
                return ResourceManager.GetString("ChangeLog_MediaAction", resourceCulture);
            }
        }
        
        public static string ChangeLog_MediaItem {
            get {
                return ResourceManager.GetString("ChangeLog_MediaItem", resourceCulture);
            }
        }
        
        public static string ChangeLog_Note {
            get {
                return ResourceManager.GetString("ChangeLog_Note", resourceCulture);
            }
        }
        
        public static string ChangeLog_OpChanged {
            get {
                return ResourceManager.GetString("ChangeLog_OpChanged", resourceCulture);
            }
        }
        
        public static string ChangeLog_OpDeleted {
            get {
                return ResourceManager.GetString("ChangeLog_OpDeleted", resourceCulture);
            }
        }
        
        public static string ChangeLog_OpNew {
            get {
                return ResourceManager.GetString("ChangeLog_OpNew", resourceCulture);
            }
        }
        
        public static string ChangeLog_PeopleAction {
            get {
                return ResourceManager.GetString("ChangeLog_PeopleAction", resourceCulture);
            }
        }
        
        public static string ChangeLog_PeopleFactItem {
            get {
                return ResourceManager.GetString("ChangeLog_PeopleFactItem", resourceCulture);
            }
        }
        
        public static string ChangeLog_PeopleNameFact {
            get {
                return ResourceManager.GetString("ChangeLog_PeopleNameFact", resourceCulture);
            }
        }
        
        public static string ChangeLog_PeopleWeblinkItem {
            get {
                return ResourceManager.GetString("ChangeLog_PeopleWeblinkItem", resourceCulture);
            }
        }
        
        public static string ChangeLog_RelationshipItem {
            get {
                return ResourceManager.GetString("ChangeLog_RelationshipItem", resourceCulture);
            }
        }
        
        public static string ChangeLog_RepositoryAction {
            get {
                return ResourceManager.GetString("ChangeLog_RepositoryAction", resourceCulture);
            }
        }
        
        public static string ChangeLog_SourceAction {
            get {
                return ResourceManager.GetString("ChangeLog_SourceAction", resourceCulture);
            }
        }
        
        public static string ChangeLogSizeLabel {
            get {
                return ResourceManager.GetString("ChangeLogSizeLabel", resourceCulture);
            }
        }
        
        public static string ChangeLogSliderTooltipText {
            get {
                return ResourceManager.GetString("ChangeLogSliderTooltipText", resourceCulture);
            }
        }
        
        public static string ChangePassword {
            get {
                return ResourceManager.GetString("ChangePassword", resourceCulture);
            }
        }
        
        public static string ChangePerson {
            get {
                return ResourceManager.GetString("ChangePerson", resourceCulture);
            }
        }
        
        public static string ChangePlaceLinkCount {
            get {
                return ResourceManager.GetString("ChangePlaceLinkCount", resourceCulture);
            }
        }
        
        public static string ChangePlaceLinksCount {
            get {
                return ResourceManager.GetString("ChangePlaceLinksCount", resourceCulture);
            }
        }
        
        public static string ChangePlaceNameAddDecriptionAll {
            get {
                return ResourceManager.GetString("ChangePlaceNameAddDecriptionAll", resourceCulture);
            }
        }
        
        public static string ChangePlaceNameAddDecriptionFact {
            get {
                return ResourceManager.GetString("ChangePlaceNameAddDecriptionFact", resourceCulture);
            }
        }
        
        public static string ChangeProfilePicture {
            get {
                return ResourceManager.GetString("ChangeProfilePicture", resourceCulture);
            }
        }
        
        public static string ChangeRelation {
            get {
                return ResourceManager.GetString("ChangeRelation", resourceCulture);
            }
        }
        
        public static string ChangeRelationMenuItem {
            get {
                return ResourceManager.GetString("ChangeRelationMenuItem", resourceCulture);
            }
        }
        
        public static string ChangesFromFenbera {
            get {
                return ResourceManager.GetString("ChangesFromFenbera", resourceCulture);
            }
        }
        
        public static string ChangesFromFTM {
            get {
                return ResourceManager.GetString("ChangesFromFTM", resourceCulture);
            }
        }
        
        public static string ChangesOfInvitedOnlineContributorsAreCopiedToYourTreeInFTM {
            get {
                return ResourceManager.GetString("ChangesOfInvitedOnlineContributorsAreCopiedToYourTreeInFTM", resourceCulture);
            }
        }
        
        public static string ChangeStoragePlan {
            get {
                return ResourceManager.GetString("ChangeStoragePlan", resourceCulture);
            }
        }
        
        public static string ChangesWereMadeToTreeWhileSyncing {
            get {
                return ResourceManager.GetString("ChangesWereMadeToTreeWhileSyncing", resourceCulture);
            }
        }
        
        public static string ChangesWillBeLost {
            get {
                return ResourceManager.GetString("ChangesWillBeLost", resourceCulture);
            }
        }
        
        public static string ChangesYouMakeToEitherTreeAppearInBothPlaces {
            get {
                return ResourceManager.GetString("ChangesYouMakeToEitherTreeAppearInBothPlaces", resourceCulture);
            }
        }
        
        public static string ChangeThreeDot {
            get {
                return ResourceManager.GetString("ChangeThreeDot", resourceCulture);
            }
        }
        
        public static string ChangeToFreeForm {
            get {
                return ResourceManager.GetString("ChangeToFreeForm", resourceCulture);
            }
        }
        
        public static string ChartDoesNotFit {
            get {
                return ResourceManager.GetString("ChartDoesNotFit", resourceCulture);
            }
        }
        
        public static string ChartFor {
            get {
                return ResourceManager.GetString("ChartFor", resourceCulture);
            }
        }
        
        public static string ChartGenerationError {
            get {
                return ResourceManager.GetString("ChartGenerationError", resourceCulture);
            }
        }
        
        public static string ChartNumber {
            get {
                return ResourceManager.GetString("ChartNumber", resourceCulture);
            }
        }
        
        public static string ChartNumberMustBeAValidNumber {
            get {
                return ResourceManager.GetString("ChartNumberMustBeAValidNumber", resourceCulture);
            }
        }
        
        public static string ChartType {
            get {
                return ResourceManager.GetString("ChartType", resourceCulture);
            }
        }
        
        public static string ChartUpdateError {
            get {
                return ResourceManager.GetString("ChartUpdateError", resourceCulture);
            }
        }
        
        public static string CheckCdRom {
            get {
                return ResourceManager.GetString("CheckCdRom", resourceCulture);
            }
        }
        
        public static string CheckMotherFatherList {
            get {
                return ResourceManager.GetString("CheckMotherFatherList", resourceCulture);
            }
        }
        
        public static string Child {
            get {
                return ResourceManager.GetString("Child", resourceCulture);
            }
        }
        
        public static string ChildredMatchLabel {
            get {
                return ResourceManager.GetString("ChildredMatchLabel", resourceCulture);
            }
        }
        
        public static string Children {
            get {
                return ResourceManager.GetString("Children", resourceCulture);
            }
        }
        
        public static string ChildrenLabel {
            get {
                return ResourceManager.GetString("ChildrenLabel", resourceCulture);
            }
        }
        
        public static string ChildrenOf {
            get {
                return ResourceManager.GetString("ChildrenOf", resourceCulture);
            }
        }
        
        public static string ChildrenOfWithChildCount {
            get {
                return ResourceManager.GetString("ChildrenOfWithChildCount", resourceCulture);
            }
        }
        
        public static string ChildrenOutOfOrder {
            get {
                return ResourceManager.GetString("ChildrenOutOfOrder", resourceCulture);
            }
        }
        
        public static string ChildSortComplete {
            get {
                return ResourceManager.GetString("ChildSortComplete", resourceCulture);
            }
        }
        
        public static string ChooseAddressBookWindowHeaderText {
            get {
                return ResourceManager.GetString("ChooseAddressBookWindowHeaderText", resourceCulture);
            }
        }
        
        public static string ChooseAddressBookWindowTitle {
            get {
                return ResourceManager.GetString("ChooseAddressBookWindowTitle", resourceCulture);
            }
        }
        
        public static string ChooseCategory {
            get {
                return ResourceManager.GetString("ChooseCategory", resourceCulture);
            }
        }
        
        public static string ChooseSyncReportPeriodOfTime {
            get {
                return ResourceManager.GetString("ChooseSyncReportPeriodOfTime", resourceCulture);
            }
        }
        
        public static string ChooseYourself {
            get {
                return ResourceManager.GetString("ChooseYourself", resourceCulture);
            }
        }
        
        public static string ChooseYourselfInTheTree {
            get {
                return ResourceManager.GetString("ChooseYourselfInTheTree", resourceCulture);
            }
        }
        
        public static string ChooseYourselfInTheTree_Explanation {
            get {
                return ResourceManager.GetString("ChooseYourselfInTheTree_Explanation", resourceCulture);
            }
        }
        
        public static string ChooseYourselfMenuItem {
            get {
                return ResourceManager.GetString("ChooseYourselfMenuItem", resourceCulture);
            }
        }
        
        public static string ChoosingToUnlinkTheseTreesWillSeverTheLinkBetweenThem {
            get {
                return ResourceManager.GetString("ChoosingToUnlinkTheseTreesWillSeverTheLinkBetweenThem", resourceCulture);
            }
        }
        
        public static string ChunkSize {
            get {
                return ResourceManager.GetString("ChunkSize", resourceCulture);
            }
        }
        
        public static string CitationDetail {
            get {
                return ResourceManager.GetString("CitationDetail", resourceCulture);
            }
        }
        
        public static string CitationDetailLabel {
            get {
                return ResourceManager.GetString("CitationDetailLabel", resourceCulture);
            }
        }
        
        public static string Citations {
            get {
                return ResourceManager.GetString("Citations", resourceCulture);
            }
        }
        
        public static string CitationText {
            get {
                return ResourceManager.GetString("CitationText", resourceCulture);
            }
        }
        
        public static string CitationTextLabel {
            get {
                return ResourceManager.GetString("CitationTextLabel", resourceCulture);
            }
        }
        
        public static string CitationWebAddressLabel {
            get {
                return ResourceManager.GetString("CitationWebAddressLabel", resourceCulture);
            }
        }
        
        public static string CityWithColon {
            get {
                return ResourceManager.GetString("CityWithColon", resourceCulture);
            }
        }
        
        public static string ClickFamily {
            get {
                return ResourceManager.GetString("ClickFamily", resourceCulture);
            }
        }
        
        public static string ClickHere {
            get {
                return ResourceManager.GetString("ClickHere", resourceCulture);
            }
        }
        
        public static string ClickHereForMoreHelpWithWebClipping {
            get {
                return ResourceManager.GetString("ClickHereForMoreHelpWithWebClipping", resourceCulture);
            }
        }
        
        public static string ClickHistory {
            get {
                return ResourceManager.GetString("ClickHistory", resourceCulture);
            }
        }
        
        public static string ClickingAnImageWithTheMediaTabSelectedNN {
            get {
                return ResourceManager.GetString("ClickingAnImageWithTheMediaTabSelectedNN", resourceCulture);
            }
        }
        
        public static string ClickThePersonID {
            get {
                return ResourceManager.GetString("ClickThePersonID", resourceCulture);
            }
        }
        
        public static string ClickToAddThumbnailImage {
            get {
                return ResourceManager.GetString("ClickToAddThumbnailImage", resourceCulture);
            }
        }
        
        public static string ClickToCropSelectedArea {
            get {
                return ResourceManager.GetString("ClickToCropSelectedArea", resourceCulture);
            }
        }
        
        public static string ClickToOpen {
            get {
                return ResourceManager.GetString("ClickToOpen", resourceCulture);
            }
        }
        
        public static string ClickToRemoveCrop {
            get {
                return ResourceManager.GetString("ClickToRemoveCrop", resourceCulture);
            }
        }
        
        public static string ClickToSelectCropShape {
            get {
                return ResourceManager.GetString("ClickToSelectCropShape", resourceCulture);
            }
        }
        
        public static string ClickToUseDustAndScratchTool {
            get {
                return ResourceManager.GetString("ClickToUseDustAndScratchTool", resourceCulture);
            }
        }
        
        public static string ClickToUseShinyFaceTool {
            get {
                return ResourceManager.GetString("ClickToUseShinyFaceTool", resourceCulture);
            }
        }
        
        public static string ClickToUseStampTool {
            get {
                return ResourceManager.GetString("ClickToUseStampTool", resourceCulture);
            }
        }
        
        public static string ClickWhereYouWantToPlaceTheStamp {
            get {
                return ResourceManager.GetString("ClickWhereYouWantToPlaceTheStamp", resourceCulture);
            }
        }
        
        public static string ClientOutOfDateTV_Description {
            get {
                return ResourceManager.GetString("ClientOutOfDateTV_Description", resourceCulture);
            }
        }
        
        public static string ClientOutOfDateTV_Title {
            get {
                return ResourceManager.GetString("ClientOutOfDateTV_Title", resourceCulture);
            }
        }
        
        public static string Close {
            get {
                return ResourceManager.GetString("Close", resourceCulture);
            }
        }
        
        public static string CloseFile {
            get {
                return ResourceManager.GetString("CloseFile", resourceCulture);
            }
        }
        
        public static string ClosePreview {
            get {
                return ResourceManager.GetString("ClosePreview", resourceCulture);
            }
        }
        
        public static string CloudServices {
            get {
                return ResourceManager.GetString("CloudServices", resourceCulture);
            }
        }
        
        public static string ColonSign {
            get {
                return ResourceManager.GetString("ColonSign", resourceCulture);
            }
        }
        
        public static string ColorCodingLegendNumberText {
            get {
                return ResourceManager.GetString("ColorCodingLegendNumberText", resourceCulture);
            }
        }
        
        public static string ColorCodingPersonBoxNumberText {
            get {
                return ResourceManager.GetString("ColorCodingPersonBoxNumberText", resourceCulture);
            }
        }
        
        public static string ColorCodingSavedFilter {
            get {
                return ResourceManager.GetString("ColorCodingSavedFilter", resourceCulture);
            }
        }
        
        public static string ColorCodingText {
            get {
                return ResourceManager.GetString("ColorCodingText", resourceCulture);
            }
        }
        
        public static string ColorCodingToolTipText {
            get {
                return ResourceManager.GetString("ColorCodingToolTipText", resourceCulture);
            }
        }
        
        public static string ColorColumnHeader {
            get {
                return ResourceManager.GetString("ColorColumnHeader", resourceCulture);
            }
        }
        
        public static string ColumnNumber {
            get {
                return ResourceManager.GetString("ColumnNumber", resourceCulture);
            }
        }
        
        public static string ComboOptionNone {
            get {
                return ResourceManager.GetString("ComboOptionNone", resourceCulture);
            }
        }
        
        public static string CommandStringEditFactType {
            get {
                return ResourceManager.GetString("CommandStringEditFactType", resourceCulture);
            }
        }
        
        public static string CommandStringMergePeople {
            get {
                return ResourceManager.GetString("CommandStringMergePeople", resourceCulture);
            }
        }
        
        public static string CommaSeparatedValueFiles {
            get {
                return ResourceManager.GetString("CommaSeparatedValueFiles", resourceCulture);
            }
        }
        
        public static string Comments {
            get {
                return ResourceManager.GetString("Comments", resourceCulture);
            }
        }
        
        public static string CommentsInSentence {
            get {
                return ResourceManager.GetString("CommentsInSentence", resourceCulture);
            }
        }
        
        public static string CommonAncestor {
            get {
                return ResourceManager.GetString("CommonAncestor", resourceCulture);
            }
        }
        
        public static string CommonFiles {
            get {
                return ResourceManager.GetString("CommonFiles", resourceCulture);
            }
        }
        
        public static string CompactAndTryAgain {
            get {
                return ResourceManager.GetString("CompactAndTryAgain", resourceCulture);
            }
        }
        
        public static string CompactFileDialogTitle {
            get {
                return ResourceManager.GetString("CompactFileDialogTitle", resourceCulture);
            }
        }
        
        public static string CompactingCompleteInfo {
            get {
                return ResourceManager.GetString("CompactingCompleteInfo", resourceCulture);
            }
        }
        
        public static string CompactingFileDialogTitle {
            get {
                return ResourceManager.GetString("CompactingFileDialogTitle", resourceCulture);
            }
        }
        
        public static string CompanionGuideDialog_DoNotShowAgain {
            get {
                return ResourceManager.GetString("CompanionGuideDialog_DoNotShowAgain", resourceCulture);
            }
        }
        
        public static string CompanionGuideDialog_GoToStore {
            get {
                return ResourceManager.GetString("CompanionGuideDialog_GoToStore", resourceCulture);
            }
        }
        
        public static string CompanionGuideDialog_Header {
            get {
                return ResourceManager.GetString("CompanionGuideDialog_Header", resourceCulture);
            }
        }
        
        public static string CompanionGuideDialog_ShowOnScreen {
            get {
                return ResourceManager.GetString("CompanionGuideDialog_ShowOnScreen", resourceCulture);
            }
        }
        
        public static string CompanionGuideDialog_Title {
            get {
                return ResourceManager.GetString("CompanionGuideDialog_Title", resourceCulture);
            }
        }
        
        public static string CompanionGuideFilename {
            get {
                return ResourceManager.GetString("CompanionGuideFilename", resourceCulture);
            }
        }
        
        public static string ComparePlans {
            get {
                return ResourceManager.GetString("ComparePlans", resourceCulture);
            }
        }
        
        public static string CompareWithOnlineTree {
            get {
                return ResourceManager.GetString("CompareWithOnlineTree", resourceCulture);
            }
        }
        
        public static string CompareWithOnlineTreeMenuItem {
            get {
                return ResourceManager.GetString("CompareWithOnlineTreeMenuItem", resourceCulture);
            }
        }
        
        public static string ComparingTreesInProgress {
            get {
                return ResourceManager.GetString("ComparingTreesInProgress", resourceCulture);
            }
        }
        
        public static string ComparisonProcessLongTimeAlertMessage {
            get {
                return ResourceManager.GetString("ComparisonProcessLongTimeAlertMessage", resourceCulture);
            }
        }
        
        public static string Complete {
            get {
                return ResourceManager.GetString("Complete", resourceCulture);
            }
        }
        
        public static string Completed {
            get {
                return ResourceManager.GetString("Completed", resourceCulture);
            }
        }
        
        public static string Compose {
            get {
                return ResourceManager.GetString("Compose", resourceCulture);
            }
        }
        
        public static string ConfidentialityStatement {
            get {
                return ResourceManager.GetString("ConfidentialityStatement", resourceCulture);
            }
        }
        
        public static string ConfidentialityStatementText {
            get {
                return ResourceManager.GetString("ConfidentialityStatementText", resourceCulture);
            }
        }
        
        public static string ConfirmButtonName {
            get {
                return ResourceManager.GetString("ConfirmButtonName", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteFact {
            get {
                return ResourceManager.GetString("ConfirmDeleteFact", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteFactTitle {
            get {
                return ResourceManager.GetString("ConfirmDeleteFactTitle", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteFactWithLinks {
            get {
                return ResourceManager.GetString("ConfirmDeleteFactWithLinks", resourceCulture);
            }
        }
        
        public static string ConfirmDeleteFactWithSpouse {
            get {
                return ResourceManager.GetString("ConfirmDeleteFactWithSpouse", resourceCulture);
            }
        }
        
        public static string ConfirmDeletePerson {
            get {
                return ResourceManager.GetString("ConfirmDeletePerson", resourceCulture);
            }
        }
        
        public static string ConfirmDeletePersons {
            get {
                return ResourceManager.GetString("ConfirmDeletePersons", resourceCulture);
            }
        }
        
        public static string ConfirmDeletePersonTitle {
            get {
                return ResourceManager.GetString("ConfirmDeletePersonTitle", resourceCulture);
            }
        }
        
        public static string ConfirmDeletePersonWithNotes {
            get {
                return ResourceManager.GetString("ConfirmDeletePersonWithNotes", resourceCulture);
            }
        }
        
        public static string Connect {
            get {
                return ResourceManager.GetString("Connect", resourceCulture);
            }
        }
        
        public static string ConnectedToTheTree {
            get {
                return ResourceManager.GetString("ConnectedToTheTree", resourceCulture);
            }
        }
        
        public static string ConnectingPleaseWait {
            get {
                return ResourceManager.GetString("ConnectingPleaseWait", resourceCulture);
            }
        }
        
        public static string ConnectingToServer {
            get {
                return ResourceManager.GetString("ConnectingToServer", resourceCulture);
            }
        }
        
        public static string ConnectingToServers {
            get {
                return ResourceManager.GetString("ConnectingToServers", resourceCulture);
            }
        }
        
        public static string Connection {
            get {
                return ResourceManager.GetString("Connection", resourceCulture);
            }
        }
        
        public static string ConnectionError {
            get {
                return ResourceManager.GetString("ConnectionError", resourceCulture);
            }
        }
        
        public static string ConnectionUnavailable {
            get {
                return ResourceManager.GetString("ConnectionUnavailable", resourceCulture);
            }
        }
        
        public static string ConnectToTV {
            get {
                return ResourceManager.GetString("ConnectToTV", resourceCulture);
            }
        }
        
        public static string ConnectTreeOwner {
            get {
                return ResourceManager.GetString("ConnectTreeOwner", resourceCulture);
            }
        }
        
        public static string ConnectTreeOwner2 {
            get {
                return ResourceManager.GetString("ConnectTreeOwner2", resourceCulture);
            }
        }
        
        public static string ConnectTreeOwnerTemplate {
            get {
                return ResourceManager.GetString("ConnectTreeOwnerTemplate", resourceCulture);
            }
        }
        
        public static string ConnectWithFamilyViaTreeVaultAndFTMConnect {
            get {
                return ResourceManager.GetString("ConnectWithFamilyViaTreeVaultAndFTMConnect", resourceCulture);
            }
        }
        
        public static string ConnectWithTreeVault {
            get {
                return ResourceManager.GetString("ConnectWithTreeVault", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_AddContactsToGuestList {
            get {
                return ResourceManager.GetString("ConnectWorkspace_AddContactsToGuestList", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_AddNewGuest {
            get {
                return ResourceManager.GetString("ConnectWorkspace_AddNewGuest", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_AddPersonsToGuestList {
            get {
                return ResourceManager.GetString("ConnectWorkspace_AddPersonsToGuestList", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_ComposeInvitationEmail {
            get {
                return ResourceManager.GetString("ConnectWorkspace_ComposeInvitationEmail", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_ComputerAddressBook {
            get {
                return ResourceManager.GetString("ConnectWorkspace_ComputerAddressBook", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_ContactNotSelected {
            get {
                return ResourceManager.GetString("ConnectWorkspace_ContactNotSelected", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_GroupNotSelected {
            get {
                return ResourceManager.GetString("ConnectWorkspace_GroupNotSelected", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_HideDoneStickyNotes {
            get {
                return ResourceManager.GetString("ConnectWorkspace_HideDoneStickyNotes", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_InvitationEmailPreview {
            get {
                return ResourceManager.GetString("ConnectWorkspace_InvitationEmailPreview", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_InvitationTab {
            get {
                return ResourceManager.GetString("ConnectWorkspace_InvitationTab", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_ManageTab {
            get {
                return ResourceManager.GetString("ConnectWorkspace_ManageTab", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_NoContactSelected {
            get {
                return ResourceManager.GetString("ConnectWorkspace_NoContactSelected", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_PersonNotSelected {
            get {
                return ResourceManager.GetString("ConnectWorkspace_PersonNotSelected", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_ProspectsTab {
            get {
                return ResourceManager.GetString("ConnectWorkspace_ProspectsTab", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_SelectContactSource {
            get {
                return ResourceManager.GetString("ConnectWorkspace_SelectContactSource", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_ShowOnlyLivingPeople14 {
            get {
                return ResourceManager.GetString("ConnectWorkspace_ShowOnlyLivingPeople14", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_StickyNotesTab {
            get {
                return ResourceManager.GetString("ConnectWorkspace_StickyNotesTab", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_TreeImageSignatureFormat1 {
            get {
                return ResourceManager.GetString("ConnectWorkspace_TreeImageSignatureFormat1", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_TreeImageSignatureFormat2 {
            get {
                return ResourceManager.GetString("ConnectWorkspace_TreeImageSignatureFormat2", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_TreeImageSignatureFormat3 {
            get {
                return ResourceManager.GetString("ConnectWorkspace_TreeImageSignatureFormat3", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_TreeIndex {
            get {
                return ResourceManager.GetString("ConnectWorkspace_TreeIndex", resourceCulture);
            }
        }
        
        public static string ConnectWorkspace_TypeItIn {
            get {
                return ResourceManager.GetString("ConnectWorkspace_TypeItIn", resourceCulture);
            }
        }
        
        public static string ConnectWS_AgeColumnHeader {
            get {
                return ResourceManager.GetString("ConnectWS_AgeColumnHeader", resourceCulture);
            }
        }
        
        public static string ConnectWS_BirthdateColumnHeader {
            get {
                return ResourceManager.GetString("ConnectWS_BirthdateColumnHeader", resourceCulture);
            }
        }
        
        public static string ConnectWS_ConnectionFilterCheckbox {
            get {
                return ResourceManager.GetString("ConnectWS_ConnectionFilterCheckbox", resourceCulture);
            }
        }
        
        public static string ConnectWS_ConnectionInvitationsFilterCheckbox {
            get {
                return ResourceManager.GetString("ConnectWS_ConnectionInvitationsFilterCheckbox", resourceCulture);
            }
        }
        
        public static string ConnectWS_ConnectionMatchStatusColumnHeader {
            get {
                return ResourceManager.GetString("ConnectWS_ConnectionMatchStatusColumnHeader", resourceCulture);
            }
        }
        
        public static string ConnectWS_ConnectionProspectsContactsFilterCheckbox {
            get {
                return ResourceManager.GetString("ConnectWS_ConnectionProspectsContactsFilterCheckbox", resourceCulture);
            }
        }
        
        public static string ConnectWS_ConnectionProspectsFilterCheckbox {
            get {
                return ResourceManager.GetString("ConnectWS_ConnectionProspectsFilterCheckbox", resourceCulture);
            }
        }
        
        public static string ConnectWS_ConnectionStatusColumnHeader {
            get {
                return ResourceManager.GetString("ConnectWS_ConnectionStatusColumnHeader", resourceCulture);
            }
        }
        
        public static string ConnectWS_ConnectionTopInvitationText1 {
            get {
                return ResourceManager.GetString("ConnectWS_ConnectionTopInvitationText1", resourceCulture);
            }
        }
        
        public static string ConnectWS_ConnectionTopText1 {
            get {
                return ResourceManager.GetString("ConnectWS_ConnectionTopText1", resourceCulture);
            }
        }
        
        public static string ConnectWS_ConnectionTopText2 {
            get {
                return ResourceManager.GetString("ConnectWS_ConnectionTopText2", resourceCulture);
            }
        }
        
        public static string ConnectWS_Copying {
            get {
                return ResourceManager.GetString("ConnectWS_Copying", resourceCulture);
            }
        }
    }
}
