namespace FTM.Shared {
    using System;
    
    
    public partial class GlobalStrings {
        
        public static string GettingDnaMatchesStartedBody {
            get {
                return ResourceManager.GetString("GettingDnaMatchesStartedBody", resourceCulture);
            }
        }
        
        public static string GettingDnaMatchesStartedHeader {
            get {
                return ResourceManager.GetString("GettingDnaMatchesStartedHeader", resourceCulture);
            }
        }
        
        public static string GettingDnaMatchesSuccess {
            get {
                return ResourceManager.GetString("GettingDnaMatchesSuccess", resourceCulture);
            }
        }
        
        public static string GettingStartedDownloadTree {
            get {
                return ResourceManager.GetString("GettingStartedDownloadTree", resourceCulture);
            }
        }
        
        public static string GettingStartedImportTree {
            get {
                return ResourceManager.GetString("GettingStartedImportTree", resourceCulture);
            }
        }
        
        public static string GettingStartedNewTree {
            get {
                return ResourceManager.GetString("GettingStartedNewTree", resourceCulture);
            }
        }
        
        public static string GetUpdateButton {
            get {
                return ResourceManager.GetString("GetUpdateButton", resourceCulture);
            }
        }
        
        public static string GetVerificationCode {
            get {
                return ResourceManager.GetString("GetVerificationCode", resourceCulture);
            }
        }
        
        public static string GetVerificationCodeInfo {
            get {
                return ResourceManager.GetString("GetVerificationCodeInfo", resourceCulture);
            }
        }
        
        public static string GivenFamily {
            get {
                return ResourceManager.GetString("GivenFamily", resourceCulture);
            }
        }
        
        public static string GivenFamily1 {
            get {
                return ResourceManager.GetString("GivenFamily1", resourceCulture);
            }
        }
        
        public static string GivenNames {
            get {
                return ResourceManager.GetString("GivenNames", resourceCulture);
            }
        }
        
        public static string GlobalDateFormat {
            get {
                return ResourceManager.GetString("GlobalDateFormat", resourceCulture);
            }
        }
        
        public static string GlobalTimeFormat {
            get {
                return ResourceManager.GetString("GlobalTimeFormat", resourceCulture);
            }
        }
        
        public static string Gmail {
            get {
                return ResourceManager.GetString("Gmail", resourceCulture);
            }
        }
        
        public static string GoBackCaption {
            get {
                return ResourceManager.GetString("GoBackCaption", resourceCulture);
            }
        }
        
        public static string GoogleContactAccessProblemDesc {
            get {
                return ResourceManager.GetString("GoogleContactAccessProblemDesc", resourceCulture);
            }
        }
        
        public static string GoogleContactAccessProblemTitle {
            get {
                return ResourceManager.GetString("GoogleContactAccessProblemTitle", resourceCulture);
            }
        }
        
        public static string GotIt {
            get {
                return ResourceManager.GetString("GotIt", resourceCulture);
            }
        }
        
        public static string GotItIHave48HoursButton {
            get {
                return ResourceManager.GetString("GotItIHave48HoursButton", resourceCulture);
            }
        }
        
        public static string GoTo {
            get {
                return ResourceManager.GetString("GoTo", resourceCulture);
            }
        }
        
        public static string GoToCaption {
            get {
                return ResourceManager.GetString("GoToCaption", resourceCulture);
            }
        }
        
        public static string GoToDest {
            get {
                return ResourceManager.GetString("GoToDest", resourceCulture);
            }
        }
        
        public static string GoToPersonCaption {
            get {
                return ResourceManager.GetString("GoToPersonCaption", resourceCulture);
            }
        }
        
        public static string GoToPlace {
            get {
                return ResourceManager.GetString("GoToPlace", resourceCulture);
            }
        }
        
        public static string GoToWebAddress {
            get {
                return ResourceManager.GetString("GoToWebAddress", resourceCulture);
            }
        }
        
        public static string GPSLatLon {
            get {
                return ResourceManager.GetString("GPSLatLon", resourceCulture);
            }
        }
        
        public static string GraphHasBeenFinalized {
            get {
                return ResourceManager.GetString("GraphHasBeenFinalized", resourceCulture);
            }
        }
        
        public static string GraphicFiles {
            get {
                return ResourceManager.GetString("GraphicFiles", resourceCulture);
            }
        }
        
        public static string Groups {
            get {
                return ResourceManager.GetString("Groups", resourceCulture);
            }
        }
        
        public static string Guest {
            get {
                return ResourceManager.GetString("Guest", resourceCulture);
            }
        }
        
        public static string GuestAccess {
            get {
                return ResourceManager.GetString("GuestAccess", resourceCulture);
            }
        }
        
        public static string GuestAccount {
            get {
                return ResourceManager.GetString("GuestAccount", resourceCulture);
            }
        }
        
        public static string GuestAccountHeader {
            get {
                return ResourceManager.GetString("GuestAccountHeader", resourceCulture);
            }
        }
        
        public static string GuestAccountText {
            get {
                return ResourceManager.GetString("GuestAccountText", resourceCulture);
            }
        }
        
        public static string GuestAddFactTooltip {
            get {
                return ResourceManager.GetString("GuestAddFactTooltip", resourceCulture);
            }
        }
        
        public static string GuestAddNoteMenuItem {
            get {
                return ResourceManager.GetString("GuestAddNoteMenuItem", resourceCulture);
            }
        }
        
        public static string GuestAddNoteTooltip {
            get {
                return ResourceManager.GetString("GuestAddNoteTooltip", resourceCulture);
            }
        }
        
        public static string GuestAddTooltip {
            get {
                return ResourceManager.GetString("GuestAddTooltip", resourceCulture);
            }
        }
        
        public static string GuestDeleteMenuItem {
            get {
                return ResourceManager.GetString("GuestDeleteMenuItem", resourceCulture);
            }
        }
        
        public static string GuestDeleteNoteTooltip {
            get {
                return ResourceManager.GetString("GuestDeleteNoteTooltip", resourceCulture);
            }
        }
        
        public static string GuestDeleteTooltip {
            get {
                return ResourceManager.GetString("GuestDeleteTooltip", resourceCulture);
            }
        }
        
        public static string GuestDelHint {
            get {
                return ResourceManager.GetString("GuestDelHint", resourceCulture);
            }
        }
        
        public static string GuestDetaile_NoActivityYet {
            get {
                return ResourceManager.GetString("GuestDetaile_NoActivityYet", resourceCulture);
            }
        }
        
        public static string GuestDetails_GoToTreeOwner_LinkText {
            get {
                return ResourceManager.GetString("GuestDetails_GoToTreeOwner_LinkText", resourceCulture);
            }
        }
        
        public static string GuestDetails_OneStickyNote {
            get {
                return ResourceManager.GetString("GuestDetails_OneStickyNote", resourceCulture);
            }
        }
        
        public static string GuestDetails_RelatedToTreeOwner_Explanation {
            get {
                return ResourceManager.GetString("GuestDetails_RelatedToTreeOwner_Explanation", resourceCulture);
            }
        }
        
        public static string GuestDetails_RelatedToTreeOwner_WithQuestionMark {
            get {
                return ResourceManager.GetString("GuestDetails_RelatedToTreeOwner_WithQuestionMark", resourceCulture);
            }
        }
        
        public static string GuestDetails_StickyNoteCount {
            get {
                return ResourceManager.GetString("GuestDetails_StickyNoteCount", resourceCulture);
            }
        }
        
        public static string GuestDetailsOwnerRelationTextTooltip {
            get {
                return ResourceManager.GetString("GuestDetailsOwnerRelationTextTooltip", resourceCulture);
            }
        }
        
        public static string GuestInvateNoContactLearnMore {
            get {
                return ResourceManager.GetString("GuestInvateNoContactLearnMore", resourceCulture);
            }
        }
        
        public static string GuestInvateNoContactMessage {
            get {
                return ResourceManager.GetString("GuestInvateNoContactMessage", resourceCulture);
            }
        }
        
        public static string GuestList {
            get {
                return ResourceManager.GetString("GuestList", resourceCulture);
            }
        }
        
        public static string Guests {
            get {
                return ResourceManager.GetString("Guests", resourceCulture);
            }
        }
        
        public static string GuestsToInviteHeader {
            get {
                return ResourceManager.GetString("GuestsToInviteHeader", resourceCulture);
            }
        }
        
        public static string GuestsToMatchHeader {
            get {
                return ResourceManager.GetString("GuestsToMatchHeader", resourceCulture);
            }
        }
        
        public static string GuestsWithColon {
            get {
                return ResourceManager.GetString("GuestsWithColon", resourceCulture);
            }
        }
        
        public static string HadNoChildren {
            get {
                return ResourceManager.GetString("HadNoChildren", resourceCulture);
            }
        }
        
        public static string HadTheFollowingChildren {
            get {
                return ResourceManager.GetString("HadTheFollowingChildren", resourceCulture);
            }
        }
        
        public static string HasAlreadyBeenLinkedTo {
            get {
                return ResourceManager.GetString("HasAlreadyBeenLinkedTo", resourceCulture);
            }
        }
        
        public static string HasAlreadyBeenLinkedToTheFor {
            get {
                return ResourceManager.GetString("HasAlreadyBeenLinkedToTheFor", resourceCulture);
            }
        }
        
        public static string HasAnAmbiguousYear {
            get {
                return ResourceManager.GetString("HasAnAmbiguousYear", resourceCulture);
            }
        }
        
        public static string HasAnInvalidDayOfTheMonth {
            get {
                return ResourceManager.GetString("HasAnInvalidDayOfTheMonth", resourceCulture);
            }
        }
        
        public static string HasAnInvalidDoubleDate {
            get {
                return ResourceManager.GetString("HasAnInvalidDoubleDate", resourceCulture);
            }
        }
        
        public static string HasAnInvalidMonth {
            get {
                return ResourceManager.GetString("HasAnInvalidMonth", resourceCulture);
            }
        }
        
        public static string HasAnInvalidYear {
            get {
                return ResourceManager.GetString("HasAnInvalidYear", resourceCulture);
            }
        }
        
        public static string HasAnUnknownError {
            get {
                return ResourceManager.GetString("HasAnUnknownError", resourceCulture);
            }
        }
        
        public static string HasAnUnknownImprobableName {
            get {
                return ResourceManager.GetString("HasAnUnknownImprobableName", resourceCulture);
            }
        }
        
        public static string HasTheSameLastNameAsHerHusband {
            get {
                return ResourceManager.GetString("HasTheSameLastNameAsHerHusband", resourceCulture);
            }
        }
        
        public static string HasTheSameLastNameAsSpouse {
            get {
                return ResourceManager.GetString("HasTheSameLastNameAsSpouse", resourceCulture);
            }
        }
        
        public static string HasTheSameLastNameAsSpouseShort {
            get {
                return ResourceManager.GetString("HasTheSameLastNameAsSpouseShort", resourceCulture);
            }
        }
        
        public static string Header {
            get {
                return ResourceManager.GetString("Header", resourceCulture);
            }
        }
        
        public static string HelpFamilySyncGetBetter {
            get {
                return ResourceManager.GetString("HelpFamilySyncGetBetter", resourceCulture);
            }
        }
        
        public static string HelpFilename {
            get {
                return ResourceManager.GetString("HelpFilename", resourceCulture);
            }
        }
        
        public static string HelpFilenameLite {
            get {
                return ResourceManager.GetString("HelpFilenameLite", resourceCulture);
            }
        }
        
        public static string HelpNotAvailable {
            get {
                return ResourceManager.GetString("HelpNotAvailable", resourceCulture);
            }
        }
        
        public static string Here {
            get {
                return ResourceManager.GetString("Here", resourceCulture);
            }
        }
        
        public static string HeSheIsNotInTheDisplayedList {
            get {
                return ResourceManager.GetString("HeSheIsNotInTheDisplayedList", resourceCulture);
            }
        }
        
        public static string HideNoteTooltip {
            get {
                return ResourceManager.GetString("HideNoteTooltip", resourceCulture);
            }
        }
        
        public static string HidePageBreaks {
            get {
                return ResourceManager.GetString("HidePageBreaks", resourceCulture);
            }
        }
        
        public static string HidePEdigree {
            get {
                return ResourceManager.GetString("HidePEdigree", resourceCulture);
            }
        }
        
        public static string High {
            get {
                return ResourceManager.GetString("High", resourceCulture);
            }
        }
        
        public static string HighlightingTextWithTheFactsOrNotesTabSelectedNN {
            get {
                return ResourceManager.GetString("HighlightingTextWithTheFactsOrNotesTabSelectedNN", resourceCulture);
            }
        }
        
        public static string Hints {
            get {
                return ResourceManager.GetString("Hints", resourceCulture);
            }
        }
        
        public static string HintStoragePath {
            get {
                return ResourceManager.GetString("HintStoragePath", resourceCulture);
            }
        }
        
        public static string HistoricalRecordFound {
            get {
                return ResourceManager.GetString("HistoricalRecordFound", resourceCulture);
            }
        }
        
        public static string HistoricalRecordFoundMultiple {
            get {
                return ResourceManager.GetString("HistoricalRecordFoundMultiple", resourceCulture);
            }
        }
        
        public static string HistoricalWeather {
            get {
                return ResourceManager.GetString("HistoricalWeather", resourceCulture);
            }
        }
        
        public static string HistoricalWeatherNotFoundMessage {
            get {
                return ResourceManager.GetString("HistoricalWeatherNotFoundMessage", resourceCulture);
            }
        }
        
        public static string HistoricalWeatherNotFoundTitle {
            get {
                return ResourceManager.GetString("HistoricalWeatherNotFoundTitle", resourceCulture);
            }
        }
        
        public static string History_PersonAdded {
            get {
                return ResourceManager.GetString("History_PersonAdded", resourceCulture);
            }
        }
        
        public static string History_PersonFactAdded {
            get {
                return ResourceManager.GetString("History_PersonFactAdded", resourceCulture);
            }
        }
        
        public static string History_PersonFactChanged {
            get {
                return ResourceManager.GetString("History_PersonFactChanged", resourceCulture);
            }
        }
        
        public static string History_PersonFactDeleted {
            get {
                return ResourceManager.GetString("History_PersonFactDeleted", resourceCulture);
            }
        }
        
        public static string History_PersonFactSetAsPreferred {
            get {
                return ResourceManager.GetString("History_PersonFactSetAsPreferred", resourceCulture);
            }
        }
        
        public static string History_PersonNameChanged {
            get {
                return ResourceManager.GetString("History_PersonNameChanged", resourceCulture);
            }
        }
        
        public static string History_PersonSetAsHomePerson {
            get {
                return ResourceManager.GetString("History_PersonSetAsHomePerson", resourceCulture);
            }
        }
        
        public static string History_PersonToolTipSeparator {
            get {
                return ResourceManager.GetString("History_PersonToolTipSeparator", resourceCulture);
            }
        }
        
        public static string History_SourceAdded {
            get {
                return ResourceManager.GetString("History_SourceAdded", resourceCulture);
            }
        }
        
        public static string History_SourceChanged {
            get {
                return ResourceManager.GetString("History_SourceChanged", resourceCulture);
            }
        }
        
        public static string History_SourceLinkAdded {
            get {
                return ResourceManager.GetString("History_SourceLinkAdded", resourceCulture);
            }
        }
        
        public static string History_SourceLinkDeleted {
            get {
                return ResourceManager.GetString("History_SourceLinkDeleted", resourceCulture);
            }
        }
        
        public static string HomePerson {
            get {
                return ResourceManager.GetString("HomePerson", resourceCulture);
            }
        }
        
        public static string HomePersonChangedStatusFormat {
            get {
                return ResourceManager.GetString("HomePersonChangedStatusFormat", resourceCulture);
            }
        }
        
        public static string HomePersonLabel {
            get {
                return ResourceManager.GetString("HomePersonLabel", resourceCulture);
            }
        }
        
        public static string HorizontalHourglassChartFor {
            get {
                return ResourceManager.GetString("HorizontalHourglassChartFor", resourceCulture);
            }
        }
        
        public static string Host {
            get {
                return ResourceManager.GetString("Host", resourceCulture);
            }
        }
        
        public static string HourglassChartFor {
            get {
                return ResourceManager.GetString("HourglassChartFor", resourceCulture);
            }
        }
        
        public static string Husband {
            get {
                return ResourceManager.GetString("Husband", resourceCulture);
            }
        }
        
        public static string Ignore {
            get {
                return ResourceManager.GetString("Ignore", resourceCulture);
            }
        }
        
        public static string IgnoredRecords {
            get {
                return ResourceManager.GetString("IgnoredRecords", resourceCulture);
            }
        }
        
        public static string IllegalFactsCount {
            get {
                return ResourceManager.GetString("IllegalFactsCount", resourceCulture);
            }
        }
        
        public static string IllegalPersonsCount {
            get {
                return ResourceManager.GetString("IllegalPersonsCount", resourceCulture);
            }
        }
        
        public static string ImageExportFailedCaption {
            get {
                return ResourceManager.GetString("ImageExportFailedCaption", resourceCulture);
            }
        }
        
        public static string ImageExportFailedMessage {
            get {
                return ResourceManager.GetString("ImageExportFailedMessage", resourceCulture);
            }
        }
        
        public static string ImageFileError {
            get {
                return ResourceManager.GetString("ImageFileError", resourceCulture);
            }
        }
        
        public static string ImageFiles {
            get {
                return ResourceManager.GetString("ImageFiles", resourceCulture);
            }
        }
        
        public static string ImageInsertionError {
            get {
                return ResourceManager.GetString("ImageInsertionError", resourceCulture);
            }
        }
        
        public static string ImagesProcessed {
            get {
                return ResourceManager.GetString("ImagesProcessed", resourceCulture);
            }
        }
        
        public static string ImageZoom100 {
            get {
                return ResourceManager.GetString("ImageZoom100", resourceCulture);
            }
        }
        
        public static string ImageZoom150 {
            get {
                return ResourceManager.GetString("ImageZoom150", resourceCulture);
            }
        }
        
        public static string ImageZoom200 {
            get {
                return ResourceManager.GetString("ImageZoom200", resourceCulture);
            }
        }
        
        public static string ImageZoom25 {
            get {
                return ResourceManager.GetString("ImageZoom25", resourceCulture);
            }
        }
        
        public static string ImageZoom300 {
            get {
                return ResourceManager.GetString("ImageZoom300", resourceCulture);
            }
        }
        
        public static string ImageZoom400 {
            get {
                return ResourceManager.GetString("ImageZoom400", resourceCulture);
            }
        }
        
        public static string ImageZoom50 {
            get {
                return ResourceManager.GetString("ImageZoom50", resourceCulture);
            }
        }
        
        public static string ImageZoom75 {
            get {
                return ResourceManager.GetString("ImageZoom75", resourceCulture);
            }
        }
        
        public static string ImageZoomFitHeight {
            get {
                return ResourceManager.GetString("ImageZoomFitHeight", resourceCulture);
            }
        }
        
        public static string ImageZoomFitImage {
            get {
                return ResourceManager.GetString("ImageZoomFitImage", resourceCulture);
            }
        }
        
        public static string ImageZoomFitWidth {
            get {
                return ResourceManager.GetString("ImageZoomFitWidth", resourceCulture);
            }
        }
        
        public static string Import {
            get {
                return ResourceManager.GetString("Import", resourceCulture);
            }
        }
        
        public static string ImportErrorWhileImportingFile {
            get {
                return ResourceManager.GetString("ImportErrorWhileImportingFile", resourceCulture);
            }
        }
        
        public static string Importing {
            get {
                return ResourceManager.GetString("Importing", resourceCulture);
            }
        }
        
        public static string ImportingDataIntoYourFamilyTreeOnFenbera {
            get {
                return ResourceManager.GetString("ImportingDataIntoYourFamilyTreeOnFenbera", resourceCulture);
            }
        }
        
        public static string ImportingFTMChangesIntoYourFenberaTree {
            get {
                return ResourceManager.GetString("ImportingFTMChangesIntoYourFenberaTree", resourceCulture);
            }
        }
        
        public static string ImportingTreeIntoFTM {
            get {
                return ResourceManager.GetString("ImportingTreeIntoFTM", resourceCulture);
            }
        }
        
        public static string ImportLabel {
            get {
                return ResourceManager.GetString("ImportLabel", resourceCulture);
            }
        }
        
        public static string ImportMappingsProgress {
            get {
                return ResourceManager.GetString("ImportMappingsProgress", resourceCulture);
            }
        }
        
        public static string ImportSuccessful {
            get {
                return ResourceManager.GetString("ImportSuccessful", resourceCulture);
            }
        }
        
        public static string ImportWithPlugin {
            get {
                return ResourceManager.GetString("ImportWithPlugin", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterChildWasOfAge {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterChildWasOfAge", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterChildWasOfAgeShort {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterChildWasOfAgeShort", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterDadDiedFormat {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterDadDiedFormat", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterDadDiedFormatShort {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterDadDiedFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterDadWasOfAgeFormat {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterDadWasOfAgeFormat", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterDadWasOfAgeFormatShort {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterDadWasOfAgeFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterDeathFormat {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterDeathFormat", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterDeathFormatShort {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterDeathFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterMomDiedFormat {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterMomDiedFormat", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterMomDiedFormatShort {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterMomDiedFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterMomWasOfAgeFormat {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterMomWasOfAgeFormat", resourceCulture);
            }
        }
        
        public static string ImprobableBirthAfterMomWasOfAgeFormatShort {
            get {
                return ResourceManager.GetString("ImprobableBirthAfterMomWasOfAgeFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableBirthBeforeChildWasOfAge {
            get {
                return ResourceManager.GetString("ImprobableBirthBeforeChildWasOfAge", resourceCulture);
            }
        }
        
        public static string ImprobableBirthBeforeChildWasOfAgeShort {
            get {
                return ResourceManager.GetString("ImprobableBirthBeforeChildWasOfAgeShort", resourceCulture);
            }
        }
        
        public static string ImprobableBirthBeforeDadWasOfAgeFormat {
            get {
                return ResourceManager.GetString("ImprobableBirthBeforeDadWasOfAgeFormat", resourceCulture);
            }
        }
        
        public static string ImprobableBirthBeforeDadWasOfAgeFormatShort {
            get {
                return ResourceManager.GetString("ImprobableBirthBeforeDadWasOfAgeFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableBirthBeforeMomWasOfAgeFormat {
            get {
                return ResourceManager.GetString("ImprobableBirthBeforeMomWasOfAgeFormat", resourceCulture);
            }
        }
        
        public static string ImprobableBirthBeforeMomWasOfAgeFormatShort {
            get {
                return ResourceManager.GetString("ImprobableBirthBeforeMomWasOfAgeFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableBirthYoungerThanChildWasOfAge {
            get {
                return ResourceManager.GetString("ImprobableBirthYoungerThanChildWasOfAge", resourceCulture);
            }
        }
        
        public static string ImprobableBirthYoungerThanChildWasOfAgeShort {
            get {
                return ResourceManager.GetString("ImprobableBirthYoungerThanChildWasOfAgeShort", resourceCulture);
            }
        }
        
        public static string ImprobableBurial30DaysAfterDeathFormat {
            get {
                return ResourceManager.GetString("ImprobableBurial30DaysAfterDeathFormat", resourceCulture);
            }
        }
        
        public static string ImprobableBurial30DaysAfterDeathFormatShort {
            get {
                return ResourceManager.GetString("ImprobableBurial30DaysAfterDeathFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableBurialBeforeDeathFormat {
            get {
                return ResourceManager.GetString("ImprobableBurialBeforeDeathFormat", resourceCulture);
            }
        }
        
        public static string ImprobableBurialBeforeDeathFormatShort {
            get {
                return ResourceManager.GetString("ImprobableBurialBeforeDeathFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableDadDeathBeforeChildBirth {
            get {
                return ResourceManager.GetString("ImprobableDadDeathBeforeChildBirth", resourceCulture);
            }
        }
        
        public static string ImprobableDadDeathBeforeChildBirthShort {
            get {
                return ResourceManager.GetString("ImprobableDadDeathBeforeChildBirthShort", resourceCulture);
            }
        }
        
        public static string ImprobableDeathAgeGreaterThanExpectedFormat {
            get {
                return ResourceManager.GetString("ImprobableDeathAgeGreaterThanExpectedFormat", resourceCulture);
            }
        }
        
        public static string ImprobableDeathAgeGreaterThanExpectedFormatShort {
            get {
                return ResourceManager.GetString("ImprobableDeathAgeGreaterThanExpectedFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableDivorceBeforeMarriageFormat {
            get {
                return ResourceManager.GetString("ImprobableDivorceBeforeMarriageFormat", resourceCulture);
            }
        }
        
        public static string ImprobableDivorceBeforeMarriageFormatShort {
            get {
                return ResourceManager.GetString("ImprobableDivorceBeforeMarriageFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableEventDateIsNotValidFormatShort {
            get {
                return ResourceManager.GetString("ImprobableEventDateIsNotValidFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableEventDateIsNoValidFormat {
            get {
                return ResourceManager.GetString("ImprobableEventDateIsNoValidFormat", resourceCulture);
            }
        }
        
        public static string ImprobableEventOccurredBeforeBirthFormat {
            get {
                return ResourceManager.GetString("ImprobableEventOccurredBeforeBirthFormat", resourceCulture);
            }
        }
        
        public static string ImprobableEventOccurredBeforeBirthFormatShort {
            get {
                return ResourceManager.GetString("ImprobableEventOccurredBeforeBirthFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableMarriageAfterDeathFormat {
            get {
                return ResourceManager.GetString("ImprobableMarriageAfterDeathFormat", resourceCulture);
            }
        }
        
        public static string ImprobableMarriageAfterDeathFormatShort {
            get {
                return ResourceManager.GetString("ImprobableMarriageAfterDeathFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableMarriageAfterSpouseDeathFormat {
            get {
                return ResourceManager.GetString("ImprobableMarriageAfterSpouseDeathFormat", resourceCulture);
            }
        }
        
        public static string ImprobableMarriageAfterSpouseDeathFormatShort {
            get {
                return ResourceManager.GetString("ImprobableMarriageAfterSpouseDeathFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableMarriageBeforeOfAgeFormat {
            get {
                return ResourceManager.GetString("ImprobableMarriageBeforeOfAgeFormat", resourceCulture);
            }
        }
        
        public static string ImprobableMarriageBeforeOfAgeFormatShort {
            get {
                return ResourceManager.GetString("ImprobableMarriageBeforeOfAgeFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableMarriageSpouseNotOfAgeFormat {
            get {
                return ResourceManager.GetString("ImprobableMarriageSpouseNotOfAgeFormat", resourceCulture);
            }
        }
        
        public static string ImprobableMarriageSpouseNotOfAgeFormatShort {
            get {
                return ResourceManager.GetString("ImprobableMarriageSpouseNotOfAgeFormatShort", resourceCulture);
            }
        }
        
        public static string ImprobableMomUnknownDeathBeforeChildBirth {
            get {
                return ResourceManager.GetString("ImprobableMomUnknownDeathBeforeChildBirth", resourceCulture);
            }
        }
        
        public static string ImprobableMomUnknownDeathBeforeChildBirthShort {
            get {
                return ResourceManager.GetString("ImprobableMomUnknownDeathBeforeChildBirthShort", resourceCulture);
            }
        }
        
        public static string ImprobableUnknownFormat {
            get {
                return ResourceManager.GetString("ImprobableUnknownFormat", resourceCulture);
            }
        }
        
        public static string In {
            get {
                return ResourceManager.GetString("In", resourceCulture);
            }
        }
        
        public static string Include {
            get {
                return ResourceManager.GetString("Include", resourceCulture);
            }
        }
        
        public static string IncludedItemsOptionsButton {
            get {
                return ResourceManager.GetString("IncludedItemsOptionsButton", resourceCulture);
            }
        }
        
        public static string IncludeHeaderSignature {
            get {
                return ResourceManager.GetString("IncludeHeaderSignature", resourceCulture);
            }
        }
        
        public static string IncludeMediaBody {
            get {
                return ResourceManager.GetString("IncludeMediaBody", resourceCulture);
            }
        }
        
        public static string IncludeMediaHeader {
            get {
                return ResourceManager.GetString("IncludeMediaHeader", resourceCulture);
            }
        }
        
        public static string IncludePerson {
            get {
                return ResourceManager.GetString("IncludePerson", resourceCulture);
            }
        }
        
        public static string IncludeSource {
            get {
                return ResourceManager.GetString("IncludeSource", resourceCulture);
            }
        }
        
        public static string IncompleteDownloadFromFamilySearch {
            get {
                return ResourceManager.GetString("IncompleteDownloadFromFamilySearch", resourceCulture);
            }
        }
        
        public static string IncorrectEmailMessage {
            get {
                return ResourceManager.GetString("IncorrectEmailMessage", resourceCulture);
            }
        }
        
        public static string IncorrectFileVersionFileVersion {
            get {
                return ResourceManager.GetString("IncorrectFileVersionFileVersion", resourceCulture);
            }
        }
        
        public static string IncorrectFileVersionFileVersionExpected {
            get {
                return ResourceManager.GetString("IncorrectFileVersionFileVersionExpected", resourceCulture);
            }
        }
        
        public static string IncorrectPersonIDCaption {
            get {
                return ResourceManager.GetString("IncorrectPersonIDCaption", resourceCulture);
            }
        }
        
        public static string IncorrectPersonIDText {
            get {
                return ResourceManager.GetString("IncorrectPersonIDText", resourceCulture);
            }
        }
        
        public static string Index {
            get {
                return ResourceManager.GetString("Index", resourceCulture);
            }
        }
        
        public static string IndexOfIndividuals {
            get {
                return ResourceManager.GetString("IndexOfIndividuals", resourceCulture);
            }
        }
        
        public static string InDFilter {
            get {
                return ResourceManager.GetString("InDFilter", resourceCulture);
            }
        }
        
        public static string Individual {
            get {
                return ResourceManager.GetString("Individual", resourceCulture);
            }
        }
        
        public static string IndividualAttributes {
            get {
                return ResourceManager.GetString("IndividualAttributes", resourceCulture);
            }
        }
        
        public static string IndividualEvents {
            get {
                return ResourceManager.GetString("IndividualEvents", resourceCulture);
            }
        }
        
        public static string IndividualFact {
            get {
                return ResourceManager.GetString("IndividualFact", resourceCulture);
            }
        }
        
        public static string IndividualFacts {
            get {
                return ResourceManager.GetString("IndividualFacts", resourceCulture);
            }
        }
        
        public static string IndividualReport {
            get {
                return ResourceManager.GetString("IndividualReport", resourceCulture);
            }
        }
        
        public static string Initializing {
            get {
                return ResourceManager.GetString("Initializing", resourceCulture);
            }
        }
    }
}
