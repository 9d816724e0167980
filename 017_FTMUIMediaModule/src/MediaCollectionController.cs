/*
 * Coordinates the media workspace: on Run it creates the main view and the list, media, edit-nav
 * and button-panel views, puts them into named workspaces, and hooks the mouse, paint, size and
 * splitter events of two split containers. Activation restores the saved splitter positions from
 * application settings, and deactivation hides the view unless workspace mode is on. The left
 * splitter opens or collapses the list index through a clickable arrow at its top, while the right
 * splitter sizes the right panel. Double-clicking either grip restores the default size. Several
 * flags shared between the handlers decide whether a splitter move is stored as the user's choice
 * or snapped back to the saved value.
 */
namespace FTM.UI.MediaModule
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using Microsoft.Practices.SmartClient.Library;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using FTM.UI.Common;
    using FTM.UI.MediaModule.Views;
    using FTM.UI.MediaModule.Properties;
    using Settings = FTM.UI.MediaModule.Properties.Settings;
    using FTM.Shared;
    using TaldaTor.Shared.Interfaces;

    /// <summary>
    /// Central point for control and coordination of the media collection functionality
    /// All view and client interactions are routed through this object.
    /// </summary>
    /// <remarks>
    /// All of the parent-child relationship of the this object are desined to manage subscribing
    /// and unsubscribing of events.  It is recommended that this model be maintained.
    /// </remarks>
    internal class MediaCollectionController : WorkItemController
    {

        #region Private data

        /// <summary>
        /// Main view holding splitContainer1 (list index on the left) and splitContainer2 (right
        /// panel), plus the three decks the child views are shown in; assigned by AddViews, so
        /// every handler needs Run to have been called first.
        /// </summary>
        private CollectionView _view;
        private MediaCollectionMediaView mediaCollectionArtifact;
        private MediaCollectionEditNavView mediaCollectionEditNavView;
        private MediaCollectionListView mediaCollectionListView;
        private MediaButtonPanel mediaButtonPanel;

        /// <summary>
        /// One tooltip instance is reused for both splitters; tooltipType records which hint is
        /// showing, and None means none is.
        /// </summary>
        private System.Windows.Forms.ToolTip tooltip;
        private SliderTooltipType tooltipType;
        /// <summary>
        /// Set when a hint is shown and cleared when it is hidden, so repeated MouseMove events
        /// don't call Show again.
        /// </summary>
        private bool _tooltipShowing;
        /// <summary>
        /// False until WorkItem_Activated has positioned the splitters; while false, the
        /// SplitterMoved handlers neither save nor restore positions. It is also cleared briefly
        /// while a handler writes a saved distance back.
        /// </summary>
        private bool _splitter2Initialized = false;

        /// <summary>
        /// Set by a mouse press on splitContainer2 and cleared once the resulting move has been
        /// saved, so only moves that follow a press are stored as the right panel size.
        /// </summary>
        private bool _userChangedRight = false;

        /// <summary>
        /// True only while the collapse arrow is toggling the left panel, so the forced move to
        /// distance 0 is not saved as the user's width.
        /// </summary>
        private bool _bSlamming = false;

        /// <summary>
        /// Set by a mouse press on splitContainer1 and cleared by a double-click reset; while true,
        /// left splitter moves are saved to settings.
        /// </summary>
        private bool _userChangedLeft = false;

        private bool _bIsListIndexOpen = true;
        /// <summary>
        /// Re-entrancy guard shared by both SplitterMoved handlers: setting SplitterDistance inside
        /// a handler raises SplitterMoved again, and this flag makes that nested call do nothing.
        /// </summary>
        private bool _handlingSplitterMoved;

        #endregion

        #region Constructor
        /// <summary>
        /// Creates the shared tooltip in its no-hint state; the views themselves are built later by
        /// Run.
        /// </summary>
        public MediaCollectionController()
        {
            this.tooltip = new ToolTip();
            this.tooltipType = SliderTooltipType.None;
        }
        #endregion

        #region Public Methods
        /// <summary>
        /// Called when this work item is run
        /// </summary>
        public override void Run()
        {
            // Activation handlers are attached before AddViews, and AddViews must run before the
            // help keyword and HelpRequested lines because both use the _view it creates.
            base.WorkItem.Activated += this.WorkItem_Activated;
            base.WorkItem.Deactivated += this.WorkItem_Deactivated;
            this.AddViews();
            FTM.Shared.HelpUtility.SetHelpKeyword(_view, "z_CS_Help\\the_media_workspace.htm");
            this._view.HelpRequested += FTM.Shared.HelpUtility.HandleHelpRequested;
        }


        /// <summary>
        /// When workspace mode is off, the view is hidden and disabled here and shown again by
        /// WorkItem_Activated; in workspace mode it is left alone.
        /// </summary>
        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            if (!FTM.Shared.FTMApplicationContext.IsUsingWorkspaceEnabled)
            {
                this._view.Enabled = false;
                this._view.Visible = false;
            }
        }

        private void WorkItem_Activated(object sender, EventArgs e)
        {
            try
            {
                // The three decks stay hidden while the splitters are positioned, to avoid visible
                // jumps. The finally block below shows them again, also when positioning throws,
                // because the catch below swallows every error.
                this._view.deckWorkspaceLeft.Visible = false;
                this._view.deckWorkspaceCenter.Visible = false;
                this._view.deckWorkspaceRight.Visible = false;
                // Without workspace mode the view was only hidden by WorkItem_Deactivated, so it
                // is re-enabled in place; otherwise it is shown through MainWorkspace.
                if (!FTM.Shared.FTMApplicationContext.IsUsingWorkspaceEnabled)
                {
                    this._view.Enabled = true;
                    this._view.Visible = true;
                }
                else
                {
                    base.WorkItem.Workspaces["MainWorkspace"].Show(this._view);
                }
                this._view.Focus();
                // Marks the primary tab as pressed and the secondary as normal each time the
                // workspace is activated.
                _view._TabButtonPrimary.State = System.Windows.Forms.VisualStyles.PushButtonState.Pressed;
                _view._TabButtonSecondary.State = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
                // Restores the left list index: when it was closed the splitter goes to 0, and
                // when it was open a saved distance is applied. A saved value of -1 means no saved
                // distance, so the current position is kept.
                if (!Settings.Default.MediaCollectionListIndexOpen)
                {
                    if (_view.splitContainer1.SplitterDistance != 0)
                    {
                        _view.splitContainer1.SplitterDistance = 0;
                    }
                }
                else
                {
                    if (Settings.Default.MediaCollectionIndexSplitDistance != -1)
                    {
                        _view.splitContainer1.SplitterDistance = Settings.Default.MediaCollectionIndexSplitDistance;
                    }
                }
                // The right panel size is stored as the width of Panel2, so the splitter goes to
                // container width minus that size; for example, a width of 900 and a saved size of
                // 270 put the splitter at 630. A saved value of -1, or one not smaller than the
                // width, uses the default instead.
                if (Settings.Default.MediaCollectionVerticalPanelSize > -1 && Settings.Default.MediaCollectionVerticalPanelSize < _view.splitContainer2.Width)
                {
                    // SplitContainer throws when a distance breaks its panel minimum sizes; the
                    // catch then falls back to the same default as the else branch.
                    try
                    {
                        if (this._view.splitContainer2.Width - Settings.Default.MediaCollectionVerticalPanelSize > -1)
                        {
                            this._view.splitContainer2.SplitterDistance = this._view.splitContainer2.Width - Settings.Default.MediaCollectionVerticalPanelSize;
                        }

                    }
                    catch
                    {
                        double d = this._view.Width * .27;
                        if (d > 600)
                        {
                            d = 600;
                        }
                        if ((int)d < _view.splitContainer2.Width && this._view.splitContainer2.Width - (int)d > -1)
                        {
                            this._view.splitContainer2.SplitterDistance = this._view.splitContainer2.Width - (int)d;
                        }
                    }
                }
                else
                {
                    // Default right panel is 27% of the view width, capped at 600: a 1000-pixel
                    // view gives 270, and a 3000-pixel view gives 810, capped to 600. It is
                    // applied only if it fits inside splitContainer2.
                    double d = this._view.Width * .27;
                    if (d > 600)
                    {
                        d = 600;
                    }
                    if ((int)(d) < _view.splitContainer2.Width && this._view.splitContainer2.Width - (int)d > -1)
                    {
                        _view.splitContainer2.SplitterDistance = this._view.splitContainer2.Width - (int)(d);
                    }

                }
                // From here on the SplitterMoved handlers treat moves as real: either saving them
                // or snapping back to settings.
                _splitter2Initialized = true;
                _view.splitContainer2.Panel2MinSize = 5;
            }
            catch { }
            finally
            {
                this._view.deckWorkspaceLeft.Visible = true;
                this._view.deckWorkspaceCenter.Visible = true;
                this._view.deckWorkspaceRight.Visible = true;
            }
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Each child view is created through WorkItem.Items and shown in its named deck workspace;
        /// the views' workspace names must match those of the main view.
        /// </summary>
        private void AddViews()
        {
            this._view = base.WorkItem.Items.AddNew<MediaCollectionView>();

            mediaCollectionArtifact = base.WorkItem.Items.AddNew<MediaCollectionMediaView>();
            base.WorkItem.Workspaces["DeckWorkspaceCenter"].Show(mediaCollectionArtifact);

            mediaCollectionEditNavView = base.WorkItem.Items.AddNew<MediaCollectionEditNavView>();
            base.WorkItem.Workspaces["DeckWorkspaceRight"].Show(mediaCollectionEditNavView);

            mediaCollectionListView = base.WorkItem.Items.AddNew<MediaCollectionListView>();
            base.WorkItem.Workspaces["DeckWorkspaceLeft"].Show(mediaCollectionListView);

            mediaButtonPanel = this.WorkItem.Items.AddNew<MediaButtonPanel>();
            // The print and share buttons are enabled as soon as the panel is created.
            mediaButtonPanel._MediaButtonPanel.buttonPrint.Enabled = true;
            mediaButtonPanel._MediaButtonPanel.buttonShare.Enabled = true;
            base.WorkItem.Workspaces["DeckWorkspaceTopRight"].Show(mediaButtonPanel);

            // Only splitContainer1 and splitContainer2 get handlers; the second panel of
            // splitContainer3 is collapsed and never shown here.
            this._view.splitContainer3.Panel2Collapsed = true;
            this.mediaCollectionArtifact.Dock = DockStyle.Fill;

            this._view.splitContainer1.MouseDown += new MouseEventHandler(this.splitContainer1_MouseDown);
            this._view.splitContainer1.MouseMove += new MouseEventHandler(this.splitContainer1_MouseMove);
            this._view.splitContainer1.MouseLeave += new EventHandler(this.splitContainer1_MouseLeave);
            this._view.splitContainer1.Paint += new PaintEventHandler(this.splitContainer1_Paint);
            this._view.splitContainer1.SizeChanged += new EventHandler(this.splitContainer1_SizeChanged);
            this._view.splitContainer1.SplitterMoved += new SplitterEventHandler(this.splitContainer1_SplitterMoved);
            this._view.splitContainer1.MouseDoubleClick += new MouseEventHandler(this.splitContainer1_MouseDoubleClick);

            this._view.splitContainer2.Paint += new PaintEventHandler(this.splitContainer2_Paint);
            this._view.splitContainer2.MouseMove += new MouseEventHandler(this.splitContainer2_MouseMove);
            this._view.splitContainer2.MouseDown += new MouseEventHandler(this.splitContainer2_MouseDown);
            this._view.splitContainer2.SplitterMoved += new SplitterEventHandler(this.splitContainer2_SplitterMoved);
            this._view.splitContainer2.MouseLeave += new EventHandler(this.splitContainer2_MouseLeave);
            this._view.splitContainer2.SizeChanged += new EventHandler(this.splitContainer2_SizeChanged);
            this._view.splitContainer2.MouseDoubleClick += new MouseEventHandler(this.splitContainer2_MouseDoubleClick);

            // Takes the list index state from settings once; the handlers below read and write
            // Settings.Default.MediaCollectionListIndexOpen directly.
            this._bIsListIndexOpen = Settings.Default.MediaCollectionListIndexOpen;

            this.WorkItem.Workspaces["MainWorkspace"].Show(this._view);
        }

        /// <summary>
        /// Called through the event broker on the UI thread whenever program settings change, and
        /// passes the change data straight to the view.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            _view.PreferencesChanged(e.Data);
        }

        /// <summary>
        /// Any press on the left splitter marks later moves as the user's. A press within the
        /// height of the hide-arrow image at the top toggles the panel: when open, it saves the
        /// current distance and collapses to 0, and when closed, it restores the saved distance.
        /// _bSlamming keeps SplitterMoved from storing the 0 as the new width.
        /// </summary>
        private void splitContainer1_MouseDown(object sender, MouseEventArgs e)
        {
            this._userChangedLeft = true;
            if (e.Y <= GlobalResources.vertical_splitter_hide.Height)
            {
                this._bSlamming = true;
                if (Settings.Default.MediaCollectionListIndexOpen)
                {
                    Settings.Default.MediaCollectionIndexSplitDistance = _view.splitContainer1.SplitterDistance;
                    if (_view.splitContainer1.SplitterDistance != 0)
                    {
                        _view.splitContainer1.SplitterDistance = 0;
                    }
                }
                else
                {
                    _view.splitContainer1.SplitterDistance = Settings.Default.MediaCollectionIndexSplitDistance;
                }
                this._view.splitContainer1.Invalidate();
                // The open/closed flag is flipped after the move, so it still reflects the old
                // state while the distance is being changed.
                Settings.Default.MediaCollectionListIndexOpen = !Settings.Default.MediaCollectionListIndexOpen;
                this._bSlamming = false;
            }
        }

        /// <summary>
        /// Draws the open or close arrow at the top of the left splitter, chosen by the current
        /// open state, and a grip in the middle only when the splitter is taller than five grip
        /// heights. An ArgumentException while drawing is ignored.
        /// </summary>
        private void splitContainer1_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                //Draw grip for splitter
                Image gripImage;
                Rectangle rect;
                gripImage = Settings.Default.MediaCollectionListIndexOpen ? GlobalResources.vertical_splitter_hide : GlobalResources.vertical_splitter_show;
                if (gripImage != null)
                {
                    rect = this._view.splitContainer1.SplitterRectangle;
                    rect.X += 1;
                    rect.Width = gripImage.Width;
                    rect.Height = gripImage.Height;
                    e.Graphics.DrawImage(gripImage, rect);
                }
                gripImage = GlobalResources.vertical_split_grip;
                if (gripImage != null)
                {
                    if (_view.splitContainer1.SplitterRectangle.Height > gripImage.Height * 5)
                    {
                        rect = this._view.splitContainer1.SplitterRectangle;
                        // Centres the grip: with a splitter 400 pixels high and a grip 40 pixels
                        // high, Y moves down by (400 - 40) / 2 = 180.
                        rect.X += (rect.Width - gripImage.Width) / 2;
                        rect.Y += (rect.Height - gripImage.Height) / 2;
                        rect.Width = gripImage.Width;
                        rect.Height = gripImage.Height;
                        e.Graphics.DrawImage(gripImage, rect);
                    }
                }
            }
            catch (ArgumentException) { }
        }

        /// <summary>
        /// Over the arrow zone, which uses the same height test as MouseDown, the cursor becomes a
        /// hand and the open/close hint appears to the right of the splitter's top. Anywhere else,
        /// the cursor and hint are reset.
        /// </summary>
        private void splitContainer1_MouseMove(object sender, MouseEventArgs e)
        {
            if (e.Y <= GlobalResources.vertical_splitter_hide.Height)
            {
                this._view.splitContainer1.Cursor = Cursors.Hand;
                Rectangle splitterRectangle = this._view.splitContainer1.SplitterRectangle;
                if (SliderTooltipType.LeftPanelCollapseArrow != this.tooltipType && !this._tooltipShowing)
                {
                    this._tooltipShowing = true;
                    this.tooltip.Show(GlobalStrings.TT_OpenCloseLeftPanel, this._view.splitContainer1, splitterRectangle.X + splitterRectangle.Width, splitterRectangle.Y);
                    this.tooltipType = SliderTooltipType.LeftPanelCollapseArrow;
                }
            }
            else
            {
                this._view.splitContainer1.Cursor = Cursors.Default;
                if (SliderTooltipType.None != this.tooltipType)
                {
                    this._tooltipShowing = false;
                    this.tooltip.Hide(this._view.splitContainer1);
                    this.tooltipType = SliderTooltipType.None;
                }
            }
        }

        private void splitContainer1_MouseLeave(object sender, EventArgs e)
        {
            this._view.splitContainer1.Cursor = Cursors.Default;
            if (SliderTooltipType.None != this.tooltipType)
            {
                this._tooltipShowing = false;
                this.tooltip.Hide(this._view.splitContainer1);
                this.tooltipType = SliderTooltipType.None;
            }
        }

        /// <summary>
        /// While the window is minimized, size events are ignored so that collapsed sizes don't
        /// reposition the splitter.
        /// </summary>
        private void splitContainer1_SizeChanged(object sender, EventArgs e)
        {
            if (this._view != null && this._view.ParentForm != null
                && this._view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            // Only without a saved distance does the left panel follow the window: 25% of the view
            // width, capped at 200, so a 600-pixel view gives 150 and a 1000-pixel view gives 200.
            // A closed panel is not reopened here.
            if (-1 == Settings.Default.MediaCollectionIndexSplitDistance)
            {
                //When the _view isnt filled with data, the search label is being repeatedly lengthened to _view the full width, this causes the splitContainer's width to get wider and wider with each run.
                double d = 0;
                if (Settings.Default.MediaCollectionIndexSplitDistance == -1)
                {
                    d = this._view.Width * .25;
                }
                else
                {
                    d = Settings.Default.MediaCollectionIndexSplitDistance;
                }
                if (d > 200)
                {
                    d = 200;
                }
                if (Settings.Default.MediaCollectionListIndexOpen && this._view.Width > 0)
                {
                    _view.splitContainer1.SplitterDistance = (int)(float)d;
                }

            }
            // Both splitters are repainted so their grips are redrawn at the new size.
            this._view.splitContainer1.Invalidate();
            this._view.splitContainer2.Invalidate();
        }

        /// <summary>
        /// A double-click must land near the middle grip: with a splitter 400 high and a grip 40
        /// high, i is 200 and e.Y must lie strictly between 160 and 220. It clears the saved
        /// distance to -1, so SizeChanged tracks the window again, and opens the panel if it was
        /// closed.
        /// </summary>
        private void splitContainer1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            double d = 0;
            int i = this._view.splitContainer1.SplitterRectangle.Height / 2;
            if (e.Y < i + GlobalResources.vertical_split_grip.Height / 2 && e.Y > i - GlobalResources.vertical_split_grip.Height)
            {
                this._userChangedLeft = false;
                Settings.Default.MediaCollectionIndexSplitDistance = -1;
                d = this._view.Width * .25;
                if (d > 200)
                {
                    d = 200;
                }
                if (Settings.Default.MediaCollectionListIndexOpen && this._view.Width > 0)
                {
                    _view.splitContainer1.SplitterDistance = (int)(float)d;
                }
                else
                {
                    Settings.Default.MediaCollectionListIndexOpen = !Settings.Default.MediaCollectionListIndexOpen;
                    _view.splitContainer1.SplitterDistance = (int)(float)d;
                }
                this._view.splitContainer1.Invalidate();
            }
        }

        /// <summary>
        /// While minimized, moves are ignored so that collapsed sizes are not saved. Outside the
        /// arrow toggle and re-entrant calls, a move that follows a user press is saved as the new
        /// distance. Otherwise, once initialized and with a saved distance, the splitter snaps back
        /// to it. Exceptions are swallowed, and the guard is always released in finally.
        /// </summary>
        private void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            if (this._view != null && this._view.ParentForm != null
                && this._view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            if (!this._bSlamming && !_handlingSplitterMoved)
            {
                _handlingSplitterMoved = true;
                try
                {
                    if (!this._bSlamming && this._splitter2Initialized)
                    {
                        if (this._splitter2Initialized && this._userChangedLeft)
                        {
                            Settings.Default.MediaCollectionIndexSplitDistance = _view.splitContainer1.SplitterDistance;
                        }
                        else if (Settings.Default.MediaCollectionIndexSplitDistance > -1)
                        {
                            // _userChangedLeft is set to true so later moves are saved, and
                            // _splitter2Initialized is dropped around the write-back so it is not
                            // handled as a new move.
                            this._userChangedLeft = true;
                            this._splitter2Initialized = false;
                            this._view.splitContainer1.SplitterDistance = Settings.Default.MediaCollectionIndexSplitDistance;
                            this._splitter2Initialized = true;
                        }
                    }
                    // Any splitter move ends the current hint and resets the tooltip state.
                    this._tooltipShowing = false;
                    this.tooltip.Hide(this._view.splitContainer2);
                    this.tooltipType = SliderTooltipType.None;
                    return;
                }
                catch
                {
                    return;
                }
                finally
                {
                    _handlingSplitterMoved = false;
                }
            }
        }

        /// <summary>
        /// Without a saved right panel size, the right panel keeps its default of 27% of the view,
        /// capped at 600, as the container is resized. For example, a view of 1200 gives 324, and a
        /// container of 1100 then gets a distance of 776. With a saved size, this handler only
        /// repaints.
        /// </summary>
        private void splitContainer2_SizeChanged(object sender, EventArgs e)
        {
            if (this._view != null && this._view.ParentForm != null
                && this._view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            //When the _view isnt filled with data, the search label is being repeatedly lengthened to _view the full width, this causes the splitContainer's width to get wider and wider with each run.
            if (Settings.Default.MediaCollectionVerticalPanelSize == -1)
            {
                double d = this._view.Width * .27;
                if (d > 600)
                {
                    d = 600;
                }
                if ((int)(d) < _view.splitContainer2.Width)
                    this._view.splitContainer2.SplitterDistance = this._view.splitContainer2.Width - (int)(d);
            }

            this._view.splitContainer1.Invalidate();
            this._view.splitContainer2.Invalidate();
        }

        /// <summary>
        /// Leaving splitContainer2 resets the cursor and hides whichever hint is showing.
        /// </summary>
        private void splitContainer2_MouseLeave(object sender, EventArgs e)
        {
            this._view.splitContainer2.Cursor = Cursors.Default;
            if (SliderTooltipType.None != this.tooltipType)
            {
                this._tooltipShowing = false;
                this.tooltip.Hide(this._view.splitContainer2);
                this.tooltipType = SliderTooltipType.None;
            }
        }

        /// <summary>
        /// After activation, a move that follows a press on this splitter stores Panel2's width as
        /// the right panel size and clears _userChangedRight, so the next layout-driven move is not
        /// taken as the user's. Other moves snap the splitter back to container width minus the
        /// saved size, when that size fits.
        /// </summary>
        private void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
        {
            //maintain width between splitters

            if (this._view != null && this._view.ParentForm != null
                && this._view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            //Minimize lag on resize
            if (!_handlingSplitterMoved)
            {
                _handlingSplitterMoved = true;

                try
                {
                    if (!this._bSlamming && this._splitter2Initialized)
                    {
                        if (this._splitter2Initialized && this._userChangedRight)
                        {
                            Settings.Default.MediaCollectionVerticalPanelSize = _view.splitContainer2.Panel2.Width;
                            this._userChangedRight = false;
                        }
                        else if (Settings.Default.MediaCollectionVerticalPanelSize > -1 && Settings.Default.MediaCollectionVerticalPanelSize < _view.splitContainer2.Width)
                        {

                            // _splitter2Initialized is cleared around the write-back so the nested
                            // SplitterMoved it raises is not taken as a new move.
                            this._splitter2Initialized = false;
                            _view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - Settings.Default.MediaCollectionVerticalPanelSize;
                            this._splitter2Initialized = true;
                        }
                    }
                    this._tooltipShowing = false;
                    this.tooltip.Hide(this._view.splitContainer2);
                    this.tooltipType = SliderTooltipType.None;
                    return;
                }
                catch
                {
                    return;
                }
                finally
                {
                    _handlingSplitterMoved = false;
                }
            }
        }

        /// <summary>
        /// Uses the same grip hit zone as splitContainer1. It resets the right panel to the 27%
        /// default, capped at 600, and marks the size as unsaved with -1, so
        /// splitContainer2_SizeChanged tracks the window again. The distance is set only when the
        /// default fits in the container.
        /// </summary>
        private void splitContainer2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int i = this._view.splitContainer2.SplitterRectangle.Height / 2;
            if (e.Y < i + GlobalResources.vertical_split_grip.Height / 2 && e.Y > i - GlobalResources.vertical_split_grip.Height)
            {
                this._userChangedRight = false;
                Settings.Default.MediaCollectionVerticalPanelSize = -1;
                double d = this._view.Width * .27;
                if (d > 600)
                {
                    d = 600;
                }
                if (this._view.Width > 0 && _view.splitContainer2.Width >= (int)d)
                    this._view.splitContainer2.SplitterDistance = this._view.splitContainer2.Width - (int)d;
                this._view.splitContainer2.Invalidate();
            }
        }

        /// <summary>
        /// Any press on splitContainer2 marks the next SplitterMoved as the user's, so it is saved.
        /// </summary>
        private void splitContainer2_MouseDown(object sender, MouseEventArgs e)
        {
            this._userChangedRight = true;
        }

        /// <summary>
        /// The cursor becomes a vertical-split arrow anywhere over the container and is reset only
        /// by MouseLeave. The size hint is shown only while the pointer is in the grip's band,
        /// which is computed as in splitContainer2_Paint: grip height, centred vertically on the
        /// splitter.
        /// </summary>
        private void splitContainer2_MouseMove(object sender, MouseEventArgs e)
        {
            this._view.splitContainer2.Cursor = Cursors.VSplit;
            Rectangle splitterRectangle = this._view.splitContainer2.SplitterRectangle;
            splitterRectangle.Y += (splitterRectangle.Height - GlobalResources.vertical_split_grip.Height) / 2;
            splitterRectangle.Height = GlobalResources.vertical_split_grip.Height;
            if (splitterRectangle.Y <= e.Y && e.Y <= splitterRectangle.Y + splitterRectangle.Height)
            {
                if (SliderTooltipType.BottomPanelSize != this.tooltipType && !this._tooltipShowing)
                {
                    this._tooltipShowing = true;
                    this.tooltip.Show(GlobalStrings.TT_SizeRightPanel, this._view.splitContainer2, splitterRectangle.X + splitterRectangle.Width, splitterRectangle.Y + splitterRectangle.Height);
                    this.tooltipType = SliderTooltipType.RightPanelSize;
                }
            }
        }

        /// <summary>
        /// Always draws the grip centred on the right splitter, with no minimum-height check; an
        /// ArgumentException while drawing is ignored.
        /// </summary>
        private void splitContainer2_Paint(object sender, PaintEventArgs e)
        {
            try
            {
                Image gripImage = GlobalResources.vertical_split_grip;
                Rectangle rectangle = this._view.splitContainer2.SplitterRectangle;
                rectangle.X += (rectangle.Width - gripImage.Width) / 2;
                rectangle.Y += (rectangle.Height - gripImage.Height) / 2;
                rectangle.Width = gripImage.Width;
                rectangle.Height = gripImage.Height;
                e.Graphics.DrawImage(gripImage, rectangle);
            }
            catch (ArgumentException) { }
        }
        #endregion

    }
}
