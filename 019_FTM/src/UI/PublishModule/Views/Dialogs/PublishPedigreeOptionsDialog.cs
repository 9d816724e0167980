/*
 * Options form for publishing a pedigree chart. The caller sets the public properties, shows the
 * form, and reads the properties back after OK or Cancel closes it through the buttons'
 * DialogResult. Each property maps straight to one control, so the controls hold all state.
 * Turning thumbnails off disables the silhouettes box.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;
using FTM.UI.Common;
namespace FTM.UI.PublishModule.Views.Dialogs
{
    public class PublishPedigreeOptionsDialog : Form
    {
        private IContainer components;
        private Label labelTotalGenerations;
        private Label labelPerPage;
        private NumericUpDownEx numericUpDownGenerations;
        private NumericUpDownEx numericUpDownGenerationsPerPage;
        private Label labelGenerations;
        private Button btnCancel;
        private Button btnOk;
        private CheckBox chkUseSilhouettes;
        private CheckBox chkIncludeThumbnails;
        private CheckBox chkIncludeSources;
        private CheckBox chkIncludeEmpty;
        private Button btnHelp;

        // ────────────────────────────────────────────────────────────────────────
        // Public properties
        // ────────────────────────────────────────────────────────────────────────
        public int Generations
        {
            // Casts the control's decimal value to int. InitializeComponent limits this control to
            // 1 through 15, with 4 as the start value.
            get { return (int)numericUpDownGenerations.Value; }
            set { numericUpDownGenerations.Value = value; }
        }
        public int GenerationsPerPage
        {
            get { return (int)numericUpDownGenerationsPerPage.Value; }
            set { numericUpDownGenerationsPerPage.Value = value; }
        }
        public bool IncludeThumbnails
        {
            get { return chkIncludeThumbnails.Checked; }
            set { chkIncludeThumbnails.Checked = value; }
        }
        public bool UseSilhouettes
        {
            get { return chkUseSilhouettes.Checked; }
            set { chkUseSilhouettes.Checked = value; }
        }
        public bool IncludeEmptyBranches
        {
            get { return chkIncludeEmpty.Checked; }
            set { chkIncludeEmpty.Checked = value; }
        }

        public bool IncludeSources
        {
            get { return chkIncludeSources.Checked; }
            set { chkIncludeSources.Checked = value; }
        }

        /// <summary>
        /// The getter reads only the total-generations label, because the setter always shows or
        /// hides all four controls together. The total-generations spinner stays visible either
        /// way.
        /// </summary>
        public bool ShowPedigreeOptions
        {
            get { return labelTotalGenerations.Visible; }
            set
            {
                labelTotalGenerations.Visible = value;
                labelPerPage.Visible = value;
                numericUpDownGenerationsPerPage.Visible = value;
                chkIncludeEmpty.Visible = value;
            }
        }
        public PublishPedigreeOptionsDialog()
        {
            InitializeComponent();
        }

        private void chkIncludeThumbnails_CheckedChanged(object sender, EventArgs e)
        {
            // This runs only when the thumbnails box changes. Both boxes start checked, so
            // silhouettes starts enabled, and setting IncludeThumbnails to false disables it.
            chkUseSilhouettes.Enabled = chkIncludeThumbnails.Checked;
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // Any exception from opening help is swallowed, so a missing help file leaves the
                // dialog open with no message.
                HelpUtility.ShowHelp(Utils.GetHelpFilePath(), HelpNavigator.Topic, "d_People/People_Printing_and_Sharing.htm");
            }
            catch (Exception) { }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// The spinner limits and values are set inside BeginInit and EndInit, giving 1 to 15 total
        /// and 1 to 6 per page, both starting at 4. Text and layout come from the form's resources.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PublishPedigreeOptionsDialog));
            labelTotalGenerations = new Label();
            labelPerPage = new Label();
            numericUpDownGenerations = new NumericUpDownEx();
            numericUpDownGenerationsPerPage = new NumericUpDownEx();
            labelGenerations = new Label();
            btnCancel = new Button();
            btnOk = new Button();
            chkUseSilhouettes = new CheckBox();
            chkIncludeThumbnails = new CheckBox();
            chkIncludeSources = new CheckBox();
            chkIncludeEmpty = new CheckBox();
            btnHelp = new Button();
            ((ISupportInitialize)numericUpDownGenerations).BeginInit();
            ((ISupportInitialize)numericUpDownGenerationsPerPage).BeginInit();
            SuspendLayout();
            // labelTotalGenerations
            resources.ApplyResources(labelTotalGenerations, "labelTotalGenerations");
            labelTotalGenerations.Name = "labelTotalGenerations";
            // labelPerPage
            resources.ApplyResources(labelPerPage, "labelPerPage");
            labelPerPage.Name = "labelPerPage";
            // numericUpDownGenerations
            numericUpDownGenerations.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(numericUpDownGenerations, "numericUpDownGenerations");
            numericUpDownGenerations.Maximum = new decimal(new int[] { 15, 0, 0, 0 });
            numericUpDownGenerations.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownGenerations.MouseWheelEnabled = true;
            numericUpDownGenerations.Name = "numericUpDownGenerations";
            numericUpDownGenerations.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // numericUpDownGenerationsPerPage
            numericUpDownGenerationsPerPage.BorderStyle = BorderStyle.FixedSingle;
            resources.ApplyResources(numericUpDownGenerationsPerPage, "numericUpDownGenerationsPerPage");
            numericUpDownGenerationsPerPage.Maximum = new decimal(new int[] { 6, 0, 0, 0 });
            numericUpDownGenerationsPerPage.Minimum = new decimal(new int[] { 1, 0, 0, 0 });
            numericUpDownGenerationsPerPage.MouseWheelEnabled = true;
            numericUpDownGenerationsPerPage.Name = "numericUpDownGenerationsPerPage";
            numericUpDownGenerationsPerPage.Value = new decimal(new int[] { 4, 0, 0, 0 });
            // labelGenerations
            resources.ApplyResources(labelGenerations, "labelGenerations");
            labelGenerations.Name = "labelGenerations";
            // btnCancel
            resources.ApplyResources(btnCancel, "btnCancel");
            btnCancel.DialogResult = DialogResult.Cancel;
            btnCancel.Name = "btnCancel";
            btnCancel.UseVisualStyleBackColor = true;
            // btnOk
            resources.ApplyResources(btnOk, "btnOk");
            btnOk.DialogResult = DialogResult.OK;
            btnOk.Name = "btnOk";
            btnOk.UseVisualStyleBackColor = true;
            // chkUseSilhouettes
            resources.ApplyResources(chkUseSilhouettes, "chkUseSilhouettes");
            chkUseSilhouettes.Checked = true;
            chkUseSilhouettes.CheckState = CheckState.Checked;
            chkUseSilhouettes.Name = "chkUseSilhouettes";
            chkUseSilhouettes.UseVisualStyleBackColor = true;
            // chkIncludeThumbnails
            resources.ApplyResources(chkIncludeThumbnails, "chkIncludeThumbnails");
            chkIncludeThumbnails.Checked = true;
            chkIncludeThumbnails.CheckState = CheckState.Checked;
            chkIncludeThumbnails.Name = "chkIncludeThumbnails";
            chkIncludeThumbnails.UseVisualStyleBackColor = true;
            chkIncludeThumbnails.CheckedChanged += new EventHandler(chkIncludeThumbnails_CheckedChanged);
            // chkIncludeSources
            resources.ApplyResources(chkIncludeSources, "chkIncludeSources");
            chkIncludeSources.Name = "chkIncludeSources";
            chkIncludeSources.UseVisualStyleBackColor = true;
            // chkIncludeEmpty
            resources.ApplyResources(chkIncludeEmpty, "chkIncludeEmpty");
            chkIncludeEmpty.Name = "chkIncludeEmpty";
            chkIncludeEmpty.UseVisualStyleBackColor = true;
            // btnHelp
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Name = "btnHelp";
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += new EventHandler(btnHelp_Click);
            // PublishPedigreeOptionsDialog
            AcceptButton = btnOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(btnHelp);
            Controls.Add(chkIncludeEmpty);
            Controls.Add(chkIncludeSources);
            Controls.Add(chkIncludeThumbnails);
            Controls.Add(chkUseSilhouettes);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            Controls.Add(labelTotalGenerations);
            Controls.Add(labelPerPage);
            Controls.Add(numericUpDownGenerations);
            Controls.Add(numericUpDownGenerationsPerPage);
            Controls.Add(labelGenerations);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PublishPedigreeOptionsDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            ((ISupportInitialize)numericUpDownGenerations).EndInit();
            ((ISupportInitialize)numericUpDownGenerationsPerPage).EndInit();
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
