/*
 * Hosts a media list for a tab, together with a toolbar, a context menu, a thumbnail-size trackbar
 * and a panel shown when the list is empty. A presenter is injected through the Presenter setter,
 * which links the presenter to this view and to the inner mediaListView. Most public members pass
 * straight through to that list. DisplayMedia asks the presenter to load a container's media and
 * queues loads one after another, then refreshes the filter buttons and toolbar on the UI thread.
 * UpdateToolbar rebuilds the visible and enabled state of the tools from toolstripOptions, the
 * read-only state, the list contents and the selection, and it runs after selection changes, menu
 * openings, visibility changes and preference changes. Enlarge and Reduce switch the controls to
 * larger fonts and sizes, saving the original geometry in a dictionary and restoring it
 * afterwards.
 */
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.Shared.AlbumWalk;
using FTM.UI.Common;

namespace FTM.Media.Views
{
    /// <summary>
    /// The view acts both as the tab view and as an owned media view, and delegates nearly all list
    /// behaviour to mediaListView. The toolbar logic does nothing until a presenter has been
    /// injected.
    /// </summary>
    [SmartPart]
    [ToolboxItem(false)]
    public class MediaTabView : UserControl, IMediaTabView, IOwnedMediaView
    {
        /// <summary>
        /// Set only through the Presenter setter, and set back to null in Dispose. UpdateToolbar
        /// and FilterButtonsVisible check it for null before use.
        /// </summary>
        private MediaTabViewPresenter viewPresenter;

        /// <summary>
        /// Bit flags. Each toolbar tool is shown or enabled only when its bit is set.
        /// InitializeControl starts it at Add.
        /// </summary>
        private ToolstripOptions toolstripOptions;
        /// <summary>
        /// True only when the empty panel was requested and infoLabel has text. ProcessCmdKey also
        /// reads it to decide whether to forward keys to the list.
        /// </summary>
        private bool showNoMedia;
        /// <summary>
        /// Set by the forward, backward and sort buttons. UpdateMediaOrder publishes an order
        /// change only while this flag is true.
        /// </summary>
        private bool orderChanged;

        #region Designer Generated Code

        /// <summary>
        /// Holds the most recently queued media load, so that DisplayMedia can chain each new load
        /// after it instead of running loads at the same time.
        /// </summary>
        private Task _initializeMediaListTask;

        /// <summary>
        /// Builds every child control. The size trackbar has a range of 0 to 4 and starts at 2. The
        /// three filter buttons are tagged All, Photos and Stories, and they share one Click
        /// handler and one CheckedChanged handler. The context menu and the New split button carry
        /// parallel add, link, story, scan and import items.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaTabView));
            this.sizeTrackBar = new System.Windows.Forms.TrackBar();
            this.panelTrackBar = new System.Windows.Forms.Panel();
            this.emptyPanel = new System.Windows.Forms.Panel();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.typeANewStoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scanContextMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createSlideshowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importFromAlbumWALKGalleryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.titleLabel = new System.Windows.Forms.Label();
            this.infoLabel = new System.Windows.Forms.Label();
            this.toolTip = new System.Windows.Forms.ToolTip(this.components);
            this.toolStrip = new FTM.Shared.Controls.ToolStripEx();
            this.buttonAllMedia = new System.Windows.Forms.ToolStripButton();
            this.buttonPhotos = new System.Windows.Forms.ToolStripButton();
            this.buttonStories = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.newButton = new System.Windows.Forms.ToolStripSplitButton();
            this.addMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.typeANewStoryToolStripMenuItem1 = new System.Windows.Forms.ToolStripMenuItem();
            this.scanMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importFromAlbumWALKGalleryItem = new System.Windows.Forms.ToolStripMenuItem();
            this.editButton = new System.Windows.Forms.ToolStripButton();
            this.openButton = new System.Windows.Forms.ToolStripButton();
            this.privatizeButton = new System.Windows.Forms.ToolStripButton();
            this.unlinkButton = new System.Windows.Forms.ToolStripButton();
            this.usageButton = new System.Windows.Forms.ToolStripButton();
            this.slideshowButton = new System.Windows.Forms.ToolStripButton();
            this.forwardButton = new System.Windows.Forms.ToolStripButton();
            this.backwardButton = new System.Windows.Forms.ToolStripButton();
            this.sortButton = new System.Windows.Forms.ToolStripButton();
            this.missingButton = new System.Windows.Forms.ToolStripButton();
            this.mediaListView = new MediaListView();
            ((System.ComponentModel.ISupportInitialize)(this.sizeTrackBar)).BeginInit();
            this.panelTrackBar.SuspendLayout();
            this.emptyPanel.SuspendLayout();
            this.contextMenu.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // sizeTrackBar
            // 
            resources.ApplyResources(this.sizeTrackBar, "sizeTrackBar");
            this.sizeTrackBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(204)))), ((int)(((byte)(220)))), ((int)(((byte)(238)))));
            this.sizeTrackBar.LargeChange = 1;
            this.sizeTrackBar.Maximum = 4;
            this.sizeTrackBar.Name = "sizeTrackBar";
            this.sizeTrackBar.TickStyle = System.Windows.Forms.TickStyle.None;
            this.toolTip.SetToolTip(this.sizeTrackBar, resources.GetString("sizeTrackBar.ToolTip"));
            this.sizeTrackBar.Value = 2;
            this.sizeTrackBar.Scroll += new System.EventHandler(this.sizeTrackBar_Scroll);
            // 
            // panelTrackBar
            // 
            resources.ApplyResources(this.panelTrackBar, "panelTrackBar");
            this.panelTrackBar.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.panelTrackBar.Controls.Add(this.sizeTrackBar);
            this.panelTrackBar.Name = "panelTrackBar";
            this.panelTrackBar.TabStop = true;
            this.panelTrackBar.Paint += new System.Windows.Forms.PaintEventHandler(this.panelTrackBar_Paint);
            // 
            // emptyPanel
            // 
            this.emptyPanel.BackColor = System.Drawing.SystemColors.Window;
            this.emptyPanel.ContextMenuStrip = this.contextMenu;
            this.emptyPanel.Controls.Add(this.titleLabel);
            this.emptyPanel.Controls.Add(this.infoLabel);
            resources.ApplyResources(this.emptyPanel, "emptyPanel");
            this.emptyPanel.Name = "emptyPanel";
            this.emptyPanel.MouseEnter += new System.EventHandler(this.emptyPanel_MouseEnter);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addContextMenuItem,
            this.linkContextMenuItem,
            this.typeANewStoryToolStripMenuItem,
            this.scanContextMenuItem,
            this.createSlideshowMenuItem,
            this.importFromAlbumWALKGalleryToolStripMenuItem});
            this.contextMenu.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // addContextMenuItem
            // 
            this.addContextMenuItem.Name = "addContextMenuItem";
            resources.ApplyResources(this.addContextMenuItem, "addContextMenuItem");
            this.addContextMenuItem.Click += new System.EventHandler(this.addContextMenuItem_Click);
            // 
            // linkContextMenuItem
            // 
            this.linkContextMenuItem.Name = "linkContextMenuItem";
            resources.ApplyResources(this.linkContextMenuItem, "linkContextMenuItem");
            this.linkContextMenuItem.Click += new System.EventHandler(this.linkContextMenuItem_Click);
            // 
            // typeANewStoryToolStripMenuItem
            // 
            this.typeANewStoryToolStripMenuItem.Name = "typeANewStoryToolStripMenuItem";
            resources.ApplyResources(this.typeANewStoryToolStripMenuItem, "typeANewStoryToolStripMenuItem");
            this.typeANewStoryToolStripMenuItem.Click += new System.EventHandler(this.typeANewStoryToolStripMenuItem_Click);
            // 
            // scanContextMenuItem
            // 
            this.scanContextMenuItem.Name = "scanContextMenuItem";
            resources.ApplyResources(this.scanContextMenuItem, "scanContextMenuItem");
            this.scanContextMenuItem.Click += new System.EventHandler(this.scanContextMenuItem_Click);
            // 
            // createSlideshowMenuItem
            // 
            this.createSlideshowMenuItem.Name = "createSlideshowMenuItem";
            resources.ApplyResources(this.createSlideshowMenuItem, "createSlideshowMenuItem");
            this.createSlideshowMenuItem.Click += new System.EventHandler(this.createSlideshowMenuItem_Click);
            // 
            // importFromAlbumWALKGalleryToolStripMenuItem
            // 
            this.importFromAlbumWALKGalleryToolStripMenuItem.Name = "importFromAlbumWALKGalleryToolStripMenuItem";
            resources.ApplyResources(this.importFromAlbumWALKGalleryToolStripMenuItem, "importFromAlbumWALKGalleryToolStripMenuItem");
            this.importFromAlbumWALKGalleryToolStripMenuItem.Click += new System.EventHandler(this.importFromAlbumWALKGalleryToolStripMenuItem_Click);
            // 
            // titleLabel
            // 
            resources.ApplyResources(this.titleLabel, "titleLabel");
            this.titleLabel.AutoEllipsis = true;
            this.titleLabel.ContextMenuStrip = this.contextMenu;
            this.titleLabel.ForeColor = System.Drawing.Color.DarkGray;
            this.titleLabel.Name = "titleLabel";
            // 
            // infoLabel
            // 
            resources.ApplyResources(this.infoLabel, "infoLabel");
            this.infoLabel.ContextMenuStrip = this.contextMenu;
            this.infoLabel.ForeColor = System.Drawing.Color.DarkGray;
            this.infoLabel.Name = "infoLabel";
            this.infoLabel.MouseEnter += new System.EventHandler(this.infoLabel_MouseEnter);
            // 
            // toolStrip
            // 
            this.toolStrip.ClickThrough = true;
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.buttonAllMedia,
            this.buttonPhotos,
            this.buttonStories,
            this.toolStripSeparator1,
            this.newButton,
            this.editButton,
            this.openButton,
            this.privatizeButton,
            this.unlinkButton,
            this.usageButton,
            this.slideshowButton,
            this.forwardButton,
            this.backwardButton,
            this.sortButton,
            this.missingButton});
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip.SuppressHighlighting = false;
            this.toolStrip.TabStop = true;
            this.toolStrip.SizeChanged += new System.EventHandler(this.toolStrip_SizeChanged);
            // 
            // buttonAllMedia
            // 
            this.buttonAllMedia.Checked = true;
            this.buttonAllMedia.CheckState = System.Windows.Forms.CheckState.Checked;
            this.buttonAllMedia.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.buttonAllMedia, "buttonAllMedia");
            this.buttonAllMedia.Margin = new System.Windows.Forms.Padding(3, 1, 0, 2);
            this.buttonAllMedia.Name = "buttonAllMedia";
            this.buttonAllMedia.Tag = "All";
            this.buttonAllMedia.CheckedChanged += new System.EventHandler(this.MediaFilterButton_CheckedChanged);
            this.buttonAllMedia.Click += new System.EventHandler(this.MediaFilterButton_Click);
            // 
            // buttonPhotos
            // 
            this.buttonPhotos.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.buttonPhotos, "buttonPhotos");
            this.buttonPhotos.Margin = new System.Windows.Forms.Padding(3, 1, 0, 2);
            this.buttonPhotos.Name = "buttonPhotos";
            this.buttonPhotos.Tag = "Photos";
            this.buttonPhotos.CheckedChanged += new System.EventHandler(this.MediaFilterButton_CheckedChanged);
            this.buttonPhotos.Click += new System.EventHandler(this.MediaFilterButton_Click);
            // 
            // buttonStories
            // 
            this.buttonStories.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.buttonStories, "buttonStories");
            this.buttonStories.Margin = new System.Windows.Forms.Padding(3, 1, 0, 2);
            this.buttonStories.Name = "buttonStories";
            this.buttonStories.Tag = "Stories";
            this.buttonStories.CheckedChanged += new System.EventHandler(this.MediaFilterButton_CheckedChanged);
            this.buttonStories.Click += new System.EventHandler(this.MediaFilterButton_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // newButton
            // 
            this.newButton.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addMenuItem,
            this.linkMenuItem,
            this.typeANewStoryToolStripMenuItem1,
            this.scanMenuItem,
            this.importFromAlbumWALKGalleryItem});
            resources.ApplyResources(this.newButton, "newButton");
            this.newButton.Name = "newButton";
            this.newButton.ButtonClick += new System.EventHandler(this.newButton_Click);
            this.newButton.DropDownOpening += new System.EventHandler(this.newButton_DropDownOpening);
            // 
            // addMenuItem
            // 
            this.addMenuItem.Name = "addMenuItem";
            resources.ApplyResources(this.addMenuItem, "addMenuItem");
            this.addMenuItem.Click += new System.EventHandler(this.addMenuItem_Click);
            // 
            // linkMenuItem
            // 
            this.linkMenuItem.Name = "linkMenuItem";
            resources.ApplyResources(this.linkMenuItem, "linkMenuItem");
            this.linkMenuItem.Click += new System.EventHandler(this.linkMenuItem_Click);
            // 
            // typeANewStoryToolStripMenuItem1
            // 
            this.typeANewStoryToolStripMenuItem1.Name = "typeANewStoryToolStripMenuItem1";
            resources.ApplyResources(this.typeANewStoryToolStripMenuItem1, "typeANewStoryToolStripMenuItem1");
            this.typeANewStoryToolStripMenuItem1.Click += new System.EventHandler(this.typeANewStoryToolStripMenuItem_Click);
            // 
            // scanMenuItem
            // 
            this.scanMenuItem.Name = "scanMenuItem";
            resources.ApplyResources(this.scanMenuItem, "scanMenuItem");
            this.scanMenuItem.Click += new System.EventHandler(this.scanMenuItem_Click);
            // 
            // importFromAlbumWALKGalleryItem
            // 
            this.importFromAlbumWALKGalleryItem.Name = "importFromAlbumWALKGalleryItem";
            resources.ApplyResources(this.importFromAlbumWALKGalleryItem, "importFromAlbumWALKGalleryItem");
            this.importFromAlbumWALKGalleryItem.Click += new System.EventHandler(this.importFromAlbumWALKGalleryItem_Click);
            // 
            // editButton
            // 
            this.editButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.editButton, "editButton");
            this.editButton.Name = "editButton";
            this.editButton.Click += new System.EventHandler(this.editButton_Click);
            // 
            // openButton
            // 
            this.openButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.openButton, "openButton");
            this.openButton.Name = "openButton";
            this.openButton.Click += new System.EventHandler(this.openButton_Click);
            // 
            // privatizeButton
            // 
            this.privatizeButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.privatizeButton, "privatizeButton");
            this.privatizeButton.Name = "privatizeButton";
            this.privatizeButton.Click += new System.EventHandler(this.privatizeButton_Click);
            // 
            // unlinkButton
            // 
            this.unlinkButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.unlinkButton, "unlinkButton");
            this.unlinkButton.Name = "unlinkButton";
            this.unlinkButton.Click += new System.EventHandler(this.unlinkButton_Click);
            // 
            // usageButton
            // 
            this.usageButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.usageButton, "usageButton");
            this.usageButton.Name = "usageButton";
            this.usageButton.Click += new System.EventHandler(this.usageButton_Click);
            // 
            // slideshowButton
            // 
            this.slideshowButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.slideshowButton, "slideshowButton");
            this.slideshowButton.Name = "slideshowButton";
            this.slideshowButton.Click += new System.EventHandler(this.slideshowButton_Click);
            // 
            // forwardButton
            // 
            this.forwardButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.forwardButton, "forwardButton");
            this.forwardButton.Name = "forwardButton";
            this.forwardButton.Click += new System.EventHandler(this.forwardButton_Click);
            // 
            // backwardButton
            // 
            this.backwardButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.backwardButton, "backwardButton");
            this.backwardButton.Name = "backwardButton";
            this.backwardButton.Click += new System.EventHandler(this.backwardButton_Click);
            // 
            // sortButton
            // 
            this.sortButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.sortButton, "sortButton");
            this.sortButton.Name = "sortButton";
            this.sortButton.Click += new System.EventHandler(this.sortButton_Click);
            // 
            // missingButton
            // 
            this.missingButton.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.missingButton, "missingButton");
            this.missingButton.Name = "missingButton";
            this.missingButton.Click += new System.EventHandler(this.missingButton_Click);
            // 
            // mediaListView
            // 
            this.mediaListView.AllowAdd = true;
            this.mediaListView.AllowDelete = true;
            this.mediaListView.AllowDragBetween = true;
            this.mediaListView.AllowDragIn = true;
            this.mediaListView.AllowDragMove = true;
            this.mediaListView.AllowDragOut = false;
            this.mediaListView.AllowDrop = true;
            this.mediaListView.AllowDuplicates = false;
            this.mediaListView.AllowEdit = true;
            this.mediaListView.AllowViewDetails = true;
            this.mediaListView.ContextMenuOptions = MenuOptions.Add | MenuOptions.Edit | MenuOptions.Categorize | MenuOptions.Print | MenuOptions.LinkTo | MenuOptions.Slideshow;
            resources.ApplyResources(this.mediaListView, "mediaListView");
            this.mediaListView.IgnoreSavedMediaSize = false;
            this.mediaListView.ImageSize = MediaSize.Medium;
            this.mediaListView.IsCollectionView = false;
            this.mediaListView.MultipleSelect = true;
            this.mediaListView.Name = "mediaListView";
            this.mediaListView.PublishEvents = true;
            this.mediaListView.SelectFirstItem = true;
            this.mediaListView.ShowContextMenu = true;
            this.mediaListView.ShowDetailsView = false;
            this.mediaListView.ShowToolTips = true;
            this.mediaListView.ShowUsageInsteadOfUnlink = false;
            this.mediaListView.SelectedItemsChanged += new System.EventHandler<FTM.Shared.MediaEventArgs>(this.mediaListView_SelectedItemsChanged);
            this.mediaListView.ThumbnailSizeChanged += new System.EventHandler<FTM.Shared.EventArgs<MediaSize>>(this.mediaListView_ThumbnailSizeChanged);
            this.mediaListView.MouseEnter += new System.EventHandler(this.mediaListView_MouseEnter);
            // 
            // MediaTabView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.emptyPanel);
            this.Controls.Add(this.panelTrackBar);
            this.Controls.Add(this.mediaListView);
            this.Controls.Add(this.toolStrip);
            this.Name = "MediaTabView";
            resources.ApplyResources(this, "$this");
            this.VisibleChanged += new System.EventHandler(this.MediaTabView_VisibleChanged);
            ((System.ComponentModel.ISupportInitialize)(this.sizeTrackBar)).EndInit();
            this.panelTrackBar.ResumeLayout(false);
            this.emptyPanel.ResumeLayout(false);
            this.contextMenu.ResumeLayout(false);
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        #region Overridden MediaView Code

        /// <summary>
        /// CreateNew makes the ObjectBuilder container build a new presenter and pass it to this
        /// write-only setter when the view is built.
        /// </summary>
        [CreateNew]
        public MediaTabViewPresenter Presenter
        {
            // The presenter gets a reference back to this view and to the inner list, so it can
            // drive the list directly. Handlers that call viewPresenter depend on this setter
            // having run.
            set
            {
                this.viewPresenter = value;
                this.viewPresenter.View = this;
                this.viewPresenter.MediaList = this.mediaListView;
            }
        }

        /// <summary>
        /// Like most of the properties below, this one keeps no copy of its own and reads and
        /// writes the inner list's value directly.
        /// </summary>
        public MenuOptions ContextMenuOptions
        {
            get { return mediaListView.ContextMenuOptions; }
            set { mediaListView.ContextMenuOptions = value; }
        }

        public bool PublishEvents
        {
            get { return mediaListView.PublishEvents; }
            set { mediaListView.PublishEvents = value; }
        }

        /// <summary>
        /// When asked to show, it shows only if infoLabel has text. For example, with an empty
        /// NoMediaText, setting true stores false and keeps the list in front.
        /// </summary>
        public bool ShowNoMedia
        {
            get { return showNoMedia; }
            set
            {
                // Because infoLabel is read at the moment of the set, NoMediaText must be set
                // before ShowNoMedia, or the empty panel stays hidden until the next UpdateToolbar
                // recomputes it.
                showNoMedia = value && !string.IsNullOrEmpty(infoLabel.Text);
                if (showNoMedia)
                {
                    // Raising the panel in the z-order covers the media list with the empty
                    // message.
                    emptyPanel.BringToFront();
                }
                else
                {
                    // Sending the panel behind the other controls lets the list show through
                    // again.
                    emptyPanel.SendToBack();
                }
            }
        }

        public string NoMediaTitle
        {
            get { return titleLabel.Text; }
            set
            {
                titleLabel.Text = value;
            }
        }

        /// <summary>
        /// Changing the text does not by itself show or hide the empty panel. The next ShowNoMedia
        /// set, usually from UpdateToolbar, takes the new text into account.
        /// </summary>
        public string NoMediaText
        {
            get { return infoLabel.Text; }
            set
            {
                infoLabel.Text = value;
            }
        }

        /// <summary>
        /// Specifies what tools are available to the user in the toolbar.
        /// </summary>
        public ToolstripOptions ToolstripMenuOptions
        {
            get { return toolstripOptions; }
            set
            {
                toolstripOptions = value;
                // The toolbar is rebuilt at once, so a change of options takes effect without
                // waiting for a selection change.
                UpdateToolbar();
            }
        }

        /// <summary>
        /// This property and MultipleSelect below both map to the same list property.
        /// </summary>
        public bool AllowMultipleSelect
        {
            get { return mediaListView.MultipleSelect; }
            set { mediaListView.MultipleSelect = value; }
        }

        public bool AllowViewDetails
        {
            get { return mediaListView.AllowViewDetails; }
            set { mediaListView.AllowViewDetails = value; }
        }

        public bool ShowUsageInsteadOfUnlink
        {
            get { return mediaListView.ShowUsageInsteadOfUnlink; }
            set { mediaListView.ShowUsageInsteadOfUnlink = value; }
        }

        public bool AllowDuplicates { get; set; }

        public bool GetAllMedia { get; set; }

        /// <summary>
        /// When true, OnLoad keeps the list's current ImageSize instead of the size saved in
        /// settings.
        /// </summary>
        public bool IgnoreMediaSize { get; set; }

        #region IMediaListView Members (the tab's list)

        public event EventHandler<EventArgs<string>> DisplayHelp;

        public IMediaContainer MediaContainer
        {
            get { return mediaListView.MediaContainer; }
            set { mediaListView.MediaContainer = value; }
        }

        public IList<IMedia> SelectedItems
        {
            get { return mediaListView.SelectedItems; }
            set { mediaListView.SelectedItems = value; }
        }

        public Internal.IMediaCollection MediaCollection => mediaListView.MediaCollection;

        public MediaSize ImageSize
        {
            get { return mediaListView.ImageSize; }
            set { mediaListView.ImageSize = value; }
        }

        public bool SelectFirstItem
        {
            get { return mediaListView.SelectFirstItem; }
            set { mediaListView.SelectFirstItem = value; }
        }

        public bool ShowDetailsView
        {
            get { return mediaListView.ShowDetailsView; }
            set { mediaListView.ShowDetailsView = value; }
        }

        public bool AllowEdit
        {
            get { return mediaListView.AllowEdit; }
            set { mediaListView.AllowEdit = value; }
        }

        public bool AllowDelete
        {
            get { return mediaListView.AllowDelete; }
            set { mediaListView.AllowDelete = value; }
        }

        public bool AllowDragIn
        {
            get { return mediaListView.AllowDragIn; }
            set { mediaListView.AllowDragIn = value; }
        }

        public bool AllowDragOut
        {
            get { return mediaListView.AllowDragOut; }
            set { mediaListView.AllowDragOut = value; }
        }

        public bool AllowDragMove
        {
            get { return mediaListView.AllowDragMove; }
            set { mediaListView.AllowDragMove = value; }
        }

        public bool AllowDragBetween
        {
            get { return mediaListView.AllowDragBetween; }
            set { mediaListView.AllowDragBetween = value; }
        }

        public bool ShowContextMenu
        {
            get { return mediaListView.ShowContextMenu; }
            set { mediaListView.ShowContextMenu = value; }
        }

        public bool ShowToolTips
        {
            get { return mediaListView.ShowToolTips; }
            set { mediaListView.ShowToolTips = value; }
        }

        public bool MultipleSelect
        {
            get { return mediaListView.MultipleSelect; }
            set { mediaListView.MultipleSelect = value; }
        }

        public bool IgnoreSavedMediaSize
        {
            get { return mediaListView.IgnoreSavedMediaSize; }
            set { mediaListView.IgnoreSavedMediaSize = value; }
        }

        /// <summary>
        /// Returns the list's own task, so callers can await the end of the list's initialisation.
        /// </summary>
        public Task InitializeView(FTM.Data.Sort.IFtmMediaSortedList collection, IList<IMedia> selected) => mediaListView.InitializeView(collection, selected);
        public void InitializeToolTips(int delay, int duration) => mediaListView.InitializeToolTips(delay, duration);
        /// <summary>
        /// Goes through UpdateThumbSize so that the list and the trackbar both follow. The integer
        /// value of size becomes the trackbar position, which must lie between 0 and 4, or setting
        /// Value throws.
        /// </summary>
        public void ChangeThumbSize(MediaSize size) => UpdateThumbSize((int)size);
        public void UpdateMedia(IMedia media, bool refresh) => mediaListView.UpdateMedia(media, refresh);
        public void UpdateMediaView(int mediaId) => mediaListView.UpdateMediaView(mediaId);
        public void UpdateMedia(IList<IMedia> mediaList) => mediaListView.UpdateMedia(mediaList);
        public void MoveItemsUp() => mediaListView.MoveItemsUp();
        public void MoveItemsDown() => mediaListView.MoveItemsDown();
        public void MoveItemsFirst() => mediaListView.MoveItemsFirst();
        public void MoveItemsLast() => mediaListView.MoveItemsLast();
        public void RemoveItems() => mediaListView.RemoveItems();
        public void SortItems(SortOrder order) => mediaListView.SortItems(order);
        public void AddMedia() => mediaListView.AddMedia();
        public void LinkMedia() => mediaListView.LinkMedia();
        public void ScanMedia() => mediaListView.ScanMedia();
        public void ShowDetails() => mediaListView.ShowDetails();
        public void OpenMedia() => mediaListView.OpenMedia();
        public void UnlinkMedia() => mediaListView.UnlinkMedia();
        public void ShowUsage() => mediaListView.ShowUsage();
        public void RefreshView() => mediaListView.RefreshView();
        public void ShowBusy(bool isShow) => mediaListView.ShowBusy(isShow);

        /// <summary>
        /// A person taken out of the tree: the tab showing that person's media is emptied.
        /// </summary>
        public void RemovePersonMedia(IPerson person)
        {
            // Equals compares the person with the container now shown. Only a match clears the
            // list, through a load with a null container and a cleared selection.
            if (person != null && person.Equals(mediaListView.MediaContainer))
                DisplayMedia(null, true);
        }

        #endregion

        /// <summary>
        /// Add, link, scan and import run only when focus is inside this control, the data is
        /// writable and a container is shown. The mouse-enter handlers and newButton_Click call
        /// Focus so that the focus condition holds.
        /// </summary>
        private bool CanAddMedia
        {
            get { return ContainsFocus && !viewPresenter.DataService.IsReadOnly && (mediaListView.MediaContainer != null); }
        }

        /// <summary>
        /// InitializeComponent must run before InitializeControl, because InitializeControl sets
        /// images and text on the controls it creates.
        /// </summary>
        public MediaTabView()
        {
            AllowDrop = true;
            InitializeComponent();
            this.InitializeControl();
        }

        /// <summary>
        /// Passing clearSelection as true sends a null selection to the presenter, so the list does
        /// not try to restore the current selection. The deep and distinct flags are forwarded
        /// unchanged.
        /// </summary>
        public void DisplayMedia(IMediaContainer container, bool clearSelection, bool deep = true, bool distinct = true)
        {
            // The lambda only captures the arguments. The presenter is called when the lambda is
            // invoked, which for a queued load is after the earlier load ends.
            Func<Task> initializeMediaListTask = () =>
                viewPresenter.InitializeMediaList(container, clearSelection ? null : mediaListView.SelectedItems, deep, distinct)
                    .IgnoreExceptions()
                    .ContinueWith(task =>
                    {
                        // The continuation runs only when the load completes normally. It is
                        // scheduled on the synchronization context of the calling thread, so the
                        // controls are touched on the UI thread when DisplayMedia is called from
                        // it. Filter buttons are offered only for a person container.
                        this.FilterButtonsVisible = container is IPerson;
                        this.UpdateToolbar();
                    }, CancellationToken.None, TaskContinuationOptions.OnlyOnRanToCompletion, TaskScheduler.FromCurrentSynchronizationContext());

            // Calls made while a load is running are chained after the most recently queued load,
            // so they start one after another in the order they were made, and the field holds the
            // last one queued.
            if (_initializeMediaListTask == null || _initializeMediaListTask.IsCompleted)
                _initializeMediaListTask = initializeMediaListTask();
            else
                _initializeMediaListTask = _initializeMediaListTask.ContinueWith(task1 => initializeMediaListTask(), CancellationToken.None, TaskContinuationOptions.None, TaskScheduler.FromCurrentSynchronizationContext()).Unwrap();
        }

        /// <summary>
        /// Refreshes the list and the toolbar, then checks the filter button that matches the
        /// presenter's current filter. A button that changes from unchecked to checked fires
        /// MediaFilterButton_CheckedChanged, which asks the presenter to load the list again.
        /// </summary>
        public void UpdateView()
        {
            mediaListView.RefreshView();
            UpdateToolbar();
            switch (viewPresenter.CurrentFilter)
            {
                case MediaTabViewPresenter.MediaFilter.All:
                    buttonAllMedia.Checked = true;
                    buttonPhotos.Checked = false;
                    buttonStories.Checked = false;
                    break;
                case MediaTabViewPresenter.MediaFilter.Photos:
                    buttonAllMedia.Checked = false;
                    buttonPhotos.Checked = true;
                    buttonStories.Checked = false;
                    break;
                case MediaTabViewPresenter.MediaFilter.Stories:
                    buttonAllMedia.Checked = false;
                    buttonPhotos.Checked = false;
                    buttonStories.Checked = true;
                    break;
            }
        }

        /// <summary>
        /// Publishes only when one of this view's reorder or sort buttons has run, and passes the
        /// parent control to the presenter.
        /// </summary>
        public void UpdateMediaOrder()
        {
            if (orderChanged)
            {
                viewPresenter.PublishOrderChanged(Parent);
            }
        }

        /// <summary>
        /// Moves only the trackbar. Setting Value in code does not raise Scroll, so this does not
        /// call back into sizeTrackBar_Scroll or resize the list again.
        /// </summary>
        public void UpdateThumbnailSize(MediaSize size)
        {
            sizeTrackBar.Value = (int)size;
        }

        /// <summary>
        /// Colours are reapplied only when the Colors flag is set in the change mask. The toolbar
        /// is rebuilt for any change.
        /// </summary>
        public void PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged settings)
        {
            if ((settings & ProgramSettingsInfoChanged.SettingsChanged.Colors) != 0)
            {
                UpdateColors();
            }
            UpdateToolbar();
        }

        #endregion

        /// <summary>
        /// The thumbnail size and colours are applied before base.OnLoad, so Load subscribers see
        /// the final state. With IgnoreMediaSize set, the list's current size wins over the saved
        /// setting.
        /// </summary>
        protected override void OnLoad(EventArgs args)
        {
            var thumbIndex = Settings.Default.MediaSizeInTabPanel;
            if (IgnoreMediaSize)
            {
                thumbIndex = (int)mediaListView.ImageSize;
            }
            UpdateThumbSize(thumbIndex);
            UpdateColors();
            base.OnLoad(args);
        }

        /// <summary>
        /// AllowDrop is set in the constructor, so drags over the toolbar or the empty panel reach
        /// this control. The four drag overrides forward each event to the list, so a drop anywhere
        /// on the tab acts like a drop on the list.
        /// </summary>
        protected override void OnDragEnter(DragEventArgs args)
        {
            base.OnDragEnter(args);
            mediaListView.ItemDragEnter(args);
        }

        protected override void OnDragLeave(EventArgs args)
        {
            base.OnDragLeave(args);
            mediaListView.ItemDragLeave(args);
        }

        protected override void OnDragOver(DragEventArgs args)
        {
            base.OnDragOver(args);
            mediaListView.ItemDragOver(args);
        }

        protected override void OnDragDrop(DragEventArgs args)
        {
            base.OnDragDrop(args);
            mediaListView.ItemDragDrop(args);
        }

        /// <summary>
        /// 0x100 is the Win32 WM_KEYDOWN message. Key-down commands that the base did not handle
        /// are passed to the list only while the empty panel is shown, and Delete is never passed.
        /// The return value is the base result whether or not the key was forwarded.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message message, Keys keys)
        {
            bool retVal = base.ProcessCmdKey(ref message, keys);
            if (!retVal && showNoMedia && message.Msg == 0x100 && keys != Keys.Delete)
            {
                mediaListView.ProcessKeyCommand(keys);
            }
            return retVal;

        }

        /// <summary>
        /// This override and the MediaTabView_VisibleChanged handler both run on each visibility
        /// change.
        /// </summary>
        protected override void OnVisibleChanged(EventArgs args)
        {
            base.OnVisibleChanged(args);
            UpdateToolbar();
        }

        /// <summary>
        /// The presenter is disposed and set to null first. The components container owns the
        /// context menu and the tooltip.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (viewPresenter != null)
                {
                    viewPresenter.Dispose();
                    viewPresenter = null;
                }
                if (components != null)
                {
                    components.Dispose();
                    components = null;
                }
            }
            base.Dispose(disposing);
        }

        #region Private methods

        /// <summary>
        /// Applies a custom colour table through a professional renderer with square corners, then
        /// assigns the button images.
        /// </summary>
        private void InitializeControl()
        {
            var renderer = new ToolStripProfessionalRenderer(new BottomViewProfessionalColorTable());
            renderer.RoundedEdges = false;
            toolStrip.Renderer = renderer;

            newButton.Image = GlobalResources.artifact_add_new;
            editButton.Image = GlobalResources.EditFactPencilIcon;
            openButton.Image = GlobalResources.open_media_file;
            privatizeButton.Image = GlobalResources.lock_mini;
            unlinkButton.Image = GlobalResources.unlink;
            usageButton.Image = GlobalResources.media_usage;
            forwardButton.Image = GlobalResources.arrow_left;
            backwardButton.Image = GlobalResources.arrow_right;
            sortButton.Image = GlobalResources._switch;
            slideshowButton.Image = GlobalResources.Slide_Launch;
            missingButton.Image = GlobalResources.downloadImage;

            titleLabel.Text = string.Empty;
            infoLabel.Text = string.Empty;

            // infoLabel was just cleared, so this stores false and leaves the list in front.
            ShowNoMedia = true;
            // The field is assigned directly, bypassing UpdateToolbar, which would do nothing at
            // this point anyway because no presenter has been injected yet.
            toolstripOptions = ToolstripOptions.Add;
        }

        /// <summary>
        /// Reads the colours from the current settings. Invalidating the tool strip makes its
        /// renderer repaint with the new theme.
        /// </summary>
        private void UpdateColors()
        {
            BackColor = Settings.Default.ControlLightColor;
            sizeTrackBar.BackColor = Settings.Default.ControlColor;
            emptyPanel.BackColor = Settings.Default.ControlLightColor;
            titleLabel.ForeColor = Settings.Default.ControlTextSoft;
            infoLabel.ForeColor = Settings.Default.ControlTextSoft;
            toolStrip.Invalidate();
        }

        /// <summary>
        /// Every tool's state is derived from scratch on each call, so the order of calls between
        /// handlers does not matter, except for the few lines that read values set earlier in this
        /// method.
        /// </summary>
        private void UpdateToolbar()
        {
            if (viewPresenter != null && mediaListView != null)
            {
                // True only when the data is writable and a container is shown. Almost every
                // enabled flag below is ANDed with it.
                var FTMTools = !(viewPresenter.DataService.IsReadOnly || mediaListView.MediaContainer == null);
                // True when the container holds any media, whatever is selected. Only the
                // slideshow tools use it.
                var hasSelectedItem = mediaListView.MediaContainer != null && mediaListView.MediaContainer.Media.Count > 0;
                // The && binds tighter than the ||, so this is true when the list has items or
                // when the data service holds any media at all. For example, an empty container
                // with 3 media in the data service still enables Link.
                var hasMedia = mediaListView.MediaCollection != null && mediaListView.MediaCollection.Count > 0 || viewPresenter.DataService.Media.Count > 0;
                var hasImage = mediaListView?.MediaCollection?.HasImages ?? false;
                // True when the list has items and at least one of them is selected.
                var hasMultipleSelectedItems = mediaListView.MediaCollection != null && mediaListView.MediaCollection.Count > 0 && mediaListView.SelectedItems.Count > 0;
                // True when the list has items and two or more of them are selected. Edit and
                // Usage are disabled in that case.
                var hasMultipleSelectedItem = mediaListView.MediaCollection != null && mediaListView.MediaCollection.Count > 0 && mediaListView.SelectedItems.Count > 1;
                // True when the list holds at least two items, which sort and reorder require.
                var hasMultipleMedia = mediaListView.MediaCollection != null && mediaListView.MediaCollection.Count > 1;                
                // All() on an empty selection would return true, but the guard before it makes the
                // result false when nothing is selected, so the lock button is not shown as
                // checked for an empty selection.
                var isAllSelectedMediaPrivate = hasMultipleSelectedItems && mediaListView.SelectedItems.All(media => media.IsPrivate);
                // True when any selected file name passes IsTap. Open is disabled in that case.
                var hasTap = hasMedia && mediaListView.SelectedItems.Any(b => b.Filename.IsTap());

                // The New button and the add, link, scan and story items all require the Add bit
                // together with editable data.
                newButton.Enabled = FTMTools && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add;
                addMenuItem.Enabled = FTMTools && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add;
                linkMenuItem.Enabled = FTMTools && hasMedia && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add;
                scanMenuItem.Enabled = FTMTools && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add;

                addContextMenuItem.Enabled = FTMTools && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add;
                linkContextMenuItem.Enabled = FTMTools && hasMedia && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add;
                scanContextMenuItem.Enabled = FTMTools && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add;

                typeANewStoryToolStripMenuItem.Enabled = FTMTools && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add;
                typeANewStoryToolStripMenuItem1.Enabled = FTMTools && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add;

                // Visibility depends only on the option bits. The enabled state below also
                // requires the button to be visible.
                editButton.Visible = (toolstripOptions & ToolstripOptions.Edit) == ToolstripOptions.Edit;
                openButton.Visible = (toolstripOptions & ToolstripOptions.Open) == ToolstripOptions.Open;
                privatizeButton.Visible = (toolstripOptions & ToolstripOptions.Privatize) == ToolstripOptions.Privatize;
                unlinkButton.Visible = (toolstripOptions & ToolstripOptions.Unlink) == ToolstripOptions.Unlink;
                usageButton.Visible = (toolstripOptions & ToolstripOptions.Usage) == ToolstripOptions.Usage;
                slideshowButton.Visible = (toolstripOptions & ToolstripOptions.Slideshow) == ToolstripOptions.Slideshow;
                backwardButton.Visible = (toolstripOptions & ToolstripOptions.Reorder) == ToolstripOptions.Reorder;
                forwardButton.Visible = (toolstripOptions & ToolstripOptions.Reorder) == ToolstripOptions.Reorder;
                sortButton.Visible = (toolstripOptions & ToolstripOptions.Sort) == ToolstripOptions.Sort;
                missingButton.Visible = viewPresenter.HasMissingMedia;
                // The menu item is hidden when the root command OpenAlbumWalkGallery reports
                // Unavailable.
                importFromAlbumWALKGalleryToolStripMenuItem.Visible = viewPresenter.WorkItem.RootWorkItem.Commands["OpenAlbumWalkGallery"].Status != Microsoft.Practices.CompositeUI.Commands.CommandStatus.Unavailable; //remove feature if AlbumWALK hidden
                importFromAlbumWALKGalleryItem.Visible = viewPresenter.WorkItem.RootWorkItem.Commands["OpenAlbumWalkGallery"].Status != Microsoft.Practices.CompositeUI.Commands.CommandStatus.Unavailable; //remove feature if AlbumWALK hidden

                editButton.Enabled = editButton.Visible && FTMTools && hasMultipleSelectedItems && !hasMultipleSelectedItem; //Show Details (Edit Media) button is disabled for multiple media selection otherwise operations (link, unlink which is also under the Edit Media interface) will unnecessary fail.
                openButton.Enabled = openButton.Visible && FTMTools && hasMultipleSelectedItems && !hasTap;
                privatizeButton.Enabled = privatizeButton.Visible && FTMTools && hasMultipleSelectedItems;
                // The lock button shows as checked only when every selected item is private.
                privatizeButton.Checked = isAllSelectedMediaPrivate;
                unlinkButton.Enabled = unlinkButton.Visible && FTMTools && hasMultipleSelectedItems;
                usageButton.Enabled = usageButton.Visible && FTMTools && hasMultipleSelectedItems && !hasMultipleSelectedItem;
                // A slideshow requires the container to hold media and the list to hold images.
                slideshowButton.Enabled = slideshowButton.Visible && FTMTools && hasSelectedItem && hasImage;
                // Sort and reorder require a selection and at least two items in the list.
                sortButton.Enabled = sortButton.Visible && FTMTools && hasMultipleSelectedItems && hasMultipleMedia;
                backwardButton.Enabled = backwardButton.Visible && FTMTools && hasMultipleSelectedItems && hasMultipleMedia;
                forwardButton.Enabled = forwardButton.Visible && FTMTools && hasMultipleSelectedItems && hasMultipleMedia;
                missingButton.Visible = missingButton.Visible && FTMTools;
                // The thumbnail size cannot be changed while the data is read-only or no container
                // is shown.
                sizeTrackBar.Enabled = FTMTools;
                // Import also requires the list to report that it can download. Both import items
                // use the same rule.
                importFromAlbumWALKGalleryItem.Enabled = FTMTools && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add && ImportFromAlbumWALKGalleryItemEnabled();
                importFromAlbumWALKGalleryToolStripMenuItem.Enabled = FTMTools && (toolstripOptions & ToolstripOptions.Add) == ToolstripOptions.Add && ImportFromAlbumWALKGalleryItemEnabled();
                //Stories should not be available in Starter version
                typeANewStoryToolStripMenuItem.Visible = !InstallerLib.RegistryManager.IsStarterEdition;
                typeANewStoryToolStripMenuItem1.Visible = !InstallerLib.RegistryManager.IsStarterEdition;
                //Create slideshow in context menu is reproducing slideshow button
                createSlideshowMenuItem.Visible = slideshowButton.Visible;
                createSlideshowMenuItem.Enabled = slideshowButton.Enabled;

                // An absent or empty collection asks for the empty panel, which ShowNoMedia shows
                // only when infoLabel has text.
                ShowNoMedia = mediaListView.MediaCollection == null || mediaListView.MediaCollection.Count == 0;
            }
        }

        private bool ImportFromAlbumWALKGalleryItemEnabled()
        {
            return mediaListView.CanDownloadAWALKFromTV();
        }

        /// <summary>
        /// The list is updated first and then the trackbar. A size outside 0 to 4 makes the Value
        /// setter throw, after the list has already changed.
        /// </summary>
        private void UpdateThumbSize(int size)
        {
            if (mediaListView != null)
            {
                mediaListView.ChangeThumbSize((MediaSize)size);
            }
            sizeTrackBar.Value = size;
        }

        #endregion

        #region Event handlers

        /// <summary>
        /// The panel is drawn with dark top and left edges and white right and bottom edges. The
        /// far lines use Width minus 1 and Height minus 1 because those are the last pixel
        /// positions.
        /// </summary>
        private void panelTrackBar_Paint(object sender, PaintEventArgs args)
        {
            using (var pen = new Pen(Settings.Default.ControlDarkColor))
            {
                args.Graphics.DrawLine(pen, 0, 0, panelTrackBar.Width, 0);
                args.Graphics.DrawLine(pen, 0, 0, 0, panelTrackBar.Height);
            }
            using (var pen = new Pen(Color.White))
            {
                args.Graphics.DrawLine(pen, panelTrackBar.Width - 1, 0, panelTrackBar.Width - 1, panelTrackBar.Height - 1);
                args.Graphics.DrawLine(pen, 0, panelTrackBar.Height - 1, panelTrackBar.Width - 1, panelTrackBar.Height - 1);
            }
        }

        /// <summary>
        /// A new selection changes which tools apply, so the toolbar and the presenter's commands
        /// are both refreshed.
        /// </summary>
        private void mediaListView_SelectedItemsChanged(object sender, MediaEventArgs args)
        {
            UpdateToolbar();
            viewPresenter.UpdateMediaCommands();
        }

        /// <summary>
        /// The list has already changed its size, so only the trackbar is brought into line.
        /// </summary>
        private void mediaListView_ThumbnailSizeChanged(object sender, EventArgs<MediaSize> args)
        {
            UpdateThumbnailSize(args.Data);
        }

        /// <summary>
        /// The presenter's commands are refreshed only when the view sits in a form. The toolbar is
        /// rebuilt so the menu items show the current state before the menu appears.
        /// </summary>
        private void contextMenu_Opening(object sender, CancelEventArgs args)
        {
            if (this.ParentForm != null)
            {
                this.viewPresenter.UpdateMediaCommands();
            }
            UpdateToolbar();
        }

        /// <summary>
        /// The context menu items refresh the commands and then delegate to the matching toolbar
        /// menu handlers, which apply the CanAddMedia check.
        /// </summary>
        private void addContextMenuItem_Click(object sender, EventArgs args)
        {
            viewPresenter.UpdateMediaCommands();
            addMenuItem_Click(sender, args);
        }

        private void linkContextMenuItem_Click(object sender, EventArgs args)
        {
            viewPresenter.UpdateMediaCommands();
            linkMenuItem_Click(sender, args);
        }

        private void scanContextMenuItem_Click(object sender, EventArgs args)
        {
            viewPresenter.UpdateMediaCommands();
            scanMenuItem_Click(sender, args);
        }


        /// <summary>
        /// Focus is taken here so that CanAddMedia's focus condition holds when an item in the
        /// drop-down is clicked.
        /// </summary>
        private void newButton_DropDownOpening(object sender, EventArgs args)
        {
            viewPresenter.UpdateMediaCommands();
            UpdateToolbar(); // must add to resolve photo insertion bug
            this.Focus();
        }

        /// <summary>
        /// Focus comes first because addMenuItem_Click only adds media when CanAddMedia, which
        /// needs focus inside this control, is true.
        /// </summary>
        private void newButton_Click(object sender, EventArgs args)
        {
            Focus();
            viewPresenter.UpdateMediaCommands(); // The base was not updated with the media to search for, and was thus conflicting in photo insertion AGAIN!!
            addMenuItem_Click(sender, args);
        }

        /// <summary>
        /// Commands are refreshed before the check, whereas the link and scan handlers refresh them
        /// only once the check has passed.
        /// </summary>
        private void addMenuItem_Click(object sender, EventArgs args)
        {
            viewPresenter.UpdateMediaCommands();
            if (CanAddMedia)
            {
                mediaListView.AddMedia();
            }
        }

        private void linkMenuItem_Click(object sender, EventArgs args)
        {
            if (CanAddMedia)
            {
                viewPresenter.UpdateMediaCommands();
                mediaListView.LinkMedia();
            }
        }

        private void scanMenuItem_Click(object sender, EventArgs args)
        {
            if (CanAddMedia)
            {
                viewPresenter.UpdateMediaCommands();
                mediaListView.ScanMedia();
            }
        }

        private void editButton_Click(object sender, EventArgs args)
        {
            viewPresenter.UpdateMediaCommands();
            mediaListView.ShowDetails();
        }

        private void openButton_Click(object sender, EventArgs args)
        {
            viewPresenter.UpdateMediaCommands();
            mediaListView.OpenMedia();
        }

        /// <summary>
        /// Unlink, privatize and slideshow require writable data and a shown container, but unlike
        /// add they do not require focus.
        /// </summary>
        private void unlinkButton_Click(object sender, EventArgs args)
        {
            if (!viewPresenter.DataService.IsReadOnly && mediaListView.MediaContainer != null)
            {
                viewPresenter.UpdateMediaCommands();
                mediaListView.UnlinkMedia();
            }
        }

        private void privatizeButton_Click(object sender, EventArgs e)
        {
            if (!viewPresenter.DataService.IsReadOnly && mediaListView.MediaContainer != null)
            {
                viewPresenter.UpdateMediaCommands();                
                mediaListView.PrivatizeMedia();
            }            
        }

        private void usageButton_Click(object sender, EventArgs args)
        {
            viewPresenter.UpdateMediaCommands();
            mediaListView.ShowUsage();
        }

        private void slideshowButton_Click(object sender, EventArgs args)
        {
            if (!viewPresenter.DataService.IsReadOnly && mediaListView.MediaContainer != null)
            {
                viewPresenter.UpdateMediaCommands();
                viewPresenter.CreateSlideshow();
            }
        }

        /// <summary>
        /// Moves the selected items up in the list and marks the order as changed, so the next
        /// UpdateMediaOrder publishes the change. Any exception thrown inside the block is
        /// swallowed.
        /// </summary>
        private void forwardButton_Click(object sender, EventArgs args)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                mediaListView.MoveItemsUp();
                viewPresenter.UpdateMediaCommands();
                orderChanged = true;
                this.Cursor = Cursors.Default;
            }
            catch (Exception){ }
        }

        /// <summary>
        /// Mirrors forwardButton_Click, but moves the selection down.
        /// </summary>
        private void backwardButton_Click(object sender, EventArgs args)
        {
            try
            {
                this.Cursor = Cursors.WaitCursor;
                mediaListView.MoveItemsDown();
                viewPresenter.UpdateMediaCommands();
                orderChanged = true;
                this.Cursor = Cursors.Default;
            }
            catch (Exception){ }
        }

        /// <summary>
        /// After an automatic sort, the list is reloaded with a cleared selection, deep set to
        /// false and distinct left at its default of true. The order is then marked as changed.
        /// </summary>
        private void sortButton_Click(object sender, EventArgs args)
        {
            this.Cursor = Cursors.WaitCursor;
            mediaListView.SortItems(SortOrder.Auto);
            viewPresenter.UpdateMediaCommands();
            DisplayMedia(mediaListView.MediaContainer, true, false);
            orderChanged = true;
            this.Cursor = Cursors.Default;
        }

        /// <summary>
        /// Refreshes the commands, then hands the search for missing media to the presenter.
        /// </summary>
        private void missingButton_Click(object sender, EventArgs args)
        {
            viewPresenter.UpdateMediaCommands();
            viewPresenter.GetMissingMedia();
        }

        /// <summary>
        /// Scroll fires only for user moves. UpdateThumbSize then sets the trackbar to the same
        /// value it already has.
        /// </summary>
        private void sizeTrackBar_Scroll(object sender, EventArgs args)
        {
            viewPresenter.UpdateMediaCommands();
            UpdateThumbSize(sizeTrackBar.Value);
        }

        /// <summary>
        /// Hovering over the empty message, the panel or the list takes focus, which lets keys
        /// reach this control and satisfies CanAddMedia.
        /// </summary>
        private void infoLabel_MouseEnter(object sender, EventArgs args)
        {
            this.Focus();
        }

        private void emptyPanel_MouseEnter(object sender, EventArgs args)
        {
            this.Focus();
        }

        private void mediaListView_MouseEnter(object sender, EventArgs args)
        {
            this.Focus();
        }

        /// <summary>
        /// The null argument is passed to the presenter's story dialog. Both story menu items use
        /// this handler.
        /// </summary>
        private void typeANewStoryToolStripMenuItem_Click(object sender, EventArgs args)
        {
            viewPresenter.LaunchStoryDialog(null);
        }

        /// <summary>
        /// All three buttons are unchecked and then the clicked one is checked, so exactly one
        /// stays checked. The title becomes the formatted tooltip text with the tag in parentheses,
        /// for example "(Photos)". Clicking the button that is already checked still reloads,
        /// because it goes from false back to true.
        /// </summary>
        private void MediaFilterButton_Click(object sender, EventArgs args)
        {
            var button = (ToolStripButton)sender;
            buttonAllMedia.Checked = false;
            buttonStories.Checked = false;
            buttonPhotos.Checked = false;
            var filterText = "(" + button.Tag?.ToString() + ")";
            titleLabel.Text = string.Format(GlobalStrings.TabMediaToolTip, GlobalStrings.Person, filterText);
            button.Checked = true;
        }

        /// <summary>
        /// Acts only when a button becomes checked, and ignores unchecking. The All button uses the
        /// overload with deep set to false and distinct set to true, while Photos and Stories pass
        /// their filter value. The returned load is not waited for.
        /// </summary>
        private void MediaFilterButton_CheckedChanged(object sender, EventArgs args)
        {
            var button = (ToolStripButton)sender;
            if (button.Checked)
            {
                var container = mediaListView.MediaContainer;
                var selectedMedia = mediaListView.SelectedItems;
                if (button == buttonAllMedia)
                {
                    viewPresenter.InitializeMediaList(container, selectedMedia, false, true);
                }
                else if (button == buttonPhotos)
                {
                    viewPresenter.InitializeMediaList(container, selectedMedia, MediaTabViewPresenter.MediaFilter.Photos);
                }
                else if (button == buttonStories)
                {
                    viewPresenter.InitializeMediaList(container, selectedMedia, MediaTabViewPresenter.MediaFilter.Stories);
                }
            }
        }

        /// <summary>
        /// Passes true, so a resize shows the filter buttons whenever the presenter allows them and
        /// they fit, even after DisplayMedia hid them for a container that is not a person.
        /// </summary>
        private void toolStrip_SizeChanged(object sender, EventArgs args)
        {
            FilterButtonsVisible = true;
        }

        /// <summary>
        /// Sums the widths of all items on the strip, the filter buttons included. The buttons show
        /// only when the strip is wider than that sum. For example, items totalling 420 px on a 400
        /// px strip stay hidden.
        /// </summary>
        private bool FilterButtonsVisible
        {
            set
            {
                var width = 0;
                foreach (var item in toolStrip.Items)
                {
                    width += ((ToolStripItem)item).Width;
                }
                if (viewPresenter != null)
                {
                    var visible = value && viewPresenter.ShowFilterButtons && (toolStrip.Width > width);
                    buttonAllMedia.Visible = visible;
                    buttonStories.Visible = visible;
                    buttonPhotos.Visible = visible;
                    toolStripSeparator1.Visible = visible;
                }
            }
        }

        /// <summary>
        /// Each time the tab becomes visible, the list goes through one cycle of being disabled and
        /// enabled again.
        /// </summary>
        private void MediaTabView_VisibleChanged(object sender, EventArgs e)
        {
            //Added to fix RTL display issue
            if (Visible)
            {
                mediaListView.Enabled = false;
                mediaListView.Enabled = true;
            }
        }

        /// <summary>
        /// This handler and the one below behave the same way and serve the context menu and the
        /// New drop-down respectively.
        /// </summary>
        private void importFromAlbumWALKGalleryToolStripMenuItem_Click(object sender, EventArgs e)
        {
            viewPresenter.UpdateMediaCommands();
            if (CanAddMedia)
            {
                mediaListView.ImportFromAWALK();
            }
        }

        private void importFromAlbumWALKGalleryItem_Click(object sender, EventArgs e)
        {
            viewPresenter.UpdateMediaCommands();
            if (CanAddMedia)
            {
                mediaListView.ImportFromAWALK();
            }
        }

        /// <summary>
        /// Reuses the slideshow button's handler, including its read-only and container checks.
        /// </summary>
        private void createSlideshowMenuItem_Click(object sender, EventArgs e)
        {
            slideshowButton_Click(sender, e);
        }

        #endregion
        private TrackBar sizeTrackBar;
        private Panel panelTrackBar;
        private ToolStripButton unlinkButton;
        private ToolStripButton editButton;
        /// <summary>
        /// Owns the context menu and the tooltip, and is disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private ToolStripSplitButton newButton;
        private ToolStripMenuItem addMenuItem;
        private ToolStripMenuItem linkMenuItem;
        private ToolStripEx toolStrip;
        private ToolStripButton openButton;
        private Panel emptyPanel;
        private Label infoLabel;
        private Label titleLabel;
        private ToolStripButton usageButton;
        private ToolTip toolTip;
        private ToolStripButton forwardButton;
        private ToolStripButton sortButton;
        private ToolStripButton backwardButton;
        private ToolStripButton slideshowButton;
        private ToolStripMenuItem scanMenuItem;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem addContextMenuItem;
        private ToolStripMenuItem linkContextMenuItem;
        private ToolStripMenuItem scanContextMenuItem;
        /// <summary>
        /// The inner list that most members of this view forward to.
        /// </summary>
        private MediaListView mediaListView;
        private ToolStripButton missingButton;
        private ToolStripMenuItem typeANewStoryToolStripMenuItem;
        private ToolStripMenuItem typeANewStoryToolStripMenuItem1;
        private ToolStripButton buttonAllMedia;
        private ToolStripButton buttonPhotos;
        private ToolStripButton buttonStories;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton privatizeButton;
        private ToolStripMenuItem importFromAlbumWALKGalleryToolStripMenuItem;
        private ToolStripMenuItem importFromAlbumWALKGalleryItem;
        private ToolStripMenuItem createSlideshowMenuItem;

        #region Enlarging panel

        /// <summary>
        /// Per control, the tuple holds Top, Height, an optional Left, an optional Width, an
        /// optional Margin, a clone of the original Font, and, for panelTrackBar only, the distance
        /// from its left edge to its parent's right edge. The dictionary is created on the first
        /// Enlarge and emptied by Reduce.
        /// </summary>
        private Dictionary<Control, (int, int, int?, int?, Padding?, Font, object)> _ctrlOriginalData;

        public bool Enlarged { get; private set; }

        /// <summary>
        /// The original state must be stored before any font changes, because
        /// CalculateOneRowIncreasingHeight reads the original fonts from the dictionary. Layout
        /// stays suspended until all the sizes have been changed.
        /// </summary>
        public void Enlarge()
        {
            SuspendLayout();
            StoreNonEnlargedControlsState();

            // Changing fonts in ToolStrip is a tricky business and result of settings
            // Font and AutoSize properties of a ToolStrip can be different
            // depending whether the code executes in or outside a debugger.
            // For example item heights can change for up to 20 points depending if one is in a debugging
            // mode. Because to this strangeness we sat Font property of the ToolStrip before we calculate
            // anything and store it as rightfont. That enabled us to calculate ToolStrip height properly
            // outside of debugger - and it seems to work also in debugger mode.
            toolStrip.Font = CreateEnlargedFont(toolStrip);
            // The increase is the difference in height of a sample text between the new font and
            // the original font, and the coefficient is their ratio. For example, heights of 15
            // and 25 give an increase of 10 and a coefficient of about 1.67.
            var (heightIncrease, heightCoefficient) = CalculateOneRowIncreasingHeight(toolStrip);
            toolStrip.Height += heightIncrease;

            // Same widths of ToolStrip seems to be in and out of debugger - we do not have to set both Font and
            // Autosize properties of ToolStrip before calculating its height. We have to adjust only a height of
            // it trackbar container panel.
            var newWidth = (int)(panelTrackBar.Width * heightCoefficient);
            panelTrackBar.Top = (int)(panelTrackBar.Top * heightCoefficient);
            // The panel grows to the left by the width it gains, so its right edge stays where it
            // was. For example, a width of 100 with a coefficient of 1.67 becomes 166, and Left
            // moves left by 66.
            panelTrackBar.Left -= newWidth - panelTrackBar.Width;
            panelTrackBar.Width = newWidth;
            // A fixed 6 px is added here instead of a scaled value.
            panelTrackBar.Height += 6;
            sizeTrackBar.Height = (int)(sizeTrackBar.Height * heightCoefficient);
            newWidth = (int)(sizeTrackBar.Width * heightCoefficient);
            sizeTrackBar.Width = newWidth;

            // The title doubles its own font size, while the info label, the list and the tool
            // strip use a fixed 16 pt.
            titleLabel.Font = CreateFontEnlargedByTwice(titleLabel);
            var (heightIncreaseLabel, _) = CalculateOneRowIncreasingHeight(titleLabel);
            titleLabel.Height += heightIncreaseLabel;

            infoLabel.Font = CreateEnlargedFont(infoLabel);
            var (heightIncreaseInfo, _) = CalculateOneRowIncreasingHeight(infoLabel);
            infoLabel.Height += heightIncreaseInfo;

            // The list's enlarging mode is switched on before its font changes.
            mediaListView.EnlargingModeEnabled = true;
            mediaListView.Font = CreateEnlargedFont(mediaListView);

            Enlarged = true;
            ResumeLayout();
            Invalidate();
        }

        /// <summary>
        /// Requires an earlier Enlarge. The dictionary is created there, and RestoreControlsState
        /// needs its panelTrackBar entry, which Reduce clears.
        /// </summary>
        public void Reduce()
        {
            SuspendLayout();
            mediaListView.EnlargingModeEnabled = false;
            RestoreControlsState();

            Enlarged = false;
            ResumeLayout();
            Invalidate();
        }

        /// <summary>
        /// Each call overwrites the entries. The fonts are cloned so that the stored originals stay
        /// separate from the Font objects the controls hold.
        /// </summary>
        private void StoreNonEnlargedControlsState()
        {
            if (_ctrlOriginalData == null)
            {
                _ctrlOriginalData =
                    new Dictionary<Control, (int, int, int?, int?, Padding?, Font, object)>();
            }
            _ctrlOriginalData[toolStrip] = (toolStrip.Top, toolStrip.Height, null, null, null, toolStrip.Font?.Clone() as Font, null);
            _ctrlOriginalData[sizeTrackBar] =
                (sizeTrackBar.Top, sizeTrackBar.Height, sizeTrackBar.Left, sizeTrackBar.Width, null, null, null);
            // The last value stores the distance to the parent's right edge, so the restore can
            // anchor the panel on the right even if the parent was resized while enlarged.
            _ctrlOriginalData[panelTrackBar] = (panelTrackBar.Top, panelTrackBar.Height, null, panelTrackBar.Width, null, null,
                panelTrackBar.Parent.Width - panelTrackBar.Left);

            _ctrlOriginalData[titleLabel] = (titleLabel.Top, titleLabel.Height, null, null, null, titleLabel.Font?.Clone() as Font, null);
            _ctrlOriginalData[infoLabel] = (infoLabel.Top, infoLabel.Height, null, null, null, infoLabel.Font?.Clone() as Font, null);
            _ctrlOriginalData[mediaListView] = (mediaListView.Top, mediaListView.Height, null, null, null,
                mediaListView.Font?.Clone() as Font, null);
        }

        /// <summary>
        /// Top, Height and Font are restored for every entry, while Left, Width and Margin are
        /// restored only where a value was stored.
        /// </summary>
        private void RestoreControlsState()
        {
            foreach (var item in _ctrlOriginalData)
            {
                item.Key.Top = item.Value.Item1;
                item.Key.Height = item.Value.Item2;
                item.Key.Font = item.Value.Item6;
                if (item.Value.Item3.HasValue)
                {
                    item.Key.Left = item.Value.Item3.Value;
                }
                if (item.Value.Item4.HasValue)
                {
                    item.Key.Width = item.Value.Item4.Value;
                }
                if (item.Value.Item5.HasValue)
                {
                    item.Key.Margin = item.Value.Item5.Value;
                }
            }
            // Left is computed from the parent's current width. For example, a parent width of 600
            // and a stored distance of 150 give a Left of 450.
            panelTrackBar.Left = panelTrackBar.Parent.Width - (int)_ctrlOriginalData[panelTrackBar].Item7;

            _ctrlOriginalData.Clear();
        }

        /// <summary>
        /// Calculates difference in height that is the result of enlarging font of a Control.
        /// </summary>
        /// <param name="ctrl">Control whose enlarged font difference we want to calculate.</param>
        /// <returns>Tuple that contains difference in heights in int (Item1) and as a coefficient as double (Item2).</returns>
        /// <remarks>This function depends on _ctrlOriginalData dictionary being defined.</remarks>
        private (int, double) CalculateOneRowIncreasingHeight(Control ctrl)
        {
            // Measures the same sample string in the control's current font and in its stored
            // original font. The control must already have an entry in the dictionary.
            var sizeInRightSize = TextRenderer.MeasureText("Hello, World g!", FindFont(ctrl));
            var sizeInOriginal = TextRenderer.MeasureText("Hello, World g!", _ctrlOriginalData[ctrl].Item6);

            // The integer heights are converted to double before dividing, so the coefficient
            // keeps its fractional part.
            return (sizeInRightSize.Height - sizeInOriginal.Height, (double)sizeInRightSize.Height / sizeInOriginal.Height);
        }

        /// <summary>
        /// Keeps the family and style but sets 16 pt whatever the original size was.
        /// </summary>
        private Font CreateEnlargedFont(Control ctrl)
        {
            var origFont = FindFont(ctrl);
            return new Font(origFont.FontFamily, 16f, origFont.Style);
        }

        /// <summary>
        /// Doubles the size, for example from 9 pt to 18 pt, and keeps the family and style.
        /// </summary>
        private Font CreateFontEnlargedByTwice(Control ctrl)
        {
            var origFont = FindFont(ctrl);
            return new Font(origFont.FontFamily, origFont.Size * 2, origFont.Style);
        }

        /// <summary>
        /// The for loop has an empty body. Its iterator walks up the parents until one of them
        /// supplies a font or the top of the chain is reached.
        /// </summary>
        private Font FindFont(Control ctrl)
        {
            var font = ctrl.Font;
            for (var parentCtrl = ctrl.Parent; parentCtrl != null && font == null;
                font = parentCtrl.Font, parentCtrl = parentCtrl.Parent) { }

            // When no font is found, a default font is created and also assigned to this view's
            // own Font before it is returned.
            if (font == null)
            {
                font = EoteUtils.CreateDefaultSizeAndTypeFont();
                Font = font;
            }

            return font;
        }

        #endregion
    }
}
