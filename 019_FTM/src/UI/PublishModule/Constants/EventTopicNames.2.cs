namespace FTM.UI.PublishModule.Constants
{
    /// <summary>
    /// Statically typed constants for EventTopic names.  Useful when publishing or subscribing to eventTopics.
    /// </summary>
    public class EventTopicNames : FTM.UI.Common.Constants.EventTopicNames
    {
        /// <summary>
        /// Used by ChartViewer to notify the subscribers that the person view has moved (as with a drag)
        /// Context info is the Person ID.
        /// </summary>
        public const string PersonViewMoved = "PersonViewMoved";
        /// <summary>
        /// Each value below is a topic string, and publishers and subscribers match only when the
        /// strings are equal.
        /// </summary>
        public const string PageViewGadgetsMoved = "PageViewGadgetsMoved";
        public const string PageViewUpdated = "PageViewUpdated";

        /// <summary>
        /// Used by ChartTreeOptions to notify the subscribers that node selection option has changed
        /// </summary>
        public const string SelectPersonAndAllAncestors = "SelectPersonAndAllAncestors";
        public const string SelectGeneration = "SelectGeneration";
        public const string SelectGenerationAndAllPreviousGenerations = "SelectGenerationAndAllPreviousGenerations";
        public const string SelectNode = "SelectNode";
        public const string SelectAllNodes = "SelectAllNodes";
        public const string DeselectAllNodes = "DeselectAllNodes";
        public const string SelectAllNodesButThis = "SelectAllNodesButThis";
        public const string InvertNodeSelection = "InvertNodeSelection";

        /// <summary>
        /// Used by ChartSpacingOptions to notify subscribers that the spacing options has changed
        /// </summary>
        public const string ChartSpacingEvent = "ChartSpacingEvent";

        /// <summary>
        /// Used by ChartVerticalAlignmentOptions to notify subscribers that the vertical alignment options have changed
        /// </summary>
        public const string ChartVerticalAlignmentEvent = "ChartVerticalAlignmentEvent";

        /// <summary>
        /// Used by ChartPageOptions to notify subscribers that the chart's page setup options have changed
        /// </summary>
        public const string PageSetupEvent = "PageSetupEvent";

        /// <summary>
        /// Used by the DescendantLayoutOptions to notify subscribers that the chart's layout options have ganged
        /// </summary>
        public const string ChartLayoutEvent = "ChartLayoutEvent";

        /// <summary>
        /// Used by OverlappingBoxes to notify subscribers that the chart's boxes overlap options have ganged
        /// </summary>
        public const string ChartOverlapEvent = "ChartOverlapEvent";

        /// <summary>
        /// Raised when the action to take on boxes that overlap page breaks is chosen.
        /// </summary>
        public const string BoxesOverlapPageBreaksActionEvent = "BoxesOverlapPageBreaksActionEvent";

        public const string SelectionChange = "SelectionChange";
        public const string Publish_Chart_Report_Selected = "Publish_Chart_Report_Selected";
        public const string CheckIfSaveNeeded = "CheckIfSaveNeeded";
        public const string Publish_Category_Selected = "Publish_Category_Selected";
        /// <summary>
        /// A change log report is asked for; the data is the log entries and the report type.
        /// </summary>
        public const string Publish_ChangeLog = "Publish_ChangeLog";
        /// <summary>
        /// The value is "SelectAllDescendants", not the field name, so subscribers must use this
        /// constant and not a literal.
        /// </summary>
        public const string Publish_Category_SelectAllDescendants = "SelectAllDescendants";
        /// <summary>
        /// The value carries an "Event" suffix that the field name does not have.
        /// </summary>
        public const string RemoveNode = "RemoveNodeEvent";
        public const string SavedPublicationSelected = "SavedPublicationSelected";
        public const string PublicationDeselect = "PublicationDeselect";
        public const string LoadSavedBook = "LoadSavedBook";
        public const string MarkNodeSelection = "MarkNodeSelection";
        public const string UnmarkNodeSelection = "UnmarkNodeSelection";
        public const string UnmarkAllNodes = "UnmarkAllNodes";
        public const string ChartNodeInfoEvent = "ChartNodeInfoEvent";
        public const string ScrollToChartNode = "ScrollToChartNode";
        public const string PersonViewSelectedEvent = "PersonViewSelectedEvent";
        public const string SelectThesePersonsViewEvent = "SelectThesePersonsViewEvent";
        public const string SelectToThisDescendantEvent = "SelectToThisDescendantEvent";

        /// <summary>
        /// Used to notify subscribers (ex. PublishButtonPanel) to hide the publish details panels
        /// </summary>
        public const string HidePublishDetailsPanels = "HidePublishDetailsPanels";

        /// <summary>Used to notify subscribers that the title of saved book has changed</summary>
        public const string SavedBookTitleChanged = "SavedBookTitleChanged";

        /// <summary>Used to notify subscribers to launch the book preview</summary>
        public const string BookPreview = "BookPreview";

        /// <summary>
        /// Used to notify subscribers (ex. PublishButtonPanel) to show the publish details panels
        /// </summary>
        public const string ShowPublishDetailsPanels = "ShowPublishDetailsPanels";
        /// <summary>
        /// Used to notify subscribers (ex. PublishButtonPanel) to hide the publish details edit tab
        /// </summary>
        public const string HidePublishDetailsTab = "HidePublishDetailsTab";
        /// <summary>
        /// Used to notify subscribers (ex. PublishButtonPanel) to hide the publish details right panel
        /// </summary>
        public const string HidePublishDetailsRightPanel = "HidePublishDetailsRightPanel";
        /// <summary>
        /// Used to notify subscribers (ex. PublishButtonPanel) to show the publish details right panel
        /// </summary>
        public const string ShowPublishDetailsRightPanel = "ShowPublishDetailsRightPanel";

        /// <summary>
        /// Used to notify events sent to affect chart update
        /// </summary>
        public const string ChartUpdateEvent = "ChartUpdateEvent";

        /// <summary>
        /// Used to notify subscribers that PersonAndDescendantsAndSpouses option has been selected
        /// </summary>
        public const string SelectPersonAndDescendantsAndSpouses = "SelectPersonAndDescendantsAndSpouses";
        public const string SelectAllInstancesOfThis = "SelectAllInstancesOfThis";
        public const string SelectPersonAndNonspousalRelations = "SelectPersonAndNonspousalRelations";
        public const string SelectPersonAndAllRelations = "SelectPersonAndAllRelations";
        public const string SelectPathBetweenNodes = "SelectPathBetweenNodes";
        public const string ChartOptionsViewLoaded = "ChartOptionsViewLoaded";
        public const string ChartReportTypeListReLoaded = "ChartReportTypeListReLoaded";
        public const string PrintPage = "PrintPage";
        public const string DeleteFromFileSelectedPersons = "DeleteFromFileSelectedPersons";
        public const string DeleteFromFileAllPersonsInChart = "DeleteFromFileAllPersonsInChart";
        public const string ExportSelectedPersons = "ExportSelectedPersons";
        public const string ExportAllPersonsInChart = "ExportAllPersonsInChart";
        /// <summary>
        /// Raised when a chart, report or book fails to generate.
        /// </summary>
        public const string PublicationGenerationFailed = "PublicationGenerationFailed";
        public const string ResetChartImage = "ResetChartImage";
        public const string MoveToFrontChartImage = "MoveToFrontChartImage";
        public const string MoveForwardChartImage = "MoveForwardChartImage";
        public const string MoveBackwardChartImage = "MoveBackwardChartImage";
        public const string MoveToBackChartImage = "MoveToBackChartImage";
        public const string DeleteChartImage = "DeleteChartImage";
        public const string ChangeChartImagePosition = "ChangeChartImagePosition";
        public const string ChangeChartImageBorder = "ChangeChartImageBorder";
        public const string DeleteTextGadget = "DeleteTextGadget";
        public const string MoveToFrontTextGadget = "MoveToFrontTextGadget";
        public const string MoveForwardTextGadget = "MoveForwardTextGadget";
        public const string MoveBackwardTextGadget = "MoveBackwardTextGadget";
        public const string MoveToBackTextGadget = "MoveToBackTextGadget";
        /// <summary>
        /// The value is "SelectedGadget" while the field is SelectGadget.
        /// </summary>
        public const string SelectGadget = "SelectedGadget";
        public const string UpdateSelectedGadgets = "UpdateSelectedGadgets";
    }
}
