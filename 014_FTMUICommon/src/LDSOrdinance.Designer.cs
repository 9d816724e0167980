namespace FTM.UI.Common
{
	partial class LDSOrdinance
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
				components.Dispose();
			base.Dispose(disposing);
		}

		#region Component Designer generated code

		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(LDSOrdinance));
			this.lblSealingParentsLDS = new System.Windows.Forms.Label();
			this.lblSealingSpouseLDS = new System.Windows.Forms.Label();
			this.lblEndowmentLDS = new System.Windows.Forms.Label();
			this.lblBaptismLDS = new System.Windows.Forms.Label();
			this.toolTip = new System.Windows.Forms.ToolTip(this.components);
			this.lblConfirmationLDS = new System.Windows.Forms.Label();
			this.lblInitiatoryLDS = new System.Windows.Forms.Label();
			this.btnFamilySearch = new System.Windows.Forms.Button();
			this.contextMenu = new System.Windows.Forms.ContextMenuStrip(this.components);
			this.fsConnect = new System.Windows.Forms.ToolStripMenuItem();
			this.fsViewOrdinances = new System.Windows.Forms.ToolStripMenuItem();
			this.fsViewDetails = new System.Windows.Forms.ToolStripMenuItem();
			this.fsCompareDetails = new System.Windows.Forms.ToolStripMenuItem();
			this.fsUpdateOrdinances = new System.Windows.Forms.ToolStripMenuItem();
			this.fsAddRelatives = new System.Windows.Forms.ToolStripMenuItem();
			this.fsSeparator = new System.Windows.Forms.ToolStripSeparator();
			this.fsDisconnect = new System.Windows.Forms.ToolStripMenuItem();
			this.fsSignOut = new System.Windows.Forms.ToolStripMenuItem();
			this.timer = new System.Windows.Forms.Timer(this.components);
			this.contextMenu.SuspendLayout();
			this.SuspendLayout();
			// 
			// lblSealingParentsLDS
			// 
			this.lblSealingParentsLDS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.lblSealingParentsLDS, "lblSealingParentsLDS");
			this.lblSealingParentsLDS.Name = "lblSealingParentsLDS";
			this.toolTip.SetToolTip(this.lblSealingParentsLDS, resources.GetString("lblSealingParentsLDS.ToolTip"));
			this.lblSealingParentsLDS.Click += new System.EventHandler(this.lblOrdinance_Click);
			// 
			// lblSealingSpouseLDS
			// 
			this.lblSealingSpouseLDS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.lblSealingSpouseLDS, "lblSealingSpouseLDS");
			this.lblSealingSpouseLDS.Name = "lblSealingSpouseLDS";
			this.toolTip.SetToolTip(this.lblSealingSpouseLDS, resources.GetString("lblSealingSpouseLDS.ToolTip"));
			this.lblSealingSpouseLDS.Click += new System.EventHandler(this.lblOrdinance_Click);
			// 
			// lblEndowmentLDS
			// 
			this.lblEndowmentLDS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.lblEndowmentLDS, "lblEndowmentLDS");
			this.lblEndowmentLDS.Name = "lblEndowmentLDS";
			this.toolTip.SetToolTip(this.lblEndowmentLDS, resources.GetString("lblEndowmentLDS.ToolTip"));
			this.lblEndowmentLDS.Click += new System.EventHandler(this.lblOrdinance_Click);
			// 
			// lblBaptismLDS
			// 
			this.lblBaptismLDS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.lblBaptismLDS, "lblBaptismLDS");
			this.lblBaptismLDS.Name = "lblBaptismLDS";
			this.toolTip.SetToolTip(this.lblBaptismLDS, resources.GetString("lblBaptismLDS.ToolTip"));
			this.lblBaptismLDS.Click += new System.EventHandler(this.lblOrdinance_Click);
			// 
			// lblConfirmationLDS
			// 
			this.lblConfirmationLDS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.lblConfirmationLDS, "lblConfirmationLDS");
			this.lblConfirmationLDS.Name = "lblConfirmationLDS";
			this.toolTip.SetToolTip(this.lblConfirmationLDS, resources.GetString("lblConfirmationLDS.ToolTip"));
			this.lblConfirmationLDS.Click += new System.EventHandler(this.lblOrdinance_Click);
			// 
			// lblInitiatoryLDS
			// 
			this.lblInitiatoryLDS.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
			resources.ApplyResources(this.lblInitiatoryLDS, "lblInitiatoryLDS");
			this.lblInitiatoryLDS.Name = "lblInitiatoryLDS";
			this.toolTip.SetToolTip(this.lblInitiatoryLDS, resources.GetString("lblInitiatoryLDS.ToolTip"));
			this.lblInitiatoryLDS.Click += new System.EventHandler(this.lblOrdinance_Click);
			// 
			// btnFamilySearch
			// 
			resources.ApplyResources(this.btnFamilySearch, "btnFamilySearch");
			this.btnFamilySearch.Name = "btnFamilySearch";
			this.btnFamilySearch.UseVisualStyleBackColor = true;
			this.btnFamilySearch.Click += new System.EventHandler(this.btnFamilySearch_Click);
			// 
			// contextMenu
			// 
			resources.ApplyResources(this.contextMenu, "contextMenu");
			this.contextMenu.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
				this.fsConnect,
				this.fsViewOrdinances,
				this.fsViewDetails,
				this.fsCompareDetails,
				this.fsUpdateOrdinances,
				this.fsAddRelatives,
				this.fsSeparator,
				this.fsDisconnect,
				this.fsSignOut});
			this.contextMenu.Name = "contextMenu";
			this.contextMenu.Opening += new System.ComponentModel.CancelEventHandler(this.contextMenu_Opening);
			// 
			// fsConnect
			// 
			this.fsConnect.Name = "fsConnect";
			resources.ApplyResources(this.fsConnect, "fsConnect");
			this.fsConnect.Click += new System.EventHandler(this.fsConnect_Click);
			// 
			// fsViewOrdinances
			// 
			this.fsViewOrdinances.Name = "fsViewOrdinances";
			resources.ApplyResources(this.fsViewOrdinances, "fsViewOrdinances");
			this.fsViewOrdinances.Click += new System.EventHandler(this.fsViewOrdinances_Click);
			// 
			// fsViewDetails
			// 
			this.fsViewDetails.Name = "fsViewDetails";
			resources.ApplyResources(this.fsViewDetails, "fsViewDetails");
			this.fsViewDetails.Click += new System.EventHandler(this.fsViewDetails_Click);
			// 
			// fsCompareDetails
			// 
			this.fsCompareDetails.Name = "fsCompareDetails";
			resources.ApplyResources(this.fsCompareDetails, "fsCompareDetails");
			this.fsCompareDetails.Click += new System.EventHandler(this.fsCompareDetails_Click);
			// 
			// fsUpdateOrdinances
			// 
			this.fsUpdateOrdinances.Name = "fsUpdateOrdinances";
			resources.ApplyResources(this.fsUpdateOrdinances, "fsUpdateOrdinances");
			this.fsUpdateOrdinances.Click += new System.EventHandler(this.fsUpdateOrdinances_Click);
			// 
			// fsAddRelatives
			// 
			this.fsAddRelatives.Name = "fsAddRelatives";
			resources.ApplyResources(this.fsAddRelatives, "fsAddRelatives");
			this.fsAddRelatives.Click += new System.EventHandler(this.fsAddRelatives_Click);
			// 
			// fsSeparator
			// 
			this.fsSeparator.Name = "fsSeparator";
			resources.ApplyResources(this.fsSeparator, "fsSeparator");
			// 
			// fsDisconnect
			// 
			this.fsDisconnect.Name = "fsDisconnect";
			resources.ApplyResources(this.fsDisconnect, "fsDisconnect");
			this.fsDisconnect.Click += new System.EventHandler(this.fsDisconnect_Click);
			// 
			// fsSignOut
			// 
			this.fsSignOut.Name = "fsSignOut";
			resources.ApplyResources(this.fsSignOut, "fsSignOut");
			this.fsSignOut.Click += new System.EventHandler(this.fsSignOut_Click);
			// 
			// timer
			// 
			this.timer.Interval = 1000;
			this.timer.Tick += new System.EventHandler(this.timer_Tick);
			// 
			// LDSOrdinance
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.btnFamilySearch);
			this.Controls.Add(this.lblInitiatoryLDS);
			this.Controls.Add(this.lblConfirmationLDS);
			this.Controls.Add(this.lblSealingParentsLDS);
			this.Controls.Add(this.lblSealingSpouseLDS);
			this.Controls.Add(this.lblEndowmentLDS);
			this.Controls.Add(this.lblBaptismLDS);
			this.Cursor = System.Windows.Forms.Cursors.Hand;
			resources.ApplyResources(this, "$this");
			this.Name = "LDSOrdinance";
			this.Load += new System.EventHandler(this.LDSOrdinance_Load);
			this.VisibleChanged += new System.EventHandler(this.LDSOrdinance_VisibleChanged);
			this.contextMenu.ResumeLayout(false);
			this.ResumeLayout(false);
		}

		#endregion

		private System.Windows.Forms.Label lblSealingParentsLDS;
		private System.Windows.Forms.Label lblSealingSpouseLDS;
		private System.Windows.Forms.Label lblEndowmentLDS;
		private System.Windows.Forms.Label lblBaptismLDS;
		private System.Windows.Forms.ToolTip toolTip;
		private System.Windows.Forms.Label lblConfirmationLDS;
		private System.Windows.Forms.Label lblInitiatoryLDS;
		private System.Windows.Forms.Button btnFamilySearch;
		private System.Windows.Forms.ContextMenuStrip contextMenu;
		private System.Windows.Forms.ToolStripMenuItem fsConnect;
		private System.Windows.Forms.ToolStripMenuItem fsViewOrdinances;
		private System.Windows.Forms.ToolStripMenuItem fsCompareDetails;
		private System.Windows.Forms.ToolStripMenuItem fsViewDetails;
		private System.Windows.Forms.ToolStripMenuItem fsAddRelatives;
		private System.Windows.Forms.ToolStripMenuItem fsDisconnect;
		private System.Windows.Forms.ToolStripMenuItem fsSignOut;
		private System.Windows.Forms.Timer timer;
		private System.Windows.Forms.ToolStripMenuItem fsUpdateOrdinances;
		private System.Windows.Forms.ToolStripSeparator fsSeparator;
	}
}
