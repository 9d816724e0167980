/*
 * Presents four name-display options as check boxes. The caller sets UseAKA,
 * UseAKAAdditionalEntry, UseTitles and UseMarriedName, then calls InnitializeDialog to copy them
 * into the boxes and set the help file, and then shows the form. Each box's handler writes its
 * state straight back to the matching field and sets ValueChanged. The _initializing flag stops
 * those handlers from updating anything while the designer code builds the controls.
 */
#region

using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

#endregion

namespace FTM.UI.Common
{
	[ToolboxItemAttribute(false)]
	public class NameOptionsDialog : Form
	{
		#region Form variables

		private Button buttonOK;
		private IContainer components;
		private bool _initializing;
		private Button buttonCancel;
        private CheckBox checkBoxUseAKAAdditionalEntry;
        private CheckBox checkBoxUseTitles;
        private CheckBox checkBoxUseMarriedName;
        private CheckBox checkBoxUseAKA;
        private HelpProvider helpProvider;
        private Button buttonHelp;
        /// <summary>
        /// Becomes true the first time any box is toggled after construction and is never reset, so
        /// checking and then unchecking the same box still leaves it true.
        /// </summary>
        private bool _valueChanged;
		#endregion
		#region Public Methods

        /// <summary>
        /// Constructor
        /// </summary>
		public NameOptionsDialog()
		{
			_initializing = true;
			InitializeComponent();
			_initializing = false;
		}

        #endregion

        #region Public properties

        public bool ValueChanged
        {
            get
            {
                return _valueChanged;
            }
        }

        public bool UseAKA
        {
            get { return this._useAKA; }
            set {this._useAKA = value;}
        }

        public bool UseAKAAdditionalEntry
        {
            get { return this._useAKAAdditionalEntry; }
            set { this._useAKAAdditionalEntry = value; }
        }

        public bool UseTitles
        {
            get { return this._useTitles; }
            set {this._useTitles = value;}
        }

        public bool UseMarriedName
        {
            get { return this._useMarriedName; }
            set {this._useMarriedName = value;}
        }


		#endregion
		#region Private Methods

        /// <summary>
        /// Backing fields for the public options; they hold whatever the boxes last showed even if
        /// the dialog is cancelled, so callers should check DialogResult before using them.
        /// </summary>
        private bool _useAKA;
        private bool _useAKAAdditionalEntry;
        private bool _useTitles;
        private bool _useMarriedName;

        /// <summary>
        /// Initialize form fields
        /// </summary>
        public void InnitializeDialog()
        {
            // Must run before the form is shown: until then the boxes keep their designer state,
            // and the help button relies on the HelpNamespace set here.
            this.checkBoxUseAKA.Checked = this._useAKA;

            this.checkBoxUseAKAAdditionalEntry.Checked = this._useAKAAdditionalEntry;

            this.checkBoxUseTitles.Checked = this._useTitles;

            this.checkBoxUseMarriedName.Checked = this._useMarriedName;

            this.helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            // Setting DialogResult makes ShowDialog return OK; Cancel needs no handler because
            // buttonCancel carries DialogResult.Cancel.
            DialogResult = DialogResult.OK;
            Close();
        }

        private void checkBoxUseAKA_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _valueChanged = true;
                _useAKA = checkBoxUseAKA.Checked;
            }
        }

        private void checkBoxUseAKAAdditionalEntry_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _valueChanged = true;
                _useAKAAdditionalEntry = checkBoxUseAKAAdditionalEntry.Checked;
            }
        }

        private void checkBoxUseTitles_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _valueChanged = true;
                _useTitles = checkBoxUseTitles.Checked;
            }
        }

        private void checkBoxUseMarriedName_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _valueChanged = true;
                _useMarriedName = checkBoxUseMarriedName.Checked;
            }
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Opens help for the form itself, using the help file set in InnitializeDialog and the
            // keyword and navigator loaded from resources.
            FTM.Shared.HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

		#endregion
		#region Global Dispose override

		protected override void Dispose(bool disposing)
		{
			if (disposing)
			{
				if(components != null)
				{
					components.Dispose();
				}
			}
			base.Dispose(disposing);
		}
		#endregion

		#region Designer Generated Code

		/// <summary>
		/// Designer layout: text, positions and help settings come from resources. OK is the accept
		/// button (Enter) and Cancel the cancel button (Esc), and the control box is hidden.
		/// </summary>
		private void InitializeComponent()
		{
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(NameOptionsDialog));
            this.buttonOK = new System.Windows.Forms.Button();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.checkBoxUseAKAAdditionalEntry = new System.Windows.Forms.CheckBox();
            this.checkBoxUseTitles = new System.Windows.Forms.CheckBox();
            this.checkBoxUseMarriedName = new System.Windows.Forms.CheckBox();
            this.checkBoxUseAKA = new System.Windows.Forms.CheckBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // buttonOK
            // 
            resources.ApplyResources(this.buttonOK, "buttonOK");
            this.helpProvider.SetHelpKeyword(this.buttonOK, resources.GetString("buttonOK.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonOK, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonOK.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonOK, resources.GetString("buttonOK.HelpString"));
            this.buttonOK.Name = "buttonOK";
            this.helpProvider.SetShowHelp(this.buttonOK, ((bool)(resources.GetObject("buttonOK.ShowHelp"))));
            this.buttonOK.UseVisualStyleBackColor = true;
            this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.helpProvider.SetHelpKeyword(this.buttonHelp, resources.GetString("buttonHelp.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonHelp, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonHelp.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonHelp, resources.GetString("buttonHelp.HelpString"));
            this.buttonHelp.Name = "buttonHelp";
            this.helpProvider.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // buttonCancel
            // 
            resources.ApplyResources(this.buttonCancel, "buttonCancel");
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.helpProvider.SetHelpKeyword(this.buttonCancel, resources.GetString("buttonCancel.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.buttonCancel, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("buttonCancel.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.buttonCancel, resources.GetString("buttonCancel.HelpString"));
            this.buttonCancel.Name = "buttonCancel";
            this.helpProvider.SetShowHelp(this.buttonCancel, ((bool)(resources.GetObject("buttonCancel.ShowHelp"))));
            this.buttonCancel.UseVisualStyleBackColor = true;
            // 
            // checkBoxUseAKAAdditionalEntry
            // 
            resources.ApplyResources(this.checkBoxUseAKAAdditionalEntry, "checkBoxUseAKAAdditionalEntry");
            this.helpProvider.SetHelpKeyword(this.checkBoxUseAKAAdditionalEntry, resources.GetString("checkBoxUseAKAAdditionalEntry.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.checkBoxUseAKAAdditionalEntry, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseAKAAdditionalEntry.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.checkBoxUseAKAAdditionalEntry, resources.GetString("checkBoxUseAKAAdditionalEntry.HelpString"));
            this.checkBoxUseAKAAdditionalEntry.Name = "checkBoxUseAKAAdditionalEntry";
            this.helpProvider.SetShowHelp(this.checkBoxUseAKAAdditionalEntry, ((bool)(resources.GetObject("checkBoxUseAKAAdditionalEntry.ShowHelp"))));
            this.checkBoxUseAKAAdditionalEntry.UseVisualStyleBackColor = true;
            this.checkBoxUseAKAAdditionalEntry.CheckedChanged += new System.EventHandler(this.checkBoxUseAKAAdditionalEntry_CheckedChanged);
            // 
            // checkBoxUseTitles
            // 
            resources.ApplyResources(this.checkBoxUseTitles, "checkBoxUseTitles");
            this.helpProvider.SetHelpKeyword(this.checkBoxUseTitles, resources.GetString("checkBoxUseTitles.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.checkBoxUseTitles, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseTitles.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.checkBoxUseTitles, resources.GetString("checkBoxUseTitles.HelpString"));
            this.checkBoxUseTitles.Name = "checkBoxUseTitles";
            this.helpProvider.SetShowHelp(this.checkBoxUseTitles, ((bool)(resources.GetObject("checkBoxUseTitles.ShowHelp"))));
            this.checkBoxUseTitles.UseVisualStyleBackColor = true;
            this.checkBoxUseTitles.CheckedChanged += new System.EventHandler(this.checkBoxUseTitles_CheckedChanged);
            // 
            // checkBoxUseMarriedName
            // 
            resources.ApplyResources(this.checkBoxUseMarriedName, "checkBoxUseMarriedName");
            this.helpProvider.SetHelpKeyword(this.checkBoxUseMarriedName, resources.GetString("checkBoxUseMarriedName.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.checkBoxUseMarriedName, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseMarriedName.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.checkBoxUseMarriedName, resources.GetString("checkBoxUseMarriedName.HelpString"));
            this.checkBoxUseMarriedName.Name = "checkBoxUseMarriedName";
            this.helpProvider.SetShowHelp(this.checkBoxUseMarriedName, ((bool)(resources.GetObject("checkBoxUseMarriedName.ShowHelp"))));
            this.checkBoxUseMarriedName.UseVisualStyleBackColor = true;
            this.checkBoxUseMarriedName.CheckedChanged += new System.EventHandler(this.checkBoxUseMarriedName_CheckedChanged);
            // 
            // checkBoxUseAKA
            // 
            resources.ApplyResources(this.checkBoxUseAKA, "checkBoxUseAKA");
            this.helpProvider.SetHelpKeyword(this.checkBoxUseAKA, resources.GetString("checkBoxUseAKA.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this.checkBoxUseAKA, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("checkBoxUseAKA.HelpNavigator"))));
            this.helpProvider.SetHelpString(this.checkBoxUseAKA, resources.GetString("checkBoxUseAKA.HelpString"));
            this.checkBoxUseAKA.Name = "checkBoxUseAKA";
            this.helpProvider.SetShowHelp(this.checkBoxUseAKA, ((bool)(resources.GetObject("checkBoxUseAKA.ShowHelp"))));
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
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.buttonCancel;
            this.ControlBox = false;
            this.Controls.Add(this.checkBoxUseAKAAdditionalEntry);
            this.Controls.Add(this.checkBoxUseTitles);
            this.Controls.Add(this.checkBoxUseMarriedName);
            this.Controls.Add(this.checkBoxUseAKA);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.helpProvider.SetHelpString(this, resources.GetString("$this.HelpString"));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "NameOptionsDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
	}
}
