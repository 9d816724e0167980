/*
 * Lets the user choose where new chart options come from: a saved template file, the preferred
 * settings, or the factory settings. The choice is applied to the BasicChartOptions passed to the
 * constructor. For a template, the OK handler opens a file chooser and reads the whole file. It
 * then repairs or removes a background image reference that no longer exists on disk and passes
 * the resulting XML to the options. Repairs are written back to the template file. The preferred
 * and factory paths and a processed template end with OK, while load errors and a cancelled
 * chooser leave the dialog open.
 */
namespace FTM.UI.PublishModule.Views.Dialogs
{
    using FTM.Charting.Shared.Utilities;
    using FTM.Shared.XmlUtil;
    using FTM.UI.PublishModule.Models.ChartOptions;
    using FTM.UI.PublishModule.Properties;
    using System;
    using System.ComponentModel;
    using System.Drawing;
    using System.IO;
    using System.Windows.Forms;

    [ToolboxItem(false)]
    public class UseChartSettingsDialog : Form
    {
        protected BasicChartOptions chartOptions;
        private IContainer components;
        private Button buttonOK;
        private Button buttonCancel;
        private RadioButton radioButtonDefault;
        private RadioButton radioButtonCustom;
        private RadioButton radioButtonPreferred;
        private OpenFileDialog openFileDialog1;
        private GroupBox groupBox1;
        private Button buttonHelp;
        private HelpProvider helpProvider;

        /// <summary>
        /// Builds the controls and points help at the help file. The public constructor chains here
        /// before storing the options.
        /// </summary>
        protected UseChartSettingsDialog()
        {
            this.InitializeComponent();
            this.helpProvider.HelpNamespace = Shared.Utils.GetHelpFilePath();
        }

        public UseChartSettingsDialog(BasicChartOptions chartOptions) : this()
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
            get
            {
                return this.chartOptions;
            }
        }

        /// <summary>
        /// The custom template button is tested first, then preferred, and anything else falls
        /// through to factory settings.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.radioButtonCustom.Checked)
            {
                this.openFileDialog1.Filter = "FTM template files (*.ftmt)|*.ftmt";
                this.openFileDialog1.FileName = string.Empty;
                // Start folder precedence: the project folder is replaced by the user template
                // folder if that exists. Both are replaced by the last folder a template was
                // picked from, if that is set and present. For example, if only the user template
                // folder exists, the chooser opens there.
                string userTemplateFolder = Shared.Settings.Default.ProjectFolder;
                if (System.IO.Directory.Exists(Shared.Settings.Default.UserTemplateFolder))
                {
                    userTemplateFolder = Shared.Settings.Default.UserTemplateFolder;
                }
                if (!string.IsNullOrEmpty(Properties.Settings.Default.UserTemplateDirectory) && System.IO.Directory.Exists(Properties.Settings.Default.UserTemplateDirectory))
                {
                    userTemplateFolder = Properties.Settings.Default.UserTemplateDirectory;
                }
                this.openFileDialog1.InitialDirectory = userTemplateFolder;
                if (this.openFileDialog1.ShowDialog() == DialogResult.OK)
                {
                    // The chosen folder is remembered before reading, so it is kept even if
                    // loading the template fails.
                    Properties.Settings.Default.UserTemplateDirectory = Path.GetDirectoryName(this.openFileDialog1.FileName);
                    try
                    {
                        Stream stream;
                        if ((stream = this.openFileDialog1.OpenFile()) != null)
                        {
                            StreamReader streamReader = new StreamReader(stream);
                            string settingsXML = streamReader.ReadToEnd();
                            streamReader.Close();
                            stream.Close();
                            // The selected file's path is passed so that background image fixes
                            // can be saved back into it.
                            settingsXML = this.CheckBackgroundImages(settingsXML, this.openFileDialog1.FileNames[0]);
                            this.SetupChartOptions(settingsXML);
                        }
                        // This is also reached when OpenFile returns null. In that case no
                        // settings are applied, but the dialog still ends with OK.
                        base.Close();
                        base.DialogResult = DialogResult.OK;
                    }
                    catch (UnauthorizedAccessException)
                    {
                        // Access errors get their own message, and the dialog stays open for
                        // another try.
                        string caption = Properties.Resources.FileAccessError;
                        MessageBox.Show(string.Format(Properties.Resources.ProcessingErrorNotice, openFileDialog1.FileName, Environment.NewLine), caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                    catch
                    {
                        // Any other failure, including one from CheckBackgroundImages or
                        // ApplySettingsTemplate, shows a general processing error.
                        string caption = Properties.Resources.FileProcessingError;
                        MessageBox.Show(string.Format(Properties.Resources.ProcessingErrorNotice2, openFileDialog1.FileName), caption, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                    }
                }
                // Cancelling the file chooser returns here without closing the dialog.
                return;
            }
            if (this.radioButtonPreferred.Checked)
            {
                // SuppressPublication is forced true for the reset and then restored to its
                // earlier value, so the reset always runs suppressed whatever state the options
                // were in.
                bool suppressPublication = this.chartOptions.SuppressPublication;
                this.chartOptions.SuppressPublication = true;
                this.chartOptions.ResetToPreferredSettings();
                this.chartOptions.SuppressPublication = suppressPublication;
                base.Close();
                base.DialogResult = DialogResult.OK;
                return;
            }
            // Default path: the same suppression bracket is placed around the factory reset.
            bool suppressPublication2 = this.chartOptions.SuppressPublication;
            this.chartOptions.SuppressPublication = true;
            this.chartOptions.ResetToFactorySettings();
            this.chartOptions.SuppressPublication = suppressPublication2;
            base.Close();
            base.DialogResult = DialogResult.OK;
        }

        /// <summary>
        /// Checks the background image path stored in the template XML and tries to resolve it when
        /// the file is missing. It first searches for the file by name, then offers to let the user
        /// browse, and failing that offers to remove the background. A missing or empty FileName
        /// node, or a file that exists, returns the input unchanged. If the user declines both
        /// prompts, the XML and the file are also left as they were.
        /// </summary>
        private string CheckBackgroundImages(string settingsXML, string currentXMLFilePath)
        {
            XmlDocUtil xmlDocUtil = new XmlDocUtil(settingsXML);
            string text;
            if (xmlDocUtil.GetXMLNodeValue("ChartSettingsTemplate/ChartOptions/BackgroundImageMetaData/ImageGadgetMetaData/FileName", out text) && !string.IsNullOrEmpty(text))
            {
                // The stored value is XML-encoded, so it is decoded before the file system checks.
                // Any new value is encoded again when written back.
                text = XmlDocUtil.DecodeXML(text);
                bool flag = false;
                if (!File.Exists(text))
                {
                    string fileName = Path.GetFileName(text);
                    // Searches by bare file name, because the stored folder no longer holds the
                    // file.
                    FileInfo fileInfo = Charting.Shared.Gadgets.ImageGadget.FindMissingFile(fileName);
                    if (fileInfo != null)
                    {
                        text = fileInfo.FullName;
                        flag = true;
                    }
                    else
                    {
                        string messageText = string.Format(Properties.Resources.UnableToFindImage, fileName);
                        string caption = global::FTM.Shared.GlobalStrings.FileNotFound;
                        if (MessageBox.Show(messageText, caption, MessageBoxButtons.YesNo, MessageBoxIcon.Question) == DialogResult.Yes)
                        {
                            using (OpenFileDialog openFileDialog = new OpenFileDialog())
                            {
                                openFileDialog.FileName = fileName;
                                // The chooser opens in the project background images folder with
                                // the missing file's name prefilled.
                                openFileDialog.InitialDirectory = ImageFileUtils.GetProjectBackgroundImagesFilePath();
                                openFileDialog.RestoreDirectory = true;
                                if (openFileDialog.ShowDialog() == DialogResult.OK)
                                {
                                    text = openFileDialog.FileName;
                                    flag = true;
                                }
                            }
                        }
                    }
                    bool flag2 = false;
                    if (flag)
                    {
                        // Stores the resolved path XML-encoded, matching how it was read.
                        xmlDocUtil.UpdateXMLNodeValue("ChartSettingsTemplate/ChartOptions/BackgroundImageMetaData/ImageGadgetMetaData/FileName", XmlDocUtil.EncodeXML(text));
                        settingsXML = xmlDocUtil.ToString();
                        flag2 = true;
                    }
                    else
                    {
                        string messageText2 = string.Format(Properties.Resources.RemoveBackgroudQuestion, fileName);
                        string caption2 = Properties.Resources.BackgroundNotFound;
                        if (MessageBox.Show(messageText2, caption2, MessageBoxButtons.YesNo, MessageBoxIcon.Exclamation) == DialogResult.Yes)
                        {
                            // Removing the whole metadata node drops the background, and ImageName
                            // is set to the localized None text.
                            xmlDocUtil.RemoveNode("ChartSettingsTemplate/ChartOptions/BackgroundImageMetaData");
                            xmlDocUtil.UpdateXMLNodeValue("ChartSettingsTemplate/ChartOptions/ImageName", XmlDocUtil.EncodeXML(Shared.GlobalStrings.None));
                            settingsXML = xmlDocUtil.ToString();
                            flag2 = true;
                        }
                    }
                    // Only a changed template is rewritten, replacing the file's whole content, so
                    // the next load of it finds the fixed reference without prompting.
                    if (flag2)
                    {
                        File.Delete(currentXMLFilePath);
                        FileStream fileStream = File.Create(currentXMLFilePath);
                        StreamWriter streamWriter = new StreamWriter(fileStream);
                        streamWriter.Write(settingsXML);
                        streamWriter.Close();
                        fileStream.Close();
                    }
                }
            }
            return settingsXML;
        }

        private void SetupChartOptions(string settingsXML)
        {
            // Null options or empty XML are skipped, so an empty template file changes nothing.
            if (this.chartOptions != null && !string.IsNullOrEmpty(settingsXML))
            {
                this.chartOptions.ApplySettingsTemplate(settingsXML);
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            Shared.HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// The custom template button starts checked. OK has no DialogResult, so closing with OK is
        /// decided only by buttonOK_Click, while Cancel and Esc close with Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(UseChartSettingsDialog));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.radioButtonDefault = new System.Windows.Forms.RadioButton();
            this.radioButtonCustom = new System.Windows.Forms.RadioButton();
            this.radioButtonPreferred = new System.Windows.Forms.RadioButton();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // radioButtonDefault
            // 
            resources.ApplyResources(this.radioButtonDefault, "radioButtonDefault");
            this.radioButtonDefault.Name = "radioButtonDefault";
            this.radioButtonDefault.TabStop = true;
            this.radioButtonDefault.UseVisualStyleBackColor = true;
            // 
            // radioButtonCustom
            // 
            resources.ApplyResources(this.radioButtonCustom, "radioButtonCustom");
            this.radioButtonCustom.Checked = true;
            this.radioButtonCustom.Name = "radioButtonCustom";
            this.radioButtonCustom.TabStop = true;
            this.radioButtonCustom.UseVisualStyleBackColor = true;
            // 
            // radioButtonPreferred
            // 
            resources.ApplyResources(this.radioButtonPreferred, "radioButtonPreferred");
            this.radioButtonPreferred.Name = "radioButtonPreferred";
            this.radioButtonPreferred.UseVisualStyleBackColor = true;
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.radioButtonDefault);
            this.groupBox1.Controls.Add(this.radioButtonCustom);
            this.groupBox1.Controls.Add(this.radioButtonPreferred);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // UseChartSettingsDialog
            // 
            this.AcceptButton = this.buttonOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "UseChartSettingsDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
