/*
 * Mirrors a presenter's chart options into WinForms controls and writes the user's edits back to
 * that presenter. The object builder injects the presenter and work item through the Presenter and
 * WorkItem setters. OnLoad then calls the presenter's OnViewReady and ReLoad, which runs UpdateUI
 * with publication suppressed so that filling the controls does not republish the chart. Most
 * control handlers return when there is no presenter, and many also ignore changes while the
 * constructor runs; each then sets one presenter or ChartOptions property.
 * ShowAndEnableControlsForCurrentContext decides which controls are visible and enabled for the
 * current chart type and layout. Generation requests, chart changes, gadget moves, inserted images
 * and text go out as event-broker publications, and export uses either a configured printer or a
 * converted report in a preview dialog.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Globalization;
using System.Runtime.InteropServices;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using DevExpress.XtraPrinting;

using FTM.Charting.Shared.Containers.EventArgs;
using FTM.Charting.Shared.Drawing;
using FTM.Charting.Shared.Gadgets;
using FTM.Charting.Shared.Models;
using FTM.Charting.Shared.Utilities;
using FTM.Charting.Shared.Views.Person;
using FTM.Shared;
using FTM.Shared.Controls;

using FTM.UI.Common;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views.Controls;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Properties;

using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// This control has a large flow layout panel that contains all of the options that the user
    /// can change on the chart options view.
    /// 
    /// Howevver, to simplify the user interface, we don't show all of these options all of the time.  Input
    /// from a fair number of the users is that they're not always able to find what they're looking
    /// for, so we'll only show what's relevant to the situation.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    [SmartPart]
    public partial class PublishDetailsChartOptionsView : UserControl
    {
        #region PRIVATE MEMBERS

        /// <summary>
        /// Work item injected through the WorkItem property. Its Items collection holds
        /// chartNodeInfo1 and descendantSelector under fixed keys, and its Services supply the data
        /// service that export and the insert-image menu read.
        /// </summary>
        protected WorkItem _workItem;
        /// <summary>
        /// True only while the constructor body runs; the finally there clears it. The checkbox,
        /// combo and picture-size handlers test it so that the constructor's default values never
        /// reach the presenter. UpdateUI does not set it and uses SuppressPublication on the
        /// options instead.
        /// </summary>
        protected bool initializing;
        protected bool timerStarted;
        /// <summary>
        /// Assigned by the Presenter setter and disposed together with this view. Handlers guard
        /// against null because designer-assigned values and control events can occur before
        /// injection.
        /// </summary>
        protected PublishDetailsChartOptionsPresenter _presenter;

        private delegate void ChartLoadedUpdater(object sender, RunWorkerCompletedEventArgs e);
        private delegate void ProgressUpdater(object sender, ProgressChangedEventArgs e);

        #endregion

        #region CONSTRUCTORS

        /// <summary>
        /// Builds the designer controls, then applies the runtime styling, images and default
        /// control states. initializing is true for the whole body so that setting defaults such as
        /// the empty-branches check does not reach the presenter. The finally clears the flag even
        /// if loading an image resource throws.
        /// </summary>
        public PublishDetailsChartOptionsView()
        {
            try
            {
                initializing = true;

                InitializeComponent();

                // Style the toolstrip
                ToolStripProfessionalRenderer renderCodes =
                    new ToolStripProfessionalRenderer(new BottomViewProfessionalColorTable());
                renderCodes.RoundedEdges = false;
                toolStripExChartOptionsStrip.Renderer = renderCodes;

                // Load the toolstrip's images
                toolStripButtonItemsToInclude.Image = GlobalResources.publish_itemsToInclude;
                toolStripButtonFonts.Image = GlobalResources.publish_fonts;
                toolStripButtonBoxAndLineStyles.Image = GlobalResources.publish_box_lineStyles;
                toolStripButtonFooter.Image = GlobalResources.publish_headerFooter;
                toolStripButtonInsertImage.Image = GlobalResources.insertImage;
                toolStripButtonPageSetup.Image = GlobalResources.publish_pageSetup;
                toolStripButtonSaveSettings.Image = GlobalResources.publish_saveSettings;
                toolStripButtonSaveChart.Image = GlobalResources.publish_saveChartReport;
                toolStripButtonReset.Image = GlobalResources.use_savedSettings;
                // Defaults that hold until options are loaded: the chart layout button starts
                // disabled, the picture selector starts on index 0 (no pictures), and every
                // picture control is disabled to match that choice.
                // comboBoxPictureSelector_SelectedIndexChanged enables them again once another
                // entry is picked.
                buttonChartLayout.Enabled = false;
                checkBoxIncludeEmptyBranches.Checked = true;
                comboBoxPictureSelector.SelectedIndex = 0;
                comboBoxPicturePosition.SelectedIndex = 0;
                comboBoxPicturePosition.Enabled = false;
                comboBoxPictureLocation.Enabled = false;
                textBoxPictureDimension.Enabled = false;
                checkBoxUseSilhouettes.Enabled = false;

                // Removed again in Dispose. The handler writes the selected background image into
                // the presenter's chart options, so it relies on the presenter having been
                // injected before the selector raises ImageChanged.
                imageSelectionAndLayout1.ImageChanged += this.ImageControl_ImageSelectionChange;

                //prevent the mouse wheel from accidentally readjusting the min/max values
                numericUpDownGenerationsPerPage.MouseWheelEnabled = false;
                numericUpDownGenerations.MouseWheelEnabled = false;

                // Check for metric theme and adjust labels
                if (RegionInfo.CurrentRegion.IsMetric)
                {
                    // Only the label changes here. The value in textBoxPictureDimension is
                    // converted between inches and centimeters by UpdateUI and
                    // textBoxPictureDimension_Event, which use the same IsMetric test.
                    labelPictureDimension.Text = Properties.Resources.CentimetersWide;
                }
                // The reset-title tooltip is taken from the string resources at run time, on top
                // of the tooltips the designer assigns to other controls.
                toolTipChartTitleReset.SetToolTip(buttonResetChartTitle, Properties.Resources.ResetChartTitle);
                // Starts the node information box empty; ChartNodeInfoEvent fills it once chart
                // data has been loaded.
                chartNodeInfo1.ClearProperties();
            }
            finally
            {
                initializing = false;
            }
        }

        #endregion

        #region PROPERTIES

        /// <summary>
        /// The object builder creates a new presenter and assigns it here. The setter links the
        /// presenter back to this view and gives the background image selector the presenter's work
        /// item, so anything on the selector that needs that work item works only after this
        /// assignment.
        /// </summary>
        [CreateNew]
        public PublishDetailsChartOptionsPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                imageSelectionAndLayout1.WorkItem = _presenter.WorkItem;
            }
        }

        /// <summary>
        /// Injected as a service dependency. The setter registers chartNodeInfo1 and
        /// descendantSelector in the work item's Items under the keys ChartNodeInfo and
        /// DescendantSelector so other parts can look them up by key. The Contains checks skip the
        /// add when a key is already present, and Dispose removes both objects again.
        /// </summary>
        [ServiceDependency]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set
            {
                _workItem = value;

                if (!_workItem.Items.Contains("ChartNodeInfo"))
                {
                    _workItem.Items.Add(chartNodeInfo1, "ChartNodeInfo");
                }

                if (!_workItem.Items.Contains("DescendantSelector"))
                {
                    _workItem.Items.Add(descendantSelector, "DescendantSelector");
                }
            }
        }

        #endregion

        #region EVENTS

        /// <summary>
        /// Global publication raised by GenerateChart. Subscribers receive a ChartStateLevel
        /// together with the modifier keys that were held when the event fired.
        /// </summary>
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/GenerateChart", PublicationScope.Global)]
        public event EventHandler<EventArgsWithKeyData<ChartStateLevel>> OnGenerateChartEvent;

        /// <summary>
        /// Maps the flag to a ChartStateLevel: false gives NoChange, true gives Reset. ModifierKeys
        /// is captured at the moment of the call, so subscribers see the keys held during the
        /// Generate or Reset click. With no subscriber attached, nothing happens.
        /// </summary>
        public void GenerateChart(bool reset)
        {
            if (OnGenerateChartEvent != null)
            {
                ChartStateLevel chartStateLevel = ChartStateLevel.NoChange;
                if (reset)
                {
                    chartStateLevel = ChartStateLevel.Reset;
                }

                EventArgsWithKeyData<ChartStateLevel> chartStateLevelEventArgsWithKeyData =
                    new EventArgsWithKeyData<ChartStateLevel>(chartStateLevel, ModifierKeys);

                OnGenerateChartEvent(this, chartStateLevelEventArgsWithKeyData);
            }
        }

        /// <summary>
        /// The following code is a CAB Event Handler.  It will respond to events that are broadcast
        /// by CAB.  In this case we're listening for the ProgramSettingsChanged event, asking it
        /// to be received on the user interface thread (easiest to implement!).
        /// </summary>
        /// <param name="sender">The Presenter that broadcast the event.</param>
        /// <param name="e">Data that came with the event.</param>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<UI.Common.ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // Changed program settings only regenerate the chart while this work item is active.
            // The regeneration goes through the Generate button's click path.
            if (WorkItemStatus.Active == WorkItem.Status)
            {
                this.buttonGenerateChart.PerformClick();
            }
        }

        /// <summary>
        /// CAB Event Handler that gets called when the Charting part of the application has finished loading
        /// the data for this chart.
        /// </summary>
        /// <param name="sender">The Presenter that broadcast the event</param>
        /// <param name="args">Arguments that may hold the person view, the person map, the root person
        /// and whether to force a reload.</param>
        [EventSubscription("ChartNodeInfoEvent", Thread = ThreadOption.UserInterface)]
        public void ChartNodeInfoEvent(object sender, StringDictionaryEventArgs args)
        {
            // Each entry in the dictionary is optional, and a missing key leaves its local at null
            // or false. The person view and map are read with as, so a value of another type also
            // becomes null. The force flag and root person are cast directly and throw if the
            // stored type differs.
            PersonView personView = null;
            PersonMap personMap = null;
            IPerson rootPerson = null;
            bool forceReload = false;

            if (args.ContainsKey(EventArgConstants.PERSONVIEW))
            {
                personView = args[EventArgConstants.PERSONVIEW] as PersonView;
            }

            if (args.ContainsKey(EventArgConstants.PERSONMAP))
            {
                personMap = args[EventArgConstants.PERSONMAP] as PersonMap;
            }

            if (args.ContainsKey(EventArgConstants.FORCE_RELOAD))
            {
                forceReload = (bool)args[EventArgConstants.FORCE_RELOAD];
            }

            if (args.ContainsKey(EventArgConstants.ROOTPERSON))
            {
                rootPerson = (IPerson)args[EventArgConstants.ROOTPERSON];
            }

            // Once we get the chart, set the image of the person
            // in the chart information box
            chartNodeInfo1.LoadPersonView(personView, personMap, rootPerson, forceReload);
        }

        //page gadget moved
        //causes the page view refresh
        [EventPublication("PageViewGadgetsMoved", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> PageViewGadgetsMove;

        /// <summary>
        /// Raises PageViewGadgetsMove with null event args. In this class it is always followed by
        /// PublishChartChanged, after the title changes or the layout dialog closes.
        /// </summary>
        public void PageViewGadgetsMoved()
        {
            if (PageViewGadgetsMove != null)
            {
                PageViewGadgetsMove(this, null);
            }
        }

        [EventPublication("ChartOptionsViewLoaded", PublicationScope.Global)]
        public event EventHandler<System.EventArgs> ChartOptionsViewLoadedEventHandler;

        /// <summary>
        /// Raised only from OnLoad, after ReLoad has filled every control from the presenter's
        /// options. Subscribers therefore see a fully populated view.
        /// </summary>
        private void Publish_ChartOptionsViewLoaded()
        {
            if (ChartOptionsViewLoadedEventHandler != null)
            {
                ChartOptionsViewLoadedEventHandler(this, null);
            }
        }

        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/ChartChanged", PublicationScope.Global)]
        public event EventHandler<StringDictionaryEventArgs> ChartChangedEvent;

        /// <summary>
        /// Passes the meta chart under the key PUBLISHMETACHART, which subscribers use to read it.
        /// Nothing is built when there are no subscribers.
        /// </summary>
        public void PublishChartChanged(MetaChart metaChart)
        {
            if (ChartChangedEvent != null)
            {
                StringDictionaryEventArgs stringDictionaryEventArgs = new StringDictionaryEventArgs();
                stringDictionaryEventArgs.Add("PUBLISHMETACHART", metaChart);
                ChartChangedEvent(this, stringDictionaryEventArgs);
            }
        }

        // Show a Add Image Dialog
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/AddChartImage", PublicationScope.Global)]
        public event EventHandler<StringDictionaryEventArgs> AddChartImageEvent;

        /// <summary>
        /// Passes the chosen image path under the key IMAGEFILENAME. Both insert-image menu items
        /// call it, but only after their dialog returns a file name.
        /// </summary>
        public void PublishAddChartImage(string imageFileName)
        {
            if (AddChartImageEvent != null)
            {
                StringDictionaryEventArgs stringDictionaryEventArgs = new StringDictionaryEventArgs();
                stringDictionaryEventArgs.Add("IMAGEFILENAME", imageFileName);
                AddChartImageEvent(this, stringDictionaryEventArgs);
            }
        }


        // Add Text
        [EventPublication("topic://TaldaTor/FTM/UI/PublishModule/Views/PublishDetailsPreviewView/AddText", PublicationScope.Global)]
        public event EventHandler<StringDictionaryEventArgs> AddChartTextEvent;

        /// <summary>
        /// Raises the add-text event with an empty dictionary and then publishes
        /// UpdateSelectedGadgets. Both steps happen only when the add-text event has subscribers.
        /// </summary>
        public void PublishAddChartText()
        {
            if (AddChartTextEvent != null)
            {
                StringDictionaryEventArgs stringDictionaryEventArgs = new StringDictionaryEventArgs();
                AddChartTextEvent(this, stringDictionaryEventArgs);
                PublishUpdateSelectedGadgets();
            }
        }

        // Publish Update Selected Gadgets
        [EventPublication("UpdateSelectedGadgets", PublicationScope.Global)]
        public event EventHandler<StringDictionaryEventArgs> UpdateSelectedGadgetsEvent;

        /// <summary>
        /// Raised with null event args, so subscribers must not read e.
        /// </summary>
        public void PublishUpdateSelectedGadgets()
        {
            if (UpdateSelectedGadgetsEvent != null)
            {
                UpdateSelectedGadgetsEvent(this, null);
            }
        }

        #endregion

        #region PRIVATE METHODS

        /// <summary>
        /// Order matters at load: the presenter is told the view is ready first, then ReLoad fills
        /// the controls from its options, and only then is ChartOptionsViewLoaded published.
        /// Without a presenter the view keeps its constructor defaults and nothing is published.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            if (_presenter != null)
            {
                _presenter.OnViewReady();

                ReLoad();

                Publish_ChartOptionsViewLoaded();
            }
        }

        /// <summary>
        /// Surrounds UpdateUI with SuppressPublication so that the many control changes made while
        /// filling the view do not each publish a chart update. Afterwards the flag is set to
        /// false, not to its earlier value. UpdateUI itself saves and restores whatever value it
        /// finds.
        /// </summary>
        public void ReLoad()
        {
            // set to true so that the chart is not published over and over!
            _presenter.ChartOptions.SuppressPublication = true;
            UpdateUI(_presenter.ChartOptions);

            _presenter.ChartOptions.SuppressPublication = false;
        }

        /// <summary>
        /// Copies every option into its control and then shows or hides controls for the chart type
        /// and layout. Setting SelectedIndex, Checked or Value raises the control handlers, which
        /// write the same values back to the presenter. Suppressing publication during the copy
        /// keeps each of those writes from republishing the chart. The finally restores the
        /// caller's suppression value, so a call nested inside ReLoad keeps the outer setting.
        /// </summary>
        public void UpdateUI(BasicChartOptions chartOptions)
        {
            bool originalSuppressPublication = chartOptions.SuppressPublication;

            try
            {
                // Get the BOOKMODE. Because we don't want to save the file in BookMode.
                bool bookMode = (bool)WorkItem.RootWorkItem.State["BookMode"];

                // Suppression starts only after BookMode is read. If that state entry is missing
                // or is not a bool, the cast throws first, and the finally writes back the
                // unchanged original value.
                chartOptions.SuppressPublication = true;

                // The enum values become combo indexes directly, so each enum must keep the same
                // order as its combo items. comboBoxLayout_SelectedIndexChanged passes
                // ChartLayoutTypes.Poster when the index is 1, matching the book and poster order
                // of the layout image list.
                this.comboBoxLayout.SelectedIndex = (int)chartOptions.Layout;
                this.comboBoxOverlap.SelectedIndex = (int)chartOptions.Overlap;
                this.comboBoxSpacing.SelectedIndex = (int)chartOptions.Spacing;
                this.comboBoxVerticalAlign.SelectedIndex = (int)chartOptions.PedigreeBracketAlignment;

                checkBoxBoxesOverlapPageBreaks.Checked = chartOptions.BoxesOverlapPageBreaks;
                checkBoxCenterTreeOnPage.Checked = chartOptions.CenterTreeOnPage;
                checkBoxIncludeEmptyBranches.Checked = (bool)(chartOptions.IncludeEmptyNodes);
                checkBoxIncludeDuplicateAncestorLines.Checked = (bool)(chartOptions.IncludeDuplicateAncestorLines);
                checkBoxIncludeSpousesOfPrimaryIndividual.Checked = (bool)(chartOptions.IncludeSpousesOfRootNode);
                checkBoxIncludeSiblingsOfPrimaryIndividual.Checked = (bool)(chartOptions.IncludeSiblingsOfRootNode);
                checkBoxIncludeUnrelatedIndividuals.Checked = (bool)(chartOptions.IncludeUnrelatedIndividuals);

                // A null title is shown as empty. textBoxChartTitle_Leave applies the same
                // null-to-empty rule when it compares the box text with the presenter's title.
                textBoxChartTitle.Text = chartOptions.ChartTitle == null ? string.Empty : chartOptions.ChartTitle;

                // Assigning a Value outside a spinner's Minimum and Maximum throws. The options
                // must therefore already lie within the designer limits: 1 to 99 total
                // generations, 1 to 10 per page, and 0 to 99 for each hourglass spinner. In Poster
                // layout the layout handler lowers the total maximum to 16.
                numericUpDownGenerations.Value = chartOptions.Generations;
                numericUpDownGenerationsPerPage.Value = chartOptions.GenerationsPerPage;
                numericUpDownHourglassAncestors.Value = chartOptions.AncestorGenerations;
                numericUpDownHourglassDescendants.Value = chartOptions.DescendantsGenerations;

                checkBoxRootNodeAtOrigin.Checked = chartOptions.RootNodeAtFanOrigin;

                checkBoxLastGenerationVertical.Checked = chartOptions.LastGenerationVertical;

                checkBoxShowGenerationLabels.Checked = (bool)(chartOptions.IncludeGenerationLabels);

                // Checking a radio button raises its CheckedChanged handler, which stores the same
                // angle back in the options.
                UpdateUIFanButtons(chartOptions);

                // Only descendant-pedigree charts set up the descendant selector. For other types
                // the selector keeps its earlier setup, and the show/enable step hides its panel.
                if (chartOptions.ChartReportType == ChartReportType.PedigreeDescendant)
                {
                    SetupDescendantSelector(chartOptions);
                }
                
                // Re-applying spacing is disabled for Book layout and enabled for every other
                // layout. The button's handler asks the options to recompute spacing.
                if (chartOptions.Layout == ChartLayoutTypes.Book)
                {
                    buttonReApplySpacing.Enabled = false;
                }
                else
                {
                    buttonReApplySpacing.Enabled = true;
                }
                // SuppressUpdatingTheImage is set while the four setters run and cleared in the
                // finally even if one of them throws. Later user changes to the background image
                // are therefore never left blocked.
                try
                {
                    // Set the SuppressUpdatingTheImage so that we don't get an update of the
                    imageSelectionAndLayout1.SuppressUpdatingTheImage = true;

                    imageSelectionAndLayout1.SetLayout(chartOptions.ImageLayout);
                    imageSelectionAndLayout1.SetTransparency(chartOptions.Transparency);
                    imageSelectionAndLayout1.SetHasBackgroundImageMetaData(chartOptions.HasBackgroundImageMetaData);
                    imageSelectionAndLayout1.SetImageName(chartOptions.ImageName, chartOptions.BackgroundImageMetaData);
                }
                finally
                {
                    // remove the SuppressUpdatingTheImage so that we can get updates of the background
                    imageSelectionAndLayout1.SuppressUpdatingTheImage = false;
                }

                // Maps two option flags onto the selector's three entries: no picture gives 0,
                // thumbnail gives 1, full image gives 2.
                // comboBoxPictureSelector_SelectedIndexChanged applies the reverse mapping.
                if (!chartOptions.DrawPersonImage)
                {
                    comboBoxPictureSelector.SelectedIndex = 0;
                }
                else if (chartOptions.UseThumbnailImage)
                {
                    comboBoxPictureSelector.SelectedIndex = 1;
                }
                else
                {
                    comboBoxPictureSelector.SelectedIndex = 2;
                }

                // The location enum becomes the combo index directly. The BACKGROUND location
                // hides the size box and its label, just as
                // comboBoxPictureLocation_SelectedIndexChanged does when the user picks it.
                comboBoxPictureLocation.SelectedIndex = (int)chartOptions.NodeImageLocation;
                if (chartOptions.NodeImageLocation == NodeImageLocation.BACKGROUND)
                {
                    textBoxPictureDimension.Visible = false;
                    labelPictureDimension.Visible = false;
                }
                else
                {
                    textBoxPictureDimension.Visible = true;
                    labelPictureDimension.Visible = true;
                }

                SetupComboBoxPicturePosition(chartOptions.NodeImagePosition);

                // ImageSize is kept in inches, and only its Width is displayed because the size
                // handler keeps width and height equal. In a metric region the width is passed
                // through UnitConversionUtil.InchesToCentimeters first. The format 0.## rounds to
                // two places and drops trailing zeros, so 2.0 shows as 2 and 1.256 as 1.26.
                float displaySizeInInches = chartOptions.ImageSize.Width;
                if (RegionInfo.CurrentRegion.IsMetric)
                {
                    displaySizeInInches = UnitConversionUtil.InchesToCentimeters(displaySizeInInches);
                }

                this.textBoxPictureDimension.Text = string.Format("{0:0.##}", displaySizeInInches);
                checkBoxUseSilhouettes.Checked = chartOptions.DrawSilhouetteImage;

                // Runs after every value has been set, because the choice of visible controls
                // depends on the chart type, the layout and, for pedigree posters, the generation
                // count just loaded.
                ShowAndEnableControlsForCurrentContext(chartOptions);

                // Saving is disabled in book mode and enabled otherwise, so a refresh outside book
                // mode turns the button back on.
                if (bookMode)
                {
                    toolStripButtonSaveChart.Enabled = false;
                }
                else
                {
                    toolStripButtonSaveChart.Enabled = true;
                }
            }
            finally
            {
                // Time to set the SuppressPublication back to what it was!
                chartOptions.SuppressPublication = originalSuppressPublication;
            }
        }

        /// <summary>
        /// Hands the options to the descendant selector. UpdateUI calls it only for
        /// descendant-pedigree charts.
        /// </summary>
        public void SetupDescendantSelector(BaseChartOptions chartOptions)
        {
            descendantSelector.Setup(chartOptions);
        }

        /// <summary>
        /// Selects the picture-position combo entry for a stored position. The reverse mapping in
        /// comboBoxPicturePosition_SelectedIndexChanged reads index 0 as UpperLeft, 1 as
        /// LowerRight, 2 as LowerLeft and 3 as LowerCenter. A position not handled here leaves the
        /// current selection unchanged.
        /// </summary>
        private void SetupComboBoxPicturePosition(LayoutPosition layoutPosition)
        {
            switch (layoutPosition)
            {
                case LayoutPosition.UpperLeft:
                    comboBoxPicturePosition.SelectedIndex = 0;      // UpperLeft
                    break;
                case LayoutPosition.LowerLeft:
                    comboBoxPicturePosition.SelectedIndex = 2;      // LowerLeft
                    break;
                case LayoutPosition.UpperRight:
                    comboBoxPicturePosition.SelectedIndex = 0;      // UpperRight
                    break;
                case LayoutPosition.LowerRight:
                    comboBoxPicturePosition.SelectedIndex = 1;      // LowerRight
                    break;
                case LayoutPosition.LowerCenter:
                    comboBoxPicturePosition.SelectedIndex = 3;      // LowerCenter
                    break;
            }
        }

        /// <summary>
        /// Matches only the five angles offered by the radio buttons. Any other FanAngle leaves the
        /// current radio selection as it is; the designer starts with the 180 button checked.
        /// </summary>
        private void UpdateUIFanButtons(BasicChartOptions chartOptions)
        {
            if (chartOptions.FanAngle == 360)
            {
                radioButton360Span.Checked = true;
            }
            else if (chartOptions.FanAngle == 180)
            {
                radioButton180Span.Checked = true;
            }
            else if (chartOptions.FanAngle == 135)
            {
                radioButton135Span.Checked = true;
            }
            else if (chartOptions.FanAngle == 90)
            {
                radioButton90Span.Checked = true;
            }
            else if (chartOptions.FanAngle == 45)
            {
                radioButton45Span.Checked = true;
            }
        }


        /// <summary>
        /// Convenience overload that reads the chart type, layout and generation count from the
        /// options.
        /// </summary>
        private void ShowAndEnableControlsForCurrentContext(BasicChartOptions chartOptions)
        {
            ShowAndEnableControlsForCurrentContext(chartOptions.ChartReportType, chartOptions.Layout, chartOptions.Generations);
        }

        /// <summary>
        /// Calls a per-type routine that sets Enabled and Visible on each option control.
        /// DirectAncestor, DescendantFanChart, the numbering reports and any unlisted type reach
        /// the empty default branch and change nothing, so their controls keep the state left by
        /// the previous chart type. Only the Pedigree routine uses the generation count.
        /// </summary>
        private void ShowAndEnableControlsForCurrentContext(ChartReportType chartType, ChartLayoutTypes layout, int generations)
        {
            switch (chartType)
            {
                case ChartReportType.Pedigree:
                    {
                        ShowAndEnableForPedigreeCharts(chartType, layout, generations);
                    }
                    break;
                case ChartReportType.PedigreeDescendant:
                    {
                        ShowAndEnableForDescendantCharts(chartType, layout);
                    }
                    break;
                case ChartReportType.Hourglass:
                    {
                        ShowAndEnableForHourglassCharts(chartType, layout);
                    }
                    break;
                case ChartReportType.PedigreeVertical:
                    {
                        ShowAndEnableForVerticalPedigreeCharts(chartType, layout);
                    }
                    break;
                case ChartReportType.FanHorizontal:
                    {
                        ShowAndEnableForHorizontalHourglassCharts(chartType, layout);
                    }
                    break;
                case ChartReportType.Fan180:
                    {
                        ShowAndEnableForFan180Charts(chartType, layout);
                    }
                    break;
                case ChartReportType.Tree:
                    {
                        ShowAndEnableForTreeCharts(chartType, layout);
                    }
                    break;
                case ChartReportType.BowTie:
                    {
                        ShowAndEnableBowTieCharts(chartType, layout);
                    }
                    break;
                case ChartReportType.NAtLevels:
                    {
                        ShowAndEnableExtendedFamilyCharts(chartType, layout);
                    }
                    break;
                case ChartReportType.AllInOne:
                    {
                        ShowAndEnableAllInOneCharts(chartType, layout);
                    }
                    break;
                case ChartReportType.FanChart:
                    {
                        ShowAndEnableForFanCharts(chartType, layout);
                    }
                    break;
                case ChartReportType.DirectAncestor:
                case ChartReportType.DescendantFanChart:
                case ChartReportType.AhnentafelReport:
                case ChartReportType.DeSosaReport:
                case ChartReportType.Aboville:
                case ChartReportType.Farris:
                case ChartReportType.MeiertSosa:
                default:
                    {
                    }
                    break;
            }
        }

        /// <summary>
        /// Vertical pedigree charts use the hourglass panel with only its ancestor spinner instead
        /// of the total and per-page spinners. Poster layout offers the layout button and the
        /// empty-branch, sibling, overlap and centering boxes; Book hides all of them. Several
        /// controls set before the layout test are set again inside it, and the later call decides.
        /// </summary>
        private void ShowAndEnableForVerticalPedigreeCharts(ChartReportType chartType, ChartLayoutTypes layout)
        {
            ControlEnableShow(panelLayout, true, true);
            ControlEnableShow(comboBoxLayout, true, true);
            ControlEnableShow(panelOverlap, false, false);
            ControlEnableShow(panelGenerations, false, false);
            ControlEnableShow(panelGenerationsHourglass, true, true);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelAlignNodes, false, false);
            ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, false, false);
            ControlEnableShow(this.checkBoxShowGenerationLabels, true, true);
            ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, true, true);
            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(this.checkBoxIncludeUnrelatedIndividuals, false, false);
            ControlEnableShow(this.checkBoxRootNodeAtOrigin, false, false);
            ControlEnableShow(this.panelSpanAngle, false, false);
            ControlEnableShow(this.checkBoxLastGenerationVertical, false, false);
            ControlEnableShow(this.panelDescendants, false, false);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.buttonChartLayout, true, true);
                ControlEnableShow(checkBoxIncludeEmptyBranches, true, true);
                ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, true, true);
                ControlEnableShow(checkBoxBoxesOverlapPageBreaks, true, true);
                ControlEnableShow(checkBoxCenterTreeOnPage, true, true);
            }
            else
            {
                ControlEnableShow(this.buttonChartLayout, false, false);
                ControlEnableShow(checkBoxIncludeEmptyBranches, false, false);
                ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, false, false);
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, false);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, false, false);
            }

            // The hourglass panel was shown above, but only its ancestor half is visible for this
            // type.
            ControlEnableShow(panelGenerationsAncestors, true, true);
            ControlEnableShow(panelGenerationsDescendants, false, false);
        }

        /// <summary>
        /// Follows the vertical pedigree setup, but shows the descendant selector panel and only
        /// the descendant spinner. Empty branches are always hidden for this type, and the
        /// last-generation-vertical box appears only in Poster layout.
        /// </summary>
        private void ShowAndEnableForDescendantCharts(ChartReportType chartType, ChartLayoutTypes layout)
        {
            ControlEnableShow(panelLayout, true, true);
            ControlEnableShow(comboBoxLayout, true, true);
            ControlEnableShow(panelOverlap, false, false);
            ControlEnableShow(panelGenerations, false, false);
            ControlEnableShow(panelGenerationsHourglass, true, true);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelAlignNodes, false, false);
            ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, false, false);
            ControlEnableShow(this.checkBoxShowGenerationLabels, true, true);
            ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, true, true);
            ControlEnableShow(checkBoxIncludeEmptyBranches, false, false);
            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(checkBoxIncludeUnrelatedIndividuals, false, false);
            ControlEnableShow(checkBoxRootNodeAtOrigin, false, false);
            ControlEnableShow(this.panelSpanAngle, false, false);
            ControlEnableShow(this.panelDescendants, true, true);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.buttonChartLayout, true, true);
                ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, true, true);
                ControlEnableShow(checkBoxBoxesOverlapPageBreaks, true, true);
                ControlEnableShow(checkBoxCenterTreeOnPage, true, true);
                ControlEnableShow(checkBoxLastGenerationVertical, true, true);
            }
            else
            {
                ControlEnableShow(this.buttonChartLayout, false, false);
                ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, false, false);
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, false);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, false, false);
                ControlEnableShow(checkBoxLastGenerationVertical, false, false);
            }

            ControlEnableShow(panelGenerationsAncestors, false, false);
            ControlEnableShow(panelGenerationsDescendants, true, true);
        }

        /// <summary>
        /// Reached from the dispatcher for Hourglass charts, whose generations come from both
        /// hourglass spinners. Poster layout adds the layout button and the empty-branch, sibling,
        /// overlap, centering and last-generation-vertical boxes; Book hides them. The closing
        /// switch makes both the ancestor and the descendant halves visible for Hourglass.
        /// </summary>
        private void ShowAndEnableForHourglassCharts(ChartReportType chartType, ChartLayoutTypes layout)
        {
            ControlEnableShow(panelLayout, true, true);
            ControlEnableShow(comboBoxLayout, true, true);
            ControlEnableShow(panelOverlap, false, false);
            ControlEnableShow(panelGenerations, false, false);
            ControlEnableShow(panelGenerationsHourglass, true, true);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelAlignNodes, false, false);
            ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, false, false);
            ControlEnableShow(this.checkBoxShowGenerationLabels, true, true);
            ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, true, true);
            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(this.checkBoxIncludeUnrelatedIndividuals, false, false);
            ControlEnableShow(this.checkBoxRootNodeAtOrigin, false, false);
            ControlEnableShow(this.panelSpanAngle, false, false);
            ControlEnableShow(this.panelDescendants, false, false);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.buttonChartLayout, true, true);
                ControlEnableShow(checkBoxIncludeEmptyBranches, true, true);
                ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, true, true);
                ControlEnableShow(checkBoxBoxesOverlapPageBreaks, true, true);
                ControlEnableShow(checkBoxCenterTreeOnPage, true, true);
                ControlEnableShow(checkBoxLastGenerationVertical, true, true);
            }
            else
            {
                ControlEnableShow(this.buttonChartLayout, false, false);
                ControlEnableShow(checkBoxIncludeEmptyBranches, false, false);
                ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, false, false);
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, false);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, false, false);
                ControlEnableShow(checkBoxLastGenerationVertical, false, false);
            }

            switch (chartType)
            {
                case ChartReportType.PedigreeDescendant:
                    ControlEnableShow(panelGenerationsAncestors, false, false);
                    ControlEnableShow(panelGenerationsDescendants, true, true);
                    break;
                case ChartReportType.Hourglass:
                    ControlEnableShow(panelGenerationsAncestors, true, true);
                    ControlEnableShow(panelGenerationsDescendants, true, true);
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// The layout combo is visible but disabled, so the layout cannot be switched for this
        /// type. The overlap and alignment panels, otherwise shown only for pedigree charts, are
        /// visible here along with both hourglass spinners. In Book layout the overlap and
        /// centering boxes stay visible but disabled rather than hidden.
        /// </summary>
        private void ShowAndEnableForHorizontalHourglassCharts(ChartReportType chartType, ChartLayoutTypes layout)
        {
            ControlEnableShow(panelLayout, true, true);
            ControlEnableShow(comboBoxLayout, false, true);
            ControlEnableShow(panelOverlap, true, true);
            ControlEnableShow(panelGenerations, false, false);
            ControlEnableShow(panelGenerationsHourglass, true, true);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelAlignNodes, true, true);
            ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, false, false);
            ControlEnableShow(this.checkBoxShowGenerationLabels, true, true);
            ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, true, true);
            ControlEnableShow(panelGenerationsAncestors, true, true);
            ControlEnableShow(panelGenerationsDescendants, true, true);
            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(this.checkBoxIncludeUnrelatedIndividuals, false, false);
            ControlEnableShow(this.checkBoxRootNodeAtOrigin, false, false);
            ControlEnableShow(this.panelSpanAngle, false, false);
            ControlEnableShow(this.checkBoxLastGenerationVertical, false, false);
            ControlEnableShow(this.panelDescendants, false, false);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.buttonChartLayout, true, true);
                ControlEnableShow(checkBoxIncludeEmptyBranches, true, true);
                ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, true, true);
                ControlEnableShow(checkBoxBoxesOverlapPageBreaks, true, true);
                ControlEnableShow(checkBoxCenterTreeOnPage, true, true);
            }
            else
            {
                ControlEnableShow(this.buttonChartLayout, false, false);
                ControlEnableShow(checkBoxIncludeEmptyBranches, false, false);
                ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, false, false);
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, true);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, false, true);
            }
        }

        /// <summary>
        /// Bow-tie charts use only the ancestor spinner. They always offer siblings and empty
        /// branches and never offer spouses or generation labels. The layout combo is shown
        /// disabled, and in Book layout the overlap and centering boxes are shown disabled while
        /// the layout button is hidden.
        /// </summary>
        private void ShowAndEnableBowTieCharts(ChartReportType chartType, ChartLayoutTypes layout)
        {
            ControlEnableShow(panelLayout, true, true);
            ControlEnableShow(comboBoxLayout, false, true);
            ControlEnableShow(panelOverlap, false, false);
            ControlEnableShow(panelGenerations, false, false);
            ControlEnableShow(panelGenerationsHourglass, true, true);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelAlignNodes, false, false);
            ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, false, false);
            ControlEnableShow(this.checkBoxShowGenerationLabels, false, false);
            ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, true, true);
            ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeEmptyBranches, true, true);
            ControlEnableShow(panelGenerationsAncestors, true, true);
            ControlEnableShow(panelGenerationsDescendants, false, false);
            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(this.checkBoxIncludeUnrelatedIndividuals, false, false);
            ControlEnableShow(this.checkBoxRootNodeAtOrigin, false, false);
            ControlEnableShow(this.panelSpanAngle, false, false);
            ControlEnableShow(this.checkBoxLastGenerationVertical, false, false);
            ControlEnableShow(this.panelDescendants, false, false);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.buttonChartLayout, true, true);
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            }
            else
            {
                ControlEnableShow(this.buttonChartLayout, false, false);
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, true);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, false, true);
            }
        }

        /// <summary>
        /// Extended-family charts show the layout panel disabled, show both hourglass spinners and
        /// the unrelated-individuals box, and hide the sibling, spouse, empty-branch and label
        /// options. In Book layout overlap-page-breaks is shown disabled.
        /// </summary>
        private void ShowAndEnableExtendedFamilyCharts(ChartReportType chartType, ChartLayoutTypes layout)
        {
            ControlEnableShow(panelLayout, false, true);
            ControlEnableShow(panelOverlap, false, false);
            ControlEnableShow(panelGenerations, false, false);
            ControlEnableShow(panelGenerationsHourglass, true, true);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelAlignNodes, false, false);
            ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, false, false);
            ControlEnableShow(this.checkBoxShowGenerationLabels, false, false);
            ControlEnableShow(this.buttonChartLayout, false, false);
            ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeEmptyBranches, false, false);
            ControlEnableShow(panelGenerationsAncestors, true, true);
            ControlEnableShow(panelGenerationsDescendants, true, true);
            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(this.checkBoxIncludeUnrelatedIndividuals, true, true);
            ControlEnableShow(this.checkBoxRootNodeAtOrigin, false, false);
            ControlEnableShow(this.panelSpanAngle, false, false);
            ControlEnableShow(this.checkBoxLastGenerationVertical, false, false);
            ControlEnableShow(this.panelDescendants, false, false);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            }
            else
            {
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, true);
            }

            // Reads the checkbox rather than the options, which agree here because UpdateUI set
            // the box from IncludeUnrelatedIndividuals first. Including unrelated individuals
            // hides the generation panel shown earlier, the same rule
            // checkBoxIncludeUnrelatedIndividuals_CheckedChanged applies.
            if (checkBoxIncludeUnrelatedIndividuals.Checked)
            {
                ControlEnableShow(panelGenerationsHourglass, false, false);
            }
            else
            {
                ControlEnableShow(panelGenerationsHourglass, true, true);
            }
        }

        /// <summary>
        /// All-in-one charts use the same control set as extended-family charts, including hiding
        /// the hourglass generation panel whenever unrelated individuals are included.
        /// </summary>
        private void ShowAndEnableAllInOneCharts(ChartReportType chartType, ChartLayoutTypes layout)
        {
            ControlEnableShow(panelLayout, false, true);
            ControlEnableShow(panelOverlap, false, false);
            ControlEnableShow(panelGenerations, false, false);
            ControlEnableShow(panelGenerationsHourglass, true, true);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelAlignNodes, false, false);
            ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, false, false);
            ControlEnableShow(this.checkBoxShowGenerationLabels, false, false);
            ControlEnableShow(this.buttonChartLayout, false, false);
            ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeEmptyBranches, false, false);
            ControlEnableShow(panelGenerationsAncestors, true, true);
            ControlEnableShow(panelGenerationsDescendants, true, true);

            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(this.checkBoxIncludeUnrelatedIndividuals, true, true);
            ControlEnableShow(this.checkBoxRootNodeAtOrigin, false, false);
            ControlEnableShow(this.panelSpanAngle, false, false);
            ControlEnableShow(this.checkBoxLastGenerationVertical, false, false);
            ControlEnableShow(this.panelDescendants, false, false);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            }
            else
            {
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, true);
            }

            if (checkBoxIncludeUnrelatedIndividuals.Checked)
            {
                ControlEnableShow(panelGenerationsHourglass, false, false);
            }
            else
            {
                ControlEnableShow(panelGenerationsHourglass, true, true);
            }
        }

        /// <summary>
        /// Ancestor-only generations, with empty branches offered and siblings, spouses and labels
        /// hidden. Overlap-page-breaks is first made visible and then hidden and disabled further
        /// down. The layout branch does not touch it again, so it ends up hidden.
        /// </summary>
        private void ShowAndEnableForFan180Charts(ChartReportType chartType, ChartLayoutTypes layout)
        {
            ControlEnableShow(panelLayout, true, true);
            ControlEnableShow(comboBoxLayout, false, true);
            ControlEnableShow(panelOverlap, false, false);
            ControlEnableShow(panelGenerations, false, false);
            ControlEnableShow(panelGenerationsHourglass, true, true);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelAlignNodes, false, false);
            ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, false, false);
            ControlEnableShow(this.checkBoxShowGenerationLabels, false, false);
            ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeEmptyBranches, true, true);
            ControlEnableShow(panelGenerationsAncestors, true, true);
            ControlEnableShow(panelGenerationsDescendants, false, false);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, false);
            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(this.checkBoxIncludeUnrelatedIndividuals, false, false);
            ControlEnableShow(this.checkBoxRootNodeAtOrigin, false, false);
            ControlEnableShow(this.panelSpanAngle, false, false);
            ControlEnableShow(this.checkBoxLastGenerationVertical, false, false);
            ControlEnableShow(this.panelDescendants, false, false);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.buttonChartLayout, true, true);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            }
            else
            {
                ControlEnableShow(this.buttonChartLayout, false, false);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, false, true);
            }
        }

        /// <summary>
        /// Like the Fan180 setup, but it also shows the root-at-origin box and the span-angle radio
        /// buttons, which no other type shows. Overlap-page-breaks ends up hidden by its second
        /// call.
        /// </summary>
        private void ShowAndEnableForFanCharts(ChartReportType chartType, ChartLayoutTypes layout)
        {
            ControlEnableShow(panelLayout, true, true);
            ControlEnableShow(comboBoxLayout, false, true);
            ControlEnableShow(panelOverlap, false, false);
            ControlEnableShow(panelGenerations, false, false);
            ControlEnableShow(panelGenerationsHourglass, true, true);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelAlignNodes, false, false);
            ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, false, false);
            ControlEnableShow(this.checkBoxShowGenerationLabels, false, false);
            ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeEmptyBranches, true, true);
            ControlEnableShow(panelGenerationsAncestors, true, true);
            ControlEnableShow(panelGenerationsDescendants, false, false);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, false);
            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(this.checkBoxIncludeUnrelatedIndividuals, false, false);
            ControlEnableShow(this.checkBoxRootNodeAtOrigin, true, true);
            ControlEnableShow(this.panelSpanAngle, true, true);
            ControlEnableShow(this.checkBoxLastGenerationVertical, false, false);
            ControlEnableShow(this.panelDescendants, false, false);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.buttonChartLayout, true, true);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            }
            else
            {
                ControlEnableShow(this.buttonChartLayout, false, false);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, false, true);
            }
        }

        /// <summary>
        /// Ancestor-only generations with empty branches offered. In Book layout the overlap and
        /// centering boxes are shown disabled and the layout button is hidden.
        /// </summary>
        private void ShowAndEnableForTreeCharts(ChartReportType chartType, ChartLayoutTypes layout)
        {
            ControlEnableShow(panelLayout, true, true);
            ControlEnableShow(comboBoxLayout, false, true);
            ControlEnableShow(panelOverlap, false, false);
            ControlEnableShow(panelGenerations, false, false);
            ControlEnableShow(panelGenerationsHourglass, true, true);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelAlignNodes, false, false);
            ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, false, false);
            ControlEnableShow(this.checkBoxShowGenerationLabels, false, false);
            ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, false, false);
            ControlEnableShow(checkBoxIncludeEmptyBranches, true, true);
            ControlEnableShow(panelGenerationsAncestors, true, true);
            ControlEnableShow(panelGenerationsDescendants, false, false);
            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(this.checkBoxIncludeUnrelatedIndividuals, false, false);
            ControlEnableShow(this.checkBoxRootNodeAtOrigin, false, false);
            ControlEnableShow(this.panelSpanAngle, false, false);
            ControlEnableShow(this.checkBoxLastGenerationVertical, false, false);
            ControlEnableShow(this.panelDescendants, false, false);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.buttonChartLayout, true, true);
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
            }
            else
            {
                ControlEnableShow(this.buttonChartLayout, false, false);
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, true);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, false, true);
            }
        }

        /// <summary>
        /// The only type that uses the total and per-page generation spinners, so the hourglass
        /// panel is hidden. In Poster layout the per-page spinner is shown disabled and siblings,
        /// spouses, overlap and centering are offered. In Book layout the per-page spinner is
        /// enabled and those four boxes are hidden.
        /// </summary>
        private void ShowAndEnableForPedigreeCharts(ChartReportType chartType, ChartLayoutTypes layout, int generations)
        {
            ControlEnableShow(panelLayout, true, true);
            ControlEnableShow(comboBoxLayout, true, true);
            ControlEnableShow(panelGenerations, true, true);
            ControlEnableShow(panelGenerationsHourglass, false, false);
            ControlEnableShow(panelSpacing, true, true);
            ControlEnableShow(panelOverlap, true, true);
            ControlEnableShow(panelAlignNodes, true, true);
            ControlEnableShow(this.checkBoxIncludeDuplicateAncestorLines, true, true);
            ControlEnableShow(this.checkBoxShowGenerationLabels, true, true);
            ControlEnableShow(this.panelForChartNodeInfo, true, true);
            ControlEnableShow(this.checkBoxIncludeUnrelatedIndividuals, false, false);
            ControlEnableShow(this.checkBoxRootNodeAtOrigin, false, false);
            ControlEnableShow(this.panelSpanAngle, false, false);
            ControlEnableShow(this.checkBoxLastGenerationVertical, false, false);
            ControlEnableShow(this.panelDescendants, false, false);

            if (layout == ChartLayoutTypes.Poster)
            {
                ControlEnableShow(this.buttonChartLayout, true, true);
                ControlEnableShow(this.numericUpDownGenerationsPerPage, false, true);
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, true, true);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, true, true);
                ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, true, true);
                ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, true, true);
                // Above 13 generations in Poster layout the empty-branches box stays visible but
                // is disabled. For example, 14 disables it and 13 leaves it enabled.
                // numericUpDownGenerations_ValueChanged applies the same threshold when the count
                // changes.
                if (generations > 13)
                {
                    ControlEnableShow(checkBoxIncludeEmptyBranches, false, true);
                }
                else
                {
                    ControlEnableShow(checkBoxIncludeEmptyBranches, true, true);
                }
            }
            else
            {
                ControlEnableShow(checkBoxIncludeSiblingsOfPrimaryIndividual, false, false);
                ControlEnableShow(checkBoxIncludeSpousesOfPrimaryIndividual, false, false);
                ControlEnableShow(this.buttonChartLayout, false, false);
                ControlEnableShow(this.numericUpDownGenerationsPerPage, true, true);
                ControlEnableShow(this.checkBoxBoxesOverlapPageBreaks, false, false);
                ControlEnableShow(this.checkBoxCenterTreeOnPage, false, false);
                ControlEnableShow(checkBoxIncludeEmptyBranches, true, true);
            }
        }

        /// <summary>
        /// Sets both flags in one call; visible but disabled shows the control greyed out. Setting
        /// Enabled on the generation spinners or the picture-size box also raises their
        /// EnabledChanged handlers, which copy the state to their labels.
        /// </summary>
        protected static void ControlEnableShow(Control control, bool enable, bool show)
        {
            control.Enabled = enable;
            control.Visible = show;
        }

        /// <summary>
        /// Only sets the box text. The presenter receives the title when the box loses focus in
        /// textBoxChartTitle_Leave.
        /// </summary>
        public void SetChartTitle(string title)
        {
            this.textBoxChartTitle.Text = title == null ? string.Empty : title;
        }

        #endregion

        #region EVENT METHODS

        private void PublishDetailsChartOptions_Load(object sender, EventArgs e)
        {
        }

        private void radioButtonCenter_CheckedChanged(object sender, EventArgs e)
        {
        }

        private void radioButtonLeft_CheckedChanged(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Opens the page setup dialog on the presenter's print document and, unless it was
        /// cancelled, passes the document back through PageSetupAction. EnableMetric makes the
        /// dialog show margins in millimeters in metric regions. InvalidPrinterException, raised
        /// when no usable printer is available, is shown as a message instead of propagating.
        /// </summary>
        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {

            PublishPrintDocument publishPrintDocument = _presenter.ChartOptions.PublishPrintDocument;
            PageSetupDialog pageSetupDialog = new PageSetupDialog();
            if (RegionInfo.CurrentRegion.IsMetric)
            {
                pageSetupDialog.EnableMetric = true;
            }
            pageSetupDialog.Document = publishPrintDocument.PrintDocument;
            try
            {
                if (pageSetupDialog.ShowDialog() != DialogResult.Cancel)
                {
                    // The page setup action will cascade through the other attibutes below
                    _presenter.PageSetupAction(publishPrintDocument);
                }
            }
            catch (InvalidPrinterException)
            {
                MessageBox.Show(GlobalStrings.PrinterErrorMakeSureYouHaveAPrinterInstalledAndSelectedAsYourDefaultPrinter);
            }
        }

        /// <summary>
        /// Proceeds only when the index really differs from the presenter's layout, so UpdateUI
        /// assigning the same layout stops at the comparison. Changing to Poster on a pedigree
        /// chart limits generations to 16. Leaving Poster turns off siblings of the root, then
        /// restores the 99 maximum for pedigree charts or turns off empty branches for other types.
        /// The new layout is stored last, and UpdateUI then refreshes every control for it.
        /// </summary>
        private void comboBoxLayout_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_presenter == null)
            {
                return;
            }

            int newLayout = comboBoxLayout.SelectedIndex;

            if (_presenter.Layout != newLayout)
            {
                if (newLayout == 1)         // Poster is reload Generations sensitive (BLR #520)
                {
                    if (_presenter.ChartOptions.ChartReportType == ChartReportType.Pedigree)
                    {
                        // CheckLargeChartOptions receives the count before it is limited. With 20
                        // generations it is called with 20, the options are then set to 16 without
                        // publishing, and the spinner maximum drops to 16. Lowering Maximum below
                        // the current Value pulls the spinner's Value down to 16, which raises
                        // numericUpDownGenerations_ValueChanged.
                        int generations = Convert.ToInt32(numericUpDownGenerations.Value);
                        _presenter.CheckLargeChartOptions(generations, ChartLayoutTypes.Poster);
                        if (generations > 16)
                        {
                            // Suppression keeps the limit from publishing a chart update on its
                            // own, and the previous suppression value is put back afterwards.
                            bool originalSuppressPublication = _presenter.ChartOptions.SuppressPublication;
                            _presenter.ChartOptions.SuppressPublication = true;
                            _presenter.ChartOptions.Generations = 16;
                            _presenter.ChartOptions.SuppressPublication = originalSuppressPublication;
                        }
                        numericUpDownGenerations.Maximum = 16;
                    }
                }
                else
                {
                    // The resets made when leaving Poster run under suppression so that each one
                    // does not publish separately. The caller's suppression value is restored
                    // after the block.
                    bool originalSuppressPublication = _presenter.ChartOptions.SuppressPublication;
                    _presenter.ChartOptions.SuppressPublication = true;
                    _presenter.IncludeSiblingsOfRootNode = false;
                    {
                        if (_presenter.ChartOptions.ChartReportType == ChartReportType.Pedigree)
                        {
                            numericUpDownGenerations.Maximum = 99; 
                        }
                        else
                        {
                            _presenter.IncludeEmptyBranches = false;
                        }
                    }
                    _presenter.ChartOptions.SuppressPublication = originalSuppressPublication;
                }

                // The presenter's layout changes only after the generation and flag adjustments
                // above. UpdateUI then reruns the visibility rules with the new layout.
                _presenter.Layout = newLayout;
                UpdateUI(_presenter.ChartOptions);
            }
        }

        private void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
        {
            // The presenter owns the dialog; this view only forwards the click.
            _presenter.LaunchItemsToIncludeDialog();
        }

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            // The wait cursor is shown while the fonts dialog is prepared and run, and is reset
            // when the call returns.
            this.Cursor = Cursors.WaitCursor;
            _presenter.LaunchFontsDialog();
            this.Cursor = Cursors.Default;
        }

        private void toolStripButtonBoxAndLineStyles_Click(object sender, EventArgs e)
        {
            _presenter.LaunchBoxAndLineStylesDialog();
        }

        private void toolStripButtonFooter_Click(object sender, EventArgs e)
        {
            _presenter.LaunchFooterDialog();
        }

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            // Launch the save chart report dialog
            _presenter.LaunchSaveChartDialog();
        }

        /// <summary>
        /// When the colOverlap is changed we need to go off and resize the chart.  The
        /// formula to layout the chart will be different based on the overlap.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void comboBoxOverlap_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Events raised before a presenter is injected are ignored. The value is written only
            // when it differs from the presenter's, so UpdateUI setting the same index does not
            // trigger a relayout.
            if (_presenter == null)
            {
                return;
            }

            int newOverlap = comboBoxOverlap.SelectedIndex;
            if (_presenter.Overlap != newOverlap)
            {
                _presenter.Overlap = newOverlap;
            }
        }

        private void comboBoxSpacing_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Same guard and compare as the overlap combo. This handler also runs after the layout
            // dialog closes, when the spacing index is re-synced from the presenter; it then finds
            // equal values and writes nothing.
            if (_presenter == null)
            {
                return;
            }

            int newSpacing = comboBoxSpacing.SelectedIndex;
            if (_presenter.Spacing != newSpacing)
            {
                _presenter.Spacing = newSpacing;
            }
        }

        private void comboBoxVerticalAlign_SelectedIndexChanged(object sender, EventArgs e)
        {
            // The alignment index is passed to the presenter as an int only when it differs, so
            // refreshing the view leaves the presenter untouched.
            if (_presenter == null)
            {
                return;
            }

            int newVerticalAlign = comboBoxVerticalAlign.SelectedIndex;
            if (_presenter.VerticalAlignment != newVerticalAlign)
            {
                _presenter.VerticalAlignment = newVerticalAlign;
            }
        }

        private void checkBoxBoxesOverlapPageBreaks_CheckedChanged(object sender, EventArgs e)
        {
            // Compares before writing so that UpdateUI setting the box from the same option does
            // not write the value again.
            if (_presenter == null)
            {
                return;
            }

            bool overlapCheck = checkBoxBoxesOverlapPageBreaks.Checked;
            if (_presenter.BoxesOverlapPageBreaks != overlapCheck)
            {
                _presenter.BoxesOverlapPageBreaks = overlapCheck;
            }
        }

        private void checkBoxIncludeDuplicateAncestorLines_CheckedChanged(object sender, EventArgs e)
        {
            // Same write-on-change pattern; the box is visible only for pedigree charts.
            if (_presenter == null)
            {
                return;
            }

            bool duplicateAncestorLinesCheck = checkBoxIncludeDuplicateAncestorLines.Checked;
            if (_presenter.IncludeDuplicateAncestorLines != duplicateAncestorLinesCheck)
            {
                _presenter.IncludeDuplicateAncestorLines = duplicateAncestorLinesCheck;
            }
        }

        /// <summary>
        /// Opens the chart layout dialog on the preview's current meta chart. If the chart has no
        /// views, a warning is shown and nothing else happens. For the listed chart types the
        /// dialog receives the gadgets, the options and the printable area in inches, and after OK
        /// the spacing combo is re-synced because the dialog can change spacing. Gadget-moved and
        /// chart-changed are published once the dialog closes, whether or not it was cancelled.
        /// </summary>
        private void buttonChartLayout_Click(object sender, EventArgs e)
        {
            PublishDetailsPreviewView publishDetailsPreviewView = _presenter.PublishDetailsPreviewView;
            IChartPrintDocument canvasPrintDocument = publishDetailsPreviewView.Presenter.ChartOptions.ChartPrintDocument as IChartPrintDocument;

            MetaChart metaChart = publishDetailsPreviewView.MetaChart;
            if (publishDetailsPreviewView.MetaChart.GraphChartViewCount == 0)
            {
                MessageBox.Show(GlobalStrings.ThereIsNoChartData,
                    GlobalStrings.UnableToLayoutChartData,
                    MessageBoxButtons.OK, MessageBoxIcon.Warning);
            }
            else if (
                publishDetailsPreviewView.MetaChart.ChartOptions.ChartReportType == ChartReportType.Pedigree ||
                publishDetailsPreviewView.MetaChart.ChartOptions.ChartReportType == ChartReportType.Hourglass ||
                publishDetailsPreviewView.MetaChart.ChartOptions.ChartReportType == ChartReportType.PedigreeVertical ||
                publishDetailsPreviewView.MetaChart.ChartOptions.ChartReportType == ChartReportType.PedigreeDescendant ||
                publishDetailsPreviewView.MetaChart.ChartOptions.ChartReportType == ChartReportType.Tree ||
                publishDetailsPreviewView.MetaChart.ChartOptions.ChartReportType == ChartReportType.Fan180 ||
                publishDetailsPreviewView.MetaChart.ChartOptions.ChartReportType == ChartReportType.FanChart ||
                publishDetailsPreviewView.MetaChart.ChartOptions.ChartReportType == ChartReportType.BowTie ||
                publishDetailsPreviewView.MetaChart.ChartOptions.ChartReportType == ChartReportType.FanHorizontal)
		      {
                using (GraphChartLayout dialog = new GraphChartLayout())
                {
                    dialog.StartPosition = FormStartPosition.CenterParent;
                    dialog.Gadgets = publishDetailsPreviewView.MetaChart.Gadgets;
                    dialog.ChartOptions = publishDetailsPreviewView.Presenter.ChartOptions;
                    dialog.PageDrawableSize = canvasPrintDocument.DrawingAreaSizeInInches;

                    // Handle the Dialog
                    if (dialog.ShowDialog() != DialogResult.Cancel)
                    {
                        // Ok the values of spacing might have changed, so we need to re-build the list without
                        // generating an update event
                        this.comboBoxSpacing.SelectedIndex = _presenter.Spacing;
                    }
                }

                PageViewGadgetsMoved();
                PublishChartChanged(metaChart);
            }
        }

        /// <summary>
        /// Reports visibility only, so a loaded but hidden view counts as inactive.
        /// </summary>
        public bool IsActive()
        {
            return this.Visible;
        }

        /// <summary>
        /// Prints every page of the publish document on the printer named in settings, then
        /// restores the document's original printer. If the configured printer is not installed,
        /// nothing is printed. Exceptions during printing are swallowed, and the finally restores
        /// the printer name and the cursor on every path.
        /// </summary>
        public void ExportChart()
        {
            PublishDetailsPreviewView publishDetailsPreviewView = _presenter.PublishDetailsPreviewView;
            IChartPrintDocument canvasPrintDocument = _presenter.ChartOptions.ChartPrintDocument as IChartPrintDocument;
            PublishPrintDocument publishPrintDocument = _presenter.ChartOptions.PublishPrintDocument as PublishPrintDocument;
            MetaChart chart = publishDetailsPreviewView.MetaChart;

            // Both values are read before the try, so the finally can restore the printer the
            // document had before the switch.
            int pageCount = publishPrintDocument.PageCount();
            string printerName = publishPrintDocument.PrintDocument.PrinterSettings.PrinterName;
            try
            {
                this.Cursor = Cursors.WaitCursor;
                string printerDriverName = PrinterDrivername();
                if (printerDriverName != string.Empty)
                {
                    //Trigger the off-screen printing
                    publishPrintDocument.PrintDocument.PrinterSettings.PrinterName = printerDriverName;
                    publishPrintDocument.PrintDocument.PrinterSettings.FromPage = 1;
                    publishPrintDocument.PrintDocument.PrinterSettings.ToPage = pageCount;
                    publishPrintDocument.PrintDocument.Print();
                }
            }
            catch (Exception)
            {
                /*ignore*/
            }
            finally
            {
                publishPrintDocument.PrintDocument.PrinterSettings.PrinterName = printerName;
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Returns the configured printer name only when it exactly matches one of the installed
        /// printer names; the comparison is ordinal and case-sensitive. An empty setting or an
        /// unmatched name gives an empty string, which ExportChart treats as no printer.
        /// </summary>
        public string PrinterDrivername()
        {

            string printerDriverName = FTM.Shared.Settings.Default.PublishPrinterDriver;
            
            //validate the printer drivername
            if (printerDriverName != string.Empty)
            {
                bool foundFlag = false;
                for (int i = 0; i < PrinterSettings.InstalledPrinters.Count; i++)
                {
                    if (PrinterSettings.InstalledPrinters[i].ToString().Equals(printerDriverName))
                    {
                        foundFlag = true;
                        break;
                    }
                }
                if (!foundFlag)
                {
                    printerDriverName = string.Empty;
                }
            }
            return printerDriverName;
        }



        /// <summary>
        /// Overload for callers that do not need to know whether the export was cancelled or
        /// failed.
        /// </summary>
        public void ExportChart(PrintingSystemCommand command, bool onePage)
        {
            bool wasExportCancelledOrErrorOccurred;
            ExportChart(command, onePage, out wasExportCancelledOrErrorOccurred);
        }

        /// <summary>
        /// Builds a converted report from the publish print document and runs it through a report
        /// preview dialog. The out flag starts false and becomes true when the send-mail dialog is
        /// cancelled, the command reports an error, the chart is empty, or any other exception
        /// occurs. After every path a garbage collection is forced and the cursor reset.
        /// </summary>
        public void ExportChart(PrintingSystemCommand command, bool onePage, out bool wasExportCanceledOrErrorOccured)
        {
            wasExportCanceledOrErrorOccured = false;
            this.Cursor = Cursors.WaitCursor;

            PublishDetailsPreviewView publishDetailsPreviewView = _presenter.PublishDetailsPreviewView;
            RectangleF rect = publishDetailsPreviewView.MetaChart.CalculateFullDrawingArea(publishDetailsPreviewView.MetaChart.Gadgets);
            // Either dimension above 200 shows the size notice, and export continues after it. For
            // example, 150 by 250 warns and 200 by 200 does not.
            if (rect.Width > 200 || rect.Height > 200)
            {
                MessageBox.Show(Resources.ChartSizeWillBeReducedToFitPDF, Resources.ChartNotification, MessageBoxButtons.OK);
            }

            try
            {
                // The converted report is disposed when this block ends, so the preview dialog
                // that uses its printing system must finish inside the block.
                using (ConvertedReport convertedReport = new ConvertedReport(_presenter.ChartOptions.PublishPrintDocument, onePage, _workItem))
                {
                    convertedReport.CreateDocument();

                    // Get the default filename
                    string chartTitle = _presenter.ChartOptions.ChartTypeName;

                    // File name to default to
                    // Get the chart title
                    if (!string.IsNullOrEmpty(_presenter.ChartOptions.ChartTitle))
                    {
                        // Line breaks become spaces so the default document name stays on one
                        // line. CleanFileName2 reports through invalidChar a comma-separated list
                        // of characters, and each non-empty entry is replaced in the title with an
                        // underscore. If the list holds ? and *, a title What? becomes What_.
                        // Without a title, the chart type name is used.
                        chartTitle = _presenter.ChartOptions.ChartTitle.Replace("\r\n", " ");                       //Bug-5613
                        string invalidChar;
                        Utils.CleanFileName2(chartTitle, 100, out invalidChar).Trim();
                        string[] invalidChars = invalidChar.Split(new char[] { ',' });
                        foreach (string s in invalidChars)
                        {
                            if (!string.IsNullOrEmpty(s))
                            {
                                chartTitle = chartTitle.Replace(s, "_");
                            }
                        }
                    }

                    // Save the preferences for this chart
                    convertedReport.PrintingSystem.Document.Name = chartTitle;

                    // Submitter details are read from the data service's settings and passed to
                    // the preview dialog.
                    SubmitterInfo submitter = (_workItem.Services.Get<IDataService>() as FTM.Data.DataManager).Settings.SubmitterInfo;

                    using (ReportPreviewDialog reportPreviewDialog = new ReportPreviewDialog(convertedReport.PrintingSystem))
                    {
                        reportPreviewDialog.SubmitterInfo(submitter);
                        // SendMail shows the dialog limited to PDF sending and counts a Cancel
                        // result as a cancelled export. Any other command runs directly, and its
                        // no-error flag is inverted into the out parameter.
                        if (command == PrintingSystemCommand.SendMail)
                        {
                            reportPreviewDialog.DisplaySendPdfOnlyOptions();
                            wasExportCanceledOrErrorOccured = (reportPreviewDialog.ShowDialog() == DialogResult.Cancel);
                        }
                        else
                        {
                            bool noErrorOccured;

                            reportPreviewDialog.ExecuteCommand(command, out noErrorOccured);

                            wasExportCanceledOrErrorOccured = !noErrorOccured;
                        }
                    }
                }
            }
            catch (FTM.Charting.Shared.Utilities.EmptyChartException)
            {
                // this is a simple empty chart --- no need to record the diagram
                MessageBox.Show(Resources.ChartEmptyOrInvalid);
                wasExportCanceledOrErrorOccured = true;
            }
            catch (Exception)
            {
                MessageBox.Show(GlobalStrings.Publish_FileConvertError, GlobalStrings.ProductName);
                wasExportCanceledOrErrorOccured = true;
            }
            GC.Collect();
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Convert.ToDecimal parses the string with the current culture, so a non-numeric string
        /// throws FormatException and an out-of-range number throws when assigned. A real change
        /// raises numericUpDownGenerations_ValueChanged, which passes the count to the presenter.
        /// </summary>
        public void SetGenerations(string generations)
        {
            numericUpDownGenerations.Value = Convert.ToDecimal(generations);
        }

        /// <summary>
        /// Same as SetGenerations for the per-page spinner, whose range is 1 to 10.
        /// </summary>
        public void SetGenerationsPerPage(string generations)
        {
            numericUpDownGenerationsPerPage.Value = Convert.ToDecimal(generations);
        }

        /// <summary>
        /// Ancestors are set before descendants. Each assignment that changes a value raises its
        /// own ValueChanged handler, so the presenter can be updated twice.
        /// </summary>
        public void SetHourglassGenerations(int ancestorGenerations, int descendantGenerations)
        {
            numericUpDownHourglassAncestors.Value = Convert.ToDecimal(ancestorGenerations);
            numericUpDownHourglassDescendants.Value = Convert.ToDecimal(descendantGenerations);
        }

        /// <summary>
        /// Sends the spinner value to the presenter as an unsigned count. It then applies the same
        /// 13-generation Poster rule to the empty-branches box that ShowAndEnableForPedigreeCharts
        /// uses. If the presenter rejects the value by throwing, the spinner is set back to the
        /// presenter's count, which runs this handler again with the accepted value.
        /// </summary>
        private void numericUpDownGenerations_ValueChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (_presenter != null)
            {
                uint updatedGenerations = 0;
                try
                {
                    updatedGenerations = Convert.ToUInt32(numericUpDownGenerations.Value);
                    _presenter.Generations = updatedGenerations;

                    if (updatedGenerations > 13 && _presenter.ChartOptions.Layout == ChartLayoutTypes.Poster)
                    {
                        checkBoxIncludeEmptyBranches.Enabled = false;
                    }
                    else
                    {
                        checkBoxIncludeEmptyBranches.Enabled = true;
                    }
                }
                catch (Exception)
                {
                    updatedGenerations = _presenter.Generations;
                    numericUpDownGenerations.Value = updatedGenerations;
                }
            }
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Same write-or-revert pattern for generations per page, with no change to any other
        /// control.
        /// </summary>
        private void numericUpDownGenerationsPerPage_ValueChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (_presenter != null)
            {
                uint updatedGenerations = 0;
                try
                {
                    updatedGenerations = Convert.ToUInt32(numericUpDownGenerationsPerPage.Value);
                    _presenter.GenerationsPerPage = updatedGenerations;
                }
                catch (Exception)
                {
                    updatedGenerations = _presenter.GenerationsPerPage;
                    numericUpDownGenerationsPerPage.Value = updatedGenerations;
                }
                this.Cursor = Cursors.Default;
            }
        }

        /// <summary>
        /// Commits the edited title when the box loses focus. changed compares the presenter's
        /// title, with null read as empty, against the box text before the title is overwritten.
        /// The presenter always receives the box text, but gadget-moved and chart-changed are
        /// published only when the text differs. If setting the title throws, the box is rewritten
        /// from newChartTitle.
        /// </summary>
        private void textBoxChartTitle_Leave(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            if (_presenter != null)
            {
                string newChartTitle = _presenter.ChartTitle == null ? string.Empty : _presenter.ChartTitle;
                try
                {
                    bool changed = !newChartTitle.Equals(textBoxChartTitle.Text);
                    newChartTitle = textBoxChartTitle.Text;
                    _presenter.ChartTitle = newChartTitle;
                
                    if (changed)
                    {
                        PageViewGadgetsMoved();
                        MetaChart metaChart = _presenter.PublishDetailsPreviewView.MetaChart;
                        PublishChartChanged(metaChart);
                    }
                        
                }
                catch (Exception)
                {
                    textBoxChartTitle.Text = newChartTitle == null ? string.Empty : newChartTitle;
                }
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Regenerates the default title from the root person. The saved title position is cleared
        /// before the title is set, so the new title carries no placement. Gadget-moved and
        /// chart-changed are published even when the assignment threw; in that case the box is
        /// given the generated title directly.
        /// </summary>
        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;

            if (_presenter != null)
            {
                string newChartTitle = _presenter.ChartOptions.GenerateChartTitle(_presenter.ChartOptions.RootPerson);
                try
                {
                    _presenter.ChartOptions.ChartTitlePosition = RectangleF.Empty;
                    _presenter.ChartTitle = newChartTitle;
                }
                catch (Exception)
                {
                    textBoxChartTitle.Text = newChartTitle == null ? string.Empty : newChartTitle;
                }
                PageViewGadgetsMoved();
                MetaChart metaChart = _presenter.PublishDetailsPreviewView.MetaChart;
                PublishChartChanged(metaChart);
            }
            this.Cursor = Cursors.Default;
        }

        #region Image Background and Layout
        /// <summary>
        /// Always stores the selector's image metadata. Only when publication is not suppressed
        /// does it also copy the layout, image name and transparency from the selector and publish
        /// a chart change. During UpdateUI both the selector's own flag and the options'
        /// suppression keep this handler from republishing.
        /// </summary>
        internal void ImageControl_ImageSelectionChange(object sender, EventArgs<ImageGadgetMetaData> e)
        {
            _presenter.ChartOptions.BackgroundImageMetaData = e.Data;

            if (!_presenter.ChartOptions.SuppressPublication)
            {
                _presenter.ChartOptions.ImageLayout = imageSelectionAndLayout1.GetLayout();
                _presenter.ChartOptions.ImageName = imageSelectionAndLayout1.GetImageName();
                _presenter.ChartOptions.Transparency = imageSelectionAndLayout1.GetTransparency();
                MetaChart metaChart = _presenter.PublishDetailsPreviewView.MetaChart;
                PublishChartChanged(metaChart);
            }
        }
        #endregion Image Background and Layout

        #region Chart Options
        /// <summary>
        /// Reacts to a change of options by updating only the image selector's background color.
        /// </summary>
        internal void ChartOptionsChanged(BasicChartOptions chartOptions)
        {
            ChartBackgroundColorChanged(chartOptions);
        }

        /// <summary>
        /// A color equal to the shared None string, or an empty color, leaves the selector's color
        /// as it is. Any other string is turned into a Color, with white passed to GenerateColor as
        /// the fallback.
        /// </summary>
        internal void ChartBackgroundColorChanged(FTM.UI.PublishModule.Models.ChartOptions.BasicChartOptions chartOptions)
        {
            if (chartOptions.ChartBackgroundColor != FTM.Shared.GlobalStrings.None && chartOptions.ChartBackgroundColor != string.Empty)
            {
                imageSelectionAndLayout1.ImageBackgroundColor = FTM.Charting.Shared.Drawing.GraphicsUtils.GenerateColor(chartOptions.ChartBackgroundColor, Color.White);
            }
        }
        #endregion Chart Options

        /// <summary>
        /// Ignored before a presenter exists and while the constructor sets defaults; otherwise the
        /// checked state goes straight to the presenter.
        /// </summary>
        private void checkBoxIncludeEmptyBranches_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                if (!initializing)
                {
                    _presenter.IncludeEmptyBranches = checkBoxIncludeEmptyBranches.Checked;
                }
            }
        }

        private void checkBoxIncludeSiblingsOfPrimaryIndividual_CheckedChanged(object sender, EventArgs e)
        {
            // Same guards as the empty-branches box. The layout handler also turns this option off
            // when leaving Poster, and UpdateUI then clears the box.
            if (_presenter != null)
            {
                if (!initializing)
                {
                    _presenter.IncludeSiblingsOfRootNode = checkBoxIncludeSiblingsOfPrimaryIndividual.Checked;
                }
            }
        }

        private void checkBoxIncludeSpousesOfPrimaryIndividual_CheckedChanged(object sender, EventArgs e)
        {
            // Forwards the spouses option under the same presenter and initializing guards.
            if (_presenter != null)
            {
                if (!initializing)
                {
                    _presenter.IncludeSpousesOfRootNode = checkBoxIncludeSpousesOfPrimaryIndividual.Checked;
                }
            }
        }

        /// <summary>
        /// Besides forwarding the flag, hides and disables the hourglass generation panel while
        /// unrelated individuals are included. This is the same rule the extended-family and
        /// all-in-one setups apply when the view is refreshed.
        /// </summary>
        private void checkBoxIncludeUnrelatedIndividuals_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                if (!initializing)
                {
                    _presenter.IncludeUnrelatedIndividuals = checkBoxIncludeUnrelatedIndividuals.Checked;

                    if (checkBoxIncludeUnrelatedIndividuals.Checked)
                    {
                        ControlEnableShow(panelGenerationsHourglass, false, false);
                    }
                    else
                    {
                        ControlEnableShow(panelGenerationsHourglass, true, true);
                    }
                }
            }
        }

        private void checkBoxShowGenerationLabels_CheckedChanged(object sender, EventArgs e)
        {
            // Forwards the generation-label option under the usual guards.
            if (_presenter != null)
            {
                if (!initializing)
                {
                    _presenter.IncludeGenerationLabels = checkBoxShowGenerationLabels.Checked;
                }
            }
        }

        /// <summary>
        /// Each toggle also overwrites VerticalShrub. It is true only when ModifierKeys equals
        /// exactly Control during the click, so Ctrl+Shift or no key gives false.
        /// </summary>
        private void checkBoxLastGenerationVertical_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                if (!initializing)
                {
                    _presenter.LastGenerationVertical = checkBoxLastGenerationVertical.Checked;

                    _presenter.VerticalShrub = Control.ModifierKeys == Keys.Control;
                }
            }
        }

        private void imageSelectionAndLayout1_Load(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Index 0 turns person pictures off, while 1 and 2 turn them on with thumbnails or full
        /// images. The thumbnail flag is written under suppression, so only the final
        /// DrawPersonImage assignment can publish. The four picture controls are enabled only while
        /// pictures are on. Because of the initializing check, the constructor's own SelectedIndex
        /// of 0 never arrives here, so the constructor disables those controls itself.
        /// </summary>
        private void comboBoxPictureSelector_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                if (!initializing)
                {
                    bool drawPicture = false;
                    if (comboBoxPictureSelector.SelectedIndex == 0)
                    {
                        drawPicture = false;
                    }
                    else
                    {
                        drawPicture = true;
                    }

                    // Update the UI on this!
                    if (drawPicture)
                    {
                        bool originalSuppressPublication = _presenter.ChartOptions.SuppressPublication;
                        _presenter.ChartOptions.SuppressPublication = true;
                        switch (comboBoxPictureSelector.SelectedIndex)
                        {
                            case 1:
                                _presenter.ChartOptions.UseThumbnailImage = true;
                                break;
                            case 2:
                                _presenter.ChartOptions.UseThumbnailImage = false;
                                break;
                        }
                        _presenter.ChartOptions.SuppressPublication = originalSuppressPublication;

                        comboBoxPicturePosition.Enabled = true;
                        comboBoxPictureLocation.Enabled = true;
                        textBoxPictureDimension.Enabled = true;
                        checkBoxUseSilhouettes.Enabled = true;
                    }
                    else
                    {
                        comboBoxPicturePosition.Enabled = false;
                        comboBoxPictureLocation.Enabled = false;
                        textBoxPictureDimension.Enabled = false;
                        checkBoxUseSilhouettes.Enabled = false;
                    }

                    _presenter.ChartOptions.DrawPersonImage = drawPicture;
                }
            }
        }

        /// <summary>
        /// Index 0 is UpperLeft, 1 LowerRight, 2 LowerLeft and 3 LowerCenter. Any other index,
        /// including -1 for no selection, falls back to UpperLeft.
        /// </summary>
        private void comboBoxPicturePosition_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                if (!initializing)
                {
                    switch (comboBoxPicturePosition.SelectedIndex)
                    {
                        case 0:
                            _presenter.ChartOptions.NodeImagePosition = LayoutPosition.UpperLeft;
                            break;
                        case 1:
                            _presenter.ChartOptions.NodeImagePosition = LayoutPosition.LowerRight;
                            break;
                        case 2:
                            _presenter.ChartOptions.NodeImagePosition = LayoutPosition.LowerLeft;
                            break;
                        case 3:
                            _presenter.ChartOptions.NodeImagePosition = LayoutPosition.LowerCenter;
                            break;
                        default:
                            _presenter.ChartOptions.NodeImagePosition = LayoutPosition.UpperLeft;
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// The index is cast straight to NodeImageLocation, so the combo's three items must follow
        /// the enum's order. Picking BACKGROUND hides the size box and its label, matching
        /// UpdateUI.
        /// </summary>
        private void comboBoxPictureLocation_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                if (!initializing)
                {
                    NodeImageLocation loc = (NodeImageLocation)comboBoxPictureLocation.SelectedIndex;
                    _presenter.ChartOptions.NodeImageLocation = loc;
                    if (loc == NodeImageLocation.BACKGROUND)
                    {
                        textBoxPictureDimension.Visible = false;
                        labelPictureDimension.Visible = false;
                    }
                    else
                    {
                        textBoxPictureDimension.Visible = true;
                        labelPictureDimension.Visible = true;
                    }
                }
            }
        }

        /// <summary>
        /// Picks the silhouette set from the keys held during the click: Ctrl+Shift gives Third,
        /// Ctrl alone gives Second, and no Ctrl gives First. The set is left alone while
        /// publication is suppressed, so changes made by UpdateUI keep the current set.
        /// DrawSilhouetteImage is written in every case.
        /// </summary>
        private void checkBoxUseSilhouettes_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null)
            {
                if (!initializing)
                {
                    if (!_presenter.ChartOptions.SuppressPublication)
                    {
                        if ((ModifierKeys & Keys.Control) == Keys.Control)
                        {
                            if ((ModifierKeys & Keys.Shift) == Keys.Shift)
                            {
                                _presenter.SilhouetteIndex = SilhouetteIndex.Third;
                            }
                            else
                            {
                                _presenter.SilhouetteIndex = SilhouetteIndex.Second;
                            }
                        }
                        else
                        {
                            _presenter.SilhouetteIndex = SilhouetteIndex.First;
                        }
                    }

                    _presenter.ChartOptions.DrawSilhouetteImage = checkBoxUseSilhouettes.Checked;
                }
            }
        }

        private void textBoxPictureWidth_TextChanged(object sender, EventArgs e)
        {
            textBoxPictureDimension_Event();
        }

        private void textBoxPictureDimension_Leave(object sender, EventArgs e)
        {
            // Commits the picture size when focus leaves the box.
            textBoxPictureDimension_Event();
        }

        private void textBoxPictureDimension_KeyUp(object sender, KeyEventArgs e)
        {
            // Lets Enter commit the size without leaving the box.
            if ((e.KeyCode & Keys.Return) == Keys.Return)
            {
                textBoxPictureDimension_Event();
            }
        }

        /// <summary>
        /// Treats the box as a square size: the number becomes both width and height, converted
        /// from centimeters to inches in metric regions, and is stored only if it differs from the
        /// current size. For example, 2 in a non-metric region stores 2 by 2 inches. Text that does
        /// not parse, such as an empty box, throws inside the try and is ignored, so the stored
        /// size stays as it was.
        /// </summary>
        private void textBoxPictureDimension_Event()
        {
            if (_presenter != null)
            {
                if (!initializing)
                {
                    try
                    {
                        SizeF imageSize = _presenter.ChartOptions.ImageSize;
                        imageSize.Width = (float)Convert.ToDecimal(this.textBoxPictureDimension.Text);
                        imageSize.Height = imageSize.Width;
                        if (RegionInfo.CurrentRegion.IsMetric)
                        {
                            imageSize = UnitConversionUtil.CentimetersToInches(imageSize);
                        }

                        if (_presenter.ChartOptions.ImageSize != imageSize)
                        {
                            _presenter.ChartOptions.ImageSize = imageSize;
                        }
                    }
                    catch
                    {
                        // we expect this to happen, but ignore this error
                    }
                }
            }
        }

        /// <summary>
        /// After OK in the saved-settings dialog, the controls are refreshed from the updated
        /// options before ValueChanged is called on them. The view therefore already matches when
        /// the change is signalled.
        /// </summary>
        private void toolStripButtonReset_Click(object sender, EventArgs e)
        {
            using (UseChartSettingsDialog dlg = new UseChartSettingsDialog(_presenter.ChartOptions))
            {
                if (dlg.ShowDialog(FTMApplicationContext.Instance.MainForm) == DialogResult.OK)
                {
                    UpdateUI(_presenter.ChartOptions);
                    _presenter.ChartOptions.ValueChanged();
                }
            }
        }

        #endregion PRIVATE METHODS

        private void checkBoxCenterTreeOnPage_CheckedChanged(object sender, EventArgs e)
        {
            // Written on every change not made during construction, including UpdateUI's
            // assignment, which stores the same value back.
            if (_presenter != null)
            {
                if (!initializing)
                {
                    _presenter.ChartOptions.CenterTreeOnPage = checkBoxCenterTreeOnPage.Checked;
                }
            }
        }

        /// <summary>
        /// Stretches every child of the flow panel to the panel's width whenever the panel is
        /// resized.
        /// </summary>
        private void flowLayoutPanelAllControls_SizeChanged(object sender, EventArgs e)
        {
            foreach (Control control in flowLayoutPanelAllControls.Controls)
            {
                control.Width = flowLayoutPanelAllControls.Width;
            }
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            // SaveSettings runs only after OK; cancelling leaves the stored settings untouched.
            using (SaveChartSettingsDialog dlg = new SaveChartSettingsDialog(_presenter.ChartOptions))
            {
                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    _presenter.ChartOptions.SaveSettings();
                }
            }
        }

        private void toolStripButtonInsertImage_Click(object sender, EventArgs e)
        {
            // Shows the insert menu at the button's lower-left corner, using the button's bounds
            // as a point on this view.
            Point location = new Point(toolStripButtonInsertImage.Bounds.Left, toolStripButtonInsertImage.Bounds.Bottom);
            contextMenuStripInsertImage.Show(this, location);
        }

        private void insertFromMediaCollectionToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A cancelled search, or a media item with no file name, adds nothing.
            if (_presenter != null)
            {
                /**** Find Images dialog in Media collection ****/
                IMedia media = ChartUtilities.ShowFindMediaDialog(_workItem);
                if (media != null && media.Filename != null)
                {
                    PublishAddChartImage(media.Filename);
                }
            }
        }

        private void insertFromFileToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // A null result from the browse dialog means no file was chosen, so nothing is
            // published.
            if (_presenter != null)
            {
                /**** Image Browse Dialog *****/
                string picFileName = ChartUtilities.ShowImageBrowseDialog(_workItem);
                if (picFileName != null)
                {
                    PublishAddChartImage(picFileName);
                }
            }
        }

        /// <summary>
        /// Same write-or-revert pattern as the other spinners, using a signed count for the
        /// ancestor side of the hourglass.
        /// </summary>
        private void numericUpDownHourglassAncestors_ValueChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (_presenter != null)
            {
                int updatedGenerations = 0;
                try
                {
                    updatedGenerations = Convert.ToInt32(numericUpDownHourglassAncestors.Value);

                    _presenter.AncestorGenerations = updatedGenerations;
                }
                catch (Exception)
                {
                    updatedGenerations = _presenter.AncestorGenerations;
                    numericUpDownHourglassAncestors.Value = updatedGenerations;
                }
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Descendant counterpart of the ancestor handler; a rejected value snaps the spinner back
        /// to the presenter's count.
        /// </summary>
        private void numericUpDownHourglassDescendants_ValueChanged(object sender, EventArgs e)
        {
            this.Cursor = Cursors.WaitCursor;
            if (_presenter != null)
            {
                int updatedGenerations = 0;
                try
                {
                    updatedGenerations = Convert.ToInt32(numericUpDownHourglassDescendants.Value);

                    _presenter.DescendantsGenerations = updatedGenerations;
                }
                catch (Exception)
                {
                    updatedGenerations = _presenter.DescendantsGenerations;
                    numericUpDownHourglassDescendants.Value = updatedGenerations;
                }
            }

            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Clears the saved submitter-info position before asking for a chart. Generate and Reset
        /// differ only in the ChartStateLevel they pass, and OnProgramSettingsChanged also comes
        /// through here by clicking this button.
        /// </summary>
        private void buttonGenerateChart_Click(object sender, EventArgs e)
        {
            _presenter.ChartOptions.ChartSubmitterInfoPosition = RectangleF.Empty;
            GenerateChart(false);
        }

        private void buttonResetChart_Click(object sender, EventArgs e)
        {
            _presenter.ChartOptions.ChartSubmitterInfoPosition = RectangleF.Empty;
            GenerateChart(true);
        }

        /// <summary>
        /// Each angle handler acts only when its button becomes checked. The button losing its
        /// check also raises an event but changes nothing, so one selection writes one angle.
        /// </summary>
        private void radioButton360Span_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton360Span.Checked)
            {
                _presenter.ChartOptions.FanAngle = 360;
            }
        }

        private void radioButton180Span_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton180Span.Checked)
            {
                _presenter.ChartOptions.FanAngle = 180;
            }
        }

        private void radioButton135Span_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton135Span.Checked)
            {
                _presenter.ChartOptions.FanAngle = 135;
            }
        }

        private void radioButton90Span_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton90Span.Checked)
            {
                _presenter.ChartOptions.FanAngle = 90;
            }
        }

        private void radioButton45Span_CheckedChanged(object sender, EventArgs e)
        {
            if (radioButton45Span.Checked)
            {
                _presenter.ChartOptions.FanAngle = 45;
            }
        }

        /// <summary>
        /// Written on every change, including UpdateUI's assignment, which stores the same value
        /// back.
        /// </summary>
        private void checkBoxRootNodeAtOrigin_CheckedChanged(object sender, EventArgs e)
        {
            _presenter.ChartOptions.RootNodeAtFanOrigin = checkBoxRootNodeAtOrigin.Checked;
        }

        /// <summary>
        /// The same object the WorkItem setter registers under ChartNodeInfo.
        /// </summary>
        public ChartNodeInfo ChartNodeInfoControl
        {
            get
            {
                return this.chartNodeInfo1;
            }
        }

        /// <summary>
        /// All three insert items are disabled first and enabled only when a data service exists
        /// and is not read-only. Without a work item the items keep whatever state they had before.
        /// </summary>
        private void contextMenuStripInsertImage_Opening(object sender, System.ComponentModel.CancelEventArgs e)
        {
            if (_workItem != null)
            {
                IDataService ds = _workItem.Services.Get<IDataService>();

                insertFromFileToolStripMenuItem.Enabled = false;
                insertFromMediaCollectionToolStripMenuItem.Enabled = false;
                insertTextBoxToolStripMenuItem.Enabled = false;

                if (ds != null)
                {
                    if (!ds.IsReadOnly)
                    {
                        insertFromFileToolStripMenuItem.Enabled = true;
                        insertFromMediaCollectionToolStripMenuItem.Enabled = true;
                        insertTextBoxToolStripMenuItem.Enabled = true; 
                    }
                }
            }
        }

        private void textBoxPictureDimension_EnabledChanged(object sender, EventArgs e)
        {
            // Keeps the label's enabled state in step with its input, so ControlEnableShow and the
            // picture selector only need to touch the input.
            this.labelPictureDimension.Enabled = this.textBoxPictureDimension.Enabled;
        }

        private void numericUpDownGenerations_EnabledChanged(object sender, EventArgs e)
        {
            // Greys the total-generations label together with its spinner.
            this.labelTotalGenerations.Enabled = this.numericUpDownGenerations.Enabled;
        }

        private void numericUpDownGenerationsPerPage_EnabledChanged(object sender, EventArgs e)
        {
            // Greys the per-page label whenever the Poster setup disables the per-page spinner.
            this.labelPerPage.Enabled = this.numericUpDownGenerationsPerPage.Enabled;
        }

        private void buttonReApplySpacing_Click(object sender, EventArgs e)
        {
            // UpdateUI enables this button only for layouts other than Book. The click asks the
            // chart options to recompute spacing, passing true.
            if (_presenter != null)
            {
                _presenter.ChartOptions.SpacingChanged(true);
            }
        }

        private void insertTextBoxToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // Subscribers to the add-text publication create the text; see PublishAddChartText.
            PublishAddChartText();
        }
    }
}
