/*
 * Lays out the media detail view as a centre area, a right panel beside it and a collapsible
 * bottom panel beneath it, then restores and saves their sizes. The controller runs from Run: it
 * creates the child views and wires the splitter events in AddViews, then applies the sizes saved
 * in application settings each time the work item is activated. Splitter events persist sizes only
 * after a drag that began with a mouse-down on that splitter. They also share one tooltip, and
 * they use _bSlamming and _splitter2Initialized to tell code-driven moves apart from user moves. A
 * saved size of -1 means "use the computed default".
 */
using System;
using Microsoft.Practices.SmartClient.Library;
using FTM.UI.MediaModule.Views;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using System.Windows.Forms;
using FTM.Shared;
using System.Drawing;

namespace FTM.UI.MediaModule
{
    class MediaDetailsController : WorkItemController
    {
        /// <summary>
        /// Host view that owns both split containers: splitContainer1 puts the right panel in
        /// Panel2, and splitContainer2 puts the bottom panel in Panel2.
        /// </summary>
        DetailsView _view;
        MediaDetailsMediaView mediaDetailsMedia;
        MediaDetailsBottomView mediaDetailsBottomView;
        MediaButtonPanel mediaButtonPanel;
        /// <summary>
        /// Held as a plain Control because the right panel is a WPF host placed in a WinForms
        /// workspace.
        /// </summary>
        Control _mediaDetailsEditMediaView;
        MediaDetailsMiniNav _mediaDetailsMiniNav;

        /// <summary>
        /// Set once a tooltip is on screen so that repeated MouseMove events don't show it again
        /// until a leave or a splitter move hides it.
        /// </summary>
        bool _tooltipShowing = false;
        ToolTip tooltip = new ToolTip();
        /// <summary>
        /// Records which splitter region owns the single shared tooltip, so a leave or a move can
        /// hide it only when one is shown.
        /// </summary>
        SliderTooltipType tooltipType = SliderTooltipType.None;
        /// <summary>
        /// True while code moves splitContainer2 itself, so the SplitterMoved handler doesn't treat
        /// that move as a user drag and save it.
        /// </summary>
        bool _bSlamming = false;
		/// <summary>
		/// Gates the SplitterMoved handlers until WorkItem_Activated has applied the saved layout;
		/// it is also cleared briefly while a saved width is re-applied.
		/// </summary>
		bool _splitter2Initialized = false;
		/// <summary>
		/// Set on mouse-down and cleared once the next SplitterMoved has saved the new size, so
		/// only drags started by the user are persisted.
		/// </summary>
		bool _userChangedRight = false;
		bool _userChangedBottom = false;
		

        public MediaDetailsController()
        {
        }

        public override void Run()
        {
            // Layout is restored on every activation, not once, because the container sizes can
            // differ between activations.
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
            WorkItem.Deactivated += new EventHandler(WorkItem_Deactivated);

            // Must come before the help keyword is set, since AddViews is what creates _view.
            this.AddViews();

            HelpUtility.SetHelpKeyword(_view, "z_CS_Help\\the_media_workspace_detail_view.htm");
            _view.HelpRequested += FTM.Shared.HelpUtility.HandleHelpRequested;            
        }

        void WorkItem_Deactivated(object sender, EventArgs e)
        {
            if (!FTMApplicationContext.IsUsingWorkspaceEnabled)
            {
                _view.Enabled = false;
                _view.Visible = false;
            }
        }

        void WorkItem_Activated(object sender, EventArgs e)
        {

            // The three deck workspaces stay hidden while splitter distances are set and are shown
            // again at the end of this method.
            _view.deckWorkspaceCenter.Visible = false ;
            _view.deckWorkspaceBottom.Visible = false;
            _view.deckWorkspaceRight.Visible = false;

            //  Deal with roots without Workspaces enabled.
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
            _view._TabButtonPrimary.State = System.Windows.Forms.VisualStyles.PushButtonState.Normal;
            _view._TabButtonSecondary.State = System.Windows.Forms.VisualStyles.PushButtonState.Pressed;

            _splitter2Initialized = true;

			if (!Properties.Settings.Default.MediaDetailsBottomPanelOpen)
			{
				// Collapsed state: the bottom panel keeps only its minimum height. For example, a
				// height of 600 with Panel2MinSize 25 gives a distance of 575.
				int appropriateSplitterDistance = _view.splitContainer2.Height - _view.splitContainer2.Panel2MinSize;
				// A container shorter than the panel size would give a negative distance, which
				// SplitterDistance would reject, so that case is skipped.
				if (appropriateSplitterDistance > -1)
				{
					_view.splitContainer2.SplitterDistance = appropriateSplitterDistance;
				}
			}
			else
			{
				if (Properties.Settings.Default.MediaDetailsPanelSize > -1)
				{
					// SplitterDistance is measured from the top, so the saved bottom height is
					// subtracted from the container height.
					int appropriateSplitterDistance = _view.splitContainer2.Height - Properties.Settings.Default.MediaDetailsPanelSize;
					if (appropriateSplitterDistance > -1)
					{
						_view.splitContainer2.SplitterDistance = appropriateSplitterDistance;
					}
				}
				else
				{
					SetBottomPanelDefaultSize();
				}
			}

			if (Properties.Settings.Default.MediaDetailsVerticalPanelSize > -1)
			{
				int newSplitterDistance = _view.splitContainer1.Width - Properties.Settings.Default.MediaDetailsVerticalPanelSize;

				if (newSplitterDistance > -1)
				{
					_view.splitContainer1.SplitterDistance = newSplitterDistance;
				}
			}
			else
			{
				// Default right-panel width is 27% of the view width, clamped to 250–600. A width
				// of 1000 gives 270, 800 gives 216 raised to 250, and 3000 gives 810 lowered to
				// 600.
				double d = _view.Width * .27;
				if (d < 250)
				{
					d = 250;
				}
				if (d > 600)
				{
					d = 600;
				}

				// Skipped when the container is narrower than the target width, because the
				// distance would go negative.
				if (_view.Width > -1 && _view.splitContainer1.Width >= (int)d)
				{
					_view.splitContainer1.SplitterDistance = _view.splitContainer1.Width - (int)d;
				}
			}

			_splitter2Initialized = true;
			// Setting this only after the distance is applied keeps a larger designer minimum from
			// limiting the restore.
			_view.splitContainer1.Panel2MinSize = 5;

			_view.deckWorkspaceCenter.Visible = true;
            _view.deckWorkspaceBottom.Visible = true;
            _view.deckWorkspaceRight.Visible = true;
        }

        void AddViews()
        {
            // Every child view is created through the work item's Items collection and then shown
            // in the workspace named for its slot in the host layout.
            _view = WorkItem.Items.AddNew<Views.MediaDetailsView>();
            mediaDetailsMedia = WorkItem.Items.AddNew<MediaDetailsMediaView>();
            WorkItem.Workspaces["DeckWorkspaceCenter"].Show(mediaDetailsMedia);

            mediaDetailsBottomView = WorkItem.Items.AddNew<MediaDetailsBottomView>();
            WorkItem.Workspaces["DeckWorkspaceBottom"].Show(mediaDetailsBottomView);

            _mediaDetailsEditMediaView = (Control)WorkItem.Items.AddNew<MediaDetailsRightPanelWpfHost>();
            WorkItem.Workspaces["DeckWorkspaceRight"].Show(_mediaDetailsEditMediaView);

            mediaButtonPanel = WorkItem.Items.AddNew<MediaButtonPanel>();

            mediaButtonPanel._MediaButtonPanel.buttonPrint.Enabled = true;
            mediaButtonPanel._MediaButtonPanel.buttonShare.Enabled = true;

            WorkItem.Workspaces["DeckWorkspaceTopRight"].Show(mediaButtonPanel);

            _mediaDetailsMiniNav = WorkItem.Items.AddNew<MediaDetailsMiniNav>();
            WorkItem.Workspaces["DeckWorkspaceTopCenter"].Show(_mediaDetailsMiniNav);
            
            _view.tableLayoutPanel1.Visible = false;

            //  Misc UI fixups
            _view.splitContainer1.Paint += new PaintEventHandler(splitContainer1_Paint);
            // Both containers get matching handler sets: paint draws the grip images, mouse events
            // drive the cursor and tooltips and mark user drags, and SplitterMoved and SizeChanged
            // persist or re-apply sizes.
            _view.splitContainer1.MouseMove += new MouseEventHandler(splitContainer1_MouseMove);
            _view.splitContainer1.MouseDown += new MouseEventHandler(splitContainer1_MouseDown);
            _view.splitContainer1.SplitterMoved += new SplitterEventHandler(splitContainer1_SplitterMoved);
            _view.splitContainer1.MouseDoubleClick += new MouseEventHandler(splitContainer1_MouseDoubleClick);
            _view.splitContainer1.MouseLeave += new EventHandler(splitContainer1_MouseLeave);
			_view.splitContainer1.SizeChanged += new EventHandler(splitContainer1_SizeChanged);

			_view.splitContainer2.Paint += new PaintEventHandler(splitContainer2_Paint);
            _view.splitContainer2.MouseDown += new MouseEventHandler(splitContainer2_MouseDown);
            _view.splitContainer2.MouseDoubleClick += new MouseEventHandler(splitContainer2_MouseDoubleClick);
            _view.splitContainer2.MouseMove += new MouseEventHandler(splitContainer2_MouseMove);
            _view.splitContainer2.MouseLeave += new EventHandler(splitContainer2_MouseLeave);
			_view.splitContainer2.SplitterMoved += new SplitterEventHandler(splitContainer2_SplitterMoved);
			_view.splitContainer2.SizeChanged += new EventHandler(splitContainer2_SizeChanged);
			
			WorkItem.Workspaces["MainWorkspace"].Show(_view);
        }

		[EventSubscription(FTM.Shared.Constants.EventTopicNames.ProgramSettingsChanged, ThreadOption=ThreadOption.UserInterface)]
		public void OnProgramSettingsChanged(Object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
		{
			// ThreadOption.UserInterface has the event broker call this on the UI thread, so the
			// view can be updated directly.
			_view.PreferencesChanged(e.Data);
		}

        void splitContainer1_SizeChanged(object sender, EventArgs e)
        {
            // Checking if the parent window is minimized. If it is, just return
            if (_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            // Only a right panel with no saved width follows the window; a saved width is held by
            // the SplitterMoved handler instead.
            if (Properties.Settings.Default.MediaDetailsVerticalPanelSize == -1)
			{
				double d = _view.Width * .27;
				if (d < 250)
				{
					d = 250;
				}
				if (d > 600)
				{
					d = 600;
				}

				if (_view.Width > 0 && _view.splitContainer1.Width >= (int)d)
				{
					_view.splitContainer1.SplitterDistance = _view.splitContainer1.Width - (int)d;
				}
			}

			_view.splitContainer1.Invalidate();
			_view.splitContainer2.Invalidate();
        }

        void splitContainer1_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            // Only a double-click near the grip image at the middle of the splitter counts; it
            // clears the saved width and returns to the 27% default.
            int halfWay = _view.splitContainer1.SplitterRectangle.Height / 2;
            if (e.Y < (halfWay + GlobalResources.vertical_split_grip.Height / 2) && e.Y > (halfWay - GlobalResources.vertical_split_grip.Height))
            {
				_userChangedRight = false;
				Properties.Settings.Default.MediaDetailsVerticalPanelSize = -1;

				double d = _view.Width * .27;
				if (d < 250)
				{
					d = 250;
				}
				if (d > 600)
				{
					d = 600;
				}

				if (_view.Width > 0 && _view.splitContainer1.Width >= (int)d)
				{
					_view.splitContainer1.SplitterDistance = _view.splitContainer1.Width - (int)d;
				}

				_view.splitContainer1.Invalidate();
			}
        }

        void splitContainer1_MouseLeave(object sender, EventArgs e)
        {
            _view.splitContainer1.Cursor = Cursors.Default;
            if (tooltipType != SliderTooltipType.None)
            {
                _tooltipShowing = false;
                tooltip.Hide(_view.splitContainer1);
                tooltipType = SliderTooltipType.None;
            }
        }

        void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Checking if the parent window is minimized. If it is, just return
            if (_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            if (!_bSlamming && _splitter2Initialized)
            {
                if (_splitter2Initialized && _userChangedRight)
                {
                    Properties.Settings.Default.MediaDetailsVerticalPanelSize = _view.splitContainer1.Panel2.Width;
                    _userChangedRight = false;
                }
                else if (Properties.Settings.Default.MediaDetailsVerticalPanelSize > -1 &&
					Properties.Settings.Default.MediaDetailsVerticalPanelSize < _view.splitContainer1.Width)
                {
                    // Cleared around the assignment so that any SplitterMoved raised by setting
                    // the distance skips this branch instead of re-entering it.
                    _splitter2Initialized = false;
                    _view.splitContainer1.SplitterDistance = _view.splitContainer1.Width - Properties.Settings.Default.MediaDetailsVerticalPanelSize;
                    _splitter2Initialized = true;
                }
            }
            // Any move ends the grip tooltip, whether the user dragged or the code restored a
            // width.
            _tooltipShowing = false;
            tooltip.Hide(_view.splitContainer1);
            tooltipType = SliderTooltipType.None;
        }

        void splitContainer1_MouseDown(object sender, MouseEventArgs e)
        {
            _userChangedRight = true;
        }

        void splitContainer1_MouseMove(object sender, MouseEventArgs e)
        {
            _view.splitContainer1.Cursor = Cursors.VSplit;

            Rectangle vGrip = _view.splitContainer1.SplitterRectangle;
            // Narrows the hit area to the grip image centred on the splitter, so the tooltip
            // appears only over the grip and not along the whole bar.
            vGrip.Y += (vGrip.Height - GlobalResources.vertical_split_grip.Height) / 2;
            vGrip.Height = GlobalResources.vertical_split_grip.Height;

            if (vGrip.Y <= e.Y && e.Y <= (vGrip.Y + vGrip.Height) && SliderTooltipType.SplitVert != tooltipType && !_tooltipShowing)
            {
                _tooltipShowing = true;
                tooltip.Show(GlobalStrings.TT_SizeRightPanel, _view.splitContainer1, vGrip.X+vGrip.Width, vGrip.Y + vGrip.Height);
                tooltipType = SliderTooltipType.SplitVert;
            }
        }

        void splitContainer1_Paint(object sender, PaintEventArgs e)
		{

			Image vert_img = GlobalResources.vertical_split_grip;

			Rectangle vGrip = _view.splitContainer1.SplitterRectangle;
			// Centres the grip image in the splitter rectangle on both axes.
			vGrip.X += (vGrip.Width - vert_img.Width) / 2;
			vGrip.Y += (vGrip.Height - vert_img.Height) / 2;
			vGrip.Width = vert_img.Width;
			vGrip.Height = vert_img.Height;

			e.Graphics.DrawImage(vert_img, vGrip);
        }

        void splitContainer2_MouseDown(object sender, MouseEventArgs e)
        {
            // A press in the open/close button at the left end of the bar toggles the panel
            // instead of starting a resize; anywhere else is a drag.
            if (e.X <= (GlobalResources.horizontal_splitter_hide.Width  + 1) )
            {
                _bSlamming = true;
				if (Properties.Settings.Default.MediaDetailsBottomPanelOpen)
				{
					// The current height is stored only when a size was already saved, so a panel
					// still at its computed default keeps -1.
					if (Properties.Settings.Default.MediaDetailsPanelSize > -1)
					{
						Properties.Settings.Default.MediaDetailsPanelSize = _view.splitContainer2.Panel2.Height;
					}
					_view.splitContainer2.SplitterDistance = _view.splitContainer2.Height - _view.splitContainer2.Panel2MinSize;
					_view.Invalidate();// needed, because at large resolutions the satellite viewer would not show up
				}
				else
				{
					if (Properties.Settings.Default.MediaDetailsPanelSize > -1)
					{
						_view.splitContainer2.SplitterDistance = _view.splitContainer2.Height - Properties.Settings.Default.MediaDetailsPanelSize;
					}
					else
					{
						SetBottomPanelDefaultSize();
					}
				}
                
                _view.splitContainer2.Invalidate();

				Properties.Settings.Default.MediaDetailsBottomPanelOpen = !Properties.Settings.Default.MediaDetailsBottomPanelOpen; // We flip the state because we have manually changed panel state
				_bSlamming = false;
            }
			else
			{
                // Marks the coming SplitterMoved as a user drag so that
                // splitContainer2_SplitterMoved will save it.
                _userChangedBottom = true;
			}
        }

        void splitContainer2_MouseDoubleClick(object sender, MouseEventArgs e)
        {
            int halfWay = _view.splitContainer2.SplitterRectangle.Width / 2;
            // Only a double-click over the centre grip resets the bottom panel: the saved size
            // becomes -1 and the height-based default is applied.
            if (e.X < (halfWay + GlobalResources.split_grip.Width / 2) && e.X > (halfWay - GlobalResources.split_grip.Width / 2))
            {
				Properties.Settings.Default.MediaDetailsPanelSize = -1;
				_userChangedBottom = false;
				SetBottomPanelDefaultSize();
            }
        }

        void splitContainer2_Paint(object sender, PaintEventArgs e)
        {
            // The left-end button shows the hide image while the panel is open and the show image
            // while it is closed, matching what a click will do.
            Image img = Properties.Settings.Default.MediaDetailsBottomPanelOpen ?
                GlobalResources.horizontal_splitter_hide : GlobalResources.horizontal_splitter_show;

            Rectangle rect = _view.splitContainer2.SplitterRectangle;
            rect.X = rect.X + 1;
            rect.Y += (rect.Height - img.Height) / 2;
            rect.Width = img.Width;
            rect.Height = img.Height;
            e.Graphics.DrawImage(img, rect);

            Image img2 = GlobalResources.split_grip;

            Rectangle grip = _view.splitContainer2.SplitterRectangle;
            // The grip image is placed at the horizontal centre of the splitter width.
            grip.X = (grip.Width - img2.Width) / 2;
            grip.Y += (grip.Height - img2.Height) / 2;
            grip.Width = img2.Width;
            grip.Height = img2.Height;
            e.Graphics.DrawImage(img2, grip);
        }

        void splitContainer2_MouseMove(object sender, MouseEventArgs e)
        {
            // This hot zone is 6 pixels wider than the hide image, while MouseDown toggles only
            // within 1 pixel of it, so the hand cursor can appear slightly past the clickable
            // area.
            if (e.X <= (GlobalResources.horizontal_splitter_hide.Width+6)  )
            {
                _view.splitContainer2.Cursor = Cursors.Hand;
                Rectangle r = _view.splitContainer2.SplitterRectangle;
                // The tooltip is placed 25 pixels above the splitter so it doesn't cover the bar.
                r.Y = r.Y - 5;
                if ( SliderTooltipType.BottomPanelOpenClose != tooltipType && !_tooltipShowing)
                {
                    _tooltipShowing = true;
                    tooltip.Show(GlobalStrings.TT_OpenCloseBottomPanel,_view.splitContainer2,r.X , r.Y - 20);
                    tooltipType = SliderTooltipType.BottomPanelOpenClose;
                }
            }
            else
            {
                _view.splitContainer2.Cursor = Cursors.HSplit;
                Rectangle grip = _view.splitContainer2.SplitterRectangle;
                grip.Y = grip.Y - 5;

                grip.X += (grip.Width - GlobalResources.split_grip.Width) / 2;
                grip.Width = GlobalResources.split_grip.Width;
                if ( grip.X <= e.X && e.X <= (grip.X + grip.Width) && SliderTooltipType.BottomPanelSize != tooltipType && !_tooltipShowing)
                {
                    _tooltipShowing = true;
                    tooltip.Show(GlobalStrings.TT_SizeBottomPanel, _view.splitContainer2, grip.X, grip.Y - 20);
                    tooltipType = SliderTooltipType.BottomPanelSize;
                }
            }
        }

        void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
        {
            // Checking if the parent window is minimized. If it is, just return
            if (_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            // Only moves from a user drag are handled; code-driven moves set _bSlamming or leave
            // _userChangedBottom false.
            if (!_bSlamming && _splitter2Initialized && _userChangedBottom)
			{
				try
				{
					// Dragging the bottom panel below 45 pixels snaps it shut to its minimum
					// height and marks it closed.
					if (_view.splitContainer2.Panel2.Height < 45)
					{
						_bSlamming = true;
						_view.splitContainer2.SplitterDistance = _view.splitContainer2.Height - _view.splitContainer2.Panel2MinSize;
                        _view.Invalidate();// needed, because at large resolutions the satellite viewer would not show up
                        Properties.Settings.Default.MediaDetailsBottomPanelOpen = false;
						_bSlamming = false;
					}
					else
					{
						Properties.Settings.Default.MediaDetailsBottomPanelOpen = true;
					}

					_view.splitContainer2.Invalidate();

					// Heights of 46 or less are not saved, so a nearly closed drag doesn't become
					// the size the panel reopens to. Because the outer test already needs
					// _userChangedBottom, the restore branch below runs only when the work item is
					// not active.
					if (WorkItem.Status == WorkItemStatus.Active && _userChangedBottom)
					{
						if (_view.splitContainer2.Panel2.Height > 46)
						{
							Properties.Settings.Default.MediaDetailsPanelSize = _view.splitContainer2.Panel2.Height;
						}
					}
					else if (Properties.Settings.Default.MediaDetailsBottomPanelOpen && Properties.Settings.Default.MediaDetailsPanelSize > -1)
					{
						_view.splitContainer2.SplitterDistance = _view.splitContainer2.Height - Properties.Settings.Default.MediaDetailsPanelSize;
					}

					_userChangedBottom = false;

					_tooltipShowing = false;
					tooltip.Hide(_view.splitContainer2);
					tooltipType = SliderTooltipType.None;
				}
				catch { }
            }
        }

        void splitContainer2_MouseLeave(object sender, EventArgs e)
        {
            _view.splitContainer2.Cursor = Cursors.Default;
            if ( tooltipType != SliderTooltipType.None)
            {
                _tooltipShowing = false;
                tooltip.Hide(_view.splitContainer2);
                tooltipType = SliderTooltipType.None;
            }
        }

       void splitContainer2_SizeChanged(object sender, EventArgs e)
		{
            // Checking if the parent window is minimized. If it is, just return
            if (_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
            {
                return;
            }
            // A bottom panel that is open with no saved size tracks the container height through
            // SetBottomPanelDefaultSize. A saved size or a closed panel is left as it is.
            if (-1 == Properties.Settings.Default.MediaDetailsPanelSize &&
				Properties.Settings.Default.MediaDetailsBottomPanelOpen)
			{
				SetBottomPanelDefaultSize();
			}

			_view.splitContainer1.Invalidate();
			_view.splitContainer2.Invalidate();
		}

		/// <summary>
		/// Sets the bottom panel to a share of the container height that shrinks as the height
		/// grows. It is 1/1.75 below 300, then 1/2, 1/2.25, 1/2.5 and 1/2.75 in 100-pixel bands,
		/// and 1/3 from 800 up.
		/// </summary>
		private void SetBottomPanelDefaultSize()
		{
			int _splitter2SplitterDistance = 0;
			int momentaryHeight = _view.splitContainer2.Height;

			if (momentaryHeight < 300)
			{
				// Worked values: a height of 280 gives a distance of 120 and a 160-pixel panel,
				// 400 gives 200 and 200, and 900 gives 600 and 300.
				_splitter2SplitterDistance = (int)(momentaryHeight - (momentaryHeight / 1.75));
			}
			else if (momentaryHeight < 500)
			{
				_splitter2SplitterDistance = (int)(momentaryHeight - (momentaryHeight / 2.0));
			}
			else if (momentaryHeight < 600)
			{
				_splitter2SplitterDistance = (int)(momentaryHeight - (momentaryHeight / 2.25));
			}
			else if (momentaryHeight < 700)
			{
				_splitter2SplitterDistance = (int)(momentaryHeight - (momentaryHeight / 2.5));
			}
			else if (momentaryHeight < 800)
			{
				_splitter2SplitterDistance = (int)(momentaryHeight - (momentaryHeight / 2.75));
			}
			else
			{
				_splitter2SplitterDistance = (int)(momentaryHeight - (momentaryHeight / 3.0));
			}
            _view.splitContainer2.SplitterDistance = _splitter2SplitterDistance;

			_view.splitContainer2.Invalidate();
		}

		[EventSubscription(FTM.UI.Common.Constants.EventTopicNames.MediaDetailsBottomPanelTabPressed, ThreadOption = ThreadOption.UserInterface)]
		public void OnMediaDetailsBottomPanelTabPressed(Object sender, EventArgs eventArgs)
        {
            _bSlamming = true; // Depress splitter movement

		    // A tab press only opens the panel. An open panel is left unchanged. With no saved
		    // size, the panel opens to its default size.
		    if (!Properties.Settings.Default.MediaDetailsBottomPanelOpen)
		    {
				if (Properties.Settings.Default.MediaDetailsPanelSize > -1)
				{
					_view.splitContainer2.SplitterDistance = _view.splitContainer2.Height - Properties.Settings.Default.MediaDetailsPanelSize;
				}
				else
				{
					SetBottomPanelDefaultSize();
				}

				_view.splitContainer2.Invalidate();

				// This is inside the closed branch, so the flip always marks the panel open.
				Properties.Settings.Default.MediaDetailsBottomPanelOpen = !Properties.Settings.Default.MediaDetailsBottomPanelOpen;
			}

            _bSlamming = false; // No more splitter bs
        }
    }
}
