/*
 * Collection view for the publish module. When asked to show details, it runs the work item's
 * "Publish_ViewDetails" command. The top-right deck workspace takes a fixed share of the space.
 */
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;

using DX = DevExpress.XtraPrinting;
using FTM.UI.Common;

namespace FTM.UI.PublishModule.Views
{
    class PublishCollectionView : CollectionView, IPublishCollectionView
    {
        private PublishCollectionViewPresenter _presenter;
        /// <summary>
        /// Write-only. On injection the presenter is stored and given this view as its View, so
        /// ViewDetails can reach the presenter's WorkItem.
        /// </summary>
        [CreateNew]
        public PublishCollectionViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        protected override void ViewDetails()
        {
            _presenter.WorkItem.Commands["Publish_ViewDetails"].Execute();
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            this.splitContainer3.Panel1.SuspendLayout();
            this.splitContainer3.Panel2.SuspendLayout();
            this.splitContainer3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            this.splitContainer2.Panel1.SuspendLayout();
            this.splitContainer2.Panel2.SuspendLayout();
            this.splitContainer2.SuspendLayout();
            this.SuspendLayout();
            // 
            // deckWorkspaceTopCenter
            // 
            this.deckWorkspaceTopCenter.Location = new System.Drawing.Point(298, 0);
            // 
            // PublishCollectionView
            // 
            this.Name = "PublishCollectionView";
            this.splitContainer3.Panel1.ResumeLayout(false);
            this.splitContainer3.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            this.splitContainer3.ResumeLayout(false);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            this.splitContainer1.ResumeLayout(false);
            this.splitContainer2.Panel1.ResumeLayout(false);
            this.splitContainer2.Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            this.splitContainer2.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        /// <summary>
        /// 0.20 gives the top-right deck workspace a fifth of the space, relative to the rest.
        /// </summary>
        protected override double TopRightDeckWorkspaceRelativeSize
        {
            get
            {
                return 0.20;
            }
        }
    }
}
