namespace FTM.UI.Common
{
    partial class ProgramSettingsWarningsTab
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

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramSettingsWarningsTab));
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.comboBoxAutoPopulateSmartStories = new System.Windows.Forms.ComboBox();
            this.labelAutoPopulateSmartStories = new System.Windows.Forms.Label();
            this.comboBoxCopyMediaFiles = new System.Windows.Forms.ComboBox();
            this.labelCopyMediaFiles = new System.Windows.Forms.Label();
            this.comboBoxTextInQuotes = new System.Windows.Forms.ComboBox();
            this.labelTextInQuotes = new System.Windows.Forms.Label();
            this.comboBoxTitlesInNames = new System.Windows.Forms.ComboBox();
            this.labelTitlesInNameFact = new System.Windows.Forms.Label();
            this.comboBoxOneTwoDigitYears = new System.Windows.Forms.ComboBox();
            this.labelOneTwoDigitYears = new System.Windows.Forms.Label();
            this.comboBoxDoubleDates = new System.Windows.Forms.ComboBox();
            this.labelDoubleDates = new System.Windows.Forms.Label();
            this.checkBoxShowWarnings = new System.Windows.Forms.CheckBox();
            this.checkBoxUnlikelyDatesWarning = new System.Windows.Forms.CheckBox();
            this.checkBoxPlaceNameWarning = new System.Windows.Forms.CheckBox();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.checkBoxInformationAlerts = new System.Windows.Forms.CheckBox();
            this.buttonUseDefaults = new System.Windows.Forms.Button();
            this.checkBoxPromptChildSorting = new System.Windows.Forms.CheckBox();
            this.checkBoxBackupReminder = new System.Windows.Forms.CheckBox();
            this.buttonClearGuidance = new System.Windows.Forms.Button();
            this.groupBox1.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.comboBoxAutoPopulateSmartStories);
            this.groupBox1.Controls.Add(this.labelAutoPopulateSmartStories);
            this.groupBox1.Controls.Add(this.comboBoxCopyMediaFiles);
            this.groupBox1.Controls.Add(this.labelCopyMediaFiles);
            this.groupBox1.Controls.Add(this.comboBoxTextInQuotes);
            this.groupBox1.Controls.Add(this.labelTextInQuotes);
            this.groupBox1.Controls.Add(this.comboBoxTitlesInNames);
            this.groupBox1.Controls.Add(this.labelTitlesInNameFact);
            this.groupBox1.Controls.Add(this.comboBoxOneTwoDigitYears);
            this.groupBox1.Controls.Add(this.labelOneTwoDigitYears);
            this.groupBox1.Controls.Add(this.comboBoxDoubleDates);
            this.groupBox1.Controls.Add(this.labelDoubleDates);
            this.groupBox1.Controls.Add(this.checkBoxShowWarnings);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
            this.groupBox1.TabStop = false;
            // 
            // comboBoxAutoPopulateSmartStories
            // 
            this.comboBoxAutoPopulateSmartStories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxAutoPopulateSmartStories, "comboBoxAutoPopulateSmartStories");
            this.comboBoxAutoPopulateSmartStories.FormattingEnabled = true;
            this.comboBoxAutoPopulateSmartStories.Name = "comboBoxAutoPopulateSmartStories";
            this.helpProvider.SetShowHelp(this.comboBoxAutoPopulateSmartStories, ((bool)(resources.GetObject("comboBoxAutoPopulateSmartStories.ShowHelp"))));
            this.comboBoxAutoPopulateSmartStories.SelectedIndexChanged += new System.EventHandler(this.comboBoxAutoPopulateSmartStories_SelectedIndexChanged);
            // 
            // labelAutoPopulateSmartStories
            // 
            resources.ApplyResources(this.labelAutoPopulateSmartStories, "labelAutoPopulateSmartStories");
            this.labelAutoPopulateSmartStories.Name = "labelAutoPopulateSmartStories";
            this.helpProvider.SetShowHelp(this.labelAutoPopulateSmartStories, ((bool)(resources.GetObject("labelAutoPopulateSmartStories.ShowHelp"))));
            // 
            // comboBoxCopyMediaFiles
            // 
            this.comboBoxCopyMediaFiles.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxCopyMediaFiles, "comboBoxCopyMediaFiles");
            this.comboBoxCopyMediaFiles.FormattingEnabled = true;
            this.comboBoxCopyMediaFiles.Name = "comboBoxCopyMediaFiles";
            this.helpProvider.SetShowHelp(this.comboBoxCopyMediaFiles, ((bool)(resources.GetObject("comboBoxCopyMediaFiles.ShowHelp"))));
            this.comboBoxCopyMediaFiles.SelectedIndexChanged += new System.EventHandler(this.comboBoxCopyMediaFiles_SelectedIndexChanged);
            // 
            // labelCopyMediaFiles
            // 
            resources.ApplyResources(this.labelCopyMediaFiles, "labelCopyMediaFiles");
            this.labelCopyMediaFiles.Name = "labelCopyMediaFiles";
            this.helpProvider.SetShowHelp(this.labelCopyMediaFiles, ((bool)(resources.GetObject("labelCopyMediaFiles.ShowHelp"))));
            // 
            // comboBoxTextInQuotes
            // 
            this.comboBoxTextInQuotes.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxTextInQuotes, "comboBoxTextInQuotes");
            this.comboBoxTextInQuotes.FormattingEnabled = true;
            this.comboBoxTextInQuotes.Name = "comboBoxTextInQuotes";
            this.helpProvider.SetShowHelp(this.comboBoxTextInQuotes, ((bool)(resources.GetObject("comboBoxTextInQuotes.ShowHelp"))));
            this.comboBoxTextInQuotes.SelectedIndexChanged += new System.EventHandler(this.comboBoxTextInQuotes_SelectedIndexChanged);
            // 
            // labelTextInQuotes
            // 
            resources.ApplyResources(this.labelTextInQuotes, "labelTextInQuotes");
            this.labelTextInQuotes.Name = "labelTextInQuotes";
            this.helpProvider.SetShowHelp(this.labelTextInQuotes, ((bool)(resources.GetObject("labelTextInQuotes.ShowHelp"))));
            // 
            // comboBoxTitlesInNames
            // 
            this.comboBoxTitlesInNames.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxTitlesInNames, "comboBoxTitlesInNames");
            this.comboBoxTitlesInNames.FormattingEnabled = true;
            this.comboBoxTitlesInNames.Name = "comboBoxTitlesInNames";
            this.helpProvider.SetShowHelp(this.comboBoxTitlesInNames, ((bool)(resources.GetObject("comboBoxTitlesInNames.ShowHelp"))));
            this.comboBoxTitlesInNames.SelectedIndexChanged += new System.EventHandler(this.comboBoxTitlesInNames_SelectedIndexChanged);
            // 
            // labelTitlesInNameFact
            // 
            resources.ApplyResources(this.labelTitlesInNameFact, "labelTitlesInNameFact");
            this.labelTitlesInNameFact.Name = "labelTitlesInNameFact";
            this.helpProvider.SetShowHelp(this.labelTitlesInNameFact, ((bool)(resources.GetObject("labelTitlesInNameFact.ShowHelp"))));
            // 
            // comboBoxOneTwoDigitYears
            // 
            this.comboBoxOneTwoDigitYears.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxOneTwoDigitYears, "comboBoxOneTwoDigitYears");
            this.comboBoxOneTwoDigitYears.FormattingEnabled = true;
            this.comboBoxOneTwoDigitYears.Name = "comboBoxOneTwoDigitYears";
            this.helpProvider.SetShowHelp(this.comboBoxOneTwoDigitYears, ((bool)(resources.GetObject("comboBoxOneTwoDigitYears.ShowHelp"))));
            this.comboBoxOneTwoDigitYears.SelectedIndexChanged += new System.EventHandler(this.comboBoxOneTwoDigitYears_SelectedIndexChanged);
            // 
            // labelOneTwoDigitYears
            // 
            resources.ApplyResources(this.labelOneTwoDigitYears, "labelOneTwoDigitYears");
            this.labelOneTwoDigitYears.Name = "labelOneTwoDigitYears";
            this.helpProvider.SetShowHelp(this.labelOneTwoDigitYears, ((bool)(resources.GetObject("labelOneTwoDigitYears.ShowHelp"))));
            // 
            // comboBoxDoubleDates
            // 
            this.comboBoxDoubleDates.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.comboBoxDoubleDates, "comboBoxDoubleDates");
            this.comboBoxDoubleDates.FormattingEnabled = true;
            this.comboBoxDoubleDates.Name = "comboBoxDoubleDates";
            this.helpProvider.SetShowHelp(this.comboBoxDoubleDates, ((bool)(resources.GetObject("comboBoxDoubleDates.ShowHelp"))));
            this.comboBoxDoubleDates.SelectedIndexChanged += new System.EventHandler(this.comboBoxDoubleDates_SelectedIndexChanged);
            // 
            // labelDoubleDates
            // 
            resources.ApplyResources(this.labelDoubleDates, "labelDoubleDates");
            this.labelDoubleDates.Name = "labelDoubleDates";
            this.helpProvider.SetShowHelp(this.labelDoubleDates, ((bool)(resources.GetObject("labelDoubleDates.ShowHelp"))));
            // 
            // checkBoxShowWarnings
            // 
            resources.ApplyResources(this.checkBoxShowWarnings, "checkBoxShowWarnings");
            this.checkBoxShowWarnings.Name = "checkBoxShowWarnings";
            this.helpProvider.SetShowHelp(this.checkBoxShowWarnings, ((bool)(resources.GetObject("checkBoxShowWarnings.ShowHelp"))));
            this.checkBoxShowWarnings.UseVisualStyleBackColor = true;
            this.checkBoxShowWarnings.CheckedChanged += new System.EventHandler(this.checkBoxShowWarnings_CheckedChanged);
            // 
            // checkBoxUnlikelyDatesWarning
            // 
            resources.ApplyResources(this.checkBoxUnlikelyDatesWarning, "checkBoxUnlikelyDatesWarning");
            this.checkBoxUnlikelyDatesWarning.Name = "checkBoxUnlikelyDatesWarning";
            this.helpProvider.SetShowHelp(this.checkBoxUnlikelyDatesWarning, ((bool)(resources.GetObject("checkBoxUnlikelyDatesWarning.ShowHelp"))));
            this.checkBoxUnlikelyDatesWarning.UseVisualStyleBackColor = true;
            this.checkBoxUnlikelyDatesWarning.CheckedChanged += new System.EventHandler(this.checkBoxUnlikelyDatesWarning_CheckedChanged);
            // 
            // checkBoxPlaceNameWarning
            // 
            resources.ApplyResources(this.checkBoxPlaceNameWarning, "checkBoxPlaceNameWarning");
            this.checkBoxPlaceNameWarning.Name = "checkBoxPlaceNameWarning";
            this.helpProvider.SetShowHelp(this.checkBoxPlaceNameWarning, ((bool)(resources.GetObject("checkBoxPlaceNameWarning.ShowHelp"))));
            this.checkBoxPlaceNameWarning.UseVisualStyleBackColor = true;
            this.checkBoxPlaceNameWarning.CheckedChanged += new System.EventHandler(this.checkBoxPlaceNameWarning_CheckedChanged);
            // 
            // checkBoxInformationAlerts
            // 
            resources.ApplyResources(this.checkBoxInformationAlerts, "checkBoxInformationAlerts");
            this.checkBoxInformationAlerts.Name = "checkBoxInformationAlerts";
            this.helpProvider.SetShowHelp(this.checkBoxInformationAlerts, ((bool)(resources.GetObject("checkBoxInformationAlerts.ShowHelp"))));
            this.checkBoxInformationAlerts.UseVisualStyleBackColor = true;
            this.checkBoxInformationAlerts.CheckedChanged += new System.EventHandler(this.checkBoxInformationAlerts_CheckedChanged);
            // 
            // buttonUseDefaults
            // 
            resources.ApplyResources(this.buttonUseDefaults, "buttonUseDefaults");
            this.buttonUseDefaults.Name = "buttonUseDefaults";
            this.helpProvider.SetShowHelp(this.buttonUseDefaults, ((bool)(resources.GetObject("buttonUseDefaults.ShowHelp"))));
            this.buttonUseDefaults.UseVisualStyleBackColor = true;
            this.buttonUseDefaults.Click += new System.EventHandler(this.buttonUseDefaults_Click);
            // 
            // checkBoxPromptChildSorting
            // 
            resources.ApplyResources(this.checkBoxPromptChildSorting, "checkBoxPromptChildSorting");
            this.checkBoxPromptChildSorting.Name = "checkBoxPromptChildSorting";
            this.helpProvider.SetShowHelp(this.checkBoxPromptChildSorting, ((bool)(resources.GetObject("checkBoxPromptChildSorting.ShowHelp"))));
            this.checkBoxPromptChildSorting.UseVisualStyleBackColor = true;
            this.checkBoxPromptChildSorting.CheckedChanged += new System.EventHandler(this.checkBoxPromptChildSorting_CheckedChanged);
            // 
            // checkBoxBackupReminder
            // 
            resources.ApplyResources(this.checkBoxBackupReminder, "checkBoxBackupReminder");
            this.checkBoxBackupReminder.Name = "checkBoxBackupReminder";
            this.helpProvider.SetShowHelp(this.checkBoxBackupReminder, ((bool)(resources.GetObject("checkBoxBackupReminder.ShowHelp"))));
            this.checkBoxBackupReminder.UseVisualStyleBackColor = true;
            this.checkBoxBackupReminder.CheckedChanged += new System.EventHandler(this.chkBackupReminder_CheckedChanged);
            // 
            // buttonClearGuidance
            // 
            resources.ApplyResources(this.buttonClearGuidance, "buttonClearGuidance");
            this.buttonClearGuidance.Name = "buttonClearGuidance";
            this.helpProvider.SetShowHelp(this.buttonClearGuidance, ((bool)(resources.GetObject("buttonClearGuidance.ShowHelp"))));
            this.buttonClearGuidance.UseVisualStyleBackColor = true;
            this.buttonClearGuidance.Click += new System.EventHandler(this.buttonClearGuidance_Click);
            // 
            // ProgramSettingsWarningsTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.checkBoxBackupReminder);
            this.Controls.Add(this.checkBoxPromptChildSorting);
            this.Controls.Add(this.buttonClearGuidance);
            this.Controls.Add(this.buttonUseDefaults);
            this.Controls.Add(this.checkBoxInformationAlerts);
            this.Controls.Add(this.checkBoxPlaceNameWarning);
            this.Controls.Add(this.checkBoxUnlikelyDatesWarning);
            this.Controls.Add(this.groupBox1);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ProgramSettingsWarningsTab";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.MouseMove += new System.Windows.Forms.MouseEventHandler(this.ProgramSettingsWarningsTab_MouseMove);
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.CheckBox checkBoxShowWarnings;
        private System.Windows.Forms.CheckBox checkBoxUnlikelyDatesWarning;
        private System.Windows.Forms.ComboBox comboBoxTextInQuotes;
        private System.Windows.Forms.Label labelTextInQuotes;
        private System.Windows.Forms.ComboBox comboBoxTitlesInNames;
        private System.Windows.Forms.Label labelTitlesInNameFact;
        private System.Windows.Forms.ComboBox comboBoxOneTwoDigitYears;
        private System.Windows.Forms.Label labelOneTwoDigitYears;
        private System.Windows.Forms.ComboBox comboBoxDoubleDates;
        private System.Windows.Forms.Label labelDoubleDates;
        private System.Windows.Forms.ComboBox comboBoxCopyMediaFiles;
        private System.Windows.Forms.Label labelCopyMediaFiles;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.CheckBox checkBoxInformationAlerts;
        public System.Windows.Forms.CheckBox checkBoxPlaceNameWarning;
        private System.Windows.Forms.ComboBox comboBoxAutoPopulateSmartStories;
        private System.Windows.Forms.Label labelAutoPopulateSmartStories;
        private System.Windows.Forms.Button buttonUseDefaults;
        private System.Windows.Forms.Button buttonClearGuidance;
        private System.Windows.Forms.CheckBox checkBoxPromptChildSorting;
        private System.Windows.Forms.CheckBox checkBoxBackupReminder;
    }
}
