/*
 * Builds and runs the Publish details screen: it creates a main view with child views in named
 * workspaces, then keeps two split containers in step with user settings. Run must come first,
 * because it calls AddViews, which sets every view field the handlers use, and then subscribes to
 * WorkItem activation. Each activation restores the saved splitter positions, or uses a
 * proportional default when the saved value is -1. It also opens or collapses the left panel from
 * the report group and book mode held in the root WorkItem state. Splitter handlers write user
 * drags back to Settings, and event-broker subscriptions show or hide the right panel.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Commands;

using FTM.UI.PublishModule.Presenters;
using FTM.UI.PublishModule.Models;
using FTM.UI.Common;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Views;
using FTM.Shared;
using FTM.Charting.Shared.Models;
using Settings = FTM.UI.PublishModule.Properties.Settings;

namespace FTM.UI.PublishModule {
    /// <summary>
    /// Every field below except the tooltip pair is assigned in AddViews, so all handlers assume
    /// Run has already executed.
    /// </summary>
    public class DetailsController : WorkItemController {
        /// <summary>
        /// Typed as Common.DetailsView but created in AddViews as PublishDetailsView; its deck
        /// workspaces and splitContainer1/2/3 are driven directly from this class.
        /// </summary>
        private Common.DetailsView _view = null;

        private PublishButtonPanel _buttonPanel;
        private PublishDetailsPreviewContainerView _previewView;
        private FTM.UI.PublishModule.Views.PublishDetailsEditView _editView;
        private FTM.UI.PublishModule.Views.PublishDetailsBookOutlineView _bookView;
        private FTM.UI.Common.PeopleMiniNavView _miniNav;
        /// <summary>
        /// One tooltip serves both split containers; tooltipType records what is showing so
        /// MouseMove does not re-show it on every move and hide calls run only when something is
        /// shown.
        /// </summary>
        private ToolTip tooltip = new ToolTip();
        private SliderTooltipType tooltipType = SliderTooltipType.None;

        /// <summary>
        /// While true, both SplitterMoved handlers skip their save-or-restore logic and only hide
        /// the tooltip.
        /// </summary>
        private bool _bSlamming = false;
        /// <summary>
        /// Gates the save-or-restore logic in both SplitterMoved handlers; it is cleared only
        /// around a programmatic SplitterDistance assignment so the nested SplitterMoved that
        /// assignment raises skips that logic.
        /// </summary>
        private bool _splitter2Initialized = false;

        /// <summary>
        /// Set by MouseDown on splitContainer1 and cleared only by a grip double-click, so once set
        /// every later move of that splitter is saved.
        /// </summary>
        private bool _userChangedRight = false;
        /// <summary>
        /// Set by MouseDown on splitContainer3 and cleared after one save, so the next move not
        /// preceded by a mouse press restores the saved distance instead.
        /// </summary>
        private bool _userChangedLeft = false;

        // Track re-entrancy to avoid recursive SplitterMoved handling
        private bool _handlingSplitterMoved = false;

        public override void Run()
        {
            // Views must exist before the activation handlers are attached, because those handlers
            // dereference _view and _buttonPanel.
            AddViews();
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
            WorkItem.Deactivated += new EventHandler(WorkItem_Deactivated);
            // Hook up context-specific help
            HelpUtility.SetHelpKeyword((Control)_view, @"z_CS_Help\the_publish_workspace_detail_view.htm");
            _view.HelpRequested += HelpUtility.HandleHelpRequested;
        }

        /// <summary>
        /// Only without workspace mode does the controller hide the view itself; in workspace mode
        /// the workspace manages visibility.
        /// </summary>
        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            if (!FTMApplicationContext.IsUsingWorkspaceEnabled)
            {
                _view.Enabled = false;
                _view.Visible = false;
            }
        }

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            try
            {
                // The three deck workspaces stay hidden while splitter distances and panel
                // collapse are changed, and are shown again at the end or in the catch block.
                _view.deckWorkspaceCenter.Visible = false;
                _view.deckWorkspaceRight.Visible = false;
                _view.deckWorkspaceDetailsLeft.Visible = false;

                if (!FTMApplicationContext.IsUsingWorkspaceEnabled)
                {
                    _view.Enabled = true;
                    _view.Visible = true;
                }
                else
                {
                    WorkItem.Workspaces["MainWorkspace"].Show(_view);
                }

                _view.Focus();

                // Set before the distances are assigned so the SplitterMoved events raised by
                // those assignments are processed with the flag already on.
                _splitter2Initialized = true;

                // When the index is saved as closed, this branch leaves the collapse state
                // unchanged; the report-group check further down decides it.
                if (!Settings.Default.IsPublishDetailsIndexOpen)
                {
                    if (_view.splitContainer3.Panel1Collapsed)
                        _view.splitContainer3.Panel1Collapsed = true;
                }
                else if (Settings.Default.PublishDetailsIndexSplitDistance != -1)
                {
                    // -1 in the saved index distance means no position has been saved.
                    _view.splitContainer3.SplitterDistance = Settings.Default.PublishDetailsIndexSplitDistance;
                }

                if (Settings.Default.PublishDetailsVerticalSplitDistance > -1)
                {
                    _view.splitContainer1.SplitterDistance = Settings.Default.PublishDetailsVerticalSplitDistance;
                }
                else
                {
                    // Default right panel is 27% of the view capped at 600: a 1600 px view gives
                    // 432, so the distance is container width minus 432; a 3000 px view gives 810,
                    // capped to 600. The check below avoids assigning a negative distance.
                    double width = ((double)_view.Width) * 0.27;
                    if (width > 600)
                    {
                        width = 600;
                    }

                    if ((_view.splitContainer1.Width - (int)width) > -1)
                    {
                        _view.splitContainer1.SplitterDistance = _view.splitContainer1.Width - (int)width;
                    }
                }

                _splitter2Initialized = true;

                _view.splitContainer1.Panel2MinSize = 5;
                _buttonPanel.DetailsActive = true;

                // Assumes the root WorkItem state holds a ChartReportTypesList under this key; a
                // missing or wrong entry throws and falls into the catch block.
                ChartReportTypesList currentChartReportTypesList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];

                //if the Report group is on the Report list and not in Book Mode, collapes the Publish Details left panel
                if (currentChartReportTypesList.SelectedIndex != -1)
                {
                    ChartReportGroup currentReport = currentChartReportTypesList.SelectedItem.Group;

                    // The left outline panel stays open for CUSTOM and SINGLEPERSON reports or in
                    // book mode; any other group, or no selection, collapses it.
                    if (currentReport == ChartReportGroup.CUSTOM || currentReport == ChartReportGroup.SINGLEPERSON || (bool)WorkItem.RootWorkItem.State["BookMode"])
                    {
                        _view.splitContainer3.Panel1Collapsed = false;
                    }
                    else
                        _view.splitContainer3.Panel1Collapsed = true;
                }
                else
                    _view.splitContainer3.Panel1Collapsed = true;
                // Made visible only once layout is final.
                _view.deckWorkspaceCenter.Visible = true;
                _view.deckWorkspaceRight.Visible = true;
                _view.deckWorkspaceDetailsLeft.Visible = true;
                _view.Visible = true;
            }
            catch (Exception)
            {
                _view.deckWorkspaceCenter.Visible = true;
                _view.deckWorkspaceRight.Visible = true;
                _view.deckWorkspaceDetailsLeft.Visible = true;
            }
        }
        /// <summary>
        /// Views are created through WorkItem.Items.AddNew so the WorkItem builds and owns them,
        /// then each is shown in its named workspace; the center and right decks start hidden until
        /// activation lays them out.
        /// </summary>
        private void AddViews()
        {
            _view = WorkItem.Items.AddNew<PublishDetailsView>();
            _view.deckWorkspaceCenter.Visible = false;
            _view.deckWorkspaceRight.Visible = false;

            // Only splitContainer1 and splitContainer3 are managed afterwards; the second panel of
            // splitContainer2 starts collapsed.
            _view.splitContainer2.Panel2Collapsed = true;

            _buttonPanel = WorkItem.Items.AddNew<PublishButtonPanel>("PublishButtonPanel");
            _buttonPanel._PublishButtonPanel.RemoveShareButton(false);
            _buttonPanel._PublishButtonPanel.buttonPrint.Visible = true;
            _buttonPanel._PublishButtonPanel.buttonShare.Visible = true;
            _buttonPanel._PublishButtonPanel.buttonAdd.Visible = false;
            _buttonPanel._PublishButtonPanel.buttonColors.Visible = false;
            _buttonPanel._PublishButtonPanel.buttonDelete.Visible = false;

            WorkItem.Workspaces["DeckWorkspaceTopRight"].Show(_buttonPanel);

            _previewView = WorkItem.Items.AddNew<PublishDetailsPreviewContainerView>("PublishDetailsPreviewContainerView");
            WorkItem.Workspaces["DeckWorkspaceCenter"].Show(_previewView);

            _editView = WorkItem.Items.AddNew<PublishDetailsEditView>("PublishDetailsEditView");
            WorkItem.Workspaces["DeckWorkspaceRight"].Show(_editView);
            _bookView = WorkItem.Items.AddNew<PublishDetailsBookOutlineView>("PublishDetailsBookOutlineView");
            WorkItem.Workspaces["DeckWorkspaceDetailsLeft"].Show(_bookView);


            // The mini navigation view is added as a smart part rather than a plain item.
            _miniNav = WorkItem.SmartParts.AddNew<PeopleMiniNavView>("PeopleMiniNavView");
            WorkItem.Workspaces["DeckWorkspaceTopCenter"].Show(_miniNav);

            _view._TabButtonPrimary.Text = Properties.Resources.CollectionTabLabel;
            _view._TabButtonSecondary.Text = Properties.Resources.DetailsTabLabel;
            // splitContainer1 separates the center preview from the right edit panel; its handlers
            // draw the grip, show the sizing tooltip and persist drags.
            _view.splitContainer1.Paint += new PaintEventHandler(splitContainer1_Paint);

            _view.splitContainer1.MouseMove += new MouseEventHandler(splitContainer1_MouseMove);
            _view.splitContainer1.MouseDown += new MouseEventHandler(splitContainer1_MouseDown);
            _view.splitContainer1.SplitterMoved += new SplitterEventHandler(splitContainer1_SplitterMoved);
            _view.splitContainer1.MouseLeave += new EventHandler(splitContainer1_MouseLeave);
            _view.splitContainer1.SizeChanged += new EventHandler(splitContainer1_SizeChanged);
            _view.splitContainer1.MouseDoubleClick += new MouseEventHandler(splitContainer1_MouseDoubleClick);

            // splitContainer3 separates the left outline panel; its handlers mirror those of
            // splitContainer1 with a 25%/200 default instead of 27%/600.
            _view.splitContainer3.MouseDown += new MouseEventHandler(splitContainer3_MouseDown);
            _view.splitContainer3.MouseMove += new MouseEventHandler(splitContainer3_MouseMove);
            _view.splitContainer3.MouseLeave += new EventHandler(splitContainer3_MouseLeave);
            _view.splitContainer3.SplitterMoved += new SplitterEventHandler(splitContainer3_SplitterMoved);
            _view.splitContainer3.Paint += new PaintEventHandler(splitContainer3_Paint);
            _view.splitContainer3.SizeChanged += new EventHandler(splitContainer3_SizeChanged);
            _view.splitContainer3.MouseDoubleClick += new MouseEventHandler(splitContainer3_MouseDoubleClick);
            // The main view is shown only after all child views are placed in their workspaces.
            WorkItem.Workspaces["MainWorkspace"].Show(_view);

        }

        /// <summary>
        /// With no saved distance, each resize recomputes the 27%/600 default so the right panel
        /// keeps its proportional width; a saved distance is left untouched. Invalidate redraws the
        /// centered grip.
        /// </summary>
        void splitContainer1_SizeChanged(object sender, EventArgs e)
        {
            if (-1 == (Settings.Default.PublishDetailsVerticalSplitDistance))
            {

                double width = _view.Width * 0.27;
                if (width > 600)
                {
                    width = 600;
                }
                if (_view.Width > 0 && _view.splitContainer1.Width >= (int)width)
                {
                    _view.splitContainer1.SplitterDistance = _view.splitContainer1.Width - (int)width;
                }
            }

            _view.splitContainer1.Invalidate();
        }

        /// <summary>
        /// A double-click counts only near the grip: with a 400 px splitter and a 30 px grip,
        /// halfHeight is 200 and e.Y must lie strictly between 170 and 215. It then forgets the
        /// saved distance and reapplies the default.
        /// </summary>
        void splitContainer1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int halfHeight = _view.splitContainer1.SplitterRectangle.Height / 2;

            if (e.Y < (halfHeight + GlobalResources.vertical_split_grip.Height / 2) && e.Y > (halfHeight - GlobalResources.vertical_split_grip.Height))
            {
                // Cleared so the SplitterMoved caused by the assignment below does not save the
                // default as a user position.
                _userChangedRight = false;

                Settings.Default.PublishDetailsVerticalSplitDistance = -1;
                double width = _view.Width * 0.27;
                if (width > 600)
                {
                    width = 600;
                }
                if (_view.Width > 0 && _view.splitContainer1.Width >= (int)width)
                {
                    _view.splitContainer1.SplitterDistance = _view.splitContainer1.Width - (int)width;
                }
                _view.splitContainer1.Invalidate();
            }

        }

        /// <summary>
        /// Restores the cursor set by MouseMove and drops any sizing tooltip.
        /// </summary>
        void splitContainer1_MouseLeave(object sender, EventArgs e)
        {
            _view.splitContainer1.Cursor = Cursors.Default;

            if (tooltipType != SliderTooltipType.None)
            {
                tooltip.Hide(_view.splitContainer1);
                tooltipType = SliderTooltipType.None;
            }
        }

        /// <summary>
        /// A move after a mouse press saves the new distance. Any other move, when a saved distance
        /// exists, snaps back to it; _userChangedRight is then set, so later moves are saved.
        /// </summary>
        void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (!_bSlamming && _splitter2Initialized)
            {
                //	the user has changed this guy.
                if (_splitter2Initialized && _userChangedRight)
                    Settings.Default.PublishDetailsVerticalSplitDistance = _view.splitContainer1.SplitterDistance;
                else if (Settings.Default.PublishDetailsVerticalSplitDistance > -1 && _splitter2Initialized)
                {
                    _userChangedRight = true;
                    // Cleared around the assignment so the SplitterMoved it raises skips this
                    // block instead of recursing.
                    _splitter2Initialized = false;

                    _view.splitContainer1.SplitterDistance = Settings.Default.PublishDetailsVerticalSplitDistance;

                    _splitter2Initialized = true;
                }
            }

            // Runs even when _bSlamming or an uninitialized state skipped the logic above.
            tooltip.Hide(_view.splitContainer1);
            tooltipType = SliderTooltipType.None;
        }

        void splitContainer1_MouseDown(object sender, MouseEventArgs e)
        {
            _userChangedRight = true;
        }

        /// <summary>
        /// The tooltip band is one grip height centered on the splitter: for height 400 and grip
        /// 30, rect.Y moves down by 185 and the band is 185 to 215. The tooltip is shown once at
        /// the band's lower right and not again until tooltipType is reset.
        /// </summary>
        void splitContainer1_MouseMove(object sender, MouseEventArgs e)
        {
            _view.splitContainer1.Cursor = Cursors.VSplit;

            Rectangle rect = _view.splitContainer1.SplitterRectangle;
            rect.Y += (rect.Height - GlobalResources.vertical_split_grip.Height) / 2;
            rect.Height = GlobalResources.vertical_split_grip.Height;

            if (e.Y >= rect.Y && e.Y <= (rect.Y + rect.Height) && SliderTooltipType.RightPanelSizer != tooltipType)
            {
                tooltip.Show(GlobalStrings.TT_SizeRightPanel, _view.splitContainer1, rect.X + rect.Width, rect.Y + rect.Height);
                tooltipType = SliderTooltipType.RightPanelSizer;
            }
        }

        /// <summary>
        /// Draws the grip image centered in the splitter rectangle; an ArgumentException from
        /// DrawImage is ignored and the grip is simply not drawn.
        /// </summary>
        void splitContainer1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Image img = GlobalResources.vertical_split_grip;
                Rectangle rect = _view.splitContainer1.SplitterRectangle;

                rect.X += (rect.Width - img.Width) / 2;
                rect.Y += (rect.Height - img.Height) / 2;
                rect.Width = img.Width;
                rect.Height = img.Height;

                e.Graphics.DrawImage(img, rect);
            }
            catch (ArgumentException)
            {

            }
        }


        void splitContainer3_MouseDown(object sender, MouseEventArgs e)
        {
            _userChangedLeft = true;
        }

        /// <summary>
        /// The grip is drawn only when the splitter is taller than five grip images, e.g. more than
        /// 150 px for a 30 px image.
        /// </summary>
        void splitContainer3_Paint(object sender, PaintEventArgs e)
        {
            Image img = GlobalResources.vertical_split_grip;

            if (_view.splitContainer3.SplitterRectangle.Height > (img.Height * 5))
            {
                Rectangle rect = _view.splitContainer3.SplitterRectangle;

                rect.X += (rect.Width - img.Width) / 2;
                rect.Y += (rect.Height - img.Height) / 2;
                rect.Width = img.Width;
                rect.Height = img.Height;

                e.Graphics.DrawImage(img, rect);
            }
        }

        /// <summary>
        /// This container never shows a tooltip; below the height of the hide image the cursor is
        /// reset and any tooltip from the other container is hidden.
        /// </summary>
        void splitContainer3_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Y > GlobalResources.vertical_splitter_hide.Height)
            {
                _view.splitContainer3.Cursor = Cursors.Default;

                if (tooltipType != SliderTooltipType.None)
                {
                    tooltip.Hide(_view.splitContainer3);
                    tooltipType = SliderTooltipType.None;
                }
            }
        }

        void splitContainer3_MouseLeave(object sender, EventArgs e)
        {
            _view.splitContainer3.Cursor = Cursors.Default;

            if (tooltipType != SliderTooltipType.None)
            {
                tooltip.Hide(_view.splitContainer3);
                tooltipType = SliderTooltipType.None;
            }
        }

        /// <summary>
        /// With no saved distance and the index open, the left panel defaults to 25% of the view
        /// capped at 200: a 600 px view gives 150, a 1000 px view gives 250, capped to 200.
        /// Otherwise the saved distance is applied, and the ArgumentOutOfRangeException thrown for
        /// -1 or an out-of-range value is ignored.
        /// </summary>
        void splitContainer3_SizeChanged(object sender, EventArgs e)
        {
            if (-1 == (Settings.Default.PublishDetailsIndexSplitDistance)
                && (Settings.Default.IsPublishDetailsIndexOpen))
            {
                double width = 0.0;

                if (Settings.Default.PublishDetailsIndexSplitDistance == -1)
                {
                    width = _view.Width * 0.25;
                }
                else
                {
                    width = Settings.Default.PublishDetailsIndexSplitDistance;
                }

                if (width > 200)
                {
                    width = 200;
                }

                // A zero-width view would give a zero distance, so the default is applied only
                // once the view has a width.
                if (Settings.Default.IsPublishDetailsIndexOpen && _view.Width > 0)
                {
                    _view.splitContainer3.SplitterDistance = (int)width;
                }
            }
            else
            {
                try
                {
                    _view.splitContainer3.SplitterDistance = Settings.Default.PublishDetailsIndexSplitDistance;
                }
                catch (Exception)
                {
                }
            }
            _view.splitContainer3.Invalidate();
        }

        /// <summary>
        /// A double-click within the grip band forgets the saved index distance and applies the
        /// 25%/200 default. When the index is closed, or the view has no width yet, it toggles
        /// IsPublishDetailsIndexOpen instead and assigns the distance without a try block.
        /// </summary>
        void splitContainer3_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            double width = 0.0;
            int halfHeight = _view.splitContainer3.SplitterRectangle.Height / 2;

            if (e.Y < (halfHeight + GlobalResources.vertical_split_grip.Height / 2) &&
                e.Y > (halfHeight - GlobalResources.vertical_split_grip.Height))
            {
                Settings.Default.PublishDetailsIndexSplitDistance = -1;
                width = _view.Width * 0.25;
                if (width > 200)
                {
                    width = 200;
                }

                if (Settings.Default.IsPublishDetailsIndexOpen && _view.Width > 0)
                {
                    try
                    {
                        _view.splitContainer3.SplitterDistance = (int)width;
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    Settings.Default.IsPublishDetailsIndexOpen = !Settings.Default.IsPublishDetailsIndexOpen;
                    _view.splitContainer3.SplitterDistance = (int)width;
                }
                _view.splitContainer1.Invalidate();
            }
        }

        /// <summary>
        /// Assigning SplitterDistance inside this handler raises SplitterMoved again;
        /// _handlingSplitterMoved makes that nested call return immediately, and the finally block
        /// clears it even if the assignment throws.
        /// </summary>
        void splitContainer3_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (!_bSlamming && !_handlingSplitterMoved)
            {
                _handlingSplitterMoved = true;
                try
                {
                    if (!_bSlamming && _splitter2Initialized)
                    {
                        //	the user has changed this guy.
                        if (_splitter2Initialized && _userChangedLeft)
                        {
                            // The user's drag is saved and the flag cleared, so only moves
                            // directly following a mouse press are saved.
                            Settings.Default.PublishDetailsIndexSplitDistance = _view.splitContainer3.SplitterDistance;
                            _userChangedLeft = false;
                        }
                        else if (Settings.Default.PublishDetailsIndexSplitDistance > -1)
                        {
                            // A move not started by the mouse snaps back to the saved distance,
                            // with _splitter2Initialized briefly cleared as for the right
                            // splitter.
                            _userChangedLeft = false;
                            _splitter2Initialized = false;

                            _view.splitContainer3.SplitterDistance = Settings.Default.PublishDetailsIndexSplitDistance;

                            _splitter2Initialized = true;
                        }
                    }

                    tooltip.Hide(_view.splitContainer3);
                    tooltipType = SliderTooltipType.None;
                }
                finally
                {
                    _handlingSplitterMoved = false;
                }
            }
        }

        /// <summary>
        /// The event broker delivers this on the UI thread, so the view can be updated directly.
        /// </summary>
        [EventSubscriptionAttribute("ProgramSettingsChanged", ThreadOption = ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            _view.PreferencesChanged(e.Data);
        }

        /// <summary>
        /// Published elsewhere to collapse the right edit panel; the saved splitter distance is not
        /// changed.
        /// </summary>
        [EventSubscriptionAttribute("HidePublishDetailsRightPanel", ThreadOption = ThreadOption.UserInterface)]
        public void OnHidePublishDetailsRightPanel(object sender, System.EventArgs e)
        {
            _view.splitContainer1.Panel2Collapsed = true;
        }

        /// <summary>
        /// Reopens the right panel collapsed by the handler above.
        /// </summary>
        [EventSubscriptionAttribute("ShowPublishDetailsRightPanel", ThreadOption = ThreadOption.UserInterface)]
        public void OnShowPublishDetailsRightPanel(object sender, System.EventArgs e)
        {
            _view.splitContainer1.Panel2Collapsed = false;
        }
    }
}
