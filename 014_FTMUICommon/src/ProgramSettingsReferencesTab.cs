/*
 * Loads the automatic reference-number settings for persons and unions into two groups of
 * controls, tracks whether the user changed them, and writes them back on save. Each group has an
 * enable checkbox, three radio buttons (numbers, prefix, suffix) and prefix and suffix text boxes.
 * ReferenceTabInit fills the controls from FTM.Shared.Settings.Default while _UISetup is true, so
 * the change handlers it triggers only adjust enabled states and do not mark the tab as changed.
 * After that, any user edit sets _refNumberAreaChanged, and ReferencesTabSave writes the settings
 * and passes the new formats to RINFormatInfo only when that flag is set.
 */
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class ProgramSettingsReferencesTab : UserControl, IProgramSettingsReferencesTab, ISmartPartInfoProvider
    {
        /// <summary>
        /// Assigned through the Presenter setter and disposed in Dispose.
        /// </summary>
        private ProgramSettingsReferencesTabPresenter _presenter;
        /// <summary>
        /// Change flag that every control handler sets outside of setup; ReferencesTabSave writes
        /// nothing while it is false.
        /// </summary>
        public bool _refNumberAreaChanged;
        public bool _LabelAreaChanged;
        /// <summary>
        /// True only while ReferenceTabInit runs, so the handlers fired by its own assignments do
        /// not count as user changes.
        /// </summary>
        private bool _UISetup;

        public ProgramSettingsReferencesTab()
        {
            InitializeComponent();
            BackColor = SystemColors.Window;
            // The help keyword, navigator and ShowHelp flags come from the resources in
            // InitializeComponent; this sets the help file they refer to.
            helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
        }

        /// <summary>
        /// ObjectBuilder builds a new presenter for this attribute when the view is built, and the
        /// setter links that presenter back to this view.
        /// </summary>
        [CreateNew]
        public ProgramSettingsReferencesTabPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = (IProgramSettingsReferencesTab)this;
            }
        }

        /// <summary>
        /// The requested type is ignored and a TabSmartPartInfo is always returned, with
        /// ActivateTab false so that showing this part does not switch to its tab.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            TabSmartPartInfo ti = new TabSmartPartInfo();
            ti.Description = FTM.Shared.GlobalStrings.ProgramOptionsDescription;
            ti.Title = FTM.Shared.GlobalStrings.ProgramOptionsReferencesTabTitle;
            ti.ActivateTab = false;
            return ti;
        }

        #region INTERFACE IMPLEMENTATIONS and Related Stuff


        internal void ReferenceTabInit()
        {
            // Set before any Checked or Text assignment, because those assignments raise
            // CheckedChanged and TextChanged.
            _UISetup = true;
            checkBoxUseRN.Checked = FTM.Shared.Settings.Default.AutoRINPersonEnabled;
            // Option codes are 1 for prefix and 2 for suffix; 0 or any other value selects numbers
            // and ignores the stored value. For example, option 2 with value "A" checks the suffix
            // radio, puts "A" in textBoxRNSuffix and leaves the prefix box untouched.
            switch (FTM.Shared.Settings.Default.AutoRINPersonOption)
            {
                case 1:    // Prefix 
                    radioButtonRNPrefix.Checked = true;
                    textBoxRNPrefix.Text = FTM.Shared.Settings.Default.AutoRINPersonValue;
                    break;
                case 2:    // Suffix
                    radioButtonRNSuffix.Checked = true;
                    textBoxRNSuffix.Text = FTM.Shared.Settings.Default.AutoRINPersonValue;
                    break;
                default:    // 0  Numbers 
                    radioButtonRNNumbers.Checked = true;
                    break;
            }
            // The union settings go to the MRN group with the same 0, 1, 2 mapping.
            checkBoxUseMRN.Checked = FTM.Shared.Settings.Default.AutoRINUnionEnabled;
            switch (FTM.Shared.Settings.Default.AutoRINUnionOption)
            {
                case 1:    // Prefix 
                    radioButtonMRNPrefix.Checked = true;
                    textBoxMRNPrefix.Text = FTM.Shared.Settings.Default.AutoRINUnionValue;
                    break;
                case 2:    // Suffix
                    radioButtonMRNSuffix.Checked = true;
                    textBoxMRNSuffix.Text = FTM.Shared.Settings.Default.AutoRINUnionValue;
                    break;
                default:    // 0  Numbers 
                    radioButtonMRNNumbers.Checked = true;
                    break;
            }
            // Cleared so that later edits by the user set the change flag.
            _UISetup = false;
        }

        internal void ReferencesTabSave()
        {
            // A change in either group rewrites both groups' settings.
            if (_refNumberAreaChanged)
            {
                FTM.Shared.Settings.Default.AutoRINPersonEnabled = checkBoxUseRN.Checked;
                // Checked in the order suffix, prefix, numbers, and only the text box of the
                // selected option is stored. Numbers stores option 0 with an empty value, so typed
                // text in a box that is not selected is dropped.
                if (radioButtonRNSuffix.Checked)
                {
                    FTM.Shared.Settings.Default.AutoRINPersonOption = 2;    // Suffix
                    FTM.Shared.Settings.Default.AutoRINPersonValue = textBoxRNSuffix.Text;
                }
                else if (radioButtonRNPrefix.Checked)
                {
                    FTM.Shared.Settings.Default.AutoRINPersonOption = 1;    // Prefix
                    FTM.Shared.Settings.Default.AutoRINPersonValue = textBoxRNPrefix.Text;
                }
                else  // Numbers
                {
                    FTM.Shared.Settings.Default.AutoRINPersonOption = 0;    // Just Numbers
                    FTM.Shared.Settings.Default.AutoRINPersonValue = string.Empty;
                }

                // Same mapping as the person block: suffix 2, prefix 1, otherwise 0 with an empty
                // value.
                FTM.Shared.Settings.Default.AutoRINUnionEnabled = checkBoxUseMRN.Checked;
                if (radioButtonMRNSuffix.Checked)
                {
                    FTM.Shared.Settings.Default.AutoRINUnionOption = 2;    // Suffix
                    FTM.Shared.Settings.Default.AutoRINUnionValue = textBoxMRNSuffix.Text;
                }
                else if (radioButtonMRNPrefix.Checked)
                {
                    FTM.Shared.Settings.Default.AutoRINUnionOption = 1;  // Prefix
                    FTM.Shared.Settings.Default.AutoRINUnionValue = textBoxMRNPrefix.Text;
                }
                else  // Numbers
                {
                    FTM.Shared.Settings.Default.AutoRINUnionOption = 0;    // Just Numbers
                    FTM.Shared.Settings.Default.AutoRINUnionValue = string.Empty;
                }
                // Passes the option and value just stored to RINFormatInfo, so the formatter gets
                // the same values as the settings.
                TaldaTor.Shared.RINFormatInfo.SetAutoRINPersonFormat(FTM.Shared.Settings.Default.AutoRINPersonOption, FTM.Shared.Settings.Default.AutoRINPersonValue);
                TaldaTor.Shared.RINFormatInfo.SetAutoRINUnionFormat(FTM.Shared.Settings.Default.AutoRINUnionOption, FTM.Shared.Settings.Default.AutoRINUnionValue);
            }
        }

        #endregion

        #region CONTROL EVENTS


        /// <summary>
        /// Turns the RN controls on or off as a group. Both text boxes follow the checkbox here;
        /// each box is set again by its own radio handler only when that radio's checked state
        /// changes.
        /// </summary>
        private void checkBoxUseRN_CheckedChanged(object sender, System.EventArgs e)
        {
            bool useit = checkBoxUseRN.Checked;
            radioButtonRNNumbers.Enabled = useit;
            radioButtonRNPrefix.Enabled = useit;
            radioButtonRNSuffix.Enabled = useit;
            labelRNPrefix.Enabled = useit;
            textBoxRNPrefix.Enabled = useit;
            textBoxRNSuffix.Enabled = useit;
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        /// <summary>
        /// Same as the RN checkbox, applied to the MRN group.
        /// </summary>
        private void checkBoxUseMRN_CheckedChanged(object sender, System.EventArgs e)
        {
            bool useit = checkBoxUseMRN.Checked;
            radioButtonMRNNumbers.Enabled = useit;
            radioButtonMRNPrefix.Enabled = useit;
            radioButtonMRNSuffix.Enabled = useit;
            labelMRNPrefix.Enabled = useit;
            textBoxMRNPrefix.Enabled = useit;
            textBoxMRNSuffix.Enabled = useit;
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        /// <summary>
        /// CheckedChanged fires on the radio being unchecked as well as checked, so choosing
        /// another option disables this box. The box is enabled only when this radio and the group
        /// checkbox are both checked.
        /// </summary>
        private void radioButtonMRNPrefix_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonMRNPrefix.Checked && checkBoxUseMRN.Checked)
            {
                textBoxMRNPrefix.Enabled = true;
            }
            else
            {
                textBoxMRNPrefix.Enabled = false;
            }
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        /// <summary>
        /// The numbers option has no text box, so this handler only records the change.
        /// </summary>
        private void radioButtonRNNumbers_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        /// <summary>
        /// Same rule as the MRN prefix handler: the box is enabled only while this radio and
        /// checkBoxUseRN are both checked.
        /// </summary>
        private void radioButtonRNPrefix_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonRNPrefix.Checked && checkBoxUseRN.Checked)
            {
                textBoxRNPrefix.Enabled = true;
            }
            else
            {
                textBoxRNPrefix.Enabled = false;
            }
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        /// <summary>
        /// Text assignments in ReferenceTabInit also raise this event but are ignored because
        /// _UISetup is true.
        /// </summary>
        private void textBoxRNPrefix_TextChanged(object sender, System.EventArgs e)
        {
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        /// <summary>
        /// Enables the suffix box only while this radio and the RN checkbox are both checked.
        /// </summary>
        private void radioButtonRNSuffix_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonRNSuffix.Checked && checkBoxUseRN.Checked)
            {
                textBoxRNSuffix.Enabled = true;
            }
            else
            {
                textBoxRNSuffix.Enabled = false;
            }
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        private void textBoxRNSuffix_TextChanged(object sender, System.EventArgs e)
        {
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        /// <summary>
        /// Records the change only, like the RN numbers handler.
        /// </summary>
        private void radioButtonMRNNumbers_CheckedChanged(object sender, System.EventArgs e)
        {
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        private void textBoxMRNPrefix_TextChanged(object sender, System.EventArgs e)
        {
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        /// <summary>
        /// Mirrors the RN suffix handler, using checkBoxUseMRN.
        /// </summary>
        private void radioButtonMRNSuffix_CheckedChanged(object sender, System.EventArgs e)
        {
            if (radioButtonMRNSuffix.Checked && checkBoxUseMRN.Checked)
            {
                textBoxMRNSuffix.Enabled = true;
            }
            else
            {
                textBoxMRNSuffix.Enabled = false;
            }
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        private void textBoxMRNSuffix_TextChanged(object sender, System.EventArgs e)
        {
            if (!_UISetup)
            {
                _refNumberAreaChanged = true;
            }
        }

        #endregion

        #region private stuff for standard programming

        /// <summary>
        /// The presenter and the designer container are disposed only on an explicit dispose, not
        /// from a finalizer.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                {
                    _presenter.Dispose();
                }
                if (components != null)
                {
                    components.Dispose();
                }
            }
            base.Dispose(disposing);
        }

        #endregion
    }

    /// <summary>
    /// Adds no members; the base Presenter holds the View that the Presenter setter assigns.
    /// </summary>
    public class ProgramSettingsReferencesTabPresenter : Presenter<IProgramSettingsReferencesTab>
    {
    }
}
