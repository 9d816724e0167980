/*
 * Shows one media collection in an embedded media list with a thumbnail-size slider, item and
 * selection counts, a sync icon and folder buttons. The Presenter setter links the presenter to
 * this view and to the inner list. Clicks and Ctrl+F5 are passed to the presenter, and the
 * presenter calls back through the interface methods to update labels, folder buttons and the sync
 * icon. The thumbnail size comes from settings at load time, and the slider and zoom gestures then
 * push it to the list.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using Telerik.WinControls;

using FTM.Data;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;

using MediaSize = FTM.Media.Views.MediaSize;
using Settings = FTM.Shared.Settings;


namespace FTM.UI.MediaModule
{
	/// <summary>
	/// A view that displays the contents of a particular media folder (i.e. Recent Media,
	/// All Photos, My Favorites or Specifically User Created 'groups')
	/// </summary>
	[SmartPart, ToolboxItem(false)]
	public partial class MediaCollectionMediaView : RadControl, IMediaCollectionMediaView
	{
		/// <summary>
		/// Null until the Presenter setter runs; the click handlers and the sync-icon refresh check
		/// for null before using it.
		/// </summary>
		MediaCollectionMediaViewPresenter presenter;
		/// <summary>
		/// Only whether this is null matters: it decides whether picSync is shown.
		/// </summary>
		FtmSyncState _currentSyncState;
		/// <summary>
		/// Latch that limits a zoom gesture to one slider step until the gesture's end event clears
		/// it.
		/// </summary>
		bool _zooming;

		private IContainer components;
		private TrackBar tbarMediaSize;
		private Label lblThumbnailSize;
		private Label lblNumberMediaItems;
		private Panel panelBorder;
		private FTM.Media.Views.MediaListView mediaView;
		private PictureBox picSync;
		private TableLayoutPanel tableLayoutPanel1;
		private TableLayoutPanel tableTopControls;
		private TableLayoutPanel tableBottomControls;
		private ToolTip toolTip1;
		private Label lblSelectedMedia;
		private Button btnGoUpToFolder;
		private Button btnCreateNewFolder;
		private TableLayoutPanel tableFolderControls;
		private TableLayoutPanel tableContent;

		#region Properties
		/// <summary>
		/// Presenter for MVP
		/// </summary>
		[CreateNew]
		public MediaCollectionMediaViewPresenter Presenter
		{
			// View and MediaView are set before the sync icon is refreshed, because
			// showHideSyncCountImage does nothing while presenter is null.
			set
			{
				this.presenter = value;
				this.presenter.View = (IMediaCollectionMediaView)this;
                presenter.MediaView = this.mediaView;

				showHideSyncCountImage();
			}
		}

		/// <summary>
		///Data Source For the Module
		/// </summary>
        [ServiceDependency]
        public IDataService DataService { get; set; }
		#endregion

		#region Constructors
		/// <summary>
		/// Class constructor
		/// </summary>
		public MediaCollectionMediaView()
			: base()
		{
			InitializeComponent();

			SetDisplayColors();

			picSync.Image = GlobalResources.sync_mini;

            btnGoUpToFolder.BackgroundImage = GlobalResources.GoUpButton;
            btnGoUpToFolder.BackgroundImageLayout = ImageLayout.Stretch;

          
            btnCreateNewFolder.BackgroundImage = GlobalResources.NewFolderBtn;
            btnCreateNewFolder.BackgroundImageLayout = ImageLayout.Stretch;
			this.EnableGesture(GestureType.All);
			this.PanGesture += new Telerik.WinControls.PanGestureEventHandler(MediaCollectionMediaView_PanGesture);
			this.ZoomGesture += new ZoomGestureEventHandler(MediaCollectionMediaView_ZoomGesture);
			this.PressAndTapGesture += new Telerik.WinControls.PressAndTapGestureEventHandler(MediaCollectionMediaView_PressAndTapGesture);
			this.picSync.Enabled = true;
            // Hidden at start; CurrentMediaFolderIdChanged only enables or disables it and never
            // makes it visible.
            this.btnCreateNewFolder.Visible = false;
		}

        void MediaCollectionMediaView_PressAndTapGesture(object sender, Telerik.WinControls.PressAndTapGestureEventArgs e)
        {
        }

		void MediaCollectionMediaView_ZoomGesture(object sender, ZoomGestureEventArgs e)
		{
			// The first non-begin event of an unlatched gesture moves the slider one step, clamped
			// to its range; for example, at value 2 a factor of 1.3 gives 3 and 0.8 gives 1. A
			// factor of exactly 1 counts as zooming out.
			if (!e.IsBegin && !_zooming)
			{
				_zooming = true;
				if (e.ZoomFactor > 1)
				{
					tbarMediaSize.Value = Math.Min(tbarMediaSize.Maximum, tbarMediaSize.Value + 1);
				}
				else
				{
					tbarMediaSize.Value = Math.Max(tbarMediaSize.Minimum, tbarMediaSize.Value - 1);
				}
				// Setting Value in code does not raise the TrackBar Scroll event, so the new size
				// is sent to the list directly.
				this.mediaView.ChangeThumbSize((MediaSize)tbarMediaSize.Value);
			}
			else if (e.IsEnd)
			{
				_zooming = false;
			}
		}

		void MediaCollectionMediaView_PanGesture(object sender, Telerik.WinControls.PanGestureEventArgs e)
		{
			mediaView.Pan(e.Offset);
		}

		public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
		{
			// Flags are tested in order, so when both Display and MediaSizeInTabPanel are set,
			// only the colors are refreshed.
			if ((info & ProgramSettingsInfoChanged.SettingsChanged.Display) == ProgramSettingsInfoChanged.SettingsChanged.Display)
			{
				this.SetDisplayColors();
			}
			else if ((info & ProgramSettingsInfoChanged.SettingsChanged.MediaSizeInTabPanel) == ProgramSettingsInfoChanged.SettingsChanged.MediaSizeInTabPanel)
			{
				this.UpdateThumbsize();
			}
		}

        
		#endregion

		#region IMediaCollectionView Members
		/// <summary>
		/// Change the thumbnail size to that specified
		/// </summary>
		/// <param name="size">The new thumbnail size</param>
		public void ChangeThumbsize(MediaSize size)
		{
			// Only moves the slider; because Scroll is not raised, the list's thumbnail size is
			// not changed here.
			tbarMediaSize.Value = (int)size;
		}

		/// <summary>
		/// Sets the thumbnail size slider to the proper size (which is to say, disabled if in readonly mode).
		/// </summary>
		public void UpdateThumbsize()
		{
			// DataService is injected through ServiceDependency and must be set before this runs.
			this.tbarMediaSize.Enabled = !DataService.IsReadOnly;// set slider to enabled if mode is not readonly
		}

		/// <summary>
		/// Updates the media item display to the specified number of items displayed
		/// </summary>
		/// <param name="count">The number of items displayed</param>
		public void UpdateItemCount(int count)
		{
			this.lblNumberMediaItems.Text = string.Format(GlobalStrings.NumberMediaItems, count);
		}

		public void UpdateSelectedItemCount(int count)
		{
			this.lblSelectedMedia.Text = string.Format(GlobalStrings.NumberMediaSelected, count);
		}

        /// <summary>
        /// update the sync count displayed
        /// </summary>
		public void SyncStateChanged()
		{
			this.showHideSyncCountImage();
		}

        public void CurrentMediaFolderIdChanged(int currentFolderId)
        {
            // Folder id 0 is treated as the top level: there, Up is disabled and Create is
            // enabled; any other id reverses both.
            this.btnGoUpToFolder.Enabled = currentFolderId != 0;
            this.btnCreateNewFolder.Enabled = currentFolderId == 0;
        }
		#endregion

		#region Events
		/// <summary>
		/// Event call when this view is inserted into valid dock panel
		/// </summary>
		protected override void OnLoad(Size args)
		{
			// The saved setting is cast straight to MediaSize, and the slider is then synced to
			// the list's size.
			mediaView.ImageSize = (MediaSize)FTM.Shared.Settings.Default.MediaSizeInTabPanel;
			ChangeThumbsize(mediaView.ImageSize);
			base.OnLoad(args);
		}

        protected override bool ProcessCmdKey(ref Message message, Keys keys)
        {
            // Ctrl+F5 asks the presenter to fix media, but the key is still passed to the base
            // class.
            if (keys == (Keys.Control | Keys.F5))
            {
                this.presenter.OnFixMedia();
            }

            return base.ProcessCmdKey(ref message, keys);
        }

		/// <summary>
		/// Properly dispose of all managed resources
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			// The presenter is owned by this view; it is disposed and set to null so later
			// handlers skip it.
			if (disposing)
			{
				if (this.presenter != null)
				{
					this.presenter.Dispose();
					this.presenter = null;
				}
				if (this.components != null)
				{
					this.components.Dispose();
					this.components = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Applies the display colors from the settings.
		/// </summary>
		private void SetDisplayColors()
		{
			this.BackColor = Settings.Default.ControlLightColor;
			this.panelBorder.BackColor = Settings.Default.ControlDarkColor;
		}

		private void tbarMediaSize_Scroll(Object sender, EventArgs args)
		{
			this.mediaView.ChangeThumbSize((MediaSize)tbarMediaSize.Value);
		}

		private void showHideSyncCountImage()
		{
			// With no presenter yet, the icon keeps its current visibility.
			if (this.presenter != null)
			{
				_currentSyncState = this.presenter.GetSyncState();

				if (_currentSyncState == null)
				{
					this.picSync.Visible = false;
				}
				else
				{
					this.picSync.Visible = true;
				}
			}
		}
		#endregion

		private void MediaCollectionMediaView_Enter(object sender, System.EventArgs e)
		{
			this.showHideSyncCountImage();
		}

        private void btnGoUpToFolder_Click(object sender, EventArgs e)
        {
            if (this.presenter != null)
            {
                this.presenter.GoToParentFolder();
            }
        }

        private void btnCreateNewFolder_Click(object sender, EventArgs e)
        {
            if (this.presenter != null)
            {
                this.presenter.CreateNewFolder();
            }
        }

        private void picSync_Click(object sender, EventArgs e)
        {
            if (presenter != null)
            {
                presenter.ShowMediaInfoPanel();
            }
        }

		#region Component Designer generated code
		/// <summary>
		/// Builds a four-row layout: folder buttons on top, then the media list, a border strip,
		/// and a bottom bar with the counts, sync icon and size slider. The slider keeps the
		/// TrackBar default minimum of 0, has a maximum of 4 and starts at 2.
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaCollectionMediaView));
			this.tbarMediaSize = new TrackBar();
			this.lblThumbnailSize = new Label();
			this.lblNumberMediaItems = new Label();
			this.panelBorder = new Panel();
			this.mediaView = new FTM.Media.Views.MediaListView();
			this.picSync = new PictureBox();
			this.tableLayoutPanel1 = new TableLayoutPanel();
			this.lblSelectedMedia = new Label();
			this.tableTopControls = new TableLayoutPanel();
			this.tableFolderControls = new TableLayoutPanel();
			this.btnGoUpToFolder = new Button();
			this.btnCreateNewFolder = new Button();
			this.tableBottomControls = new TableLayoutPanel();
			this.tableContent = new TableLayoutPanel();
			this.toolTip1 = new ToolTip(this.components);
			((ISupportInitialize)(this.tbarMediaSize)).BeginInit();
			((ISupportInitialize)(this.picSync)).BeginInit();
			this.tableLayoutPanel1.SuspendLayout();
			this.tableTopControls.SuspendLayout();
			this.tableFolderControls.SuspendLayout();
			this.tableBottomControls.SuspendLayout();
			this.tableContent.SuspendLayout();
			this.SuspendLayout();
			// 
			// tbarMediaSize
			// 
			resources.ApplyResources(this.tbarMediaSize, "tbarMediaSize");
			this.tbarMediaSize.LargeChange = 1;
			this.tbarMediaSize.Maximum = 4;
			this.tbarMediaSize.Name = "tbarMediaSize";
			this.tbarMediaSize.Value = 2;
			this.tbarMediaSize.Scroll += new EventHandler(this.tbarMediaSize_Scroll);
			// 
			// lblThumbnailSize
			// 
			resources.ApplyResources(this.lblThumbnailSize, "lblThumbnailSize");
			this.lblThumbnailSize.Name = "lblThumbnailSize";
			// 
			// lblNumberMediaItems
			// 
			resources.ApplyResources(this.lblNumberMediaItems, "lblNumberMediaItems");
			this.lblNumberMediaItems.Name = "lblNumberMediaItems";
			// 
			// panelBorder
			// 
			resources.ApplyResources(this.panelBorder, "panelBorder");
			this.panelBorder.Name = "panelBorder";
			// 
			// mediaView
			// 
			this.mediaView.AllowAdd = true;
			this.mediaView.AllowDelete = true;
			this.mediaView.AllowDragBetween = true;
			this.mediaView.AllowDragIn = true;
			this.mediaView.AllowDragMove = true;
			this.mediaView.AllowDragOut = true;
			this.mediaView.AllowDrop = true;
			this.mediaView.AllowDuplicates = false;
			this.mediaView.AllowEdit = true;
			this.mediaView.AllowViewDetails = true;
			this.mediaView.BackColor = SystemColors.Window;
			this.mediaView.ContextMenuOptions = (FTM.Media.Views.MenuOptions)4051;
			resources.ApplyResources(this.mediaView, "mediaView");
			this.mediaView.IgnoreSavedMediaSize = false;
			this.mediaView.ImageSize = (MediaSize)2;
			this.mediaView.IsCollectionView = true;
			this.mediaView.MultipleSelect = true;
			this.mediaView.Name = "mediaView";
			this.mediaView.PublishEvents = true;
			this.mediaView.SelectFirstItem = true;
			this.mediaView.ShowContextMenu = true;
			this.mediaView.ShowDetailsView = true;
			this.mediaView.ShowToolTips = true;
			this.mediaView.ShowUsageInsteadOfUnlink = false;
			// 
			// picSync
			// 
			resources.ApplyResources(this.picSync, "picSync");
			this.picSync.Name = "picSync";
			this.picSync.TabStop = false;
			this.picSync.Click += new EventHandler(this.picSync_Click);
			// 
			// tableLayoutPanel1
			// 
			resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
			this.tableLayoutPanel1.Controls.Add(this.lblNumberMediaItems, 0, 0);
			this.tableLayoutPanel1.Controls.Add(this.picSync, 1, 0);
			this.tableLayoutPanel1.Controls.Add(this.lblSelectedMedia, 2, 0);
			this.tableLayoutPanel1.Name = "tableLayoutPanel1";
			// 
			// lblSelectedMedia
			// 
			resources.ApplyResources(this.lblSelectedMedia, "lblSelectedMedia");
			this.lblSelectedMedia.Name = "lblSelectedMedia";
			// 
			// tableTopControls
			// 
			resources.ApplyResources(this.tableTopControls, "tableTopControls");
			this.tableTopControls.Controls.Add(this.tableFolderControls, 0, 0);
			this.tableTopControls.Name = "tableTopControls";
			// 
			// tableFolderControls
			// 
			resources.ApplyResources(this.tableFolderControls, "tableFolderControls");
			this.tableFolderControls.Controls.Add(this.btnGoUpToFolder, 0, 0);
			this.tableFolderControls.Controls.Add(this.btnCreateNewFolder, 1, 0);
			this.tableFolderControls.Name = "tableFolderControls";
			// 
			// btnGoUpToFolder
			// 
			resources.ApplyResources(this.btnGoUpToFolder, "btnGoUpToFolder");
			this.btnGoUpToFolder.Name = "btnGoUpToFolder";
			this.btnGoUpToFolder.TabStop = false;
			this.btnGoUpToFolder.Click += new EventHandler(this.btnGoUpToFolder_Click);
			// 
			// btnCreateNewFolder
			// 
			resources.ApplyResources(this.btnCreateNewFolder, "btnCreateNewFolder");
			this.btnCreateNewFolder.Name = "btnCreateNewFolder";
			this.btnCreateNewFolder.TabStop = false;
			this.btnCreateNewFolder.Click += new EventHandler(this.btnCreateNewFolder_Click);
			// 
			// tableBottomControls
			// 
			resources.ApplyResources(this.tableBottomControls, "tableBottomControls");
			this.tableBottomControls.Controls.Add(this.tableLayoutPanel1, 0, 0);
			this.tableBottomControls.Controls.Add(this.lblThumbnailSize, 1, 0);
			this.tableBottomControls.Controls.Add(this.tbarMediaSize, 2, 0);
			this.tableBottomControls.Name = "tableBottomControls";
			// 
			// tableContent
			// 
			resources.ApplyResources(this.tableContent, "tableContent");
			this.tableContent.Controls.Add(this.tableTopControls, 0, 0);
			this.tableContent.Controls.Add(this.mediaView, 0, 1);
			this.tableContent.Controls.Add(this.panelBorder, 0, 2);
			this.tableContent.Controls.Add(this.tableBottomControls, 0, 3);
			this.tableContent.Name = "tableContent";
			// 
			// toolTip1
			// 
			this.toolTip1.AutoPopDelay = 8000;
			this.toolTip1.InitialDelay = 500;
			this.toolTip1.ReshowDelay = 100;
			// 
			// MediaCollectionMediaView
			// 
			this.Controls.Add(this.tableContent);
			resources.ApplyResources(this, "$this");
			this.Enter += new EventHandler(this.MediaCollectionMediaView_Enter);
			((ISupportInitialize)(this.tbarMediaSize)).EndInit();
			((ISupportInitialize)(this.picSync)).EndInit();
			this.tableLayoutPanel1.ResumeLayout(false);
			this.tableLayoutPanel1.PerformLayout();
			this.tableTopControls.ResumeLayout(false);
			this.tableTopControls.PerformLayout();
			this.tableFolderControls.ResumeLayout(false);
			this.tableFolderControls.PerformLayout();
			this.tableBottomControls.ResumeLayout(false);
			this.tableContent.ResumeLayout(false);
			this.tableContent.PerformLayout();
			this.ResumeLayout(false);
		}
		#endregion

	}
}
