namespace FTM.UI.PublishModule.Views.Dialogs
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;
    using FTM.Charting.Shared.Models;

    /// <summary>
    /// Edits a copy of a calendar report's options: which events it lists (birthdays,
    /// anniversaries, death anniversaries), how names are written, what goes with each entry and
    /// the months it covers. Options gives the edited copy; the caller applies it on OK.
    /// </summary>
    public class CalendarOptionsDialog : Form
    {
        private readonly CalendarOptions options;
        private CheckBox checkBoxBirth;
        private CheckBox checkBoxMarriage;
        private CheckBox checkBoxDeath;
        private CheckBox checkBoxOnlyIfAlive;
        private CheckBox checkBoxExcludeDeceasedRelationships;
        private CheckBox checkBoxMarriedNameBirthdays;
        private CheckBox checkBoxMarriedNameAnniversaries;
        private CheckBox checkBoxAka;
        private CheckBox checkBoxLastNameAllCaps;
        private CheckBox checkBoxAge;
        private CheckBox checkBoxYear;
        private CheckBox checkBoxYearsDead;
        private NumericUpDown numericYearBegin;
        private NumericUpDown numericMonthBegin;
        private NumericUpDown numericNumOfMonths;
        private Button buttonOK;
        private Button buttonCancel;

        public CalendarOptionsDialog(CalendarOptions calendarOptions)
        {
            this.options = (CalendarOptions)calendarOptions.Clone();

            int y = 12;
            Func<string, bool, CheckBox> check = (text, value) =>
            {
                var box = new CheckBox { Text = text, Location = new Point(16, y), AutoSize = true, Checked = value };
                y += 24;
                this.Controls.Add(box);
                return box;
            };
            checkBoxBirth = check("Include birthdays", options.IncludeBirth);
            checkBoxMarriage = check("Include anniversaries", options.IncludeMarriage);
            checkBoxDeath = check("Include death anniversaries", options.IncludeDeath);
            checkBoxOnlyIfAlive = check("Print only if alive", options.PrintOnlyIfAlive);
            checkBoxExcludeDeceasedRelationships = check("Exclude relationships with a deceased spouse", options.ExcludeDeceasedRelationships);
            checkBoxMarriedNameBirthdays = check("Use married names for birthdays", options.UseMarriedNameBirthdays);
            checkBoxMarriedNameAnniversaries = check("Use married names for anniversaries", options.UseMarriedNameAnniversaries);
            checkBoxAka = check("Use also known as names", options.UseAka);
            checkBoxLastNameAllCaps = check("Last names in all capitals", options.LastNameAllCaps);
            checkBoxAge = check("Include age", options.IncludeAgeInOutput);
            checkBoxYear = check("Include year", options.IncludeYearInOutput);
            checkBoxYearsDead = check("Include years since death", options.IncludeYearsDeadInOutput);

            Func<string, int, int, int, NumericUpDown> number = (text, min, max, value) =>
            {
                this.Controls.Add(new Label { Text = text, Location = new Point(16, y + 3), AutoSize = true });
                var box = new NumericUpDown { Minimum = min, Maximum = max, Value = Math.Max(min, Math.Min(max, value)), Location = new Point(180, y), Width = 80 };
                y += 28;
                this.Controls.Add(box);
                return box;
            };
            numericYearBegin = number("First year", 1, 9999, options.YearBegin);
            numericMonthBegin = number("First month", 1, 12, options.MonthBegin);
            numericNumOfMonths = number("Number of months", 1, 12, options.NumOfMonths);

            this.buttonOK = new Button { Text = "OK", DialogResult = DialogResult.OK, Location = new Point(106, y + 8) };
            this.buttonCancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel, Location = new Point(190, y + 8) };
            this.buttonOK.Click += buttonOK_Click;
            this.Controls.Add(this.buttonOK);
            this.Controls.Add(this.buttonCancel);
            this.Text = "Calendar Options";
            this.ClientSize = new Size(280, y + 44);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.AcceptButton = this.buttonOK;
            this.CancelButton = this.buttonCancel;
        }

        public CalendarOptions Options
        {
            get { return this.options; }
        }

        private void buttonOK_Click(object sender, EventArgs e)
        {
            options.IncludeBirth = checkBoxBirth.Checked;
            options.IncludeMarriage = checkBoxMarriage.Checked;
            options.IncludeDeath = checkBoxDeath.Checked;
            options.PrintOnlyIfAlive = checkBoxOnlyIfAlive.Checked;
            options.ExcludeDeceasedRelationships = checkBoxExcludeDeceasedRelationships.Checked;
            options.UseMarriedNameBirthdays = checkBoxMarriedNameBirthdays.Checked;
            options.UseMarriedNameAnniversaries = checkBoxMarriedNameAnniversaries.Checked;
            options.UseAka = checkBoxAka.Checked;
            options.LastNameAllCaps = checkBoxLastNameAllCaps.Checked;
            options.IncludeAgeInOutput = checkBoxAge.Checked;
            options.IncludeYearInOutput = checkBoxYear.Checked;
            options.IncludeYearsDeadInOutput = checkBoxYearsDead.Checked;
            options.YearBegin = (int)numericYearBegin.Value;
            options.MonthBegin = (int)numericMonthBegin.Value;
            options.NumOfMonths = (int)numericNumOfMonths.Value;
        }
    }
}
