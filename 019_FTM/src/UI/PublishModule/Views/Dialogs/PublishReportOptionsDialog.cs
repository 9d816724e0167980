/*
 * Options form for publishing a report. The caller sets the check-box properties, may hide the
 * sources or private-facts box, shows the form, and reads the values back after OK or Cancel
 * closes it. The check boxes alone hold the state.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.Shared;
namespace FTM.UI.PublishModule.Views.Dialogs
{
    public class PublishReportOptionsDialog : Form
    {
        private IContainer components;
        private Button btnCancel;
        private Button btnOk;
        private CheckBox chkShowBlended;
        private CheckBox chkShowThumbnails;
        private CheckBox chkIncludeSources;
        private CheckBox chkIncludePrivateFacts;
        private Button btnHelp;

        // ────────────────────────────────────────────────────────────────────────
        // Public properties
        // ────────────────────────────────────────────────────────────────────────
        public bool ShowThumbnails
        {
            get { return chkShowThumbnails.Checked; }
            set { chkShowThumbnails.Checked = value; }
        }
        public bool ShowBlended
        {
            get { return chkShowBlended.Checked; }
            set { chkShowBlended.Checked = value; }
        }
        public bool IncludePrivateFacts
        {
            get { return chkIncludePrivateFacts.Checked; }
            set { chkIncludePrivateFacts.Checked = value; }
        }
        public bool IncludeSources
        {
            get { return chkIncludeSources.Checked; }
            set { chkIncludeSources.Checked = value; }
        }
        /// <summary>
        /// These setters are write-only. Hiding a box keeps its Checked value, so
        /// IncludePrivateFacts and IncludeSources still return whatever was set, which is unchecked
        /// unless changed.
        /// </summary>
        public bool ShowPrivateFactsOptions { set { chkIncludePrivateFacts.Visible = value; } }
        public bool ShowSourcesOptions { set { chkIncludeSources.Visible = value; } }

        public PublishReportOptionsDialog()
        {
            InitializeComponent();
        }

        private void btnHelp_Click(object sender, EventArgs e)
        {
            try
            {
                // This is the same help topic as the pedigree dialog. Failures are swallowed so
                // the form stays usable.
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
        /// The blended and thumbnails boxes start checked, while sources and private facts start
        /// unchecked. Enter and Esc map to OK and Cancel through AcceptButton and CancelButton.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(PublishReportOptionsDialog));
            btnCancel = new Button();
            btnOk = new Button();
            chkShowBlended = new CheckBox();
            chkShowThumbnails = new CheckBox();
            chkIncludeSources = new CheckBox();
            chkIncludePrivateFacts = new CheckBox();
            btnHelp = new Button();
            SuspendLayout();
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
            // chkShowBlended
            resources.ApplyResources(chkShowBlended, "chkShowBlended");
            chkShowBlended.Checked = true;
            chkShowBlended.CheckState = CheckState.Checked;
            chkShowBlended.Name = "chkShowBlended";
            chkShowBlended.UseVisualStyleBackColor = true;
            // chkShowThumbnails
            resources.ApplyResources(chkShowThumbnails, "chkShowThumbnails");
            chkShowThumbnails.Checked = true;
            chkShowThumbnails.CheckState = CheckState.Checked;
            chkShowThumbnails.Name = "chkShowThumbnails";
            chkShowThumbnails.UseVisualStyleBackColor = true;
            // chkIncludeSources
            resources.ApplyResources(chkIncludeSources, "chkIncludeSources");
            chkIncludeSources.Name = "chkIncludeSources";
            chkIncludeSources.UseVisualStyleBackColor = true;
            // chkIncludePrivateFacts
            resources.ApplyResources(chkIncludePrivateFacts, "chkIncludePrivateFacts");
            chkIncludePrivateFacts.Name = "chkIncludePrivateFacts";
            chkIncludePrivateFacts.UseVisualStyleBackColor = true;
            // btnHelp
            resources.ApplyResources(btnHelp, "btnHelp");
            btnHelp.Name = "btnHelp";
            btnHelp.UseVisualStyleBackColor = true;
            btnHelp.Click += new EventHandler(btnHelp_Click);
            // PublishReportOptionsDialog
            AcceptButton = btnOk;
            resources.ApplyResources(this, "$this");
            AutoScaleMode = AutoScaleMode.Font;
            CancelButton = btnCancel;
            Controls.Add(btnHelp);
            Controls.Add(chkIncludePrivateFacts);
            Controls.Add(chkIncludeSources);
            Controls.Add(chkShowThumbnails);
            Controls.Add(chkShowBlended);
            Controls.Add(btnCancel);
            Controls.Add(btnOk);
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "PublishReportOptionsDialog";
            ShowIcon = false;
            ShowInTaskbar = false;
            SizeGripStyle = SizeGripStyle.Hide;
            ResumeLayout(false);
            PerformLayout();
        }
    }
}
