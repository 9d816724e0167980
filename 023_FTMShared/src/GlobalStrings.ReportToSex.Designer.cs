namespace FTM.Shared {
    public partial class GlobalStrings {
        
        public static string ReportCancelled {
            get {
                return ResourceManager.GetString("ReportCancelled", resourceCulture);
            }
        }
        
        public static string ReportDifferenceBtn {
            get {
                return ResourceManager.GetString("ReportDifferenceBtn", resourceCulture);
            }
        }
        
        public static string ReportIssue {
            get {
                return ResourceManager.GetString("ReportIssue", resourceCulture);
            }
        }
        
        public static string ReportLabelLDS {
            get {
                return ResourceManager.GetString("ReportLabelLDS", resourceCulture);
            }
        }
        
        public static string ReportName {
            get {
                return ResourceManager.GetString("ReportName", resourceCulture);
            }
        }
        
        public static string ReportOptions {
            get {
                return ResourceManager.GetString("ReportOptions", resourceCulture);
            }
        }
        
        public static string ReportOptionsIncludeSources {
            get {
                return ResourceManager.GetString("ReportOptionsIncludeSources", resourceCulture);
            }
        }
        
        public static string ReportOptionsIncludeSourcesCitations {
            get {
                return ResourceManager.GetString("ReportOptionsIncludeSourcesCitations", resourceCulture);
            }
        }
        
        public static string Reports {
            get {
                return ResourceManager.GetString("Reports", resourceCulture);
            }
        }
        
        public static string ReportSentFailedBody {
            get {
                return ResourceManager.GetString("ReportSentFailedBody", resourceCulture);
            }
        }
        
        public static string ReportSentSuccessfully {
            get {
                return ResourceManager.GetString("ReportSentSuccessfully", resourceCulture);
            }
        }
        
        public static string ReportSentSuccessfullyDownloadBody {
            get {
                return ResourceManager.GetString("ReportSentSuccessfullyDownloadBody", resourceCulture);
            }
        }
        
        public static string ReportSentSuccessfullyUpdateBody {
            get {
                return ResourceManager.GetString("ReportSentSuccessfullyUpdateBody", resourceCulture);
            }
        }
        
        public static string ReportSentSuccessfullyUploadBody {
            get {
                return ResourceManager.GetString("ReportSentSuccessfullyUploadBody", resourceCulture);
            }
        }
        
        public static string ReportsSourceNumberSizeExceeded {
            get {
                return ResourceManager.GetString("ReportsSourceNumberSizeExceeded", resourceCulture);
            }
        }
        
        public static string ReportType {
            get {
                return ResourceManager.GetString("ReportType", resourceCulture);
            }
        }
        
        public static string Repository {
            get {
                return ResourceManager.GetString("Repository", resourceCulture);
            }
        }
        
        public static string RepositoryInfo {
            get {
                return ResourceManager.GetString("RepositoryInfo", resourceCulture);
            }
        }
        
        public static string RepositoryMenuItem {
            get {
                return ResourceManager.GetString("RepositoryMenuItem", resourceCulture);
            }
        }
        
        public static string RepositoryNone {
            get {
                return ResourceManager.GetString("RepositoryNone", resourceCulture);
            }
        }
        
        public static string RepositoryReplace {
            get {
                return ResourceManager.GetString("RepositoryReplace", resourceCulture);
            }
        }
        
        public static string RequestingHistoricalWeather {
            get {
                return ResourceManager.GetString("RequestingHistoricalWeather", resourceCulture);
            }
        }
        
        public static string RequireAPasswordToOpenTheDocument {
            get {
                return ResourceManager.GetString("RequireAPasswordToOpenTheDocument", resourceCulture);
            }
        }
        
        public static string Required {
            get {
                return ResourceManager.GetString("Required", resourceCulture);
            }
        }
        
        public static string RequiredFields {
            get {
                return ResourceManager.GetString("RequiredFields", resourceCulture);
            }
        }
        
        public static string RequiredUpdate {
            get {
                return ResourceManager.GetString("RequiredUpdate", resourceCulture);
            }
        }
        
        public static string RequiredUpdateMessage {
            get {
                return ResourceManager.GetString("RequiredUpdateMessage", resourceCulture);
            }
        }
        
        public static string Research {
            get {
                return ResourceManager.GetString("Research", resourceCulture);
            }
        }
        
        public static string ResearchNote {
            get {
                return ResourceManager.GetString("ResearchNote", resourceCulture);
            }
        }
        
        public static string ResearchNotes {
            get {
                return ResourceManager.GetString("ResearchNotes", resourceCulture);
            }
        }
        
        public static string ResearchNotesFor {
            get {
                return ResourceManager.GetString("ResearchNotesFor", resourceCulture);
            }
        }
        
        public static string ResendInvitationMenuItem {
            get {
                return ResourceManager.GetString("ResendInvitationMenuItem", resourceCulture);
            }
        }
        
        public static string ResetFactSentence {
            get {
                return ResourceManager.GetString("ResetFactSentence", resourceCulture);
            }
        }
        
        public static string ResettingToDefaults {
            get {
                return ResourceManager.GetString("ResettingToDefaults", resourceCulture);
            }
        }
        
        public static string ResetToOriginal {
            get {
                return ResourceManager.GetString("ResetToOriginal", resourceCulture);
            }
        }
        
        public static string ResolveConflicts {
            get {
                return ResourceManager.GetString("ResolveConflicts", resourceCulture);
            }
        }
        
        public static string ResolveEllipsis {
            get {
                return ResourceManager.GetString("ResolveEllipsis", resourceCulture);
            }
        }
        
        public static string Resource_Center_Title {
            get {
                return ResourceManager.GetString("Resource_Center_Title", resourceCulture);
            }
        }
        
        public static string RestartVELBELIOAndTryAgain {
            get {
                return ResourceManager.GetString("RestartVELBELIOAndTryAgain", resourceCulture);
            }
        }
        
        public static string RestorButtonContent {
            get {
                return ResourceManager.GetString("RestorButtonContent", resourceCulture);
            }
        }
        
        public static string RestoreBackupFileFilter {
            get {
                return ResourceManager.GetString("RestoreBackupFileFilter", resourceCulture);
            }
        }
        
        public static string RestoreBackupToFileFilter {
            get {
                return ResourceManager.GetString("RestoreBackupToFileFilter", resourceCulture);
            }
        }
        
        public static string RestoreDatabaseTitle {
            get {
                return ResourceManager.GetString("RestoreDatabaseTitle", resourceCulture);
            }
        }
        
        public static string RestoreDatabaseToTitle {
            get {
                return ResourceManager.GetString("RestoreDatabaseToTitle", resourceCulture);
            }
        }
        
        public static string RestoreDeletedHints {
            get {
                return ResourceManager.GetString("RestoreDeletedHints", resourceCulture);
            }
        }
        
        public static string RestoreDeletedHintsMenuItem {
            get {
                return ResourceManager.GetString("RestoreDeletedHintsMenuItem", resourceCulture);
            }
        }
        
        public static string RestoreDlgCorruptedMediaFound {
            get {
                return ResourceManager.GetString("RestoreDlgCorruptedMediaFound", resourceCulture);
            }
        }
        
        public static string RestoreDlgCorruptedMediaFoundDesc {
            get {
                return ResourceManager.GetString("RestoreDlgCorruptedMediaFoundDesc", resourceCulture);
            }
        }
        
        public static string RestoreDlgRestoreMediaBtn {
            get {
                return ResourceManager.GetString("RestoreDlgRestoreMediaBtn", resourceCulture);
            }
        }
        
        public static string RestoreDlgSkipMediaBtn {
            get {
                return ResourceManager.GetString("RestoreDlgSkipMediaBtn", resourceCulture);
            }
        }
        
        public static string RestoreError {
            get {
                return ResourceManager.GetString("RestoreError", resourceCulture);
            }
        }
        
        public static string RestoreErrorHistoricalFacts {
            get {
                return ResourceManager.GetString("RestoreErrorHistoricalFacts", resourceCulture);
            }
        }
        
        public static string RestoreErrorReadBackupOptions {
            get {
                return ResourceManager.GetString("RestoreErrorReadBackupOptions", resourceCulture);
            }
        }
        
        public static string RestoreErrorSyncFiles {
            get {
                return ResourceManager.GetString("RestoreErrorSyncFiles", resourceCulture);
            }
        }
        
        public static string RestoreErrorWebFavorites {
            get {
                return ResourceManager.GetString("RestoreErrorWebFavorites", resourceCulture);
            }
        }
        
        public static string RestoreFiles {
            get {
                return ResourceManager.GetString("RestoreFiles", resourceCulture);
            }
        }
        
        public static string RestoreImage {
            get {
                return ResourceManager.GetString("RestoreImage", resourceCulture);
            }
        }
        
        public static string RestoreMediaDialog_ItemsToProcessFormat {
            get {
                return ResourceManager.GetString("RestoreMediaDialog_ItemsToProcessFormat", resourceCulture);
            }
        }
        
        public static string RestoreProgressDialogTitle {
            get {
                return ResourceManager.GetString("RestoreProgressDialogTitle", resourceCulture);
            }
        }
        
        public static string RestoreRHDialog_RestoreButton {
            get {
                return ResourceManager.GetString("RestoreRHDialog_RestoreButton", resourceCulture);
            }
        }
        
        public static string RestoreService {
            get {
                return ResourceManager.GetString("RestoreService", resourceCulture);
            }
        }
        
        public static string RestoreTreeButton {
            get {
                return ResourceManager.GetString("RestoreTreeButton", resourceCulture);
            }
        }
        
        public static string RestoringSync {
            get {
                return ResourceManager.GetString("RestoringSync", resourceCulture);
            }
        }
        
        public static string RestoringSyncTotalProgress {
            get {
                return ResourceManager.GetString("RestoringSyncTotalProgress", resourceCulture);
            }
        }
        
        public static string ResultsForOriginalVELBELIOTrees {
            get {
                return ResourceManager.GetString("ResultsForOriginalVELBELIOTrees", resourceCulture);
            }
        }
        
        public static string Retry {
            get {
                return ResourceManager.GetString("Retry", resourceCulture);
            }
        }
        
        public static string ReuploadToTreeVaultButton {
            get {
                return ResourceManager.GetString("ReuploadToTreeVaultButton", resourceCulture);
            }
        }
        
        public static string ReviewAddressesCaption {
            get {
                return ResourceManager.GetString("ReviewAddressesCaption", resourceCulture);
            }
        }
        
        public static string ReviewTheHistoricalRecordAndAttachItToThePersonUsing {
            get {
                return ResourceManager.GetString("ReviewTheHistoricalRecordAndAttachItToThePersonUsing", resourceCulture);
            }
        }
        
        public static string RH_AddFactDialogTitleCitationText {
            get {
                return ResourceManager.GetString("RH_AddFactDialogTitleCitationText", resourceCulture);
            }
        }
        
        public static string RH_AddFactDialogTitleDate {
            get {
                return ResourceManager.GetString("RH_AddFactDialogTitleDate", resourceCulture);
            }
        }
        
        public static string RH_AddFactDialogTitleDescription {
            get {
                return ResourceManager.GetString("RH_AddFactDialogTitleDescription", resourceCulture);
            }
        }
        
        public static string RH_AddFactDialogTitlePerson {
            get {
                return ResourceManager.GetString("RH_AddFactDialogTitlePerson", resourceCulture);
            }
        }
        
        public static string RH_AddFactDialogTitlePlace {
            get {
                return ResourceManager.GetString("RH_AddFactDialogTitlePlace", resourceCulture);
            }
        }
        
        public static string RH_AddFactDialogTitleTemplate {
            get {
                return ResourceManager.GetString("RH_AddFactDialogTitleTemplate", resourceCulture);
            }
        }
        
        public static string RH_CitationDetailTemplate {
            get {
                return ResourceManager.GetString("RH_CitationDetailTemplate", resourceCulture);
            }
        }
        
        public static string RH_MasterSourceTemplateName {
            get {
                return ResourceManager.GetString("RH_MasterSourceTemplateName", resourceCulture);
            }
        }
        
        public static string RichTextFiles {
            get {
                return ResourceManager.GetString("RichTextFiles", resourceCulture);
            }
        }
        
        public static string RoleUnknown {
            get {
                return ResourceManager.GetString("RoleUnknown", resourceCulture);
            }
        }
        
        public static string RollbackCannotBeCompletedMessage {
            get {
                return ResourceManager.GetString("RollbackCannotBeCompletedMessage", resourceCulture);
            }
        }
        
        public static string RollbackCannotBeCompletedTitle {
            get {
                return ResourceManager.GetString("RollbackCannotBeCompletedTitle", resourceCulture);
            }
        }
        
        public static string RollBackChanges {
            get {
                return ResourceManager.GetString("RollBackChanges", resourceCulture);
            }
        }
        
        public static string RootAhnentafelnumberCanNotBeZero {
            get {
                return ResourceManager.GetString("RootAhnentafelnumberCanNotBeZero", resourceCulture);
            }
        }
        
        public static string RootPerson {
            get {
                return ResourceManager.GetString("RootPerson", resourceCulture);
            }
        }
        
        public static string RotateImageReadOnlyTitle {
            get {
                return ResourceManager.GetString("RotateImageReadOnlyTitle", resourceCulture);
            }
        }
        
        public static string RotateImageReadOnlyWarning {
            get {
                return ResourceManager.GetString("RotateImageReadOnlyWarning", resourceCulture);
            }
        }
        
        public static string S {
            get {
                return ResourceManager.GetString("S", resourceCulture);
            }
        }
        
        public static string SafeConnectionFailOnDownloadDetailedMessage {
            get {
                return ResourceManager.GetString("SafeConnectionFailOnDownloadDetailedMessage", resourceCulture);
            }
        }
        
        public static string SafeConnectionFailOnDownloadMessage {
            get {
                return ResourceManager.GetString("SafeConnectionFailOnDownloadMessage", resourceCulture);
            }
        }
        
        public static string SafeConnectionFailOnUploadDetailedMessage {
            get {
                return ResourceManager.GetString("SafeConnectionFailOnUploadDetailedMessage", resourceCulture);
            }
        }
        
        public static string SafeConnectionFailOnUploadMessage {
            get {
                return ResourceManager.GetString("SafeConnectionFailOnUploadMessage", resourceCulture);
            }
        }
        
        public static string Salutation {
            get {
                return ResourceManager.GetString("Salutation", resourceCulture);
            }
        }
        
        public static string SameTreeBtnName {
            get {
                return ResourceManager.GetString("SameTreeBtnName", resourceCulture);
            }
        }
        
        public static string SaveButton {
            get {
                return ResourceManager.GetString("SaveButton", resourceCulture);
            }
        }
        
        public static string SaveChangesTo {
            get {
                return ResourceManager.GetString("SaveChangesTo", resourceCulture);
            }
        }
        
        public static string SavedFilter {
            get {
                return ResourceManager.GetString("SavedFilter", resourceCulture);
            }
        }
        
        public static string SaveDifferencesAsAlternateFacts {
            get {
                return ResourceManager.GetString("SaveDifferencesAsAlternateFacts", resourceCulture);
            }
        }
        
        public static string SavedList {
            get {
                return ResourceManager.GetString("SavedList", resourceCulture);
            }
        }
        
        public static string SavedPublicationCreationDate {
            get {
                return ResourceManager.GetString("SavedPublicationCreationDate", resourceCulture);
            }
        }
        
        public static string SavedReportChartNameLabel {
            get {
                return ResourceManager.GetString("SavedReportChartNameLabel", resourceCulture);
            }
        }
        
        public static string SavedReports {
            get {
                return ResourceManager.GetString("SavedReports", resourceCulture);
            }
        }
        
        public static string SavedReportsChartsLabel {
            get {
                return ResourceManager.GetString("SavedReportsChartsLabel", resourceCulture);
            }
        }
        
        public static string SavedSmartStoryMediaFiles {
            get {
                return ResourceManager.GetString("SavedSmartStoryMediaFiles", resourceCulture);
            }
        }
        
        public static string SaveFileDialogImportExportTree {
            get {
                return ResourceManager.GetString("SaveFileDialogImportExportTree", resourceCulture);
            }
        }
        
        public static string SavePersonFactGrid {
            get {
                return ResourceManager.GetString("SavePersonFactGrid", resourceCulture);
            }
        }
        
        public static string SavePublicationQuestion {
            get {
                return ResourceManager.GetString("SavePublicationQuestion", resourceCulture);
            }
        }
        
        public static string SaveReport {
            get {
                return ResourceManager.GetString("SaveReport", resourceCulture);
            }
        }
        
        public static string SaveReportChartTitle {
            get {
                return ResourceManager.GetString("SaveReportChartTitle", resourceCulture);
            }
        }
        
        public static string SBirthDateMissingShort {
            get {
                return ResourceManager.GetString("SBirthDateMissingShort", resourceCulture);
            }
        }
        
        public static string SChildrenOutOfOrderShort {
            get {
                return ResourceManager.GetString("SChildrenOutOfOrderShort", resourceCulture);
            }
        }
        
        public static string Score {
            get {
                return ResourceManager.GetString("Score", resourceCulture);
            }
        }
        
        public static string ScrambleImage {
            get {
                return ResourceManager.GetString("ScrambleImage", resourceCulture);
            }
        }
        
        public static string SDate {
            get {
                return ResourceManager.GetString("SDate", resourceCulture);
            }
        }
        
        public static string SearchForDialogSentence {
            get {
                return ResourceManager.GetString("SearchForDialogSentence", resourceCulture);
            }
        }
        
        public static string SearchForDialogSentenceB {
            get {
                return ResourceManager.GetString("SearchForDialogSentenceB", resourceCulture);
            }
        }
        
        public static string SearchTreeHeader {
            get {
                return ResourceManager.GetString("SearchTreeHeader", resourceCulture);
            }
        }
        
        public static string SearchWatermark {
            get {
                return ResourceManager.GetString("SearchWatermark", resourceCulture);
            }
        }
        
        public static string Select {
            get {
                return ResourceManager.GetString("Select", resourceCulture);
            }
        }
        
        public static string SelectAll {
            get {
                return ResourceManager.GetString("SelectAll", resourceCulture);
            }
        }
        
        public static string SelectAMediaItem {
            get {
                return ResourceManager.GetString("SelectAMediaItem", resourceCulture);
            }
        }
        
        public static string SelectedFacts {
            get {
                return ResourceManager.GetString("SelectedFacts", resourceCulture);
            }
        }
        
        public static string SelectedPerson {
            get {
                return ResourceManager.GetString("SelectedPerson", resourceCulture);
            }
        }
        
        public static string SelectFact {
            get {
                return ResourceManager.GetString("SelectFact", resourceCulture);
            }
        }
        
        public static string SelectFamilyForAttach {
            get {
                return ResourceManager.GetString("SelectFamilyForAttach", resourceCulture);
            }
        }
        
        public static string SelectFamilyForDetach {
            get {
                return ResourceManager.GetString("SelectFamilyForDetach", resourceCulture);
            }
        }
        
        public static string SelectVELBELIOFile {
            get {
                return ResourceManager.GetString("SelectVELBELIOFile", resourceCulture);
            }
        }
        
        public static string SelectImage {
            get {
                return ResourceManager.GetString("SelectImage", resourceCulture);
            }
        }
        
        public static string SelectItem {
            get {
                return ResourceManager.GetString("SelectItem", resourceCulture);
            }
        }
        
        public static string SelectMediaItem {
            get {
                return ResourceManager.GetString("SelectMediaItem", resourceCulture);
            }
        }
        
        public static string SelectPerson {
            get {
                return ResourceManager.GetString("SelectPerson", resourceCulture);
            }
        }
        
        public static string SelectPersonPhoto {
            get {
                return ResourceManager.GetString("SelectPersonPhoto", resourceCulture);
            }
        }
        
        public static string SelectPersonTitle {
            get {
                return ResourceManager.GetString("SelectPersonTitle", resourceCulture);
            }
        }
        
        public static string SelectReportBackgroundImage {
            get {
                return ResourceManager.GetString("SelectReportBackgroundImage", resourceCulture);
            }
        }
        
        public static string SelectTagsLabel {
            get {
                return ResourceManager.GetString("SelectTagsLabel", resourceCulture);
            }
        }
        
        public static string SelectThePartOfTheImageToUseAsStamp {
            get {
                return ResourceManager.GetString("SelectThePartOfTheImageToUseAsStamp", resourceCulture);
            }
        }
        
        public static string SelectTheToAttach {
            get {
                return ResourceManager.GetString("SelectTheToAttach", resourceCulture);
            }
        }
        
        public static string SelectTree {
            get {
                return ResourceManager.GetString("SelectTree", resourceCulture);
            }
        }
        
        public static string SelectTreeMatch {
            get {
                return ResourceManager.GetString("SelectTreeMatch", resourceCulture);
            }
        }
        
        public static string SelectValidDirectory {
            get {
                return ResourceManager.GetString("SelectValidDirectory", resourceCulture);
            }
        }
        
        public static string Send {
            get {
                return ResourceManager.GetString("Send", resourceCulture);
            }
        }
        
        public static string SendErrorReportCaption {
            get {
                return ResourceManager.GetString("SendErrorReportCaption", resourceCulture);
            }
        }
        
        public static string SendingEllipsis {
            get {
                return ResourceManager.GetString("SendingEllipsis", resourceCulture);
            }
        }
        
        public static string SendInvitation {
            get {
                return ResourceManager.GetString("SendInvitation", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_AddEmail {
            get {
                return ResourceManager.GetString("SendInvitationEmail_AddEmail", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_AddEmails {
            get {
                return ResourceManager.GetString("SendInvitationEmail_AddEmails", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_DefaultSubjectFormat {
            get {
                return ResourceManager.GetString("SendInvitationEmail_DefaultSubjectFormat", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_DescriptionPart1 {
            get {
                return ResourceManager.GetString("SendInvitationEmail_DescriptionPart1", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_DescriptionPart2 {
            get {
                return ResourceManager.GetString("SendInvitationEmail_DescriptionPart2", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_EmailSubjectHint {
            get {
                return ResourceManager.GetString("SendInvitationEmail_EmailSubjectHint", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_EmailTitle {
            get {
                return ResourceManager.GetString("SendInvitationEmail_EmailTitle", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_EmailTo {
            get {
                return ResourceManager.GetString("SendInvitationEmail_EmailTo", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_EnterEmailHint {
            get {
                return ResourceManager.GetString("SendInvitationEmail_EnterEmailHint", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_FindTreeMatches {
            get {
                return ResourceManager.GetString("SendInvitationEmail_FindTreeMatches", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_GenerateGuestList {
            get {
                return ResourceManager.GetString("SendInvitationEmail_GenerateGuestList", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_GuestsEmail {
            get {
                return ResourceManager.GetString("SendInvitationEmail_GuestsEmail", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_ImportEmailAddresses {
            get {
                return ResourceManager.GetString("SendInvitationEmail_ImportEmailAddresses", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_ImportEmails {
            get {
                return ResourceManager.GetString("SendInvitationEmail_ImportEmails", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_ImportEmailsButton {
            get {
                return ResourceManager.GetString("SendInvitationEmail_ImportEmailsButton", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_InvalidEmailMessage {
            get {
                return ResourceManager.GetString("SendInvitationEmail_InvalidEmailMessage", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_InvitationsNotSentAndBack {
            get {
                return ResourceManager.GetString("SendInvitationEmail_InvitationsNotSentAndBack", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_InvitationsNotSentBody {
            get {
                return ResourceManager.GetString("SendInvitationEmail_InvitationsNotSentBody", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_InvitationsNotSentTitle {
            get {
                return ResourceManager.GetString("SendInvitationEmail_InvitationsNotSentTitle", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_JustShowContacts {
            get {
                return ResourceManager.GetString("SendInvitationEmail_JustShowContacts", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_LivingPeopleInformationHeader {
            get {
                return ResourceManager.GetString("SendInvitationEmail_LivingPeopleInformationHeader", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_MatchContactsHeader {
            get {
                return ResourceManager.GetString("SendInvitationEmail_MatchContactsHeader", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_MatchIndividuals {
            get {
                return ResourceManager.GetString("SendInvitationEmail_MatchIndividuals", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_NoteText {
            get {
                return ResourceManager.GetString("SendInvitationEmail_NoteText", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_PersonalMessage {
            get {
                return ResourceManager.GetString("SendInvitationEmail_PersonalMessage", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_ShowPreviewButton {
            get {
                return ResourceManager.GetString("SendInvitationEmail_ShowPreviewButton", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_UseCurrentGuestList {
            get {
                return ResourceManager.GetString("SendInvitationEmail_UseCurrentGuestList", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_WindowsContactsFolder {
            get {
                return ResourceManager.GetString("SendInvitationEmail_WindowsContactsFolder", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_WindowTitle {
            get {
                return ResourceManager.GetString("SendInvitationEmail_WindowTitle", resourceCulture);
            }
        }
        
        public static string SendInvitationEmail_WindowTitle2 {
            get {
                return ResourceManager.GetString("SendInvitationEmail_WindowTitle2", resourceCulture);
            }
        }
        
        public static string SendInvitationMenuItem {
            get {
                return ResourceManager.GetString("SendInvitationMenuItem", resourceCulture);
            }
        }
        
        public static string SendSyncEmail {
            get {
                return ResourceManager.GetString("SendSyncEmail", resourceCulture);
            }
        }
        
        public static string SendSyncFirstName {
            get {
                return ResourceManager.GetString("SendSyncFirstName", resourceCulture);
            }
        }
        
        public static string SendSyncGetAssistance {
            get {
                return ResourceManager.GetString("SendSyncGetAssistance", resourceCulture);
            }
        }
        
        public static string SendSyncLastDescription {
            get {
                return ResourceManager.GetString("SendSyncLastDescription", resourceCulture);
            }
        }
        
        public static string SendSyncLastDescriptionOptional {
            get {
                return ResourceManager.GetString("SendSyncLastDescriptionOptional", resourceCulture);
            }
        }
        
        public static string SendSyncLastName {
            get {
                return ResourceManager.GetString("SendSyncLastName", resourceCulture);
            }
        }
        
        public static string SendSyncLastSendButton {
            get {
                return ResourceManager.GetString("SendSyncLastSendButton", resourceCulture);
            }
        }
        
        public static string SendSyncManualReportMessageText {
            get {
                return ResourceManager.GetString("SendSyncManualReportMessageText", resourceCulture);
            }
        }
        
        public static string SendSyncMessageCannotCreateText {
            get {
                return ResourceManager.GetString("SendSyncMessageCannotCreateText", resourceCulture);
            }
        }
        
        public static string SendSyncMessageCannotCreateTitle {
            get {
                return ResourceManager.GetString("SendSyncMessageCannotCreateTitle", resourceCulture);
            }
        }
        
        public static string SendSyncMessageFailedText {
            get {
                return ResourceManager.GetString("SendSyncMessageFailedText", resourceCulture);
            }
        }
        
        public static string SendSyncMessageFailedTitle {
            get {
                return ResourceManager.GetString("SendSyncMessageFailedTitle", resourceCulture);
            }
        }
        
        public static string SendSyncMessageSuccessText {
            get {
                return ResourceManager.GetString("SendSyncMessageSuccessText", resourceCulture);
            }
        }
        
        public static string SendSyncMessageSuccessTitle {
            get {
                return ResourceManager.GetString("SendSyncMessageSuccessTitle", resourceCulture);
            }
        }
        
        public static string SendSyncProgressTitle {
            get {
                return ResourceManager.GetString("SendSyncProgressTitle", resourceCulture);
            }
        }
        
        public static string SendSyncReportMessageText {
            get {
                return ResourceManager.GetString("SendSyncReportMessageText", resourceCulture);
            }
        }
        
        public static string SendSyncReportMessageTitle {
            get {
                return ResourceManager.GetString("SendSyncReportMessageTitle", resourceCulture);
            }
        }
        
        public static string SendSyncTimeRange {
            get {
                return ResourceManager.GetString("SendSyncTimeRange", resourceCulture);
            }
        }
        
        public static string Sent {
            get {
                return ResourceManager.GetString("Sent", resourceCulture);
            }
        }
        
        public static string Sentence {
            get {
                return ResourceManager.GetString("Sentence", resourceCulture);
            }
        }
        
        public static string SentenceContainsAnUnknownTagClickOkToContinueOrCancelToFixTheSentence {
            get {
                return ResourceManager.GetString("SentenceContainsAnUnknownTagClickOkToContinueOrCancelToFixTheSentence", resourceCulture);
            }
        }
        
        public static string ServerUnavaiableQuestionsTV_Title {
            get {
                return ResourceManager.GetString("ServerUnavaiableQuestionsTV_Title", resourceCulture);
            }
        }
        
        public static string ServerUnavaiableRetryTV_Title {
            get {
                return ResourceManager.GetString("ServerUnavaiableRetryTV_Title", resourceCulture);
            }
        }
        
        public static string ServerUnavaiableTreeVault_Description {
            get {
                return ResourceManager.GetString("ServerUnavaiableTreeVault_Description", resourceCulture);
            }
        }
        
        public static string ServerUnavaiableTV_VELBELIOSupport {
            get {
                return ResourceManager.GetString("ServerUnavaiableTV_VELBELIOSupport", resourceCulture);
            }
        }
        
        public static string ServerUnavaiableTV_Title {
            get {
                return ResourceManager.GetString("ServerUnavaiableTV_Title", resourceCulture);
            }
        }
        
        public static string ServerUnavailableTV_Description {
            get {
                return ResourceManager.GetString("ServerUnavailableTV_Description", resourceCulture);
            }
        }
        
        public static string ServerUnknownErrorTV_Title {
            get {
                return ResourceManager.GetString("ServerUnknownErrorTV_Title", resourceCulture);
            }
        }
        
        public static string ServerUnknownErrorTV2_Message {
            get {
                return ResourceManager.GetString("ServerUnknownErrorTV2_Message", resourceCulture);
            }
        }
        
        public static string ServerUnknownErrorTV2_Title {
            get {
                return ResourceManager.GetString("ServerUnknownErrorTV2_Title", resourceCulture);
            }
        }
        
        public static string SetAsYourself {
            get {
                return ResourceManager.GetString("SetAsYourself", resourceCulture);
            }
        }
        
        public static string SetPersonAsHomePerson {
            get {
                return ResourceManager.GetString("SetPersonAsHomePerson", resourceCulture);
            }
        }
        
        public static string SetPreferredAssertionMenuItem {
            get {
                return ResourceManager.GetString("SetPreferredAssertionMenuItem", resourceCulture);
            }
        }
        
        public static string SetProfilePicture {
            get {
                return ResourceManager.GetString("SetProfilePicture", resourceCulture);
            }
        }
        
        public static string SetSpouseOrder {
            get {
                return ResourceManager.GetString("SetSpouseOrder", resourceCulture);
            }
        }
        
        public static string SetTextTo {
            get {
                return ResourceManager.GetString("SetTextTo", resourceCulture);
            }
        }
        
        public static string Sex {
            get {
                return ResourceManager.GetString("Sex", resourceCulture);
            }
        }
        
        public static string Sex2 {
            get {
                return ResourceManager.GetString("Sex2", resourceCulture);
            }
        }
    }
}
