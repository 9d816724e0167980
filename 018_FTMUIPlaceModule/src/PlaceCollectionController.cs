/*
 * Hosts the places collection workspace: it builds a main view with a left list, a centre online
 * map, a right edit panel and a top button panel, then manages the two vertical splitters between
 * them. Splitter positions persist in application settings: a left splitter distance plus an
 * open/closed flag, and a right panel width, where -1 means use the computed default. Run must
 * come first, because it creates _view and wires every handler that later code dereferences. On
 * each activation the saved layout is reapplied. Afterwards the mouse, size and SplitterMoved
 * handlers keep the settings and the live splitters in step, using shared flags to stop
 * programmatic moves from feeding back into the saved values.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.Shared;
using EventArgs = System.EventArgs;
using FTM.UI.PlaceModule.Properties;

namespace FTM.UI.PlaceModule
{
    class PlaceCollectionController : Microsoft.Practices.SmartClient.Library.WorkItemController
    {
        /// <summary>
        /// Main collection view created in AddViews; every handler below dereferences it, so none
        /// of them may run before Run.
        /// </summary>
        private CollectionView _view;
        PlaceButtonPanel placeButtonPanel;
        /// <summary>
        /// Placeholder instance; AddViews replaces it with the one the work item creates.
        /// </summary>
        PlacesCollectionOnlineMapView placesCollectionOnlineMap = new PlacesCollectionOnlineMapView();
        PlacesCollectionEditNavView placesCollectionEditNav = new PlacesCollectionEditNavView();
        private ToolTip tooltip;
        /// <summary>
        /// Which splitter tooltip is currently shown; the mouse handlers compare it before calling
        /// Show or Hide again so the tooltip is not re-shown on every mouse move.
        /// </summary>
        private SliderTooltipType tooltipType;
        private bool _tooltipShowing = false;
        /// <summary>
        /// Direction of the next MapLoaded nudge; flipping it each time makes two consecutive
        /// nudges cancel out.
        /// </summary>
        private bool splitWider = false;
        /// <summary>
        /// Stays false until the first activation has applied the saved layout. Both SplitterMoved
        /// handlers neither save nor restore anything while it is false, so moves made during
        /// start-up do not overwrite settings.
        /// </summary>
        private bool _splitter2Initialized = false;

        public PlaceCollectionController()
        {
            tooltip = new ToolTip();
            tooltipType = SliderTooltipType.none;
        }

        /// <summary>
        /// Subscribes to activation first, then builds the views and registers the help topic.
        /// Activation handlers therefore run only against a fully built view.
        /// </summary>
        public override void Run()
        {
            WorkItem.Activated += WorkItem_Activated;
            WorkItem.Deactivated += WorkItem_Deactivated;
            AddViews();

            HelpUtility.SetHelpKeyword(_view, "z_CS_Help\\the_places_workspace.htm");
            _view.HelpRequested += HelpUtility.HandleHelpRequested;
        }

        /// <summary>
        /// With workspace hosting off, deactivation disables and hides the view by hand. With it
        /// on, nothing is done here.
        /// </summary>
        private void WorkItem_Deactivated(object sender, System.EventArgs e)
        {
            if (!FTMApplicationContext.IsUsingWorkspaceEnabled)
            {
                _view.Enabled = false;
                _view.Visible = false;
            }
        }

        private void WorkItem_Activated(object sender, System.EventArgs e)
        {
            // The three deck panels stay hidden while the splitters are repositioned below and are
            // shown again only at the end of this method.
            _view.deckWorkspaceLeft.Visible = false;
            _view.deckWorkspaceCenter.Visible = false;
            _view.deckWorkspaceRight.Visible = false;

            if (!FTMApplicationContext.IsUsingWorkspaceEnabled)
            {
                _view.Enabled = true;
                _view.Visible = true;
            }
            else
            {
                // With workspace hosting on, the view is shown through MainWorkspace instead of
                // being made visible directly.
                WorkItem.Workspaces["MainWorkspace"].Show(_view);
            }

            _view._TabButtonPrimary.State = PushButtonState.Pressed;
            _view.Focus();

            // A closed list collapses the left splitter to 0. An open list gets its saved distance
            // back, but only when one was saved; a saved -1 leaves the current position alone.
            if (!Properties.Settings.Default.PlaceCollectionListIndexOpen)
            {
                if (_view.splitContainer1.SplitterDistance != 0)
                {
                    _view.splitContainer1.SplitterDistance = 0;
                }
            }
            else
            {
                if (Properties.Settings.Default.PlaceCollectionIndexSplitDistance != -1)
                {
                    _view.splitContainer1.SplitterDistance = Properties.Settings.Default.PlaceCollectionIndexSplitDistance;
                }
            }

            // The setting holds the right panel's width, not the splitter distance, so the
            // distance is container width minus that width. Example: container 900 and saved width
            // 300 give a distance of 600.
            if (Properties.Settings.Default.PlaceCollectionVerticalPanelSize > -1)
            {
                try
                {
                    if (_view.splitContainer2.Width - Properties.Settings.Default.PlaceCollectionVerticalPanelSize > -1)
                    {
                        _view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - Properties.Settings.Default.PlaceCollectionVerticalPanelSize;
                    }
                }
                catch
                {
                    //if changing on another monitor, 
                    double rightPanelSize = _view.Width * .27;
                    // Fallback used when applying the saved width throws: the default width of 27%
                    // of the view, capped at 600.
                    if (rightPanelSize > 600)
                    {
                        rightPanelSize = 600;
                    }
                    // The default is applied only when it fits inside the container. Otherwise the
                    // splitter stays where it was.
                    if ((int)rightPanelSize < _view.splitContainer2.Width )
                    {
                        if (_view.splitContainer2.Width - (int)rightPanelSize > -1)
                        {
                            _view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - (int)rightPanelSize;
                        }
                    }
                }
            }
            else
            {
                // No saved width: use the default. Example: view width 1000 gives 270, so a
                // container 900 wide gets a distance of 630. A view 3000 wide gives 810, which is
                // capped to 600.
                double rightPanelSize = _view.Width * .27;
                if (rightPanelSize > 600)
                {
                    rightPanelSize = 600;
                }
                if ((int)rightPanelSize < _view.splitContainer2.Width)
                {
                    if (_view.splitContainer2.Width - (int)rightPanelSize > -1)
                    {
                        _view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - (int)rightPanelSize;
                    }
                }
            }

            // From here on both SplitterMoved handlers may save or restore positions.
            _splitter2Initialized = true;
            _view.deckWorkspaceRight.Visible = true;
            _view.deckWorkspaceLeft.Visible = true;
            _view.deckWorkspaceCenter.Visible = true;
        }


        private void AddViews()
        {
           

            //Add the View, BUT NOT into a Workspace.
            //Our Shell PageTabs are not Workspaces, they are simply Views
            _view = WorkItem.Items.AddNew<CollectionView>();

            // Each sub-view is created inside the work item and then shown in the named deck
            // workspace it belongs to.
            placesCollectionOnlineMap = WorkItem.Items.AddNew<PlacesCollectionOnlineMapView>();
            WorkItem.Workspaces["DeckWorkspaceCenter"].Show(placesCollectionOnlineMap);

            placesCollectionEditNav = WorkItem.Items.AddNew<PlacesCollectionEditNavView>();
            WorkItem.Workspaces["DeckWorkspaceRight"].Show(placesCollectionEditNav);

            //Code for Left side
            PlacesCollectionListView placesCollectionList = WorkItem.Items.AddNew<PlacesCollectionListView>();
            WorkItem.Workspaces["DeckWorkspaceLeft"].Show(placesCollectionList);

            IDataService dataService = WorkItem.Services.Get<IDataService>();

            // The button panel hides Add but keeps Print and Share enabled. Adding a place is
            // handled by the AddPlace command below.
            placeButtonPanel = WorkItem.Items.AddNew<PlaceButtonPanel>();

            placeButtonPanel._PlaceButtonPanel.buttonPrint.Enabled = true;
            placeButtonPanel._PlaceButtonPanel.buttonShare.Enabled = true;
            WorkItem.Workspaces["DeckWorkspaceTopRight"].Show(placeButtonPanel);
            placeButtonPanel._PlaceButtonPanel.buttonAdd.Visible = false;
           
            _view._TabButtonSecondary.Visible = false;
            _view._TabButtonPrimary.Text = Resources.CollectionTabLabel;

            _view._TabButtonPrimary.Width = 100;
            // Panel2 of splitContainer3 is collapsed, while splitContainer2 keeps its right panel
            // visible for the edit view.
            _view.splitContainer3.Panel2Collapsed = true;
            _view.splitContainer2.Panel2Collapsed = false;

            // Handlers for both splitters are wired before the view is shown in MainWorkspace, so
            // sizing events raised while it is first laid out already reach them.
            _view.splitContainer1.MouseDown += new MouseEventHandler(splitContainer1_MouseDown);
            _view.splitContainer1.MouseMove += new MouseEventHandler(splitContainer1_MouseMove);
            _view.splitContainer1.MouseLeave += new EventHandler(splitContainer1_MouseLeave);
            _view.splitContainer1.Paint += new PaintEventHandler(splitContainer1_Paint);
            _view.splitContainer1.SizeChanged += new EventHandler(splitContainer1_SizeChanged);
            _view.splitContainer1.SplitterMoved += new SplitterEventHandler(splitContainer1_SplitterMoved);
            _view.splitContainer1.MouseDoubleClick += new MouseEventHandler(splitContainer1_MouseDoubleClick);

            _view.splitContainer2.Paint += new PaintEventHandler(splitContainer2_Paint);
            _view.splitContainer2.MouseMove += new MouseEventHandler(splitContainer2_MouseMove);
            _view.splitContainer2.MouseDown += new MouseEventHandler(splitContainer2_MouseDown);
            _view.splitContainer2.SplitterMoved += new SplitterEventHandler(splitContainer2_SplitterMoved);
            _view.splitContainer2.MouseLeave += new EventHandler(splitContainer2_MouseLeave);
            _view.splitContainer2.SizeChanged += new EventHandler(splitContainer2_SizeChanged);
            _view.splitContainer2.MouseDoubleClick += new MouseEventHandler(splitContainer2_MouseDoubleClick);
            _view.splitContainer2.Panel1.Padding = new Padding(0, 0, 0, 0);
            WorkItem.Workspaces["MainWorkspace"].Show(_view);
        }

        /// <summary>
        /// Runs on the UI thread because it changes a control.
        /// </summary>
        [EventSubscription("MapLoaded", ThreadOption.UserInterface)]
        public void HandleMapLoadEvent(object sender, System.EventArgs e)
        {
            //nudges the splitter to refresh the size of the panels
            if (splitWider)
            {
                // The splitter moves by one pixel, alternating direction. Example: 200 becomes 201
                // on one load and returns to 200 on the next, so the saved layout does not drift.
                _view.splitContainer1.SplitterDistance -= 1;
            }
            else
            {
                _view.splitContainer1.SplitterDistance += 1;
            }
            splitWider = !splitWider;
        }

        /// <summary>
        /// Passes the changed settings data straight to the view on the UI thread.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            _view.PreferencesChanged(e.Data);
        }

        /// <summary>
        /// The button panel's Add: the place-name dialog (the place authority's matches for the
        /// typed name) names the new place, created as one undo step. The tree's own PlaceAdded
        /// event then refreshes the places list.
        /// </summary>
        [CommandHandler("AddPlace")]
        public void OnAddPlace(object sender, EventArgs e)
        {
            IDataService dataService = WorkItem.Services.Get<IDataService>();
            // The dialog starts with an empty place name, and AllowIgnore is set to false.
            using (PlaceNameInputDialog dialog = new PlaceNameInputDialog { PlaceName = new TaldaTor.Shared.PlaceName(string.Empty), AllowIgnore = false })
            {
                dialog.SetupPlaceOptions();
                // Nothing is created when the dialog is cancelled or when it returns an empty
                // name.
                if (DialogResult.OK == dialog.ShowDialog() && !string.IsNullOrEmpty(dialog.PlaceName.ToString()))
                {
                    // The create call sits inside the command's using scope, so the command is
                    // disposed once Create returns, even if Create throws.
                    using (new FTM.Data.Commands.Places.CommandCreatePlace(dialog.PlaceName))
                    {
                        dataService.Places.Create(dialog.PlaceName);
                    }
                }
            }
        }

        /// <summary>
        /// Set by a mouse press on the matching splitter. They tell the SplitterMoved handlers
        /// whether a move came from the user and should be saved, or came from layout and should be
        /// undone.
        /// </summary>
        private bool _userChangedLeft = false;
        private bool _userChangedRight = false;
        /// <summary>
        /// Any press marks the next left move as the user's. Presses within the top strip, as tall
        /// as the hide image, instead toggle the list open or closed.
        /// </summary>
        private void splitContainer1_MouseDown(object sender, MouseEventArgs e)
        {
            _userChangedLeft = true;
            if (e.Y <= GlobalResources.vertical_splitter_hide.Height)
            {
                // _bSlamming makes splitContainer1_SplitterMoved ignore the programmatic jump to 0
                // or back, so the collapsed position is never saved as the open distance.
                _bSlamming = true;
                if (Properties.Settings.Default.PlaceCollectionListIndexOpen)
                {
                    // The current open distance is saved before collapsing, so reopening can
                    // restore it.
                    Properties.Settings.Default.PlaceCollectionIndexSplitDistance = _view.splitContainer1.SplitterDistance;

                    if (_view.splitContainer1.SplitterDistance != 0)
                    {
                        _view.splitContainer1.SplitterDistance = 0;
                    }
                }
                else
                {
                    _view.splitContainer1.SplitterDistance = Properties.Settings.Default.PlaceCollectionIndexSplitDistance;
                }
                _view.splitContainer1.Invalidate();
                // The open flag flips after the move, and Invalidate above makes Paint swap the
                // hide and show images.
                Properties.Settings.Default.PlaceCollectionListIndexOpen = !Properties.Settings.Default.PlaceCollectionListIndexOpen;
                _bSlamming = false;
            }
        }
        private void splitContainer1_Paint(object sender, PaintEventArgs e)
        {
            // The top of the splitter shows a hide image while the list is open and a show image
            // while it is closed; MouseDown uses the same strip as its click target.
            Image img = Properties.Settings.Default.PlaceCollectionListIndexOpen ? GlobalResources.vertical_splitter_hide : GlobalResources.vertical_splitter_show;

            Rectangle rct = _view.splitContainer1.SplitterRectangle;
            rct.X += 1;
            rct.Width = img.Width;
            rct.Height = img.Height;
            e.Graphics.DrawImage(img, rct);

            //render the grip
            Image imgGrip = GlobalResources.vertical_split_grip;
            // The centred grip is drawn only when the splitter is taller than five grip heights.
            // Example: a grip 20 high needs a splitter taller than 100.
            if (_view.splitContainer1.SplitterRectangle.Height > imgGrip.Height * 5)
            {
                Rectangle grip = _view.splitContainer1.SplitterRectangle;
                grip.X += (grip.Width - imgGrip.Width) / 2;
                grip.Y += (grip.Height - imgGrip.Height) / 2;
                grip.Width = imgGrip.Width;
                grip.Height = imgGrip.Height;
                e.Graphics.DrawImage(imgGrip, grip);
            }


        }

        private void splitContainer1_MouseMove(object sender, MouseEventArgs e)
        {
            // Over the top button strip, the cursor becomes a hand and the open/close tooltip
            // appears just right of the splitter. Anywhere else, the default cursor returns and
            // any tooltip is hidden.
            if (e.Y <= GlobalResources.vertical_splitter_hide.Height)
            {
                _view.splitContainer1.Cursor = System.Windows.Forms.Cursors.Hand;

                Rectangle rct = _view.splitContainer1.SplitterRectangle;
                if (SliderTooltipType.leftButton != tooltipType)
                {
                    if (!_tooltipShowing)
                    {
                        _tooltipShowing = true;
                        tooltip.Show(GlobalStrings.TT_OpenCloseLeftPanel, _view.splitContainer1, rct.X + rct.Width, rct.Y);
                        tooltipType = SliderTooltipType.leftButton;
                    }
                }
            }
            else
            {
                _view.splitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
                if (tooltipType != SliderTooltipType.none)
                {
                    _tooltipShowing = false;
                    tooltip.Hide(_view.splitContainer1);
                    tooltipType = SliderTooltipType.none;
                }
            }

        }

        /// <summary>
        /// Leaving the container resets the cursor and hides any tooltip, so none is left showing
        /// after the mouse has gone.
        /// </summary>
        private void splitContainer1_MouseLeave(object sender, EventArgs e)
        {
            _view.splitContainer1.Cursor = System.Windows.Forms.Cursors.Default;
            if (tooltipType != SliderTooltipType.none)
            {
                _tooltipShowing = false;
                tooltip.Hide(_view.splitContainer1);
                tooltipType = SliderTooltipType.none;
            }

        }

        private void splitContainer1_SizeChanged(object sender, EventArgs e)
        {
            // Resizes while the parent form is minimized are ignored, so the tiny minimized size
            // is never used to compute a layout.
            if(_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            // A default is applied only when no left distance has been saved and the list is open:
            // 25% of the view width, capped at 200. Example: a view 600 wide gives 150, and one
            // 1000 wide gives 250, capped to 200.
            if (-1 == Properties.Settings.Default.PlaceCollectionIndexSplitDistance)
            {
                if (Properties.Settings.Default.PlaceCollectionListIndexOpen)
                {
                    double splitterDistance = 0;
                    if (Properties.Settings.Default.PlaceCollectionIndexSplitDistance == -1)
                    {
                        splitterDistance = _view.Width * .25;
                    }
                    else
                    {
                        splitterDistance = Properties.Settings.Default.PlaceCollectionIndexSplitDistance;
                    }
                    if (splitterDistance > 200)
                    {
                        splitterDistance = 200;
                    }

                    if (Properties.Settings.Default.PlaceCollectionListIndexOpen && _view.Width > 0)
                    {
                        _view.splitContainer1.SplitterDistance = (int)(float)splitterDistance;
                    }
                }
            }

            // Both splitters are repainted because their images are drawn relative to the splitter
            // rectangles, which move on resize.
            _view.splitContainer1.Invalidate();
            _view.splitContainer2.Invalidate();

        }

        /// <summary>
        /// _bSlamming is true only during the open/close toggle in splitContainer1_MouseDown.
        /// _handlingSplitterMoved is shared by both SplitterMoved handlers, so a splitter set from
        /// inside either handler is not handled again.
        /// </summary>
        private bool _bSlamming = false;
        private bool _handlingSplitterMoved = false;
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            if (!_bSlamming && !_handlingSplitterMoved)
            {
                _handlingSplitterMoved = true;
                try
                {
                if (!_bSlamming)
                    {
                        

                    // A user move saves the new distance. Any other move (from layout) puts the
                    // saved distance back if one exists. _userChangedLeft is not cleared here, so
                    // later moves keep being saved until a double-click resets it.
                    if (_splitter2Initialized)
                        {
                            if (_splitter2Initialized && _userChangedLeft)
                            {
                                Properties.Settings.Default.PlaceCollectionIndexSplitDistance = _view.splitContainer1.SplitterDistance;

                            }
                            else
                            {
                                if (Properties.Settings.Default.PlaceCollectionIndexSplitDistance > -1)//set and did not change panel2size
                                {
                                    _userChangedLeft = true;
                                    // _splitter2Initialized is dropped around the assignment so
                                    // that a nested SplitterMoved skips both the save and the
                                    // restore branches.
                                    _splitter2Initialized = false;
                                    _view.splitContainer1.SplitterDistance = Properties.Settings.Default.PlaceCollectionIndexSplitDistance;
                                    _splitter2Initialized = true;
                                }

                            }
                        }

                    }

                    // Any move hides the splitter tooltip and clears its state, so it does not
                    // stay in the wrong place.
                    _tooltipShowing = false;
                    tooltip.Hide(_view.splitContainer2);
                    tooltipType = SliderTooltipType.none;
                }
                catch
                {
                    //this is in a try/catch because the splitter control fails on edge conditions
                    //just treat the error like it was nothing
                }
                finally
                {
                    _handlingSplitterMoved = false;
                }
            }
        }

        /// <summary>
        /// A double-click on the centre grip discards the saved left distance and returns to the
        /// default of 25% of the view width, capped at 200.
        /// </summary>
        private void splitContainer1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            double splitterDistance = 0;
            int gripHeightPos = _view.splitContainer1.SplitterRectangle.Height / 2;
            // Grip band test: the click must lie between one grip height above and half a grip
            // height below the middle. Example: splitter height 400 and grip 20 give a middle of
            // 200, which accepts Y values from 181 to 209.
            if ((e.Y < (gripHeightPos + (GlobalResources.vertical_split_grip.Height / 2))) && e.Y > (gripHeightPos - (GlobalResources.vertical_split_grip.Height)))
            {
                _userChangedLeft = false;
                Properties.Settings.Default.PlaceCollectionIndexSplitDistance = -1;
                splitterDistance = _view.Width * .25;
                if (splitterDistance > 200)
                {
                    splitterDistance = 200;
                }

                if (Properties.Settings.Default.PlaceCollectionListIndexOpen && _view.Width > 0)
                {
                    _view.splitContainer1.SplitterDistance = (int)(float)splitterDistance;
                }
                else
                {
                    // If the list was closed, or the view had no width, the flag is flipped to
                    // open before the default is applied.
                    Properties.Settings.Default.PlaceCollectionListIndexOpen = !Properties.Settings.Default.PlaceCollectionListIndexOpen;
                    _view.splitContainer1.SplitterDistance = (int)(float)splitterDistance;
                }

                _view.splitContainer1.Invalidate();
            }

            
        }

        /// <summary>
        /// Without a saved right width, each resize reapplies the default of 27% of the view width,
        /// capped at 600, so the right panel follows the window. A saved width is restored instead
        /// by splitContainer2_SplitterMoved.
        /// </summary>
        private void splitContainer2_SizeChanged(object sender, EventArgs e)
        {
            if (_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            if (Properties.Settings.Default.PlaceCollectionVerticalPanelSize == -1)
            {
                double rightPanelSize = _view.Width * .27;
                if (rightPanelSize > 600)
                {
                    rightPanelSize = 600;
                }
                
                if ((int)rightPanelSize < _view.splitContainer2.Width)
                {
                    _view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - (int)rightPanelSize;
                }
            }

            _view.splitContainer1.Invalidate();
            _view.splitContainer2.Invalidate();
        }

        /// <summary>
        /// A double-click on the grip clears the saved right width and clears _userChangedRight.
        /// The default width is applied only when the container is at least that wide.
        /// </summary>
        private void splitContainer2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int gripHeightPos = _view.splitContainer2.SplitterRectangle.Height / 2;
            if ((e.Y < (gripHeightPos + (GlobalResources.vertical_split_grip.Height / 2))) && e.Y > (gripHeightPos - (GlobalResources.vertical_split_grip.Height)))
            {
                _userChangedRight = false;
                Properties.Settings.Default.PlaceCollectionVerticalPanelSize = -1;
                double rightPanelSize = _view.Width * .27;
                if (rightPanelSize > 600)
                {
                    rightPanelSize = 600;
                }
                
                if (_view.Width > 0 && _view.splitContainer2.Width >= (int)rightPanelSize)
                {
                    _view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - (int)rightPanelSize;
                }


                _view.splitContainer2.Invalidate();
            }

        }

        private void splitContainer2_MouseLeave(object sender, EventArgs e)
        {
            _view.splitContainer2.Cursor = System.Windows.Forms.Cursors.Default;
            if (tooltipType != SliderTooltipType.none)
            {
                _tooltipShowing = false;
                tooltip.Hide(_view.splitContainer2);
                tooltipType = SliderTooltipType.none;
            }

        }

        //I use both SplitterMoved and SizeChanged because SplitterMoved fails if we set a bad split
        private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            if (!_handlingSplitterMoved)
            {
                _handlingSplitterMoved = true;
                try
                {
                // A user drag saves the right panel's width and clears the flag, so only the move
                // that follows a press is treated as the user's. Any other move puts the saved
                // width back. Example: container 1200 and saved width 300 give a distance of 900.
                if (!_bSlamming)
                    {
                        if (_splitter2Initialized)
                        {
                            if (_splitter2Initialized && _userChangedRight)
                            {
                                Properties.Settings.Default.PlaceCollectionVerticalPanelSize = _view.splitContainer2.Panel2.Width;
                                _userChangedRight = false;
                            }
                            else
                            {
                                // The saved width is restored only when it is smaller than the
                                // container, which keeps the resulting distance positive.
                                if (Properties.Settings.Default.PlaceCollectionVerticalPanelSize > -1 && Properties.Settings.Default.PlaceCollectionVerticalPanelSize < _view.splitContainer2.Width)//set and did not change panel2size
                                {
                                    _splitter2Initialized = false;
                                    _view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - Properties.Settings.Default.PlaceCollectionVerticalPanelSize;
                                    _splitter2Initialized = true;
                                }
                            }
                        }

                    }

                    _tooltipShowing = false;
                    tooltip.Hide(_view.splitContainer2);
                    tooltipType = SliderTooltipType.none;
                }
                catch
                {
                    //this is in a try/catch because the splitter control fails on edge conditions
                    //just treat the error like it was nothing
                }
                finally
                {
                    _handlingSplitterMoved = false;
                }
            }

        }

        /// <summary>
        /// Marks the next right splitter move as the user's, so splitContainer2_SplitterMoved saves
        /// it.
        /// </summary>
        private void splitContainer2_MouseDown(object sender, MouseEventArgs e)
        {
            _userChangedRight = true;
        }

        private void splitContainer2_MouseMove(object sender, MouseEventArgs e)
        {
            // The right splitter always shows the resize cursor. The tooltip is offered only while
            // the pointer is within the grip's vertical band, centred on the splitter.
            _view.splitContainer2.Cursor = System.Windows.Forms.Cursors.VSplit;


            Rectangle rct = _view.splitContainer2.SplitterRectangle;
            rct.Y += (rct.Height - GlobalResources.vertical_split_grip.Height) / 2;
            rct.Height = GlobalResources.vertical_split_grip.Height;

            if (rct.Y <= e.Y && e.Y <= (rct.Y + rct.Height))
            {

                if (SliderTooltipType.rightButton != tooltipType)
                {
                    if (!_tooltipShowing)
                    {
                        _tooltipShowing = true;
                        // The tooltip is placed at the lower right corner of the grip band, and
                        // _tooltipShowing stops it being shown again while it is up.
                        tooltip.Show(GlobalStrings.TT_SizeRightPanel, _view.splitContainer2, rct.X + rct.Width, rct.Y + rct.Height);
                        tooltipType = SliderTooltipType.rightGrip;
                    }
                }
            }
        }

        /// <summary>
        /// Draws the grip image centred on the right splitter. Unlike the left splitter, there is
        /// no minimum height.
        /// </summary>
        private void splitContainer2_Paint(object sender, PaintEventArgs e)
        {

            //render the grip
            Image img = GlobalResources.vertical_split_grip;

            Rectangle rct = _view.splitContainer2.SplitterRectangle;
            rct.X += (rct.Width - img.Width) / 2;
            rct.Y += (rct.Height - img.Height) / 2;
            rct.Width = img.Width;
            rct.Height = img.Height;

            e.Graphics.DrawImage(img, rct);
        }
    }
}
