namespace FTM.UI.Common
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using System.Windows.Forms.Integration;

    using FTM.Shared;

    partial class PeopleButtonPanel
    {
        private ToolTip toolTip;
        
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (this._presenter != null)
                {
                    this._presenter.Dispose();
                }

                if (this.components != null)
                {
                    this.components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            var resources = new System.ComponentModel.ComponentResourceManager(typeof(PeopleButtonPanel));

            // AddPersonDropDownMenu
            this.AddPersonDropDownMenu = new ContextMenuStrip(this.components);
            this.addFatherToolStripMenuItem = new ToolStripMenuItem();
            this.addMotherToolStripMenuItem = new ToolStripMenuItem();
            this.addSpouseToolStripMenuItem = new ToolStripMenuItem();
            this.addChildToolStripMenuItem = new ToolStripMenuItem();
            this.addUnrelatedPersonToolStripMenuItem = new ToolStripMenuItem();

            // contextMenuPrint.
            this.contextMenuPrint = new ContextMenuStrip(this.components);
            this.menuItemPrintPedigree = new ToolStripMenuItem();
            this.menuItemPrintFamilyGroupSheet = new ToolStripMenuItem();
            this.menuItemPrintFamilyViewReport = new ToolStripMenuItem();
            this.menuItemPrintIndividualReport = new ToolStripMenuItem();
            this.printPhotoAlbumToolStripMenuItem = new ToolStripMenuItem();
            this.printRelationshipReportToolStripMenuItem = new ToolStripMenuItem();
            this.printTimelineReportToolStripMenuItem = new ToolStripMenuItem();

            // contextMenuShare
            this.contextMenuShare = new ContextMenuStrip(this.components);
            this.uploadToFenberacomToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.menuItemSharePedigree = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemShareFamilyGroup = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemShareFamilyViewReport = new System.Windows.Forms.ToolStripMenuItem();
            this.menuItemShareIndividualReport = new System.Windows.Forms.ToolStripMenuItem();
            this.sharePhotoAlbumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.shareToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.sendTimelineReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripSeparator();
            this.exportPedigreeChartToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportFamilyGroupSheetToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportFamilyViewReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportIndividualReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportPhotoAlbumToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportRelationshipReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.exportTimelineReportToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();

            // colorCodingPopup combobox
            this.colorCodingPopupElementHost = new ElementHost();
            this.ColorCodingPopup = new ToolStripDropDown();

            // _PeopleButtonPanel
            this._PeopleButtonPanel = new ButtonPanel();
            this.AddPersonDropDownMenu.SuspendLayout();
            this.contextMenuPrint.SuspendLayout();
            this.contextMenuShare.SuspendLayout();
            this.ColorCodingPopup.SuspendLayout();
            this.SuspendLayout();

            // AddPersonDropDownMenu
            this.AddPersonDropDownMenu.Items.AddRange(
                new ToolStripItem[]
                    {
                        this.addFatherToolStripMenuItem, 
                        this.addMotherToolStripMenuItem, 
                        this.addSpouseToolStripMenuItem, 
                        this.addChildToolStripMenuItem, 
                        this.addUnrelatedPersonToolStripMenuItem
                    });
            this.AddPersonDropDownMenu.Name = "AddPersonDropDownMenu";
            resources.ApplyResources(this.AddPersonDropDownMenu, "AddPersonDropDownMenu");

            // 
            // addFatherToolStripMenuItem
            // 
            this.addFatherToolStripMenuItem.Name = "addFatherToolStripMenuItem";
            resources.ApplyResources(this.addFatherToolStripMenuItem, "addFatherToolStripMenuItem");
            this.addFatherToolStripMenuItem.Click += this.AddFather_Click;

            // 
            // addMotherToolStripMenuItem
            // 
            this.addMotherToolStripMenuItem.Name = "addMotherToolStripMenuItem";
            resources.ApplyResources(this.addMotherToolStripMenuItem, "addMotherToolStripMenuItem");
            this.addMotherToolStripMenuItem.Click += this.AddMother_OnClick;

            // 
            // addSpouseToolStripMenuItem
            // 
            this.addSpouseToolStripMenuItem.Name = "addSpouseToolStripMenuItem";
            resources.ApplyResources(this.addSpouseToolStripMenuItem, "addSpouseToolStripMenuItem");
            this.addSpouseToolStripMenuItem.Click += this.AddSpouse_OnClick;

            // 
            // addChildToolStripMenuItem
            // 
            this.addChildToolStripMenuItem.Name = "addChildToolStripMenuItem";
            resources.ApplyResources(this.addChildToolStripMenuItem, "addChildToolStripMenuItem");
            this.addChildToolStripMenuItem.Click += this.AddChild_OnClick;

            // 
            // addUnrelatedPersonToolStripMenuItem
            // 
            this.addUnrelatedPersonToolStripMenuItem.Name = "addUnrelatedPersonToolStripMenuItem";
            resources.ApplyResources(this.addUnrelatedPersonToolStripMenuItem, "addUnrelatedPersonToolStripMenuItem");
            this.addUnrelatedPersonToolStripMenuItem.Click += this.AddUnrelatedPerson_OnClick;

            // 
            // contextMenuPrint
            // 
            this.contextMenuPrint.Items.AddRange(
                new ToolStripItem[]
                    {
                        this.menuItemPrintPedigree,  
                        this.menuItemPrintFamilyGroupSheet, 
                        this.menuItemPrintFamilyViewReport, 
                        this.menuItemPrintIndividualReport, 
                        this.printPhotoAlbumToolStripMenuItem, 
                        this.printRelationshipReportToolStripMenuItem, 
                        this.printTimelineReportToolStripMenuItem
                    });
            this.contextMenuPrint.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuPrint, "contextMenuPrint");

            // 
            // menuItemPrintPedigree
            // 
            this.menuItemPrintPedigree.Name = "menuItemPrintPedigree";
            resources.ApplyResources(this.menuItemPrintPedigree, "menuItemPrintPedigree");
            this.menuItemPrintPedigree.Click += this.menuItemPrintPedigree_Click;

            // 
            // menuItemPrintFamilyGroupSheet
            // 
            this.menuItemPrintFamilyGroupSheet.Name = "menuItemPrintFamilyGroupSheet";
            resources.ApplyResources(this.menuItemPrintFamilyGroupSheet, "menuItemPrintFamilyGroupSheet");
            this.menuItemPrintFamilyGroupSheet.Click += this.menuItemPrintFamilyGroupSheet_Click;

            // 
            // menuItemPrintFamilyViewReport
            // 
            this.menuItemPrintFamilyViewReport.Name = "menuItemPrintFamilyViewReport";
            resources.ApplyResources(this.menuItemPrintFamilyViewReport, "menuItemPrintFamilyViewReport");
            this.menuItemPrintFamilyViewReport.Click += this.menuItemPrintFamilyViewReport_Click;

            // 
            // menuItemPrintIndividualReport
            // 
            this.menuItemPrintIndividualReport.Name = "menuItemPrintIndividualReport";
            resources.ApplyResources(this.menuItemPrintIndividualReport, "menuItemPrintIndividualReport");
            this.menuItemPrintIndividualReport.Click += this.menuItemPrintIndividualReport_Click;

            // 
            // printPhotoAlbumToolStripMenuItem
            // 
            this.printPhotoAlbumToolStripMenuItem.Name = "printPhotoAlbumToolStripMenuItem";
            resources.ApplyResources(this.printPhotoAlbumToolStripMenuItem, "printPhotoAlbumToolStripMenuItem");
            this.printPhotoAlbumToolStripMenuItem.Click += this.menuItemPrintPhotoAlbum_Click;

            // 
            // printRelationshipReportToolStripMenuItem
            // 
            this.printRelationshipReportToolStripMenuItem.Name = "printRelationshipReportToolStripMenuItem";
            resources.ApplyResources(this.printRelationshipReportToolStripMenuItem, "printRelationshipReportToolStripMenuItem");
            this.printRelationshipReportToolStripMenuItem.Click += this.printRelationshipReportToolStripMenuItem_Click;

            // 
            // printTimelineReportToolStripMenuItem
            // 
            this.printTimelineReportToolStripMenuItem.Name = "printTimelineReportToolStripMenuItem";
            resources.ApplyResources(this.printTimelineReportToolStripMenuItem, "printTimelineReportToolStripMenuItem");
            this.printTimelineReportToolStripMenuItem.Click += this.printTimelineReportToolStripMenuItem_Click;

            // 
            // contextMenuShare
            // 
            this.contextMenuShare.Items.AddRange(
                new System.Windows.Forms.ToolStripItem[] 
                    {
                        this.uploadToFenberacomToolStripMenuItem,
                        this.toolStripMenuItem1,
                        this.menuItemSharePedigree, 
                        this.menuItemShareFamilyGroup, 
                        this.menuItemShareFamilyViewReport, 
                        this.menuItemShareIndividualReport, 
                        this.sharePhotoAlbumToolStripMenuItem, 
                        this.shareToolStripMenuItem, 
                        this.sendTimelineReportToolStripMenuItem, 
                        this.toolStripMenuItem2, 
                        this.exportPedigreeChartToolStripMenuItem, 
                        this.exportFamilyGroupSheetToolStripMenuItem, 
                        this.exportFamilyViewReportToolStripMenuItem,
                        this.exportIndividualReportToolStripMenuItem,
                        this.exportPhotoAlbumToolStripMenuItem,
                        this.exportRelationshipReportToolStripMenuItem,
                        this.exportTimelineReportToolStripMenuItem
                    });
            this.contextMenuShare.Name = "contextMenuStrip1";
            resources.ApplyResources(this.contextMenuShare, "contextMenuShare");
            this.contextMenuShare.Opening += this.contextMenuShare_Opening;

            // 
            // uploadToFenberacomToolStripMenuItem
            // 
            this.uploadToFenberacomToolStripMenuItem.Name = "uploadToFenberacomToolStripMenuItem";
            resources.ApplyResources(this.uploadToFenberacomToolStripMenuItem, "uploadToFenberacomToolStripMenuItem");
            this.uploadToFenberacomToolStripMenuItem.Click += this.uploadToFenberacomToolStripMenuItem_Click;

            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");

            // 
            // menuItemSharePedigree
            // 
            resources.ApplyResources(this.menuItemSharePedigree, "menuItemSharePedigree");
            this.menuItemSharePedigree.Name = "menuItemSharePedigree";

            // 
            // menuItemShareFamilyGroup
            // 
            this.menuItemShareFamilyGroup.Name = "menuItemShareFamilyGroup";
            resources.ApplyResources(this.menuItemShareFamilyGroup, "menuItemShareFamilyGroup");
            this.menuItemShareFamilyGroup.Click += this.sendFamilyGroupSheet_Click;

            // 
            // menuItemShareFamilyViewReport
            // 
            this.menuItemShareFamilyViewReport.Name = "menuItemShareFamilyViewReport";
            resources.ApplyResources(this.menuItemShareFamilyViewReport, "menuItemShareFamilyViewReport");
            this.menuItemShareFamilyViewReport.Click += this.sendFamilyViewReport_Click;

            // 
            // menuItemShareIndividualReport
            // 
            this.menuItemShareIndividualReport.Name = "menuItemShareIndividualReport";
            resources.ApplyResources(this.menuItemShareIndividualReport, "menuItemShareIndividualReport");
            this.menuItemShareIndividualReport.Click += this.sendIndividualReport_Click;

            // 
            // sharePhotoAlbumToolStripMenuItem
            // 
            this.sharePhotoAlbumToolStripMenuItem.Name = "sharePhotoAlbumToolStripMenuItem";
            resources.ApplyResources(this.sharePhotoAlbumToolStripMenuItem, "sharePhotoAlbumToolStripMenuItem");
            this.sharePhotoAlbumToolStripMenuItem.Click += this.sendPhotoAlbum_Click;

            // 
            // shareToolStripMenuItem
            // 
            this.shareToolStripMenuItem.Name = "shareToolStripMenuItem";
            resources.ApplyResources(this.shareToolStripMenuItem, "shareToolStripMenuItem");
            this.shareToolStripMenuItem.Click += this.sendRelationshipChart_Click;

            // 
            // sendTimelineReportToolStripMenuItem
            // 
            this.sendTimelineReportToolStripMenuItem.Name = "sendTimelineReportToolStripMenuItem";
            resources.ApplyResources(this.sendTimelineReportToolStripMenuItem, "sendTimelineReportToolStripMenuItem");
            this.sendTimelineReportToolStripMenuItem.Click += this.sendTimelineReportToolStripMenuItem_Click;

            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            
            // 
            // exportPedigreeChartToolStripMenuItem
            // 
            resources.ApplyResources(this.exportPedigreeChartToolStripMenuItem, "exportPedigreeChartToolStripMenuItem");
            this.exportPedigreeChartToolStripMenuItem.Name = "exportPedigreeChartToolStripMenuItem";

            // 
            // exportFamilyGroupSheetToolStripMenuItem
            // 
            this.exportFamilyGroupSheetToolStripMenuItem.Name = "exportFamilyGroupSheetToolStripMenuItem";
            resources.ApplyResources(this.exportFamilyGroupSheetToolStripMenuItem, "exportFamilyGroupSheetToolStripMenuItem");
            this.exportFamilyGroupSheetToolStripMenuItem.Click += this.exportFamilyGroupSheet_Click;

            // 
            // exportFamilyViewReportToolStripMenuItem
            // 
            this.exportFamilyViewReportToolStripMenuItem.Name = "exportFamilyViewReportToolStripMenuItem";
            resources.ApplyResources(this.exportFamilyViewReportToolStripMenuItem, "exportFamilyViewReportToolStripMenuItem");
            this.exportFamilyViewReportToolStripMenuItem.Click += this.exportFamilyViewReport_Click;

            // 
            // exportIndividualReportToolStripMenuItem
            // 
            this.exportIndividualReportToolStripMenuItem.Name = "exportIndividualReportToolStripMenuItem";
            resources.ApplyResources(this.exportIndividualReportToolStripMenuItem, "exportIndividualReportToolStripMenuItem");
            this.exportIndividualReportToolStripMenuItem.Click += this.exportIndividualReport_Click;

            // 
            // exportPhotoAlbumToolStripMenuItem
            // 
            this.exportPhotoAlbumToolStripMenuItem.Name = "exportPhotoAlbumToolStripMenuItem";
            resources.ApplyResources(this.exportPhotoAlbumToolStripMenuItem, "exportPhotoAlbumToolStripMenuItem");
            this.exportPhotoAlbumToolStripMenuItem.Click += this.exportPhotoAlbum_Click;

            // 
            // exportRelationshipReportToolStripMenuItem
            // 
            this.exportRelationshipReportToolStripMenuItem.Name = "exportRelationshipReportToolStripMenuItem";
            resources.ApplyResources(this.exportRelationshipReportToolStripMenuItem, "exportRelationshipReportToolStripMenuItem");
            this.exportRelationshipReportToolStripMenuItem.Click += this.exportRelationshipChart_Click;

            // 
            // exportTimelineReportToolStripMenuItem
            // 
            this.exportTimelineReportToolStripMenuItem.Name = "exportTimelineReportToolStripMenuItem";
            resources.ApplyResources(this.exportTimelineReportToolStripMenuItem, "exportTimelineReportToolStripMenuItem");
            this.exportTimelineReportToolStripMenuItem.Click += this.exportTimelineReportToolStripMenuItem_Click;

            // colorCodingPopup
            this.colorCodingPopupControl = new ColorCodingPopup();
            this.colorCodingPopupElementHost.Name = "colorCodingPopupElementHost";
            this.colorCodingPopupElementHost.Child = this.colorCodingPopupControl;
            this.colorCodingPopupElementHost.Padding = new System.Windows.Forms.Padding(0);
            this.colorCodingPopupElementHost.Margin = new System.Windows.Forms.Padding(0);
            this.colorCodingPopupElementHost.Dock = DockStyle.Fill;
            this.colorCodingPopupElementHost.AutoSize = true;
            
            // control host for toolstrip.
            this.colorCodingMenu2ControlHost = new ToolStripControlHost(this.colorCodingPopupElementHost);
            this.colorCodingMenu2ControlHost.Padding = new System.Windows.Forms.Padding(0);
            this.colorCodingMenu2ControlHost.BackColor = System.Drawing.Color.Transparent;
            
            // so that tool strip becomes the container for colorCodingElementHost; otherwise, the selected color won't appear.
            this.ColorCodingPopup.Items.Add(this.colorCodingMenu2ControlHost);
 
            // PeopleButtonToolStrip
            this._PeopleButtonPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(230)))), ((int)(((byte)(228)))), ((int)(((byte)(208)))));
            resources.ApplyResources(this._PeopleButtonPanel, "_PeopleButtonPanel");
            this._PeopleButtonPanel.Name = "_PeopleButtonPanel";
            this._PeopleButtonPanel.Load += this._PeopleButtonPanel_Load;

            // PeoplePane
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this._PeopleButtonPanel);
            this.Name = "PeopleButtonPanel";
            resources.ApplyResources(this, "$this");
            this.AddPersonDropDownMenu.ResumeLayout(false);
            this.contextMenuPrint.ResumeLayout(false);
            this.contextMenuShare.ResumeLayout(false);
            this.ColorCodingPopup.ResumeLayout(false);
            this.ResumeLayout(false);
        }

        #endregion
    }
}
