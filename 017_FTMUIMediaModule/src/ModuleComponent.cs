/*
 * Builds a MenuStrip with one media top menu whose drop-down groups commands between separators,
 * with Print and Thumbnail Size submenus. Each item's text and layout come from this component's
 * resources, keyed by the item's name.
 */
using System.Windows.Forms;
using System.ComponentModel;
using FTM.Shared;

namespace FTM.UI.MediaModule
{
    /// <summary>
    /// Keeps this component out of the designer toolbox.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
	public class ModuleComponent : System.ComponentModel.Component
	{
		private System.ComponentModel.IContainer components;
		/// <summary>
		/// The only field that is not private, so other code in this assembly can reach the built
		/// strip.
		/// </summary>
		internal System.Windows.Forms.MenuStrip menuMain;
		private System.Windows.Forms.ToolStripMenuItem mediaMenu;
		private System.Windows.Forms.ToolStripMenuItem menuAddMedia;
		private ToolStripMenuItem menuScanMedia;
		private ToolStripMenuItem menuOpenMedia;
		private ToolStripMenuItem menuDeleteMedia;
		private ToolStripMenuItem menuRenameMedia;
		private ToolStripSeparator toolStripSeparator3;
		private ToolStripMenuItem menuCreateSlideshow;
		private ToolStripMenuItem menuLinkMediaToPerson;
		private ToolStripMenuItem menuLinkMediaToCitation;
		private ToolStripMenuItem menuRefreshThumbnail;
		/// <summary>
		/// Thumbnail size items use CheckOnClick and Medium starts checked; no code here unchecks
		/// the other items when one is picked.
		/// </summary>
		private ToolStripMenuItem menuThumbnailSize;
		private ToolStripMenuItem menuThumbnailSizeSmall;
		private ToolStripMenuItem menuThumbnailSizeMedium;
		private ToolStripMenuItem menuThumbnailSizeLarge;
		private ToolStripMenuItem menuPrint;
		private ToolStripMenuItem menuPrintMedia;
		private ToolStripMenuItem menuPrintMediaReport;
		private ToolStripSeparator toolStripSeparator1;
		private ToolStripMenuItem menuCategorizeMedia;
		private ToolStripMenuItem menuPrivatizeMedia;
		private ToolStripMenuItem menuThumbnailSizeIcon;
		private ToolStripMenuItem menuThumbnailSizeExtraLarge;
        private ToolStripMenuItem menuFindMissingMedia;
        private ToolStripMenuItem menuCreateStory;
        private ToolStripMenuItem menuViewDetails;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripMenuItem menuCopyMedia;
        private ToolStripMenuItem menuPasteMedia;
        private ToolStripSeparator toolStripSeparator4;
        private ToolStripMenuItem menuImportAlbumWALKFromTV;
        private ToolStripMenuItem menuPlayAlbum;
        /// <summary>
        /// Created with Visible set to false, then ApplyResources runs, so a resource value for
        /// Visible would take effect.
        /// </summary>
        private ToolStripMenuItem menuCreateFolder;
        public ModuleComponent()
		{
            InitializeComponent();
        }
        /// <summary>
        /// Adding to the container first lets disposing the container also dispose this component.
        /// </summary>
        public ModuleComponent(System.ComponentModel.IContainer container)
		{
			///
			/// Required for Windows.Forms Class Composition Designer support
			///
			container.Add(this);
            InitializeComponent();
		}
		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
		    var resources = new System.ComponentModel.ComponentResourceManager(typeof (ModuleComponent));
		    this.menuMain = new System.Windows.Forms.MenuStrip();
            this.mediaMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAddMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCreateStory = new System.Windows.Forms.ToolStripMenuItem();
            this.menuScanMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCreateSlideshow = new System.Windows.Forms.ToolStripMenuItem();
            this.menuImportAlbumWALKFromTV = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPlayAlbum = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuOpenMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuViewDetails = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRenameMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCategorizeMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrivatizeMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.menuDeleteMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCopyMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPasteMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator3 = new System.Windows.Forms.ToolStripSeparator();
            this.menuLinkMediaToPerson = new System.Windows.Forms.ToolStripMenuItem();
            this.menuLinkMediaToCitation = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator4 = new System.Windows.Forms.ToolStripSeparator();
            this.menuFindMissingMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrint = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrintMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuPrintMediaReport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuRefreshThumbnail = new System.Windows.Forms.ToolStripMenuItem();
            this.menuThumbnailSize = new System.Windows.Forms.ToolStripMenuItem();
            this.menuThumbnailSizeIcon = new System.Windows.Forms.ToolStripMenuItem();
            this.menuThumbnailSizeSmall = new System.Windows.Forms.ToolStripMenuItem();
            this.menuThumbnailSizeMedium = new System.Windows.Forms.ToolStripMenuItem();
            this.menuThumbnailSizeLarge = new System.Windows.Forms.ToolStripMenuItem();
            this.menuThumbnailSizeExtraLarge = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCreateFolder = new System.Windows.Forms.ToolStripMenuItem();
            this.menuMain.SuspendLayout();
            // 
            // menuMain
            // 
		    this.menuMain.AllowItemReorder = true;
			this.menuMain.Items.AddRange(new ToolStripItem[] {
            this.mediaMenu});
            resources.ApplyResources(this.menuMain, "menuMain");
			this.menuMain.Name = "menuMain";
            // 
            // mediaMenu
            // 
            this.mediaMenu.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuAddMedia,
            this.menuCreateStory,
            this.menuScanMedia,
            this.menuCreateSlideshow,
            this.menuCreateFolder,
            this.menuImportAlbumWALKFromTV,
            this.menuPlayAlbum,
            this.toolStripSeparator1,
            this.menuOpenMedia,
            this.menuViewDetails,
            this.menuRenameMedia,
            this.menuCategorizeMedia,
            this.menuPrivatizeMedia,
            this.toolStripSeparator2,
            this.menuDeleteMedia,
            this.menuCopyMedia,
            this.menuPasteMedia,
            this.toolStripSeparator3,
            this.menuLinkMediaToPerson,
            this.menuLinkMediaToCitation,
            this.toolStripSeparator4,
            this.menuFindMissingMedia,
            this.menuPrint,
            this.menuRefreshThumbnail,
            this.menuThumbnailSize});
            this.mediaMenu.Name = "mediaMenu";
            resources.ApplyResources(this.mediaMenu, "mediaMenu");
            // 
            // menuAddMedia
            // 
            this.menuAddMedia.Name = "menuAddMedia";
            resources.ApplyResources(this.menuAddMedia, "menuAddMedia");
            // 
            // menuCreateStory
            // 
            this.menuCreateStory.Name = "menuCreateStory";
            resources.ApplyResources(this.menuCreateStory, "menuCreateStory");
            // 
            // menuScanMedia
            // 
            this.menuScanMedia.Name = "menuScanMedia";
            resources.ApplyResources(this.menuScanMedia, "menuScanMedia");
            // 
            // menuCreateSlideshow
            // 
            this.menuCreateSlideshow.Name = "menuCreateSlideshow";
            resources.ApplyResources(this.menuCreateSlideshow, "menuCreateSlideshow");
            // 
            // menuImportAlbumWALKFromTV
            // 
            this.menuImportAlbumWALKFromTV.Name = "menuImportAlbumWALKFromTV";
            resources.ApplyResources(this.menuImportAlbumWALKFromTV, "menuImportAlbumWALKFromTV");
            // 
            // menuPlayAlbum
            // 
            this.menuPlayAlbum.Name = "menuPlayAlbum";
            resources.ApplyResources(this.menuPlayAlbum, "menuPlayAlbum");
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // menuOpenMedia
            // 
            this.menuOpenMedia.Name = "menuOpenMedia";
            resources.ApplyResources(this.menuOpenMedia, "menuOpenMedia");
            // 
            // menuViewDetails
            // 
            this.menuViewDetails.Name = "menuViewDetails";
            resources.ApplyResources(this.menuViewDetails, "menuViewDetails");
            // 
            // menuRenameMedia
            // 
            this.menuRenameMedia.Name = "menuRenameMedia";
            resources.ApplyResources(this.menuRenameMedia, "menuRenameMedia");
            // 
            // menuCategorizeMedia
            // 
            this.menuCategorizeMedia.Name = "menuCategorizeMedia";
            resources.ApplyResources(this.menuCategorizeMedia, "menuCategorizeMedia");
            // 
            // menuPrivatizeMedia
            // 
            this.menuPrivatizeMedia.Name = "menuPrivatizeMedia";
            resources.ApplyResources(this.menuPrivatizeMedia, "menuPrivatizeMedia");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // menuDeleteMedia
            // 
            this.menuDeleteMedia.Name = "menuDeleteMedia";
            resources.ApplyResources(this.menuDeleteMedia, "menuDeleteMedia");
            // 
            // menuCopyMedia
            // 
            this.menuCopyMedia.Name = "menuCopyMedia";
            resources.ApplyResources(this.menuCopyMedia, "menuCopyMedia");
            // 
            // menuPasteMedia
            // 
            this.menuPasteMedia.Name = "menuPasteMedia";
            resources.ApplyResources(this.menuPasteMedia, "menuPasteMedia");
            // 
            // toolStripSeparator3
            // 
            this.toolStripSeparator3.Name = "toolStripSeparator3";
            resources.ApplyResources(this.toolStripSeparator3, "toolStripSeparator3");
            // 
            // menuLinkMediaToPerson
            // 
            this.menuLinkMediaToPerson.Name = "menuLinkMediaToPerson";
            resources.ApplyResources(this.menuLinkMediaToPerson, "menuLinkMediaToPerson");
            // 
            // menuLinkMediaToCitation
            // 
            this.menuLinkMediaToCitation.Name = "menuLinkMediaToCitation";
            resources.ApplyResources(this.menuLinkMediaToCitation, "menuLinkMediaToCitation");
            // 
            // toolStripSeparator4
            // 
            this.toolStripSeparator4.Name = "toolStripSeparator4";
            resources.ApplyResources(this.toolStripSeparator4, "toolStripSeparator4");
            // 
            // menuFindMissingMedia
            // 
            this.menuFindMissingMedia.Name = "menuFindMissingMedia";
            resources.ApplyResources(this.menuFindMissingMedia, "menuFindMissingMedia");
            // 
            // menuPrint
            // 
            this.menuPrint.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuPrintMedia,
            this.menuPrintMediaReport});
            this.menuPrint.Name = "menuPrint";
            resources.ApplyResources(this.menuPrint, "menuPrint");
            // 
            // menuPrintMedia
            // 
            this.menuPrintMedia.Name = "menuPrintMedia";
            resources.ApplyResources(this.menuPrintMedia, "menuPrintMedia");
            // 
            // menuPrintMediaReport
            // 
            this.menuPrintMediaReport.Name = "menuPrintMediaReport";
            resources.ApplyResources(this.menuPrintMediaReport, "menuPrintMediaReport");
            // 
            // menuRefreshThumbnail
            // 
            this.menuRefreshThumbnail.Name = "menuRefreshThumbnail";
            resources.ApplyResources(this.menuRefreshThumbnail, "menuRefreshThumbnail");
            // 
            // menuThumbnailSize
            // 
            this.menuThumbnailSize.DropDownItems.AddRange(new ToolStripItem[] {
            this.menuThumbnailSizeIcon,
            this.menuThumbnailSizeSmall,
            this.menuThumbnailSizeMedium,
            this.menuThumbnailSizeLarge,
            this.menuThumbnailSizeExtraLarge});
            this.menuThumbnailSize.Name = "menuThumbnailSize";
            resources.ApplyResources(this.menuThumbnailSize, "menuThumbnailSize");
            // 
            // menuThumbnailSizeIcon
            // 
            this.menuThumbnailSizeIcon.CheckOnClick = true;
            this.menuThumbnailSizeIcon.Name = "menuThumbnailSizeIcon";
            resources.ApplyResources(this.menuThumbnailSizeIcon, "menuThumbnailSizeIcon");
            // 
            // menuThumbnailSizeSmall
            // 
            this.menuThumbnailSizeSmall.CheckOnClick = true;
            this.menuThumbnailSizeSmall.Name = "menuThumbnailSizeSmall";
            resources.ApplyResources(this.menuThumbnailSizeSmall, "menuThumbnailSizeSmall");
            // 
            // menuThumbnailSizeMedium
            // 
            this.menuThumbnailSizeMedium.Checked = true;
            this.menuThumbnailSizeMedium.CheckOnClick = true;
            this.menuThumbnailSizeMedium.CheckState = System.Windows.Forms.CheckState.Checked;
            this.menuThumbnailSizeMedium.Name = "menuThumbnailSizeMedium";
            resources.ApplyResources(this.menuThumbnailSizeMedium, "menuThumbnailSizeMedium");
            // 
            // menuThumbnailSizeLarge
            // 
            this.menuThumbnailSizeLarge.CheckOnClick = true;
            this.menuThumbnailSizeLarge.Name = "menuThumbnailSizeLarge";
            resources.ApplyResources(this.menuThumbnailSizeLarge, "menuThumbnailSizeLarge");
            // 
            // menuThumbnailSizeExtraLarge
            // 
            this.menuThumbnailSizeExtraLarge.CheckOnClick = true;
            this.menuThumbnailSizeExtraLarge.Name = "menuThumbnailSizeExtraLarge";
            resources.ApplyResources(this.menuThumbnailSizeExtraLarge, "menuThumbnailSizeExtraLarge");
            // 
            // menuCreateFolder
            // 
            this.menuCreateFolder.Name = "menuCreateFolder";
            this.menuCreateFolder.Visible = false;
            resources.ApplyResources(this.menuCreateFolder, "menuCreateFolder");
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();
		}
		#endregion
		#region Component Disposal
		protected override void Dispose( bool disposing )
		{
			if(disposing && components != null)
			{
				components.Dispose();
			}
			// Base disposal removes the component from its site's container.
			base.Dispose(disposing);		
		}
		#endregion
	}
}
