/*
 * Lets the user replace an existing place name with a new one, on one fact or on every record
 * linked to that place, and optionally add a description. The constructor stores its inputs,
 * builds the controls, wires the place box events and runs SetupControls while _initializing is
 * set, so the place box's text handler skips its field updates during setup. After that, the text,
 * selection, radio and checkbox handlers keep NewPlaceName, EncodedPlaceName, ChangeAllInstances,
 * AddDesctiption and Description current. CheckDirtyStatus enables OK once anything differs from
 * the starting state, and the caller reads the properties after the dialog closes with OK.
 */
using System;
using System.Windows.Forms;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM.UI.Common
{
    /// <exclude />
    [System.ComponentModel.ToolboxItem(false)]
    public partial class ChangePlaceNameDialog : Form
    {
        /// <summary>
        /// Created after InitializeComponent because it needs the built form; the designer's
        /// Dispose calls its Cleanup.
        /// </summary>
        private HiddenMenuManager _hiddenMenu;
        private IPlaceName _oldPlaceName;
        private IPlaceName _newPlaceName;
        /// <summary>
        /// Set from the place box's PlaceName only when that differs from _oldPlaceName, or on
        /// PlaceChanged; cleared when the text box is emptied.
        /// </summary>
        private IPlaceName _encodedPlaceName;
        private string _description = "";
        private int _refCount;
        private bool _changeAllInstances;
        private bool _addDescription;
        private IFact _selectedFact;
        private IDataService _dbManager;
        private bool _initializing;
        /// <summary>
        /// Only CheckDirtyStatus and PlaceChanged set this to true; the only reset is at the end of
        /// textBoxNewPlaceName_PlaceChanged.
        /// </summary>
        private bool _dirty;

        /// <summary>
        /// Gets the encoded place name.
        /// </summary>
        /// <value>The encoded place name.</value>
        public IPlaceName EncodedPlaceName
        {
            // Null until a place different from the old one is chosen in the place box, and null
            // again after the text is cleared.
            get { return _encodedPlaceName;}
        }

        /// <summary>
        /// Gets a value indicating whether change all instances.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if change all instances; otherwise, <c>false</c>.
        /// </value>
        public bool ChangeAllInstances
        {
            get { return _changeAllInstances; }
        }

        /// <summary>
        /// Gets a value indicating whether add desctiption.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if add desctiption; otherwise, <c>false</c>.
        /// </value>
        public bool AddDesctiption
        {
            get { return _addDescription; }
        }

        /// <summary>
        /// Gets the description.
        /// </summary>
        /// <value>The description.</value>
        public string Description
        {
            get { return _description; }
        }

        /// <summary>
        /// Gets the new place name.
        /// </summary>
        /// <value>The new place name.</value>
        public IPlaceName NewPlaceName
        {
            // Starts as the constructor argument or, when that was null, the old place; typing
            // replaces it with a PlaceName built from the raw text, and clearing the text sets it
            // to null.
            get { return _newPlaceName; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ChangePlaceNameDialog"/> class.
        /// </summary>
        /// <param name="dbmanager">The dbmanager.</param>
        /// <param name="oldPlaceName">Name of the old place.</param>
        /// <param name="newPlaceName">Name of the new place.</param>
        /// <param name="selectedFact">The selected fact.</param>
        /// <param name="refCount">The ref count.</param>
        public ChangePlaceNameDialog(IDataService dbmanager, IPlaceName oldPlaceName, IPlaceName newPlaceName, IFact selectedFact, int refCount)
        {
            // Raised before any handler is attached and lowered only after SetupControls, so text
            // set during setup does not rebuild _newPlaceName from the text box.
            _initializing = true;

            _dbManager = dbmanager;
            _oldPlaceName = oldPlaceName;
            _newPlaceName = newPlaceName;
            _selectedFact = selectedFact;
            _refCount = refCount;

            InitializeComponent();
            _hiddenMenu = new HiddenMenuManager(this);

            // Subscribed before SetupControls, so setting the text there can raise this handler;
            // while _initializing is set it only runs CheckDirtyStatus.
            textBoxNewPlaceName.PlaceTextBox.TextChanged += PlaceTextBox_TextChanged;
            textBoxNewPlaceName.PlaceChanged += new EventHandler(textBoxNewPlaceName_PlaceChanged);
            textBoxNewPlaceName.DBManager = _dbManager;

            SetupControls();
            _initializing = false;

            helpProvider.HelpNamespace = Utils.GetHelpFilePath();
        }

        /// <summary>
        /// Processes a command key.
        /// </summary>
        /// <param name="msg">A <see cref="T:System.Windows.Forms.Message"/>, passed by reference, that represents the window message to process.</param>
        /// <param name="keyData">One of the <see cref="T:System.Windows.Forms.Keys"/> values that represents the key to process.</param>
        /// <returns>
        /// true if the character was processed by the control; otherwise, false.
        /// </returns>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool rc = base.ProcessCmdKey(ref msg, keyData);

            // F1 always opens help and reports the key as handled, whatever the base class
            // returned.
            if (keyData == Keys.F1)
            {
                helpBtn_Click(null, null);
                rc = true;
            }

            return rc;
        }

        private void textBoxNewPlaceName_PlaceChanged(object sender, EventArgs e)
        {
            // Setting _dirty first means OK is always enabled after a place is picked, whatever
            // the checks find; the reset afterwards lets the next check start from false.
            _dirty = true;
            _encodedPlaceName = textBoxNewPlaceName.PlaceName;

            CheckDirtyStatus();
            _dirty = false;
        }

        private void SetupControls()
        {
            // With a fact selected the user chooses between that fact and all instances,
            // defaulting to the fact; without one, change-all is forced and both choices are
            // locked.
            if (_selectedFact != null)
            {
                radioButtonChangeInstance.Checked = true;
                radioButtonChangeAll.Enabled = true;
                radioButtonChangeInstance.Enabled = true;
            }
            else
            {
                radioButtonChangeAll.Checked = true;
                radioButtonChangeAll.Enabled = false;
                radioButtonChangeInstance.Enabled = false;
            }

            // _oldPlaceName must not be null, since its ToString is called here and in
            // CheckDirtyStatus.
            textBoxOldPlaceName.Text = _oldPlaceName.ToString();

            // With no proposed name the box starts at the old name, and _newPlaceName becomes the
            // old place.
            if (_newPlaceName == null)
            {
                _newPlaceName = textBoxNewPlaceName.PlaceName = _oldPlaceName;
                textBoxNewPlaceName.PlaceNameString = textBoxNewPlaceName.PlaceTextBox.Text = _oldPlaceName.ToString();
            }
            else
            {
                textBoxNewPlaceName.PlaceName = _newPlaceName;
                textBoxNewPlaceName.PlaceNameString = textBoxNewPlaceName.PlaceTextBox.Text = _newPlaceName.ToString();
            }

            // A count of 1 uses the singular message; any other count, including 0, is formatted
            // into the plural one, so 3 puts 3 in its placeholder.
            if (_refCount == 1)
                labelPlaceLinkCount.Text = GlobalStrings.ChangePlaceLinkCount;
            else
                labelPlaceLinkCount.Text = String.Format(GlobalStrings.ChangePlaceLinksCount, _refCount);

            // Repeats the change-all handler's logic so _changeAllInstances and the checkbox
            // caption match the default chosen above.
            if (radioButtonChangeAll.Checked)
            {
                _changeAllInstances = true;
                checkBoxAddDescription.Text = GlobalStrings.ChangePlaceNameAddDecriptionAll;
            }
            else
            {
                _changeAllInstances = false;
                checkBoxAddDescription.Text = GlobalStrings.ChangePlaceNameAddDecriptionFact;
            }
        }

        private void radioButtonChangeAll_CheckedChanged(object sender, EventArgs e)
        {
            // Only the change-all button is wired; both buttons sit on the same form, so checking
            // the instance button clears this one and the else branch runs.
            if (radioButtonChangeAll.Checked)
            {
                _changeAllInstances = true;
                checkBoxAddDescription.Text = GlobalStrings.ChangePlaceNameAddDecriptionAll;
            }
            else
            {
                _changeAllInstances = false;
                checkBoxAddDescription.Text = GlobalStrings.ChangePlaceNameAddDecriptionFact;
            }
        }

        private void checkBoxAddDescription_CheckedChanged(object sender, EventArgs e)
        {
            // The description box is usable only while the option is checked, and checking it
            // alone is enough to enable OK.
            if (checkBoxAddDescription.Checked)
            {
                _addDescription = true;
                textBoxDescription.Enabled = true;
            }
            else
            {
                _addDescription = false;
                textBoxDescription.Enabled = false;
            }

            CheckDirtyStatus();
        }

        private void textBoxDescription_TextChanged(object sender, EventArgs e)
        {
            // Kept current even while the option is unchecked, so callers read AddDesctiption
            // before using Description.
            _description = textBoxDescription.Text;
        }

        private void PlaceTextBox_TextChanged(object sender, EventArgs e)
        {
            if (!_initializing)
            {
                if (!String.IsNullOrEmpty(textBoxNewPlaceName.PlaceTextBox.Text))
                {
                    // The typed text becomes the new name even when it matches no known place;
                    // EncodedPlaceName changes only when the place box also holds a place object
                    // different from the old one.
                    _newPlaceName = new PlaceName(textBoxNewPlaceName.PlaceTextBox.Text);

                    if (textBoxNewPlaceName.PlaceName != null && !textBoxNewPlaceName.PlaceName.Equals(_oldPlaceName))
                    {
                        _encodedPlaceName = textBoxNewPlaceName.PlaceName;
                    }
                }
                else
                {
                    // Empty text clears both results.
                    _encodedPlaceName = _newPlaceName = null;
                }
            }

            CheckDirtyStatus();
        }

        private void CheckDirtyStatus()
        {
            // Each test can only raise _dirty, never lower it: a checked description, text
            // differing from the old name's string, or a different place object each enables OK.
            if (checkBoxAddDescription.Checked)
            {
                _dirty = true;
            }

            if (!_oldPlaceName.ToString().Equals(textBoxNewPlaceName.PlaceTextBox.Text))
            {
                _dirty = true;
            }

            if (textBoxNewPlaceName.PlaceName != null && !textBoxNewPlaceName.PlaceName.Equals(_oldPlaceName))
            {
                _dirty = true;
            }

            btnOk.Enabled = _dirty;
        }

        private void helpBtn_Click(object sender, EventArgs e)
        {
            HelpUtility.ShowHelp(helpProvider.HelpNamespace, helpProvider.GetHelpNavigator(this), helpProvider.GetHelpKeyword(this));
        }

        private void btnOk_Click(object sender, EventArgs e)
        {
            // Focus moves to OK before PlaceName is read, so any processing the place box does on
            // losing focus happens first; the button's DialogResult then closes the form with OK.
            btnOk.Focus();

            if (textBoxNewPlaceName.PlaceName != null && !textBoxNewPlaceName.PlaceName.Equals(_oldPlaceName))
            {
                _encodedPlaceName = textBoxNewPlaceName.PlaceName;
            }
        }
    }
}
