/*
 * Shows a media item's thumbnail and caption above a three-button strip, and swaps the content
 * panel between a facts view, a links view and a notes view. Button clicks, Ctrl+Shift+Page
 * Up/Page Down and the first presenter assignment all call HideCurrentView first, which clears the
 * panel and marks the view Blank. They then ask the presenter to show the target view. The
 * explicit IMediaCollectionEditNavView Show methods add the cached child view and check its
 * button. _activeView is the shared state that stops these steps from reloading the view already
 * on screen, and the context-menu commands act on the presenter's SelectedMedia.
 */
using System;
using System.ComponentModel;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Diagnostics;
using TaldaTor.Shared;

namespace FTM.UI.MediaModule
{
  [ToolboxItem(false)]
	[SmartPart]
  public class MediaCollectionEditNavView : UserControl, IMediaCollectionEditNavView
  {
    /// <summary>
    /// Win32 key-press message number; ProcessCmdKey reacts only to this message, so key-up and
    /// character messages pass straight through.
    /// </summary>
    private const int WM_KEYDOWN  = 0x100;
    /// <summary>
    /// Holds which child view is shown and checked. It is Blank at start and between
    /// HideCurrentView and the next Show call, so the first InitializeFactsView always goes ahead.
    /// </summary>
    private NavViews _activeView;
    /// <summary>
    /// Subtracted from the control's size when DoSizeChanged passes a container size to the hosted
    /// IEditView.
    /// </summary>
    private int _rightOffset;
    private int _bottomOffset;

    /// <summary>
    /// Each of the three child views is built once by the presenter on first display and then kept,
    /// so switching back reuses the same instance and its state.
    /// </summary>
    private MediaCollectionEditMediaView _editMediaView;
    private MediaDetailsPeoplePlaceView _linksView;
    private MediaCollectionEditNotesView _notesView;
    private MediaCollectionEditNavViewPresenter _presenter;

    private System.ComponentModel.IContainer components;
    private System.Windows.Forms.Panel contentPanel;
    private global::FTM.Shared.Controls.ToolStripEx navToolStrip;
    private System.Windows.Forms.ToolStripButton navItemFacts;
    private System.Windows.Forms.ToolStripButton navItemNotes;
    private System.Windows.Forms.ToolStripButton navItemLinks;
    private System.Windows.Forms.PictureBox imgMedia;
    private System.Windows.Forms.Label lblCaption;
    private ContextMenuStrip contextMenuStrip;
    private ToolStripMenuItem viewDetailsToolStripMenuItem;
    private ToolStripMenuItem openFileToolStripMenuItem;
    private ToolStripMenuItem deleteMediaToolStripMenuItem;
    private ToolStripSeparator toolStripMenuItem1;
    private ToolStripMenuItem linkToPersonToolStripMenuItem;
    private ToolStripMenuItem linkToSourceToolStripMenuItem;
    private ToolStripSeparator toolStripMenuItem2;
		private ToolStripMenuItem refreshThumbnailToolStripMenuItem;
    private Panel panelMedia;
    private Label infoBottomBorder;

    public MediaCollectionEditNavView()
    {
      InitializeComponent();
			DoubleBuffered = true;

      //
      // Configure state
      //
      this._activeView = NavViews.Blank;
			this.navToolStrip.BackColor = Settings.Default.ControlLightColor;
			this.navToolStrip.Renderer = new NavStripRenderer();
      this.navItemFacts.Image = GlobalResources.rpane_facts;
      this.navItemLinks.Image = GlobalResources.rpane_links;
      this.navItemNotes.Image = GlobalResources.rpane_notes;
      imgMedia.Image = null;
      lblCaption.Text = "";
      SetDisplayColors();
    }

    void IMediaCollectionEditNavView.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
    {
      // info is a flag set, and only a change that includes the Colors bit reapplies the colors.
      if ((info & ProgramSettingsInfoChanged.SettingsChanged.Colors) != 0)
      {
        SetDisplayColors();
      }
    }

		private void SetDisplayColors()
		{
			this.infoBottomBorder.BackColor = Settings.Default.ControlDarkDarkColor;
			this.BackColor = Settings.Default.ControlLightColor;
			this.panelMedia.BackColor = Settings.Default.ControlDarkColor;
			// Forces the nav strip to repaint so it is drawn again after a color change.
			this.navToolStrip.Invalidate();
		}

    /// Set the SmartPart's presenter.
    [CreateNew]
    public MediaCollectionEditNavViewPresenter Presenter
    {
      set
			{
				// Order matters here: the presenter needs its View before InitializeFactsView asks
				// it to show the facts view, so the panel opens on Facts as soon as the presenter
				// is injected.
				_presenter = value;
				_presenter.View = this;
				InitializeFactsView();
      }
    }

    private void OnSizeChanged(object sender, EventArgs e)
    {
    }

    private void DoSizeChanged()
    {
      // Only the first hosted control is sized, since the panel holds one view at a time, and a
      // control that is not an IEditView gets no size call. For example, a 300×600 control with
      // contentPanel at Y=120 and zero offsets gives the view 300×480.
      if (this.contentPanel.Controls.Count > 0)
      {
        //
        // Configure the display contents
        //
        IEditView editView = this.contentPanel.Controls[0] as IEditView;
        if (editView != null)
        {
          editView.SetContainerSize(
            this.Width - _rightOffset,
            this.Height - this.contentPanel.Location.Y - _bottomOffset);
        }
      }

      // Set constraints on the display panel...
      this.contentPanel.MinimumSize = new Size(this.Width, this.Height);
      this.contentPanel.MaximumSize = new Size(this.Width, this.Height);
    }

    private void HideCurrentView()
    {
      //
      // Hide any old display
      //
      if (this.contentPanel.Controls.Count > 0)
      {
        // Clear removes the view without disposing it, so the cached field can be added again
        // later.
        this.contentPanel.Controls.Clear();
      }

      switch (_activeView)
      {
        case NavViews.Facts:
          this.navItemFacts.Checked = false;
          break;
        case NavViews.Links:
          this.navItemLinks.Checked = false;
          break;
        case NavViews.Notes:
          this.navItemNotes.Checked = false;
          break;

        case NavViews.Blank:
        default:
          break;
      }
      // Reset to Blank so that the next Show call and the Nav*Clicked guards see no active view.
      _activeView = NavViews.Blank;
    }

    private void SetActiveView(NavViews newView)
    {
      //
      // Initialize our state
      //
      _activeView = newView;

      // Facts and Links scroll inside the panel, while Notes turns autoscroll off.
      bool autoScroll = true;

      switch (_activeView)
      {
        case NavViews.Facts:
          this.navItemFacts.Checked = true;
          break;
        case NavViews.Links:
          this.navItemLinks.Checked = true;
          break;
        case NavViews.Notes:
          this.navItemNotes.Checked = true;
          autoScroll = false;
          break;
      }

      // AutoScroll is touched only when it actually changes, which avoids a relayout and repaint
      // on every switch.
      if (autoScroll != contentPanel.AutoScroll)
      {
        contentPanel.AutoScroll = autoScroll;
        contentPanel.Invalidate();
      }
    }


    private void NavFactsClicked(object sender, EventArgs e)
    {
      // Clicking the button that is already active does nothing, so the shown view is not torn
      // down and shown again.
      if (_activeView != NavViews.Facts)
      {
        HideCurrentView();
        _presenter.ShowFactsView();
      }
    }

    private void NavLinksClicked(object sender, EventArgs e)
    {
      if (_activeView != NavViews.Links)
      {
        HideCurrentView();
        _presenter.ShowLinksView();
      }
    }

    private void NavNotesClicked(object sender, EventArgs e)
    {
      if (_activeView != NavViews.Notes)
      {
        HideCurrentView();
        _presenter.ShowNotesView();
      }
    }


    // ************************** V I E W   D I S P L A Y S **********************************

		private void InitializeFactsView()
		{
			// Works like NavFactsClicked but is called from the presenter setter; because
			// _activeView starts Blank, the first call always shows Facts.
			if (this._activeView != NavViews.Facts)
			{
				HideCurrentView();
				_presenter.ShowFactsView();
			}
		}

    // The medis Facts displaying the file and file details
    void IMediaCollectionEditNavView.ShowFactsView()
    {
      if (_editMediaView == null)
      {
        _editMediaView = _presenter.CreateEditMediaView();
      }

      // The Contains check stops the view from being added twice when the view already on screen
      // is requested.
      if (!contentPanel.Controls.Contains(_editMediaView))
      {
        this.contentPanel.Controls.Add(_editMediaView);
        _editMediaView.Location = new System.Drawing.Point(0, 0);
        _editMediaView.Dock = DockStyle.Fill;
      }

      SetActiveView(NavViews.Facts);
    }

    // Displaying the related people and places
    void IMediaCollectionEditNavView.ShowLinksView()
    {
      if (_linksView == null)
      {
        _linksView = _presenter.CreateLinksView();
      }

      if (!contentPanel.Controls.Contains(_linksView))
      {
        this.contentPanel.Controls.Add(_linksView);
        _linksView.Location = new System.Drawing.Point(0, 0);
        _linksView.Dock = DockStyle.Fill;
      }

      SetActiveView(NavViews.Links);
    }

    // Provides for notations
    void IMediaCollectionEditNavView.ShowNotesView()
    {
      if (_notesView == null)
      {
        _notesView = _presenter.CreateNotesView();
      }

      if (!contentPanel.Controls.Contains(_notesView))
      {
        this.contentPanel.Controls.Add(_notesView);
        _notesView.Location = new System.Drawing.Point(0, 0);
        _notesView.Dock = DockStyle.Fill;
      }

      // Unlike the other two views, the notes view reloads the current SelectedMedia on every
      // show, even when it was already in the panel.
      _notesView.DisplayNote(_presenter.SelectedMedia);

      SetActiveView(NavViews.Notes);
    }

    void IMediaCollectionEditNavView.ReceiveFocus()
    {
      // Moves focus forward to the next tab-stop control after the first hosted view, searching
      // nested controls and wrapping around.
      this.SelectNextControl(contentPanel.Controls[0], true, true, true, true);
    }

    void IMediaCollectionEditNavView.UpdateMedia(IMedia media, bool refresh)
    {
      try
      {
        if (media != null && media.IsValid)
        {
          // The thumbnail is reloaded only when none is shown or the caller forces a refresh, but
          // the caption is rewritten on every call with valid media.
          if (imgMedia.Image == null || refresh)
          {
            imgMedia.Image = ImageUtils.GetMediaImage(media);
          }
          lblCaption.Text = media.ToString();
        }
        else
        {
          // Null or invalid media clears both the thumbnail and the caption.
          imgMedia.Image = null;
          lblCaption.Text = string.Empty;
        }
      }
      catch (InvalidOperationException ioe)
      {
        // An InvalidOperationException is logged as a warning, with its HRESULT as the event id,
        // and is not rethrown; other exceptions still reach the caller.
        TraceSources.Default.TraceEvent(TraceEventType.Warning, Marshal.GetHRForException(ioe), ioe.ToString());
      }
    }

    //
    // Command Keys
    //
    protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
    {
      if (msg.Msg == WM_KEYDOWN)
      {
        // Next view?
        if (keyData == (Keys.LButton | Keys.Space | Keys.Shift | Keys.Control))
        {
          switch (_activeView)
          {
            case NavViews.Facts:
              NavNotesClicked(navItemNotes, EventArgs.Empty);
              break;
            case NavViews.Links:
              NavFactsClicked(navItemFacts, EventArgs.Empty);
              break;
            case NavViews.Notes:
              NavLinksClicked(navItemLinks, EventArgs.Empty);
              break;
            default:
              break;
          }
          // Focus moves into the content panel so later keys go to the newly shown area.
          contentPanel.Focus();
        }
        else if (keyData == (Keys.RButton | Keys.Space | Keys.Shift | Keys.Control))
        {
          switch (_activeView)
          {
            case NavViews.Facts:
              NavLinksClicked(navItemLinks, EventArgs.Empty);
              break;
            case NavViews.Links:
              NavNotesClicked(navItemNotes, EventArgs.Empty);
              break;
            case NavViews.Notes:
              NavFactsClicked(navItemFacts, EventArgs.Empty);
              break;
            default:
              break;
          }
          contentPanel.Focus();
        }
      }

      // The key still goes to the base class, and its result is returned, so this method never
      // marks the shortcut as handled itself.
      return base.ProcessCmdKey(ref msg, keyData);
    }

    /// <summary>
    /// Shared by all three nav buttons to show a hand cursor while the pointer is over them.
    /// </summary>
    private void navItemFacts_MouseEnter(object sender, EventArgs e)
    {
      this.Cursor = Cursors.Hand;
    }

    private void navItemFacts_MouseLeave(object sender, EventArgs e)
    {
      this.Cursor = Cursors.Default;
    }

    private void imgMedia_Paint(object sender, PaintEventArgs e)
    {
      using (var brush = new SolidBrush(Color.White))
      {
        // Backs the picture with white in case there is an error loading image
        e.Graphics.FillRectangle(brush, imgMedia.ClientRectangle);

        if (imgMedia.Image != null)
        {
          // The image is drawn into the rectangle that ImageUtils.GetScaledRectangle computes from
          // the image and the client area, not stretched to fill the box.
          var rdest = ImageUtils.GetScaledRectangle(imgMedia.Image, imgMedia.ClientRectangle);

          e.Graphics.DrawImage(imgMedia.Image, rdest);
        }
      }
    }

    private void editMediaDetails_Click(object sender, EventArgs e)
    {
      // Each menu command does nothing when no media is selected, even though Opened already
      // disables the items in that case.
      if (_presenter.SelectedMedia != null)
      {
        _presenter.EditMedia(_presenter.SelectedMedia);
      }
    }

    private void editMediaFile_Click(object sender, EventArgs e)
    {
      if (_presenter.SelectedMedia != null)
      {
        _presenter.OpenMedia(_presenter.SelectedMedia);
      }
    }

    private void deleteMedia_Click(object sender, EventArgs e)
    {
      if (_presenter.SelectedMedia != null)
      {
        _presenter.DeleteMedia(_presenter.SelectedMedia);
      }
    }

    private void linkMediaPersonPlace_Click(object sender, EventArgs e)
    {
      if (_presenter.SelectedMedia != null)
      {
        _presenter.LinkMediaToPersonPlace(_presenter.SelectedMedia);
      }
    }

    private void linkMediaSource_Click(object sender, EventArgs e)
    {
      if (_presenter.SelectedMedia != null)
      {
        _presenter.LinkMediaToSource(_presenter.SelectedMedia);
      }
    }

    private void refreshThumbnail_Click(object sender, EventArgs e)
    {
      if (_presenter.SelectedMedia != null)
      {
        _presenter.RefreshThumbnail(_presenter.SelectedMedia);

        // After the presenter refresh, the picture box gets a new image only when
        // FindMediaHelper.FindMedia succeeds for this media in the presenter's work item;
        // otherwise the old image stays.
        IMedia media = _presenter.SelectedMedia;

        if (FTM.Media.FindMediaHelper.FindMedia(_presenter.WorkItem, media))
        {
          this.imgMedia.Image = FTM.Shared.Controls.ImageProcessing.ImageUtils.RefreshThumbnail(media);
        }
      }
    }

    private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
    {
      // Read only we cancel the edit display
      e.Cancel = _presenter.DataService.IsReadOnly;
    }

    private void contextMenuStrip_Opened(object sender, EventArgs e)
    {
      bool selected = _presenter.SelectedMedia != null;
      
      // Items are re-enabled each time the menu opens, based on the selection at that moment. With
      // no selection, && stops before IsAwalk, so no filename check is made.
      viewDetailsToolStripMenuItem.Enabled    = selected;
      // If file is an awalk we do not want to open it
      openFileToolStripMenuItem.Enabled       = selected && !ImageUtils.IsAwalk(_presenter.SelectedMedia?.Filename);

      deleteMediaToolStripMenuItem.Enabled    = selected;

      linkToPersonToolStripMenuItem.Enabled   = selected;
      // Linking to a source also needs at least one citation in the data service.
      linkToSourceToolStripMenuItem.Enabled   = selected && _presenter.DataService.Citations.Count > 0;
      refreshThumbnailToolStripMenuItem.Enabled = selected;
    }

    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
				// The presenter is disposed along with the view, so its lifetime ends with this
				// control.
				if (_presenter != null)
				{
          _presenter.Dispose();
				}

				if (components != null)
				{
					components.Dispose();
				}
      }
      base.Dispose(disposing);
    }

    #region Designer generated code

    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    private void InitializeComponent()
    {
      this.components = new System.ComponentModel.Container();
      ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaCollectionEditNavView));
      this.contentPanel = new System.Windows.Forms.Panel();
      this.navToolStrip = new global::FTM.Shared.Controls.ToolStripEx();
      this.navItemFacts = new System.Windows.Forms.ToolStripButton();
      this.navItemLinks = new System.Windows.Forms.ToolStripButton();
      this.navItemNotes = new System.Windows.Forms.ToolStripButton();
      this.imgMedia = new System.Windows.Forms.PictureBox();
      this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
      this.viewDetailsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.openFileToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.deleteMediaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
      this.linkToPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.linkToSourceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
      this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
			this.refreshThumbnailToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
			this.lblCaption = new System.Windows.Forms.Label();
      this.panelMedia = new System.Windows.Forms.Panel();
      this.infoBottomBorder = new System.Windows.Forms.Label();
      this.navToolStrip.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.imgMedia)).BeginInit();
      this.contextMenuStrip.SuspendLayout();
      this.panelMedia.SuspendLayout();
      this.SuspendLayout();
      // 
      // contentPanel
      // 
      resources.ApplyResources(this.contentPanel, "contentPanel");
      this.contentPanel.Name = "contentPanel";
      // 
      // navToolStrip
      // 
      resources.ApplyResources(this.navToolStrip, "navToolStrip");
      this.navToolStrip.ClickThrough = true;
      this.navToolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
      this.navToolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.navItemFacts,
            this.navItemLinks,
            this.navItemNotes});
      this.navToolStrip.Name = "navToolStrip";
      this.navToolStrip.SuppressHighlighting = false;
      // 
      // navItemFacts
      // 
      this.navItemFacts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.navItemFacts, "navItemFacts");
      this.navItemFacts.Margin = new System.Windows.Forms.Padding(2, 1, 0, 2);
      this.navItemFacts.Name = "navItemFacts";
      this.navItemFacts.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
      this.navItemFacts.Click += new System.EventHandler(this.NavFactsClicked);
      this.navItemFacts.MouseEnter += new System.EventHandler(this.navItemFacts_MouseEnter);
      this.navItemFacts.MouseLeave += new System.EventHandler(this.navItemFacts_MouseLeave);
      // 
      // navItemLinks
      // 
      this.navItemLinks.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.navItemLinks, "navItemLinks");
      this.navItemLinks.Name = "navItemLinks";
      this.navItemLinks.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
      this.navItemLinks.Click += new System.EventHandler(this.NavLinksClicked);
      this.navItemLinks.MouseEnter += new System.EventHandler(this.navItemFacts_MouseEnter);
      this.navItemLinks.MouseLeave += new System.EventHandler(this.navItemFacts_MouseLeave);
      // 
      // navItemNotes
      // 
      this.navItemNotes.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
      resources.ApplyResources(this.navItemNotes, "navItemNotes");
      this.navItemNotes.Name = "navItemNotes";
      this.navItemNotes.Padding = new System.Windows.Forms.Padding(5, 2, 5, 2);
      this.navItemNotes.Click += new System.EventHandler(this.NavNotesClicked);
      this.navItemNotes.MouseEnter += new System.EventHandler(this.navItemFacts_MouseEnter);
      this.navItemNotes.MouseLeave += new System.EventHandler(this.navItemFacts_MouseLeave);
      // 
      // imgMedia
      // 
      this.imgMedia.BackColor = System.Drawing.Color.White;
      resources.ApplyResources(this.imgMedia, "imgMedia");
      this.imgMedia.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
      this.imgMedia.ContextMenuStrip = this.contextMenuStrip;
      this.imgMedia.Cursor = System.Windows.Forms.Cursors.Default;
      this.imgMedia.Name = "imgMedia";
      this.imgMedia.TabStop = false;
      this.imgMedia.Paint += new System.Windows.Forms.PaintEventHandler(this.imgMedia_Paint);
      // 
      // contextMenuStrip
      // 
      this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.viewDetailsToolStripMenuItem,
            this.openFileToolStripMenuItem,
            this.deleteMediaToolStripMenuItem,
            this.toolStripMenuItem1,
            this.linkToPersonToolStripMenuItem,
            this.linkToSourceToolStripMenuItem,
            this.toolStripMenuItem2,
            this.refreshThumbnailToolStripMenuItem});
      this.contextMenuStrip.Name = "contextMenuStrip1";
      resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
      this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
      this.contextMenuStrip.Opened += new EventHandler(contextMenuStrip_Opened);
      // 
      // viewDetailsToolStripMenuItem
      // 
      this.viewDetailsToolStripMenuItem.Name = "viewDetailsToolStripMenuItem";
      resources.ApplyResources(this.viewDetailsToolStripMenuItem, "viewDetailsToolStripMenuItem");
      this.viewDetailsToolStripMenuItem.Click += new System.EventHandler(this.editMediaDetails_Click);
      // 
      // openFileToolStripMenuItem
      // 
      this.openFileToolStripMenuItem.Name = "openFileToolStripMenuItem";
      resources.ApplyResources(this.openFileToolStripMenuItem, "openFileToolStripMenuItem");
      this.openFileToolStripMenuItem.Click += new System.EventHandler(this.editMediaFile_Click);
      // 
      // deleteMediaToolStripMenuItem
      // 
      this.deleteMediaToolStripMenuItem.Name = "deleteMediaToolStripMenuItem";
      resources.ApplyResources(this.deleteMediaToolStripMenuItem, "deleteMediaToolStripMenuItem");
      this.deleteMediaToolStripMenuItem.Click += new System.EventHandler(this.deleteMedia_Click);
      // 
      // toolStripMenuItem1
      // 
      this.toolStripMenuItem1.Name = "toolStripMenuItem1";
      resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
      // 
      // linkToPersonToolStripMenuItem
      // 
      this.linkToPersonToolStripMenuItem.Name = "linkToPersonToolStripMenuItem";
      resources.ApplyResources(this.linkToPersonToolStripMenuItem, "linkToPersonToolStripMenuItem");
      this.linkToPersonToolStripMenuItem.Click += new System.EventHandler(this.linkMediaPersonPlace_Click);
      // 
      // linkToSourceToolStripMenuItem
      // 
      this.linkToSourceToolStripMenuItem.Name = "linkToSourceToolStripMenuItem";
      resources.ApplyResources(this.linkToSourceToolStripMenuItem, "linkToSourceToolStripMenuItem");
      this.linkToSourceToolStripMenuItem.Click += new System.EventHandler(this.linkMediaSource_Click);
      // 
      // toolStripMenuItem2
      // 
      this.toolStripMenuItem2.Name = "toolStripMenuItem2";
      resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
      // 
      // refreshThumbnailToolStripMenuItem
      // 
      this.refreshThumbnailToolStripMenuItem.Name = "refreshThumbnailToolStripMenuItem";
      resources.ApplyResources(this.refreshThumbnailToolStripMenuItem, "refreshThumbnailToolStripMenuItem");
      this.refreshThumbnailToolStripMenuItem.Click += new System.EventHandler(this.refreshThumbnail_Click);
      // 
      // lblCaption
      // 
      resources.ApplyResources(this.lblCaption, "lblCaption");
      this.lblCaption.AutoEllipsis = true;
      this.lblCaption.ContextMenuStrip = this.contextMenuStrip;
      this.lblCaption.ForeColor = System.Drawing.SystemColors.ControlText;
      this.lblCaption.Name = "lblCaption";
      this.lblCaption.UseMnemonic = false;
      // 
      // panelMedia
      // 
      this.panelMedia.BackColor = System.Drawing.SystemColors.Control;
      this.panelMedia.Controls.Add(this.infoBottomBorder);
      this.panelMedia.Controls.Add(this.imgMedia);
      this.panelMedia.Controls.Add(this.lblCaption);
      resources.ApplyResources(this.panelMedia, "panelMedia");
      this.panelMedia.Name = "panelMedia";
      // 
      // infoBottomBorder
      // 
      this.infoBottomBorder.BackColor = System.Drawing.SystemColors.AppWorkspace;
      resources.ApplyResources(this.infoBottomBorder, "infoBottomBorder");
      this.infoBottomBorder.Name = "infoBottomBorder";
      // 
      // MediaCollectionEditNavView
      // 
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
      this.Controls.Add(this.contentPanel);
      this.Controls.Add(this.navToolStrip);
      this.Controls.Add(this.panelMedia);
      this.DoubleBuffered = true;
      resources.ApplyResources(this, "$this");
      this.MinimumSize = new System.Drawing.Size(150, 450);
      this.Name = "MediaCollectionEditNavView";
      this.SizeChanged += new System.EventHandler(this.OnSizeChanged);
      this.navToolStrip.ResumeLayout(false);
      this.navToolStrip.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.imgMedia)).EndInit();
      this.contextMenuStrip.ResumeLayout(false);
      this.panelMedia.ResumeLayout(false);
      this.ResumeLayout(false);

    }
    #endregion
  }
}
