namespace FTM.UI.Common
{
    partial class ProgramSettingsDatesTab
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ProgramSettingsDatesTab));
            this.groupBoxDateDisplay = new System.Windows.Forms.GroupBox();
            this.comboBoxDateDisplayMonth = new System.Windows.Forms.ComboBox();
            this.labelSampleText = new System.Windows.Forms.Label();
            this.labelSample = new System.Windows.Forms.Label();
            this.comboBoxDateDisplaySeperator = new System.Windows.Forms.ComboBox();
            this.comboBoxDateDisplayDay = new System.Windows.Forms.ComboBox();
            this.labelSeperator = new System.Windows.Forms.Label();
            this.labelMonth = new System.Windows.Forms.Label();
            this.labelDay = new System.Windows.Forms.Label();
            this.radioButtonOutputMonthDayYear = new System.Windows.Forms.RadioButton();
            this.radioButtonOutputDayMonthYear = new System.Windows.Forms.RadioButton();
            this.groupBoxDateInput = new System.Windows.Forms.GroupBox();
            this.radioButtonInputMonthDayYear = new System.Windows.Forms.RadioButton();
            this.radioButtonInputDayMonthYear = new System.Windows.Forms.RadioButton();
            this.groupBoxAncientData = new System.Windows.Forms.GroupBox();
            this.comboBoxAncientDate = new System.Windows.Forms.ComboBox();
            this.labelBeforeAD = new System.Windows.Forms.Label();
            this.labelForDates = new System.Windows.Forms.Label();
            this.groupBoxDoubleDates = new System.Windows.Forms.GroupBox();
            this.textBoxCutoffYear = new System.Windows.Forms.TextBox();
            this.labelCutoffYear = new System.Windows.Forms.Label();
            this.groupBoxDateLabels = new System.Windows.Forms.GroupBox();
            this.textBoxAbout = new System.Windows.Forms.TextBox();
            this.labelAbout = new System.Windows.Forms.Label();
            this.buttonUseDefaults = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.groupBoxNameOptions = new System.Windows.Forms.GroupBox();
            this.checkBoxUseAKAAdditionalEntry = new System.Windows.Forms.CheckBox();
            this.checkBoxUseTitles = new System.Windows.Forms.CheckBox();
            this.checkBoxUseMarriedName = new System.Windows.Forms.CheckBox();
            this.checkBoxUseAKA = new System.Windows.Forms.CheckBox();
            this.groupBoxPlaces = new System.Windows.Forms.GroupBox();
            this.comboBoxExludedCountry = new System.Windows.Forms.ComboBox();
            this.labelExcludeCountry = new System.Windows.Forms.Label();
            this.checkBoxUsePlaceAuthority = new System.Windows.Forms.CheckBox();
            this.groupBoxDateDisplay.SuspendLayout();
            this.groupBoxDateInput.SuspendLayout();
            this.groupBoxAncientData.SuspendLayout();
            this.groupBoxDoubleDates.SuspendLayout();
            this.groupBoxDateLabels.SuspendLayout();
            this.groupBoxNameOptions.SuspendLayout();
            this.groupBoxPlaces.SuspendLayout();
            this.SuspendLayout();
            // 
            // groupBoxDateDisplay
            // 
            this.groupBoxDateDisplay.Controls.Add(this.comboBoxDateDisplayMonth);
            this.groupBoxDateDisplay.Controls.Add(this.labelSampleText);
            this.groupBoxDateDisplay.Controls.Add(this.labelSample);
            this.groupBoxDateDisplay.Controls.Add(this.comboBoxDateDisplaySeperator);
            this.groupBoxDateDisplay.Controls.Add(this.comboBoxDateDisplayDay);
            this.groupBoxDateDisplay.Controls.Add(this.labelSeperator);
            this.groupBoxDateDisplay.Controls.Add(this.labelMonth);
            this.groupBoxDateDisplay.Controls.Add(this.labelDay);
            this.groupBoxDateDisplay.Controls.Add(this.radioButtonOutputMonthDayYear);
            this.groupBoxDateDisplay.Controls.Add(this.radioButtonOutputDayMonthYear);
            resources.ApplyResources(this.groupBoxDateDisplay, "groupBoxDateDisplay");
            this.groupBoxDateDisplay.Name = "groupBoxDateDisplay";
            this.helpProvider.SetShowHelp(this.groupBoxDateDisplay, ((bool)(resources.GetObject("groupBoxDateDisplay.ShowHelp"))));
            this.groupBoxDateDisplay.TabStop = false;
            // 
            // comboBoxDateDisplayMonth
            // 
            this.comboBoxDateDisplayMonth.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDateDisplayMonth.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDateDisplayMonth, "comboBoxDateDisplayMonth");
            this.comboBoxDateDisplayMonth.Name = "comboBoxDateDisplayMonth";
            this.helpProvider.SetShowHelp(this.comboBoxDateDisplayMonth, ((bool)(resources.GetObject("comboBoxDateDisplayMonth.ShowHelp"))));
            this.comboBoxDateDisplayMonth.SelectedIndexChanged += new System.EventHandler(this.comboBoxDateDisplayMonth_SelectedIndexChanged);
            // 
            // labelSampleText
            // 
            resources.ApplyResources(this.labelSampleText, "labelSampleText");
            this.labelSampleText.Name = "labelSampleText";
            this.helpProvider.SetShowHelp(this.labelSampleText, ((bool)(resources.GetObject("labelSampleText.ShowHelp"))));
            // 
            // labelSample
            // 
            resources.ApplyResources(this.labelSample, "labelSample");
            this.labelSample.Name = "labelSample";
            this.helpProvider.SetShowHelp(this.labelSample, ((bool)(resources.GetObject("labelSample.ShowHelp"))));
            // 
            // comboBoxDateDisplaySeperator
            // 
            this.comboBoxDateDisplaySeperator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDateDisplaySeperator.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDateDisplaySeperator, "comboBoxDateDisplaySeperator");
            this.comboBoxDateDisplaySeperator.Name = "comboBoxDateDisplaySeperator";
            this.helpProvider.SetShowHelp(this.comboBoxDateDisplaySeperator, ((bool)(resources.GetObject("comboBoxDateDisplaySeperator.ShowHelp"))));
            this.comboBoxDateDisplaySeperator.SelectedIndexChanged += new System.EventHandler(this.comboBoxDateDisplaySeperator_SelectedIndexChanged);
            // 
            // comboBoxDateDisplayDay
            // 
            this.comboBoxDateDisplayDay.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxDateDisplayDay.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxDateDisplayDay, "comboBoxDateDisplayDay");
            this.comboBoxDateDisplayDay.Name = "comboBoxDateDisplayDay";
            this.helpProvider.SetShowHelp(this.comboBoxDateDisplayDay, ((bool)(resources.GetObject("comboBoxDateDisplayDay.ShowHelp"))));
            this.comboBoxDateDisplayDay.SelectedIndexChanged += new System.EventHandler(this.comboBoxDateDisplayDay_SelectedIndexChanged);
            // 
            // labelSeperator
            // 
            resources.ApplyResources(this.labelSeperator, "labelSeperator");
            this.labelSeperator.Name = "labelSeperator";
            this.helpProvider.SetShowHelp(this.labelSeperator, ((bool)(resources.GetObject("labelSeperator.ShowHelp"))));
            // 
            // labelMonth
            // 
            resources.ApplyResources(this.labelMonth, "labelMonth");
            this.labelMonth.Name = "labelMonth";
            this.helpProvider.SetShowHelp(this.labelMonth, ((bool)(resources.GetObject("labelMonth.ShowHelp"))));
            // 
            // labelDay
            // 
            resources.ApplyResources(this.labelDay, "labelDay");
            this.labelDay.Name = "labelDay";
            this.helpProvider.SetShowHelp(this.labelDay, ((bool)(resources.GetObject("labelDay.ShowHelp"))));
            // 
            // radioButtonOutputMonthDayYear
            // 
            resources.ApplyResources(this.radioButtonOutputMonthDayYear, "radioButtonOutputMonthDayYear");
            this.radioButtonOutputMonthDayYear.Name = "radioButtonOutputMonthDayYear";
            this.helpProvider.SetShowHelp(this.radioButtonOutputMonthDayYear, ((bool)(resources.GetObject("radioButtonOutputMonthDayYear.ShowHelp"))));
            this.radioButtonOutputMonthDayYear.TabStop = true;
            this.radioButtonOutputMonthDayYear.UseVisualStyleBackColor = true;
            this.radioButtonOutputMonthDayYear.CheckedChanged += new System.EventHandler(this.radioButtonOutputMonthDayYear_CheckedChanged);
            // 
            // radioButtonOutputDayMonthYear
            // 
            resources.ApplyResources(this.radioButtonOutputDayMonthYear, "radioButtonOutputDayMonthYear");
            this.radioButtonOutputDayMonthYear.Name = "radioButtonOutputDayMonthYear";
            this.helpProvider.SetShowHelp(this.radioButtonOutputDayMonthYear, ((bool)(resources.GetObject("radioButtonOutputDayMonthYear.ShowHelp"))));
            this.radioButtonOutputDayMonthYear.TabStop = true;
            this.radioButtonOutputDayMonthYear.UseVisualStyleBackColor = true;
            this.radioButtonOutputDayMonthYear.CheckedChanged += new System.EventHandler(this.radioButtonOutputDayMonthYear_CheckedChanged);
            // 
            // groupBoxDateInput
            // 
            this.groupBoxDateInput.Controls.Add(this.radioButtonInputMonthDayYear);
            this.groupBoxDateInput.Controls.Add(this.radioButtonInputDayMonthYear);
            resources.ApplyResources(this.groupBoxDateInput, "groupBoxDateInput");
            this.groupBoxDateInput.Name = "groupBoxDateInput";
            this.helpProvider.SetShowHelp(this.groupBoxDateInput, ((bool)(resources.GetObject("groupBoxDateInput.ShowHelp"))));
            this.groupBoxDateInput.TabStop = false;
            // 
            // radioButtonInputMonthDayYear
            // 
            resources.ApplyResources(this.radioButtonInputMonthDayYear, "radioButtonInputMonthDayYear");
            this.radioButtonInputMonthDayYear.Name = "radioButtonInputMonthDayYear";
            this.helpProvider.SetShowHelp(this.radioButtonInputMonthDayYear, ((bool)(resources.GetObject("radioButtonInputMonthDayYear.ShowHelp"))));
            this.radioButtonInputMonthDayYear.TabStop = true;
            this.radioButtonInputMonthDayYear.UseVisualStyleBackColor = true;
            // 
            // radioButtonInputDayMonthYear
            // 
            resources.ApplyResources(this.radioButtonInputDayMonthYear, "radioButtonInputDayMonthYear");
            this.radioButtonInputDayMonthYear.Name = "radioButtonInputDayMonthYear";
            this.helpProvider.SetShowHelp(this.radioButtonInputDayMonthYear, ((bool)(resources.GetObject("radioButtonInputDayMonthYear.ShowHelp"))));
            this.radioButtonInputDayMonthYear.TabStop = true;
            this.radioButtonInputDayMonthYear.UseVisualStyleBackColor = true;
            this.radioButtonInputDayMonthYear.CheckedChanged += new System.EventHandler(this.radioButtonInputDayMonthYear_CheckedChanged);
            // 
            // groupBoxAncientData
            // 
            this.groupBoxAncientData.Controls.Add(this.comboBoxAncientDate);
            this.groupBoxAncientData.Controls.Add(this.labelBeforeAD);
            this.groupBoxAncientData.Controls.Add(this.labelForDates);
            resources.ApplyResources(this.groupBoxAncientData, "groupBoxAncientData");
            this.groupBoxAncientData.Name = "groupBoxAncientData";
            this.helpProvider.SetShowHelp(this.groupBoxAncientData, ((bool)(resources.GetObject("groupBoxAncientData.ShowHelp"))));
            this.groupBoxAncientData.TabStop = false;
            // 
            // comboBoxAncientDate
            // 
            this.comboBoxAncientDate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAncientDate.FormattingEnabled = true;
            resources.ApplyResources(this.comboBoxAncientDate, "comboBoxAncientDate");
            this.comboBoxAncientDate.Name = "comboBoxAncientDate";
            this.helpProvider.SetShowHelp(this.comboBoxAncientDate, ((bool)(resources.GetObject("comboBoxAncientDate.ShowHelp"))));
            this.comboBoxAncientDate.SelectedIndexChanged += new System.EventHandler(this.comboBoxAncientDate_SelectedIndexChanged);
            // 
            // labelBeforeAD
            // 
            resources.ApplyResources(this.labelBeforeAD, "labelBeforeAD");
            this.labelBeforeAD.Name = "labelBeforeAD";
            this.helpProvider.SetShowHelp(this.labelBeforeAD, ((bool)(resources.GetObject("labelBeforeAD.ShowHelp"))));
            // 
            // labelForDates
            // 
            resources.ApplyResources(this.labelForDates, "labelForDates");
            this.labelForDates.Name = "labelForDates";
            this.helpProvider.SetShowHelp(this.labelForDates, ((bool)(resources.GetObject("labelForDates.ShowHelp"))));
            // 
            // groupBoxDoubleDates
            // 
            this.groupBoxDoubleDates.Controls.Add(this.textBoxCutoffYear);
            this.groupBoxDoubleDates.Controls.Add(this.labelCutoffYear);
            resources.ApplyResources(this.groupBoxDoubleDates, "groupBoxDoubleDates");
            this.groupBoxDoubleDates.Name = "groupBoxDoubleDates";
            this.helpProvider.SetShowHelp(this.groupBoxDoubleDates, ((bool)(resources.GetObject("groupBoxDoubleDates.ShowHelp"))));
            this.groupBoxDoubleDates.TabStop = false;
            // 
            // textBoxCutoffYear
            // 
            resources.ApplyResources(this.textBoxCutoffYear, "textBoxCutoffYear");
            this.textBoxCutoffYear.Name = "textBoxCutoffYear";
            this.helpProvider.SetShowHelp(this.textBoxCutoffYear, ((bool)(resources.GetObject("textBoxCutoffYear.ShowHelp"))));
            this.textBoxCutoffYear.TextChanged += new System.EventHandler(this.textBoxCutoffYear_TextChanged);
            // 
            // labelCutoffYear
            // 
            resources.ApplyResources(this.labelCutoffYear, "labelCutoffYear");
            this.labelCutoffYear.Name = "labelCutoffYear";
            this.helpProvider.SetShowHelp(this.labelCutoffYear, ((bool)(resources.GetObject("labelCutoffYear.ShowHelp"))));
            // 
            // groupBoxDateLabels
            // 
            this.groupBoxDateLabels.Controls.Add(this.textBoxAbout);
            this.groupBoxDateLabels.Controls.Add(this.labelAbout);
            resources.ApplyResources(this.groupBoxDateLabels, "groupBoxDateLabels");
            this.groupBoxDateLabels.Name = "groupBoxDateLabels";
            this.helpProvider.SetShowHelp(this.groupBoxDateLabels, ((bool)(resources.GetObject("groupBoxDateLabels.ShowHelp"))));
            this.groupBoxDateLabels.TabStop = false;
            // 
            // textBoxAbout
            // 
            resources.ApplyResources(this.textBoxAbout, "textBoxAbout");
            this.textBoxAbout.Name = "textBoxAbout";
            this.helpProvider.SetShowHelp(this.textBoxAbout, ((bool)(resources.GetObject("textBoxAbout.ShowHelp"))));
            this.textBoxAbout.TextChanged += new System.EventHandler(this.textBoxAbout_TextChanged);
            this.textBoxAbout.Leave += new System.EventHandler(this.textBoxAbout_Leave);
            // 
            // labelAbout
            // 
            resources.ApplyResources(this.labelAbout, "labelAbout");
            this.labelAbout.Name = "labelAbout";
            this.helpProvider.SetShowHelp(this.labelAbout, ((bool)(resources.GetObject("labelAbout.ShowHelp"))));
            // 
            // buttonUseDefaults
            // 
            resources.ApplyResources(this.buttonUseDefaults, "buttonUseDefaults");
            this.buttonUseDefaults.Name = "buttonUseDefaults";
            this.helpProvider.SetShowHelp(this.buttonUseDefaults, ((bool)(resources.GetObject("buttonUseDefaults.ShowHelp"))));
            this.buttonUseDefaults.UseVisualStyleBackColor = true;
            this.buttonUseDefaults.Click += new System.EventHandler(this.buttonUseDefaults_Click);
            // 
            // groupBoxNameOptions
            // 
            this.groupBoxNameOptions.Controls.Add(this.checkBoxUseAKAAdditionalEntry);
            this.groupBoxNameOptions.Controls.Add(this.checkBoxUseTitles);
            this.groupBoxNameOptions.Controls.Add(this.checkBoxUseMarriedName);
            this.groupBoxNameOptions.Controls.Add(this.checkBoxUseAKA);
            resources.ApplyResources(this.groupBoxNameOptions, "groupBoxNameOptions");
            this.groupBoxNameOptions.Name = "groupBoxNameOptions";
            this.helpProvider.SetShowHelp(this.groupBoxNameOptions, ((bool)(resources.GetObject("groupBoxNameOptions.ShowHelp"))));
            this.groupBoxNameOptions.TabStop = false;
            // 
            // checkBoxUseAKAAdditionalEntry
            // 
            resources.ApplyResources(this.checkBoxUseAKAAdditionalEntry, "checkBoxUseAKAAdditionalEntry");
            this.checkBoxUseAKAAdditionalEntry.Name = "checkBoxUseAKAAdditionalEntry";
            this.helpProvider.SetShowHelp(this.checkBoxUseAKAAdditionalEntry, ((bool)(resources.GetObject("checkBoxUseAKAAdditionalEntry.ShowHelp"))));
            this.checkBoxUseAKAAdditionalEntry.UseVisualStyleBackColor = true;
            this.checkBoxUseAKAAdditionalEntry.CheckedChanged += new System.EventHandler(this.checkBoxUseAKAAdditionalEntry_CheckedChanged);
            // 
            // checkBoxUseTitles
            // 
            resources.ApplyResources(this.checkBoxUseTitles, "checkBoxUseTitles");
            this.checkBoxUseTitles.Name = "checkBoxUseTitles";
            this.helpProvider.SetShowHelp(this.checkBoxUseTitles, ((bool)(resources.GetObject("checkBoxUseTitles.ShowHelp"))));
            this.checkBoxUseTitles.UseVisualStyleBackColor = true;
            this.checkBoxUseTitles.CheckedChanged += new System.EventHandler(this.checkBoxUseAKA_CheckedChanged);
            // 
            // checkBoxUseMarriedName
            // 
            resources.ApplyResources(this.checkBoxUseMarriedName, "checkBoxUseMarriedName");
            this.checkBoxUseMarriedName.Name = "checkBoxUseMarriedName";
            this.helpProvider.SetShowHelp(this.checkBoxUseMarriedName, ((bool)(resources.GetObject("checkBoxUseMarriedName.ShowHelp"))));
            this.checkBoxUseMarriedName.UseVisualStyleBackColor = true;
            this.checkBoxUseMarriedName.CheckedChanged += new System.EventHandler(this.checkBoxUseAKA_CheckedChanged);
            // 
            // checkBoxUseAKA
            // 
            resources.ApplyResources(this.checkBoxUseAKA, "checkBoxUseAKA");
            this.checkBoxUseAKA.Name = "checkBoxUseAKA";
            this.helpProvider.SetShowHelp(this.checkBoxUseAKA, ((bool)(resources.GetObject("checkBoxUseAKA.ShowHelp"))));
            this.checkBoxUseAKA.UseVisualStyleBackColor = true;
            this.checkBoxUseAKA.CheckedChanged += new System.EventHandler(this.checkBoxUseAKA_CheckedChanged);
            // 
            // groupBoxPlaces
            // 
            this.groupBoxPlaces.Controls.Add(this.comboBoxExludedCountry);
            this.groupBoxPlaces.Controls.Add(this.labelExcludeCountry);
            this.groupBoxPlaces.Controls.Add(this.checkBoxUsePlaceAuthority);
            resources.ApplyResources(this.groupBoxPlaces, "groupBoxPlaces");
            this.groupBoxPlaces.Name = "groupBoxPlaces";
            this.helpProvider.SetShowHelp(this.groupBoxPlaces, ((bool)(resources.GetObject("groupBoxPlaces.ShowHelp"))));
            this.groupBoxPlaces.TabStop = false;
            // 
            // comboBoxExludedCountry
            // 
            this.comboBoxExludedCountry.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxExludedCountry.FormattingEnabled = true;
            this.comboBoxExludedCountry.Items.AddRange(new object[] {
            resources.GetString("comboBoxExludedCountry.Items"),
            resources.GetString("comboBoxExludedCountry.Items1"),
            resources.GetString("comboBoxExludedCountry.Items2"),
            resources.GetString("comboBoxExludedCountry.Items3"),
            resources.GetString("comboBoxExludedCountry.Items4"),
            resources.GetString("comboBoxExludedCountry.Items5"),
            resources.GetString("comboBoxExludedCountry.Items6"),
            resources.GetString("comboBoxExludedCountry.Items7"),
            resources.GetString("comboBoxExludedCountry.Items8"),
            resources.GetString("comboBoxExludedCountry.Items9"),
            resources.GetString("comboBoxExludedCountry.Items10"),
            resources.GetString("comboBoxExludedCountry.Items11"),
            resources.GetString("comboBoxExludedCountry.Items12"),
            resources.GetString("comboBoxExludedCountry.Items13"),
            resources.GetString("comboBoxExludedCountry.Items14"),
            resources.GetString("comboBoxExludedCountry.Items15"),
            resources.GetString("comboBoxExludedCountry.Items16"),
            resources.GetString("comboBoxExludedCountry.Items17"),
            resources.GetString("comboBoxExludedCountry.Items18"),
            resources.GetString("comboBoxExludedCountry.Items19"),
            resources.GetString("comboBoxExludedCountry.Items20"),
            resources.GetString("comboBoxExludedCountry.Items21"),
            resources.GetString("comboBoxExludedCountry.Items22"),
            resources.GetString("comboBoxExludedCountry.Items23"),
            resources.GetString("comboBoxExludedCountry.Items24"),
            resources.GetString("comboBoxExludedCountry.Items25"),
            resources.GetString("comboBoxExludedCountry.Items26"),
            resources.GetString("comboBoxExludedCountry.Items27"),
            resources.GetString("comboBoxExludedCountry.Items28"),
            resources.GetString("comboBoxExludedCountry.Items29"),
            resources.GetString("comboBoxExludedCountry.Items30"),
            resources.GetString("comboBoxExludedCountry.Items31"),
            resources.GetString("comboBoxExludedCountry.Items32"),
            resources.GetString("comboBoxExludedCountry.Items33"),
            resources.GetString("comboBoxExludedCountry.Items34"),
            resources.GetString("comboBoxExludedCountry.Items35"),
            resources.GetString("comboBoxExludedCountry.Items36"),
            resources.GetString("comboBoxExludedCountry.Items37"),
            resources.GetString("comboBoxExludedCountry.Items38"),
            resources.GetString("comboBoxExludedCountry.Items39"),
            resources.GetString("comboBoxExludedCountry.Items40"),
            resources.GetString("comboBoxExludedCountry.Items41"),
            resources.GetString("comboBoxExludedCountry.Items42"),
            resources.GetString("comboBoxExludedCountry.Items43"),
            resources.GetString("comboBoxExludedCountry.Items44"),
            resources.GetString("comboBoxExludedCountry.Items45"),
            resources.GetString("comboBoxExludedCountry.Items46"),
            resources.GetString("comboBoxExludedCountry.Items47"),
            resources.GetString("comboBoxExludedCountry.Items48"),
            resources.GetString("comboBoxExludedCountry.Items49"),
            resources.GetString("comboBoxExludedCountry.Items50"),
            resources.GetString("comboBoxExludedCountry.Items51"),
            resources.GetString("comboBoxExludedCountry.Items52"),
            resources.GetString("comboBoxExludedCountry.Items53"),
            resources.GetString("comboBoxExludedCountry.Items54"),
            resources.GetString("comboBoxExludedCountry.Items55"),
            resources.GetString("comboBoxExludedCountry.Items56"),
            resources.GetString("comboBoxExludedCountry.Items57"),
            resources.GetString("comboBoxExludedCountry.Items58"),
            resources.GetString("comboBoxExludedCountry.Items59"),
            resources.GetString("comboBoxExludedCountry.Items60"),
            resources.GetString("comboBoxExludedCountry.Items61"),
            resources.GetString("comboBoxExludedCountry.Items62"),
            resources.GetString("comboBoxExludedCountry.Items63"),
            resources.GetString("comboBoxExludedCountry.Items64"),
            resources.GetString("comboBoxExludedCountry.Items65"),
            resources.GetString("comboBoxExludedCountry.Items66"),
            resources.GetString("comboBoxExludedCountry.Items67"),
            resources.GetString("comboBoxExludedCountry.Items68"),
            resources.GetString("comboBoxExludedCountry.Items69"),
            resources.GetString("comboBoxExludedCountry.Items70"),
            resources.GetString("comboBoxExludedCountry.Items71"),
            resources.GetString("comboBoxExludedCountry.Items72"),
            resources.GetString("comboBoxExludedCountry.Items73"),
            resources.GetString("comboBoxExludedCountry.Items74"),
            resources.GetString("comboBoxExludedCountry.Items75"),
            resources.GetString("comboBoxExludedCountry.Items76"),
            resources.GetString("comboBoxExludedCountry.Items77"),
            resources.GetString("comboBoxExludedCountry.Items78"),
            resources.GetString("comboBoxExludedCountry.Items79"),
            resources.GetString("comboBoxExludedCountry.Items80"),
            resources.GetString("comboBoxExludedCountry.Items81"),
            resources.GetString("comboBoxExludedCountry.Items82"),
            resources.GetString("comboBoxExludedCountry.Items83"),
            resources.GetString("comboBoxExludedCountry.Items84"),
            resources.GetString("comboBoxExludedCountry.Items85"),
            resources.GetString("comboBoxExludedCountry.Items86"),
            resources.GetString("comboBoxExludedCountry.Items87"),
            resources.GetString("comboBoxExludedCountry.Items88"),
            resources.GetString("comboBoxExludedCountry.Items89"),
            resources.GetString("comboBoxExludedCountry.Items90"),
            resources.GetString("comboBoxExludedCountry.Items91"),
            resources.GetString("comboBoxExludedCountry.Items92"),
            resources.GetString("comboBoxExludedCountry.Items93"),
            resources.GetString("comboBoxExludedCountry.Items94"),
            resources.GetString("comboBoxExludedCountry.Items95"),
            resources.GetString("comboBoxExludedCountry.Items96"),
            resources.GetString("comboBoxExludedCountry.Items97"),
            resources.GetString("comboBoxExludedCountry.Items98"),
            resources.GetString("comboBoxExludedCountry.Items99"),
            resources.GetString("comboBoxExludedCountry.Items100"),
            resources.GetString("comboBoxExludedCountry.Items101"),
            resources.GetString("comboBoxExludedCountry.Items102"),
            resources.GetString("comboBoxExludedCountry.Items103"),
            resources.GetString("comboBoxExludedCountry.Items104"),
            resources.GetString("comboBoxExludedCountry.Items105"),
            resources.GetString("comboBoxExludedCountry.Items106"),
            resources.GetString("comboBoxExludedCountry.Items107"),
            resources.GetString("comboBoxExludedCountry.Items108"),
            resources.GetString("comboBoxExludedCountry.Items109"),
            resources.GetString("comboBoxExludedCountry.Items110"),
            resources.GetString("comboBoxExludedCountry.Items111"),
            resources.GetString("comboBoxExludedCountry.Items112"),
            resources.GetString("comboBoxExludedCountry.Items113"),
            resources.GetString("comboBoxExludedCountry.Items114"),
            resources.GetString("comboBoxExludedCountry.Items115"),
            resources.GetString("comboBoxExludedCountry.Items116"),
            resources.GetString("comboBoxExludedCountry.Items117"),
            resources.GetString("comboBoxExludedCountry.Items118"),
            resources.GetString("comboBoxExludedCountry.Items119"),
            resources.GetString("comboBoxExludedCountry.Items120"),
            resources.GetString("comboBoxExludedCountry.Items121"),
            resources.GetString("comboBoxExludedCountry.Items122"),
            resources.GetString("comboBoxExludedCountry.Items123"),
            resources.GetString("comboBoxExludedCountry.Items124"),
            resources.GetString("comboBoxExludedCountry.Items125"),
            resources.GetString("comboBoxExludedCountry.Items126"),
            resources.GetString("comboBoxExludedCountry.Items127"),
            resources.GetString("comboBoxExludedCountry.Items128"),
            resources.GetString("comboBoxExludedCountry.Items129"),
            resources.GetString("comboBoxExludedCountry.Items130"),
            resources.GetString("comboBoxExludedCountry.Items131"),
            resources.GetString("comboBoxExludedCountry.Items132"),
            resources.GetString("comboBoxExludedCountry.Items133"),
            resources.GetString("comboBoxExludedCountry.Items134"),
            resources.GetString("comboBoxExludedCountry.Items135"),
            resources.GetString("comboBoxExludedCountry.Items136"),
            resources.GetString("comboBoxExludedCountry.Items137"),
            resources.GetString("comboBoxExludedCountry.Items138"),
            resources.GetString("comboBoxExludedCountry.Items139"),
            resources.GetString("comboBoxExludedCountry.Items140"),
            resources.GetString("comboBoxExludedCountry.Items141"),
            resources.GetString("comboBoxExludedCountry.Items142"),
            resources.GetString("comboBoxExludedCountry.Items143"),
            resources.GetString("comboBoxExludedCountry.Items144"),
            resources.GetString("comboBoxExludedCountry.Items145"),
            resources.GetString("comboBoxExludedCountry.Items146"),
            resources.GetString("comboBoxExludedCountry.Items147"),
            resources.GetString("comboBoxExludedCountry.Items148"),
            resources.GetString("comboBoxExludedCountry.Items149"),
            resources.GetString("comboBoxExludedCountry.Items150"),
            resources.GetString("comboBoxExludedCountry.Items151"),
            resources.GetString("comboBoxExludedCountry.Items152"),
            resources.GetString("comboBoxExludedCountry.Items153"),
            resources.GetString("comboBoxExludedCountry.Items154"),
            resources.GetString("comboBoxExludedCountry.Items155"),
            resources.GetString("comboBoxExludedCountry.Items156"),
            resources.GetString("comboBoxExludedCountry.Items157"),
            resources.GetString("comboBoxExludedCountry.Items158"),
            resources.GetString("comboBoxExludedCountry.Items159"),
            resources.GetString("comboBoxExludedCountry.Items160"),
            resources.GetString("comboBoxExludedCountry.Items161"),
            resources.GetString("comboBoxExludedCountry.Items162"),
            resources.GetString("comboBoxExludedCountry.Items163"),
            resources.GetString("comboBoxExludedCountry.Items164"),
            resources.GetString("comboBoxExludedCountry.Items165"),
            resources.GetString("comboBoxExludedCountry.Items166"),
            resources.GetString("comboBoxExludedCountry.Items167"),
            resources.GetString("comboBoxExludedCountry.Items168"),
            resources.GetString("comboBoxExludedCountry.Items169"),
            resources.GetString("comboBoxExludedCountry.Items170"),
            resources.GetString("comboBoxExludedCountry.Items171"),
            resources.GetString("comboBoxExludedCountry.Items172"),
            resources.GetString("comboBoxExludedCountry.Items173"),
            resources.GetString("comboBoxExludedCountry.Items174"),
            resources.GetString("comboBoxExludedCountry.Items175"),
            resources.GetString("comboBoxExludedCountry.Items176"),
            resources.GetString("comboBoxExludedCountry.Items177"),
            resources.GetString("comboBoxExludedCountry.Items178"),
            resources.GetString("comboBoxExludedCountry.Items179"),
            resources.GetString("comboBoxExludedCountry.Items180"),
            resources.GetString("comboBoxExludedCountry.Items181"),
            resources.GetString("comboBoxExludedCountry.Items182"),
            resources.GetString("comboBoxExludedCountry.Items183"),
            resources.GetString("comboBoxExludedCountry.Items184"),
            resources.GetString("comboBoxExludedCountry.Items185"),
            resources.GetString("comboBoxExludedCountry.Items186"),
            resources.GetString("comboBoxExludedCountry.Items187"),
            resources.GetString("comboBoxExludedCountry.Items188"),
            resources.GetString("comboBoxExludedCountry.Items189"),
            resources.GetString("comboBoxExludedCountry.Items190"),
            resources.GetString("comboBoxExludedCountry.Items191"),
            resources.GetString("comboBoxExludedCountry.Items192"),
            resources.GetString("comboBoxExludedCountry.Items193"),
            resources.GetString("comboBoxExludedCountry.Items194"),
            resources.GetString("comboBoxExludedCountry.Items195"),
            resources.GetString("comboBoxExludedCountry.Items196"),
            resources.GetString("comboBoxExludedCountry.Items197"),
            resources.GetString("comboBoxExludedCountry.Items198"),
            resources.GetString("comboBoxExludedCountry.Items199"),
            resources.GetString("comboBoxExludedCountry.Items200"),
            resources.GetString("comboBoxExludedCountry.Items201"),
            resources.GetString("comboBoxExludedCountry.Items202"),
            resources.GetString("comboBoxExludedCountry.Items203"),
            resources.GetString("comboBoxExludedCountry.Items204"),
            resources.GetString("comboBoxExludedCountry.Items205"),
            resources.GetString("comboBoxExludedCountry.Items206"),
            resources.GetString("comboBoxExludedCountry.Items207"),
            resources.GetString("comboBoxExludedCountry.Items208"),
            resources.GetString("comboBoxExludedCountry.Items209"),
            resources.GetString("comboBoxExludedCountry.Items210"),
            resources.GetString("comboBoxExludedCountry.Items211"),
            resources.GetString("comboBoxExludedCountry.Items212"),
            resources.GetString("comboBoxExludedCountry.Items213"),
            resources.GetString("comboBoxExludedCountry.Items214"),
            resources.GetString("comboBoxExludedCountry.Items215"),
            resources.GetString("comboBoxExludedCountry.Items216"),
            resources.GetString("comboBoxExludedCountry.Items217"),
            resources.GetString("comboBoxExludedCountry.Items218"),
            resources.GetString("comboBoxExludedCountry.Items219"),
            resources.GetString("comboBoxExludedCountry.Items220"),
            resources.GetString("comboBoxExludedCountry.Items221"),
            resources.GetString("comboBoxExludedCountry.Items222"),
            resources.GetString("comboBoxExludedCountry.Items223"),
            resources.GetString("comboBoxExludedCountry.Items224"),
            resources.GetString("comboBoxExludedCountry.Items225"),
            resources.GetString("comboBoxExludedCountry.Items226"),
            resources.GetString("comboBoxExludedCountry.Items227"),
            resources.GetString("comboBoxExludedCountry.Items228"),
            resources.GetString("comboBoxExludedCountry.Items229"),
            resources.GetString("comboBoxExludedCountry.Items230"),
            resources.GetString("comboBoxExludedCountry.Items231"),
            resources.GetString("comboBoxExludedCountry.Items232")});
            resources.ApplyResources(this.comboBoxExludedCountry, "comboBoxExludedCountry");
            this.comboBoxExludedCountry.Name = "comboBoxExludedCountry";
            this.helpProvider.SetShowHelp(this.comboBoxExludedCountry, ((bool)(resources.GetObject("comboBoxExludedCountry.ShowHelp"))));
            this.comboBoxExludedCountry.SelectedIndexChanged += new System.EventHandler(this.comboBox1_SelectedIndexChanged);
            // 
            // labelExcludeCountry
            // 
            resources.ApplyResources(this.labelExcludeCountry, "labelExcludeCountry");
            this.labelExcludeCountry.Name = "labelExcludeCountry";
            this.helpProvider.SetShowHelp(this.labelExcludeCountry, ((bool)(resources.GetObject("labelExcludeCountry.ShowHelp"))));
            // 
            // checkBoxUsePlaceAuthority
            // 
            resources.ApplyResources(this.checkBoxUsePlaceAuthority, "checkBoxUsePlaceAuthority");
            this.checkBoxUsePlaceAuthority.Name = "checkBoxUsePlaceAuthority";
            this.helpProvider.SetShowHelp(this.checkBoxUsePlaceAuthority, ((bool)(resources.GetObject("checkBoxUsePlaceAuthority.ShowHelp"))));
            this.checkBoxUsePlaceAuthority.UseVisualStyleBackColor = true;
            this.checkBoxUsePlaceAuthority.CheckedChanged += new System.EventHandler(this.checkBoxUsePlaceAuthority_CheckedChanged);
            // 
            // ProgramSettingsDatesTab
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.groupBoxPlaces);
            this.Controls.Add(this.groupBoxNameOptions);
            this.Controls.Add(this.buttonUseDefaults);
            this.Controls.Add(this.groupBoxDateLabels);
            this.Controls.Add(this.groupBoxDoubleDates);
            this.Controls.Add(this.groupBoxAncientData);
            this.Controls.Add(this.groupBoxDateInput);
            this.Controls.Add(this.groupBoxDateDisplay);
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.Name = "ProgramSettingsDatesTab";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.groupBoxDateDisplay.ResumeLayout(false);
            this.groupBoxDateDisplay.PerformLayout();
            this.groupBoxDateInput.ResumeLayout(false);
            this.groupBoxDateInput.PerformLayout();
            this.groupBoxAncientData.ResumeLayout(false);
            this.groupBoxAncientData.PerformLayout();
            this.groupBoxDoubleDates.ResumeLayout(false);
            this.groupBoxDoubleDates.PerformLayout();
            this.groupBoxDateLabels.ResumeLayout(false);
            this.groupBoxDateLabels.PerformLayout();
            this.groupBoxNameOptions.ResumeLayout(false);
            this.groupBoxNameOptions.PerformLayout();
            this.groupBoxPlaces.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.GroupBox groupBoxDateDisplay;
        private System.Windows.Forms.GroupBox groupBoxDateInput;
        private System.Windows.Forms.GroupBox groupBoxAncientData;
        private System.Windows.Forms.GroupBox groupBoxDoubleDates;
        private System.Windows.Forms.Label labelSeperator;
        private System.Windows.Forms.Label labelMonth;
        private System.Windows.Forms.Label labelDay;
        private System.Windows.Forms.RadioButton radioButtonOutputMonthDayYear;
        private System.Windows.Forms.RadioButton radioButtonOutputDayMonthYear;
        private System.Windows.Forms.GroupBox groupBoxDateLabels;
        private System.Windows.Forms.Button buttonUseDefaults;
        private System.Windows.Forms.Label labelSampleText;
        private System.Windows.Forms.Label labelSample;
        private System.Windows.Forms.ComboBox comboBoxDateDisplaySeperator;
        private System.Windows.Forms.ComboBox comboBoxDateDisplayDay;
        private System.Windows.Forms.RadioButton radioButtonInputMonthDayYear;
        private System.Windows.Forms.RadioButton radioButtonInputDayMonthYear;
        private System.Windows.Forms.Label labelForDates;
        private System.Windows.Forms.ComboBox comboBoxAncientDate;
        private System.Windows.Forms.Label labelBeforeAD;
        private System.Windows.Forms.Label labelCutoffYear;
        private System.Windows.Forms.TextBox textBoxCutoffYear;
        private System.Windows.Forms.TextBox textBoxAbout;
        private System.Windows.Forms.Label labelAbout;
        private System.Windows.Forms.ComboBox comboBoxDateDisplayMonth;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.GroupBox groupBoxNameOptions;
        private System.Windows.Forms.CheckBox checkBoxUseAKA;
        private System.Windows.Forms.CheckBox checkBoxUseMarriedName;
        private System.Windows.Forms.CheckBox checkBoxUseTitles;
        private System.Windows.Forms.CheckBox checkBoxUseAKAAdditionalEntry;
        private System.Windows.Forms.GroupBox groupBoxPlaces;
        private System.Windows.Forms.ComboBox comboBoxExludedCountry;
        private System.Windows.Forms.Label labelExcludeCountry;
        public System.Windows.Forms.CheckBox checkBoxUsePlaceAuthority;
    }
}
