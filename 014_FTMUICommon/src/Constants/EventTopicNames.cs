/*
 * Defines the string topics that events are named by, extending the shared EventTopicNames class
 * so that one type exposes both inherited and local topics. The value of each constant is what any
 * code comparing topics sees; the identifier is only a compile-time handle. Entries are grouped by
 * screen area, with each group label written as a doc comment on the group's first member. Like
 * the command names, these are compile-time constants copied into every assembly that uses them,
 * so changing a value needs those assemblies rebuilt.
 */
namespace FTM.UI.Common.Constants
{
    /// <summary>
    /// A plain class rather than a static one so it can derive from the shared class. A topic
    /// redeclared here under an inherited name hides the inherited value for code that names this
    /// class.
    /// </summary>
    public class EventTopicNames : FTM.Shared.Constants.EventTopicNames
    {
        public const string OpenFtmFile = "OpenFtmFile";
        public const string DeleteFtmFile = "DeleteFtmFile";
        public const string SetPersonIndexWidth = "SetPersonIndexWidth";
        public const string ProductRegistered = "ProductRegistered";
        public const string StatusUpdate = "StatusUpdate";

        /// <summary>
        /// Workspace general Events
        /// </summary>
        public const string ActivatePeopleDetailsFactNote = "ActivatePeopleDetailsFactNote";
        /// <summary>
        /// A /// summary attaches only to the member directly below it, so each group label
        /// documents just its first constant. The rest of each group, starting here, carries no doc
        /// text of its own.
        /// </summary>
        public const string ActivatePeopleDetailsRelationshipNote = "ActivatePeopleDetailsRelationshipNote";

        /// <summary>
        /// People Clipboard Collection Events
        /// </summary>
        public const string PeopleCollectionOpenBottomPanel = "PeopleCollectionOpenBottomPanel";
        public const string PeopleCollectionCloseBottomPanel = "PeopleCollectionCloseBottomPanel";

        /// <summary>
        /// Left Panel Events
        /// </summary>
        public const string PedigreeGenerationsChanged = "PedigreeGenerationsChanged";
        /// <summary>
        /// BuildPedigree sits under the Left Panel label only by position. Nothing in the class
        /// ties a topic to the panel named in its label.
        /// </summary>
        public const string BuildPedigree = "BuildPedigree";
        public const string FactSelected = "FactSelected";
        /// <summary>
        /// The Before prefix is part of the topic string only; the constant itself carries no
        /// ordering relative to any other topic.
        /// </summary>
        public const string BeforePersonNameChanged = "BeforePersonNameChanged";
        public const string PersonHintDirty = "PersonHintDirty";
        public const string RelationshipSelected = "RelationshipSelected";
        public const string HistoricFactSelected = "HistoricFactSelected";
        public const string FamilyMemberFactSelected = "FamilyMemberFactSelected";
        public const string PersonAddedEditPanelFocus = "PersonAddedEditPanelFocus";

        /// <summary>
        /// People hover Events
        /// </summary>
        public const string PersonInfoCollectionShowHoverPanel = "PersonInfoCollectionShowHoverPanel";
        /// <summary>
        /// Show and Hide topics come in pairs for the person and family hover panels, giving four
        /// distinct values.
        /// </summary>
        public const string PersonInfoCollectionHideHoverPanel = "PersonInfoCollectionHideHoverPanel";
        public const string PersonInfoCollectionShowFamilyHoverPanel = "PersonInfoCollectionShowFamilyHoverPanel";
        public const string PersonInfoCollectionHideFamilyHoverPanel = "PersonInfoCollectionHideFamilyHoverPanel";

        //Right Panel Events
        /// <summary>
        /// Right - PeopleFamily
        /// </summary>
        public const string ActivatePeopleDetailsRelationshipView = "ActivatePeopleDetailsRelationshipView";

        /// <summary>
        /// Right  - PeoplePedigree
        /// </summary>
        public const string PersonNavEvent = "PersonNavEvent";
        /// <summary>
        /// PersonNavReverseEvent keeps the Event suffix inside its value, as PersonNavEvent does.
        /// Most other topics here lack it, so text matching must include it.
        /// </summary>
        public const string PersonNavReverseEvent = "PersonNavReverseEvent";
        public const string PedigreeToFamilyPanelFocus = "PedigreeToFamilyPanelFocus";

        /// <summary>
        /// Workspace Focus Events PeopleCollection
        /// </summary>
        public const string FocusCollectionWorkspaceCenter = "FocusCollectionWorkspaceCenter";
        /// <summary>
        /// The collection-workspace Focus* topics cover the center, right, bottom and left areas,
        /// then individual views. Each area and view gets its own string rather than one topic with
        /// a parameter.
        /// </summary>
        public const string FocusCollectionWorkspaceRight = "FocusCollectionWorkspaceRight";
        public const string FocusCollectionWorkspaceBottom = "FocusCollectionWorkspaceBottom";
        public const string FocusCollectionWorkspaceLeft = "FocusCollectionWorkspaceLeft";
        public const string FocusPeopleCollectionEditFactsView = "FocusPeopleCollectionEditFactsView";
        public const string FocusPeopleCollectionListView = "FocusPeopleCollectionListView";
        public const string FocusPeopleCollectionPedigreeView = "FocusPeopleCollectionPedigreeView";
        public const string FocusPeopleCollectionFamilyPanel = "FocusPeopleCollectionFamilyPanel";

        /// <summary>
        /// PeopleDetailWithTreeView Events
        /// </summary>
        public const string ViewPersonFactNote = "ViewPersonFactNote";
        public const string ViewPersonFactSources = "ViewPersonFactSources";
        public const string ViewPersonFactMedia = "ViewPersonFactMedia";
        public const string OnViewPeopleDetailsRelationship = "OnViewPeopleDetailsRelationship";
        public const string PreferredSpouseChanged = "PreferredSpouseChanged";
        public const string PreferredParentsChanged = "PreferredParentsChanged";
        public const string PreferredPersonFactChanged = "PreferredPersonFactChanged";
        public const string RelationshipNatureChanged = "RelationshipNatureChanged";

        /// <summary>
        /// Focus People Details Collection Events
        /// </summary>
        public const string FocusDetailsWorkspaceCenter = "FocusDetailsWorkspaceCenter";
        public const string FocusDetailsWorkspaceRightBottom = "FocusDetailsWorkspaceRightBottom";
        public const string FocusDetailsWorkspaceBottom = "FocusDetailsWorkspaceBottom";

        /// <summary>
        /// The FocusPeopleDetails* topics below have no group label of their own and continue the
        /// focus list from the block above.
        /// </summary>
        public const string FocusPeopleDetailsCenterPanel = "FocusPeopleDetailsCenterPanel";
        public const string FocusPeopleDetailsFactGridPanel = "FocusPeopleDetailsFactGridPanel";
        public const string FocusPeopleDetailsTimelinePanel = "FocusPeopleDetailsTimelinePanel";
        public const string FocusPeopleDetailsRelationshipPanel = "FocusPeopleDetailsRelationshipPanel";
        public const string FocusPeopleDetailsEditFactPanel = "FocusPeopleDetailsEditFactPanel";
        public const string FocusPeopleDetailsEditRelationshipPanel = "FocusPeopleDetailsEditRelationshipPanel";
        public const string FocusPeopleDetailsRightBottomPanel = "FocusPeopleDetailsRightBottomPanel";
        public const string FocusPeopleDetailsBottomPanel = "FocusPeopleDetailsBottomPanel";

        /// <summary>
        /// Media View Events
        /// </summary>
        public const string PersonNoteSelected = "PersonNoteSelected";
        /// <summary>
        /// PersonAddFact, CreateNameSource and LinkToNameSource fall under the Media View label by
        /// position only. The labels are not a reliable way to find every topic of an area.
        /// </summary>
        public const string PersonAddFact = "PersonAddFact";
        public const string CreateNameSource = "CreateNameSource";
        public const string LinkToNameSource = "LinkToNameSource";
        public const string ArtifactSelected = "ArtifactSelected";
        public const string ArtifactFilterSelected = "ArtifactFilterSelected";
        public const string ArtifactFilterPersonSelected = "ArtifactFilterPersonSelected";
        public const string ArtifactFilterPlaceSelected = "ArtifactFilterPlaceSelected";
        public const string WebLinkAdded = "WebLinkAdded";
        public const string WebLinkChanged = "WebLinkChanged";
        public const string WebLinkDeleted = "WebLinkDeleted";
        public const string WebLinkSelected = "WebLinkSelected";
        /// <summary>
        /// Task topics, like the web link topics above, come as a set of four: Added, Changed,
        /// Deleted and Selected.
        /// </summary>
        public const string TaskAdded = "TaskAdded";
        public const string TaskChanged = "TaskChanged";
        public const string TaskDeleted = "TaskDeleted";
        public const string TaskSelected = "TaskSelected";

        /// <summary>
        /// Source Collection View Events
        /// </summary>
        public const string FocusSourceCollectionView = "FocusSourceCollectionView";
        public const string FocusSourceEditView = "FocusSourceEditView";
        public const string FocusSourceTabView = "FocusSourceTabView";
        public const string FocusSourceListView = "FocusSourceListView";

        /// <summary>
        /// These three topics stand between labelled groups. By the doc-comment rule they carry no
        /// label text at all.
        /// </summary>
        public const string NewPedigreeRootPerson = "NewPedigreeRootPerson";
        public const string DateFormatOutputUpdated = "DateFormatOutputUpdated";
        public const string PedigreeRootSpouseAdded = "PedigreeRootSpouseAdded";

        /// <summary>
        /// Places Collection View Events
        /// </summary>
        public const string PlaceFactSelected = "PlaceFactSelected";
        public const string PlaceNameSelected = "PlaceNameSelected";
        public const string PlaceLocationSelected = "PlaceLocationSelected";
        public const string PlaceFactAdded = "PlaceFactAdded";
        public const string PlaceFactDeleted = "PlaceFactDeleted";
        public const string PlaceFactChanged = "PlaceFactChanged";
        public const string PreferredPlaceFactChanged = "PreferredPlaceFactChanged";
        public const string PlacesPersonSelected = "PlacesPersonSelected";
        public const string MapDoneGeocoding = "MapDoneGeocoding";
        public const string MapShowPeople = "MapShowPeople";
        public const string MapShowHidePerson = "MapShowHidePerson";
        public const string MapRedrawLine = "MapRedrawLine";
        public const string MapSelectPerson = "MapSelectPerson";
        public const string MapSelectFact = "MapSelectFact";
        public const string MapMouseHover = "MapMouseHover";
        /// <summary>
        /// LatLongFromMapClick does not start with Map, so collecting the map topics by prefix
        /// would miss it.
        /// </summary>
        public const string LatLongFromMapClick = "LatLongFromMapClick";
        public const string MapEnableGetPointFromClick = "MapEnableGetPointFromClick";
        public const string MapStyleChanged = "MapStyleChanged";
        public const string MapLoaded = "MapLoaded";

        public const string FocusPlacesCollectionMapView = "FocusPlacesCollectionMapView";
        public const string FocusPlacesCollectionEditView = "FocusPlacesCollectionEditView";
        public const string FocusPlacesCollectionListView = "FocusPlacesCollectionListView";

        /// <summary>
        /// Manage Fact Types
        /// </summary>
        public const string FactTypeChanged = "FactTypeChanged";
        public const string FactTypeDeleted = "FactTypeDeleted";
        public const string ReloadFactControls = "ReloadFactControls";

        /// <summary>
        /// Tab control events
        /// </summary>
        public const string FamilyPanelTabClicked = "FamilyPanelTabClicked";
        public const string PersonIndexTabClicked = "PersonIndexTabClicked";
        /// <summary>
        /// Each module's bottom panel has its own TabPressed topic, while the family panel and
        /// person index use TabClicked. The verbs differ in the values as well as the identifiers.
        /// </summary>
        public const string PeopleDetailsBottomPanelTabPressed = "PeopleDetailsBottomPanelTabPressed";
        public const string MediaDetailsBottomPanelTabPressed = "MediaDetailsBottomPanelTabPressed";
        public const string SourceDetailsBottomPanelTabPressed = "SourceDetailsBottomPanelTabPressed";
        public const string PublishDetailsBottomPanelTabPressed = "PublishDetailsBottomPanelTabPressed";
        public const string ResearchDetailsBottomPanelTabPressed = "ResearchDetailsBottomPanelTabPressed";

        /// <summary>
        /// ResearchCollection Research Events
        /// </summary>
        public const string ImageScrapeEnabled = "ImageScrapeEnabled";
        public const string TextScrapeEnabled = "TextScrapeEnabled";

        /// <summary>
        /// Publish sub-module Events
        /// </summary>
        public const string Publish_PedigreeChart = "Publish_PedigreeChart";
        public const string Publish_DescendantChart = "Publish_DescendantChart";
        public const string Publish_FamilyGroupSheet = "Publish_FamilyGroupSheet";
        public const string Publish_FamilyViewReport = "Publish_FamilyViewReport";
        /// <summary>
        /// The value "Publish_IndividualReportReport" repeats Report and differs from the
        /// identifier; anything matching on text must use the value exactly as written.
        /// </summary>
        public const string Publish_IndividualReport = "Publish_IndividualReportReport";
        public const string Publish_OutlineDescendantReport = "Publish_OutlineDescendantReport";
        public const string Publish_OutlineAncestorReport = "Publish_OutlineAncestorReport";
        public const string Publish_PhotoAlbumReport = "Publish_PhotoAlbumReport";
        public const string Publish_RelationshipReport = "Publish_RelationshipReport";
        public const string Publish_PlaceUsageReport = "Publish_PlaceUsageReport";
        public const string Publish_MediaUsageReport = "Publish_MediaUsageReport";
        public const string Publish_MediaErrorReport = "Publish_MediaErrorReport";
        public const string Publish_TaskListReport = "Publish_TaskListReport";
        /// <summary>
        /// The Publish_Share_ set mirrors the report topics above with an extra Share segment.
        /// DescendantChart has no Share form, while MediaItem, SelectedSourceUsage and
        /// AllSourceUsage exist only in the Share form.
        /// </summary>
        public const string Publish_Share_PedigreeChart = "Publish_Share_PedigreeChart";
        public const string Publish_Share_FamilyGroupSheet = "Publish_Share_FamilyGroupSheet";
        public const string Publish_Share_FamilyViewReport = "Publish_Share_FamilyViewReport";
        public const string Publish_Share_IndividualReport = "Publish_Share_IndividualReport";
        public const string Publish_Share_OutlineDescendantReport = "Publish_Share_OutlineDescendantReport";
        public const string Publish_Share_OutlineAncestorReport = "Publish_Share_OutlineAncestorReport";
        public const string Publish_Share_PhotoAlbumReport = "Publish_Share_PhotoAlbumReport";
        public const string Publish_Share_RelationshipReport = "Publish_Share_RelationshipReport";
        public const string Publish_Share_PlaceUsageReport = "Publish_Share_PlaceUsageReport";
        public const string Publish_Share_MediaItemReport = "Publish_Share_MediaItemReport";
        public const string Publish_Share_MediaUsageReport = "Publish_Share_MediaUsageReport";
        public const string Publish_Share_MediaErrorReport = "Publish_Share_MediaErrorReport";
        public const string Publish_Share_SelectedSourceUsageReport = "Publish_Share_SelectedSourceUsageReport";
        public const string Publish_Share_AllSourceUsageReport = "Publish_Share_AllSourceUsageReport";
        public const string Publish_Share_TaskListReport = "Publish_Share_TaskListReport";
        public const string PublishUpdatePreviewDX = "PublishUpdatePreviewDX";
        public const string PublishReportCreated = "PublishReportCreated";

        /// <summary>
        /// Print and export topics are named by output. Chart and Book each have PDF and RTF
        /// entries, and only the chart has CSV, HTML, image and one-page PDF forms.
        /// </summary>
        public const string Publish_PrintChart = "Publish_PrintChart";
        public const string Publish_PrintBook = "Publish_PrintBook";
        public const string Publish_PrintMap = "Publish_PrintMap";
        public const string Publish_PrintSearchResults = "Publish_PrintSearchResults";
        public const string Publish_ExportChartPDF = "Publish_ExportChartPDF";
        public const string Publish_ExportChartToOnePagePDF = "Publish_ExportChartToOnePagePDF";
        public const string Publish_ExportChartCSV = "Publish_ExportChartCSV";
        public const string Publish_ExportChartRTF = "Publish_ExportChartRTF";
        public const string Publish_ExportChartHTML = "Publish_ExportChartHTML";
        public const string Publish_ExportChartImage = "Publish_ExportChartImage";
        public const string Publish_PrintAtFamilyChartMasters = "Publish_PrintAtFamilyChartMasters";
        public const string Publish_ExportBookPDF = "Publish_ExportBookPDF";
        public const string Publish_ExportBookRTF = "Publish_ExportBookRTF";

        /// <summary>
        /// These Share topics drop the underscore after Share ("Publish_ShareChartPDF"), unlike the
        /// Publish_Share_ report topics above. New entries need to follow the pattern of the family
        /// they join.
        /// </summary>
        public const string Publish_ShareChartPDF = "Publish_ShareChartPDF";
        public const string Publish_ShareChartCSV = "Publish_ShareChartCSV";
        public const string Publish_ShareChartRTF = "Publish_ShareChartRTF";
        public const string Publish_ShareChartImage = "Publish_ShareChartImage";
        public const string Publish_ShareBookPDF = "Publish_ShareBookPDF";
        public const string Publish_ShareBookRTF = "Publish_ShareBookRTF";

        public const string Publish_CreateChartReport = "Publish_CreateChartReport";
        public const string Publish_TimelineReport = "Publish_TimelineReport";
        /// <summary>
        /// Publish_Share_TimelineReport maps to "Publish_ShareTimelineReport", without the second
        /// underscore. Its value follows the chart pattern even though its identifier follows the
        /// report pattern.
        /// </summary>
        public const string Publish_Share_TimelineReport = "Publish_ShareTimelineReport";
        public const string Publish_SyncChangeLog = "Publish_SyncChangeLog";

        /// <summary>
        /// Focus Workspaces
        /// </summary>
        public const string FocusPublishCollectionCenterView = "FocusPublishCollectionCenterView";
        public const string FocusPublishCollectionRightView = "FocusPublishCollectionRightView";
        public const string FocusPublishCollectionLeftView = "FocusPublishCollectionLeftView";
        public const string FocusPublishDetailsCenterView = "FocusPublishDetailsCenterView";
        public const string FocusPublishDetailsRightView = "FocusPublishDetailsRightView";

        /// <summary>
        /// The research focus topics and the two hint topics have no label of their own and follow
        /// the Focus Workspaces block.
        /// </summary>
        public const string FocusResearchWebView = "FocusResearchWebView";
        public const string FocusResearchBottomView = "FocusResearchBottomView";
        public const string FocusResearchLeftView = "FocusResearchLeftView";
        public const string HintSelected = "HintSelected";
        public const string FamilySearchHintSelected = "FamilySearchHintSelected";

        public const string Relationship_Updated = "Relationship_Updated";
        /// <summary>
        /// UpdateSummaryPanel has underscores in its value ("Update_Summary_Panel") that its
        /// identifier lacks, whereas Relationship_Updated keeps them in both.
        /// </summary>
        public const string UpdateSummaryPanel = "Update_Summary_Panel";

        public const string ChildOrderChanged = "ChildOrderChanged";

        /// <summary>
        /// Events concerning Merge Individuals operations
        /// </summary>
        public const string CheckForDuplicatePerson = "CheckForDuplicatePerson";
        /// <summary>
        /// The merge topics and the Publication* topics share one label, although the Publication*
        /// entries cover saving, updating and removing a publication.
        /// </summary>
        public const string MergeTwoPeople = "MergeTwoPeople";
        public const string MergeFileFromTreeDownload = "MergeFileFromTreeDownload";
        public const string MergeFileFromTreeDownloadCompleted = "MergeFileFromTreeDownloadCompleted";
        public const string PublicationSavedToDatabase = "PublicationSavedToDatabase";
        public const string PublicationUpdatedToDatabase = "PublicationUpdatedToDatabase";
        public const string PublicationRemovedFromDatabase = "PublicationRemovedFromDatabase";

        public const string UserInfoChanged = "UserInfoChanged";
        /// <summary>
        /// The same string is also a command key in CommandNames. The two classes are separate, so
        /// one value can serve as both a command key and an event topic.
        /// </summary>
        public const string DownloadFromFenbera = "DownloadFromFenbera";
    };
}
