namespace FTM.UI.PlaceModule
{
    partial class PlacesLinksView
    {
        private System.ComponentModel.IContainer components;

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlacesLinksView));
            this.contextMenuStripPlace = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.toolStripMenuItemChangePlaceName = new System.Windows.Forms.ToolStripMenuItem();
            this.editThisPlaceNameToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.IgnoreWarningToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.MoveToDescriptionToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.mergePlaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resolvePlaceNamesToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.deletePlaceToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.contextMenuStrip = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.expandAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.expandAllOnLoadToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.collapseAllToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripMenuItem1 = new System.Windows.Forms.ToolStripSeparator();
            this.editPersonToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.goToToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.btnGoto = new System.Windows.Forms.Button();
            this.btnGPS = new FTM.UI.Common.SplitButton();
            this.contextMenuStripGPS = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.setGPSFromMapToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.useGPSFromParentToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.resetToDefaultToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.eventLog1 = new System.Diagnostics.EventLog();
            this.imageList = new System.Windows.Forms.ImageList(this.components);
            this.cpAssocPeople = new FTM.UI.Common.CaptionPanel();
            this.toolStrip = new System.Windows.Forms.ToolStrip();
            this.tsbExpand = new System.Windows.Forms.ToolStripSplitButton();
            this.tsbExpandAll = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbExpandAllLoad = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbCollapse = new System.Windows.Forms.ToolStripButton();
            this.tsbDirect = new System.Windows.Forms.ToolStripButton();
            this.tsbIndirect = new System.Windows.Forms.ToolStripButton();
            this.lblDividerBottom = new System.Windows.Forms.Label();
            this.linkPrivacy = new System.Windows.Forms.LinkLabel();
            this.linkTerms = new System.Windows.Forms.LinkLabel();
            this.treeLinks = new FTM.UI.PlaceModule.Views.PlacesTree.PlacesTreeControl();
            this.lblMSVirtualEarth = new System.Windows.Forms.Label();
            this.cpPlaceName = new FTM.UI.Common.CaptionPanel();
            this.gpsTextInputControl1 = new FTM.UI.Common.GPSTextInputControl();
            this.hintTextBoxShortName = new FTM.Shared.Controls.HintTextBox(this.components);
            this.placeNameWithIconControl1 = new FTM.UI.Common.PlaceAuthorityTextBox();
            this.lblCoords = new System.Windows.Forms.Label();
            this.lblShortName = new System.Windows.Forms.Label();
            this.lblPlaceName = new System.Windows.Forms.Label();
            this.contextMenuStripPlace.SuspendLayout();
            this.contextMenuStrip.SuspendLayout();
            this.contextMenuStripGPS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).BeginInit();
            this.cpAssocPeople.SuspendLayout();
            this.toolStrip.SuspendLayout();
            this.cpPlaceName.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hintTextBoxShortName)).BeginInit();
            this.SuspendLayout();
            // 
            // contextMenuStripPlace
            // 
            this.contextMenuStripPlace.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripMenuItemChangePlaceName,
            this.editThisPlaceNameToolStripMenuItem,
            this.IgnoreWarningToolStripMenuItem,
            this.MoveToDescriptionToolStripMenuItem,
            this.mergePlaceToolStripMenuItem,
            this.resolvePlaceNamesToolStripMenuItem,
            this.toolStripSeparator1,
            this.deletePlaceToolStripMenuItem});
            this.contextMenuStripPlace.Name = "contextMenuStripPlace";
            resources.ApplyResources(this.contextMenuStripPlace, "contextMenuStripPlace");
            this.contextMenuStripPlace.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripPlaces_Opening);
            // 
            // toolStripMenuItemChangePlaceName
            // 
            this.toolStripMenuItemChangePlaceName.Name = "toolStripMenuItemChangePlaceName";
            resources.ApplyResources(this.toolStripMenuItemChangePlaceName, "toolStripMenuItemChangePlaceName");
            this.toolStripMenuItemChangePlaceName.Click += new System.EventHandler(this.toolStripMenuItemChangePlaceName_Click);
            // 
            // editThisPlaceNameToolStripMenuItem
            // 
            this.editThisPlaceNameToolStripMenuItem.Name = "editThisPlaceNameToolStripMenuItem";
            resources.ApplyResources(this.editThisPlaceNameToolStripMenuItem, "editThisPlaceNameToolStripMenuItem");
            this.editThisPlaceNameToolStripMenuItem.Click += new System.EventHandler(this.editThisPlaceNameToolStripMenuItem_Click);
            // 
            // IgnoreWarningToolStripMenuItem
            // 
            this.IgnoreWarningToolStripMenuItem.Name = "IgnoreWarningToolStripMenuItem";
            resources.ApplyResources(this.IgnoreWarningToolStripMenuItem, "IgnoreWarningToolStripMenuItem");
            this.IgnoreWarningToolStripMenuItem.Click += new System.EventHandler(this.IgnoreWarningToolStripMenuItem_Click);
            // 
            // MoveToDescriptionToolStripMenuItem
            // 
            this.MoveToDescriptionToolStripMenuItem.Name = "MoveToDescriptionToolStripMenuItem";
            resources.ApplyResources(this.MoveToDescriptionToolStripMenuItem, "MoveToDescriptionToolStripMenuItem");
            this.MoveToDescriptionToolStripMenuItem.Click += new System.EventHandler(this.MoveToDescriptionToolStripMenuItem_Click);
            // 
            // mergePlaceToolStripMenuItem
            // 
            this.mergePlaceToolStripMenuItem.Name = "mergePlaceToolStripMenuItem";
            resources.ApplyResources(this.mergePlaceToolStripMenuItem, "mergePlaceToolStripMenuItem");
            this.mergePlaceToolStripMenuItem.Click += new System.EventHandler(this.mergePlaceToolStripMenuItem_Click);
            // 
            // resolvePlaceNamesToolStripMenuItem
            // 
            this.resolvePlaceNamesToolStripMenuItem.Name = "resolvePlaceNamesToolStripMenuItem";
            resources.ApplyResources(this.resolvePlaceNamesToolStripMenuItem, "resolvePlaceNamesToolStripMenuItem");
            this.resolvePlaceNamesToolStripMenuItem.Click += new System.EventHandler(this.resolvePlaceNamesToolStripMenuItem_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // deletePlaceToolStripMenuItem
            // 
            this.deletePlaceToolStripMenuItem.Name = "deletePlaceToolStripMenuItem";
            resources.ApplyResources(this.deletePlaceToolStripMenuItem, "deletePlaceToolStripMenuItem");
            this.deletePlaceToolStripMenuItem.Click += new System.EventHandler(this.deletePlaceToolStripMenuItem_Click);
            // 
            // contextMenuStrip
            // 
            this.contextMenuStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.expandAllToolStripMenuItem,
            this.expandAllOnLoadToolStripMenuItem,
            this.collapseAllToolStripMenuItem,
            this.toolStripMenuItem1,
            this.editPersonToolStripMenuItem,
            this.goToToolStripMenuItem});
            this.contextMenuStrip.Name = "contextMenuStrip";
            resources.ApplyResources(this.contextMenuStrip, "contextMenuStrip");
            this.contextMenuStrip.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStrip_Opening);
            this.contextMenuStrip.Opened += new System.EventHandler(this.contextMenuStrip_Opened);
            // 
            // expandAllToolStripMenuItem
            // 
            this.expandAllToolStripMenuItem.Name = "expandAllToolStripMenuItem";
            resources.ApplyResources(this.expandAllToolStripMenuItem, "expandAllToolStripMenuItem");
            this.expandAllToolStripMenuItem.Click += new System.EventHandler(this.btnExpandAll_Click);
            // 
            // expandAllOnLoadToolStripMenuItem
            // 
            this.expandAllOnLoadToolStripMenuItem.Name = "expandAllOnLoadToolStripMenuItem";
            resources.ApplyResources(this.expandAllOnLoadToolStripMenuItem, "expandAllOnLoadToolStripMenuItem");
            this.expandAllOnLoadToolStripMenuItem.Click += new System.EventHandler(this.expandAllOnLoadToolStripMenuItem_Click);
            // 
            // collapseAllToolStripMenuItem
            // 
            this.collapseAllToolStripMenuItem.Name = "collapseAllToolStripMenuItem";
            resources.ApplyResources(this.collapseAllToolStripMenuItem, "collapseAllToolStripMenuItem");
            this.collapseAllToolStripMenuItem.Click += new System.EventHandler(this.btnCollapseAll_Click);
            // 
            // toolStripMenuItem1
            // 
            this.toolStripMenuItem1.Name = "toolStripMenuItem1";
            resources.ApplyResources(this.toolStripMenuItem1, "toolStripMenuItem1");
            // 
            // editPersonToolStripMenuItem
            // 
            this.editPersonToolStripMenuItem.Name = "editPersonToolStripMenuItem";
            resources.ApplyResources(this.editPersonToolStripMenuItem, "editPersonToolStripMenuItem");
            this.editPersonToolStripMenuItem.Click += new System.EventHandler(this.editPersonToolStripMenuItem_Click);
            // 
            // goToToolStripMenuItem
            // 
            this.goToToolStripMenuItem.Name = "goToToolStripMenuItem";
            resources.ApplyResources(this.goToToolStripMenuItem, "goToToolStripMenuItem");
            this.goToToolStripMenuItem.Click += new System.EventHandler(this.btnGoto_Click);
            // 
            // btnGoto
            // 
            resources.ApplyResources(this.btnGoto, "btnGoto");
            this.btnGoto.Name = "btnGoto";
            this.toolTip1.SetToolTip(this.btnGoto, resources.GetString("btnGoto.ToolTip"));
            this.btnGoto.UseVisualStyleBackColor = true;
            this.btnGoto.Click += new System.EventHandler(this.btnGoto_Click);
            // 
            // btnGPS
            // 
            resources.ApplyResources(this.btnGPS, "btnGPS");
            this.btnGPS.ContextMenuStrip = this.contextMenuStripGPS;
            this.btnGPS.Name = "btnGPS";
            this.toolTip1.SetToolTip(this.btnGPS, resources.GetString("btnGPS.ToolTip"));
            this.btnGPS.UseVisualStyleBackColor = true;
            this.btnGPS.Click += new System.EventHandler(this.btnGPS_Click);
            // 
            // contextMenuStripGPS
            // 
            this.contextMenuStripGPS.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.setGPSFromMapToolStripMenuItem,
            this.useGPSFromParentToolStripMenuItem,
            this.resetToDefaultToolStripMenuItem});
            this.contextMenuStripGPS.Name = "contextMenuStripGPS";
            resources.ApplyResources(this.contextMenuStripGPS, "contextMenuStripGPS");
            this.contextMenuStripGPS.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenuStripGPS_Opening);
            // 
            // setGPSFromMapToolStripMenuItem
            // 
            this.setGPSFromMapToolStripMenuItem.Name = "setGPSFromMapToolStripMenuItem";
            resources.ApplyResources(this.setGPSFromMapToolStripMenuItem, "setGPSFromMapToolStripMenuItem");
            this.setGPSFromMapToolStripMenuItem.Click += new System.EventHandler(this.setGPSFromMapToolStripMenuItem_Click);
            // 
            // useGPSFromParentToolStripMenuItem
            // 
            this.useGPSFromParentToolStripMenuItem.Name = "useGPSFromParentToolStripMenuItem";
            resources.ApplyResources(this.useGPSFromParentToolStripMenuItem, "useGPSFromParentToolStripMenuItem");
            this.useGPSFromParentToolStripMenuItem.Click += new System.EventHandler(this.useGPSFromParentToolStripMenuItem_Click);
            // 
            // resetToDefaultToolStripMenuItem
            // 
            this.resetToDefaultToolStripMenuItem.Name = "resetToDefaultToolStripMenuItem";
            resources.ApplyResources(this.resetToDefaultToolStripMenuItem, "resetToDefaultToolStripMenuItem");
            this.resetToDefaultToolStripMenuItem.Click += new System.EventHandler(this.resetToDefaultToolStripMenuItem_Click);
            // 
            // eventLog1
            // 
            this.eventLog1.SynchronizingObject = this;
            // 
            // imageList
            // 
            this.imageList.ColorDepth = System.Windows.Forms.ColorDepth.Depth32Bit;
            resources.ApplyResources(this.imageList, "imageList");
            this.imageList.TransparentColor = System.Drawing.Color.Transparent;
            // 
            // cpAssocPeople
            // 
            this.cpAssocPeople.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.cpAssocPeople.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.cpAssocPeople.BorderRoundedBottom = false;
            this.cpAssocPeople.BorderRoundedTop = false;
            this.cpAssocPeople.CaptionFont = null;
            this.cpAssocPeople.CaptionGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.cpAssocPeople.CaptionGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(116)))), ((int)(((byte)(160)))));
            this.cpAssocPeople.CaptionGradientPaint = false;
            this.cpAssocPeople.CaptionHeight = 27;
            resources.ApplyResources(this.cpAssocPeople, "cpAssocPeople");
            this.cpAssocPeople.CaptionTextWidth = -1;
            this.cpAssocPeople.CaptionVisible = true;
            this.cpAssocPeople.Controls.Add(this.toolStrip);
            this.cpAssocPeople.Controls.Add(this.btnGoto);
            this.cpAssocPeople.Controls.Add(this.lblDividerBottom);
            this.cpAssocPeople.Controls.Add(this.linkPrivacy);
            this.cpAssocPeople.Controls.Add(this.linkTerms);
            this.cpAssocPeople.Controls.Add(this.treeLinks);
            this.cpAssocPeople.Controls.Add(this.lblMSVirtualEarth);
            this.cpAssocPeople.FixResize = false;
            this.cpAssocPeople.Name = "cpAssocPeople";
            this.cpAssocPeople.PanelGradientPaint = false;
            // 
            // toolStrip
            // 
            resources.ApplyResources(this.toolStrip, "toolStrip");
            this.toolStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbExpand,
            this.tsbCollapse,
            this.tsbDirect,
            this.tsbIndirect});
            this.toolStrip.Name = "toolStrip";
            this.toolStrip.TabStop = true;
            // 
            // tsbExpand
            // 
            this.tsbExpand.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            this.tsbExpand.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbExpandAll,
            this.tsbExpandAllLoad});
            resources.ApplyResources(this.tsbExpand, "tsbExpand");
            this.tsbExpand.Name = "tsbExpand";
            this.tsbExpand.ButtonClick += new System.EventHandler(this.btnExpandAll_Click);
            // 
            // tsbExpandAll
            // 
            this.tsbExpandAll.Name = "tsbExpandAll";
            resources.ApplyResources(this.tsbExpandAll, "tsbExpandAll");
            this.tsbExpandAll.Click += new System.EventHandler(this.btnExpandAll_Click);
            // 
            // tsbExpandAllLoad
            // 
            this.tsbExpandAllLoad.CheckOnClick = true;
            this.tsbExpandAllLoad.Name = "tsbExpandAllLoad";
            resources.ApplyResources(this.tsbExpandAllLoad, "tsbExpandAllLoad");
            this.tsbExpandAllLoad.CheckStateChanged += new System.EventHandler(this.tsbExpandAllLoad_CheckStateChanged);
            // 
            // tsbCollapse
            // 
            this.tsbCollapse.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.tsbCollapse, "tsbCollapse");
            this.tsbCollapse.Name = "tsbCollapse";
            this.tsbCollapse.Click += new System.EventHandler(this.btnCollapseAll_Click);
            // 
            // tsbDirect
            // 
            this.tsbDirect.Checked = true;
            this.tsbDirect.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.tsbDirect, "tsbDirect");
            this.tsbDirect.Name = "tsbDirect";
            this.tsbDirect.Click += new System.EventHandler(this.tsbDirect_Click);
            // 
            // tsbIndirect
            // 
            resources.ApplyResources(this.tsbIndirect, "tsbIndirect");
            this.tsbIndirect.Name = "tsbIndirect";
            this.tsbIndirect.Click += new System.EventHandler(this.tsbIndirect_Click);
            // 
            // lblDividerBottom
            // 
            resources.ApplyResources(this.lblDividerBottom, "lblDividerBottom");
            this.lblDividerBottom.BackColor = System.Drawing.SystemColors.ControlDark;
            this.lblDividerBottom.Name = "lblDividerBottom";
            // 
            // linkPrivacy
            // 
            resources.ApplyResources(this.linkPrivacy, "linkPrivacy");
            this.linkPrivacy.Name = "linkPrivacy";
            this.linkPrivacy.TabStop = true;
            this.linkPrivacy.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkPrivacy_LinkClicked);
            // 
            // linkTerms
            // 
            resources.ApplyResources(this.linkTerms, "linkTerms");
            this.linkTerms.Name = "linkTerms";
            this.linkTerms.TabStop = true;
            this.linkTerms.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkTerms_LinkClicked);
            // 
            // treeLinks
            // 
            resources.ApplyResources(this.treeLinks, "treeLinks");
            this.treeLinks.BorderStyle = System.Windows.Forms.BorderStyle.None;
            this.treeLinks.Width = 232;
            this.treeLinks.ContextMenuStrip = this.contextMenuStrip;
            this.treeLinks.HotTrackingColor = System.Drawing.SystemColors.HotTrack;
            this.treeLinks.ImageList = this.imageList;
            this.treeLinks.Name = "treeLinks";
            this.treeLinks.SelectedTextColor = System.Drawing.SystemColors.HighlightText;
            this.treeLinks.SelectionColor = System.Drawing.SystemColors.Highlight;
            this.treeLinks.UnfocusedSelectionColor = System.Drawing.SystemColors.Control;
            this.treeLinks.UnfocusedSelectionTextColor = System.Drawing.SystemColors.ControlText;
            this.treeLinks.NodeClicked += new System.EventHandler<FTM.UI.PlaceModule.Views.PlacesTree.PlacesTreeEventArgs>(this.treeLinks_NodeClicked);
            this.treeLinks.DoubleClick += new System.EventHandler(this.treeLinks_DoubleClick);
            // 
            // lblMSVirtualEarth
            // 
            resources.ApplyResources(this.lblMSVirtualEarth, "lblMSVirtualEarth");
            this.lblMSVirtualEarth.Name = "lblMSVirtualEarth";
            // 
            // cpPlaceName
            // 
            this.cpPlaceName.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(242)))), ((int)(((byte)(245)))), ((int)(((byte)(249)))));
            this.cpPlaceName.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.cpPlaceName.BorderRoundedBottom = false;
            this.cpPlaceName.BorderRoundedTop = true;
            this.cpPlaceName.CaptionFont = null;
            this.cpPlaceName.CaptionGradientBegin = System.Drawing.Color.FromArgb(((int)(((byte)(158)))), ((int)(((byte)(178)))), ((int)(((byte)(201)))));
            this.cpPlaceName.CaptionGradientEnd = System.Drawing.Color.FromArgb(((int)(((byte)(96)))), ((int)(((byte)(116)))), ((int)(((byte)(160)))));
            this.cpPlaceName.CaptionGradientPaint = false;
            this.cpPlaceName.CaptionHeight = 27;
            resources.ApplyResources(this.cpPlaceName, "cpPlaceName");
            this.cpPlaceName.CaptionTextWidth = -1;
            this.cpPlaceName.CaptionVisible = true;
            this.cpPlaceName.Controls.Add(this.btnGPS);
            this.cpPlaceName.Controls.Add(this.gpsTextInputControl1);
            this.cpPlaceName.Controls.Add(this.hintTextBoxShortName);
            this.cpPlaceName.Controls.Add(this.placeNameWithIconControl1);
            this.cpPlaceName.Controls.Add(this.lblCoords);
            this.cpPlaceName.Controls.Add(this.lblShortName);
            this.cpPlaceName.Controls.Add(this.lblPlaceName);
            this.cpPlaceName.FixResize = false;
            this.cpPlaceName.Name = "cpPlaceName";
            this.cpPlaceName.PanelGradientPaint = false;
            // 
            // gpsTextInputControl1
            // 
            this.gpsTextInputControl1.AlwaysShowIcon = false;
            resources.ApplyResources(this.gpsTextInputControl1, "gpsTextInputControl1");
            this.gpsTextInputControl1.GPSString = "";
            this.gpsTextInputControl1.Name = "gpsTextInputControl1";
            this.gpsTextInputControl1.PlaceNameChanged += new System.EventHandler(this.placeChanged);
            // 
            // hintTextBoxShortName
            // 
            resources.ApplyResources(this.hintTextBoxShortName, "hintTextBoxShortName");
            this.hintTextBoxShortName.FastFillLetterMinimum = 4;
            this.hintTextBoxShortName.FastFillMode = FTM.Shared.Controls.FastFillMode.None;
            this.hintTextBoxShortName.ForeColor = System.Drawing.SystemColors.GrayText;
            this.hintTextBoxShortName.HintColor = System.Drawing.SystemColors.GrayText;
            this.hintTextBoxShortName.HintText = "Shortened name for printing";
            this.hintTextBoxShortName.LeaveOnEnter = true;
            this.hintTextBoxShortName.Name = "hintTextBoxShortName";
            this.hintTextBoxShortName.PopupEnabled = true;
            this.hintTextBoxShortName.ResetTextOnEscape = true;
            this.hintTextBoxShortName.Leave += new System.EventHandler(this.hintTextBoxShortName_Leave);
            // 
            // placeNameWithIconControl1
            // 
            this.placeNameWithIconControl1.AllowIgnore = true;
            this.placeNameWithIconControl1.AlwaysShowIcon = false;
            resources.ApplyResources(this.placeNameWithIconControl1, "placeNameWithIconControl1");
            this.placeNameWithIconControl1.Initializing = false;
            this.placeNameWithIconControl1.Name = "placeNameWithIconControl1";
            this.placeNameWithIconControl1.PlaceName = null;
            this.placeNameWithIconControl1.PlaceNameString = "";
            this.placeNameWithIconControl1.PlaceChanged += new System.EventHandler(this.placeNameWithIconControl1_PlaceChanged);
            // 
            // lblCoords
            // 
            resources.ApplyResources(this.lblCoords, "lblCoords");
            this.lblCoords.Name = "lblCoords";
            // 
            // lblShortName
            // 
            resources.ApplyResources(this.lblShortName, "lblShortName");
            this.lblShortName.Name = "lblShortName";
            // 
            // lblPlaceName
            // 
            resources.ApplyResources(this.lblPlaceName, "lblPlaceName");
            this.lblPlaceName.Name = "lblPlaceName";
            // 
            // PlacesLinksView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.cpAssocPeople);
            this.Controls.Add(this.cpPlaceName);
            this.Name = "PlacesLinksView";
            resources.ApplyResources(this, "$this");
            this.contextMenuStripPlace.ResumeLayout(false);
            this.contextMenuStrip.ResumeLayout(false);
            this.contextMenuStripGPS.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.eventLog1)).EndInit();
            this.cpAssocPeople.ResumeLayout(false);
            this.cpAssocPeople.PerformLayout();
            this.toolStrip.ResumeLayout(false);
            this.toolStrip.PerformLayout();
            this.cpPlaceName.ResumeLayout(false);
            this.cpPlaceName.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.hintTextBoxShortName)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private FTM.UI.PlaceModule.Views.PlacesTree.PlacesTreeControl treeLinks;
        private System.Windows.Forms.ToolStrip toolStrip;
        private System.Windows.Forms.ToolStripButton tsbCollapse;
        private System.Windows.Forms.Button btnGoto;
        private System.Windows.Forms.ToolStripSplitButton tsbExpand;
        private System.Windows.Forms.ToolStripMenuItem tsbExpandAll;
        private System.Windows.Forms.ToolStripMenuItem tsbExpandAllLoad;
        private System.Windows.Forms.ToolTip toolTip1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip;
        private System.Windows.Forms.ToolStripMenuItem expandAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem expandAllOnLoadToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem collapseAllToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripMenuItem1;
        private System.Windows.Forms.ToolStripMenuItem goToToolStripMenuItem;
        private System.Windows.Forms.Label lblMSVirtualEarth;
        private System.Windows.Forms.LinkLabel linkPrivacy;
        private System.Windows.Forms.LinkLabel linkTerms;
        private System.Diagnostics.EventLog eventLog1;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripPlace;
        private System.Windows.Forms.ToolStripMenuItem deletePlaceToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem editThisPlaceNameToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resolvePlaceNamesToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripMenuItem MoveToDescriptionToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem IgnoreWarningToolStripMenuItem;
        private System.Windows.Forms.Label lblDividerBottom;
        private System.Windows.Forms.ToolStripMenuItem toolStripMenuItemChangePlaceName;
        private System.Windows.Forms.ToolStripMenuItem editPersonToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem mergePlaceToolStripMenuItem;
        private FTM.UI.Common.CaptionPanel cpAssocPeople;
        private FTM.UI.Common.CaptionPanel cpPlaceName;
        private FTM.UI.Common.PlaceAuthorityTextBox placeNameWithIconControl1;
        private System.Windows.Forms.Label lblCoords;
        private System.Windows.Forms.Label lblShortName;
        private System.Windows.Forms.Label lblPlaceName;
        private FTM.Shared.Controls.HintTextBox hintTextBoxShortName;
        private FTM.UI.Common.GPSTextInputControl gpsTextInputControl1;
        private FTM.UI.Common.SplitButton btnGPS;
        private System.Windows.Forms.ImageList imageList;
        private System.Windows.Forms.ToolStripButton tsbDirect;
        private System.Windows.Forms.ToolStripButton tsbIndirect;
        private System.Windows.Forms.ContextMenuStrip contextMenuStripGPS;
        private System.Windows.Forms.ToolStripMenuItem setGPSFromMapToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem useGPSFromParentToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem resetToDefaultToolStripMenuItem;
    }
}
