/*
 * Smart-part view for a title page that adds nothing to the inherited text-item view except
 * presenter wiring. The CAB object builder creates a new presenter and assigns it through
 * Presenter. The setter stores the presenter, points its View back at this view and passes the
 * presenter's WorkItem to the inherited watermark control.
 */
using System.ComponentModel;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using FTM.UI.FlexFrame.SmallEditors;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.Views
{
    [SmartPart]
    public class TitlePageReportView : TextItemReportView
    {
        #region Data Members
        private System.ComponentModel.IContainer components;
        #endregion

        #region Constructors
        public TitlePageReportView()
            : base()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// CreateNew tells the object builder to create a fresh presenter for each view and inject
        /// it here; the property has no getter.
        /// </summary>
        [CreateNew]
        public TitlePageReportViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                // View is set on the presenter before its WorkItem is read for the watermark
                // control.
                _presenter.View = this;
                watermarkControl.WorkItem = _presenter.WorkItem;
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(TitlePageReportView));
            this.SuspendLayout();
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Name = "TitlePageReportView";
            resources.ApplyResources(this, "$this");
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
