namespace FTM.Shared {
    public partial class GlobalStrings {
        
        public static string MarriageLabel {
            get {
                return ResourceManager.GetString("MarriageLabel", resourceCulture);
            }
        }
        
        public static string MarriagesLabel {
            get {
                return ResourceManager.GetString("MarriagesLabel", resourceCulture);
            }
        }
        
        public static string MarriageSpouseNotOfAge {
            get {
                return ResourceManager.GetString("MarriageSpouseNotOfAge", resourceCulture);
            }
        }
        
        public static string MarriageToFormat {
            get {
                return ResourceManager.GetString("MarriageToFormat", resourceCulture);
            }
        }
        
        public static string MarriedToNoSpouseToolTip {
            get {
                return ResourceManager.GetString("MarriedToNoSpouseToolTip", resourceCulture);
            }
        }
        
        public static string MasterRepositoriesDescription {
            get {
                return ResourceManager.GetString("MasterRepositoriesDescription", resourceCulture);
            }
        }
        
        public static string MasterRepositoriesTitle {
            get {
                return ResourceManager.GetString("MasterRepositoriesTitle", resourceCulture);
            }
        }
        
        public static string MasterSourcesDescription {
            get {
                return ResourceManager.GetString("MasterSourcesDescription", resourceCulture);
            }
        }
        
        public static string MasterSourcesTitle {
            get {
                return ResourceManager.GetString("MasterSourcesTitle", resourceCulture);
            }
        }
        
        public static string Match {
            get {
                return ResourceManager.GetString("Match", resourceCulture);
            }
        }
        
        public static string Matched {
            get {
                return ResourceManager.GetString("Matched", resourceCulture);
            }
        }
        
        public static string MatchedHeaderTooltip {
            get {
                return ResourceManager.GetString("MatchedHeaderTooltip", resourceCulture);
            }
        }
        
        public static string MatchedInTree {
            get {
                return ResourceManager.GetString("MatchedInTree", resourceCulture);
            }
        }
        
        public static string MatchedTooltip {
            get {
                return ResourceManager.GetString("MatchedTooltip", resourceCulture);
            }
        }
        
        public static string MatchedWithFamilySearchPerson {
            get {
                return ResourceManager.GetString("MatchedWithFamilySearchPerson", resourceCulture);
            }
        }
        
        public static string Matching {
            get {
                return ResourceManager.GetString("Matching", resourceCulture);
            }
        }
        
        public static string MatchingPeople {
            get {
                return ResourceManager.GetString("MatchingPeople", resourceCulture);
            }
        }
        
        public static string MatchingRelationships {
            get {
                return ResourceManager.GetString("MatchingRelationships", resourceCulture);
            }
        }
        
        public static string MatchPersonToFamilySearch {
            get {
                return ResourceManager.GetString("MatchPersonToFamilySearch", resourceCulture);
            }
        }
        
        public static string MatchPersonWithFamilySearch {
            get {
                return ResourceManager.GetString("MatchPersonWithFamilySearch", resourceCulture);
            }
        }
        
        public static string MatchThreeDot {
            get {
                return ResourceManager.GetString("MatchThreeDot", resourceCulture);
            }
        }
        
        public static string MatchToFamilySearch {
            get {
                return ResourceManager.GetString("MatchToFamilySearch", resourceCulture);
            }
        }
        
        public static string MatchToFamilySearchPerson {
            get {
                return ResourceManager.GetString("MatchToFamilySearchPerson", resourceCulture);
            }
        }
        
        public static string MaternalFatherLine {
            get {
                return ResourceManager.GetString("MaternalFatherLine", resourceCulture);
            }
        }
        
        public static string MaternalMotherLine {
            get {
                return ResourceManager.GetString("MaternalMotherLine", resourceCulture);
            }
        }
        
        public static string Max {
            get {
                return ResourceManager.GetString("Max", resourceCulture);
            }
        }
        
        public static string MaximumLength {
            get {
                return ResourceManager.GetString("MaximumLength", resourceCulture);
            }
        }
        
        public static string MB {
            get {
                return ResourceManager.GetString("MB", resourceCulture);
            }
        }
        
        public static string Media {
            get {
                return ResourceManager.GetString("Media", resourceCulture);
            }
        }
        
        public static string MediaCopyFolder {
            get {
                return ResourceManager.GetString("MediaCopyFolder", resourceCulture);
            }
        }
        
        public static string MediaCopyPlural {
            get {
                return ResourceManager.GetString("MediaCopyPlural", resourceCulture);
            }
        }
        
        public static string MediaCountMayNotMatchTheMediaCountInYourLinkedOnlineTree {
            get {
                return ResourceManager.GetString("MediaCountMayNotMatchTheMediaCountInYourLinkedOnlineTree", resourceCulture);
            }
        }
        
        public static string MediaDeleting {
            get {
                return ResourceManager.GetString("MediaDeleting", resourceCulture);
            }
        }
        
        public static string MediaDetail {
            get {
                return ResourceManager.GetString("MediaDetail", resourceCulture);
            }
        }
        
        public static string MediaDownloadingDescription {
            get {
                return ResourceManager.GetString("MediaDownloadingDescription", resourceCulture);
            }
        }
        
        public static string MediaFileSize {
            get {
                return ResourceManager.GetString("MediaFileSize", resourceCulture);
            }
        }
        
        public static string MediaFilesLabel {
            get {
                return ResourceManager.GetString("MediaFilesLabel", resourceCulture);
            }
        }
        
        public static string MediaImageSize {
            get {
                return ResourceManager.GetString("MediaImageSize", resourceCulture);
            }
        }
        
        public static string MediaIsCurrentlyBeingDownloadedAsResultOfTreeSyncProcess {
            get {
                return ResourceManager.GetString("MediaIsCurrentlyBeingDownloadedAsResultOfTreeSyncProcess", resourceCulture);
            }
        }
        
        public static string MediaIsDownloading {
            get {
                return ResourceManager.GetString("MediaIsDownloading", resourceCulture);
            }
        }
        
        public static string MediaItemAdded {
            get {
                return ResourceManager.GetString("MediaItemAdded", resourceCulture);
            }
        }
        
        public static string MediaItemChanged {
            get {
                return ResourceManager.GetString("MediaItemChanged", resourceCulture);
            }
        }
        
        public static string MediaItems {
            get {
                return ResourceManager.GetString("MediaItems", resourceCulture);
            }
        }
        
        public static string MediaItemsHeading {
            get {
                return ResourceManager.GetString("MediaItemsHeading", resourceCulture);
            }
        }
        
        public static string MediaLabel {
            get {
                return ResourceManager.GetString("MediaLabel", resourceCulture);
            }
        }
        
        public static string MediaLabelInSentence {
            get {
                return ResourceManager.GetString("MediaLabelInSentence", resourceCulture);
            }
        }
        
        public static string MediaLinkChanged {
            get {
                return ResourceManager.GetString("MediaLinkChanged", resourceCulture);
            }
        }
        
        public static string MediaLinkDeleted {
            get {
                return ResourceManager.GetString("MediaLinkDeleted", resourceCulture);
            }
        }
        
        public static string MediaLinkedViaSource {
            get {
                return ResourceManager.GetString("MediaLinkedViaSource", resourceCulture);
            }
        }
        
        public static string MediaLinkPlural {
            get {
                return ResourceManager.GetString("MediaLinkPlural", resourceCulture);
            }
        }
        
        public static string MediaLinkToDialogTitle {
            get {
                return ResourceManager.GetString("MediaLinkToDialogTitle", resourceCulture);
            }
        }
        
        public static string MediaLinkToMultipleDialogTitle {
            get {
                return ResourceManager.GetString("MediaLinkToMultipleDialogTitle", resourceCulture);
            }
        }
        
        public static string MediaLinkToPerson {
            get {
                return ResourceManager.GetString("MediaLinkToPerson", resourceCulture);
            }
        }
        
        public static string MediaLinkToPersonFact {
            get {
                return ResourceManager.GetString("MediaLinkToPersonFact", resourceCulture);
            }
        }
        
        public static string MediaLinkToPlace {
            get {
                return ResourceManager.GetString("MediaLinkToPlace", resourceCulture);
            }
        }
        
        public static string MediaLinkToPlaceFact {
            get {
                return ResourceManager.GetString("MediaLinkToPlaceFact", resourceCulture);
            }
        }
        
        public static string MediaLinkUniversalTitle {
            get {
                return ResourceManager.GetString("MediaLinkUniversalTitle", resourceCulture);
            }
        }
        
        public static string MediaListUncategorized {
            get {
                return ResourceManager.GetString("MediaListUncategorized", resourceCulture);
            }
        }
        
        public static string MediaListUnlinked {
            get {
                return ResourceManager.GetString("MediaListUnlinked", resourceCulture);
            }
        }
        
        public static string MediaMergedSuccessfully {
            get {
                return ResourceManager.GetString("MediaMergedSuccessfully", resourceCulture);
            }
        }
        
        public static string MediaMergeLabel {
            get {
                return ResourceManager.GetString("MediaMergeLabel", resourceCulture);
            }
        }
        
        public static string MediaNone {
            get {
                return ResourceManager.GetString("MediaNone", resourceCulture);
            }
        }
        
        public static string MediaNote {
            get {
                return ResourceManager.GetString("MediaNote", resourceCulture);
            }
        }
        
        public static string MediaUsageUnlinkCaption {
            get {
                return ResourceManager.GetString("MediaUsageUnlinkCaption", resourceCulture);
            }
        }
        
        public static string MediaUsageUnlinkMessageFormat {
            get {
                return ResourceManager.GetString("MediaUsageUnlinkMessageFormat", resourceCulture);
            }
        }
        
        public static string MediaUsageUnlinkSourceMessage {
            get {
                return ResourceManager.GetString("MediaUsageUnlinkSourceMessage", resourceCulture);
            }
        }
        
        public static string MediaViewerDescription {
            get {
                return ResourceManager.GetString("MediaViewerDescription", resourceCulture);
            }
        }
        
        public static string MediaViewerTitle {
            get {
                return ResourceManager.GetString("MediaViewerTitle", resourceCulture);
            }
        }
        
        public static string Medium {
            get {
                return ResourceManager.GetString("Medium", resourceCulture);
            }
        }
        
        public static string MenuDialogNextTemplate {
            get {
                return ResourceManager.GetString("MenuDialogNextTemplate", resourceCulture);
            }
        }
        
        public static string MenuMoveChildDown {
            get {
                return ResourceManager.GetString("MenuMoveChildDown", resourceCulture);
            }
        }
        
        public static string MenuMoveChildUp {
            get {
                return ResourceManager.GetString("MenuMoveChildUp", resourceCulture);
            }
        }
        
        public static string MenuSortChildren {
            get {
                return ResourceManager.GetString("MenuSortChildren", resourceCulture);
            }
        }
        
        public static string Merge {
            get {
                return ResourceManager.GetString("Merge", resourceCulture);
            }
        }
        
        public static string MergeRallaNixMatches {
            get {
                return ResourceManager.GetString("MergeRallaNixMatches", resourceCulture);
            }
        }
        
        public static string MergeCitations {
            get {
                return ResourceManager.GetString("MergeCitations", resourceCulture);
            }
        }
        
        public static string MergeComplete {
            get {
                return ResourceManager.GetString("MergeComplete", resourceCulture);
            }
        }
        
        public static string MergeComplete2 {
            get {
                return ResourceManager.GetString("MergeComplete2", resourceCulture);
            }
        }
        
        public static string MergeCurrentTree {
            get {
                return ResourceManager.GetString("MergeCurrentTree", resourceCulture);
            }
        }
        
        public static string Merged {
            get {
                return ResourceManager.GetString("Merged", resourceCulture);
            }
        }
        
        public static string MergeDuplicateFacts {
            get {
                return ResourceManager.GetString("MergeDuplicateFacts", resourceCulture);
            }
        }
        
        public static string MergeDuplicateFactWithCount {
            get {
                return ResourceManager.GetString("MergeDuplicateFactWithCount", resourceCulture);
            }
        }
        
        public static string MergeFacts {
            get {
                return ResourceManager.GetString("MergeFacts", resourceCulture);
            }
        }
        
        public static string MergeFiles {
            get {
                return ResourceManager.GetString("MergeFiles", resourceCulture);
            }
        }
        
        public static string MergeNow {
            get {
                return ResourceManager.GetString("MergeNow", resourceCulture);
            }
        }
        
        public static string MergePlaceQuestion {
            get {
                return ResourceManager.GetString("MergePlaceQuestion", resourceCulture);
            }
        }
        
        public static string MergePlaceTitle {
            get {
                return ResourceManager.GetString("MergePlaceTitle", resourceCulture);
            }
        }
        
        public static string MergeSourcesQuestion {
            get {
                return ResourceManager.GetString("MergeSourcesQuestion", resourceCulture);
            }
        }
        
        public static string MergeTreeIntegrityProblem {
            get {
                return ResourceManager.GetString("MergeTreeIntegrityProblem", resourceCulture);
            }
        }
        
        public static string MergeTrees {
            get {
                return ResourceManager.GetString("MergeTrees", resourceCulture);
            }
        }
        
        public static string MergingFiles {
            get {
                return ResourceManager.GetString("MergingFiles", resourceCulture);
            }
        }
        
        public static string MessageReadOnly {
            get {
                return ResourceManager.GetString("MessageReadOnly", resourceCulture);
            }
        }
        
        public static string Minimum8CharacterIncludingANumberAnUppercaseLetterAndALowercaseLetter {
            get {
                return ResourceManager.GetString("Minimum8CharacterIncludingANumberAnUppercaseLetterAndALowercaseLetter", resourceCulture);
            }
        }
        
        public static string MissindDataAlertMessage {
            get {
                return ResourceManager.GetString("MissindDataAlertMessage", resourceCulture);
            }
        }
        
        public static string MissingBracket {
            get {
                return ResourceManager.GetString("MissingBracket", resourceCulture);
            }
        }
        
        public static string MissingDataErrorWhileAnalyzingTheOnlineChanges {
            get {
                return ResourceManager.GetString("MissingDataErrorWhileAnalyzingTheOnlineChanges", resourceCulture);
            }
        }
        
        public static string MissingDataErrorWhileAnalyzingTheOnlineChangesFixable {
            get {
                return ResourceManager.GetString("MissingDataErrorWhileAnalyzingTheOnlineChangesFixable", resourceCulture);
            }
        }
        
        public static string MissingDataErrorWhileAnalyzingTheOnlineChangesUnfixable {
            get {
                return ResourceManager.GetString("MissingDataErrorWhileAnalyzingTheOnlineChangesUnfixable", resourceCulture);
            }
        }
        
        public static string MissingDataErrorWhileAnalyzingTheOnlineChangesUnfixable_Caption {
            get {
                return ResourceManager.GetString("MissingDataErrorWhileAnalyzingTheOnlineChangesUnfixable_Caption", resourceCulture);
            }
        }
        
        public static string MissingDataReportNOTsendMessage {
            get {
                return ResourceManager.GetString("MissingDataReportNOTsendMessage", resourceCulture);
            }
        }
        
        public static string MissingDataReportSendMessage {
            get {
                return ResourceManager.GetString("MissingDataReportSendMessage", resourceCulture);
            }
        }
        
        public static string MissingTreeTroubleshooting {
            get {
                return ResourceManager.GetString("MissingTreeTroubleshooting", resourceCulture);
            }
        }
        
        public static string ModificationLabel {
            get {
                return ResourceManager.GetString("ModificationLabel", resourceCulture);
            }
        }
        
        public static string ModificationsMadeToThePluginsWereNotSaved {
            get {
                return ResourceManager.GetString("ModificationsMadeToThePluginsWereNotSaved", resourceCulture);
            }
        }
        
        public static string ModifiedLabel {
            get {
                return ResourceManager.GetString("ModifiedLabel", resourceCulture);
            }
        }
        
        public static string Month {
            get {
                return ResourceManager.GetString("Month", resourceCulture);
            }
        }
        
        public static string MoreFacts {
            get {
                return ResourceManager.GetString("MoreFacts", resourceCulture);
            }
        }
        
        public static string MoreFactsMenuItem {
            get {
                return ResourceManager.GetString("MoreFactsMenuItem", resourceCulture);
            }
        }
        
        public static string MoreInfoAboutSubscriptions {
            get {
                return ResourceManager.GetString("MoreInfoAboutSubscriptions", resourceCulture);
            }
        }
        
        public static string MoreInfoAboutSubscriptionsLink {
            get {
                return ResourceManager.GetString("MoreInfoAboutSubscriptionsLink", resourceCulture);
            }
        }
        
        public static string Mother {
            get {
                return ResourceManager.GetString("Mother", resourceCulture);
            }
        }
        
        public static string MotherLabel {
            get {
                return ResourceManager.GetString("MotherLabel", resourceCulture);
            }
        }
        
        public static string MotherMatchLabel {
            get {
                return ResourceManager.GetString("MotherMatchLabel", resourceCulture);
            }
        }
        
        public static string MotherName {
            get {
                return ResourceManager.GetString("MotherName", resourceCulture);
            }
        }
        
        public static string Mothers {
            get {
                return ResourceManager.GetString("Mothers", resourceCulture);
            }
        }
        
        public static string MoveMediaItemsToTheRecycleBin {
            get {
                return ResourceManager.GetString("MoveMediaItemsToTheRecycleBin", resourceCulture);
            }
        }
        
        public static string MovePlaceToDescription {
            get {
                return ResourceManager.GetString("MovePlaceToDescription", resourceCulture);
            }
        }
        
        public static string MovePlaceToDescriptionTitle {
            get {
                return ResourceManager.GetString("MovePlaceToDescriptionTitle", resourceCulture);
            }
        }
        
        public static string MoveToRoot {
            get {
                return ResourceManager.GetString("MoveToRoot", resourceCulture);
            }
        }
        
        public static string MruListFileNowOpen {
            get {
                return ResourceManager.GetString("MruListFileNowOpen", resourceCulture);
            }
        }
        
        public static string MSAccountContacts {
            get {
                return ResourceManager.GetString("MSAccountContacts", resourceCulture);
            }
        }
        
        public static string MultipleGuestsRemove {
            get {
                return ResourceManager.GetString("MultipleGuestsRemove", resourceCulture);
            }
        }
        
        public static string MustBeANumberFromTo {
            get {
                return ResourceManager.GetString("MustBeANumberFromTo", resourceCulture);
            }
        }
        
        public static string MustBeAWholeNumberFromTo {
            get {
                return ResourceManager.GetString("MustBeAWholeNumberFromTo", resourceCulture);
            }
        }
        
        public static string MyTitle {
            get {
                return ResourceManager.GetString("MyTitle", resourceCulture);
            }
        }
        
        public static string N {
            get {
                return ResourceManager.GetString("N", resourceCulture);
            }
        }
        
        public static string Name {
            get {
                return ResourceManager.GetString("Name", resourceCulture);
            }
        }
        
        public static string NameChangedStatusFormat {
            get {
                return ResourceManager.GetString("NameChangedStatusFormat", resourceCulture);
            }
        }
        
        public static string NameContainsIllegalCharacters {
            get {
                return ResourceManager.GetString("NameContainsIllegalCharacters", resourceCulture);
            }
        }
        
        public static string NameHasErrors {
            get {
                return ResourceManager.GetString("NameHasErrors", resourceCulture);
            }
        }
        
        public static string NameHasErrorsToolTip {
            get {
                return ResourceManager.GetString("NameHasErrorsToolTip", resourceCulture);
            }
        }
        
        public static string NameHasMismatchedBackslashes {
            get {
                return ResourceManager.GetString("NameHasMismatchedBackslashes", resourceCulture);
            }
        }
        
        public static string NameHasMisplacedDash {
            get {
                return ResourceManager.GetString("NameHasMisplacedDash", resourceCulture);
            }
        }
        
        public static string NameHasMisplacedPeriods {
            get {
                return ResourceManager.GetString("NameHasMisplacedPeriods", resourceCulture);
            }
        }
        
        public static string NameHasNickname {
            get {
                return ResourceManager.GetString("NameHasNickname", resourceCulture);
            }
        }
        
        public static string NameHasNoErrorsLabel {
            get {
                return ResourceManager.GetString("NameHasNoErrorsLabel", resourceCulture);
            }
        }
        
        public static string NameHasTitle {
            get {
                return ResourceManager.GetString("NameHasTitle", resourceCulture);
            }
        }
        
        public static string NameHasTooManyApostrophes {
            get {
                return ResourceManager.GetString("NameHasTooManyApostrophes", resourceCulture);
            }
        }
        
        public static string NameHasWrongNumberOfCapitalLetters {
            get {
                return ResourceManager.GetString("NameHasWrongNumberOfCapitalLetters", resourceCulture);
            }
        }
        
        public static string NameInSentence {
            get {
                return ResourceManager.GetString("NameInSentence", resourceCulture);
            }
        }
        
        public static string NameIsEmptyError {
            get {
                return ResourceManager.GetString("NameIsEmptyError", resourceCulture);
            }
        }
        
        public static string NameLabel {
            get {
                return ResourceManager.GetString("NameLabel", resourceCulture);
            }
        }
        
        public static string NameWillBeEmptyIfAutoFix {
            get {
                return ResourceManager.GetString("NameWillBeEmptyIfAutoFix", resourceCulture);
            }
        }
        
        public static string NameWithColon {
            get {
                return ResourceManager.GetString("NameWithColon", resourceCulture);
            }
        }
        
        public static string Narration {
            get {
                return ResourceManager.GetString("Narration", resourceCulture);
            }
        }
        
        public static string NavigateBack {
            get {
                return ResourceManager.GetString("NavigateBack", resourceCulture);
            }
        }
        
        public static string NavigateForward {
            get {
                return ResourceManager.GetString("NavigateForward", resourceCulture);
            }
        }
        
        public static string NegativeHemispheres {
            get {
                return ResourceManager.GetString("NegativeHemispheres", resourceCulture);
            }
        }
        
        public static string NetwokrErrorTitle {
            get {
                return ResourceManager.GetString("NetwokrErrorTitle", resourceCulture);
            }
        }
        
        public static string NetworkConnectionErrorDescription {
            get {
                return ResourceManager.GetString("NetworkConnectionErrorDescription", resourceCulture);
            }
        }
        
        public static string NetworkConnectionErrorTitle {
            get {
                return ResourceManager.GetString("NetworkConnectionErrorTitle", resourceCulture);
            }
        }
        
        public static string NetworkErrorMessage {
            get {
                return ResourceManager.GetString("NetworkErrorMessage", resourceCulture);
            }
        }
        
        public static string New {
            get {
                return ResourceManager.GetString("New", resourceCulture);
            }
        }
        
        public static string NewAlternate {
            get {
                return ResourceManager.GetString("NewAlternate", resourceCulture);
            }
        }
        
        public static string NewFenberaTree {
            get {
                return ResourceManager.GetString("NewFenberaTree", resourceCulture);
            }
        }
        
        public static string NewFamilyLabel {
            get {
                return ResourceManager.GetString("NewFamilyLabel", resourceCulture);
            }
        }
        
        public static string NewFtmTree {
            get {
                return ResourceManager.GetString("NewFtmTree", resourceCulture);
            }
        }
        
        public static string NewMediaFilename {
            get {
                return ResourceManager.GetString("NewMediaFilename", resourceCulture);
            }
        }
        
        public static string NewMediaItems {
            get {
                return ResourceManager.GetString("NewMediaItems", resourceCulture);
            }
        }
        
        public static string NewPerson {
            get {
                return ResourceManager.GetString("NewPerson", resourceCulture);
            }
        }
        
        public static string NewSearchFavorite {
            get {
                return ResourceManager.GetString("NewSearchFavorite", resourceCulture);
            }
        }
        
        public static string NewTreeButton {
            get {
                return ResourceManager.GetString("NewTreeButton", resourceCulture);
            }
        }
        
        public static string NewTV_DontShowMessage {
            get {
                return ResourceManager.GetString("NewTV_DontShowMessage", resourceCulture);
            }
        }
        
        public static string NewTV_DownloadFromTreevault {
            get {
                return ResourceManager.GetString("NewTV_DownloadFromTreevault", resourceCulture);
            }
        }
        
        public static string NewTV_DownloadFTMTree {
            get {
                return ResourceManager.GetString("NewTV_DownloadFTMTree", resourceCulture);
            }
        }
        
        public static string NewTV_DownloadFTMTreeHint {
            get {
                return ResourceManager.GetString("NewTV_DownloadFTMTreeHint", resourceCulture);
            }
        }
        
        public static string NewTV_TVCopy {
            get {
                return ResourceManager.GetString("NewTV_TVCopy", resourceCulture);
            }
        }
        
        public static string NewTV_UploadFTMTree {
            get {
                return ResourceManager.GetString("NewTV_UploadFTMTree", resourceCulture);
            }
        }
        
        public static string NewTV_UploadFTMTreeHint {
            get {
                return ResourceManager.GetString("NewTV_UploadFTMTreeHint", resourceCulture);
            }
        }
        
        public static string NewTV_UploadFTMTreeMedia {
            get {
                return ResourceManager.GetString("NewTV_UploadFTMTreeMedia", resourceCulture);
            }
        }
        
        public static string NewTV_UploadFTMTreeMediaHint {
            get {
                return ResourceManager.GetString("NewTV_UploadFTMTreeMediaHint", resourceCulture);
            }
        }
        
        public static string NewTV_WouldYouLikeToSync {
            get {
                return ResourceManager.GetString("NewTV_WouldYouLikeToSync", resourceCulture);
            }
        }
        
        public static string NewTV_WouldYouLikeToSyncHint {
            get {
                return ResourceManager.GetString("NewTV_WouldYouLikeToSyncHint", resourceCulture);
            }
        }
        
        public static string NewWatermark {
            get {
                return ResourceManager.GetString("NewWatermark", resourceCulture);
            }
        }
        
        public static string Next {
            get {
                return ResourceManager.GetString("Next", resourceCulture);
            }
        }
        
        public static string No {
            get {
                return ResourceManager.GetString("No", resourceCulture);
            }
        }
        
        public static string NoActionAvailable {
            get {
                return ResourceManager.GetString("NoActionAvailable", resourceCulture);
            }
        }
        
        public static string NoAntennaTreeHeader {
            get {
                return ResourceManager.GetString("NoAntennaTreeHeader", resourceCulture);
            }
        }
        
        public static string NoAntennaTreeText_1 {
            get {
                return ResourceManager.GetString("NoAntennaTreeText_1", resourceCulture);
            }
        }
        
        public static string NoAntennaTreeText_2 {
            get {
                return ResourceManager.GetString("NoAntennaTreeText_2", resourceCulture);
            }
        }
        
        public static string NoAntennaTreeText_3 {
            get {
                return ResourceManager.GetString("NoAntennaTreeText_3", resourceCulture);
            }
        }
        
        public static string NoAssociatedPerson {
            get {
                return ResourceManager.GetString("NoAssociatedPerson", resourceCulture);
            }
        }
        
        public static string NoBackupDirectoryEntered {
            get {
                return ResourceManager.GetString("NoBackupDirectoryEntered", resourceCulture);
            }
        }
        
        public static string NoChildrenLabel {
            get {
                return ResourceManager.GetString("NoChildrenLabel", resourceCulture);
            }
        }
        
        public static string NoConnection {
            get {
                return ResourceManager.GetString("NoConnection", resourceCulture);
            }
        }
        
        public static string NoConnectionAccManagerToTV {
            get {
                return ResourceManager.GetString("NoConnectionAccManagerToTV", resourceCulture);
            }
        }
        
        public static string NoConnectionAccManagerToTVNoTM {
            get {
                return ResourceManager.GetString("NoConnectionAccManagerToTVNoTM", resourceCulture);
            }
        }
        
        public static string NoConnectionHTML {
            get {
                return ResourceManager.GetString("NoConnectionHTML", resourceCulture);
            }
        }
        
        public static string NoConnectionUploadToTV {
            get {
                return ResourceManager.GetString("NoConnectionUploadToTV", resourceCulture);
            }
        }
        
        public static string NoConverterForFile {
            get {
                return ResourceManager.GetString("NoConverterForFile", resourceCulture);
            }
        }
        
        public static string NoDataAvailable {
            get {
                return ResourceManager.GetString("NoDataAvailable", resourceCulture);
            }
        }
        
        public static string NoDatabaseToExport {
            get {
                return ResourceManager.GetString("NoDatabaseToExport", resourceCulture);
            }
        }
        
        public static string NoDataLabelForGuestsChart {
            get {
                return ResourceManager.GetString("NoDataLabelForGuestsChart", resourceCulture);
            }
        }
        
        public static string NoDataLabelForInvitationChart {
            get {
                return ResourceManager.GetString("NoDataLabelForInvitationChart", resourceCulture);
            }
        }
        
        public static string NoDataLabelForSNChart {
            get {
                return ResourceManager.GetString("NoDataLabelForSNChart", resourceCulture);
            }
        }
        
        public static string NodeAlreadyInList {
            get {
                return ResourceManager.GetString("NodeAlreadyInList", resourceCulture);
            }
        }
        
        public static string NoEnoughDiskSpaceOnBootDisk {
            get {
                return ResourceManager.GetString("NoEnoughDiskSpaceOnBootDisk", resourceCulture);
            }
        }
        
        public static string NoFatherLabel {
            get {
                return ResourceManager.GetString("NoFatherLabel", resourceCulture);
            }
        }
        
        public static string NoImageFound {
            get {
                return ResourceManager.GetString("NoImageFound", resourceCulture);
            }
        }
        
        public static string NoImageFoundForThisCitation {
            get {
                return ResourceManager.GetString("NoImageFoundForThisCitation", resourceCulture);
            }
        }
        
        public static string NoImagesToDownload {
            get {
                return ResourceManager.GetString("NoImagesToDownload", resourceCulture);
            }
        }
        
        public static string NoInternetConnection {
            get {
                return ResourceManager.GetString("NoInternetConnection", resourceCulture);
            }
        }
        
        public static string NoInternetConnection2 {
            get {
                return ResourceManager.GetString("NoInternetConnection2", resourceCulture);
            }
        }
        
        public static string NoInternetConnectionAccManagerTV {
            get {
                return ResourceManager.GetString("NoInternetConnectionAccManagerTV", resourceCulture);
            }
        }
        
        public static string NoInternetConnectionDescriptAccManagerTVPart1 {
            get {
                return ResourceManager.GetString("NoInternetConnectionDescriptAccManagerTVPart1", resourceCulture);
            }
        }
        
        public static string NoInternetConnectionDescriptAccManagerTVPart2 {
            get {
                return ResourceManager.GetString("NoInternetConnectionDescriptAccManagerTVPart2", resourceCulture);
            }
        }
        
        public static string NoInternetConnectionToTVPlanWS {
            get {
                return ResourceManager.GetString("NoInternetConnectionToTVPlanWS", resourceCulture);
            }
        }
        
        public static string NoMasterSourceLinkedToRepository {
            get {
                return ResourceManager.GetString("NoMasterSourceLinkedToRepository", resourceCulture);
            }
        }
        
        public static string NoMotherLabel {
            get {
                return ResourceManager.GetString("NoMotherLabel", resourceCulture);
            }
        }
        
        public static string None {
            get {
                return ResourceManager.GetString("None", resourceCulture);
            }
        }
        
        public static string NoneBraces {
            get {
                return ResourceManager.GetString("NoneBraces", resourceCulture);
            }
        }
        
        public static string NoneRelationshipStatus {
            get {
                return ResourceManager.GetString("NoneRelationshipStatus", resourceCulture);
            }
        }
        
        public static string NoOneIsInvitedOnline {
            get {
                return ResourceManager.GetString("NoOneIsInvitedOnline", resourceCulture);
            }
        }
        
        public static string NoParentEntered {
            get {
                return ResourceManager.GetString("NoParentEntered", resourceCulture);
            }
        }
        
        public static string NoPersonLinks {
            get {
                return ResourceManager.GetString("NoPersonLinks", resourceCulture);
            }
        }
        
        public static string NoPlaceEntered {
            get {
                return ResourceManager.GetString("NoPlaceEntered", resourceCulture);
            }
        }
        
        public static string NoPlaceName {
            get {
                return ResourceManager.GetString("NoPlaceName", resourceCulture);
            }
        }
        
        public static string NoPlaceSelected {
            get {
                return ResourceManager.GetString("NoPlaceSelected", resourceCulture);
            }
        }
        
        public static string NoRelationship {
            get {
                return ResourceManager.GetString("NoRelationship", resourceCulture);
            }
        }
        
        public static string NoResultsFound {
            get {
                return ResourceManager.GetString("NoResultsFound", resourceCulture);
            }
        }
        
        public static string NoRowSelected {
            get {
                return ResourceManager.GetString("NoRowSelected", resourceCulture);
            }
        }
        
        public static string NoSourceCitationInformation {
            get {
                return ResourceManager.GetString("NoSourceCitationInformation", resourceCulture);
            }
        }
        
        public static string NoSourceLinkedToMasterSource {
            get {
                return ResourceManager.GetString("NoSourceLinkedToMasterSource", resourceCulture);
            }
        }
    }
}
