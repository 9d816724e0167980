/*
 * Runs the publish collection screen. It builds the screen's views into named workspaces and
 * shares a publication assistant and a chart report list through the root work item's state. It
 * also manages two resizable splitters whose positions are saved in application settings. Run
 * calls AddViews, which creates the views and wires the splitter mouse, paint and size handlers.
 * Each activation then restores the saved splitter positions before the panels are shown. Flags
 * shared by the handlers mark user drags, collapse toggles and nested SplitterMoved calls, and
 * event broker subscriptions forward preference changes and switch the details tab.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Printing;
using System.Linq;
using System.Windows.Forms;
using Microsoft.Practices. CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

using DevExpress.XtraPrinting;

using FTM.Data;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Models;
using FTM.Shared.Controls;

namespace FTM.UI.PublishModule
{
/// <summary>
/// Work item controller for the publish collection screen: it owns the views it creates in AddViews
/// and the splitter state that its event handlers share.
/// </summary>
public class CollectionController : WorkItemController
{
    #region Class fields
    //Recieved from constructor
    private IDataService _dataManager;

    //Collection View
    private CollectionView _view;

    //Collection ribbon panel
    private PublishButtonPanel _buttonPanel;

    //Collection Views
    private PublishCollectionListView _listView;
    /// <summary>
    /// Center list view, shown in DeckWorkspaceCenter.
    /// </summary>
    private PublishCollectionListCollectionView _listCollectionView;
    /// <summary>
    /// Details view, shown in DeckWorkspaceRight.
    /// </summary>
    private PublishCollectionInfoView _infoView;
    /// <summary>
    /// Mini navigation view, registered as a smart part under the name "PeopleMiniNavView".
    /// </summary>
    private PeopleMiniNavView _miniNav;

    /// <summary>
    /// One ToolTip serves both splitters; tooltipType records which hint, if any, is currently
    /// shown.
    /// </summary>
    ToolTip tooltip;
    /// <summary>
    /// None means no hint is showing; HideLeft and HideRight name the splitter whose hint is up.
    /// </summary>
    private SliderTooltipType tooltipType;
    /// <summary>
    /// Set when a hint is shown so MouseMove does not call Show again on every pixel of movement.
    /// </summary>
    private Boolean _tooltipShowing;
    /// <summary>
    /// True while a click collapses or restores the left panel, so splitContainer1_SplitterMoved
    /// does not save the forced distance as the user's choice.
    /// </summary>
    private Boolean _bSlamming;

    /// <summary>
    /// False until the first activation has placed the splitters; the SplitterMoved handlers also
    /// clear it briefly while they set a distance themselves.
    /// </summary>
    private Boolean _splitter2Initialized;
    /// <summary>
    /// Set on a mouse down on the right splitter; the next SplitterMoved saves the right panel
    /// width and clears it.
    /// </summary>
    private Boolean _userChangedRight;
    /// <summary>
    /// Set on a mouse down on the left splitter; while it is true, left splitter moves are saved as
    /// the user's distance.
    /// </summary>
    private Boolean _userChangedLeft;
    /// <summary>
    /// Guards both SplitterMoved handlers against re-entry, because setting SplitterDistance inside
    /// a handler raises SplitterMoved again.
    /// </summary>
    private Boolean _handlingSplitterMoved;

    #endregion

    #region Constructor

    /// <summary>
    /// The data service is injected by the CompositeUI builder through ServiceDependency; the
    /// tooltip starts with no hint showing.
    /// </summary>
    public CollectionController([ServiceDependency] IDataService dataManager)
    {
        _dataManager = dataManager;
        tooltip = new ToolTip();
        tooltipType = SliderTooltipType.None;
    }

    #endregion

    #region Class Methods

    #region Load Event

    public override void Run()
    {
        // Views must exist before the Activated handler runs, because it reads _view and its
        // splitters.
        AddViews();

        WorkItem.Activated += new EventHandler(WorkItem_Activated);
        WorkItem.Deactivated += new EventHandler(WorkItem_Deactivated);

        //Initialize HTML help
        HelpUtility.SetHelpKeyword(_view, "z_CS_Help\\the_publish_workspace.htm");
        // F1 on the view opens the help topic set by the keyword above.
        _view.HelpRequested += new HelpEventHandler(HelpUtility.HandleHelpRequested);
    }


    /// <summary>
    /// If workspacing is not enabled, this hides and disables the view.
    /// </summary>
    void WorkItem_Deactivated(object sender, EventArgs e)
    {
        if (!FTMApplicationContext.IsUsingWorkspaceEnabled)
        {
            _view.Enabled = false;
            _view.Visible = false;
        }
    }

    /// <summary>
    /// If workspacing is not enabled, this should make the view visible.
    /// </summary>
    void WorkItem_Activated(object sender, EventArgs e)
    {
        // The three deck panels stay hidden while the splitter distances below are applied, and
        // are shown again at the end of this method.
        _view.deckWorkspaceLeft.Visible  = false;
        _view.deckWorkspaceCenter.Visible = false;
        _view.deckWorkspaceRight.Visible = false;

        if (!FTMApplicationContext.IsUsingWorkspaceEnabled)
        {
            _view.Enabled = true;
            _view.Visible = true;
        }
        else
        {
            // With workspaces enabled the view is shown through MainWorkspace instead of by
            // toggling Enabled and Visible.
            WorkItem.Workspaces["MainWorkspace"].Show(_view);            
        }
        _view.Focus();
				
		// A closed index panel is forced to distance 0. An open one gets its saved distance, and
		// -1 means no saved distance, so the size handler later picks the default.
		if (!Properties.Settings.Default.IsPublishIndexOpen)
        {  // on fresh install,need to flip states so as to show name and the text is available
            if (_view.splitContainer1.SplitterDistance != 0)
            {
				_view.splitContainer1.SplitterDistance = 0;
			}
		}
		else if(Properties.Settings.Default.PublishIndexSplitDistance != -1)
        {
            // Restores the left panel width the user last chose.
            _view.splitContainer1.SplitterDistance = Properties.Settings.Default.PublishIndexSplitDistance;
		}
        // The saved value is the right panel width, so the distance is measured from the right
        // edge. Example: container width 1200 and saved 300 give distance 900.
        if (Properties.Settings.Default.PublishCollectionVerticalSplitDistance > -1)
        {
	        // Setting SplitterDistance outside the range the SplitContainer allows throws. The
	        // catch then falls back to the default right panel of 27% of the view width, capped at
	        // 600.
	        try
	        {
	            if (_view.splitContainer2.Width - Properties.Settings.Default.PublishCollectionVerticalSplitDistance > -1)
	            {
                    _view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - Properties.Settings.Default.PublishCollectionVerticalSplitDistance;
                }
	        }
	        catch
	        {
		        Double percentValue = _view.Width*0.27;
				if (percentValue > 600)
				{
					percentValue = 600;
				}
					// Example: view width 1000 gives a 270 pixel right panel, so a container 900
					// wide gets distance 630; the check skips the assignment when 270 does not
					// fit.
					if ((int) percentValue < _view.splitContainer2.Width && _view.splitContainer2.Width - (int) percentValue > -1)
					{
						_view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - (int)percentValue;
					}
	        }
		}
		else  // on fresh install,need to flip states so as to show name and the text is available
        {
			// No saved width, so the right panel gets the default 27% of the view width, capped at
			// 600 pixels.
			Double percentValue = _view.Width*0.27;
			if (percentValue > 600)
			{
				percentValue = 600;
			}
				if ((int) percentValue < _view.splitContainer2.Width && _view.splitContainer2.Width - (int) percentValue > -1)
				{
					_view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - (int)percentValue;
				}
		}
		// From here on the SplitterMoved handlers may save or reapply distances.
		_splitter2Initialized = true;
        _view.splitContainer2.Panel2MinSize = 5;

        _view.deckWorkspaceLeft.Visible = true;
        _view.deckWorkspaceCenter.Visible = true;
        _view.deckWorkspaceRight.Visible = true;

        // Each activation starts with the details state of the button panel turned off.
        _buttonPanel.DetailsActive = false;
    }

    #endregion

    #region Add Views

    private void AddViews()
    {
        //Collection View
        _view = WorkItem.SmartParts.AddNew<Views.PublishCollectionView>();
        // The main view is shown before the shared assistant and report list are loaded and before
        // the child views are placed in its deck workspaces.
        WorkItem.Workspaces["MainWorkspace"].Show(_view);
        LoadPublicationManagerAssistant();
        LoadChartReportLists();

        //Add the collection toolbox
        _buttonPanel = WorkItem.Items.AddNew<PublishButtonPanel>();
        // The ribbon panel for this screen offers only the share button; print, add, colors and
        // delete are hidden.
        _buttonPanel._PublishButtonPanel.RemoveShareButton(true);
        _buttonPanel._PublishButtonPanel.buttonPrint.Visible = false;
        _buttonPanel._PublishButtonPanel.buttonShare.Visible = true;
        _buttonPanel._PublishButtonPanel.buttonAdd.Visible = false;
        _buttonPanel._PublishButtonPanel.buttonColors.Visible = false;
        _buttonPanel._PublishButtonPanel.buttonDelete.Visible = false;
        WorkItem.Workspaces["DeckWorkspaceTopRight"].Show(_buttonPanel);

        //Add the collection details
        _infoView = WorkItem.Items.AddNew<PublishCollectionInfoView>();
        WorkItem.Workspaces["DeckWorkspaceRight"].Show(_infoView);

        //Add the collection lists
        _listCollectionView = WorkItem.Items.AddNew<PublishCollectionListCollectionView>();
        WorkItem.Workspaces["DeckWorkspaceCenter"].Show(_listCollectionView);

        _miniNav = WorkItem.SmartParts.AddNew<PeopleMiniNavView>("PeopleMiniNavView");
        WorkItem.Workspaces["DeckWorkspaceTopCenter"].Show(_miniNav);

        _listView = WorkItem.Items.AddNew<PublishCollectionListView>();
        WorkItem.Workspaces["DeckWorkspaceLeft"].Show(_listView);

        _view._TabButtonPrimary.Text = Properties.Resources.CollectionTabLabel;
        _view._TabButtonSecondary.Text = Properties.Resources.DetailsTabLabel;


        // Only the first panel of splitContainer3 is shown on this screen.
        _view.splitContainer3.Panel2Collapsed = true;

        // splitContainer1 sizes the left index panel and splitContainer2 sizes the right details
        // panel; the handlers below keep their positions in settings.
        _view.splitContainer1.MouseDown += new MouseEventHandler(splitContainer1_MouseDown);
        _view.splitContainer1.MouseMove += new MouseEventHandler(splitContainer1_MouseMove);
        _view.splitContainer1.MouseLeave += new EventHandler(splitContainer1_MouseLeave);
        _view.splitContainer1.SplitterMoved += new SplitterEventHandler(splitContainer1_SplitterMoved);
        _view.splitContainer1.Paint += new PaintEventHandler(splitContainer1_Paint);
        _view.splitContainer1.SizeChanged += new EventHandler(splitContainer1_SizeChanged);
        _view.splitContainer1.MouseDoubleClick += new MouseEventHandler(splitContainer1_MouseDoubleClick);
        _view.splitContainer2.Paint += new PaintEventHandler(splitContainer2_Paint);

        _view.splitContainer2.MouseMove += new MouseEventHandler(splitContainer2_MouseMove);
        _view.splitContainer2.MouseDown += new MouseEventHandler(splitContainer2_MouseDown);
        _view.splitContainer2.SplitterMoved += new SplitterEventHandler(splitContainer2_SplitterMoved);
        _view.splitContainer2.MouseLeave += new EventHandler(splitContainer2_MouseLeave);
        _view.splitContainer2.SizeChanged += new EventHandler(splitContainer2_SizeChanged);
        _view.splitContainer2.MouseDoubleClick += new MouseEventHandler(splitContainer2_MouseDoubleClick);
    }

    /// <summary>
    /// The report list is created once and kept in the root work item's State, so later instances
    /// of this controller reuse it. OnPublish_Chart_Report_Selected reads it back from that State
    /// entry.
    /// </summary>
    private void LoadChartReportLists()
    {
        //Add chart report names
        ChartReportTypesList chartReportTypeList = (ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"];
        // Nothing in State yet: any item left in this work item under the same key is removed
        // before a new list is added, so Items.Add does not meet a duplicate key.
        if (chartReportTypeList == null)
        {
            if (WorkItem.Items.Contains("ChartReportTypesList"))
                WorkItem.Items.Remove(WorkItem.Items["ChartReportTypesList"]);
            chartReportTypeList = new ChartReportTypesList();
            WorkItem.Items.Add(chartReportTypeList, "ChartReportTypesList");
            WorkItem.RootWorkItem.State["ChartReportTypeList"] = chartReportTypeList;
        }
    }

    /// <summary>
    /// Same caching pattern as LoadChartReportLists: one assistant, built from the data service's
    /// publications, is kept in root State and registered in this work item's Items.
    /// </summary>
    private void LoadPublicationManagerAssistant()
    {
        //Stop Reloading publication manager assitant if it is already loaded
        PublicationManagerAssistant publicationManagerAssistant = (PublicationManagerAssistant)WorkItem.RootWorkItem.State["PublicationManagerAssistant"];
        if (publicationManagerAssistant == null)
        {
            if (WorkItem.Items.Contains("PublicationManagerAssistant"))
            {
                WorkItem.Items.Remove(WorkItem.Items["PublicationManagerAssistant"]);
            }

            publicationManagerAssistant = new PublicationManagerAssistant(_dataManager.Publications);
            WorkItem.Items.Add(publicationManagerAssistant, "PublicationManagerAssistant");

            WorkItem.RootWorkItem.State["PublicationManagerAssistant"] = publicationManagerAssistant;
        }
    }
    #endregion

    #region Slider Events

    /// <summary>
    /// A mouse down anywhere on the left splitter marks the next move as the user's. A press within
    /// the top band, as tall as the hide arrow image, instead toggles the panel between collapsed
    /// and its saved width.
    /// </summary>
    void splitContainer1_MouseDown(object sender, MouseEventArgs e)
    {
        // Track when the user performs an explicit operation on this control.
        _userChangedLeft = true;

		if(e.Y <= GlobalResources.vertical_splitter_hide.Height)
		{

            // so that it doesn't go haywire on launch.
            _bSlamming = true;

            // When open, the current width is saved before collapsing to 0 so the next click can
            // bring it back; when closed, that saved width is restored.
            if (Properties.Settings.Default.IsPublishIndexOpen)
            {
                // Save the old value so it can bounce back.
                Properties.Settings.Default.PublishIndexSplitDistance = _view.splitContainer1.SplitterDistance;
                if (_view.splitContainer1.SplitterDistance != 0)
                {
					_view.splitContainer1.SplitterDistance = 0;
				}
			}
			else
			{
				_view.splitContainer1.SplitterDistance = Properties.Settings.Default.PublishIndexSplitDistance;
			}

            _view.splitContainer1.Invalidate();
			// The open flag is flipped only after the distance changes, so Paint then draws the
			// arrow for the new state.
			Properties.Settings.Default.IsPublishIndexOpen = !Properties.Settings.Default.IsPublishIndexOpen;
            _bSlamming = false;
        }
	}

    void splitContainer1_Paint(object sender, PaintEventArgs e)
    {
        // The arrow image reflects the open flag and is drawn at the top of the splitter, in the
        // same band that MouseDown treats as the toggle area.
        Image collapse = (Properties.Settings.Default.IsPublishIndexOpen) ? GlobalResources.vertical_splitter_hide : GlobalResources.vertical_splitter_show;

        Rectangle splitterrectangle = _view.splitContainer1.SplitterRectangle;
        splitterrectangle.X += 1;
        splitterrectangle.Width = collapse.Width;
        splitterrectangle.Height = collapse.Height;
        e.Graphics.DrawImage(collapse, splitterrectangle);

        // Draw a grip if there's room.
        Image grip = GlobalResources.vertical_split_grip;
        // The grip is drawn centered only when the splitter is more than five grip heights tall;
        // for example a 20 pixel grip needs a splitter taller than 100 pixels.
        if (_view.splitContainer1.SplitterRectangle.Height > grip.Height * 5)
        {
            Rectangle gripRectangle = _view.splitContainer1.SplitterRectangle;
            gripRectangle.X += (gripRectangle.Width - grip.Width) / 2;
            gripRectangle.Y += (gripRectangle.Height - grip.Height) / 2;
            gripRectangle.Width = grip.Width;
            gripRectangle.Height = grip.Height;
            e.Graphics.DrawImage(grip, gripRectangle);
        }
    }

    void splitContainer1_MouseMove(object sender, MouseEventArgs e)
    {

        // Inside the toggle band the cursor becomes a hand and the open/close hint is shown once,
        // to the right of the splitter.
        if (e.Y <= GlobalResources.vertical_splitter_hide.Height)
        {
            _view.splitContainer1.Cursor = Cursors.Hand;
            Rectangle rect = _view.splitContainer1.SplitterRectangle;

            if ((SliderTooltipType.HideLeft != tooltipType) && !_tooltipShowing)
            {
                _tooltipShowing = true;
                tooltip.Show(GlobalStrings.TT_OpenCloseLeftPanel, _view.splitContainer1, rect.X + rect.Width, rect.Y);
                tooltipType = SliderTooltipType.HideLeft;
            }
        }
        else
        {
            // Leaving the band restores the cursor and hides whichever hint was showing.
            _view.splitContainer1.Cursor = Cursors.Default;
            if (tooltipType != SliderTooltipType.None)
            {
                _tooltipShowing = false;
                tooltip.Hide(_view.splitContainer1);
                tooltipType = SliderTooltipType.None;
            }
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


    /// <summary>
    /// Minimized windows are skipped, so their reduced sizes do not move the splitter.
    /// </summary>
    void splitContainer1_SizeChanged(object sender, EventArgs e)
    {
        if (_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
        {
            return;
        }

        // switch to 25% if at default and open.
        if (-1 == Properties.Settings.Default.PublishIndexSplitDistance && Properties.Settings.Default.IsPublishIndexOpen)
        {
            Double paneSize = 0;

            if (-1 == Properties.Settings.Default.PublishIndexSplitDistance)
            {
                paneSize = _view.Width * 0.25;
            }
            else
            {
                paneSize = Properties.Settings.Default.PublishIndexSplitDistance;
            }

            if (paneSize > 200)
            {   // but don't allow it to go outside 200px
                paneSize = 200;
            }
			if (Properties.Settings.Default.IsPublishIndexOpen && _view.Width > 0)
			{
                _view.splitContainer1.SplitterDistance = (int)(float)paneSize;
            }
        }


        // Both splitters are repainted so the arrow and grips are redrawn at their new positions.
        _view.splitContainer1.Invalidate();
        _view.splitContainer2.Invalidate();
    }

    void splitContainer1_SplitterMoved(object sender, SplitterEventArgs e)
    {
        if (_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
        {
            return;
        }
        // Moves caused by the collapse toggle or by a nested call are ignored.
        if (!_bSlamming && !_handlingSplitterMoved)
        {
            _handlingSplitterMoved = true;

            try
            {
                // After a user press the new distance is saved. Otherwise a saved distance is
                // reapplied, with _splitter2Initialized cleared while it is set.
                if (!_bSlamming && _splitter2Initialized)
                {
                    if (_splitter2Initialized && _userChangedLeft)
                    {
                        Properties.Settings.Default.PublishIndexSplitDistance = _view.splitContainer1.SplitterDistance;
                    }
                    else if (Properties.Settings.Default.PublishIndexSplitDistance > -1)
                    {
                        // This flag just indicates we're doing the sizing as a result of a window resize or repositioning
                        _userChangedLeft = true;
                        _splitter2Initialized = false;
                        _view.splitContainer1.SplitterDistance = Properties.Settings.Default.PublishIndexSplitDistance;
                        _splitter2Initialized = true;
                    }
                }

                // Any move clears the tooltip state so a stale hint does not stay on screen.
                _tooltipShowing = false;
                tooltip.Hide(_view.splitContainer2);
                tooltipType = SliderTooltipType.None;
            }
            catch // when sized to a dim shape? temp fix to prevent errors
            {
                // do nothing
            }
            finally
            {
                // Cleared in finally so an exception in the body does not leave both SplitterMoved
                // handlers blocked.
                _handlingSplitterMoved = false;
            }
        }
    }

    void splitContainer1_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        Double percentValue = 0;
        // Only a double click near the grip counts. Example: splitter height 400 and grip height
        // 20 give a middle of 200 and accept Y from 181 to 209.
        Int32 nMiddleHeight = _view.splitContainer1.SplitterRectangle.Height / 2;

		if(e.Y < nMiddleHeight + GlobalResources.vertical_split_grip.Height / 2 && e.Y > nMiddleHeight - GlobalResources.vertical_split_grip.Height)
		{ // reset to default
            _userChangedLeft = false;
            // -1 marks the default again, so later size changes recompute 25% capped at 200.
            Properties.Settings.Default.PublishIndexSplitDistance = -1;

            percentValue = _view.Width*0.25;
			if (percentValue > 200)
			{
				percentValue = 200;
			}
			// When the panel is closed the open flag is flipped before the default width is
			// applied, so a double click also reopens it.
			if (Properties.Settings.Default.IsPublishIndexOpen && _view.Width > 0)
			{
                _view.splitContainer1.SplitterDistance = (int)(float)percentValue;
			}
			else
			{
				Properties.Settings.Default.IsPublishIndexOpen = !Properties.Settings.Default.IsPublishIndexOpen;
				_view.splitContainer1.SplitterDistance = (int)(float)percentValue;
			}
			_view.splitContainer1.Invalidate();
		}
	}

    /// <summary>
    /// Minimized windows are skipped; without a saved width the right panel is kept at 27% of the
    /// view width, capped at 600, whenever that fits in the container.
    /// </summary>
    void splitContainer2_SizeChanged(object sender, EventArgs e)
    {
        if (_view != null && _view.ParentForm != null && _view.ParentForm.WindowState == FormWindowState.Minimized)
        {
            return;
        }
		if (Properties.Settings.Default.PublishCollectionVerticalSplitDistance == -1)
		{
			Double percentValue = _view.Width*0.27;
			if (percentValue > 600)
			{
				percentValue = 600;
			}
			if ((int)percentValue < _view.splitContainer2.Width)
			{
				_view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - (int)percentValue;
			}
		}

		_view.splitContainer1.Invalidate();
		_view.splitContainer2.Invalidate();
    }


    /// <summary>
    /// Uses the same grip-centered hit band as the left splitter double click, and resets the right
    /// panel to its default width.
    /// </summary>
    void splitContainer2_MouseDoubleClick(object sender, MouseEventArgs e)
    {
        Int32 nMiddleHeight = _view.splitContainer2.SplitterRectangle.Height / 2;
		if(e.Y < nMiddleHeight + GlobalResources.vertical_split_grip.Height / 2 && e.Y > nMiddleHeight - GlobalResources.vertical_split_grip.Height)
		{ // reset to default
            _userChangedRight = false;
            // -1 makes splitContainer2_SizeChanged and later activations use the 27% default
            // again.
            Properties.Settings.Default.PublishCollectionVerticalSplitDistance = -1;

			Double percentValue = _view.Width*0.27;
			if (percentValue > 600)
			{
				percentValue = 600;
			}

			// The default is applied only when the container is at least as wide as the computed
			// panel, so the distance stays non-negative.
			if (_view.Width > 0 && _view.splitContainer2.Width >= (int)percentValue)
			{
				_view.splitContainer2.SplitterDistance = _view.splitContainer2.Width - (int)percentValue;
			}

			_view.splitContainer2.Invalidate();
		}
	}
    
    /// <summary>
    /// Shares _handlingSplitterMoved with the left handler, so a move of either splitter made while
    /// the other is being handled is ignored.
    /// </summary>
    void splitContainer2_SplitterMoved(object sender, SplitterEventArgs e)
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
                if (!_bSlamming && _splitter2Initialized)
                {
                    if (_splitter2Initialized && _userChangedRight)
                    {
                        // The user just resized the splitter, keep the distance. We will recalculate when the window is resized.
                        Properties.Settings.Default.PublishCollectionVerticalSplitDistance = _view.splitContainer2.Panel2.Width;
                        // Clearing the flag makes the next move that follows no mouse down, such
                        // as one from a resize, reapply the saved width instead of overwriting it.
                        _userChangedRight = false;
                    }
                    else if (Properties.Settings.Default.PublishCollectionVerticalSplitDistance > -1
                        && Properties.Settings.Default.PublishCollectionVerticalSplitDistance < _view.splitContainer2.Width)
                    {
                        // Resize the window
                        _splitter2Initialized = false; // prevents recursive race condition on start
                        // Example: saved width 300 in a 1100 pixel container gives distance 800; a
                        // container 300 pixels or narrower fails the check and is left unchanged.
                        _view.splitContainer2.SplitterDistance =
                            _view.splitContainer2.Width
                                - Properties.Settings.Default.PublishCollectionVerticalSplitDistance;
                        _splitter2Initialized = true;
                    }
                }
                _tooltipShowing = false;
                tooltip.Hide(_view.splitContainer2);
                tooltipType = SliderTooltipType.None;
            }
            catch // when sized to a dim shape? temp fix to prevent errors
            {
                // do nothing
            }
            finally
            {
                _handlingSplitterMoved = false;
            }
        }
    }


    /// <summary>
    /// Each mouse down on the right splitter marks the next move as the user's, so its panel width
    /// is saved.
    /// </summary>
    void splitContainer2_MouseDown(object sender, MouseEventArgs e)
    {
        // Track that the user manipulated this control, so we know to save the value
        _userChangedRight = true;
    }

    void splitContainer2_MouseMove(object sender, MouseEventArgs e)
    {
        // The right splitter always shows the resize cursor; its hint appears only while the
        // pointer is within the grip's vertical band.
        _view.splitContainer2.Cursor = Cursors.VSplit;
        Rectangle rect = _view.splitContainer2.SplitterRectangle;

        // The rectangle is narrowed to the centered grip band, which is also where the hint is
        // anchored.
        rect.Y += (rect.Height - GlobalResources.vertical_split_grip.Height) / 2;
        rect.Height = GlobalResources.vertical_split_grip.Height;

		if (rect.Y <= e.Y && e.Y <= rect.Y + rect.Height)
		{
			if ((SliderTooltipType.HideRight != tooltipType) && !_tooltipShowing)
			{
				_tooltipShowing = true;
				tooltip.Show(GlobalStrings.TT_SizeRightPanel, _view.splitContainer2, rect.X + rect.Width, rect.Y + rect.Height);
                tooltipType = SliderTooltipType.HideRight;
            }
		}
    }
    /// <summary>
    /// Restores the cursor and hides any hint showing when the pointer leaves the right splitter.
    /// </summary>
    void splitContainer2_MouseLeave(object sender, EventArgs e)
    {
        _view.splitContainer2.Cursor = Cursors.Default;
        if (tooltipType != SliderTooltipType.None)
        {
            _tooltipShowing = false;
            tooltip.Hide(_view.splitContainer2);
            tooltipType = SliderTooltipType.None;
        }
    }

    /// <summary>
    /// Draws only the centered grip, under the same more-than-five-grip-heights rule as the left
    /// splitter.
    /// </summary>
    void splitContainer2_Paint(object sender, PaintEventArgs e)
    {
        Image grip = GlobalResources.vertical_split_grip;
        if (_view.splitContainer2.SplitterRectangle.Height > grip.Height * 5)
        {
            Rectangle gripRectangle = _view.splitContainer2.SplitterRectangle;
            gripRectangle.X += (gripRectangle.Width - grip.Width) / 2;
            gripRectangle.Y += (gripRectangle.Height - grip.Height) / 2;
            gripRectangle.Width = grip.Width;
            gripRectangle.Height = grip.Height;

            e.Graphics.DrawImage(grip, gripRectangle);
        }
    }
    #endregion

    #region ProgramSettings//
    /// <summary>
    /// When the user changes a program setting in the set preferences dialog, this applies
    /// the change immediately.
    /// </summary>
    /// <param name="sender">Ignored.</param>
    /// <param name="e">Event type, converted to enum procedure and data preference.</param>
    [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
    public void OnProgramSettingsChanged(object sender, Shared.EventArgs<Common.ProgramSettingsInfoChanged.SettingsChanged> e)
    {
        // The change data is passed to the view unchanged; the subscription runs this on the UI
        // thread.
        _view.PreferencesChanged(e.Data);
    }

    #endregion

    #region Publishing Report selection
    /// <summary>
    /// Stores the name of the selected chart report and shows or hides the details tab.
    /// </summary>
    /// <param name="sender"></param>
    /// <param name="eventArgs"></param>
    [EventSubscription("Publish_Chart_Report_Selected", ThreadOption.UserInterface)]
    public void OnPublish_Chart_Report_Selected(Object sender, EventArgs eventArgs)
    {
        // Relies on LoadChartReportLists having stored the list in root State. The selected
        // report's text is saved under "SelectedReportChart" for other parts to read.
        string selectedreport = ((ChartReportTypesList)WorkItem.RootWorkItem.State["ChartReportTypeList"]).SelectedItem.DisplayableText;
        WorkItem.RootWorkItem.State["SelectedReportChart"] = selectedreport;

        // The genealogy book doesn't need any title mentioned, hence disable 'paneltab'
        if (selectedreport == BooksChartResource.Books_A_GenealogyBook)
            _view._TabButtonSecondary.Visible = false;
        else
            _view._TabButtonSecondary.Visible = true;
    }
    #endregion
    #region disable details tab for A Genealogy Book charts (1.8.1n8)

    /// <summary>
    /// Only hides the details tab; it becomes visible again when a report other than the genealogy
    /// book is selected.
    /// </summary>
    [EventSubscription("HidePublishDetailsTab", ThreadOption.UserInterface)]
    public void OnHidePublishDetailsTab(Object sender, EventArgs e)
    {
            _view._TabButtonSecondary.Visible = false;
    }
    #endregion
    #endregion
}
}
