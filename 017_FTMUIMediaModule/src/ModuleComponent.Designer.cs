namespace FTM.UI.MediaModule {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Windows.Forms;
    
    
    [global::System.ComponentModel.ToolboxItem(false)]
    public class ModuleComponent : System.ComponentModel.Component {
        
        private System.ComponentModel.IContainer components;

        internal System.Windows.Forms.MenuStrip menuMain;

        private System.Windows.Forms.ToolStripMenuItem mediaMenu;
        
        private System.Windows.Forms.ToolStripMenuItem menuAddMedia;
        
        private System.Windows.Forms.ToolStripMenuItem menuScanMedia;
        
        private System.Windows.Forms.ToolStripMenuItem menuOpenMedia;
        
        private System.Windows.Forms.ToolStripMenuItem menuDeleteMedia;
        
        private System.Windows.Forms.ToolStripMenuItem menuRenameMedia;
        
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator3;
        
        private System.Windows.Forms.ToolStripMenuItem menuCreateSlideshow;
        
        private System.Windows.Forms.ToolStripMenuItem menuLinkMediaToPerson;
        
        private System.Windows.Forms.ToolStripMenuItem menuLinkMediaToCitation;
        
        private System.Windows.Forms.ToolStripMenuItem menuRefreshThumbnail;
        
        private System.Windows.Forms.ToolStripMenuItem menuThumbnailSize;
        
        private System.Windows.Forms.ToolStripMenuItem menuThumbnailSizeSmall;
        
        private System.Windows.Forms.ToolStripMenuItem menuThumbnailSizeMedium;
        
        private System.Windows.Forms.ToolStripMenuItem menuThumbnailSizeLarge;
        
        private System.Windows.Forms.ToolStripMenuItem menuPrint;
        
        private System.Windows.Forms.ToolStripMenuItem menuPrintMedia;
        
        private System.Windows.Forms.ToolStripMenuItem menuPrintMediaReport;
        
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        
        private System.Windows.Forms.ToolStripMenuItem menuCategorizeMedia;
        
        private System.Windows.Forms.ToolStripMenuItem menuPrivatizeMedia;
        
        private System.Windows.Forms.ToolStripMenuItem menuThumbnailSizeIcon;
        
        private System.Windows.Forms.ToolStripMenuItem menuThumbnailSizeExtraLarge;
        
        private System.Windows.Forms.ToolStripMenuItem menuFindMissingMedia;
        
        private System.Windows.Forms.ToolStripMenuItem menuCreateStory;
        
        private System.Windows.Forms.ToolStripMenuItem menuViewDetails;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;

        private System.Windows.Forms.ToolStripMenuItem menuCopyMedia;

        private System.Windows.Forms.ToolStripMenuItem menuPasteMedia;

        private System.Windows.Forms.ToolStripSeparator toolStripSeparator4;

        public ModuleComponent() {
            InitializeComponent();
        }

        public ModuleComponent(IContainer container) {
            container.Add(this);
            InitializeComponent();
        }

        protected override void Dispose(bool disposing) {
            if (disposing) {
                if (components != null) {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        
        private void InitializeComponent() {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ModuleComponent));
            this.menuMain = new System.Windows.Forms.MenuStrip();
            this.mediaMenu = new System.Windows.Forms.ToolStripMenuItem();
            this.menuAddMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCreateStory = new System.Windows.Forms.ToolStripMenuItem();
            this.menuScanMedia = new System.Windows.Forms.ToolStripMenuItem();
            this.menuCreateSlideshow = new System.Windows.Forms.ToolStripMenuItem();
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
            this.menuMain.SuspendLayout();
            // 
            // menuMain
            // 
            this.menuMain.AllowItemReorder = true;
            this.menuMain.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.mediaMenu});
            resources.ApplyResources(this.menuMain, "menuMain");
            this.menuMain.Name = "menuMain";
            // 
            // mediaMenu
            // 
            this.mediaMenu.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.menuAddMedia,
            this.menuCreateStory,
            this.menuScanMedia,
            this.menuCreateSlideshow,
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
            this.menuPrint.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.menuThumbnailSize.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.menuMain.ResumeLayout(false);
            this.menuMain.PerformLayout();

        }
    }
}
