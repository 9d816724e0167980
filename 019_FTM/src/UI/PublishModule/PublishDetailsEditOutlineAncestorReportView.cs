/*
 * Lets the user edit the options of an outline ancestor report, copying a report-options object
 * into the controls and sending each edit back to the presenter. UpdateUI fills the controls while
 * bInitializing is true, so the change events it raises do not reach the presenter or regenerate
 * the report. Once that is done, each control handler passes its new value to a matching presenter
 * method and then calls GenerateReport, so the report is rebuilt from the updated options. The
 * ancestor combo is rebuilt from the options' AncestorList, with an all-ancestors entry always
 * placed first.
 */
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.ComponentModel;

namespace FTM.UI.PublishModule
{
    [ToolboxItem(false)]
    [SmartPart]
    public partial class PublishDetailsEditOutlineAncestorReportView : FTM.UI.PublishModule.Views.BasePublishDetailsEditReportView
    {
        /// <summary>
        /// bInitializing stays true while InitializeComponent assigns designer defaults such as the
        /// generation count and checked boxes, so the handlers those assignments trigger return
        /// early; the finally clears it even if setup throws.
        /// </summary>
        public PublishDetailsEditOutlineAncestorReportView()
        {
            bInitializing = true;
            try
            {
                InitializeComponent();

                InitToolStripEx(toolStripExChartOptionsStrip, toolStripButtonItemsToInclude,
                        toolStripButtonFonts, toolStripButtonPageSetup,
                        toolStripButtonSaveChart, null, toolStripButtonHeaderFooter,
                        toolStripButtonSaveSettings, toolStripButtonUseSettings);

                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        /// <summary>
        /// The Save Chart button is disabled while the root work item's BookMode state is true;
        /// that entry must hold a boxed bool, because unboxing a missing or null entry throws.
        /// </summary>
        public override void Activate()
        {
            if ((bool)(Presenter.WorkItem.RootWorkItem.State["BookMode"]))
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            base.Activate();
        }

        /// <summary>
        /// Hides the base Presenter with a typed view of the same object; the getter casts
        /// base.Presenter, so a presenter of any other type throws InvalidCastException on first
        /// use.
        /// </summary>
        [CreateNew]
        new public FTM.UI.PublishModule.Views.PublishDetailsEditDescendancyOutlineReportView.OutlineAncestorReportViewPresenter Presenter
        {
            protected get { return (OutlineAncestorReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        /// <summary>
        /// The watermark control takes the new presenter's work item, so Presenter must be non-null
        /// when this runs.
        /// </summary>
        protected override void OnPresenterChanged()
        {
            base.OnPresenterChanged();

            watermarkControl.WorkItem = Presenter.WorkItem;
        }

        /// <summary>
        /// UpdateUI sets bInitializing back to false before it returns, so base.LoadReport runs
        /// with the flag already cleared.
        /// </summary>
        protected override void LoadReport()
        {
            bInitializing = true;
            this.UpdateUI( (OutlineAncestorReportOptions)( Presenter.ReportOptions ) );
            base.LoadReport();
            bInitializing = false;
         }
        
        
        /// <summary>
        /// NumericUpDown.Value throws ArgumentOutOfRangeException for values outside its range, so
        /// options must hold, for example, a generation count from 1 to 999 and a starting
        /// generation from 1 to 9999.
        /// </summary>
        public override void UpdateUI( BaseReportOptions reportOptions )
        {
            bInitializing = true;
            OutlineAncestorReportOptions p_options = (OutlineAncestorReportOptions)( reportOptions );

            chkIncludeNumbers.Checked = p_options.IncludeGenNumber;
            spinGenerations.Value = p_options.NumGenerations;
            textBoxIndentationChar.Text = p_options.IndentCharacter;
            checkBoxIncludeSpouses.Checked = p_options.IncludeSpouses;
            checkBoxIncludeChildren.Checked = p_options.IncludeChildren; 
            // Include Children is usable only while spouses are included; its checked state is
            // still loaded from the options either way.
            checkBoxIncludeChildren.Enabled = p_options.IncludeSpouses;
            numericUpDownStartingGenNumber.Value = p_options.StartingGenerationNumber; 
            checkBoxIncludeBD.Checked = p_options.IncludeBirthDeathInfo;
            numericUpDownNumBlankLines.Value = p_options.NumberOfBlanksLinesBetweenIndividuals;
            numericUpDownNumCharsPerIndent.Value = p_options.NumberOfCharactersPerIndent;

            if ((bool)(Presenter.WorkItem.RootWorkItem.State["BookMode"]))
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            // A null AncestorList is filled through the presenter first, because
            // UpdateAncestorList enumerates it without a null check.
            if( null == p_options.AncestorList )
            {
                Presenter.LoadAncestors( false, false );
            }

            UpdateAncestorList();
            
            base.UpdateUI(reportOptions);
            bInitializing = false;
        }


        /// <summary>
        /// Combo index 0 is the all-ancestors entry, so AncestorList[k] appears at index k+1; if no
        /// ancestor's ID matches AncestorID, the selection stays on index 0.
        /// </summary>
        public void UpdateAncestorList()
        {
            OutlineAncestorReportOptions p_options = Presenter.ReportOptions;
            int ancestorIndex = 0;
            List<string> descriptions = new List<string>() { GlobalStrings.AllAncestors };

            foreach( IPerson p in p_options.AncestorList )
            {
                String name = p.Name.ToString( "LFM" );
                String birthYear = (
                    (null != p.Birth) &&
                    (null != p.Birth.Date)
                    )
                    ? p.Birth.Date.Year.ToString()
                    : string.Empty;
                String deathYear = (
                    (null != p.Death) &&
                    (null != p.Death.Date)
                    ) 
                    ? p.Death.Date.Year.ToString()
                    : string.Empty;
                string restOfName = string.Empty;
                // The year suffix is added only when at least one year is known; an ancestor born
                // in 1850 with no death date becomes "Name (1850 - )", and one with neither year
                // shows only the name.
                if( !string.IsNullOrEmpty( birthYear ) || !string.IsNullOrEmpty( deathYear ) )
                {
                    restOfName = string.Format( " ({0} - {1})", birthYear, deathYear );
                }

                descriptions.Add( string.Format( "{0}{1}", name, restOfName ) );

                // With list [A, B] and AncestorID equal to B.ID, descriptions is [all, A, B] and
                // Count - 1 gives index 2.
                if( p_options.AncestorID == p.ID )
                {
                    ancestorIndex = descriptions.Count - 1;
                }
            }
             
            // Assigning DataSource and SelectedIndex can raise SelectedIndexChanged; when UpdateUI
            // is the caller, bInitializing keeps comboAncestors_ValueChanged from acting on it.
            this.comboAncestors.DataSource = descriptions;
            this.comboAncestors.SelectedIndex = ancestorIndex; 
        }


        /// <summary>
        /// Each value handler runs only after a presenter exists and outside initialization, and it
        /// updates the presenter before GenerateReport so the rebuilt report uses the new value.
        /// </summary>
        private void spinGenerations_ValueChanged(object sender, EventArgs e)
        {
            if (
                (null != Presenter) &&
                (false == bInitializing)
                )
            {
                Presenter.GenerationsChanged(spinGenerations.Value);

                GenerateReport();
            }
        }

        private void chkIncludeNumbers_CheckedChanged(object sender, EventArgs e)
        {
            if (
                (null != Presenter) &&
                (false == bInitializing)
                )
            {
                Presenter.IncludeNumbersChanged(chkIncludeNumbers.Checked);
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
        /// This handler runs when the text box loses focus, not on each keystroke, and it
        /// regenerates only if IndentCharChanged returns true; short-circuit evaluation keeps the
        /// presenter from being called during initialization.
        /// </summary>
        private void textBoxIndentationChar_Leave(object sender, EventArgs e)
        {
            if (null != Presenter &&
                !bInitializing &&
                Presenter.IndentCharChanged(textBoxIndentationChar.Text))
            {
                GenerateReport();
            }
        }

        private void numericUpDownStartingGenNumber_ValueChanged(object sender, EventArgs e)
        {
            if (!bInitializing &&
                null != Presenter )
            {
                Presenter.StartingGenerationChanged(numericUpDownStartingGenNumber.Value);
                GenerateReport();
            }

        }

        private void checkBoxIncludeSpouses_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing &&
                null != Presenter )
            {
                // This applies the same rule as UpdateUI: Include Children follows the spouses
                // box, but its checked state is left as it is.
                checkBoxIncludeChildren.Enabled =  checkBoxIncludeSpouses.Checked;
                Presenter.IncludeSpousesChanged(checkBoxIncludeSpouses.Checked);
                GenerateReport();
            }
        }

        private void checkBoxIncludeChildren_CheckedChanged(object sender, EventArgs e)
        {
            if( false == bInitializing &&
                null != Presenter )
            {
                Presenter.IncludeChildrenChanged( checkBoxIncludeChildren.Checked );
                GenerateReport();
            }
        }

        private void checkBoxIncludeBMD_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing &&
                null != Presenter )
            {
                Presenter.IncludeBMDChanged(checkBoxIncludeBD.Checked);
                GenerateReport();
            }
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        /// <summary>
        /// Unlike the value handlers, this handler has no presenter or initialization guard. The
        /// text box is refreshed from the presenter's reset title before the report is regenerated.
        /// </summary>
        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            Presenter.ResetReportTitle();
            txtReportTitle.Text = Presenter.ReportTitle;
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

        /// <summary>
        /// The decimal value from the spinner is passed to the presenter as it stands; any
        /// conversion is left to the presenter.
        /// </summary>
        private void numericUpDownNumCharsPerIndent_ValueChanged(object sender, EventArgs e)
        {
            if (!bInitializing &&
                null != Presenter)
            {
                Presenter.HandleNumIndentCharsChanged(numericUpDownNumCharsPerIndent.Value);
                GenerateReport();
            }
        }

        private void numericUpDownNumBlankLines_ValueChanged(object sender, EventArgs e)
        {
            if (!bInitializing &&
                null != Presenter)
            {
                Presenter.HandleNumBlankLinesChanged(numericUpDownNumBlankLines.Value);
                GenerateReport();
            }
        }

        /// <summary>
        /// SelectedIndex is passed unchanged, so 0 means all ancestors and k+1 means
        /// AncestorList[k]; the second argument is always true here because the guard already
        /// requires bInitializing to be false. ReportTitle is read back so the title box shows
        /// whatever the presenter holds after the change.
        /// </summary>
        private void comboAncestors_ValueChanged(object sender, EventArgs e)
        {
            if (false == bInitializing &&
                null != this.Presenter)
            {
                this.Presenter.HandleAncestorChanged(this.comboAncestors.SelectedIndex, !bInitializing);
                txtReportTitle.Text = Presenter.ReportTitle;
                GenerateReport();
            }
        }
    }
}
