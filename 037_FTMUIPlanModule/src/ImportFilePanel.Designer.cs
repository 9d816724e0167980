namespace FTM.UI.PlanModule
{
    partial class ImportFilePanel
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ImportFilePanel));
            this.browseDialog = new System.Windows.Forms.OpenFileDialog();
            this.saveDialog = new System.Windows.Forms.SaveFileDialog();
            this.btnSelectPath = new System.Windows.Forms.Button();
            this.dialogFolderBrowse = new System.Windows.Forms.FolderBrowserDialog();
            this.projectLocationTextBox = new System.Windows.Forms.Label();
            this.btnBrowseForFile = new System.Windows.Forms.Button();
            this.btnSaveProject = new System.Windows.Forms.Button();
            this.txtImportFile = new System.Windows.Forms.TextBox();
            this.label1 = new System.Windows.Forms.Label();
            this.labelImportFileName = new System.Windows.Forms.Label();
            this.labelNameOfProject = new System.Windows.Forms.Label();
            this.labelImportProjectDivider = new System.Windows.Forms.Label();
            this.listItemLabel1 = new FTM.UI.Common.ListItemLabel(this.components);
            this.listItemLabel5 = new FTM.UI.Common.ListItemLabel(this.components);
            this.listItemLabel2 = new FTM.UI.Common.ListItemLabel(this.components);
            this.projectNameTextBox = new FTM.UI.Common.ProjectNameTextBox();
            this.listItemLabel4 = new FTM.UI.Common.ListItemLabel(this.components);
            this.listItemLabel6 = new FTM.UI.Common.ListItemLabel(this.components);
            this.SuspendLayout();
            // 
            // browseDialog
            // 
            resources.ApplyResources(this.browseDialog, "browseDialog");
            this.browseDialog.RestoreDirectory = true;
            this.browseDialog.SupportMultiDottedExtensions = true;
            // 
            // saveDialog
            // 
            this.saveDialog.SupportMultiDottedExtensions = true;
            // 
            // btnSelectPath
            // 
            resources.ApplyResources(this.btnSelectPath, "btnSelectPath");
            this.btnSelectPath.Name = "btnSelectPath";
            this.btnSelectPath.UseVisualStyleBackColor = true;
            this.btnSelectPath.Click += new System.EventHandler(this.btnSelectPath_Click);
            // 
            // projectLocationTextBox
            // 
            resources.ApplyResources(this.projectLocationTextBox, "projectLocationTextBox");
            this.projectLocationTextBox.AutoEllipsis = true;
            this.projectLocationTextBox.Name = "projectLocationTextBox";
            this.projectLocationTextBox.UseMnemonic = false;
            // 
            // btnBrowseForFile
            // 
            resources.ApplyResources(this.btnBrowseForFile, "btnBrowseForFile");
            this.btnBrowseForFile.Name = "btnBrowseForFile";
            this.btnBrowseForFile.UseVisualStyleBackColor = true;
            this.btnBrowseForFile.Click += new System.EventHandler(this.btnBrowseForFile_Click);
            // 
            // btnSaveProject
            // 
            resources.ApplyResources(this.btnSaveProject, "btnSaveProject");
            this.btnSaveProject.Name = "btnSaveProject";
            this.btnSaveProject.UseVisualStyleBackColor = true;
            this.btnSaveProject.Click += new System.EventHandler(this.btnSaveProject_Click);
            // 
            // txtImportFile
            // 
            resources.ApplyResources(this.txtImportFile, "txtImportFile");
            this.txtImportFile.Name = "txtImportFile";
            this.txtImportFile.ReadOnly = true;
            this.txtImportFile.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            this.txtImportFile.KeyDown += new System.Windows.Forms.KeyEventHandler(this.txtImportFile_KeyDown);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // labelImportFileName
            // 
            resources.ApplyResources(this.labelImportFileName, "labelImportFileName");
            this.labelImportFileName.Name = "labelImportFileName";
            // 
            // labelNameOfProject
            // 
            resources.ApplyResources(this.labelNameOfProject, "labelNameOfProject");
            this.labelNameOfProject.Name = "labelNameOfProject";
            // 
            // labelImportProjectDivider
            // 
            resources.ApplyResources(this.labelImportProjectDivider, "labelImportProjectDivider");
            this.labelImportProjectDivider.BackColor = System.Drawing.SystemColors.ControlDark;
            this.labelImportProjectDivider.Name = "labelImportProjectDivider";
            // 
            // listItemLabel1
            // 
            this.listItemLabel1.BulletPadding = new System.Windows.Forms.Padding(4);
            this.listItemLabel1.ListItemStyle = FTM.UI.Common.ListItemStyle.Bullet;
            resources.ApplyResources(this.listItemLabel1, "listItemLabel1");
            this.listItemLabel1.Name = "listItemLabel1";
            this.listItemLabel1.TabStop = false;
            // 
            // listItemLabel5
            // 
            this.listItemLabel5.BulletPadding = new System.Windows.Forms.Padding(4);
            this.listItemLabel5.ListItemStyle = FTM.UI.Common.ListItemStyle.Bullet;
            resources.ApplyResources(this.listItemLabel5, "listItemLabel5");
            this.listItemLabel5.Name = "listItemLabel5";
            this.listItemLabel5.TabStop = false;
            // 
            // listItemLabel2
            // 
            this.listItemLabel2.BulletPadding = new System.Windows.Forms.Padding(4);
            this.listItemLabel2.ListItemStyle = FTM.UI.Common.ListItemStyle.Bullet;
            resources.ApplyResources(this.listItemLabel2, "listItemLabel2");
            this.listItemLabel2.Name = "listItemLabel2";
            this.listItemLabel2.TabStop = false;
            // 
            // projectNameTextBox
            // 
            resources.ApplyResources(this.projectNameTextBox, "projectNameTextBox");
            this.projectNameTextBox.LeaveOnEnter = true;
            this.projectNameTextBox.Name = "projectNameTextBox";
            this.projectNameTextBox.ResetTextOnEscape = true;
            this.projectNameTextBox.TextChanged += new System.EventHandler(this.textbox_TextChanged);
            this.projectNameTextBox.Enter += new System.EventHandler(this.txtProjectName_Enter);
            this.projectNameTextBox.KeyDown += new System.Windows.Forms.KeyEventHandler(this.projectNameTextBox_KeyDown);
            this.projectNameTextBox.KeyUp += new System.Windows.Forms.KeyEventHandler(this.txtProjectName_KeyUp);
            this.projectNameTextBox.Leave += new System.EventHandler(this.txtProjectName_Leave);
            this.projectNameTextBox.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.projectNameTextBox_PreviewKeyDown);
            // 
            // listItemLabel4
            // 
            this.listItemLabel4.BulletPadding = new System.Windows.Forms.Padding(4);
            this.listItemLabel4.ListItemStyle = FTM.UI.Common.ListItemStyle.Bullet;
            resources.ApplyResources(this.listItemLabel4, "listItemLabel4");
            this.listItemLabel4.Name = "listItemLabel4";
            this.listItemLabel4.TabStop = false;
            // 
            // listItemLabel6
            // 
            this.listItemLabel6.BulletPadding = new System.Windows.Forms.Padding(4);
            this.listItemLabel6.ListItemStyle = FTM.UI.Common.ListItemStyle.Bullet;
            resources.ApplyResources(this.listItemLabel6, "listItemLabel6");
            this.listItemLabel6.Name = "listItemLabel6";
            this.listItemLabel6.TabStop = false;
            // 
            // ImportFilePanel
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            resources.ApplyResources(this, "$this");
            this.Controls.Add(this.projectLocationTextBox);
            this.Controls.Add(this.labelImportProjectDivider);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnSelectPath);
            this.Controls.Add(this.labelNameOfProject);
            this.Controls.Add(this.btnBrowseForFile);
            this.Controls.Add(this.labelImportFileName);
            this.Controls.Add(this.btnSaveProject);
            this.Controls.Add(this.listItemLabel1);
            this.Controls.Add(this.listItemLabel5);
            this.Controls.Add(this.listItemLabel2);
            this.Controls.Add(this.projectNameTextBox);
            this.Controls.Add(this.listItemLabel4);
            this.Controls.Add(this.txtImportFile);
            this.Controls.Add(this.listItemLabel6);
            this.DoubleBuffered = true;
            this.Name = "ImportFilePanel";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.Label label1;
        private FTM.UI.Common.ListItemLabel listItemLabel2;
        private FTM.UI.Common.ListItemLabel listItemLabel1;
        private FTM.UI.Common.ListItemLabel listItemLabel5;
        private FTM.UI.Common.ListItemLabel listItemLabel4;
        private System.Windows.Forms.Button btnBrowseForFile;
        private System.Windows.Forms.Label labelImportFileName;
        private System.Windows.Forms.SaveFileDialog saveDialog;
        private System.Windows.Forms.Button btnSelectPath;
        private System.Windows.Forms.Button btnSaveProject;
        private System.Windows.Forms.Label labelNameOfProject;
        private System.Windows.Forms.FolderBrowserDialog dialogFolderBrowse;
        private FTM.UI.Common.ProjectNameTextBox projectNameTextBox;
        private System.Windows.Forms.Label projectLocationTextBox;
        public System.Windows.Forms.TextBox txtImportFile;
        public System.Windows.Forms.OpenFileDialog browseDialog;
        private System.Windows.Forms.Label labelImportProjectDivider;
        private FTM.UI.Common.ListItemLabel listItemLabel6;
    }
}
