/*
 * A modal date calculator with three modes chosen by radio buttons: Birth subtracts a
 * years/months/days span from a known event date to get a birth date, Event adds the span to a
 * known birth date to get an event date, and Age measures the span between two known dates. The
 * radio handlers relabel the two date group boxes, move text between the top and bottom date boxes
 * and toggle read-only flags before recording the new mode, and calculateBtn_Click reads that mode
 * to decide which boxes are inputs and which are outputs. The BirthDate and EventDate setters let
 * a caller preload dates and switch modes, and CopiedText reports the last text placed on the
 * clipboard.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using TaldaTor.Shared;

using FTM.Shared;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public partial class DateCalculatorDlg : Form
    {
        /// <summary>
        /// Parses the text typed into both date boxes; each Calculate click reuses this one
        /// instance.
        /// </summary>
        private DateAuthority dateAuthority = new TaldaTor.Shared.DateAuthority();

        /// <summary>
        /// Unknown exists only until the constructor first runs the Birth handler; every handler
        /// compares against the current mode so that repeating a selection does not move text
        /// again.
        /// </summary>
        enum CalculatorMode
        {
            Unknown = 0,
            Birth,
            Event,
            Age
        };

        /// <summary>
        /// Which boxes are inputs depends on this value: in Birth and Event the top date and the
        /// span are inputs and the bottom date is output, in Age both dates are inputs and the span
        /// is output.
        /// </summary>
        private CalculatorMode calculatorMode;
        /// <summary>
        /// Set only through the BirthDate setter; EventDate checks it to decide between Age and
        /// Birth mode.
        /// </summary>
        private TaldaTor.Shared.Interfaces.IDate birthDate;
        /// <summary>
        /// Kept alongside birthDate so the Event and Age handlers can refill an empty top box with
        /// the caller's birth date after mode switches have moved or cleared the text.
        /// </summary>
        private TaldaTor.Shared.Interfaces.IDate initialBirthDate;

        /// <summary>
        /// Remembers the last known event date so Birth mode can refill an empty top box and Age
        /// mode an empty bottom box with it.
        /// </summary>
        private string previousKnownEventDate = string.Empty;
        /// <summary>
        /// Empty until one of the three copy buttons is clicked.
        /// </summary>
        private string copiedText = string.Empty;
        /// <summary>
        /// The three previous span values are saved when Age mode is entered and written back when
        /// leaving it, but only if all three span boxes are empty at that moment.
        /// </summary>
        private string previousMonths = string.Empty;
        private string previousDays = string.Empty;
        private string previousYears = string.Empty;

        public DateCalculatorDlg()
        {
            // Must be Unknown before the Birth handler below runs, or its mode guard would skip
            // the setup.
            calculatorMode = CalculatorMode.Unknown;
            InitializeComponent();

            topDayOfWeek.Text = string.Empty;
            topDateError.Text = string.Empty;
            bottomDayOfWeek.Text = string.Empty;
            bottomDateError.Text = string.Empty;
            ageError.Text = string.Empty;
            birthDate = null;
            // The handler is also called directly so the Birth labels, read-only flags and mode
            // are in place whatever event Select raises; if the event already ran, the mode guard
            // turns the second call into a button-state refresh.
            birthRadioBtn.Select();
            birthRadioBtn_CheckedChanged(null, null);
            // Read later by helpBtn_Click, so it must be set before F1 or the Help button is used.
            helpProvider.HelpNamespace = FTM.Shared.Utils.GetHelpFilePath();
        }

        /// <summary>
        /// F1 is checked after the base processing and always reported as handled, so pressing it
        /// opens help whatever the base call returned.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            bool processed = base.ProcessCmdKey(ref msg, keyData);

            if (keyData == Keys.F1)
            {
                helpBtn_Click(null, null);
                processed = true;
            }

            return processed;
        }

        public TaldaTor.Shared.Interfaces.IDate BirthDate
        {
            get
            {
                return birthDate;
            }
            set
            {
                // initialBirthDate is assigned before the Event handler runs below so that
                // handler's fallback can already refill the top box; a null value only resets the
                // two fields and leaves the boxes untouched.
                birthDate = initialBirthDate = value;
                if (birthDate != null)
                {
                    // Setting the same date again does nothing, which keeps the user's span and
                    // results intact.
                    if (topDate.Text != birthDate.ToString())
                    {
                        // Clearing first empties the bottom box, so the Event handler finds
                        // nothing to move into the top box and the birth date is written there
                        // explicitly afterwards.
                        clearBtn_Click(null, null);
                        otherEventRadioBtn.Select();
                        otherEventRadioBtn_CheckedChanged(null, null);
                        topDate.Text = birthDate.ToString();
                    }
                }
            }
        }

        public TaldaTor.Shared.Interfaces.IDate EventDate
        {
            set
            {
                // With a birth date already set, the event date goes into the bottom box and Age
                // mode computes the span at once; after the BirthDate setter the dialog is in
                // Event mode, so the Age handler keeps both boxes where they are rather than
                // swapping them.
                if (birthDate != null)
                {
                    bottomDate.Text = value.ToString();
					previousKnownEventDate = value.ToString();
                    ageRadioBtn.Select();
                    ageRadioBtn_CheckedChanged(null, null);
                    calculateBtn_Click(null, null);
                }
				else
                {
                    // Without a birth date the event date becomes the known date in the top box,
                    // and Birth mode waits for a span to subtract.
                    topDate.Text = value.ToString();
                    birthRadioBtn.Select();
                    birthRadioBtn_CheckedChanged(null, null);
				}
            }
        }

        public string CopiedText
        {
            get
            {
                return copiedText;
            }
        }

        /// <summary>
        /// Parses the top and bottom dates and the span, then uses calculatorMode to fill whichever
        /// fields are outputs; any invalid input skips the calculation and shows one error message
        /// box instead.
        /// </summary>
        private void calculateBtn_Click(object sender, EventArgs e)
        {
            topDayOfWeek.Text = string.Empty;
            topDateError.Text = string.Empty;
            bottomDayOfWeek.Text = string.Empty;
            bottomDateError.Text = string.Empty;
            ageError.Text = string.Empty;

            TaldaTor.Shared.Interfaces.IDate topSDN = null;
            TaldaTor.Shared.Interfaces.IDate bottomSDN = null;
            string sBottomDate = bottomDate.Text;
            // An empty span box counts as zero, so entering only years, for example 30, gives a
            // span of 30 years, 0 months and 0 days.
            string sYears = this.years.Text.Length == 0 ? "0" : this.years.Text;
            string sMonths = this.months.Text.Length == 0 ? "0" : this.months.Text;
            string sDays = this.days.Text.Length == 0 ? "0" : this.days.Text;
            int years = 0, months = 0, days = 0;
            bool invalidDateFound = false;

            try
            {
                if (topDate.Text.Length > 0)
                {
                    topSDN = dateAuthority.ParseDate(topDate.Text);
                    // The parsed date is written back, so the box shows the parser's normalised
                    // form of what was typed.
                    topDate.Text = topSDN.ToString();
                    // Only SDNDate values can be cast to the type the Age calculations take, so
                    // any other parsed kind is reported as invalid.
                    if (!(topSDN is SDNDate))
                    {
                        invalidDateFound = true;
                        topDateError.Text = GlobalStrings.DateCalcInvalidDate;
                    }
                }
            }
            catch (DateParseException ex)
            {
                // A parse error still carries the dates the parser found; unless the error is
                // severe, the date rebuilt from them is used and written back to the box.
                Date d = Date.CreateInstance(ex.FirstDate, ex.SecondDate);
                TaldaTor.Shared.Interfaces.IDate date = d as TaldaTor.Shared.Interfaces.IDate;

                if (ex.Error.Severity == DateParseError.SeverityLevel.Severe)
                {
                    invalidDateFound = true;
                    topDateError.Text = GlobalStrings.DateCalcInvalidDate;
                }
                else if (date != null)
                {
                    topSDN = date;
                    topDate.Text = topSDN.ToString();
                }
            }

            // The bottom date goes through the same parse, normalise and recover steps as the top
            // date, with errors shown in its own label.
            try
            {
                if (sBottomDate.Length > 0)
                {
                    bottomSDN = dateAuthority.ParseDate(sBottomDate);
                    bottomDate.Text = bottomSDN.ToString();
                    if (!(bottomSDN is SDNDate))
                    {
                        invalidDateFound = true;
                        bottomDateError.Text = GlobalStrings.DateCalcInvalidDate;
                    }
                }
            }
            catch (DateParseException ex)
            {
                Date d = Date.CreateInstance(ex.FirstDate, ex.SecondDate);
                TaldaTor.Shared.Interfaces.IDate date = d as TaldaTor.Shared.Interfaces.IDate;

                if (ex.Error.Severity == DateParseError.SeverityLevel.Severe)
                {
                    invalidDateFound = true;
                    bottomDateError.Text = GlobalStrings.DateCalcInvalidDate;
                }
                else if (date != null)
                {
                    bottomSDN = date;
                    bottomDate.Text = bottomSDN.ToString();
                }
            }

            try
            {
                // Key filtering admits only digits, but pasted text or a number too large for
                // Int32 makes Convert throw, which is reported as invalid span values.
                years = Convert.ToInt32(sYears);
                months = Convert.ToInt32(sMonths);
                days = Convert.ToInt32(sDays);
            }
            catch (Exception)
            {
                invalidDateFound = true;
                ageError.Text = GlobalStrings.DateCalcInvalidValues;
            }

            if (invalidDateFound == false)
            {
                TaldaTor.Shared.Age age = null;

                switch (calculatorMode)
                {
                    case CalculatorMode.Age:
                        try
                        {
                            if (topSDN != null && bottomSDN != null)
                            {
                                // Both dates are required here; the span and both weekday labels
                                // are written from the Age result, and any failure in the cast or
                                // calculation is swallowed, leaving the outputs as they were.
                                age = new TaldaTor.Shared.Age((SDNDate)topSDN, (SDNDate)bottomSDN);
                                years = age.Years;
                                months = age.Months;
                                days = age.Days;
                                this.years.Text = years.ToString();
                                this.months.Text = months.ToString();
                                this.days.Text = days.ToString();
                                // WeekDays is indexed by the day number that DayOfWeek returns for
                                // the serial day number.
                                bottomDayOfWeek.Text = SerialDayNumber.WeekDays[SerialDayNumber.DayOfWeek(age.EndDateAsSDN)];
                                topDayOfWeek.Text = SerialDayNumber.WeekDays[SerialDayNumber.DayOfWeek(age.StartDateAsSDN)];
                            }
                        }
                        catch
                        {
                        }
                        break;

                    case CalculatorMode.Birth:
                        try
                        {
                            // In Birth mode the known event date is the Age's end, so subtracting
                            // the span moves the start back and the start becomes the calculated
                            // birth date.
                            age = new TaldaTor.Shared.Age((SDNDate)topSDN);

                            // When bit 0x20 of the top date's Modifier is set, no result is
                            // written and the bottom box stays as it was.
                            if (((int)topSDN.Modifier & 0x20) != 0x20)
                            {
                                if (topSDN != null)
                                {
                                    // A span of all zeros produces no birth date and clears the
                                    // bottom box rather than repeating the event date.
                                    if (years != 0 || months != 0 || days != 0)
                                    {
                                        age.Subtract(years, months, days);
                                        bottomDate.Text = age.StartDateAsString;
                                        topDayOfWeek.Text = SerialDayNumber.WeekDays[SerialDayNumber.DayOfWeek(age.EndDateAsSDN)];
                                        bottomDayOfWeek.Text = SerialDayNumber.WeekDays[SerialDayNumber.DayOfWeek(age.StartDateAsSDN)];
                                    }
                                    else
                                    {
                                        bottomDate.Text = string.Empty;
                                        bottomDayOfWeek.Text = string.Empty;
                                    }
                                }
                                else
                                {
                                    bottomDate.Text = string.Empty;
                                    bottomDayOfWeek.Text = string.Empty;
                                }
                            }
                        }
                        catch
                        {
                            bottomDate.Text = string.Empty;
                            bottomDayOfWeek.Text = string.Empty;
                        }

                        break;

                    case CalculatorMode.Event:
                        try
                        {
                            // In Event mode the known birth date is the Age's start, and adding
                            // the span gives the end, shown as the calculated event date.
                            age = new TaldaTor.Shared.Age((SDNDate)topSDN);
                            if (topSDN != null)
                            {
                                if (years != 0 || months != 0 || days != 0)
                                {
                                    age.Add(years, months, days);
                                    bottomDate.Text = age.EndDateAsString;
                                    bottomDayOfWeek.Text = SerialDayNumber.WeekDays[SerialDayNumber.DayOfWeek(age.EndDateAsSDN)];
                                    topDayOfWeek.Text = SerialDayNumber.WeekDays[SerialDayNumber.DayOfWeek(age.StartDateAsSDN)];
                                }
                                else
                                {
                                    bottomDate.Text = string.Empty;
                                }
                            }
                            else
                            {
                                bottomDate.Text = string.Empty;
                            }
                        }
                        catch
                        {
                            bottomDate.Text = string.Empty;
                            bottomDayOfWeek.Text = string.Empty;
                        }

                        break;
                }

                // Returning here keeps the error message box for the case where some input was
                // invalid.
                return;
            }

            MessageBox.Show(this, GlobalStrings.DateCalcInvalidDateMsg, GlobalStrings.DateCalcInvalidDate, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Empties every text and label but keeps the mode and the saved previous values, so a
        /// later mode switch can still refill boxes from them.
        /// </summary>
        private void clearBtn_Click(object sender, EventArgs e)
        {
            topDayOfWeek.Text = string.Empty;
            topDateError.Text = string.Empty;
            bottomDayOfWeek.Text = string.Empty;

            bottomDateError.Text = string.Empty;
            ageError.Text = string.Empty;
            bottomDate.Text = string.Empty;
            topDate.Text = string.Empty;
            years.Text = string.Empty;
            months.Text = string.Empty;
            days.Text = string.Empty;
            // Clearing text does not refresh the Calculate button by itself, so its state is
            // recomputed here and Calculate ends up disabled.
            SetCalcBtnState();
        }

        private void closeBtn_Click(object sender, EventArgs e)
        {
            Close();
        }

        private void copyEventDateBtn_Click(object sender, EventArgs e)
        {
            // The copy buttons are disabled while their text is empty, through the TextChanged
            // handlers, so SetText is not called with an empty string from a click.
            Clipboard.Clear();
            Clipboard.SetText(topDate.Text);
			copiedText = topDate.Text;
        }

        private void copyAgeBtn_Click(object sender, EventArgs e)
        {
            Clipboard.Clear();
            // The three span strings are put into the shared years/months/days format string, and
            // the result is also kept for CopiedText.
            string whatToCopy = string.Format(GlobalStrings.YearsMonthsDays, years.Text, months.Text, days.Text);
            Clipboard.SetText(whatToCopy);
			copiedText = whatToCopy;
		}

        private void copyBirthDateBtn_Click(object sender, EventArgs e)
        {
            Clipboard.Clear();
            Clipboard.SetText(bottomDate.Text);
			copiedText = bottomDate.Text;
		}

        /// <summary>
        /// Entering Birth mode moves the bottom date up as the known event date, falling back to
        /// previousKnownEventDate when that leaves the top empty, and makes the bottom box a
        /// read-only output.
        /// </summary>
        private void birthRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            if (birthRadioBtn.Checked && calculatorMode != CalculatorMode.Birth)
            {
                groupBoxBottom.Text = GlobalStrings.DateCalcCalculatedBirthDate;
                groupBoxTop.Text = GlobalStrings.DateCalcKnownEventDate;
                topDate.Text = bottomDate.Text;
                if (topDate.Text.Length == 0 && previousKnownEventDate.Length > 0)
                {
                    topDate.Text = previousKnownEventDate;
                }
                topDayOfWeek.Text = bottomDayOfWeek.Text;
                bottomDate.Text = string.Empty;
				bottomDayOfWeek.Text = string.Empty;
                bottomDate.ReadOnly = true;
                topDate.ReadOnly = false;
                years.ReadOnly = false;
                months.ReadOnly = false;
                days.ReadOnly = false;

                calculatorMode = CalculatorMode.Birth;

                // Span boxes are restored only when all three are empty, so a span that Age mode
                // has just calculated stays in place.
                if ((days.Text.Length == 0 && months.Text.Length == 0 && years.Text.Length == 0))
                {
                    years.Text = previousYears;
                    months.Text = previousMonths;
                    days.Text = previousDays;
                }
            }
            SetCalcBtnState();
        }

        private void otherEventRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Entering Event mode makes the top box the known birth date; when coming from Age
            // mode it already holds that date, so no text is moved.
            if (otherEventRadioBtn.Checked && calculatorMode != CalculatorMode.Event)
            {
                groupBoxBottom.Text = GlobalStrings.DateCalcCalculatedEventDate;
                groupBoxTop.Text = GlobalStrings.DateCalcKnownBirthDate;
                if (calculatorMode != CalculatorMode.Age)
                {
                    // In Birth or Unknown mode the top box holds the event date, which is saved
                    // before the bottom text replaces it.
                    previousKnownEventDate = topDate.Text;
                    topDate.Text = bottomDate.Text;
                    topDayOfWeek.Text = bottomDayOfWeek.Text;
                    if (topDate.Text.Length == 0 && initialBirthDate != null)
                    {
                        topDate.Text = initialBirthDate.ToString();
                    }
                }
                bottomDate.Text = string.Empty;
                bottomDayOfWeek.Text = string.Empty;
                bottomDate.ReadOnly = true;
                topDate.ReadOnly = false;
                years.ReadOnly = false;
                months.ReadOnly = false;
                days.ReadOnly = false;

                calculatorMode = CalculatorMode.Event;

                if ((days.Text.Length == 0 && months.Text.Length == 0 && years.Text.Length == 0))
                {
                    years.Text = previousYears;
                    months.Text = previousMonths;
                    days.Text = previousDays;
                }
            }
            SetCalcBtnState();
        }

        private void ageRadioBtn_CheckedChanged(object sender, EventArgs e)
        {
            // Entering Age mode from Birth swaps the two dates and weekdays, because Birth keeps
            // the event on top while Age keeps the birth date on top.
            if (ageRadioBtn.Checked && calculatorMode != CalculatorMode.Age)
            {
                groupBoxTop.Text = GlobalStrings.DateCalcKnownBirthDate;
				groupBoxBottom.Text = GlobalStrings.DateCalcKnownEventDate;
                if (calculatorMode == CalculatorMode.Birth)
                {
                    previousKnownEventDate = topDate.Text;
                    string tempDate = topDate.Text;
                    topDate.Text = bottomDate.Text;
                    bottomDate.Text = tempDate;
                    if (topDate.Text.Length == 0 && initialBirthDate != null)
                    {
                        topDate.Text = initialBirthDate.ToString();
                    }
                    string tempDayOfWeek = topDayOfWeek.Text;
                    topDayOfWeek.Text = bottomDayOfWeek.Text;
                    bottomDayOfWeek.Text = tempDayOfWeek;
				}
                bottomDate.ReadOnly = false;
                topDate.ReadOnly = false;
                years.ReadOnly = true;
                months.ReadOnly = true;
                days.ReadOnly = true;

                // The span becomes read-only output, so the current input is stashed for the next
                // switch back to Birth or Event and the boxes are emptied.
                previousYears = years.Text;
                years.Text = string.Empty;
                previousMonths = months.Text;
                months.Text = string.Empty;
                previousDays = days.Text;
                days.Text = string.Empty;

                // When Age mode is entered from Event mode the bottom box has already been
                // cleared, so the remembered event date is put back.
                if (bottomDate.Text.Length == 0 && previousKnownEventDate.Length > 0)
                {
                    bottomDate.Text = previousKnownEventDate;
                }

				calculatorMode = CalculatorMode.Age;
			}
            SetCalcBtnState();
        }

        /// <summary>
        /// The three TextChanged handlers only update the copy buttons; the Calculate button is
        /// refreshed by KeyUp and by the mode handlers.
        /// </summary>
        private void topDate_TextChanged(object sender, EventArgs e)
        {
            copyEventDateBtn.Enabled = topDate.Text.Length != 0;
        }

        private void ymd_TextChanged(object sender, EventArgs e)
        {
            copyAgeBtn.Enabled = years.Text.Length != 0 || months.Text.Length != 0 || days.Text.Length != 0;
        }

        private void bottomDate_TextChanged(object sender, EventArgs e)
        {
            copyBirthDateBtn.Enabled = bottomDate.Text.Length != 0;
        }

        private void helpBtn_Click(object sender, EventArgs e)
        {
            FTM.Shared.HelpUtility.ShowHelp(this.helpProvider.HelpNamespace, this.helpProvider.GetHelpNavigator(this), this.helpProvider.GetHelpKeyword(this));
        }

        /// <summary>
        /// With KeyPreview set the form sees key releases from every box, so the Calculate state
        /// follows typing in any field.
        /// </summary>
        private void DateCalculatorDlg_KeyUp(object sender, KeyEventArgs e)
        {
            SetCalcBtnState();
        }

        /// <summary>
        /// Age mode needs both dates; the other modes need the top date and at least one span box,
        /// otherwise Calculate is disabled.
        /// </summary>
        private void SetCalcBtnState()
        {
            if (ageRadioBtn.Checked)
            {
                calculateBtn.Enabled = topDate.Text.Length > 0 && bottomDate.Text.Length > 0;
            }
            else
            {
                calculateBtn.Enabled = topDate.Text.Length > 0 &&
                    (years.Text.Length > 0 || months.Text.Length > 0 || days.Text.Length > 0);
            }
        }

        private void ymd_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only digits and backspace, character code 8, get through; marking the event handled
            // drops any other key.
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8) e.Handled = true;
        }
    }
}
