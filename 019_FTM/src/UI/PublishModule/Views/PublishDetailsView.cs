/*
 * Details view for the publish module. When asked to return to the collection, it runs the work
 * item's "Publish_ViewCollection" command through the injected presenter.
 */
using System.Drawing;
using System.Windows.Forms;
using EventPublicationAttribute = Microsoft.Practices.CompositeUI.EventBroker.EventPublicationAttribute;

using DX = DevExpress.XtraPrinting;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.Common;

namespace FTM.UI.PublishModule.Views
{
    class PublishDetailsView : DetailsView, IPublishDetailsView
    {
        private PublishDetailsViewPresenter _presenter;
        /// <summary>
        /// Write-only. On injection the presenter is stored and linked back to this view, so
        /// ViewCollection can use its WorkItem.
        /// </summary>
        [CreateNew]
        public PublishDetailsViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        protected override void ViewCollection()
        {
            // Looked up by name; the command must be registered in the presenter's WorkItem before
            // this is called.
            _presenter.WorkItem.Commands["Publish_ViewCollection"].Execute();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            this.SuspendLayout();
            // 
            // deckWorkspaceCenter
            // 
            this.deckWorkspaceCenter.Size = new System.Drawing.Size(733, 447);
            // 
            // deckWorkspaceBottom
            // 
            this.deckWorkspaceBottom.Size = new System.Drawing.Size(733, 172);
            // 
            // deckWorkspaceTopCenter
            // 
            this.deckWorkspaceTopCenter.Location = new System.Drawing.Point(298, 0);
            // 
            // splitContainer2
            // 
            this.splitContainer2.SplitterDistance = 447;
            // 
            // splitContainer3
            // 
            this.splitContainer3.Size = new System.Drawing.Size(733, 447);
            // 
            // PublishDetailsView
            // 
            this.Name = "PublishDetailsView";
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
