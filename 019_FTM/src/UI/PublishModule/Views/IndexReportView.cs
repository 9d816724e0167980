using System.Windows.Forms;

using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;

using FTM.Charting.Shared.Models;


using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.ReportViewers;
using TaldaTor.Shared.Interfaces;
using PressChg = FTM.UI.Common.ProgramSettingsInfoChanged;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Smart part view for the book index report. Its controls and behaviour come from
    /// BaseBookIndexReportView.
    /// </summary>
    [SmartPart]
    public class IndexReportView : BaseBookIndexReportView
    {
        private System.ComponentModel.IContainer components;

        public IndexReportView()
        {
            // The flag is held while components are created, so base-class change handlers do not
            // generate the report during setup.
            this.bInitializing = true;

            InitializeComponent();

            this.bInitializing = false;
        }

        /// <summary>
        /// new hides the base property with a typed presenter. ObjectBuilder creates and injects an
        /// IndexReportViewPresenter.
        /// </summary>
        [CreateNew()]
        public new IndexReportViewPresenter Presenter
        {
            protected get { return (IndexReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        /// <summary>
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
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
            this.SuspendLayout();
            // 
            // IndexReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "IndexReportView";
            this.ResumeLayout(false);
            this.PerformLayout();

        }
        #endregion

    }
}
