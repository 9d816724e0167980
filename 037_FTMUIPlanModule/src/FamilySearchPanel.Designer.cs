using FTM.UI.Common;
using FTM.Shared.Controls;

namespace FTM.UI.PlanModule
{
	using System;
	using System.Windows.Forms;
	using System.Drawing;
	using FTM.Shared;

	/// <summary>
	/// code saved for later implementation of using FamilySearch models
	/// </summary>
	public partial class FamilySearchPanel : UserControl, INewProjectPanel
	{
		private System.ComponentModel.IContainer components;

		protected override void Dispose(bool disposing)
		{
			if (disposing && components != null)
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region INewProjectPanel Members
		private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FamilySearchPanel));
            this.dialogSaveProject = new System.Windows.Forms.SaveFileDialog();
            this.dialogFolderBrowse = new System.Windows.Forms.FolderBrowserDialog();
            this.infoTip = new System.Windows.Forms.ToolTip(this.components);
            this.btnSaveProject = new System.Windows.Forms.Button();
            this.labelNameOfProject = new System.Windows.Forms.Label();
            this.numericUpDownNumGens = new System.Windows.Forms.NumericUpDown();
            this.labelNumGens = new System.Windows.Forms.Label();
            this.txtProjectLocation = new System.Windows.Forms.Label();
            this.labelNewProjectDivider = new System.Windows.Forms.Label();
            this.btnSelectPath = new System.Windows.Forms.Button();
            this.rbCompleteFamilies = new System.Windows.Forms.RadioButton();
            this.rbDirectLine = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.labelRecordsToInclude = new System.Windows.Forms.Label();
            this.linkLbl_LogInOut = new System.Windows.Forms.LinkLabel();
            this.label_Username_data = new System.Windows.Forms.Label();
            this.labelFSUsername = new System.Windows.Forms.Label();
            this.labelCommWithFs = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.textBoxRootId = new System.Windows.Forms.TextBox();
            this.txtProjectName = new FTM.UI.Common.ProjectNameTextBox();
            this.lblOnlineReminder = new System.Windows.Forms.Label();
            this.linkLabelLogin = new System.Windows.Forms.LinkLabel();
            this.tableLayoutPanelLogin = new System.Windows.Forms.TableLayoutPanel();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumGens)).BeginInit();
            this.panel1.SuspendLayout();
            this.tableLayoutPanelLogin.SuspendLayout();
            this.SuspendLayout();
            // 
            // dialogSaveProject
            // 
            this.dialogSaveProject.DefaultExt = "ftm";
            resources.ApplyResources(this.dialogSaveProject, "dialogSaveProject");
            this.dialogSaveProject.SupportMultiDottedExtensions = true;
            // 
            // infoTip
            // 
            this.infoTip.AutoPopDelay = 5000;
            this.infoTip.InitialDelay = 50;
            this.infoTip.ReshowDelay = 100;
            this.infoTip.ShowAlways = true;
            // 
            // btnSaveProject
            // 
            this.btnSaveProject.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnSaveProject, "btnSaveProject");
            this.btnSaveProject.Name = "btnSaveProject";
            this.btnSaveProject.UseVisualStyleBackColor = true;
            this.btnSaveProject.Click += new System.EventHandler(this.btnSaveProject_Click);
            // 
            // labelNameOfProject
            // 
            resources.ApplyResources(this.labelNameOfProject, "labelNameOfProject");
            this.labelNameOfProject.Name = "labelNameOfProject";
            // 
            // numericUpDownNumGens
            // 
            resources.ApplyResources(this.numericUpDownNumGens, "numericUpDownNumGens");
            this.numericUpDownNumGens.Maximum = new decimal(new int[] {
            8,
            0,
            0,
            0});
            this.numericUpDownNumGens.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownNumGens.Name = "numericUpDownNumGens";
            this.numericUpDownNumGens.Value = new decimal(new int[] {
            8,
            0,
            0,
            0});
            // 
            // labelNumGens
            // 
            resources.ApplyResources(this.labelNumGens, "labelNumGens");
            this.labelNumGens.Name = "labelNumGens";
            // 
            // txtProjectLocation
            // 
            resources.ApplyResources(this.txtProjectLocation, "txtProjectLocation");
            this.txtProjectLocation.Name = "txtProjectLocation";
            this.txtProjectLocation.UseMnemonic = false;
            // 
            // labelNewProjectDivider
            // 
            resources.ApplyResources(this.labelNewProjectDivider, "labelNewProjectDivider");
            this.labelNewProjectDivider.BackColor = System.Drawing.SystemColors.ControlDark;
            this.labelNewProjectDivider.Name = "labelNewProjectDivider";
            // 
            // btnSelectPath
            // 
            this.btnSelectPath.Cursor = System.Windows.Forms.Cursors.Hand;
            resources.ApplyResources(this.btnSelectPath, "btnSelectPath");
            this.btnSelectPath.Name = "btnSelectPath";
            this.btnSelectPath.TabStop = false;
            this.btnSelectPath.UseVisualStyleBackColor = true;
            this.btnSelectPath.Click += new System.EventHandler(this.btnSelectPath_Click);
            // 
            // rbCompleteFamilies
            // 
            resources.ApplyResources(this.rbCompleteFamilies, "rbCompleteFamilies");
            this.rbCompleteFamilies.Checked = true;
            this.rbCompleteFamilies.Name = "rbCompleteFamilies";
            this.rbCompleteFamilies.TabStop = true;
            this.rbCompleteFamilies.UseVisualStyleBackColor = true;
            // 
            // rbDirectLine
            // 
            resources.ApplyResources(this.rbDirectLine, "rbDirectLine");
            this.rbDirectLine.Name = "rbDirectLine";
            this.rbDirectLine.UseVisualStyleBackColor = true;
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.SystemColors.ControlLight;
            this.panel1.Controls.Add(this.labelRecordsToInclude);
            this.panel1.Controls.Add(this.linkLbl_LogInOut);
            this.panel1.Controls.Add(this.label_Username_data);
            this.panel1.Controls.Add(this.labelFSUsername);
            this.panel1.Controls.Add(this.numericUpDownNumGens);
            this.panel1.Controls.Add(this.labelNumGens);
            this.panel1.Controls.Add(this.rbDirectLine);
            this.panel1.Controls.Add(this.rbCompleteFamilies);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // labelRecordsToInclude
            // 
            resources.ApplyResources(this.labelRecordsToInclude, "labelRecordsToInclude");
            this.labelRecordsToInclude.Name = "labelRecordsToInclude";
            // 
            // linkLbl_LogInOut
            // 
            this.linkLbl_LogInOut.ActiveLinkColor = System.Drawing.SystemColors.HotTrack;
            resources.ApplyResources(this.linkLbl_LogInOut, "linkLbl_LogInOut");
            this.linkLbl_LogInOut.LinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLbl_LogInOut.Name = "linkLbl_LogInOut";
            this.linkLbl_LogInOut.TabStop = true;
            this.linkLbl_LogInOut.VisitedLinkColor = System.Drawing.SystemColors.ControlText;
            this.linkLbl_LogInOut.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLbl_LogInOut_LinkClicked);
            // 
            // label_Username_data
            // 
            this.label_Username_data.AutoEllipsis = true;
            resources.ApplyResources(this.label_Username_data, "label_Username_data");
            this.label_Username_data.Name = "label_Username_data";
            // 
            // labelFSUsername
            // 
            resources.ApplyResources(this.labelFSUsername, "labelFSUsername");
            this.labelFSUsername.Name = "labelFSUsername";
            // 
            // labelCommWithFs
            // 
            resources.ApplyResources(this.labelCommWithFs, "labelCommWithFs");
            this.labelCommWithFs.AutoEllipsis = true;
            this.labelCommWithFs.Name = "labelCommWithFs";
            this.labelCommWithFs.DoubleClick += new System.EventHandler(this.labelCommWithFs_DoubleClick);
            // 
            // progressBar1
            // 
            resources.ApplyResources(this.progressBar1, "progressBar1");
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
            // 
            // textBoxRootId
            // 
            this.textBoxRootId.BackColor = System.Drawing.SystemColors.Control;
            this.textBoxRootId.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            resources.ApplyResources(this.textBoxRootId, "textBoxRootId");
            this.textBoxRootId.Name = "textBoxRootId";
            // 
            // txtProjectName
            // 
            resources.ApplyResources(this.txtProjectName, "txtProjectName");
            this.txtProjectName.LeaveOnEnter = true;
            this.txtProjectName.Name = "txtProjectName";
            this.txtProjectName.ResetTextOnEscape = true;
            this.txtProjectName.TextChanged += new System.EventHandler(this.txtProjectName_TextChanged);
            this.txtProjectName.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtProjectName_KeyUp);
            this.txtProjectName.Leave += new System.EventHandler(this.txtProjectName_Leave);
            this.txtProjectName.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.txtProjectName_PreviewKeyDown);
            // 
            // lblOnlineReminder
            // 
            resources.ApplyResources(this.lblOnlineReminder, "lblOnlineReminder");
            this.lblOnlineReminder.Name = "lblOnlineReminder";
            // 
            // linkLabelLogin
            // 
            resources.ApplyResources(this.linkLabelLogin, "linkLabelLogin");
            this.linkLabelLogin.Name = "linkLabelLogin";
            this.linkLabelLogin.TabStop = true;
            this.linkLabelLogin.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.linkLabelLogIn_LinkClicked);
            // 
            // tableLayoutPanelLogin
            // 
            this.tableLayoutPanelLogin.BackColor = System.Drawing.SystemColors.Window;
            resources.ApplyResources(this.tableLayoutPanelLogin, "tableLayoutPanelLogin");
            this.tableLayoutPanelLogin.Controls.Add(this.linkLabelLogin, 0, 1);
            this.tableLayoutPanelLogin.Controls.Add(this.lblOnlineReminder, 0, 0);
            this.tableLayoutPanelLogin.Name = "tableLayoutPanelLogin";
            // 
            // FamilySearchPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.tableLayoutPanelLogin);
            this.Controls.Add(this.textBoxRootId);
            this.Controls.Add(this.progressBar1);
            this.Controls.Add(this.labelCommWithFs);
            this.Controls.Add(this.txtProjectName);
            this.Controls.Add(this.labelNameOfProject);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.txtProjectLocation);
            this.Controls.Add(this.labelNewProjectDivider);
            this.Controls.Add(this.btnSelectPath);
            this.Controls.Add(this.btnSaveProject);
            this.DoubleBuffered = true;
            this.Name = "FamilySearchPanel";
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumGens)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.tableLayoutPanelLogin.ResumeLayout(false);
            this.tableLayoutPanelLogin.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private Label labelNameOfProject;
        private ProjectNameTextBox txtProjectName;
		private Button btnSaveProject;
        private SaveFileDialog dialogSaveProject;
        private System.Windows.Forms.FolderBrowserDialog dialogFolderBrowse;
        private System.Windows.Forms.ToolTip infoTip;
        private System.Windows.Forms.NumericUpDown numericUpDownNumGens;
        private System.Windows.Forms.Label labelNumGens;
        private System.Windows.Forms.Label txtProjectLocation;
        private System.Windows.Forms.Label labelNewProjectDivider;
        private System.Windows.Forms.Button btnSelectPath;
        private RadioButton rbCompleteFamilies;
        private RadioButton rbDirectLine;
        private Label label3;
        private Panel panel1;
        private Label labelCommWithFs;
        private ProgressBar progressBar1;
        private TextBox textBoxRootId;
        private Label lblOnlineReminder;
        private LinkLabel linkLabelLogin;
        private TableLayoutPanel tableLayoutPanelLogin;
        private Label labelRecordsToInclude;
        private LinkLabel linkLbl_LogInOut;
        private Label label_Username_data;
        private Label labelFSUsername;
		#endregion


	}
}
