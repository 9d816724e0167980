/*
 * Holds the WinForms editing view for an outline ancestor report, which keeps its controls and a
 * presenter's report options in step. The bInitializing flag is set while code writes to the
 * controls, so their change handlers ignore those writes. When the user changes a control, its
 * handler passes the new value to the presenter and then calls GenerateReport. UpdateUI copies the
 * options into the controls and loads the ancestor list first if it is null. UpdateAncestorList
 * then rebuilds the ancestor combo and selects the entry whose person matches the options'
 * AncestorID.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Views;
using FTM.Shared;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared.Controls;
using TaldaTor.Shared.Interfaces;
using System.Linq;
using System.Drawing;
using OutlineAncestorReportViewPresenter = FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineAncestorReportViewPresenter;

namespace FTM.UI.PublishModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public class PublishDetailsEditOutlineAncestorReportView : BasePublishDetailsEditReportView
    {
        #region Constructor

        /// <summary>
        /// Public constructor.
        /// </summary>
        public PublishDetailsEditOutlineAncestorReportView()
        {
            // InitializeComponent assigns starting values such as spinGenerations.Value = 99,
            // which raise ValueChanged and CheckedChanged. Setting the flag first makes every
            // handler skip those events, and the finally block clears it even if setup throws.
            bInitializing = true;
            try
            {
                InitializeComponent();

                //Initialize the toolbar:                 
                InitToolStripEx(toolStripExChartOptionsStrip, toolStripButtonItemsToInclude, 
                    toolStripButtonFonts, toolStripButtonPageSetup,
                    toolStripButtonSaveChart, null, toolStripButtonHeaderFooter,
                    toolStripButtonSaveSettings, toolStripButtonUseSettings);

                // The reset-title button gets its tooltip text from the module's resources.
                toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        #endregion

        #region Overridden Methods

        /// <summary>
        /// Gets called when this control is activated.
        /// </summary>
        public override void Activate()
        {
            // The root work item's State must hold a bool under "BookMode", because the unboxing
            // cast throws if the key holds null or another type. Saving the chart is turned off
            // only while book mode is on.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            base.Activate();
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Sets up the Presenter for this View.
        /// </summary>
        [CreateNew()]
        public OutlineAncestorReportViewPresenter Presenter
        {
            set
            {
                // The presenter is stored before View is assigned, so the presenter can call back
                // into this view from that point on. There is no getter, and ObjectBuilder injects
                // a new instance because of [CreateNew].
                this._presenter = value;
                _presenter.View = this;
                this.watermarkControl.WorkItem = _presenter.WorkItem;
            }
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Loads the report.
        /// </summary>
        protected override void LoadReport()
        {
            this.bInitializing = true;
            UpdateUI(_presenter.ReportOptions);
            base.LoadReport();
            this.bInitializing = false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Updates the UI with the current report options.
        /// </summary>
        /// <param name="reportOptions">The report options.</param>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            this.bInitializing = true;
            // The cast throws InvalidCastException for any other options type, so the presenter's
            // ReportOptions must be OutlineAncestorReportOptions.
            OutlineAncestorReportOptions options = (OutlineAncestorReportOptions)reportOptions;

            // Each NumericUpDown throws ArgumentOutOfRangeException for a value outside its
            // designer range. For example, NumGenerations must be 1 to 999 and
            // NumberOfBlanksLinesBetweenIndividuals 0 to 20.
            chkIncludeNumbers.Checked = options.IncludeGenNumber;
            spinGenerations.Value = options.NumGenerations;
            textBoxIndentationChar.Text = options.IndentCharacter;
            checkBoxIncludeSpouses.Checked = options.IncludeSpouses;
            checkBoxIncludeChildren.Checked = options.IncludeChildren;
            // This matches the spouse handler: the children option can be changed only while
            // spouses are included.
            checkBoxIncludeChildren.Enabled = options.IncludeSpouses;
            numericUpDownStartingGenNumber.Value = options.StartingGenerationNumber;
            checkBoxIncludeBD.Checked = options.IncludeBirthDeathInfo;
            numericUpDownNumBlankLines.Value = options.NumberOfBlanksLinesBetweenIndividuals;
            numericUpDownNumCharsPerIndent.Value = options.NumberOfCharactersPerIndent;

            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
			{
				toolStripButtonSaveChart.Enabled = false;
			}
			else
			{
                toolStripButtonSaveChart.Enabled = true;
            }

            // The ancestor list is loaded only when it is null, because the foreach in
            // UpdateAncestorList would throw on a null list.
            if (options.AncestorList == null) ((OutlineAncestorReportViewPresenter)this._presenter).LoadAncestors(false, false);
            UpdateAncestorList();
            base.UpdateUI(reportOptions);
            this.bInitializing = false;
        }

        /// <summary>
        /// Updates the list of ancestors choices.
        /// </summary>
        public void UpdateAncestorList()
        {
            OutlineAncestorReportOptions options = (OutlineAncestorReportOptions)_presenter.ReportOptions;
            // Index 0 is the GlobalStrings.AllAncestors entry, so it stays selected when no
            // person's ID matches AncestorID.
            int iSel = 0;
            List<string> ancestorList = new List<string>
            { GlobalStrings.AllAncestors };

            foreach (IPerson p in options.AncestorList)
            {
                // Get just the birth year and death year
                string sName = (((IFormattableEx)p.Name).ToString("LFM"));
                // A year is shown only when both the event and its Date are present. A birth year
                // of 1820 with no death gives " (1820 - )", and when both years are missing no
                // suffix is added.
                string sBirthYear = p.Birth != null && p.Birth.Date != null ? p.Birth.Date.Year.ToString() : string.Empty;
                string sDeathYear = p.Death != null && p.Death.Date != null ? p.Death.Date.Year.ToString() : string.Empty;
                string sBirthDeathYear = string.Empty;
                if (!string.IsNullOrEmpty(sBirthYear) || !string.IsNullOrEmpty(sDeathYear))
                {
                    sBirthDeathYear = string.Format(" ({0} - {1})", sBirthYear, sDeathYear);
                }

                ancestorList.Add(string.Format("{0}{1}", sName, sBirthDeathYear));
                // The person has just been appended, so Count - 1 is that person's index. The
                // first person is at index 1 because of the leading entry. If several people share
                // the ID, the last one wins.
                if (options.AncestorID == ((IIdentifiable<PersonID>)p).ID) iSel = ancestorList.Count() - 1;
            }
            // Setting DataSource replaces the two designer items, and both assignments can raise
            // SelectedIndexChanged. When this method is called from UpdateUI, bInitializing keeps
            // comboAncestors_ValueChanged from acting on that event.
            comboAncestors.DataSource = ancestorList;
            comboAncestors.SelectedIndex = iSel;
        }
        #endregion
        #region Private Methods

        /// <summary>
        /// Each value handler below works the same way: it does nothing until a presenter is
        /// injected or while bInitializing is set, and otherwise it pushes the control's value to
        /// the presenter and calls GenerateReport.
        /// </summary>
        private void spinGenerations_ValueChanged(object sender, EventArgs e)
        {
            if (_presenter != null && !this.bInitializing)
            {
                ((OutlineAncestorReportViewPresenter)_presenter).GenerationsChanged(spinGenerations.Value);
                GenerateReport();
            }
        }

        private void chkIncludeNumbers_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null && !this.bInitializing)
            {
                ((OutlineAncestorReportViewPresenter)_presenter).IncludeNumbersChanged(chkIncludeNumbers.Checked);
                GenerateReport();
            }
        }


        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            OnSave(txtReportTitle.Text);
        }

        protected void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
        {
            OnSelectItemsToInclude();
        }


        /// <summary>
        /// This runs on Leave rather than on every keystroke. The report is rebuilt only when
        /// IndentCharChanged returns true.
        /// </summary>
        private void textBoxIndentationChar_Leave(object sender, EventArgs e)
        {
            if (_presenter != null && !this.bInitializing &&
                    ((OutlineAncestorReportViewPresenter)_presenter).IndentCharChanged(textBoxIndentationChar.Text))
            {
                GenerateReport();
            }
        }

        private void numericUpDownStartingGenNumber_ValueChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                ((OutlineAncestorReportViewPresenter)_presenter).StartingGenerationChanged(numericUpDownStartingGenNumber.Value);
                GenerateReport();
            }
        }

        private void checkBoxIncludeSpouses_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                // The children box is enabled or disabled before the presenter is told, so the UI
                // follows the spouse setting at once.
                checkBoxIncludeChildren.Enabled = checkBoxIncludeSpouses.Checked;
                ((OutlineAncestorReportViewPresenter)_presenter).IncludeSpousesChanged(checkBoxIncludeSpouses.Checked);
                GenerateReport();
            }
        }

        private void checkBoxIncludeChildren_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                ((OutlineAncestorReportViewPresenter)_presenter).IncludeChildrenChanged(checkBoxIncludeChildren.Checked);
                GenerateReport();
            }
        }

        private void checkBoxIncludeBMD_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                ((OutlineAncestorReportViewPresenter)_presenter).IncludeBMDChanged(checkBoxIncludeBD.Checked);
                GenerateReport();
            }
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        /// <summary>
        /// Unlike the value handlers, this has no presenter or bInitializing guard. After the
        /// presenter resets the title, the text box shows the presenter's ReportTitle.
        /// </summary>
        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            ((OutlineAncestorReportViewPresenter)_presenter).ResetReportTitle();
            this.txtReportTitle.Text = _presenter.ReportTitle;
            GenerateReport();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }

        private void numericUpDownNumCharsPerIndent_ValueChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                ((OutlineAncestorReportViewPresenter)_presenter).HandleNumIndentCharsChanged(numericUpDownNumCharsPerIndent.Value);
                GenerateReport();
            }
        }

        private void numericUpDownNumBlankLines_ValueChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                ((OutlineAncestorReportViewPresenter)_presenter).HandleNumBlankLinesChanged(numericUpDownNumBlankLines.Value);
                GenerateReport();
            }
        }

        /// <summary>
        /// The selected index is passed unchanged, where 0 means the all-ancestors entry and 1 or
        /// more means position in AncestorList plus one. The second argument is always true here,
        /// because the guard already requires bInitializing to be false.
        /// </summary>
        private void comboAncestors_ValueChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                ((OutlineAncestorReportViewPresenter)_presenter).HandleAncestorChanged(comboAncestors.SelectedIndex, !bInitializing);
                // The title is read back after the ancestor change, so the text box shows whatever
                // title the presenter now holds.
                this.txtReportTitle.Text = _presenter.ReportTitle;
                GenerateReport();
            }
        }


        #endregion

        #region Designer Generated Code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only components is disposed here. Child controls are released by base.Dispose.
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditOutlineAncestorReportView));
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonItemsToInclude = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.labelGenerations = new System.Windows.Forms.Label();
            this.spinGenerations = new System.Windows.Forms.NumericUpDown();
            this.chkIncludeNumbers = new System.Windows.Forms.CheckBox();
            this.checkBoxIncludeSpouses = new System.Windows.Forms.CheckBox();
            this.labelStartGenNumber = new System.Windows.Forms.Label();
            this.numericUpDownStartingGenNumber = new System.Windows.Forms.NumericUpDown();
            this.checkBoxIncludeBD = new System.Windows.Forms.CheckBox();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.numericUpDownNumCharsPerIndent = new System.Windows.Forms.NumericUpDown();
            this.labelCharactersPerIndent = new System.Windows.Forms.Label();
            this.labelIndChar = new System.Windows.Forms.Label();
            this.textBoxIndentationChar = new System.Windows.Forms.TextBox();
            this.numericUpDownNumBlankLines = new System.Windows.Forms.NumericUpDown();
            this.labelBlankLines = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.label5 = new System.Windows.Forms.Label();
            this.comboAncestors = new System.Windows.Forms.ComboBox();
            this.labelAncestors = new System.Windows.Forms.Label();
            this.checkBoxIncludeChildren = new System.Windows.Forms.CheckBox();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGenerations)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartingGenNumber)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumCharsPerIndent)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumBlankLines)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBackground
            // 
            resources.ApplyResources(this.labelBackground, "labelBackground");
            // 
            // labelChartTitle
            // 
            resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
            // 
            // labelDivider
            // 
            resources.ApplyResources(this.labelDivider, "labelDivider");
            this.labelDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            // 
            // chkPreparerInfo
            // 
            resources.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
            this.chkPreparerInfo.UseVisualStyleBackColor = true;
            // 
            // btnRestart
            // 
            resources.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.UseVisualStyleBackColor = true;
            // 
            // formCreator
            // 
            resources.ApplyResources(this.formCreator, "formCreator");
            // 
            // watermarkControl
            // 
            resources.ApplyResources(this.watermarkControl, "watermarkControl");
            // 
            // txtReportTitle
            // 
            resources.ApplyResources(this.txtReportTitle, "txtReportTitle");
            this.txtReportTitle.MinimumSize = new System.Drawing.Size(100, 48);
            // 
            // toolStripExChartOptionsStrip
            // 
            this.toolStripExChartOptionsStrip.ClickThrough = false;
            this.toolStripExChartOptionsStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripExChartOptionsStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonItemsToInclude,
            this.toolStripButtonFonts,
            this.toolStripButtonHeaderFooter,
            this.toolStripSeparator1,
            this.toolStripButtonPageSetup,
            this.toolStripButtonSaveSettings,
            this.toolStripButtonUseSettings,
            this.toolStripButtonSaveChart,
            this.toolStripSeparator2});
            resources.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
            this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
            this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
            // 
            // toolStripButtonItemsToInclude
            // 
            this.toolStripButtonItemsToInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonItemsToInclude, "toolStripButtonItemsToInclude");
            this.toolStripButtonItemsToInclude.Name = "toolStripButtonItemsToInclude";
            this.toolStripButtonItemsToInclude.Click += new System.EventHandler(this.toolStripButtonItemsToInclude_Click);
            // 
            // toolStripButtonFonts
            // 
            this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
            // 
            // toolStripButtonHeaderFooter
            // 
            this.toolStripButtonHeaderFooter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHeaderFooter, "toolStripButtonHeaderFooter");
            this.toolStripButtonHeaderFooter.Name = "toolStripButtonHeaderFooter";
            this.toolStripButtonHeaderFooter.Click += new System.EventHandler(this.toolStripButtonHeaderFooter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonPageSetup
            // 
            this.toolStripButtonPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPageSetup, "toolStripButtonPageSetup");
            this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
            this.toolStripButtonPageSetup.Click += new System.EventHandler(this.toolStripButtonPageSetup_Click);
            // 
            // toolStripButtonSaveSettings
            // 
            this.toolStripButtonSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings");
            this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
            this.toolStripButtonSaveSettings.Click += new System.EventHandler(this.toolStripButtonSaveSettings_Click);
            // 
            // toolStripButtonUseSettings
            // 
            this.toolStripButtonUseSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUseSettings, "toolStripButtonUseSettings");
            this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
            this.toolStripButtonUseSettings.Click += new System.EventHandler(this.toolStripButtonUseSettings_Click);
            // 
            // toolStripButtonSaveChart
            // 
            this.toolStripButtonSaveChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveChart, "toolStripButtonSaveChart");
            this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
            this.toolStripButtonSaveChart.Click += new System.EventHandler(this.toolStripButtonSaveChart_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // labelGenerations
            // 
            resources.ApplyResources(this.labelGenerations, "labelGenerations");
            this.labelGenerations.Name = "labelGenerations";
            // 
            // spinGenerations
            // 
            resources.ApplyResources(this.spinGenerations, "spinGenerations");
            this.spinGenerations.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.spinGenerations.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinGenerations.Name = "spinGenerations";
            this.spinGenerations.Value = new decimal(new int[] {
            99,
            0,
            0,
            0});
            this.spinGenerations.ValueChanged += new System.EventHandler(this.spinGenerations_ValueChanged);
            // 
            // chkIncludeNumbers
            // 
            resources.ApplyResources(this.chkIncludeNumbers, "chkIncludeNumbers");
            this.chkIncludeNumbers.Checked = true;
            this.chkIncludeNumbers.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeNumbers.Name = "chkIncludeNumbers";
            this.chkIncludeNumbers.UseVisualStyleBackColor = true;
            this.chkIncludeNumbers.CheckedChanged += new System.EventHandler(this.chkIncludeNumbers_CheckedChanged);
            // 
            // checkBoxIncludeSpouses
            // 
            resources.ApplyResources(this.checkBoxIncludeSpouses, "checkBoxIncludeSpouses");
            this.checkBoxIncludeSpouses.Checked = true;
            this.checkBoxIncludeSpouses.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxIncludeSpouses.Name = "checkBoxIncludeSpouses";
            this.checkBoxIncludeSpouses.UseVisualStyleBackColor = true;
            this.checkBoxIncludeSpouses.CheckedChanged += new System.EventHandler(this.checkBoxIncludeSpouses_CheckedChanged);
            // 
            // labelStartGenNumber
            // 
            resources.ApplyResources(this.labelStartGenNumber, "labelStartGenNumber");
            this.labelStartGenNumber.Name = "labelStartGenNumber";
            // 
            // numericUpDownStartingGenNumber
            // 
            resources.ApplyResources(this.numericUpDownStartingGenNumber, "numericUpDownStartingGenNumber");
            this.numericUpDownStartingGenNumber.Maximum = new decimal(new int[] {
            9999,
            0,
            0,
            0});
            this.numericUpDownStartingGenNumber.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownStartingGenNumber.Name = "numericUpDownStartingGenNumber";
            this.numericUpDownStartingGenNumber.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.numericUpDownStartingGenNumber.ValueChanged += new System.EventHandler(this.numericUpDownStartingGenNumber_ValueChanged);
            // 
            // checkBoxIncludeBD
            // 
            resources.ApplyResources(this.checkBoxIncludeBD, "checkBoxIncludeBD");
            this.checkBoxIncludeBD.Name = "checkBoxIncludeBD";
            this.checkBoxIncludeBD.UseVisualStyleBackColor = true;
            this.checkBoxIncludeBD.CheckedChanged += new System.EventHandler(this.checkBoxIncludeBMD_CheckedChanged);
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // numericUpDownNumCharsPerIndent
            // 
            resources.ApplyResources(this.numericUpDownNumCharsPerIndent, "numericUpDownNumCharsPerIndent");
            this.numericUpDownNumCharsPerIndent.Name = "numericUpDownNumCharsPerIndent";
            this.numericUpDownNumCharsPerIndent.ValueChanged += new System.EventHandler(this.numericUpDownNumCharsPerIndent_ValueChanged);
            // 
            // labelCharactersPerIndent
            // 
            resources.ApplyResources(this.labelCharactersPerIndent, "labelCharactersPerIndent");
            this.labelCharactersPerIndent.Name = "labelCharactersPerIndent";
            // 
            // labelIndChar
            // 
            resources.ApplyResources(this.labelIndChar, "labelIndChar");
            this.labelIndChar.Name = "labelIndChar";
            // 
            // textBoxIndentationChar
            // 
            resources.ApplyResources(this.textBoxIndentationChar, "textBoxIndentationChar");
            this.textBoxIndentationChar.Name = "textBoxIndentationChar";
            this.textBoxIndentationChar.Leave += new System.EventHandler(this.textBoxIndentationChar_Leave);
            // 
            // numericUpDownNumBlankLines
            // 
            resources.ApplyResources(this.numericUpDownNumBlankLines, "numericUpDownNumBlankLines");
            this.numericUpDownNumBlankLines.Maximum = new decimal(new int[] {
            20,
            0,
            0,
            0});
            this.numericUpDownNumBlankLines.Name = "numericUpDownNumBlankLines";
            this.numericUpDownNumBlankLines.ValueChanged += new System.EventHandler(this.numericUpDownNumBlankLines_ValueChanged);
            // 
            // labelBlankLines
            // 
            resources.ApplyResources(this.labelBlankLines, "labelBlankLines");
            this.labelBlankLines.Name = "labelBlankLines";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.label1.Name = "label1";
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            // 
            // label4
            // 
            resources.ApplyResources(this.label4, "label4");
            this.label4.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;

            this.label4.Name = "label4";
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            // 
            // comboAncestors
            // 
            resources.ApplyResources(this.comboAncestors, "comboAncestors");
            this.comboAncestors.DropDownHeight = 400;
            this.comboAncestors.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboAncestors.DropDownWidth = 178;
            this.comboAncestors.FormattingEnabled = true;
            this.comboAncestors.Items.AddRange(new object[] {
            resources.GetString("comboAncestors.Items"),
            resources.GetString("comboAncestors.Items1")});
            this.comboAncestors.Name = "comboAncestors";
            this.comboAncestors.SelectedIndexChanged += new System.EventHandler(this.comboAncestors_ValueChanged);
            // 
            // labelAncestors
            // 
            resources.ApplyResources(this.labelAncestors, "labelAncestors");
            this.labelAncestors.Name = "labelAncestors";
            // 
            // checkBoxIncludeChildren
            // 
            resources.ApplyResources(this.checkBoxIncludeChildren, "checkBoxIncludeChildren");
            this.checkBoxIncludeChildren.Name = "checkBoxIncludeChildren";
            this.checkBoxIncludeChildren.UseVisualStyleBackColor = true;
            this.checkBoxIncludeChildren.CheckedChanged += new System.EventHandler(this.checkBoxIncludeChildren_CheckedChanged);
            // 
            // PublishDetailsEditOutlineAncestorReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.checkBoxIncludeChildren);
            this.Controls.Add(this.labelAncestors);
            this.Controls.Add(this.comboAncestors);
            this.Controls.Add(this.label5);
            this.Controls.Add(this.numericUpDownNumBlankLines);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.labelBlankLines);
            this.Controls.Add(this.label4);
            this.Controls.Add(this.numericUpDownNumCharsPerIndent);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.labelCharactersPerIndent);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelIndChar);
            this.Controls.Add(this.textBoxIndentationChar);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.checkBoxIncludeBD);
            this.Controls.Add(this.numericUpDownStartingGenNumber);
            this.Controls.Add(this.labelStartGenNumber);
            this.Controls.Add(this.labelChartTitle);
            this.Controls.Add(this.labelDivider);
            this.Controls.Add(this.checkBoxIncludeSpouses);
            this.Controls.Add(this.chkIncludeNumbers);
            this.Controls.Add(this.spinGenerations);
            this.Controls.Add(this.labelGenerations);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Name = "PublishDetailsEditOutlineAncestorReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.labelGenerations, 0);
            this.Controls.SetChildIndex(this.spinGenerations, 0);
            this.Controls.SetChildIndex(this.chkIncludeNumbers, 0);
            this.Controls.SetChildIndex(this.checkBoxIncludeSpouses, 0);
            this.Controls.SetChildIndex(this.labelDivider, 0);
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.labelStartGenNumber, 0);
            this.Controls.SetChildIndex(this.numericUpDownStartingGenNumber, 0);
            this.Controls.SetChildIndex(this.checkBoxIncludeBD, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.textBoxIndentationChar, 0);
            this.Controls.SetChildIndex(this.labelIndChar, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.Controls.SetChildIndex(this.labelCharactersPerIndent, 0);
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.numericUpDownNumCharsPerIndent, 0);
            this.Controls.SetChildIndex(this.label4, 0);
            this.Controls.SetChildIndex(this.labelBlankLines, 0);
            this.Controls.SetChildIndex(this.label3, 0);
            this.Controls.SetChildIndex(this.numericUpDownNumBlankLines, 0);
            this.Controls.SetChildIndex(this.label5, 0);
            this.Controls.SetChildIndex(this.comboAncestors, 0);
            this.Controls.SetChildIndex(this.labelAncestors, 0);
            this.Controls.SetChildIndex(this.checkBoxIncludeChildren, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGenerations)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownStartingGenNumber)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumCharsPerIndent)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumBlankLines)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        /// <summary>
        /// Enabled in Activate and UpdateUI, and disabled whenever the root state's BookMode is
        /// true.
        /// </summary>
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label labelGenerations;
        /// <summary>
        /// Its value goes to the presenter through GenerationsChanged and is limited to 1 to 999.
        /// </summary>
        private System.Windows.Forms.NumericUpDown spinGenerations;
        private System.Windows.Forms.CheckBox chkIncludeNumbers;
        private System.Windows.Forms.ToolStripButton toolStripButtonItemsToInclude;
        private System.Windows.Forms.CheckBox checkBoxIncludeSpouses;
        private System.Windows.Forms.Label labelStartGenNumber;
        private System.Windows.Forms.NumericUpDown numericUpDownStartingGenNumber;
        private System.Windows.Forms.CheckBox checkBoxIncludeBD;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.Label labelIndChar;
        /// <summary>
        /// Its text goes to the presenter only when focus leaves the box.
        /// </summary>
        private System.Windows.Forms.TextBox textBoxIndentationChar;
        private System.Windows.Forms.Label labelCharactersPerIndent;
        private System.Windows.Forms.NumericUpDown numericUpDownNumCharsPerIndent;
        private System.Windows.Forms.NumericUpDown numericUpDownNumBlankLines;
        private System.Windows.Forms.Label labelBlankLines;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Label label5;
        /// <summary>
        /// A drop-down list whose items are set from code, with index 0 reserved for the
        /// all-ancestors entry.
        /// </summary>
        private System.Windows.Forms.ComboBox comboAncestors;
        private System.Windows.Forms.Label labelAncestors;
        /// <summary>
        /// Usable only while checkBoxIncludeSpouses is checked; UpdateUI and the spouse handler
        /// both enforce this.
        /// </summary>
        private System.Windows.Forms.CheckBox checkBoxIncludeChildren;

        #endregion
    }
}
