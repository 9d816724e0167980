/*
 * Presents a text item report. It loads the preferred TextItemReportOptions at construction and
 * re-sends the selected person to the view on global refresh or a fact change. Program settings
 * changes are forwarded to the view's PreferencesChanged. Objects are published globally on the
 * "TxTextInsertExternalItem" topic. A lazily created StoryOptionsPanel lives in its work item's
 * items and is disposed and removed during Dispose.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views
{
    public class TextItemReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<TextItemReportOptions>
    {
        private StoryOptionsPanel _storyPanel;

        public TextItemReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The cast requires the utility to return a TextItemReportOptions for
            // ChartReportType.TextItem.
            this.ReportOptions = (TextItemReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.TextItem, dbManager);
        }

        protected override void Dispose(bool disposing)
        {
            // The story panel is disposed and taken out of the work item before base disposal
            // runs.
            RemoveStoryOptionsPanel();

            base.Dispose(disposing);
        }

        #region Event Publishing

        /// <summary>
        /// Published with global scope, so any subscriber to this topic through the event broker
        /// receives the inserted object.
        /// </summary>
        [EventPublication("TxTextInsertExternalItem", PublicationScope.Global)]
        public event EventHandler<EventArgs<object>> SendItemToTxTextControl;

        #endregion

        #region Event Subscription
        /// <summary>
        /// Both refresh and fact changes rebuild the view by replaying PersonSelected with the
        /// currently selected person.
        /// </summary>
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void GlobalRefreshHandler(object sender, EventArgs e)
        {
            base.View.PersonSelected(this.SelectedPerson);
        }

        [EventSubscription("FactChanged", ThreadOption.UserInterface)]
        public void PersonFactChangedHandler(object sender, EventArgs<TaldaTor.Shared.Interfaces.IFact> e)
        {
            base.View.PersonSelected(this.SelectedPerson);
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e)
        {
            base.View.PreferencesChanged(e.Data);
        }

        #endregion

        internal void SendObjectToTxTextEditor(object ItemToInsert)
        {
            // With no subscribers the event is null and the item is dropped.
            if (this.SendItemToTxTextControl != null)
            {
                this.SendItemToTxTextControl(this, new EventArgs<object>(ItemToInsert));
            }
        }

        internal bool IsReadOnly()
        {
            return _dbManager.IsReadOnly;
        }

        /// <summary>
        /// Created once through the work item, so it goes through the work item's builder; later
        /// calls return the same instance.
        /// </summary>
        internal StoryOptionsPanel GetStoryOptionsPanel()
        {
            if (_storyPanel == null)
            {
                _storyPanel = this.WorkItem.Items.AddNew<StoryOptionsPanel>();
            }

            return _storyPanel;
        }

        internal void RemoveStoryOptionsPanel()
        {
            if (_storyPanel != null)
            {
                // Dispose runs before the panel is removed from the work item's items.
                _storyPanel.Dispose();
            }

            this.WorkItem.Items.Remove(_storyPanel);
        }
    }
}
