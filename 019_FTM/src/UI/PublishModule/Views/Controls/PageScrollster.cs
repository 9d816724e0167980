/*
 * Hosts a zoomable, scrollable view of chart pages. It turns mouse, keyboard and context-menu
 * input on that view into gadget selection, dragging, resizing, arrow nudges, undo and
 * event-broker publications. Input on the inherited originControl is forwarded to an interaction
 * proxy, which the ChartOptions setter picks by report type. That proxy hit-tests by mapping
 * client points through a zoomed Graphics into page and middle-view space. The proxy and the menu
 * handlers share state on this control: the gadget and page hit by the last press, the
 * selectedGadgets sack, the context menu last shown, and a GadgetBounds snapshot read by Ctrl+Z.
 * Most edits are done by subscribers to the published topics, after which the selection list is
 * rebuilt from the chart and the view is repainted.
 */
namespace FTM.UI.PublishModule.Views.Controls
{
    using Microsoft.Practices.CompositeUI.EventBroker;
    using FTM.Charting.Shared.Containers.EventArgs;
    using FTM.Charting.Shared.Drawing;
    using FTM.Charting.Shared.Gadgets;
    using FTM.Charting.Shared.Models;
    using FTM.Charting.Shared.Views.Person;
    using FTM.Charting.Shared.Views.GraphView;
    using FTM.Charting.Shared.Views;
    using FTM.Data.NextDB;
    using FTM.Shared;
    using FTM.Shared.Controls;
    using FTM.UI.PublishModule.Models;
    using FTM.UI.PublishModule.Models.ChartOptions;
    using FTM.UI.PublishModule.Utilities;
    using FTM.UI.PublishModule.Views.Dialogs;
    using TaldaTor.Shared.Interfaces;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing.Drawing2D;
    using System.Drawing.Text;
    using System.Drawing;
    using System.Linq;
    using System.Windows.Forms;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Utility;

    /// <summary>
    /// Scrollster for publish chart pages. It is also the IEditGadget that KeyDown passes to
    /// gadgets under EventArgConstants.IEDITGADGET, so a gadget's key action can call back into
    /// EditGadget.
    /// </summary>
    [SmartPart]
    public class PageScrollster : ChartScrollster, IEditGadget
    {
        /// <summary>
        /// Drag helper built in the constructor with SetupDragPane and TeardownDragPane as its
        /// callbacks. MainMouseButtonDown loads it with screen rectangles, snapping data and resize
        /// mode. MouseUp reads the resulting offset and resets it.
        /// </summary>
        protected Dragster dragster;
        /// <summary>
        /// Milliseconds that must pass between hover samples before MouseHoverTimerCallback tests
        /// for a hover. It starts at 320 and is then replaced by however long the last OnMouseHover
        /// call took, so the interval adapts to the cost of handling a hover.
        /// </summary>
        protected double timeToProcessHover = 320;

        #region member variables

        #region UI Components

        /// <summary>
        /// Designer container that owns the context menus built in InitializeComponent; Dispose
        /// disposes it only when disposing is true.
        /// </summary>
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Menu shown by SetupContextualMenus when the right-clicked gadget is a PersonView. Its
        /// items act on that person, on the selection or on the whole chart, and their enabled
        /// states come from SetupMenu.
        /// </summary>
        private GadgetContextMenu contextMenuStripPersonView;
        internal System.Windows.Forms.ToolStripMenuItem selectPersonAndAllAncestorsMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem selectPersonAndAllDescendantsMenuItem;
        /// <summary>
        /// Menu shown when a page was hit but the hit gadget has no menu of its own. It offers
        /// whole-chart selection, marking, deletion, export and printing, and inserting images and
        /// text.
        /// </summary>
        private GadgetContextMenu contextMenuStripPageOrChart;
        internal System.Windows.Forms.ToolStripMenuItem selectGenerationMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem selectAllMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem selectAllButThisMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem invertSelectionMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator4;
        internal System.Windows.Forms.ToolStripMenuItem removePersonMenuItem;
        internal System.Windows.Forms.ToolStripSeparator toolStripSeparator5;
        internal System.Windows.Forms.ToolStripMenuItem markSelectedMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem markSelectedSubMenu_Marking1;
        internal System.Windows.Forms.ToolStripMenuItem markSelectedSubMenu_Marking2;
        internal System.Windows.Forms.ToolStripMenuItem markSelectedSubMenu_Marking3;
        internal System.Windows.Forms.ToolStripMenuItem unmarkSelectedMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem unmarkAllMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem selectPersonAndAllDescendantsAndSpousesMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem selectAllInstancesOfThisMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem selectPersonAndNonspousalRelationsMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem selectPathMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem printThisPage_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator8;
        internal System.Windows.Forms.ToolStripMenuItem deleteFromFileMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem deleteFromFileMenuItem_SelectedPersons;
        internal System.Windows.Forms.ToolStripMenuItem deleteFromFileMenuItem_AllPersonsInChart;
        internal System.Windows.Forms.ToolStripMenuItem exportMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem exportMenuItem_SelectedPersons;
        internal System.Windows.Forms.ToolStripMenuItem exportMenuItem_EntireChart;
        internal System.Windows.Forms.ToolStripMenuItem selectGeneartionAndAllPreviousGenerationsMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem selectPersonMenuItem;
        private System.Windows.Forms.ToolStripMenuItem selectAll_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mark_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem marking1_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem marking2_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem marking3_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unmarkAll__PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteFromFile_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem export_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteFromFileSelectedPersons_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteFromFileAllPersonsInChart_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportSelectedPersons_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripMenuItem exportEntireChart_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem invertSelection_PageOrChartMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator6;
        internal System.Windows.Forms.ToolStripMenuItem printThisPageMenuItem;
        internal System.Windows.Forms.ToolStripMenuItem selectPersonAndAllRelationsMenuItem;
        /// <summary>
        /// Menu for ChartImageGadget hits. Its z-order, layout, border, reset and delete items go
        /// through ProcessImageGadgets, so they also reach every other selected image.
        /// </summary>
        private GadgetContextMenu contextMenuImageGadget;
        private ToolStripMenuItem resetImageToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator7;
        private ToolStripMenuItem moveToFrontToolStripMenuItem;
        private ToolStripMenuItem moveForwardToolStripMenuItem;
        private ToolStripMenuItem moveBackwardToolStripMenuItem;
        private ToolStripMenuItem moveToBackToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator9;
        private ToolStripMenuItem deleteImageToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator10;
        private ToolStripMenuItem insertFromMediaCollectionToolStripMenuItem;
        private ToolStripMenuItem insertFromFileToolStripMenuItem;
        private ToolStripMenuItem layoutToolStripMenuItem;
        private ToolStripMenuItem centerToolStripMenuItem;
        private ToolStripMenuItem stretchToolStripMenuItem;
        private ToolStripMenuItem zoomToolStripMenuItem;
        private ToolStripMenuItem tileToolStripMenuItem;
        private ToolStripMenuItem topToolStripMenuItem;
        private ToolStripMenuItem borderToolStripMenuItem;
        private ToolStripMenuItem noneToolStripMenuItem;
        private ToolStripMenuItem singleToolStripMenuItem;
        private ToolStripMenuItem doubleToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator11;
        private ToolStripMenuItem alignmentToolStripMenuItem;
        private ToolStripMenuItem topAlignmentToolStripMenuItem;
        private ToolStripMenuItem bottomAlignmentToolStripMenuItem;
        private ToolStripMenuItem leftAlignmentToolStripMenuItem;
        private ToolStripMenuItem rightAlignmentToolStripMenuItem;
        private ToolStripMenuItem centerAlignmentToolStripMenuItem;
        private ToolStripMenuItem makeSameSizeToolStripMenuItem;
        /// <summary>
        /// Menu for BasicGenerationLabelView hits. Its single item selects the generation of the
        /// label's gadget.
        /// </summary>
        private GadgetContextMenu contextMenuStripGenerationLabels;
        private ToolStripMenuItem selectGenerationToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator12;
        private ToolStripMenuItem insertTextToolStripMenuItem;
        /// <summary>
        /// Menu for BasicTextAnywhereView hits. Every item goes through ProcessTextGadgets, so
        /// edit, z-order and delete also reach the other selected text boxes.
        /// </summary>
        private GadgetContextMenu contextMenuStripTextGadgets;
        private ToolStripMenuItem moveTextGadgetToFrontToolStripMenuItem;
        private ToolStripMenuItem moveTextGadgetForwardToolStripMenuItem;
        private ToolStripMenuItem moveTextGadgetBackwardToolStripMenuItem;
        private ToolStripMenuItem moveTextGadgetToBackToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator13;
        private ToolStripMenuItem deleteTextAndSelectedTextToolStripMenuItem;
        private ToolStripMenuItem editTextBoxToolStripMenuItem;
        private ToolStripSeparator toolStripSeparator14;

        #endregion

        /// <summary>
        /// When false, SetupContextualMenus shows no menu and clears currentContextMenu.
        /// </summary>
        protected bool _canShowContextualMenu = true;
        /// <summary>
        /// When false, MouseDown ignores presses and CheckCursor leaves the cursor unchanged;
        /// releases and key handling are not gated by it.
        /// </summary>
        protected bool _mouseActionEnabled = true;
        /// <summary>
        /// Gadget found under the last left or right press, or null for blank space. MouseUp clears
        /// it after each press, and SetupMenu reads it to decide what the opening menu can do.
        /// </summary>
        protected IGadget hitGadget;
        /// <summary>
        /// Page whose middle view contained the last press. Dragging needs it to be set, and the
        /// print-this-page items send its PageNumber.
        /// </summary>
        protected Page hitPage;
        /// <summary>
        /// Whether hitGadget was already selected before this press's TakeAction ran. MouseUp uses
        /// it to treat a Shift or Ctrl click on an already selected gadget, with no movement, as a
        /// deselect.
        /// </summary>
        protected bool hitGadgetAlreadySelected;
        /// <summary>
        /// True from the moment MainMouseButtonDown hands a drag to the dragster until MouseUp.
        /// While it is set, mouse moves drive the dragster instead of refreshing the cursor shape.
        /// </summary>
        protected bool mouseCaptured;
        /// <summary>
        /// Set on Escape key-down and cleared on key-up. When it is set at MouseUp, the drag offset
        /// is dropped and no gadget moves.
        /// </summary>
        protected bool escapeKeyDown;
        /// <summary>
        /// Combined selection across all pages. UpdateSelectedItems rebuilds it in chart order,
        /// while clicks append in click order. SelectPathBetweenNodes reads its first two entries
        /// as source and target, and the image, text, remove and key actions iterate over it.
        /// </summary>
        protected GadgetSack selectedGadgets;
        /// <summary>
        /// Work item set through the WorkItem dependency. EditGadget and the media and image-file
        /// dialogs pass it on.
        /// </summary>
        protected WorkItem _workItem;
        /// <summary>
        /// Data service fetched from the work item. It stays null until WorkItem is set, which
        /// keeps DataBaseIsEditable false and disables the editing menu items.
        /// </summary>
        protected TaldaTor.Shared.Interfaces.IDataService dataManager;
        /// <summary>
        /// Per-report-type input handler chosen in the ChartOptions setter. The originControl input
        /// handlers call it without a null check, so ChartOptions must be assigned before input
        /// arrives.
        /// </summary>
        protected FTM.Charting.Shared.Drawing.IInteractionProxy interactionProxy;
        /// <summary>
        /// Menu last opened by SetupContextualMenus. Its Gadget is the sender or target of every
        /// menu-driven publication and of the image and text processors.
        /// </summary>
        protected GadgetContextMenu currentContextMenu;
        /// <summary>
        /// Owns the pages, tome and chart options. The ChartOptions property reads and writes
        /// through it, and originControl draws from it.
        /// </summary>
        protected PublishMetaChart metaChart;
        /// <summary>
        /// Bounds saved before the last drag, resize or arrow nudge, keyed by gadget. KeyUp swaps
        /// them in on Ctrl+Z. It is cleared whenever ChartOptions is assigned and at the start of
        /// every new move.
        /// </summary>
        protected Dictionary<IGadget, RectangleF> gadgetBounds;
        protected Keys currentKeyDown;
        /// <summary>
        /// Cursor position at the last hover sample, in screen coordinates from Cursor.Position.
        /// </summary>
        protected Point lastHoverPoint;
        /// <summary>
        /// Position at which a hover was last raised, so a cursor resting in one place raises only
        /// one hover.
        /// </summary>
        protected Point lastHoverPointHandled;
        /// <summary>
        /// DateTime ticks (100 ns each) of the last hover sample.
        /// </summary>
        protected Int64 lastHoverTick;

        #endregion

        #region constructors and initialization

        /// <summary>
        /// Creates metaChart, gadgetBounds and selectedGadgets before InitializeComponent and
        /// FurtherSetup. FurtherSetup hands metaChart to originControl, and the designer code wires
        /// originControl events to handlers that read these fields, so the order matters.
        /// </summary>
        public PageScrollster()
        {
            // This control paints only inside WM_PAINT with optimized double buffering, so
            // background erasing does not add a separate flicker-prone pass.
            this.SetStyle(ControlStyles.UserPaint | ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            // Points the listener at this class's ActionListener override, so single-click actions
            // with a LOCATION scroll the view vertically.
            this.scrollActionListener = new ActionListener(this.ActionListener);
            this.gadgetBounds = new Dictionary<IGadget, RectangleF>();
            this.metaChart = new PublishMetaChart();
            this.metaChart.Scrollster = this;
            this.selectedGadgets = new GadgetSack(this);

            // This call is required by the Windows Form Designer.
            InitializeComponent();

            // Add any initialization after the InitializeComponent() call
            this.FurtherSetup();

            // delegates callbacks for create and release
            Dragster.CreateCanvas canvasCreator = new Dragster.CreateCanvas(SetupDragPane);
            // Dragster calls SetupDragPane to get the surface it works on, which is originControl,
            // and calls TeardownDragPane when it is done with it.
            Dragster.ReleaseCanvas canvasReleaser = new Dragster.ReleaseCanvas(TeardownDragPane);
            dragster = new Dragster(this, canvasCreator, canvasReleaser);

            // set us up to handle mouse hovering over node
            MouseHoverTimer.Tick += new EventHandler(MouseHoverTimerCallback);
        }

        public Dragster Dragster
        {
            get { return dragster; }
        }
        
        [ServiceDependency]
        public WorkItem WorkItem
        {
            set
            {
                // A null work item is ignored, so the previous work item, metaChart link and data
                // service all stay in place.
                if (null != value)
                {
                    this._workItem = value;
                    this.metaChart.WorkItem = value;

                    // things that depend on having our workitem setup
                    this.dataManager = _workItem.Services.Get<TaldaTor.Shared.Interfaces.IDataService>();
                }
            }
        }

        public PublishMetaChart MetaChart
        {
            get { return this.metaChart; }
        }

        public bool CanShowContextualMenu
        {
            get { return this._canShowContextualMenu; }
            set { this._canShowContextualMenu = value; }
        }

        public bool MouseActionEnabled
        {
            get { return _mouseActionEnabled; }
            set { _mouseActionEnabled = value; }
        }

        /// <summary>
        /// Exposes the undo snapshot so the interaction proxies can fill, swap and clear it.
        /// </summary>
        public Dictionary<IGadget, RectangleF> GadgetBounds
        {
            get { return this.gadgetBounds; }
        }

        public override ActionListener ScrollActionListener
        {
            get { return this.scrollActionListener; }
        }

        /// <summary>
        /// Links originControl and metaChart both ways and subscribes originControl to this
        /// scrollster's scroll events and to its own Paint event. TearDownOriginControl undoes
        /// exactly these links.
        /// </summary>
        protected void FurtherSetup()
        {
            // "hook-up" our stuff
            this.originControl.MetaChart = this.metaChart;  // lets the control's paint event reference our metachart
            this.metaChart.OriginControl = this.originControl; // lets us get to bouynds of the control for repositioning pages

            // register originControls scroll event handler with our scrollster
            // this way, our originControl can get scroll events from the base scrollster
            this.AddScrollsterEventHandler(new ScrollsterScrollEventHandler(this.originControl.originControl_Scroll));
            
            // Painting is routed through originControl_Paint, which applies unit and zoom before
            // originControl draws.
            this.originControl.Paint += new PaintEventHandler(originControl_Paint);
        }

        /// <summary>
        /// Undoes FurtherSetup, then disposes originControl and sets it to null, so a second call
        /// does nothing. Dispose calls it.
        /// </summary>
        internal void TearDownOriginControl()
        {
            if (null != this.originControl)
            {
                this.RemoveScrollsterEventHandler(new ScrollsterScrollEventHandler(this.originControl.originControl_Scroll));
                // A new delegate for the same target and method compares equal, so this removes
                // the handler added in FurtherSetup.
                this.originControl.Paint -= new PaintEventHandler(originControl_Paint);
                this.originControl.MetaChart = null;
                this.metaChart.OriginControl = null;
                this.originControl.Dispose();
                this.originControl = null;
            }
        }


        /// <summary>
        /// Forgets the selection list, the undo snapshot and the last hit, without touching the
        /// gadgets' own Selected flags.
        /// </summary>
        internal void Reset()
        {
            if (gadgetBounds != null) {
                this.gadgetBounds.Clear();
            }
            if (null != selectedGadgets) {
                selectedGadgets.Clear();
            }
            hitGadget = null;
            hitPage = null;
        }

        /// <summary>
        /// Rebuilds selectedGadgets from the selected gadgets reported by each top-level chart
        /// gadget. It walks the chart in index order and skips duplicates, so the list ends in
        /// chart order whatever the click order was. Example: chart gadgets reporting [A, B] and
        /// [B, C] give [A, B, C].
        /// </summary>
        private void UpdateSelectedItems ()
        {
            // First, clear the list memory
            selectedGadgets.Clear();

            // Next, build the list to have stuff from the chart items IN CHART ORDER
            for (int i = 0; i < metaChart.Gadgets.Count; i++)
            {
                GadgetSack gs = this.metaChart.Gadgets.GetGadget(i).SelectedGadgets;
                // Each sack returned by SelectedGadgets is disposed once it has been copied.
                using (gs)
                {
                    for (int j = 0; j < gs.Count; j++)
                    {
                        IGadget g = gs.GetGadget(j);
                        if (!this.selectedGadgets.Contains(g))
                        {
                            selectedGadgets.Add(g);
                        }
                    }
                }
            }//for

            // Smart snapping is dimmed whenever two or more gadgets are selected;
            // MainMouseButtonDown applies the same rule after each click.
            this.ChartOptions.DimSmartSnappingCheckbox = this.selectedGadgets.Count > 1 ? true : false;
        }

        #endregion

        #region properties and data access

        /// <summary>
        /// sets/gets the options used to run this report
        /// on assignment -- removes all info from our gadget bounds
        /// </summary>
        public BasicChartOptions ChartOptions
        {
            get { return this.metaChart.ChartOptions as BasicChartOptions; }
            set 
            {
                // The undo snapshot is cleared even for a null value. Apart from that, a null
                // value changes nothing and keeps the current proxy.
                this.gadgetBounds.Clear();
                if (null != value)
                {
                    this.metaChart.ChartOptions = value;
                    if (null != interactionProxy) {
                        // The old proxy is disposed first, which drops its reference back to this
                        // control.
                        interactionProxy.Dispose();
                        interactionProxy = null;
                    }
                    // StandardPedigree gets StandardPedigreeInteraction. The descendant, spouse
                    // and ancestor index types, PersonsLinc, ObjectChart, DuplicatePersonDetection
                    // and PedigreeGraph get PRGraphPosterInteraction. ExtendedFamilyTree gets
                    // ExtFamilyChartInteraction. MyExtendedFamily and every other type get
                    // NullInteractionProxy, which ignores all input.
                    if ( ChartReportType.StandardPedigree == this.metaChart.ChartOptions.ChartReportType ) {
                        // Only valid to set interaction to StandardPedigreeInteraction.
                        interactionProxy = new StandardPedigreeInteraction(this);
                    } else if ((this.metaChart.ChartOptions.ChartReportType == ChartReportType.DecendentIndex)
                        || (this.metaChart.ChartOptions.ChartReportType == ChartReportType.DecendentOfDescendentIndex)
                        || (this.metaChart.ChartOptions.ChartReportType == ChartReportType.PersonsLinc)
                        || (this.metaChart.ChartOptions.ChartReportType == ChartReportType.SpouseIndex)
                        || (this.metaChart.ChartOptions.ChartReportType == ChartReportType.AncestorIndex)
                        || (this.metaChart.ChartOptions.ChartReportType == ChartReportType.ObjectChart)
                        || (this.metaChart.ChartOptions.ChartReportType == ChartReportType.DuplicatePersonDetection)
                        || (this.metaChart.ChartOptions.ChartReportType == ChartReportType.PedigreeGraph)) {
                            interactionProxy = new PRGraphPosterInteraction(this);
                    } else if (this.metaChart.ChartOptions.ChartReportType == ChartReportType.ExtendedFamilyTree) {
                            interactionProxy = new ExtFamilyChartInteraction(this);
                    } else if (this.metaChart.ChartOptions.ChartReportType == ChartReportType.MyExtendedFamily) {
                            interactionProxy = new NullInteractionProxy();
                    } else {
                            interactionProxy = new NullInteractionProxy();
                    }

                }
            }
        }
        #endregion

        #region event protocols
        /// <summary>
        /// Callback from the dragster when it requires the graphic control we're using
        /// </summary>
        public Control SetupDragPane()
        {
            // The dragster draws its feedback on originControl, not on this scrollster.
            return this.originControl;
        }

        /// <summary>
        /// call back from Dragster to release the Graphics control we were using
        /// </summary>
        public void TeardownDragPane(Control control)
        {
        }

        #endregion

        #region coordinate translations from page to device - for dragging support

        /// <summary>
        /// Maps a rectangle from a page's middle-view space out to client coordinates. The steps go
        /// from middle view to page content, content to page, and page to chart. It then applies
        /// the Graphics world transform, converts device to page units, and finally removes
        /// CreateTransform. The Graphics must already carry the chart unit and zoom, as set by
        /// SetupGraphicsWithZoom, for the result to match the screen.
        /// </summary>
        public RectangleF PageSpaceToClient(FTM.Charting.Shared.Gadgets.Page page, RectangleF rectangle, Graphics graphics)
        {
            rectangle = ((FTM.Charting.Shared.Gadgets.BaseGadget)page.MiddleView).MapToParentSpace(rectangle);
            rectangle = ((FTM.Charting.Shared.Gadgets.BaseGadget)page).MapMyContentSpaceToMySpace(rectangle);
            rectangle = ((FTM.Charting.Shared.Gadgets.BaseGadget)page).MapToParentSpace(rectangle);
            // The world transform applied here carries the zoom the caller put on the Graphics.
            rectangle = MatrixUtils.TransformRectangle(graphics.Transform, rectangle);
            rectangle = GraphicsUtils.TransformRectangle(graphics, CoordinateSpace.Device, CoordinateSpace.Page, rectangle);
            // CreateTransform's matrix is inverted so its effect is taken out.
            // MapClientPointToPage applies the same matrix uninverted when going the other way.
            Matrix unprepender = CreateTransform();
            unprepender.Invert();
            rectangle = MatrixUtils.TransformRectangle(unprepender, rectangle);
            return rectangle;
        }

        /// <summary>
        /// Point version of PageSpaceToClient, with the same chain of mappings.
        /// </summary>
        public PointF PagePointToClient(Page page, PointF point, Graphics graphics)
        {
            point = ((FTM.Charting.Shared.Gadgets.BaseGadget)page.MiddleView).MapToParentSpace(point);
            point = ((FTM.Charting.Shared.Gadgets.BaseGadget)page).MapMyContentSpaceToMySpace(point);
            point = ((FTM.Charting.Shared.Gadgets.BaseGadget)page).MapToParentSpace(point);
            point = MatrixUtils.TransformPoint(graphics.Transform, point);
            point = GraphicsUtils.TransformPoint(graphics, CoordinateSpace.Device, CoordinateSpace.Page, point);
            Matrix unprepender = CreateTransform();
            unprepender.Invert();
            point = MatrixUtils.TransformPoint(unprepender, point);
            return point;
        }

        /// <summary>
        /// Inverse of PagePointToClient. It applies CreateTransform, converts page units to device
        /// units, undoes the Graphics world transform, then maps into the page, its content space
        /// and its middle view. The proxies compare the result against PointInPageMiddleView to
        /// find the hit page.
        /// </summary>
        public PointF MapClientPointToPage(Graphics graphics, Page page, PointF point)
        {
            point = MatrixUtils.TransformPoint(this.CreateTransform(), point);
            point = GraphicsUtils.TransformPoint(graphics, CoordinateSpace.Page, CoordinateSpace.Device, point);
            // Graphics.Transform returns a copy, so inverting it here leaves the Graphics
            // unchanged.
            Matrix invertedTransform = graphics.Transform;
            invertedTransform.Invert();
            point = MatrixUtils.TransformPoint(invertedTransform, point);
            point = ((FTM.Charting.Shared.Gadgets.BaseGadget)page).MapToMySpace(point);
            point = ((FTM.Charting.Shared.Gadgets.BaseGadget)page).MapMySpaceToMyContentSpace(point);
            point = ((FTM.Charting.Shared.Gadgets.BaseGadget)page.MiddleView).MapToMySpace(point);
            return point;
        }

        /// <summary>
        /// Rectangle version of MapClientPointToPage, with the same steps in the same order.
        /// </summary>
        public RectangleF MapClientRectangleToPage(Graphics graphics, Page page, RectangleF rectangle)
        {
            rectangle = MatrixUtils.TransformRectangle(this.CreateTransform(), rectangle);
            rectangle = GraphicsUtils.TransformRectangle(graphics, CoordinateSpace.Page, CoordinateSpace.Device, rectangle);
            Matrix invertedTransform = graphics.Transform;
            invertedTransform.Invert();
            rectangle = MatrixUtils.TransformRectangle(invertedTransform, rectangle);
            rectangle = ((FTM.Charting.Shared.Gadgets.BaseGadget)page).MapToMySpace(rectangle);
            rectangle = ((FTM.Charting.Shared.Gadgets.BaseGadget)page).MapMySpaceToMyContentSpace(rectangle);
            rectangle = ((FTM.Charting.Shared.Gadgets.BaseGadget)page.MiddleView).MapToMySpace(rectangle);
            return rectangle;
        }

        #endregion

        #region dragging support

        /// <summary>
        /// Key and mouse events on originControl go straight to the current proxy, so the
        /// ChartOptions setter must have run first.
        /// </summary>
        private void originControl_KeyDown(object sender, KeyEventArgs e)
        {
            interactionProxy.KeyDown(sender, e);
        }

        private void originControl_KeyUp(object sender, KeyEventArgs e)
        {
            interactionProxy.KeyUp(sender, e);
        }

        private void originControl_MouseClick(object sender, MouseEventArgs e)
        {
        }

        private void originControl_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Double-clicks, presses and moves pass this scrollster, not originControl, as the
            // sender.
            interactionProxy.DoubleClick(this, e);
        }

        private void originControl_MouseDown(object sender, MouseEventArgs e)
        {
            interactionProxy.MouseDown(this, e);
        }

        private void originControl_MouseEnter(object sender, EventArgs e)
        {
            interactionProxy.MouseEnter(this, e);
        }

        private void originControl_MouseHover(object sender, EventArgs e)
        {
            interactionProxy.MouseHover(this, e);
        }

        private void originControl_MouseLeave(object sender, EventArgs e)
        {
            interactionProxy.MouseLeave(this, e);
        }

        /// <summary>
        /// Before a drag starts only the cursor shape is refreshed. During a captured drag, moves
        /// go to the proxy, which feeds the dragster.
        /// </summary>
        private void originControl_MouseMove(object sender, MouseEventArgs e)
        {
            if (!mouseCaptured)
            {
                interactionProxy.CheckCursor(this, e);
            }
            else
            {
                interactionProxy.MouseMove(this, e);
            }
        }

        /// <summary>
        /// A release that follows neither a gadget hit nor a captured drag is not forwarded, so a
        /// click on blank space is fully handled in MainMouseButtonDown.
        /// </summary>
        private void originControl_MouseUp(object sender, MouseEventArgs e)
        {
            if (null != hitGadget || mouseCaptured)
            {
                interactionProxy.MouseUp(this, e);
            }
        }
        #endregion

        #region scene graph events


        [EventPublication("PersonViewMoved")]
        public event EventHandler<System.EventArgs> PersonViewMove;
        /// <summary>
        /// Published after drags, resizes, arrow nudges and undo. Handlers get this control as
        /// sender and null args.
        /// </summary>
        public void PersonViewMoved()
        {
            if (PersonViewMove != null)
            {
                PersonViewMove(this, null);
            }
        }

        [EventPublication("PageViewGadgetsMoved")]
        public event EventHandler<System.EventArgs> PersonViewGadgetsMove;
        /// <summary>
        /// Published wherever gadget positions or the set of gadgets may have changed: drags,
        /// nudges, undo, person removal, deletions, and the image and text menu actions that pass
        /// true.
        /// </summary>
        public void PersonViewGadgetsMoved()
        {
            if (PersonViewGadgetsMove != null)
            {
                PersonViewGadgetsMove(this, null);
            }
        }

        [EventPublication("PageViewUpdated")]
        public event EventHandler<System.EventArgs> PageViewUpdate;
        /// <summary>
        /// Published when a press hits a gadget or clears the selection, after a drag release, and
        /// after a modifier click deselects a gadget.
        /// </summary>
        public void PageViewUpdated()
        {
            if (PageViewUpdate != null)
            {
                PageViewUpdate(this, null);
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/ChartChanged")]
        public event EventHandler<StringDictionaryEventArgs> ChartChangedEvent;
        /// <summary>
        /// Sends the whole PublishMetaChart under PUBLISHMETACHART, so subscribers get the changed
        /// chart with the event.
        /// </summary>
        public void PublishChartChanged()
        {
            if (ChartChangedEvent != null)
            {
                StringDictionaryEventArgs eventArgs;
                eventArgs = new StringDictionaryEventArgs();
                eventArgs.Add("PUBLISHMETACHART", this.metaChart);
                ChartChangedEvent(this, eventArgs);
            }
        }

        #endregion

        #region graphics setup

        /// <summary>
        /// Prepares a Graphics for hit testing and coordinate mapping. It sets the chart's page
        /// unit and combines the zoom scale with the Graphics' existing world transform. Without
        /// ChartOptions the Graphics is left as it is, so mappings made with it are unzoomed.
        /// </summary>
        virtual public void SetupGraphicsWithZoom(Graphics graphics)
        {
            if (null != this.metaChart.ChartOptions)
            {
                graphics.PageUnit = this.metaChart.ChartOptions.GraphicsUnit;
                Matrix mx = new System.Drawing.Drawing2D.Matrix();
                // Used to return scaled values  and also scale the node bitmaps
                mx.Scale(this.metaChart.ChartOptions.Zoom.Width, this.metaChart.ChartOptions.Zoom.Height);
                // With MatrixOrder.Prepend the existing transform becomes the first factor, so
                // points go through it before the zoom scale.
                mx.Multiply(graphics.Transform, MatrixOrder.Prepend);
                graphics.Transform = mx;
            }
        }

        virtual public void SetupGraphicsClip(Graphics graphics)
        {
        }
        #endregion

        #region pager

        /// <summary>
        /// Works only when the tome has pages. It creates a Graphics from originControl, configures
        /// it from ChartOptions, runs the Graphics overload, and disposes the Graphics afterwards.
        /// </summary>
        public void RepositionPages(FTM.Charting.Shared.Drawing.SCROLLBARHINT hint)
        {
            if (null != this.originControl && null != this.originControl.Tome && this.originControl.Tome.Count > 0)
            {
                Graphics graphics = this.originControl.CreateGraphics();
                using (graphics)
                {
                    if (null != this.metaChart.ChartOptions)
                    {
                        this.metaChart.ChartOptions.SetupGraphicsFromChartOptions(graphics);
                    }
                    this.RepositionPages(graphics, hint);
                }
            }
        }

        /// <summary>
        /// Lays the pages out within originControl's client rectangle, then sizes the scroll range
        /// to the device bounds of all pages, and repaints originControl and its children. The
        /// caller's Graphics fixes the units and zoom of those device bounds.
        /// </summary>
        public void RepositionPages(Graphics graphics, FTM.Charting.Shared.Drawing.SCROLLBARHINT hint)
        {
            this.originControl.MetaChart.RepositionPages(graphics, this.originControl.ClientRectangle);
            // base how we should show scrollbars on the size of the tome
            Rectangle totalPageArea = this.originControl.MetaChart.TotalPagesDeviceBounds(graphics);
            // The hint is passed to ScrollArea unchanged.
            this.ScrollArea(totalPageArea, hint);
            this.originControl.Invalidate(true);
        }
        #endregion

        #region drawing and printing

        /// <summary>
        /// Draws nothing until ChartOptions is set. Otherwise it sets the chart unit and zoom on
        /// the paint Graphics and lets originControl draw itself with this scrollster as sender.
        /// </summary>
        private void originControl_Paint(object sender, PaintEventArgs e)
        {
            if (null != this.metaChart.ChartOptions) {
                e.Graphics.PageUnit = this.metaChart.ChartOptions.GraphicsUnit;
                Matrix mx = new System.Drawing.Drawing2D.Matrix();
                // Starting from identity, appending the paint transform and then prepending the
                // zoom scale leaves a matrix that scales points first and then applies the
                // original paint transform.
                mx.Multiply(e.Graphics.Transform, MatrixOrder.Append);
                mx.Scale(this.metaChart.ChartOptions.Zoom.Width, this.metaChart.ChartOptions.Zoom.Height);
                e.Graphics.Transform = mx;
                FTM.Charting.Shared.Drawing.DrawableEventArgs eventArgs = null;
                eventArgs = new FTM.Charting.Shared.Drawing.DrawableEventArgs(e, e.Graphics);

                this.originControl.Draw(this, eventArgs);
            }
        }
        #endregion

        #region Context Menu Handling

        #region push down up trigger events

        /// <summary>
        /// One Opening handler serves all five menus. SetupMenu updates every menu's items in one
        /// pass, so whichever menu opens shows current enabled and checked states.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            interactionProxy.SetupMenu();
        }

        /// <summary>
        /// Each selection command publishes through its trigger method, which also rebuilds
        /// selectedGadgets, and then repaints originControl.
        /// </summary>
        private void selectPersonAndAllAncestorsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectedPersonAndAllAncestors();
            this.originControl.Invalidate();
        }

        private void selectPersonAndAllDescendantsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectedPersonAndAllDescendants();
            this.originControl.Invalidate();
        }

        private void selectGenerationToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectGeneration();
            this.originControl.Invalidate();
        }

        private void selectGenerationAndAllPreviousGenerationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectGenerationAndAllPreviousGenerations();
            this.originControl.Invalidate();
        }

        private void selectAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectAllNodes();
            this.originControl.Invalidate();
        }

        private void selectPersonMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectePerson();
            this.originControl.Invalidate();
        }

        private void selectAllButThisToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectAllNodesButThis();
            this.originControl.Invalidate();
        }

        private void invertSelectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.InvertNodeSelection();
            this.originControl.Invalidate();
        }

        /// <summary>
        /// The marking commands also publish ChartChanged, which the plain selection commands do
        /// not.
        /// </summary>
        private void markSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Clicking the parent Mark item applies the first marking, the same as its first
            // submenu item.
            this.MarkNodeSelection(BoxType.Marking_1);
            this.PublishChartChanged();
            this.OriginControl.Invalidate();
        }
        
        private void marking1ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.MarkNodeSelection(BoxType.Marking_1);
            this.PublishChartChanged();
            this.OriginControl.Invalidate();
        }

        private void marking2ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.MarkNodeSelection(BoxType.Marking_2);
            this.PublishChartChanged();
            this.OriginControl.Invalidate();
        }

        private void marking3ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.MarkNodeSelection(BoxType.Marking_3);
            this.PublishChartChanged();
            this.OriginControl.Invalidate();
        }


        private void unmarkSelectedToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.UnmarkNodeSelection();
            this.PublishChartChanged();
            this.OriginControl.Invalidate();
        }

        private void unmarkAllToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.UnmarkAllNodes();
            this.PublishChartChanged();
            this.OriginControl.Invalidate();
        }

        /// <summary>
        /// Delete and export commands go out with this control as sender and null args; the
        /// subscribers decide which persons are affected.
        /// </summary>
        private void deleteFromFileSelectedPersons_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DeleteFromFileSelectedPersons();
            this.OriginControl.Invalidate();
        }

        private void deleteFromFileAllPersonsInChart_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.DeleteFromFileAllPersonsInChart();
            this.OriginControl.Invalidate();
        }

        private void exportSeletedPersons_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ExportSelectedPersons();
            this.OriginControl.Invalidate();
        }

        private void exportEntireChart_ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ExportAllPersonsInChart();
            this.OriginControl.Invalidate();
        }

        /// <summary>
        /// Removal also publishes ChartChanged after RemoveNode has announced moved gadgets.
        /// </summary>
        private void removePersonToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.RemoveNode();
            this.PublishChartChanged();
            this.originControl.Invalidate();
        }

        /// <summary>
        /// Unlike the other selection commands, this one also publishes ChartChanged.
        /// </summary>
        private void selectPersonAndAllDescendantsAndSpousesMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectPersonAndDescendantsAndSpouses();
            this.PublishChartChanged();
            this.OriginControl.Invalidate();
        }

        private void selectAllInstancesOfThisMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectAllInstancesOfThis();
            this.OriginControl.Invalidate();
        }

        private void selectPersonAndNonspousalRelationsMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectPersonAndNonspousalRelations();
            this.OriginControl.Invalidate();
        }

        private void selectPersonAndAllRelationsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectPersonAndAllRelations();
            this.OriginControl.Invalidate();
        }

        private void selectPathToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.SelectPathBetweenNodes();
            this.OriginControl.Invalidate();
        }

        /// <summary>
        /// Delegate shapes for the per-gadget operations that ProcessImageGadgets and
        /// ProcessTextGadgets apply to the hit gadget and to the selection.
        /// </summary>
        private delegate void ImageProcessor(ImageGadget imageGadget);
        private delegate void ImageLayoutProcessor(ImageGadget imageGadget, LayoutPosition layoutPosition);
        private delegate void ImageBorderProcessor(ImageGadget imageGadget, ImageGadgetBorder border);

        /// <summary>
        /// Applies processor to the image the menu was opened on, then to every other selected
        /// ImageGadget. The hit image is skipped in the loop, so it is handled once. Nothing
        /// happens when the menu's gadget is not an ImageGadget. Example: hit image I1 with
        /// selection [I1, P, I2] runs I1 and then I2; the PersonView P is skipped.
        /// </summary>
        private void ProcessImageGadgets(object sender, EventArgs e, ImageProcessor processor, bool sendGadgetsMoved)
        {
            if (null != processor) {
                ImageGadget imageGadget = this.currentContextMenu.Gadget as ImageGadget;
                ImageGadget hitImageGadget = imageGadget; // keep track of 'hit' image gadget separately, so that we don't duplicate the efforts of the selected gadgets
                if (null != imageGadget) {
                    processor(imageGadget);
                    // Now, do the same for all selected gadgets:
                    List<IGadget> gadgetList = this.selectedGadgets.ToList();
                    for (int i = 0; i < gadgetList.Count; ++i) {
                        imageGadget = gadgetList[i] as ImageGadget;
                        if (null != imageGadget && imageGadget != hitImageGadget) {
                            processor(imageGadget);
                        }
                    }
                    // Only reset and delete pass true. Z-order, layout and border changes repaint
                    // without announcing moved gadgets.
                    if (sendGadgetsMoved) {
                        this.PersonViewGadgetsMoved();
                    }
                    this.OriginControl.Invalidate();
                }
            }
        }

        /// <summary>
        /// Same as the single-argument form, but passes one layout position to every image.
        /// </summary>
        private void ProcessImageGadgets(object sender, EventArgs e, ImageLayoutProcessor processor, FTM.Charting.Shared.Models.LayoutPosition layoutPosition, bool sendGadgetsMoved)
        {
            if (null != processor) {
                ImageGadget imageGadget = this.currentContextMenu.Gadget as ImageGadget;
                ImageGadget hitImageGadget = imageGadget; // keep track of 'hit' image gadget separately, so that we don't duplicate the efforts of the selected gadgets
                if (null != imageGadget) {
                    processor(imageGadget, layoutPosition);
                    // Now, do the same for all selected gadgets:
                    List<IGadget> gadgetList = this.selectedGadgets.ToList();
                    for (int i = 0; i < gadgetList.Count; ++i) {
                        imageGadget = gadgetList[i] as ImageGadget;
                        if (null != imageGadget && imageGadget != hitImageGadget) {
                            processor(imageGadget, layoutPosition);
                        }
                    }
                    if (sendGadgetsMoved) {
                        this.PersonViewGadgetsMoved();
                    }
                    this.OriginControl.Invalidate();
                }
            }
        }

        /// <summary>
        /// Same pattern, passing one border style to every image.
        /// </summary>
        private void ProcessImageGadgets(object sender, EventArgs e, ImageBorderProcessor processor, FTM.Charting.Shared.Models.ImageGadgetBorder border, bool sendGadgetsMoved)
        {
            if (null != processor) {
                ImageGadget imageGadget = this.currentContextMenu.Gadget as ImageGadget;
                ImageGadget hitImageGadget = imageGadget; // keep track of 'hit' image gadget separately, so that we don't duplicate the efforts of the selected gadgets
                if (null != imageGadget) {
                    processor(imageGadget, border);
                    // Now, do the same for all selected gadgets:
                    List<IGadget> gadgetList = this.selectedGadgets.ToList();
                    for (int i = 0; i < gadgetList.Count; ++i) {
                        imageGadget = gadgetList[i] as ImageGadget;
                        if (null != imageGadget &&  imageGadget != hitImageGadget) {
                            processor(imageGadget, border);
                        }
                    }
                    if (sendGadgetsMoved) {
                        this.PersonViewGadgetsMoved();
                    }
                    this.OriginControl.Invalidate();
                }
            }
        }


        private delegate void TextGadgetProcessor(IGadget textViewGadget);

        /// <summary>
        /// Text version of ProcessImageGadgets for BasicTextAnywhereView gadgets: the hit text box
        /// is handled first, then each other selected text box. Every text action passes true, so
        /// PersonViewGadgetsMoved follows even edits and z-order changes.
        /// </summary>
        private void ProcessTextGadgets(object sender, EventArgs e, TextGadgetProcessor processor, bool sendGadgetsMoved)
        {
            if (null != processor) {
                BasicTextAnywhereView baseTextGadget = this.currentContextMenu.Gadget as BasicTextAnywhereView;
                BasicTextAnywhereView hitTextGadget = baseTextGadget; // keep track of 'hit' text gadget separately, so that we don't duplicate the efforts of the selected gadgets
                if (null != baseTextGadget) {
                    processor(baseTextGadget);
                    // Now, do the same for all selected gadgets:
                    List<IGadget> gadgetList = this.selectedGadgets.ToList();
                    for (int i = 0; i < gadgetList.Count; ++i) {
                        baseTextGadget = gadgetList[i] as BasicTextAnywhereView;
                        if (null != baseTextGadget && baseTextGadget != hitTextGadget) {
                            processor(baseTextGadget);
                        }
                    }
                    if (sendGadgetsMoved) {
                        this.PersonViewGadgetsMoved();
                    }
                    this.OriginControl.Invalidate();
                }
            }
        }

        /// <summary>
        /// Reset and delete announce moved gadgets; the z-order items below do not.
        /// </summary>
        private void resetImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.ResetChartImage, true);
        }

        private void deleteImageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.DeleteChartImage, true);
        }

        /// <summary>
        /// The four z-order items differ only in which publisher they pass as the processor.
        /// </summary>
        private void moveToFrontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.MoveToFrontChartImage, false);
        }

        private void moveForwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.MoveForwardChartImage, false);
        }

        private void moveBackwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.MoveBackwardChartImage, false);
        }

        private void moveToBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.MoveToBackChartImage, false);
        }

        /// <summary>
        /// The layout items share ChangeChartImagePosition and differ only in the LayoutPosition
        /// they pass.
        /// </summary>
        private void centerToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.ChangeChartImagePosition, LayoutPosition.CENTER, false);
        }

        private void stretchToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.ChangeChartImagePosition, LayoutPosition.STRETCH, false);
        }

        private void zoomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.ChangeChartImagePosition, LayoutPosition.ZOOM, false);
        }

        private void tileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.ChangeChartImagePosition, LayoutPosition.TILE, false);
        }

        private void topToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.ChangeChartImagePosition, LayoutPosition.TOP, false);
        }

        /// <summary>
        /// The border items share ChangeChartImageBorder and differ only in the ImageGadgetBorder
        /// they pass.
        /// </summary>
        private void noneToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.ChangeChartImageBorder, ImageGadgetBorder.NONE, false);
        }

        private void singleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.ChangeChartImageBorder, ImageGadgetBorder.SINGLE, false);
        }

        private void doubleToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessImageGadgets(sender, e, this.ChangeChartImageBorder, ImageGadgetBorder.DOUBLE, false);
        }

        #endregion

        #region trigger events

        [EventPublication("SelectPersonAndAllAncestors")]
        public event EventHandler<System.EventArgs> SelectedPersonAndAllAncestorsHandler;
        /// <summary>
        /// Pattern used by the selection triggers below. The right-clicked gadget is the sender and
        /// the args are null. After subscribers have changed Selected flags, the selection list is
        /// rebuilt from the chart. With no subscriber nothing happens, not even the rebuild.
        /// </summary>
        public void SelectedPersonAndAllAncestors()
        {
            if (SelectedPersonAndAllAncestorsHandler != null)
            {
                SelectedPersonAndAllAncestorsHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("SelectAllDescendants")]
        public event EventHandler<System.EventArgs> SelectedPersonAndAlDescendantsHandler;
        public void SelectedPersonAndAllDescendants()
        {
            if (SelectedPersonAndAlDescendantsHandler != null)
            {
                SelectedPersonAndAlDescendantsHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("SelectGeneration")]
        public event EventHandler<System.EventArgs> SelectGenerationHandler;
        public void SelectGeneration()
        {
            if (SelectGenerationHandler != null)
            {
                SelectGenerationHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("SelectGenerationAndAllPreviousGenerations")]
        public event EventHandler<System.EventArgs> SelectGenerationAndAllPreviousGenerationsHandler;
        public void SelectGenerationAndAllPreviousGenerations()
        {
            if (SelectGenerationAndAllPreviousGenerationsHandler != null)
            {
                SelectGenerationAndAllPreviousGenerationsHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("SelectNode")]
        public event EventHandler<System.EventArgs> SelectNodeHandler;
        /// <summary>
        /// Selects the right-clicked person through SelectNode.
        /// </summary>
        public void SelectePerson()
        {
            if (SelectNodeHandler != null)
            {
                SelectNodeHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("SelectAllNodes")]
        public event EventHandler<System.EventArgs> SelectAllNodesHandler;
        public void SelectAllNodes()
        {
            if (SelectAllNodesHandler != null)
            {
                SelectAllNodesHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("DeselectAllNodes")]
        public event EventHandler<System.EventArgs> DeselectAllNodesHandler;
        /// <summary>
        /// Sent with a null sender. The local list is cleared only when a subscriber exists, and
        /// the gadgets' Selected flags are left to that subscriber.
        /// </summary>
        public void DeselectAllNodes()
        {
            if (DeselectAllNodesHandler != null)
            {
                DeselectAllNodesHandler(null, null);
                this.selectedGadgets.Clear();
            }
        }

        [EventPublication("SelectAllNodesButThis")]
        public event EventHandler<System.EventArgs> SelectAllNodesButThisHandler;
        public void SelectAllNodesButThis()
        {
            if (SelectAllNodesButThisHandler != null)
            {
                SelectAllNodesButThisHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("InvertNodeSelection")]
        public event EventHandler<System.EventArgs> InvertNodeSelectionHandler;
        public void InvertNodeSelection()
        {
            if (InvertNodeSelectionHandler != null)
            {
                InvertNodeSelectionHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("RemoveNodeEvent")]
        public event EventHandler<System.EventArgs> RemoveNodeHandler;
        /// <summary>
        /// Raises the remove event for the right-clicked PersonView, then once for each other
        /// selected PersonView, so a person that is both hit and selected is sent once. When the
        /// menu gadget is not a PersonView, no remove is raised but the selection is still rebuilt.
        /// </summary>
        public void RemoveNode()
        {
            if (RemoveNodeHandler != null)
            {
                PersonView personView = this.currentContextMenu.Gadget as PersonView;
                if (null != personView)
                {
                    RemoveNodeHandler(personView, null);
                    // Subscribers may change the selection, so the loop walks a copy.
                    List<IGadget> gadgetList = this.selectedGadgets.ToList();
                    for (int i = 0; i < gadgetList.Count; ++i)
                    {
                        personView = gadgetList[i] as PersonView;
                        if (null != personView && personView != this.currentContextMenu.Gadget)
                        {
                            RemoveNodeHandler(personView, null);
                        }
                    }
                }
                this.UpdateSelectedItems();
            }
            // PersonViewGadgetsMoved is published even when no one subscribes to the remove event.
            this.PersonViewGadgetsMoved();
        }


        [EventPublication("MarkNodeSelection")]
        public event EventHandler<System.EventArgs> MarkNodeSelectionHandler;

        /// <summary>
        /// Sends the chosen BoxType under BOXTYPE with the hit gadget as sender. No selection
        /// rebuild follows, unlike the selection triggers.
        /// </summary>
        public void MarkNodeSelection(BoxType boxType)
        {
            if (MarkNodeSelectionHandler != null)
            {
                StringDictionaryEventArgs args = new StringDictionaryEventArgs();
                args.Add("BOXTYPE", boxType);
                MarkNodeSelectionHandler(this.currentContextMenu.Gadget, args);
            }
        }

        [EventPublication("UnmarkNodeSelection")]
        public event EventHandler<System.EventArgs> UnmarkNodeSelectionHandler;
        /// <summary>
        /// Sent with the hit gadget and null args; the selection list is left as it is.
        /// </summary>
        public void UnmarkNodeSelection()
        {
            if (UnmarkNodeSelectionHandler != null)
            {
                UnmarkNodeSelectionHandler(this.currentContextMenu.Gadget, null);
            }
        }

        [EventPublication("UnmarkAllNodes")]
        public event EventHandler<System.EventArgs> UnmarkAllNodesHandler;
        /// <summary>
        /// Sent with the hit gadget as sender even though it applies to all nodes.
        /// </summary>
        public void UnmarkAllNodes()
        {
            if (UnmarkAllNodesHandler != null)
            {
                UnmarkAllNodesHandler(this.currentContextMenu.Gadget, null);
            }
        }


        [EventPublication("SelectPersonAndDescendantsAndSpouses")]
        public event EventHandler<EventArgs> SelectPersonAndDescendantsAndSpousesHandler;
        private void SelectPersonAndDescendantsAndSpouses()
        {
            if (SelectPersonAndDescendantsAndSpousesHandler != null)
            {
                SelectPersonAndDescendantsAndSpousesHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("SelectAllInstancesOfThis")]
        public event EventHandler<EventArgs> SelectAllInstancesOfThisHandler;
        private void SelectAllInstancesOfThis()
        {
            if (SelectAllInstancesOfThisHandler != null)
            {
                SelectAllInstancesOfThisHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("SelectPersonAndNonspousalRelations")]
        public event EventHandler<EventArgs> SelectPersonAndNonspousalRelationsHandler;
        private void SelectPersonAndNonspousalRelations()
        {
            if (SelectPersonAndNonspousalRelationsHandler != null)
            {
                SelectPersonAndNonspousalRelationsHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("SelectPersonAndAllRelations")]
        public event EventHandler<EventArgs> SelectPersonAndAllRelationsHandler;
        private void SelectPersonAndAllRelations()
        {
            if (SelectPersonAndAllRelationsHandler != null)
            {
                SelectPersonAndAllRelationsHandler(this.currentContextMenu.Gadget, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("SelectPathBetweenNodes")]
        public event EventHandler<FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs> SelectPathBetweenNodesHandler;
        /// <summary>
        /// Supplies source and target only when exactly two gadgets are selected, taking them in
        /// selectedGadgets order. Otherwise the event carries empty args. Holding Control alone
        /// adds INCLUDE_PARENTS_SPOUSE set to true.
        /// </summary>
        private void SelectPathBetweenNodes()
        {
            if (SelectPathBetweenNodesHandler != null)
            {
                StringDictionaryEventArgs args = new StringDictionaryEventArgs();
                if (selectedGadgets.Count == 2)
                {
                    args.Add(EventArgConstants.SOURCE, selectedGadgets[0]);
                    args.Add(EventArgConstants.TARGET, selectedGadgets[1]);
                    // ModifierKeys must equal Control exactly, so Ctrl with Shift or Alt leaves
                    // the flag out.
                    if (ModifierKeys == Keys.Control)
                    {
                        args.Add(EventArgConstants.INCLUDE_PARENTS_SPOUSE, true);
                    }
                }
                SelectPathBetweenNodesHandler(this.currentContextMenu.Gadget, args);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("DeleteFromFileSelectedPersons")]
        public event EventHandler<FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs> DeleteFromFileSelectedPersonsHandler;
        /// <summary>
        /// Sent with this control as sender and null args; afterwards the selection list is rebuilt
        /// from the chart.
        /// </summary>
        private void DeleteFromFileSelectedPersons()
        {
            if (DeleteFromFileSelectedPersonsHandler != null)
            {
                DeleteFromFileSelectedPersonsHandler(this, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("DeleteFromFileAllPersonsInChart")]
        public event EventHandler<FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs> DeleteFromFileAllPersonsInChartHandler;
        private void DeleteFromFileAllPersonsInChart()
        {
            if (DeleteFromFileAllPersonsInChartHandler != null)
            {
                DeleteFromFileAllPersonsInChartHandler(this, null);
                this.UpdateSelectedItems();
            }
        }

        [EventPublication("ExportSelectedPersons")]
        public event EventHandler<FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs> ExportSelectedPersonsHandler;
        /// <summary>
        /// No selection rebuild follows an export.
        /// </summary>
        private void ExportSelectedPersons()
        {
            if (ExportSelectedPersonsHandler != null)
            {
                ExportSelectedPersonsHandler(this, null);
            }
        }

        [EventPublication("ExportAllPersonsInChart")]
        public event EventHandler<FTM.Charting.Shared.Containers.EventArgs.StringDictionaryEventArgs> ExportAllPersonsInChartHandler;
        private void ExportAllPersonsInChart()
        {
            if (ExportAllPersonsInChartHandler != null)
            {
                ExportAllPersonsInChartHandler(this, null);
            }
        }

        [EventPublication("ResetChartImage")]
        public event EventHandler<GadgetEventArgs> ResetChartImageHandler;
        /// <summary>
        /// The image publishers send this control as sender and the image inside GadgetEventArgs;
        /// ProcessImageGadgets calls them once per image.
        /// </summary>
        public void ResetChartImage(IGadget imageGadget)
        {
            if (null != this.ResetChartImageHandler)
            {
                GadgetEventArgs eventArgs = new GadgetEventArgs(imageGadget); 
                this.ResetChartImageHandler(this, eventArgs);
            }
        }

        [EventPublication("MoveToFrontChartImage")]
        public event EventHandler<GadgetEventArgs> MoveToFrontChartImageHandler;
        public void MoveToFrontChartImage(IGadget imageGadget)
        {
            if (null != this.MoveToFrontChartImageHandler)
            {
                GadgetEventArgs eventArgs = new GadgetEventArgs(imageGadget); 
                this.MoveToFrontChartImageHandler(this, eventArgs);
            }
        }

        [EventPublication("MoveForwardChartImage")]
        public event EventHandler<GadgetEventArgs> MoveForwardChartImageHandler;
        public void MoveForwardChartImage(IGadget imageGadget)
        {
            if (null != this.MoveForwardChartImageHandler)
            {
                GadgetEventArgs eventArgs = new GadgetEventArgs(imageGadget); 
                this.MoveForwardChartImageHandler(this, eventArgs);
            }
        }

        [EventPublication("MoveBackwardChartImage")]
        public event EventHandler<GadgetEventArgs> MoveBackwardChartImageHandler;
        public void MoveBackwardChartImage(IGadget imageGadget)
        {
            if (null != this.MoveBackwardChartImageHandler) 
            {
                GadgetEventArgs eventArgs = new GadgetEventArgs(imageGadget); 
                this.MoveBackwardChartImageHandler(this, eventArgs);
            }
        }

        [EventPublication("MoveToBackChartImage")]
        public event EventHandler<GadgetEventArgs> MoveToBackChartImageHandler;
        public void MoveToBackChartImage(IGadget imageGadget)
        {
            if (null != this.MoveToBackChartImageHandler)
            {
                GadgetEventArgs eventArgs = new GadgetEventArgs(imageGadget); 
                this.MoveToBackChartImageHandler(this, eventArgs);
            }
        }

        [EventPublication("DeleteChartImage")]
        public event EventHandler<GadgetEventArgs> DeleteChartImageHandler;
        /// <summary>
        /// Removes the image from the local selection before raising the event, so a later pass
        /// over selectedGadgets does not reach it. The removal happens even when nobody subscribes.
        /// </summary>
        public void DeleteChartImage(IGadget imageGadget)
        {
            if (this.selectedGadgets.Contains(imageGadget)) {
                this.selectedGadgets.Remove(imageGadget);
            }
            if (null != this.DeleteChartImageHandler)
            {
                GadgetEventArgs eventArgs = new GadgetEventArgs(imageGadget); 
                this.DeleteChartImageHandler(this, eventArgs);
            }
        }

        [EventPublication("ChangeChartImagePosition")]
        public event EventHandler<GadgetEventArgs> ChangeChartImagePositionHandler;
        /// <summary>
        /// Adds the new layout under LAYOUTPOSITION.
        /// </summary>
        public void ChangeChartImagePosition(ImageGadget imageGadget, LayoutPosition layoutPosition)
        {
            if (null != this.ChangeChartImagePositionHandler)
            {
                GadgetEventArgs eventArgs = new GadgetEventArgs(imageGadget);
                eventArgs.Add("LAYOUTPOSITION", layoutPosition);
                this.ChangeChartImagePositionHandler(this, eventArgs);
            }
        }

        [EventPublication("ChangeChartImageBorder")]
        public event EventHandler<GadgetEventArgs> ChangeChartImageBorderHandler;
        /// <summary>
        /// Adds the new border under IMAGEGADGETBORDER.
        /// </summary>
        public void ChangeChartImageBorder(ImageGadget imageGadget, ImageGadgetBorder border)
        {
            if (null != this.ChangeChartImageBorderHandler)
            {
                GadgetEventArgs eventArgs = new GadgetEventArgs(imageGadget);
                eventArgs.Add("IMAGEGADGETBORDER", border);
                this.ChangeChartImageBorderHandler(this, eventArgs);
            }
        }

        [EventPublication("DeleteTextGadget")]
        public event EventHandler<GadgetEventArgs> DeleteTextGadgetHandler;

        /// <summary>
        /// Same order as DeleteChartImage: deselect locally, then publish.
        /// </summary>
        public void DeleteTextGadget(IGadget textGadget)
        {
            if (this.selectedGadgets.Contains(textGadget)) {
                this.selectedGadgets.Remove(textGadget);
            }

            if (null != this.DeleteTextGadgetHandler) {
                GadgetEventArgs eventArgs = new GadgetEventArgs(textGadget);
                this.DeleteTextGadgetHandler(this, eventArgs);
            }
        }

        [EventPublication("MoveToFrontTextGadget")]
        public event EventHandler<GadgetEventArgs> MoveToFrontTextGadgetHandler;

        /// <summary>
        /// The text z-order publishers mirror the image ones, sending the text gadget in
        /// GadgetEventArgs with this control as sender.
        /// </summary>
        public void MoveToFrontTextGadget(IGadget textGadget)
        {
            if (null != this.MoveToFrontTextGadgetHandler)
            {
                GadgetEventArgs eventArgs = new GadgetEventArgs(textGadget);
                this.MoveToFrontTextGadgetHandler(this, eventArgs);
            }
        }

        [EventPublication("MoveForwardTextGadget")]
        public event EventHandler<GadgetEventArgs> MoveForwardTextGadgetHandler;

        public void MoveForwardTextGadget(IGadget textGadget)
        {
            if (null != MoveForwardTextGadgetHandler) {
                GadgetEventArgs eventArgs = new GadgetEventArgs(textGadget);
                this.MoveForwardTextGadgetHandler(this, eventArgs);
            }
        }
        
        [EventPublication("MoveBackwardTextGadget")]
        public event EventHandler<GadgetEventArgs> MoveBackwardTextGadgetHandler;

        public void MoveBackwardTextGadget(IGadget textGadget)
        {
            if (null != MoveBackwardTextGadgetHandler) {
                GadgetEventArgs eventArgs = new GadgetEventArgs(textGadget);
                this.MoveBackwardTextGadgetHandler(this, eventArgs);
            }
        }

        [EventPublication("MoveToBackTextGadget")]
        public event EventHandler<GadgetEventArgs> MoveToBackTextGadgetHandler;

        public void MoveToBackTextGadget(IGadget textGadget)
        {
            if (null != MoveToBackTextGadgetHandler) {
                GadgetEventArgs eventArgs = new GadgetEventArgs(textGadget);
                this.MoveToBackTextGadgetHandler(this, eventArgs);
            }
        }

        #endregion

        #region Event subscriptions

        /// <summary>
        /// Scrolls to the PersonView passed under PERSONVIEW. Its bounds are mapped from the middle
        /// view to chart space, then through a zoomed Graphics into device-relative coordinates.
        /// With Control held the view always recentres on the person; otherwise it scrolls only
        /// when the person is not already fully inside Canvas.
        /// </summary>
        [EventSubscription("ScrollToChartNode", Thread = ThreadOption.UserInterface)]
        public void OnScrollToChartNodeEvent(object sender, StringDictionaryEventArgs args)
        {
            PersonView personView = null;
            if (args.ContainsKey(EventArgConstants.PERSONVIEW))
            {
                personView = args[EventArgConstants.PERSONVIEW] as PersonView;
            }


            // Need to convert from the nodes space, to the chart space, to the gadgets space, ...
            Page page = this.metaChart.FindPageWithGadget(personView);
            // The bounds are in middle-view space, the same space PageSpaceToClient starts from.
            RectangleF rectangle = personView.Bounds;
            if (null != page)
            {
                rectangle = ((FTM.Charting.Shared.Gadgets.BaseGadget)page.MiddleView).MapToParentSpace(rectangle);
                rectangle = ((FTM.Charting.Shared.Gadgets.BaseGadget)page).MapMyContentSpaceToMySpace(rectangle);
                rectangle = ((FTM.Charting.Shared.Gadgets.BaseGadget)page).MapToParentSpace(rectangle);

                #region graphics setup
                if (null != this.originControl)
                {
                    Graphics graphics = this.originControl.CreateGraphics();
                    // Unit and zoom are set directly on a fresh Graphics, so the mapping matches
                    // the painted scale.
                    graphics.PageUnit = this.originControl.ChartOptions.GraphicsUnit;
                    graphics.ScaleTransform(this.originControl.ChartOptions.Zoom.Width, this.originControl.ChartOptions.Zoom.Height);
                    #endregion

                    // now map rectangle into device space
                    rectangle = MatrixUtils.TransformRectangle(graphics.Transform, rectangle);
                    rectangle = GraphicsUtils.TransformRectangle(graphics, CoordinateSpace.Device, CoordinateSpace.Page, rectangle);

                    // ModifierKeys must be exactly Control to force the unclamped recentre.
                    if (ModifierKeys == Keys.Control)
                    {
                        this.ScrollToLocation(rectangle.Location);
                    }
                    else
                    {
                        // simulate clicking on the person ...
                        // first decrease down for the page's origin in the big frame of the page
                        RectangleF visibleRectangle = rectangle;
                        // Subtracting the origin offsets makes chart coordinates comparable with
                        // Canvas. Example: a person at x 1500 with OriginX 1200 is tested at x
                        // 300.
                        visibleRectangle.X -= this.OriginControl.OriginX;
                        visibleRectangle.Y -= this.OriginControl.OriginY;
                        Rectangle rect = GraphicsUtils.ConvertRectangle(visibleRectangle);
                        if (!this.Canvas.Contains(rect))
                        {
                            // The capped scroll keeps the requested position below the scroll
                            // maximum minus one page.
                            this.ScrollToLocationWithoutDynamicBounds(rectangle.Location);
                        }
                    }
                }
            }
        }
        #endregion

        #region Event Handler

        /// <summary>
        /// Selects the PersonViews listed under PERSONVIEWS. The presence of a DESELECTALL key
        /// clears the selection first, whatever its value. A missing or empty list still allows the
        /// deselect but skips the repaint.
        /// </summary>
        [EventSubscription("SelectThesePersonsViewEvent", Thread = ThreadOption.UserInterface)]
        public void SelectThesePersonsViewEventHandler(Object sender, StringDictionaryEventArgs args)
        {
            List<PersonView> personViews = null;
            if (args.ContainsKey("PERSONVIEWS"))
            {
                personViews = args["PERSONVIEWS"] as List<PersonView>;
            }
            if (args.ContainsKey("DESELECTALL"))
            {
                this.DeselectAllNodes();
            }
            // Only the gadgets' Selected flags are set here; the list of selected gadgets is not
            // rebuilt by this handler.
            if (null != personViews && personViews.Count > 0)
            {
                foreach (IGadget personView in personViews)
                {
                    personView.Selected = true;
                }
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// Marks the gadget under GADGET as selected, rebuilds the selection list from the chart
        /// and repaints. A missing key or a value that is not a gadget is ignored.
        /// </summary>
        [EventSubscription("SelectedGadget", Thread = ThreadOption.UserInterface)]
        public void SelectGadgetEventHandler(Object sender, StringDictionaryEventArgs args)
        {
            IGadget selectGadget = null;
            if (args.ContainsKey("GADGET"))
            {
                selectGadget = args["GADGET"] as IGadget;
            }
            if (null != selectGadget)
            {
                selectGadget.Selected = true;
                this.UpdateSelectedItems();
                this.Invalidate(true);
            }
        }

        /// <summary>
        /// Lets other views ask for a selection rebuild after they have changed Selected flags
        /// themselves.
        /// </summary>
        [EventSubscription("UpdateSelectedGadgets", Thread = ThreadOption.UserInterface)]
        public void UpdateSelectedGadgetEventHandler(Object sender, StringDictionaryEventArgs args)
        {
            this.UpdateSelectedItems();
            this.Invalidate(true);
        }

        #endregion

        /// <summary>
        /// Handles single-click actions carrying a LOCATION by scrolling vertically, so that point
        /// sits in the middle of the canvas; the horizontal scroll is untouched. Example: LOCATION
        /// y 900 with a 400-pixel-high canvas sets the vertical scroll to 700.
        /// </summary>
        public override void ActionListener(Object sender, System.EventArgs ea)
        {
            SingleClickActionEventArgs scs = ea as SingleClickActionEventArgs;
            if (null != scs && scs.Keys.Contains("LOCATION"))
            {
                Point point = GraphicsUtils.ConvertPoint((PointF)scs["LOCATION"]);
                int halfHeight = this.Canvas.Height / 2;
                point.Y -= halfHeight;

                ScrollVValue = point.Y;
            }
        }

        /// <summary>
        /// Centres the view on location in both axes, without capping. Example: (1000, 800) with a
        /// 600 by 400 canvas sets the horizontal scroll to 700 and the vertical scroll to 600.
        /// </summary>
        private void ScrollToLocation(PointF location)
        {
            Point point = GraphicsUtils.ConvertPoint(location);
            #region center vertically
            int halfHeight = this.Canvas.Height / 2;
            point.Y -= halfHeight;

            ScrollVValue = point.Y;
            #endregion 

            #region center horizontally
            int halfWidth = this.Canvas.Width / 2;
            point.X -= halfWidth;

            ScrollHValue = point.X;
            #endregion
            this.originControl.Invalidate();
        }

        /// <summary>
        /// Same centring, but each value is capped at the scroll maximum minus one large change.
        /// </summary>
        private void ScrollToLocationWithoutDynamicBounds(PointF location)
        {
            Point point = GraphicsUtils.ConvertPoint(location);
            #region center vertically
            int halfHeight = this.Canvas.Height / 2;
            point.Y -= halfHeight;
            // Example: a vertical target of 600 with ScrollMax.Height 900 and VScrollLargeChange
            // 400 becomes 500.
            point.Y = Math.Min(point.Y, this.ScrollMax.Height - this.VScrollLargeChange);

            ScrollVValue = point.Y;
            #endregion 

            #region center horizontally
            int halfWidth = this.Canvas.Width / 2;
            point.X -= halfWidth;
            point.X = Math.Min(point.X, this.ScrollMax.Width - this.HScrollLargeChange);

            ScrollHValue = point.X;
            #endregion
            this.originControl.Invalidate();
        }

        /// <summary>
        /// False when there is no data service or it is read-only. It gates the delete, mark,
        /// insert, image, text and edit items, and keyboard deletion.
        /// </summary>
        public bool DataBaseIsEditable
        {
            get { return this.dataManager != null && !this.dataManager.IsReadOnly; }
        }

        /// <summary>
        /// Edits a gadget only when the database is editable. A PersonView with a Person is handed
        /// to MessagePumper.EditPerson. A text gadget opens EditTextView modally, and only an OK
        /// result changes its text and publishes ChartChanged. Other gadget types are ignored.
        /// </summary>
        public void EditGadget(IGadget gadget)
        {
            if (this.DataBaseIsEditable) {
                if (gadget is PersonView) {
                    PersonView personView = gadget as PersonView;
                    if (null != personView && null != personView.Person ) {
                        MessagePumper.EditPerson(this._workItem, personView.Person);
                    }
                } else if (gadget is BasicTextAnywhereView) {
                    BasicTextAnywhereView textWidget = gadget as BasicTextAnywhereView;
                    if (null != textWidget) {
                        EditTextView etv = new FTM.UI.PublishModule.Views.Dialogs.EditTextView(textWidget);
                        DialogResult result = etv.ShowDialog();
                        if (result == DialogResult.OK) {
                            textWidget.Text = etv.ResultText;
                            this.PublishChartChanged();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Timer-driven hover detection over the whole control. Once a full interval has passed
        /// since the last sample, it checks whether the cursor has stayed nearly still and has not
        /// already raised a hover there, and if so raises OnMouseHover.
        /// </summary>
        public void MouseHoverTimerCallback(object sender, EventArgs e)
        {
            // figure out if we've moved our tick count enough to process a hover event
            Int64 diff = DateTime.Now.Ticks;
            // Ticks are 100 ns, so TotalMilliseconds gives the time since the last sample.
            TimeSpan delta = new TimeSpan(diff - this.lastHoverTick);
            if (delta.TotalMilliseconds >= this.timeToProcessHover)
            {
                // see if we've moved reasonably enough
                Point newPoint = Cursor.Position;
                // A position that already raised a hover is skipped, so a cursor resting in one
                // place raises one hover.
                if (!newPoint.Equals(lastHoverPointHandled))
                {
                    int deltaX = Math.Abs(newPoint.X - lastHoverPoint.X);
                    int deltaY = Math.Abs(newPoint.Y - lastHoverPoint.Y);
                    // A hover needs less than 5 pixels of movement on both axes since the previous
                    // sample. Example: samples (100, 100) then (103, 104) qualify; (100, 100) then
                    // (106, 100) do not.
                    if (deltaX < 5 && deltaY < 5)
                    {
                        // simulate a mouse hover over the proper control ...
                        this.lastHoverPointHandled = newPoint;
                        this.OnMouseHover(e);
                        TimeSpan processingTime = new TimeSpan(DateTime.Now.Ticks - diff);
                        // The interval adapts to the cost of a hover. If OnMouseHover took 40 ms,
                        // the next sample is due after 40 ms instead of 320.
                        this.timeToProcessHover = processingTime.TotalMilliseconds;
                    }
                }

                // The sample point and time move on only after a full interval has passed, so
                // shorter timer ticks are ignored.
                this.lastHoverPoint = newPoint;
                this.lastHoverTick = DateTime.Now.Ticks;
            }
        }

        /// <summary>
        /// callback from a single click bound ... simulate clicking on the control
        /// </summary>
        public void SingleClickCallBack(object sender, EventArgs e)
        {
            // MainMouseButtonDown passes this callback to TakeAction. When the clicked PersonView
            // ends up selected, it is published under PERSONVIEW through PersonViewSelected.
            PersonView pv = sender as PersonView;
            if (null != pv && pv.Selected)
            {
                StringDictionaryEventArgs args = new StringDictionaryEventArgs();
                args.Add(EventArgConstants.PERSONVIEW, pv);
                this.PersonViewSelected(args);
            }
        }

        #region event publication

        /// <summary>
        /// Carries the args built by SingleClickCallBack, with this control as sender.
        /// </summary>
        [EventPublication("PersonViewSelectedEvent")]
        public event EventHandler<System.EventArgs> PersonViewSelectedHandler;
        /// <summary>
        /// have somebody select the specified person view ...
        /// </summary>
        public void PersonViewSelected(StringDictionaryEventArgs args)
        {
            if (this.PersonViewSelectedHandler != null)
            {
                this.PersonViewSelectedHandler(this, args);
            }
        }

        #endregion

        [EventPublication("PrintPage")]
        public event EventHandler<System.EventArgs> PrintPageHandler;
        /// <summary>
        /// Carries the page number in EventArgs&lt;int&gt;; printThisPageToolStripMenuItem_Click
        /// supplies it from hitPage.
        /// </summary>
        public void PrintPage(EventArgs<int> args)
        {
            if (null != this.PrintPageHandler) {
                this.PrintPageHandler(this, args);
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/AddChartImage")]
        public event EventHandler<StringDictionaryEventArgs> AddChartImageEvent;
        /// <summary>
        /// Subscribers receive the chosen file under IMAGEFILENAME.
        /// </summary>
        public void PublishAddChartImage(string imageFileName)
        {
            if (null != AddChartImageEvent) {
                StringDictionaryEventArgs eventArgs = new StringDictionaryEventArgs();
                eventArgs.Add(EventArgConstants.IMAGEFILENAME, imageFileName);
                this.AddChartImageEvent(this, eventArgs);
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/AddText")]
        public event EventHandler<StringDictionaryEventArgs> AddChartTextEvent;
        /// <summary>
        /// Raised with null args. The selection list is rebuilt afterwards, but only when a
        /// subscriber exists.
        /// </summary>
        public void PublishAddChartText()
        {
            if (null != AddChartTextEvent) {
                AddChartTextEvent(this, null);
                this.UpdateSelectedItems();
            }
        }

        private void printThisPageToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Needs hitPage from the last press; with no hit page nothing is printed.
            if (null != this.hitPage) {
                EventArgs<int> eventArgs = new EventArgs<int>(this.hitPage.PageNumber);
                this.PrintPage(eventArgs);
            }
        }

        private void insertImageFromMediaCollectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing is added when the dialog returns no media or a media item without a file
            // name.
            IMedia media = ChartUtilities.ShowFindMediaDialog(this._workItem);
            if (null != media && null != media.Filename) {
                PublishAddChartImage(media.Filename);
            }
        }

        private void insertImageFromFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Nothing is added when the browse dialog returns null.
            String imageFilename = ChartUtilities.ShowImageBrowseDialog(this._workItem);
            if (null != imageFilename) {
                PublishAddChartImage(imageFilename);
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/AlignImages")]
        public event EventHandler<StringDictionaryEventArgs> AlignImagesEvent;
        /// <summary>
        /// Sends the alignment and a copy of the whole selection, including non-image gadgets. It
        /// then publishes ChartChanged and invalidates every page, but only when a subscriber
        /// exists.
        /// </summary>
        public void PublishAlignImages(ImageGadgetAlignment alignment)
        {
            if (null != AlignImagesEvent) {
                StringDictionaryEventArgs eventArgs = new StringDictionaryEventArgs();
                eventArgs.Add(EventArgConstants.IMAGE_ALIGNMENT, alignment);
                // ToList gives subscribers their own list, so changes to selectedGadgets during
                // handling do not affect it.
                eventArgs.Add(EventArgConstants.SELECTED_GADGETS, this.selectedGadgets.ToList());
                this.AlignImagesEvent(this, eventArgs);
                this.PublishChartChanged();
                this.MetaChart.InvalidateAllPages();
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/MakeImagesSameSize")]
        public event EventHandler<StringDictionaryEventArgs> MakeImagesSameSizeEvent;
        /// <summary>
        /// Same as PublishAlignImages but without an alignment value.
        /// </summary>
        public void PublishMakeImagesSameSize()
        {
            if (null != MakeImagesSameSizeEvent) {
                StringDictionaryEventArgs eventArgs = new StringDictionaryEventArgs();
                eventArgs.Add(EventArgConstants.SELECTED_GADGETS, this.selectedGadgets.ToList());
                this.MakeImagesSameSizeEvent(this, eventArgs);
                this.PublishChartChanged();
                this.MetaChart.InvalidateAllPages();
            }
        }
        /// <summary>
        /// The alignment items differ only in the ImageGadgetAlignment they publish.
        /// </summary>
        private void topAlignmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PublishAlignImages(ImageGadgetAlignment.Top);
        }

        private void bottomAlignmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PublishAlignImages(ImageGadgetAlignment.Bottom);
        }

        private void leftAlignmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PublishAlignImages(ImageGadgetAlignment.Left);
        }

        private void rightAlignmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PublishAlignImages(ImageGadgetAlignment.Right);
        }

        private void centerAlignmentToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PublishAlignImages(ImageGadgetAlignment.Center);
        }

        private void makeSameSizeToolStripMenuItem_Click(object sender, EventArgs e)
        {
            PublishMakeImagesSameSize();
        }

        private void insertTextGadgetToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.PublishAddChartText();
        }

        /// <summary>
        /// The text z-order and delete items all announce moved gadgets through ProcessTextGadgets.
        /// </summary>
        private void moveTextGadgetToFrontToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessTextGadgets(sender, e, MoveToFrontTextGadget, true);
        }

        private void moveTextGadgetForwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessTextGadgets(sender, e, this.MoveForwardTextGadget, true);
        }

        private void moveTextGadgetBackwardToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessTextGadgets(sender, e, this.MoveBackwardTextGadget, true);
        }

        private void moveTextGadgetToBackToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessTextGadgets(sender, e, this.MoveToBackTextGadget, true);
        }

        private void deleteTextGadgetAndSelectedTextGadgetsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.ProcessTextGadgets(sender, e, this.DeleteTextGadget, true);
        }

        private void editTextBoxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // EditGadget runs for the hit text box and for each other selected text box, so
            // several selected boxes open one dialog each in turn.
            this.ProcessTextGadgets(sender, e, this.EditGadget, true);
        }

        #region dispose and initialize

        /// <summary>
        /// Teardown runs even when disposing is false; only the designer components depend on
        /// disposing.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }

            // originControl is unhooked from metaChart before metaChart is disposed.
            TearDownOriginControl();
            if (gadgetBounds != null)
            {
                gadgetBounds.Clear();
                gadgetBounds = null;
            }
            if (null != selectedGadgets)
            {
                selectedGadgets.Clear();
                selectedGadgets = null;
            }
            if (null != metaChart)
            {
                this.metaChart.Dispose();
                this.metaChart = null;
            }
            if (dragster != null)
            {
                dragster.Dispose();
                dragster = null;
            }
            // The hover timer handler is removed before the base class disposes.
            MouseHoverTimer.Tick -= new EventHandler(MouseHoverTimerCallback);
            base.Dispose(disposing);
        }

        /// <summary>
        /// Designer-generated. It builds the five GadgetContextMenu instances and their items,
        /// wires every originControl input event to the handlers above, wires each menu's Opening
        /// to contextMenuStrip_Opening, and applies localized text from resources. Several
        /// page-or-chart items share click handlers with the person menu. The generation-label menu
        /// routes its click through the strip's own Click event rather than through an item.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PageScrollster));
            this.contextMenuStripPersonView = new FTM.UI.PublishModule.Views.Controls.GadgetContextMenu(this.components);
            this.selectPersonMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectPersonAndAllAncestorsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectPersonAndAllDescendantsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectPersonAndAllDescendantsAndSpousesMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllInstancesOfThisMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectPersonAndNonspousalRelationsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectPersonAndAllRelationsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectGenerationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectGeneartionAndAllPreviousGenerationsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectAllButThisMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invertSelectionMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.removePersonMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator5 = new System.Windows.Forms.ToolStripSeparator();
            this.markSelectedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markSelectedSubMenu_Marking1 = new System.Windows.Forms.ToolStripMenuItem();
            this.markSelectedSubMenu_Marking2 = new System.Windows.Forms.ToolStripMenuItem();
            this.markSelectedSubMenu_Marking3 = new System.Windows.Forms.ToolStripMenuItem();
            this.unmarkSelectedMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unmarkAllMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.selectPathMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator8 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteFromFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFromFileMenuItem_SelectedPersons = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFromFileMenuItem_AllPersonsInChart = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem_SelectedPersons = new System.Windows.Forms.ToolStripMenuItem();
            this.exportMenuItem_EntireChart = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator6 = new System.Windows.Forms.ToolStripSeparator();
            this.printThisPageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripPageOrChart = new FTM.UI.PublishModule.Views.Controls.GadgetContextMenu(this.components);
            this.selectAll_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.invertSelection_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.mark_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.marking1_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.marking2_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.marking3_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unmarkAll__PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteFromFile_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFromFileSelectedPersons_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFromFileAllPersonsInChart_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.export_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportSelectedPersons_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportEntireChart_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.printThisPage_PageOrChartMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator10 = new System.Windows.Forms.ToolStripSeparator();
            this.insertFromMediaCollectionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.insertFromFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator12 = new System.Windows.Forms.ToolStripSeparator();
            this.insertTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuImageGadget = new FTM.UI.PublishModule.Views.Controls.GadgetContextMenu(this.components);
            this.resetImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator7 = new System.Windows.Forms.ToolStripSeparator();
            this.moveToFrontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveForwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveBackwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveToBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator9 = new System.Windows.Forms.ToolStripSeparator();
            this.layoutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.centerToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.stretchToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.zoomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.topToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.borderToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.noneToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.singleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.doubleToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.alignmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.topAlignmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.bottomAlignmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.leftAlignmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.rightAlignmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.centerAlignmentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.makeSameSizeToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator11 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteImageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripGenerationLabels = new FTM.UI.PublishModule.Views.Controls.GadgetContextMenu(this.components);
            this.selectGenerationToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripTextGadgets = new FTM.UI.PublishModule.Views.Controls.GadgetContextMenu(this.components);
            this.editTextBoxToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator14 = new System.Windows.Forms.ToolStripSeparator();
            this.moveTextGadgetToFrontToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveTextGadgetForwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveTextGadgetBackwardToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.moveTextGadgetToBackToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator13 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteTextAndSelectedTextToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStripPersonView.SuspendLayout();
            this.contextMenuStripPageOrChart.SuspendLayout();
            this.contextMenuImageGadget.SuspendLayout();
            this.contextMenuStripGenerationLabels.SuspendLayout();
            this.contextMenuStripTextGadgets.SuspendLayout();
            this.SuspendLayout();
            // 
            // originControl
            // 
            this.originControl.KeyDown += new System.Windows.Forms.KeyEventHandler(this.originControl_KeyDown);
            this.originControl.KeyUp += new System.Windows.Forms.KeyEventHandler(this.originControl_KeyUp);
            this.originControl.MouseClick += new System.Windows.Forms.MouseEventHandler(this.originControl_MouseClick);
            this.originControl.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.originControl_MouseDoubleClick);
            this.originControl.MouseDown += new System.Windows.Forms.MouseEventHandler(this.originControl_MouseDown);
            this.originControl.MouseEnter += new System.EventHandler(this.originControl_MouseEnter);
            this.originControl.MouseLeave += new System.EventHandler(this.originControl_MouseLeave);
            this.originControl.MouseHover += new System.EventHandler(this.originControl_MouseHover);
            this.originControl.MouseMove += new System.Windows.Forms.MouseEventHandler(this.originControl_MouseMove);
            this.originControl.MouseUp += new System.Windows.Forms.MouseEventHandler(this.originControl_MouseUp);
            // 
            // contextMenuStripPersonView
            // 
            this.contextMenuStripPersonView.Gadget = null;
            this.contextMenuStripPersonView.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectPersonMenuItem,
            this.selectPersonAndAllAncestorsMenuItem,
            this.selectPersonAndAllDescendantsMenuItem,
            this.selectPersonAndAllDescendantsAndSpousesMenuItem,
            this.selectAllInstancesOfThisMenuItem,
            this.selectPersonAndNonspousalRelationsMenuItem,
            this.selectPersonAndAllRelationsMenuItem,
            this.selectGenerationMenuItem,
            this.selectGeneartionAndAllPreviousGenerationsMenuItem,
            this.selectAllMenuItem,
            this.selectAllButThisMenuItem,
            this.invertSelectionMenuItem,
            this.toolStripSeparator4,
            this.removePersonMenuItem,
            this.toolStripSeparator5,
            this.markSelectedMenuItem,
            this.unmarkSelectedMenuItem,
            this.unmarkAllMenuItem,
            this.selectPathMenuItem,
            this.toolStripSeparator8,
            this.deleteFromFileMenuItem,
            this.exportMenuItem,
            this.toolStripSeparator6,
            this.printThisPageMenuItem});
            this.contextMenuStripPersonView.Name = "contextMenuStripPersonSelector";
            resources.ApplyResources(this.contextMenuStripPersonView, "contextMenuStripPersonView");
            this.contextMenuStripPersonView.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // selectPersonMenuItem
            // 
            this.selectPersonMenuItem.Name = "selectPersonMenuItem";
            resources.ApplyResources(this.selectPersonMenuItem, "selectPersonMenuItem");
            this.selectPersonMenuItem.Click += new System.EventHandler(this.selectPersonMenuItem_Click);
            // 
            // selectPersonAndAllAncestorsMenuItem
            // 
            this.selectPersonAndAllAncestorsMenuItem.Name = "selectPersonAndAllAncestorsMenuItem";
            resources.ApplyResources(this.selectPersonAndAllAncestorsMenuItem, "selectPersonAndAllAncestorsMenuItem");
            this.selectPersonAndAllAncestorsMenuItem.Click += new System.EventHandler(this.selectPersonAndAllAncestorsToolStripMenuItem_Click);
            // 
            // selectPersonAndAllDescendantsMenuItem
            // 
            this.selectPersonAndAllDescendantsMenuItem.Name = "selectPersonAndAllDescendantsMenuItem";
            resources.ApplyResources(this.selectPersonAndAllDescendantsMenuItem, "selectPersonAndAllDescendantsMenuItem");
            this.selectPersonAndAllDescendantsMenuItem.Click += new System.EventHandler(this.selectPersonAndAllDescendantsToolStripMenuItem_Click);
            // 
            // selectPersonAndAllDescendantsAndSpousesMenuItem
            // 
            this.selectPersonAndAllDescendantsAndSpousesMenuItem.Name = "selectPersonAndAllDescendantsAndSpousesMenuItem";
            resources.ApplyResources(this.selectPersonAndAllDescendantsAndSpousesMenuItem, "selectPersonAndAllDescendantsAndSpousesMenuItem");
            this.selectPersonAndAllDescendantsAndSpousesMenuItem.Click += new System.EventHandler(this.selectPersonAndAllDescendantsAndSpousesMenuItem_Click);
            // 
            // selectAllInstancesOfThisMenuItem
            // 
            this.selectAllInstancesOfThisMenuItem.Name = "selectAllInstancesOfThisMenuItem";
            resources.ApplyResources(this.selectAllInstancesOfThisMenuItem, "selectAllInstancesOfThisMenuItem");
            this.selectAllInstancesOfThisMenuItem.Click += new System.EventHandler(this.selectAllInstancesOfThisMenuItem_Click);
            // 
            // selectPersonAndNonspousalRelationsMenuItem
            // 
            this.selectPersonAndNonspousalRelationsMenuItem.Name = "selectPersonAndNonspousalRelationsMenuItem";
            resources.ApplyResources(this.selectPersonAndNonspousalRelationsMenuItem, "selectPersonAndNonspousalRelationsMenuItem");
            this.selectPersonAndNonspousalRelationsMenuItem.Click += new System.EventHandler(this.selectPersonAndNonspousalRelationsMenuItem_Click);
            // 
            // selectPersonAndAllRelationsMenuItem
            // 
            this.selectPersonAndAllRelationsMenuItem.Name = "selectPersonAndAllRelationsMenuItem";
            resources.ApplyResources(this.selectPersonAndAllRelationsMenuItem, "selectPersonAndAllRelationsMenuItem");
            this.selectPersonAndAllRelationsMenuItem.Click += new System.EventHandler(this.selectPersonAndAllRelationsToolStripMenuItem_Click);
            // 
            // selectGenerationMenuItem
            // 
            this.selectGenerationMenuItem.Name = "selectGenerationMenuItem";
            resources.ApplyResources(this.selectGenerationMenuItem, "selectGenerationMenuItem");
            this.selectGenerationMenuItem.Click += new System.EventHandler(this.selectGenerationToolStripMenuItem_Click);
            // 
            // selectGeneartionAndAllPreviousGenerationsMenuItem
            // 
            this.selectGeneartionAndAllPreviousGenerationsMenuItem.Name = "selectGeneartionAndAllPreviousGenerationsMenuItem";
            resources.ApplyResources(this.selectGeneartionAndAllPreviousGenerationsMenuItem, "selectGeneartionAndAllPreviousGenerationsMenuItem");
            this.selectGeneartionAndAllPreviousGenerationsMenuItem.Click += new System.EventHandler(this.selectGenerationAndAllPreviousGenerationsToolStripMenuItem_Click);
            // 
            // selectAllMenuItem
            // 
            this.selectAllMenuItem.Name = "selectAllMenuItem";
            resources.ApplyResources(this.selectAllMenuItem, "selectAllMenuItem");
            this.selectAllMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // selectAllButThisMenuItem
            // 
            this.selectAllButThisMenuItem.Name = "selectAllButThisMenuItem";
            resources.ApplyResources(this.selectAllButThisMenuItem, "selectAllButThisMenuItem");
            this.selectAllButThisMenuItem.Click += new System.EventHandler(this.selectAllButThisToolStripMenuItem_Click);
            // 
            // invertSelectionMenuItem
            // 
            this.invertSelectionMenuItem.Name = "invertSelectionMenuItem";
            resources.ApplyResources(this.invertSelectionMenuItem, "invertSelectionMenuItem");
            this.invertSelectionMenuItem.Click += new System.EventHandler(this.invertSelectionToolStripMenuItem_Click);
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // removePersonMenuItem
            // 
            this.removePersonMenuItem.Name = "removePersonMenuItem";
            resources.ApplyResources(this.removePersonMenuItem, "removePersonMenuItem");
            this.removePersonMenuItem.Click += new System.EventHandler(this.removePersonToolStripMenuItem_Click);
            // 
            // toolStripSeparator5
            // 
            this.toolStripSeparator5.Name = "toolStripSeparator5";
            resources.ApplyResources(this.toolStripSeparator5, "toolStripSeparator5");
            // 
            // markSelectedMenuItem
            // 
            this.markSelectedMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.markSelectedSubMenu_Marking1,
            this.markSelectedSubMenu_Marking2,
            this.markSelectedSubMenu_Marking3});
            this.markSelectedMenuItem.Name = "markSelectedMenuItem";
            resources.ApplyResources(this.markSelectedMenuItem, "markSelectedMenuItem");
            this.markSelectedMenuItem.Click += new System.EventHandler(this.markSelectedToolStripMenuItem_Click);
            // 
            // markSelectedSubMenu_Marking1
            // 
            this.markSelectedSubMenu_Marking1.CheckOnClick = true;
            this.markSelectedSubMenu_Marking1.Name = "markSelectedSubMenu_Marking1";
            resources.ApplyResources(this.markSelectedSubMenu_Marking1, "markSelectedSubMenu_Marking1");
            this.markSelectedSubMenu_Marking1.Click += new System.EventHandler(this.marking1ToolStripMenuItem_Click);
            // 
            // markSelectedSubMenu_Marking2
            // 
            this.markSelectedSubMenu_Marking2.CheckOnClick = true;
            this.markSelectedSubMenu_Marking2.Name = "markSelectedSubMenu_Marking2";
            resources.ApplyResources(this.markSelectedSubMenu_Marking2, "markSelectedSubMenu_Marking2");
            this.markSelectedSubMenu_Marking2.Click += new System.EventHandler(this.marking2ToolStripMenuItem_Click);
            // 
            // markSelectedSubMenu_Marking3
            // 
            this.markSelectedSubMenu_Marking3.CheckOnClick = true;
            this.markSelectedSubMenu_Marking3.Name = "markSelectedSubMenu_Marking3";
            resources.ApplyResources(this.markSelectedSubMenu_Marking3, "markSelectedSubMenu_Marking3");
            this.markSelectedSubMenu_Marking3.Click += new System.EventHandler(this.marking3ToolStripMenuItem_Click);
            // 
            // unmarkSelectedMenuItem
            // 
            this.unmarkSelectedMenuItem.Name = "unmarkSelectedMenuItem";
            resources.ApplyResources(this.unmarkSelectedMenuItem, "unmarkSelectedMenuItem");
            this.unmarkSelectedMenuItem.Click += new System.EventHandler(this.unmarkSelectedToolStripMenuItem_Click);
            // 
            // unmarkAllMenuItem
            // 
            this.unmarkAllMenuItem.Name = "unmarkAllMenuItem";
            resources.ApplyResources(this.unmarkAllMenuItem, "unmarkAllMenuItem");
            this.unmarkAllMenuItem.Click += new System.EventHandler(this.unmarkAllToolStripMenuItem_Click);
            // 
            // selectPathMenuItem
            // 
            this.selectPathMenuItem.Name = "selectPathMenuItem";
            resources.ApplyResources(this.selectPathMenuItem, "selectPathMenuItem");
            this.selectPathMenuItem.Click += new System.EventHandler(this.selectPathToolStripMenuItem_Click);
            // 
            // toolStripSeparator8
            // 
            this.toolStripSeparator8.Name = "toolStripSeparator8";
            resources.ApplyResources(this.toolStripSeparator8, "toolStripSeparator8");
            // 
            // deleteFromFileMenuItem
            // 
            this.deleteFromFileMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteFromFileMenuItem_SelectedPersons,
            this.deleteFromFileMenuItem_AllPersonsInChart});
            this.deleteFromFileMenuItem.Name = "deleteFromFileMenuItem";
            resources.ApplyResources(this.deleteFromFileMenuItem, "deleteFromFileMenuItem");
            // 
            // deleteFromFileMenuItem_SelectedPersons
            // 
            this.deleteFromFileMenuItem_SelectedPersons.Name = "deleteFromFileMenuItem_SelectedPersons";
            resources.ApplyResources(this.deleteFromFileMenuItem_SelectedPersons, "deleteFromFileMenuItem_SelectedPersons");
            this.deleteFromFileMenuItem_SelectedPersons.Click += new System.EventHandler(this.deleteFromFileSelectedPersons_ToolStripMenuItem_Click);
            // 
            // deleteFromFileMenuItem_AllPersonsInChart
            // 
            this.deleteFromFileMenuItem_AllPersonsInChart.Name = "deleteFromFileMenuItem_AllPersonsInChart";
            resources.ApplyResources(this.deleteFromFileMenuItem_AllPersonsInChart, "deleteFromFileMenuItem_AllPersonsInChart");
            this.deleteFromFileMenuItem_AllPersonsInChart.Click += new System.EventHandler(this.deleteFromFileAllPersonsInChart_ToolStripMenuItem_Click);
            // 
            // exportMenuItem
            // 
            this.exportMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportMenuItem_SelectedPersons,
            this.exportMenuItem_EntireChart});
            this.exportMenuItem.Name = "exportMenuItem";
            resources.ApplyResources(this.exportMenuItem, "exportMenuItem");
            // 
            // exportMenuItem_SelectedPersons
            // 
            this.exportMenuItem_SelectedPersons.Name = "exportMenuItem_SelectedPersons";
            resources.ApplyResources(this.exportMenuItem_SelectedPersons, "exportMenuItem_SelectedPersons");
            this.exportMenuItem_SelectedPersons.Click += new System.EventHandler(this.exportSeletedPersons_ToolStripMenuItem_Click);
            // 
            // exportMenuItem_EntireChart
            // 
            this.exportMenuItem_EntireChart.Name = "exportMenuItem_EntireChart";
            resources.ApplyResources(this.exportMenuItem_EntireChart, "exportMenuItem_EntireChart");
            this.exportMenuItem_EntireChart.Click += new System.EventHandler(this.exportEntireChart_ToolStripMenuItem_Click);
            // 
            // toolStripSeparator6
            // 
            this.toolStripSeparator6.Name = "toolStripSeparator6";
            resources.ApplyResources(this.toolStripSeparator6, "toolStripSeparator6");
            // 
            // printThisPageMenuItem
            // 
            this.printThisPageMenuItem.Name = "printThisPageMenuItem";
            resources.ApplyResources(this.printThisPageMenuItem, "printThisPageMenuItem");
            this.printThisPageMenuItem.Click += new System.EventHandler(this.printThisPageToolStripMenuItem_Click);
            // 
            // contextMenuStripPageOrChart
            // 
            this.contextMenuStripPageOrChart.Gadget = null;
            this.contextMenuStripPageOrChart.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectAll_PageOrChartMenuItem,
            this.invertSelection_PageOrChartMenuItem,
            this.toolStripSeparator1,
            this.mark_PageOrChartMenuItem,
            this.unmarkAll__PageOrChartMenuItem,
            this.toolStripSeparator2,
            this.deleteFromFile_PageOrChartMenuItem,
            this.export_PageOrChartMenuItem,
            this.toolStripSeparator3,
            this.printThisPage_PageOrChartMenuItem,
            this.toolStripSeparator10,
            this.insertFromMediaCollectionToolStripMenuItem,
            this.insertFromFileToolStripMenuItem,
            this.toolStripSeparator12,
            this.insertTextToolStripMenuItem});
            this.contextMenuStripPageOrChart.Name = "contextMenuStripPage";
            resources.ApplyResources(this.contextMenuStripPageOrChart, "contextMenuStripPageOrChart");
            this.contextMenuStripPageOrChart.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // selectAll_PageOrChartMenuItem
            // 
            this.selectAll_PageOrChartMenuItem.Name = "selectAll_PageOrChartMenuItem";
            resources.ApplyResources(this.selectAll_PageOrChartMenuItem, "selectAll_PageOrChartMenuItem");
            this.selectAll_PageOrChartMenuItem.Click += new System.EventHandler(this.selectAllToolStripMenuItem_Click);
            // 
            // invertSelection_PageOrChartMenuItem
            // 
            this.invertSelection_PageOrChartMenuItem.Name = "invertSelection_PageOrChartMenuItem";
            resources.ApplyResources(this.invertSelection_PageOrChartMenuItem, "invertSelection_PageOrChartMenuItem");
            this.invertSelection_PageOrChartMenuItem.Click += new System.EventHandler(this.invertSelectionToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // mark_PageOrChartMenuItem
            // 
            this.mark_PageOrChartMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.marking1_PageOrChartMenuItem,
            this.marking2_PageOrChartMenuItem,
            this.marking3_PageOrChartMenuItem});
            this.mark_PageOrChartMenuItem.Name = "mark_PageOrChartMenuItem";
            resources.ApplyResources(this.mark_PageOrChartMenuItem, "mark_PageOrChartMenuItem");
            this.mark_PageOrChartMenuItem.Click += new System.EventHandler(this.markSelectedToolStripMenuItem_Click);
            // 
            // marking1_PageOrChartMenuItem
            // 
            this.marking1_PageOrChartMenuItem.Name = "marking1_PageOrChartMenuItem";
            resources.ApplyResources(this.marking1_PageOrChartMenuItem, "marking1_PageOrChartMenuItem");
            this.marking1_PageOrChartMenuItem.Click += new System.EventHandler(this.marking1ToolStripMenuItem_Click);
            // 
            // marking2_PageOrChartMenuItem
            // 
            this.marking2_PageOrChartMenuItem.Name = "marking2_PageOrChartMenuItem";
            resources.ApplyResources(this.marking2_PageOrChartMenuItem, "marking2_PageOrChartMenuItem");
            this.marking2_PageOrChartMenuItem.Click += new System.EventHandler(this.marking2ToolStripMenuItem_Click);
            // 
            // marking3_PageOrChartMenuItem
            // 
            this.marking3_PageOrChartMenuItem.Name = "marking3_PageOrChartMenuItem";
            resources.ApplyResources(this.marking3_PageOrChartMenuItem, "marking3_PageOrChartMenuItem");
            this.marking3_PageOrChartMenuItem.Click += new System.EventHandler(this.marking3ToolStripMenuItem_Click);
            // 
            // unmarkAll__PageOrChartMenuItem
            // 
            this.unmarkAll__PageOrChartMenuItem.Name = "unmarkAll__PageOrChartMenuItem";
            resources.ApplyResources(this.unmarkAll__PageOrChartMenuItem, "unmarkAll__PageOrChartMenuItem");
            this.unmarkAll__PageOrChartMenuItem.Click += new System.EventHandler(this.unmarkAllToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // deleteFromFile_PageOrChartMenuItem
            // 
            this.deleteFromFile_PageOrChartMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.deleteFromFileSelectedPersons_PageOrChartMenuItem,
            this.deleteFromFileAllPersonsInChart_PageOrChartMenuItem});
            this.deleteFromFile_PageOrChartMenuItem.Name = "deleteFromFile_PageOrChartMenuItem";
            resources.ApplyResources(this.deleteFromFile_PageOrChartMenuItem, "deleteFromFile_PageOrChartMenuItem");
            // 
            // deleteFromFileSelectedPersons_PageOrChartMenuItem
            // 
            this.deleteFromFileSelectedPersons_PageOrChartMenuItem.Name = "deleteFromFileSelectedPersons_PageOrChartMenuItem";
            resources.ApplyResources(this.deleteFromFileSelectedPersons_PageOrChartMenuItem, "deleteFromFileSelectedPersons_PageOrChartMenuItem");
            this.deleteFromFileSelectedPersons_PageOrChartMenuItem.Click += new System.EventHandler(this.deleteFromFileSelectedPersons_ToolStripMenuItem_Click);
            // 
            // deleteFromFileAllPersonsInChart_PageOrChartMenuItem
            // 
            this.deleteFromFileAllPersonsInChart_PageOrChartMenuItem.Name = "deleteFromFileAllPersonsInChart_PageOrChartMenuItem";
            resources.ApplyResources(this.deleteFromFileAllPersonsInChart_PageOrChartMenuItem, "deleteFromFileAllPersonsInChart_PageOrChartMenuItem");
            this.deleteFromFileAllPersonsInChart_PageOrChartMenuItem.Click += new System.EventHandler(this.deleteFromFileAllPersonsInChart_ToolStripMenuItem_Click);
            // 
            // export_PageOrChartMenuItem
            // 
            this.export_PageOrChartMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.exportSelectedPersons_PageOrChartMenuItem,
            this.exportEntireChart_PageOrChartMenuItem});
            this.export_PageOrChartMenuItem.Name = "export_PageOrChartMenuItem";
            resources.ApplyResources(this.export_PageOrChartMenuItem, "export_PageOrChartMenuItem");
            // 
            // exportSelectedPersons_PageOrChartMenuItem
            // 
            this.exportSelectedPersons_PageOrChartMenuItem.Name = "exportSelectedPersons_PageOrChartMenuItem";
            resources.ApplyResources(this.exportSelectedPersons_PageOrChartMenuItem, "exportSelectedPersons_PageOrChartMenuItem");
            this.exportSelectedPersons_PageOrChartMenuItem.Click += new System.EventHandler(this.exportSeletedPersons_ToolStripMenuItem_Click);
            // 
            // exportEntireChart_PageOrChartMenuItem
            // 
            this.exportEntireChart_PageOrChartMenuItem.Name = "exportEntireChart_PageOrChartMenuItem";
            resources.ApplyResources(this.exportEntireChart_PageOrChartMenuItem, "exportEntireChart_PageOrChartMenuItem");
            this.exportEntireChart_PageOrChartMenuItem.Click += new System.EventHandler(this.exportEntireChart_ToolStripMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // printThisPage_PageOrChartMenuItem
            // 
            this.printThisPage_PageOrChartMenuItem.Name = "printThisPage_PageOrChartMenuItem";
            resources.ApplyResources(this.printThisPage_PageOrChartMenuItem, "printThisPage_PageOrChartMenuItem");
            this.printThisPage_PageOrChartMenuItem.Click += new System.EventHandler(this.printThisPageToolStripMenuItem_Click);
            // 
            // toolStripSeparator10
            // 
            this.toolStripSeparator10.Name = "toolStripSeparator10";
            resources.ApplyResources(this.toolStripSeparator10, "toolStripSeparator10");
            // 
            // insertFromMediaCollectionToolStripMenuItem
            // 
            this.insertFromMediaCollectionToolStripMenuItem.Name = "insertFromMediaCollectionToolStripMenuItem";
            resources.ApplyResources(this.insertFromMediaCollectionToolStripMenuItem, "insertFromMediaCollectionToolStripMenuItem");
            this.insertFromMediaCollectionToolStripMenuItem.Click += new System.EventHandler(this.insertImageFromMediaCollectionToolStripMenuItem_Click);
            // 
            // insertFromFileToolStripMenuItem
            // 
            this.insertFromFileToolStripMenuItem.Name = "insertFromFileToolStripMenuItem";
            resources.ApplyResources(this.insertFromFileToolStripMenuItem, "insertFromFileToolStripMenuItem");
            this.insertFromFileToolStripMenuItem.Click += new System.EventHandler(this.insertImageFromFileToolStripMenuItem_Click);
            // 
            // toolStripSeparator12
            // 
            this.toolStripSeparator12.Name = "toolStripSeparator12";
            resources.ApplyResources(this.toolStripSeparator12, "toolStripSeparator12");
            // 
            // insertTextToolStripMenuItem
            // 
            this.insertTextToolStripMenuItem.Name = "insertTextToolStripMenuItem";
            resources.ApplyResources(this.insertTextToolStripMenuItem, "insertTextToolStripMenuItem");
            this.insertTextToolStripMenuItem.Click += new System.EventHandler(this.insertTextGadgetToolStripMenuItem_Click);
            // 
            // contextMenuImageGadget
            // 
            this.contextMenuImageGadget.Gadget = null;
            this.contextMenuImageGadget.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.resetImageToolStripMenuItem,
            this.toolStripSeparator7,
            this.moveToFrontToolStripMenuItem,
            this.moveForwardToolStripMenuItem,
            this.moveBackwardToolStripMenuItem,
            this.moveToBackToolStripMenuItem,
            this.toolStripSeparator9,
            this.layoutToolStripMenuItem,
            this.borderToolStripMenuItem,
            this.alignmentToolStripMenuItem,
            this.makeSameSizeToolStripMenuItem,
            this.toolStripSeparator11,
            this.deleteImageToolStripMenuItem});
            this.contextMenuImageGadget.Name = "contextMenuStripPage";
            resources.ApplyResources(this.contextMenuImageGadget, "contextMenuImageGadget");
            this.contextMenuImageGadget.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // resetImageToolStripMenuItem
            // 
            this.resetImageToolStripMenuItem.Name = "resetImageToolStripMenuItem";
            resources.ApplyResources(this.resetImageToolStripMenuItem, "resetImageToolStripMenuItem");
            this.resetImageToolStripMenuItem.Click += new System.EventHandler(this.resetImageToolStripMenuItem_Click);
            // 
            // toolStripSeparator7
            // 
            this.toolStripSeparator7.Name = "toolStripSeparator7";
            resources.ApplyResources(this.toolStripSeparator7, "toolStripSeparator7");
            // 
            // moveToFrontToolStripMenuItem
            // 
            this.moveToFrontToolStripMenuItem.Name = "moveToFrontToolStripMenuItem";
            resources.ApplyResources(this.moveToFrontToolStripMenuItem, "moveToFrontToolStripMenuItem");
            this.moveToFrontToolStripMenuItem.Click += new System.EventHandler(this.moveToFrontToolStripMenuItem_Click);
            // 
            // moveForwardToolStripMenuItem
            // 
            this.moveForwardToolStripMenuItem.Name = "moveForwardToolStripMenuItem";
            resources.ApplyResources(this.moveForwardToolStripMenuItem, "moveForwardToolStripMenuItem");
            this.moveForwardToolStripMenuItem.Click += new System.EventHandler(this.moveForwardToolStripMenuItem_Click);
            // 
            // moveBackwardToolStripMenuItem
            // 
            this.moveBackwardToolStripMenuItem.Name = "moveBackwardToolStripMenuItem";
            resources.ApplyResources(this.moveBackwardToolStripMenuItem, "moveBackwardToolStripMenuItem");
            this.moveBackwardToolStripMenuItem.Click += new System.EventHandler(this.moveBackwardToolStripMenuItem_Click);
            // 
            // moveToBackToolStripMenuItem
            // 
            this.moveToBackToolStripMenuItem.Name = "moveToBackToolStripMenuItem";
            resources.ApplyResources(this.moveToBackToolStripMenuItem, "moveToBackToolStripMenuItem");
            this.moveToBackToolStripMenuItem.Click += new System.EventHandler(this.moveToBackToolStripMenuItem_Click);
            // 
            // toolStripSeparator9
            // 
            this.toolStripSeparator9.Name = "toolStripSeparator9";
            resources.ApplyResources(this.toolStripSeparator9, "toolStripSeparator9");
            // 
            // layoutToolStripMenuItem
            // 
            this.layoutToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.centerToolStripMenuItem,
            this.stretchToolStripMenuItem,
            this.zoomToolStripMenuItem,
            this.tileToolStripMenuItem,
            this.topToolStripMenuItem});
            this.layoutToolStripMenuItem.Name = "layoutToolStripMenuItem";
            resources.ApplyResources(this.layoutToolStripMenuItem, "layoutToolStripMenuItem");
            // 
            // centerToolStripMenuItem
            // 
            this.centerToolStripMenuItem.Checked = true;
            this.centerToolStripMenuItem.CheckOnClick = true;
            this.centerToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.centerToolStripMenuItem.Name = "centerToolStripMenuItem";
            resources.ApplyResources(this.centerToolStripMenuItem, "centerToolStripMenuItem");
            this.centerToolStripMenuItem.Click += new System.EventHandler(this.centerToolStripMenuItem_Click);
            // 
            // stretchToolStripMenuItem
            // 
            this.stretchToolStripMenuItem.CheckOnClick = true;
            this.stretchToolStripMenuItem.Name = "stretchToolStripMenuItem";
            resources.ApplyResources(this.stretchToolStripMenuItem, "stretchToolStripMenuItem");
            this.stretchToolStripMenuItem.Click += new System.EventHandler(this.stretchToolStripMenuItem_Click);
            // 
            // zoomToolStripMenuItem
            // 
            this.zoomToolStripMenuItem.CheckOnClick = true;
            this.zoomToolStripMenuItem.Name = "zoomToolStripMenuItem";
            resources.ApplyResources(this.zoomToolStripMenuItem, "zoomToolStripMenuItem");
            this.zoomToolStripMenuItem.Click += new System.EventHandler(this.zoomToolStripMenuItem_Click);
            // 
            // tileToolStripMenuItem
            // 
            this.tileToolStripMenuItem.CheckOnClick = true;
            this.tileToolStripMenuItem.Name = "tileToolStripMenuItem";
            resources.ApplyResources(this.tileToolStripMenuItem, "tileToolStripMenuItem");
            this.tileToolStripMenuItem.Click += new System.EventHandler(this.tileToolStripMenuItem_Click);
            // 
            // topToolStripMenuItem
            // 
            this.topToolStripMenuItem.CheckOnClick = true;
            this.topToolStripMenuItem.Name = "topToolStripMenuItem";
            resources.ApplyResources(this.topToolStripMenuItem, "topToolStripMenuItem");
            this.topToolStripMenuItem.Click += new System.EventHandler(this.topToolStripMenuItem_Click);
            // 
            // borderToolStripMenuItem
            // 
            this.borderToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.noneToolStripMenuItem,
            this.singleToolStripMenuItem,
            this.doubleToolStripMenuItem});
            this.borderToolStripMenuItem.Name = "borderToolStripMenuItem";
            resources.ApplyResources(this.borderToolStripMenuItem, "borderToolStripMenuItem");
            // 
            // noneToolStripMenuItem
            // 
            this.noneToolStripMenuItem.Checked = true;
            this.noneToolStripMenuItem.CheckOnClick = true;
            this.noneToolStripMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.noneToolStripMenuItem.Name = "noneToolStripMenuItem";
            resources.ApplyResources(this.noneToolStripMenuItem, "noneToolStripMenuItem");
            this.noneToolStripMenuItem.Click += new System.EventHandler(this.noneToolStripMenuItem_Click);
            // 
            // singleToolStripMenuItem
            // 
            this.singleToolStripMenuItem.CheckOnClick = true;
            this.singleToolStripMenuItem.Name = "singleToolStripMenuItem";
            resources.ApplyResources(this.singleToolStripMenuItem, "singleToolStripMenuItem");
            this.singleToolStripMenuItem.Click += new System.EventHandler(this.singleToolStripMenuItem_Click);
            // 
            // doubleToolStripMenuItem
            // 
            this.doubleToolStripMenuItem.CheckOnClick = true;
            this.doubleToolStripMenuItem.Name = "doubleToolStripMenuItem";
            resources.ApplyResources(this.doubleToolStripMenuItem, "doubleToolStripMenuItem");
            this.doubleToolStripMenuItem.Click += new System.EventHandler(this.doubleToolStripMenuItem_Click);
            // 
            // alignmentToolStripMenuItem
            // 
            this.alignmentToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.topAlignmentToolStripMenuItem,
            this.bottomAlignmentToolStripMenuItem,
            this.leftAlignmentToolStripMenuItem,
            this.rightAlignmentToolStripMenuItem,
            this.centerAlignmentToolStripMenuItem});
            this.alignmentToolStripMenuItem.Name = "alignmentToolStripMenuItem";
            resources.ApplyResources(this.alignmentToolStripMenuItem, "alignmentToolStripMenuItem");
            // 
            // topAlignmentToolStripMenuItem
            // 
            this.topAlignmentToolStripMenuItem.Name = "topAlignmentToolStripMenuItem";
            resources.ApplyResources(this.topAlignmentToolStripMenuItem, "topAlignmentToolStripMenuItem");
            this.topAlignmentToolStripMenuItem.Click += new System.EventHandler(this.topAlignmentToolStripMenuItem_Click);
            // 
            // bottomAlignmentToolStripMenuItem
            // 
            this.bottomAlignmentToolStripMenuItem.Name = "bottomAlignmentToolStripMenuItem";
            resources.ApplyResources(this.bottomAlignmentToolStripMenuItem, "bottomAlignmentToolStripMenuItem");
            this.bottomAlignmentToolStripMenuItem.Click += new System.EventHandler(this.bottomAlignmentToolStripMenuItem_Click);
            // 
            // leftAlignmentToolStripMenuItem
            // 
            this.leftAlignmentToolStripMenuItem.Name = "leftAlignmentToolStripMenuItem";
            resources.ApplyResources(this.leftAlignmentToolStripMenuItem, "leftAlignmentToolStripMenuItem");
            this.leftAlignmentToolStripMenuItem.Click += new System.EventHandler(this.leftAlignmentToolStripMenuItem_Click);
            // 
            // rightAlignmentToolStripMenuItem
            // 
            this.rightAlignmentToolStripMenuItem.Name = "rightAlignmentToolStripMenuItem";
            resources.ApplyResources(this.rightAlignmentToolStripMenuItem, "rightAlignmentToolStripMenuItem");
            this.rightAlignmentToolStripMenuItem.Click += new System.EventHandler(this.rightAlignmentToolStripMenuItem_Click);
            // 
            // centerAlignmentToolStripMenuItem
            // 
            this.centerAlignmentToolStripMenuItem.Name = "centerAlignmentToolStripMenuItem";
            resources.ApplyResources(this.centerAlignmentToolStripMenuItem, "centerAlignmentToolStripMenuItem");
            this.centerAlignmentToolStripMenuItem.Click += new System.EventHandler(this.centerAlignmentToolStripMenuItem_Click);
            // 
            // makeSameSizeToolStripMenuItem
            // 
            this.makeSameSizeToolStripMenuItem.Name = "makeSameSizeToolStripMenuItem";
            resources.ApplyResources(this.makeSameSizeToolStripMenuItem, "makeSameSizeToolStripMenuItem");
            this.makeSameSizeToolStripMenuItem.Click += new System.EventHandler(this.makeSameSizeToolStripMenuItem_Click);
            // 
            // toolStripSeparator11
            // 
            this.toolStripSeparator11.Name = "toolStripSeparator11";
            resources.ApplyResources(this.toolStripSeparator11, "toolStripSeparator11");
            // 
            // deleteImageToolStripMenuItem
            // 
            this.deleteImageToolStripMenuItem.Name = "deleteImageToolStripMenuItem";
            resources.ApplyResources(this.deleteImageToolStripMenuItem, "deleteImageToolStripMenuItem");
            this.deleteImageToolStripMenuItem.Click += new System.EventHandler(this.deleteImageToolStripMenuItem_Click);
            // 
            // contextMenuStripGenerationLabels
            // 
            this.contextMenuStripGenerationLabels.Gadget = null;
            this.contextMenuStripGenerationLabels.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.selectGenerationToolStripMenuItem});
            this.contextMenuStripGenerationLabels.Name = "contextMenuStripGenerationLabels";
            resources.ApplyResources(this.contextMenuStripGenerationLabels, "contextMenuStripGenerationLabels");
            this.contextMenuStripGenerationLabels.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStripGenerationLabels.Click += new System.EventHandler(this.selectGenerationToolStripMenuItem_Click);
            // 
            // selectGenerationToolStripMenuItem
            // 
            this.selectGenerationToolStripMenuItem.Name = "selectGenerationToolStripMenuItem";
            resources.ApplyResources(this.selectGenerationToolStripMenuItem, "selectGenerationToolStripMenuItem");
            // 
            // contextMenuStripTextGadgets
            // 
            this.contextMenuStripTextGadgets.Gadget = null;
            this.contextMenuStripTextGadgets.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editTextBoxToolStripMenuItem,
            this.toolStripSeparator14,
            this.moveTextGadgetToFrontToolStripMenuItem,
            this.moveTextGadgetForwardToolStripMenuItem,
            this.moveTextGadgetBackwardToolStripMenuItem,
            this.moveTextGadgetToBackToolStripMenuItem,
            this.toolStripSeparator13,
            this.deleteTextAndSelectedTextToolStripMenuItem});
            this.contextMenuStripTextGadgets.Name = "contextMenuStripTextGadgets";
            resources.ApplyResources(this.contextMenuStripTextGadgets, "contextMenuStripTextGadgets");
            this.contextMenuStripTextGadgets.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            // 
            // editTextBoxToolStripMenuItem
            // 
            this.editTextBoxToolStripMenuItem.Name = "editTextBoxToolStripMenuItem";
            resources.ApplyResources(this.editTextBoxToolStripMenuItem, "editTextBoxToolStripMenuItem");
            this.editTextBoxToolStripMenuItem.Click += new System.EventHandler(this.editTextBoxToolStripMenuItem_Click);
            // 
            // toolStripSeparator14
            // 
            this.toolStripSeparator14.Name = "toolStripSeparator14";
            resources.ApplyResources(this.toolStripSeparator14, "toolStripSeparator14");
            // 
            // moveTextGadgetToFrontToolStripMenuItem
            // 
            this.moveTextGadgetToFrontToolStripMenuItem.Name = "moveTextGadgetToFrontToolStripMenuItem";
            resources.ApplyResources(this.moveTextGadgetToFrontToolStripMenuItem, "moveTextGadgetToFrontToolStripMenuItem");
            this.moveTextGadgetToFrontToolStripMenuItem.Click += new System.EventHandler(this.moveTextGadgetToFrontToolStripMenuItem_Click);
            // 
            // moveTextGadgetForwardToolStripMenuItem
            // 
            this.moveTextGadgetForwardToolStripMenuItem.Name = "moveTextGadgetForwardToolStripMenuItem";
            resources.ApplyResources(this.moveTextGadgetForwardToolStripMenuItem, "moveTextGadgetForwardToolStripMenuItem");
            this.moveTextGadgetForwardToolStripMenuItem.Click += new System.EventHandler(this.moveTextGadgetForwardToolStripMenuItem_Click);
            // 
            // moveTextGadgetBackwardToolStripMenuItem
            // 
            this.moveTextGadgetBackwardToolStripMenuItem.Name = "moveTextGadgetBackwardToolStripMenuItem";
            resources.ApplyResources(this.moveTextGadgetBackwardToolStripMenuItem, "moveTextGadgetBackwardToolStripMenuItem");
            this.moveTextGadgetBackwardToolStripMenuItem.Click += new System.EventHandler(this.moveTextGadgetBackwardToolStripMenuItem_Click);
            // 
            // moveTextGadgetToBackToolStripMenuItem
            // 
            this.moveTextGadgetToBackToolStripMenuItem.Name = "moveTextGadgetToBackToolStripMenuItem";
            resources.ApplyResources(this.moveTextGadgetToBackToolStripMenuItem, "moveTextGadgetToBackToolStripMenuItem");
            this.moveTextGadgetToBackToolStripMenuItem.Click += new System.EventHandler(this.moveTextGadgetToBackToolStripMenuItem_Click);
            // 
            // toolStripSeparator13
            // 
            this.toolStripSeparator13.Name = "toolStripSeparator13";
            resources.ApplyResources(this.toolStripSeparator13, "toolStripSeparator13");
            // 
            // deleteTextAndSelectedTextToolStripMenuItem
            // 
            this.deleteTextAndSelectedTextToolStripMenuItem.Name = "deleteTextAndSelectedTextToolStripMenuItem";
            resources.ApplyResources(this.deleteTextAndSelectedTextToolStripMenuItem, "deleteTextAndSelectedTextToolStripMenuItem");
            this.deleteTextAndSelectedTextToolStripMenuItem.Click += new System.EventHandler(this.deleteTextGadgetAndSelectedTextGadgetsToolStripMenuItem_Click);
            // 
            // PageScrollster
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "PageScrollster";
            this.Controls.SetChildIndex(this.originControl, 0);
            this.contextMenuStripPersonView.ResumeLayout(false);
            this.contextMenuStripPageOrChart.ResumeLayout(false);
            this.contextMenuImageGadget.ResumeLayout(false);
            this.contextMenuStripGenerationLabels.ResumeLayout(false);
            this.contextMenuStripTextGadgets.ResumeLayout(false);
            this.ResumeLayout(false);

        }
        #endregion

        #endregion

        #region interactionProxy definition and derived classes

        #region base
        /// <summary>
        /// Default input behaviour shared by the real proxies. It covers hit testing, click
        /// selection, drag and resize through the Dragster, context menus, cursor feedback,
        /// keyboard nudge, delete, scroll and undo. All shared state lives on master, so swapping
        /// proxies keeps the selection.
        /// </summary>
        protected abstract class BasicChartInteraction : IInteractionProxy, IDisposable
        {
            /// <summary>
            /// Owning scrollster. Dispose sets it to null, after which the proxy must receive no
            /// more input.
            /// </summary>
            protected PageScrollster master;

            public BasicChartInteraction(PageScrollster master)
            {
                this.master = master;
            }


            #region mouse handling

            /// <summary>
            /// Focuses master so key events follow the press, then sends left presses to
            /// MainMouseButtonDown and right presses to OtherMouseButtonDown.
            /// </summary>
            public virtual void MouseDown(object sender, MouseEventArgs e)
            {
                master.Focus();

                if (MouseActionEnabled)
                {
                    // Control.MouseButtons must equal Left or Right exactly, so presses while
                    // another button is also held are ignored.
                    if (Control.MouseButtons == MouseButtons.Right || Control.MouseButtons == MouseButtons.Left)
                    {
                        switch (e.Button)
                        {
                            case MouseButtons.Left:
                                this.MainMouseButtonDown(sender, e);
                                break;
                            case MouseButtons.Right:
                                this.OtherMouseButtonDown(sender, e);
                                break;
                        }//switch
                    }
                }//if
            }

            /// <summary>
            /// Hit-tests the press and updates the selection by the click rules. It then prepares a
            /// drag of every movable selected gadget, with optional resize and smart snapping.
            /// Shift and Ctrl extend the selection; Alt changes how the hit gadget is picked.
            /// </summary>
            public virtual void MainMouseButtonDown(object sender, MouseEventArgs e)
            {
                PointF location = e.Location;

                // Clears the previous press's hit state. hitGadgetAlreadySelected is refreshed
                // only when a gadget is hit.
                master.mouseCaptured = false;
                master.hitGadget = null;
                master.hitPage = null;
                bool holdKeyDown = false;
                bool ctrlKeyDown = false;
                bool altKeyDown = false;

                // Shift and Ctrl have the same effect on selection. Alt only switches hit
                // selection to FindHitGadget.
                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    holdKeyDown = true;
                }
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    ctrlKeyDown = true;
                }
                if ((Control.ModifierKeys & Keys.Alt) == Keys.Alt)
                {
                    altKeyDown = true;
                }
                #region graphics setup
                // The same zoomed Graphics serves hit mapping here and the convertRectangle
                // conversions further down.
                using (Graphics graphics = master.originControl.CreateGraphics())
                {
                    master.SetupGraphicsWithZoom(graphics);
                    #endregion

                    #region message gadget hit detection
                    PointF hitPoint = new PointF();
                    // With the master page active only it is tested. Otherwise the first page
                    // whose middle view contains the point wins, and hitPoint keeps that page's
                    // local coordinates.
                    if (master.MetaChart.MasterPageActive)
                    {
                        Page page = master.originControl.Tome.MasterPage;
                        hitPoint = master.MapClientPointToPage(graphics, page, location);
                        if (page.PointInPageMiddleView(hitPoint))
                        {
                            master.hitPage = page;
                        }
                    }
                    else
                    {
                        // Pages are tried in tome order, and the loop stops at the first match.
                        foreach (Page page in master.originControl.Tome)
                        {
                            hitPoint = master.MapClientPointToPage(graphics, page, location);
                            if (page.PointInPageMiddleView(hitPoint))
                            {
                                master.hitPage = page;
                                break;
                            }
                        }
                    }
                    if (null != master.hitPage)
                    {
                        IGadget gadget = master.hitPage;
                        if (null != gadget)
                        {
                            // The page's own selected gadgets are added to master.selectedGadgets,
                            // and the returned sack is then cleared and disposed.
                            GadgetSack gs = gadget.SelectedGadgets;
                            using (gs)
                            {
                                master.selectedGadgets.Add(gs);
                                gs.Clear();
                            }
                            if (null == master.hitGadget)
                            {
                                if (!altKeyDown)
                                {
                                    // Without Alt, the page's own HitGadget choice is taken if it
                                    // is hittable.
                                    IGadget guess = gadget.HitGadget(hitPoint);
                                    if (guess.Hittable)
                                    {
                                        master.hitGadget = guess;
                                    }
                                }
                                else
                                {
                                    // With Alt, every gadget under the point is considered, and
                                    // FindHitGadget picks among them.
                                    GadgetSack gadgetSack = gadget.HitGadgets(hitPoint);
                                    IGadget guess = this.FindHitGadget(gadgetSack);
                                    if (guess.Hittable)
                                    {
                                        master.hitGadget = guess;
                                    }
                                }
                                if (null != master.hitGadget)
                                {
                                    // Captured before TakeAction, so MouseUp knows whether this
                                    // press started on a gadget that was already selected.
                                    master.hitGadgetAlreadySelected = master.hitGadget.Selected;
                                }
                            }
                        }
                    }
                    if (null != master.hitGadget)
                    {
                        // Listeners hear of the hit before TakeAction runs.
                        master.PageViewUpdated();


                        // Selected is read before TakeAction, so the branches below can tell a
                        // newly clicked gadget from one that was already selected.
                        bool hitGadgetSelected = master.hitGadget.Selected;
                        {
                            SingleClickActionEventArgs item = new SingleClickActionEventArgs(new ActionListener(master.SingleClickCallBack));
                            master.hitGadget.TakeAction(item);
                        }
                        // A plain click on an unselected gadget replaces the selection; with Shift
                        // or Ctrl it is added. Either way, the gadget joins the list only if
                        // TakeAction left it selected.
                        if (!hitGadgetSelected)
                        {
                            // Each dropped gadget has its Selected flag cleared, not only its list
                            // entry.
                            if ((master.selectedGadgets.Count != 0) && !holdKeyDown && !ctrlKeyDown)
                            {
                                for (int hitIdx = 0; hitIdx < master.selectedGadgets.Count; hitIdx++)
                                {
                                    master.selectedGadgets.GetGadget(hitIdx).Selected = false;
                                }
                                master.selectedGadgets.Clear();
                            }
                            if (master.hitGadget.Selected)
                            {
                                master.selectedGadgets.AddIfNeeded(master.hitGadget);
                            }
                        }
                        else
                        {
                            // A Shift or Ctrl click on a selected gadget deselects it. A plain
                            // click keeps the selection, so the whole group can be dragged.
                            if ((master.selectedGadgets.Count != 0) && (holdKeyDown || ctrlKeyDown))
                            {
                                master.hitGadget.Selected = false;
                                master.selectedGadgets.Remove(master.hitGadget);
                            }
                        }
                    }
                    else
                    {
                        // Click on blank 
                        if (!holdKeyDown && !ctrlKeyDown)
                        {
                            // Without Shift or Ctrl, a click on blank space deselects every gadget
                            // and empties the list; with them the selection is kept.
                            for (int hitIdx = 0; hitIdx < master.selectedGadgets.Count; hitIdx++)
                            {
                                master.selectedGadgets.GetGadget(hitIdx).Selected = false;
                            }
                            master.selectedGadgets.Clear();
                            master.PageViewUpdated();
                        }
                    }
                    // Two or more selected gadgets dim the smart-snapping checkbox, the same rule
                    // as in UpdateSelectedItems.
                    master.ChartOptions.DimSmartSnappingCheckbox = master.selectedGadgets.Count > 1 ? true : false;
                    #endregion

                    #region dragger setup 
                    // A drag is prepared only when something is selected and the press landed on a
                    // page.
                    if (master.selectedGadgets.Count != 0 && null != master.hitPage)
                    {
                        bool needDrag = false;
                        // Snapping mode follows the current chart option on every press.
                        master.dragster.SetSnappingMode(master.ChartOptions.AllowSmartSnapping);

                        // Resize is offered only for a single selected, user-sizeable gadget whose
                        // resize handle is under the press.
                        if (master.selectedGadgets.Count == 1)
                        {
                            IGadget g = master.selectedGadgets.GetGadget(0);
                            if (g.UserSizeable && g.HitResizeGadget(hitPoint))
                            {
                                master.dragster.Resizing = true;
                            }
                        }

                        // NOTE: This is important !!
                        // Figure out the offset between the page and parent pages
                        // Really means the distance from left-top to Center on the Middle Page
                        // In PDF case, it is the same distance (page invisible should deduce margins)
                        Page zeroOriginPage = new Page(master.ChartOptions);
                        // realPage is offset by the origin of the total page bounds as well as by
                        // the margins. Graph node rectangles are converted through realPage; page
                        // dividers, page bounds and the master page origin use zeroOriginPage.
                        Page realPage = new Page(master.ChartOptions);

                        RectangleF rtBounds = master.MetaChart.TotalPagesBounds();
                        // Margins come from the master page, or from the first page when there is
                        // none.
                        MarginsF margins = master.MetaChart.Tome.MasterPage == null ? master.MetaChart.Tome[0].Margins : master.MetaChart.Tome.MasterPage.Margins;

                        zeroOriginPage.Bounds = new RectangleF(margins.Left, margins.Top, rtBounds.Width, rtBounds.Height);
                        realPage.Bounds = new RectangleF(rtBounds.X + margins.Left, rtBounds.Y + margins.Top, rtBounds.Width, rtBounds.Height);

                        // Graph nodes come from the first IGraphChartView on the hit page; without
                        // one, node snapping is skipped.
                        GadgetSack hitGraphVC = master.hitPage.Gadgets.Get<IGraphChartView>();
                        PersonPRGraph pGraph = null;
                        if (hitGraphVC.Count > 0)
                        {
                            IGraphChartView gv = hitGraphVC.GetGadget(0) as IGraphChartView;
                            if (null != gv)
                            {
                                pGraph = gv.Graph;
                            }
                        }

                        // Converts a page-space rectangle to screen pixels with the zoomed
                        // Graphics, since the dragster works in screen coordinates.
                        Func<RectangleF, Page, Rectangle> convertRectangle =
                            (RectangleF rect, Page page) =>
                            {
                                Rectangle r = GraphicsUtils.ConvertRectangle(master.PageSpaceToClient(page, rect, graphics));
                                return master.RectangleToScreen(r); // Pass actual loaction to Dragster
                            };

                        // Master page location inside normal page
                        // Translating back to real, where normal page bounds includes master bounds
                        master.dragster.MasterPageOrigin = convertRectangle(rtBounds, zeroOriginPage);

                        // Every movable selected gadget is handed to the dragster, not only the
                        // hit one, so a group moves together. Gadgets that are not UserMoveable
                        // stay put.
                        for (int i = 0; i < master.selectedGadgets.Count; i++)
                        {
                            IGadget gadget = master.selectedGadgets.GetGadget(i);
                            if (gadget.UserMoveable)
                            {
                                // Node snapping needs both the option and a graph on the hit page.
                                if (master.ChartOptions.AllowSmartSnapping && null != pGraph)
                                {
                                    List<Rectangle> offsetBoundsList = new List<Rectangle>();

                                    {
                                        for (uint j = 0; j < pGraph.NodeCount; j++)
                                        {
                                            // Node rectangles are gathered only when the dragged
                                            // gadget is exactly a PersonView. Its own node is left
                                            // out, so it does not snap to itself.
                                            if (gadget.GetType() == typeof(PersonView) && pGraph[j].Value != gadget)
                                            {
                                                offsetBoundsList.Add(convertRectangle(pGraph[j].Value.Bounds, realPage));
                                            }
                                        }
                                        master.dragster.AddAllGraphNodes(offsetBoundsList);
                                    }

                                }
                                // Each gadget's bounds are mapped from the hit page, so every
                                // selected gadget is treated as lying on that page.
                                Rectangle r = GraphicsUtils.ConvertRectangle(master.PageSpaceToClient(master.hitPage, gadget.Bounds, graphics));

                                // NOTE: Add actual location of screen, to avoid problems under multi-diplay
                                r = master.RectangleToScreen(r);
                                master.dragster.AddRectangle(r, master);
                                needDrag = true;
                            }
                        }
                        if (needDrag)
                        {
                            // Snapping also needs page dividers (only when there is more than one
                            // page), the page margins in device units, and each page's margined
                            // bounds. The first page stands in when there is no master page.
                            if (master.ChartOptions.AllowSmartSnapping)
                            {
                                Page marginPage = master.MetaChart.Tome.MasterPage ?? master.MetaChart.Tome[0];
                                MarginsF masterMargins = marginPage.Margins;
                                PublishMetaChart metaChart = master.MetaChart;

                                if (metaChart.Tome.Count > 1)
                                {
                                    Rectangle r = convertRectangle(metaChart.PageSeparation, zeroOriginPage);
                                    master.dragster.AddPageDivider(r);
                                }
                                // Converting to device unit values
                                master.dragster.HandlePageBreaks = metaChart.ChartOptions.PosterPageBreaks;

                                // Margins are converted as rectangles anchored at 0,0, so their
                                // widths and heights become device sizes. part1 carries left and
                                // top, part2 carries right and bottom.
                                Rectangle part1 = convertRectangle(new RectangleF(0, 0, masterMargins.Left, masterMargins.Top), marginPage);
                                Rectangle part2 = convertRectangle(new RectangleF(0, 0, masterMargins.Right, masterMargins.Bottom), marginPage);
                                // The widths carry the left and right margins and the heights the
                                // top and bottom margins, all in device units.
                                master.dragster.UpdatePageMargins(new MarginsF(part1.Width, part2.Width, part1.Height, part2.Height));

                                // Each page's margined bounds are shifted by the page location
                                // into chart space before conversion.
                                metaChart.Tome.ForEach((Page p) =>
                                {
                                    RectangleF rtMargins = p.MarginedBounds;
                                    rtMargins.X += p.Location.X;
                                    rtMargins.Y += p.Location.Y;
                                    master.dragster.AddPageBound(p.PageNumber, convertRectangle(rtMargins, zeroOriginPage));
                                });
                            }
                            // Capture starts only after the dragster has every rectangle. MouseUp
                            // stops the timer and clears the capture.
                            master.dragster.OnMouseDown(sender, e);
                            master.mouseCaptured = true;
                            master.whileMouseDownTimer.Start();
                        }
                    }



                    #endregion
                }
            }


            /// <summary>
            /// set up the current hit gadget 
            /// use to select which hit gadget to set as seleted and display context menu for
            /// </summary>
            private IGadget FindHitGadget(GadgetSack hitGadgets)
            {
                // Chooses from the gadgets under an Alt-click. The first loop leaves
                // firstSelectedGadget at the lowest selected index. With nothing selected, the
                // highest-index hittable gadget wins. Otherwise the highest-index hittable gadget
                // below that selected one wins, falling back to the selected one itself. Example:
                // [A, B, C, D] with C selected and A and B hittable returns B.
                IGadget retVal = null;

                int firstSelectedGadget = -1;
                // Scanning downward without breaking means the last assignment, the lowest
                // selected index, is the one kept.
                for (int i = hitGadgets.Count - 1; i >= 0; i--)
                {
                    if (hitGadgets.GetGadget(i).Selected)
                    {
                        firstSelectedGadget = i;
                    }
                }
                // With no selected gadget and no hittable gadget, the result is null.
                if (-1 == firstSelectedGadget)
                {
                    for (int i = hitGadgets.Count - 1; i >= 0; i--)
                    {
                        IGadget candidateGadget = hitGadgets.GetGadget(i);
                        if (candidateGadget.Hittable)
                        {
                            retVal = candidateGadget;
                            break;
                        }
                    }
                }
                else
                {
                    // Only indices below the selected gadget are searched.
                    for (int i = firstSelectedGadget - 1; i >= 0; i--)
                    {
                        IGadget candidateGadget = hitGadgets.GetGadget(i);
                        if (candidateGadget.Hittable)
                        {
                            retVal = candidateGadget;
                            break;
                        }
                    }
                    if (null == retVal)
                    {
                        retVal = hitGadgets.GetGadget(firstSelectedGadget);
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Hit test used for right-clicks. It uses the same page search and HitGadget choice as
            /// MainMouseButtonDown, with no Alt handling and no change to the selection.
            /// </summary>
            private void SetupHitGadgets(MouseEventArgs e)
            {
                PointF location = e.Location;
                master.hitGadget = null;
                master.hitPage = null;
                using (Graphics graphics = master.originControl.CreateGraphics())
                {
                    master.SetupGraphicsWithZoom(graphics);
                    #region message gadget hit detection
                    PointF hitPoint = new PointF();
                    if (master.MetaChart.MasterPageActive)
                    {
                        Page page = master.originControl.Tome.MasterPage;
                        hitPoint = master.MapClientPointToPage(graphics, page, location);
                        if (page.PointInPageMiddleView(hitPoint))
                        {
                            master.hitPage = page;
                        }
                    }
                    else
                    {
                        foreach (Page page in master.originControl.Tome)
                        {
                            hitPoint = master.MapClientPointToPage(graphics, page, location);
                            if (page.PointInPageMiddleView(hitPoint))
                            {
                                master.hitPage = page;
                                break;
                            }
                        }
                    }
                    if (null != master.hitPage)
                    {
                        IGadget gadget = master.hitPage;
                        if (null != gadget && null == master.hitGadget)
                        {
                            IGadget guess = gadget.HitGadget(hitPoint);
                            if (guess.Hittable)
                            {
                                master.hitGadget = guess;
                            }
                            if (null != master.hitGadget)
                            {
                                master.hitGadgetAlreadySelected = master.hitGadget.Selected;
                            }
                        }
                    }
                    #endregion
                }
            }

            /// <summary>
            /// moves the valid selected gadgets from the page selections into the chart selection
            /// </summary>
            private void SetupSelectedGadgets()
            {
                // Brings master.selectedGadgets in line with what the chart reports as selected.
                // Entries that are still selected keep their order, newly selected ones are
                // appended, and deselected ones drop out. Example: list [A, B] with chart
                // selection {B, C} becomes [B, C].
                HashSet<IGadget> keepSelectedGadgets = this.master.selectedGadgets.ToHashSet();
                this.master.selectedGadgets.Clear();

                HashSet<IGadget> selected = this.master.metaChart.SelectedGadgets();

                foreach (IGadget gadget in keepSelectedGadgets)
                {
                    if (selected.Contains(gadget))
                    {
                        this.master.selectedGadgets.Add(gadget);
                    }
                }
                foreach (IGadget gadget in selected)
                {
                    if (!keepSelectedGadgets.Contains(gadget))
                    {
                        this.master.selectedGadgets.Add(gadget);
                    }
                }
                selected.Clear();
                keepSelectedGadgets.Clear();
            }

            /// <summary>
            /// Right-click: refresh the selection and hit state, then show the menu for the hit
            /// gadget at the press location.
            /// </summary>
            public virtual void OtherMouseButtonDown(object sender, MouseEventArgs e)
            {
                this.SetupSelectedGadgets();
                this.SetupHitGadgets(e);

                this.SetupContextualMenus(e.Location);
            }

            public bool CanShowContextualMenu
            {
                get
                {
                    return master.CanShowContextualMenu;
                }
            }

            public bool MouseActionEnabled
            {
                get
                {
                    return master.MouseActionEnabled;
                }
            }

            /// <summary>
            /// Checks the hit gadget's type in a fixed order: PersonView, ChartImageGadget,
            /// BasicTextAnywhereView, BasicGenerationLabelView. It falls back to the page menu when
            /// only a page was hit, and shows nothing for a press outside every page. The chosen
            /// menu becomes currentContextMenu and holds the gadget for the click handlers.
            /// </summary>
            protected virtual void SetupContextualMenus(Point location)
            {
                if (this.CanShowContextualMenu)
                {
                    if (null != master.hitGadget && master.hitGadget is PersonView)
                    {
                        master.currentContextMenu = master.contextMenuStripPersonView;
                        master.contextMenuStripPersonView.Gadget = master.hitGadget;
                        master.contextMenuStripPersonView.Show(master, location);
                    }
                    else if (null != master.hitGadget && master.hitGadget is ChartImageGadget)
                    {
                        master.currentContextMenu = master.contextMenuImageGadget;
                        master.contextMenuImageGadget.Gadget = master.hitGadget;
                        master.contextMenuImageGadget.Show(master, location);
                    }
                    else if (null != master.hitGadget && master.hitGadget is BasicTextAnywhereView)
                    {
                        master.currentContextMenu = master.contextMenuStripTextGadgets;
                        master.contextMenuStripTextGadgets.Gadget = master.hitGadget;
                        master.contextMenuStripTextGadgets.Show(master, location);
                    }
                    else if (null != master.hitGadget && master.hitGadget is BasicGenerationLabelView)
                    {
                        master.currentContextMenu = master.contextMenuStripGenerationLabels;
                        master.contextMenuStripGenerationLabels.Gadget = master.hitGadget;
                        master.contextMenuStripGenerationLabels.Show(master, location);
                    }
                    else if (null != master.hitPage)
                    {
                        master.currentContextMenu = master.contextMenuStripPageOrChart;
                        // Here hitGadget may be null or a gadget type without its own menu.
                        master.contextMenuStripPageOrChart.Gadget = master.hitGadget;
                        master.contextMenuStripPageOrChart.Show(master, location);
                    }
                }
                else
                {
                    // Only the person menu's Gadget is cleared here; the other menus keep theirs.
                    master.currentContextMenu = null;
                    master.contextMenuStripPersonView.Gadget = null;
                }
            }

            /// <summary>
            /// Finishes a press. For a captured drag it applies the dragster's offset to every
            /// movable selected gadget, as a move or, when resizing, as a size change, after saving
            /// their old bounds for undo. A click without movement on an already selected gadget,
            /// with Shift or Ctrl held, deselects it. Capture, the mouse-down timer and hitGadget
            /// are then reset.
            /// </summary>
            public virtual void MouseUp(object sender, MouseEventArgs e)
            {
                bool shiftKeyDown = false;
                bool ctrlKeyDown = false;

                if ((Control.ModifierKeys & Keys.Shift) == Keys.Shift)
                {
                    shiftKeyDown = true;
                }
                if ((Control.ModifierKeys & Keys.Control) == Keys.Control)
                {
                    ctrlKeyDown = true;
                }

                bool positionsChanged = false;

                // Uses this control's Graphics rather than originControl's. Only its scale
                // elements and unit conversion are read.
                using (Graphics graphics = master.CreateGraphics())
                {
                    master.SetupGraphicsWithZoom(graphics);

                    #region check for release from dragging

                    if (master.mouseCaptured)
                    {
                        DragResults results = master.dragster.OnMouseUp(sender, e);
                        // Resizing is read before Reset clears the dragster's state.
                        bool tmpIsResizing = master.dragster.Resizing;
                        master.dragster.Reset();
                        // With Escape held the offset is discarded, and PageViewUpdated is skipped
                        // too.
                        if (!master.escapeKeyDown)
                        {
                            PointF delta = results.offset;
                            if (delta.X != 0 || delta.Y != 0)
                            {
                                positionsChanged = true;
                                // Translate devices unit to page-based coodinate 
                                Matrix matrix = new Matrix();
                                // Don't have to scale for zoom factor, because doing the inversion.
                                matrix.Scale(graphics.Transform.Elements[0], graphics.Transform.Elements[3]);
                                matrix.Invert();
                                // The offset arrives in device pixels. It is converted to page
                                // units and divided by the zoom's x and y scale from the
                                // transform. Example: a 20-pixel drag at 200% zoom moves gadgets
                                // by the page-unit equivalent of 10 pixels.
                                delta = GraphicsUtils.TransformPoint(graphics,
                                            CoordinateSpace.Page,
                                            CoordinateSpace.Device,
                                            delta);
                                delta = MatrixUtils.TransformPoint(matrix, delta);

                                // The snapshot holds only this drag's gadgets, so Ctrl+Z undoes
                                // the most recent move.
                                master.GadgetBounds.Clear();
                                for (int i = 0; i < master.selectedGadgets.Count; i++)
                                {
                                    IGadget gadget = master.selectedGadgets.GetGadget(i);

                                    {
                                        if (gadget.UserMoveable)
                                        {
                                            // Bounds are saved before the change, for both moves
                                            // and resizes.
                                            master.GadgetBounds.Add(gadget, gadget.Bounds); // save the bounds for an 'undo'

                                            // The whole selection either moves or resizes.
                                            // Resizing applies the same size change to every
                                            // movable selected gadget.
                                            if (!tmpIsResizing)
                                            {
                                                PointF oldLocation = gadget.Location;
                                                PointF newLocation = new PointF(oldLocation.X + delta.X, oldLocation.Y + delta.Y);
                                                gadget.Location = newLocation;

                                                UserMoveableEventArgs moveEventArgs = new UserMoveableEventArgs();
                                                moveEventArgs.StartLocation = oldLocation;
                                                moveEventArgs.EndLocation = newLocation;

                                                gadget.Moved(moveEventArgs);
                                            }
                                            else
                                            {
                                                SizeF oldSize = gadget.Size;
                                                // The offset is added to the size. Example: dragging
                                                // right and down by (15, 10) grows a 100 by 50
                                                // gadget to 115 by 60.
                                                SizeF newSize = new SizeF(oldSize.Width + delta.X, oldSize.Height + delta.Y);
                                                gadget.Size = newSize;

                                                UserSizeableEventArgs resizeEventArgs = new UserSizeableEventArgs();
                                                resizeEventArgs.StartSize = oldSize;
                                                resizeEventArgs.EndSize = newSize;

                                                gadget.Sized(resizeEventArgs);
                                            }
                                        }
                                    }
                                }
                                #region publish events
                                // notify people that things moved
                                master.PersonViewMoved();
                                // Moves and resizes publish moved views, moved gadgets and a chart
                                // change.
                                master.PersonViewGadgetsMoved();
                                master.PublishChartChanged();
                                #endregion
                            }
                            // Any release of a captured drag without Escape updates the page view,
                            // whether or not anything moved.
                            master.PageViewUpdated();
                        }
                    }

                    #endregion
                    #region if click and not drag and we were already selected
                    // This branch also runs after an Escape-cancelled drag, since positionsChanged
                    // stays false then.
                    if (master.hitGadgetAlreadySelected && !positionsChanged && null != master.hitGadget)
                    {
                        if (master.selectedGadgets.Count != 0)
                        {
                            if (shiftKeyDown || ctrlKeyDown)
                            {
                                master.hitGadget.Selected = false;
                                master.selectedGadgets.Remove(master.hitGadget);
                                master.PageViewUpdated();
                            }
                        }
                    }
                    #endregion
                }  //end using
                // Reset runs whether or not a drag was captured.
                master.mouseCaptured = false;
                master.whileMouseDownTimer.Stop();

                // The hit gadget lives for one press only. originControl_MouseUp skips this method
                // while it is null and no drag is captured.
                master.hitGadget = null;
            }

            /// <summary>
            /// Outside a captured drag, moves are handled by CheckCursor instead.
            /// </summary>
            public virtual void MouseMove(object sender, MouseEventArgs e)
            {
                if (master.mouseCaptured)
                {
                    // figure out just how much pixels we we've moved during the mouse down to now ...
                    // will be used to determine whether we really have been resized etc.
                    master.dragster.OnMouseMove(sender, e);
                }
            }

            /// <summary>
            /// Hover, enter and leave are left empty here.
            /// </summary>
            public virtual void MouseHover(object sender, EventArgs e)
            {
            }

            public virtual void MouseEnter(object sender, EventArgs e)
            {
            }

            public virtual void MouseLeave(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// simulate double clicking the person view ...
            /// </summary>
            public virtual void DoubleClick(object sender, EventArgs e)
            {
                // Uses the current cursor position rather than the event args, mapped into the
                // page as for a press. Of the gadgets under it, the highest-index one that accepts
                // DoubleClickActionEventArgs gets the action, with the original sender added under
                // SENDER. Only that one gadget is acted on.
                Point point = Control.MousePosition;
                point = master.originControl.PointToClient(point);

                master.hitPage = null;
                PointF hitPoint = new PointF();

                using (Graphics graphics = master.originControl.CreateGraphics())
                {
                    master.SetupGraphicsWithZoom(graphics);
                    if (master.MetaChart.MasterPageActive)
                    {
                        Page page = master.originControl.Tome.MasterPage;
                        hitPoint = master.MapClientPointToPage(graphics, page, point);

                        if (page.PointInPageMiddleView(hitPoint))
                        {
                            master.hitPage = page;
                        }
                    }
                    else
                    {
                        foreach (Page page in master.originControl.Tome)
                        {
                            hitPoint = master.MapClientPointToPage(graphics, page, point);
                            if (page.PointInPageMiddleView(hitPoint))
                            {
                                master.hitPage = page;
                                break;
                            }
                        }
                    }
                    if (null != master.hitPage)
                    {
                        IGadget gadget = master.hitPage;
                        if (null != gadget)
                        {
                            // HitGadgets returns every gadget under the point. The sack is cleared
                            // and then disposed.
                            GadgetSack gs = gadget.HitGadgets(hitPoint);
                            using (gs)
                            {
                                if (gs.Count > 0)
                                {
                                    for (int i = gs.Count - 1; i >= 0; i--)
                                    {
                                        IGadget g = gs.GetGadget(i);
                                        if (g.IsActionalble(typeof(DoubleClickActionEventArgs)))
                                        {
                                            DoubleClickActionEventArgs actionEvent = new DoubleClickActionEventArgs();
                                            actionEvent.Add(EventArgConstants.SENDER, sender);
                                            g.TakeAction(actionEvent);
                                            break;
                                        }
                                    }
                                }
                                gs.Clear();
                            }
                        }
                    }
                }
            }

            /// <summary>
            /// Picks the cursor for the gadget under the mouse when no drag is captured. Gadgets
            /// are tried from the highest index down, and the first gadget that matches any rule
            /// decides the cursor. Otherwise the cursor is Arrow.
            /// </summary>
            public virtual void CheckCursor(object sender, EventArgs e)
            {
                if (this.MouseActionEnabled)
                {
                    // Hit testing is skipped for 100 or more pages, or a horizontal zoom below
                    // 0.33, and the cursor is simply set to Arrow.
                    if (master.originControl.Tome.Count < 100 && master.ChartOptions.Zoom.Width >= 0.33f)
                    {
                        Point point = Control.MousePosition;
                        point = master.originControl.PointToClient(point);
                        using (Graphics graphics = master.originControl.CreateGraphics())
                        {
                            master.SetupGraphicsWithZoom(graphics);
                            Page hitPage = null;
                            PointF hitPoint = new PointF();
                            if (master.MetaChart.MasterPageActive)
                            {
                                Page page = master.originControl.Tome.MasterPage;
                                hitPoint = master.MapClientPointToPage(graphics, page, point);
                                if (page.PointInPageMiddleView(hitPoint))
                                {
                                    hitPage = page;
                                }
                            }
                            else
                            {
                                foreach (Page page in master.originControl.Tome)
                                {
                                    hitPoint = master.MapClientPointToPage(graphics, page, point);
                                    if (page.PointInPageMiddleView(hitPoint))
                                    {
                                        hitPage = page;
                                        break;
                                    }
                                }
                            }
                            if (null != hitPage)
                            {
                                IGadget gadget = hitPage;
                                if (null != gadget)
                                {
                                    bool hit = false;
                                    GadgetSack gs = gadget.HitGadgets(hitPoint);
                                    using (gs)
                                    {
                                        // Per gadget, the resize handle of a selected sizeable
                                        // gadget gives SizeNWSE, a single-click action gives Hand,
                                        // and a movable, selectable gadget gives SizeAll.
                                        for (int i = gs.Count - 1; i >= 0; i--)
                                        {
                                            IGadget g = gs.GetGadget(i);
                                            if (g.UserSizeable && g.Selected)
                                            {
                                                ResizeGadget resizer = g.ResizeGadget as ResizeGadget;
                                                BaseGadget baseGadget = g as BaseGadget;
                                                if (null != resizer && null != baseGadget)
                                                {
                                                    // The resize handle's bounds are in the gadget's own
                                                    // space, so the page point is mapped into it first.
                                                    PointF hitPointInResizeGadget = baseGadget.MapToMySpace(hitPoint);
                                                    if (resizer.Bounds.Contains(hitPointInResizeGadget))
                                                    {
                                                        master.originControl.Cursor = Cursors.SizeNWSE;
                                                        hit = true;
                                                        break;
                                                    }
                                                }
                                            }
                                            if (g.IsActionalble(typeof(SingleClickActionEventArgs)))
                                            {
                                                master.originControl.Cursor = Cursors.Hand;
                                                hit = true;
                                                break;
                                            }
                                            if (g.UserMoveable && g.Selectable)
                                            {
                                                master.originControl.Cursor = Cursors.SizeAll;
                                                hit = true;
                                                break;
                                            }
                                        }
                                        if (!hit)
                                        {
                                            master.originControl.Cursor = Cursors.Arrow;
                                        }
                                    }
                                }
                            }
                            else
                            {
                                master.originControl.Cursor = Cursors.Arrow;

                            }
                        }
                    }
                    else
                    {
                        if (master.originControl.Cursor != Cursors.Arrow)
                        {
                            master.originControl.Cursor = Cursors.Arrow;
                        }
                    }
                }
                return;
            }

            #endregion

            #region key handling

            /// <summary>
            /// since master PersonScrollster doesn't override input keys, it will call
            /// base.IsInputKey down in the stack ...which should get bottommost control and
            /// call IsInputKey on it.  If that controls selectable' property is true, ok:
            /// use keyhandling
            /// </summary>
            public virtual bool IsInputKey(Keys keyData)
            {
                // Returns true when keyData carries the ControlKey bits and an undo snapshot
                // exists, or when any child gadget of the current chart view list is selected. The
                // first selected gadget found ends the search.
                bool retVal = false;
                if ((keyData & Keys.ControlKey) == Keys.ControlKey &&
                    master.GadgetBounds.Count != 0)
                {
                    retVal = true;
                }
                else
                {
                    IGadget currentPageGadget = null;
                    // Null entries in the view list are skipped.
                    foreach (IGadget pageGadget in master.MetaChart.CurrentChartViewList())
                    {
                        if (null != pageGadget)
                        {
                            for (int i = 0; i < pageGadget.Gadgets.Count; i++)
                            {
                                IGadget gadget = pageGadget.Gadgets.GetGadget(i);
                                if (gadget.Selected)
                                {
                                    currentPageGadget = gadget;
                                    break;
                                }
                            }
                        }
                        if (null != currentPageGadget)
                        {
                            break;
                        }
                    }
                    if (null != currentPageGadget)
                    {
                        retVal = true;
                    }
                }
                return retVal;
            }

            /// <summary>
            /// Releasing Escape ends the drag-cancel flag. Ctrl+Z exchanges each saved bounds with
            /// the gadget's current bounds and stores the current ones back, so a second Ctrl+Z
            /// redoes the move. Example: a gadget saved at (10, 10) and now at (40, 10) returns to
            /// (10, 10), and the snapshot then holds (40, 10).
            /// </summary>
            public virtual void KeyUp(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    master.escapeKeyDown = false;
                }
                // ModifierKeys must equal Control alone, so Ctrl+Shift+Z does nothing here.
                if (Control.ModifierKeys == Keys.Control && e.KeyCode == Keys.Z)
                {
                    bool updated = false;
                    // The current bounds are gathered separately, because the snapshot cannot be
                    // changed while its keys are being enumerated.
                    Dictionary<IGadget, RectangleF> newGadgetBounds = new Dictionary<IGadget, RectangleF>();
                    foreach (IGadget personView in master.GadgetBounds.Keys)
                    {
                        RectangleF rtBounds = master.GadgetBounds[personView];
                        newGadgetBounds.Add(personView, personView.Bounds);
                        try
                        {
                            // If setting Bounds throws, only the location is restored.
                            personView.Bounds = rtBounds;
                        }
                        catch
                        {
                            personView.Location = rtBounds.Location;
                        }
                        updated = true;
                    }//foreach
                    // The snapshot is replaced with the pre-undo bounds, giving the redo
                    // behaviour.
                    master.GadgetBounds.Clear();
                    foreach (IGadget personView in newGadgetBounds.Keys)
                    {
                        master.GadgetBounds.Add(personView, newGadgetBounds[personView]);
                    }

                    if (updated)
                    {
                        master.PersonViewMoved();
                        master.PersonViewGadgetsMoved();
                        master.PageViewUpdated();
                        master.PublishChartChanged();
                    }
                }//if
            }

            /// <summary>
            /// Escape sets the flag that MouseUp checks. With a selection, Delete removes selected
            /// images and text, the arrow keys nudge, and any other key goes to each selected,
            /// non-disposed gadget as a KeyMessageActionEventArgs carrying the sender, master and
            /// the selection. If any gadget reports a change, one ChartChanged and a full page
            /// invalidation follow. With nothing selected, keys scroll the view instead.
            /// </summary>
            public virtual void KeyDown(object sender, KeyEventArgs e)
            {
                if (e.KeyCode == Keys.Escape)
                {
                    master.escapeKeyDown = true;
                }
                // Any selected gadget routes keys to the gadgets, so scrolling by keyboard needs
                // an empty selection.
                if (master.selectedGadgets.Count != 0)
                {
                    if (e.KeyCode == Keys.Delete)
                    {
                        this.DeleteSelectedGadgets();
                    }
                    else if (IsArrowKey(e.KeyCode))
                    {
                        this.MoveGadgets(e.KeyCode);
                    }
                    else
                    {
                        bool dataChanged = false;

                        // Gadgets get a copy of the selection, so a key action that changes
                        // selectedGadgets does not disturb this loop.
                        List<IGadget> gadgetList = master.selectedGadgets.ToList();
                        KeyMessageActionEventArgs args = new KeyMessageActionEventArgs(e.KeyCode);
                        args.Add(EventArgConstants.SENDER, sender);
                        args.Add(EventArgConstants.IEDITGADGET, master);
                        args.Add(EventArgConstants.SELECTED_GADGETS, gadgetList);
                        for (int i = 0; i < gadgetList.Count; ++i)
                        {
                            IGadget gadget = gadgetList[i];
                            if (!gadget.Disposed)
                            {
                                dataChanged |= gadget.TakeAction(args); // every gadget gets the action
                            }
                        }
                        if (dataChanged)
                        {
                            master.PublishChartChanged();
                            master.MetaChart.InvalidateAllPages();
                        }
                    }
                }
                else
                {
                    this.KeyScroll(e.KeyCode);
                }
            }

            /// <summary>
            /// Only ChartImageGadget and BasicTextAnywhereView entries are deleted; PersonViews and
            /// other gadgets stay selected. Nothing happens when the database is not editable.
            /// </summary>
            private void DeleteSelectedGadgets()
            {
                if (this.DataBaseIsEditable)
                {
                    List<IGadget> gadgetList = new List<IGadget>();
                    List<IGadget> selectedGadgetList = master.selectedGadgets.ToList();
                    for (int i = 0; i < selectedGadgetList.Count; ++i)
                    {
                        IGadget gadget = selectedGadgetList[i];
                        // Each deletion goes through the same publishers the menus use, which also
                        // remove the entry from selectedGadgets.
                        if (gadget is ChartImageGadget)
                        {
                            ChartImageGadget chartImageGadget = gadget as ChartImageGadget;
                            if (null != chartImageGadget)
                            {
                                master.DeleteChartImage(chartImageGadget);
                                gadgetList.Add(chartImageGadget);
                            }
                        }
                        else if (gadget is BasicTextAnywhereView)
                        {
                            BasicTextAnywhereView basicTextAnywhereView = gadget as BasicTextAnywhereView;
                            if (null != basicTextAnywhereView)
                            {
                                master.DeleteTextGadget(basicTextAnywhereView);
                                gadgetList.Add(basicTextAnywhereView);
                            }
                        }
                    }
                    // The Delete methods already deselect, so this pass only removes entries that
                    // remain.
                    foreach (IGadget g in gadgetList)
                    {
                        if (master.selectedGadgets.Contains(g))
                        {
                            master.selectedGadgets.Remove(g);
                        }
                    }
                    // PersonViewGadgetsMoved is published even when nothing matched.
                    master.PersonViewGadgetsMoved();
                }
            }

            /// <summary>
            /// Arrow keys scroll by the small change, or by the large change with Shift held.
            /// PageUp and PageDown use the vertical large change, Home goes to the top and End to
            /// VerticalScrollMax. Example: Down with VScrollSmallChange 20 moves 500 to 520, and
            /// Shift+Down with a large change of 300 moves it to 800.
            /// </summary>
            private void KeyScroll(Keys keys)
            {
                Point point = master.ScrollValue;
                // This flag reflects the Shift key.
                bool control = (Control.ModifierKeys & Keys.Shift) != 0;
                switch (keys)
                {
                    case Keys.Left:
                        if (!control)
                        {
                            point.X -= master.HScrollSmallChange;
                        }
                        else
                        {
                            point.X -= master.HScrollLargeChange;
                        }
                        break;
                    case Keys.Right:
                        if (!control)
                        {
                            point.X += master.HScrollSmallChange;
                        }
                        else
                        {
                            point.X += master.HScrollLargeChange;
                        }
                        break;
                    case Keys.Up:
                        if (!control)
                        {
                            point.Y -= master.VScrollSmallChange;
                        }
                        else
                        {
                            point.Y -= master.VScrollLargeChange;
                        }
                        break;
                    case Keys.Down:
                        if (!control)
                        {
                            point.Y += master.VScrollSmallChange;
                        }
                        else
                        {
                            point.Y += master.VScrollLargeChange;
                        }
                        break;
                    case Keys.PageUp:
                        point.Y -= master.VScrollLargeChange;
                        break;
                    case Keys.PageDown:
                        point.Y += master.VScrollLargeChange;
                        break;
                    case Keys.Home:
                        point.Y = 0;
                        break;
                    // Other keys leave the point unchanged, so only ForceFitValue can alter it.
                    case Keys.End:
                        point.Y = master.VerticalScrollMax;
                        break;
                }
                // The point passes through ForceFitValue before it is assigned.
                point = master.ForceFitValue(point);
                master.ScrollValue = point;
            }

            private bool IsArrowKey(Keys keys)
            {
                bool retVal = false;
                if (keys == Keys.Left || keys == Keys.Right || keys == Keys.Up || keys == Keys.Down)
                {
                    retVal = true;
                }
                return retVal;
            }

            /// <summary>
            /// Nudges every movable selected gadget by one device pixel per arrow press, or ten
            /// with Shift, converted to page units and divided by the zoom. Example: Shift+Right at
            /// zoom 2 is 10 device pixels, which becomes the page-unit equivalent of 5. Each press
            /// replaces the undo snapshot with the bounds from before this nudge.
            /// </summary>
            private void MoveGadgets(Keys keys)
            {
                bool positionsChanged = false;
                PointF delta = new PointF();
                switch (keys)
                {
                    case Keys.Left:
                        delta.X = -1;
                        break;
                    case Keys.Right:
                        delta.X = 1;
                        break;
                    case Keys.Up:
                        delta.Y = -1;
                        break;
                    case Keys.Down:
                        delta.Y = 1;
                        break;
                }
                // Shift multiplies the step by ten on whichever axis is non-zero.
                if ((Control.ModifierKeys & Keys.Shift) != 0)
                {
                    delta.X *= 10;
                    delta.Y *= 10;
                }
                using (Graphics graphics = master.CreateGraphics())
                {
                    // The Graphics supplies the device-to-page conversion for the chart unit; the
                    // zoom is removed separately by the matrix below.
                    graphics.PageUnit = master.ChartOptions.GraphicsUnit;
                    if (delta.X != 0 || delta.Y != 0)
                    {
                        // Translate devices unit to page-based coodinate 
                        Matrix matrix = new Matrix();
                        // Inverting the zoom scale divides the delta by the zoom, so a nudge is
                        // the same on screen at any zoom.
                        matrix.Scale(master.ChartOptions.Zoom.Width, master.ChartOptions.Zoom.Height);
                        matrix.Invert();
                        delta = GraphicsUtils.TransformPoint(graphics,
                                    CoordinateSpace.Page,
                                    CoordinateSpace.Device,
                                    delta);
                        delta = MatrixUtils.TransformPoint(matrix, delta);

                        // Clearing first means undo restores only this nudge, not earlier ones.
                        master.GadgetBounds.Clear();
                        for (int i = 0; i < master.selectedGadgets.Count; i++)
                        {
                            IGadget gadget = master.selectedGadgets[i];

                            {
                                if (gadget.UserMoveable)
                                {
                                    // The ContainsKey check keeps one entry per gadget, even if
                                    // the same gadget appears twice in the selection.
                                    if (master.GadgetBounds.ContainsKey(gadget) == false)
                                    {
                                        master.GadgetBounds.Add(gadget, gadget.Bounds); // save the bounds for an 'undo'
                                    }
                                    PointF location = gadget.Location;
                                    location.X += delta.X;
                                    location.Y += delta.Y;
                                    gadget.Location = location;
                                    positionsChanged = true;
                                }
                            }
                        }
                        #region publish events
                        if (positionsChanged)
                        {
                            // notify people that things moved
                            master.PersonViewMoved();
                            master.PersonViewGadgetsMoved();
                            master.PageViewUpdated();
                            master.PublishChartChanged();
                        }
                        #endregion
                    }
                }
            }
            #endregion 

            public bool DataBaseIsEditable
            {
                get { return master.DataBaseIsEditable; }
            }

            /// <summary>
            /// Sets the enabled and checked states for every menu's items in one pass. The inputs
            /// are the selected PersonViews, the hit gadget, the chart layout and report type,
            /// whether the data service has people, and whether the database is editable.
            /// </summary>
            public virtual void SetupMenu()
            {
                List<PersonView> selectedPersonViews = master.selectedGadgets.GetList<PersonView>();
                PersonView hitPersonView = master.hitGadget as PersonView;
                // True only when exactly two PersonViews are selected, the count
                // SelectPathBetweenNodes needs for source and target.
                bool atLeast2PersonViewsAreSelected = selectedPersonViews.Count == 2;
                // True when at least one PersonView is selected, whether or not it has a Person.
                bool moreThanOnePersonViewIsSelected = selectedPersonViews.Count > 0;
                // Deletion needs a data service with at least one person.
                bool theDataManagerIsActive = master.dataManager != null && master.dataManager.People.Count > 0;
                bool dataBaseIsEditable = this.DataBaseIsEditable;
                bool thisIsAStandardPedigreeChart = master.ChartOptions.Layout == ChartLayoutTypes.StandardPedigree;
                bool atLeastOnePersonIsChartsRootPerson = false;
                bool oneOrMorePersonViewsAreSelected = false;
                bool hitPersonViewHitIsValid = hitPersonView != null;
                bool ableToRemovePerson;

                // Selected views without a Person do not count toward delete, export, unmark or
                // invert.
                foreach (PersonView personView in selectedPersonViews)
                {
                    if (personView.Person != null)
                    {
                        oneOrMorePersonViewsAreSelected = true;
                        if (personView.Person.Equals(master.ChartOptions.RootPerson))
                        {
                            atLeastOnePersonIsChartsRootPerson = true;
                        }
                        if (atLeastOnePersonIsChartsRootPerson && oneOrMorePersonViewsAreSelected)
                        {
                            break;
                        }
                    }
                }

                // The right-clicked person counts too, so the root person, whether hit or
                // selected, disables removal.
                if (hitPersonView != null && hitPersonView.Person != null && hitPersonView.Person.Equals(master.ChartOptions.RootPerson))
                {
                    atLeastOnePersonIsChartsRootPerson = true;
                }
                // ObjectChart reports never enable removal.
                ableToRemovePerson = master.ChartOptions.ChartReportType != ChartReportType.ObjectChart;

                master.selectPersonMenuItem.Enabled = hitPersonViewHitIsValid;
                master.selectPathMenuItem.Enabled = atLeast2PersonViewsAreSelected && thisIsAStandardPedigreeChart;
                // Removal needs a standard pedigree layout, a report type other than ObjectChart,
                // and no root person among the hit or selected views.
                master.removePersonMenuItem.Enabled = !atLeastOnePersonIsChartsRootPerson && thisIsAStandardPedigreeChart && ableToRemovePerson;

                master.deleteFromFileMenuItem.Enabled = theDataManagerIsActive && dataBaseIsEditable;
                master.deleteFromFileMenuItem_AllPersonsInChart.Enabled = theDataManagerIsActive && dataBaseIsEditable;
                master.deleteFromFileMenuItem_SelectedPersons.Enabled = theDataManagerIsActive && dataBaseIsEditable && oneOrMorePersonViewsAreSelected;

                // Export of the whole chart is always available; export of the selection needs a
                // selected person.
                master.exportMenuItem.Enabled = true;
                master.exportMenuItem_SelectedPersons.Enabled = oneOrMorePersonViewsAreSelected;
                master.exportMenuItem_EntireChart.Enabled = true;

                master.selectPersonAndAllAncestorsMenuItem.Enabled = hitPersonViewHitIsValid && thisIsAStandardPedigreeChart;
                master.selectPersonAndAllDescendantsMenuItem.Enabled = hitPersonViewHitIsValid && thisIsAStandardPedigreeChart;
                master.selectPersonAndAllDescendantsAndSpousesMenuItem.Enabled = hitPersonViewHitIsValid && thisIsAStandardPedigreeChart;
                master.selectAllInstancesOfThisMenuItem.Enabled = hitPersonViewHitIsValid;
                master.selectPersonAndNonspousalRelationsMenuItem.Enabled = hitPersonViewHitIsValid && thisIsAStandardPedigreeChart;
                master.selectPersonAndAllRelationsMenuItem.Enabled = hitPersonViewHitIsValid && thisIsAStandardPedigreeChart;
                master.selectGenerationMenuItem.Enabled = hitPersonViewHitIsValid && thisIsAStandardPedigreeChart;
                master.selectGeneartionAndAllPreviousGenerationsMenuItem.Enabled = hitPersonViewHitIsValid && thisIsAStandardPedigreeChart;
                master.selectAllMenuItem.Enabled = true;
                master.selectAllButThisMenuItem.Enabled = hitPersonViewHitIsValid;
                master.invertSelectionMenuItem.Enabled = oneOrMorePersonViewsAreSelected;

                master.markSelectedMenuItem.Enabled = moreThanOnePersonViewIsSelected && dataBaseIsEditable;
                master.markSelectedSubMenu_Marking1.Enabled = moreThanOnePersonViewIsSelected && dataBaseIsEditable;
                master.markSelectedSubMenu_Marking2.Enabled = moreThanOnePersonViewIsSelected && dataBaseIsEditable;
                master.markSelectedSubMenu_Marking3.Enabled = moreThanOnePersonViewIsSelected && dataBaseIsEditable;
                master.unmarkSelectedMenuItem.Enabled = oneOrMorePersonViewsAreSelected && dataBaseIsEditable;
                
                master.unmarkAllMenuItem.Enabled = dataBaseIsEditable;

                // The three marking items are checked to show the hit person's current marking.
                if (hitPersonViewHitIsValid)
                {
                    master.markSelectedSubMenu_Marking1.Checked = false;
                    master.markSelectedSubMenu_Marking2.Checked = false;
                    master.markSelectedSubMenu_Marking3.Checked = false;

                    switch (hitPersonView.Marking)
                    {
                        case PersonView.MARKS.MARKING_1:
                            master.markSelectedSubMenu_Marking1.Checked = true;
                            break;
                        case PersonView.MARKS.MARKING_2:
                            master.markSelectedSubMenu_Marking2.Checked = true;
                            break;
                        case PersonView.MARKS.MARKING_3:
                            master.markSelectedSubMenu_Marking3.Checked = true;
                            break;
                    }
                }


                // Inserting images or text needs an editable database.
                master.insertFromFileToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.insertFromMediaCollectionToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.insertTextToolStripMenuItem.Enabled = dataBaseIsEditable;

                // Printing a single page is disabled while the master page is active.
                master.printThisPageMenuItem.Enabled = !master.MetaChart.MasterPageActive;

                master.selectAll_PageOrChartMenuItem.Enabled = true;
                master.invertSelection_PageOrChartMenuItem.Enabled = true;
                master.mark_PageOrChartMenuItem.Enabled = moreThanOnePersonViewIsSelected && dataBaseIsEditable;
                master.marking1_PageOrChartMenuItem.Enabled = moreThanOnePersonViewIsSelected && dataBaseIsEditable;
                master.marking2_PageOrChartMenuItem.Enabled = moreThanOnePersonViewIsSelected && dataBaseIsEditable;
                master.marking3_PageOrChartMenuItem.Enabled = moreThanOnePersonViewIsSelected && dataBaseIsEditable;
                master.unmarkAll__PageOrChartMenuItem.Enabled = dataBaseIsEditable;
                master.deleteFromFile_PageOrChartMenuItem.Enabled = theDataManagerIsActive && dataBaseIsEditable;
                master.deleteFromFileAllPersonsInChart_PageOrChartMenuItem.Enabled = theDataManagerIsActive && dataBaseIsEditable;
                master.deleteFromFileSelectedPersons_PageOrChartMenuItem.Enabled = theDataManagerIsActive && dataBaseIsEditable && oneOrMorePersonViewsAreSelected;
                master.export_PageOrChartMenuItem.Enabled = true;
                master.exportEntireChart_PageOrChartMenuItem.Enabled = true;
                master.exportSelectedPersons_PageOrChartMenuItem.Enabled = oneOrMorePersonViewsAreSelected;
                master.printThisPage_PageOrChartMenuItem.Enabled = !master.MetaChart.MasterPageActive;

                master.selectGenerationToolStripMenuItem.Enabled = thisIsAStandardPedigreeChart;

                // The layout and border checks mirror the hit image's current values. Alignment
                // and same-size need more than one selected ChartImageGadget.
                ImageGadget imageGadget = master.hitGadget as ImageGadget;
                if (null != imageGadget)
                {
                    // Only ChartImageGadget entries count here, not other gadget types.
                    bool moreThanOneImageGadgetIsSelected = master.selectedGadgets.GetList<ChartImageGadget>().Count > 1;
                    master.layoutToolStripMenuItem.Enabled = dataBaseIsEditable;
                    master.borderToolStripMenuItem.Enabled = dataBaseIsEditable;
                    master.centerToolStripMenuItem.Enabled = dataBaseIsEditable;
                    master.zoomToolStripMenuItem.Enabled = dataBaseIsEditable;
                    master.tileToolStripMenuItem.Enabled = dataBaseIsEditable;
                    master.stretchToolStripMenuItem.Enabled = dataBaseIsEditable;
                    master.topToolStripMenuItem.Enabled = dataBaseIsEditable;
                    master.noneToolStripMenuItem.Enabled = dataBaseIsEditable;
                    master.singleToolStripMenuItem.Enabled = dataBaseIsEditable;
                    master.doubleToolStripMenuItem.Enabled = dataBaseIsEditable;
                    master.alignmentToolStripMenuItem.Enabled = dataBaseIsEditable && moreThanOneImageGadgetIsSelected;
                    master.topAlignmentToolStripMenuItem.Enabled = dataBaseIsEditable && moreThanOneImageGadgetIsSelected;
                    master.bottomAlignmentToolStripMenuItem.Enabled = dataBaseIsEditable && moreThanOneImageGadgetIsSelected;
                    master.leftAlignmentToolStripMenuItem.Enabled = dataBaseIsEditable && moreThanOneImageGadgetIsSelected;
                    master.rightAlignmentToolStripMenuItem.Enabled = dataBaseIsEditable && moreThanOneImageGadgetIsSelected;
                    master.centerAlignmentToolStripMenuItem.Enabled = dataBaseIsEditable && moreThanOneImageGadgetIsSelected;
                    master.makeSameSizeToolStripMenuItem.Enabled = dataBaseIsEditable && moreThanOneImageGadgetIsSelected;

                    master.centerToolStripMenuItem.Checked = false;
                    master.zoomToolStripMenuItem.Checked = false;
                    master.tileToolStripMenuItem.Checked = false;
                    master.stretchToolStripMenuItem.Checked = false;
                    master.topToolStripMenuItem.Checked = false;
                    master.noneToolStripMenuItem.Checked = false;
                    master.singleToolStripMenuItem.Checked = false;
                    master.doubleToolStripMenuItem.Checked = false;
                    switch (imageGadget.PositionLayout)
                    {
                        case LayoutPosition.CENTER:
                            master.centerToolStripMenuItem.Checked = true;
                            break;
                        case LayoutPosition.STRETCH:
                            master.stretchToolStripMenuItem.Checked = true;
                            break;
                        case LayoutPosition.TILE:
                            master.tileToolStripMenuItem.Checked = true;
                            break;
                        case LayoutPosition.TOP:
                            master.topToolStripMenuItem.Checked = true;
                            break;
                        case LayoutPosition.ZOOM:
                            master.zoomToolStripMenuItem.Checked = true;
                            break;
                    }
                    switch (imageGadget.Border)
                    {
                        case ImageGadgetBorder.NONE:
                            master.noneToolStripMenuItem.Checked = true;
                            break;
                        case ImageGadgetBorder.SINGLE:
                            master.singleToolStripMenuItem.Checked = true;
                            break;
                        case ImageGadgetBorder.DOUBLE:
                            master.doubleToolStripMenuItem.Checked = true;
                            break;
                    }
                }
                // These image and text items depend only on editability, whether or not an image
                // or text box was hit.
                master.resetImageToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.moveToFrontToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.moveForwardToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.moveBackwardToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.moveToBackToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.deleteImageToolStripMenuItem.Enabled = dataBaseIsEditable;

                master.deleteTextAndSelectedTextToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.editTextBoxToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.moveTextGadgetForwardToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.moveTextGadgetToFrontToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.moveTextGadgetBackwardToolStripMenuItem.Enabled = dataBaseIsEditable;
                master.moveTextGadgetToBackToolStripMenuItem.Enabled = dataBaseIsEditable;
            }

            #region IDisposable Members

            /// <summary>
            /// Drops the back reference. The ChartOptions setter calls this before installing a new
            /// proxy.
            /// </summary>
            public virtual void Dispose()
            {
                this.master = null;
            }

            #endregion
        }
        #endregion

        #region standardPedigreeInteraction

        /// <summary>
        /// Uses BasicChartInteraction unchanged; the ChartOptions setter picks it for
        /// StandardPedigree charts.
        /// </summary>
        protected class StandardPedigreeInteraction : BasicChartInteraction
        {
            public StandardPedigreeInteraction(PageScrollster master)
                : base(master)
            {
            }
        }
        #endregion

        #region PRGraphPosterInteraction
        /// <summary>
        /// Uses BasicChartInteraction unchanged; chosen for the index, object, duplicate-detection
        /// and pedigree-graph report types.
        /// </summary>
        protected class PRGraphPosterInteraction : BasicChartInteraction
        {
            public PRGraphPosterInteraction(PageScrollster master)
                : base(master)
            {
            }
        }
        #endregion

        #region extendedFamilyInteraction
        /// <summary>
        /// Inherits PRGraphPosterInteraction unchanged; chosen for ExtendedFamilyTree.
        /// </summary>
        protected class ExtFamilyChartInteraction : PRGraphPosterInteraction
        {
            public ExtFamilyChartInteraction(PageScrollster master)
                : base(master)
            {
            }
        }
        #endregion

        #region NullInteraction

        /// <summary>
        /// Proxy that ignores all input: every handler is empty and IsInputKey returns false. The
        /// ChartOptions setter uses it for MyExtendedFamily and for any report type it does not
        /// list.
        /// </summary>
        protected class NullInteractionProxy : IInteractionProxy, IDisposable
        {
            #region IInteractionProxy Members

            public void MouseDown(object sender, MouseEventArgs e)
            {
            }

            public void MainMouseButtonDown(object sender, MouseEventArgs e)
            {
            }

            public void OtherMouseButtonDown(object sender, MouseEventArgs e)
            {
            }

            public void MouseUp(object sender, MouseEventArgs e)
            {
            }

            public void CheckCursor(object sender, EventArgs e)
            {
            }

            public void MouseMove(object sender, MouseEventArgs e)
            {
            }

            public virtual void MouseHover(object sender, EventArgs e)
            {
            }

            public virtual void MouseEnter(object sender, EventArgs e)
            {
            }

            public virtual void MouseLeave(object sender, EventArgs e)
            {
            }

            /// <summary>
            /// Returning false claims no keys for this control.
            /// </summary>
            public bool IsInputKey(Keys keyData)
            {
                return false;
            }

            public void KeyUp(object sender, KeyEventArgs e)
            {
            }

            public void KeyDown(object sender, KeyEventArgs e)
            {
            }

            public void DoubleClick(object sender, EventArgs e)
            {
            }

            public void SetupMenu()
            {
            }

            #endregion

            #region IDisposable Members

            public void Dispose()
            {
            }

            #endregion
        }

        #endregion
        #endregion
    }
}
