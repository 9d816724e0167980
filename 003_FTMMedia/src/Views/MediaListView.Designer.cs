namespace FTM.Media.Views
{
    partial class MediaListView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox pictLoading;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem addNewMediaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem linkToExistingMediaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem scanMediaMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem viewMediaDetailsMenuItem;
        private System.Windows.Forms.ToolStripMenuItem openMediaFileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem pasteMediaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem copyMediaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteMediaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem renameMediaFileMenuItem;
        private System.Windows.Forms.ToolStripMenuItem viewMediaUsageMenuItem;
        private System.Windows.Forms.ToolStripMenuItem categorizeMediaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem unlinkMediaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printMediaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem printMediaReportMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem linkToPersonMenuItem;
        private System.Windows.Forms.ToolStripMenuItem linkToSouceCitationMenuItem;
        private System.Windows.Forms.ToolStripSeparator linkToSeparator;
        private System.Windows.Forms.ToolStripMenuItem refreshThumbnailMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thumbnailSizeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thumbnailSizeSmallMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thumbnailSizeMediumMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thumbnailSizeLargeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thumbnailSizeIconlMenuItem;
        private System.Windows.Forms.ToolStripMenuItem thumbnailSizeXLargeMenuItem;
        private System.Windows.Forms.ToolStripMenuItem typeANewStoryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem createSlideshowMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        private System.Windows.Forms.ToolStripMenuItem findMissingMediaMenuItem;
        private System.Windows.Forms.ToolStripMenuItem markPrivateMenuItem;
        private System.Windows.Forms.ToolStripSeparator resyncSeparator;
        private System.Windows.Forms.ToolStripMenuItem resyncToFenberaToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem setAsProfilePictureMenuItem;
        private System.Windows.Forms.ToolStripMenuItem importFromAlbumWALKGalleryToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem menuPlayAlbum;
        private System.Windows.Forms.ToolStripMenuItem createFolderMenuItem;
        private System.Windows.Forms.ToolStripMenuItem deleteFolderMenuItem;
        private System.Windows.Forms.ToolStripMenuItem goBackMenuItem;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(MediaListView));
            this.pictLoading = new System.Windows.Forms.PictureBox();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.addNewMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkToExistingMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.typeANewStoryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.scanMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createSlideshowMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.importFromAlbumWALKGalleryToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPlayAlbum = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.setAsProfilePictureMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openMediaFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMediaDetailsMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.viewMediaUsageMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.renameMediaFileMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.categorizeMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.markPrivateMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.deleteMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.unlinkMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.copyMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.pasteMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.linkToPersonMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkToSouceCitationMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.linkToSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.findMissingMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMediaMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.printMediaReportMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.refreshThumbnailMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thumbnailSizeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thumbnailSizeIconlMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thumbnailSizeSmallMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thumbnailSizeMediumMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thumbnailSizeLargeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.thumbnailSizeXLargeMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resyncSeparator = new System.Windows.Forms.ToolStripSeparator();
            this.resyncToFenberaToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.createFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deleteFolderMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.goBackMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            ((System.ComponentModel.ISupportInitialize)(this.pictLoading)).BeginInit();
            this.contextMenuStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // pictLoading
            // 
            this.pictLoading.BackColor = System.Drawing.Color.White;
            resources.ApplyResources(this.pictLoading, "pictLoading");
            this.pictLoading.Name = "pictLoading";
            this.pictLoading.TabStop = false;
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.addNewMediaMenuItem,
            this.linkToExistingMediaMenuItem,
            this.typeANewStoryToolStripMenuItem,
            this.scanMediaMenuItem,
            this.createSlideshowMenuItem,
            this.createFolderMenuItem,
            this.importFromAlbumWALKGalleryToolStripMenuItem,
            this.menuPlayAlbum,
            this.toolStripSeparator1,
            this.setAsProfilePictureMenuItem,
            this.openMediaFileMenuItem,
            this.viewMediaDetailsMenuItem,
            this.viewMediaUsageMenuItem,
            this.renameMediaFileMenuItem,
            this.categorizeMediaMenuItem,
            this.markPrivateMenuItem,
            this.goBackMenuItem,
            this.toolStripSeparator2,
            this.deleteMediaMenuItem,
            this.unlinkMediaMenuItem,
            this.copyMediaMenuItem,
            this.pasteMediaMenuItem,
            this.deleteFolderMenuItem,
            this.toolStripSeparator3,
            this.linkToPersonMenuItem,
            this.linkToSouceCitationMenuItem,
            this.linkToSeparator,
            this.findMissingMediaMenuItem,
            this.printMenuItem,
            this.refreshThumbnailMenuItem,
            this.thumbnailSizeMenuItem,
            this.resyncSeparator,
            this.resyncToFenberaToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStrip.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
            // 
            // addNewMediaMenuItem
            // 
            this.addNewMediaMenuItem.Name = "addNewMediaMenuItem";
            resources.ApplyResources(this.addNewMediaMenuItem, "addNewMediaMenuItem");
            this.addNewMediaMenuItem.Click += new System.EventHandler(this.addNewMediaMenuItem_Click);
            // 
            // linkToExistingMediaMenuItem
            // 
            this.linkToExistingMediaMenuItem.Name = "linkToExistingMediaMenuItem";
            resources.ApplyResources(this.linkToExistingMediaMenuItem, "linkToExistingMediaMenuItem");
            this.linkToExistingMediaMenuItem.Click += new System.EventHandler(this.linkToExistingMediaMenuItem_Click);
            // 
            // typeANewStoryToolStripMenuItem
            // 
            this.typeANewStoryToolStripMenuItem.Name = "typeANewStoryToolStripMenuItem";
            resources.ApplyResources(this.typeANewStoryToolStripMenuItem, "typeANewStoryToolStripMenuItem");
            this.typeANewStoryToolStripMenuItem.Click += new System.EventHandler(this.typeANewStoryToolStripMenuItem_Click);
            // 
            // scanMediaMenuItem
            // 
            this.scanMediaMenuItem.Name = "scanMediaMenuItem";
            resources.ApplyResources(this.scanMediaMenuItem, "scanMediaMenuItem");
            this.scanMediaMenuItem.Click += new System.EventHandler(this.scanMediaMenuItem_Click);
            // 
            // createSlideshowMenuItem
            // 
            this.createSlideshowMenuItem.Name = "createSlideshowMenuItem";
            resources.ApplyResources(this.createSlideshowMenuItem, "createSlideshowMenuItem");
            this.createSlideshowMenuItem.Click += new System.EventHandler(this.createSlideshowMenuItem_Click);
            // 
            // createFolderMenuItem
            // 
            this.createFolderMenuItem.Name = "createFolderMenuItem";
            this.createFolderMenuItem.Visible = false;
            resources.ApplyResources(this.createFolderMenuItem, "createFolderMenuItem");
            this.createFolderMenuItem.Click += new System.EventHandler(this.createFolderMenuItem_Click);
            // 
            // importFromAlbumWALKGalleryToolStripMenuItem
            // 
            this.importFromAlbumWALKGalleryToolStripMenuItem.Name = "importFromAlbumWALKGalleryToolStripMenuItem";
            resources.ApplyResources(this.importFromAlbumWALKGalleryToolStripMenuItem, "importFromAlbumWALKGalleryToolStripMenuItem");
            this.importFromAlbumWALKGalleryToolStripMenuItem.Click += new System.EventHandler(this.importFromAlbumWALKGalleryToolStripMenuItem_Click);
            // 
            // menuPlayAlbum
            // 
            this.menuPlayAlbum.Name = "menuPlayAlbum";
            resources.ApplyResources(this.menuPlayAlbum, "menuPlayAlbum");
            this.menuPlayAlbum.Click += new System.EventHandler(this.menuPlayAlbum_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // setAsProfilePictureMenuItem
            // 
            this.setAsProfilePictureMenuItem.Name = "setAsProfilePictureMenuItem";
            resources.ApplyResources(this.setAsProfilePictureMenuItem, "setAsProfilePictureMenuItem");
            this.setAsProfilePictureMenuItem.Click += new System.EventHandler(this.setAsProfilePictureMenuItem_Click);
            // 
            // openMediaFileMenuItem
            // 
            this.openMediaFileMenuItem.Name = "openMediaFileMenuItem";
            resources.ApplyResources(this.openMediaFileMenuItem, "openMediaFileMenuItem");
            this.openMediaFileMenuItem.Click += new System.EventHandler(this.openMediaFileMenuItem_Click);
            // 
            // viewMediaDetailsMenuItem
            // 
            this.viewMediaDetailsMenuItem.Name = "viewMediaDetailsMenuItem";
            resources.ApplyResources(this.viewMediaDetailsMenuItem, "viewMediaDetailsMenuItem");
            this.viewMediaDetailsMenuItem.Click += new System.EventHandler(this.viewMediaDetailsMenuItem_Click);
            // 
            // viewMediaUsageMenuItem
            // 
            this.viewMediaUsageMenuItem.Name = "viewMediaUsageMenuItem";
            resources.ApplyResources(this.viewMediaUsageMenuItem, "viewMediaUsageMenuItem");
            this.viewMediaUsageMenuItem.Click += new System.EventHandler(this.viewMediaUsageMenuItem_Click);
            // 
            // renameMediaFileMenuItem
            // 
            this.renameMediaFileMenuItem.Name = "renameMediaFileMenuItem";
            resources.ApplyResources(this.renameMediaFileMenuItem, "renameMediaFileMenuItem");
            this.renameMediaFileMenuItem.Click += new System.EventHandler(this.renameMediaFileMenuItem_Click);
            // 
            // categorizeMediaMenuItem
            // 
            this.categorizeMediaMenuItem.Name = "categorizeMediaMenuItem";
            resources.ApplyResources(this.categorizeMediaMenuItem, "categorizeMediaMenuItem");
            this.categorizeMediaMenuItem.Click += new System.EventHandler(this.categorizeMediaMenuItem_Click);
            // 
            // markPrivateMenuItem
            // 
            this.markPrivateMenuItem.Name = "markPrivateMenuItem";
            resources.ApplyResources(this.markPrivateMenuItem, "markPrivateMenuItem");
            this.markPrivateMenuItem.Click += new System.EventHandler(this.markPrivateMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // deleteMediaMenuItem
            // 
            this.deleteMediaMenuItem.Name = "deleteMediaMenuItem";
            resources.ApplyResources(this.deleteMediaMenuItem, "deleteMediaMenuItem");
            this.deleteMediaMenuItem.Click += new System.EventHandler(this.deleteMediaMenuItem_Click);
            // 
            // unlinkMediaMenuItem
            // 
            this.unlinkMediaMenuItem.Name = "unlinkMediaMenuItem";
            resources.ApplyResources(this.unlinkMediaMenuItem, "unlinkMediaMenuItem");
            this.unlinkMediaMenuItem.Click += new System.EventHandler(this.unlinkMediaMenuItem_Click);
            // 
            // copyMediaMenuItem
            // 
            this.copyMediaMenuItem.Name = "copyMediaMenuItem";
            resources.ApplyResources(this.copyMediaMenuItem, "copyMediaMenuItem");
            this.copyMediaMenuItem.Click += new System.EventHandler(this.copyMediaMenuItem_Click);
            // 
            // pasteMediaMenuItem
            // 
            this.pasteMediaMenuItem.Name = "pasteMediaMenuItem";
            resources.ApplyResources(this.pasteMediaMenuItem, "pasteMediaMenuItem");
            this.pasteMediaMenuItem.Click += new System.EventHandler(this.pasteMediaMenuItem_Click);
            // 
            // deleteFolderMenuItem
            // 
            this.deleteFolderMenuItem.Name = "deleteFolderMenuItem";
            resources.ApplyResources(this.deleteFolderMenuItem, "deleteFolderMenuItem");
            this.deleteFolderMenuItem.Click += new System.EventHandler(this.deleteMediaMenuItem_Click);
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // linkToPersonMenuItem
            // 
            this.linkToPersonMenuItem.Name = "linkToPersonMenuItem";
            resources.ApplyResources(this.linkToPersonMenuItem, "linkToPersonMenuItem");
            this.linkToPersonMenuItem.Click += new System.EventHandler(this.linkToPersonMenuItem_Click);
            // 
            // linkToSouceCitationMenuItem
            // 
            this.linkToSouceCitationMenuItem.Name = "linkToSouceCitationMenuItem";
            resources.ApplyResources(this.linkToSouceCitationMenuItem, "linkToSouceCitationMenuItem");
            this.linkToSouceCitationMenuItem.Click += new System.EventHandler(this.linkToSouceCitationMenuItem_Click);
            // 
            // linkToSeparator
            // 
            this.linkToSeparator.Name = "linkToSeparator";
            resources.ApplyResources(this.linkToSeparator, "linkToSeparator");
            // 
            // findMissingMediaMenuItem
            // 
            this.findMissingMediaMenuItem.Name = "findMissingMediaMenuItem";
            resources.ApplyResources(this.findMissingMediaMenuItem, "findMissingMediaMenuItem");
            this.findMissingMediaMenuItem.Click += new System.EventHandler(this.findMissingMediaMenuItem_Click);
            // 
            // printMenuItem
            // 
            this.printMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.printMediaMenuItem,
            this.printMediaReportMenuItem});
            this.printMenuItem.Name = "printMenuItem";
            resources.ApplyResources(this.printMenuItem, "printMenuItem");
            // 
            // printMediaMenuItem
            // 
            this.printMediaMenuItem.Name = "printMediaMenuItem";
            resources.ApplyResources(this.printMediaMenuItem, "printMediaMenuItem");
            this.printMediaMenuItem.Click += new System.EventHandler(this.printMediaMenuItem_Click);
            // 
            // printMediaReportMenuItem
            // 
            this.printMediaReportMenuItem.Name = "printMediaReportMenuItem";
            resources.ApplyResources(this.printMediaReportMenuItem, "printMediaReportMenuItem");
            this.printMediaReportMenuItem.Click += new System.EventHandler(this.printMediaReportMenuItem_Click);
            // 
            // refreshThumbnailMenuItem
            // 
            this.refreshThumbnailMenuItem.Name = "refreshThumbnailMenuItem";
            resources.ApplyResources(this.refreshThumbnailMenuItem, "refreshThumbnailMenuItem");
            this.refreshThumbnailMenuItem.Click += new System.EventHandler(this.refreshThumbnailMenuItem_Click);
            // 
            // thumbnailSizeMenuItem
            // 
            this.thumbnailSizeMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.thumbnailSizeIconlMenuItem,
            this.thumbnailSizeSmallMenuItem,
            this.thumbnailSizeMediumMenuItem,
            this.thumbnailSizeLargeMenuItem,
            this.thumbnailSizeXLargeMenuItem});
            this.thumbnailSizeMenuItem.Name = "thumbnailSizeMenuItem";
            resources.ApplyResources(this.thumbnailSizeMenuItem, "thumbnailSizeMenuItem");
            // 
            // thumbnailSizeIconlMenuItem
            // 
            this.thumbnailSizeIconlMenuItem.CheckOnClick = true;
            this.thumbnailSizeIconlMenuItem.Name = "thumbnailSizeIconlMenuItem";
            resources.ApplyResources(this.thumbnailSizeIconlMenuItem, "thumbnailSizeIconlMenuItem");
            this.thumbnailSizeIconlMenuItem.Click += new System.EventHandler(this.thumbnailSizeIconMenuItem_Click);
            // 
            // thumbnailSizeSmallMenuItem
            // 
            this.thumbnailSizeSmallMenuItem.CheckOnClick = true;
            this.thumbnailSizeSmallMenuItem.Name = "thumbnailSizeSmallMenuItem";
            resources.ApplyResources(this.thumbnailSizeSmallMenuItem, "thumbnailSizeSmallMenuItem");
            this.thumbnailSizeSmallMenuItem.Tag = "0";
            this.thumbnailSizeSmallMenuItem.Click += new System.EventHandler(this.thumbnailSizeSmallMenuItem_Click);
            // 
            // thumbnailSizeMediumMenuItem
            // 
            this.thumbnailSizeMediumMenuItem.Checked = true;
            this.thumbnailSizeMediumMenuItem.CheckOnClick = true;
            this.thumbnailSizeMediumMenuItem.CheckState = System.Windows.Forms.CheckState.Checked;
            this.thumbnailSizeMediumMenuItem.Name = "thumbnailSizeMediumMenuItem";
            resources.ApplyResources(this.thumbnailSizeMediumMenuItem, "thumbnailSizeMediumMenuItem");
            this.thumbnailSizeMediumMenuItem.Tag = "1";
            this.thumbnailSizeMediumMenuItem.Click += new System.EventHandler(this.thumbnailSizeMediumMenuItem_Click);
            // 
            // thumbnailSizeLargeMenuItem
            // 
            this.thumbnailSizeLargeMenuItem.CheckOnClick = true;
            this.thumbnailSizeLargeMenuItem.Name = "thumbnailSizeLargeMenuItem";
            resources.ApplyResources(this.thumbnailSizeLargeMenuItem, "thumbnailSizeLargeMenuItem");
            this.thumbnailSizeLargeMenuItem.Tag = "2";
            this.thumbnailSizeLargeMenuItem.Click += new System.EventHandler(this.thumbnailSizeLargeMenuItem_Click);
            // 
            // thumbnailSizeXLargeMenuItem
            // 
            this.thumbnailSizeXLargeMenuItem.CheckOnClick = true;
            this.thumbnailSizeXLargeMenuItem.Name = "thumbnailSizeXLargeMenuItem";
            resources.ApplyResources(this.thumbnailSizeXLargeMenuItem, "thumbnailSizeXLargeMenuItem");
            this.thumbnailSizeXLargeMenuItem.Click += new System.EventHandler(this.thumbnailSizeXLargelMenuItem_Click);
            // 
            // resyncSeparator
            // 
            this.resyncSeparator.Name = "resyncSeparator";
            resources.ApplyResources(this.resyncSeparator, "resyncSeparator");
            // 
            // resyncToFenberaToolStripMenuItem
            // 
            this.resyncToFenberaToolStripMenuItem.Name = "resyncToFenberaToolStripMenuItem";
            resources.ApplyResources(this.resyncToFenberaToolStripMenuItem, "resyncToFenberaToolStripMenuItem");
            this.resyncToFenberaToolStripMenuItem.Click += new System.EventHandler(this.resyncToFenberaToolStripMenuItem_Click);
            // 
            // goBackMenuItem
            // 
            this.goBackMenuItem.Name = "goBackMenuItem";
            resources.ApplyResources(this.goBackMenuItem, "goBackMenuItem");
            this.goBackMenuItem.Click += new System.EventHandler(this.goBackMenuItem_Click);
            // 
            // MediaListView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pictLoading);
            this.Name = "MediaListView";
            ((System.ComponentModel.ISupportInitialize)(this.pictLoading)).EndInit();
            this.contextMenuStrip.ResumeLayout(false);
            this.ResumeLayout(false);
        }
    }
}
