namespace FTM.UI.Common {
    partial class PlaceNameInputDialog {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button btnIgnore;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.PictureBox statusIcon;
        private MultiLineLabel statusText;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.ListBox listBoxPlaceNames;
        private System.Windows.Forms.Button buttonSearch;
        private System.Windows.Forms.TextBox textBoxPlaceName;
        private System.Windows.Forms.Label labelPlaceName;
        private System.Windows.Forms.Button buttonAccept;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelMore1;
        private System.Windows.Forms.Label labelPlaceNameDetail;
        private System.Windows.Forms.TextBox textBoxPlaceNameDetail;
        private System.Windows.Forms.Button buttonUp;
        private System.Windows.Forms.Button buttonDown;
        private System.Windows.Forms.ToolTip toolTip1;

        protected override void Dispose(bool disposing) {
            if (disposing && components != null) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaceNameInputDialog));
            this.btnIgnore = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.buttonSearch = new System.Windows.Forms.Button();
            this.textBoxPlaceName = new System.Windows.Forms.TextBox();
            this.labelPlaceName = new System.Windows.Forms.Label();
            this.statusIcon = new System.Windows.Forms.PictureBox();
            this.btnHelp = new System.Windows.Forms.Button();
            this.listBoxPlaceNames = new System.Windows.Forms.ListBox();
            this.buttonAccept = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.label1 = new System.Windows.Forms.Label();
            this.buttonUp = new System.Windows.Forms.Button();
            this.buttonDown = new System.Windows.Forms.Button();
            this.labelMore1 = new System.Windows.Forms.Label();
            this.labelPlaceNameDetail = new System.Windows.Forms.Label();
            this.textBoxPlaceNameDetail = new System.Windows.Forms.TextBox();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.statusText = new MultiLineLabel();
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).BeginInit();
            this.SuspendLayout();
            // 
            // btnIgnore
            // 
            resources.ApplyResources(this.btnIgnore, "btnIgnore");
            this.btnIgnore.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpKeyword(this.btnIgnore, resources.GetString("btnIgnore.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnIgnore, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnIgnore.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnIgnore, resources.GetString("btnIgnore.HelpString"));
            this.btnIgnore.Name = "btnIgnore";
            this.helpProvider.SetShowHelp(this.btnIgnore, ((bool)(resources.GetObject("btnIgnore.ShowHelp"))));
            this.toolTip1.SetToolTip(this.btnIgnore, resources.GetString("btnIgnore.ToolTip"));
            this.btnIgnore.UseVisualStyleBackColor = true;
            this.btnIgnore.Click += new System.EventHandler(this.btnIgnore_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.btnCancel, resources.GetString("btnCancel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnCancel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnCancel, resources.GetString("btnCancel.HelpString"));
            this.btnCancel.Name = "btnCancel";
            this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.toolTip1.SetToolTip(this.btnCancel, resources.GetString("btnCancel.ToolTip"));
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // buttonSearch
            // 
            resources.ApplyResources(this.buttonSearch, "buttonSearch");
            this.helpProvider.SetHelpKeyword(this.buttonSearch, resources.GetString("buttonSearch.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonSearch, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonSearch.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonSearch, resources.GetString("buttonSearch.HelpString"));
            this.buttonSearch.Name = "buttonSearch";
            this.helpProvider.SetShowHelp(this.buttonSearch, ((bool)(resources.GetObject("buttonSearch.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonSearch, resources.GetString("buttonSearch.ToolTip"));
            this.buttonSearch.UseVisualStyleBackColor = true;
            this.buttonSearch.Click += new System.EventHandler(this.buttonSearch_Click);
            // 
            // textBoxPlaceName
            // 
            resources.ApplyResources(this.textBoxPlaceName, "textBoxPlaceName");
            this.helpProvider.SetHelpKeyword(this.textBoxPlaceName, resources.GetString("textBoxPlaceName.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.textBoxPlaceName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPlaceName.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.textBoxPlaceName, resources.GetString("textBoxPlaceName.HelpString"));
            this.textBoxPlaceName.Name = "textBoxPlaceName";
            this.helpProvider.SetShowHelp(this.textBoxPlaceName, ((bool)(resources.GetObject("textBoxPlaceName.ShowHelp"))));
            this.toolTip1.SetToolTip(this.textBoxPlaceName, resources.GetString("textBoxPlaceName.ToolTip"));
            this.textBoxPlaceName.TextChanged += new System.EventHandler(this.textBoxPlaceName_TextChanged);
            this.textBoxPlaceName.KeyDown += new System.Windows.Forms.KeyEventHandler(this.textBoxPlaceName_KeyDown);
            // 
            // labelPlaceName
            // 
            resources.ApplyResources(this.labelPlaceName, "labelPlaceName");
            this.helpProvider.SetHelpKeyword(this.labelPlaceName, resources.GetString("labelPlaceName.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelPlaceName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelPlaceName.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelPlaceName, resources.GetString("labelPlaceName.HelpString"));
            this.labelPlaceName.Name = "labelPlaceName";
            this.helpProvider.SetShowHelp(this.labelPlaceName, ((bool)(resources.GetObject("labelPlaceName.ShowHelp"))));
            this.toolTip1.SetToolTip(this.labelPlaceName, resources.GetString("labelPlaceName.ToolTip"));
            // 
            // statusIcon
            // 
            resources.ApplyResources(this.statusIcon, "statusIcon");
            this.helpProvider.SetHelpKeyword(this.statusIcon, resources.GetString("statusIcon.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.statusIcon, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusIcon.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.statusIcon, resources.GetString("statusIcon.HelpString"));
            this.statusIcon.Name = "statusIcon";
            this.helpProvider.SetShowHelp(this.statusIcon, ((bool)(resources.GetObject("statusIcon.ShowHelp"))));
            this.statusIcon.TabStop = false;
            this.toolTip1.SetToolTip(this.statusIcon, resources.GetString("statusIcon.ToolTip"));
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.helpProvider.SetHelpKeyword(this.btnHelp, resources.GetString("btnHelp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHelp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnHelp, resources.GetString("btnHelp.HelpString"));
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.toolTip1.SetToolTip(this.btnHelp, resources.GetString("btnHelp.ToolTip"));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // listBoxPlaceNames
            // 
            resources.ApplyResources(this.listBoxPlaceNames, "listBoxPlaceNames");
            this.listBoxPlaceNames.FormattingEnabled = true;
            this.helpProvider.SetHelpKeyword(this.listBoxPlaceNames, resources.GetString("listBoxPlaceNames.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.listBoxPlaceNames, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("listBoxPlaceNames.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.listBoxPlaceNames, resources.GetString("listBoxPlaceNames.HelpString"));
            this.listBoxPlaceNames.Name = "listBoxPlaceNames";
            this.helpProvider.SetShowHelp(this.listBoxPlaceNames, ((bool)(resources.GetObject("listBoxPlaceNames.ShowHelp"))));
            this.listBoxPlaceNames.Sorted = true;
            this.toolTip1.SetToolTip(this.listBoxPlaceNames, resources.GetString("listBoxPlaceNames.ToolTip"));
            this.listBoxPlaceNames.SelectedIndexChanged += new System.EventHandler(this.listBoxPlaceNames_SelectedIndexChanged);
            this.listBoxPlaceNames.KeyDown += new System.Windows.Forms.KeyEventHandler(this.listBoxPlaceNames_KeyDown);
            this.listBoxPlaceNames.MouseDoubleClick += new System.Windows.Forms.MouseEventHandler(this.listBoxPlaceNames_MouseDoubleClick);
            // 
            // buttonAccept
            // 
            resources.ApplyResources(this.buttonAccept, "buttonAccept");
            this.buttonAccept.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpKeyword(this.buttonAccept, resources.GetString("buttonAccept.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonAccept, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonAccept.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonAccept, resources.GetString("buttonAccept.HelpString"));
            this.buttonAccept.Name = "buttonAccept";
            this.helpProvider.SetShowHelp(this.buttonAccept, ((bool)(resources.GetObject("buttonAccept.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonAccept, resources.GetString("buttonAccept.ToolTip"));
            this.buttonAccept.UseVisualStyleBackColor = true;
            this.buttonAccept.Click += new System.EventHandler(this.buttonAccept_Click);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.helpProvider.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            this.toolTip1.SetToolTip(this.label1, resources.GetString("label1.ToolTip"));
            // 
            // buttonUp
            // 
            resources.ApplyResources(this.buttonUp, "buttonUp");
            this.helpProvider.SetHelpKeyword(this.buttonUp, resources.GetString("buttonUp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonUp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonUp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonUp, resources.GetString("buttonUp.HelpString"));
            this.buttonUp.Name = "buttonUp";
            this.helpProvider.SetShowHelp(this.buttonUp, ((bool)(resources.GetObject("buttonUp.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonUp, resources.GetString("buttonUp.ToolTip"));
            this.buttonUp.UseVisualStyleBackColor = true;
            this.buttonUp.Click += new System.EventHandler(this.buttonUp_Click);
            // 
            // buttonDown
            // 
            resources.ApplyResources(this.buttonDown, "buttonDown");
            this.helpProvider.SetHelpKeyword(this.buttonDown, resources.GetString("buttonDown.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonDown, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonDown.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonDown, resources.GetString("buttonDown.HelpString"));
            this.buttonDown.Name = "buttonDown";
            this.helpProvider.SetShowHelp(this.buttonDown, ((bool)(resources.GetObject("buttonDown.ShowHelp"))));
            this.toolTip1.SetToolTip(this.buttonDown, resources.GetString("buttonDown.ToolTip"));
            this.buttonDown.UseVisualStyleBackColor = true;
            this.buttonDown.Click += new System.EventHandler(this.buttonDown_Click);
            // 
            // labelMore1
            // 
            resources.ApplyResources(this.labelMore1, "labelMore1");
            this.helpProvider.SetHelpKeyword(this.labelMore1, resources.GetString("labelMore1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelMore1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelMore1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelMore1, resources.GetString("labelMore1.HelpString"));
            this.labelMore1.Name = "labelMore1";
            this.helpProvider.SetShowHelp(this.labelMore1, ((bool)(resources.GetObject("labelMore1.ShowHelp"))));
            this.toolTip1.SetToolTip(this.labelMore1, resources.GetString("labelMore1.ToolTip"));
            // 
            // labelPlaceNameDetail
            // 
            resources.ApplyResources(this.labelPlaceNameDetail, "labelPlaceNameDetail");
            this.helpProvider.SetHelpKeyword(this.labelPlaceNameDetail, resources.GetString("labelPlaceNameDetail.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.labelPlaceNameDetail, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("labelPlaceNameDetail.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.labelPlaceNameDetail, resources.GetString("labelPlaceNameDetail.HelpString"));
            this.labelPlaceNameDetail.Name = "labelPlaceNameDetail";
            this.helpProvider.SetShowHelp(this.labelPlaceNameDetail, ((bool)(resources.GetObject("labelPlaceNameDetail.ShowHelp"))));
            this.toolTip1.SetToolTip(this.labelPlaceNameDetail, resources.GetString("labelPlaceNameDetail.ToolTip"));
            // 
            // textBoxPlaceNameDetail
            // 
            resources.ApplyResources(this.textBoxPlaceNameDetail, "textBoxPlaceNameDetail");
            this.helpProvider.SetHelpKeyword(this.textBoxPlaceNameDetail, resources.GetString("textBoxPlaceNameDetail.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.textBoxPlaceNameDetail, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("textBoxPlaceNameDetail.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.textBoxPlaceNameDetail, resources.GetString("textBoxPlaceNameDetail.HelpString"));
            this.textBoxPlaceNameDetail.Name = "textBoxPlaceNameDetail";
            this.helpProvider.SetShowHelp(this.textBoxPlaceNameDetail, ((bool)(resources.GetObject("textBoxPlaceNameDetail.ShowHelp"))));
            this.toolTip1.SetToolTip(this.textBoxPlaceNameDetail, resources.GetString("textBoxPlaceNameDetail.ToolTip"));
            this.textBoxPlaceNameDetail.TextChanged += new System.EventHandler(this.textBoxPlaceName_TextChanged);
            // 
            // statusText
            // 
            resources.ApplyResources(this.statusText, "statusText");
            this.helpProvider.SetHelpKeyword(this.statusText, resources.GetString("statusText.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.statusText, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("statusText.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.statusText, resources.GetString("statusText.HelpString"));
            this.statusText.Name = "statusText";
            this.helpProvider.SetShowHelp(this.statusText, ((bool)(resources.GetObject("statusText.ShowHelp"))));
            this.statusText.TabStop = false;
            this.toolTip1.SetToolTip(this.statusText, resources.GetString("statusText.ToolTip"));
            // 
            // PlaceNameInputDialog
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.buttonAccept);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnIgnore);
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.buttonUp);
            this.Controls.Add(this.listBoxPlaceNames);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.buttonDown);
            this.Controls.Add(this.buttonSearch);
            this.Controls.Add(this.textBoxPlaceName);
            this.Controls.Add(this.statusIcon);
            this.Controls.Add(this.statusText);
            this.Controls.Add(this.labelPlaceName);
            this.Controls.Add(this.labelMore1);
            this.Controls.Add(this.labelPlaceNameDetail);
            this.Controls.Add(this.textBoxPlaceNameDetail);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "PlaceNameInputDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.toolTip1.SetToolTip(this, resources.GetString("$this.ToolTip"));
            ((System.ComponentModel.ISupportInitialize)(this.statusIcon)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
