#pragma warning disable 1591

namespace FTM.Shared {
    
    public partial class GlobalStrings {

        /// <summary>
        /// The key is a plain string literal, so the compiler cannot check it against the resource
        /// entries. A mistyped key still compiles and only shows up when the property is read at
        /// run time. The key must match the entry letter for letter, including case.
        /// </summary>
        public static string SexFactExistsCaption {
            get {
                return ResourceManager.GetString("SexFactExistsCaption", resourceCulture);
            }
        }
        
        /// <summary>
        /// This entry shares its SexFactExists stem with the caption above, but the two are
        /// separate keys and separate lookups. Text supplied under one key does not fill in the
        /// other, so each needs its own entry.
        /// </summary>
        public static string SexFactExistsMessage {
            get {
                return ResourceManager.GetString("SexFactExistsMessage", resourceCulture);
            }
        }
        
        /// <summary>
        /// The getter returns the result of GetString untouched. Nothing is trimmed or formatted,
        /// and no default is substituted, so callers see exactly what is stored under the key.
        /// </summary>
        public static string Share {
            get {
                return ResourceManager.GetString("Share", resourceCulture);
            }
        }
        
        /// <summary>
        /// SharedAttributeWith and SharedAttributeWithUnspecified are independent keys. This class
        /// inspects no data and picks neither one, so the choice between the two belongs to the
        /// code that reads them.
        /// </summary>
        public static string SharedAttributeWith {
            get {
                return ResourceManager.GetString("SharedAttributeWith", resourceCulture);
            }
        }
        
        public static string SharedAttributeWithUnspecified {
            get {
                return ResourceManager.GetString("SharedAttributeWithUnspecified", resourceCulture);
            }
        }
        
        public static string SharedEventWith {
            get {
                return ResourceManager.GetString("SharedEventWith", resourceCulture);
            }
        }
        
        /// <summary>
        /// The With and WithUnspecified pairing appears three times, for attributes, events and
        /// facts. Each of those six getters resolves on its own, so changing one entry leaves the
        /// other five as they are.
        /// </summary>
        public static string SharedEventWithUnspecified {
            get {
                return ResourceManager.GetString("SharedEventWithUnspecified", resourceCulture);
            }
        }
        
        public static string SharedFact {
            get {
                return ResourceManager.GetString("SharedFact", resourceCulture);
            }
        }
        
        /// <summary>
        /// SharedFact and SharedFacts are distinct keys. The getter takes no count, so nothing here
        /// switches between the singular and the plural form.
        /// </summary>
        public static string SharedFacts {
            get {
                return ResourceManager.GetString("SharedFacts", resourceCulture);
            }
        }
        
        public static string SharedFactWith {
            get {
                return ResourceManager.GetString("SharedFactWith", resourceCulture);
            }
        }
        
        public static string SharedFactWithUnspecified {
            get {
                return ResourceManager.GetString("SharedFactWithUnspecified", resourceCulture);
            }
        }
        
        public static string SharedWith {
            get {
                return ResourceManager.GetString("SharedWith", resourceCulture);
            }
        }
        
        public static string ShareTooltip {
            get {
                return ResourceManager.GetString("ShareTooltip", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal repeats the property name character for character. Because it is a string
        /// rather than a nameof expression, a refactoring rename changes the property and leaves
        /// the key alone. Property and key therefore have to be kept in step by hand.
        /// </summary>
        public static string SharingPrivitizedWarningText {
            get {
                return ResourceManager.GetString("SharingPrivitizedWarningText", resourceCulture);
            }
        }
        
        public static string SharingPrivitizedWarningTitle {
            get {
                return ResourceManager.GetString("SharingPrivitizedWarningTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// Whatever text this entry holds is handed back raw. Any values placed into it are
        /// supplied by the caller, since this getter accepts no arguments and performs no
        /// formatting.
        /// </summary>
        public static string ShortcutKeyFormat {
            get {
                return ResourceManager.GetString("ShortcutKeyFormat", resourceCulture);
            }
        }
        
        /// <summary>
        /// As with its neighbours, there is no setter. The returned text can change only through
        /// the stored resources or through a different value in resourceCulture.
        /// </summary>
        public static string ShowFenberaTree {
            get {
                return ResourceManager.GetString("ShowFenberaTree", resourceCulture);
            }
        }
        
        public static string ShowBlendedFamilies {
            get {
                return ResourceManager.GetString("ShowBlendedFamilies", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Header and Description entries for this dialog are two reads. A caller showing both
        /// makes two GetString calls, and each uses the culture current at its own read.
        /// </summary>
        public static string ShowCannotRestoreTreeMediaDialogErrorDescription {
            get {
                return ResourceManager.GetString("ShowCannotRestoreTreeMediaDialogErrorDescription", resourceCulture);
            }
        }
        
        public static string ShowCannotRestoreTreeMediaDialogErrorHeader {
            get {
                return ResourceManager.GetString("ShowCannotRestoreTreeMediaDialogErrorHeader", resourceCulture);
            }
        }
        
        public static string ShowChangeLog {
            get {
                return ResourceManager.GetString("ShowChangeLog", resourceCulture);
            }
        }
        
        public static string ShowFamily {
            get {
                return ResourceManager.GetString("ShowFamily", resourceCulture);
            }
        }
        
        public static string ShowFewerGenerations {
            get {
                return ResourceManager.GetString("ShowFewerGenerations", resourceCulture);
            }
        }
        
        public static string ShowInExplorer {
            get {
                return ResourceManager.GetString("ShowInExplorer", resourceCulture);
            }
        }
        
        public static string ShowingSyncChangeLog {
            get {
                return ResourceManager.GetString("ShowingSyncChangeLog", resourceCulture);
            }
        }
        
        public static string ShowMoreGenerations {
            get {
                return ResourceManager.GetString("ShowMoreGenerations", resourceCulture);
            }
        }
        
        public static string ShowPageBreaks {
            get {
                return ResourceManager.GetString("ShowPageBreaks", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ShowRestoreGuestListDialog entries follow the same Header and Description split as
        /// the tree media entries above. They are separate keys with no link between them except
        /// their shared stem.
        /// </summary>
        public static string ShowRestoreGuestListDialogErrorDescription {
            get {
                return ResourceManager.GetString("ShowRestoreGuestListDialogErrorDescription", resourceCulture);
            }
        }
        
        public static string ShowRestoreGuestListDialogErrorHeader {
            get {
                return ResourceManager.GetString("ShowRestoreGuestListDialogErrorHeader", resourceCulture);
            }
        }
        
        public static string Sibling {
            get {
                return ResourceManager.GetString("Sibling", resourceCulture);
            }
        }
        
        /// <summary>
        /// Sibling and Siblings sit side by side as two entries. Choosing between them by number is
        /// left to the calling code.
        /// </summary>
        public static string Siblings {
            get {
                return ResourceManager.GetString("Siblings", resourceCulture);
            }
        }
        
        public static string Signature {
            get {
                return ResourceManager.GetString("Signature", resourceCulture);
            }
        }
        
        public static string Single {
            get {
                return ResourceManager.GetString("Single", resourceCulture);
            }
        }
        
        public static string SingleOf {
            get {
                return ResourceManager.GetString("SingleOf", resourceCulture);
            }
        }
        
        /// <summary>
        /// SingleOfShort is a separate entry, not a shortened form of SingleOf computed here. Its
        /// text comes only from its own key, so the two can differ freely.
        /// </summary>
        public static string SingleOfShort {
            get {
                return ResourceManager.GetString("SingleOfShort", resourceCulture);
            }
        }
        
        public static string SinglePerson {
            get {
                return ResourceManager.GetString("SinglePerson", resourceCulture);
            }
        }
        
        public static string Sister {
            get {
                return ResourceManager.GetString("Sister", resourceCulture);
            }
        }
        
        public static string Size {
            get {
                return ResourceManager.GetString("Size", resourceCulture);
            }
        }
        
        public static string Skip {
            get {
                return ResourceManager.GetString("Skip", resourceCulture);
            }
        }
        
        public static string SkippedIndividualsFoundInWebSearch {
            get {
                return ResourceManager.GetString("SkippedIndividualsFoundInWebSearch", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key keeps the capitalization of the property exactly, with two leading capitals.
        /// Lowering the second letter in either the property or the literal alone would break the
        /// match between them.
        /// </summary>
        public static string SMarriageDateMissingShort {
            get {
                return ResourceManager.GetString("SMarriageDateMissingShort", resourceCulture);
            }
        }
        
        public static string SmartStory {
            get {
                return ResourceManager.GetString("SmartStory", resourceCulture);
            }
        }
        
        public static string SmartStoryFor {
            get {
                return ResourceManager.GetString("SmartStoryFor", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Description and Title entries here are read independently. If resourceCulture
        /// changes between the two reads, they can come back in different cultures.
        /// </summary>
        public static string SMKCloudDocumentNotFoundDescription {
            get {
                return ResourceManager.GetString("SMKCloudDocumentNotFoundDescription", resourceCulture);
            }
        }
        
        public static string SMKCloudDocumentNotFoundTitle {
            get {
                return ResourceManager.GetString("SMKCloudDocumentNotFoundTitle", resourceCulture);
            }
        }
        
        public static string SNAddedOn {
            get {
                return ResourceManager.GetString("SNAddedOn", resourceCulture);
            }
        }
        
        /// <summary>
        /// The SN keys hold several Short variants alongside longer ones, such as
        /// SNameMayIncludeANickname and SNameMayIncludeANicknameShort. Every variant is a separate
        /// lookup, so there is no trimming or summarizing of a longer entry.
        /// </summary>
        public static string SNameContainsIllegalCharactersShort {
            get {
                return ResourceManager.GetString("SNameContainsIllegalCharactersShort", resourceCulture);
            }
        }
        
        public static string SNameHasMisplacedDashShort {
            get {
                return ResourceManager.GetString("SNameHasMisplacedDashShort", resourceCulture);
            }
        }
        
        public static string SNameHasWrongNumberOfCapitalLettersShort {
            get {
                return ResourceManager.GetString("SNameHasWrongNumberOfCapitalLettersShort", resourceCulture);
            }
        }
        
        public static string SNameMayIncludeANickname {
            get {
                return ResourceManager.GetString("SNameMayIncludeANickname", resourceCulture);
            }
        }
        
        public static string SNameMayIncludeANicknameShort {
            get {
                return ResourceManager.GetString("SNameMayIncludeANicknameShort", resourceCulture);
            }
        }
        
        public static string SNameMayIncludeATitle {
            get {
                return ResourceManager.GetString("SNameMayIncludeATitle", resourceCulture);
            }
        }
        
        public static string SNameMayIncludeATitleShort {
            get {
                return ResourceManager.GetString("SNameMayIncludeATitleShort", resourceCulture);
            }
        }
        
        /// <summary>
        /// The help text and its numbered steps are four fixed keys. There is no indexed lookup
        /// that builds Step1, Step2 or Step3 from a number, so adding another step means adding
        /// both a resource entry and a matching property.
        /// </summary>
        public static string SNTextClippingHelpText {
            get {
                return ResourceManager.GetString("SNTextClippingHelpText", resourceCulture);
            }
        }
        
        public static string SNTextClippingHelpTextStep1 {
            get {
                return ResourceManager.GetString("SNTextClippingHelpTextStep1", resourceCulture);
            }
        }
        
        public static string SNTextClippingHelpTextStep2 {
            get {
                return ResourceManager.GetString("SNTextClippingHelpTextStep2", resourceCulture);
            }
        }
        
        public static string SNTextClippingHelpTextStep3 {
            get {
                return ResourceManager.GetString("SNTextClippingHelpTextStep3", resourceCulture);
            }
        }
        
        /// <summary>
        /// Long keys work the same way as short ones. The literal here must still equal the
        /// resource entry in full, so any edit to the property name needs the same edit in the
        /// string.
        /// </summary>
        public static string SomeFormattingFeaturesArePossiblyNotSupportedByTheUsedSaveFormat {
            get {
                return ResourceManager.GetString("SomeFormattingFeaturesArePossiblyNotSupportedByTheUsedSaveFormat", resourceCulture);
            }
        }
        
        public static string Son {
            get {
                return ResourceManager.GetString("Son", resourceCulture);
            }
        }
        
        /// <summary>
        /// SortAscending, SortByAscLabel and SortInAscendingOrder are three unrelated keys as far
        /// as this code goes. Each one returns only its own stored text.
        /// </summary>
        public static string SortAscending {
            get {
                return ResourceManager.GetString("SortAscending", resourceCulture);
            }
        }
        
        public static string SortByAscLabel {
            get {
                return ResourceManager.GetString("SortByAscLabel", resourceCulture);
            }
        }
        
        public static string SortByLabel {
            get {
                return ResourceManager.GetString("SortByLabel", resourceCulture);
            }
        }
        
        public static string SortComplete {
            get {
                return ResourceManager.GetString("SortComplete", resourceCulture);
            }
        }
        
        public static string SortDescending {
            get {
                return ResourceManager.GetString("SortDescending", resourceCulture);
            }
        }
        
        public static string SortInAscendingOrder {
            get {
                return ResourceManager.GetString("SortInAscendingOrder", resourceCulture);
            }
        }
        
        public static string SortLabel {
            get {
                return ResourceManager.GetString("SortLabel", resourceCulture);
            }
        }
        
        public static string SoundexCalculatorDialogDescription {
            get {
                return ResourceManager.GetString("SoundexCalculatorDialogDescription", resourceCulture);
            }
        }
        
        public static string SoundexCalculatorDialogTitle {
            get {
                return ResourceManager.GetString("SoundexCalculatorDialogTitle", resourceCulture);
            }
        }
        
        public static string Source {
            get {
                return ResourceManager.GetString("Source", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Abbreviated and Footnote reset entries each come as a Text and Title pair, four
        /// lookups in all. The getters do not share a call or a result.
        /// </summary>
        public static string SourceAbbreviatedResetText {
            get {
                return ResourceManager.GetString("SourceAbbreviatedResetText", resourceCulture);
            }
        }
        
        public static string SourceAbbreviatedResetTitle {
            get {
                return ResourceManager.GetString("SourceAbbreviatedResetTitle", resourceCulture);
            }
        }
        
        public static string SourceAddTooltip {
            get {
                return ResourceManager.GetString("SourceAddTooltip", resourceCulture);
            }
        }
        
        public static string SourceAreYouSureYouWantToReplace {
            get {
                return ResourceManager.GetString("SourceAreYouSureYouWantToReplace", resourceCulture);
            }
        }
        
        public static string SourceArtifact {
            get {
                return ResourceManager.GetString("SourceArtifact", resourceCulture);
            }
        }
        
        public static string SourceCitation {
            get {
                return ResourceManager.GetString("SourceCitation", resourceCulture);
            }
        }
        
        public static string SourceCitationIncludesImages {
            get {
                return ResourceManager.GetString("SourceCitationIncludesImages", resourceCulture);
            }
        }
        
        public static string SourceCitationInSentence {
            get {
                return ResourceManager.GetString("SourceCitationInSentence", resourceCulture);
            }
        }
        
        public static string SourceCitations {
            get {
                return ResourceManager.GetString("SourceCitations", resourceCulture);
            }
        }
        
        /// <summary>
        /// Every read of this property calls GetString again. A caller that needs the same text
        /// many times, for instance inside a loop, can store the result in a local instead of
        /// repeating the lookup.
        /// </summary>
        public static string SourceCitationsCount {
            get {
                return ResourceManager.GetString("SourceCitationsCount", resourceCulture);
            }
        }
        
        public static string SourceConfirmReplace {
            get {
                return ResourceManager.GetString("SourceConfirmReplace", resourceCulture);
            }
        }
        
        public static string SourceDeleteTooltip {
            get {
                return ResourceManager.GetString("SourceDeleteTooltip", resourceCulture);
            }
        }
        
        public static string SourceEmptyWarningMessage {
            get {
                return ResourceManager.GetString("SourceEmptyWarningMessage", resourceCulture);
            }
        }
        
        public static string SourceFootnoteResetText {
            get {
                return ResourceManager.GetString("SourceFootnoteResetText", resourceCulture);
            }
        }
        
        public static string SourceFootnoteResetTitle {
            get {
                return ResourceManager.GetString("SourceFootnoteResetTitle", resourceCulture);
            }
        }
        
        public static string SourceGroups {
            get {
                return ResourceManager.GetString("SourceGroups", resourceCulture);
            }
        }
        
        public static string SourceIncludesImages {
            get {
                return ResourceManager.GetString("SourceIncludesImages", resourceCulture);
            }
        }
        
        public static string SourceLabel {
            get {
                return ResourceManager.GetString("SourceLabel", resourceCulture);
            }
        }
        
        public static string SourceLinkToDialogTitle {
            get {
                return ResourceManager.GetString("SourceLinkToDialogTitle", resourceCulture);
            }
        }
        
        public static string SourceListUnlinked {
            get {
                return ResourceManager.GetString("SourceListUnlinked", resourceCulture);
            }
        }
        
        public static string SourceMedium {
            get {
                return ResourceManager.GetString("SourceMedium", resourceCulture);
            }
        }
        
        public static string SourceMenuItem {
            get {
                return ResourceManager.GetString("SourceMenuItem", resourceCulture);
            }
        }
        
        public static string SourceQuality {
            get {
                return ResourceManager.GetString("SourceQuality", resourceCulture);
            }
        }
        
        public static string SourceRating {
            get {
                return ResourceManager.GetString("SourceRating", resourceCulture);
            }
        }
        
        public static string SourceReplaceTitle {
            get {
                return ResourceManager.GetString("SourceReplaceTitle", resourceCulture);
            }
        }
        
        public static string SourceRepository {
            get {
                return ResourceManager.GetString("SourceRepository", resourceCulture);
            }
        }
        
        public static string Sources_CopyMultipleSourceCitation {
            get {
                return ResourceManager.GetString("Sources_CopyMultipleSourceCitation", resourceCulture);
            }
        }
        
        /// <summary>
        /// The underscore belongs to both the identifier and the key literal.
        /// Sources_CopySourceCitation and a key without the underscore would be two different
        /// lookups.
        /// </summary>
        public static string Sources_CopySourceCitation {
            get {
                return ResourceManager.GetString("Sources_CopySourceCitation", resourceCulture);
            }
        }
        
        public static string Sources_DeleteMultipleSourceCitation {
            get {
                return ResourceManager.GetString("Sources_DeleteMultipleSourceCitation", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Multiple and single forms of the copy and delete entries are four separate getters.
        /// Deciding which one applies to a given selection happens outside this class.
        /// </summary>
        public static string Sources_DeleteSourceCitation {
            get {
                return ResourceManager.GetString("Sources_DeleteSourceCitation", resourceCulture);
            }
        }
        
        public static string SourcesLabel {
            get {
                return ResourceManager.GetString("SourcesLabel", resourceCulture);
            }
        }
        
        public static string SourcesMediaNotes {
            get {
                return ResourceManager.GetString("SourcesMediaNotes", resourceCulture);
            }
        }
        
        public static string SourcesMergeLabel {
            get {
                return ResourceManager.GetString("SourcesMergeLabel", resourceCulture);
            }
        }
        
        public static string SourcesReplaceString {
            get {
                return ResourceManager.GetString("SourcesReplaceString", resourceCulture);
            }
        }
        
        /// <summary>
        /// The literal is spelled identically to the property name, so the resource entry carries
        /// the same spelling. Changing only one side would separate the property from its text.
        /// </summary>
        public static string SourceTempleteEditingUnavailable {
            get {
                return ResourceManager.GetString("SourceTempleteEditingUnavailable", resourceCulture);
            }
        }
        
        public static string SourceTipForPrimaryAssertion {
            get {
                return ResourceManager.GetString("SourceTipForPrimaryAssertion", resourceCulture);
            }
        }
        
        public static string SourceTipForSecondaryAssertionFormat {
            get {
                return ResourceManager.GetString("SourceTipForSecondaryAssertionFormat", resourceCulture);
            }
        }
        
        public static string SourceTipHasOneAttachedMedia {
            get {
                return ResourceManager.GetString("SourceTipHasOneAttachedMedia", resourceCulture);
            }
        }
        
        /// <summary>
        /// No count is taken here. Whether SourceTipHasOneAttachedMedia or this entry is read is
        /// decided by the calling code, and any number shown in the text is supplied by that
        /// caller.
        /// </summary>
        public static string SourceTipHasXAttachedMediaFormat {
            get {
                return ResourceManager.GetString("SourceTipHasXAttachedMediaFormat", resourceCulture);
            }
        }
        
        public static string SourceTipNotRated {
            get {
                return ResourceManager.GetString("SourceTipNotRated", resourceCulture);
            }
        }
        
        public static string SourceTipRated1Star {
            get {
                return ResourceManager.GetString("SourceTipRated1Star", resourceCulture);
            }
        }
        
        /// <summary>
        /// The NotRated, Rated1Star and RatedXStarsFormat entries are three fixed keys. No rating
        /// value reaches these getters, so the selection and any number placed in the text happen
        /// elsewhere.
        /// </summary>
        public static string SourceTipRatedXStarsFormat {
            get {
                return ResourceManager.GetString("SourceTipRatedXStarsFormat", resourceCulture);
            }
        }
        
        public static string SourceTitleTitle {
            get {
                return ResourceManager.GetString("SourceTitleTitle", resourceCulture);
            }
        }
        
        public static string SourceTitleTitleInSentence {
            get {
                return ResourceManager.GetString("SourceTitleTitleInSentence", resourceCulture);
            }
        }
        
        public static string SourceWillBeLinkedTo {
            get {
                return ResourceManager.GetString("SourceWillBeLinkedTo", resourceCulture);
            }
        }
        
        public static string SoYouAreAllSet {
            get {
                return ResourceManager.GetString("SoYouAreAllSet", resourceCulture);
            }
        }
        
        public static string Speed {
            get {
                return ResourceManager.GetString("Speed", resourceCulture);
            }
        }
        
        public static string SpellCheckComplete {
            get {
                return ResourceManager.GetString("SpellCheckComplete", resourceCulture);
            }
        }
        
        public static string SpellCheckDictionariesNotFound {
            get {
                return ResourceManager.GetString("SpellCheckDictionariesNotFound", resourceCulture);
            }
        }
        
        public static string SpellCheckDictionaryName {
            get {
                return ResourceManager.GetString("SpellCheckDictionaryName", resourceCulture);
            }
        }
        
        public static string SpellChecker {
            get {
                return ResourceManager.GetString("SpellChecker", resourceCulture);
            }
        }
        
        public static string SpellCheckerDisabled {
            get {
                return ResourceManager.GetString("SpellCheckerDisabled", resourceCulture);
            }
        }
        
        public static string SPersonIsUnattachedShort {
            get {
                return ResourceManager.GetString("SPersonIsUnattachedShort", resourceCulture);
            }
        }
        
        public static string Spouse {
            get {
                return ResourceManager.GetString("Spouse", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key contains the underscore exactly as the property name does. Spouse, Spouse_S and
        /// Spouses are three distinct entries.
        /// </summary>
        public static string Spouse_S {
            get {
                return ResourceManager.GetString("Spouse_S", resourceCulture);
            }
        }
        
        public static string SpouseLabel {
            get {
                return ResourceManager.GetString("SpouseLabel", resourceCulture);
            }
        }
        
        public static string SpouseName {
            get {
                return ResourceManager.GetString("SpouseName", resourceCulture);
            }
        }
        
        public static string Spouses {
            get {
                return ResourceManager.GetString("Spouses", resourceCulture);
            }
        }
        
        public static string SpousesAndChildren {
            get {
                return ResourceManager.GetString("SpousesAndChildren", resourceCulture);
            }
        }
        
        public static string SpousesColon {
            get {
                return ResourceManager.GetString("SpousesColon", resourceCulture);
            }
        }
        
        public static string SpousesParentsNames {
            get {
                return ResourceManager.GetString("SpousesParentsNames", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter in this block, this one is static. It can be read without an instance,
        /// and it depends only on ResourceManager and resourceCulture.
        /// </summary>
        public static string SpouseSurnameSameAsSpouse {
            get {
                return ResourceManager.GetString("SpouseSurnameSameAsSpouse", resourceCulture);
            }
        }
        
        public static string StartingNumberMustBeAValidNumber {
            get {
                return ResourceManager.GetString("StartingNumberMustBeAValidNumber", resourceCulture);
            }
        }
        
        public static string StartLiveChatLabel {
            get {
                return ResourceManager.GetString("StartLiveChatLabel", resourceCulture);
            }
        }
        
        public static string StartStoryFunctionalityUnavailable {
            get {
                return ResourceManager.GetString("StartStoryFunctionalityUnavailable", resourceCulture);
            }
        }
        
        public static string StateWithColon {
            get {
                return ResourceManager.GetString("StateWithColon", resourceCulture);
            }
        }
        
        public static string StaticDashboard_Connected {
            get {
                return ResourceManager.GetString("StaticDashboard_Connected", resourceCulture);
            }
        }
        
        public static string StaticDashboard_ConnectedToTheTree {
            get {
                return ResourceManager.GetString("StaticDashboard_ConnectedToTheTree", resourceCulture);
            }
        }
        
        /// <summary>
        /// The StaticDashboard_ prefix only groups names. Each key is still a flat string passed
        /// whole to GetString, and the prefix has no special meaning to the lookup.
        /// </summary>
        public static string StaticDashboard_ConnectionStatusChart {
            get {
                return ResourceManager.GetString("StaticDashboard_ConnectionStatusChart", resourceCulture);
            }
        }
        
        public static string StaticDashboard_GuestActivity {
            get {
                return ResourceManager.GetString("StaticDashboard_GuestActivity", resourceCulture);
            }
        }
        
        public static string StaticDashboard_GuestsChart {
            get {
                return ResourceManager.GetString("StaticDashboard_GuestsChart", resourceCulture);
            }
        }
        
        public static string StaticDashboard_Hidden {
            get {
                return ResourceManager.GetString("StaticDashboard_Hidden", resourceCulture);
            }
        }
        
        public static string StaticDashboard_InvitationAccepted {
            get {
                return ResourceManager.GetString("StaticDashboard_InvitationAccepted", resourceCulture);
            }
        }
        
        public static string StaticDashboard_InvitationSent {
            get {
                return ResourceManager.GetString("StaticDashboard_InvitationSent", resourceCulture);
            }
        }
        
        public static string StaticDashboard_InvitationStatus {
            get {
                return ResourceManager.GetString("StaticDashboard_InvitationStatus", resourceCulture);
            }
        }
        
        public static string StaticDashboard_InvitedGuests {
            get {
                return ResourceManager.GetString("StaticDashboard_InvitedGuests", resourceCulture);
            }
        }
        
        /// <summary>
        /// Short keys such as this one sit beside longer ones in the same prefix group, and each is
        /// looked up the same way. The key must match its resource entry in full, prefix included.
        /// </summary>
        public static string StaticDashboard_New {
            get {
                return ResourceManager.GetString("StaticDashboard_New", resourceCulture);
            }
        }
        
        public static string StaticDashboard_NoActionTaken {
            get {
                return ResourceManager.GetString("StaticDashboard_NoActionTaken", resourceCulture);
            }
        }
        
        public static string StaticDashboard_NotInGuestList {
            get {
                return ResourceManager.GetString("StaticDashboard_NotInGuestList", resourceCulture);
            }
        }
        
        public static string StaticDashboard_NotInvited {
            get {
                return ResourceManager.GetString("StaticDashboard_NotInvited", resourceCulture);
            }
        }
        
        public static string StaticDashboard_NotSeenYet {
            get {
                return ResourceManager.GetString("StaticDashboard_NotSeenYet", resourceCulture);
            }
        }
        
        public static string StaticDashboard_PotentialGuests {
            get {
                return ResourceManager.GetString("StaticDashboard_PotentialGuests", resourceCulture);
            }
        }
        
        public static string StaticDashboard_Processed {
            get {
                return ResourceManager.GetString("StaticDashboard_Processed", resourceCulture);
            }
        }
        
        public static string StaticDashboard_ReadyToInvite {
            get {
                return ResourceManager.GetString("StaticDashboard_ReadyToInvite", resourceCulture);
            }
        }
        
        public static string StaticDashboard_ResearchList {
            get {
                return ResourceManager.GetString("StaticDashboard_ResearchList", resourceCulture);
            }
        }
        
        public static string StaticDashboard_Reviewed {
            get {
                return ResourceManager.GetString("StaticDashboard_Reviewed", resourceCulture);
            }
        }
        
        public static string StaticDashboard_StickyNoteAdded {
            get {
                return ResourceManager.GetString("StaticDashboard_StickyNoteAdded", resourceCulture);
            }
        }
        
        public static string StaticDashboard_StickyNotesChart {
            get {
                return ResourceManager.GetString("StaticDashboard_StickyNotesChart", resourceCulture);
            }
        }
        
        /// <summary>
        /// Although it has Title in its name, this entry is looked up no differently from the other
        /// dashboard strings. One key gives one GetString call.
        /// </summary>
        public static string StaticDashboard_Title {
            get {
                return ResourceManager.GetString("StaticDashboard_Title", resourceCulture);
            }
        }
        
        public static string StaticDashboard_TreeNotViewed {
            get {
                return ResourceManager.GetString("StaticDashboard_TreeNotViewed", resourceCulture);
            }
        }
        
        public static string StaticDashboard_TreeViewed {
            get {
                return ResourceManager.GetString("StaticDashboard_TreeViewed", resourceCulture);
            }
        }
        
        public static string StaticDashboard_Unprocessed {
            get {
                return ResourceManager.GetString("StaticDashboard_Unprocessed", resourceCulture);
            }
        }
        
        public static string StaticDashboard_Viewed {
            get {
                return ResourceManager.GetString("StaticDashboard_Viewed", resourceCulture);
            }
        }
        
        public static string Stats {
            get {
                return ResourceManager.GetString("Stats", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Stats_ keys carry two underscores, such as Stats_GetHints_ChartTitle. Both
        /// underscores are part of the literal, and the lookup treats the whole string as one key.
        /// </summary>
        public static string Stats_GetHints_ChartTitle {
            get {
                return ResourceManager.GetString("Stats_GetHints_ChartTitle", resourceCulture);
            }
        }
        
        public static string Stats_GetHints_ProcessedSeries {
            get {
                return ResourceManager.GetString("Stats_GetHints_ProcessedSeries", resourceCulture);
            }
        }
        
        public static string Stats_GetHints_UnprocessedSeries {
            get {
                return ResourceManager.GetString("Stats_GetHints_UnprocessedSeries", resourceCulture);
            }
        }
        
        public static string Stats_Guest_ChartTitle {
            get {
                return ResourceManager.GetString("Stats_Guest_ChartTitle", resourceCulture);
            }
        }
        
        public static string Stats_Guest_NoEmailAddressSeries {
            get {
                return ResourceManager.GetString("Stats_Guest_NoEmailAddressSeries", resourceCulture);
            }
        }
        
        public static string Stats_Guest_WithEmailAddressSeries {
            get {
                return ResourceManager.GetString("Stats_Guest_WithEmailAddressSeries", resourceCulture);
            }
        }
        
        public static string Stats_Match_ChartTitle {
            get {
                return ResourceManager.GetString("Stats_Match_ChartTitle", resourceCulture);
            }
        }
        
        public static string Stats_Match_MatchedSeriesTitle {
            get {
                return ResourceManager.GetString("Stats_Match_MatchedSeriesTitle", resourceCulture);
            }
        }
        
        public static string Stats_Match_UnmatchedSeriesTitle {
            get {
                return ResourceManager.GetString("Stats_Match_UnmatchedSeriesTitle", resourceCulture);
            }
        }
        
        public static string Stats_NoDataToShow_Placeholder {
            get {
                return ResourceManager.GetString("Stats_NoDataToShow_Placeholder", resourceCulture);
            }
        }
        
        public static string Stats_SendInvitation_AcceptedSeriesTitle {
            get {
                return ResourceManager.GetString("Stats_SendInvitation_AcceptedSeriesTitle", resourceCulture);
            }
        }
        
        public static string Stats_SendInvitation_ChartTitle {
            get {
                return ResourceManager.GetString("Stats_SendInvitation_ChartTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The key repeats the property name exactly, including the doubled word. The literal is
        /// what the lookup depends on, not any reading of the name.
        /// </summary>
        public static string Stats_SendInvitation_NotNotSentSeriesTitle {
            get {
                return ResourceManager.GetString("Stats_SendInvitation_NotNotSentSeriesTitle", resourceCulture);
            }
        }
        
        public static string Stats_SendInvitation_NotReadyToInviteSeriesTitle {
            get {
                return ResourceManager.GetString("Stats_SendInvitation_NotReadyToInviteSeriesTitle", resourceCulture);
            }
        }
        
        public static string Stats_SendInvitation_ReadyToInviteSeriesTitle {
            get {
                return ResourceManager.GetString("Stats_SendInvitation_ReadyToInviteSeriesTitle", resourceCulture);
            }
        }
        
        /// <summary>
        /// The ChartTitle and SecondChartTitle entries are separate keys. Nothing here relates the
        /// two charts beyond the shared Stats_SendInvitation_ prefix.
        /// </summary>
        public static string Stats_SendInvitation_SecondChartTitle {
            get {
                return ResourceManager.GetString("Stats_SendInvitation_SecondChartTitle", resourceCulture);
            }
        }
        
        public static string Stats_SendInvitation_SentSeriesTitle {
            get {
                return ResourceManager.GetString("Stats_SendInvitation_SentSeriesTitle", resourceCulture);
            }
        }
        
        public static string StatsTemplatesUsed {
            get {
                return ResourceManager.GetString("StatsTemplatesUsed", resourceCulture);
            }
        }
        
        public static string StatsTooltip {
            get {
                return ResourceManager.GetString("StatsTooltip", resourceCulture);
            }
        }
        
        public static string Status {
            get {
                return ResourceManager.GetString("Status", resourceCulture);
            }
        }
        
        public static string StickyNoteDetail {
            get {
                return ResourceManager.GetString("StickyNoteDetail", resourceCulture);
            }
        }
        
        public static string StickyNoteDetail_AddFact {
            get {
                return ResourceManager.GetString("StickyNoteDetail_AddFact", resourceCulture);
            }
        }
        
        public static string StickyNoteDetail_AddNote {
            get {
                return ResourceManager.GetString("StickyNoteDetail_AddNote", resourceCulture);
            }
        }
        
        public static string StickyNoteManager_SortByDate {
            get {
                return ResourceManager.GetString("StickyNoteManager_SortByDate", resourceCulture);
            }
        }
        
        public static string StickyNotes {
            get {
                return ResourceManager.GetString("StickyNotes", resourceCulture);
            }
        }
        
        /// <summary>
        /// Prefixed and unprefixed sticky note keys live side by side, such as StickyNotes_ and
        /// StickyNotes followed directly by a word. The two forms are different keys, so a lookup
        /// must use the exact form the entry was stored under.
        /// </summary>
        public static string StickyNotes_AccountExpiredDescription {
            get {
                return ResourceManager.GetString("StickyNotes_AccountExpiredDescription", resourceCulture);
            }
        }
        
        public static string StickyNotes_CommonRelationshipFormat {
            get {
                return ResourceManager.GetString("StickyNotes_CommonRelationshipFormat", resourceCulture);
            }
        }
        
        public static string StickyNotes_HerselfRelationship {
            get {
                return ResourceManager.GetString("StickyNotes_HerselfRelationship", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Herself, Himself and Itself entries are three fixed keys. Choosing among them is
        /// done by the caller, since the getter receives nothing to choose with.
        /// </summary>
        public static string StickyNotes_HimselfRelationship {
            get {
                return ResourceManager.GetString("StickyNotes_HimselfRelationship", resourceCulture);
            }
        }
        
        public static string StickyNotes_ItselfRelationship {
            get {
                return ResourceManager.GetString("StickyNotes_ItselfRelationship", resourceCulture);
            }
        }
        
        public static string StickyNotes_NewStickyNotesReceived {
            get {
                return ResourceManager.GetString("StickyNotes_NewStickyNotesReceived", resourceCulture);
            }
        }
        
        public static string StickyNotesEmailToAuthorSubject {
            get {
                return ResourceManager.GetString("StickyNotesEmailToAuthorSubject", resourceCulture);
            }
        }
        
        public static string StickyNotesLabel {
            get {
                return ResourceManager.GetString("StickyNotesLabel", resourceCulture);
            }
        }
        
        public static string StickyNotesReceivedToolTipPlural {
            get {
                return ResourceManager.GetString("StickyNotesReceivedToolTipPlural", resourceCulture);
            }
        }
        
        /// <summary>
        /// The Plural and Singular tooltip entries are read separately. The count that decides
        /// between them never reaches this class.
        /// </summary>
        public static string StickyNotesReceivedToolTipSingular {
            get {
                return ResourceManager.GetString("StickyNotesReceivedToolTipSingular", resourceCulture);
            }
        }
        
        public static string StickyNotesShortLabel {
            get {
                return ResourceManager.GetString("StickyNotesShortLabel", resourceCulture);
            }
        }
        
        public static string StickyNotesSorting_Newest {
            get {
                return ResourceManager.GetString("StickyNotesSorting_Newest", resourceCulture);
            }
        }
        
        /// <summary>
        /// Each sorting label has its own key, four in all. Adding a sort option needs both a new
        /// entry and a new getter, because nothing enumerates them.
        /// </summary>
        public static string StickyNotesSorting_Oldest {
            get {
                return ResourceManager.GetString("StickyNotesSorting_Oldest", resourceCulture);
            }
        }
        
        public static string StickyNotesSorting_Read {
            get {
                return ResourceManager.GetString("StickyNotesSorting_Read", resourceCulture);
            }
        }
        
        public static string StickyNotesSorting_Unread {
            get {
                return ResourceManager.GetString("StickyNotesSorting_Unread", resourceCulture);
            }
        }
        
        public static string StopAccessForTVDesc {
            get {
                return ResourceManager.GetString("StopAccessForTVDesc", resourceCulture);
            }
        }
        
        /// <summary>
        /// The WithParam entry and the plain entry above it are independent. Any value inserted
        /// into the WithParam text is supplied by the caller after reading it.
        /// </summary>
        public static string StopAccessForTVDescWithParam {
            get {
                return ResourceManager.GetString("StopAccessForTVDescWithParam", resourceCulture);
            }
        }
        
        public static string StopAccessForTVTitle {
            get {
                return ResourceManager.GetString("StopAccessForTVTitle", resourceCulture);
            }
        }
        
        public static string StopAccessTooltip {
            get {
                return ResourceManager.GetString("StopAccessTooltip", resourceCulture);
            }
        }
        
        public static string StopAndClose {
            get {
                return ResourceManager.GetString("StopAndClose", resourceCulture);
            }
        }
        
        public static string StopAndOpen {
            get {
                return ResourceManager.GetString("StopAndOpen", resourceCulture);
            }
        }
        
        /// <summary>
        /// StopAndClose, StopAndOpen and StopAndQuit are separate lookups. A caller that shows more
        /// than one makes a GetString call for each.
        /// </summary>
        public static string StopAndQuit {
            get {
                return ResourceManager.GetString("StopAndQuit", resourceCulture);
            }
        }
        
        public static string StopButton {
            get {
                return ResourceManager.GetString("StopButton", resourceCulture);
            }
        }
        
        public static string StopDownload {
            get {
                return ResourceManager.GetString("StopDownload", resourceCulture);
            }
        }
        
        public static string StopDownloadingYourTreeQuestion {
            get {
                return ResourceManager.GetString("StopDownloadingYourTreeQuestion", resourceCulture);
            }
        }
        
        /// <summary>
        /// Like every getter in this class, this one returns whatever GetString yields for the key
        /// under the current resourceCulture, with no fallback text of its own.
        /// </summary>
        public static string StopSharing {
            get {
                return ResourceManager.GetString("StopSharing", resourceCulture);
            }
        }
    }
}
