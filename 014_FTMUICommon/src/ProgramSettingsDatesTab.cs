/*
 * Hosts the options tab for date display order and parts, date input order, ancient-era label,
 * double-date cutoff year, the "about" label, name formatting and place-authority settings.
 * DateTabInit copies stored values from DateSettings and Shared.Settings into the controls while
 * _UISetup is true, so the change handlers stay quiet; after that each handler sets the public
 * flag of its area, and the display handlers rebuild the format string shown on the sample label.
 * DateTabSave writes back only the flagged areas and pushes them into DateAuthority,
 * DateFormatInfo and PersonFormatInfo. When a date or name area changed, it then asks the
 * presenter to publish an update. The defaults button resets storage, reloads the controls and
 * flags nearly every area, so the next save writes them all.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using TaldaTor.Shared;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
	[SmartPart]
	public partial class ProgramSettingsDatesTab : UserControl, IProgramSettingsDatesTab, ISmartPartInfoProvider
	{
		#region Private Fields
        /// <summary>
        /// One flag per settings area, raised by that area's change handlers (or by the defaults
        /// button) and read by DateTabSave to decide which areas to write back; setup code never
        /// raises them because the handlers check _UISetup first.
        /// </summary>
        public bool _DateDisplayAreaChanged;
        public bool _DateInputAreaChanged;
        public bool _AncientDateAreaChanged;
        public bool _DoubleDateAreaChanged;
        public bool _DateLabelAreaChanged;
        public bool _NameOptionsAreaChanged;
        /// <summary>
        /// Place flags are kept apart from the date flags because DateTabSave does not count them
        /// toward the date-format update it publishes.
        /// </summary>
        public bool _placesAreaChanged;
        public bool _placeAreaHomeCountryChanged;

        /// <summary>
        /// Working copies of the display choices; the change handlers update them and
        /// UpdateSampleLabel builds the format string from them, so they must be loaded before the
        /// first preview is drawn.
        /// </summary>
        private DateDisplayFullFormat _fullFormat;
        private DateDisplayDayFormat _dayFormat;
        private DateDisplayMonthFormat _monthFormat;
        private DateDisplaySeperator _separator;
        private DateInputFormat _inputFormat;
        /// <summary>
        /// True only while DateTabInit is loading controls, so programmatic Checked, SelectedIndex
        /// and Text changes do not count as user edits.
        /// </summary>
        private bool _UISetup = false;

        private ProgramSettingsDatesTabPresenter _presenter;
        /// <summary>
        /// Format string last built by UpdateSampleLabel; DateTabSave copies it into the global
        /// default format, so DateTabInit must have run at least once before a save.
        /// </summary>
        private string _dateFormat = "";

        public ProgramSettingsDatesTab()
        {
            // InitializeComponent must come first because it creates groupBoxPlaces and
            // helpProvider, which the next lines touch.
            InitializeComponent();

            // The starter edition hides the whole places group; GetSmartPartInfo picks the
            // matching shorter tab title for the same case.
            if (InstallerLib.RegistryManager.IsStarterEdition)  // app starter edition
            {
                groupBoxPlaces.Visible = false;
            }

            this.BackColor = SystemColors.Window;
            helpProvider.HelpNamespace = Shared.Utils.GetHelpFilePath();
        }
        #endregion

		#region Controller Injection
		/// <summary>
		/// ObjectBuilder supplies a fresh presenter through this setter; the setter links it back
		/// to this view, and the designer's Dispose disposes it together with the control.
		/// </summary>
		[CreateNew]
		public ProgramSettingsDatesTabPresenter Presenter
		{
			set
			{
				this._presenter = value;
				this._presenter.View = this;
			}
		}
		#endregion

		#region ISmartPartInfoProvider Members

		public ISmartPartInfo GetSmartPartInfo(Type smartPartInfoType)
		{
            // The tab title depends on the edition so that it names places only when the places
            // group is visible.
            TabSmartPartInfo ppi = new TabSmartPartInfo();

            ppi.Description = GlobalStrings.ProgramOptionsDescription;
            ppi.Title = InstallerLib.RegistryManager.IsStarterEdition ? GlobalStrings.ProgramOptionsNameDateTabTitle : GlobalStrings.ProgramOptionsNameDatePlaceTabTitle;

            // The tab is registered without being brought to the front.
            ppi.ActivateTab = false;
                
            return ppi;
		}

		#endregion

        /// <summary>
        /// Every setup step runs inside the _UISetup window; DateDisplayAreaSetup ends by drawing
        /// the preview, which also fills _dateFormat for a later save.
        /// </summary>
        internal void DateTabInit()
        {
            _UISetup = true;
            DateDisplayAreaSetup();
            DateInputAreaSetup();
            AncientDateAreaSetup();
            DoubleDateAreaSetup();
            DateLabelAreaSetup();
            DateRangeAreaSetup();
            NameOptionsAreaSetup();
            PlaceAreaSetup();
            _UISetup = false;
        }

        private void PlaceAreaSetup()
        {
            // A stored country index above zero selects that entry; zero or the -1 the save writes
            // for "no country" both fall back to the first item, which the save treats as no
            // exclusion.
            checkBoxUsePlaceAuthority.Checked = Shared.Settings.Default.UsePlaceAuthority;
            checkBoxUsePlaceAuthority.Visible = true;

            if (Shared.Settings.Default.ExcludeSelectedCountryFromPA > 0)
            {
                comboBoxExludedCountry.SelectedIndex = Shared.Settings.Default.ExcludeSelectedCountryFromPA;
            }
            else
            {
                comboBoxExludedCountry.SelectedIndex = 0;
            }
        }

        private void NameOptionsAreaSetup()
        {
            // Loads the four name checkboxes, then applies the stored choices to the global person
            // format at once, so it matches storage even if the user never saves.
            checkBoxUseAKA.Checked = Shared.Settings.Default.NameOptionsUseAKA;
            checkBoxUseAKAAdditionalEntry.Checked = Shared.Settings.Default.NameOptionsUseAKAAdditionalEntry;
            checkBoxUseMarriedName.Checked = Shared.Settings.Default.NameOptionsUseMarriedName;
            checkBoxUseTitles.Checked = Shared.Settings.Default.NameOptionsUseTitle;

            SetPersonFormatSettings();
        }

        private void DateRangeAreaSetup()
        {
            //NA
        }

        private void DateLabelAreaSetup()
        {
            // An empty stored label falls back to the localized "about" text, so the box never
            // starts blank.
            textBoxAbout.Text = string.IsNullOrEmpty(FTM.UI.Common.Properties.DateSettings.Default.DateLabelAbt) ? GlobalStrings.DateModifierAbout : FTM.UI.Common.Properties.DateSettings.Default.DateLabelAbt;
        }

        private void DoubleDateAreaSetup()
        {
            // The cutoff year is stored as an integer and shown as plain text; parsing back to a
            // number happens only in DateTabSave.
            textBoxCutoffYear.Text = String.Format("{0}", FTM.UI.Common.Properties.DateSettings.Default.DateDoubleDateYear);
        }

        private void AncientDateAreaSetup()
        {
            // Items are rebuilt on each init so a second DateTabInit (after a reset) does not
            // duplicate them. Index 0 is BC and index 1 is BCE, and DateTabSave stores the
            // selected index as the format value, so this order must match the enum's numbers.
            comboBoxAncientDate.Items.Clear();

            comboBoxAncientDate.Items.Add(GlobalStrings.DateAncientDateBC);
            comboBoxAncientDate.Items.Add(GlobalStrings.DateAncientDateBCE);

            // A stored value matching neither case leaves the cleared list with no selection.
            switch ((DateAncientFormat)FTM.UI.Common.Properties.DateSettings.Default.DateAncientFormat)
            {
                case DateAncientFormat.ancientDateBC:
                    comboBoxAncientDate.SelectedIndex = 0;
                    break;
                case DateAncientFormat.ancientDateBCE:
                    comboBoxAncientDate.SelectedIndex = 1;
                    break;
            }
        }

        private void DateInputAreaSetup()
        {
            // Only one of the two radio buttons is set explicitly per case; the other is cleared
            // by hand because the setup runs with _UISetup true and relies on no handler to do it.
            _inputFormat = (DateInputFormat)FTM.UI.Common.Properties.DateSettings.Default.DateInputFormat;

            switch (_inputFormat)
            {
                case DateInputFormat.dayMonthYear:
                    radioButtonInputDayMonthYear.Checked = true;
                    radioButtonInputMonthDayYear.Checked = false;
                    break;
                case DateInputFormat.monthDayYear:
                    radioButtonInputDayMonthYear.Checked = false;
                    radioButtonInputMonthDayYear.Checked = true;
                    break;
            }
        }

        private void DateDisplayAreaSetup()
        {
            // Stored integers are cast straight to the enums, and DateTabSave later writes the
            // combo indices back as those integers, so each combo's item order below must keep
            // matching the enum values for a round trip.
            _fullFormat = (DateDisplayFullFormat)FTM.UI.Common.Properties.DateSettings.Default.DateDisplayFullFormat;
            _dayFormat = (DateDisplayDayFormat)FTM.UI.Common.Properties.DateSettings.Default.DateDisplayDayFormat;
            _monthFormat = (DateDisplayMonthFormat)FTM.UI.Common.Properties.DateSettings.Default.DateDisplayMonthFormat;
            _separator = (DateDisplaySeperator)FTM.UI.Common.Properties.DateSettings.Default.DateDisplaySeperator;

            switch (_fullFormat)
            {
                case DateDisplayFullFormat.dayMonthYear:
                    radioButtonOutputDayMonthYear.Checked = true;
                    radioButtonOutputMonthDayYear.Checked = false;
                    break;
                case DateDisplayFullFormat.monthDayYear:
                    radioButtonOutputMonthDayYear.Checked = true;
                    radioButtonOutputDayMonthYear.Checked = false;
                    break;
            }

            comboBoxDateDisplayDay.Items.Clear();
            comboBoxDateDisplayDay.Items.Add(FTM.Shared.GlobalStrings.DateDisplayDayFormatNonLeadingZero);
            comboBoxDateDisplayDay.Items.Add(FTM.Shared.GlobalStrings.DateDisplayDayFormatLeadingZero);
            comboBoxDateDisplayDay.Items.Add(FTM.Shared.GlobalStrings.DateDisplayDayFormatNonLeadingZeroDot);
            comboBoxDateDisplayDay.Items.Add(FTM.Shared.GlobalStrings.DateDisplayDayFormatLeadingZeroDot);

            // Day item order is no-zero, zero, no-zero with dot, zero with dot; for example a
            // stored leadingZeroDot selects index 3. An unknown stored value leaves the cleared
            // combo unselected.
            switch (_dayFormat)
            {
                case DateDisplayDayFormat.leadingZero:
                    comboBoxDateDisplayDay.SelectedIndex = 1;
                    break;
                case DateDisplayDayFormat.nonLeadingZero:
                    comboBoxDateDisplayDay.SelectedIndex = 0;
                    break;
                case DateDisplayDayFormat.leadingZeroDot:
                    comboBoxDateDisplayDay.SelectedIndex = 3;
                    break;
                case DateDisplayDayFormat.nonLeadingZeroDot:
                    comboBoxDateDisplayDay.SelectedIndex = 2;
                    break;
            }

            comboBoxDateDisplayMonth.Items.Clear();
            comboBoxDateDisplayMonth.Items.Add(FTM.Shared.GlobalStrings.DateDisplayMonthFormatFull);
            comboBoxDateDisplayMonth.Items.Add(FTM.Shared.GlobalStrings.DateDisplayMonthFormatAbbreviated);
            comboBoxDateDisplayMonth.Items.Add(FTM.Shared.GlobalStrings.DateDisplayMonthFormatNonLeadingZeroDigit);
            comboBoxDateDisplayMonth.Items.Add(FTM.Shared.GlobalStrings.DateDisplayMonthFormatLeadingZeroDigit);
            // Month item order is full, abbreviated, digit without zero, digit with zero, matching
            // the cases below one to one.
            switch (_monthFormat)
            {
                case DateDisplayMonthFormat.full:
                    comboBoxDateDisplayMonth.SelectedIndex = 0;
                    break;
                case DateDisplayMonthFormat.abbreviated:
                    comboBoxDateDisplayMonth.SelectedIndex = 1;
                    break;
                case DateDisplayMonthFormat.nonLeadingZeroDigit:
                    comboBoxDateDisplayMonth.SelectedIndex = 2;
                    break;
                case DateDisplayMonthFormat.leadingZeroDigit:
                    comboBoxDateDisplayMonth.SelectedIndex = 3;
                    break;
            }

            comboBoxDateDisplaySeperator.Items.Clear();
            comboBoxDateDisplaySeperator.Items.Add(FTM.Shared.GlobalStrings.DateDisplaySeperatorFormatSpace);
            comboBoxDateDisplaySeperator.Items.Add(FTM.Shared.GlobalStrings.DateDisplaySeperatorFormatSlash);
            comboBoxDateDisplaySeperator.Items.Add(FTM.Shared.GlobalStrings.DateDisplaySeperatorFormatDash);
            comboBoxDateDisplaySeperator.Items.Add(FTM.Shared.GlobalStrings.DateDisplaySeperatorFormatPeriod);
            // Separator item order is space, slash, dash, period, which UpdateSampleLabel turns
            // into " ", "/", "-" and ".".
            switch (_separator)
            {
                case DateDisplaySeperator.space:
                    comboBoxDateDisplaySeperator.SelectedIndex = 0;
                    break;
                case DateDisplaySeperator.slash:
                    comboBoxDateDisplaySeperator.SelectedIndex = 1;
                    break;
                case DateDisplaySeperator.dash:
                    comboBoxDateDisplaySeperator.SelectedIndex = 2;
                    break;
                case DateDisplaySeperator.period:
                    comboBoxDateDisplaySeperator.SelectedIndex = 3;
                    break;
            }

            // Draws the preview from the values just loaded, and sets _dateFormat as a side
            // effect.
            UpdateSampleLabel();
        }

        /// <summary>
        /// Writes only the areas whose flags are set, so untouched areas keep their stored values.
        /// The date-format update is published only if a date, label or name area was written;
        /// place changes alone publish nothing.
        /// </summary>
        internal void DateTabSave()
        {
            bool datesRecalcRequired = false;
            if (_DateDisplayAreaChanged)
            {
                datesRecalcRequired = true;

                if (radioButtonOutputDayMonthYear.Checked)
                {
                    FTM.UI.Common.Properties.DateSettings.Default.DateDisplayFullFormat = (int)DateDisplayFullFormat.dayMonthYear;
                }
                else
                {
                    FTM.UI.Common.Properties.DateSettings.Default.DateDisplayFullFormat = (int)DateDisplayFullFormat.monthDayYear;
                }
                // Combo indices are stored as the format integers, relying on the item order set
                // up in DateDisplayAreaSetup.
                FTM.UI.Common.Properties.DateSettings.Default.DateDisplayDayFormat = comboBoxDateDisplayDay.SelectedIndex;
                FTM.UI.Common.Properties.DateSettings.Default.DateDisplayMonthFormat = comboBoxDateDisplayMonth.SelectedIndex;
                FTM.UI.Common.Properties.DateSettings.Default.DateDisplaySeperator = comboBoxDateDisplaySeperator.SelectedIndex;
            }

            if (_DateInputAreaChanged)
            {
                datesRecalcRequired = true;

                // Records that the input order has been chosen explicitly, then keeps
                // DateAuthority's parser in step with the stored order.
                FTM.UI.Common.Properties.DateSettings.Default.DateInputFormatDefaultSet = true;
                if (radioButtonInputDayMonthYear.Checked)
                {
                    FTM.UI.Common.Properties.DateSettings.Default.DateInputFormat = (int)DateInputFormat.dayMonthYear;
                    DateAuthority.DayBeforeMonth = true;
                }
                else
                {
                    FTM.UI.Common.Properties.DateSettings.Default.DateInputFormat = (int)DateInputFormat.monthDayYear;
                    DateAuthority.DayBeforeMonth = false;
                }
            }

            if (_AncientDateAreaChanged)
            {
                datesRecalcRequired = true;

                FTM.UI.Common.Properties.DateSettings.Default.DateAncientFormat = comboBoxAncientDate.SelectedIndex;
                // The BCE choice switches the global formatter to common-era labels; this is
                // repeated after the flagged blocks from the combo itself.
                DateFormatInfo.Default.CommonEra = FTM.UI.Common.Properties.DateSettings.Default.DateAncientFormat == (int)DateAncientFormat.ancientDateBCE ? true : false;
            }

            if (_DoubleDateAreaChanged)
            {
                datesRecalcRequired = true;
                try
                {
                    // Non-numeric or out-of-range text makes the conversion throw, and the catch
                    // stores 0 instead; for example "17a2" saves 0, while "1752" saves 1752. The
                    // stored value is then handed to DateAuthority either way.
                    FTM.UI.Common.Properties.DateSettings.Default.DateDoubleDateYear = Convert.ToInt32(textBoxCutoffYear.Text);

                }
                catch (Exception)
                {
                    FTM.UI.Common.Properties.DateSettings.Default.DateDoubleDateYear = 0;
                }
                DateAuthority.DoubleDateCutoffYear = FTM.UI.Common.Properties.DateSettings.Default.DateDoubleDateYear;
            }
            if(_DateLabelAreaChanged)
            {
                datesRecalcRequired = true;
                // The same text goes both to storage and to the global formatter's fuzziness
                // label.
                FTM.UI.Common.Properties.DateSettings.Default.DateLabelAbt = textBoxAbout.Text;
                DateFormatInfo.Default.FuzzinessText = textBoxAbout.Text;
            }

            if (_NameOptionsAreaChanged)
            {
                datesRecalcRequired = true;
                Shared.Settings.Default.NameOptionsUseAKA = checkBoxUseAKA.Checked;
                Shared.Settings.Default.NameOptionsUseAKAAdditionalEntry = checkBoxUseAKAAdditionalEntry.Checked;
                Shared.Settings.Default.NameOptionsUseMarriedName = checkBoxUseMarriedName.Checked;
                Shared.Settings.Default.NameOptionsUseTitle = checkBoxUseTitles.Checked;

                // Re-derives the global person format flags from the checkboxes just saved.
                SetPersonFormatSettings();
            }

            // The format built by the last UpdateSampleLabel run is applied on every save, whether
            // or not the display area changed.
            DateFormatInfo.Default.DefaultFormat = _dateFormat;
            Shared.Settings.Default.DateOutputFormatString = _dateFormat;

            /*
             * Some reports were not displaying Ancient dates in proper format.  By
             * explicitly setting CommonEra here we better align with what is set in options.
             */
            if (comboBoxAncientDate.SelectedIndex == 0) //BC
            {
                // Sets the common-era flag from the combo on every save, so the global formatter
                // follows the visible choice even when the ancient-date area was not flagged.
                DateFormatInfo.Default.CommonEra = false;
            }
            else
                if (comboBoxAncientDate.SelectedIndex == 1)  //BCE
                {
                    DateFormatInfo.Default.CommonEra = true;
                }
            
            if (_placesAreaChanged)
            {
                Shared.Settings.Default.UsePlaceAuthority = checkBoxUsePlaceAuthority.Checked;
            }

            if (_placeAreaHomeCountryChanged)
            {
                // Index 0 means no excluded country: it is stored as -1 with empty text, which
                // PlaceAreaSetup maps back to index 0. Any other index stores both the index and
                // its displayed text.
                if (comboBoxExludedCountry.SelectedIndex > 0)
                {
                    Shared.Settings.Default.ExcludeSelectedCountryFromPA = comboBoxExludedCountry.SelectedIndex;
                    Shared.Settings.Default.ExcludedCountry = comboBoxExludedCountry.Text;
                }
                else
                {
                    Shared.Settings.Default.ExcludeSelectedCountryFromPA = -1;
                    Shared.Settings.Default.ExcludedCountry = "";
                }
            }


            if (datesRecalcRequired)
            {
                // Sent once, after all the flagged areas have been written, so listeners see the
                // final settings.
                _presenter.PublishDateFormatOutputUpdate();
            }

            return;
        }

        private void SetPersonFormatSettings()
        {
            // Starts from no options and ORs in one flag per checked box, so clearing a box also
            // removes its flag; for example AKA and title checked gives IncludeAka | IncludeTitle.
            PersonFormatInfo.Default.Options = PersonFormatInfo.FormatOptions.NoOptions;
            if (checkBoxUseAKA.Checked)
            {
                PersonFormatInfo.Default.Options |= PersonFormatInfo.FormatOptions.IncludeAka;
            }
            if (checkBoxUseMarriedName.Checked)
            {
                PersonFormatInfo.Default.Options |= PersonFormatInfo.FormatOptions.IncludeMarriedName;
            }
            if (checkBoxUseTitles.Checked)
            {
                PersonFormatInfo.Default.Options |= PersonFormatInfo.FormatOptions.IncludeTitle;
            }
        }

        private void buttonUseDefaults_Click(object sender, EventArgs e)
        {
            // Nothing is reset unless the user confirms with OK.
            DialogResult result = MessageBox.Show(GlobalStrings.AreYouSureYouWantToResetTheDateDisplaySettingsToTheDefaults, GlobalStrings.ResettingToDefaults, MessageBoxButtons.OKCancel);
            if (result == DialogResult.OK)
            {
                // Restores every date setting to its default; place and name settings live in
                // Shared.Settings and are set by hand below.
                FTM.UI.Common.Properties.DateSettings.Default.Reset();

                //Program default settings for the places settings.
                Shared.Settings.Default.UsePlaceAuthority = true;
                Shared.Settings.Default.ExcludeSelectedCountryFromPA = -1;
                Shared.Settings.Default.ExcludedCountry = "";

                //Program default settings for Name String Format Settings. (There is no current recommended default but this section is set to clear all of them.)
                Shared.Settings.Default.NameOptionsUseAKA = false;
                Shared.Settings.Default.NameOptionsUseAKAAdditionalEntry = false;
                Shared.Settings.Default.NameOptionsUseMarriedName = false;
                Shared.Settings.Default.NameOptionsUseTitle = false;
                
                // Picks the input order from the current culture before the controls are reloaded,
                // so DateInputAreaSetup shows the localized default.
                GetLocalizedDateInputSettings();

                /* initialize screen fields */
                DateTabInit();

                //dates system defaults are used to update the global Default 
                DateFormatInfo.Default.FuzzinessText = textBoxAbout.Text;

                //Almost all areas need to be updated when reset to defaults.
                _DateDisplayAreaChanged = true;
                // DateTabInit ran with _UISetup true and so raised no flags; setting them here
                // makes the next DateTabSave write every reset value and publish the update.
                _DateInputAreaChanged = true;
                _AncientDateAreaChanged = true;
                _DoubleDateAreaChanged = true;
                _DateLabelAreaChanged = true;
                _NameOptionsAreaChanged = true;

                //These settings are not stored with the other date settings.
                _placesAreaChanged = true;
                // The place flags are raised too, so the reset place defaults are saved as well.
                _placeAreaHomeCountryChanged = true;
            }
        }

        public void GetLocalizedDateInputSettings()
        {

            // get the date pattern from the windows settings
            string datePattern;

            // The culture's short date pattern decides the default input order.
            datePattern = System.Threading.Thread.CurrentThread.CurrentCulture.DateTimeFormat.ShortDatePattern;

            // search the pattern for the placement of 'd' and 'm' (or any date separator combination)

            int indexOfD = datePattern.IndexOf("d");
            // Compares the first positions of lowercase "d" and uppercase "M": "dd/MM/yyyy" gives
            // 0 < 3, so day-month-year; "M/d/yyyy" gives 2 > 0, so month-day-year. A pattern
            // without "d" yields -1 and is read as day-month-year.
            int indexOfM = datePattern.IndexOf("M");

            if (indexOfD < indexOfM)
            {
                FTM.UI.Common.Properties.DateSettings.Default.DateInputFormat = (int)DateInputFormat.dayMonthYear;
            }
            else
            {
                FTM.UI.Common.Properties.DateSettings.Default.DateInputFormat = (int)DateInputFormat.monthDayYear;
            }
        }

        /// <summary>
        /// Checking either radio unchecks the other, so this handler runs for both choices and
        /// reads the current state of this one button.
        /// </summary>
        private void radioButtonOutputDayMonthYear_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                if (radioButtonOutputDayMonthYear.Checked)
                {
                    _fullFormat = DateDisplayFullFormat.dayMonthYear;
                }
                else
                {
                    _fullFormat = DateDisplayFullFormat.monthDayYear;
                }
                _DateDisplayAreaChanged = true;
                UpdateSampleLabel();
            }
        }

        private void comboBoxDateDisplayDay_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                // Maps the index back to the enum in the same order used by DateDisplayAreaSetup,
                // then marks the display area and redraws the preview.
                switch (comboBoxDateDisplayDay.SelectedIndex)
                {
                    case 0:
                        _dayFormat = DateDisplayDayFormat.nonLeadingZero;
                        break;
                    case 1:
                        _dayFormat = DateDisplayDayFormat.leadingZero;
                        break;
                    case 2:
                        _dayFormat = DateDisplayDayFormat.nonLeadingZeroDot;
                        break;
                    case 3:
                        _dayFormat = DateDisplayDayFormat.leadingZeroDot;
                        break;
                }
                _DateDisplayAreaChanged = true;
                UpdateSampleLabel();
            }
        }

        private void comboBoxDateDisplayMonth_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                // Index-to-enum order matches the item order added in DateDisplayAreaSetup.
                switch (comboBoxDateDisplayMonth.SelectedIndex)
                {
                    case 0:
                        _monthFormat = DateDisplayMonthFormat.full;
                        break;
                    case 1:
                        _monthFormat = DateDisplayMonthFormat.abbreviated;
                        break;
                    case 2:
                        _monthFormat = DateDisplayMonthFormat.nonLeadingZeroDigit;
                        break;
                    case 3:
                        _monthFormat = DateDisplayMonthFormat.leadingZeroDigit;
                        break;
                }
                _DateDisplayAreaChanged = true;
                UpdateSampleLabel();
            }
        }

        private void comboBoxDateDisplaySeperator_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                // Index-to-enum order matches the separator items: 0 space, 1 slash, 2 dash, 3
                // period.
                switch (comboBoxDateDisplaySeperator.SelectedIndex)
                {
                    case 0:
                        _separator = DateDisplaySeperator.space;
                        break;
                    case 1:
                        _separator = DateDisplaySeperator.slash;
                        break;
                    case 2:
                        _separator = DateDisplaySeperator.dash;
                        break;
                    case 3:
                        _separator = DateDisplaySeperator.period;
                        break;
                }
                _DateDisplayAreaChanged = true;
                UpdateSampleLabel();
            }
        }

        private void radioButtonInputDayMonthYear_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                // Records the input order; the stored value and DateAuthority change only when
                // DateTabSave runs.
                if (radioButtonInputDayMonthYear.Checked)
                {
                    _inputFormat = DateInputFormat.dayMonthYear;
                }
                else
                {
                    _inputFormat = DateInputFormat.monthDayYear;
                }
                _DateInputAreaChanged = true;
                UpdateSampleLabel();
            }
        }

        private void radioButtonOutputMonthDayYear_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                if (radioButtonInputDayMonthYear.Checked)
                {
                    _inputFormat = DateInputFormat.dayMonthYear;
                }
                else
                {
                    _inputFormat = DateInputFormat.monthDayYear;
                }
                _DateInputAreaChanged = true;
                UpdateSampleLabel();
            }
        }

        private void comboBoxAncientDate_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                // The selected era is read from the combo at save time, so only the flag is needed
                // here.
                _AncientDateAreaChanged = true;
                UpdateSampleLabel();
            }
        }

        private void textBoxCutoffYear_TextChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                // Raised on every keystroke; the text is checked only when DateTabSave converts it
                // to a number.
                _DoubleDateAreaChanged = true;
                UpdateSampleLabel();
            }
        }

        private void textBoxAbout_TextChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                // Any edit marks the label area, including the refill that textBoxAbout_Leave
                // makes on an empty box.
                _DateLabelAreaChanged = true;
            }
        }

        private void UpdateSampleLabel()
        {
            // A fixed sample date built from the arguments 2004, 3 and 5 with no modifier is
            // formatted with the new pattern on each call.
            TaldaTor.Shared.Interfaces.IDate dateSample = TaldaTor.Shared.Date.CreateInstance(TaldaTor.Shared.SDNDate.Encode(2004, 3, 5, TaldaTor.Shared.Interfaces.DateModifier.None));

            // Every pattern starts with "mod " followed by the day, month and year parts joined by
            // the chosen separator.
            string aboutDateLabel = "mod";
            string separator = "";
            switch (_separator)
            {
                case DateDisplaySeperator.space:
                    separator = " ";
                    break;
                case DateDisplaySeperator.slash:
                    separator = "/";
                    break;
                case DateDisplaySeperator.dash:
                    separator = "-";
                    break;
                case DateDisplaySeperator.period:
                    separator = ".";
                    break;
            }


            // Example: day-month-year, leading-zero day, slash and abbreviated month build "mod
            // dd/Mmm/yyyy".
            _dateFormat = aboutDateLabel + " ";

            if (_fullFormat == DateDisplayFullFormat.dayMonthYear)
            {
                if (_dayFormat == DateDisplayDayFormat.leadingZero)
                {
                    _dateFormat += "dd";
                }
                else
                    if (_dayFormat == DateDisplayDayFormat.nonLeadingZero)
                    {
                        _dateFormat += "d";
                    }

                // The dotted day forms append a period after the day before the separator; with a
                // slash, a dotted leading-zero day gives "mod dd./Mmm/yyyy".
                if (_dayFormat == DateDisplayDayFormat.leadingZeroDot)
                {
                    _dateFormat += "dd.";
                }
                else
                    if (_dayFormat == DateDisplayDayFormat.nonLeadingZeroDot)
                    {
                        _dateFormat += "d.";
                    }

                _dateFormat += separator;

                if (_monthFormat == DateDisplayMonthFormat.abbreviated)
                {
                    _dateFormat += "Mmm";
                }
                else
                    if (_monthFormat == DateDisplayMonthFormat.full)
                    {
                        _dateFormat += "Mmmm";
                    }
                    else
                        if (_monthFormat == DateDisplayMonthFormat.leadingZeroDigit)
                        {
                            _dateFormat += "mm";
                        }
                        else
                            if (_monthFormat == DateDisplayMonthFormat.nonLeadingZeroDigit)
                            {
                                _dateFormat += "m";
                            }

                // The separator also goes between the month and the year.
                _dateFormat += separator + "yyyy";
            }
            else
                if (_fullFormat == DateDisplayFullFormat.monthDayYear)
                {
                    // Month-day-year puts the month part first, then the day part, then the year.
                    if (_monthFormat == DateDisplayMonthFormat.abbreviated)
                    {
                        _dateFormat += "Mmm";
                    }
                    else
                        if (_monthFormat == DateDisplayMonthFormat.full)
                        {
                            _dateFormat += "Mmmm";
                        }
                        else
                            if (_monthFormat == DateDisplayMonthFormat.leadingZeroDigit)
                            {
                                _dateFormat += "mm";
                            }
                            else
                                if (_monthFormat == DateDisplayMonthFormat.nonLeadingZeroDigit)
                                {
                                    _dateFormat += "m";
                                }

                    _dateFormat += separator;

                    if (_dayFormat == DateDisplayDayFormat.leadingZero)
                    {
                        _dateFormat += "dd";
                    }
                    else
                        if (_dayFormat == DateDisplayDayFormat.nonLeadingZero)
                        {
                            _dateFormat += "d";
                        }

                    if (_dayFormat == DateDisplayDayFormat.leadingZeroDot)
                    {
                        _dateFormat += "dd.";
                    }
                    else
                        if (_dayFormat == DateDisplayDayFormat.nonLeadingZeroDot)
                        {
                            _dateFormat += "d.";
                        }

                    _dateFormat += separator;
                    _dateFormat += "yyyy";
                }
            // Four space-separated month-day-year patterns are replaced by short named codes; for
            // example abbreviated month, no-zero day and space give "mod Mmm d yyyy", which
            // becomes "MDY".
            if (_dateFormat == "mod Mmm d yyyy")
            {
                _dateFormat = "MDY";
            }

            if (_dateFormat == "mod Mmm dd yyyy")
            {
                _dateFormat = "MDDY";
            }
            else
                if (_dateFormat == "mod Mmmm d yyyy")
                {
                    _dateFormat = "LMDY";
                }
                else
                    if (_dateFormat == "mod Mmmm dd yyyy")
                    {
                        _dateFormat = "LMDDY";

                    }

            // Whatever _dateFormat holds now is both the preview text's pattern and the value
            // DateTabSave will publish.
            labelSampleText.Text = dateSample.ToString(_dateFormat);
        }

        private void checkBoxUseAKA_CheckedChanged(object sender, EventArgs e)
        {
            // The title, married-name and AKA boxes all share this handler; each marks the name
            // area.
            if (!_UISetup)
            {
                _NameOptionsAreaChanged = true;
            }
        }

        private void checkBoxUseAKAAdditionalEntry_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _NameOptionsAreaChanged = true;
            }
        }

        private void comboBox1_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                // Selecting an excluded country marks the place-country flag, which DateTabSave
                // uses to store the index and its text.
                _placeAreaHomeCountryChanged = true;
            }
        }

        private void checkBoxUsePlaceAuthority_CheckedChanged(object sender, EventArgs e)
        {
            if (!_UISetup)
            {
                _placesAreaChanged = true;
            }
        }

        private void textBoxAbout_Leave(object sender, EventArgs e)
        {
            // Leaving the box empty restores the localized "about" text, so an empty label is
            // never saved.
            if (string.IsNullOrEmpty(textBoxAbout.Text))
            {
                textBoxAbout.Text = GlobalStrings.DateModifierAbout;
            }
        }
    }
}
