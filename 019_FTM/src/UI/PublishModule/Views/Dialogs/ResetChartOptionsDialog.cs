/*
 * Lets the user pick whether chart options reset to saved or factory settings from a two-entry
 * drop-down list, and reports the pick as a SettingsSelection.
 */
namespace FTM.UI.PublishModule.Views.Dialogs
{
    using System.ComponentModel;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public class ResetChartOptionsDialog : Form
    {
        private IContainer components;
        private ComboBox comboBoxSettingsSelector;
        private Button buttonApply;
        private Button buttonCancel;

        public ResetChartOptionsDialog()
        {
            this.InitializeComponent();
            // Preselects the first entry, so a dialog accepted without changes reports
            // SAVED_SETTINGS.
            this.comboBoxSettingsSelector.SelectedIndex = 0;
        }

        public SettingsSelection SettingsSelected()
        {
            SettingsSelection selection = SettingsSelection.SAVED_SETTINGS;
            // Index 1 maps to FACTORY_SETTINGS. Any other index, including 0, gives
            // SAVED_SETTINGS.
            if (this.comboBoxSettingsSelector.SelectedIndex == 1)
            {
                selection = SettingsSelection.FACTORY_SETTINGS;
            }
            return selection;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(ResetChartOptionsDialog));
            this.comboBoxSettingsSelector = new ComboBox();
            this.buttonApply = new Button();
            this.buttonCancel = new Button();
            base.SuspendLayout();
            this.comboBoxSettingsSelector.DropDownStyle = ComboBoxStyle.DropDownList;
            this.comboBoxSettingsSelector.FormattingEnabled = true;
            this.comboBoxSettingsSelector.Items.AddRange(new object[] { resources.GetString("comboBoxSettingsSelector.Items"), resources.GetString("comboBoxSettingsSelector.Items1") });
            resources.ApplyResources(this.comboBoxSettingsSelector, "comboBoxSettingsSelector");
            this.comboBoxSettingsSelector.Name = "comboBoxSettingsSelector";
            this.buttonApply.DialogResult = DialogResult.OK;
            resources.ApplyResources(this.buttonApply, "buttonApply");
            this.buttonApply.Name = "buttonApply";
            this.buttonApply.UseVisualStyleBackColor = true;
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.AcceptButton = this.buttonApply;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            base.Controls.Add(this.buttonCancel);
            base.Controls.Add(this.buttonApply);
            base.Controls.Add(this.comboBoxSettingsSelector);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            base.Name = "ResetChartOptionsDialog";
            base.ShowIcon = false;
            base.ShowInTaskbar = false;
            base.ResumeLayout(false);
        }

        public enum SettingsSelection
        {
            SAVED_SETTINGS,
            FACTORY_SETTINGS
        }
    }
}
