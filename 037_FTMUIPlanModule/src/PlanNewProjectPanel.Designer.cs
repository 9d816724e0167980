using FTM.UI.Common;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel;
using System.Windows.Forms;

namespace FTM.UI.PlanModule
{
    public partial class PlanNewProjectPanel
    {
        public PlanMainPanelView _mainPanel = null;
        public CreateProjectPanel _createView = null;
        public ImportFilePanel _importView = null;
        public FenberaTreePanelNew _fenberaView = null;
        public FenberaTreePanelNew _gedzView = null;
        public FamilySearchPanel _familySearchView = null;
        private bool _connectionStateChanged = false;
        private FTM.Connectivity.ConnectionState? _connectionState = null;
        private bool? _isUserLoggedIn = null;
        private bool _loginStateChanged = true;
        private PlanNewProjectPanelPresenter _presenter;

        private System.ComponentModel.IContainer components;
        private Label labelGettingStarted;
        private SaveFileDialog dialogSaveProject;
        private Panel contentPanel;
        private CaptionPanel newProjectPanel;
        private Label labelDivider;
        private TableLayoutPanel panelOptions;
        private RadioButton rbtnCreate;
        private RadioButton rbtnImport;
        private RadioButton rbtnDownload;
        private CheckBox chkLinkDownload;
        private ToolTip toolTip1;
        private TableLayoutPanel panelLayout;
        private RadioButton rbtnFamilySearch;

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlanNewProjectPanel));
            this.dialogSaveProject = new System.Windows.Forms.SaveFileDialog();
            this.newProjectPanel = new FTM.UI.Common.CaptionPanel();
            this.panelLayout = new System.Windows.Forms.TableLayoutPanel();
            this.labelGettingStarted = new System.Windows.Forms.Label();
            this.panelOptions = new System.Windows.Forms.TableLayoutPanel();
            this.rbtnCreate = new System.Windows.Forms.RadioButton();
            this.rbtnImport = new System.Windows.Forms.RadioButton();
            this.rbtnDownload = new System.Windows.Forms.RadioButton();
            this.chkLinkDownload = new System.Windows.Forms.CheckBox();
            this.rbtnFamilySearch = new System.Windows.Forms.RadioButton();
            this.contentPanel = new System.Windows.Forms.Panel();
            this.labelDivider = new System.Windows.Forms.Label();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.newProjectPanel.SuspendLayout();
            this.panelLayout.SuspendLayout();
            this.panelOptions.SuspendLayout();
            this.SuspendLayout();
            // 
            // dialogSaveProject
            // 
            this.dialogSaveProject.DefaultExt = "ftm";
            resources.ApplyResources(this.dialogSaveProject, "dialogSaveProject");
            this.dialogSaveProject.RestoreDirectory = true;
            this.dialogSaveProject.SupportMultiDottedExtensions = true;
            // 
            // newProjectPanel
            // 
            this.newProjectPanel.BackColor = System.Drawing.Color.FromArgb(242, 245, 249);
            this.newProjectPanel.BorderColor = System.Drawing.Color.FromArgb(158, 178, 201);
            this.newProjectPanel.BorderRoundedBottom = true;
            this.newProjectPanel.BorderRoundedTop = true;
            this.newProjectPanel.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.newProjectPanel.CaptionFont = null;
            this.newProjectPanel.CaptionForeColor = System.Drawing.Color.FromArgb(32, 64, 96);
            this.newProjectPanel.CaptionGradientBegin = System.Drawing.Color.FromArgb(158, 178, 201);
            this.newProjectPanel.CaptionGradientEnd = System.Drawing.Color.FromArgb(96, 116, 160);
            this.newProjectPanel.CaptionGradientPaint = false;
            this.newProjectPanel.CaptionHeight = 27;
            resources.ApplyResources(this.newProjectPanel, "newProjectPanel");
            this.newProjectPanel.CaptionTextWidth = -1;
            this.newProjectPanel.CaptionVisible = true;
            this.newProjectPanel.Controls.Add(this.panelLayout);
            this.newProjectPanel.FixResize = true;
            this.newProjectPanel.Name = "newProjectPanel";
            this.newProjectPanel.PanelGradientPaint = false;
            // 
            // panelLayout
            // 
            resources.ApplyResources(this.panelLayout, "panelLayout");
            this.panelLayout.Controls.Add(this.labelGettingStarted, 0, 0);
            this.panelLayout.Controls.Add(this.panelOptions, 0, 1);
            this.panelLayout.Controls.Add(this.contentPanel, 0, 3);
            this.panelLayout.Controls.Add(this.labelDivider, 0, 2);
            this.panelLayout.Name = "panelLayout";
            // 
            // labelGettingStarted
            // 
            resources.ApplyResources(this.labelGettingStarted, "labelGettingStarted");
            this.labelGettingStarted.Name = "labelGettingStarted";
            // 
            // panelOptions
            // 
            resources.ApplyResources(this.panelOptions, "panelOptions");
            this.panelOptions.Controls.Add(this.rbtnCreate, 0, 0);
            this.panelOptions.Controls.Add(this.rbtnImport, 1, 0);
            this.panelOptions.Controls.Add(this.rbtnDownload, 2, 0);
            this.panelOptions.Controls.Add(this.chkLinkDownload, 3, 0);
            this.panelOptions.Controls.Add(this.rbtnFamilySearch, 4, 0);
            this.panelOptions.Name = "panelOptions";
            // 
            // rbtnCreate
            // 
            resources.ApplyResources(this.rbtnCreate, "rbtnCreate");
            this.rbtnCreate.Checked = true;
            this.rbtnCreate.Name = "rbtnCreate";
            this.rbtnCreate.TabStop = true;
            this.rbtnCreate.Tag = "1";
            this.rbtnCreate.UseVisualStyleBackColor = true;
            this.rbtnCreate.Click += new System.EventHandler(this.rbtnProjectType_Clicked);
            // 
            // rbtnImport
            // 
            resources.ApplyResources(this.rbtnImport, "rbtnImport");
            this.rbtnImport.Name = "rbtnImport";
            this.rbtnImport.Tag = "2";
            this.rbtnImport.UseVisualStyleBackColor = true;
            this.rbtnImport.Click += new System.EventHandler(this.rbtnProjectType_Clicked);
            // 
            // rbtnDownload
            // 
            resources.ApplyResources(this.rbtnDownload, "rbtnDownload");
            this.rbtnDownload.Name = "rbtnDownload";
            this.rbtnDownload.Tag = "3";
            this.rbtnDownload.UseVisualStyleBackColor = true;
            this.rbtnDownload.Click += new System.EventHandler(this.rbtnProjectType_Clicked);
            // 
            // chkLinkDownload
            // 
            resources.ApplyResources(this.chkLinkDownload, "chkLinkDownload");
            this.chkLinkDownload.Checked = true;
            this.chkLinkDownload.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkLinkDownload.Name = "chkLinkDownload";
            this.chkLinkDownload.UseVisualStyleBackColor = true;
            this.chkLinkDownload.CheckedChanged += new System.EventHandler(this.chkLinkDownload_CheckedChanged);
            // 
            // rbtnFamilySearch
            // 
            resources.ApplyResources(this.rbtnFamilySearch, "rbtnFamilySearch");
            this.rbtnFamilySearch.Name = "rbtnFamilySearch";
            this.rbtnFamilySearch.Tag = "4";
            this.rbtnFamilySearch.UseVisualStyleBackColor = true;
            // 
            // contentPanel
            // 
            resources.ApplyResources(this.contentPanel, "contentPanel");
            this.contentPanel.Name = "contentPanel";
            // 
            // labelDivider
            // 
            this.labelDivider.BackColor = System.Drawing.SystemColors.ControlDark;
            resources.ApplyResources(this.labelDivider, "labelDivider");
            this.labelDivider.Name = "labelDivider";
            // 
            // PlanNewProjectPanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.newProjectPanel);
            this.DoubleBuffered = true;
            this.Name = "PlanNewProjectPanel";
            this.newProjectPanel.ResumeLayout(false);
            this.panelLayout.ResumeLayout(false);
            this.panelLayout.PerformLayout();
            this.panelOptions.ResumeLayout(false);
            this.panelOptions.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
