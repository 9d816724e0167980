namespace FTM.Media.Views
{
    using System;
    using System.Collections.Generic;

    using FTM.Data;
    using FTM.Shared;

    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.SmartClient.Library;

    using TaldaTor.Shared.Interfaces;

    /// <summary>
    /// Presenter of an insert panel of the story options: the person whose data the panel offers
    /// follows the PersonSelected event (the story's person until then), and the panel is updated
    /// for each person chosen.
    /// </summary>
    public class TextItemReportInsertObjectPanelPresenter : Presenter<ITextItemReportInsertObjectPanel>
    {
        private IPerson _selectedPerson;

        [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
        public void HandlePersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            this._selectedPerson = e.Data.Item1;
            if (this.View != null && this._selectedPerson != null)
            {
                this.View.Update(this._selectedPerson);
            }
        }

        internal IPerson SelectdPerson
        {
            get
            {
                if (_selectedPerson == null)
                {
                    IDataService DS = WorkItem.Services.Get<IDataService>();
                    _selectedPerson = DS.People.Get(DS.CurrentPerson);
                }
                return _selectedPerson;
            }
        }

        /// <summary>
        /// Opens the media viewer dialog on the media chosen (it shows the first).
        /// </summary>
        internal void GetMediaViewerDialog(IList<IMedia> selectedMedia)
        {
            var viewer = WorkItem.WorkItems.AddNew<ControlledWorkItem<MediaViewerDialogController>>();
            viewer.State["SelectedMedia"] = selectedMedia;
            viewer.Run();
            viewer.Terminate();
        }
    }
}
