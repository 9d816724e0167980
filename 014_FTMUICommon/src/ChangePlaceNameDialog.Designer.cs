using TaldaTor.Shared;
namespace FTM.UI.Common
{
    partial class ChangePlaceNameDialog
    {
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
            if (disposing && (components != null))
            {
                if (_hiddenMenu != null)
                {
                    _hiddenMenu.Cleanup();
                }

                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ChangePlaceNameDialog));
            this.radioButtonChangeAll = new System.Windows.Forms.RadioButton();
            this.radioButtonChangeInstance = new System.Windows.Forms.RadioButton();
            this.labelOldPlaceName = new System.Windows.Forms.Label();
            this.textBoxOldPlaceName = new System.Windows.Forms.TextBox();
            this.labelNewPlaceName = new System.Windows.Forms.Label();
            this.checkBoxAddDescription = new System.Windows.Forms.CheckBox();
            this.textBoxDescription = new System.Windows.Forms.TextBox();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.labelPlaceLinkCount = new System.Windows.Forms.Label();
            this.helpBtn = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.textBoxNewPlaceName = new FTM.UI.Common.PlaceAuthorityTextBox();
            this.SuspendLayout();
            // 
            // radioButtonChangeAll
            // 
            resources.ApplyResources(this.radioButtonChangeAll, "radioButtonChangeAll");
            this.radioButtonChangeAll.Name = "radioButtonChangeAll";
            this.radioButtonChangeAll.TabStop = true;
            this.radioButtonChangeAll.UseVisualStyleBackColor = true;
            this.radioButtonChangeAll.CheckedChanged += new System.EventHandler(this.radioButtonChangeAll_CheckedChanged);
            // 
            // radioButtonChangeInstance
            // 
            resources.ApplyResources(this.radioButtonChangeInstance, "radioButtonChangeInstance");
            this.radioButtonChangeInstance.Name = "radioButtonChangeInstance";
            this.radioButtonChangeInstance.TabStop = true;
            this.radioButtonChangeInstance.UseVisualStyleBackColor = true;
            // 
            // labelOldPlaceName
            // 
            resources.ApplyResources(this.labelOldPlaceName, "labelOldPlaceName");
            this.labelOldPlaceName.Name = "labelOldPlaceName";
            // 
            // textBoxOldPlaceName
            // 
            resources.ApplyResources(this.textBoxOldPlaceName, "textBoxOldPlaceName");
            this.textBoxOldPlaceName.Name = "textBoxOldPlaceName";
            this.textBoxOldPlaceName.ReadOnly = true;
            // 
            // labelNewPlaceName
            // 
            resources.ApplyResources(this.labelNewPlaceName, "labelNewPlaceName");
            this.labelNewPlaceName.Name = "labelNewPlaceName";
            // 
            // checkBoxAddDescription
            // 
            resources.ApplyResources(this.checkBoxAddDescription, "checkBoxAddDescription");
            this.checkBoxAddDescription.Name = "checkBoxAddDescription";
            this.checkBoxAddDescription.UseVisualStyleBackColor = true;
            this.checkBoxAddDescription.CheckedChanged += new System.EventHandler(this.checkBoxAddDescription_CheckedChanged);
            // 
            // textBoxDescription
            // 
            resources.ApplyResources(this.textBoxDescription, "textBoxDescription");
            this.textBoxDescription.Name = "textBoxDescription";
            this.textBoxDescription.TextChanged += new System.EventHandler(this.textBoxDescription_TextChanged);
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOk.Name = "btnOk";
            this.btnOk.UseVisualStyleBackColor = true;
            this.btnOk.Click += new System.EventHandler(this.btnOk_Click);
            // 
            // btnClose
            // 
            resources.ApplyResources(this.btnClose, "btnClose");
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Name = "btnClose";
            this.btnClose.UseVisualStyleBackColor = true;
            // 
            // labelPlaceLinkCount
            // 
            this.labelPlaceLinkCount.BackColor = System.Drawing.SystemColors.Info;
            resources.ApplyResources(this.labelPlaceLinkCount, "labelPlaceLinkCount");
            this.labelPlaceLinkCount.Name = "labelPlaceLinkCount";
            // 
            // helpBtn
            // 
            resources.ApplyResources(this.helpBtn, "helpBtn");
            this.helpBtn.Name = "helpBtn";
            this.helpBtn.UseVisualStyleBackColor = true;
            this.helpBtn.Click += new System.EventHandler(this.helpBtn_Click);
            // 
            // textBoxNewPlaceName
            // 
            this.textBoxNewPlaceName.AllowIgnore = true;
            this.textBoxNewPlaceName.AlwaysShowIcon = false;
            this.textBoxNewPlaceName.Initializing = false;
            resources.ApplyResources(this.textBoxNewPlaceName, "textBoxNewPlaceName");
            this.textBoxNewPlaceName.Name = "textBoxNewPlaceName";
            this.textBoxNewPlaceName.PlaceName = null;
            this.textBoxNewPlaceName.PlaceNameString = "";
            // 
            // ChangePlaceNameDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnClose;
            this.Controls.Add(this.helpBtn);
            this.Controls.Add(this.labelPlaceLinkCount);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.btnClose);
            this.Controls.Add(this.textBoxDescription);
            this.Controls.Add(this.checkBoxAddDescription);
            this.Controls.Add(this.textBoxNewPlaceName);
            this.Controls.Add(this.labelNewPlaceName);
            this.Controls.Add(this.textBoxOldPlaceName);
            this.Controls.Add(this.labelOldPlaceName);
            this.Controls.Add(this.radioButtonChangeInstance);
            this.Controls.Add(this.radioButtonChangeAll);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ChangePlaceNameDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.SizeGripStyle = System.Windows.Forms.SizeGripStyle.Hide;
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        /// <exclude />
        private System.Windows.Forms.RadioButton radioButtonChangeAll;
        /// <exclude />
        private System.Windows.Forms.RadioButton radioButtonChangeInstance;
        /// <exclude />
        private System.Windows.Forms.Label labelOldPlaceName;
        /// <exclude />
        private System.Windows.Forms.TextBox textBoxOldPlaceName;
        /// <exclude />
        private PlaceAuthorityTextBox textBoxNewPlaceName;
        /// <exclude />
        private System.Windows.Forms.Label labelNewPlaceName;
        /// <exclude />
        private System.Windows.Forms.CheckBox checkBoxAddDescription;
        /// <exclude />
        private System.Windows.Forms.TextBox textBoxDescription;
        /// <exclude />
        private System.Windows.Forms.Button btnOk;
        /// <exclude />
        private System.Windows.Forms.Button btnClose;
        /// <exclude />
        private System.Windows.Forms.Label labelPlaceLinkCount;
        /// <exclude />
        private System.Windows.Forms.Button helpBtn;
        /// <exclude />
        private System.Windows.Forms.HelpProvider helpProvider;
    }
}
