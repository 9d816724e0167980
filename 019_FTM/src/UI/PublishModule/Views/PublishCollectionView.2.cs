/*
 * Publish module's collection screen, built on the shared CollectionView layout. ObjectBuilder
 * injects a new presenter through the CreateNew setter, which links the presenter back to this
 * view. Asking for details runs a command named in the presenter's work item. InitializeComponent
 * only moves the top-centre workspace while the inherited split containers are suspended.
 */
namespace FTM.UI.PublishModule.Views
{
    using System.Windows.Forms;

    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.ObjectBuilder;
    using Microsoft.Practices.SmartClient;

    using FTM.UI.Common;

    /// <summary>
    ///  class Publish collection view.
    /// </summary>
    internal class PublishCollectionView : CollectionView, IPublishCollectionView
    {
        private PublishCollectionViewPresenter _presenter;

        /// <summary>
        /// injection set accessor.
        /// </summary>
        [CreateNew]
        public PublishCollectionViewPresenter Presenter
        {
            set
            {
                // ViewDetails dereferences this field, so injection must happen first.
                _presenter = value;
                _presenter.View = this;
            }
        }

        #region overrides

        /// <summary>
        /// 'view details' event handler.
        /// </summary>
        protected override void ViewDetails()
        {
            // Whatever handler the work item has for "Publish_ViewDetails" handles the switch to
            // details.
            _presenter.WorkItem.Commands["Publish_ViewDetails"].Execute();
        }

        #endregion overrides

        #region initialization

        /// <summary>
        /// Each inherited split container is suspended before the change and resumed after, so
        /// layout runs once at the end.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer3)).Panel1.SuspendLayout();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer3)).Panel2.SuspendLayout();
            ((System.Windows.Forms.Control)(this.splitContainer3)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer1)).Panel1.SuspendLayout();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer1)).Panel2.SuspendLayout();
            ((System.Windows.Forms.Control)(this.splitContainer1)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer2)).Panel1.SuspendLayout();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer2)).Panel2.SuspendLayout();
            ((System.Windows.Forms.Control)(this.splitContainer2)).SuspendLayout();
            base.SuspendLayout();
            // 
            // deckWorkspaceTopCenter
            // 
            ((System.Windows.Forms.Control)(this.deckWorkspaceTopCenter)).Location = new System.Drawing.Point(298, 0);
            // 
            // PublishCollectionView
            // 
            this.Name = "PublishCollectionView";
            ((System.Windows.Forms.SplitContainer)(this.splitContainer3)).Panel1.ResumeLayout(false);
            ((System.Windows.Forms.SplitContainer)(this.splitContainer3)).Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            ((System.Windows.Forms.Control)(this.splitContainer3)).ResumeLayout(false);
            ((System.Windows.Forms.SplitContainer)(this.splitContainer1)).Panel1.ResumeLayout(false);
            ((System.Windows.Forms.SplitContainer)(this.splitContainer1)).Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            ((System.Windows.Forms.Control)(this.splitContainer1)).ResumeLayout(false);
            ((System.Windows.Forms.SplitContainer)(this.splitContainer2)).Panel1.ResumeLayout(false);
            ((System.Windows.Forms.SplitContainer)(this.splitContainer2)).Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            ((System.Windows.Forms.Control)(this.splitContainer2)).ResumeLayout(false);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// topright deckworkspace relative height.
        /// </summary>
        protected override double TopRightDeckWorkspaceRelativeSize
        {
            // A fraction, so the top-right workspace gets 20 percent of the available size.
            get { return 0.2; }
        }
        #endregion

        #region constructors

        /// <summary>
        /// ctor.
        /// </summary>
        public PublishCollectionView()
        {
        }

        #endregion
    }
}
