/*
 * Holds the string identifiers for user-interface commands, grouped by area: people, places,
 * sources and citations, repositories, media, navigation, categories, account, tree unlinking,
 * weather, relationships and change-log size. Each value is exactly the same text as its field
 * name, so a command can be matched or logged by either. Because the members are const, every
 * value is compiled into each assembly that references it, so changing a value means rebuilding
 * all of those assemblies.
 */
namespace FTM.Shared.Constants
{
    /// <summary>
    /// The class has only const members, so commands are reached through the type name and an
    /// instance would carry no data.
    /// </summary>
    public class CommandNames
    {
        // Person
        public const string DeletePerson = "DeletePerson";
        public const string EditPerson = "EditPerson";

        //Places
        public const string LaunchPlaceAuthority = "LaunchPlaceAuthority";
        /// <summary>
        /// Place commands. These strings are distinct from the place event topics in
        /// EventTopicNames, such as PlaceNameChanged and PlaceDeleted, so a command name never
        /// doubles as an event name here.
        /// </summary>
        public const string DeletePlace = "DeletePlace";
        public const string ResolvePlaceName = "ResolvePlaceName";
        public const string MoveToDescription = "MoveToDescription";
        public const string IgnorePlaceWarning = "IgnorePlaceWarning";
        public const string ChangePlaceName = "ChangePlaceName";
        public const string ResetPlaceName = "ResetPlaceName";
        public const string MergePlaces = "MergePlaces";

        // Source
        public const string AddSourceCitation = "AddSourceCitation";
        /// <summary>
        /// Citation commands act on a single citation, while the master source and repository
        /// groups below act on the shared records that citations point to.
        /// </summary>
        public const string EditSourceCitation = "EditSourceCitation";
        public const string LinkSourceCitation = "LinkSourceCitation";

        public const string AddMasterSource = "AddMasterSource";
        public const string EditMasterSource = "EditMasterSource";
        public const string DeleteMasterSource = "DeleteMasterSource";
        /// <summary>
        /// EditMasterSources, in the plural, is a separate string from EditMasterSource, so the two
        /// are different commands even though they differ by one letter.
        /// </summary>
        public const string EditMasterSources = "EditMasterSources";

        public const string AddRepository = "AddRepository";
        public const string EditRepository = "EditRepository";
        public const string DeleteRepository = "DeleteRepository";
        /// <summary>
        /// As with sources, EditMasterRepositories in the plural is its own command, separate from
        /// EditRepository.
        /// </summary>
        public const string EditMasterRepositories = "EditMasterRepositories";

        public const string ViewSourceUsage = "ViewSourceUsage";
        public const string ViewCitationUsage = "ViewCitationUsage";

        /// <summary>
        /// SelectTemplate, ReplaceCitation and LaunchFixCitationImage sit in the source block but
        /// carry no Source prefix.
        /// </summary>
        public const string SelectTemplate = "SelectTemplate";
        public const string ReplaceCitation = "ReplaceCitation";
        public const string LaunchFixCitationImage = "LaunchFixCitationImage";
        /// <summary>
        /// These two differ only by the Link suffix and are separate commands.
        /// </summary>
        public const string CreateDuplicateCitation = "CreateDuplicateCitation";
        public const string CreateDuplicateCitationLink = "CreateDuplicateCitationLink";

        // Media
        public const string MediaNewMedia = "MediaNewMedia";
        /// <summary>
        /// Most media commands carry a Media prefix in both field and value. LaunchStoryDialog and
        /// OpenAlbumWalkGallery in this block do not, so any code that picks media commands by that
        /// prefix would miss them.
        /// </summary>
        public const string MediaEditMedia = "MediaEditMedia";
        public const string MediaOpenMedia = "MediaOpenMedia";
        public const string MediaPickMedia = "MediaPickMedia";
        public const string MediaRenameFile = "MediaRenameFile";
        public const string MediaDeleteMedia = "MediaDeleteMedia";
        public const string MediaPrintMenu = "MediaPrintMenu";
        public const string MediaPrintMedia = "MediaPrintMedia";
        public const string MediaPrintMediaReport = "MediaPrintMediaReport";
        public const string MediaPrintMediaItemReport = "MediaPrintMediaItemReport";
        public const string MediaLinkToPerson = "MediaLinkToPerson";
        public const string MediaLinkToSource = "MediaLinkToSource";
        public const string MediaRefreshThumbnail = "MediaRefreshThumbnail";
        /// <summary>
        /// Five thumbnail-size commands, one per size from Icon through ExtraLarge. Each is its own
        /// string with no numeric size attached.
        /// </summary>
        public const string MediaThumbnailIcon = "MediaThumbnailIcon";
        public const string MediaThumbnailSmall = "MediaThumbnailSmall";
        public const string MediaThumbnailMedium = "MediaThumbnailMedium";
        public const string MediaThumbnailLarge = "MediaThumbnailLarge";
        public const string MediaThumbnailExtraLarge = "MediaThumbnailExtraLarge";
        public const string MediaScanImage = "MediaScanImage";
        public const string MediaCreateSlideShow = "MediaCreateSlideShow";
        public const string MediaCopyFiles = "MediaCopyFiles";
        public const string MediaCopyMedia = "MediaCopyMedia";
        public const string MediaPasteMedia = "MediaPasteMedia";
        public const string MediaFindMedia = "MediaFindMedia";
        public const string MediaLinkMedia = "MediaLinkMedia";
        public const string MediaUnlinkMedia = "MediaUnlinkMedia";
        public const string MediaUnlinkAllMedia = "MediaUnlinkAllMedia";
        public const string MediaViewUsage = "MediaViewUsage";
        public const string MediaViewDetails = "MediaViewDetails";
        public const string MediaCropViewer = "MediaCropViewer";
        public const string MediaCategorizeMedia = "MediaCategorizeMedia";
        public const string MediaFindMissingMedia = "MediaFindMissingMedia";
        public const string MediaPrivatizeMedia = "MediaPrivatizeMedia";
        /// <summary>
        /// Listed among the media commands but without the Media prefix.
        /// </summary>
        public const string LaunchStoryDialog = "LaunchStoryDialog";
        public const string MediaCategorizeAWGMedia = "MediaCategorizeAWGMedia";
        public const string OpenAlbumWalkGallery = "OpenAlbumWalkGallery";
        public const string MediaPlayMedia = "MediaPlayMedia";
        public const string MediaCreateFolder = "MediaCreateFolder";
        public const string MediaOpenFolder = "MediaOpenFolder";

        // General
        public const string GoBack = "GoBack";

        // Category
        public const string CategoyEditCategories = "CategoyEditCategories";

        // Registration
        public const string Registration = "Registration";

        // Logout
        public const string Logout = "Logout";

        // Fenbera TV
        public const string UnlinkTree = "UnlinkTree";

        //Weather
        public const string HistoricalWeather = "HistoricalWeather";

        //Relationship Nature Change
        public const string RelationshipEditNature = "RelationshipEditNature";

        // Change log
        public const string ChangeLogSize1000 = "ChangeLogSize1000";
        /// <summary>
        /// Five change-log size commands, for 1000 through 5000 in steps of 1000. The number exists
        /// only as text inside each string, and the constants themselves hold no numeric value.
        /// </summary>
        public const string ChangeLogSize2000 = "ChangeLogSize2000";
        public const string ChangeLogSize3000 = "ChangeLogSize3000";
        public const string ChangeLogSize4000 = "ChangeLogSize4000";
        public const string ChangeLogSize5000 = "ChangeLogSize5000";
    }
}
