namespace FTM.Shared {
    public partial class GlobalStrings {
        public static string InitializingReport {
            get {
                return ResourceManager.GetString("InitializingReport", resourceCulture);
            }
        }
        public static string InsertFact {
            get {
                return ResourceManager.GetString("InsertFact", resourceCulture);
            }
        }
        public static string InsertNote {
            get {
                return ResourceManager.GetString("InsertNote", resourceCulture);
            }
        }
        public static string InsertOrDragBiographyTextIntoYourDocument {
            get {
                return ResourceManager.GetString("InsertOrDragBiographyTextIntoYourDocument", resourceCulture);
            }
        }
        public static string InsertOrDragCitationsIntoYourDocument {
            get {
                return ResourceManager.GetString("InsertOrDragCitationsIntoYourDocument", resourceCulture);
            }
        }
        public static string InsertOrDragFactsIntoYourDocument {
            get {
                return ResourceManager.GetString("InsertOrDragFactsIntoYourDocument", resourceCulture);
            }
        }
        public static string InsertOrDragNotesIntoYourDocument {
            get {
                return ResourceManager.GetString("InsertOrDragNotesIntoYourDocument", resourceCulture);
            }
        }
        public static string InsertOrDragTimelineEventsIntoYourDocument {
            get {
                return ResourceManager.GetString("InsertOrDragTimelineEventsIntoYourDocument", resourceCulture);
            }
        }
        public static string InsertSymbol {
            get {
                return ResourceManager.GetString("InsertSymbol", resourceCulture);
            }
        }
        public static string InsufficientMemory {
            get {
                return ResourceManager.GetString("InsufficientMemory", resourceCulture);
            }
        }
        public static string InSync {
            get {
                return ResourceManager.GetString("InSync", resourceCulture);
            }
        }
        public static string InternalErrorWhileExportingGedcom {
            get {
                return ResourceManager.GetString("InternalErrorWhileExportingGedcom", resourceCulture);
            }
        }
        public static string InternalErrorWhileImportingFile {
            get {
                return ResourceManager.GetString("InternalErrorWhileImportingFile", resourceCulture);
            }
        }
        public static string Introduction {
            get {
                return ResourceManager.GetString("Introduction", resourceCulture);
            }
        }
        public static string InvaiteGuestDialogHeader {
            get {
                return ResourceManager.GetString("InvaiteGuestDialogHeader", resourceCulture);
            }
        }
        public static string InvaiteGuestPhrase {
            get {
                return ResourceManager.GetString("InvaiteGuestPhrase", resourceCulture);
            }
        }
        public static string InvalidCategory {
            get {
                return ResourceManager.GetString("InvalidCategory", resourceCulture);
            }
        }
        public static string InvalidCategoryTitle {
            get {
                return ResourceManager.GetString("InvalidCategoryTitle", resourceCulture);
            }
        }
        public static string InvalidCharacter {
            get {
                return ResourceManager.GetString("InvalidCharacter", resourceCulture);
            }
        }
        public static string InvalidDisplayType {
            get {
                return ResourceManager.GetString("InvalidDisplayType", resourceCulture);
            }
        }
        public static string InvalidFactTypeForAPlace {
            get {
                return ResourceManager.GetString("InvalidFactTypeForAPlace", resourceCulture);
            }
        }
        public static string InvalidHashtype {
            get {
                return ResourceManager.GetString("InvalidHashtype", resourceCulture);
            }
        }
        public static string InvalidPlaceName {
            get {
                return ResourceManager.GetString("InvalidPlaceName", resourceCulture);
            }
        }
        public static string InvalidSortOrder {
            get {
                return ResourceManager.GetString("InvalidSortOrder", resourceCulture);
            }
        }
        public static string InvalidTemplateData {
            get {
                return ResourceManager.GetString("InvalidTemplateData", resourceCulture);
            }
        }
        public static string InvalidValue {
            get {
                return ResourceManager.GetString("InvalidValue", resourceCulture);
            }
        }
        public static string InvalidXMLVersion {
            get {
                return ResourceManager.GetString("InvalidXMLVersion", resourceCulture);
            }
        }
        public static string Invitation {
            get {
                return ResourceManager.GetString("Invitation", resourceCulture);
            }
        }
        public static string InvitationEmailPreviewDialogTitle {
            get {
                return ResourceManager.GetString("InvitationEmailPreviewDialogTitle", resourceCulture);
            }
        }
        public static string InvitationEmailRequiredFieldsError {
            get {
                return ResourceManager.GetString("InvitationEmailRequiredFieldsError", resourceCulture);
            }
        }
        public static string Invitations {
            get {
                return ResourceManager.GetString("Invitations", resourceCulture);
            }
        }
        public static string Invite {
            get {
                return ResourceManager.GetString("Invite", resourceCulture);
            }
        }
        public static string InviteAGuestByEnteringInformationManually {
            get {
                return ResourceManager.GetString("InviteAGuestByEnteringInformationManually", resourceCulture);
            }
        }
        public static string Invited {
            get {
                return ResourceManager.GetString("Invited", resourceCulture);
            }
        }
        public static string Invitee {
            get {
                return ResourceManager.GetString("Invitee", resourceCulture);
            }
        }
        public static string Invitees {
            get {
                return ResourceManager.GetString("Invitees", resourceCulture);
            }
        }
        public static string InviteGuests {
            get {
                return ResourceManager.GetString("InviteGuests", resourceCulture);
            }
        }
        public static string InviteGuestsUsingAddressBook {
            get {
                return ResourceManager.GetString("InviteGuestsUsingAddressBook", resourceCulture);
            }
        }
        public static string InviteLivingRelatives {
            get {
                return ResourceManager.GetString("InviteLivingRelatives", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_AddAddressToSelectedPersonTooltip {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_AddAddressToSelectedPersonTooltip", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_AddEmailTooltip {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_AddEmailTooltip", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_AddEmailToPerson {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_AddEmailToPerson", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_AddPeopleTooltip {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_AddPeopleTooltip", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_Age {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_Age", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_Birth {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_Birth", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_ClickToStartTyping {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_ClickToStartTyping", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_Contacts {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_Contacts", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_DialogTitle {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_DialogTitle", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_EditEmailsToolTip {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_EditEmailsToolTip", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_Email {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_Email", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_EmailValidationMessageFormat {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_EmailValidationMessageFormat", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_ImportContactsDescription_Part1 {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_ImportContactsDescription_Part1", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_ImportContactsDescription_Part2 {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_ImportContactsDescription_Part2", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_Invite {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_Invite", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_Merge {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_Merge", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_Name {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_Name", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_PeopleFromMyTree {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_PeopleFromMyTree", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_PeopleFromTree {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_PeopleFromTree", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_RemoveSelectedPersonTooltip {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_RemoveSelectedPersonTooltip", resourceCulture);
            }
        }
        public static string InviteLivingRelatives_WindowTitle {
            get {
                return ResourceManager.GetString("InviteLivingRelatives_WindowTitle", resourceCulture);
            }
        }
        public static string InviteYourRelatives {
            get {
                return ResourceManager.GetString("InviteYourRelatives", resourceCulture);
            }
        }
        public static string IsInTheFuture {
            get {
                return ResourceManager.GetString("IsInTheFuture", resourceCulture);
            }
        }
        public static string IsNotALeapYear {
            get {
                return ResourceManager.GetString("IsNotALeapYear", resourceCulture);
            }
        }
        public static string IsNotAPublicPropertyOf {
            get {
                return ResourceManager.GetString("IsNotAPublicPropertyOf", resourceCulture);
            }
        }
        public static string ItAppearsThatThisOnlineTreeIsCurrentlyUnavailableDueToASyncOperation {
            get {
                return ResourceManager.GetString("ItAppearsThatThisOnlineTreeIsCurrentlyUnavailableDueToASyncOperation", resourceCulture);
            }
        }
        public static string ItsFreeAndEasyToSharWwithFamilyAndOthers {
            get {
                return ResourceManager.GetString("ItsFreeAndEasyToSharWwithFamilyAndOthers", resourceCulture);
            }
        }
        public static string JavaScriptForwardLinksClicks {
            get {
                return ResourceManager.GetString("JavaScriptForwardLinksClicks", resourceCulture);
            }
        }
        public static string JpegQualityMustBeNonNegativeAndNotGreaterThan100Percent {
            get {
                return ResourceManager.GetString("JpegQualityMustBeNonNegativeAndNotGreaterThan100Percent", resourceCulture);
            }
        }
        public static string JustInviteYourRelativesToDownloadAFreeCopyOfFamilyTreeMakersMobileConnectApp {
            get {
                return ResourceManager.GetString("JustInviteYourRelativesToDownloadAFreeCopyOfFamilyTreeMakersMobileConnectApp", resourceCulture);
            }
        }
        public static string JustStartEnteringEmailAddresses {
            get {
                return ResourceManager.GetString("JustStartEnteringEmailAddresses", resourceCulture);
            }
        }
        public static string JustStartEnteringEmailAddressesFromYourAddressBook {
            get {
                return ResourceManager.GetString("JustStartEnteringEmailAddressesFromYourAddressBook", resourceCulture);
            }
        }
        public static string KeepAccessButtonContent {
            get {
                return ResourceManager.GetString("KeepAccessButtonContent", resourceCulture);
            }
        }
        public static string KeepCloudDescription {
            get {
                return ResourceManager.GetString("KeepCloudDescription", resourceCulture);
            }
        }
        public static string KeepCloudDescriptionNote {
            get {
                return ResourceManager.GetString("KeepCloudDescriptionNote", resourceCulture);
            }
        }
        public static string KeepCloudHeader {
            get {
                return ResourceManager.GetString("KeepCloudHeader", resourceCulture);
            }
        }
        public static string KeepCloudNoteLabel {
            get {
                return ResourceManager.GetString("KeepCloudNoteLabel", resourceCulture);
            }
        }
        public static string LabelFormat {
            get {
                return ResourceManager.GetString("LabelFormat", resourceCulture);
            }
        }
        public static string Last12Hours {
            get {
                return ResourceManager.GetString("Last12Hours", resourceCulture);
            }
        }
        public static string Last24Hours {
            get {
                return ResourceManager.GetString("Last24Hours", resourceCulture);
            }
        }
        public static string LastHour {
            get {
                return ResourceManager.GetString("LastHour", resourceCulture);
            }
        }
        public static string LastNameHint {
            get {
                return ResourceManager.GetString("LastNameHint", resourceCulture);
            }
        }
        public static string LastReport {
            get {
                return ResourceManager.GetString("LastReport", resourceCulture);
            }
        }
        public static string LastVisit {
            get {
                return ResourceManager.GetString("LastVisit", resourceCulture);
            }
        }
        public static string LatestActivityTreeViewedOn {
            get {
                return ResourceManager.GetString("LatestActivityTreeViewedOn", resourceCulture);
            }
        }
        public static string Lbl_Caption {
            get {
                return ResourceManager.GetString("Lbl_Caption", resourceCulture);
            }
        }
        public static string Lbl_Categories {
            get {
                return ResourceManager.GetString("Lbl_Categories", resourceCulture);
            }
        }
        public static string Lbl_Date {
            get {
                return ResourceManager.GetString("Lbl_Date", resourceCulture);
            }
        }
        public static string Lbl_Filename {
            get {
                return ResourceManager.GetString("Lbl_Filename", resourceCulture);
            }
        }
        public static string LblAlbumName {
            get {
                return ResourceManager.GetString("LblAlbumName", resourceCulture);
            }
        }
        public static string LblCaption {
            get {
                return ResourceManager.GetString("LblCaption", resourceCulture);
            }
        }
        public static string LblCategories {
            get {
                return ResourceManager.GetString("LblCategories", resourceCulture);
            }
        }
        public static string LblDate {
            get {
                return ResourceManager.GetString("LblDate", resourceCulture);
            }
        }
        public static string LblDe_scription {
            get {
                return ResourceManager.GetString("LblDe_scription", resourceCulture);
            }
        }
        public static string LblDescription {
            get {
                return ResourceManager.GetString("LblDescription", resourceCulture);
            }
        }
        public static string LblEventDate {
            get {
                return ResourceManager.GetString("LblEventDate", resourceCulture);
            }
        }
        public static string LblEventDescription {
            get {
                return ResourceManager.GetString("LblEventDescription", resourceCulture);
            }
        }
        public static string LblEventLocation {
            get {
                return ResourceManager.GetString("LblEventLocation", resourceCulture);
            }
        }
        public static string LblFilename {
            get {
                return ResourceManager.GetString("LblFilename", resourceCulture);
            }
        }
        public static string LblInterviewers {
            get {
                return ResourceManager.GetString("LblInterviewers", resourceCulture);
            }
        }
        public static string LblLocation {
            get {
                return ResourceManager.GetString("LblLocation", resourceCulture);
            }
        }
        public static string LblName {
            get {
                return ResourceManager.GetString("LblName", resourceCulture);
            }
        }
        public static string LblNarrators {
            get {
                return ResourceManager.GetString("LblNarrators", resourceCulture);
            }
        }
        public static string LblObjectDescription {
            get {
                return ResourceManager.GetString("LblObjectDescription", resourceCulture);
            }
        }
        public static string LblPrivate {
            get {
                return ResourceManager.GetString("LblPrivate", resourceCulture);
            }
        }
        public static string LblRecordingDate {
            get {
                return ResourceManager.GetString("LblRecordingDate", resourceCulture);
            }
        }
        public static string LblRecordingLocation {
            get {
                return ResourceManager.GetString("LblRecordingLocation", resourceCulture);
            }
        }
        public static string LblRelationToNarrator {
            get {
                return ResourceManager.GetString("LblRelationToNarrator", resourceCulture);
            }
        }
        public static string LblSoundSpots {
            get {
                return ResourceManager.GetString("LblSoundSpots", resourceCulture);
            }
        }
        public static string LblSoundSpotTranscript {
            get {
                return ResourceManager.GetString("LblSoundSpotTranscript", resourceCulture);
            }
        }
        public static string LC_Date {
            get {
                return ResourceManager.GetString("LC_Date", resourceCulture);
            }
        }
        public static string LDSBaptismStatus {
            get {
                return ResourceManager.GetString("LDSBaptismStatus", resourceCulture);
            }
        }
        public static string LDSConfirmationStatus {
            get {
                return ResourceManager.GetString("LDSConfirmationStatus", resourceCulture);
            }
        }
        public static string LDSEndowmentStatus {
            get {
                return ResourceManager.GetString("LDSEndowmentStatus", resourceCulture);
            }
        }
        public static string LDSInitiatoryStatus {
            get {
                return ResourceManager.GetString("LDSInitiatoryStatus", resourceCulture);
            }
        }
        public static string LDSOrdinanceStatus {
            get {
                return ResourceManager.GetString("LDSOrdinanceStatus", resourceCulture);
            }
        }
        public static string LDSSealedToParentsStatus {
            get {
                return ResourceManager.GetString("LDSSealedToParentsStatus", resourceCulture);
            }
        }
        public static string LDSSealedToSpouseStatus {
            get {
                return ResourceManager.GetString("LDSSealedToSpouseStatus", resourceCulture);
            }
        }
        public static string LearnMore {
            get {
                return ResourceManager.GetString("LearnMore", resourceCulture);
            }
        }
        public static string LearnMoreEllipsis {
            get {
                return ResourceManager.GetString("LearnMoreEllipsis", resourceCulture);
            }
        }
        public static string LearnMoreLargeEllipsis {
            get {
                return ResourceManager.GetString("LearnMoreLargeEllipsis", resourceCulture);
            }
        }
        public static string LegacyAhnentafelReportFor {
            get {
                return ResourceManager.GetString("LegacyAhnentafelReportFor", resourceCulture);
            }
        }
        public static string LegacyImportComplete {
            get {
                return ResourceManager.GetString("LegacyImportComplete", resourceCulture);
            }
        }
        public static string LegacyRegisterReportFor {
            get {
                return ResourceManager.GetString("LegacyRegisterReportFor", resourceCulture);
            }
        }
        public static string Length {
            get {
                return ResourceManager.GetString("Length", resourceCulture);
            }
        }
        public static string Lets_Start_Download_From_FamilySearch {
            get {
                return ResourceManager.GetString("Lets_Start_Download_From_FamilySearch", resourceCulture);
            }
        }
        public static string Lets_Start_Download_From_TreeVault {
            get {
                return ResourceManager.GetString("Lets_Start_Download_From_TreeVault", resourceCulture);
            }
        }
        public static string LifeSpan {
            get {
                return ResourceManager.GetString("LifeSpan", resourceCulture);
            }
        }
        public static string LifespanColHeader {
            get {
                return ResourceManager.GetString("LifespanColHeader", resourceCulture);
            }
        }
        public static string Liked {
            get {
                return ResourceManager.GetString("Liked", resourceCulture);
            }
        }
        public static string Link {
            get {
                return ResourceManager.GetString("Link", resourceCulture);
            }
        }
        public static string LinkAndOpenBtnText {
            get {
                return ResourceManager.GetString("LinkAndOpenBtnText", resourceCulture);
            }
        }
        public static string LinkedCitationsQuestion {
            get {
                return ResourceManager.GetString("LinkedCitationsQuestion", resourceCulture);
            }
        }
        public static string LinkedCitationsTitle {
            get {
                return ResourceManager.GetString("LinkedCitationsTitle", resourceCulture);
            }
        }
        public static string LinkedCitationsWarning {
            get {
                return ResourceManager.GetString("LinkedCitationsWarning", resourceCulture);
            }
        }
        public static string LinkedFactCount {
            get {
                return ResourceManager.GetString("LinkedFactCount", resourceCulture);
            }
        }
        public static string LinkedFactCountSingular {
            get {
                return ResourceManager.GetString("LinkedFactCountSingular", resourceCulture);
            }
        }
        public static string LinkedPeopleLabel {
            get {
                return ResourceManager.GetString("LinkedPeopleLabel", resourceCulture);
            }
        }
        public static string LinkedPerson {
            get {
                return ResourceManager.GetString("LinkedPerson", resourceCulture);
            }
        }
        public static string LinkedRepositoryTitle {
            get {
                return ResourceManager.GetString("LinkedRepositoryTitle", resourceCulture);
            }
        }
        public static string LinkedRepositoryWarning {
            get {
                return ResourceManager.GetString("LinkedRepositoryWarning", resourceCulture);
            }
        }
        public static string LinkedToATreeInFTM {
            get {
                return ResourceManager.GetString("LinkedToATreeInFTM", resourceCulture);
            }
        }
        public static string LinkedViaCitation {
            get {
                return ResourceManager.GetString("LinkedViaCitation", resourceCulture);
            }
        }
        public static string LinkedViaMasterSource {
            get {
                return ResourceManager.GetString("LinkedViaMasterSource", resourceCulture);
            }
        }
        public static string LinkedViaPerson {
            get {
                return ResourceManager.GetString("LinkedViaPerson", resourceCulture);
            }
        }
        public static string LinkedViaPersonFact {
            get {
                return ResourceManager.GetString("LinkedViaPersonFact", resourceCulture);
            }
        }
        public static string LinkedViaPersonSharedFact {
            get {
                return ResourceManager.GetString("LinkedViaPersonSharedFact", resourceCulture);
            }
        }
        public static string LinkedViaPlace {
            get {
                return ResourceManager.GetString("LinkedViaPlace", resourceCulture);
            }
        }
        public static string LinkedViaPlaceFact {
            get {
                return ResourceManager.GetString("LinkedViaPlaceFact", resourceCulture);
            }
        }
        public static string LinkedViaRelationship {
            get {
                return ResourceManager.GetString("LinkedViaRelationship", resourceCulture);
            }
        }
        public static string LinkMediaObject {
            get {
                return ResourceManager.GetString("LinkMediaObject", resourceCulture);
            }
        }
        public static string LinkTo {
            get {
                return ResourceManager.GetString("LinkTo", resourceCulture);
            }
        }
        public static string LinkToDirectLineWarning {
            get {
                return ResourceManager.GetString("LinkToDirectLineWarning", resourceCulture);
            }
        }
        public static string LinkToMediaExistsCapation {
            get {
                return ResourceManager.GetString("LinkToMediaExistsCapation", resourceCulture);
            }
        }
        public static string LinkToMediaExistsFact {
            get {
                return ResourceManager.GetString("LinkToMediaExistsFact", resourceCulture);
            }
        }
        public static string LinkToMediaExistsGeneric {
            get {
                return ResourceManager.GetString("LinkToMediaExistsGeneric", resourceCulture);
            }
        }
        public static string LinkToMediaExistsPerson {
            get {
                return ResourceManager.GetString("LinkToMediaExistsPerson", resourceCulture);
            }
        }
        public static string LinkToMediaExistsSource {
            get {
                return ResourceManager.GetString("LinkToMediaExistsSource", resourceCulture);
            }
        }
        public static string LinkToObjectExistsFormat {
            get {
                return ResourceManager.GetString("LinkToObjectExistsFormat", resourceCulture);
            }
        }
        public static string LinkToPersonOnly {
            get {
                return ResourceManager.GetString("LinkToPersonOnly", resourceCulture);
            }
        }
        public static string LinkToPersonSFact {
            get {
                return ResourceManager.GetString("LinkToPersonSFact", resourceCulture);
            }
        }
        public static string LinkToPlaceOnly {
            get {
                return ResourceManager.GetString("LinkToPlaceOnly", resourceCulture);
            }
        }
        public static string LinkToPlaceSFact {
            get {
                return ResourceManager.GetString("LinkToPlaceSFact", resourceCulture);
            }
        }
        public static string LinkToSelfWarning {
            get {
                return ResourceManager.GetString("LinkToSelfWarning", resourceCulture);
            }
        }
        public static string LinkToSelfWarningTitle {
            get {
                return ResourceManager.GetString("LinkToSelfWarningTitle", resourceCulture);
            }
        }
        public static string LinkToSourceExistsCaption {
            get {
                return ResourceManager.GetString("LinkToSourceExistsCaption", resourceCulture);
            }
        }
        public static string LinkToTreeVaultButton {
            get {
                return ResourceManager.GetString("LinkToTreeVaultButton", resourceCulture);
            }
        }
        public static string List {
            get {
                return ResourceManager.GetString("List", resourceCulture);
            }
        }
        public static string ListBy {
            get {
                return ResourceManager.GetString("ListBy", resourceCulture);
            }
        }
        public static string ListOfPersonsInChart {
            get {
                return ResourceManager.GetString("ListOfPersonsInChart", resourceCulture);
            }
        }
        public static string LiveChatButtonContent {
            get {
                return ResourceManager.GetString("LiveChatButtonContent", resourceCulture);
            }
        }
        public static string LivingGivenName {
            get {
                return ResourceManager.GetString("LivingGivenName", resourceCulture);
            }
        }
        public static string LoadCanceled {
            get {
                return ResourceManager.GetString("LoadCanceled", resourceCulture);
            }
        }
        public static string LoadCancelled {
            get {
                return ResourceManager.GetString("LoadCancelled", resourceCulture);
            }
        }
        public static string Loading {
            get {
                return ResourceManager.GetString("Loading", resourceCulture);
            }
        }
        public static string LoadingPeople {
            get {
                return ResourceManager.GetString("LoadingPeople", resourceCulture);
            }
        }
        public static string LocalTreeHasChanged {
            get {
                return ResourceManager.GetString("LocalTreeHasChanged", resourceCulture);
            }
        }
        public static string LocationCalculator {
            get {
                return ResourceManager.GetString("LocationCalculator", resourceCulture);
            }
        }
        public static string LoggedInToFenbera {
            get {
                return ResourceManager.GetString("LoggedInToFenbera", resourceCulture);
            }
        }
        public static string LoggedInToFamilySearch {
            get {
                return ResourceManager.GetString("LoggedInToFamilySearch", resourceCulture);
            }
        }
        public static string LogIn {
            get {
                return ResourceManager.GetString("LogIn", resourceCulture);
            }
        }
        public static string LogInToFenbera {
            get {
                return ResourceManager.GetString("LogInToFenbera", resourceCulture);
            }
        }
        public static string LogInToFamilySearch {
            get {
                return ResourceManager.GetString("LogInToFamilySearch", resourceCulture);
            }
        }
        public static string LoginTreevault {
            get {
                return ResourceManager.GetString("LoginTreevault", resourceCulture);
            }
        }
        public static string LogoTVWordTree {
            get {
                return ResourceManager.GetString("LogoTVWordTree", resourceCulture);
            }
        }
        public static string LogoTVWordVault {
            get {
                return ResourceManager.GetString("LogoTVWordVault", resourceCulture);
            }
        }
        public static string LogOut {
            get {
                return ResourceManager.GetString("LogOut", resourceCulture);
            }
        }
        public static string LogOutOfFenbera {
            get {
                return ResourceManager.GetString("LogOutOfFenbera", resourceCulture);
            }
        }
        public static string LogOutOfFamilySearch {
            get {
                return ResourceManager.GetString("LogOutOfFamilySearch", resourceCulture);
            }
        }
        public static string LongOperationMessage {
            get {
                return ResourceManager.GetString("LongOperationMessage", resourceCulture);
            }
        }
        public static string LongOperationTitle {
            get {
                return ResourceManager.GetString("LongOperationTitle", resourceCulture);
            }
        }
        public static string Low {
            get {
                return ResourceManager.GetString("Low", resourceCulture);
            }
        }
        public static string LowerCaseChild {
            get {
                return ResourceManager.GetString("LowerCaseChild", resourceCulture);
            }
        }
        public static string LowerCaseFather {
            get {
                return ResourceManager.GetString("LowerCaseFather", resourceCulture);
            }
        }
        public static string LowerCaseMother {
            get {
                return ResourceManager.GetString("LowerCaseMother", resourceCulture);
            }
        }
        public static string LowerCaseSpouse {
            get {
                return ResourceManager.GetString("LowerCaseSpouse", resourceCulture);
            }
        }
        public static string LowMemoryImport {
            get {
                return ResourceManager.GetString("LowMemoryImport", resourceCulture);
            }
        }
        public static string LowMemoryImportTitle {
            get {
                return ResourceManager.GetString("LowMemoryImportTitle", resourceCulture);
            }
        }
        public static string MaintainceWork_Description {
            get {
                return ResourceManager.GetString("MaintainceWork_Description", resourceCulture);
            }
        }
        public static string MaintainceWork_Title {
            get {
                return ResourceManager.GetString("MaintainceWork_Title", resourceCulture);
            }
        }
        public static string MaintainceWorkWithoutTime_Description {
            get {
                return ResourceManager.GetString("MaintainceWorkWithoutTime_Description", resourceCulture);
            }
        }
        public static string MakeSureYourComputerIsConnectedToTheInternetAndThenTryAgain {
            get {
                return ResourceManager.GetString("MakeSureYourComputerIsConnectedToTheInternetAndThenTryAgain", resourceCulture);
            }
        }
        public static string MalesOption {
            get {
                return ResourceManager.GetString("MalesOption", resourceCulture);
            }
        }
        public static string Manage {
            get {
                return ResourceManager.GetString("Manage", resourceCulture);
            }
        }
        public static string ManageCombined {
            get {
                return ResourceManager.GetString("ManageCombined", resourceCulture);
            }
        }
        public static string ManageFactsDescription {
            get {
                return ResourceManager.GetString("ManageFactsDescription", resourceCulture);
            }
        }
        public static string ManageFactsTitle {
            get {
                return ResourceManager.GetString("ManageFactsTitle", resourceCulture);
            }
        }
        public static string ManagePlugins {
            get {
                return ResourceManager.GetString("ManagePlugins", resourceCulture);
            }
        }
        public static string ManageTrees {
            get {
                return ResourceManager.GetString("ManageTrees", resourceCulture);
            }
        }
        public static string Manually {
            get {
                return ResourceManager.GetString("Manually", resourceCulture);
            }
        }
        public static string ManualSyncDiscription {
            get {
                return ResourceManager.GetString("ManualSyncDiscription", resourceCulture);
            }
        }
        public static string MarkAsViewed {
            get {
                return ResourceManager.GetString("MarkAsViewed", resourceCulture);
            }
        }
        public static string MarkedBoxesOptions1 {
            get {
                return ResourceManager.GetString("MarkedBoxesOptions1", resourceCulture);
            }
        }
        public static string MarkedBoxesOptions2 {
            get {
                return ResourceManager.GetString("MarkedBoxesOptions2", resourceCulture);
            }
        }
        public static string MarkedBoxesOptions3 {
            get {
                return ResourceManager.GetString("MarkedBoxesOptions3", resourceCulture);
            }
        }
        public static string MarkFactAsPrivate {
            get {
                return ResourceManager.GetString("MarkFactAsPrivate", resourceCulture);
            }
        }
        public static string Marriage {
            get {
                return ResourceManager.GetString("Marriage", resourceCulture);
            }
        }
        public static string MarriageAfterDeath {
            get {
                return ResourceManager.GetString("MarriageAfterDeath", resourceCulture);
            }
        }
        public static string MarriageAfterSpouseDeath {
            get {
                return ResourceManager.GetString("MarriageAfterSpouseDeath", resourceCulture);
            }
        }
        public static string MarriageBeforeOfAge {
            get {
                return ResourceManager.GetString("MarriageBeforeOfAge", resourceCulture);
            }
        }
        public static string MarriageDateMissing {
            get {
                return ResourceManager.GetString("MarriageDateMissing", resourceCulture);
            }
        }
    }
}
