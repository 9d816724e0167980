namespace FTM.Shared {
    public partial class GlobalStrings {

        public static string NoSourceTitle {
            get {
                return ResourceManager.GetString("NoSourceTitle", resourceCulture);
            }
        }
        
        public static string NoSourceTreeHeader {
            get {
                return ResourceManager.GetString("NoSourceTreeHeader", resourceCulture);
            }
        }
        
        public static string NoSourceTreeText {
            get {
                return ResourceManager.GetString("NoSourceTreeText", resourceCulture);
            }
        }
        
        public static string NoSpouseEntered {
            get {
                return ResourceManager.GetString("NoSpouseEntered", resourceCulture);
            }
        }
        
        public static string NoStickyNotes {
            get {
                return ResourceManager.GetString("NoStickyNotes", resourceCulture);
            }
        }
        
        public static string NoStickyNotesText {
            get {
                return ResourceManager.GetString("NoStickyNotesText", resourceCulture);
            }
        }
        
        public static string NotAntennaTreeHeader {
            get {
                return ResourceManager.GetString("NotAntennaTreeHeader", resourceCulture);
            }
        }
        
        public static string NotAntennaTreeText {
            get {
                return ResourceManager.GetString("NotAntennaTreeText", resourceCulture);
            }
        }
        
        public static string NotApplicable {
            get {
                return ResourceManager.GetString("NotApplicable", resourceCulture);
            }
        }
        
        public static string NoTargetDatabaseForImport {
            get {
                return ResourceManager.GetString("NoTargetDatabaseForImport", resourceCulture);
            }
        }
        
        public static string NotCurrentlyLoggedIn {
            get {
                return ResourceManager.GetString("NotCurrentlyLoggedIn", resourceCulture);
            }
        }
        
        public static string NoteArtifactGeneralNoteLabel {
            get {
                return ResourceManager.GetString("NoteArtifactGeneralNoteLabel", resourceCulture);
            }
        }
        
        public static string NoteColon {
            get {
                return ResourceManager.GetString("NoteColon", resourceCulture);
            }
        }
        
        public static string NoteDeleteButtonLabel {
            get {
                return ResourceManager.GetString("NoteDeleteButtonLabel", resourceCulture);
            }
        }
        
        public static string NoteDeleteConfirmation {
            get {
                return ResourceManager.GetString("NoteDeleteConfirmation", resourceCulture);
            }
        }
        
        public static string NoteExceedsLimitTitle {
            get {
                return ResourceManager.GetString("NoteExceedsLimitTitle", resourceCulture);
            }
        }

        public static string NoteExceedsLimitWarning {
            get {
                return ResourceManager.GetString("NoteExceedsLimitWarning", resourceCulture);
            }
        }
        
        public static string NoteIsEmptyToolTip {
            get {
                return ResourceManager.GetString("NoteIsEmptyToolTip", resourceCulture);
            }
        }
        
        public static string NoteLabel {
            get {
                return ResourceManager.GetString("NoteLabel", resourceCulture);
            }
        }
        
        public static string NoTemplateUsed {
            get {
                return ResourceManager.GetString("NoTemplateUsed", resourceCulture);
            }
        }
        
        public static string NoteNewNoteButtonLabel {
            get {
                return ResourceManager.GetString("NoteNewNoteButtonLabel", resourceCulture);
            }
        }
        
        public static string NoteNewNoteDialogTitleFormat {
            get {
                return ResourceManager.GetString("NoteNewNoteDialogTitleFormat", resourceCulture);
            }
        }
        
        public static string NoteNewNoteDropDownLabel {
            get {
                return ResourceManager.GetString("NoteNewNoteDropDownLabel", resourceCulture);
            }
        }
        
        public static string NotEnoughMemoryForBook {
            get {
                return ResourceManager.GetString("NotEnoughMemoryForBook", resourceCulture);
            }
        }
        
        public static string NotEnoughMemoryToCompareYourTrees {
            get {
                return ResourceManager.GetString("NotEnoughMemoryToCompareYourTrees", resourceCulture);
            }
        }
        
        public static string NotEnoughMemoryToGenerateChart {
            get {
                return ResourceManager.GetString("NotEnoughMemoryToGenerateChart", resourceCulture);
            }
        }
        
        public static string NotEnoughSpace {
            get {
                return ResourceManager.GetString("NotEnoughSpace", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceLong {
            get {
                return ResourceManager.GetString("NotEnoughSpaceLong", resourceCulture);
            }
        }
        
        public static string NotEnoughSpaceToMerge {
            get {
                return ResourceManager.GetString("NotEnoughSpaceToMerge", resourceCulture);
            }
        }
        
        public static string NotePersonFactLabelFormat {
            get {
                return ResourceManager.GetString("NotePersonFactLabelFormat", resourceCulture);
            }
        }
        
        public static string NotePersonGeneralNoteLabel {
            get {
                return ResourceManager.GetString("NotePersonGeneralNoteLabel", resourceCulture);
            }
        }
        
        public static string NotePlaceGeneralNoteLabel {
            get {
                return ResourceManager.GetString("NotePlaceGeneralNoteLabel", resourceCulture);
            }
        }
        
        public static string NotePrintCitationLabel {
            get {
                return ResourceManager.GetString("NotePrintCitationLabel", resourceCulture);
            }
        }
        
        public static string NotePrintFactFormat {
            get {
                return ResourceManager.GetString("NotePrintFactFormat", resourceCulture);
            }
        }
        
        public static string NotePrintMediaLabel {
            get {
                return ResourceManager.GetString("NotePrintMediaLabel", resourceCulture);
            }
        }
        
        public static string NotePrintPersonGeneralFormat {
            get {
                return ResourceManager.GetString("NotePrintPersonGeneralFormat", resourceCulture);
            }
        }
        
        public static string NotePrintPersonResearchFormat {
            get {
                return ResourceManager.GetString("NotePrintPersonResearchFormat", resourceCulture);
            }
        }
        
        public static string NotePrintPlaceFormat {
            get {
                return ResourceManager.GetString("NotePrintPlaceFormat", resourceCulture);
            }
        }
        
        public static string NotePrintRelationshipFormat {
            get {
                return ResourceManager.GetString("NotePrintRelationshipFormat", resourceCulture);
            }
        }
        
        public static string NoteRelationshipFactLabelFormat {
            get {
                return ResourceManager.GetString("NoteRelationshipFactLabelFormat", resourceCulture);
            }
        }
        
        public static string NoteRelationshipGeneralLabelFormat {
            get {
                return ResourceManager.GetString("NoteRelationshipGeneralLabelFormat", resourceCulture);
            }
        }
        
        public static string NoteRelationshipNoteLabel {
            get {
                return ResourceManager.GetString("NoteRelationshipNoteLabel", resourceCulture);
            }
        }
        
        public static string NoteResearchNoteLabel {
            get {
                return ResourceManager.GetString("NoteResearchNoteLabel", resourceCulture);
            }
        }
        
        public static string Notes {
            get {
                return ResourceManager.GetString("Notes", resourceCulture);
            }
        }
        
        public static string NotesForPersonLabel {
            get {
                return ResourceManager.GetString("NotesForPersonLabel", resourceCulture);
            }
        }
        
        public static string NotesLabel {
            get {
                return ResourceManager.GetString("NotesLabel", resourceCulture);
            }
        }
        
        public static string NotesMergedSuccessfully {
            get {
                return ResourceManager.GetString("NotesMergedSuccessfully", resourceCulture);
            }
        }
        
        public static string NotesSourcesMedia {
            get {
                return ResourceManager.GetString("NotesSourcesMedia", resourceCulture);
            }
        }
        
        public static string NotesSourcesMediaAssertions {
            get {
                return ResourceManager.GetString("NotesSourcesMediaAssertions", resourceCulture);
            }
        }
        
        public static string NothingToFind {
            get {
				return ResourceManager.GetString("NothingToFind", resourceCulture);
			}
        }
        
        public static string NothingToMerge {
            get {
                return ResourceManager.GetString("NothingToMerge", resourceCulture);
            }
        }
        
        public static string NotIncluded {
            get {
                return ResourceManager.GetString("NotIncluded", resourceCulture);
            }
        }
        
        public static string NotInDictionary {
            get {
                return ResourceManager.GetString("NotInDictionary", resourceCulture);
            }
        }
        
        public static string NotLinked {
            get {
                return ResourceManager.GetString("NotLinked", resourceCulture);
            }
        }
        
        public static string NotLinkedToPeopleFactsOrSources {
            get {
                return ResourceManager.GetString("NotLinkedToPeopleFactsOrSources", resourceCulture);
            }
        }
        
        public static string NotLoggedInHeader {
            get {
                return ResourceManager.GetString("NotLoggedInHeader", resourceCulture);
            }
        }
        
        public static string NotLoggedInText1 {
            get {
                return ResourceManager.GetString("NotLoggedInText1", resourceCulture);
            }
        }
        
        public static string NotLoggedInText2 {
            get {
                return ResourceManager.GetString("NotLoggedInText2", resourceCulture);
            }
        }
        
        public static string NotLoggedInText3 {
            get {
                return ResourceManager.GetString("NotLoggedInText3", resourceCulture);
            }
        }
        
        public static string NotLoggedInToFenbera {
            get {
                return ResourceManager.GetString("NotLoggedInToFenbera", resourceCulture);
            }
        }
        
        public static string NotLoggedInToFamilySearch {
            get {
                return ResourceManager.GetString("NotLoggedInToFamilySearch", resourceCulture);
            }
        }
        
        public static string NotMatchedWithTheTree {
            get {
                return ResourceManager.GetString("NotMatchedWithTheTree", resourceCulture);
            }
        }
        
        public static string NotMatchedYet {
            get {
                return ResourceManager.GetString("NotMatchedYet", resourceCulture);
            }
        }
        
        public static string NotNow {
            get {
                return ResourceManager.GetString("NotNow", resourceCulture);
            }
        }
        
        public static string NoTreesToShow {
            get {
                return ResourceManager.GetString("NoTreesToShow", resourceCulture);
            }
        }
        
        public static string NotRelatedButtonName {
            get {
                return ResourceManager.GetString("NotRelatedButtonName", resourceCulture);
            }
        }
        
        public static string NotRelative {
            get {
                return ResourceManager.GetString("NotRelative", resourceCulture);
            }
        }
        
        public static string NotSent {
            get {
                return ResourceManager.GetString("NotSent", resourceCulture);
            }
        }
        
        public static string NotShared {
            get {
                return ResourceManager.GetString("NotShared", resourceCulture);
            }
        }
        
        public static string NotSupported {
            get {
                return ResourceManager.GetString("NotSupported", resourceCulture);
            }
        }
        
        public static string NotUploadedLinkedOnFenberaClickToUploadToFenbera {
            get {
                return ResourceManager.GetString("NotUploadedLinkedOnFenberaClickToUploadToFenbera", resourceCulture);
            }
        }
        
        public static string NotYetVisited {
            get {
                return ResourceManager.GetString("NotYetVisited", resourceCulture);
            }
        }
        
        public static string NoWritePermissions {
            get {
                return ResourceManager.GetString("NoWritePermissions", resourceCulture);
            }
        }
        
        public static string NoXPCompatibleCDROnThisSystem {
            get {
                return ResourceManager.GetString("NoXPCompatibleCDROnThisSystem", resourceCulture);
            }
        }
        
        public static string NumberMediaItems {
            get {
                return ResourceManager.GetString("NumberMediaItems", resourceCulture);
            }
        }
        
        public static string NumberMediaSelected {
            get {
                return ResourceManager.GetString("NumberMediaSelected", resourceCulture);
            }
        }
        
        public static string NumberOfChildren {
            get {
                return ResourceManager.GetString("NumberOfChildren", resourceCulture);
            }
        }
        
        public static string NumberSourceItems {
            get {
                return ResourceManager.GetString("NumberSourceItems", resourceCulture);
            }
        }
        
        public static string OAuthAuthorizationTitle {
            get {
                return ResourceManager.GetString("OAuthAuthorizationTitle", resourceCulture);
            }
        }
        
        public static string OAuthFSDescription {
            get {
                return ResourceManager.GetString("OAuthFSDescription", resourceCulture);
            }
        }
        
        public static string OAuthGoogleDescription {
            get {
                return ResourceManager.GetString("OAuthGoogleDescription", resourceCulture);
            }
        }
        
        public static string OAuthHTMLResponse {
            get {
                return ResourceManager.GetString("OAuthHTMLResponse", resourceCulture);
            }
        }
        
        public static string OAuthHTMLResponseFail {
            get {
                return ResourceManager.GetString("OAuthHTMLResponseFail", resourceCulture);
            }
        }
        
        public static string ObtainFTM {
            get {
                return ResourceManager.GetString("ObtainFTM", resourceCulture);
            }
        }
        
        public static string Of {
            get {
                return ResourceManager.GetString("Of", resourceCulture);
            }
        }
        
        public static string Offline {
            get {
                return ResourceManager.GetString("Offline", resourceCulture);
            }
        }
        
        public static string OfTransferred {
            get {
                return ResourceManager.GetString("OfTransferred", resourceCulture);
            }
        }
        
        public static string OK {
            get {
                return ResourceManager.GetString("OK", resourceCulture);
            }
        }

        public static string OldFilterItemTemplate {
            get {
                return ResourceManager.GetString("OldFilterItemTemplate", resourceCulture);
            }
        }

        public static string OldFilterItemUndefinedText {
            get {
                return ResourceManager.GetString("OldFilterItemUndefinedText", resourceCulture);
            }
        }
        
        public static string OneYearFreeSubscriptionExpired_LeftPart {
            get {
                return ResourceManager.GetString("OneYearFreeSubscriptionExpired_LeftPart", resourceCulture);
            }
        }

        public static string OneYearFreeSubscriptionExpired_RightPart {
            get {
                return ResourceManager.GetString("OneYearFreeSubscriptionExpired_RightPart", resourceCulture);
            }
        }

        public static string Ongoing {
            get {
                return ResourceManager.GetString("Ongoing", resourceCulture);
            }
        }
        
        public static string Online {
            get {
                return ResourceManager.GetString("Online", resourceCulture);
            }
        }
        
        public static string OnlineAndLocalTreeChanges {
            get {
                return ResourceManager.GetString("OnlineAndLocalTreeChanges", resourceCulture);
            }
        }
        
        public static string OnlineAndLocalTreesAreInSync {
            get {
                return ResourceManager.GetString("OnlineAndLocalTreesAreInSync", resourceCulture);
            }
        }
        
        public static string OnlineConnectionRequired {
            get {
                return ResourceManager.GetString("OnlineConnectionRequired", resourceCulture);
            }
        }
        
        public static string OnlineTree {
            get {
                return ResourceManager.GetString("OnlineTree", resourceCulture);
            }
        }
        
        public static string OnlineTreeCompareResult {
            get {
                return ResourceManager.GetString("OnlineTreeCompareResult", resourceCulture);
            }
        }
        
        public static string OnlineTreeHas {
            get {
                return ResourceManager.GetString("OnlineTreeHas", resourceCulture);
            }
        }
        
        public static string OnlineTreeHasChanged {
            get {
                return ResourceManager.GetString("OnlineTreeHasChanged", resourceCulture);
            }
        }
        
        public static string OnlySomeOfTheSelectedFactsWereMarkedPrivateWouldYouLikeTheResultingFactToBePrivate {
            get {
                return ResourceManager.GetString("OnlySomeOfTheSelectedFactsWereMarkedPrivateWouldYouLikeTheResultingFactToBePrivate", resourceCulture);
            }
        }
        
        public static string OnlySupportedForMediaCategories {
            get {
                return ResourceManager.GetString("OnlySupportedForMediaCategories", resourceCulture);
            }
        }

        public static string Open {
            get {
                return ResourceManager.GetString("Open", resourceCulture);
            }
        }
        
        public static string OpenAddressBook {
            get {
                return ResourceManager.GetString("OpenAddressBook", resourceCulture);
            }
        }
        
        public static string OpenFenberaTreeButton {
            get {
                return ResourceManager.GetString("OpenFenberaTreeButton", resourceCulture);
            }
        }
        
        public static string OpenChartingCompanion {
            get {
                return ResourceManager.GetString("OpenChartingCompanion", resourceCulture);
            }
        }
        
        public static string OpenCombined {
            get {
                return ResourceManager.GetString("OpenCombined", resourceCulture);
            }
        }
        
        public static string OpenFile {
            get {
                return ResourceManager.GetString("OpenFile", resourceCulture);
            }
        }
        
        public static string OpenFileFailed {
            get {
                return ResourceManager.GetString("OpenFileFailed", resourceCulture);
            }
        }
        
        public static string OpenFilePrompt {
            get {
                return ResourceManager.GetString("OpenFilePrompt", resourceCulture);
            }
        }
        
        public static string OpenFTMTreeButton {
            get {
                return ResourceManager.GetString("OpenFTMTreeButton", resourceCulture);
            }
        }
        
        public static string OpenImage {
            get {
                return ResourceManager.GetString("OpenImage", resourceCulture);
            }
        }
        
        public static string OpenSettings {
            get {
                return ResourceManager.GetString("OpenSettings", resourceCulture);
            }
        }
        
        public static string OpenSourceTree {
            get {
                return ResourceManager.GetString("OpenSourceTree", resourceCulture);
            }
        }
        
        public static string OpenThumbnailImage {
            get {
                return ResourceManager.GetString("OpenThumbnailImage", resourceCulture);
            }
        }
        
        public static string OpenTree {
            get {
                return ResourceManager.GetString("OpenTree", resourceCulture);
            }
        }
        
        public static string OpenTreePanelCaption {
            get {
                return ResourceManager.GetString("OpenTreePanelCaption", resourceCulture);
            }
        }
        
        public static string OpenTVSetting {
            get {
                return ResourceManager.GetString("OpenTVSetting", resourceCulture);
            }
        }
        
        public static string OperationIsNotSupported {
            get {
                return ResourceManager.GetString("OperationIsNotSupported", resourceCulture);
            }
        }
        
        public static string OrA {
            get {
                return ResourceManager.GetString("OrA", resourceCulture);
            }
        }
        
        public static string OrphanedMediaItems {
            get {
                return ResourceManager.GetString("OrphanedMediaItems", resourceCulture);
            }
        }
        
        public static string OrphanedSourceCitation {
            get {
                return ResourceManager.GetString("OrphanedSourceCitation", resourceCulture);
            }
        }
        
        public static string OrphanedSources {
            get {
                return ResourceManager.GetString("OrphanedSources", resourceCulture);
            }
        }
        
        public static string OrphanedTaskItems {
            get {
                return ResourceManager.GetString("OrphanedTaskItems", resourceCulture);
            }
        }
        
        public static string Other {
            get {
                return ResourceManager.GetString("Other", resourceCulture);
            }
        }
        
        public static string OtherOf {
            get {
                return ResourceManager.GetString("OtherOf", resourceCulture);
            }
        }
        
        public static string OtherOfShort {
            get {
                return ResourceManager.GetString("OtherOfShort", resourceCulture);
            }
        }
        
        public static string OtherPossibleMatchCount {
            get {
                return ResourceManager.GetString("OtherPossibleMatchCount", resourceCulture);
            }
        }
        
        public static string OtherPossibleMatchCountMultiple {
            get {
                return ResourceManager.GetString("OtherPossibleMatchCountMultiple", resourceCulture);
            }
        }
        
        public static string OtherRelationshipStatus {
            get {
                return ResourceManager.GetString("OtherRelationshipStatus", resourceCulture);
            }
        }
        
        public static string OtherRelationshipType {
            get {
                return ResourceManager.GetString("OtherRelationshipType", resourceCulture);
            }
        }
        
        public static string OtherSpouses {
            get {
                return ResourceManager.GetString("OtherSpouses", resourceCulture);
            }
        }
        
        public static string OutDFilter {
            get {
                return ResourceManager.GetString("OutDFilter", resourceCulture);
            }
        }
        
        public static string Outlook {
            get {
                return ResourceManager.GetString("Outlook", resourceCulture);
            }
        }
        
        public static string OutlookNew {
            get {
                return ResourceManager.GetString("OutlookNew", resourceCulture);
            }
        }
        
        public static string OutOfDiskSpaceMessage {
            get {
                return ResourceManager.GetString("OutOfDiskSpaceMessage", resourceCulture);
            }
        }
        
        public static string Overwrite {
            get {
                return ResourceManager.GetString("Overwrite", resourceCulture);
            }
        }
        
        public static string OverwriteCustomCoordinates {
            get {
                return ResourceManager.GetString("OverwriteCustomCoordinates", resourceCulture);
            }
        }
        
        public static string OverwriteSmartFilterDetailsText {
            get {
                return ResourceManager.GetString("OverwriteSmartFilterDetailsText", resourceCulture);
            }
        }
        
        public static string OverwriteSmartFilterMessageText {
            get {
                return ResourceManager.GetString("OverwriteSmartFilterMessageText", resourceCulture);
            }
        }
        
        public static string OwnerAccountRequired {
            get {
                return ResourceManager.GetString("OwnerAccountRequired", resourceCulture);
            }
        }
        
        public static string OwnerAccountRequiredDesciption {
            get {
                return ResourceManager.GetString("OwnerAccountRequiredDesciption", resourceCulture);
            }
        }
        
        public static string OwnerLabel {
            get {
                return ResourceManager.GetString("OwnerLabel", resourceCulture);
            }
        }
        
        public static string PageArchive {
            get {
                return ResourceManager.GetString("PageArchive", resourceCulture);
            }
        }
        
        public static string PageArchiveAlreadyAdded {
            get {
                return ResourceManager.GetString("PageArchiveAlreadyAdded", resourceCulture);
            }
        }
        
        public static string PageShouldntBeAnOwner {
            get {
                return ResourceManager.GetString("PageShouldntBeAnOwner", resourceCulture);
            }
        }
        
        public static string PageXofY {
            get {
                return ResourceManager.GetString("PageXofY", resourceCulture);
            }
        }
        
        public static string Parent {
            get {
                return ResourceManager.GetString("Parent", resourceCulture);
            }
        }
        
        public static string ParentNamesCombined {
            get {
                return ResourceManager.GetString("ParentNamesCombined", resourceCulture);
            }
        }
        
        public static string Parents {
            get {
                return ResourceManager.GetString("Parents", resourceCulture);
            }
        }
        
        public static string ParentsMenu {
            get {
                return ResourceManager.GetString("ParentsMenu", resourceCulture);
            }
        }
        
        public static string Partner {
            get {
                return ResourceManager.GetString("Partner", resourceCulture);
            }
        }
        
        public static string Partners {
            get {
                return ResourceManager.GetString("Partners", resourceCulture);
            }
        }
        
        public static string PasswordNotRecognized {
            get {
                return ResourceManager.GetString("PasswordNotRecognized", resourceCulture);
            }
        }
        
        public static string PasswordProtectedTooltip {
            get {
                return ResourceManager.GetString("PasswordProtectedTooltip", resourceCulture);
            }
        }
        
        public static string PaternalFatherLine {
            get {
                return ResourceManager.GetString("PaternalFatherLine", resourceCulture);
            }
        }
        
        public static string PaternalMotherLine {
            get {
                return ResourceManager.GetString("PaternalMotherLine", resourceCulture);
            }
        }
        
        public static string PathCannotBeNullOrEmpty {
            get {
                return ResourceManager.GetString("PathCannotBeNullOrEmpty", resourceCulture);
            }
        }
        
        public static string PedigreeButtonAncestorToolTip {
            get {
                return ResourceManager.GetString("PedigreeButtonAncestorToolTip", resourceCulture);
            }
        }
        
        public static string PedigreeButtonDescendantToolTip {
            get {
                return ResourceManager.GetString("PedigreeButtonDescendantToolTip", resourceCulture);
            }
        }
        
        public static string PedigreeButtonDirectLineToolTip {
            get {
                return ResourceManager.GetString("PedigreeButtonDirectLineToolTip", resourceCulture);
            }
        }
        
        public static string PedigreeButtonNoAncestorToolTip {
            get {
                return ResourceManager.GetString("PedigreeButtonNoAncestorToolTip", resourceCulture);
            }
        }
        
        public static string PedigreeButtonNoDescendantToolTip {
            get {
                return ResourceManager.GetString("PedigreeButtonNoDescendantToolTip", resourceCulture);
            }
        }
        
        public static string PedigreeChart {
            get {
                return ResourceManager.GetString("PedigreeChart", resourceCulture);
            }
        }
        
        public static string PedigreeChartFor {
            get {
                return ResourceManager.GetString("PedigreeChartFor", resourceCulture);
            }
        }
        
        public static string PeopleFilter__TagList {
            get {
                return ResourceManager.GetString("PeopleFilter__TagList", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_After {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_After", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_Before {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_Before", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_Blank {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_Blank", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_Contains {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_Contains", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_DoesNotContain {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_DoesNotContain", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_DoesNotExists {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_DoesNotExists", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_DoesNotHaveFact {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_DoesNotHaveFact", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_Equal {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_Equal", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_Exists {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_Exists", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_GreaterThan {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_GreaterThan", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_HasFact {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_HasFact", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_LessThan {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_LessThan", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_NotBlank {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_NotBlank", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Criteria_NotEqual {
            get {
                return ResourceManager.GetString("PeopleFilter_Criteria_NotEqual", resourceCulture);
            }
        }
        
        public static string PeopleFilter_DoubleDate {
            get {
                return ResourceManager.GetString("PeopleFilter_DoubleDate", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Info_AnyData {
            get {
                return ResourceManager.GetString("PeopleFilter_Info_AnyData", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Info_Date {
            get {
                return ResourceManager.GetString("PeopleFilter_Info_Date", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Info_Desc {
            get {
                return ResourceManager.GetString("PeopleFilter_Info_Desc", resourceCulture);
            }
        }
        
        public static string PeopleFilter_Info_Place {
            get {
                return ResourceManager.GetString("PeopleFilter_Info_Place", resourceCulture);
            }
        }
        
        public static string PeopleFilter_InvalidDate {
            get {
                return ResourceManager.GetString("PeopleFilter_InvalidDate", resourceCulture);
            }
        }
        
        public static string PeopleFilter_InvalidDate_Title {
            get {
                return ResourceManager.GetString("PeopleFilter_InvalidDate_Title", resourceCulture);
            }
        }
        
        public static string PeopleFilter_InvalidNumber {
            get {
                return ResourceManager.GetString("PeopleFilter_InvalidNumber", resourceCulture);
            }
        }
        
        public static string PeopleFilter_InvalidNumberTitle {
            get {
                return ResourceManager.GetString("PeopleFilter_InvalidNumberTitle", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_AllDates {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_AllDates", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_AllDesc {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_AllDesc", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_AllFields {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_AllFields", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_AllNote {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_AllNote", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_AllPlaces {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_AllPlaces", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_AnyFact {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_AnyFact", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_ChildRelNature {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_ChildRelNature", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_Media {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_Media", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_MediaInfo {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_MediaInfo", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_MediaNote {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_MediaNote", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_RelStatus {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_RelStatus", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_SourceInfo {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_SourceInfo", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_SourceNote {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_SourceNote", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_SpouseCount {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_SpouseCount", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_StickyNote {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_StickyNote", resourceCulture);
            }
        }
        
        public static string PeopleFilter_OtherList_UnionRelNature {
            get {
                return ResourceManager.GetString("PeopleFilter_OtherList_UnionRelNature", resourceCulture);
            }
        }
        
        public static string PeopleLabel {
            get {
                return ResourceManager.GetString("PeopleLabel", resourceCulture);
            }
        }
        
        public static string PeopleMatchCanceled {
            get {
                return ResourceManager.GetString("PeopleMatchCanceled", resourceCulture);
            }
        }
        
        public static string PeopleMergedSuccessfully {
            get {
                return ResourceManager.GetString("PeopleMergedSuccessfully", resourceCulture);
            }
        }
        
        public static string PeopleMiniNavIndexToolTip {
            get {
                return ResourceManager.GetString("PeopleMiniNavIndexToolTip", resourceCulture);
            }
        }
        
        public static string PeopleStringSmall {
            get {
                return ResourceManager.GetString("PeopleStringSmall", resourceCulture);
            }
        }
        
        public static string Person {
            get {
                return ResourceManager.GetString("Person", resourceCulture);
            }
        }
        
        public static string Personal {
            get {
                return ResourceManager.GetString("Personal", resourceCulture);
            }
        }
        
        public static string PersonalBiography {
            get {
                return ResourceManager.GetString("PersonalBiography", resourceCulture);
            }
        }
        
        public static string PersonalInformation {
            get {
                return ResourceManager.GetString("PersonalInformation", resourceCulture);
            }
        }
    }
}
