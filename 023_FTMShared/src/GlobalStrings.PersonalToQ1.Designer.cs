namespace FTM.Shared {
    using System;
    
    
    public partial class GlobalStrings {

        public static string PersonalMessageOptional {
            get {
                return ResourceManager.GetString("PersonalMessageOptional", resourceCulture);
            }
        }
        
        public static string PersonArtifactLabel {
            get {
                return ResourceManager.GetString("PersonArtifactLabel", resourceCulture);
            }
        }
        
        public static string PersonFactArtifactLabelFormat {
            get {
                return ResourceManager.GetString("PersonFactArtifactLabelFormat", resourceCulture);
            }
        }
        
        public static string PersonFamily {
            get {
                return ResourceManager.GetString("PersonFamily", resourceCulture);
            }
        }
        
        public static string PersonFamilyHistorical {
            get {
                return ResourceManager.GetString("PersonFamilyHistorical", resourceCulture);
            }
        }
        
        public static string PersonFilterListToolTip {
            get {
                return ResourceManager.GetString("PersonFilterListToolTip", resourceCulture);
            }
        }
        
        public static string PersonFromMyTree {
            get {
                return ResourceManager.GetString("PersonFromMyTree", resourceCulture);
            }
        }
        
        public static string PersonFromYourTree {
            get {
                return ResourceManager.GetString("PersonFromYourTree", resourceCulture);
            }
        }
        
        public static string PersonHistorical {
            get {
                return ResourceManager.GetString("PersonHistorical", resourceCulture);
            }
        }
        
        public static string PersonImage_FileFilter {
            get {
                return ResourceManager.GetString("PersonImage_FileFilter", resourceCulture);
            }
        }
        
        public static string PersonImage_OpenDialogTitle {
            get {
                return ResourceManager.GetString("PersonImage_OpenDialogTitle", resourceCulture);
            }
        }
        
        public static string PersonImage_UnsupportedFileType {
            get {
                return ResourceManager.GetString("PersonImage_UnsupportedFileType", resourceCulture);
            }
        }
        
        public static string PersonInSentence {
            get {
                return ResourceManager.GetString("PersonInSentence", resourceCulture);
            }
        }
        
        public static string PersonIsUnattached {
            get {
                return ResourceManager.GetString("PersonIsUnattached", resourceCulture);
            }
        }
        
        public static string PersonListToolTip {
            get {
                return ResourceManager.GetString("PersonListToolTip", resourceCulture);
            }
        }
        
        public static string PersonMedia {
            get {
                return ResourceManager.GetString("PersonMedia", resourceCulture);
            }
        }
        
        public static string PersonNameFirstLast {
            get {
                return ResourceManager.GetString("PersonNameFirstLast", resourceCulture);
            }
        }
        
        public static string PersonNameFirstMiddleLast {
            get {
                return ResourceManager.GetString("PersonNameFirstMiddleLast", resourceCulture);
            }
        }
        
        public static string PersonNameFirstMiddleSlashLast {
            get {
                return ResourceManager.GetString("PersonNameFirstMiddleSlashLast", resourceCulture);
            }
        }
        
        public static string PersonNameFirstMLast {
            get {
                return ResourceManager.GetString("PersonNameFirstMLast", resourceCulture);
            }
        }
        
        public static string PersonNameFirstMSlashLast {
            get {
                return ResourceManager.GetString("PersonNameFirstMSlashLast", resourceCulture);
            }
        }
        
        public static string PersonNameFirstSlashLast {
            get {
                return ResourceManager.GetString("PersonNameFirstSlashLast", resourceCulture);
            }
        }
        
        public static string PersonNameFLast {
            get {
                return ResourceManager.GetString("PersonNameFLast", resourceCulture);
            }
        }
        
        public static string PersonNameFMLast {
            get {
                return ResourceManager.GetString("PersonNameFMLast", resourceCulture);
            }
        }
        
        public static string PersonNameFMSlashLast {
            get {
                return ResourceManager.GetString("PersonNameFMSlashLast", resourceCulture);
            }
        }
        
        public static string PersonNameFSlashLast {
            get {
                return ResourceManager.GetString("PersonNameFSlashLast", resourceCulture);
            }
        }
        
        public static string PersonNameInputDialogTitle {
            get {
                return ResourceManager.GetString("PersonNameInputDialogTitle", resourceCulture);
            }
        }
        
        public static string PersonNameLast {
            get {
                return ResourceManager.GetString("PersonNameLast", resourceCulture);
            }
        }
        
        public static string PersonNameLastFirstMiddle {
            get {
                return ResourceManager.GetString("PersonNameLastFirstMiddle", resourceCulture);
            }
        }
        
        public static string PersonNameLastSlashFirstMiddle {
            get {
                return ResourceManager.GetString("PersonNameLastSlashFirstMiddle", resourceCulture);
            }
        }
        
        public static string PersonNameOptionsSample {
            get {
                return ResourceManager.GetString("PersonNameOptionsSample", resourceCulture);
            }
        }
        
        public static string PersonNameUnknown {
            get {
                return ResourceManager.GetString("PersonNameUnknown", resourceCulture);
            }
        }
        
        public static string PersonNote {
            get {
                return ResourceManager.GetString("PersonNote", resourceCulture);
            }
        }
        
        public static string PersonNotes {
            get {
                return ResourceManager.GetString("PersonNotes", resourceCulture);
            }
        }
        
        public static string PersonPhotoNotImage {
            get {
                return ResourceManager.GetString("PersonPhotoNotImage", resourceCulture);
            }
        }
        
        public static string PersonPreferedParentsNotSet {
            get {
                return ResourceManager.GetString("PersonPreferedParentsNotSet", resourceCulture);
            }
        }
        
        public static string PersonPreferedSpouseNotSet {
            get {
                return ResourceManager.GetString("PersonPreferedSpouseNotSet", resourceCulture);
            }
        }
        
        public static string Persons {
            get {
                return ResourceManager.GetString("Persons", resourceCulture);
            }
        }
        
        public static string PersonSexIsUnknown {
            get {
                return ResourceManager.GetString("PersonSexIsUnknown", resourceCulture);
            }
        }
        
        public static string PersonStringSmall {
            get {
                return ResourceManager.GetString("PersonStringSmall", resourceCulture);
            }
        }
        
        public static string PersonTreeNoGenerationSet {
            get {
                return ResourceManager.GetString("PersonTreeNoGenerationSet", resourceCulture);
            }
        }
        
        public static string Phone {
            get {
                return ResourceManager.GetString("Phone", resourceCulture);
            }
        }
        
        public static string PhoneInSentence {
            get {
                return ResourceManager.GetString("PhoneInSentence", resourceCulture);
            }
        }
        
        public static string PhoneLabel {
            get {
                return ResourceManager.GetString("PhoneLabel", resourceCulture);
            }
        }
        
        public static string Photo {
            get {
                return ResourceManager.GetString("Photo", resourceCulture);
            }
        }
        
        public static string PhotoAlbum {
            get {
                return ResourceManager.GetString("PhotoAlbum", resourceCulture);
            }
        }
        
        public static string PhotoClickHere {
            get {
                return ResourceManager.GetString("PhotoClickHere", resourceCulture);
            }
        }
        
        public static string Photos {
            get {
                return ResourceManager.GetString("Photos", resourceCulture);
            }
        }
        
        public static string Picture {
            get {
                return ResourceManager.GetString("Picture", resourceCulture);
            }
        }
        
        public static string PicturesOption {
            get {
                return ResourceManager.GetString("PicturesOption", resourceCulture);
            }
        }
        
        public static string Place {
            get {
                return ResourceManager.GetString("Place", resourceCulture);
            }
        }
        
        public static string PlaceAddTooltip {
            get {
                return ResourceManager.GetString("PlaceAddTooltip", resourceCulture);
            }
        }
        
        public static string PlaceDeleteTooltip {
            get {
                return ResourceManager.GetString("PlaceDeleteTooltip", resourceCulture);
            }
        }
        
        public static string PlaceDescription {
            get {
                return ResourceManager.GetString("PlaceDescription", resourceCulture);
            }
        }
        
        public static string PlaceInSentence {
            get {
                return ResourceManager.GetString("PlaceInSentence", resourceCulture);
            }
        }
        
        public static string PlaceNameIconHint {
            get {
                return ResourceManager.GetString("PlaceNameIconHint", resourceCulture);
            }
        }
        
        public static string PlaceNameIconHintView {
            get {
                return ResourceManager.GetString("PlaceNameIconHintView", resourceCulture);
            }
        }
        
        public static string PlaceNameIconWarning {
            get {
                return ResourceManager.GetString("PlaceNameIconWarning", resourceCulture);
            }
        }
        
        public static string PlacesAssociatedPeople {
            get {
                return ResourceManager.GetString("PlacesAssociatedPeople", resourceCulture);
            }
        }
        
        public static string PlanCreateInfoTip {
            get {
                return ResourceManager.GetString("PlanCreateInfoTip", resourceCulture);
            }
        }
        
        public static string PlanDeleteDB {
            get {
                return ResourceManager.GetString("PlanDeleteDB", resourceCulture);
            }
        }
        
        public static string PlanDeleteDB_UnableToDelete {
            get {
                return ResourceManager.GetString("PlanDeleteDB_UnableToDelete", resourceCulture);
            }
        }
        
        public static string PlanDeleteDB_UnableToGetMediaList {
            get {
                return ResourceManager.GetString("PlanDeleteDB_UnableToGetMediaList", resourceCulture);
            }
        }
        
        public static string PlanImportError {
            get {
                return ResourceManager.GetString("PlanImportError", resourceCulture);
            }
        }
        
        public static string PlanImportError_FileAreadyExist {
            get {
                return ResourceManager.GetString("PlanImportError_FileAreadyExist", resourceCulture);
            }
        }
        
        public static string PlanOpenDB_FileAlreadyOpen {
            get {
                return ResourceManager.GetString("PlanOpenDB_FileAlreadyOpen", resourceCulture);
            }
        }
        
        public static string PlanOpenDB_FileAlreadyOpenTitle {
            get {
                return ResourceManager.GetString("PlanOpenDB_FileAlreadyOpenTitle", resourceCulture);
            }
        }
        
        public static string PlanOpenDB_FileDoesNotExist {
            get {
                return ResourceManager.GetString("PlanOpenDB_FileDoesNotExist", resourceCulture);
            }
        }
        
        public static string PlanOpenDB_FileDoesNotExistTitle {
            get {
                return ResourceManager.GetString("PlanOpenDB_FileDoesNotExistTitle", resourceCulture);
            }
        }
        
        public static string PlanOpenDialogFileFilter {
            get {
                return ResourceManager.GetString("PlanOpenDialogFileFilter", resourceCulture);
            }
        }
        
        public static string PlanRenameDB {
            get {
                return ResourceManager.GetString("PlanRenameDB", resourceCulture);
            }
        }
        
        public static string PlanRenameDB_FileExist {
            get {
                return ResourceManager.GetString("PlanRenameDB_FileExist", resourceCulture);
            }
        }
        
        public static string PlanRenameDB_InvalidCharacters {
            get {
                return ResourceManager.GetString("PlanRenameDB_InvalidCharacters", resourceCulture);
            }
        }
        
        public static string PlanRenameDB_NameEmpty {
            get {
                return ResourceManager.GetString("PlanRenameDB_NameEmpty", resourceCulture);
            }
        }
        
        public static string PlanRenameDB_TooLong {
            get {
                return ResourceManager.GetString("PlanRenameDB_TooLong", resourceCulture);
            }
        }
        
        public static string PlanRenameDB_UnableToRename {
            get {
                return ResourceManager.GetString("PlanRenameDB_UnableToRename", resourceCulture);
            }
        }
        
        public static string PlanStartDownloadTree {
            get {
                return ResourceManager.GetString("PlanStartDownloadTree", resourceCulture);
            }
        }
        
        public static string PlanStartImportTree {
            get {
                return ResourceManager.GetString("PlanStartImportTree", resourceCulture);
            }
        }
        
        public static string PlanStartNewTree {
            get {
                return ResourceManager.GetString("PlanStartNewTree", resourceCulture);
            }
        }
        
        public static string PlanTreeExistsCaption {
            get {
                return ResourceManager.GetString("PlanTreeExistsCaption", resourceCulture);
            }
        }
        
        public static string PlanTreeExistsDeleteFailed {
            get {
                return ResourceManager.GetString("PlanTreeExistsDeleteFailed", resourceCulture);
            }
        }
        
        public static string PlanTreeExistsWarningFormat {
            get {
                return ResourceManager.GetString("PlanTreeExistsWarningFormat", resourceCulture);
            }
        }
        
        public static string PleaseWaitLoadingTrees {
            get {
                return ResourceManager.GetString("PleaseWaitLoadingTrees", resourceCulture);
            }
        }
        
        public static string PlugInError {
            get {
                return ResourceManager.GetString("PlugInError", resourceCulture);
            }
        }
        
        public static string PLugins {
            get {
                return ResourceManager.GetString("PLugins", resourceCulture);
            }
        }
        
        public static string PluginUnavailable {
            get {
                return ResourceManager.GetString("PluginUnavailable", resourceCulture);
            }
        }
        
        public static string PointModeClickLocation {
            get {
                return ResourceManager.GetString("PointModeClickLocation", resourceCulture);
            }
        }
        
        public static string PointModeLocation {
            get {
                return ResourceManager.GetString("PointModeLocation", resourceCulture);
            }
        }
        
        public static string PossibleDuplicateFact {
            get {
                return ResourceManager.GetString("PossibleDuplicateFact", resourceCulture);
            }
        }
        
        public static string PossibleDuplicateFactWithType {
            get {
                return ResourceManager.GetString("PossibleDuplicateFactWithType", resourceCulture);
            }
        }
        
        public static string PossibleHistoricalRecordCount {
            get {
                return ResourceManager.GetString("PossibleHistoricalRecordCount", resourceCulture);
            }
        }
        
        public static string PossibleHistoricalRecordCountMultiple {
            get {
                return ResourceManager.GetString("PossibleHistoricalRecordCountMultiple", resourceCulture);
            }
        }
        
        public static string PossibleMatchCount {
            get {
                return ResourceManager.GetString("PossibleMatchCount", resourceCulture);
            }
        }
        
        public static string PossibleMatchCountMultiple {
            get {
                return ResourceManager.GetString("PossibleMatchCountMultiple", resourceCulture);
            }
        }
        
        public static string PossibleMatches {
            get {
                return ResourceManager.GetString("PossibleMatches", resourceCulture);
            }
        }
        
        public static string PostalCodeWithColon {
            get {
                return ResourceManager.GetString("PostalCodeWithColon", resourceCulture);
            }
        }
        
        public static string Preferred {
            get {
                return ResourceManager.GetString("Preferred", resourceCulture);
            }
        }
        
        public static string PreferredInformation {
            get {
                return ResourceManager.GetString("PreferredInformation", resourceCulture);
            }
        }
        
        public static string PreparingCd {
            get {
                return ResourceManager.GetString("PreparingCd", resourceCulture);
            }
        }
        
        public static string PreparingData {
            get {
                return ResourceManager.GetString("PreparingData", resourceCulture);
            }
        }
        
        public static string PreparingDataToBeDownloadedFromFenbera {
            get {
                return ResourceManager.GetString("PreparingDataToBeDownloadedFromFenbera", resourceCulture);
            }
        }
        
        public static string PreparingDataToBeUploadedToFenbera {
            get {
                return ResourceManager.GetString("PreparingDataToBeUploadedToFenbera", resourceCulture);
            }
        }
        
        public static string PreparingToApplyOnlineChangesToFTM {
            get {
                return ResourceManager.GetString("PreparingToApplyOnlineChangesToFTM", resourceCulture);
            }
        }
        
        public static string PreviewCaption {
            get {
                return ResourceManager.GetString("PreviewCaption", resourceCulture);
            }
        }
        
        public static string PreviewEmail {
            get {
                return ResourceManager.GetString("PreviewEmail", resourceCulture);
            }
        }
        
        public static string PrimaryPaymentMethod {
            get {
                return ResourceManager.GetString("PrimaryPaymentMethod", resourceCulture);
            }
        }
        
        public static string Print {
            get {
                return ResourceManager.GetString("Print", resourceCulture);
            }
        }
        
        public static string PrinterErrorMakeSureYouHaveAPrinterInstalledAndSelectedAsYourDefaultPrinter {
            get {
                return ResourceManager.GetString("PrinterErrorMakeSureYouHaveAPrinterInstalledAndSelectedAsYourDefaultPrinter" +
                        "", resourceCulture);
            }
        }
        
        public static string PrinterInitializationError {
            get {
                return ResourceManager.GetString("PrinterInitializationError", resourceCulture);
            }
        }
        
        public static string PrintError {
            get {
                return ResourceManager.GetString("PrintError", resourceCulture);
            }
        }
        
        public static string PrintTooltip {
            get {
                return ResourceManager.GetString("PrintTooltip", resourceCulture);
            }
        }
        
        public static string PrivacyStatement {
            get {
                return ResourceManager.GetString("PrivacyStatement", resourceCulture);
            }
        }
        
        public static string PrivacyStatementTooltipText {
            get {
                return ResourceManager.GetString("PrivacyStatementTooltipText", resourceCulture);
            }
        }
        
        public static string Private {
            get {
                return ResourceManager.GetString("Private", resourceCulture);
            }
        }
        
        public static string PrivateNoteAlertDesc {
            get {
                return ResourceManager.GetString("PrivateNoteAlertDesc", resourceCulture);
            }
        }
        
        public static string PrivateNoteAlertTitle {
            get {
                return ResourceManager.GetString("PrivateNoteAlertTitle", resourceCulture);
            }
        }
        
        public static string PrivateOf {
            get {
                return ResourceManager.GetString("PrivateOf", resourceCulture);
            }
        }
        
        public static string PrivateOfShort {
            get {
                return ResourceManager.GetString("PrivateOfShort", resourceCulture);
            }
        }
        
        public static string PrivateRelationshipStatus {
            get {
                return ResourceManager.GetString("PrivateRelationshipStatus", resourceCulture);
            }
        }
        
        public static string PrivateRelationshipType {
            get {
                return ResourceManager.GetString("PrivateRelationshipType", resourceCulture);
            }
        }
        
        public static string PrivateTree {
            get {
                return ResourceManager.GetString("PrivateTree", resourceCulture);
            }
        }
        
        public static string PrivateTreeUploadingDescription {
            get {
                return ResourceManager.GetString("PrivateTreeUploadingDescription", resourceCulture);
            }
        }
        
        public static string PrivatizeFile {
            get {
                return ResourceManager.GetString("PrivatizeFile", resourceCulture);
            }
        }
        
        public static string ProblematicMediaDialog_Description {
            get {
                return ResourceManager.GetString("ProblematicMediaDialog_Description", resourceCulture);
            }
        }
        
        public static string ProblematicMediaDialog_ListHeader {
            get {
                return ResourceManager.GetString("ProblematicMediaDialog_ListHeader", resourceCulture);
            }
        }
        
        public static string ProcessConflictingChanges {
            get {
                return ResourceManager.GetString("ProcessConflictingChanges", resourceCulture);
            }
        }
        
        public static string Processing {
            get {
                return ResourceManager.GetString("Processing", resourceCulture);
            }
        }
        
        public static string ProcessingDataFromFenbera {
            get {
                return ResourceManager.GetString("ProcessingDataFromFenbera", resourceCulture);
            }
        }
        
        public static string ProcessingParentsOf {
            get {
                return ResourceManager.GetString("ProcessingParentsOf", resourceCulture);
            }
        }
        
        public static string ProcessingPerson {
            get {
                return ResourceManager.GetString("ProcessingPerson", resourceCulture);
            }
        }
        
        public static string ProcessingSiblingsOf {
            get {
                return ResourceManager.GetString("ProcessingSiblingsOf", resourceCulture);
            }
        }
        
        public static string ProcessPeopleFormatting {
            get {
                return ResourceManager.GetString("ProcessPeopleFormatting", resourceCulture);
            }
        }
        
        public static string ProcessPeopleNoFormatting {
            get {
                return ResourceManager.GetString("ProcessPeopleNoFormatting", resourceCulture);
            }
        }
        
        public static string ProcessPersons {
            get {
                return ResourceManager.GetString("ProcessPersons", resourceCulture);
            }
        }
        
        public static string ProcessRelatedInfoFormatting {
            get {
                return ResourceManager.GetString("ProcessRelatedInfoFormatting", resourceCulture);
            }
        }
        
        public static string ProcessRelatedInfoNoFormatting {
            get {
                return ResourceManager.GetString("ProcessRelatedInfoNoFormatting", resourceCulture);
            }
        }
        
        public static string ProcessRelationships {
            get {
                return ResourceManager.GetString("ProcessRelationships", resourceCulture);
            }
        }
        
        public static string ProcessRelationshipsCreateSpousalFormatting {
            get {
                return ResourceManager.GetString("ProcessRelationshipsCreateSpousalFormatting", resourceCulture);
            }
        }
        
        public static string ProcessRelationshipsDetermineParentsFormatting {
            get {
                return ResourceManager.GetString("ProcessRelationshipsDetermineParentsFormatting", resourceCulture);
            }
        }
        
        public static string ProductCode {
            get {
                return ResourceManager.GetString("ProductCode", resourceCulture);
            }
        }
        
        public static string ProductName {
            get {
                return ResourceManager.GetString("ProductName", resourceCulture);
            }
        }
        
        public static string ProductNameWorldExpress {
            get {
                return ResourceManager.GetString("ProductNameWorldExpress", resourceCulture);
            }
        }
        
        public static string ProfilePhotoModified {
            get {
                return ResourceManager.GetString("ProfilePhotoModified", resourceCulture);
            }
        }
        
        public static string ProfilePhotoNotExist {
            get {
                return ResourceManager.GetString("ProfilePhotoNotExist", resourceCulture);
            }
        }
        
        public static string ProgramOptionsCopyMediaCopy {
            get {
                return ResourceManager.GetString("ProgramOptionsCopyMediaCopy", resourceCulture);
            }
        }
        
        public static string ProgramOptionsCopyMediaDoNotCopy {
            get {
                return ResourceManager.GetString("ProgramOptionsCopyMediaDoNotCopy", resourceCulture);
            }
        }
        
        public static string ProgramOptionsCopyMediaPrompt {
            get {
                return ResourceManager.GetString("ProgramOptionsCopyMediaPrompt", resourceCulture);
            }
        }
        
        public static string ProgramOptionsDateDescription {
            get {
                return ResourceManager.GetString("ProgramOptionsDateDescription", resourceCulture);
            }
        }
        
        public static string ProgramOptionsDateNameTabTitle {
            get {
                return ResourceManager.GetString("ProgramOptionsDateNameTabTitle", resourceCulture);
            }
        }
        
        public static string ProgramOptionsDateTabTitle {
            get {
                return ResourceManager.GetString("ProgramOptionsDateTabTitle", resourceCulture);
            }
        }
        
        public static string ProgramOptionsDescription {
            get {
                return ResourceManager.GetString("ProgramOptionsDescription", resourceCulture);
            }
        }
        
        public static string ProgramOptionsGeneralTabDescription {
            get {
                return ResourceManager.GetString("ProgramOptionsGeneralTabDescription", resourceCulture);
            }
        }
        
        public static string ProgramOptionsGeneralTabTitle {
            get {
                return ResourceManager.GetString("ProgramOptionsGeneralTabTitle", resourceCulture);
            }
        }
        
        public static string ProgramOptionsLanguageChanged {
            get {
                return ResourceManager.GetString("ProgramOptionsLanguageChanged", resourceCulture);
            }
        }
        
        public static string ProgramOptionsNameDatePlaceTabTitle {
            get {
                return ResourceManager.GetString("ProgramOptionsNameDatePlaceTabTitle", resourceCulture);
            }
        }
        
        public static string ProgramOptionsNameDateTabTitle {
            get {
                return ResourceManager.GetString("ProgramOptionsNameDateTabTitle", resourceCulture);
            }
        }
        
        public static string ProgramOptionsReferencesTabTitle {
            get {
                return ResourceManager.GetString("ProgramOptionsReferencesTabTitle", resourceCulture);
            }
        }
        
        public static string ProgramOptionsSumbitterInfoTabTitle {
            get {
                return ResourceManager.GetString("ProgramOptionsSumbitterInfoTabTitle", resourceCulture);
            }
        }
        
        public static string ProgramOptionsTitle {
            get {
                return ResourceManager.GetString("ProgramOptionsTitle", resourceCulture);
            }
        }
        
        public static string ProgramOptionsTreeVaultBackupTabDescription {
            get {
                return ResourceManager.GetString("ProgramOptionsTreeVaultBackupTabDescription", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsDoubleDateLeave {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsDoubleDateLeave", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsDoubleDatesUse {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsDoubleDatesUse", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsDoublePrompt {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsDoublePrompt", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsOneTwoDigitChangeFirst {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsOneTwoDigitChangeFirst", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsOneTwoDigitChangeRecent {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsOneTwoDigitChangeRecent", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsOneTwoDigitPrompt {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsOneTwoDigitPrompt", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsSmartStoriesAutoPop {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsSmartStoriesAutoPop", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsSmartStoriesLeaveBlank {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsSmartStoriesLeaveBlank", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsSmartStoriesPromptMe {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsSmartStoriesPromptMe", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsTabTitle {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsTabTitle", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsTextQuotesLeave {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsTextQuotesLeave", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsTextQuotesMove {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsTextQuotesMove", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsTextQuotesPrompt {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsTextQuotesPrompt", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsTitleNameLeave {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsTitleNameLeave", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsTitleNameMove {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsTitleNameMove", resourceCulture);
            }
        }
        
        public static string ProgramOptionsWarningsTitleNamePrompt {
            get {
                return ResourceManager.GetString("ProgramOptionsWarningsTitleNamePrompt", resourceCulture);
            }
        }
        
        public static string ProgramUpdates {
            get {
                return ResourceManager.GetString("ProgramUpdates", resourceCulture);
            }
        }
        
        public static string Progress {
            get {
                return ResourceManager.GetString("Progress", resourceCulture);
            }
        }
        
        public static string ProgressBarElapsedTime {
            get {
                return ResourceManager.GetString("ProgressBarElapsedTime", resourceCulture);
            }
        }
        
        public static string ProgressBarEstimatedTime {
            get {
                return ResourceManager.GetString("ProgressBarEstimatedTime", resourceCulture);
            }
        }
        
        public static string ProgressCreateNewPeopleOnFenberaFormatter {
            get {
                return ResourceManager.GetString("ProgressCreateNewPeopleOnFenberaFormatter", resourceCulture);
            }
        }
        
        public static string ProgressItems {
            get {
                return ResourceManager.GetString("ProgressItems", resourceCulture);
            }
        }
        
        public static string ProgressLabelWaiting {
            get {
                return ResourceManager.GetString("ProgressLabelWaiting", resourceCulture);
            }
        }
        
        public static string Project_FileNotFound {
            get {
                return ResourceManager.GetString("Project_FileNotFound", resourceCulture);
            }
        }
        
        public static string ProjectFileNotReadableMessage {
            get {
                return ResourceManager.GetString("ProjectFileNotReadableMessage", resourceCulture);
            }
        }
        
        public static string ProjectName {
            get {
                return ResourceManager.GetString("ProjectName", resourceCulture);
            }
        }
        
        public static string ProjectRemovableMediaWarning {
            get {
                return ResourceManager.GetString("ProjectRemovableMediaWarning", resourceCulture);
            }
        }
        
        public static string PronounHer {
            get {
                return ResourceManager.GetString("PronounHer", resourceCulture);
            }
        }
        
        public static string PronounHis {
            get {
                return ResourceManager.GetString("PronounHis", resourceCulture);
            }
        }
        
        public static string PronounHisHer {
            get {
                return ResourceManager.GetString("PronounHisHer", resourceCulture);
            }
        }
        
        public static string Public {
            get {
                return ResourceManager.GetString("Public", resourceCulture);
            }
        }
        
        public static string PublicTree {
            get {
                return ResourceManager.GetString("PublicTree", resourceCulture);
            }
        }
        
        public static string PublicTreeUploadingDescription {
            get {
                return ResourceManager.GetString("PublicTreeUploadingDescription", resourceCulture);
            }
        }
        
        public static string Publish_Chart_Type {
            get {
                return ResourceManager.GetString("Publish_Chart_Type", resourceCulture);
            }
        }
        
        public static string Publish_FileConvertError {
            get {
                return ResourceManager.GetString("Publish_FileConvertError", resourceCulture);
            }
        }
        
        public static string Publish_KinshipOf {
            get {
                return ResourceManager.GetString("Publish_KinshipOf", resourceCulture);
            }
        }
        
        public static string Publish_NoChildren {
            get {
                return ResourceManager.GetString("Publish_NoChildren", resourceCulture);
            }
        }
        
        public static string Publish_NoChildrenWith {
            get {
                return ResourceManager.GetString("Publish_NoChildrenWith", resourceCulture);
            }
        }
        
        public static string Publish_NoFacts {
            get {
                return ResourceManager.GetString("Publish_NoFacts", resourceCulture);
            }
        }
        
        public static string Publish_NoNotes {
            get {
                return ResourceManager.GetString("Publish_NoNotes", resourceCulture);
            }
        }
        
        public static string Publish_NoSources {
            get {
                return ResourceManager.GetString("Publish_NoSources", resourceCulture);
            }
        }
        
        public static string Publish_NoSpouse {
            get {
                return ResourceManager.GetString("Publish_NoSpouse", resourceCulture);
            }
        }
        
        public static string Publish_NoSpouses {
            get {
                return ResourceManager.GetString("Publish_NoSpouses", resourceCulture);
            }
        }
        
        public static string Publish_Report_Type {
            get {
                return ResourceManager.GetString("Publish_Report_Type", resourceCulture);
            }
        }
        
        public static string Publisher {
            get {
                return ResourceManager.GetString("Publisher", resourceCulture);
            }
        }
        
        public static string PublisherInSentence {
            get {
                return ResourceManager.GetString("PublisherInSentence", resourceCulture);
            }
        }
        
        public static string PublisherLocation {
            get {
                return ResourceManager.GetString("PublisherLocation", resourceCulture);
            }
        }
        
        public static string PublisherLocationInSentence {
            get {
                return ResourceManager.GetString("PublisherLocationInSentence", resourceCulture);
            }
        }
        
        public static string PublishOptions {
            get {
                return ResourceManager.GetString("PublishOptions", resourceCulture);
            }
        }
        
        public static string PublishPreview {
            get {
                return ResourceManager.GetString("PublishPreview", resourceCulture);
            }
        }
        
        public static string Publsih_NoNotes {
            get {
                return ResourceManager.GetString("Publsih_NoNotes", resourceCulture);
            }
        }
        
        public static string PullingHints {
            get {
                return ResourceManager.GetString("PullingHints", resourceCulture);
            }
        }
        
        public static string Q1FTM {
            get {
                return ResourceManager.GetString("Q1FTM", resourceCulture);
            }
        }
    }
}
