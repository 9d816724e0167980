namespace FTM.UI.PublishModule.Views
{
    using System;
    using FTM.UI.PublishModule.Models.ReportOptions;
    using FTM.UI.PublishModule.Models.Reports;
    using FTM.UI.PublishModule.Reports;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using FTM.Charting.Shared.Models;
    using FTM.Shared;
    using TaldaTor.Shared.Interfaces;
    using FTM.Media.Views;
    using FTM.UI.Common;
    using FTM.Charting.Shared.Views.GraphView;

    /// <summary>
    /// Presenter for TextItem Report
    /// </summary>
    /// <remarks>Hand modified, need to restore TxText Story Settings functionality which is 
    /// Deleted in original designer code</remarks>
    public class TextItemReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        #region Fileds
        /// <summary>
        /// _storyPanel
        /// </summary>
        private StoryOptionsPanel _storyPanel;
        #endregion
        /// <summary>
        /// SendItemToTxTextControl Event
        /// </summary>
        [EventPublication("TxTextInsertExternalItem", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<object>> SendItemToTxTextControl;

        #region Event Handlers
        /// <summary>
        /// GlobalRefresh Event Handler
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">Event arguments</param>
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void GlobalRefreshHandler(object sender, EventArgs e)
        {
            // A global refresh re-sends the current person to the view so it reflects changed
            // data.
            base.View.PersonSelected(base.SelectedPerson);
        }

        /// <summary>
        /// FactChanged Event Handler
        /// </summary>
        /// <remarks>sent when a fact is changed</remarks>
        /// <param name="sender">the sender</param>
        /// <param name="e">TaldaTor.Shared.Interfaces.IFact</param>
        [EventSubscription("FactChanged", ThreadOption.UserInterface)]
        public void PersonFactChangedHandler(object sender, FTM.Shared.EventArgs<IFact> e)
        {
            // Any fact change triggers the same re-send, whichever person the fact belongs to.
            base.View.PersonSelected(base.SelectedPerson);     
        }

        /// <summary>
        /// ProgramSettingsChanged Event Handler
        /// </summary>
        /// <param name="sender">the sender</param>
        /// <param name="e">FTM.Shared.EventArgs of FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged</param>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
          // The view decides from the changed settings whether to enable or disable itself for
          // read-only data.
          base.View.PreferencesChanged(e.Data);
        }

        #endregion 

        #region Constructors

        /// <summary>
        /// Default Constructor
        /// </summary>
        /// <param name="dbManager">data service instance</param>
        public TextItemReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // No report document or report is created here; InitReport supplies the report.
            this._reportOptions = FTM.UI.PublishModule.Utilities.ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.TextChartItemReport, dbManager);
        }
        #endregion Constructors 

        #region Destructor
        /// <summary>
        /// Helper Default Destructor
        /// </summary>
        /// <param name="disposing">bool</param>
        protected override void Dispose(bool disposing)
        {      

            // The story panel is removed before base disposal so it leaves the work item while the
            // work item is still reachable.
            this.RemoveStoryOptionsPanel();
            base.Dispose(disposing);
            
        }
        #endregion

        #region Methods
        /// <summary>
        /// Create the report specified by the _reportType
        /// </summary>
        public override void InitReport()
        {
            // A new TextItemReport is made on each call, so the rich text must be set again in
            // SetupReportSpecificSettings.
            this._report = new TextItemReport();
        }

        /// <summary>
        /// Setup Text Item Options
        /// </summary>
        public override void SetupReportSpecificSettings()
        {
            // all base reports need to be setup first.
            base.SetupReportSpecificSettings();

            // The options must be TextItemReportOptions; the cast throws otherwise.
            var rtxReport = (FTM.UI.PublishModule.Models.ReportOptions.TextItemReportOptions)this._reportOptions;
            
            ((TextItemReport)this._report).RichText = rtxReport.RichText;
        }

        #region Helper methods
        ///<summary>
        ///SendObjectToTxTextEditor
        ///</summary>
        /// <param name="ItemToInsert">object to insert</param>
        internal void SendObjectToTxTextEditor(object ItemToInsert)
        {
            // The event is only raised when at least one subscriber is attached.
            if (this.SendItemToTxTextControl != null)
            {
                this.SendItemToTxTextControl(this, new FTM.Shared.EventArgs<object>(ItemToInsert));
            }
        }

        /// <summary>
        /// IsReadOnly      
        /// </summary>
        /// <returns>true if db is read only</returns>
        internal bool IsReadOnly()
        {
            // The view is disabled when the database is read only.
            return this._dbManager.IsReadOnly;
        }
        #endregion
        #region StoryPanel Methods
        /// <summary>
        /// Getter for the Story panel, creates the panel if it has not been created already
        /// </summary>
        /// <returns>a story panel</returns>
        internal StoryOptionsPanel GetStoryOptionsPanel()
        {
            // The panel is created lazily once per presenter, and the same instance is returned
            // after that.
            if (this._storyPanel == null)
            {
                // Creating the panel through the work item lets it receive its dependencies and
                // subscriptions from there.
                this._storyPanel = this.WorkItem.Items.AddNew<FTM.Media.Views.StoryOptionsPanel>();
            }

            return this._storyPanel;
        }

        /// <summary>
        /// Removes the TXText Options from the report creator.
        /// </summary>
        internal void RemoveStoryOptionsPanel()
        {
            if (this._storyPanel != null)
            {
                this._storyPanel.Dispose();
            }

            // This runs even when the panel is null or already disposed, so the removal call must
            // accept either.
            this.WorkItem.Items.Remove(this._storyPanel);
        }
        #endregion StoryPanel Methods

    #endregion Methods
    }
}
