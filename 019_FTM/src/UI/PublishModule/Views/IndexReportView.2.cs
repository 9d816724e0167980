/*
 * A view for the book index report, shown as a CompositeUI smart part. Its behaviour comes from
 * BaseBookIndexReportView; this class only sets its own layout and receives its presenter by
 * injection.
 */
using System.Windows.Forms;
using DevExpress.XtraReports.UI;
using FTM.Charting.Shared.Interfaces;
using FTM.Shared.EventArgs;
using FTM.Shared.Win.Extra;
using FTM.Shared.Win.Interfaces;
using FTM.Shared.Win.Utility;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Presenters;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Reports;
using DevExpress.XtraPrinting;
using FTM.Charting.Shared.Models;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models.Books;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    [SmartPart()]
    public class IndexReportView : BaseBookIndexReportView
    {
        #region Constructor,Init
        private System.ComponentModel.IContainer components = null;

        public IndexReportView()
        {
            this.bInitializing = true;
            this.InitializeComponent();

            this.bInitializing = false;
        }

        /// <summary>
        /// CreateNew gives each view a new IndexReportViewPresenter. Setting View links it back so
        /// the presenter can call View.GenerateReport when program settings change.
        /// </summary>
        [CreateNew]
        public IndexReportViewPresenter Presenter
        {
            set
            {
                this._presenter = value;

                this._presenter.View = this;
            }
        }        
        #endregion 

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
            // 
            // IndexReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "IndexReportView";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
