/*
 * Shows a media collection in a MediaListView, with a trackbar for thumbnail size, labels for
 * total and selected item counts, and a clickable sync image. The CompositeUI framework injects
 * the presenter through its setter, which links the presenter to this view and to the inner list
 * and then refreshes the sync image. At load, the saved size setting goes to the list and the
 * trackbar. After that, trackbar scrolls and zoom gestures push new sizes to the list. Preference
 * changes either recolor the control or re-check whether the trackbar is enabled.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Media.Views;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using Telerik.WinControls;

namespace FTM.UI.MediaModule
{
    [SmartPart]
    [ToolboxItem(false)]
    public class MediaCollectionMediaView : RadControl, IMediaCollectionMediaView
    {
        #region Properties

        private MediaCollectionMediaViewPresenter presenter;

        [CreateNew]
        public MediaCollectionMediaViewPresenter Presenter
        {
            set
            {
                presenter = value;
                // The view and list are assigned before showHideSyncCountImage so that the
                // presenter is fully wired when GetSyncState is called. mediaView already exists
                // here because the constructor has run InitializeComponent.
                presenter.View = this;

                presenter.MediaView = mediaView;
                showHideSyncCountImage();
            }
        }

        [ServiceDependency]
        public IDataService DataService { get; set; }

        private FtmSyncState _currentSyncState;
        private bool _zooming = false;

        #endregion

        #region Controls

        private IContainer components;
        private TrackBar tbarMediaSize;
        private Label lblThumbnailSize;
        private Label lblNumberMediaItems;
        private Panel panelBorder;
        private MediaListView mediaView;
        private PictureBox picSync;
        private TableLayoutPanel tableLayoutPanel1;
        private ToolTip toolTip1;
        private Label lblSelectedMedia;

        #endregion

        public MediaCollectionMediaView()
        {
            InitializeComponent();

            // SetDisplayColors needs panelBorder, so it must run after InitializeComponent.
            SetDisplayColors();

            picSync.Image = GlobalResources.sync_mini;
            // This runs after InitializeComponent, so this tooltip replaces the resource tooltip
            // the designer set on picSync.
            toolTip1.SetToolTip(picSync, GlobalStrings.MediaCountMayNotMatchTheMediaCountInYourLinkedOnlineTree);

            // Enable gestures
            EnableGesture(GestureType.All);
            PanGesture += MediaCollectionMediaView_PanGesture;
            ZoomGesture += MediaCollectionMediaView_ZoomGesture;
            PressAndTapGesture += MediaCollectionMediaView_PressAndTapGesture;
            picSync.Enabled = true;
        }


        #region GestureHandling

        private void MediaCollectionMediaView_PressAndTapGesture(object sender, PressAndTapGestureEventArgs e)
        {
        }

        private void MediaCollectionMediaView_ZoomGesture(object sender, ZoomGestureEventArgs e)
        {
            // Only the first non-begin event of a gesture moves the trackbar, by one step clamped
            // to its range. For example, Value 2 with ZoomFactor 1.3 becomes 3, ZoomFactor 0.8
            // gives 1, and at 4 it stays 4. Later events are ignored until IsEnd clears the flag.
            if (!e.IsBegin && !_zooming)
            {
                _zooming = true;
                tbarMediaSize.Value = e.ZoomFactor > 1
                    ? Math.Min(tbarMediaSize.Maximum, tbarMediaSize.Value + 1)
                    : Math.Max(tbarMediaSize.Minimum, tbarMediaSize.Value - 1);
                // Setting Value in code does not raise the trackbar's Scroll event, so the list is
                // resized explicitly here.
                mediaView.ChangeThumbSize((MediaSize)tbarMediaSize.Value);
                return;
            }

            if (e.IsEnd)
            {
                _zooming = false;
            }
        }

        private void MediaCollectionMediaView_PanGesture(object sender, PanGestureEventArgs e)
        {
            mediaView.Pan(e.Offset);
        }

        #endregion


        #region IMediaCollectionMediaView implementation

        public void PreferencesChanged(SettingsChanged info)
        {
            // SettingsChanged is tested as flags. A colour change returns early, so when both
            // flags are set the thumbnail check is skipped.
            if ((info & SettingsChanged.ColorScheme) != 0)
            {
                SetDisplayColors();
                return;
            }

            if ((info & SettingsChanged.MediaSize) != 0)
            {
                UpdateThumbsize();
            }
        }

        public void ChangeThumbsize(MediaSize size)
        {
            // Only the trackbar moves; the list is not resized. The cast value must lie within the
            // trackbar's Minimum to Maximum, or setting Value throws.
            tbarMediaSize.Value = (int)size;
        }

        public void UpdateThumbsize()
        {
            // This only enables or disables the trackbar according to the data service's read-only
            // state.
            tbarMediaSize.Enabled = !DataService.IsReadOnly;
        }

        public void UpdateItemCount(int count)
        {
            lblNumberMediaItems.Text = string.Format(GlobalStrings.NumberMediaItems, count);
        }

        public void UpdateSelectedItemCount(int count)
        {
            lblSelectedMedia.Text = string.Format(GlobalStrings.NumberMediaSelected, count);
        }

        public void SyncStateChanged()
        {
            showHideSyncCountImage();
        }

        #endregion


        #region Private methods

        protected override void OnLoad(Size args)
        {
            // The saved size is applied to the list first and then mirrored on the trackbar, both
            // before the base load runs.
            mediaView.ImageSize = (MediaSize)Settings.Default.MediaSizeInTabPanel;
            ChangeThumbsize(mediaView.ImageSize);

            base.OnLoad(args);
        }

        protected override bool ProcessCmdKey(ref Message message, Keys keys)
        {
            // Ctrl+F5 asks the presenter to fix media. The key is still passed to the base handler
            // rather than being consumed.
            if (keys == (Keys.F5 | Keys.Control))
            {
                presenter.OnFixMedia();
            }

            return base.ProcessCmdKey(ref message, keys);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                // The view owns the presenter. Nulling it makes later calls to
                // showHideSyncCountImage and picSync_Click do nothing.
                if (presenter != null)
                {
                    presenter.Dispose();
                    presenter = null;
                }

                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        private void SetDisplayColors()
        {
            BackColor = Settings.Default.ControlLightColor;
            panelBorder.BackColor = Settings.Default.ControlDarkColor;
        }

        private void tbarMediaSize_Scroll(object sender, EventArgs args)
        {
            mediaView.ChangeThumbSize((MediaSize)tbarMediaSize.Value);
        }

        private void showHideSyncCountImage()
        {
            if (presenter != null)
            {
                // The image is visible only when the presenter reports a sync state. With no
                // presenter, visibility stays as it was.
                _currentSyncState = presenter.GetSyncState();

                if (_currentSyncState == null)
                {
                    picSync.Visible = false;
                }
                else
                {
                    picSync.Visible = true;
                }
            }
        }

        private void MediaCollectionMediaView_Enter(object sender, EventArgs e)
        {
            showHideSyncCountImage();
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
        /// Maximum 4 with the default Minimum of 0 gives five positions, and each position is cast
        /// directly to MediaSize.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaCollectionMediaView));
            this.tbarMediaSize = new TrackBar();
            this.lblThumbnailSize = new Label();
            this.lblNumberMediaItems = new Label();
            this.panelBorder = new Panel();
            this.mediaView = new MediaListView();
            this.picSync = new PictureBox();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.toolTip1 = new ToolTip(this.components);
            this.lblSelectedMedia = new Label();
            ((ISupportInitialize)(this.tbarMediaSize)).BeginInit();
            ((ISupportInitialize)(this.picSync)).BeginInit();
            this.tableLayoutPanel1.SuspendLayout();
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
            resources.ApplyResources(this.mediaView, "mediaView");
            this.mediaView.ContextMenuOptions = (MenuOptions)2003;
            this.mediaView.IgnoreSavedMediaSize = false;
            this.mediaView.ImageSize = MediaSize.Medium;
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
            this.picSync.Cursor = Cursors.Hand;
            this.picSync.Name = "picSync";
            this.picSync.TabStop = false;
            this.toolTip1.SetToolTip(this.picSync, resources.GetString("picSync.ToolTip"));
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
            // toolTip1
            // 
            this.toolTip1.AutoPopDelay = 8000;
            this.toolTip1.InitialDelay = 500;
            this.toolTip1.ReshowDelay = 100;
            // 
            // lblSelectedMedia
            // 
            resources.ApplyResources(this.lblSelectedMedia, "lblSelectedMedia");
            this.lblSelectedMedia.Name = "lblSelectedMedia";
            // 
            // MediaCollectionMediaView
            // 
            this.Controls.Add(this.tableLayoutPanel1);
            this.Controls.Add(this.mediaView);
            this.Controls.Add(this.panelBorder);
            this.Controls.Add(this.lblThumbnailSize);
            this.Controls.Add(this.tbarMediaSize);
            this.Name = "MediaCollectionMediaView";
            resources.ApplyResources(this, "$this");
            this.Enter += new EventHandler(this.MediaCollectionMediaView_Enter);
            ((ISupportInitialize)(this.tbarMediaSize)).EndInit();
            ((ISupportInitialize)(this.picSync)).EndInit();
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
