/*
 * Asks whether a new story should be filled in automatically or start blank, and reports the
 * answer through DialogResult. OK returns Yes for auto-populate and No for blank. Cancel returns
 * Cancel because it is the form's CancelButton. When the checkbox is ticked, OK also stores the
 * choice in Settings.Default.Auto_PopulateSmartStories.
 */
using FTM.Shared;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Media.Views
{
    public class AutoGenerateStoryDialog : Form
    {
        private IContainer components;
        private Label label1;
        private PictureBox pictureBox1;
        private Panel panel1;
        private Label label4;
        private HelpProvider helpProvider;
        private Button buttonHelp;
        private Button buttonCancel;
        private Button buttonOK;
        private RadioButton radioButtonAutoPopulate;
        private RadioButton radioButtonBlankPage;
        private Label label2;
        private Label label3;
        private CheckBox alwaysUseCheckBox;

        /// <summary>
        /// The icon and help path are set after InitializeComponent, because pictureBox1 and
        /// helpProvider exist only once it has run.
        /// </summary>
        public AutoGenerateStoryDialog()
        {
            InitializeComponent();

            this.pictureBox1.Image = SystemIcons.Question.ToBitmap();
            this.helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// The radio pair decides both the stored setting and the result. Cancel never reaches
        /// here, so it never changes the setting.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this.radioButtonAutoPopulate.Checked)
            {
                if (this.alwaysUseCheckBox.Checked)
                {
                    Settings.Default.Auto_PopulateSmartStories = AutoPopulateSmartStories.AutoPopulate;
                }

                this.DialogResult = DialogResult.Yes;
            }
            else
            {
                if (this.alwaysUseCheckBox.Checked)
                {
                    Settings.Default.Auto_PopulateSmartStories = AutoPopulateSmartStories.LeaveBlank;
                }

                this.DialogResult = DialogResult.No;
            }

            this.Close();
        }

        /// <summary>
        /// Opens the help topic with the keyword and navigator that InitializeComponent registered
        /// on this form.
        /// </summary>
        private void buttonHelp_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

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
            this.label1 = new Label();
            this.pictureBox1 = new PictureBox();
            this.panel1 = new Panel();
            this.buttonHelp = new Button();
            this.buttonCancel = new Button();
            this.buttonOK = new Button();
            this.label4 = new Label();
            this.helpProvider = new HelpProvider();
            this.alwaysUseCheckBox = new CheckBox();
            this.radioButtonAutoPopulate = new RadioButton();
            this.radioButtonBlankPage = new RadioButton();
            this.label2 = new Label();
            this.label3 = new Label();
            ((ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.BackColor = SystemColors.Window;
            this.label1.Location = new Point(49, 14);
            this.label1.Name = "label1";
            this.label1.Size = new Size(572, 17);
            this.label1.TabIndex = 0;
            this.label1.Text = "Do you want to automatically populate this Smart Story or start with a blank page?";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Location = new Point(10, 10);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new Size(36, 36);
            this.pictureBox1.TabIndex = 5;
            this.pictureBox1.TabStop = false;
            // 
            // panel1
            // 
            this.panel1.BackColor = SystemColors.Control;
            this.panel1.Controls.Add(this.buttonHelp);
            this.panel1.Controls.Add(this.buttonCancel);
            this.panel1.Controls.Add(this.buttonOK);
            this.panel1.Dock = DockStyle.Bottom;
            this.helpProvider.SetHelpKeyword(this.panel1, "");
            this.panel1.Location = new Point(0, 295);
            this.panel1.Name = "panel1";
            this.helpProvider.SetShowHelp(this.panel1, true);
            this.panel1.Size = new Size(477, 32);
            this.panel1.TabIndex = 6;
            // 
            // buttonHelp
            // 
            this.buttonHelp.Location = new Point(399, 4);
            this.buttonHelp.Name = "buttonHelp";
            this.buttonHelp.Size = new Size(75, 23);
            this.buttonHelp.TabIndex = 2;
            this.buttonHelp.Text = "&Help";
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = DialogResult.Cancel;
            this.buttonCancel.Location = new Point(317, 5);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // buttonOK
            // 
            this.buttonOK.Location = new Point(236, 5);
            this.buttonOK.Name = "buttonOK";
            this.buttonOK.Size = new Size(75, 23);
            this.buttonOK.TabIndex = 0;
            this.buttonOK.Text = "OK";
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new EventHandler(this.buttonOK_Click);
            // 
            // label4
            // 
            this.label4.Anchor = ((AnchorStyles)((AnchorStyles.Bottom | AnchorStyles.Left) | AnchorStyles.Right));
            this.label4.BorderStyle = BorderStyle.Fixed3D;
            this.label4.Location = new Point(0, 294);
            this.label4.Name = "label4";
            this.label4.Size = new Size(477, 2);
            this.label4.TabIndex = 7;
            // 
            // alwaysUseCheckBox
            // 
            this.alwaysUseCheckBox.Anchor = ((AnchorStyles)(AnchorStyles.Bottom | AnchorStyles.Left));
            this.alwaysUseCheckBox.AutoSize = true;
            this.alwaysUseCheckBox.ImeMode = ImeMode.NoControl;
            this.alwaysUseCheckBox.Location = new Point(12, 263);
            this.alwaysUseCheckBox.Name = "alwaysUseCheckBox";
            this.helpProvider.SetShowHelp(this.alwaysUseCheckBox, true);
            this.alwaysUseCheckBox.Size = new Size(246, 17);
            this.alwaysUseCheckBox.TabIndex = 5;
            this.alwaysUseCheckBox.Text = "&Always use this selection without prompting me";
            this.alwaysUseCheckBox.UseVisualStyleBackColor = true;
            // 
            // radioButtonAutoPopulate
            // 
            this.radioButtonAutoPopulate.AutoSize = true;
            this.radioButtonAutoPopulate.Checked = true;
            this.radioButtonAutoPopulate.Location = new Point(52, 43);
            this.radioButtonAutoPopulate.Name = "radioButtonAutoPopulate";
            this.radioButtonAutoPopulate.Size = new Size(148, 17);
            this.radioButtonAutoPopulate.TabIndex = 1;
            this.radioButtonAutoPopulate.TabStop = true;
            this.radioButtonAutoPopulate.Text = "Auto-populate Smart Story";
            this.radioButtonAutoPopulate.UseVisualStyleBackColor = true;
            // 
            // radioButtonBlankPage
            // 
            this.radioButtonBlankPage.AutoSize = true;
            this.radioButtonBlankPage.Location = new Point(52, 132);
            this.radioButtonBlankPage.Name = "radioButtonBlankPage";
            this.radioButtonBlankPage.Size = new Size(125, 17);
            this.radioButtonBlankPage.TabIndex = 3;
            this.radioButtonBlankPage.Text = "Start with blank page";
            this.radioButtonBlankPage.UseVisualStyleBackColor = true;
            // 
            // label2
            // 
            this.label2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.label2.Location = new Point(67, 63);
            this.label2.Name = "label2";
            this.label2.Size = new Size(398, 41);
            this.label2.TabIndex = 2;
            this.label2.Text = "Family Tree Maker will generate a family story based on the information in your tree.\r\nYou can add to or change any part of this story later in the Smart Story editor.";
            // 
            // label3
            // 
            this.label3.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            this.label3.Location = new Point(67, 154);
            this.label3.Name = "label3";
            this.label3.Size = new Size(398, 54);
            this.label3.TabIndex = 4;
            this.label3.Text = "Family Tree Maker will open the Smart Story editor with a blank page where you can generate your own story.  You will still have access to the data in your tree to use in your new story.";
            // 
            // AutoGenerateStoryDialog
            // 
            this.AutoScaleDimensions = new SizeF(6F, 13F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.BackColor = SystemColors.Window;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new Size(477, 327);
            this.Controls.Add(this.alwaysUseCheckBox);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.radioButtonBlankPage);
            this.Controls.Add(this.radioButtonAutoPopulate);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.pictureBox1);
            this.Controls.Add(this.panel1);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, "z_CS_Help\\Create_Smart_Story.htm");
            this.helpProvider.SetHelpNavigator(this, HelpNavigator.Topic);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AutoGenerateStoryDialog";
            this.helpProvider.SetShowHelp(this, true);
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = FormStartPosition.CenterParent;
            this.Text = "Create Smart Story";
            ((ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
