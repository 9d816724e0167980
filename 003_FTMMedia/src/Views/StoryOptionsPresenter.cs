/*
 * Backs the story options panel. It keeps the selected person, taken from PersonSelected events or
 * looked up lazily from the data service's current person. It creates insert panels inside the
 * WorkItem and removes them again. Chosen items go to the text control through a WorkItem-scoped
 * event, and it reads or enables historical weather.
 */
namespace FTM.Media.Views
{
    using System;
    using System.Threading.Tasks;
    using System.Windows.Forms;
    
    using FTM.Data;
	using FTM.Shared;
    using FTM.UI.Common;

    using Microsoft.Practices.CompositeUI;
	using Microsoft.Practices.CompositeUI.EventBroker;
	using Microsoft.Practices.SmartClient.Library;

	using TaldaTor.Shared.HistoricalWeather;
	using TaldaTor.Shared.Interfaces;

	public class StoryOptionsPresenter : Presenter<IStoryOptionsPanel>
	{
		private IPerson _selectedPerson;

		[EventPublication("TxTextInsertExternalItem", PublicationScope.WorkItem)]
		public event EventHandler<EventArgs<Object>> SendItemToTxTextControl;

		[EventSubscription("PersonSelected", ThreadOption.UserInterface)]
		public void HandlePersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
		{
			// Item2 is ignored. A null Item1 clears the cache, so the next SelectedPerson read
			// falls back to the data service lookup.
			this._selectedPerson = e.Data.Item1;
		}

		[EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
		public void HandleProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
		{
			// The view is only reinitialised when the person search option changed and the data
			// set is writable.
			if (e.Data.HasFlag(ProgramSettingsInfoChanged.SettingsChanged.PersonSearchOption)
				&& !this.WorkItem.Services.Get<IDataService>().IsReadOnly)
			{
				this.View.InitView();
			}
		}
		#region Story Option Panel Usage


		internal IPerson SelectedPerson
		{
			get
			{
				// The lookup result is cached once it is non-null. If the current person resolves
				// to null, the lookup runs again on every read.
				if (_selectedPerson == null)
				{
					IDataService DS = WorkItem.Services.Get<IDataService>();

					//  Because the dialog can be called from a person view, the Current Person
					//  might be set to the person instead of null. 
					_selectedPerson = DS.People.Get(DS.CurrentPerson);
				}
				return _selectedPerson;
			}
			set
			{
				_selectedPerson = value;
			}
		}

		internal void SendObjectToTxTextEditor(Object ItemToInsert)
		{
			// Because the event is published with WorkItem scope, only subscribers in this
			// WorkItem receive the item.
			SendItemToTxTextControl.Raise(this, new EventArgs<object>(ItemToInsert));
		}

		internal InsertNotePanel GetNotePanel()
		{
			// Each call of these getters adds a new panel instance to WorkItem.Items. RemovePanel
			// disposes it and takes it out again.
			return WorkItem.Items.AddNew<InsertNotePanel>();
		}

		internal InsertMediaPanel GetMediaPanel()
		{
			return WorkItem.Items.AddNew<InsertMediaPanel>();
		}

		internal InsertPersonBioPanel GetPersonBioPanel()
		{
			return WorkItem.Items.AddNew<InsertPersonBioPanel>();
		}

		internal InsertFactDataPanel GetFactDataPanel()
		{
			return WorkItem.Items.AddNew<InsertFactDataPanel>();
		}

		internal ITextItemReportInsertObjectPanel GetFactSourcePanel()
		{
			return WorkItem.Items.AddNew<InsertFactSourcePanel>();
		}

		internal InsertTimelinePanel GetTimelinePanel(int selectedOption)
		{
			var panel = WorkItem.Items.AddNew<InsertTimelinePanel>();
			// The display option is applied after the panel has been built up by AddNew.
			panel.SelectedDisplayOption = selectedOption;
			return panel;
		}

		internal void RemovePanel(ITextItemReportInsertObjectPanel panel)
		{
			(panel as System.Windows.Forms.Control).Dispose();
			WorkItem.Items.Remove(panel);
		}

		#endregion Story Options Panel Usage

		/// <summary>
		/// A missing data service gives false instead of throwing, because "== true" turns the
		/// nullable result into a plain bool.
		/// </summary>
		internal bool IsHistoricalWeatherEnabled => WorkItem.Services.Get<IDataService>()?.HistoricalWeather.IsEnabled == true;

		internal async Task<bool> EnableHistoricalWeather()
		{
			IHistoricalWeatherManager weatherManager = WorkItem.Services.Get<IDataService>()?.HistoricalWeather;
			// Without a data service there is no weather manager, so nothing is enabled and the
			// method reports false.
			if (weatherManager == null)
			{
				return false;
			}
			return await weatherManager.TryEnable();
		}
	}
}
