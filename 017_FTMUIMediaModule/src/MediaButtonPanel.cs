/*
 * Builds the media view's button strip, with Add, Delete, Print and Share buttons. Add, Print and
 * Share drop down context menus, and each menu choice is forwarded to the injected
 * MediaButtonPanelPresenter. UpdateButtonState recomputes enabled and visible states whenever the
 * presenter is assigned, preferences change, the control becomes visible or a menu finishes
 * opening. Menu items that depend on the current selection are set in the shared Opening handler
 * instead, and UpdateButtonState skips them so its later run keeps those values. The presenter
 * must be assigned before any state update, because those paths read it without a null check.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.MediaModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public class MediaButtonPanel : UserControl, IMediaButtonPanel
    {
        #region private members.
       
        /// <summary>
        /// Assigned by the Presenter setter and null until then. UpdateButtonState, the Opening
        /// handler and every menu handler dereference it.
        /// </summary>
        private MediaButtonPanelPresenter _presenter;
        private IContainer components;
        /// <summary>
        /// Hosts the actual buttons and their image list. The constructor wires handlers, tooltips
        /// and icons onto it once InitializeComponent has created it.
        /// </summary>
        public ButtonPanel _MediaButtonPanel;
        private ContextMenuStrip contextMenuStripPrint;
        private ToolStripMenuItem printMediaItemReportToolStripMenuItem;
        private ToolStripMenuItem printMediaUsageReportToolStripMenuItem;
        private ContextMenuStrip contextMenuStripShare;
        private ToolStripMenuItem uploadToFenberacomToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem1;
        private ToolStripMenuItem exportMediaItemReportToolStripMenuItem;
        private ToolStripMenuItem exportMediaUsageReportToolStripMenuItem;
        private ToolStripSeparator toolStripMenuItem2;
        private ToolStripMenuItem sendMediaItemReportToolStripMenuItem;
        private ToolStripMenuItem sendMediaUsageReportToolStripMenuItem;
        private ContextMenuStrip contextMenuStripAdd;
        private ToolStripMenuItem addMediaToolStripMenuItem;
        private ToolStripMenuItem scanMediaToolStripMenuItem;
        private ToolStripMenuItem printMediaItemToolStripMenuItem;
        private ToolTip toolTip;
        private ToolStripMenuItem typeANewStoryToolStripMenuItem;
        private ToolStripMenuItem printMediaErrorReportToolStripMenuItem;
        private ToolStripMenuItem sendMediaErrorReportToolStripMenuItem;
        private ToolStripMenuItem exportMediaErrorReportToolStripMenuItem;
        private ToolStripMenuItem importFromAlbumWALKGalleryToolStripMenuItem;
        private ToolStripMenuItem createFolderMenuItem;
        /// <summary>
        /// Enabled only while the presenter has a selected album. UpdateButtonState is the only
        /// code here that touches it.
        /// </summary>
        private readonly Button _awPlayButton = new Button();
        #endregion

        #region constructors
        public MediaButtonPanel()
        {
        
            // Must run first, because every control field used below stays null until the designer
            // code creates it.
            InitializeComponent();

            //Hook up theapp buttons
            this._MediaButtonPanel.buttonAdd.Click += buttonAdd_Click;
            this._MediaButtonPanel.buttonDelete.Click += buttonDelete_Click;

            this.toolTip.SetToolTip(this._MediaButtonPanel.buttonAdd, GlobalStrings.AddMedia);
            this.toolTip.SetToolTip(this._MediaButtonPanel.buttonDelete, GlobalStrings.DeleteMedia);
            this.toolTip.SetToolTip(this._MediaButtonPanel.buttonPrint, GlobalStrings.Print);
            this.toolTip.SetToolTip(this._MediaButtonPanel.buttonShare, GlobalStrings.Share);

            // The order of these Add calls fixes the indices noted beside them. buttonAdd,
            // buttonDelete and the Load handler (2/5 for print, 3/6 for share) refer to those
            // numbers, so inserting an image shifts every later index.
            this._MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.artifact_add_large); //0
            this._MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.artifact_delete_large); //1
            this._MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_print); //2
            this._MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_share); //3
            this._MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.lpane_index); //4
            this._MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_print_disabled); //5
            this._MediaButtonPanel.imageListButtonPanel.Images.Add(GlobalResources.tb_share_disabled); //6

            this._MediaButtonPanel.buttonAdd.ImageIndex = 0;
            // Attaching the menu here lets buttonAdd_Click reach it through the button's
            // ContextMenuStrip property; Print and Share follow the same pattern below.
            this._MediaButtonPanel.buttonAdd.ContextMenuStrip = contextMenuStripAdd;
            this._MediaButtonPanel.buttonDelete.ImageIndex = 1;

            this._MediaButtonPanel.buttonPrint.ContextMenuStrip = contextMenuStripPrint;
            this._MediaButtonPanel.buttonShare.ContextMenuStrip = contextMenuStripShare;
            this._MediaButtonPanel.buttonColors.Visible = false;
            // Runs after InitializeComponent, so the configured panel colour replaces the fixed
            // designer BackColor.
            SetDisplayColors();

            this._MediaButtonPanel.buttonPrint.Click += this.buttonPrint_Click;
            this._MediaButtonPanel.buttonShare.Click += this.buttonShare_Click;

            // The upload item and its separator stay hidden. UpdateButtonState later changes the
            // item's Enabled state but never its visibility.
            this.uploadToFenberacomToolStripMenuItem.Visible = false;
            this.toolStripMenuItem1.Visible = false;
            
        }
        #endregion

        /// <summary>
        /// Opens the print menu just under the button's left edge, with coordinates relative to the
        /// ButtonPanel passed to Show.
        /// </summary>
        private void buttonPrint_Click(object sender, EventArgs e)
        {
            _MediaButtonPanel.buttonPrint.ContextMenuStrip.Show(this._MediaButtonPanel, //this is the the parent so we don't get in a weird spot on screen
                new Point(_MediaButtonPanel.buttonPrint.Left,
                _MediaButtonPanel.buttonPrint.Bottom),
                ToolStripDropDownDirection.BelowRight);
        }

        private void buttonShare_Click(object sender, EventArgs e)
        {
            _MediaButtonPanel.buttonShare.ContextMenuStrip.Show(this._MediaButtonPanel, //this is the the parent so we don't get in a weird spot on screen
                new Point(_MediaButtonPanel.buttonShare.Left,
                _MediaButtonPanel.buttonShare.Bottom),
                ToolStripDropDownDirection.BelowRight);
        }

        #region IButtonPanel methods

        /// <summary>
        /// ColorsAndFont is tested as a flag bit, so recolouring happens only when that bit is set
        /// in info. Button state is refreshed for every change.
        /// </summary>
        void IMediaButtonPanel.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.ColorsAndFont) != 0)
            {
                SetDisplayColors();
            }

            UpdateButtonState();
        }

        /// <summary>
        /// Reads the presenter, its root work item and the data service, so it needs the Presenter
        /// setter to have run first.
        /// </summary>
        public void UpdateButtonState()
        {
            this.contextMenuStripPrint.Enabled = true;

            // Shown unless the OpenAlbumWalkGallery command reports Unavailable, so any other
            // status keeps it visible. Whether it is enabled is decided separately by the
            // presenter.
            this.importFromAlbumWALKGalleryToolStripMenuItem.Visible = (_presenter.WorkItem.RootWorkItem.Commands["OpenAlbumWalkGallery"].Status != Microsoft.Practices.CompositeUI.Commands.CommandStatus.Unavailable);
            this.importFromAlbumWALKGalleryToolStripMenuItem.Enabled = _presenter.CanDownloadAWALKFromTV();
            foreach (var it in  this.contextMenuStripShare.Items)
            {
                if (it == uploadToFenberacomToolStripMenuItem)
                {
                    // Upload is enabled only while the sync service reports no current state
                    // (null).
                    var syncState = _presenter.WorkItem.RootWorkItem.Services.Get<FTM.Shared.Services.ISyncService>(true).GetCurrentState();
                    ((ToolStripItem)it).Enabled = (syncState == null);
                    continue;
                }
                // These four depend on the selection and were already set by
                // contextMenuStrip_Opening; skipping them keeps those values when Opened calls
                // this method right afterwards. The error-report items and separators fall through
                // and are always enabled.
                if ((it == sendMediaItemReportToolStripMenuItem) || (it == exportMediaItemReportToolStripMenuItem) ||
                    (it == sendMediaUsageReportToolStripMenuItem) || (it == exportMediaUsageReportToolStripMenuItem))
                    continue;
                ((ToolStripItem)it).Enabled = true;

            }
            
            _MediaButtonPanel.buttonAdd.Enabled = !_presenter.DataService.IsReadOnly;
            // Delete needs both a writable data service and a media selection.
            _MediaButtonPanel.buttonDelete.Enabled = (!_presenter.DataService.IsReadOnly && _presenter.HasSelectedMedia);
            _awPlayButton.Enabled = _presenter.SelectedAlbum != null;
        }
        /// <summary>
        /// Paints the host, the button panel and its four visible buttons with the configured panel
        /// background.
        /// </summary>
        private void SetDisplayColors()
        {
           
            this.BackColor = Settings.Default.BackgroundPanel;
            this._MediaButtonPanel.BackColor = Settings.Default.BackgroundPanel;
            this._MediaButtonPanel.buttonAdd.BackColor = Settings.Default.BackgroundPanel;
            this._MediaButtonPanel.buttonDelete.BackColor = Settings.Default.BackgroundPanel;
            this._MediaButtonPanel.buttonPrint.BackColor = Settings.Default.BackgroundPanel;
            this._MediaButtonPanel.buttonShare.BackColor = Settings.Default.BackgroundPanel;
        }

        #endregion

        #region public members

        /// <summary>
        /// CreateNew has ObjectBuilder build a fresh presenter and inject it here. The setter links
        /// the view back to the presenter and binds createFolderMenuItem's Click to the
        /// MediaCreateFolder command. Only then does it refresh state, since UpdateButtonState
        /// needs the presenter.
        /// </summary>
        [Microsoft.Practices.ObjectBuilder.CreateNew]
        public MediaButtonPanelPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                _presenter.WorkItem.RootWorkItem.Commands["MediaCreateFolder"].AddInvoker(createFolderMenuItem, "Click");
                UpdateButtonState();

            }
        }
        #endregion

        #region private event handlers

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            _MediaButtonPanel.buttonAdd.ContextMenuStrip.Show(this._MediaButtonPanel, //this is the the parent so we don't get in a weird spot on screen
                new Point(_MediaButtonPanel.buttonAdd.Left,
                _MediaButtonPanel.buttonAdd.Bottom),
                ToolStripDropDownDirection.BelowRight);
        }

        /// <summary>
        /// No menu is needed here; the button is enabled only when UpdateButtonState found a
        /// selection in writable data.
        /// </summary>
        private void buttonDelete_Click(object sender, EventArgs e)
        {
            _presenter.DeleteMediaObject();
        }

        /// <summary>
        /// Picks the normal or disabled print and share icon from the buttons' Enabled state once,
        /// at load. Later Enabled changes do not swap the icon here.
        /// </summary>
        private void _MediaButtonPanel_Load(object sender, EventArgs e)
        {
           _MediaButtonPanel.buttonPrint.ImageIndex = _MediaButtonPanel.buttonPrint.Enabled? 2 : 5;
            _MediaButtonPanel.buttonShare.ImageIndex = _MediaButtonPanel.buttonShare.Enabled ? 3 : 6;

        }

        private void printMediaItemToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.PrintMediaItem();
        }

        private void printMediaItemReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.PrintMediaItemReport();
        }

        private void printMediaUsageReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.PrintMediaUsageReport();
        }

        private void sendMediaItemReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The boolean selects sending (true) or exporting (false) of the same report; the
            // export handlers pass false.
            _presenter.ShareMediaItemReport(true);
        }

        private void sendMediaUsageReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaUsageReport(true);
        }

        private void exportMediaItemReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaItemReport(false);
        }

        private void exportMediaUsageReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaUsageReport(false);
        }
        private void uploadToFenberacomToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.UploadToFenbera();
        }

        private void addMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShowAddMediaDialog();
        }

        private void scanMediaToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShowScanImageDialog();
        }

        private void importFromAlbumWALKGalleryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ImportAlbumWALKFromTV();
        }

        /// <summary>
        /// Shared Opening handler for all three menus, told apart by sender. The Add menu is
        /// cancelled outright while the data service is read-only.
        /// </summary>
        private void contextMenuStrip_Opening(object sender, CancelEventArgs e)
        {
            if (sender == contextMenuStripAdd)
            {
                e.Cancel = _presenter.DataService.IsReadOnly;
                return;
            }

            var selected = _presenter.HasSelectedMedia;
            // A null SelectedMedia counts as zero items with no tap file. For example, two
            // selected items give multiple = true and disable both single-item print entries. One
            // selected file for which ImageUtils.IsTap is true disables only direct printing and
            // leaves the item report enabled.
            var multiple = selected && (1 < (_presenter.SelectedMedia?.Count ?? 0));
            var hasTap = _presenter.SelectedMedia?.Any(b=> ImageUtils.IsTap(b.Filename))??false;
            var media = _presenter.HasMedia;

            if (sender == contextMenuStripPrint)
            {
                printMediaItemToolStripMenuItem.Enabled = selected && !multiple && !hasTap;
                printMediaItemReportToolStripMenuItem.Enabled = selected && !multiple;
                // Usage reports need only some media to exist, not a selection.
                printMediaUsageReportToolStripMenuItem.Enabled = media;
            }
            else if (sender == contextMenuStripShare)
            {
                // The chained assignment keeps the send and export entries of each report in step.
                sendMediaItemReportToolStripMenuItem.Enabled = exportMediaItemReportToolStripMenuItem.Enabled = selected && !multiple;
                sendMediaUsageReportToolStripMenuItem.Enabled = exportMediaUsageReportToolStripMenuItem.Enabled = media;
            }
        }

        private void contextMenuStrip_Opened(object sender, EventArgs e)
        {
            //Since state maintained by the app and the UpdateButtonState get called on entry.  This is what the UpdateButtonState is called here.
            this.UpdateButtonState();
        }

        private void typeANewStoryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.LaunchStoryDialog();
        }

        /// <summary>
        /// Refreshes on becoming visible so that changes made while hidden are picked up; hiding
        /// does nothing.
        /// </summary>
        private void MediaButtonPanel_VisibleChanged(object sender, EventArgs e)
        {
            if (this.Visible)
            {
                this.UpdateButtonState();
            }
        }

        private void printMediaErrorReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
             _presenter.PrintMediaErrorReport();
        }

        private void sendMediaErrorReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaErrorReport(true);
        }

        private void exportMediaErrorReportToolStripMenuItem_Click(object sender, EventArgs e)
        {
            _presenter.ShareMediaErrorReport(false);
        }

        #endregion
        /// <summary>
        /// Disposes the injected presenter along with the control, then the components container,
        /// which owns the three context menus and the tooltip created with it.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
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

        #region Component Designer generated code

        /// <summary>
        /// Builds the menus, applies localized resources and hooks each menu's Opening and Opened
        /// events to the shared handlers. The fixed panel BackColor set here is replaced by
        /// SetDisplayColors, and createFolderMenuItem starts hidden.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(MediaButtonPanel));
            this._MediaButtonPanel = new ButtonPanel();
            this.contextMenuStripPrint = new ContextMenuStrip(this.components);
            this.printMediaItemToolStripMenuItem = new ToolStripMenuItem();
            this.printMediaItemReportToolStripMenuItem = new ToolStripMenuItem();
            this.printMediaUsageReportToolStripMenuItem = new ToolStripMenuItem();
            this.printMediaErrorReportToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStripShare = new ContextMenuStrip(this.components);
            this.uploadToFenberacomToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem1 = new ToolStripSeparator();
            this.sendMediaItemReportToolStripMenuItem = new ToolStripMenuItem();
            this.sendMediaUsageReportToolStripMenuItem = new ToolStripMenuItem();
            this.sendMediaErrorReportToolStripMenuItem = new ToolStripMenuItem();
            this.toolStripMenuItem2 = new ToolStripSeparator();
            this.exportMediaItemReportToolStripMenuItem = new ToolStripMenuItem();
            this.exportMediaUsageReportToolStripMenuItem = new ToolStripMenuItem();
            this.exportMediaErrorReportToolStripMenuItem = new ToolStripMenuItem();
            this.contextMenuStripAdd = new ContextMenuStrip(this.components);
            this.addMediaToolStripMenuItem = new ToolStripMenuItem();
            this.typeANewStoryToolStripMenuItem = new ToolStripMenuItem();
            this.scanMediaToolStripMenuItem = new ToolStripMenuItem();
            this.importFromAlbumWALKGalleryToolStripMenuItem = new ToolStripMenuItem();
            this.toolTip = new ToolTip(this.components);
            this.createFolderMenuItem = new ToolStripMenuItem();
            this.contextMenuStripPrint.SuspendLayout();
            this.contextMenuStripShare.SuspendLayout();
            this.contextMenuStripAdd.SuspendLayout();
            this.SuspendLayout();
            // 
            // _MediaButtonPanel
            // 
            this._MediaButtonPanel.BackColor = Color.FromArgb(230, 228, 208);
            resources.ApplyResources(this._MediaButtonPanel, "_MediaButtonPanel");
            this._MediaButtonPanel.Name = "_MediaButtonPanel";
            this._MediaButtonPanel.Load += new EventHandler(this._MediaButtonPanel_Load);
            // 
            // contextMenuStripPrint
            // 
            this.contextMenuStripPrint.Items.AddRange(new ToolStripItem[] {
            this.printMediaItemToolStripMenuItem,
            this.printMediaItemReportToolStripMenuItem,
            this.printMediaUsageReportToolStripMenuItem,
            this.printMediaErrorReportToolStripMenuItem});
            this.contextMenuStripPrint.Name = "contextMenuStripPrint";
            resources.ApplyResources(this.contextMenuStripPrint, "contextMenuStripPrint");
            this.contextMenuStripPrint.Opening += new CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStripPrint.Opened += new EventHandler(this.contextMenuStrip_Opened);
            // 
            // printMediaItemToolStripMenuItem
            // 
            this.printMediaItemToolStripMenuItem.Name = "printMediaItemToolStripMenuItem";
            resources.ApplyResources(this.printMediaItemToolStripMenuItem, "printMediaItemToolStripMenuItem");
            this.printMediaItemToolStripMenuItem.Click += new EventHandler(this.printMediaItemToolStripMenuItem_Click);
            // 
            // printMediaItemReportToolStripMenuItem
            // 
            this.printMediaItemReportToolStripMenuItem.Name = "printMediaItemReportToolStripMenuItem";
            resources.ApplyResources(this.printMediaItemReportToolStripMenuItem, "printMediaItemReportToolStripMenuItem");
            this.printMediaItemReportToolStripMenuItem.Click += new EventHandler(this.printMediaItemReportToolStripMenuItem_Click);
            // 
            // printMediaUsageReportToolStripMenuItem
            // 
            this.printMediaUsageReportToolStripMenuItem.Name = "printMediaUsageReportToolStripMenuItem";
            resources.ApplyResources(this.printMediaUsageReportToolStripMenuItem, "printMediaUsageReportToolStripMenuItem");
            this.printMediaUsageReportToolStripMenuItem.Click += new EventHandler(this.printMediaUsageReportToolStripMenuItem_Click);
            // 
            // printMediaErrorReportToolStripMenuItem
            // 
            this.printMediaErrorReportToolStripMenuItem.Name = "printMediaErrorReportToolStripMenuItem";
            resources.ApplyResources(this.printMediaErrorReportToolStripMenuItem, "printMediaErrorReportToolStripMenuItem");
            this.printMediaErrorReportToolStripMenuItem.Click += new EventHandler(this.printMediaErrorReportToolStripMenuItem_Click);
            // 
            // contextMenuStripShare
            // 
            this.contextMenuStripShare.Items.AddRange(new ToolStripItem[] {
            this.uploadToFenberacomToolStripMenuItem,
            this.toolStripMenuItem1,
            this.sendMediaItemReportToolStripMenuItem,
            this.sendMediaUsageReportToolStripMenuItem,
            this.sendMediaErrorReportToolStripMenuItem,
            this.toolStripMenuItem2,
            this.exportMediaItemReportToolStripMenuItem,
            this.exportMediaUsageReportToolStripMenuItem,
            this.exportMediaErrorReportToolStripMenuItem});
            this.contextMenuStripShare.Name = "contextMenuStripShare";
            resources.ApplyResources(this.contextMenuStripShare, "contextMenuStripShare");
            this.contextMenuStripShare.Opening += new CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStripShare.Opened += new EventHandler(this.contextMenuStrip_Opened);
            // 
            // uploadToFenberacomToolStripMenuItem
            // 
            this.uploadToFenberacomToolStripMenuItem.Name = "uploadToFenberacomToolStripMenuItem";
            resources.ApplyResources(this.uploadToFenberacomToolStripMenuItem, "uploadToFenberacomToolStripMenuItem");
            this.uploadToFenberacomToolStripMenuItem.Click += new EventHandler(this.uploadToFenberacomToolStripMenuItem_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // sendMediaItemReportToolStripMenuItem
            // 
            this.sendMediaItemReportToolStripMenuItem.Name = "sendMediaItemReportToolStripMenuItem";
            resources.ApplyResources(this.sendMediaItemReportToolStripMenuItem, "sendMediaItemReportToolStripMenuItem");
            this.sendMediaItemReportToolStripMenuItem.Click += new EventHandler(this.sendMediaItemReportToolStripMenuItem_Click);
            // 
            // sendMediaUsageReportToolStripMenuItem
            // 
            this.sendMediaUsageReportToolStripMenuItem.Name = "sendMediaUsageReportToolStripMenuItem";
            resources.ApplyResources(this.sendMediaUsageReportToolStripMenuItem, "sendMediaUsageReportToolStripMenuItem");
            this.sendMediaUsageReportToolStripMenuItem.Click += new EventHandler(this.sendMediaUsageReportToolStripMenuItem_Click);
            // 
            // sendMediaErrorReportToolStripMenuItem
            // 
            this.sendMediaErrorReportToolStripMenuItem.Name = "sendMediaErrorReportToolStripMenuItem";
            resources.ApplyResources(this.sendMediaErrorReportToolStripMenuItem, "sendMediaErrorReportToolStripMenuItem");
            this.sendMediaErrorReportToolStripMenuItem.Click += new EventHandler(this.sendMediaErrorReportToolStripMenuItem_Click);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // exportMediaItemReportToolStripMenuItem
            // 
            this.exportMediaItemReportToolStripMenuItem.Name = "exportMediaItemReportToolStripMenuItem";
            resources.ApplyResources(this.exportMediaItemReportToolStripMenuItem, "exportMediaItemReportToolStripMenuItem");
            this.exportMediaItemReportToolStripMenuItem.Click += new EventHandler(this.exportMediaItemReportToolStripMenuItem_Click);
            // 
            // exportMediaUsageReportToolStripMenuItem
            // 
            this.exportMediaUsageReportToolStripMenuItem.Name = "exportMediaUsageReportToolStripMenuItem";
            resources.ApplyResources(this.exportMediaUsageReportToolStripMenuItem, "exportMediaUsageReportToolStripMenuItem");
            this.exportMediaUsageReportToolStripMenuItem.Click += new EventHandler(this.exportMediaUsageReportToolStripMenuItem_Click);
            // 
            // exportMediaErrorReportToolStripMenuItem
            // 
            this.exportMediaErrorReportToolStripMenuItem.Name = "exportMediaErrorReportToolStripMenuItem";
            resources.ApplyResources(this.exportMediaErrorReportToolStripMenuItem, "exportMediaErrorReportToolStripMenuItem");
            this.exportMediaErrorReportToolStripMenuItem.Click += new EventHandler(this.exportMediaErrorReportToolStripMenuItem_Click);
            // 
            // contextMenuStripAdd
            // 
            this.contextMenuStripAdd.Items.AddRange(new ToolStripItem[] {
            this.addMediaToolStripMenuItem,
            this.typeANewStoryToolStripMenuItem,
            this.createFolderMenuItem,
            this.scanMediaToolStripMenuItem,
            this.importFromAlbumWALKGalleryToolStripMenuItem});
            this.contextMenuStripAdd.Name = "contextMenuStripAdd";
            resources.ApplyResources(this.contextMenuStripAdd, "contextMenuStripAdd");
            this.contextMenuStripAdd.Opening += new CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStripAdd.Opened += new EventHandler(this.contextMenuStrip_Opened);
            // 
            // addMediaToolStripMenuItem
            // 
            this.addMediaToolStripMenuItem.Name = "addMediaToolStripMenuItem";
            resources.ApplyResources(this.addMediaToolStripMenuItem, "addMediaToolStripMenuItem");
            this.addMediaToolStripMenuItem.Click += new EventHandler(this.addMediaToolStripMenuItem_Click);
            // 
            // typeANewStoryToolStripMenuItem
            // 
            this.typeANewStoryToolStripMenuItem.Name = "typeANewStoryToolStripMenuItem";
            resources.ApplyResources(this.typeANewStoryToolStripMenuItem, "typeANewStoryToolStripMenuItem");
            this.typeANewStoryToolStripMenuItem.Click += new EventHandler(this.typeANewStoryToolStripMenuItem_Click);
            // 
            // scanMediaToolStripMenuItem
            // 
            this.scanMediaToolStripMenuItem.Name = "scanMediaToolStripMenuItem";
            resources.ApplyResources(this.scanMediaToolStripMenuItem, "scanMediaToolStripMenuItem");
            this.scanMediaToolStripMenuItem.Click += new EventHandler(this.scanMediaToolStripMenuItem_Click);
            // 
            // importFromAlbumWALKGalleryToolStripMenuItem
            // 
            this.importFromAlbumWALKGalleryToolStripMenuItem.Name = "importFromAlbumWALKGalleryToolStripMenuItem";
            resources.ApplyResources(this.importFromAlbumWALKGalleryToolStripMenuItem, "importFromAlbumWALKGalleryToolStripMenuItem");
            this.importFromAlbumWALKGalleryToolStripMenuItem.Click += new EventHandler(this.importFromAlbumWALKGalleryToolStripMenuItem_Click);
            // 
            // toolTip
            // 
            this.toolTip.AutomaticDelay = 1000;
            this.toolTip.AutoPopDelay = 10000;
            this.toolTip.InitialDelay = 1000;
            this.toolTip.ReshowDelay = 500;
            this.toolTip.ShowAlways = true;
            // 
            // createFolderMenuItem
            // 
            this.createFolderMenuItem.Name = "createFolderMenuItem";
            this.createFolderMenuItem.Visible = false;
            resources.ApplyResources(this.createFolderMenuItem, "createFolderMenuItem");
            // 
            // MediaButtonPanel
            // 
            this.AutoScaleMode = AutoScaleMode.Inherit;
            this.Controls.Add(this._MediaButtonPanel);
            this.Name = "MediaButtonPanel";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new EventHandler(this.MediaButtonPanel_VisibleChanged);
            this.contextMenuStripPrint.ResumeLayout(false);
            this.contextMenuStripShare.ResumeLayout(false);
            this.contextMenuStripAdd.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
