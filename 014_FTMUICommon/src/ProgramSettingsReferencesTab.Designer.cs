using System.Windows.Forms;

namespace FTM.UI.Common
{
    partial class ProgramSettingsReferencesTab
    {
        #region private stuff for standard programming

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramSettingsReferencesTab));
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.groupBoxMRN = new System.Windows.Forms.GroupBox();
            this.labelMRNPrefix = new System.Windows.Forms.Label();
            this.textBoxMRNSuffix = new System.Windows.Forms.TextBox();
            this.textBoxMRNPrefix = new System.Windows.Forms.TextBox();
            this.radioButtonMRNSuffix = new System.Windows.Forms.RadioButton();
            this.radioButtonMRNPrefix = new System.Windows.Forms.RadioButton();
            this.radioButtonMRNNumbers = new System.Windows.Forms.RadioButton();
            this.checkBoxUseMRN = new System.Windows.Forms.CheckBox();
            this.labelRNPrefix = new System.Windows.Forms.Label();
            this.textBoxRNSuffix = new System.Windows.Forms.TextBox();
            this.textBoxRNPrefix = new System.Windows.Forms.TextBox();
            this.radioButtonRNSuffix = new System.Windows.Forms.RadioButton();
            this.radioButtonRNPrefix = new System.Windows.Forms.RadioButton();
            this.radioButtonRNNumbers = new System.Windows.Forms.RadioButton();
            this.groupBoxRN = new System.Windows.Forms.GroupBox();
            this.checkBoxUseRN = new System.Windows.Forms.CheckBox();
            this.groupBoxMRN.SuspendLayout();
            this.groupBoxRN.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxMRN
            // 
            this.groupBoxMRN.Controls.Add(this.labelMRNPrefix);
            this.groupBoxMRN.Controls.Add(this.textBoxMRNSuffix);
            this.groupBoxMRN.Controls.Add(this.textBoxMRNPrefix);
            this.groupBoxMRN.Controls.Add(this.radioButtonMRNSuffix);
            this.groupBoxMRN.Controls.Add(this.radioButtonMRNPrefix);
            this.groupBoxMRN.Controls.Add(this.radioButtonMRNNumbers);
            this.groupBoxMRN.Controls.Add(this.checkBoxUseMRN);
            resources.ApplyResources(this.groupBoxMRN, "groupBoxMRN");
            this.groupBoxMRN.Name = "groupBoxMRN";
            this.helpProvider.SetShowHelp(this.groupBoxMRN, ((bool)(resources.GetObject("groupBoxMRN.ShowHelp"))));
            this.groupBoxMRN.TabStop = false;
            // 
            // labelMRNPrefix
            // 
            resources.ApplyResources(this.labelMRNPrefix, "labelMRNPrefix");
            this.labelMRNPrefix.Name = "labelMRNPrefix";
            // 
            // textBoxMRNSuffix
            // 
            resources.ApplyResources(this.textBoxMRNSuffix, "textBoxMRNSuffix");
            this.textBoxMRNSuffix.Name = "textBoxMRNSuffix";
            this.helpProvider.SetShowHelp(this.textBoxMRNSuffix, ((bool)(resources.GetObject("textBoxMRNSuffix.ShowHelp"))));
            this.textBoxMRNSuffix.TextChanged += new System.EventHandler(this.textBoxMRNSuffix_TextChanged);
            // 
            // textBoxMRNPrefix
            // 
            resources.ApplyResources(this.textBoxMRNPrefix, "textBoxMRNPrefix");
            this.textBoxMRNPrefix.Name = "textBoxMRNPrefix";
            this.textBoxMRNPrefix.TextChanged += new System.EventHandler(this.textBoxMRNPrefix_TextChanged);
            // 
            // radioButtonMRNSuffix
            // 
            resources.ApplyResources(this.radioButtonMRNSuffix, "radioButtonMRNSuffix");
            this.radioButtonMRNSuffix.Name = "radioButtonMRNSuffix";
            this.helpProvider.SetShowHelp(this.radioButtonMRNSuffix, ((bool)(resources.GetObject("radioButtonMRNSuffix.ShowHelp"))));
            this.radioButtonMRNSuffix.TabStop = true;
            this.radioButtonMRNSuffix.UseVisualStyleBackColor = true;
            this.radioButtonMRNSuffix.CheckedChanged += new System.EventHandler(this.radioButtonMRNSuffix_CheckedChanged);
            // 
            // radioButtonMRNPrefix
            // 
            resources.ApplyResources(this.radioButtonMRNPrefix, "radioButtonMRNPrefix");
            this.radioButtonMRNPrefix.Name = "radioButtonMRNPrefix";
            this.helpProvider.SetShowHelp(this.radioButtonMRNPrefix, ((bool)(resources.GetObject("radioButtonMRNPrefix.ShowHelp"))));
            this.radioButtonMRNPrefix.TabStop = true;
            this.radioButtonMRNPrefix.UseVisualStyleBackColor = true;
            this.radioButtonMRNPrefix.CheckedChanged += new System.EventHandler(this.radioButtonMRNPrefix_CheckedChanged);
            // 
            // radioButtonMRNNumbers
            // 
            resources.ApplyResources(this.radioButtonMRNNumbers, "radioButtonMRNNumbers");
            this.radioButtonMRNNumbers.Name = "radioButtonMRNNumbers";
            this.radioButtonMRNNumbers.TabStop = true;
            this.radioButtonMRNNumbers.UseVisualStyleBackColor = true;
            this.radioButtonMRNNumbers.CheckedChanged += new System.EventHandler(this.radioButtonMRNNumbers_CheckedChanged);
            // 
            // checkBoxUseMRN
            // 
            resources.ApplyResources(this.checkBoxUseMRN, "checkBoxUseMRN");
            this.checkBoxUseMRN.Name = "checkBoxUseMRN";
            this.helpProvider.SetShowHelp(this.checkBoxUseMRN, ((bool)(resources.GetObject("checkBoxUseMRN.ShowHelp"))));
            this.checkBoxUseMRN.UseVisualStyleBackColor = true;
            this.checkBoxUseMRN.CheckedChanged += new System.EventHandler(this.checkBoxUseMRN_CheckedChanged);
            // 
            // labelRNPrefix
            // 
            resources.ApplyResources(this.labelRNPrefix, "labelRNPrefix");
            this.labelRNPrefix.Name = "labelRNPrefix";
            this.helpProvider.SetShowHelp(this.labelRNPrefix, ((bool)(resources.GetObject("labelRNPrefix.ShowHelp"))));
            // 
            // textBoxRNSuffix
            // 
            resources.ApplyResources(this.textBoxRNSuffix, "textBoxRNSuffix");
            this.textBoxRNSuffix.Name = "textBoxRNSuffix";
            this.helpProvider.SetShowHelp(this.textBoxRNSuffix, ((bool)(resources.GetObject("textBoxRNSuffix.ShowHelp"))));
            this.textBoxRNSuffix.TextChanged += new System.EventHandler(this.textBoxRNSuffix_TextChanged);
            // 
            // textBoxRNPrefix
            // 
            resources.ApplyResources(this.textBoxRNPrefix, "textBoxRNPrefix");
            this.textBoxRNPrefix.Name = "textBoxRNPrefix";
            this.helpProvider.SetShowHelp(this.textBoxRNPrefix, ((bool)(resources.GetObject("textBoxRNPrefix.ShowHelp"))));
            this.textBoxRNPrefix.TextChanged += new System.EventHandler(this.textBoxRNPrefix_TextChanged);
            // 
            // radioButtonRNSuffix
            // 
            resources.ApplyResources(this.radioButtonRNSuffix, "radioButtonRNSuffix");
            this.radioButtonRNSuffix.Name = "radioButtonRNSuffix";
            this.helpProvider.SetShowHelp(this.radioButtonRNSuffix, ((bool)(resources.GetObject("radioButtonRNSuffix.ShowHelp"))));
            this.radioButtonRNSuffix.TabStop = true;
            this.radioButtonRNSuffix.UseVisualStyleBackColor = true;
            this.radioButtonRNSuffix.CheckedChanged += new System.EventHandler(this.radioButtonRNSuffix_CheckedChanged);
            // 
            // radioButtonRNPrefix
            // 
            resources.ApplyResources(this.radioButtonRNPrefix, "radioButtonRNPrefix");
            this.radioButtonRNPrefix.Name = "radioButtonRNPrefix";
            this.helpProvider.SetShowHelp(this.radioButtonRNPrefix, ((bool)(resources.GetObject("radioButtonRNPrefix.ShowHelp"))));
            this.radioButtonRNPrefix.TabStop = true;
            this.radioButtonRNPrefix.UseVisualStyleBackColor = true;
            this.radioButtonRNPrefix.CheckedChanged += new System.EventHandler(this.radioButtonRNPrefix_CheckedChanged);
            // 
            // radioButtonRNNumbers
            // 
            resources.ApplyResources(this.radioButtonRNNumbers, "radioButtonRNNumbers");
            this.radioButtonRNNumbers.Name = "radioButtonRNNumbers";
            this.helpProvider.SetShowHelp(this.radioButtonRNNumbers, ((bool)(resources.GetObject("radioButtonRNNumbers.ShowHelp"))));
            this.radioButtonRNNumbers.TabStop = true;
            this.radioButtonRNNumbers.UseVisualStyleBackColor = true;
            this.radioButtonRNNumbers.CheckedChanged += new System.EventHandler(this.radioButtonRNNumbers_CheckedChanged);
            // 
            // groupBoxRN
            // 
            this.groupBoxRN.Controls.Add(this.labelRNPrefix);
            this.groupBoxRN.Controls.Add(this.textBoxRNSuffix);
            this.groupBoxRN.Controls.Add(this.textBoxRNPrefix);
            this.groupBoxRN.Controls.Add(this.radioButtonRNSuffix);
            this.groupBoxRN.Controls.Add(this.radioButtonRNPrefix);
            this.groupBoxRN.Controls.Add(this.radioButtonRNNumbers);
            this.groupBoxRN.Controls.Add(this.checkBoxUseRN);
            resources.ApplyResources(this.groupBoxRN, "groupBoxRN");
            this.groupBoxRN.Name = "groupBoxRN";
            this.groupBoxRN.TabStop = false;
            // 
            // checkBoxUseRN
            // 
            resources.ApplyResources(this.checkBoxUseRN, "checkBoxUseRN");
            this.checkBoxUseRN.Name = "checkBoxUseRN";
            this.checkBoxUseRN.UseVisualStyleBackColor = true;
            this.checkBoxUseRN.CheckedChanged += new System.EventHandler(this.checkBoxUseRN_CheckedChanged);
            // 
            // ProgramSettingsReferencesTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxRN);
            this.Controls.Add(this.groupBoxMRN);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ProgramSettingsReferencesTab";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.groupBoxMRN.ResumeLayout(false);
            this.groupBoxMRN.PerformLayout();
            this.groupBoxRN.ResumeLayout(false);
            this.groupBoxRN.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.GroupBox groupBoxRN;
        private System.Windows.Forms.GroupBox groupBoxMRN;
        private CheckBox checkBoxUseRN;
        private CheckBox checkBoxUseMRN;
        private TextBox textBoxMRNSuffix;
        private TextBox textBoxMRNPrefix;
        private RadioButton radioButtonMRNSuffix;
        private RadioButton radioButtonMRNPrefix;
        private RadioButton radioButtonMRNNumbers;
        private Label labelMRNPrefix;
        private Label labelRNPrefix;
        private TextBox textBoxRNSuffix;
        private TextBox textBoxRNPrefix;
        private RadioButton radioButtonRNSuffix;
        private RadioButton radioButtonRNPrefix;
        private RadioButton radioButtonRNNumbers;
    }
}
