/*
 * Options panel for the placeholder report. Its one control is a page-count spinner limited to
 * 1..9999. User edits go to PlaceholderReportViewPresenter and then trigger GenerateReport.
 * Loading or updating from options writes the count back into the spinner under bInitializing, so
 * these programmatic changes skip the presenter and do not regenerate the report.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Presenters;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule.Views
{
    public partial class PlaceholderReportView : BasePublishDetailsEditReportView
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Label labelNumPages;
        private System.Windows.Forms.NumericUpDown numericUpDownNumPages;

        public PlaceholderReportView()
        {
            // Setting the designer's initial Value of 1 fires ValueChanged; the flag makes the
            // handler ignore it.
            bInitializing = true;
            InitializeComponent();
            bInitializing = false;
        }

        [CreateNew]
        public PlaceholderReportViewPresenter Presenter
        {
            protected get { return (PlaceholderReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        private void numericUpDownNumPages_ValueChanged(object sender, EventArgs e)
        {
            // Ignores changes made while loading and changes made before a presenter is injected.
            if (!bInitializing && Presenter != null)
            {
                // For example, the user picks 5: the presenter stores NumberOfPages = 5 and raises
                // its preview update, and then the report is regenerated.
                Presenter.HandleNumberOfPagesChanged(numericUpDownNumPages.Value);

                // Update the chart
                GenerateReport();
            }
        }

        protected override void LoadReport()
        {
            bInitializing = true;

            // The spinner is loaded from the presenter's options before the base load runs.
            UpdateUI(Presenter.ReportOptions);
            
            base.LoadReport();

            bInitializing = false;
        }

        /// <summary>
        /// The argument is cast with as, so a non-placeholder options object reaches the private
        /// overload as null.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            PlaceholderReportOptions options = reportOptions as PlaceholderReportOptions;
            UpdateUI(options);
            base.UpdateUI(reportOptions);
        }

        private void UpdateUI(PlaceholderReportOptions reportOptions)
        {
            bInitializing = true;

            // NumericUpDown rejects values outside Minimum..Maximum with
            // ArgumentOutOfRangeException, so the stored count must be between 1 and 9999.
            numericUpDownNumPages.Value = (decimal) reportOptions.NumberOfPages;

            bInitializing = false;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
        	System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PlaceholderReportView));
        	this.labelNumPages = new System.Windows.Forms.Label();
        	this.numericUpDownNumPages = new System.Windows.Forms.NumericUpDown();
        	((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumPages)).BeginInit();
        	this.SuspendLayout();
        	// 
        	// labelNumPages
        	// 
        	resources.ApplyResources(this.labelNumPages, "labelNumPages");
        	this.labelNumPages.Name = "labelNumPages";
        	// 
        	// numericUpDownNumPages
        	// 
        	resources.ApplyResources(this.numericUpDownNumPages, "numericUpDownNumPages");
        	this.numericUpDownNumPages.Maximum = new decimal(new int[] {
        	        	9999,
        	        	0,
        	        	0,
        	        	0});
        	this.numericUpDownNumPages.Minimum = new decimal(new int[] {
        	        	1,
        	        	0,
        	        	0,
        	        	0});
        	this.numericUpDownNumPages.Name = "numericUpDownNumPages";
        	this.numericUpDownNumPages.Value = new decimal(new int[] {
        	        	1,
        	        	0,
        	        	0,
        	        	0});
        	this.numericUpDownNumPages.ValueChanged += new System.EventHandler(this.numericUpDownNumPages_ValueChanged);
        	// 
        	// PlaceholderReportView
        	// 
        	this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
        	this.Controls.Add(this.numericUpDownNumPages);
        	this.Controls.Add(this.labelNumPages);
        	this.Name = "PlaceholderReportView";
        	resources.ApplyResources(this, "$this");
        	((System.ComponentModel.ISupportInitialize)(this.numericUpDownNumPages)).EndInit();
        	this.ResumeLayout(false);
        	this.PerformLayout();
        }

        #endregion
        
    }

}
