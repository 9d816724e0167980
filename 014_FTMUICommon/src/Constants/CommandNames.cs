/*
 * Defines the string keys for UI commands, each a public constant whose value is the text a
 * command is identified by. The class derives from the shared CommandNames class, so code naming
 * this class reaches both the inherited constants and the ones added here through one type.
 * Nothing here runs; the values are only text that other code compares.
 */
namespace FTM.UI.Common.Constants
{
    /// <summary>
    /// Declared as an ordinary class because a static class cannot inherit. A constant added here
    /// under a name the base class already uses would hide the base value for code naming this
    /// class, while code naming the base class keeps the old value.
    /// </summary>
    public class CommandNames : FTM.Shared.Constants.CommandNames
    {
        /// <summary>
        /// Because these are const fields, the compiler copies each value into every assembly that
        /// uses it. Changing a value means rebuilding those assemblies too, or they keep using the
        /// old string.
        /// </summary>
        public const string OpenFtmDatabase = "OpenFtmDatabase";
        public const string OpenFtmDatabaseNewWindow = "OpenFtmDatabaseNewWindow";
        public const string OpenFtmDialog = "OpenFtmDialog";
        public const string CloseFtmDatabase = "CloseFtmDatabase";
        public const string BackupFtmDatabase = "BackupFtmDatabase";
        public const string RestoreFtmDatabase = "RestoreFtmDatabase";
        public const string PrivatizeFile = "PrivatizeFile";
        public const string CreateNewDatabase = "CreateNewDatabase";
        public const string ImportNewDatabase = "ImportNewDatabase";
        public const string DownloadNewDatabase = "DownloadNewDatabase";
        public const string DownloadFamilySearch = "DownloadFamilySearch";
        /// <summary>
        /// The value differs from the identifier. The command string is "FileExport", so a search
        /// for the key as text has to use the value, not the constant's name.
        /// </summary>
        public const string Export = "FileExport";
        /// <summary>
        /// Merge and QuickMerge also carry values ("FileMerge", "QuickFileMerge") that differ from
        /// their identifiers. Renaming the constants changes nothing at run time, but changing the
        /// values changes the key itself.
        /// </summary>
        public const string Merge = "FileMerge";
        public const string QuickMerge = "QuickFileMerge";
        public const string ImportBooks = "ImportBooks";
        public const string QuickFindDuplicatePeople = "QuickFindDuplicatePeople";
        public const string FindDuplicatePeople = "FindDuplicatePeople";
        public const string MergeDuplicateFacts = "MergeDuplicateFacts";
        public const string Registration = "Registration";
        public const string RegistrationWithFenbera = "RegistrationWithFenbera";
        public const string ConnectToFamilySearch = "ConnectToFamilySearch";
        public const string InstrumentationOptInOut = "InstrumentationOptInOut";
        public const string UploadToFenbera = "UploadToFenbera";
        /// <summary>
        /// The same string "DownloadFromFenbera" also appears as an event topic in EventTopicNames,
        /// so a text search for it finds both the command and the event.
        /// </summary>
        public const string DownloadFromFenbera = "DownloadFromFenbera";
        public const string InitialSyncToFenbera = "InitialSyncToFenbera";
        public const string IncrementalSyncDown = "IncrementalSyncDown";
        public const string IncrementalSyncDownOnStartup = "IncrementalSyncDownOnStartup";
        public const string IncrementalSyncDownOnShutdown = "IncrementalSyncDownOnShutdown";
        public const string UploadToFenberaPress = "UploadToFenberaPress";
        public const string RenameFtmDatabase = "RenameFtmDatabase";
        public const string DeleteFtmDatabase = "DeleteFtmDatabase";
        public const string Back = "Back";
        public const string Forward = "Forward";
        public const string ExitApplication = "ExitApplication";
        public const string Preferences = "Preferences";
        /// <summary>
        /// The _View names follow an area_View or area_ViewSubpart pattern, with People, Media and
        /// Publish splitting into further subviews. The underscore is part of the stored value, not
        /// just the identifier.
        /// </summary>
        public const string Plan_View = "Plan_View";
        public const string People_View = "People_View";
        public const string People_ViewFamily = "People_ViewFamily";
        public const string People_ViewPerson = "People_ViewPerson";
        public const string People_ViewPerson_Facts = "People_ViewPerson_Facts";
        public const string People_ViewPerson_Timeline = "People_ViewPerson_Timeline";
        public const string People_ViewPerson_Relationships = "People_ViewPerson_Relationships";
        public const string Places_View = "Places_View";
        public const string Media_View = "Media_View";
        public const string Media_ViewCollection = "Media_ViewCollection";
        public const string Media_ViewDetails = "Media_ViewDetails";
        public const string Sources_View = "Sources_View";
        public const string Publish_View = "Publish_View";
        public const string Publish_ViewCollection = "Publish_ViewCollection";
        public const string Publish_ViewDetails = "Publish_ViewDetails";
        public const string Research_View = "Research_View";
        /// <summary>
        /// ActivateMoreLink is keyed as "ViewMoreLink", another case where identifier and value
        /// differ.
        /// </summary>
        public const string ActivateMoreLink = "ViewMoreLink";
        public const string AddFather = "AddFather";
        public const string AddMother = "AddMother";
        public const string AddSpouse = "AddSpouse";
        public const string AddChild = "AddChild";
        /// <summary>
        /// The identifier is spelled AddUnreleatedPerson while the value is "AddUnrelatedPerson".
        /// Code refers to the identifier, but anything matching on text sees the value.
        /// </summary>
        public const string AddUnreleatedPerson = "AddUnrelatedPerson";
        public const string SetAsHomePerson = "SetAsHomePerson";
        public const string SelectHomePerson = "SelectHomePerson";
        public const string IndexOfIndividuals = "IndexOfIndividuals";
        public const string AttachSpouse = "AttachSpouse";
        public const string AttachFather = "AttachFather";
        public const string AttachMother = "AttachMother";
        public const string AttachChild = "AttachChild";
        public const string DetachPerson = "DetachPerson";
        public const string AddNewPicture = "AddNewPicture";
        public const string LinkToExistingPicture = "LinkToExistingPicture";
        public const string ViewPicture = "ViewPicture";
        public const string DoNotShowPicture = "DoNotShowPicture";
        public const string RefreshThumbnail = "RefreshThumbnail";
        public const string EditRelationship = "EditRelationship";
        /// <summary>
        /// DeletePersonSilent and DeleteSelectedPersonsSilent are keys distinct from
        /// DeleteSelectedPersons. The Silent suffix is part of the string, not a separate flag.
        /// </summary>
        public const string DeletePersonSilent = "DeletePersonSilent";
        public const string DeleteSelectedPersons = "DeleteSelectedPersons";
        public const string DeleteSelectedPersonsSilent = "DeleteSelectedPersonsSilent";
        public const string ConvertNames = "ConvertNames";
        public const string SortChildrenByBirth = "SortChildrenByBirth";
        public const string SortRelationships = "SortRelationships";
        public const string EditManageFacts = "EditManageFacts";
        public const string LaunchManageHistoricalEvents = "LaunchManageHistoricalEvents";
        public const string LaunchRelationshipCalculator = "LaunchRelationshipCalculator";
        public const string LaunchAgeCalculator = "LaunchAgeCalculator";
        public const string LaunchSoundexCalculator = "LaunchSoundexCalculator";
        public const string LaunchBackupDialog = "LaunchBackupDialog";
        public const string LaunchUserInfoDialog = "LaunchUserInfoDialog";
        public const string LaunchFileCompacter = "LaunchFileCompacter";
        public const string LaunchFileStatisticsDialog = "LaunchFileStatisticsDialog";
        public const string SourceDeleteSource = "SourceDeleteSource";
        public const string AddPlace = "AddPlace";
        public const string AddPersonBookmark = "AddPersonBookmark";
        public const string DeletePersonBookmark = "DeletePersonBookmark";
        public const string MergeIndividuals = "MergeIndividuals";
        public const string ExportBranch = "ExportBranch";
        /// <summary>
        /// FsLogout and FamilySearchSignOut further down are two different strings that exist side
        /// by side; neither is defined in terms of the other.
        /// </summary>
        public const string FsLogout = "FsLogout";
        public const string Logout = "Logout";
        public const string Login = "Login";
        public const string DashboardOptions = "DashboardOptions";
        public const string CheckForWebUpdate = "CheckForWebUpdate";
        public const string LaunchGettingStartedTutorial = "LaunchGettingStartedTutorial";
        public const string LaunchTechSupport = "LaunchTechSupport";
        public const string ActivateSubscription = "ActivateSubscription";
        public const string Undo = "Undo";
        public const string Redo = "Redo";
        public const string FindReplace = "FindReplace";
        public const string FindIndividual = "FindIndividual";
        public const string GlobalSpellCheck = "GlobalSpellCheck";
        public const string UnlinkTrees = "UnlinkTrees";
        public const string SyncOptions = "SyncOptions";
        public const string ShowSyncIsInvalidDialog = "ShowSyncIsInvalidDialog";
        public const string ShowPrintOptions = "ShowPrintOptions";
        /// <summary>
        /// The FamilySearch* command values all spell out the full FamilySearch prefix, whereas
        /// FsLogout above uses the short form in both identifier and value.
        /// </summary>
        public const string FamilySearchConnectPerson = "FamilySearchConnectPerson";
        public const string FamilySearchDisconnectPerson = "FamilySearchDisconnectPerson";
        public const string FamilySearchViewPersonDetails = "FamilySearchViewPersonDetails";
        public const string FamilySearchViewPersonOrdinances = "FamilySearchViewPersonOrdinances";
        public const string FamilySearchAddRelatives = "FamilySearchAddRelatives";
        public const string FamilySearchComparePersonDetails = "FamilySearchComparePersonDetails";
        public const string FamilySearchUpdateOrdinances = "FamilySearchUpdateOrdinances";
        public const string FamilySearchSignOut = "FamilySearchSignOut";
    }
}
