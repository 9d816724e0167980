/*
 * Edits a copy of one fact's included-item options, keeps a live formatted sample of the fact on
 * screen, and enables OK only while the copy differs from the options passed in. The constructor
 * clones the options into _tempOptions and raises _initializing while InitializeControls loads the
 * controls, so the change handlers do not fire back. After that, each handler writes one control's
 * state into the copy and calls CheckDirtyStatus. CheckDirtyStatus compares the copy with _options
 * field by field, sets the OK button, and rebuilds the format string and sample. OK stores the
 * built string in the copy, which callers read through Options.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Charting.Shared;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.Shared.Controls;

namespace FTM.UI.PublishModule.Views.Dialogs
{
	/// <summary>
	/// Lets the user choose how a fact is formatted.
	/// </summary>
	[ToolboxItem(false)]
	public class FactOptionsDialog : System.Windows.Forms.Form
	{
		/// <summary>
		/// Original options from the caller; CheckDirtyStatus uses them as the baseline.
		/// </summary>
		private IncludedItemOptions _options;
		/// <summary>
		/// Working copy that the handlers edit; the constructor replaces it with a clone of the
		/// caller's options.
		/// </summary>
		private IncludedItemOptions _tempOptions = new IncludedItemOptions();
		/// <summary>
		/// Format string assembled by buildFactFormatString from the control states, such as "LF: d
		/// in p; t".
		/// </summary>
		private String _factFormatString = "";

		/// <summary>
		/// Result of the last CheckDirtyStatus; buttonOK_Click does nothing unless it is true.
		/// </summary>
		private bool _dataChanged = false;
		/// <summary>
		/// True only during construction, so the CheckedChanged handlers ignore the programmatic
		/// checks made by InitializeControls.
		/// </summary>
		private bool _initializing = false;
		private bool _isSharedFact;
        private bool _showOnlyPreferred = false;
        private bool _allowDatePlaceDesc = true;
		private bool _allowLabelFormatting = true;

		private IFactType _factType;
		private IFact _fact;

		private System.ComponentModel.IContainer components = null;
		private System.Windows.Forms.GroupBox groupBoxInclude;
		private System.Windows.Forms.CheckBox checkBoxIncludeIn;
		private System.Windows.Forms.CheckBox checkBoxIncludePlace;
		private System.Windows.Forms.CheckBox checkBoxIncludeDate;
		private System.Windows.Forms.CheckBox checkBoxIncludeDescription;
		private System.Windows.Forms.GroupBox groupBoxSample;
		private System.Windows.Forms.Button buttonHelp;
		private System.Windows.Forms.Button buttonCancel;
		private System.Windows.Forms.Button buttonOK;
		private System.Windows.Forms.GroupBox groupBoxLabels;
		private System.Windows.Forms.RadioButton radioButtonAbbreviatedFactLabel;
		private System.Windows.Forms.RadioButton radioButtonShortFactLabel;
		private System.Windows.Forms.RadioButton radioButtonFullFactLabel;
		private System.Windows.Forms.CheckBox checkBoxIncludeFactLabel;
		private System.Windows.Forms.Label labelSampleText;
		private System.Windows.Forms.HelpProvider helpProvider;
		private System.Windows.Forms.ComboBox comboCaseOptions;
		private System.Windows.Forms.Label label1;
		private System.Windows.Forms.CheckBox checkBoxIncludeNonPreferredFacts;

		public bool AllowLabelFormatting
		{
			get { return _allowLabelFormatting; }
			// Disables the label group box, the include-label check box and the case combo
			// together.
			set 
			{
				_allowLabelFormatting = value;
				groupBoxLabels.Enabled = _allowLabelFormatting;
				checkBoxIncludeFactLabel.Enabled = _allowLabelFormatting;
				comboCaseOptions.Enabled = _allowLabelFormatting;
			}
		}

		FactLabelCase _caseOptions = FactLabelCase.UpperCase;
		public FactLabelCase LabelCaseOptions
		{
			get { return _caseOptions; }
			// Setting SelectedIndex raises SelectedIndexChanged when the index changes, so this
			// setter also writes the case into the working copy and re-runs the dirty check.
			set
			{
				_caseOptions = value;
				comboCaseOptions.SelectedIndex = (int)_caseOptions;
			}
		}

		/// <summary>
		/// Returns the working copy, not the object passed to the constructor.
		/// </summary>
		public IncludedItemOptions Options
		{
			get { return _tempOptions; }
			set { _tempOptions = value; }
		}

        /// <summary>
        /// fact and factType are dereferenced here, so both must be non-null.
        /// </summary>
        public FactOptionsDialog(IncludedItemOptions options, IFact fact, IFactType factType, bool onlyPreferred, bool allowDatePlaceDesc)
		{
		
			InitializeComponent();

            _fact = fact;
            this.Text = String.Format (GlobalStrings.FactOptionsDialogTitle, _fact.Type.Label);
            _factType = factType;
			_isSharedFact = (factType.Info & FactTypeInfo.SharedFact) == FactTypeInfo.SharedFact;
			_options = options;
            _showOnlyPreferred = onlyPreferred;
            _allowDatePlaceDesc = allowDatePlaceDesc; 
			// Cloning keeps the caller's object unchanged so it can serve as the baseline for
			// CheckDirtyStatus.
			_tempOptions = (IncludedItemOptions) options.Clone();
			_factFormatString = _tempOptions.FactFormatString;

			_initializing = true;

			InitializeControls();

            helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
			_caseOptions = _tempOptions.FactLabelCase;
			// The combo starts at index -1, so this assignment raises
			// comboCaseOptions_SelectedIndexChanged, which _initializing does not guard. That run
			// calls CheckDirtyStatus and so sets the starting enabled state of OK.
			comboCaseOptions.SelectedIndex = (int)_caseOptions;

			_initializing = false;
		}

		/// <summary>
		/// Loads the controls from the working copy. Later blocks override Enabled values set by
		/// earlier ones, so the order of the blocks decides the final state.
		/// </summary>
		private void InitializeControls()
		{
			checkBoxIncludeDate.Checked = _tempOptions.FactOptionsIncludeDate;
			checkBoxIncludePlace.Checked = _tempOptions.FactOptionsIncludePlace;

			if (_tempOptions.FactTypeID == 48)
			{
				checkBoxIncludePlace.Enabled = false;
				checkBoxIncludeDate.Enabled = false;
			}

			// "In" can only be edited while place is included.
			if (_tempOptions.FactOptionsIncludePlace)
			{
				checkBoxIncludeIn.Enabled = true;
			}
			else
			{
				checkBoxIncludeIn.Enabled = false;
			}

			checkBoxIncludeIn.Checked = _tempOptions.FactOptionsIncludeIn;
			checkBoxIncludeDescription.Checked = _tempOptions.FactOptionsIncludeDescription;
			checkBoxIncludeFactLabel.Checked = _tempOptions.FactOptionsIncludeFactLabel;
			// The check box is bound to FactOptionsIncludeOnlyPreferred.
			checkBoxIncludeNonPreferredFacts.Checked = _tempOptions.FactOptionsIncludeOnlyPreferred;

			if (_isSharedFact)
			{
				checkBoxIncludeNonPreferredFacts.Enabled = false;
			}
			else
			{
				checkBoxIncludeNonPreferredFacts.Enabled = true;
			}
			
			if ((_fact.Type.Info & FactTypeInfo.SharedFact) == FactTypeInfo.SharedFact)
			{
				checkBoxIncludeNonPreferredFacts.Enabled = false;
			}

			if (_tempOptions.FactOptionsIncludeFactLabel)
			{
				radioButtonFullFactLabel.Enabled = true ;
				radioButtonShortFactLabel.Enabled = true ;
				radioButtonAbbreviatedFactLabel.Enabled = true;
			}
			else
			{
				radioButtonFullFactLabel.Enabled = false;
				radioButtonShortFactLabel.Enabled = false;
				radioButtonAbbreviatedFactLabel.Enabled = false;
			}

			// If the format matches none of the three values, no radio button is checked.
			if (_tempOptions.FactLabelFormat == FactLabelFormat.FullLabel)
			{
				radioButtonFullFactLabel.Checked = true;
			}
			else if (_tempOptions.FactLabelFormat == FactLabelFormat.ShortLabel)
			{
				radioButtonShortFactLabel.Checked = true;
			}
			else if (_tempOptions.FactLabelFormat == FactLabelFormat.AbbreviatedLabel)
			{
				radioButtonAbbreviatedFactLabel.Checked = true;
			}

            // This runs after both shared-fact checks, so _showOnlyPreferred alone decides whether
            // this check box ends up enabled.
            if (_showOnlyPreferred)
            {
                checkBoxIncludeNonPreferredFacts.Enabled = true;
            }
            else
            {
                checkBoxIncludeNonPreferredFacts.Enabled = false;
            }

            // Disabling only blocks editing; the Checked values loaded above are kept and still
            // feed the format string.
            if (!_allowDatePlaceDesc)
            {
                checkBoxIncludePlace.Enabled = false;
                checkBoxIncludeDate.Enabled = false;
                checkBoxIncludeDescription.Enabled = false;
                checkBoxIncludeIn.Enabled = false;
            }
			
			if ((_tempOptions.FactTypeID == 53) || (_tempOptions.FactTypeID == 64) || (_tempOptions.FactTypeID == 92))
			{
				checkBoxIncludeDate.Enabled = false;
				checkBoxIncludePlace.Enabled = false;
			}

			// Builds the first sample from the states just loaded.
			buildFactFormatString();
		}

		/// <summary>
		/// F1 opens help through the Help button's handler and is reported as handled whatever the
		/// base class returned.
		/// </summary>
		protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
		{
			bool ret = base.ProcessCmdKey (ref msg, keyData);
			if (keyData == Keys.F1)
			{
				buttonHelp_Click(null, null);
				ret = true;
			}

			return ret;
		}

		/// <summary>
		/// Turns OK on as soon as any field differs, and off when all match again. For example,
		/// checking Date and then unchecking it makes the copy equal the original, so OK is
		/// disabled again.
		/// </summary>
		private void CheckDirtyStatus()
		{
			bool dataChanged = false;

			if (_tempOptions.FactOptionsIncludeDate != _options.FactOptionsIncludeDate)
				dataChanged = true;
			if (_tempOptions.FactOptionsIncludePlace != _options.FactOptionsIncludePlace)
				dataChanged = true;			
			if (_tempOptions.FactOptionsIncludeIn != _options.FactOptionsIncludeIn)
				dataChanged = true;
			if (_tempOptions.FactOptionsIncludeDescription != _options.FactOptionsIncludeDescription)
				dataChanged = true;

			if (_tempOptions.FactOptionsIncludeFactLabel != _options.FactOptionsIncludeFactLabel)
				dataChanged = true;
			if (_tempOptions.FactOptionsIncludeOnlyPreferred != _options.FactOptionsIncludeOnlyPreferred)
				dataChanged = true;

			// For these three formats, the chained tests amount to asking whether the two formats
			// differ.
			if (_options.FactLabelFormat == FactLabelFormat.FullLabel)
			{
				if (_tempOptions.FactLabelFormat != FactLabelFormat.FullLabel)
					dataChanged = true;
			}
			else if (_options.FactLabelFormat == FactLabelFormat.ShortLabel)
			{
				if (_tempOptions.FactLabelFormat != FactLabelFormat.ShortLabel)
					dataChanged = true;
			}
			else if (_options.FactLabelFormat == FactLabelFormat.AbbreviatedLabel)
			{
				if (_tempOptions.FactLabelFormat != FactLabelFormat.AbbreviatedLabel)
					dataChanged = true;
			}

			if (_options.FactLabelCase == FactLabelCase.UpperCase)
			{
				if (_tempOptions.FactLabelCase != FactLabelCase.UpperCase)
					dataChanged = true;
			}
			else if (_options.FactLabelCase == FactLabelCase.CapitalizeEachWord)
			{
				if (_tempOptions.FactLabelCase != FactLabelCase.CapitalizeEachWord)
					dataChanged = true;
			}
			else if (_options.FactLabelCase == FactLabelCase.LowerCase)
			{
				if (_tempOptions.FactLabelCase != FactLabelCase.LowerCase)
					dataChanged = true;
			}

			if (_tempOptions.FactFormatString != _options.FactFormatString)
				dataChanged = true;


			if (dataChanged)
			{
				_dataChanged = true;
				buttonOK.Enabled = true;
			}
			else
			{
				_dataChanged = false;
				buttonOK.Enabled = false;
			}

			// Rebuilt after every change, so the sample follows the controls even when nothing is
			// dirty.
			buildFactFormatString();
		}

		/// <summary>
		/// Reads the controls directly; only the case is taken from _caseOptions. The pieces are
		/// joined as label, date, in, place, description.
		/// </summary>
		private void buildFactFormatString()
		{
			string Date = "";
			string Place = "";
			string Desc = "";
			string In = "";
			string label = "";

			if (checkBoxIncludeFactLabel.Checked)
			{
				if (radioButtonFullFactLabel.Checked)
				{
					label = "lf:";
				}
				else if (radioButtonShortFactLabel.Checked)
				{
					label = "ls:";
				}
				else if (radioButtonAbbreviatedFactLabel.Checked)
				{
					label = "la:";
				}

				// Upper case turns "lf:" into "LF:", capitalize-each-word gives "Lf:", and lower
				// case leaves it as it is.
				if (_caseOptions == FactLabelCase.UpperCase)
				{
					label = label.ToUpper();
				}
				else if (_caseOptions == FactLabelCase.CapitalizeEachWord)
				{
					label = label[0].ToString().ToUpper() + label.Substring(1);
				}
			}
			
			if (checkBoxIncludeDate.Checked)
			{
				Date = " d";
			}

			// " in" is added only when In, Date and Place are all checked. If Place is unchecked,
			// a checked In has no effect.
			if ((checkBoxIncludeIn.Checked)&&(checkBoxIncludeDate.Checked)&&(checkBoxIncludePlace.Checked))
			{
				In = " in" ;
			}

			if (checkBoxIncludePlace.Checked)
			{
				Place = " p";
			}

			if (checkBoxIncludeDescription.Checked)
			{
				// The "; " separator is used only when a date or place comes before the
				// description. For example, a short lower-case label with only the description
				// gives "ls: t".
				if ((checkBoxIncludeDate.Checked)||(checkBoxIncludePlace.Checked))
				{
					Desc = "; t";
				}
				else
				{
					Desc = " t";
				}
			}

			_factFormatString = label + Date + In + Place + Desc;


			// Formats the string against this dialog's fact using the default fact format info,
			// and shows the result as the sample.
			TaldaTor.Shared.FormatInfo formatProvider = (TaldaTor.Shared.FormatInfo)TaldaTor.Shared.FactFormatInfo.Default;
			labelSampleText.Text = formatProvider.Format( _factFormatString, _fact, null);
		}
		#region Event handlers

		/// <summary>
		/// Copies the built string into the working copy before closing with OK, because the
		/// handlers never store it there themselves.
		/// </summary>
		private void buttonOK_Click(object sender, System.EventArgs e)
		{
			if (_dataChanged)
			{
				_tempOptions.FactFormatString = _factFormatString;

				_options = _tempOptions;
				this.DialogResult = DialogResult.OK;
				this.Close ();
			}
		}

		/// <summary>
		/// Each check box handler follows the same pattern: skip during construction, copy the
		/// control state into the working copy, then re-run the dirty check.
		/// </summary>
		private void checkBoxIncludeDate_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initializing)
			{
				_tempOptions.FactOptionsIncludeDate = checkBoxIncludeDate.Checked;

				CheckDirtyStatus();
			}
		}

		private void checkBoxIncludePlace_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initializing)
			{
				// Place also controls whether In can be edited, matching the rule in
				// InitializeControls.
				_tempOptions.FactOptionsIncludePlace = checkBoxIncludePlace.Checked;
				
				if (_tempOptions.FactOptionsIncludePlace)
				{
					checkBoxIncludeIn.Enabled = true;
				}
				else
				{
					checkBoxIncludeIn.Enabled = false;
				}

				CheckDirtyStatus();
			}
		}

		private void checkBoxIncludeIn_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initializing)
			{
				_tempOptions.FactOptionsIncludeIn = checkBoxIncludeIn.Checked;
			
				CheckDirtyStatus();
			}
		}

		private void checkBoxIncludeDescription_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initializing)
			{
				_tempOptions.FactOptionsIncludeDescription = checkBoxIncludeDescription.Checked;

				CheckDirtyStatus();
			}
		}
		
		private void checkBoxIncludeNonPreferredFacts_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initializing)
			{
				_tempOptions.FactOptionsIncludeOnlyPreferred = checkBoxIncludeNonPreferredFacts.Checked;

				CheckDirtyStatus();
			}
		}

		private void checkBoxIncludeFactLabel_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initializing)
			{
				_tempOptions.FactOptionsIncludeFactLabel = checkBoxIncludeFactLabel.Checked;

				if (_tempOptions.FactOptionsIncludeFactLabel)
				{
					radioButtonFullFactLabel.Enabled = true ;
					radioButtonShortFactLabel.Enabled = true ;
					radioButtonAbbreviatedFactLabel.Enabled = true;
				}
				else
				{
					radioButtonFullFactLabel.Enabled = false;
					radioButtonShortFactLabel.Enabled = false;
					radioButtonAbbreviatedFactLabel.Enabled = false;
				}

				CheckDirtyStatus();
			}
		}
		
		/// <summary>
		/// Switching radio buttons raises CheckedChanged on both the old and the new button. Acting
		/// only on the one being checked updates the copy once.
		/// </summary>
		private void radioButtonFullFactLabel_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initializing)
			{
				if(radioButtonFullFactLabel.Checked)
				{
					_tempOptions.FactLabelFormat = FactLabelFormat.FullLabel;
				
					CheckDirtyStatus();
				}
			}
		}
		
		private void radioButtonShortFactLabel_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initializing)
			{
				if(radioButtonShortFactLabel.Checked)
				{
					_tempOptions.FactLabelFormat = FactLabelFormat.ShortLabel;

					CheckDirtyStatus();
				}
			}
		}

		private void radioButtonAbbreviatedFactLabel_CheckedChanged(object sender, System.EventArgs e)
		{
			if (!_initializing)
			{

				if(radioButtonAbbreviatedFactLabel.Checked)
				{
					_tempOptions.FactLabelFormat = FactLabelFormat.AbbreviatedLabel;
				
					CheckDirtyStatus();
				}
			}
		}

		private void buttonHelp_Click(object sender, System.EventArgs e)
		{
			FTM.Shared.HelpUtility.ShowHelp (helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
		}

		#endregion

		/// <summary>
		/// Guarded by sender rather than _initializing, so it also runs during construction. The
		/// cast assumes the combo items are in the same order as the FactLabelCase values.
		/// </summary>
		private void comboCaseOptions_SelectedIndexChanged(object sender, System.EventArgs e)
		{
			if (sender != null)
			{
				_caseOptions = (FactLabelCase)comboCaseOptions.SelectedIndex;

				_tempOptions.FactLabelCase = _caseOptions;
				CheckDirtyStatus();
			}
		}

		/// <summary>
		/// Clean up any resources being used.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Windows Form Designer generated code

		/// <summary>
		/// Text and layout come from the resource file. Cancel carries DialogResult.Cancel and
		/// closes the form with no handler, while OK has no DialogResult, so it closes only through
		/// buttonOK_Click.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FactOptionsDialog));
			this.groupBoxInclude = new System.Windows.Forms.GroupBox();
			this.checkBoxIncludeNonPreferredFacts = new System.Windows.Forms.CheckBox();
			this.checkBoxIncludeDescription = new System.Windows.Forms.CheckBox();
			this.checkBoxIncludeIn = new System.Windows.Forms.CheckBox();
			this.checkBoxIncludePlace = new System.Windows.Forms.CheckBox();
			this.checkBoxIncludeDate = new System.Windows.Forms.CheckBox();
			this.groupBoxSample = new System.Windows.Forms.GroupBox();
			this.labelSampleText = new System.Windows.Forms.Label();
			this.buttonHelp = new System.Windows.Forms.Button();
			this.buttonCancel = new System.Windows.Forms.Button();
			this.buttonOK = new System.Windows.Forms.Button();
			this.groupBoxLabels = new System.Windows.Forms.GroupBox();
			this.comboCaseOptions = new System.Windows.Forms.ComboBox();
			this.label1 = new System.Windows.Forms.Label();
			this.radioButtonAbbreviatedFactLabel = new System.Windows.Forms.RadioButton();
			this.radioButtonShortFactLabel = new System.Windows.Forms.RadioButton();
			this.radioButtonFullFactLabel = new System.Windows.Forms.RadioButton();
			this.checkBoxIncludeFactLabel = new System.Windows.Forms.CheckBox();
			this.helpProvider = new System.Windows.Forms.HelpProvider();
			this.groupBoxInclude.SuspendLayout();
			this.groupBoxSample.SuspendLayout();
			this.groupBoxLabels.SuspendLayout();
			this.SuspendLayout();
			// 
			// groupBoxInclude
			// 
			this.groupBoxInclude.Controls.Add(this.checkBoxIncludeNonPreferredFacts);
			this.groupBoxInclude.Controls.Add(this.checkBoxIncludeDescription);
			this.groupBoxInclude.Controls.Add(this.checkBoxIncludeIn);
			this.groupBoxInclude.Controls.Add(this.checkBoxIncludePlace);
			this.groupBoxInclude.Controls.Add(this.checkBoxIncludeDate);
			resources.ApplyResources(this.groupBoxInclude, "groupBoxInclude");
			this.groupBoxInclude.Name = "groupBoxInclude";
			this.groupBoxInclude.TabStop = false;
			// 
			// checkBoxIncludeNonPreferredFacts
			// 
			resources.ApplyResources(this.checkBoxIncludeNonPreferredFacts, "checkBoxIncludeNonPreferredFacts");
			this.checkBoxIncludeNonPreferredFacts.Name = "checkBoxIncludeNonPreferredFacts";
			this.helpProvider.SetShowHelp(this.checkBoxIncludeNonPreferredFacts, ((bool)(resources.GetObject("checkBoxIncludeNonPreferredFacts.ShowHelp"))));
			this.checkBoxIncludeNonPreferredFacts.UseVisualStyleBackColor = true;
			this.checkBoxIncludeNonPreferredFacts.CheckedChanged += new System.EventHandler(this.checkBoxIncludeNonPreferredFacts_CheckedChanged);
			// 
			// checkBoxIncludeDescription
			// 
			resources.ApplyResources(this.checkBoxIncludeDescription, "checkBoxIncludeDescription");
			this.checkBoxIncludeDescription.Name = "checkBoxIncludeDescription";
			this.checkBoxIncludeDescription.UseVisualStyleBackColor = true;
			this.checkBoxIncludeDescription.CheckedChanged += new System.EventHandler(this.checkBoxIncludeDescription_CheckedChanged);
			// 
			// checkBoxIncludeIn
			// 
			resources.ApplyResources(this.checkBoxIncludeIn, "checkBoxIncludeIn");
			this.checkBoxIncludeIn.Name = "checkBoxIncludeIn";
			this.checkBoxIncludeIn.UseVisualStyleBackColor = true;
			this.checkBoxIncludeIn.CheckedChanged += new System.EventHandler(this.checkBoxIncludeIn_CheckedChanged);
			// 
			// checkBoxIncludePlace
			// 
			resources.ApplyResources(this.checkBoxIncludePlace, "checkBoxIncludePlace");
			this.checkBoxIncludePlace.Name = "checkBoxIncludePlace";
			this.checkBoxIncludePlace.UseVisualStyleBackColor = true;
			this.checkBoxIncludePlace.CheckedChanged += new System.EventHandler(this.checkBoxIncludePlace_CheckedChanged);
			// 
			// checkBoxIncludeDate
			// 
			resources.ApplyResources(this.checkBoxIncludeDate, "checkBoxIncludeDate");
			this.checkBoxIncludeDate.Name = "checkBoxIncludeDate";
			this.checkBoxIncludeDate.UseVisualStyleBackColor = true;
			this.checkBoxIncludeDate.CheckedChanged += new System.EventHandler(this.checkBoxIncludeDate_CheckedChanged);
			// 
			// groupBoxSample
			// 
			resources.ApplyResources(this.groupBoxSample, "groupBoxSample");
			this.groupBoxSample.Controls.Add(this.labelSampleText);
			this.groupBoxSample.Name = "groupBoxSample";
			this.groupBoxSample.TabStop = false;
			// 
			// labelSampleText
			// 
			resources.ApplyResources(this.labelSampleText, "labelSampleText");
			this.labelSampleText.Name = "labelSampleText";
			// 
			// buttonHelp
			// 
			resources.ApplyResources(this.buttonHelp, "buttonHelp");
			this.buttonHelp.Name = "buttonHelp";
			this.buttonHelp.UseVisualStyleBackColor = true;
			this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
			// 
			// buttonCancel
			// 
			resources.ApplyResources(this.buttonCancel, "buttonCancel");
			this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.buttonCancel.Name = "buttonCancel";
			this.buttonCancel.UseVisualStyleBackColor = true;
			// 
			// buttonOK
			// 
			resources.ApplyResources(this.buttonOK, "buttonOK");
			this.buttonOK.Name = "buttonOK";
			this.buttonOK.UseVisualStyleBackColor = true;
			this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
			// 
			// groupBoxLabels
			// 
			this.groupBoxLabels.Controls.Add(this.comboCaseOptions);
			this.groupBoxLabels.Controls.Add(this.label1);
			this.groupBoxLabels.Controls.Add(this.radioButtonAbbreviatedFactLabel);
			this.groupBoxLabels.Controls.Add(this.radioButtonShortFactLabel);
			this.groupBoxLabels.Controls.Add(this.radioButtonFullFactLabel);
			this.groupBoxLabels.Controls.Add(this.checkBoxIncludeFactLabel);
			resources.ApplyResources(this.groupBoxLabels, "groupBoxLabels");
			this.groupBoxLabels.Name = "groupBoxLabels";
			this.groupBoxLabels.TabStop = false;
			// 
			// comboCaseOptions
			// 
			this.comboCaseOptions.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.comboCaseOptions.FormattingEnabled = true;
			this.comboCaseOptions.Items.AddRange(new object[] {
			resources.GetString("comboCaseOptions.Items"),
			resources.GetString("comboCaseOptions.Items1"),
			resources.GetString("comboCaseOptions.Items2")});
			resources.ApplyResources(this.comboCaseOptions, "comboCaseOptions");
			this.comboCaseOptions.Name = "comboCaseOptions";
			this.comboCaseOptions.SelectedIndexChanged += new System.EventHandler(this.comboCaseOptions_SelectedIndexChanged);
			// 
			// label1
			// 
			resources.ApplyResources(this.label1, "label1");
			this.label1.Name = "label1";
			// 
			// radioButtonAbbreviatedFactLabel
			// 
			resources.ApplyResources(this.radioButtonAbbreviatedFactLabel, "radioButtonAbbreviatedFactLabel");
			this.radioButtonAbbreviatedFactLabel.Name = "radioButtonAbbreviatedFactLabel";
			this.radioButtonAbbreviatedFactLabel.TabStop = true;
			this.radioButtonAbbreviatedFactLabel.UseVisualStyleBackColor = true;
			this.radioButtonAbbreviatedFactLabel.CheckedChanged += new System.EventHandler(this.radioButtonAbbreviatedFactLabel_CheckedChanged);
			// 
			// radioButtonShortFactLabel
			// 
			resources.ApplyResources(this.radioButtonShortFactLabel, "radioButtonShortFactLabel");
			this.radioButtonShortFactLabel.Name = "radioButtonShortFactLabel";
			this.radioButtonShortFactLabel.TabStop = true;
			this.radioButtonShortFactLabel.UseVisualStyleBackColor = true;
			this.radioButtonShortFactLabel.CheckedChanged += new System.EventHandler(this.radioButtonShortFactLabel_CheckedChanged);
			// 
			// radioButtonFullFactLabel
			// 
			resources.ApplyResources(this.radioButtonFullFactLabel, "radioButtonFullFactLabel");
			this.radioButtonFullFactLabel.Name = "radioButtonFullFactLabel";
			this.radioButtonFullFactLabel.TabStop = true;
			this.radioButtonFullFactLabel.UseVisualStyleBackColor = true;
			this.radioButtonFullFactLabel.CheckedChanged += new System.EventHandler(this.radioButtonFullFactLabel_CheckedChanged);
			// 
			// checkBoxIncludeFactLabel
			// 
			resources.ApplyResources(this.checkBoxIncludeFactLabel, "checkBoxIncludeFactLabel");
			this.checkBoxIncludeFactLabel.Name = "checkBoxIncludeFactLabel";
			this.checkBoxIncludeFactLabel.UseVisualStyleBackColor = true;
			this.checkBoxIncludeFactLabel.CheckedChanged += new System.EventHandler(this.checkBoxIncludeFactLabel_CheckedChanged);
			// 
			// FactOptionsDialog
			// 
			this.AcceptButton = this.buttonOK;
			resources.ApplyResources(this, "$this");
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.CancelButton = this.buttonCancel;
			this.Controls.Add(this.groupBoxLabels);
			this.Controls.Add(this.buttonHelp);
			this.Controls.Add(this.buttonCancel);
			this.Controls.Add(this.buttonOK);
			this.Controls.Add(this.groupBoxSample);
			this.Controls.Add(this.groupBoxInclude);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.Fixed3D;
			this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
			this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.Name = "FactOptionsDialog";
			this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
			this.ShowIcon = false;
			this.ShowInTaskbar = false;
			this.groupBoxInclude.ResumeLayout(false);
			this.groupBoxInclude.PerformLayout();
			this.groupBoxSample.ResumeLayout(false);
			this.groupBoxLabels.ResumeLayout(false);
			this.groupBoxLabels.PerformLayout();
			this.ResumeLayout(false);
		}

		#endregion
	}
}
