namespace FTM.Sources.Views.Templates
{
	partial class G4_10_NonpopulationSchedulesUNCMicrofilmPubSourceView
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
        this.components = new System.ComponentModel.Container();
        System.Windows.Forms.Label censusYearIDLabel;
        System.Windows.Forms.Label stateLabel;
        System.Windows.Forms.Label countyLabel;
        System.Windows.Forms.Label scheduleIDLabel;
        System.Windows.Forms.Label filmTitleLabel;
        System.Windows.Forms.Label filmIDLabel;
        System.Windows.Forms.Label rollNumberLabel;
        System.Windows.Forms.Label publicationPlaceLabel;
        System.Windows.Forms.Label publisherLabel;
        System.Windows.Forms.Label yearLabel;
        this.censusYearIDHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.stateHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.countyHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.scheduleIDHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.filmTitleHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.filmIDHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.rollNumberHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.publicationPlaceHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.publisherHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        this.yearHintTextBox = new FTM.Shared.Controls.HintTextBox(this.components);
        censusYearIDLabel = new System.Windows.Forms.Label();
        stateLabel = new System.Windows.Forms.Label();
        countyLabel = new System.Windows.Forms.Label();
        scheduleIDLabel = new System.Windows.Forms.Label();
        filmTitleLabel = new System.Windows.Forms.Label();
        filmIDLabel = new System.Windows.Forms.Label();
        rollNumberLabel = new System.Windows.Forms.Label();
        publicationPlaceLabel = new System.Windows.Forms.Label();
        publisherLabel = new System.Windows.Forms.Label();
        yearLabel = new System.Windows.Forms.Label();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).BeginInit();
            this.SuspendLayout();
            // 
            // bindingSource
            // 
            this.bindingSource.DataMember = "G4_10_NonpopulationSchedulesUNCMicrofilmPubSource";
            // 
            // censusYearIDHintTextBox
            // 
            this.censusYearIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "CensusYearID", true));
            this.censusYearIDHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.censusYearIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.censusYearIDHintTextBox.HintText = null;
            this.censusYearIDHintTextBox.LeaveOnEnter = true;
            this.censusYearIDHintTextBox.Location = new System.Drawing.Point(100, 3);
            this.censusYearIDHintTextBox.Name = "censusYearIDHintTextBox";
            this.censusYearIDHintTextBox.PopupEnabled = true;
            this.censusYearIDHintTextBox.ResetTextOnEscape = true;
            this.censusYearIDHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.censusYearIDHintTextBox.TabIndex = 1;
            // 
            // censusYearIDLabel
            // 
            censusYearIDLabel.AutoSize = true;
            censusYearIDLabel.Location = new System.Drawing.Point(3, 6);
            censusYearIDLabel.Name = "censusYearIDLabel";
            censusYearIDLabel.Size = new System.Drawing.Size(68, 13);
            censusYearIDLabel.TabIndex = 0;
            censusYearIDLabel.Text = "Cens&us year:";
            // 
            // stateHintTextBox
            // 
            this.stateHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "State", true));
            this.stateHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.stateHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.stateHintTextBox.HintText = null;
            this.stateHintTextBox.LeaveOnEnter = true;
            this.stateHintTextBox.Location = new System.Drawing.Point(100, 29);
            this.stateHintTextBox.Name = "stateHintTextBox";
            this.stateHintTextBox.PopupEnabled = true;
            this.stateHintTextBox.ResetTextOnEscape = true;
            this.stateHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.stateHintTextBox.TabIndex = 3;
            // 
            // stateLabel
            // 
            stateLabel.AutoSize = true;
            stateLabel.Location = new System.Drawing.Point(3, 32);
            stateLabel.Name = "stateLabel";
            stateLabel.Size = new System.Drawing.Size(35, 13);
            stateLabel.TabIndex = 2;
            stateLabel.Text = "St&ate:";
            // 
            // countyHintTextBox
            // 
            this.countyHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "County", true));
            this.countyHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.countyHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.countyHintTextBox.HintText = null;
            this.countyHintTextBox.LeaveOnEnter = true;
            this.countyHintTextBox.Location = new System.Drawing.Point(100, 55);
            this.countyHintTextBox.Name = "countyHintTextBox";
            this.countyHintTextBox.PopupEnabled = true;
            this.countyHintTextBox.ResetTextOnEscape = true;
            this.countyHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.countyHintTextBox.TabIndex = 5;
            // 
            // countyLabel
            // 
            countyLabel.AutoSize = true;
            countyLabel.Location = new System.Drawing.Point(3, 58);
            countyLabel.Name = "countyLabel";
            countyLabel.Size = new System.Drawing.Size(43, 13);
            countyLabel.TabIndex = 4;
            countyLabel.Text = "Coun&ty:";
            // 
            // scheduleIDHintTextBox
            // 
            this.scheduleIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ScheduleID", true));
            this.scheduleIDHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.scheduleIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.scheduleIDHintTextBox.HintText = null;
            this.scheduleIDHintTextBox.LeaveOnEnter = true;
            this.scheduleIDHintTextBox.Location = new System.Drawing.Point(100, 81);
            this.scheduleIDHintTextBox.Name = "scheduleIDHintTextBox";
            this.scheduleIDHintTextBox.PopupEnabled = true;
            this.scheduleIDHintTextBox.ResetTextOnEscape = true;
            this.scheduleIDHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.scheduleIDHintTextBox.TabIndex = 7;
            // 
            // scheduleIDLabel
            // 
            scheduleIDLabel.AutoSize = true;
            scheduleIDLabel.Location = new System.Drawing.Point(3, 84);
            scheduleIDLabel.Name = "scheduleIDLabel";
            scheduleIDLabel.Size = new System.Drawing.Size(69, 13);
            scheduleIDLabel.TabIndex = 6;
            scheduleIDLabel.Text = "Schedule &ID:";
            // 
            // filmTitleHintTextBox
            // 
            this.filmTitleHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FilmTitle", true));
            this.filmTitleHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.filmTitleHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.filmTitleHintTextBox.HintText = null;
            this.filmTitleHintTextBox.LeaveOnEnter = true;
            this.filmTitleHintTextBox.Location = new System.Drawing.Point(100, 107);
            this.filmTitleHintTextBox.Name = "filmTitleHintTextBox";
            this.filmTitleHintTextBox.PopupEnabled = true;
            this.filmTitleHintTextBox.ResetTextOnEscape = true;
            this.filmTitleHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.filmTitleHintTextBox.TabIndex = 9;
            // 
            // filmTitleLabel
            // 
            filmTitleLabel.AutoSize = true;
            filmTitleLabel.Location = new System.Drawing.Point(3, 110);
            filmTitleLabel.Name = "filmTitleLabel";
            filmTitleLabel.Size = new System.Drawing.Size(47, 13);
            filmTitleLabel.TabIndex = 8;
            filmTitleLabel.Text = "&Film title:";
            // 
            // filmIDHintTextBox
            // 
            this.filmIDHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "FilmID", true));
            this.filmIDHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.filmIDHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.filmIDHintTextBox.HintText = null;
            this.filmIDHintTextBox.LeaveOnEnter = true;
            this.filmIDHintTextBox.Location = new System.Drawing.Point(100, 133);
            this.filmIDHintTextBox.Name = "filmIDHintTextBox";
            this.filmIDHintTextBox.PopupEnabled = true;
            this.filmIDHintTextBox.ResetTextOnEscape = true;
            this.filmIDHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.filmIDHintTextBox.TabIndex = 11;
            // 
            // filmIDLabel
            // 
            filmIDLabel.AutoSize = true;
            filmIDLabel.Location = new System.Drawing.Point(3, 136);
            filmIDLabel.Name = "filmIDLabel";
            filmIDLabel.Size = new System.Drawing.Size(42, 13);
            filmIDLabel.TabIndex = 10;
            filmIDLabel.Text = "Film I&D:";
            // 
            // rollNumberHintTextBox
            // 
            this.rollNumberHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "RollNumber", true));
            this.rollNumberHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.rollNumberHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.rollNumberHintTextBox.HintText = null;
            this.rollNumberHintTextBox.LeaveOnEnter = true;
            this.rollNumberHintTextBox.Location = new System.Drawing.Point(100, 159);
            this.rollNumberHintTextBox.Name = "rollNumberHintTextBox";
            this.rollNumberHintTextBox.PopupEnabled = true;
            this.rollNumberHintTextBox.ResetTextOnEscape = true;
            this.rollNumberHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.rollNumberHintTextBox.TabIndex = 13;
            // 
            // rollNumberLabel
            // 
            rollNumberLabel.AutoSize = true;
            rollNumberLabel.Location = new System.Drawing.Point(3, 162);
            rollNumberLabel.Name = "rollNumberLabel";
            rollNumberLabel.Size = new System.Drawing.Size(66, 13);
            rollNumberLabel.TabIndex = 12;
            rollNumberLabel.Text = "Ro&ll number:";
            // 
            // publicationPlaceHintTextBox
            // 
            this.publicationPlaceHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "PublicationPlace", true));
            this.publicationPlaceHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publicationPlaceHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publicationPlaceHintTextBox.HintText = null;
            this.publicationPlaceHintTextBox.LeaveOnEnter = true;
            this.publicationPlaceHintTextBox.Location = new System.Drawing.Point(100, 185);
            this.publicationPlaceHintTextBox.Name = "publicationPlaceHintTextBox";
            this.publicationPlaceHintTextBox.PopupEnabled = true;
            this.publicationPlaceHintTextBox.ResetTextOnEscape = true;
            this.publicationPlaceHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publicationPlaceHintTextBox.TabIndex = 15;
            // 
            // publicationPlaceLabel
            // 
            publicationPlaceLabel.AutoSize = true;
            publicationPlaceLabel.Location = new System.Drawing.Point(3, 188);
            publicationPlaceLabel.Name = "publicationPlaceLabel";
            publicationPlaceLabel.Size = new System.Drawing.Size(91, 13);
            publicationPlaceLabel.TabIndex = 14;
            publicationPlaceLabel.Text = "&Publication place:";
            // 
            // publisherHintTextBox
            // 
            this.publisherHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Publisher", true));
            this.publisherHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.publisherHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.publisherHintTextBox.HintText = null;
            this.publisherHintTextBox.LeaveOnEnter = true;
            this.publisherHintTextBox.Location = new System.Drawing.Point(100, 211);
            this.publisherHintTextBox.Name = "publisherHintTextBox";
            this.publisherHintTextBox.PopupEnabled = true;
            this.publisherHintTextBox.ResetTextOnEscape = true;
            this.publisherHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.publisherHintTextBox.TabIndex = 17;
            // 
            // publisherLabel
            // 
            publisherLabel.AutoSize = true;
            publisherLabel.Location = new System.Drawing.Point(3, 214);
            publisherLabel.Name = "publisherLabel";
            publisherLabel.Size = new System.Drawing.Size(53, 13);
            publisherLabel.TabIndex = 16;
            publisherLabel.Text = "Pu&blisher:";
            // 
            // yearHintTextBox
            // 
            this.yearHintTextBox.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Year", true));
            this.yearHintTextBox.ForeColor = System.Drawing.SystemColors.WindowText;
            this.yearHintTextBox.HintColor = System.Drawing.SystemColors.GrayText;
            this.yearHintTextBox.HintText = null;
            this.yearHintTextBox.LeaveOnEnter = true;
            this.yearHintTextBox.Location = new System.Drawing.Point(100, 237);
            this.yearHintTextBox.Name = "yearHintTextBox";
            this.yearHintTextBox.PopupEnabled = true;
            this.yearHintTextBox.ResetTextOnEscape = true;
            this.yearHintTextBox.Size = new System.Drawing.Size(100, 20);
            this.yearHintTextBox.TabIndex = 19;
            // 
            // yearLabel
            // 
            yearLabel.AutoSize = true;
            yearLabel.Location = new System.Drawing.Point(3, 240);
            yearLabel.Name = "yearLabel";
            yearLabel.Size = new System.Drawing.Size(32, 13);
            yearLabel.TabIndex = 18;
            yearLabel.Text = "&Year:";
            // 
            // G4_10_NonpopulationSchedulesUNCMicrofilmPubSourceView
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(censusYearIDLabel);
            this.Controls.Add(this.censusYearIDHintTextBox);
            this.Controls.Add(stateLabel);
            this.Controls.Add(this.stateHintTextBox);
            this.Controls.Add(countyLabel);
            this.Controls.Add(this.countyHintTextBox);
            this.Controls.Add(scheduleIDLabel);
            this.Controls.Add(this.scheduleIDHintTextBox);
            this.Controls.Add(filmTitleLabel);
            this.Controls.Add(this.filmTitleHintTextBox);
            this.Controls.Add(filmIDLabel);
            this.Controls.Add(this.filmIDHintTextBox);
            this.Controls.Add(rollNumberLabel);
            this.Controls.Add(this.rollNumberHintTextBox);
            this.Controls.Add(publicationPlaceLabel);
            this.Controls.Add(this.publicationPlaceHintTextBox);
            this.Controls.Add(publisherLabel);
            this.Controls.Add(this.publisherHintTextBox);
            this.Controls.Add(yearLabel);
            this.Controls.Add(this.yearHintTextBox);
            this.LabelWidth = 100;
            this.Name = "G4_10_NonpopulationSchedulesUNCMicrofilmPubSourceView";
            this.Size = new System.Drawing.Size(203, 259);
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.sources)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FTM.Shared.Controls.HintTextBox censusYearIDHintTextBox;
        private FTM.Shared.Controls.HintTextBox stateHintTextBox;
        private FTM.Shared.Controls.HintTextBox countyHintTextBox;
        private FTM.Shared.Controls.HintTextBox scheduleIDHintTextBox;
        private FTM.Shared.Controls.HintTextBox filmTitleHintTextBox;
        private FTM.Shared.Controls.HintTextBox filmIDHintTextBox;
        private FTM.Shared.Controls.HintTextBox rollNumberHintTextBox;
        private FTM.Shared.Controls.HintTextBox publicationPlaceHintTextBox;
        private FTM.Shared.Controls.HintTextBox publisherHintTextBox;
        private FTM.Shared.Controls.HintTextBox yearHintTextBox;
    }
}
