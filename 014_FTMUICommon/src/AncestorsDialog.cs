/*
 * A modal form that collects limits for a family-tree selection: how many ancestor generations to
 * include, all or only preferred parents, all or only preferred spouses, and optionally how many
 * descendant generations. OK and Cancel close the form through their DialogResult values. The
 * caller then reads the four read-only properties, which take their values straight from the
 * controls. Each radio pair has AutoCheck turned off, so the click handlers keep the pair
 * exclusive by hand. The F1 key and the help button both open help from the file path set in the
 * constructor.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Dialog for choosing which ancestors, spouses and descendants to include.
    /// </summary>
    [ToolboxItem(false)]
    public class AncestorsDialog : Form
    {
        #region Member Variables

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        private Label label1;
        /// <summary>
        /// Ancestor generation limit, from 1 to 999, starting at 999.
        /// </summary>
        private NumericUpDown numMaxGen;
        private RadioButton radioIncludeAllParents;
        private RadioButton radioIncludePreferredParents;
        private RadioButton radioIncludeAllSpouses;
        private RadioButton radioIncludePreferredSpouse;
        private CheckBox chkIncludeDescendants;
        private Label lblDescendantsGenerations;
        /// <summary>
        /// Descendant generation count, from 1 to 15, starting at 1; it is read only while
        /// chkIncludeDescendants is checked.
        /// </summary>
        private NumericUpDown numDescendantsGen;
        private Button btnOk;
        private Button btnCancel;
        private Button btnHelp;
        private HelpProvider helpProvider;

        #endregion // Member Variables


        #region Public Properties

        /// <summary>
        /// The maximum generation that the descendants of this 
        /// ancestor should be included.
        /// </summary>
        public int MaxDescendantGen
        {
            get
            {
                // 0 means no descendants, because the spinner's minimum is 1. For example, checked
                // with 3 gives 3, but unchecked gives 0 even if the spinner still shows 3.
                return chkIncludeDescendants.Checked ? Convert.ToInt32(numDescendantsGen.Value) : 0;
            }
        }

        /// <summary>
        /// The maximum generation to include for ancestors of specified person
        /// </summary>
        public int MaxAncestorGen
        {
            get
            {
                return Convert.ToInt32(numMaxGen.Value);
            }
        }

        /// <summary>
        /// Whether or not to include all parents (true), or preferred parents only (false)
        /// </summary>
        public bool IncludeAllParents
        {
            get
            {
                // False means the preferred-parents radio is the checked one, because
                // radioParents_Clicked keeps the two radios opposite.
                return radioIncludeAllParents.Checked;
            }
        }

        /// <summary>
        /// Whether or not to include all spouses (true), or preferred spouse only (false)
        /// </summary>
        public bool IncludeAllSpouses
        {
            get
            {
                return radioIncludeAllSpouses.Checked;
            }
        }
        #endregion //Public Properties

        #region Creation

        public AncestorsDialog()
        {
            //
            // Required for Windows Form Designer support
            //
            InitializeComponent();
            // This runs after InitializeComponent, so this path replaces whatever the resources
            // applied to helpProvider.
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        #region Overrides

        /// <summary>
        /// Opens help for the dialog
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base handling runs first, and F1 then forces the key to count as handled.
            // keyData includes modifier keys, so Shift+F1 does not match.
            bool result = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                // Show the help dialog
                btnHelp_Click(null, null);
                result = true;
            }

            return result;
        }

        #endregion // Overrides


        #region Event Handlers

        #region Radios

        /// <summary>
        /// With AutoCheck off, a click does not change the radio's state. Clicking the unchecked
        /// radio flips the pair: with All checked, clicking Preferred gives All=false and
        /// Preferred=true. Clicking the already checked radio does nothing.
        /// </summary>
        private void radioParents_Clicked(object sender, EventArgs e)
        {
            RadioButton radio = sender as RadioButton;
            if ((radio != null) && (radio.Checked == false))
            {
                radioIncludeAllParents.Checked = !radioIncludeAllParents.Checked;
                // This is set from the new value of the first radio, so exactly one of the two
                // stays checked.
                radioIncludePreferredParents.Checked = !radioIncludeAllParents.Checked;
            }
        }

        /// <summary>
        /// Same toggle as radioParents_Clicked, for the spouse pair.
        /// </summary>
        private void radioSpouses_Clicked(object sender, EventArgs e)
        {
            RadioButton radio = sender as RadioButton;
            if ((radio != null) && (radio.Checked == false))
            {
                radioIncludeAllSpouses.Checked = !radioIncludeAllSpouses.Checked;
                radioIncludePreferredSpouse.Checked = !radioIncludeAllSpouses.Checked;
            }
        }


        #endregion // Radios

        private void chkIncludeDescendants_CheckedChanged(object sender, System.EventArgs e)
        {
            lblDescendantsGenerations.Enabled = chkIncludeDescendants.Checked;
            numDescendantsGen.Enabled = chkIncludeDescendants.Checked;
        }
        private void btnHelp_Click(object sender, System.EventArgs e)
        {
            // This uses the keyword and navigator registered for the form itself, not for the
            // focused control. The sender and event arguments are ignored, which lets
            // ProcessCmdKey pass nulls.
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        #endregion // Event Handlers

        #endregion // Creation

        #region Disposal

        /// <summary>
        /// The designer container is released only on an explicit dispose, and the base Form then
        /// releases the remaining controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion // Disposal

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(AncestorsDialog));
            this.label1 = new System.Windows.Forms.Label();
            this.numMaxGen = new System.Windows.Forms.NumericUpDown();
            this.radioIncludeAllParents = new System.Windows.Forms.RadioButton();
            this.radioIncludePreferredParents = new System.Windows.Forms.RadioButton();
            this.radioIncludeAllSpouses = new System.Windows.Forms.RadioButton();
            this.radioIncludePreferredSpouse = new System.Windows.Forms.RadioButton();
            this.chkIncludeDescendants = new System.Windows.Forms.CheckBox();
            this.lblDescendantsGenerations = new System.Windows.Forms.Label();
            this.numDescendantsGen = new System.Windows.Forms.NumericUpDown();
            this.btnOk = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnHelp = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            ((System.ComponentModel.ISupportInitialize)(this.numMaxGen)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDescendantsGen)).BeginInit();
            this.SuspendLayout();
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.helpProvider.SetHelpKeyword(this.label1, resources.GetString("label1.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.label1, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("label1.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.label1, resources.GetString("label1.HelpString"));
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // numMaxGen
            // 
            resources.ApplyResources(this.numMaxGen, "numMaxGen");
            this.helpProvider.SetHelpKeyword(this.numMaxGen, resources.GetString("numMaxGen.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.numMaxGen, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numMaxGen.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.numMaxGen, resources.GetString("numMaxGen.HelpString"));
            this.numMaxGen.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.numMaxGen.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numMaxGen.Name = "numMaxGen";
            this.helpProvider.SetShowHelp(this.numMaxGen, ((bool)(resources.GetObject("numMaxGen.ShowHelp"))));
            this.numMaxGen.Value = new decimal(new int[] {
            999,
            0,
            0,
            0});
            // 
            // radioIncludeAllParents
            // 
            resources.ApplyResources(this.radioIncludeAllParents, "radioIncludeAllParents");
            this.radioIncludeAllParents.AutoCheck = false;
            this.radioIncludeAllParents.Checked = true;
            this.helpProvider.SetHelpKeyword(this.radioIncludeAllParents, resources.GetString("radioIncludeAllParents.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.radioIncludeAllParents, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioIncludeAllParents.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.radioIncludeAllParents, resources.GetString("radioIncludeAllParents.HelpString"));
            this.radioIncludeAllParents.Name = "radioIncludeAllParents";
            this.helpProvider.SetShowHelp(this.radioIncludeAllParents, ((bool)(resources.GetObject("radioIncludeAllParents.ShowHelp"))));
            this.radioIncludeAllParents.TabStop = true;
            this.radioIncludeAllParents.UseVisualStyleBackColor = true;
            this.radioIncludeAllParents.Click += new System.EventHandler(this.radioParents_Clicked);
            // 
            // radioIncludePreferredParents
            // 
            resources.ApplyResources(this.radioIncludePreferredParents, "radioIncludePreferredParents");
            this.radioIncludePreferredParents.AutoCheck = false;
            this.helpProvider.SetHelpKeyword(this.radioIncludePreferredParents, resources.GetString("radioIncludePreferredParents.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.radioIncludePreferredParents, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioIncludePreferredParents.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.radioIncludePreferredParents, resources.GetString("radioIncludePreferredParents.HelpString"));
            this.radioIncludePreferredParents.Name = "radioIncludePreferredParents";
            this.helpProvider.SetShowHelp(this.radioIncludePreferredParents, ((bool)(resources.GetObject("radioIncludePreferredParents.ShowHelp"))));
            this.radioIncludePreferredParents.UseVisualStyleBackColor = true;
            this.radioIncludePreferredParents.Click += new System.EventHandler(this.radioParents_Clicked);
            // 
            // radioIncludeAllSpouses
            // 
            resources.ApplyResources(this.radioIncludeAllSpouses, "radioIncludeAllSpouses");
            this.radioIncludeAllSpouses.AutoCheck = false;
            this.radioIncludeAllSpouses.Checked = true;
            this.helpProvider.SetHelpKeyword(this.radioIncludeAllSpouses, resources.GetString("radioIncludeAllSpouses.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.radioIncludeAllSpouses, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioIncludeAllSpouses.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.radioIncludeAllSpouses, resources.GetString("radioIncludeAllSpouses.HelpString"));
            this.radioIncludeAllSpouses.Name = "radioIncludeAllSpouses";
            this.helpProvider.SetShowHelp(this.radioIncludeAllSpouses, ((bool)(resources.GetObject("radioIncludeAllSpouses.ShowHelp"))));
            this.radioIncludeAllSpouses.UseVisualStyleBackColor = true;
            this.radioIncludeAllSpouses.Click += new System.EventHandler(this.radioSpouses_Clicked);
            // 
            // radioIncludePreferredSpouse
            // 
            resources.ApplyResources(this.radioIncludePreferredSpouse, "radioIncludePreferredSpouse");
            this.radioIncludePreferredSpouse.AutoCheck = false;
            this.helpProvider.SetHelpKeyword(this.radioIncludePreferredSpouse, resources.GetString("radioIncludePreferredSpouse.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.radioIncludePreferredSpouse, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("radioIncludePreferredSpouse.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.radioIncludePreferredSpouse, resources.GetString("radioIncludePreferredSpouse.HelpString"));
            this.radioIncludePreferredSpouse.Name = "radioIncludePreferredSpouse";
            this.helpProvider.SetShowHelp(this.radioIncludePreferredSpouse, ((bool)(resources.GetObject("radioIncludePreferredSpouse.ShowHelp"))));
            this.radioIncludePreferredSpouse.TabStop = true;
            this.radioIncludePreferredSpouse.UseVisualStyleBackColor = true;
            this.radioIncludePreferredSpouse.Click += new System.EventHandler(this.radioSpouses_Clicked);
            // 
            // chkIncludeDescendants
            // 
            resources.ApplyResources(this.chkIncludeDescendants, "chkIncludeDescendants");
            this.helpProvider.SetHelpKeyword(this.chkIncludeDescendants, resources.GetString("chkIncludeDescendants.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.chkIncludeDescendants, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("chkIncludeDescendants.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.chkIncludeDescendants, resources.GetString("chkIncludeDescendants.HelpString"));
            this.chkIncludeDescendants.Name = "chkIncludeDescendants";
            this.helpProvider.SetShowHelp(this.chkIncludeDescendants, ((bool)(resources.GetObject("chkIncludeDescendants.ShowHelp"))));
            this.chkIncludeDescendants.UseVisualStyleBackColor = true;
            this.chkIncludeDescendants.CheckedChanged += new System.EventHandler(this.chkIncludeDescendants_CheckedChanged);
            // 
            // lblDescendantsGenerations
            // 
            resources.ApplyResources(this.lblDescendantsGenerations, "lblDescendantsGenerations");
            this.helpProvider.SetHelpKeyword(this.lblDescendantsGenerations, resources.GetString("lblDescendantsGenerations.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.lblDescendantsGenerations, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("lblDescendantsGenerations.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.lblDescendantsGenerations, resources.GetString("lblDescendantsGenerations.HelpString"));
            this.lblDescendantsGenerations.Name = "lblDescendantsGenerations";
            this.helpProvider.SetShowHelp(this.lblDescendantsGenerations, ((bool)(resources.GetObject("lblDescendantsGenerations.ShowHelp"))));
            // 
            // numDescendantsGen
            // 
            resources.ApplyResources(this.numDescendantsGen, "numDescendantsGen");
            this.helpProvider.SetHelpKeyword(this.numDescendantsGen, resources.GetString("numDescendantsGen.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.numDescendantsGen, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("numDescendantsGen.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.numDescendantsGen, resources.GetString("numDescendantsGen.HelpString"));
            this.numDescendantsGen.Maximum = new decimal(new int[] {
            15,
            0,
            0,
            0});
            this.numDescendantsGen.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numDescendantsGen.Name = "numDescendantsGen";
            this.helpProvider.SetShowHelp(this.numDescendantsGen, ((bool)(resources.GetObject("numDescendantsGen.ShowHelp"))));
            this.numDescendantsGen.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            // 
            // btnOk
            // 
            resources.ApplyResources(this.btnOk, "btnOk");
            this.btnOk.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.helpProvider.SetHelpKeyword(this.btnOk, resources.GetString("btnOk.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnOk, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnOk.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnOk, resources.GetString("btnOk.HelpString"));
            this.btnOk.Name = "btnOk";
            this.helpProvider.SetShowHelp(this.btnOk, ((bool)(resources.GetObject("btnOk.ShowHelp"))));
            this.btnOk.UseVisualStyleBackColor = true;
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
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.helpProvider.SetHelpKeyword(this.btnHelp, resources.GetString("btnHelp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.btnHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("btnHelp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.btnHelp, resources.GetString("btnHelp.HelpString"));
            this.btnHelp.Name = "btnHelp";
            this.helpProvider.SetShowHelp(this.btnHelp, ((bool)(resources.GetObject("btnHelp.ShowHelp"))));
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // helpProvider
            // 
            resources.ApplyResources(this.helpProvider, "helpProvider");
            // 
            // AncestorsDialog
            // 
            this.AcceptButton = this.btnOk;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOk);
            this.Controls.Add(this.numDescendantsGen);
            this.Controls.Add(this.lblDescendantsGenerations);
            this.Controls.Add(this.chkIncludeDescendants);
            this.Controls.Add(this.radioIncludePreferredSpouse);
            this.Controls.Add(this.radioIncludeAllSpouses);
            this.Controls.Add(this.radioIncludePreferredParents);
            this.Controls.Add(this.radioIncludeAllParents);
            this.Controls.Add(this.numMaxGen);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "AncestorsDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            ((System.ComponentModel.ISupportInitialize)(this.numMaxGen)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numDescendantsGen)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion
    }
}
