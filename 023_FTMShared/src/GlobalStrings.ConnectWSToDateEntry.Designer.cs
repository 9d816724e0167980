namespace FTM.Shared {
    public partial class GlobalStrings {
        
        public static string ConnectWS_CopyingHint {
            get {
                return ResourceManager.GetString("ConnectWS_CopyingHint", resourceCulture);
            }
        }
        
        public static string ConnectWS_EmailColumnHeader {
            get {
                return ResourceManager.GetString("ConnectWS_EmailColumnHeader", resourceCulture);
            }
        }
        
        public static string ConnectWS_IntroTour {
            get {
                return ResourceManager.GetString("ConnectWS_IntroTour", resourceCulture);
            }
        }
        
        public static string ConnectWS_Invitation_Sent {
            get {
                return ResourceManager.GetString("ConnectWS_Invitation_Sent", resourceCulture);
            }
        }
        
        public static string ConnectWS_Invitation_Sent_With_Space {
            get {
                return ResourceManager.GetString("ConnectWS_Invitation_Sent_With_Space", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationLetterColumnHeader {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationLetterColumnHeader", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Aunt {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Aunt", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_AuntsHusband {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_AuntsHusband", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Brother {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Brother", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_BrotherInLaw {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_BrotherInLaw", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Cousin {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Cousin", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_CousinsHusband {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_CousinsHusband", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_CousinsWife {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_CousinsWife", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Daughter {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Daughter", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_DaughterInLaw {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_DaughterInLaw", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Father {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Father", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_FatherInLaw {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_FatherInLaw", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GrandDaughter {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GrandDaughter", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GrandDaughterHusband {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GrandDaughterHusband", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GrandFather {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GrandFather", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GrandMother {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GrandMother", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GrandNephewWife {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GrandNephewWife", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GrandNiecesHusband {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GrandNiecesHusband", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GrandSon {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GrandSon", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GrandSonsWife {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GrandSonsWife", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatAunt {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatAunt", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatAunt_WithDash {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatAunt_WithDash", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatAuntsHusband {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatAuntsHusband", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatGrandChild {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatGrandChild", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatGrandDaughter {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatGrandDaughter", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatGrandDaughterHusband {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatGrandDaughterHusband", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatGrandFather {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatGrandFather", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatGrandMother {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatGrandMother", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatGrandNephewsWife {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatGrandNephewsWife", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatGrandNieceHusband {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatGrandNieceHusband", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatGrandSon {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatGrandSon", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatGrandsonsWife {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatGrandsonsWife", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatUncle {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatUncle", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatUncle_WithDash {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatUncle_WithDash", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatUnclesWife {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatUnclesWife", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_GreatUnclesWife_WithDash {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_GreatUnclesWife_WithDash", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Husband {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Husband", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Mother {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Mother", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_MotherInLaw {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_MotherInLaw", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Nephew {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Nephew", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_NephewsWife {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_NephewsWife", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Niece {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Niece", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_NiecesHusband {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_NiecesHusband", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_OfSeparator {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_OfSeparator", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Sister {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Sister", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_SisterInLaw {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_SisterInLaw", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Son {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Son", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_SonInLaw {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_SonInLaw", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_StepBrother {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_StepBrother", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_StepDaughter {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_StepDaughter", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_StepFather {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_StepFather", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_StepGrandFather {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_StepGrandFather", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_StepGrandMother {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_StepGrandMother", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_StepMother {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_StepMother", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_StepSister {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_StepSister", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_StepSon {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_StepSon", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Uncle {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Uncle", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_UnclesWife {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_UnclesWife", resourceCulture);
            }
        }
        
        public static string ConnectWS_InvitationTab_RelationMapping_Wife {
            get {
                return ResourceManager.GetString("ConnectWS_InvitationTab_RelationMapping_Wife", resourceCulture);
            }
        }
        
        public static string ConnectWS_InviteGuests_Description {
            get {
                return ResourceManager.GetString("ConnectWS_InviteGuests_Description", resourceCulture);
            }
        }
        
        public static string ConnectWS_MatchedIconTooltip {
            get {
                return ResourceManager.GetString("ConnectWS_MatchedIconTooltip", resourceCulture);
            }
        }
        
        public static string ConnectWS_MatchGuestDetails {
            get {
                return ResourceManager.GetString("ConnectWS_MatchGuestDetails", resourceCulture);
            }
        }
        
        public static string ConnectWS_MatchNoPersonFound {
            get {
                return ResourceManager.GetString("ConnectWS_MatchNoPersonFound", resourceCulture);
            }
        }
        
        public static string ConnectWS_MatchPersonFromYourTree {
            get {
                return ResourceManager.GetString("ConnectWS_MatchPersonFromYourTree", resourceCulture);
            }
        }
        
        public static string ConnectWS_MatchText {
            get {
                return ResourceManager.GetString("ConnectWS_MatchText", resourceCulture);
            }
        }
        
        public static string ConnectWS_MatchWithPersonInYourTree {
            get {
                return ResourceManager.GetString("ConnectWS_MatchWithPersonInYourTree", resourceCulture);
            }
        }
        
        public static string ConnectWS_MatchWithPersonInYourTreeCaption {
            get {
                return ResourceManager.GetString("ConnectWS_MatchWithPersonInYourTreeCaption", resourceCulture);
            }
        }
        
        public static string ConnectWS_NameColumnHeader {
            get {
                return ResourceManager.GetString("ConnectWS_NameColumnHeader", resourceCulture);
            }
        }
        
        public static string ConnectWS_NoAddress_With_Space {
            get {
                return ResourceManager.GetString("ConnectWS_NoAddress_With_Space", resourceCulture);
            }
        }
        
        public static string ConnectWS_RestoreStickyNote {
            get {
                return ResourceManager.GetString("ConnectWS_RestoreStickyNote", resourceCulture);
            }
        }
        
        public static string ConnectWS_StatusColumnHeader {
            get {
                return ResourceManager.GetString("ConnectWS_StatusColumnHeader", resourceCulture);
            }
        }
        
        public static string ConnectWS_TreeIndexFamilyOf {
            get {
                return ResourceManager.GetString("ConnectWS_TreeIndexFamilyOf", resourceCulture);
            }
        }
        
        public static string ConnectWSManageFilterInvited {
            get {
                return ResourceManager.GetString("ConnectWSManageFilterInvited", resourceCulture);
            }
        }
        
        public static string ConnectWSManageFilterReadyToInvite {
            get {
                return ResourceManager.GetString("ConnectWSManageFilterReadyToInvite", resourceCulture);
            }
        }
        
        public static string ConnectWSManageFilterResearchList {
            get {
                return ResourceManager.GetString("ConnectWSManageFilterResearchList", resourceCulture);
            }
        }
        
        public static string ConnectWSMatchButtonDescr {
            get {
                return ResourceManager.GetString("ConnectWSMatchButtonDescr", resourceCulture);
            }
        }
        
        public static string ConnectWSMatchOwnerButtonDescr {
            get {
                return ResourceManager.GetString("ConnectWSMatchOwnerButtonDescr", resourceCulture);
            }
        }
        
        public static string ConnectWSUnmatchButtonDescr {
            get {
                return ResourceManager.GetString("ConnectWSUnmatchButtonDescr", resourceCulture);
            }
        }
        
        public static string ConnectWSUnmatchOwnerButtonDescr {
            get {
                return ResourceManager.GetString("ConnectWSUnmatchOwnerButtonDescr", resourceCulture);
            }
        }
        
        public static string ConT {
            get {
                return ResourceManager.GetString("ConT", resourceCulture);
            }
        }
        
        public static string Contacts {
            get {
                return ResourceManager.GetString("Contacts", resourceCulture);
            }
        }
        
        public static string ContactsProvider_HasNoContacts_Placeholder {
            get {
                return ResourceManager.GetString("ContactsProvider_HasNoContacts_Placeholder", resourceCulture);
            }
        }
        
        public static string ContactsProvider_HasNoContactsAfterFilter_Placeholder {
            get {
                return ResourceManager.GetString("ContactsProvider_HasNoContactsAfterFilter_Placeholder", resourceCulture);
            }
        }
        
        public static string ContactSupport {
            get {
                return ResourceManager.GetString("ContactSupport", resourceCulture);
            }
        }
        
        public static string ContactToSupport {
            get {
                return ResourceManager.GetString("ContactToSupport", resourceCulture);
            }
        }
        
        public static string Continue {
            get {
                return ResourceManager.GetString("Continue", resourceCulture);
            }
        }
        
        public static string ContinueSync {
            get {
                return ResourceManager.GetString("ContinueSync", resourceCulture);
            }
        }
        
        public static string ContinueUploading {
            get {
                return ResourceManager.GetString("ContinueUploading", resourceCulture);
            }
        }
        
        public static string Contributor {
            get {
                return ResourceManager.GetString("Contributor", resourceCulture);
            }
        }
        
        public static string ConvertingNames {
            get {
                return ResourceManager.GetString("ConvertingNames", resourceCulture);
            }
        }
        
        public static string ConvertNamesTitle {
            get {
                return ResourceManager.GetString("ConvertNamesTitle", resourceCulture);
            }
        }
        
        public static string CopiedMediaWillBeAutomaticallyLinkedToPeopleFromTheList {
            get {
                return ResourceManager.GetString("CopiedMediaWillBeAutomaticallyLinkedToPeopleFromTheList", resourceCulture);
            }
        }
        
        public static string Copy {
            get {
                return ResourceManager.GetString("Copy", resourceCulture);
            }
        }
        
        public static string CopyAddress {
            get {
                return ResourceManager.GetString("CopyAddress", resourceCulture);
            }
        }
        
        public static string CopyFrom {
            get {
                return ResourceManager.GetString("CopyFrom", resourceCulture);
            }
        }
        
        public static string CopyFromNameLifespan {
            get {
                return ResourceManager.GetString("CopyFromNameLifespan", resourceCulture);
            }
        }
        
        public static string CopyFromNameLifespanFilename {
            get {
                return ResourceManager.GetString("CopyFromNameLifespanFilename", resourceCulture);
            }
        }
        
        public static string CopyRecordInfo {
            get {
                return ResourceManager.GetString("CopyRecordInfo", resourceCulture);
            }
        }
        
        public static string CopySelectedFilterTooltip {
            get {
                return ResourceManager.GetString("CopySelectedFilterTooltip", resourceCulture);
            }
        }
        
        public static string CouldNotBeFound {
            get {
                return ResourceManager.GetString("CouldNotBeFound", resourceCulture);
            }
        }
        
        public static string CouldNotFindFile {
            get {
                return ResourceManager.GetString("CouldNotFindFile", resourceCulture);
            }
        }
        
        public static string CouldNotFindTheFile {
            get {
                return ResourceManager.GetString("CouldNotFindTheFile", resourceCulture);
            }
        }
        
        public static string CountryWithColon {
            get {
                return ResourceManager.GetString("CountryWithColon", resourceCulture);
            }
        }
        
        public static string Create {
            get {
                return ResourceManager.GetString("Create", resourceCulture);
            }
        }
        
        public static string CreateAntennaTree {
            get {
                return ResourceManager.GetString("CreateAntennaTree", resourceCulture);
            }
        }
        
        public static string CreateAntennaTreeButton {
            get {
                return ResourceManager.GetString("CreateAntennaTreeButton", resourceCulture);
            }
        }
        
        public static string CreateChartReport {
            get {
                return ResourceManager.GetString("CreateChartReport", resourceCulture);
            }
        }
        
        public static string CreatedBy {
            get {
                return ResourceManager.GetString("CreatedBy", resourceCulture);
            }
        }
        
        public static string CreatedLabel {
            get {
                return ResourceManager.GetString("CreatedLabel", resourceCulture);
            }
        }
        
        public static string CreatedTV {
            get {
                return ResourceManager.GetString("CreatedTV", resourceCulture);
            }
        }
        
        public static string CreatedWithFamilyTreeMaker {
            get {
                return ResourceManager.GetString("CreatedWithFamilyTreeMaker", resourceCulture);
            }
        }
        
        public static string CreateGuestList {
            get {
                return ResourceManager.GetString("CreateGuestList", resourceCulture);
            }
        }
        
        public static string CreateMediaFile {
            get {
                return ResourceManager.GetString("CreateMediaFile", resourceCulture);
            }
        }
        
        public static string CreateNew {
            get {
                return ResourceManager.GetString("CreateNew", resourceCulture);
            }
        }
        
        public static string CreateNewTree {
            get {
                return ResourceManager.GetString("CreateNewTree", resourceCulture);
            }
        }
        
        public static string CreatePublication {
            get {
                return ResourceManager.GetString("CreatePublication", resourceCulture);
            }
        }
        
        public static string CreateWithAmpersand {
            get {
                return ResourceManager.GetString("CreateWithAmpersand", resourceCulture);
            }
        }
        
        public static string CreatingFTMTree {
            get {
                return ResourceManager.GetString("CreatingFTMTree", resourceCulture);
            }
        }
        
        public static string CreatingYourFamilyTreeOnFenbera {
            get {
                return ResourceManager.GetString("CreatingYourFamilyTreeOnFenbera", resourceCulture);
            }
        }
        
        public static string CreationLabel {
            get {
                return ResourceManager.GetString("CreationLabel", resourceCulture);
            }
        }
        
        public static string CropMediaAutoZoomHint {
            get {
                return ResourceManager.GetString("CropMediaAutoZoomHint", resourceCulture);
            }
        }
        
        public static string CSVExportDilogTitle {
            get {
                return ResourceManager.GetString("CSVExportDilogTitle", resourceCulture);
            }
        }
        
        public static string CtrlPlus {
            get {
                return ResourceManager.GetString("CtrlPlus", resourceCulture);
            }
        }
        
        public static string CustomFacts {
            get {
                return ResourceManager.GetString("CustomFacts", resourceCulture);
            }
        }
        
        public static string CustomPaperSizeRequiresDimensions {
            get {
                return ResourceManager.GetString("CustomPaperSizeRequiresDimensions", resourceCulture);
            }
        }
        
        public static string DarkroomBrightnessToolTip {
            get {
                return ResourceManager.GetString("DarkroomBrightnessToolTip", resourceCulture);
            }
        }
        
        public static string DarkroomContrastToolTip {
            get {
                return ResourceManager.GetString("DarkroomContrastToolTip", resourceCulture);
            }
        }
        
        public static string DarkroomCropTitle {
            get {
                return ResourceManager.GetString("DarkroomCropTitle", resourceCulture);
            }
        }
        
        public static string DarkroomHelpButtonToolTip {
            get {
                return ResourceManager.GetString("DarkroomHelpButtonToolTip", resourceCulture);
            }
        }
        
        public static string DarkroomPhotoOnlyButtonToolTip {
            get {
                return ResourceManager.GetString("DarkroomPhotoOnlyButtonToolTip", resourceCulture);
            }
        }
        
        public static string DarkroomPhotoTwoButtonToolTip {
            get {
                return ResourceManager.GetString("DarkroomPhotoTwoButtonToolTip", resourceCulture);
            }
        }
        
        public static string DarkroomRevertToOriginalToolTip {
            get {
                return ResourceManager.GetString("DarkroomRevertToOriginalToolTip", resourceCulture);
            }
        }
        
        public static string DarkroomSaturationToolTip {
            get {
                return ResourceManager.GetString("DarkroomSaturationToolTip", resourceCulture);
            }
        }
        
        public static string DarkroomSharpnessToolTip {
            get {
                return ResourceManager.GetString("DarkroomSharpnessToolTip", resourceCulture);
            }
        }
        
        public static string DarkroomSliderZoomToolTip {
            get {
                return ResourceManager.GetString("DarkroomSliderZoomToolTip", resourceCulture);
            }
        }
        
        public static string DarkroomStampAreaSelectorButtonToolTip {
            get {
                return ResourceManager.GetString("DarkroomStampAreaSelectorButtonToolTip", resourceCulture);
            }
        }
        
        public static string DarkroomStampPositionButtonToolTip {
            get {
                return ResourceManager.GetString("DarkroomStampPositionButtonToolTip", resourceCulture);
            }
        }
        
        public static string DashboardLogin {
            get {
                return ResourceManager.GetString("DashboardLogin", resourceCulture);
            }
        }
        
        public static string DashboardOptionsTitle {
            get {
                return ResourceManager.GetString("DashboardOptionsTitle", resourceCulture);
            }
        }
        
        public static string Data {
            get {
                return ResourceManager.GetString("Data", resourceCulture);
            }
        }
        
        public static string DatabaseChangWithoutCommandObject {
            get {
                return ResourceManager.GetString("DatabaseChangWithoutCommandObject", resourceCulture);
            }
        }
        
        public static string DataIsIdentical {
            get {
                return ResourceManager.GetString("DataIsIdentical", resourceCulture);
            }
        }
        
        public static string DataIsNotIdentical {
            get {
                return ResourceManager.GetString("DataIsNotIdentical", resourceCulture);
            }
        }
        
        public static string DataWasChangeWwithoutACommand {
            get {
                return ResourceManager.GetString("DataWasChangeWwithoutACommand", resourceCulture);
            }
        }
        
        public static string Date {
            get {
                return ResourceManager.GetString("Date", resourceCulture);
            }
        }
        
        public static string DateAncientDateBC {
            get {
                return ResourceManager.GetString("DateAncientDateBC", resourceCulture);
            }
        }
        
        public static string DateAncientDateBCE {
            get {
                return ResourceManager.GetString("DateAncientDateBCE", resourceCulture);
            }
        }
        
        public static string DateCalcCalculatedBirthDate {
            get {
                return ResourceManager.GetString("DateCalcCalculatedBirthDate", resourceCulture);
            }
        }
        
        public static string DateCalcCalculatedEventDate {
            get {
                return ResourceManager.GetString("DateCalcCalculatedEventDate", resourceCulture);
            }
        }
        
        public static string DateCalcInvalidDate {
            get {
                return ResourceManager.GetString("DateCalcInvalidDate", resourceCulture);
            }
        }
        
        public static string DateCalcInvalidDateMsg {
            get {
                return ResourceManager.GetString("DateCalcInvalidDateMsg", resourceCulture);
            }
        }
        
        public static string DateCalcInvalidValues {
            get {
                return ResourceManager.GetString("DateCalcInvalidValues", resourceCulture);
            }
        }
        
        public static string DateCalcKnownBirthDate {
            get {
                return ResourceManager.GetString("DateCalcKnownBirthDate", resourceCulture);
            }
        }
        
        public static string DateCalcKnownEventDate {
            get {
                return ResourceManager.GetString("DateCalcKnownEventDate", resourceCulture);
            }
        }
        
        public static string DateCalculator {
            get {
                return ResourceManager.GetString("DateCalculator", resourceCulture);
            }
        }
        
        public static string DateCannotBeBlank {
            get {
                return ResourceManager.GetString("DateCannotBeBlank", resourceCulture);
            }
        }
        
        public static string DateCreated {
            get {
                return ResourceManager.GetString("DateCreated", resourceCulture);
            }
        }
        
        public static string DateDisplayDayFormatLeadingZero {
            get {
                return ResourceManager.GetString("DateDisplayDayFormatLeadingZero", resourceCulture);
            }
        }
        
        public static string DateDisplayDayFormatLeadingZeroDot {
            get {
                return ResourceManager.GetString("DateDisplayDayFormatLeadingZeroDot", resourceCulture);
            }
        }
        
        public static string DateDisplayDayFormatNonLeadingZero {
            get {
                return ResourceManager.GetString("DateDisplayDayFormatNonLeadingZero", resourceCulture);
            }
        }
        
        public static string DateDisplayDayFormatNonLeadingZeroDot {
            get {
                return ResourceManager.GetString("DateDisplayDayFormatNonLeadingZeroDot", resourceCulture);
            }
        }
        
        public static string DateDisplayMonthFormatAbbreviated {
            get {
                return ResourceManager.GetString("DateDisplayMonthFormatAbbreviated", resourceCulture);
            }
        }
        
        public static string DateDisplayMonthFormatFull {
            get {
                return ResourceManager.GetString("DateDisplayMonthFormatFull", resourceCulture);
            }
        }
        
        public static string DateDisplayMonthFormatLeadingZeroDigit {
            get {
                return ResourceManager.GetString("DateDisplayMonthFormatLeadingZeroDigit", resourceCulture);
            }
        }
        
        public static string DateDisplayMonthFormatNonLeadingZeroDigit {
            get {
                return ResourceManager.GetString("DateDisplayMonthFormatNonLeadingZeroDigit", resourceCulture);
            }
        }
        
        public static string DateDisplaySeperatorFormatDash {
            get {
                return ResourceManager.GetString("DateDisplaySeperatorFormatDash", resourceCulture);
            }
        }
        
        public static string DateDisplaySeperatorFormatPeriod {
            get {
                return ResourceManager.GetString("DateDisplaySeperatorFormatPeriod", resourceCulture);
            }
        }
        
        public static string DateDisplaySeperatorFormatSlash {
            get {
                return ResourceManager.GetString("DateDisplaySeperatorFormatSlash", resourceCulture);
            }
        }
        
        public static string DateDisplaySeperatorFormatSpace {
            get {
                return ResourceManager.GetString("DateDisplaySeperatorFormatSpace", resourceCulture);
            }
        }
        
        public static string DateEntryErrorAmbiguousYear {
            get {
                return ResourceManager.GetString("DateEntryErrorAmbiguousYear", resourceCulture);
            }
        }
        
        public static string DateEntryErrorCaption {
            get {
                return ResourceManager.GetString("DateEntryErrorCaption", resourceCulture);
            }
        }
        
        public static string DateEntryErrorDayOutOfRange {
            get {
                return ResourceManager.GetString("DateEntryErrorDayOutOfRange", resourceCulture);
            }
        }
        
        public static string DateEntryErrorDoubleDate {
            get {
                return ResourceManager.GetString("DateEntryErrorDoubleDate", resourceCulture);
            }
        }
        
        public static string DateEntryErrorFutureDateFormat {
            get {
                return ResourceManager.GetString("DateEntryErrorFutureDateFormat", resourceCulture);
            }
        }
        
        public static string DateEntryErrorInvalidDoubleDate {
            get {
                return ResourceManager.GetString("DateEntryErrorInvalidDoubleDate", resourceCulture);
            }
        }
    }
}
