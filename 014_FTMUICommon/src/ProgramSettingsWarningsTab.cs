/*
 * Loads the user's warning and prompt settings into this tab's check boxes and combo boxes,
 * records which of them the user changes, and writes only the changed ones back to
 * Settings.Default. The presenter is injected through the Presenter setter, which links it back to
 * this view. WarningsTabInit fills every control while _UISetup is true, so the change handlers
 * don't mark anything dirty during loading. After that, each handler sets its own area flag.
 * WarningsTabSave writes each flagged area and raises _warningsAreaChanged. The defaults button
 * sets every control and every flag, so a later save writes all of them.
 */
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using static TaldaTor.Shared.DateAuthority;
using DateAuthority = TaldaTor.Shared.DateAuthority;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Creates the program settings warning tab which allows the user to select problemed data areas and how to resolve them.
    /// </summary>
    [ToolboxItem(false), SmartPart]
    public partial class ProgramSettingsWarningsTab : UserControl, IProgramSettingsWarningsTab, ISmartPartInfoProvider
    {
        #region Local Vars

        /// <summary>
        /// True only while WarningsTabInit is filling the controls. Binding a DataSource or setting
        /// SelectedItem or Checked raises the change events, and the handlers read this flag to
        /// ignore those events.
        /// </summary>
        private bool _UISetup;

        /// <summary>
        /// Per-area dirty flags for the combo boxes. A handler sets one after a user change, and
        /// WarningsTabSave writes that setting only when its flag is true.
        /// </summary>
        private bool _DoubleDatesAreaChanged;
        private bool _OneTwoDigitYearAreaChanged;
        private bool _TitlesInNameAreaChanged;
        private bool _TextInQuotesAreaChanged;

        /// <summary>
        /// Dirty flags for the check boxes, set by their CheckedChanged handlers outside setup.
        /// Despite the names, they record that a box changed, not whether the warning is shown.
        /// </summary>
        private bool _ShowWarningsDecisionChanged;
        private bool _ShowUnlikelyDatesWarnings;
        private bool _ShowInformationalAlerts;
        private bool _ShowPromptChildSort;
        private bool _ShowBackupReminder;

        /// <summary>
        /// More dirty flags, for the place-name check box, the media-copy combo and the
        /// smart-stories combo.
        /// </summary>
        private bool _ShowPlaceNameWarningAreaChanged;
        private bool _CopyMediaFilesAreaChanged;
        private bool _SmartStoriesAreaChanged;

        /// <summary>
        /// Public summary flag so code outside this class can tell that something was written. It
        /// is set by WarningsTabSave when any area is saved, and by the defaults button. Nothing in
        /// this class sets it back to false.
        /// </summary>
        public bool _warningsAreaChanged;

        /// <summary>
        /// Set through the Presenter property. Used by OnDoubleClick and disposed in Dispose when
        /// not null.
        /// </summary>
        private ProgramSettingsWarningsTabPresenter _presenter;
        #endregion Local Vars

        #region Constructor
        public ProgramSettingsWarningsTab()
        {
            // Creates the controls, so it must run before any of them are touched below.
            InitializeComponent();

            this.BackColor = System.Drawing.SystemColors.Window;

            // Points the help provider at the application's help file, so the keywords and
            // ShowHelp values loaded from resources resolve against it.
            helpProvider.HelpNamespace = Utils.GetHelpFilePath();

            //disable place name warning for starter edition
            if (InstallerLib.RegistryManager.IsStarterEdition)
            {
                // Only hidden here. WarningDecisionAreaSetup still loads its Checked value, and
                // WarningsTabSave still writes it if its flag gets set.
                checkBoxPlaceNameWarning.Visible = false;
            }
        }
        #endregion Constructor

        #region Presenter

        /// <summary>
        /// The ObjectBuilder CreateNew attribute makes the container build a new presenter for each
        /// view and inject it through this setter.
        /// </summary>
        [CreateNew]
        public ProgramSettingsWarningsTabPresenter Presenter
        {
            set
            {
                _presenter = value;
                // Gives the presenter its view, so calls like AddPuzzleTab can act on this tab.
                _presenter.View = (IProgramSettingsWarningsTab)this;
            }
        }
        #endregion Presenter

        #region Smart Part Info
        /// <summary>
        /// Ignores smartPartInfoType and builds a fresh TabSmartPartInfo on every call. ActivateTab
        /// is false, so adding this tab doesn't bring it to the front.
        /// </summary>
        public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
        {
            TabSmartPartInfo tabInfo = new TabSmartPartInfo();
            tabInfo.Description = GlobalStrings.ProgramOptionsDescription;
            tabInfo.Title = GlobalStrings.ProgramOptionsWarningsTabTitle;
            tabInfo.ActivateTab = false;
            return (tabInfo);
        }
        #endregion Smart Part Info

        #region Public Functions

        /// <summary>
        /// Initializes the view.
        /// </summary>
        internal void WarningsTabInit()
        {
            // The setup calls below raise SelectedIndexChanged and CheckedChanged, and this flag
            // keeps those events from counting as user edits.
            _UISetup = true;
            // WarningDecisionAreaSetup loads the individual warning check boxes, and
            // UnlikelyDateAreaSetup loads the master show-warnings box. Their names don't match
            // their contents.
            WarningDecisionAreaSetup();
            UnlikelyDateAreaSetup();
            DoubleDateAreaSetup();
            TitlesInNamesAreaSetup();
            CopyMediaFilesAreaSetup();
            OneTwoDigitYearsAreaSetup();
            TextInQuotesAreaSetup();
            SmartStoriesAreaSetup();
            // Cleared only after every area is loaded. From here on, any control change counts as
            // a user edit.
            _UISetup = false;
        }

        private void SmartStoriesAreaSetup()
        {
            // Starter edition never binds this combo and leaves its SelectedItem null.
            // WarningsTabSave also skips writing the setting in that edition.
            if (!InstallerLib.RegistryManager.IsStarterEdition)
            {
                // The array order sets the drop-down order. Items are enum values, so SelectedItem
                // can be compared and cast straight back to AutoPopulateSmartStories.
                this.comboBoxAutoPopulateSmartStories.DataSource = new AutoPopulateSmartStories[]{
                AutoPopulateSmartStories.Automatically_POP,
                AutoPopulateSmartStories.Leave_SmartStories_Blank,
                AutoPopulateSmartStories.Prompt_Me};
                // Format swaps each enum value for its localized display string. The bound items
                // stay enum values; only the shown text changes.
                this.comboBoxAutoPopulateSmartStories.Format += new ListControlConvertEventHandler(delegate(object sender, ListControlConvertEventArgs e)
                {
                    switch ((AutoPopulateSmartStories)e.Value)
                    {
                        case AutoPopulateSmartStories.Prompt_Me:
                            e.Value = GlobalStrings.ProgramOptionsWarningsSmartStoriesPromptMe;
                            break;
                        case AutoPopulateSmartStories.Leave_SmartStories_Blank:
                            e.Value = GlobalStrings.ProgramOptionsWarningsSmartStoriesLeaveBlank;
                            break;
                        case AutoPopulateSmartStories.Automatically_POP:
                            e.Value = GlobalStrings.ProgramOptionsWarningsSmartStoriesAutoPop;
                            break;
                        default:
                            break;
                    }
                }
                );
                // Selecting by enum value works because the data source holds the enum values
                // themselves. If the stored value isn't in the array, the selection does not
                // change to it.
                this.comboBoxAutoPopulateSmartStories.SelectedItem = Settings.Default.Auto_PopulateSmartStories;
            }
            else
            {
                //hide label and combo box for starter edition
                labelAutoPopulateSmartStories.Visible = false;
                comboBoxAutoPopulateSmartStories.Visible = false;
            }
        }

        private void UnlikelyDateAreaSetup()
        {
            // Loads the master switch. Its CheckedChanged handler also enables or disables the
            // decision combos.
            checkBoxShowWarnings.Checked = Settings.Default.DisplayNonCriticalWarnings;
        }

        private void WarningDecisionAreaSetup()
        {
            checkBoxUnlikelyDatesWarning.Checked = Settings.Default.DisplayImprobableDataWarnings;
            checkBoxPlaceNameWarning.Checked = Settings.Default.DisplayUnrecognizedPlaceNameWarning;
            checkBoxInformationAlerts.Checked = Settings.Default.DisplayInformationalStatus;
            // Inverted on purpose. The box means "prompt", while the setting means "sort without
            // prompt". A stored false shows a checked box, and WarningsTabSave inverts it back.
            checkBoxPromptChildSorting.Checked = !Settings.Default.SortChildrenWithoutPrompt;
            checkBoxBackupReminder.Checked = Settings.Default.ShowBackupWarningDialog;

            if (!Settings.Default.UsePlaceAuthority)
            {
                // With place authority off, the box can't be changed, but it still shows the
                // stored value.
                checkBoxPlaceNameWarning.Enabled = false;
            }
        }

        private void DoubleDateAreaSetup()
        {
            // Same pattern as the smart-stories combo: bind the enum values, then format them into
            // localized text, then select the stored value.
            this.comboBoxDoubleDates.DataSource = new DoubleDate[]{
                DoubleDate.Leave_DoubleDate,
                DoubleDate.Use_First_Date_Type_in_Double_Date,
                DoubleDate.Prompt_Me};
            this.comboBoxDoubleDates.Format += new ListControlConvertEventHandler(delegate(object sender, ListControlConvertEventArgs e)
            {
                switch ((DoubleDate)e.Value)
                {
                    case DoubleDate.Leave_DoubleDate:
                        e.Value = GlobalStrings.ProgramOptionsWarningsDoubleDateLeave;
                        break;
                    case DoubleDate.Prompt_Me:
                        e.Value = GlobalStrings.ProgramOptionsWarningsDoublePrompt;
                        break;
                    case DoubleDate.Use_First_Date_Type_in_Double_Date:
                        e.Value = GlobalStrings.ProgramOptionsWarningsDoubleDatesUse;
                        break;
                }
            }
            );
            // Raises SelectedIndexChanged, which _UISetup keeps from marking the area dirty.
            this.comboBoxDoubleDates.SelectedItem = Settings.Default.DateDoubleDateDecision;
        }

        private void TitlesInNamesAreaSetup()
        {
            // Leave, move to a title fact, or prompt.
            this.comboBoxTitlesInNames.DataSource = new TitleInNameFactWarning[] {
                TitleInNameFactWarning.Leave_Title_in_name,
                TitleInNameFactWarning.Move_title_to_title_fact,
                TitleInNameFactWarning.Prompt_Me };
            this.comboBoxTitlesInNames.Format += new ListControlConvertEventHandler(delegate(object sender, ListControlConvertEventArgs e)
            {
                switch ((TitleInNameFactWarning)e.Value)
                {
                    case TitleInNameFactWarning.Prompt_Me:
                        e.Value = GlobalStrings.ProgramOptionsWarningsTitleNamePrompt;
                        break;
                    case TitleInNameFactWarning.Move_title_to_title_fact:
                        e.Value = GlobalStrings.ProgramOptionsWarningsTitleNameMove;
                        break;
                    case TitleInNameFactWarning.Leave_Title_in_name:
                        e.Value = GlobalStrings.ProgramOptionsWarningsTitleNameLeave;
                        break;
                }
            }
            );
            this.comboBoxTitlesInNames.SelectedItem = Settings.Default.TitleInNameFact;
        }

        private void CopyMediaFilesAreaSetup()
        {
            // The items are the CopyMediaFilesWarning values. Format maps each to a localized
            // label.
            this.comboBoxCopyMediaFiles.DataSource = new CopyMediaFilesWarning[] {
                CopyMediaFilesWarning.Copy_them_to_My_Documents,
                CopyMediaFilesWarning.Do_not_copy_them,
                CopyMediaFilesWarning.Prompt_Me };
            this.comboBoxCopyMediaFiles.Format += new ListControlConvertEventHandler(delegate(object sender, ListControlConvertEventArgs e)
            {
                switch ((CopyMediaFilesWarning)e.Value)
                {
                    case CopyMediaFilesWarning.Prompt_Me:
                        e.Value = GlobalStrings.ProgramOptionsCopyMediaPrompt;
                        break;
                    case CopyMediaFilesWarning.Do_not_copy_them:
                        e.Value = GlobalStrings.ProgramOptionsCopyMediaDoNotCopy;
                        break;
                    case CopyMediaFilesWarning.Copy_them_to_My_Documents:
                        e.Value = GlobalStrings.ProgramOptionsCopyMediaCopy;
                        break;
                }
            }
            );
            this.comboBoxCopyMediaFiles.SelectedItem = Settings.Default.CopyMediaFiles;
        }

        private void TextInQuotesAreaSetup()
        {
            // Items are TextInQuotesWarning values. Save casts SelectedItem back to that enum.
            this.comboBoxTextInQuotes.DataSource = new TextInQuotesWarning[] {
                TextInQuotesWarning.Leave_them_alone,
                TextInQuotesWarning.Move_the_quote_text_to_a_Note,
                TextInQuotesWarning.Prompt_Me };
            this.comboBoxTextInQuotes.Format += new ListControlConvertEventHandler(delegate(object sender, ListControlConvertEventArgs e)
            {
                switch ((TextInQuotesWarning)e.Value)
                {
                    case TextInQuotesWarning.Prompt_Me:
                        e.Value = GlobalStrings.ProgramOptionsWarningsTextQuotesPrompt;
                        break;
                    case TextInQuotesWarning.Move_the_quote_text_to_a_Note:
                        e.Value = GlobalStrings.ProgramOptionsWarningsTextQuotesMove;
                        break;
                    case TextInQuotesWarning.Leave_them_alone:
                        e.Value = GlobalStrings.ProgramOptionsWarningsTextQuotesLeave;
                        break;
                }
            }
            );
            this.comboBoxTextInQuotes.SelectedItem = Settings.Default.TextInQuotes;
        }

        private void OneTwoDigitYearsAreaSetup()
        {
            // Only two choices are listed. The Prompt_Me case in the Format handler below is never
            // reached from this list, so a stored Prompt_Me matches no item.
            this.comboBoxOneTwoDigitYears.DataSource = new Century[]{
                Century.Change_first_date_to_20th_Century,
                Century.Change_most_recent_date_to_21st_Century,
            };
            this.comboBoxOneTwoDigitYears.Format += new ListControlConvertEventHandler(delegate(object sender, ListControlConvertEventArgs e)
            {

                switch ((Century)e.Value)
                {
                    case Century.Prompt_Me:
                        e.Value = GlobalStrings.ProgramOptionsWarningsOneTwoDigitPrompt;
                        break;
                    case Century.Change_most_recent_date_to_21st_Century:
                        e.Value = GlobalStrings.ProgramOptionsWarningsOneTwoDigitChangeRecent;
                        break;
                    case Century.Change_first_date_to_20th_Century:
                        e.Value = GlobalStrings.ProgramOptionsWarningsOneTwoDigitChangeFirst;
                        break;
                    default:
                        break;
                }
            }
            );
            // Uses the same select-by-enum-value approach as the other combos.
            this.comboBoxOneTwoDigitYears.SelectedItem = Settings.Default.OneTwoDigitYear;
        }

        /// <summary>
        /// Save the current settings
        /// </summary>
        internal void WarningsTabSave()
        {
            //warning Decision UI
            if (_ShowWarningsDecisionChanged)
            {
                // Each block follows the same rule: write the setting only when its flag shows a
                // user change, then mark the tab as changed.
                Settings.Default.DisplayNonCriticalWarnings = checkBoxShowWarnings.Checked;
                _warningsAreaChanged = true;
            }
            //Double Date UI
            if (_DoubleDatesAreaChanged)
            {
                // Reads SelectedValue instead of SelectedItem. With no ValueMember set, the two
                // return the same enum item.
                Settings.Default.DateDoubleDateDecision = (DoubleDate)this.comboBoxDoubleDates.SelectedValue;
                // Also copies the choice into the shared DateAuthority, so date handling uses it
                // right away without re-reading Settings.
                DateAuthority.DoubleDateTreatment = Settings.Default.DateDoubleDateDecision;
                _warningsAreaChanged = true;
            }
            //Titles In Name Area UI
            if (_TitlesInNameAreaChanged)
            {
                Settings.Default.TitleInNameFact = (TitleInNameFactWarning)this.comboBoxTitlesInNames.SelectedItem;
                _warningsAreaChanged = true;
            }
            //Copy Media Files UI
            if (_CopyMediaFilesAreaChanged)
            {
                Settings.Default.CopyMediaFiles = (CopyMediaFilesWarning)this.comboBoxCopyMediaFiles.SelectedItem;
                _warningsAreaChanged = true;
            }
            //One Two digit year area
            if (_OneTwoDigitYearAreaChanged)
            {
                Settings.Default.OneTwoDigitYear = (Century)this.comboBoxOneTwoDigitYears.SelectedItem;
                // Like the double-date choice, the century rule is pushed into DateAuthority as
                // well as stored.
                DateAuthority.CenturyTreatment = Settings.Default.OneTwoDigitYear;
                _warningsAreaChanged = true;
            }
            //Text in quotes area
            if (_TextInQuotesAreaChanged)
            {
                Settings.Default.TextInQuotes = (TextInQuotesWarning)this.comboBoxTextInQuotes.SelectedItem;
                _warningsAreaChanged = true;
            }

            // The starter-edition check matters here because that combo was never bound there, so
            // its SelectedItem cannot be cast to the enum.
            if (_SmartStoriesAreaChanged && !InstallerLib.RegistryManager.IsStarterEdition)
            {
                Settings.Default.Auto_PopulateSmartStories = (AutoPopulateSmartStories)this.comboBoxAutoPopulateSmartStories.SelectedItem;
            }

            //ProgramSettings Tab
            if (_ShowUnlikelyDatesWarnings)
            {
                Settings.Default.DisplayImprobableDataWarnings = checkBoxUnlikelyDatesWarning.Checked;
                _warningsAreaChanged = true;
            }

            //Informational Alerts
            if (_ShowInformationalAlerts)
            {
                Settings.Default.DisplayInformationalStatus = checkBoxInformationAlerts.Checked;
                _warningsAreaChanged = true;
            }

            //prompt on child sorting
            if (_ShowPromptChildSort)
            {
                // Inverts the box back to the stored setting. A checked "prompt" box stores
                // SortChildrenWithoutPrompt = false.
                Settings.Default.SortChildrenWithoutPrompt = !checkBoxPromptChildSorting.Checked;
                _warningsAreaChanged = true;
            }

            //Backup Reminder
            if (_ShowBackupReminder)
            {
                Settings.Default.ShowBackupWarningDialog = checkBoxBackupReminder.Checked;
                _warningsAreaChanged = true;
            }

            //Place Name Warning Dialog
            if (_ShowPlaceNameWarningAreaChanged)
            {
                Settings.Default.DisplayUnrecognizedPlaceNameWarning = checkBoxPlaceNameWarning.Checked;
                _warningsAreaChanged = true;
            }

            // Runs in every edition, so a smart-stories change marks the tab changed even when the
            // starter check above skipped the write.
            if (_SmartStoriesAreaChanged)
            {
                _warningsAreaChanged = true;
            }
        }
        #endregion Public Functions

        #region Event Handlers

        /// <summary>
        /// Changed the value of the combo
        /// </summary>
        private void comboBoxDoubleDates_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Each handler sets its flag only outside setup, so loading never counts as a change.
            // The flag stays true once set.
            if (!_UISetup)
            {
                _DoubleDatesAreaChanged = true;
            }
        }

        /// <summary>
        /// Changed the value of the combo
        /// </summary>
        private void comboBoxTitlesInNames_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _TitlesInNameAreaChanged = true;
            }
        }

        /// <summary>
        /// Changed the value of the combo
        /// </summary>
        private void comboBoxOneTwoDigitYears_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _OneTwoDigitYearAreaChanged = true;
            }
        }

        /// <summary>
        /// Changed the value of the combo
        /// </summary>
        private void comboBoxTextInQuotes_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _TextInQuotesAreaChanged = true;
            }
        }

        /// <summary>
        /// Changed the value of the check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxShowWarnings_CheckedChanged(object sender, EventArgs e)
        {
            // These enable lines sit outside the _UISetup guard, so they also run when setup sets
            // the box. They take effect only when the Checked value actually changes.
            comboBoxDoubleDates.Enabled = checkBoxShowWarnings.Checked;
            comboBoxOneTwoDigitYears.Enabled = checkBoxShowWarnings.Checked;
            comboBoxTextInQuotes.Enabled = checkBoxShowWarnings.Checked;
            comboBoxTitlesInNames.Enabled = checkBoxShowWarnings.Checked;
            comboBoxCopyMediaFiles.Enabled = checkBoxShowWarnings.Checked;
            comboBoxAutoPopulateSmartStories.Enabled = checkBoxShowWarnings.Checked;

            // Only the master box's own change is flagged. The combos' enabled state is not saved.
            if (!_UISetup)
            {
                _ShowWarningsDecisionChanged = true;
            }
        }


        /// <summary>
        /// Changed the value of the check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxUnlikelyDatesWarning_CheckedChanged(object sender, EventArgs e)
        {
            // Same guard as the combo handlers.
            if (!_UISetup)
            {
                _ShowUnlikelyDatesWarnings = true;
            }
        }

        /// <summary>
        /// Changed the value of the check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxInformationAlerts_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _ShowInformationalAlerts = true;
            }
        }

        /// <summary>
        /// Changed the value of the check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxPromptChildSorting_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _ShowPromptChildSort = true;
            }
        }

        /// <summary>
        /// Changed the value of the check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void chkBackupReminder_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _ShowBackupReminder = true;
            }
        }

        /// <summary>
        /// Changed the value of the combo
        /// </summary>
        private void comboBoxCopyMediaFiles_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _CopyMediaFilesAreaChanged = true;
            }
        }

        /// <summary>
        /// Changed the value of the check box
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void checkBoxPlaceNameWarning_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _ShowPlaceNameWarningAreaChanged = true;
            }
        }

        /// <summary>
        /// Allows us to add the puzzle page
        /// </summary>
        /// <param name="e"></param>
        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            Point cursor = PointToClient(Cursor.Position);
            // The hot spot is the top-right corner: the last 10 pixels from the right edge and the
            // top 10 pixels. For a 400-pixel-wide control, a double-click at (395, 5) passes,
            // while (385, 5) or (395, 12) does not.
            if (cursor.X > ClientRectangle.Right - 10 && cursor.Y < 10)
            {
                // Relies on the presenter having been injected before the user can double-click.
                _presenter.AddPuzzleTab();
            }
        }

        /// <summary>
        /// Wired up in InitializeComponent but has no body, so mouse moves have no effect here.
        /// </summary>
        private void ProgramSettingsWarningsTab_MouseMove(object sender, MouseEventArgs e)
        {

        }

        /// <summary>
        /// Changed the value of the combo
        /// </summary>
        private void comboBoxAutoPopulateSmartStories_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _SmartStoriesAreaChanged = true;
            }
        }

        #endregion Event Handlers

        /// <summary>
        /// Resets to warning defaults.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="System.EventArgs"/> instance containing the event data.</param>
        private void buttonUseDefaults_Click(object sender, System.EventArgs e)
        {
            // Nothing changes unless the user confirms with OK. Cancel leaves both the controls
            // and the flags untouched.
            DialogResult dr = MessageBox.Show(FTM.Shared.GlobalStrings.AreYouSureYouWantToResetTheWarningDisplaySettingsToTheDefaults, FTM.Shared.GlobalStrings.ResettingToDefaults, MessageBoxButtons.OKCancel);
            if (dr == DialogResult.OK)
            {
                // Under the defaults, the master switch is on, most areas prompt, and the
                // two-digit year rule moves recent dates to the 21st century.
                checkBoxShowWarnings.Checked = true;
                comboBoxDoubleDates.SelectedItem = DoubleDate.Prompt_Me;
                comboBoxTitlesInNames.SelectedItem = TitleInNameFactWarning.Prompt_Me;
                comboBoxCopyMediaFiles.SelectedItem = CopyMediaFilesWarning.Prompt_Me;
                // Prompt_Me is not in this combo's list, so the default is one of the two bound
                // choices.
                comboBoxOneTwoDigitYears.SelectedItem = Century.Change_most_recent_date_to_21st_Century;
                comboBoxTextInQuotes.SelectedItem = TextInQuotesWarning.Prompt_Me;
                comboBoxAutoPopulateSmartStories.SelectedItem = AutoPopulateSmartStories.Prompt_Me;

                //ProgramSettings Tab
                checkBoxUnlikelyDatesWarning.Checked = true;
                // This sets the box even when it is disabled or hidden, and the save below writes
                // it all the same.
                checkBoxPlaceNameWarning.Checked = true;
                checkBoxInformationAlerts.Checked = true;
                checkBoxPromptChildSorting.Checked = true;
                checkBoxBackupReminder.Checked = true;

                // The flags are set directly because the change handlers fire only when a value
                // actually changes. A control already at its default would otherwise never be
                // saved. The values are written only when WarningsTabSave runs.
                _DoubleDatesAreaChanged = true;
                _OneTwoDigitYearAreaChanged = true;
                _TitlesInNameAreaChanged = true;
                _TextInQuotesAreaChanged = true;
                _ShowWarningsDecisionChanged = true;
                _ShowUnlikelyDatesWarnings = true;
                _ShowInformationalAlerts = true;
                _ShowPromptChildSort = true;
                _ShowBackupReminder = true;
                _ShowPlaceNameWarningAreaChanged = true;
                _CopyMediaFilesAreaChanged = true;
                _SmartStoriesAreaChanged = true;
                _warningsAreaChanged = true; 

            }
        }

        /// <summary>
        /// Clear the guidance flag so the user can see all the guidance again for every record
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void buttonClearGuidance_Click(object sender, EventArgs e)
        {
            // Clear all guidance shown settings
            Settings.Default.GuidanceSettingShown = 0;
        }
    }
}
