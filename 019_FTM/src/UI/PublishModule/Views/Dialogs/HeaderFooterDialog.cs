/*
 * Edits the header and footer settings of chart options on a cloned working copy, so the options
 * passed in stay untouched while the user experiments. The constructor clones the options, fills
 * the controls from the clone and, for table layouts, disables the options that do not apply, all
 * with the initializing flag set so the change handlers stay quiet. After that, each handler
 * writes its control's value into the clone and calls CheckDirtyStatus, which compares the clone
 * field by field with the original and turns the OK button on or off. OK closes with
 * DialogResult.OK only when something differs, and callers read the edited copy back through
 * Options.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.UI.PublishModule.Models.ChartOptions;
using FTM.Shared;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Views;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    /// <summary>
    /// This class defines the layout and operations of the header and footer
    /// dialog.  This is where the header and footer options of a chart can
    /// be set and changed.
    /// </summary>
    [ToolboxItem(false)]
    public partial class HeaderFooterDialog : Form
    {
        /// <summary>
        /// Working copy that every change handler writes to; Options exposes this copy, not the
        /// original.
        /// </summary>
        BasicChartOptions _tempOptions;
        /// <summary>
        /// Options as passed in, used as the baseline in CheckDirtyStatus and as the value a bad
        /// number is reset to.
        /// </summary>
        BasicChartOptions _options;
        /// <summary>
        /// Set only by CheckDirtyStatus; buttonOK_Click does nothing while it is false, so OK has
        /// no effect before the first real change.
        /// </summary>
        bool _dataChanged = false;
        /// <summary>
        /// True while the constructor fills the controls, so the handlers neither copy values back
        /// into the clone nor run the dirty check.
        /// </summary>
        bool _initializing = false;

        /// <summary>
        /// Returns the clone whether or not the user pressed OK, so callers should check the dialog
        /// result before using it.
        /// </summary>
        public BasicChartOptions Options
        {
            get { return _tempOptions; }
            set { _tempOptions = value; }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public HeaderFooterDialog(BasicChartOptions options)
        {
            InitializeComponent();

            // get a local copy of the defaults.
            _options = options;
            
            // The clone must exist before InitializeControls, which reads every value from it.
            _tempOptions = (BasicChartOptions)_options.Clone();

            // intialize control settings.
            _initializing = true;
            InitializeControls();
            // Runs after InitializeControls so that, for a table layout, its cleared checkboxes
            // and empty text boxes override the loaded values.
            SetupControls(options);
            _initializing = false;

            // enable help system
            helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
        }

        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            // The base handling runs first; F1 is then marked handled whatever the base returned.
            bool result = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                // Reuses the Help button path; the arguments are null because the handler does not
                // read them.
                buttonHelp_Click(null, null);
                result = true;
            }
            return result;
        }

        private void SetupControls(BasicChartOptions options)
        {
            // if we are using a Table layout, certain options are not available.
            // disable those options.
            if (options.Layout == ChartLayoutTypes.Table)
            {
                this.textBoxNote.Enabled = false;
                this.checkBoxDrawBox.Enabled = false;
                // These changes happen while _initializing is true, so the handlers do not run and
                // the clone keeps its earlier draw box, page number and numbering values even
                // though the controls show them cleared.
                this.checkBoxDrawBox.Checked = false;

                this.checkBoxIncludePageNumbers.Enabled = false;
                this.checkBoxIncludePageNumbers.Checked = false;

                this.textBoxStartingNumber.Enabled = false;
                this.textBoxStartingNumber.Text = string.Empty;
                this.textBoxContinuationNumber.Enabled = false;
                this.textBoxContinuationNumber.Text = string.Empty;

                this.comboBoxIncludeNumbers.Enabled = false;
            }
        }

        void InitializeControls()
        {
            // initialize the user interface components.
            textBoxNote.Text = _tempOptions.HeaderFooterNote;
            checkBoxDrawBox.Checked = _tempOptions.HeaderFooterDrawBox;
            checkBoxPrintStatement.Checked = _tempOptions.HeaderFooterPrintCreatedWithFTM;
            checkBoxIncludeDate.Checked = _tempOptions.HeaderFooterIncludeDate;
            checkBoxIncludeTime.Checked = _tempOptions.HeaderFooterIncludeTime;
            checkBoxIncludePageNumbers.Checked = _tempOptions.HeaderFooterPageChartNumbers;
            checkBoxIncludeSubmitterInfo.Checked = _tempOptions.HeaderFooterIncludeSubmitterInfo;

            // page numbers.
            if (_tempOptions.HeaderFooterPageChartNumberLocation == PageNumberLocation.Bottom)
                comboBoxIncludeNumbers.SelectedIndex = 0;
            else
                comboBoxIncludeNumbers.SelectedIndex = 1;

            // Assigning Text here raises TextChanged, but the handlers ignore it because
            // _initializing is still set.
            textBoxStartingNumber.Text = _tempOptions.HeaderFooterStartingNumber.ToString();
            textBoxContinuationNumber.Text = _tempOptions.HeaderFooterContinuationNumber.ToString();

        }

        /// <summary>
        /// Compares every header and footer field of the clone with the original, so undoing an
        /// edit, such as unchecking a box that was just checked, turns OK off again.
        /// </summary>
        void CheckDirtyStatus()
        {
            bool isDirty = false;

            if (_tempOptions.HeaderFooterNote != _options.HeaderFooterNote)
                isDirty = true;

            if (_tempOptions.HeaderFooterDrawBox != _options.HeaderFooterDrawBox)
                isDirty = true;

            if (_tempOptions.HeaderFooterPrintCreatedWithFTM != _options.HeaderFooterPrintCreatedWithFTM)
                isDirty = true;

            if (_tempOptions.HeaderFooterIncludeSubmitterInfo != _options.HeaderFooterIncludeSubmitterInfo)
                isDirty = true;

            if (_tempOptions.HeaderFooterIncludeDate != _options.HeaderFooterIncludeDate)
                isDirty = true;

            if (_tempOptions.HeaderFooterIncludeTime != _options.HeaderFooterIncludeTime)
                isDirty = true;

            if (_tempOptions.HeaderFooterPageChartNumbers != _options.HeaderFooterPageChartNumbers)
                isDirty = true;
            
            // page numbers.
            if (_options.HeaderFooterPageChartNumberLocation == PageNumberLocation.Bottom)
            {
                // With an original of Bottom, any other location is a change; otherwise only Top
                // counts as unchanged. For example, an original of Top and a combo index of 0
                // (Bottom) marks the dialog dirty.
                if (_tempOptions.HeaderFooterPageChartNumberLocation != PageNumberLocation.Bottom)
                    isDirty = true;
            }
            else
            {
                if (_tempOptions.HeaderFooterPageChartNumberLocation != PageNumberLocation.Top)
                    isDirty = true;
            }

            // The numbers are compared by their text form.
            if (_tempOptions.HeaderFooterStartingNumber.ToString() != _options.HeaderFooterStartingNumber.ToString())
                isDirty = true;

            if (_tempOptions.HeaderFooterContinuationNumber.ToString() != _options.HeaderFooterContinuationNumber.ToString())
                isDirty = true;

            if (isDirty)
            {
                this._dataChanged = true;
                this.buttonOK.Enabled = true;
            }
            else
            {
                this._dataChanged = false;
                this.buttonOK.Enabled = false;
            }
        }

        private void textBoxNote_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.HeaderFooterNote = textBoxNote.Text;
                CheckDirtyStatus();
            }
        }

        private void checkBoxDrawBox_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.HeaderFooterDrawBox = checkBoxDrawBox.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludeSubmitterInfo_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.HeaderFooterIncludeSubmitterInfo = checkBoxIncludeSubmitterInfo.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxPrintStatement_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.HeaderFooterPrintCreatedWithFTM = checkBoxPrintStatement.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludeDate_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.HeaderFooterIncludeDate = checkBoxIncludeDate.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludeTime_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.HeaderFooterIncludeTime = checkBoxIncludeTime.Checked;
                CheckDirtyStatus();
            }
        }

        private void checkBoxIncludePageNumbers_CheckedChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                _tempOptions.HeaderFooterPageChartNumbers = checkBoxIncludePageNumbers.Checked;
                CheckDirtyStatus();
            }
        }

        private void comboBoxIncludeNumbers_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                // Mirrors the mapping in InitializeControls: index 0 is Bottom and any other index
                // is Top.
                if (comboBoxIncludeNumbers.SelectedIndex == 0)
                    _tempOptions.HeaderFooterPageChartNumberLocation = PageNumberLocation.Bottom;
                else
                    _tempOptions.HeaderFooterPageChartNumberLocation = PageNumberLocation.Top;

                CheckDirtyStatus();
            }
        }

        private void textBoxStartingNumber_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                int result = 0;

                try
                {
                    // Int32.Parse throws on empty text, on non-digits and on values outside the
                    // int range, so clearing the box or typing "1a" or "99999999999" all land in
                    // the catch.
                    result = Int32.Parse(textBoxStartingNumber.Text);
                    _tempOptions.HeaderFooterStartingNumber = result;
                }
                catch (Exception)
                {
                    // Setting Text raises TextChanged again, and that nested call parses the
                    // original value and stores it in the clone. For an original of 1 and typed
                    // text "1a", the box shows "1" again and the clone's starting number becomes
                    // 1.
                    textBoxStartingNumber.Text = _options.HeaderFooterStartingNumber.ToString();

                    // The message box appears after the text is reset, so the user sees the
                    // restored value behind it.
                    MessageBox.Show(GlobalStrings.StartingNumberMustBeAValidNumber);
                }

                this.CheckDirtyStatus();
            }
        }

        private void textBoxContinuationNumber_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                int result = 0;

                try
                {
                    result = Int32.Parse(textBoxContinuationNumber.Text);
                    _tempOptions.HeaderFooterContinuationNumber = result;
                }
                catch (Exception)
                {
                    // Same reset as for the starting number: the nested TextChanged stores the
                    // original continuation number in the clone, and the message reuses the
                    // starting number text.
                    textBoxContinuationNumber.Text = _options.HeaderFooterContinuationNumber.ToString();

                    MessageBox.Show(GlobalStrings.StartingNumberMustBeAValidNumber);
                }

                this.CheckDirtyStatus();
            }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            if (this._dataChanged)
            {
                // This only repoints the dialog's own field at the clone; the object the caller
                // passed in is not changed, so the caller gets the new values through Options.
                this._options = this._tempOptions;
                // Setting DialogResult already closes a modal dialog; Close also handles the case
                // where it was shown without ShowDialog.
                DialogResult = DialogResult.OK;
                Close();
            }
        }

        private void HeaderFooterDialog_Load(object sender, EventArgs e)
        {
        }

        private void buttonHelp_Click(object sender, EventArgs e)
        {
            // Uses the help file path set in the constructor, together with the navigator and
            // keyword the designer loaded from resources.
            HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }
    }
}
