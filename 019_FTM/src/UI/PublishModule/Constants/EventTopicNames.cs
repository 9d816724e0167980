/*
 * Collects the string topic names for publish-module events and inherits the common topic
 * constants, so one class reaches both sets. A topic is matched by its string value, so publishers
 * and subscribers must agree on that value rather than on the field name. The file also makes the
 * common UI extension site names reachable in this namespace through an empty subclass.
 */
namespace FTM.UI.PublishModule.Constants
{
    public class EventTopicNames : FTM.UI.Common.Constants.EventTopicNames
    {
        public const string PersonViewMoved = "PersonViewMoved";
        public const string PageViewGadgetsMoved = "PageViewGadgetsMoved";
        public const string PageViewUpdated = "PageViewUpdated";

        /// <summary>
        /// These selection topics are keyed to family relations or generations, and each value
        /// equals its field name.
        /// </summary>
        public const string SelectPersonAndAllAncestors = "SelectPersonAndAllAncestors";
        public const string SelectGeneration = "SelectGeneration";
        public const string SelectGenerationAndAllPreviousGenerations = "SelectGenerationAndAllPreviousGenerations";

        /// <summary>
        /// Node selection topics: select, select all, deselect all, all-but-this and invert.
        /// </summary>
        public const string SelectNode = "SelectNode";
        public const string SelectAllNodes = "SelectAllNodes";
        public const string DeselectAllNodes = "DeselectAllNodes";
        public const string SelectAllNodesButThis = "SelectAllNodesButThis";
        public const string InvertNodeSelection = "InvertNodeSelection";
        /// <summary>
        /// Chart option topics for spacing, vertical alignment, page setup and layout.
        /// </summary>
        public const string ChartSpacingEvent = "ChartSpacingEvent";
        public const string ChartVerticalAlignmentEvent = "ChartVerticalAlignmentEvent";
        public const string PageSetupEvent = "PageSetupEvent";
        public const string ChartLayoutEvent = "ChartLayoutEvent";

        public const string ChartOverlapEvent = "ChartOverlapEvent";
        public const string BoxesOverlapPageBreaksActionEvent = "BoxesOverlapPageBreaksActionEvent";
        public const string SelectionChange = "SelectionChange";

        public const string Publish_Chart_Report_Selected = "Publish_Chart_Report_Selected";
        public const string CheckIfSaveNeeded = "CheckIfSaveNeeded";
        public const string Publish_Category_Selected = "Publish_Category_Selected";
        /// <summary>
        /// The value is "SelectAllDescendants", without the Publish_Category_ prefix of the field
        /// name, so literal matching must use that shorter string.
        /// </summary>
        public const string Publish_Category_SelectAllDescendants = "SelectAllDescendants";

        /// <summary>
        /// The value adds an Event suffix that the field name lacks.
        /// </summary>
        public const string RemoveNode = "RemoveNodeEvent";
        public const string SavedPublicationSelected = "SavedPublicationSelected";
        // Indicates a publication is deselecting
        public const string PublicationDeselect = "PublicationDeselect";
        public const string LoadSavedBook = "LoadSavedBook";

        /// <summary>
        /// Topics for marking nodes, kept apart from the node selection topics.
        /// </summary>
        public const string MarkNodeSelection = "MarkNodeSelection";
        public const string UnmarkNodeSelection = "UnmarkNodeSelection";
        public const string UnmarkAllNodes = "UnmarkAllNodes";

        public const string ChartNodeInfoEvent = "ChartNodeInfoEvent";
        public const string ScrollToChartNode = "ScrollToChartNode";

        public const string PersonViewSelectedEvent = "PersonViewSelectedEvent";
        public const string SelectThesePersonsViewEvent = "SelectThesePersonsViewEvent";
        public const string SelectToThisDescendantEvent = "SelectToThisDescendantEvent";

        /// <summary>
        /// The new modifier hides a same-named constant in the common EventTopicNames. Code that
        /// reaches the name through this class gets this value, while code that names the base
        /// class gets the base one.
        /// </summary>
        public new const string HidePublishDetailsPanels = "HidePublishDetailsPanels";
        /// <summary>
        /// this is an event which is sent when user changes the book title.
        /// </summary>
        public const string SavedBookTitleChanged = "SavedBookTitleChanged";
        public const string BookPreview = "BookPreview";


        public const string ShowPublishDetailsPanels = "ShowPublishDetailsPanels";

        public const string HidePublishDetailsTab = "HidePublishDetailsTab";
        public const string HidePublishDetailsRightPanel = "HidePublishDetailsRightPanel";
        public const string ShowPublishDetailsRightPanel = "ShowPublishDetailsRightPanel";

        /// <summary>
        /// nameof yields the literal "ChartUpdateEvent", so the value always follows the field name
        /// if the field is renamed.
        /// </summary>
        public const string ChartUpdateEvent = nameof(ChartUpdateEvent);

        public const string SelectPersonAndDescendantsAndSpouses = "SelectPersonAndDescendantsAndSpouses";
        public const string SelectAllInstancesOfThis = "SelectAllInstancesOfThis";
        public const string SelectPersonAndNonspousalRelations = "SelectPersonAndNonspousalRelations";
        public const string SelectPersonAndAllRelations = "SelectPersonAndAllRelations";
        public const string SelectPathBetweenNodes = "SelectPathBetweenNodes";



        public const string ChartOptionsViewLoaded = "ChartOptionsViewLoaded";
        public const string ChartReportTypeListReLoaded = "ChartReportTypeListReLoaded";



        public const string PrintPage = "PrintPage";



        /// <summary>
        /// Person actions on either the current selection or everyone in the chart: deletion from
        /// the file here, and export below.
        /// </summary>
        public const string DeleteFromFileSelectedPersons = "DeleteFromFileSelectedPersons";
        public const string DeleteFromFileAllPersonsInChart = "DeleteFromFileAllPersonsInChart";


        public const string ExportSelectedPersons = "ExportSelectedPersons";
        public const string ExportAllPersonsInChart = "ExportAllPersonsInChart";

        public const string PublicationGenerationFailed = "PublicationGenerationFailed";

        /// <summary>
        /// Chart image topics: reset, z-order moves, delete, and changes of position or border.
        /// </summary>
        public const string ResetChartImage = "ResetChartImage";
        public const string MoveToFrontChartImage = "MoveToFrontChartImage";
        public const string MoveForwardChartImage = "MoveForwardChartImage";
        public const string MoveBackwardChartImage = "MoveBackwardChartImage";
        public const string MoveToBackChartImage = "MoveToBackChartImage";
        public const string DeleteChartImage = "DeleteChartImage";
        public const string ChangeChartImagePosition = "ChangeChartImagePosition";
        public const string ChangeChartImageBorder = "ChangeChartImageBorder";

        /// <summary>
        /// Text gadget counterparts of the image delete and z-order topics.
        /// </summary>
        public const string DeleteTextGadget = "DeleteTextGadget";
        public const string MoveToFrontTextGadget = "MoveToFrontTextGadget";
        public const string MoveForwardTextGadget = "MoveForwardTextGadget";
        public const string MoveBackwardTextGadget = "MoveBackwardTextGadget";
        public const string MoveToBackTextGadget = "MoveToBackTextGadget";
        /// <summary>
        /// The value is "SelectedGadget", not the field name.
        /// </summary>
        public const string SelectGadget = "SelectedGadget";
        public const string UpdateSelectedGadgets = "UpdateSelectedGadgets";
    }

    /// <summary>
    /// This is an empty subclass, so the publish module reaches the common extension site names
    /// through its own namespace.
    /// </summary>
    public class UIExtensionSiteNames : FTM.UI.Common.Constants.UIExtensionSiteNames
    {
    }
}
