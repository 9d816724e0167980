/*
 * Lets the user either save the current chart options as a custom template file or take the
 * preferred option, and reports the outcome through DialogResult. OK runs SaveFileOrCloseDialog.
 * With the custom option it asks for a .ftmt path and writes the options' template XML there; with
 * the preferred option it just closes with OK.
 */
namespace FTM.UI.PublishModule.Views.Dialogs
{
    using FTM.Shared;
    using FTM.UI.PublishModule.Models.ChartOptions;
    using System;
    using System.ComponentModel;
    using System.IO;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public class SaveChartSettingsDialog : Form
    {
        /// <summary>
        /// Source of the template XML; it must be set through the public constructor or
        /// ChartOptions before a custom save.
        /// </summary>
        private BasicChartOptions chartOptions;
        private IContainer components;
        private Button buttonCancel;
        private Button buttonOK;
        private HelpProvider helpProvider;
        private SaveFileDialog saveFileDialog1;
        private RadioButton radioButtonCustom;
        private RadioButton radioButtonPreferred;
        private GroupBox groupBox1;
        private Button buttonHelp;

        protected SaveChartSettingsDialog()
        {
            this.InitializeComponent();
            this.helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        public SaveChartSettingsDialog(BasicChartOptions chartOptions) : this()
        {
            this.chartOptions = chartOptions;
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool flag = base.ProcessCmdKey(ref msg, keyData);
            if (keyData == Keys.F1)
            {
                this.buttonHelp_Click(null, null);
                flag = true;
            }
            return flag;
        }

        public BasicChartOptions ChartOptions
        {
            set
            {
                this.chartOptions = value;
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            this.SaveFileOrCloseDialog();
        }

        /// <summary>
        /// buttonOK carries no DialogResult of its own, so the form stays open unless this method
        /// closes it. The custom option is checked by default. Start-folder precedence is
        /// ProjectFolder, replaced by UserTemplateFolder if that directory exists, then replaced by
        /// the remembered UserTemplateDirectory if it is non-empty and exists. For example, with
        /// both folders present, the remembered directory wins.
        /// </summary>
        private void SaveFileOrCloseDialog()
        {
            if (this.radioButtonCustom.Checked)
            {
                this.saveFileDialog1.CreatePrompt = false;
                this.saveFileDialog1.AddExtension = true;
                this.saveFileDialog1.DefaultExt = ".ftmt";
                this.saveFileDialog1.Filter = "FTM Template Files|*.ftmt";
                string projectFolder = Settings.Default.ProjectFolder;
                if (Directory.Exists(Settings.Default.UserTemplateFolder))
                {
                    projectFolder = Settings.Default.UserTemplateFolder;
                }
                if ((!string.IsNullOrEmpty(Properties.Settings.Default.UserTemplateDirectory) && Directory.Exists(Properties.Settings.Default.UserTemplateDirectory)))
                {
                    projectFolder = Properties.Settings.Default.UserTemplateDirectory;
                }
                this.saveFileDialog1.InitialDirectory = projectFolder;
                // Cancelling the file dialog leaves this dialog open. Otherwise the chosen file's
                // folder is remembered for the next save.
                if (this.saveFileDialog1.ShowDialog() != DialogResult.Cancel)
                {
                    Properties.Settings.Default.UserTemplateDirectory = Path.GetDirectoryName(this.saveFileDialog1.FileName);
                    Stream stream;
                    if ((stream = this.saveFileDialog1.OpenFile()) != null)
                    {
                        // The file is written only when OpenFile returns a stream; closing the
                        // writer flushes the XML.
                        StreamWriter writer = new StreamWriter(stream);
                        writer.Write(this.chartOptions.GetSettingsTemplateXML());
                        writer.Close();
                        stream.Close();
                    }
                    // After a custom save the caller receives Cancel, so OK is reported only for
                    // the preferred option.
                    base.Close();
                    this.DialogResult = DialogResult.Cancel;
                }
            }
            else
            {
                base.Close();
                this.DialogResult = DialogResult.OK;
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        protected override void Dispose(bool disposing)
        {
            if ((disposing && (this.components != null)))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(SaveChartSettingsDialog));
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.helpProvider = new HelpProvider();
            this.radioButtonCustom = new RadioButton();
            this.radioButtonPreferred = new RadioButton();
            this.saveFileDialog1 = new SaveFileDialog();
            this.groupBox1 = new GroupBox();
            this.buttonHelp = new Button();
            this.groupBox1.SuspendLayout();
            base.SuspendLayout();
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            resources.ApplyResources(this.radioButtonCustom, "radioButtonCustom");
            this.radioButtonCustom.Checked = true;
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.TabStop = true;
            this.radioButtonCustom.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.radioButtonPreferred, "radioButtonPreferred");
            this.radioButtonPreferred.Name = "radioButtonPreferred";
            this.radioButtonPreferred.UseVisualStyleBackColor = true;
            this.groupBox1.Controls.Add(this.radioButtonCustom);
            this.groupBox1.Controls.Add(this.radioButtonPreferred);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            base.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.CancelButton = this.buttonCancel;
            base.Controls.Add(this.buttonHelp);
            base.Controls.Add(this.groupBox1);
            base.Controls.Add(this.buttonOK);
            base.Controls.Add(this.buttonCancel);
            base.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, (HelpNavigator)resources.GetObject("$this.HelpNavigator"));
            base.MaximizeBox = false;
            base.MinimizeBox = false;
            base.Name = "SaveChartSettingsDialog";
            this.helpProvider.SetShowHelp(this, (bool)resources.GetObject("$this.ShowHelp"));
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            base.ResumeLayout(false);
        }
    }
}
