using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    partial class NameOptionsDialog
    {
        private IContainer components = null;
        private Button buttonOK;
        private Button buttonHelp;
        private Button buttonCancel;
        private CheckBox checkBoxUseAKAAdditionalEntry;
        private CheckBox checkBoxUseTitles;
        private CheckBox checkBoxUseMarriedName;
        private CheckBox checkBoxUseAKA;
        private HelpProvider helpProvider;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void ApplyHelpResources(ComponentResourceManager resources, Control control, string key)
        {
            helpProvider.SetHelpKeyword(control, resources.GetString(key + ".HelpKeyword"));
            helpProvider.SetHelpNavigator(control, (HelpNavigator)resources.GetObject(key + ".HelpNavigator"));
            helpProvider.SetHelpString(control, resources.GetString(key + ".HelpString"));
            helpProvider.SetShowHelp(control, (bool)resources.GetObject(key + ".ShowHelp"));
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(NameOptionsDialog));
            this.buttonOK = new Button();
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.checkBoxUseAKAAdditionalEntry = new CheckBox();
            this.checkBoxUseTitles = new CheckBox();
            this.checkBoxUseMarriedName = new CheckBox();
            this.checkBoxUseAKA = new CheckBox();
            this.helpProvider = new HelpProvider();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            ApplyHelpResources(resources, this.buttonOK, "buttonOK");
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            ApplyHelpResources(resources, this.buttonHelp, "buttonHelp");
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Name = "buttonCancel";
            ApplyHelpResources(resources, this.buttonCancel, "buttonCancel");
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseAKAAdditionalEntry
            // 
            resources.ApplyResources(this.checkBoxUseAKAAdditionalEntry, "checkBoxUseAKAAdditionalEntry");
            this.checkBoxUseAKAAdditionalEntry.Name = "checkBoxUseAKAAdditionalEntry";
            ApplyHelpResources(resources, this.checkBoxUseAKAAdditionalEntry, "checkBoxUseAKAAdditionalEntry");
            this.checkBoxUseAKAAdditionalEntry.UseVisualStyleBackColor = true;
            this.checkBoxUseAKAAdditionalEntry.CheckedChanged += new System.EventHandler(this.checkBoxUseAKAAdditionalEntry_CheckedChanged);
            // 
            // checkBoxUseTitles
            // 
            resources.ApplyResources(this.checkBoxUseTitles, "checkBoxUseTitles");
            this.checkBoxUseTitles.Name = "checkBoxUseTitles";
            ApplyHelpResources(resources, this.checkBoxUseTitles, "checkBoxUseTitles");
            this.checkBoxUseTitles.UseVisualStyleBackColor = true;
            this.checkBoxUseTitles.CheckedChanged += new System.EventHandler(this.checkBoxUseTitles_CheckedChanged);
            // 
            // checkBoxUseMarriedName
            // 
            resources.ApplyResources(this.checkBoxUseMarriedName, "checkBoxUseMarriedName");
            this.checkBoxUseMarriedName.Name = "checkBoxUseMarriedName";
            ApplyHelpResources(resources, this.checkBoxUseMarriedName, "checkBoxUseMarriedName");
            this.checkBoxUseMarriedName.UseVisualStyleBackColor = true;
            this.checkBoxUseMarriedName.CheckedChanged += new System.EventHandler(this.checkBoxUseMarriedName_CheckedChanged);
            // 
            // checkBoxUseAKA
            // 
            resources.ApplyResources(this.checkBoxUseAKA, "checkBoxUseAKA");
            this.checkBoxUseAKA.Name = "checkBoxUseAKA";
            ApplyHelpResources(resources, this.checkBoxUseAKA, "checkBoxUseAKA");
            this.checkBoxUseAKA.UseVisualStyleBackColor = true;
            this.checkBoxUseAKA.CheckedChanged += new System.EventHandler(this.checkBoxUseAKA_CheckedChanged);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // NameOptionsDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.checkBoxUseAKAAdditionalEntry);
            this.Controls.Add(this.checkBoxUseTitles);
            this.Controls.Add(this.checkBoxUseMarriedName);
            this.Controls.Add(this.checkBoxUseAKA);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NameOptionsDialog";
            ApplyHelpResources(resources, this, "$this");
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
