namespace FTM.UI.PlaceModule
{
    using System.ComponentModel;
    using System.Windows.Forms;
    using FTM.UI.Common;
    using System.Drawing;

    partial class PlacesPersonView
    {
        private System.ComponentModel.IContainer components;

        public CaptionPanel personPanel;
        private Label lblRelationship;
        private Label lblDates;
        private ImageList imgAttributetList;
        private PictureBox pictLoading;
        private Label lblLoading;
        private ToolTip toolTipRelationship;
        private ContextMenuStrip contextMenu;
        private ToolStripMenuItem setHomePerson;
        private ToolStripMenuItem setNewHomePerson;
        private FamilySearchHoverPanel hoverPanel;
        private ToolStripMenuItem editPersonToolStripMenuItem;
        private Button button1;
        private ColorDialog colorDialog1;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbIncludeFamily;
        private ToolStripButton tsbCenterZoom;
        private ToolStripButton tsbStartColor;
        private ToolStripButton tsbEndColor;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripDropDownButton toolStripDDBSort;
        private ToolStripMenuItem deathToolStripMenuItem;
        private ToolStripMenuItem marriageToolStripMenuItem;
        private ToolStripMenuItem birthToolStripMenuItem;
        private ToolStripMenuItem givenFamilyNameToolStripMenuItem;
        private ToolStripMenuItem familyGivenNameToolStripMenuItem;
        private ToolStripDropDownButton tsbGenerations;
        private ToolStripMenuItem toolStripMenuItem2;
        private ToolStripMenuItem toolStripMenuItem3;
        private ToolStripMenuItem toolStripMenuItem4;
        private ToolStripMenuItem toolStripMenuItem5;
        private ToolStripMenuItem toolStripMenuItem6;
        private ThumbnailView thumbnailView;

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
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlacesPersonView));
            this.imgAttributetList = new System.Windows.Forms.ImageList(this.components);
            this.toolTipRelationship = new System.Windows.Forms.ToolTip(this.components);
            this.lblRelationship = new System.Windows.Forms.Label();
            this.button1 = new System.Windows.Forms.Button();
            this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.editPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.setHomePerson = new System.Windows.Forms.ToolStripMenuItem();
            this.setNewHomePerson = new System.Windows.Forms.ToolStripMenuItem();
            this.personPanel = new FTM.UI.Common.CaptionPanel();
            this.lblLoading = new System.Windows.Forms.Label();
            this.pictLoading = new System.Windows.Forms.PictureBox();
            this.thumbnailView = new FTM.UI.Common.ThumbnailView();
            this.lblDates = new System.Windows.Forms.Label();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbCenterZoom = new System.Windows.Forms.ToolStripButton();
            this.tsbIncludeFamily = new System.Windows.Forms.ToolStripButton();
            this.tsbGenerations = new System.Windows.Forms.ToolStripDropDownButton();
            this.toolStripMenuItem2 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem3 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem4 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem5 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem6 = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.tsbStartColor = new System.Windows.Forms.ToolStripButton();
            this.tsbEndColor = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripDDBSort = new System.Windows.Forms.ToolStripDropDownButton();
            this.familyGivenNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.givenFamilyNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.birthToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.marriageToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.deathToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.hoverPanel = new FTM.UI.Common.FamilySearchHoverPanel();
            this.contextMenu.SuspendLayout();
            this.personPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictLoading)).BeginInit();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgAttributetList
            // 
            this.imgAttributetList.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgAttributetList.ImageStream")));
            this.imgAttributetList.TransparentColor = System.Drawing.Color.Transparent;
            this.imgAttributetList.Images.SetKeyName(0, "lock.gif");
            // 
            // toolTipRelationship
            // 
            this.toolTipRelationship.AutoPopDelay = 5000;
            this.toolTipRelationship.InitialDelay = 500;
            this.toolTipRelationship.ReshowDelay = 0;
            this.toolTipRelationship.ShowAlways = true;
            // 
            // lblRelationship
            // 
            resources.ApplyResources(this.lblRelationship, "lblRelationship");
            this.lblRelationship.AutoEllipsis = true;
            this.lblRelationship.Name = "lblRelationship";
            this.toolTipRelationship.SetToolTip(this.lblRelationship, resources.GetString("lblRelationship.ToolTip"));
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.toolTipRelationship.SetToolTip(this.button1, resources.GetString("button1.ToolTip"));
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            // 
            // contextMenu
            // 
            this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.editPersonToolStripMenuItem,
            this.setHomePerson,
            this.setNewHomePerson});
            this.contextMenu.Name = "contextMenu";
            resources.ApplyResources(this.contextMenu, "contextMenu");
            this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
            // 
            // editPersonToolStripMenuItem
            // 
            this.editPersonToolStripMenuItem.Name = "editPersonToolStripMenuItem";
            resources.ApplyResources(this.editPersonToolStripMenuItem, "editPersonToolStripMenuItem");
            this.editPersonToolStripMenuItem.Click += new System.EventHandler(this.editPersonToolStripMenuItem_Click);
            // 
            // setHomePerson
            // 
            this.setHomePerson.Name = "setHomePerson";
            resources.ApplyResources(this.setHomePerson, "setHomePerson");
            this.setHomePerson.Click += new System.EventHandler(this.setHomePerson_Click);
            // 
            // setNewHomePerson
            // 
            this.setNewHomePerson.Name = "setNewHomePerson";
            resources.ApplyResources(this.setNewHomePerson, "setNewHomePerson");
            this.setNewHomePerson.Click += new System.EventHandler(this.setNewHomePerson_Click);
            // 
            // personPanel
            // 
            this.personPanel.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.personPanel.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.personPanel.BorderRoundedBottom = false;
            this.personPanel.BorderRoundedTop = true;
            this.personPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.personPanel.CaptionFont = null;
            this.personPanel.CaptionGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.personPanel.CaptionGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(116)))), ((int)(((byte)(160)))));
            this.personPanel.CaptionGradientPaint = false;
            this.personPanel.CaptionHeight = 27;
            resources.ApplyResources(this.personPanel, "personPanel");
            this.personPanel.CaptionTextWidth = -1;
            this.personPanel.CaptionVisible = true;
            this.personPanel.ContextMenuStrip = this.contextMenu;
            this.personPanel.Controls.Add(this.button1);
            this.personPanel.Controls.Add(this.lblLoading);
            this.personPanel.Controls.Add(this.pictLoading);
            this.personPanel.Controls.Add(this.thumbnailView);
            this.personPanel.Controls.Add(this.lblRelationship);
            this.personPanel.Controls.Add(this.lblDates);
            this.personPanel.FixResize = false;
            this.personPanel.Name = "personPanel";
            this.personPanel.PanelGradientPaint = false;
            // 
            // lblLoading
            // 
            resources.ApplyResources(this.lblLoading, "lblLoading");
            this.lblLoading.Name = "lblLoading";
            // 
            // pictLoading
            // 
            resources.ApplyResources(this.pictLoading, "pictLoading");
            this.pictLoading.Name = "pictLoading";
            this.pictLoading.TabStop = false;
            // 
            // thumbnailView
            // 
            this.thumbnailView.BackColor = System.Drawing.Color.White;
            this.thumbnailView.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.thumbnailView.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.thumbnailView, "thumbnailView");
            this.thumbnailView.Name = "thumbnailView";
            // 
            // lblDates
            // 
            resources.ApplyResources(this.lblDates, "lblDates");
            this.lblDates.Name = "lblDates";
            // 
            // toolStrip1
            // 
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbCenterZoom,
            this.tsbIncludeFamily,
            this.tsbGenerations,
            this.toolStripSeparator2,
            this.tsbStartColor,
            this.tsbEndColor,
            this.toolStripSeparator1,
            this.toolStripDDBSort});
            this.toolStrip1.Name = "toolStrip1";
            this.toolStrip1.RenderMode = System.Windows.Forms.ToolStripRenderMode.Professional;
            this.toolStrip1.Stretch = true;
            // 
            // tsbCenterZoom
            // 
            this.tsbCenterZoom.CheckOnClick = true;
            this.tsbCenterZoom.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbCenterZoom, "tsbCenterZoom");
            this.tsbCenterZoom.Name = "tsbCenterZoom";
            this.tsbCenterZoom.CheckedChanged += new System.EventHandler(this.tsbCenterZoom_CheckedChanged);
            // 
            // tsbIncludeFamily
            // 
            this.tsbIncludeFamily.CheckOnClick = true;
            this.tsbIncludeFamily.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbIncludeFamily, "tsbIncludeFamily");
            this.tsbIncludeFamily.Name = "tsbIncludeFamily";
            this.tsbIncludeFamily.CheckedChanged += new System.EventHandler(this.tsbIncludeFamily_CheckedChanged);
            // 
            // tsbGenerations
            // 
            this.tsbGenerations.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItem2,
            this.toolStripMenuItem3,
            this.toolStripMenuItem4,
            this.toolStripMenuItem5,
            this.toolStripMenuItem6});
            resources.ApplyResources(this.tsbGenerations, "tsbGenerations");
            this.tsbGenerations.Name = "tsbGenerations";
            this.tsbGenerations.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.tsbGenerations_DropDownItemClicked);
            // 
            // toolStripMenuItem2
            // 
            this.toolStripMenuItem2.Name = "toolStripMenuItem2";
            resources.ApplyResources(this.toolStripMenuItem2, "toolStripMenuItem2");
            // 
            // toolStripMenuItem3
            // 
            this.toolStripMenuItem3.Name = "toolStripMenuItem3";
            resources.ApplyResources(this.toolStripMenuItem3, "toolStripMenuItem3");
            // 
            // toolStripMenuItem4
            // 
            this.toolStripMenuItem4.Name = "toolStripMenuItem4";
            resources.ApplyResources(this.toolStripMenuItem4, "toolStripMenuItem4");
            // 
            // toolStripMenuItem5
            // 
            this.toolStripMenuItem5.Name = "toolStripMenuItem5";
            resources.ApplyResources(this.toolStripMenuItem5, "toolStripMenuItem5");
            // 
            // toolStripMenuItem6
            // 
            this.toolStripMenuItem6.Name = "toolStripMenuItem6";
            resources.ApplyResources(this.toolStripMenuItem6, "toolStripMenuItem6");
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // tsbStartColor
            // 
            this.tsbStartColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbStartColor, "tsbStartColor");
            this.tsbStartColor.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(255)))), ((int)(((byte)(128)))), ((int)(((byte)(0)))));
            this.tsbStartColor.Name = "tsbStartColor";
            this.tsbStartColor.Click += new System.EventHandler(this.changeColor_Click);
            // 
            // tsbEndColor
            // 
            this.tsbEndColor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbEndColor, "tsbEndColor");
            this.tsbEndColor.Name = "tsbEndColor";
            this.tsbEndColor.Click += new System.EventHandler(this.changeColor_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripDDBSort
            // 
            this.toolStripDDBSort.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.toolStripDDBSort.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.familyGivenNameToolStripMenuItem,
            this.givenFamilyNameToolStripMenuItem,
            this.birthToolStripMenuItem,
            this.marriageToolStripMenuItem,
            this.deathToolStripMenuItem});
            resources.ApplyResources(this.toolStripDDBSort, "toolStripDDBSort");
            this.toolStripDDBSort.Name = "toolStripDDBSort";
            this.toolStripDDBSort.DropDownItemClicked += new System.Windows.Forms.ToolStripItemClickedEventHandler(this.toolStripDDBSort_DropDownItemClicked);
            // 
            // familyGivenNameToolStripMenuItem
            // 
            this.familyGivenNameToolStripMenuItem.Name = "familyGivenNameToolStripMenuItem";
            resources.ApplyResources(this.familyGivenNameToolStripMenuItem, "familyGivenNameToolStripMenuItem");
            // 
            // givenFamilyNameToolStripMenuItem
            // 
            this.givenFamilyNameToolStripMenuItem.Name = "givenFamilyNameToolStripMenuItem";
            resources.ApplyResources(this.givenFamilyNameToolStripMenuItem, "givenFamilyNameToolStripMenuItem");
            // 
            // birthToolStripMenuItem
            // 
            this.birthToolStripMenuItem.Name = "birthToolStripMenuItem";
            resources.ApplyResources(this.birthToolStripMenuItem, "birthToolStripMenuItem");
            // 
            // marriageToolStripMenuItem
            // 
            this.marriageToolStripMenuItem.Name = "marriageToolStripMenuItem";
            resources.ApplyResources(this.marriageToolStripMenuItem, "marriageToolStripMenuItem");
            // 
            // deathToolStripMenuItem
            // 
            this.deathToolStripMenuItem.Name = "deathToolStripMenuItem";
            resources.ApplyResources(this.deathToolStripMenuItem, "deathToolStripMenuItem");
            // 
            // hoverPanel
            // 
            resources.ApplyResources(this.hoverPanel, "hoverPanel");
            this.hoverPanel.BackColor = System.Drawing.Color.White;
            this.hoverPanel.Connected = false;
            this.hoverPanel.Name = "hoverPanel";
            this.hoverPanel.Person = null;
            this.hoverPanel.Shifted = false;
            // 
            // PlacesPersonView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.personPanel);
            this.Controls.Add(this.hoverPanel);
            this.Name = "PlacesPersonView";
            this.Resize += new System.EventHandler(this.PlacesPersonView_Resize);
            this.contextMenu.ResumeLayout(false);
            this.personPanel.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictLoading)).EndInit();
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);

        }

        #endregion
    }
}
