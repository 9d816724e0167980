/*
 * Publish module's details screen, built on the shared DetailsView layout. The presenter is
 * injected through the CreateNew setter and linked back to this view. Going back to the collection
 * runs a named command from the presenter's work item. InitializeComponent resizes the centre and
 * bottom workspaces and the third split container, sets the splitter at 447, and moves the
 * top-centre workspace, all while layout is suspended.
 */
namespace FTM.UI.PublishModule.Views
{
    using System.Windows.Forms;

    using Microsoft.Practices.ObjectBuilder;
    using Microsoft.Practices.SmartClient;

    using FTM.UI.Common;
    using FTM.Shared.Controls;
    using FTM.UI.PublishModule.Models.ReportOptions;

    /// <summary>
    /// Publish details view.
    /// </summary>
    internal class PublishDetailsView : DetailsView, IPublishDetailsView
    {
        private PublishDetailsViewPresenter _presenter;

        /// <summary>
        /// injection set accessor.
        /// </summary>
        [CreateNew]
        public PublishDetailsViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                // Required before ViewCollection, which reaches the work item through the
                // presenter.
                _presenter.View = this;
            }
        }

        #region overrides

        /// <summary>
        /// The 'view collection' event handler.
        /// </summary>
        protected override void ViewCollection()
        {
            // The handler registered under "Publish_ViewCollection" performs the switch back to
            // the collection.
            _presenter.WorkItem.Commands["Publish_ViewCollection"].Execute();
        }

        #endregion overrides

        #region initialization

        /// <summary>
        /// Inits front end components.
        /// </summary>
        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).BeginInit();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer1)).Panel1.SuspendLayout();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer1)).Panel2.SuspendLayout();
            ((System.Windows.Forms.Control)(this.splitContainer1)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).BeginInit();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer2)).Panel1.SuspendLayout();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer2)).Panel2.SuspendLayout();
            ((System.Windows.Forms.Control)(this.splitContainer2)).SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).BeginInit();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer3)).Panel1.SuspendLayout();
            ((System.Windows.Forms.SplitContainer)(this.splitContainer3)).Panel2.SuspendLayout();
            ((System.Windows.Forms.Control)(this.splitContainer3)).SuspendLayout();
            base.SuspendLayout();
            // 
            // deckWorkspaceCenter
            // 
            ((System.Windows.Forms.Control)(this.deckWorkspaceCenter)).Size = new System.Drawing.Size(733, 447);
            // 
            // deckWorkspaceBottom
            // 
            ((System.Windows.Forms.Control)(this.deckWorkspaceBottom)).Size = new System.Drawing.Size(733, 172);
            // 
            // deckWorkspaceTopCenter
            // 
            ((System.Windows.Forms.Control)(this.deckWorkspaceTopCenter)).Location = new System.Drawing.Point(298, 0);
            // 
            // splitContainer2
            // 
            ((System.Windows.Forms.SplitContainer)(this.splitContainer2)).SplitterDistance = 447;
            // 
            // splitContainer3
            // 
            ((System.Windows.Forms.SplitContainer)(this.splitContainer3)).Size = new System.Drawing.Size(733, 447);
            // 
            // PublishDetailsView
            // 
            this.Name = "PublishDetailsView";
            ((System.Windows.Forms.SplitContainer)(this.splitContainer1)).Panel1.ResumeLayout(false);
            ((System.Windows.Forms.SplitContainer)(this.splitContainer1)).Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer1)).EndInit();
            ((System.Windows.Forms.Control)(this.splitContainer1)).ResumeLayout(false);
            ((System.Windows.Forms.SplitContainer)(this.splitContainer2)).Panel1.ResumeLayout(false);
            ((System.Windows.Forms.SplitContainer)(this.splitContainer2)).Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer2)).EndInit();
            ((System.Windows.Forms.Control)(this.splitContainer2)).ResumeLayout(false);
            ((System.Windows.Forms.SplitContainer)(this.splitContainer3)).Panel1.ResumeLayout(false);
            ((System.Windows.Forms.SplitContainer)(this.splitContainer3)).Panel2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.splitContainer3)).EndInit();
            ((System.Windows.Forms.Control)(this.splitContainer3)).ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion initialization

        #region constructors

        /// <summary>
        /// ctor.
        /// </summary>
        public PublishDetailsView()
        {
        }

        #endregion
    }
}
