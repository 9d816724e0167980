/*
 * Table of contents view with no controls of its own: it only names itself and receives a
 * TableOfContentsReportViewPresenter by injection, leaving layout and behavior to
 * BaseBookIndexReportView.
 */
using System.Diagnostics.CodeAnalysis;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.Data;
using FTM.Workspace.Publish.Reports;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Specialized Table of Contents report view
    /// </summary>
    public class TableOfContentsReportView : BaseBookIndexReportView
    {
        private System.ComponentModel.IContainer components;
        public TableOfContentsReportView() : base()
        {
            // Raised around InitializeComponent, matching the other report views' guard for
            // setup-time events.
            this.bInitializing = true;
            InitializeComponent();
            this.bInitializing = false;
        }

        /// <summary>
        /// ObjectBuilder creates and injects a new presenter; the getter narrows the base presenter
        /// to the table of contents type.
        /// </summary>
        [CreateNew] // Dependency injection.
        public TableOfContentsReportViewPresenter Presenter
        {
            protected get { return (TableOfContentsReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "TableOfContentsReportView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
